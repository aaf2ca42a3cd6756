/*
 * A WPF window that charts monthly running balances for one account or for all accounts together,
 * reading accounts, transactions, categories and translated texts from static members of
 * MainWindow. On load it hides the save menu items for non-pro users, fills the account box,
 * applies translated labels and calls createChart. The previous, current and next buttons move
 * MonthCorrection, a month offset from MainWindow.GeneratedCalendarMonth, and then rebuild the
 * title and the chart. Choosing an account updates account and accountName in the same way.
 * CalculateBalance works out the balance on any date from each account's initial balance and the
 * transactions around it.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace obbevan
{
    public partial class MonthlyRunBalChartC : Window
    {
        public DateTime Month;
        public string WinName = "MonthlyRunBalChartC";
        /// <summary>
        /// Months away from MainWindow.GeneratedCalendarMonth: 0 is that month, -1 the month
        /// before, +1 the month after.
        /// </summary>
        private int MonthCorrection = 0;
        private DateTimeFormatInfo cultInfo = DateTimeFormatInfo.CurrentInfo;
        public string WindowFunctionTitle = "";
        public string documentFileName;
        /// <summary>
        /// CalculateBalance tests for the literal "All account", so this field keeps that text even
        /// when the combo box shows a translated label.
        /// </summary>
        public string account = "All account";
        /// <summary>
        /// The text shown in the combo box and the title, which may be the translated all-accounts
        /// label.
        /// </summary>
        public string accountName = "All account";
        public ObservableCollection<decimal> MonthlyRunBals = new ObservableCollection<decimal>();

        public MonthlyRunBalChartC()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void VersionSetup()
        {
            if (!MainWindow.isProVersion)
            {
                CM.Visibility = Visibility.Collapsed;
                CM2.Visibility = Visibility.Collapsed;
            }
        }

        private void LoadAccounts()
        {
            // Item 0 is always the all-accounts entry, which cboxAcc_SelectionChanged detects by
            // index rather than by its text.
            string tmp0 = "All account"; //my global line
            string tmp1 = ""; //local line
            if (MainWindow.Lang.TryGetValue("2412", out tmp1)) { tmp0 = tmp1; } //EntireScreenValue
            cboxAcc.Items.Clear();
            cboxAcc.Items.Add(tmp0); //EntireScreenValue
            foreach (Account acc in MainWindow.Accounts)
            {
                cboxAcc.Items.Add(acc.Name);
            }
            // Setting the selection raises cboxAcc_SelectionChanged, which redraws the chart; any
            // failure here is swallowed so loading goes on.
            try
            {
                cboxAcc.SelectedItem = accountName;
            }
            catch
            {
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            VersionSetup();
            LoadAccounts();
            SetLanguageText();
            createChart();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Sizes are kept only for a normal window, so a maximized or minimized size is never
            // stored.
            if (WindowState == WindowState.Normal)
            {
                // The old width and height keys are removed before adding, so each key holds only
                // the latest size.
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }

        private void SetLanguageText()
        {
            string tmp1 = ""; //local line
            if (MainWindow.Lang.TryGetValue("0451", out tmp1)) { CM.Header = tmp1; } //Save window into the PNG file
            if (MainWindow.Lang.TryGetValue("0477", out tmp1)) { CM2.Header = tmp1; } //Save charted data into CSV file         
            if (MainWindow.Lang.TryGetValue("0454", out tmp1)) { btnPrev.ToolTip = tmp1; } //Previous month
            // Key 0455 only decides whether the button is labelled; the label itself is the offset
            // month written as "MMMM yyyy" in the current culture.
            if (MainWindow.Lang.TryGetValue("0455", out tmp1)) { tblockBtnCurr.Text = MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo); } //Current month
            if (MainWindow.Lang.TryGetValue("0456", out tmp1)) { btnNext.ToolTip = tmp1; } //Next month
            if (MainWindow.Lang.TryGetValue("0102", out tmp1)) { tblockOKBtn.Text = tmp1; } //Close
            if (MainWindow.Lang.TryGetValue("9905", out tmp1)) { tblockAcc.Text = tmp1 + ":"; } //Account
        }

        private void ContextMenuSave(object sender, RoutedEventArgs e)
        {
        }

        private void ContextMenuSave2(object sender, RoutedEventArgs e)
        {
        }

        private string RemoveFileName(string FileName)
        {
            // Returns everything before the last backslash: "dir\chart.png" gives "dir", and a
            // name with no backslash gives an empty string.
            string tmp0 = "";  //tmp0 is the name of the file only
            int IPosn = FileName.LastIndexOf('\\');
            if (IPosn != -1)
            {
                tmp0 = FileName.Remove(IPosn, FileName.Length - IPosn);
            }
            return tmp0;
        }

        /// <summary>
        /// The balance is built in two passes. First a base amount and a base date are chosen. Then
        /// every transaction between the base date and Date is applied, forwards or backwards.
        /// Transactions whose StrforBool starts with '1' are never counted.
        /// </summary>
        private decimal CalculateBalance(DateTime Date)
        {
            DateTime todayDate = DateTime.Today;
            decimal tmp1 = 0m;
            decimal tmp2 = 0m;
            // For one account, the base is its initial balance on its IDate. If no account has
            // that name, the base stays 0 on today's date.
            if (account != "All account")
            {
                foreach (Account acc in MainWindow.Accounts)
                {
                    if (acc.Name == account)
                    {
                        todayDate = acc.IDate;
                        tmp1 = acc.IBalance;
                        break;
                    }
                }
            }
            else
            {
                // For all accounts, each initial balance is rolled to today and the results are
                // summed, so the base date stays today. Transfer categories are skipped in this
                // sum.
                decimal tmp3 = 0m;
                foreach (Account acc in MainWindow.Accounts)
                {
                    tmp3 = acc.IBalance;
                    foreach (Transact tr in MainWindow.Transactions)
                    {
                        if (IsTransferCategory(tr.Category, tr.IE) == false)
                        {
                            // Forward window: a transaction in [IDate, today) adds income (IE 0)
                            // and subtracts expense (IE 1).
                            if (tr.Date >= acc.IDate && tr.Date < todayDate && tr.Account == acc.Name) //Include transactions in the period between initial date and Today
                            {
                                if (tr.IE == 0 && !StringToBool(tr.StrforBool, 0)) { tmp3 += tr.Price; }
                                if (tr.IE == 1 && !StringToBool(tr.StrforBool, 0)) { tmp3 -= tr.Price; }
                            }
                            // Backward window, used when IDate is after today: a transaction in
                            // [today, IDate) is undone, so the signs flip.
                            if (tr.Date < acc.IDate && tr.Date >= todayDate && tr.Account == acc.Name) //Include also transactions in the period between Today and initial date, when initial date is larger than Today
                            {
                                if (tr.IE == 0 && !StringToBool(tr.StrforBool, 0)) { tmp3 -= tr.Price; }
                                if (tr.IE == 1 && !StringToBool(tr.StrforBool, 0)) { tmp3 += tr.Price; }
                            }
                        }
                    }
                    tmp1 += tmp3;
                }
            }
            tmp2 = tmp1;
            foreach (Transact tr in MainWindow.Transactions)
            {
                // A single account counts transfers, but the all-accounts total skips them.
                if ((IsTransferCategory(tr.Category, tr.IE) == false && account == "All account") || account != "All account")
                {
                    // Worked example: a balance of 100 on Jan 1, income of 50 on Jan 10 and Date
                    // Jan 12. The income falls in [Jan 1, Jan 12), so the result is 150. An
                    // expense on Jan 15 is not before Date, so it is left out.
                    if (tr.Date >= todayDate && tr.Date < Date) //Include transactions in the period between Today and user-selected date
                    {
                        if (account == tr.Account || account == "All account")
                        {
                            if (tr.IE == 0 && !StringToBool(tr.StrforBool, 0)) { tmp2 += tr.Price; }
                            if (tr.IE == 1 && !StringToBool(tr.StrforBool, 0)) { tmp2 -= tr.Price; }
                        }
                    }
                    // When Date is before the base date, transactions in [Date, base) are
                    // reversed. Income of 30 on Dec 25 with Date Dec 20 and base Jan 1 turns 100
                    // into 70.
                    if (tr.Date < todayDate && tr.Date >= Date) //Include also transactions in the period between user-selected date and Today, when user-selected date is larger than Today
                    {
                        if (account == tr.Account || account == "All account")
                        {
                            if (tr.IE == 0 && !StringToBool(tr.StrforBool, 0)) { tmp2 -= tr.Price; }
                            if (tr.IE == 1 && !StringToBool(tr.StrforBool, 0)) { tmp2 += tr.Price; }
                        }
                    }
                }
            }
            return tmp2;
        }

        /// <summary>
        /// A category counts as a transfer only when a TransCat has the same name and the same
        /// type, and a Number above 10000. With no such TransCat the answer is false.
        /// </summary>
        public bool IsTransferCategory(string category, byte catType)
        {
            bool retbool = false;
            foreach (TransCat tc in MainWindow.TransCategories)
            {
                if (tc.Name == category && tc.Number > 10000 && tc.CategoryType == catType) { retbool = true; break; }
            }
            return retbool;
        }

        private void FillMonthlyRunBals()
        {
        }

        private void createChart()
        {
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Each month button builds the title as "<function title>: <month year>   <account
            // label>: <accountName>". The label falls back to "Account" when key 9905 is missing.
            string labelAcc = "Account"; //local line
            if (MainWindow.Lang.TryGetValue("9905", out string tmp0)) { labelAcc = tmp0; } //Account

            MonthCorrection--;
            WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + labelAcc + ": " + accountName;
            createChart();
        }

        private void btnCurr_Click(object sender, RoutedEventArgs e)
        {
            string labelAcc = "Account"; //local line
            if (MainWindow.Lang.TryGetValue("9905", out string tmp0)) { labelAcc = tmp0; } //Account

            // Resets the offset, so the chart shows MainWindow.GeneratedCalendarMonth again.
            MonthCorrection = 0;
            WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + labelAcc + ": " + accountName;
            createChart();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            string labelAcc = "Account"; //local line
            if (MainWindow.Lang.TryGetValue("9905", out string tmp0)) { labelAcc = tmp0; } //Account

            MonthCorrection++;
            WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + labelAcc + ": " + accountName;
            createChart();
        }
        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops the context menu from opening for non-pro users,
            // matching the items hidden in VersionSetup.
            if (!MainWindow.isProVersion)
                e.Handled = true;
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                // Prints only the chart visual, not the whole window, with an empty job
                // description.
                printDialog.PrintVisual(Chart0, "");
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key only while Alt is held, so Alt+minus shrinks the window by
            // a factor of 1.1. For example, 880 by 660 becomes 800 by 600.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }

        private void cboxAcc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            accountName = cboxAcc.SelectedItem.ToString();
            // Index 0 maps to the "All account" sentinel whatever its displayed text. Any other
            // item uses the account name itself.
            if (cboxAcc.SelectedIndex == 0) { account = "All account"; }
            else { account = cboxAcc.SelectedItem.ToString(); }
            string labelAcc = "Account"; //local line
            if (MainWindow.Lang.TryGetValue("9905", out string tmp0)) { labelAcc = tmp0; } //Account
            WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + labelAcc + ": " + accountName;
            createChart(); //on change of account selection
        }

        /// <summary>
        /// True only when s1 has a character at pos and that character is '1'. A string too short
        /// for pos gives false.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool retbool = false;
            if (s1.Length > pos && s1[pos] == '1') { retbool = true; }
            return retbool;
        }
    }
}
