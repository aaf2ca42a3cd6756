/*
 * Shows every top-level outlay category and each of its subcategories in a list view with its
 * monthly limit from MainWindow.Limits, and lets the user set, replace or delete the limit of the
 * chosen row. On load the grid columns are built with localized headers, the rows are filled, and
 * the first row is selected. CatNumberinList runs parallel to the list rows, so a row index maps
 * to a category number, and saveSelectedRowInTheList holds the row that edits apply to. Saving or
 * deleting changes MainWindow.Limits, raises the MainWindow change flags and reloads the list,
 * which reselects the same row index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace obbevan {
    /// <summary>
    /// Логика взаимодействия для MonthlyLimitsC.xaml
    /// </summary>
    public partial class MonthlyLimitsC : Window {
        /// <summary>
        /// Prefix of the keys under which Window_Closing stores this window's width and height in
        /// MainWindow.winSizes, giving "MonthlyLimitsCW" and "MonthlyLimitsCH".
        /// </summary>
        public string WinName = "MonthlyLimitsC";
        /// <summary>
        /// Category number for each list row at the same index, so row 0 belongs to
        /// CatNumberinList[0]; LoadDataToListView clears and refills it together with the items,
        /// and the selection, save and delete handlers index it with a row number.
        /// </summary>
        private List<int>   CatNumberinList = new List<int>();
        /// <summary>
        /// Row that save and delete act on; -1 until Window_Loaded or lviewCatList_LostFocus
        /// records a selected row, and it is not reset when the selection is lost, so it keeps the
        /// last recorded row.
        /// </summary>
        private int         saveSelectedRowInTheList = -1;
        public int          PreselectCatNumber = -1;

        public MonthlyLimitsC() {
            InitializeComponent();

        }
        //-----------------------------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            SetLanguageText();
            LoadDataToListView();

            // Only selects a row when there is one; selecting it also runs
            // lviewCatList_SelectionChanged, which loads that row's limit into the text box.
            if (lviewCatList.Items.Count != 0) {
                lviewCatList.SelectedIndex = 0; // default preselection
                // Recorded here because LostFocus has not run yet, so Save works on the first row
                // even if the list never takes focus.
                saveSelectedRowInTheList = lviewCatList.SelectedIndex;
            }
        }
        //-----------------------------------------------------------------
        private void SetLanguageText() {
            // The English defaults stay when MainWindow.Lang lacks a key, since each TryGetValue
            // only overwrites on a hit.
            string category = "Category";
            string subcategory = "Subcategory";
            string limit = "Limit";
            string lang;

            if (MainWindow.Lang.TryGetValue("9903", out lang)) category = lang;
            if (MainWindow.Lang.TryGetValue("9904", out lang)) subcategory = lang;
            if (MainWindow.Lang.TryGetValue("1601", out lang)) limit = lang;

            // Cells bind by property name, so a column the user moves still shows the right field.
            GridView gridView = new GridView() {
                AllowsColumnReorder = true,
            };

            // Width NaN lets the column size itself to its content.
            gridView.Columns.Add(new GridViewColumn {
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Category"), Header = category, Width = Double.NaN
            });

            gridView.Columns.Add(new GridViewColumn {
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Subcategory"), Header = subcategory, Width = Double.NaN
            });

            // The limit column has no member binding; LoadDataToListView gives it a right-aligned
            // cell template and finds it by comparing its header with the same localized limit
            // text used here.
            gridView.Columns.Add(new GridViewColumn {
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Header = limit, Width = Double.NaN
            });

            lviewCatList.View = gridView;

            if (MainWindow.Lang.TryGetValue("1600", out lang)) tblockWinTitle.Text = lang;
            if (MainWindow.Lang.TryGetValue("1601", out lang)) tblockLim.Text     = lang;
            if (MainWindow.Lang.TryGetValue("1602", out lang)) tblockSaveBtn.Text = lang;
            if (MainWindow.Lang.TryGetValue("1603", out lang)) tblockDelBtn.Text  = lang;
            if (MainWindow.Lang.TryGetValue("0106", out lang)) tblockCloseBtn.Text = lang;
        }
        //-----------------------------------------------------------------
        private void LoadDataToListView() {
            // Read before Clear, which drops the selection, so the same row index can be selected
            // again after the refill.
            int SelectedRowNumber = lviewCatList.SelectedIndex;

            // get language columns
            string limit = "Limit";
            string noLimit = "No limit defined";
            string lang;
            if (MainWindow.Lang.TryGetValue("1601", out lang)) limit = lang;
            if (MainWindow.Lang.TryGetValue("0447", out lang)) noLimit = lang;

            // Items and CatNumberinList are cleared together so their indexes stay aligned.
            lviewCatList.Items.Clear();
            CatNumberinList.Clear();

            // align column to right for limit
            foreach (GridViewColumn col in ((GridView)lviewCatList.View).Columns) {
                // Header is typed object, so this is a reference comparison; it matches because
                // SetLanguageText set the header from the same MainWindow.Lang entry or the same
                // "Limit" literal.
                if (col.Header == limit) {
                    col.CellTemplate = (DataTemplate) this.FindResource("RightAlignTemplate_LimLim");
                } else {
                    // Fixing the width to its current size and then setting NaN again makes the
                    // column auto-size anew, so it fits the newly loaded names instead of keeping
                    // its old width.
                    if (double.IsNaN(col.Width)) col.Width = col.ActualWidth;
                    col.Width = Double.NaN;
                }
            }

            // Rows follow MainWindow.TransCategories order: each top-level outlay category, then
            // every category whose Parent is its number. A top-level row has no Subcategory value,
            // so that cell stays blank.
            foreach (TransCat cat in MainWindow.TransCategories) {
                if (cat.Parent == 0 && cat.CategoryType == MainWindow.CatType.Outlay) {
                    decimal limVal = 0;
                    // The first matching Limit wins; with no match limVal stays 0.
                    foreach (Limit limRow in MainWindow.Limits) {
                        if (limRow.CatNumber == cat.Number) {
                            limVal = limRow.Lim;
                            break;
                        }
                    }
                    string gridSum = "0";
                    // A stored or missing limit of zero shows the "no limit" text; for example 0
                    // shows "No limit defined", while 1500 with two decimals shows "1,500.00"
                    // followed by a space and the currency code if enabled.
                    if (limVal == decimal.Zero) {
                        gridSum = noLimit;
                    } else {
                        gridSum = StringToCurrency(limVal);
                    }
                    // Anonymous objects, so the bindings and the cell template read Category,
                    // Subcategory and Lim by name.
                    lviewCatList.Items.Add(new {
                        Category = cat.Name, Lim = gridSum
                    });
                    // Added right after its row so that CatNumberinList[i] is the category of row
                    // i.
                    CatNumberinList.Add(cat.Number);
                    // The whole category list is scanned for children, so each subcategory row
                    // directly follows its parent's row.
                    foreach (TransCat subCat in MainWindow.TransCategories) {
                        if (subCat.Parent == cat.Number) {
                            decimal limValFromSub = 0;
                            foreach (Limit limRow in MainWindow.Limits) {
                                if (limRow.CatNumber == subCat.Number) {
                                    limValFromSub = limRow.Lim;
                                    break;
                                }
                            }
                            string gridSum1 = "0";
                            if (limValFromSub == decimal.Zero) {
                                gridSum1 = noLimit;
                            } else {
                                gridSum1 = StringToCurrency(limValFromSub);
                            }

                            lviewCatList.Items.Add(new {
                                Category = cat.Name, Subcategory = subCat.Name, Lim = gridSum1
                            });
                            CatNumberinList.Add(subCat.Number);
                        }
                    }
                }
            }
            // Restores the earlier row index when it still exists, and from -1 it selects nothing.
            // Example: row 5 of 8 selected, and after a reload with 8 rows row 5 is selected
            // again.
            if (lviewCatList.Items.Count > SelectedRowNumber) lviewCatList.SelectedIndex = SelectedRowNumber;
        }
        //-----------------------------------------------------------------
        private string StringToCurrency(decimal sum) {
            // Formats with the decimal count of MainWindow.Currencies[0] and the current culture's
            // separators. Example: Dec 2 and sum 1234.5 give "1,234.50 " plus the code; with the
            // code hidden the result ends in a space. A Dec outside 0 to 4 returns an empty
            // string.
            string toRetStr = "";
            string currCode = "";
            if (MainWindow.ShowCurrencyCode) currCode = MainWindow.Currencies[0].Code;

            switch (MainWindow.Currencies[0].Dec) {
                case 0:
                    toRetStr = sum.ToString("#,##0") + " " + currCode;
                    break;
                case 1:
                    toRetStr = sum.ToString("#,##0.0") + " " + currCode;
                    break;
                case 2:
                    toRetStr = sum.ToString("#,##0.00") + " " + currCode;
                    break;
                case 3:
                    toRetStr = sum.ToString("#,##0.000") + " " + currCode;
                    break;
                case 4:
                    toRetStr = sum.ToString("#,##0.0000") + " " + currCode;
                    break;
            }

            return toRetStr;
        }
        //-----------------------------------------------------------------
        private void lviewCatList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Clearing the items in LoadDataToListView also brings the index to -1, and Delete
            // stays disabled until a row is selected again.
            if (lviewCatList.SelectedIndex != -1) {
                btnDel.IsEnabled = true;
                bool isFind = false; // found limit in the list
                foreach (Limit limRow in MainWindow.Limits) {
                    // The selected row maps to a category number through CatNumberinList; the box
                    // shows the stored limit, or "0" when that category has none.
                    if (limRow.CatNumber == CatNumberinList[lviewCatList.SelectedIndex]) {
                        tboxLimits.Text = limRow.Lim.ToString();
                        isFind = true;
                        break;
                    }
                }
                if (!isFind) tboxLimits.Text = "0";
            } else { 
                btnDel.IsEnabled = false;
            }
            // Save is disabled after every selection change because the box now holds the stored
            // value; a key press or a value change enables it again.
            btnSave.IsEnabled = false;
        }
        //-----------------------------------------------------------------
        private void btnSave_Click(object sender, RoutedEventArgs e) {
            // get language strings
            string lang;
            string valWrn = "Incorrect number in 'Limit' field.";
            string lim = "Please fill the 'Limit' field.";
            string selCatWrn = "Please select a category or subcategory.";
            string catNotFill = "The list of category is empty. Please create a category first by clicking the Categories button on toolbar.";
            string commonWrn = "Warning";
            if (MainWindow.Lang.TryGetValue("1604", out lang)) valWrn = lang;
            if (MainWindow.Lang.TryGetValue("1605", out lang)) lim = lang;
            if (MainWindow.Lang.TryGetValue("1606", out lang)) selCatWrn = lang;
            if (MainWindow.Lang.TryGetValue("1607", out lang)) catNotFill = lang;
            if (MainWindow.Lang.TryGetValue("9800", out lang)) commonWrn = lang;

            // With no selected row the click does nothing and shows no message; the row written to
            // is saveSelectedRowInTheList, which is set at load and when the list loses focus.
            if (lviewCatList.SelectedIndex != -1) {
                if (lviewCatList.Items.Count != 0) {
                    if (saveSelectedRowInTheList != -1) {
                        if (tboxLimits.Text != "") { // check if limit filled
                            decimal upVal;
                            // Parsing uses the current culture and rejects negative numbers; zero
                            // is accepted and means remove the limit.
                            if (decimal.TryParse(tboxLimits.Text, out upVal) && upVal >= 0) { //parse
                                int SetLimsInd = -1;
                                bool setLimFound = false;
                                // SetLimsInd is incremented before the test, so after a break it
                                // is the index of the matching entry; it is only used when a match
                                // was found.
                                foreach (Limit limRow in MainWindow.Limits) {
                                    SetLimsInd++;
                                    if (limRow.CatNumber == CatNumberinList[saveSelectedRowInTheList]) {
                                        setLimFound = true; break;
                                    }
                                }
                                // With no existing entry, a non-zero value adds one and zero
                                // changes nothing and raises no flags. Example: 1500 for category
                                // 7 appends Limit(7, 1500, 0).
                                if (!setLimFound) {
                                    if (upVal != decimal.Zero) {
                                        MainWindow.Limits.Add(new Limit(CatNumberinList[saveSelectedRowInTheList], upVal, 0));
                                        MainWindow.NeedDocumentSave = true;
                                        MainWindow.needUpdate = true;
                                        MainWindow.IsLimChange = true;
                                    }
                                } else {
                                    if (upVal != decimal.Zero) {
                                        // Removing and inserting at the same index replaces the
                                        // entry while keeping its position in MainWindow.Limits.
                                        MainWindow.Limits.RemoveAt(SetLimsInd);
                                        MainWindow.Limits.Insert(SetLimsInd, new Limit(CatNumberinList[saveSelectedRowInTheList], upVal, 0));
                                        MainWindow.NeedDocumentSave = true;
                                        MainWindow.needUpdate = true;
                                        MainWindow.IsLimChange = true;
                                    } else {
                                        // Saving zero over an existing limit deletes it, giving
                                        // the same result as the Delete button.
                                        MainWindow.Limits.RemoveAt(SetLimsInd);
                                        MainWindow.NeedDocumentSave = true;
                                        MainWindow.needUpdate = true;
                                        MainWindow.IsLimChange = true;
                                    }
                                }
                                // The reload also reselects the row index, so the user stays on
                                // the edited row.
                                LoadDataToListView(); // refresh datagrid with new value
                                return; // saved
                            } else { // not parsed
                                Microsoft.Windows.Controls.MessageBox.Show(valWrn, commonWrn, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                return; //not saved
                            }
                        } else { // no limit filled, not saved
                            Microsoft.Windows.Controls.MessageBox.Show(lim, commonWrn, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return; //not saved
                        }// no limit filled
                    } else { // no category selected, not saved
                        Microsoft.Windows.Controls.MessageBox.Show(selCatWrn, commonWrn, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return; //not saved
                    }// no category selected
                } else { // category list is empty, not saved
                    Microsoft.Windows.Controls.MessageBox.Show(catNotFill, commonWrn, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                } //category list is empty
            }
        }
        //-----------------------------------------------------------------
        private void btnDel_Click(object sender, RoutedEventArgs e) {
            // Acts on saveSelectedRowInTheList, not the current selection, and removes only the
            // first Limit with that category number; the list reloads even when nothing was
            // removed.
            int SetLimsInd = -1;
            bool setLimFound = false;
            foreach (Limit limRow in MainWindow.Limits) {
                SetLimsInd++;
                if (limRow.CatNumber == CatNumberinList[saveSelectedRowInTheList]) { setLimFound = true; break; }
            }

            if (setLimFound) {
                MainWindow.Limits.RemoveAt(SetLimsInd);
                MainWindow.NeedDocumentSave = true;
                MainWindow.needUpdate = true;
                MainWindow.IsLimChange = true;
            }
            LoadDataToListView(); // refresh datagrid with new value
        }
        //-----------------------------------------------------------------
        private void lviewCatList_LostFocus(object sender, RoutedEventArgs e) {
            if (lviewCatList.SelectedIndex != -1) {
                // Remembers the row when focus moves away, for example to the limit box or Save,
                // so a later save targets the row selected then.
                saveSelectedRowInTheList = lviewCatList.SelectedIndex;
            }
        }
        //-----------------------------------------------------------------
        private void btnClose_Click(object sender, RoutedEventArgs e) {
            Close();
        }
        //-----------------------------------------------------------------
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e) {
            Close();
        }
        //-----------------------------------------------------------------
        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            DragMove();
        }
        //-----------------------------------------------------------------
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Sizes are stored only in the normal state, so a maximized or minimized size is not
            // kept. Removing both keys first lets Add store the new values without meeting an
            // existing key.
            if (this.WindowState == WindowState.Normal) {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }
        //-----------------------------------------------------------------
        private void tboxLimits_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Enter saves; while the calculator popup is open the up-down takes Enter itself. Passing
            // null args is fine because btnSave_Click does not read them.
            if (e.Key == System.Windows.Input.Key.Return) btnSave_Click(this, null); // press "Enter" key equivalent to "Save button" click
            // Escape closes the window only while the calculator popup is closed.
            if (!tboxLimits.IsOpen) {
                if (e.Key == System.Windows.Input.Key.Escape) Close(); // if not in calculator window then close window
            }
            if (!tboxLimits.IsOpen) {
                //                     "*"  "/"  "+"  "-"
                if (e.Key == System.Windows.Input.Key.Multiply | e.Key == System.Windows.Input.Key.Divide | e.Key == System.Windows.Input.Key.Add | e.Key == System.Windows.Input.Key.Subtract) {
                    // An operator key opens the calculator popup and seeds its display with the
                    // current value, so the calculation starts from the limit shown.
                    tboxLimits.IsOpen = true;
                    tboxLimits.DisplayText = tboxLimits.Value.ToString();
                }
            }
            // Any key press in the box counts as an edit.
            btnSave.IsEnabled = true;
        }
        //-----------------------------------------------------------------
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // SystemKey carries the key while Alt is held. Each press shrinks the window by a
            // factor of 1.1, for example 550 × 440 becomes 500 × 400.
            if (e.SystemKey == System.Windows.Input.Key.OemMinus) { //ALT + -
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }

        /// <summary>
        /// Value changes from the up-down or its calculator also count as an edit.
        /// </summary>
        private void tboxLimits_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
            btnSave.IsEnabled = true;
        }
    } //MonthlyLimitsC
} //namespace
