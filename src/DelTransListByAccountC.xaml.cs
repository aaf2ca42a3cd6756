/*
 * Lists every transaction whose Account equals delAccount, lets the user pick another account to
 * receive them or none, and reports the choice back through static fields on AccountsWinC. On
 * Loaded, SetLanguageText builds the grid columns with localized headers, LoadTransactionsToList
 * fills one row per matching transaction, and LoadAccountsToCboxList fills the transfer combo box.
 * Delete sets AccountsWinC.deleteAccount to 1 and AccountsWinC.transferAccount to the chosen name
 * or an empty string. Cancel and the close button set deleteAccount to 0. Closing in the normal
 * state stores the window size in MainWindow.winSizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Documents;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls.DataVisualization;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for DelTransListByAccountC.xaml
    /// </summary>
    public partial class DelTransListByAccountC : Window
    {
        /// <summary>
        /// Prefix for the width and height keys this window writes into MainWindow.winSizes ("W"
        /// and "H" are appended).
        /// </summary>
        public string WinName = "DelTransListByAccountC";
        /// <summary>
        /// Compared with Transact.Account and Account.Name, so it must hold the account's name
        /// before the window loads; left empty, only transactions with an empty Account are listed.
        /// </summary>
        public string delAccount = "";

        public DelTransListByAccountC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: LoadTransactionsToList walks the GridView that SetLanguageText
        /// assigns and matches its headers, so the columns must exist first.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanguageText();
            LoadTransactionsToList();
            LoadAccountsToCboxList();
        }

        private void SetLanguageText()
        {
            // English defaults; each one is replaced only when its key is found in
            // MainWindow.Lang, so a missing key keeps the default rather than the null that a
            // failed TryGetValue writes to its out variable.
            string lang1 = "Type";
            string lang2 = "Name";
            string lang3 = "Date";
            string lang4 = "Category";
            string lang5 = "Subcategory";
            string lang6 = "Income";
            string lang7 = "Expense";
            string lang8 = "Account";
            string lang9 = "Payee";
            string lang10 = "Reminder";
            string lang11 = "Notes";
            string lang12 = "Void";
            string lang13 = "Calendar";
            string lang30 = "";
            string lang31 = "";
            string lang32 = "";
            string lang33 = "";
            string lang34 = "";
            string lang35 = "";
            string lang36 = "";
            string lang37 = "";
            string lang38 = "";
            string lang39 = "";
            string lang40 = "";
            string lang41 = "";
            string lang42 = "";
            string lang43 = "";
            string lang44 = "";
            if (MainWindow.Lang.TryGetValue("9909", out lang30)){ lang1 = lang30; }
            if (MainWindow.Lang.TryGetValue("9900", out lang31)) { lang2 = lang31; }
            if (MainWindow.Lang.TryGetValue("9910", out lang32)) { lang3 = lang32; }
            if (MainWindow.Lang.TryGetValue("9903", out lang33)) { lang4 = lang33; }
            if (MainWindow.Lang.TryGetValue("9904", out lang34)) { lang5 = lang34; }
            if (MainWindow.Lang.TryGetValue("9902", out lang35)) { lang6 = lang35; }
            if (MainWindow.Lang.TryGetValue("9901", out lang36)) { lang7 = lang36; }
            if (MainWindow.Lang.TryGetValue("9905", out lang37)) { lang8 = lang37; }
            if (MainWindow.Lang.TryGetValue("9926", out lang38)) { lang9 = lang38; }
            if (MainWindow.Lang.TryGetValue("9914", out lang39)) { lang10 = lang39; }
            if (MainWindow.Lang.TryGetValue("9907", out lang40)) { lang11 = lang40; }
            MainWindow.Lang.TryGetValue("2502", out lang41);
            MainWindow.Lang.TryGetValue("2520", out lang42);
            if (MainWindow.Lang.TryGetValue("2339", out lang43)) { lang12 = lang43; }
            if (MainWindow.Lang.TryGetValue("0400", out lang44)) { lang13 = lang44; }


            // Columns are built in code so their headers can be localized; the order of the Add
            // calls is the display order, and users may drag to reorder them.
            GridView gv = new GridView();
            gv.AllowsColumnReorder = true;
            // No DisplayMemberBinding here: LoadTransactionsToList finds this column by its
            // literal "#" header and gives it a cell template instead.
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Header = "#",
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("TypeofTrans"),
                Header = lang1,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Name"),
                Header = lang2,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Date"),
                Header = lang3,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Category"),
                Header = lang4,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Subcategory"),
                Header = lang5,
                Width = Double.NaN
            });
            // The Income and Expense columns also lack a binding and get cell templates later,
            // matched by these same header strings; income rows carry the amount as PayAmount and
            // expense rows as IEexPrice.
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Header = lang6,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Header = lang7,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Account"),
                Header = lang8,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Payee"),
                Header = lang9,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Remind"),
                Header = lang10,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Vo"),
                Header = lang12,
                Width = Double.NaN
            });
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Cal"),
                Header = lang13,
                Width = Double.NaN
            });
            // Notes is placed last even though its header text was looked up before Void and
            // Calendar.
            gv.Columns.Add(new GridViewColumn()
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Note"),
                Header = lang11,
                Width = Double.NaN
            });
            lviewTransactions.View = gv;



            // One variable is reused for every lookup; a TextBlock whose key is missing keeps the
            // text set in the XAML.
            string lang97 = "";
            if (MainWindow.Lang.TryGetValue("1400", out lang97)) { tblockWinTitle.Text = lang97; }
            if (MainWindow.Lang.TryGetValue("9800", out lang97)) { tblockWarning.Text = lang97; }  //Warning
            if (MainWindow.Lang.TryGetValue("1402", out lang97)) { tblockWarningText.Text = lang97; }  //This account is used in existing transactions. Please select the action to perform on those transactions.
            if (MainWindow.Lang.TryGetValue("1403", out lang97)) { tblockTransList.Text = lang97; }  //Transaction List
            if (MainWindow.Lang.TryGetValue("1404", out lang97)) { tblockTransOpt.Text = lang97; }  //Transaction Option
            if (MainWindow.Lang.TryGetValue("1405", out lang97)) { tblockTransTo.Text = lang97; }  //Transfer To
            // The same key labels both the Delete heading and the Delete button.
            if (MainWindow.Lang.TryGetValue("0907", out lang97)) { tblockDelAcc.Text = lang97; }  //Delete
            if (MainWindow.Lang.TryGetValue("0907", out lang97)) { tblockDelAccBtn.Text = lang97; }  //Delete
            if (MainWindow.Lang.TryGetValue("0104", out lang97)) { tblockCancelBtn.Text = lang97; }  //Cancel
            if (MainWindow.Lang.TryGetValue("9905", out lang97)) { tblockAcc.Text = lang97; }  //Account
        }

        /// <summary>
        /// Fills the list from MainWindow.Transactions, keeping only rows for delAccount, and
        /// converts flags, amounts and counts into display strings.
        /// </summary>
        private void LoadTransactionsToList()
        {
            string lang1 = "Income";
            string lang2 = "Expense";
            string lang3 = "On";
            string lang4 = "Off";
            string lang5 = "Show";
            string lang6 = "Hide";
            string lang35 = "";
            string lang36 = "";
            string lang37 = "";
            string lang38 = "";
            string lang39 = "";
            string lang40 = "";
            // These keys and defaults must match the ones SetLanguageText used for the Income and
            // Expense headers, or the header match below finds no column and those cells stay
            // empty.
            if (MainWindow.Lang.TryGetValue("9902", out lang35)) { lang1 = lang35; } //Income
            if (MainWindow.Lang.TryGetValue("9901", out lang36)) { lang2 = lang36; } //Expense
            if (MainWindow.Lang.TryGetValue("2346", out lang37)) { lang3 = lang37; } //On
            if (MainWindow.Lang.TryGetValue("2347", out lang38)) { lang4 = lang38; } //Off
            if (MainWindow.Lang.TryGetValue("2345", out lang39)) { lang5 = lang39; } //Show
            if (MainWindow.Lang.TryGetValue("2344", out lang40)) { lang6 = lang40; } //Hide

            string cTypeOfTrans = "";
            int rowNum = 0;
            // Clearing first keeps a repeated call from duplicating rows.
            lviewTransactions.Items.Clear();
            string cRemind = "";
            string cAttached = "";
            string cLinked = "";
            string cArrived = "";
            string cCalendar = "";


            foreach (GridViewColumn gvc in ((GridView)lviewTransactions.View).Columns)
            {
                #region GridViewColumn
                // Header is typed object, so these comparisons test reference identity. They match
                // because both sides come from the same dictionary entry or the same interned
                // literal.
                if (gvc.Header == "#")
                {
                    gvc.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccNo");
                }
                else if (gvc.Header == lang1)
                {
                    gvc.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceI");
                }
                else if (gvc.Header == lang2)
                {
                    gvc.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceE");
                }
                else
                {
                    // Giving an auto-sized column a concrete width and then setting it back to NaN
                    // makes WPF measure it again against its current content.
                    if (Double.IsNaN(gvc.Width))
                    {
                        gvc.Width = gvc.ActualWidth;
                    }
                    gvc.Width = Double.NaN;
                }
                #endregion GridViewColumn
            }


            // Rows are numbered in the order of MainWindow.Transactions, not sorted.
            foreach (Transact o in MainWindow.Transactions)
            {
                if (o.Account == delAccount)
                {
                    // Counts only the matching transactions, starting at 1. A transaction whose IE
                    // is neither 0 nor 1 still advances the count but adds no row, so the
                    // numbering has a gap.
                    rowNum++;

                    // A nonzero RTransNo marks a recurring transaction; these two labels are not
                    // localized.
                    if (o.RTransNo != 0) { cTypeOfTrans = "Recurring"; }
                    else { cTypeOfTrans = "Single"; }

                    if (o.Remind) { cRemind = lang3; }
                    else { cRemind = lang4; }
                    
                    // Character 0 of StrforBool holds the void flag, shown with the On/Off texts.
                    // Character 1 holds the calendar flag, where '1' shows the Hide text and
                    // anything else shows the Show text.
                    if (StringToBool(o.StrforBool, 0)) { cArrived = lang3; } //Is Void
                    else { cArrived = lang4; }

                    //Calendar
                    if (StringToBool(o.StrforBool, 1)) { cCalendar = lang6; }
                    else { cCalendar = lang5; }

                    // A null or empty list both give "-", otherwise the count, e.g. three files
                    // give "3"; links below follow the same rule.
                    cAttached = "-";
                    if (o.AttachedFiles != null)
                    {
                        if (o.AttachedFiles.Count == 0) { cAttached = "-"; }
                        else { cAttached = o.AttachedFiles.Count.ToString(); }
                    }

                    cLinked = "-";
                    if (o.Links != null)
                    {
                        if (o.Links.Count == 0) { cLinked = "-"; }
                        else { cLinked = o.Links.Count.ToString(); }
                    }
                    
                    //Income
                    if (o.IE == 0)
                    {
                        // Anonymous objects are added directly, so each column's
                        // DisplayMemberBinding path must match a property name here. The note has
                        // its CR-LF pairs removed and is trimmed so it fits on one line.
                        lviewTransactions.Items.Add(new
                        {
                            RowNum = rowNum,
                            TypeofTrans = cTypeOfTrans,
                            Name = o.Name,
                            Date = o.Date.ToShortDateString(),
                            Category = AddTransferToList(o.Category, o.IE),
                            Subcategory = o.SubCategory,
                            PayAmount = StringToCurrency(o.Price),
                            Account = o.Account,
                            Payee = o.Payee,
                            Remind = cRemind,
                            Note = o.Note.Replace("\r\n", "").Trim(),
                            Attached = cAttached,
                            Linked = cLinked,
                            Vo = cArrived,
                            Cal = cCalendar
                        });
                    }

                    //Expense
                    if (o.IE == 1)
                    {
                        // Identical to the income row except that the formatted amount is stored
                        // as IEexPrice, so only the Expense column's template shows it.
                        lviewTransactions.Items.Add(new
                        {
                            RowNum = rowNum,
                            TypeofTrans = cTypeOfTrans,
                            Name = o.Name,
                            Date = o.Date.ToShortDateString(),
                            Category = AddTransferToList(o.Category, o.IE),
                            Subcategory = o.SubCategory,
                            IEexPrice = StringToCurrency(o.Price),
                            Account = o.Account,
                            Payee = o.Payee,
                            Remind = cRemind,
                            Note = o.Note.Replace("\r\n", "").Trim(),
                            Attached = cAttached,
                            Linked = cLinked,
                            Vo = cArrived,
                            Cal = cCalendar
                        });
                    }
                }
            }

        }

        /// <summary>
        /// Formats an amount using the decimal places of MainWindow.Currencies[0] and the current
        /// culture's separators. For example, 1234.5 with Dec 2 and codes shown gives "1,234.50"
        /// followed by a space and the code. With codes hidden, the text still ends in a space. A
        /// Dec outside 0–4 returns an empty string.
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            string result = "";
            string dispCode = "";
            if (MainWindow.ShowCurrencyCode)
            {
                dispCode = MainWindow.Currencies[0].Code;
            }
            switch (MainWindow.Currencies[0].Dec)
            {
                case 0: result = sum.ToString("#,##0") + " " + dispCode; break;
                case 1: result = sum.ToString("#,##0.0") + " " + dispCode; break;
                case 2: result = sum.ToString("#,##0.00") + " " + dispCode; break;
                case 3: result = sum.ToString("#,##0.000") + " " + dispCode; break;
                case 4: result = sum.ToString("#,##0.0000") + " " + dispCode; break;
            }

            return result;
        }

        /// <summary>
        /// Index 0 is always the "delete without transfer" entry; every other account except the
        /// one being deleted follows in MainWindow.Accounts order.
        /// </summary>
        private void LoadAccountsToCboxList()
        {
            string strWithoutT = "Delete without transfer";
            string langWithoutT = "";
            if (MainWindow.Lang.TryGetValue("1408", out langWithoutT)) { strWithoutT = langWithoutT; }

            cboxTransfer.Items.Clear();
            cboxTransfer.Items.Add(strWithoutT);
            foreach (Account o in MainWindow.Accounts)
            {
                if (o.Name != delAccount)
                {
                    cboxTransfer.Items.Add(o.Name);
                }
            }
            // The items are plain strings, so setting SelectedValue to this text selects index 0
            // as the default.
            cboxTransfer.SelectedValue = strWithoutT;
        }

        /// <summary>
        /// Sets the result fields that AccountsWinC reads once this window closes.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            AccountsWinC.deleteAccount = 1;
            // Index 0 is the "without transfer" entry and -1 means no selection; both leave
            // transferAccount empty.
            if (cboxTransfer.SelectedIndex != 0 && cboxTransfer.SelectedIndex != -1)
            {
                AccountsWinC.transferAccount = cboxTransfer.SelectedValue.ToString();
            }
            else
            {
                AccountsWinC.transferAccount = "";
            }
            this.Close();
        }

        /// <summary>
        /// Appends " (Transfer)" when MainWindow.TransCategories holds a category with the same
        /// name and type whose Number is above 10000. For example, "Savings" with type 1 and Number
        /// 10003 gives "Savings (Transfer)". Several matches still add the suffix once, because
        /// each match rebuilds it from originalName. Without a match, the name is returned
        /// unchanged.
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType)
        {
            string convertedName = "";
            convertedName = originalName;


            foreach (TransCat o in MainWindow.TransCategories)
            {
                if (o.Name == originalName && o.CategoryType == categoryType && o.Number > 10000)
                {
                    convertedName = originalName + " (Transfer)";
                }
            }

            return convertedName;
        }

        /// <summary>
        /// Setting deleteAccount to 0 tells AccountsWinC not to delete; transferAccount is left
        /// untouched.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            AccountsWinC.deleteAccount = 0;
            this.Close();
        }

        /// <summary>
        /// Closing from the title bar button has the same result as Cancel.
        /// </summary>
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            AccountsWinC.deleteAccount = 0;
            this.Close();
        }

        /// <summary>
        /// Lets the borderless window be dragged. WPF's DragMove requires the left mouse button to
        /// be down, so this handler must stay on a left-button press event.
        /// </summary>
        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Only a normal-state size is stored, so a maximized or minimized window keeps the last
        /// saved size. Removing each key first stops Add from meeting a key that is already
        /// present.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.WindowState == WindowState.Normal)
            {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key when Alt is held, so Alt+Minus shrinks the window by a
            // factor of 1.1 in each direction, e.g. a width of 660 becomes 600.
            if (e.SystemKey == System.Windows.Input.Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }

        /// <summary>
        /// Reads one character of a flag string. It is true only when that character exists and is
        /// '1'. For example, "10" gives true at position 0 and false at position 1, and a string
        /// too short for the position gives false.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool result = false;

            if (s1.Length > pos && s1[pos] == '1') { result = true; }

            return result;
        }
    }

}
