/*
 * Edits the monthly limit of the single category whose number the caller puts in CatNumber before
 * the window loads. On load it sets the localized labels, builds a title naming the category and
 * its parent or "-", and shows the stored limit or 0. Save adds, replaces or removes the matching
 * entry in MainWindow.Limits: zero removes, and negative or unparsable input only brings a
 * warning. Delete removes the entry and resets the box to 0, and the window stays open after
 * either action.
 */
using System.Windows;

namespace obbevan {
    /// <summary>
    /// Логика взаимодействия для MonthlyLimitsStatC.xaml
    /// </summary>
    public partial class MonthlyLimitsStatC : Window {
        /// <summary>
        /// Must be set before Window_Loaded; every lookup in this window matches against it.
        /// </summary>
        public int    CatNumber;
        public string WinName = "MonthlyLimitsStatC";
        /// <summary>
        /// Filled by SetWindowTitle; both stay null if CatNumber matches no category, and the title
        /// then shows empty names.
        /// </summary>
        private string CategoryName;
        private string SubcategoryName;
        //-----------------------------------------------------------------
        public MonthlyLimitsStatC() {
            InitializeComponent();
        }
        //-----------------------------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Order matters: SetLanguageText sets the title text, then SetWindowTitle replaces it
            // with the "0448" text when present and appends the names to whatever the title holds.
            SetLanguageText();
            SetWindowTitle();
            LoadLimValue();
        }
        //-----------------------------------------------------------------
        private void SetWindowTitle() {
            // get category/subcategory language of value strings
            string category = "Category";
            string subcategory = "Subcategory";
            string lang;
            if (MainWindow.Lang.TryGetValue("9903", out lang)) category = lang;
            if (MainWindow.Lang.TryGetValue("9904", out lang)) subcategory = lang;

            // get window title
            if (MainWindow.Lang.TryGetValue("0448", out lang)) tblockWinTitle.Text = lang;

            // For a top-level category the subcategory shows as "-"; for a subcategory the
            // parent's name is looked up by its Parent number.
            foreach(TransCat cat in MainWindow.TransCategories) {
                if (cat.Number == CatNumber) {
                    if (cat.Parent == 0) {
                        CategoryName = cat.Name;
                        SubcategoryName = "-";
                    } else {
                        foreach (TransCat parCat in MainWindow.TransCategories) {
                            if (parCat.Number == cat.Parent) {
                                CategoryName = parCat.Name;
                                break;
                            }
                        }
                        SubcategoryName = cat.Name;
                    }
                    break;
                }
            }
            // Example: title text "Limits", category "Food" and subcategory "Bread" give "Limits:
            // Category: Food   Subcategory: Bread".
            tblockWinTitle.Text = tblockWinTitle.Text + ":    " + category + ": " + CategoryName + "   " + subcategory + ": " + SubcategoryName;
        }
        //-----------------------------------------------------------------
        private void SetLanguageText() {
            string lang;
            if (MainWindow.Lang.TryGetValue("1600", out lang)) tblockWinTitle.Text = lang;
            if (MainWindow.Lang.TryGetValue("1601", out lang)) tblockLim.Text     = lang;
            if (MainWindow.Lang.TryGetValue("1602", out lang)) tblockSaveBtn.Text = lang;
            if (MainWindow.Lang.TryGetValue("1603", out lang)) tblockDelBtn.Text  = lang;
            if (MainWindow.Lang.TryGetValue("0106", out lang)) tblockCloseBtn.Text = lang;
        }
        //-----------------------------------------------------------------
        private void LoadLimValue() {
            // Starts at "0" for a category without a limit; the loop has no break, so if several
            // entries share the number the last one's value is shown.
            tboxLimits.Text = "0";
            foreach (Limit limRow in MainWindow.Limits) {
                if (limRow.CatNumber == CatNumber) { 
                    tboxLimits.Text = limRow.Lim.ToString();
                }
            }
        }
        //-----------------------------------------------------------------
        private void btnSave_Click(object sender, RoutedEventArgs e) {
            // get language strings
            string lang;
            string valWrn = "Incorrect number in 'Limit' field.";
            string lim = "Please fill the 'Limit' field.";
            string commonWrn = "Warning";
            if (MainWindow.Lang.TryGetValue("1604", out lang)) valWrn = lang;
            if (MainWindow.Lang.TryGetValue("1605", out lang)) lim = lang;
            if (MainWindow.Lang.TryGetValue("9800", out lang)) commonWrn = lang;

            // Parsing uses the current culture; negatives are rejected and zero means remove.
            if (tboxLimits.Text != "") { // check if limit filled
                decimal upVal;
                if (decimal.TryParse(tboxLimits.Text, out upVal) && upVal >= 0) { //parse
                    int SetLimsInd = -1;
                    bool setLimFound = false;
                    // SetLimsInd is incremented before the test, so after a break it holds the
                    // matching entry's index.
                    foreach (Limit limRow in MainWindow.Limits) {
                        SetLimsInd++;
                        if (limRow.CatNumber == CatNumber) {
                            setLimFound = true; break;
                        }
                    }
                    // No entry and zero changes nothing; no entry and a positive value appends
                    // Limit(CatNumber, value, 0).
                    if (!setLimFound) {
                        if (upVal != decimal.Zero) {
                            MainWindow.Limits.Add(new Limit(CatNumber, upVal, 0));
                            MainWindow.NeedDocumentSave = true;
                            MainWindow.needUpdate = true;
                            MainWindow.IsLimChange = true;
                        }
                    } else {
                        if (upVal != decimal.Zero) {
                            // Removing and inserting at the same index replaces the entry and
                            // keeps its position; these branches set NeedDocumentSave and
                            // IsLimChange but not needUpdate.
                            MainWindow.Limits.RemoveAt(SetLimsInd);
                            MainWindow.Limits.Insert(SetLimsInd, new Limit(CatNumber, upVal, 0));
                            MainWindow.NeedDocumentSave = true;
                            MainWindow.IsLimChange = true;
                        } else {
                            MainWindow.Limits.RemoveAt(SetLimsInd);
                            MainWindow.NeedDocumentSave = true;
                            MainWindow.IsLimChange = true;
                        }
                    }

                } else { // not parsed
                    Microsoft.Windows.Controls.MessageBox.Show(valWrn, commonWrn, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            } else { // no limit filled, not saved
                Microsoft.Windows.Controls.MessageBox.Show(lim, commonWrn, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }// no limit filled
        }
        //-----------------------------------------------------------------
        private void btnDel_Click(object sender, RoutedEventArgs e) {
            // Only the first entry with CatNumber is removed; the box resets to "0" either way,
            // and the change flags are raised only when something was removed.
            int SetLimsInd = -1;
            bool setLimFound = false;
            foreach (Limit limRow in MainWindow.Limits) {
                SetLimsInd++;
                if (limRow.CatNumber == CatNumber) { setLimFound = true; break; }
            }

            if (setLimFound) {
                MainWindow.Limits.RemoveAt(SetLimsInd);
                tboxLimits.Text = "0";
                MainWindow.NeedDocumentSave = true;
                MainWindow.IsLimChange = true;
            } else tboxLimits.Text = "0";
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
            // Sizes are stored only in the normal state; removing both keys first lets Add store
            // fresh values without meeting an existing key.
            if (this.WindowState == WindowState.Normal) {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }
        //-----------------------------------------------------------------
        private void tboxLimits_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Enter and Escape act only while the calculator popup is closed; null event args are
            // passed because btnSave_Click does not read its arguments.
            if (!tboxLimits.IsOpen && e.Key == System.Windows.Input.Key.Return) btnSave_Click(this, null); // press "Enter" key equivalent to "Save button" click
            if (!tboxLimits.IsOpen && e.Key == System.Windows.Input.Key.Escape) Close(); // if not in calculator window then close window
            if (!tboxLimits.IsOpen) {
                //                     "*"  "/"  "+"  "-"
                if (e.Key == System.Windows.Input.Key.Multiply || e.Key == System.Windows.Input.Key.Divide || e.Key == System.Windows.Input.Key.Add || e.Key == System.Windows.Input.Key.Subtract) {
                    // An operator key opens the calculator popup seeded with the current value, so
                    // the calculation starts from the limit shown.
                    tboxLimits.IsOpen = true;
                    tboxLimits.DisplayText = tboxLimits.Value.ToString();
                }
            }
            // Any key press in the box enables Save.
            btnSave.IsEnabled = true;
        }
        //-----------------------------------------------------------------
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // The window's preview handler sees Escape from any focused control and closes the
            // window.
            if (e.Key == System.Windows.Input.Key.Escape) Close();
        }
        //-----------------------------------------------------------------
        private void tboxLimits_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
        }
    } //MonthlyLimitsStatC
} //namespace
