/*
 * Shows a statistics window for one month: opening and closing balance, highest and lowest
 * end-of-day balance, and total income, expense and their difference, for one account or for all
 * accounts together. The month shown is MainWindow.GeneratedCalendarMonth moved by
 * MonthCorrection, and the prev, current and next buttons change only that offset. After any
 * change, GenerateDays must run before createData, because the month-to-date range and the window
 * title both use addDays. createData reads the shared MainWindow.Transactions, Accounts and
 * TransCategories lists and gets every balance from CalculateBalance. It filters transfers through
 * IsTransferCategory and skips transactions whose StrforBool starts with '1'.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Markup;
using Microsoft.Win32;
using System.Drawing.Printing;
using System.Printing;

namespace obbevan
{
    public partial class MonthlyStatC : Window
    {
        public DateTime Month;
        /// <summary>
        /// Base of the key under which Window_Closing_1 stores the window width; the stored key is
        /// this value with "W" appended.
        /// </summary>
        public string WinName = "MonthlyStatC";
        /// <summary>
        /// Month offset from MainWindow.GeneratedCalendarMonth: 0 is that month, -1 the month
        /// before. Only the prev, current and next buttons change it.
        /// </summary>
        private int MonthCorrection = 0;
        /// <summary>
        /// Zero-based index of the last day included in month-to-date mode. GenerateDays sets it;
        /// createData and the window titles read it.
        /// </summary>
        private int addDays;
        private int monthDays;
        /// <summary>
        /// Culture used to format month names and short dates in the labels and title. Amounts are
        /// formatted by StringToCurrency with the thread's current culture instead.
        /// </summary>
        private DateTimeFormatInfo cultInfo = DateTimeFormatInfo.CurrentInfo;
        public string WindowFunctionTitle = "";
        /// <summary>
        /// Filter value. The fixed text "All account" means no account filter; any other value must
        /// equal an Account.Name exactly.
        /// </summary>
        public string account = "All account";
        /// <summary>
        /// Display text for the title and the combo box. In all-accounts mode it can hold the
        /// translated label while account keeps the fixed sentinel.
        /// </summary>
        public string accountName = "All account";
        
        public MonthlyStatC()
        {
            InitializeComponent();
        }

        public void GenerateDays()
        {
            // The day of the last day of the displayed month, found by taking the first day of the
            // next month and stepping back one day. For February 2024 this gives 29.
            monthDays = (new DateTime(MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).Year, MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).Month, 1)).AddMonths(1).AddDays(-1).Day;
            // Month-to-date stops at today's day number but never goes past the month's last day.
            // If today is the 31st and the month has 30 days, addDays is 29. If today is the 10th,
            // addDays is 9.
            if (monthDays < System.DateTime.Today.Day)
            {
                addDays = monthDays - 1;
            }
            else
            {
                addDays = System.DateTime.Today.Day - 1;
            }
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void VersionSetup()
        {
            // The month-to-date check box is also unchecked here, so createData takes its
            // whole-month path.
            if (!MainWindow.isProVersion)
            {
                cboxMTB.Visibility = System.Windows.Visibility.Collapsed;
                cboxMTB.IsChecked = false;
            }
        }

        private void LoadAccounts()
        {
            // The first combo entry is the translated all-accounts label. cboxAcc_SelectionChanged
            // relies on it being at index 0.
            string str = "All account";
            string tmp = "";
            if (MainWindow.Lang.TryGetValue("2412", out tmp))
            {
                str = tmp;
            }
            cboxAcc.Items.Clear();
            cboxAcc.Items.Add(str);
            foreach (Account acc in MainWindow.Accounts)
            {
                cboxAcc.Items.Add(acc.Name);
            }
            try
            {
                // Selects the previously chosen name. Setting SelectedItem can raise
                // cboxAcc_SelectionChanged, which recomputes the figures.
                cboxAcc.SelectedItem = accountName;
            }
            catch { }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The check box and its help text start collapsed whatever VersionSetup then decides.
            cboxMTB.Visibility = System.Windows.Visibility.Collapsed;
            tblockMTD.Visibility = System.Windows.Visibility.Collapsed;
            VersionSetup();
            LoadAccounts();
            SetLanguageText();
            // GenerateDays runs before createData so that addDays is set for the month-to-date
            // range.
            GenerateDays();
            createData();
            tblockMTD.Text = "What is MTD?";
            string tmp = "";
            if (MainWindow.Lang.TryGetValue("2432", out tmp))
            {
                tblockMTD.Text = tmp;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void createData()
        {            
            bool a_inc = true;
            // Treats GeneratedCalendarMonth shifted by the offset as the first day of the month,
            // so this is the month's last day, the inclusive end for the income and expense
            // totals.
            DateTime vFrom = MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection + 1).AddDays(-1);
            if (cboxMTB.IsChecked == true)
            {
                // vTo goes back to the first day of the month. vFrom then becomes that day plus
                // addDays: with addDays 9 in March, the totals cover March 1 to March 10.
                DateTime vTo = vFrom.AddDays(1).AddMonths(-1);
                vFrom = vTo.AddDays(addDays);

            }
            
            // In all-accounts mode, one transaction with an empty Account is enough to hide all
            // four balance figures. Income and expense totals are still shown.
            if (account == "All account")
            {
                foreach (Transact trans in MainWindow.Transactions)
                {
                    if (trans.Account == "")
                    {
                        a_inc = false;
                        break;
                    }
                }
            }

            if (a_inc)
            {
                tblockIBalV.Visibility = System.Windows.Visibility.Visible;
                tblockRBalV.Visibility = System.Windows.Visibility.Visible;
                tblockHBalV.Visibility = System.Windows.Visibility.Visible;
                tblockLBalV.Visibility = System.Windows.Visibility.Visible;

                // CalculateBalance counts only transactions dated before its argument, so this is
                // the balance before the first day of the month.
                tblockIBalV.Text = StringToCurrency(CalculateBalance(MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection)));
                // Balance before the first day of the next month, which includes every transaction
                // of the displayed month.
                tblockRBalV.Text = StringToCurrency(CalculateBalance(MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection + 1)));
                if (cboxMTB.IsChecked == true)
                {
                    // First day plus addDays+1 days: with addDays 9 this is the 11th, so the
                    // balance includes day 10, the last month-to-date day.
                    tblockRBalV.Text = StringToCurrency(CalculateBalance(MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays + 1)));
                }

                ObservableCollection<decimal> colData = new ObservableCollection<decimal>();
                colData.Clear();
                int daysMonth = (MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection + 1).AddDays(-1)).Day;
                if (cboxMTB.IsChecked == true)
                {
                    // In month-to-date mode the list stops at offset addDays. With addDays 9, that
                    // is 10 values covering the ends of days 1 to 10.
                    daysMonth = addDays + 1;
                }
                for (int i = 1; i <= daysMonth; i++)
                {
                    // Offset i gives the balance before day i+1, which is the end-of-day balance
                    // of day i. The list therefore holds one end-of-day value per day.
                    colData.Add(CalculateBalance(MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(i)));
                }

                // The list always has at least one value, because daysMonth is a day number or
                // addDays+1, both 1 or more.
                decimal Min = colData[0];
                decimal Max = colData[0];

                foreach (decimal a in colData)
                {
                    if (a < Min)
                    {
                        Min = a;
                    }
                    if (a > Max)
                    {
                        Max = a;
                    }
                }

                tblockHBalV.Text = StringToCurrency(Max);
                tblockLBalV.Text = StringToCurrency(Min);
            }
            else
            {
                tblockIBalV.Visibility = System.Windows.Visibility.Collapsed;
                tblockRBalV.Visibility = System.Windows.Visibility.Collapsed;
                tblockHBalV.Visibility = System.Windows.Visibility.Collapsed;
                tblockLBalV.Visibility = System.Windows.Visibility.Collapsed;
            }
            
            decimal totalIncome = 0;
            foreach (Transact item in MainWindow.Transactions)
            {
                // && binds tighter than ||. Transfer categories are therefore left out only in
                // all-accounts mode, while a single account's totals include its transfers.
                if (!IsTransferCategory(item.Category, item.IE) && account == "All account" || account != "All account")
                {
                    // IE 0 is income here. The range runs from the first of the month to vFrom,
                    // both ends inclusive.
                    if (item.IE == 0 && item.Date >= MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection) && item.Date <= vFrom)
                    {
                        if (item.Account == account || account == "All account")
                        {
                            // A transaction whose StrforBool has '1' as its first character is
                            // left out of every total and balance.
                            if (!StringToBool(item.StrforBool, 0))
                            {
                                totalIncome += item.Price;
                            }
                        }
                    }
                }
            }
            tblockTIncV.Text = StringToCurrency(totalIncome);

            decimal totalExpense = 0;
            foreach (Transact item in MainWindow.Transactions)
            {
                if (!IsTransferCategory(item.Category, item.IE) && account == "All account" || account != "All account")
                {
                    // Same filters as the income loop, but for IE 1, the transactions that
                    // CalculateBalance subtracts.
                    if (item.IE == 1 && item.Date >= MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection) && item.Date <= vFrom)
                    {
                        if (item.Account == account || account == "All account")
                        {
                            if (!StringToBool(item.StrforBool, 0))
                            {
                                totalExpense += item.Price;
                            }
                        }
                    }
                }
            }
            tblockTExpV.Text = StringToCurrency(totalExpense);

            // Net result of the period. For example, 1,500 income and 1,200 expense give 300, and
            // the value can be negative.
            tblockMBalV.Text = StringToCurrency(totalIncome - totalExpense);
        }

        /// <summary>
        /// Returns the balance just before Date, counting only transactions dated strictly before
        /// it. It starts from a known balance at vInitDate and moves it to Date. Transactions
        /// between the two dates are applied forward when Date is later, or undone when Date is
        /// earlier.
        /// </summary>
        private decimal CalculateBalance(System.DateTime Date)
        {
            // Stays as today if a single account is selected that no Account matches. In that case
            // the starting balance is 0 as of today.
            DateTime vInitDate = DateTime.Today;
            decimal vInitValue = 0, retValue = 0;

            //Start Balance
            if (account != "All account")
            {
                foreach (Account item in MainWindow.Accounts)
                {
                    if (item.Name == account)
                    {
                        // For one account, the start is its initial balance on its initial date.
                        vInitDate = item.IDate;
                        vInitValue = item.IBalance;
                        break;
                    }
                }
            }
            else
            {
                // For all accounts, each account's initial balance is moved to today and the
                // results are summed, so every account shares the starting date vInitDate = today.
                decimal vAccountBalance = 0;
                foreach (Account itemA in MainWindow.Accounts)
                {
                    vAccountBalance = itemA.IBalance;
                    foreach (Transact item in MainWindow.Transactions)
                    {
                        if (!IsTransferCategory(item.Category, item.IE))
                        {
                            // Transactions from the account's initial date up to today are applied
                            // forward: income adds, expense subtracts.
                            if (item.Date >= itemA.IDate && item.Date < vInitDate && item.Account == itemA.Name)
                            {
                                if (item.IE == 0 && !StringToBool(item.StrforBool, 0))
                                {
                                    vAccountBalance += item.Price;
                                }
                                if (item.IE == 1 && !StringToBool(item.StrforBool, 0))
                                {
                                    vAccountBalance -= item.Price;
                                }
                            }
                            // Transactions dated between today and a later initial date are
                            // undone. Example: a balance of 100 set on a future date, with a 20
                            // expense in between, gives 120 as of today.
                            if (item.Date < itemA.IDate && item.Date >= vInitDate && item.Account == itemA.Name)
                            {
                                if (item.IE == 0 && !StringToBool(item.StrforBool, 0))
                                {
                                    vAccountBalance -= item.Price;
                                }
                                if (item.IE == 1 && !StringToBool(item.StrforBool, 0))
                                {
                                    vAccountBalance += item.Price;
                                }
                            }
                        }
                    }
                    vInitValue += vAccountBalance;
                }
            }
            retValue = vInitValue;

            //Balance
            foreach (Transact item in MainWindow.Transactions)
            {
                // Same transfer rule as in createData: transfers are ignored only in all-accounts
                // mode.
                if ((!IsTransferCategory(item.Category, item.IE) && account == "All account") || account != "All account")
                {
                    // Moving forward from the start date: transactions in [vInitDate, Date) are
                    // applied normally.
                    if (item.Date >= vInitDate && item.Date < Date)
                    {
                        if (account == item.Account || account == "All account")
                        {
                            if (item.IE == 0 && !StringToBool(item.StrforBool, 0))
                            {
                                retValue += item.Price;
                            }
                            if (item.IE == 1 && !StringToBool(item.StrforBool, 0))
                            {
                                retValue -= item.Price;
                            }
                        }
                    }
                    // Moving back: transactions in [Date, vInitDate) are reversed. For example,
                    // with 100 on March 5 and a 20 expense on March 3, the balance before March 1
                    // is 120.
                    if (item.Date < vInitDate && item.Date >= Date)
                    {
                        if (account == item.Account || account == "All account")
                        {
                            if (item.IE == 0 && !StringToBool(item.StrforBool, 0))
                            {
                                retValue -= item.Price;
                            }
                            if (item.IE == 1 && !StringToBool(item.StrforBool, 0))
                            {
                                retValue += item.Price;
                            }
                        }
                    }
                }
            }
            
            return retValue;
        }

        private void SetLanguageText()
        {            
            string txt = "";
            // Prev month button text
            if (MainWindow.Lang.TryGetValue("0454", out txt))
            {
                btnPrev.ToolTip = txt;
            }

            // Generated month
            if (MainWindow.Lang.TryGetValue("0455", out txt))
            {
                // The month label is written only when key 0455 exists. Its text is the formatted
                // month and year, not the looked-up string.
                tblockBtnCurr.Text = MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo);
            }
            // Next month button text
            if (MainWindow.Lang.TryGetValue("0456", out txt))
            {
                btnNext.ToolTip = txt;
            }
            
            //OK button text
            if (MainWindow.Lang.TryGetValue("0102", out txt))
            {
                tblockOKBtn.Text = txt;
            }

            //Balance
            if (MainWindow.Lang.TryGetValue("0903", out txt))
            {
                tblockIBal.Text = txt;
            }

            //IncomeVal
            if (MainWindow.Lang.TryGetValue("0431", out txt))
            {
                tblockTInc.Text = txt;
            }

            //ExpanseVal
            if (MainWindow.Lang.TryGetValue("0432", out txt))
            {
                tblockTExp.Text = txt;
            }
            if (MainWindow.Lang.TryGetValue("0433", out txt))
            {
                tblockBal.Text = txt;
            }

            if (MainWindow.Lang.TryGetValue("0468", out txt))
            {
                tblockRBal.Text = txt;
            }

            //HighestBAlance
            if (MainWindow.Lang.TryGetValue("0469", out txt))
            {
                tblockHBal.Text = txt;
            }

            //LowestBAlance
            if (MainWindow.Lang.TryGetValue("0470", out txt))
            {
                tblockLBal.Text = txt;
            }
            
            if (MainWindow.Lang.TryGetValue("2423", out txt))
            {
                cboxMTB.Content = txt;
            }

            if (MainWindow.Lang.TryGetValue("9905", out txt))
            {
                // The label shows the translated account caption followed by a colon.
                tblockAcc.Text = txt + ":";
            }
        }

        //Prev button
        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            string AccountText = "Account";
            string tmp = "";
            if (MainWindow.Lang.TryGetValue("9905", out tmp))
            {
                AccountText = tmp;
            }
            // GenerateDays must run after the offset changes, because the new month can have a
            // different length and so a different addDays.
            MonthCorrection--;
            GenerateDays();
            if (cboxMTB.IsChecked == true)
            {
                // Month-to-date title: the range from the first day to the first day plus addDays,
                // both in short date form, followed by the account, for example "Title: 3/1/2024 -
                // 3/10/2024   Account: Cash".
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo) 
                    + "   " + AccountText + ": " + accountName;
            }
            else
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo)
                    + "   " + AccountText + ": " + accountName;
            }
            createData();
        }

        //Current Button
        private void btnCurr_Click(object sender, RoutedEventArgs e)
        {
            string AccountText = "Account";
            string tmp = "";
            if (MainWindow.Lang.TryGetValue("9905", out tmp))
            {
                AccountText = tmp;
            }
            // Resets to the month given by MainWindow.GeneratedCalendarMonth. The title and
            // figures are then rebuilt the same way as for the other buttons.
            MonthCorrection = 0;
            GenerateDays();
            if (cboxMTB.IsChecked == true)
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + (MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection)).AddDays(addDays).ToString("d", cultInfo)
                    + "   " + AccountText + ": " + accountName;
            }
            else
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo)
                    + "   " + AccountText + ": " + accountName;
            }
            createData();
        }

        //Next button
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            string AccountText = "Account";
            string tmp = "";
            if (MainWindow.Lang.TryGetValue("9905", out tmp))
            {
                AccountText = tmp;
            }
            // Moves one month forward; the rebuild steps match btnPrev_Click.
            MonthCorrection++;
            GenerateDays();
            if (cboxMTB.IsChecked == true)
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + (MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection)).AddDays(addDays).ToString("d", cultInfo)
                    + "   " + AccountText + ": " + accountName;
            }
            else
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo)
                    + "   " + AccountText + ": " + accountName;
            }
            createData();
        }

        //Currency display
        private string StringToCurrency(decimal sum)
        {
            // Formats an amount with the decimal count of the first currency in
            // MainWindow.Currencies. The currency code is added only when
            // MainWindow.ShowCurrencyCode is set.
            string _st;
            string code = "";

            if (MainWindow.ShowCurrencyCode)
            {
                code = MainWindow.Currencies[0].Code;
            }

            // Dec must be 0 to 4; any other value gives an empty string. Example: with Dec 2 and
            // an en-US culture, 1234.5 becomes "1,234.50 " plus the code, or a trailing space when
            // there is no code.
            switch (MainWindow.Currencies[0].Dec)
            {
                case 0:
                    _st = sum.ToString("#,##0") + " " + code;
                    break;
                case 1:
                    _st = sum.ToString("#,##0.0") + " " + code;
                    break;
                case 2:
                    _st = sum.ToString("#,##0.00") + " " + code;
                    break;
                case 3:
                    _st = sum.ToString("#,##0.000") + " " + code;
                    break;
                case 4:
                    _st = sum.ToString("#,##0.0000") + " " + code;
                    break;
                default:
                    _st = "";
                    break;
            }
            return _st;
        }

        private void cboxMTB_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cboxMTB_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The width is saved only in the normal state, so a maximized or minimized size is
            // never saved. Removing the key first means Add replaces the old width under
            // "MonthlyStatCW".
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDlg = new PrintDialog();
            if (printDlg.ShowDialog() == true)
            {
                // Prints the table of figures, the unnamed grid that holds the opening balance.
                printDlg.PrintVisual((Grid)tblockIBal.Parent, "");
            }
        }

        /// <summary>
        /// Returns true when some category has the given name and type and a Number above 10000.
        /// Example: a category with Number 10001, CategoryType 1 and the same name counts as a
        /// transfer for expenses but not for incomes.
        /// </summary>
        public bool IsTransferCategory(string category, byte catType)
        {
            bool b_out = false;
            foreach (TransCat tcat in MainWindow.TransCategories)
            {
                if (tcat.Name == category && tcat.Number > 10000 && tcat.CategoryType == catType)
                {
                    b_out = true;
                    break;
                }
            }
            return b_out;
        }

        private void hlLinkIconSet1_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Any exception from launching the link is ignored, so a failed launch leaves the
            // window unchanged.
            try
            {
                Process.Start("http://en.wikipedia.org/wiki/Month-to-date");
            }
            catch
            {
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey is set when the key is pressed with Alt, so Alt+minus shrinks the window
            // by a factor of 1.1, for example 660 by 440 becomes 600 by 400.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = (this.ActualWidth / 1.1);
                this.Height = (this.ActualHeight / 1.1);
            }
        }

        private void cboxAcc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The stored text is whatever is displayed. Index 0 is the translated all-accounts
            // label, so the filter then uses the fixed sentinel rather than that text.
            accountName = cboxAcc.SelectedItem.ToString();
            if (cboxAcc.SelectedIndex == 0)
            {
                account = "All account";
            }
            else
            {
                account = cboxAcc.SelectedItem.ToString();
            }

            string AccountText = "Account";
            string tmp = "";
            if (MainWindow.Lang.TryGetValue("9905", out tmp))
            {
                AccountText = tmp;
            }
            // The title is rebuilt as in the month buttons, and the figures are recomputed for the
            // newly selected account.
            if (cboxMTB.IsChecked == true)
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + (MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection)).AddDays(addDays).ToString("d", cultInfo)
                    + "   " + AccountText + ": " + accountName;
            }
            else
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo)
                    + "   " + AccountText + ": " + accountName;
            }
            createData();
        }

        /// <summary>
        /// Reads one flag character: the result is true only when s1 has a character at pos and
        /// that character is '1'. An empty string or a shorter string gives false, and s1 must not
        /// be null because its Length is read.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool b_out = false;
            if (s1.Length > pos)
            {
                if (s1[pos] == '1')
                {
                    b_out = true;
                }
            }
            return b_out;
        }
    }
}
