/*
 * Builds a monthly balance window: it lets the user pick an account and step between months, and
 * shows the selected period in the title bar. The shown month is MainWindow.GeneratedCalendarMonth
 * shifted by MonthCorrection. The previous, current and next buttons and the account combo each
 * change that state, call GenerateDays, rebuild the title and then call createChart. createChart
 * runs its three steps in a fixed order. When the MTD box is checked, the title shows a date range
 * that ends no later than today's day number; otherwise it shows the month name. Non-pro installs
 * hide the context menus and the MTD box, and size changes are written back to MainWindow.winSizes
 * on close.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace obbevan
{
    public partial class MonthlyBalanceC : Window
    {
        public String WinName = "MonthlyBalanceC";
        public DateTime Month;
        /// <summary>
        /// Month offset from MainWindow.GeneratedCalendarMonth: 0 is the base month, -1 the one
        /// before; changed only by the three navigation buttons.
        /// </summary>
        private int MonthCorrection;
        public string documentFileName;
        private decimal minBal;
        /// <summary>
        /// Days to add to the shown month's date to reach the end of the month-to-date range; set
        /// by GenerateDays.
        /// </summary>
        private int addDays;
        private int monthDays;

        /// <summary>
        /// Static, so one list is shared by every instance of this window.
        /// </summary>
        public static List<BalanceReportInt> BalanceRepInt = new List<BalanceReportInt>();

        /// <summary>
        /// Captures the culture's date formats when the window is created; the "d" and "MMMM yyyy"
        /// title formats use it.
        /// </summary>
        private DateTimeFormatInfo cultInfo = System.Globalization.DateTimeFormatInfo.CurrentInfo;
        public string WindowFunctionTitle = "";

        public string account = "All account";
        public string accountName = "All account";

        private ObservableCollection<AllDataToChart> AllDataToChart1 = new ObservableCollection<AllDataToChart>();
        private LinearGradientBrush RadBlue = new LinearGradientBrush();
        private LinearGradientBrush RadRed = new LinearGradientBrush();
        private LinearGradientBrush RadGreen = new LinearGradientBrush();

        public MonthlyBalanceC()
        {
            this.InitializeComponent();
            this.SetLinearGradientBrushes();
        }

        /// <summary>
        /// Computes the month-to-date length as min(days in month, today's day) - 1. Example: in a
        /// 30-day month with today the 31st, monthDays is 30 and addDays 29; if today is the 12th,
        /// addDays is 11. It must run after MonthCorrection changes and before the title is built.
        /// </summary>
        public void GenerateDays()
        {
            DateTime shownMonth = MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection);
            // The first of the next month minus one day is the last day of the shown month, so its
            // Day is the month length (28 to 31).
            monthDays = new DateTime(shownMonth.Year, shownMonth.Month, 1).AddMonths(1).AddDays(-1).Day;
            if (monthDays < DateTime.Today.Day)
            {
                addDays = monthDays - 1;
            }
            else
            {
                addDays = DateTime.Today.Day - 1;
            }
        }

        /// <summary>
        /// Called once from the constructor, so the stops are added only once per brush.
        /// </summary>
        public void SetLinearGradientBrushes()
        {
            this.RadBlue.GradientStops.Add(new GradientStop(Color.FromArgb(255, 79, 114, 255), 0));
            this.RadBlue.GradientStops.Add(new GradientStop(Color.FromArgb(255, 1, 9, 73), 1));
            this.RadBlue.EndPoint = new Point(0.5, 1);
            this.RadBlue.StartPoint = new Point(0.5, 0);

            this.RadRed.GradientStops.Add(new GradientStop(Color.FromArgb(255, 247, 56, 56), 0));
            this.RadRed.GradientStops.Add(new GradientStop(Color.FromArgb(255, 88, 0, 0), 1));
            this.RadBlue.EndPoint = new Point(0.5, 1);
            this.RadBlue.StartPoint = new Point(0.5, 0);

            this.RadGreen.GradientStops.Add(new GradientStop(Color.FromArgb(255, 19, 210, 38), 0));
            this.RadGreen.GradientStops.Add(new GradientStop(Color.FromArgb(255, 1, 73, 8), 1));
            this.RadBlue.EndPoint = new Point(0.5, 1);
            this.RadBlue.StartPoint = new Point(0.5, 0);
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Without the pro flag, both context menus and the MTD checkbox are hidden, and the box is
        /// unchecked so the titles always take the month-name branch.
        /// </summary>
        private void VersionSetup()
        {
            if (!MainWindow.isProVersion)
            {
                CM.Visibility = Visibility.Collapsed;
                CM2.Visibility = Visibility.Collapsed;
                cboxMTB.Visibility = Visibility.Collapsed;
                cboxMTB.IsChecked = false;
            }
        }

        /// <summary>
        /// Index 0 is always the localized "all accounts" entry, with the MainWindow.Accounts names
        /// after it in list order; cboxAcc_SelectionChanged depends on that position.
        /// </summary>
        private void LoadAccounts()
        {
            string allAccounts = "All account";
            string s;
            if (MainWindow.Lang.TryGetValue("2412", out s))
            {
                allAccounts = s;
            }

            cboxAcc.Items.Clear();
            cboxAcc.Items.Add(allAccounts);
            foreach (Account a in MainWindow.Accounts)
            {
                cboxAcc.Items.Add(a.Name);
            }

            try
            {
                // Reselects the entry whose text equals accountName; any exception while doing
                // this is ignored.
                this.cboxAcc.SelectedItem = accountName;
            }
            catch
            {
            }
        }

        /// <summary>
        /// VersionSetup runs first so the MTD box state is settled before any title logic reads it,
        /// and GenerateDays runs before createChart so addDays matches the shown month.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.VersionSetup();
            this.LoadAccounts();
            this.SetLanguageText();

            this.GenerateDays();

            this.createChart();

            tblockMTD.Text = "What is MTD?";
            string s;
            if (MainWindow.Lang.TryGetValue("2432", out s))
            {
                tblockMTD.Text = s;
            }
        }

        /// <summary>
        /// Stores the size only in the Normal state, so a maximized or minimized size is never
        /// saved; each key is removed before it is added again, leaving one width and one height
        /// entry per window name.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }

        /// <summary>
        /// The order is fixed: intervals, then data, then chart output.
        /// </summary>
        private void createChart()
        {
            CreateIntervals();
            CreateData();
            DataToChart();
        }

        private void CreateIntervals()
        {
        }

        private void CreateData()
        {
        }

        private void DataToChart()
        {
        }

        private void SetLanguageText()
        {
            string s2;
            if (MainWindow.Lang.TryGetValue("0451", out s2))
            {
                this.CM.Header = s2;
            }

            if (MainWindow.Lang.TryGetValue("0477", out s2))
            {
                this.CM2.Header = s2;
            }

            if (MainWindow.Lang.TryGetValue("0454", out s2))
            {
                this.btnPrev.ToolTip = s2;
            }

            // When key 0455 exists, the button shows the shown month's name and year, not the
            // looked-up text.
            if (MainWindow.Lang.TryGetValue("0455", out s2))
            {
                 this.tblockBtnCurr.Text = MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).ToString("MMMM yyyy", this.cultInfo);
            }

            if (MainWindow.Lang.TryGetValue("0456", out s2))
            {
                this.btnNext.ToolTip = s2;
            }

            if (MainWindow.Lang.TryGetValue("0102", out s2))
            {
                this.tblockOKBtn.Text = s2;
            }

            if (MainWindow.Lang.TryGetValue("2423", out s2))
            {
                this.cboxMTB.Content = s2;
            }

            if (MainWindow.Lang.TryGetValue("9905", out s2))
            {
                this.tblockAcc.Text = s2 + ":";
            }
        }

        private void ContextMenuSave(object sender, RoutedEventArgs e)
        {
            return;
        }

        private void ContextMenuSave2(object sender, RoutedEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Returns the path up to the last backslash, without it: "C:\a\b.txt" gives "C:\a".
        /// Without a backslash, the result is an empty string.
        /// </summary>
        private String RemoveFileName(String FileName)
        {
            String separate = "";
            int getLastPath = FileName.LastIndexOf('\\'); // get the local path
            if(getLastPath != -1)
            {
                separate = FileName.Remove(getLastPath, FileName.Length - getLastPath);
            }
            return separate;
        }

        /// <summary>
        /// Steps one month back, then rebuilds addDays, the title and the chart; btnCurr_Click and
        /// btnNext_Click follow the same steps and differ only in how MonthCorrection changes.
        /// </summary>
        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            string s = "Account";
            string s2;
            if (MainWindow.Lang.TryGetValue("9905", out s2))
            {
                s = s2;
            }

            this.MonthCorrection--;
            this.GenerateDays();

            if (cboxMTB.IsChecked == true)
            {
                // MTD title: shown date through that date plus addDays. If the base date is the
                // first of the month, the range ends on day addDays + 1, e.g. 1 to 12 when today
                // is the 12th.
                this.WinTitle.Text = this.WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).ToString("d", this.cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).AddDays(this.addDays).ToString("d", this.cultInfo) + "   " + s + ": " + accountName;
            }
            else
            {
                // Plain title: the month name and year in the current culture, then the account
                // label and name.
                this.WinTitle.Text = this.WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).ToString("MMMM yyyy", this.cultInfo) + "   " + s + ": " + accountName;
            }

            this.createChart();
        }

        private void btnCurr_Click(object sender, RoutedEventArgs e)
        {
            string s = "Account";
            string s2;
            if (MainWindow.Lang.TryGetValue("9905", out s2))
            {
                s = s2;
            }

            // Resets to the base month rather than to today's month.
            this.MonthCorrection = 0;
            this.GenerateDays();

            if (cboxMTB.IsChecked == true)
            {
                this.WinTitle.Text = this.WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).ToString("d", this.cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).AddDays(this.addDays).ToString("d", this.cultInfo) + "   " + s + ": " + accountName;
            }
            else
            {
                this.WinTitle.Text = this.WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).ToString("MMMM yyyy", this.cultInfo) + "   " + s + ": " + accountName;
            }

            this.createChart();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            string s = "Account";
            string s2;
            if (MainWindow.Lang.TryGetValue("9905", out s2))
            {
                s = s2;
            }

            this.MonthCorrection++;
            this.GenerateDays();

            if (cboxMTB.IsChecked == true)
            {
                this.WinTitle.Text = this.WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).ToString("d", this.cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).AddDays(this.addDays).ToString("d", this.cultInfo) + "   " + s + ": " + accountName;
            }
            else
            {
                this.WinTitle.Text = this.WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).ToString("MMMM yyyy", this.cultInfo) + "   " + s + ": " + accountName;
            }

            this.createChart();
        }

        #region Checkboxes
        private void cboxMTB_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cboxMTB_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Marking the event handled stops the chart's context menu from opening for non-pro users.
        /// </summary>
        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!MainWindow.isProVersion)
            {
                e.Handled = true;
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDlg = new PrintDialog();

            // Prints only after the user confirms the dialog; the chart visual is sent with an
            // empty job description.
            if (printDlg.ShowDialog() == true)
            {
                printDlg.PrintVisual(Chart0, "");
            }
        }

        /// <summary>
        /// Returns true at the first category whose name and type both match and whose Number is
        /// above 10000; a category matching only by name is not counted.
        /// </summary>
        public bool IsTransferCategory(string category, byte catType)
        {
            bool result = false;
            foreach (TransCat c in MainWindow.TransCategories)
            {
                if (c.Name == category && c.Number > 10000 && c.CategoryType == catType)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Opens a month-to-date explanation page with the system's default handler; if starting it
        /// fails, nothing happens.
        /// </summary>
        private void hlLinkIconSet1_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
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
            // Checks SystemKey, so it reacts when Minus arrives as a system key (for example with
            // Alt held); each press shrinks both sides to about 91% of the current size.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }

        /// <summary>
        /// Index 0 stores the fixed "All account" key in account, while accountName keeps the
        /// displayed, possibly translated text for the title.
        /// </summary>
        private void cboxAcc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Throws if nothing is selected, since SelectedItem is then null.
            accountName = cboxAcc.SelectedItem.ToString();

            if (cboxAcc.SelectedIndex == 0)
            {
                account = "All account";
            }
            else
            {
                account = cboxAcc.SelectedItem.ToString();
            }

            string s = "Account";
            string s2;
            if (MainWindow.Lang.TryGetValue("9905", out s2))
            {
                s = s2;
            }

            if (cboxMTB.IsChecked == true)
            {
                this.WinTitle.Text = this.WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).ToString("d", this.cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).AddDays(this.addDays).ToString("d", this.cultInfo) + "   " + s + ": " + accountName;
            }
            else
            {
                this.WinTitle.Text = this.WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(this.MonthCorrection).ToString("MMMM yyyy", this.cultInfo) + "   " + s + ": " + accountName;
            }

            this.createChart();
        }

        /// <summary>
        /// Reads one character of a flag string: '1' at pos gives true, and any other character or
        /// a pos past the end gives false. Example: "101" with pos 2 gives true, with pos 5 false.
        /// </summary>
        private Boolean StringToBool(String s1, byte pos)
        {
            Boolean result = false;
            if (s1.Length > pos && s1[pos]=='1')
            {
                result = true;
            }    
            return result;
        }
    }
}
