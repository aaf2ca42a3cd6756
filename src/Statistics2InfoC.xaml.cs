/*
 * Shows, in a dialog, the transactions that make up one cell of the statistics view, with their
 * count and their income and expense totals. On load, SetLanguageText first translates the labels
 * and builds the grid columns. The cell's texts are then copied into the window. Each transaction
 * in MainWindow.Transactions is tested in date order against the period, the account filter,
 * position 0 of StrforBool and IsInRow for the row at RowIndex in Statistics2.Adatlista1. Matches
 * are numbered and listed. Closing in the normal state stores the window's size in
 * MainWindow.winSizes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace obbevan
{
    /// <summary>
    /// Lists the transactions behind one cell of the statistics view. Statistics2Button fills the
    /// public fields before ShowDialog.
    /// </summary>
    public partial class Statistics2InfoC : Window
    {
        /// <summary>
        /// Prefix of the keys under which Window_Closing saves the width and height.
        /// </summary>
        public string WinName = "Statistics2InfoC";
        // Texts shown for the cell: the row's name, category and subcategory, and the first and
        // last day of its period (short date strings).
        public string tblockName = "";
        public string tblockCat = "";
        public string tblockSubcat = "";
        public string tblockBegin = "";
        public string tblockEnd = "";
        /// <summary>Index of the cell's row in Statistics2.Adatlista1.</summary>
        public int RowIndex = -1;

        /// <summary>
        /// Kept as fields because both the column headers and the summary labels use them once
        /// SetLanguageText has translated them.
        /// </summary>
        private string txtIncome = "Income";
        private string txtExpense = "Expense";

        public Statistics2InfoC()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Must come first: the summary labels get their translated captions here, and the
            // totals below are appended to those captions.
            SetLanguageText();
            tblockNameValue.Text = tblockName;
            tblockCatValue.Text = tblockCat;
            tblockSubcatValue.Text = tblockSubcat;
            tblockBeginValue.Text = tblockBegin;
            tblockEndValue.Text = tblockEnd;

            // RowIndex must point to an existing row before the window loads; the default -1 does
            // not.
            Statlist1 row = Statistics2.Adatlista1[RowIndex];
            // Both texts are parsed with the current culture, so they must be in the same short
            // date format that produced them.
            DateTime begin = Convert.ToDateTime(tblockBegin);
            DateTime end = Convert.ToDateTime(tblockEnd);
            // k both counts the matches and numbers the rows, so the first listed transaction gets
            // No = 1.
            int k = 0;
            decimal income = 0;
            decimal expense = 0;
            lstvTrans.Items.Clear();
            // The same transactions that Statistics2 sums for the cell: inside the period, in the
            // selected account, not excluded by position 0 of StrforBool, and matching the row.
            foreach (Transact t in MainWindow.Transactions.OrderBy(tr => tr.Date))
            {
                // The period test is inclusive at both ends, and "All account" switches the
                // account test off.
                if (t.Date >= begin && t.Date <= end && !StringToBool(t.StrforBool, 0)
                    && (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account")
                    && IsInRow(t, row))
                {
                    k++;
                    // IE 0 is income and IE 1 is expense; only these two values add a list item
                    // and go into a total.
                    if (t.IE == 0)
                    {
                        income += t.Price;
                        // The item has an Income property but no Expense one, and line breaks are
                        // removed from the note so it stays on one grid line.
                        lstvTrans.Items.Add(new { No = k, Date = t.Date.ToShortDateString(), Name = t.Name, Category = AddTransferToList(t.Category, t.IE), Subcategory = t.SubCategory, Income = StringToCurrency(t.Price), Account = t.Account, Payee = t.Payee, Note = t.Note.Replace("\r\n", "").Trim() });
                    }
                    if (t.IE == 1)
                    {
                        expense += t.Price;
                        lstvTrans.Items.Add(new { No = k, Date = t.Date.ToShortDateString(), Name = t.Name, Category = AddTransferToList(t.Category, t.IE), Subcategory = t.SubCategory, Expense = StringToCurrency(t.Price), Account = t.Account, Payee = t.Payee, Note = t.Note.Replace("\r\n", "").Trim() });
                    }
                }
            }
            // With the default captions this reads, for example, "Number of transactions: 3".
            tblockTransCount.Text += ": " + k;
            tblockIncomeAmount.Text += ": " + StringToCurrency(income);
            tblockExpenseAmount.Text += ": " + StringToCurrency(expense);
            // Focus goes to the list so it can be scrolled with the keyboard at once.
            lstvTrans.Focus();
        }

        /// <summary>
        /// Whether the transaction belongs to the row, by the row's Type, as the
        /// LoadType..ToStatList2 method of that type selects it in Statistics2.
        /// </summary>
        private bool IsInRow(Transact t, Statlist1 row)
        {
            // Compared with the row's IE, so most row types keep to one side, income or expense.
            bool ie = t.IE == row.IE;
            // Totals and balances of "All account" leave transfers out.
            bool notTransfer = MainWindow.AccountStat != "All account" || AddTransferToList(t.Category, t.IE) == t.Category;
            // Types 0, 1, 2 and 7 ignore category and name, but they apply the transfer filter.
            // Types 3 to 11 match on category, subcategory and name without that filter. Any other
            // type matches nothing.
            switch (row.Type)
            {
                case 0:
                case 1:
                    return ie && notTransfer;
                case 2:
                case 7:
                    // These types take both sides regardless of the row's IE.
                    return (t.IE == 0 || t.IE == 1) && notTransfer;
                case 3:
                    return ie && t.Category == row.Category;
                case 4:
                    return ie && t.Category == row.Category && t.SubCategory == row.Subcategory;
                case 5:
                    // An empty SubCategory means the transaction has a category but no
                    // subcategory.
                    return ie && t.Category == row.Category && t.SubCategory == "";
                case 6:
                    // Matches transactions with neither a category nor a subcategory.
                    return ie && t.Category == "" && t.SubCategory == "";
                case 8:
                    // Types 8 to 11 repeat types 4, 3, 5 and 6 and also require the transaction's
                    // Name to equal the row's Description.
                    return ie && t.Category == row.Category && t.SubCategory == row.Subcategory && t.Name == row.Description;
                case 9:
                    return ie && t.Category == row.Category && t.Name == row.Description;
                case 10:
                    return ie && t.Category == row.Category && t.SubCategory == "" && t.Name == row.Description;
                case 11:
                    return ie && t.Category == "" && t.SubCategory == "" && t.Name == row.Description;
            }
            return false;
        }

        /// <summary>
        /// Starts from the English defaults and replaces each one whose key is found in
        /// MainWindow.Lang, so a missing key leaves the English text.
        /// </summary>
        private void SetLanguageText()
        {
            string sDate = "Date";
            string sName = "Name";
            string sCategory = "Category";
            string sSubcategory = "Subcategory";
            string sAccount = "Account";
            string sPayee = "Payee";
            string sNotes = "Notes";
            string sBegin = "Begin";
            string sEnd = "End";
            string sTitle = "Transaction list";
            string sCount = "Number of transactions";
            string sOK = "OK";
            string s;
            if (MainWindow.Lang.TryGetValue("9910", out s)) { sDate = s; }
            if (MainWindow.Lang.TryGetValue("9900", out s)) { sName = s; }
            if (MainWindow.Lang.TryGetValue("9903", out s)) { sCategory = s; }
            if (MainWindow.Lang.TryGetValue("9904", out s)) { sSubcategory = s; }
            if (MainWindow.Lang.TryGetValue("9902", out s)) { txtIncome = s; }
            if (MainWindow.Lang.TryGetValue("9901", out s)) { txtExpense = s; }
            if (MainWindow.Lang.TryGetValue("9905", out s)) { sAccount = s; }
            if (MainWindow.Lang.TryGetValue("9926", out s)) { sPayee = s; }
            if (MainWindow.Lang.TryGetValue("9907", out s)) { sNotes = s; }
            if (MainWindow.Lang.TryGetValue("1907", out s)) { sBegin = s; }
            if (MainWindow.Lang.TryGetValue("1908", out s)) { sEnd = s; }
            if (MainWindow.Lang.TryGetValue("1403", out s)) { sTitle = s; }
            if (MainWindow.Lang.TryGetValue("2413", out s)) { sCount = s; }
            if (MainWindow.Lang.TryGetValue("0102", out s)) { sOK = s; }

            WinTitle.Text = sTitle;
            tblockNameLabel.Text = sName;
            tblockCatLabel.Text = sCategory;
            tblockSubcatLabel.Text = sSubcategory;
            tblockBeginLabel.Text = sBegin;
            tblockEndLabel.Text = sEnd;
            tblockOKBtn.Text = sOK;
            tblockTransCount.Text = sCount;
            tblockIncomeAmount.Text = txtIncome;
            tblockExpenseAmount.Text = txtExpense;
            // The summary labels can have their own keys; without them they reuse the income and
            // expense column texts.
            if (MainWindow.Lang.TryGetValue("2414", out s)) { tblockIncomeAmount.Text = s; }
            if (MainWindow.Lang.TryGetValue("2415", out s)) { tblockExpenseAmount.Text = s; }

            // Columns are made here so their headers use the translated texts.
            Style headerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left");
            // Width NaN lets each column size itself to its content.
            GridView gridTrans = new GridView();
            gridTrans.AllowsColumnReorder = true;
            // The number and amount columns use right-aligned templates from the resources instead
            // of a plain DisplayMemberBinding.
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccNo"), Header = "#", Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, DisplayMemberBinding = new Binding("Date"), Header = sDate, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, DisplayMemberBinding = new Binding("Name"), Header = sName, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, DisplayMemberBinding = new Binding("Category"), Header = sCategory, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, DisplayMemberBinding = new Binding("Subcategory"), Header = sSubcategory, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceI"), Header = txtIncome, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceE"), Header = txtExpense, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, DisplayMemberBinding = new Binding("Account"), Header = sAccount, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, DisplayMemberBinding = new Binding("Payee"), Header = sPayee, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = headerStyle, DisplayMemberBinding = new Binding("Note"), Header = sNotes, Width = Double.NaN });
            lstvTrans.View = gridTrans;
        }

        /// <summary>
        /// Formats an amount with the decimal count (0 to 4) of the first currency, followed by its
        /// code when ShowCurrencyCode is on.
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            // Stays empty when Dec is outside 0 to 4, and the method then returns an empty string.
            string temp = "";
            string CodeIfShow = "";
            // The space before CodeIfShow is added even when the code is hidden, so the result
            // then ends in a space.
            if (MainWindow.ShowCurrencyCode == true)
            {
                CodeIfShow = MainWindow.Currencies[0].Code;
            }
            switch (MainWindow.Currencies[0].Dec)
            {
                // For example, with Dec 2 and en-US formatting, 1234.5 becomes "1,234.50 ".
                case 0: temp = sum.ToString("#,##0") + " " + CodeIfShow; break;
                case 1: temp = sum.ToString("#,##0.0") + " " + CodeIfShow; break;
                case 2: temp = sum.ToString("#,##0.00") + " " + CodeIfShow; break;
                case 3: temp = sum.ToString("#,##0.000") + " " + CodeIfShow; break;
                case 4: temp = sum.ToString("#,##0.0000") + " " + CodeIfShow; break;
            }
            return temp;
        }

        /// <summary>
        /// Adds " (Transfer)" to the name of a transfer category (Number above 10000) of that type.
        /// </summary>
        private string AddTransferToList(string originalName, byte categoryType)
        {
            // Returned unchanged when no category matches, which IsInRow relies on to tell
            // transfers from other categories.
            string export = originalName;
            foreach (TransCat c in MainWindow.TransCategories)
            {
                // The name and the type must both match, so an income category and an expense
                // category with the same name stay apart. For example, "Savings" of type 1 with
                // Number 10002 becomes "Savings (Transfer)".
                if (c.Name == originalName && c.CategoryType == categoryType && c.Number > 10000)
                {
                    export = originalName + " (Transfer)";
                }
            }
            return export;
        }

        /// <summary>
        /// True when the character at pos is '1'; a string too short for pos gives false.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            // For example, "01" at pos 0 gives false and "10" gives true; an empty string gives
            // false for any pos.
            return s1.Length > pos && s1[pos] == '1';
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Only the normal state is saved, so a maximized or minimized window leaves the stored
            // size as it was.
            if (this.WindowState == WindowState.Normal)
            {
                // Old entries are removed first so that Add does not meet an existing key.
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left mouse button is held; WPF throws if the
            // button is not pressed when it is called.
            this.DragMove();
        }

        /// <summary>
        /// The OK button closes the dialog in the same way as the close button.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
