/*
 * Before a category or subcategory is deleted, this window lists the transactions filed under it
 * and lets the user pick a category, and optionally a subcategory, to move them to. The opener
 * sets delCatSubCat, delSubCat, CatorSubcat and CategoryType before the window loads. On load it
 * builds the column headers in the current language, lists the matching transactions, and fills
 * the transfer box with top-level categories of the same kind. Choosing a target category fills
 * the subcategory box from the shared MainWindow.TransCategories list. The result goes back
 * through static fields of EditCatControlC: deleteCatSubcat is 1 on Delete and 0 on Cancel or the
 * close button, and transferCategory and transferSubCategory name the target.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for DelTransListByCatSubCatC.xaml
    /// </summary>
    public partial class DelTransListByCatSubCatC : Window
    {
        /// <summary>
        /// Number of the top-level category picked in cboxTransfer. cboxTransfer_SelectionChanged
        /// sets it and LoadSubCategoriesToCboxList reads it to list that category's children. If
        /// several categories match, the last one in TransCategories wins.
        /// </summary>
        private int parentNumber;
        /// <summary>
        /// A value of 1 means a subcategory is being deleted. Transactions must then also match
        /// delSubCat, and the owning category is offered as a transfer target. Any other value
        /// deletes a whole category.
        /// </summary>
        public byte CatorSubcat;
        /// <summary>
        /// Income/expense kind of the category being deleted, compared with Transact.IE and
        /// TransCat.CategoryType. The transaction list treats 0 as income and 1 as expense.
        /// </summary>
        private byte categoryType;
        /// <summary>
        /// Write-only from outside, so the opener must set it before the window loads, because
        /// every filter in the window reads it.
        /// </summary>
        public byte CategoryType
        {
            set { categoryType = value; }
        }
        /// <summary>
        /// Prefix of the keys under which Window_Closing stores the window size in
        /// MainWindow.winSizes, with W or H appended.
        /// </summary>
        public string WinName = "DelTransListByCatSubCatC";

        /// <summary>
        /// Name of the category to delete, or of the parent when a subcategory is deleted. It is
        /// matched against transaction categories and left out of the transfer targets.
        /// </summary>
        public string delCatSubCat = "";
        /// <summary>
        /// Subcategory to delete. It is only consulted in subcategory mode and when filtering the
        /// subcategory box.
        /// </summary>
        public string delSubCat = "";

        public DelTransListByCatSubCatC()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Order matters: SetLanguageText builds the GridView whose columns LoadTransactionsToList
        /// walks to assign cell templates by header text.
        /// </summary>
        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            SetLanguageText();
            LoadTransactionsToList();
            LoadCategoriesToCboxList();
        }
        private void SetLanguageText()
        {
            // Each label starts with an English default and is replaced only when MainWindow.Lang
            // holds its key, so a missing translation leaves the default.
            string languageString = "Type";
            string l1 = "Name";
            string l2 = "Date";
            string l3 = "Category";
            string l4 = "Subcategory";
            string l5 = "Income";
            string l6 = "Expense";
            string l7 = "Account";
            string l8 = "Payee";
            string l9 = "Reminder";
            string l10 = "Notes";
            string l11 = "Void";
            string l12 = "Calendar";

            if (MainWindow.Lang.TryGetValue("9909", out string s1)) languageString = s1;
            if (MainWindow.Lang.TryGetValue("9900", out string s2)) l1 = s2;
            if (MainWindow.Lang.TryGetValue("9910", out string s3)) l2 = s3;
            if (MainWindow.Lang.TryGetValue("9903", out string s4)) l3 = s4;
            if (MainWindow.Lang.TryGetValue("9904", out string s5)) l4 = s5;
            if (MainWindow.Lang.TryGetValue("9902", out string s6)) l5 = s6;
            if (MainWindow.Lang.TryGetValue("9901", out string s7)) l6 = s7;
            if (MainWindow.Lang.TryGetValue("9905", out string s8)) l7 = s8;
            if (MainWindow.Lang.TryGetValue("9926", out string s9)) l8 = s9;
            if (MainWindow.Lang.TryGetValue("9914", out string s10)) l9 = s10;
            if (MainWindow.Lang.TryGetValue("9907", out string s11)) l10 = s11;

            MainWindow.Lang.TryGetValue("2502", out string l13);    
            MainWindow.Lang.TryGetValue("2520", out string l14);

            if (MainWindow.Lang.TryGetValue("2339", out string s12)) l11 = s12;
            if (MainWindow.Lang.TryGetValue("0400", out string s13)) l12 = s13;

            // Width NaN makes each column size to its content; AllowsColumnReorder lets the user
            // drag headers around.
            GridView gv1 = new GridView { AllowsColumnReorder = true };
            // The "#" column, like the Income and Expense columns below, has no
            // DisplayMemberBinding. LoadTransactionsToList gives these three their cell templates
            // by matching this header text.
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Header = "#",
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("TypeofTrans"),
                Header = languageString,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Name"),
                Header = l1,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Date"),
                Header = l2,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Category"),
                Header = l3,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Subcategory"),
                Header = l4,
                Width = double.NaN,
            });
            // This header must equal the typeI text LoadTransactionsToList reads from the same
            // key, or the column gets no amount template.
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Header = l5,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Header = l6,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Account"),
                Header = l7,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Payee"),
                Header = l8,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Remind"),
                Header = l9,
                Width = double.NaN,
            });
            // The Void and Calendar columns show the strings derived from StrforBool positions 0
            // and 1.
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Vo"),
                Header = l11,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Cal"),
                Header = l12,
                Width = double.NaN,
            });
            gv1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new Binding("Note"),
                Header = l10,
                Width = double.NaN,
            });
            lviewTransactions.View = gv1;

            // Window texts. Key 1506 fills both the heading and the Delete button label.
            string w;
            if (MainWindow.Lang.TryGetValue("1500", out w)) tblockWinTitle.Text = w;
            if (MainWindow.Lang.TryGetValue("9800", out w)) tblockWarning.Text = w;
            if (MainWindow.Lang.TryGetValue("1502", out w)) tblockWarningText.Text = w;
            if (MainWindow.Lang.TryGetValue("1403", out w)) tblockTransList.Text = w;
            if (MainWindow.Lang.TryGetValue("1404", out w)) tblockTransOpt.Text = w;
            if (MainWindow.Lang.TryGetValue("1405", out w)) tblockTransTo.Text = w;
            if (MainWindow.Lang.TryGetValue("9903", out w)) tblockCat.Text = w;
            if (MainWindow.Lang.TryGetValue("9904", out w)) tblockSubcat.Text = w;
            if (MainWindow.Lang.TryGetValue("1506", out w)) tblockDelCat.Text = w;
            if (MainWindow.Lang.TryGetValue("1506", out w)) tblockDelCatBtn.Text = w;
            if (MainWindow.Lang.TryGetValue("0104", out w)) tblockCancelBtn.Text = w;
        }

        private void LoadTransactionsToList()
        {
            // These use the same keys as SetLanguageText, so typeI and typeE equal the Income and
            // Expense headers used for template matching below.
            string typeI = "Income", typeE = "Expense";
            string on = "On", off = "Off", show = "Show", hide = "Hide";

            if (MainWindow.Lang.TryGetValue("9902", out string s1)) typeI = s1;
            if (MainWindow.Lang.TryGetValue("9901", out string s2)) typeE = s2;
            if (MainWindow.Lang.TryGetValue("2346", out string s3)) on = s3;
            if (MainWindow.Lang.TryGetValue("2347", out string s4)) off = s4;
            if (MainWindow.Lang.TryGetValue("2345", out string s5)) show = s5;
            if (MainWindow.Lang.TryGetValue("2344", out string s6)) hide = s6;

            string typeOfTrans = "";
            int num = 0;
            // Clears old rows so a repeated call does not duplicate them.
            lviewTransactions.Items.Clear();

            string onOffListString = "";
            string attachListString = "", linksListString = "", voidListString = "", showHideListString = "";

            // Assigns right-aligned templates to the number and amount columns by header text.
            // Every other column is set from NaN to its actual width and back to NaN, which makes
            // WPF re-measure it to its content.
            foreach (GridViewColumn s in ((GridView)lviewTransactions.View).Columns)
            {
                if (s.Header == "#") s.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccNo");
                else if (s.Header == typeI) s.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceI");
                else if (s.Header == typeE) s.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceE");
                else { if (double.IsNaN(s.Width)) { s.Width = s.ActualWidth; } s.Width = double.NaN; }
            }

            // A transaction is listed when its category is delCatSubCat and its IE equals
            // categoryType; in subcategory mode (CatorSubcat 1) its subcategory must also be
            // delSubCat. Rows are anonymous objects whose property names are the binding paths.
            // Income rows (IE 0) carry PriceI and expense rows (IE 1) carry PriceE; no row is
            // added for other IE values.
            foreach (Transact t1 in MainWindow.Transactions)
            {
                if (t1.Category == delCatSubCat && (CatorSubcat != 1 || t1.SubCategory == delSubCat) && t1.IE == categoryType)
                {
                    // num rises before the row is built, so No runs 1, 2, 3… over the matching
                    // transactions.
                    num = num + 1;

                    if (t1.RTransNo != 0) typeOfTrans = "Recurring";              // recurring transaction
                    else typeOfTrans = "Single";

                    // Reminder, void and calendar values reuse the translated on/off and show/hide
                    // words fetched above.
                    if (t1.Remind) onOffListString = on;
                    else onOffListString = off;

                    // StrforBool stores flags as characters. A '1' at position 0 marks the
                    // transaction void (shown as on), and a '1' at position 1 selects hide instead
                    // of show.
                    if (StringToBool(t1.StrforBool, 0)) voidListString = on;
                    else voidListString = off;

                    if (StringToBool(t1.StrforBool, 1)) showHideListString = hide;
                    else showHideListString = show;


                    // Attach holds the number of attached files, or "-" when the list is null or
                    // empty.
                    attachListString = "-";
                    if (t1.AttachedFiles != null)
                    {
                        if (t1.AttachedFiles.Count == 0) attachListString = "-";
                        else attachListString = t1.AttachedFiles.Count.ToString();
                    }

                    // Links follows the same rule: the count, or "-" for a null or empty list.
                    linksListString = "-";
                    if (t1.Links != null)
                    {
                        if (t1.Links.Count == 0) linksListString = "-";
                        else linksListString = t1.Links.Count.ToString();
                    }

                    // Income
                    if (t1.IE == 0) lviewTransactions.Items.Add(
                                    new
                                    {
                                        No = num,
                                        TypeofTrans = typeOfTrans,
                                        Name = t1.Name,
                                        Date = t1.Date.ToShortDateString(),
                                        Category = AddTransferToList(t1.Category, t1.IE),
                                        Subcategory = t1.SubCategory,
                                        PriceI = StringToCurrency(t1.Price),
                                        Account = t1.Account,
                                        Payee = t1.Payee,
                                        Remind = onOffListString,
                                        Note = t1.Note.Replace("\r\n", "").Trim(),
                                        Attach = attachListString,
                                        Links = linksListString,
                                        Vo = voidListString,
                                        Cal = showHideListString
                                    });

                    // Expense
                    if (t1.IE == 1) lviewTransactions.Items.Add(
                                    new
                                    {
                                        No = num,
                                        TypeofTrans = typeOfTrans,
                                        Name = t1.Name,
                                        Date = t1.Date.ToShortDateString(),
                                        Category = AddTransferToList(t1.Category, t1.IE),
                                        Subcategory = t1.SubCategory,
                                        PriceE = StringToCurrency(t1.Price),
                                        Account = t1.Account,
                                        Payee = t1.Payee,
                                        Remind = onOffListString,
                                        Note = t1.Note.Replace("\r\n", "").Trim(),
                                        Attach = attachListString,
                                        Links = linksListString,
                                        Vo = voidListString,
                                        Cal = showHideListString
                                    });
                }
            }
        }
        /// <summary>
        /// Formats an amount with thousands grouping and as many decimals as the first currency's
        /// Dec allows (0–4). A space follows, then the currency code when ShowCurrencyCode is set.
        /// For example, with Dec 2, 1234.5 gives "1,234.50 " plus the code under a culture with
        /// comma grouping. A Dec outside 0–4 yields an empty string.
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            string s1 = "", s2 = "";
            // Without the code flag s2 stays empty, leaving a trailing space after the number.
            if (MainWindow.ShowCurrencyCode) s2 = MainWindow.Currencies[0].Code;

            switch (MainWindow.Currencies[0].Dec)
            {
                case 0: s1 = sum.ToString("#,##0") + " " + s2;
                    break;
                case 1: s1 = sum.ToString("#,##0.0") + " " + s2;
                    break;
                case 2: s1 = sum.ToString("#,##0.00") + " " + s2;
                    break;
                case 3: s1 = sum.ToString("#,##0.000") + " " + s2;
                    break;
                case 4: s1 = sum.ToString("#,##0.0000") + " " + s2;
                    break;
            }

            return s1;
        }

        /// <summary>
        /// The first entry is the "no transfer" choice, so index 0 means delete without moving
        /// transactions; btnDelete_Click relies on that position.
        /// </summary>
        private void LoadCategoriesToCboxList()
        {
            string noTransfers = "Delete without transfer";
            if (MainWindow.Lang.TryGetValue("1408", out string s1)) noTransfers = s1;

            cboxTransfer.Items.Clear();
            cboxTransfer.Items.Add(noTransfers);

            foreach (TransCat t1 in MainWindow.TransCategories)
            {
                // Other top-level categories of the same kind, shown with the " (Transfer)" suffix
                // when they are transfer categories.
                if (t1.Parent == 0 && t1.Name != delCatSubCat && t1.CategoryType == categoryType)
                {
                    cboxTransfer.Items.Add(AddTransfer(t1.Name));
                }
                // In subcategory mode the category that owns the subcategory is offered too,
                // without the suffix, so transactions can move to a sibling subcategory.
                if (t1.Parent == 0 && t1.Name == delCatSubCat && t1.CategoryType == categoryType && CatorSubcat == 1)
                {
                    cboxTransfer.Items.Add(t1.Name);
                }
            }

            // Selecting the default entry fires cboxTransfer_SelectionChanged, which clears and
            // disables the subcategory box.
            cboxTransfer.SelectedValue = noTransfers;
        }


        /// <summary>
        /// Lists the children of parentNumber. For example, when deleting subcategory Fuel of Car
        /// and choosing Car, Car's other subcategories are listed, because Fuel is skipped when its
        /// parent's name equals delCatSubCat. A subcategory with the same name under another parent
        /// stays listed.
        /// </summary>
        private void LoadSubCategoriesToCboxList()
        {
            cboxTransferSub.Items.Clear();
            bool ok1 = true;

            foreach (TransCat t1 in MainWindow.TransCategories)
            {
                if (t1.Parent == parentNumber)
                {
                    if (t1.Name == delSubCat)
                    {
                        string s1 = "";
                        // Looks up the parent's name by number; s1 stays empty if no category has
                        // that number.
                        foreach (TransCat t2 in MainWindow.TransCategories)
                        {
                            if (t1.Parent == t2.Number)
                            {
                                s1 = t2.Name;
                                break;
                            }
                        }
                        if (delCatSubCat == s1) ok1 = false;
                    }

                    if (ok1) cboxTransferSub.Items.Add(t1.Name);
                }
                // Reset before the next category so one exclusion does not hide later entries.
                ok1 = true;
            }
        }

        /// <summary>
        /// SelectedIndex is -1 while the items are cleared, and the event is ignored then.
        /// </summary>
        private void cboxTransfer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string noTransfers = "Delete without transfer";
            if (MainWindow.Lang.TryGetValue("1408", out string s1)) noTransfers = s1;

            if (cboxTransfer.SelectedIndex != -1)
            {
                if (cboxTransfer.SelectedItem.ToString() != noTransfers)
                {
                    cboxTransferSub.IsEnabled = true;
                    foreach (TransCat delTrans1 in MainWindow.TransCategories)
                    {
                        // Combo entries may carry the " (Transfer)" suffix, so it is stripped
                        // before comparing with category names. Only top-level categories of the
                        // same kind match.
                        if (delTrans1.Name == RemoveTransfer(cboxTransfer.SelectedItem.ToString())
                            && delTrans1.CategoryType == categoryType
                            && delTrans1.Parent == 0)
                        {
                            parentNumber = delTrans1.Number;
                        }
                    }
                    LoadSubCategoriesToCboxList();
                }
                else
                {
                    cboxTransferSub.Items.Clear();
                    cboxTransferSub.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Index 0 (no transfer) and -1 (nothing selected) both give an empty transferCategory.
        /// Otherwise the suffix is stripped and the chosen subcategory, or an empty string, goes to
        /// transferSubCategory.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            EditCatControlC.deleteCatSubcat = 1;

            if (cboxTransfer.SelectedIndex != 0 && cboxTransfer.SelectedIndex != -1)
            {
                EditCatControlC.transferCategory = RemoveTransfer(cboxTransfer.SelectedValue.ToString());
                if (cboxTransferSub.SelectedIndex != -1)
                {
                    EditCatControlC.transferSubCategory = cboxTransferSub.SelectedValue.ToString();
                }
                else
                {
                    EditCatControlC.transferSubCategory = "";
                }
            }
            else
            {
                EditCatControlC.transferCategory = "";
            }

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel sets 0, unlike the 1 set by Delete, so the opener can tell the two apart.
            EditCatControlC.deleteCatSubcat = 0;
            this.Close();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            EditCatControlC.deleteCatSubcat = 0;
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Saves the size only in the normal state, so a maximized or minimized size is not stored.
        /// Old entries are removed before Add so each key holds only the latest size.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (WindowState == WindowState.Normal)
            {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");

                MainWindow.winSizes.Add((WinName + "W"), this.ActualWidth);
                MainWindow.winSizes.Add((WinName + "H"), this.ActualHeight);
            }
        }

        /// <summary>
        /// Appends " (Transfer)" when a same-kind category with that name has a Number above 10000.
        /// For example, "Savings" numbered 10005 becomes "Savings (Transfer)", while "Savings"
        /// numbered 12 is unchanged.
        /// </summary>
        public string AddTransfer(string originalName)
        {
            string newName = "";
            newName = originalName;
            foreach (TransCat t1 in MainWindow.TransCategories)
            {
                if (t1.Name == originalName && t1.CategoryType == categoryType && t1.Number > 10000)
                {
                    newName = originalName + " (Transfer)";
                }
            }
            return newName;
        }
        /// <summary>
        /// The inverse of AddTransfer: it drops the last 11 characters, the length of "
        /// (Transfer)", when the rest names a same-kind category numbered above 10000. "Savings
        /// (Transfer)" (18 characters) gives "Savings". Names of 11 characters or fewer come back
        /// unchanged. The suffix text itself is not checked.
        /// </summary>
        public string RemoveTransfer(string originalName)
        {
            string newName = "";
            newName = originalName;
            foreach (TransCat t1 in MainWindow.TransCategories)
            {
                if (originalName.Length > 11 && t1.Name == originalName.Substring(0, originalName.Length - 11) && t1.CategoryType == categoryType && t1.Number > 10000)
                {
                    newName = originalName.Substring(0, originalName.Length - 11);
                }
            }
            return newName;
        }
        /// <summary>
        /// Works like AddTransfer but takes the kind as an argument, here the transaction's IE. The
        /// parameter hides the categoryType field.
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType)
        {
            string newName = "";
            newName = originalName;
            foreach (TransCat t1 in MainWindow.TransCategories)
            {
                if (t1.Name == originalName && t1.CategoryType == categoryType && t1.Number > 10000)
                {
                    newName = originalName + " (Transfer)";
                }
            }
            return newName;
        }

        /// <summary>
        /// Alt+minus arrives as SystemKey and shrinks the window by a factor of 1.1, for example
        /// 1100×770 to 1000×700.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.OemMinus)
            {
                Width = ActualWidth / 1.1;
                Height = ActualHeight / 1.1;
            }
        }

        /// <summary>
        /// Returns true only when s1 has a '1' at pos, and false for a shorter string. For example,
        /// "10" is true at position 0 and false at positions 1 and 2.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool bol = false;
            if (s1.Length > pos)
            {
                if (s1[pos] == '1') { bol = true; }
                else { bol = false; }
            }

            return bol;
        }




    }
}
