/*
 * Lists every transaction whose Payee equals delPayee and lets the user either pick another payee
 * to receive them or delete without transfer. The choice goes back to the caller through the
 * static fields PayeeWinC.deletePayee and PayeeWinC.transferPayee before the window closes. When
 * the window loads, it first builds the localized list columns, then fills the rows, then fills
 * the payee combo box. Texts come from MainWindow.Lang by numeric key, and the English defaults
 * stay when a key is missing. Closing the window in normal state records its size in
 * MainWindow.winSizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace obbevan
{
    public partial class DelTransListByPayeeC : Window
    {
        /// <summary>
        /// Prefix for the size keys saved on closing, giving "DelTransListByPayeeC" + "W" and
        /// "DelTransListByPayeeC" + "H".
        /// </summary>
        public string WinName = "DelTransListByPayeeC";
        /// <summary>
        /// Name of the payee being deleted; must be assigned before the window loads, because both
        /// the transaction list and the payee combo box are filtered against it by exact string
        /// comparison.
        /// </summary>
        public string delPayee = "";

        public DelTransListByPayeeC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: LoadTransactionsToList walks the GridView columns and header strings that
        /// SetLanguageText creates, so the columns must exist first.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanguageText();
            LoadTransactionsToList();
            LoadPayeesToCboxList();
        }

        /// <summary>
        /// Builds a fresh GridView for lviewTransactions and sets the static texts; each label
        /// keeps its English default unless MainWindow.Lang has its key.
        /// </summary>
        private void SetLanguageText()
        {
            string strColType = "Type";
            string strColName = "Name";
            string strColDate = "Date";
            string strColCat = "Category";
            string strColSubc = "Subcategory";
            string strColInc = "Income";
            string strColExp = "Expense";
            string strColAcc = "Account";
            string strColPay = "Payee";
            string strColRemind = "Reminder";
            string strColNote = "Notes";
            string strColVoid = "Void";
            string strColCal = "Calendar";

            string langString = "";
            if (MainWindow.Lang.TryGetValue("9909", out langString)) { strColType = langString; }
            if (MainWindow.Lang.TryGetValue("9900", out langString)) { strColName = langString; }
            if (MainWindow.Lang.TryGetValue("9910", out langString)) { strColDate = langString; }
            if (MainWindow.Lang.TryGetValue("9903", out langString)) { strColCat = langString; }
            if (MainWindow.Lang.TryGetValue("9904", out langString)) { strColSubc = langString; }
            if (MainWindow.Lang.TryGetValue("9902", out langString)) { strColInc = langString; }
            if (MainWindow.Lang.TryGetValue("9901", out langString)) { strColExp = langString; }
            if (MainWindow.Lang.TryGetValue("9905", out langString)) { strColAcc = langString; }
            if (MainWindow.Lang.TryGetValue("9926", out langString)) { strColPay = langString; }
            if (MainWindow.Lang.TryGetValue("9914", out langString)) { strColRemind = langString; }
            if (MainWindow.Lang.TryGetValue("9907", out langString)) { strColNote = langString; }
            if (MainWindow.Lang.TryGetValue("2502", out langString)) { }
            if (MainWindow.Lang.TryGetValue("2520", out langString)) { }
            if (MainWindow.Lang.TryGetValue("2339", out langString)) { strColVoid = langString; }
            if (MainWindow.Lang.TryGetValue("0400", out langString)) { strColCal = langString; }
            // The "#", Income and Expense columns have no DisplayMemberBinding; their cells come
            // from the templates LoadTransactionsToList attaches by matching these headers. Width
            // NaN means auto-size.
            GridView gView = new GridView();
            gView.AllowsColumnReorder = true;
            // The "#" header is a literal rather than a localized string, so
            // LoadTransactionsToList can find this column by the same literal.
            gView.Columns.Add(new GridViewColumn { Header = "#", HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColType, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("TypeofTrans"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColName, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Name"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColDate, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Date"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColCat, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Category"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColSubc, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Subcategory"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColInc, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColExp, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColAcc, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Account"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColPay, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Payee"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColRemind, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Remind"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColVoid, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Vo"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColCal, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Cal"), Width = Double.NaN });
            gView.Columns.Add(new GridViewColumn { Header = strColNote, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Note"), Width = Double.NaN });
            // Assigning a new view replaces any columns that were there before.
            lviewTransactions.View = gView;

            string winTitle = "";
            // The same variable is reused for each lookup; key 0956 feeds both tblockDelAcc and
            // the delete button label.
            if (MainWindow.Lang.TryGetValue("1400", out winTitle)) { this.tblockWinTitle.Text = winTitle; }
            if (MainWindow.Lang.TryGetValue("9800", out winTitle)) { this.tblockWarning.Text = winTitle; }
            if (MainWindow.Lang.TryGetValue("1552", out winTitle)) { this.tblockWarningText.Text = winTitle; }
            if (MainWindow.Lang.TryGetValue("1403", out winTitle)) { this.tblockTransList.Text = winTitle; }
            if (MainWindow.Lang.TryGetValue("1404", out winTitle)) { this.tblockTransOpt.Text = winTitle; }
            if (MainWindow.Lang.TryGetValue("1405", out winTitle)) { this.tblockTransTo.Text = winTitle; }
            if (MainWindow.Lang.TryGetValue("0956", out winTitle)) { this.tblockDelAcc.Text = winTitle; }
            if (MainWindow.Lang.TryGetValue("0956", out winTitle)) { this.tblockDelAccBtn.Text = winTitle; }
            if (MainWindow.Lang.TryGetValue("0104", out winTitle)) { this.tblockCancelBtn.Text = winTitle; }
            if (MainWindow.Lang.TryGetValue("9926", out winTitle)) { this.tblockAcc.Text = winTitle; } //Payee
        }

        /// <summary>
        /// Clears and refills the list with one row per transaction of delPayee, after attaching
        /// cell templates to the "#", Income and Expense columns.
        /// </summary>
        private void LoadTransactionsToList()
        {
            string strIncome = "Income";
            string strExpense = "Expense";
            string strOn = "On";
            string strOff = "Off";
            string strShow = "Show";
            string strHide = "Hide";

            string langString = "";
            // Keys 9902 and 9901 must match the ones SetLanguageText used for the Income and
            // Expense headers, or the header tests below find no column.
            if (MainWindow.Lang.TryGetValue("9902", out langString)) { strIncome = langString; }
            if (MainWindow.Lang.TryGetValue("9901", out langString)) { strExpense = langString; }
            if (MainWindow.Lang.TryGetValue("2346", out langString)) { strOn = langString; }
            if (MainWindow.Lang.TryGetValue("2347", out langString)) { strOff = langString; }
            if (MainWindow.Lang.TryGetValue("2345", out langString)) { strShow = langString; }
            if (MainWindow.Lang.TryGetValue("2344", out langString)) { strHide = langString; }

            string cycleT = "";
            int accNo = 0;
            lviewTransactions.Items.Clear();
            string remind = "";
            string attachFiles = "";
            string linkedFiles = "";
            string calendar = "";
            string vo = "";

            foreach (GridViewColumn oGridColumn in ((GridView)lviewTransactions.View).Columns)
            {
                // Header is typed object, so these == tests compare references; they match because
                // each header was set from the same interned literal or the same dictionary value
                // looked up again here.
                if (oGridColumn.Header == "#")
                {
                    oGridColumn.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccNo");
                }
                else if (oGridColumn.Header == strIncome)
                {
                    oGridColumn.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceI");
                }
                else if (oGridColumn.Header == strExpense)
                {
                    oGridColumn.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceE");
                }
                else
                {
                    // Giving the column a concrete width and then NaN again is a real change, so
                    // the column measures itself anew for the new rows; assigning NaN when it is
                    // already NaN would not resize it.
                    if (Double.IsNaN(oGridColumn.Width)) //solution for last auto width column
                    {
                        oGridColumn.Width = oGridColumn.ActualWidth;
                    }
                    oGridColumn.Width = Double.NaN; //auto width
                }
            }

            // accNo counts only matching transactions, starting at 1, so the third transaction of
            // this payee gets No 3.
            foreach (var t in MainWindow.Transactions)
            {
                if (t.Payee == delPayee)
                {
                    accNo += 1;
                    // A nonzero RTransNo marks a transaction as recurring.
                    if (t.RTransNo != 0) { cycleT = "Recurring"; } else { cycleT = "Single"; }
                    if (t.Remind) { remind = strOn; } else { remind = strOff; }
                    // StrforBool holds flags as characters: position 0 gives the Void column and
                    // position 1 the Calendar column, where '1' means On or Hide.
                    if (StringToBool(t.StrforBool, 0)) { vo = strOn; } else { vo = strOff; }
                    if (StringToBool(t.StrforBool, 1)) { calendar = strHide; } else { calendar = strShow; }

                    // Each count shows "-" when the list is null or empty, otherwise the number,
                    // e.g. three attached files give "3".
                    attachFiles = "-";
                    if (t.AttachedFiles != null)
                    {
                        if (t.AttachedFiles.Count == 0)
                        {
                            attachFiles = "-";
                        }
                        else
                        {
                            attachFiles = t.AttachedFiles.Count.ToString();
                        }
                    }
                    linkedFiles = "-";
                    if (t.Links != null)
                    {
                        if (t.Links.Count == 0)
                        {
                            linkedFiles = "-";
                        }
                        else
                        {
                            linkedFiles = t.Links.Count.ToString();
                        }
                    }

                    // IE 0 puts the amount in an Income property and IE 1 in Expense, so each row
                    // has only one of them; any other IE value adds no row but has already
                    // advanced accNo. Note line breaks are removed so the note fits on one row.
                    if (t.IE == 0)
                    {
                        lviewTransactions.Items.Add(new { No = accNo, TypeofTrans = cycleT, Name = t.Name, Date = t.Date.ToShortDateString(), Category = AddTransferToList(t.Category, t.IE), Subcategory = t.SubCategory, Income = StringToCurrency(t.Price), Account = t.Account, Payee = t.Payee, Remind = remind, Note = t.Note.Replace("\r\n", "").Trim(), AttachedFiles = attachFiles, Links = linkedFiles, Vo = vo, Cal = calendar });
                    }
                    if (t.IE == 1)
                    {
                        lviewTransactions.Items.Add(new { No = accNo, TypeofTrans = cycleT, Name = t.Name, Date = t.Date.ToShortDateString(), Category = AddTransferToList(t.Category, t.IE), Subcategory = t.SubCategory, Expense = StringToCurrency(t.Price), Account = t.Account, Payee = t.Payee, Remind = remind, Note = t.Note.Replace("\r\n", "").Trim(), AttachedFiles = attachFiles, Links = linkedFiles, Vo = vo, Cal = calendar });
                    }
                }
            }
        }

        /// <summary>
        /// Formats an amount with thousands separators and the decimal count of the first entry in
        /// MainWindow.Currencies, e.g. 1234.5 with Dec 2 gives "1,234.50 " plus the code.
        /// Separators follow the current culture, and the trailing space stays even when no code is
        /// shown. A Dec outside 0 to 4 returns an empty string.
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            string tmpStr = "";
            string currencyCode = "";
            if (MainWindow.ShowCurrencyCode)
            {
                currencyCode = MainWindow.Currencies[0].Code;
            }
            switch (MainWindow.Currencies[0].Dec)
            {
                case 0: tmpStr = sum.ToString("#,##0") + " " + currencyCode; break;
                case 1: tmpStr = sum.ToString("#,##0.0") + " " + currencyCode; break;
                case 2: tmpStr = sum.ToString("#,##0.00") + " " + currencyCode; break;
                case 3: tmpStr = sum.ToString("#,##0.000") + " " + currencyCode; break;
                case 4: tmpStr = sum.ToString("#,##0.0000") + " " + currencyCode; break;
            }
            return tmpStr;
        }

        /// <summary>
        /// Fills the transfer targets: index 0 is always the delete-without-transfer entry and is
        /// selected by default. The payee being deleted is left out, so it cannot be chosen as its
        /// own target.
        /// </summary>
        private void LoadPayeesToCboxList()
        {
            string deletePayeeStr = "Delete without transfer";

            string langString = "";
            if (MainWindow.Lang.TryGetValue("1408", out langString)) { deletePayeeStr = langString; }

            cboxTransfer.Items.Clear();
            cboxTransfer.Items.Add(deletePayeeStr);
            foreach (var t in MainWindow.Payees)
            {
                if (t.Description != delPayee)
                { 
                    cboxTransfer.Items.Add(t.Description);
                }
            }
            cboxTransfer.SelectedValue = deletePayeeStr;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Signals the caller that deletion was confirmed.
            PayeeWinC.deletePayee = 1;
            // Index 0 (delete without transfer) and -1 (nothing selected) both leave transferPayee
            // empty; only a real payee name is passed on.
            if (cboxTransfer.SelectedIndex != 0 && cboxTransfer.SelectedIndex != -1)
            {
                PayeeWinC.transferPayee = cboxTransfer.SelectedValue.ToString();
            }
            else
            {
                PayeeWinC.transferPayee = "";
            }
            Close();
        }

        /// <summary>
        /// Returns the category name with " (Transfer)" appended when MainWindow.TransCategories
        /// has a category of the same name and type whose Number is above 10000. For example,
        /// "Savings" with type 1 and a matching category numbered 10003 gives "Savings (Transfer)".
        /// The suffix is added at most once, because each match rebuilds it from originalName.
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType)
        {
            string modifiedName = "";
            modifiedName = originalName;
            foreach (var t in MainWindow.TransCategories)
            {
                if (t.Name == originalName && t.CategoryType == categoryType && t.Number > 10000)
                {
                    modifiedName = originalName + " (Transfer)";
                }
            }
            return modifiedName;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling reports that no deletion should happen.
            PayeeWinC.deletePayee = 0;
            Close();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing from the title button counts as a cancel, just like btnCancel_Click.
            PayeeWinC.deletePayee = 0;
            Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by the element whose mouse event is routed here.
            this.DragMove();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Only a normal-state size is saved, so maximized or minimized dimensions are not
            // stored.
            if (WindowState == System.Windows.WindowState.Normal)
            {
                // Removing both keys first lets the following Add calls store fresh values without
                // meeting an existing entry.
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key when Alt is held, so Alt+minus shrinks the window by a
            // factor of 1.1, e.g. 880 wide becomes 800.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }

        /// <summary>
        /// Returns true only when s1 has a character at pos and it is '1'; a shorter string gives
        /// false, e.g. "1" at pos 1 is false.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            /*******************************
             * StrforBool
             * 0 ... IsVoid
             * 1 ... Calendar HideFlag
             * ******************************/
            bool xb = false;
            if (s1.Length > pos && s1[pos] == '1')
            {
                xb = true;
            }
            return xb;

        }
    }
}
