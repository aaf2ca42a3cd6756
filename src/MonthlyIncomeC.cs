/*
 * Shows a window that moves through calendar months, either as a whole month or as a month-to-date
 * span, for all accounts or for one chosen account, and rebuilds the title and chart after each
 * change. Every month shown is MainWindow.GeneratedCalendarMonth shifted by MonthCorrection. The
 * Previous, Current and Next buttons change that offset, and the account combo box changes the
 * account. Each of these handlers then calls GenerateDays, rebuilds WinTitle and calls
 * createChart. UI text comes from MainWindow.Lang lookups, and the English defaults stay in place
 * when a key is missing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Windows.Controls.DataVisualization.Charting;

namespace obbevan
{
    public partial class MonthlyIncomeC : Window
    {

        public string WinName = "MonthlyIncomeC";

        /// <summary>
        /// Culture format info used for every date string in the title and on the current-month
        /// button.
        /// </summary>
        System.Globalization.DateTimeFormatInfo cultInfo = System.Globalization.DateTimeFormatInfo.CurrentInfo;

        public string WindowFunctionTitle = "";
        public DateTime Month;
        /// <summary>
        /// Offset in months from MainWindow.GeneratedCalendarMonth: btnPrev subtracts one, btnNext
        /// adds one and btnCurr resets it to 0.
        /// </summary>
        int MonthCorrection;

        /// <summary>
        /// Internal account key: it stays the fixed "All account" value for the first combo entry,
        /// while accountName holds the text actually displayed, which may be localised.
        /// </summary>
        public string account = "All account";
        public string accountName = "All account";
        public string documentFileName;
        List<CategorySum> catSum = new List<CategorySum>();

        ObservableCollection<AllDataToChart> AllDataToChart1 = new ObservableCollection<AllDataToChart>();

        /// <summary>
        /// Brushes made of two gradient stops, a light colour at offset 0.0 and a dark one at 1.0,
        /// filled in by SetLinearGradientBrushes.
        /// </summary>
        LinearGradientBrush RadBlue = new LinearGradientBrush();
        LinearGradientBrush RadRed = new LinearGradientBrush();
        LinearGradientBrush RadGreen = new LinearGradientBrush();

        public MonthlyIncomeC()
        {
            InitializeComponent();
            SetLinearGradientBrushes();
        }

        /// <summary>
        /// Day offset from the displayed month date to the end of the month-to-date span, computed
        /// by GenerateDays.
        /// </summary>
        int addDays;
        int monthDays;
        public void GenerateDays()
        {
            // Last day of the displayed month: take the first of that month, add one month, then
            // go back one day; e.g. February 2024 gives 29 March minus nothing, so 1 March minus
            // one day, which is day 29.
            monthDays = new DateTime(MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).Year, MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).Month, 1).AddMonths(1).AddDays(-1).Day;


            // Clamp today's day number to the month's length, then subtract one because the span
            // is measured as days added to the start date; e.g. today the 31st in a 30-day month
            // gives 29, and today the 15th gives 14.
            if (monthDays < DateTime.Today.Day)
            {
                addDays = monthDays - 1;
            }
            else { addDays = DateTime.Today.Day - 1; }
        }
        public void SetLinearGradientBrushes()
        {
            RadBlue.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 79, 114, 255), 0.0));
            RadBlue.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 1, 9, 73), 1.0));
            RadBlue.EndPoint = new Point(0.5, 1);
            RadBlue.StartPoint = new Point(0.5, 0);

            RadRed.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 247, 56, 56), 0.0));
            RadRed.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 88, 0, 0), 1.0));
            RadBlue.EndPoint = new Point(0.5, 1);
            RadBlue.StartPoint = new Point(0.5, 0);

            RadGreen.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 19, 210, 38), 0.0));
            RadGreen.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 1, 73, 8), 1.0));
            RadBlue.EndPoint = new Point(0.5, 1);
            RadBlue.StartPoint = new Point(0.5, 0);
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e) { this.Close(); }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e) { DragMove(); }

        private void btnClose_Click(object sender, RoutedEventArgs e) { Close(); }

        private void VersionSetup()
        {
            // Without the pro version, both context menus and the month-to-date box are hidden,
            // and the box is unchecked so the title builders fall back to the whole-month format.
            if (!MainWindow.isProVersion)
            {
                CM.Visibility = System.Windows.Visibility.Collapsed;
                CM2.Visibility = System.Windows.Visibility.Collapsed;
                cboxMTB.Visibility = System.Windows.Visibility.Collapsed;
                cboxMTB.IsChecked = false;
            }
        }
        private void LoadAccounts()
        {
            string All = "All account";
            string localised_msg = "";
            // The "all" entry is localised when key 2412 exists, and it is always item 0;
            // cboxAcc_SelectionChanged depends on that index.
            if (MainWindow.Lang.TryGetValue("2412", out localised_msg))
            {
                All = localised_msg;
            }

            cboxAcc.Items.Clear();
            cboxAcc.Items.Add(All);

            foreach (Account a in MainWindow.Accounts)
            {
                cboxAcc.Items.Add(a.Name);
            }

            try
            {
                // Restores the previously chosen account name; any exception from the selection is
                // swallowed.
                cboxAcc.SelectedItem = accountName;
            }
            catch { }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // VersionSetup runs first so cboxMTB is already in its final state before the rest of
            // the setup. GenerateDays runs before createChart so addDays matches the current
            // MonthCorrection.
            VersionSetup();
            LoadAccounts();
            SetLanguageText();
            GenerateDays();
            createChart();
            tblockMTD.Text = "What is MTD?";
            string localised_msg = "";
            if (MainWindow.Lang.TryGetValue("2432", out localised_msg))
            {
                tblockMTD.Text = localised_msg;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Size is stored only for a normal window state, so maximized or minimized dimensions
            // are not kept as the restored size.
            if (WindowState == WindowState.Normal)
            {
                // The old entries are removed before adding, so a later close replaces the stored
                // width and height instead of colliding with existing keys.
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }

        private void createChart()
        {
            CreateData();
            DataToChart();
        }

        private void CreateData()
        {
        }

        private void DataToChart()
        {
        }
        private void SetLanguageText()
        {
            string localised_msg = "";

            if (MainWindow.Lang.TryGetValue("0451", out localised_msg))
            {
                CM.Header = localised_msg;
            }

            if (MainWindow.Lang.TryGetValue("0477", out localised_msg))
            {
                CM2.Header = localised_msg;
            }

            if (MainWindow.Lang.TryGetValue("0454", out localised_msg))
            {
                btnPrev.ToolTip = localised_msg;
            }

            if (MainWindow.Lang.TryGetValue("0455", out localised_msg))
            {
                // Only the presence of key 0455 is tested; the button itself shows the displayed
                // month name and year in the current culture.
                tblockBtnCurr.Text = MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo);
            }

            if (MainWindow.Lang.TryGetValue("0456", out localised_msg))
            {
                btnNext.ToolTip = localised_msg;
            }

            if (MainWindow.Lang.TryGetValue("0102", out localised_msg))
            {
                tblockOKBtn.Text = localised_msg;
            }

            if (MainWindow.Lang.TryGetValue("2423", out localised_msg))
            {
                cboxMTB.Content = localised_msg;
            }

            if (MainWindow.Lang.TryGetValue("9905", out localised_msg))
            {
                // A colon is appended so the localised word reads as a label before the combo box.
                tblockAcc.Text = localised_msg + ":";
            }
        }

        private void ContextMenuSave(object sender, RoutedEventArgs e)
        {
        }

        private void ContextMenuSave2(object sender, RoutedEventArgs e)
        {
        }

        private string RemoveFileName(string FileName)
        {
            string TmpFileName = "";
            // Returns everything before the last backslash, e.g. "C:\a\b.txt" gives "C:\a"; a name
            // with no backslash returns an empty string.
            int lastPathChar = FileName.LastIndexOf('\\');
            if (lastPathChar != -1)
                TmpFileName = FileName.Remove(lastPathChar, FileName.Length - lastPathChar);
            return TmpFileName;
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            string Account = "Account";
            string localised_msg = "";
            if (MainWindow.Lang.TryGetValue("9905", out localised_msg))
            {
                Account = localised_msg;
            }

            // Steps back one month, then GenerateDays must run before the title is built because
            // the month-to-date range uses addDays.
            MonthCorrection -= 1;
            GenerateDays();

            if (cboxMTB.IsChecked == true)
            {
                // Month-to-date title: short date of the displayed month date through that date
                // plus addDays. The whole-month title in the else branch shows only month and
                // year.
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo) + "   " + Account + ": " + accountName;
            }
            else
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + Account + ": " + accountName;
            }

            createChart();
        }

        private void btnCurr_Click(object sender, RoutedEventArgs e)
        {
            string Account = "Account";
            string localised_msg = "";
            if (MainWindow.Lang.TryGetValue("9905", out localised_msg))
            {
                Account = localised_msg;
            }

            // Returning to offset 0 shows the month given by MainWindow.GeneratedCalendarMonth
            // itself.
            MonthCorrection = 0;
            GenerateDays();


            if (cboxMTB.IsChecked == true)
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo) + "   " + Account + ": " + accountName;
            }
            else
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + Account + ": " + accountName;
            }

            createChart();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            string Account = "Account";
            string localised_msg = "";
            if (MainWindow.Lang.TryGetValue("9905", out localised_msg))
            {
                Account = localised_msg;
            }

            MonthCorrection += 1;
            GenerateDays();

            if (cboxMTB.IsChecked == true)
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo) + "   " + Account + ": " + accountName;
            }
            else
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + Account + ": " + accountName;
            }

            createChart();
        }

        private void cboxMTB_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cboxMTB_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops the chart's context menu from opening for non-pro
            // users.
            if (!MainWindow.isProVersion) e.Handled = true;
        }
        
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
            // ShowDialog returns a nullable bool, so only an explicit true, meaning the user
            // confirmed the dialog, prints the chart visual.
            if (printDialog.ShowDialog() == true)
            {
                printDialog.PrintVisual((Visual)Chart0, "");
            }
        }

        public string AddTransferToList(string originalName, byte categoryType)
        {
            string tName = "";
            tName = originalName;
            // Every matching category is checked without breaking, but the result is the same as
            // for the first match: the name gains the " (Transfer)" suffix when a category with
            // the same name and type has a Number above 10000.
            foreach (TransCat tt in MainWindow.TransCategories)
            {
                if (tt.Name == originalName && tt.CategoryType == categoryType && tt.Number > 10000)
                {
                    tName = originalName + " (Transfer)";
                }
            }
            return tName;
        }

        public bool IsTransferCategory(string category, Byte catType)
        {
            bool trFl = false;
            // Stops at the first category with the same name and type whose Number is above 10000;
            // with no match it returns false.
            foreach (TransCat tt in MainWindow.TransCategories)
            {
                if (tt.Name == category && tt.Number > 10000 && tt.CategoryType == catType)
                {
                    trFl = true;
                    break;
                }
            }
            return trFl;
        }

        private void hlLinkIconSet1_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // Opens the page in the default handler; any failure to launch is swallowed so the
                // window keeps running.
                System.Diagnostics.Process.Start("http://en.wikipedia.org/wiki/Month-to-date");
            }
            catch{}
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key when Alt is held, so Alt+minus shrinks the window by a
            // factor of 1.1, e.g. 1100 by 770 becomes 1000 by 700.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }

        private void cboxAcc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            accountName = cboxAcc.SelectedItem.ToString();
            // Index 0 is the "all" entry added first by LoadAccounts, so it maps to the fixed key
            // whatever its displayed text is.
            if (cboxAcc.SelectedIndex == 0)
            {
                account = "All account";
            }
            else
            {
                account = cboxAcc.SelectedItem.ToString();
            }

            string Account = "Account";
            string localised_msg = "";
            if (MainWindow.Lang.TryGetValue("9905", out localised_msg))
            {
                Account = localised_msg;
            }

            // Builds the same title forms as the navigation buttons, now with the newly chosen
            // account name, before redrawing.
            if (cboxMTB.IsChecked == true)
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo) + "   " + Account + ": " + accountName;
            }
            else
            {
                WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + Account + ": " + accountName;
            }

            createChart();
        }
        private bool StringToBool(string s1, byte pos)
        {
            bool tst = false;
            // The length check comes first so a position past the end returns false instead of
            // throwing; e.g. "0101" gives true at position 1 and false at position 4.
            if (s1.Length > pos && s1[pos] == '1') tst = true;
            return tst;
        }
    }
}
