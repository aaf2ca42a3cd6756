/*
 * A movable, closable window that shows a chart for one month. The month is
 * MainWindow.GeneratedCalendarMonth shifted by a month offset that the previous, current and next
 * buttons change. On load the window applies version limits, fills the account list, sets
 * localized text, computes the month-to-date span and builds the chart. Each month change or
 * account selection recomputes the span, rewrites the title and rebuilds the chart. On close in
 * normal state, the window's size is stored in MainWindow.winSizes. Helpers mark transfer
 * categories found in MainWindow.TransCategories and read single characters of a flag string.
 */
namespace obbevan {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Collections.ObjectModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.DataVisualization.Charting;
    using System.Windows.Input;
    using System.Printing;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Controls.DataVisualization;
    using System.Windows.Media.Animation;
    using System.Windows.Markup.Primitives;
    using System.Windows.Navigation;

    public partial class MonthlyExpenseC : Window {

        /// <summary>
        /// Key prefix for this window's entries in MainWindow.winSizes; Window_Closing appends "W"
        /// and "H" to it.
        /// </summary>
        public string WinName = "MonthlyExpenseC";
        /// <summary>
        /// Current culture's date format, used for every date string in the title and on the
        /// current-month button.
        /// </summary>
        System.Globalization.DateTimeFormatInfo cultInfo =    System.Globalization.DateTimeFormatInfo.CurrentInfo;
        public DateTime Month;
        /// <summary>
        /// Offset in months from MainWindow.GeneratedCalendarMonth; it starts at 0, btnPrev lowers
        /// it, btnNext raises it and btnCurr resets it, so it can go negative.
        /// </summary>
        private int MonthCorrection;
        public string WindowFunctionTitle = "";
        /// <summary>
        /// account keeps the literal "All account" when the first combo entry is chosen, while
        /// accountName holds the entry's shown text, which may be localized.
        /// </summary>
        public string account = "All account";
        public string accountName = "All account";
        public string documentFileName;

        private List<CategorySum> catSum = new List<CategorySum>();
        private ObservableCollection<AllDataToChart> AllDataToChart1 =     new ObservableCollection<AllDataToChart>();
        /// <summary>
        /// Number of days added to the month's start to reach the end of the month-to-date range;
        /// GenerateDays sets it together with monthDays.
        /// </summary>
        private int addDays;
        private int monthDays;
        /// <summary>
        /// Vertical gradient brushes, filled once by SetLinearGradientBrushes from the constructor.
        /// </summary>
        LinearGradientBrush RadBlue = new LinearGradientBrush();
        LinearGradientBrush RadRed = new LinearGradientBrush();
        LinearGradientBrush RadGreen = new LinearGradientBrush();

        public MonthlyExpenseC(){
            InitializeComponent();
            // Each call appends two more stops to every brush, so it runs only here.
            SetLinearGradientBrushes();
        }

        public void GenerateDays() {
            // Gets the last day of the shown month: its first day, plus one month, minus one day.
            // For a 28-day February, the first of February becomes the first of March, then the
            // 28th of February, giving 28.
            this.monthDays = (new DateTime(MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).Year,    MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).Month, 1)).AddMonths(1).AddDays(-1).Day;
            // addDays is the smaller of monthDays and today's day, minus one. If today is the 31st
            // and the month has 30 days, addDays is 29; if today is the 15th, addDays is 14.
            // Today's day is used even when a past or future month is shown.
            if (this.monthDays < DateTime.Today.Day) {
                this.addDays = this.monthDays - 1;
            }
            else{
                this.addDays = DateTime.Today.Day - 1;
            }
        }

        /// <summary>
        /// StartPoint (0.5,0) and EndPoint (0.5,1) run each gradient from top centre to bottom
        /// centre, lighter at the top and darker at the bottom.
        /// </summary>
        public void SetLinearGradientBrushes() {
            RadBlue.GradientStops.Add(new GradientStop(Color.FromArgb(255, 79, 114, 255), 0));
            RadBlue.GradientStops.Add(new GradientStop(Color.FromArgb(255, 1, 9, 73), 1));
            RadBlue.EndPoint = new System.Windows.Point(0.5, 1);
            RadBlue.StartPoint = new System.Windows.Point(0.5, 0);

            RadRed.GradientStops.Add(new GradientStop(Color.FromArgb(255, 247, 56,  56), 0));
            RadRed.GradientStops.Add(new GradientStop(Color.FromArgb(255, 88, 0, 0), 1));
            RadRed.EndPoint = new System.Windows.Point(0.5, 1);
            RadRed.StartPoint = new System.Windows.Point(0.5, 0);

            RadGreen.GradientStops.Add(new GradientStop(Color.FromArgb(255, 19,  210,  38), 0));
            RadGreen.GradientStops.Add(new GradientStop(Color.FromArgb(255, 1,  73,  8), 1));
            RadGreen.EndPoint = new System.Windows.Point(0.5, 1);
            RadGreen.StartPoint = new System.Windows.Point(0.5, 0);
        }
        
        private void WindowCloseButton_Click(object sender,  RoutedEventArgs e) {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e) {
            // DragMove requires the left mouse button to be down, so this handler must only be
            // raised by a left-button press.
            this.DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void VersionSetup() {
            // Outside the pro version, both context menu items and the month-to-date box are
            // hidden. The box is also unchecked so that titles use the whole-month format.
            if (MainWindow.isProVersion == false) {
                this.CM.Visibility = Visibility.Collapsed;
                this.CM2.Visibility = Visibility.Collapsed;
                this.cboxMTB.Visibility = Visibility.Collapsed;
                this.cboxMTB.IsChecked = false;
            }
        }

        private void LoadAccounts() {
            // English fallback for the first entry, used when the language table lacks the key.
            string LText = "All account";
            string tmpS;
            if (MainWindow.Lang.TryGetValue("2412", out tmpS)) { LText = tmpS; }

            // Entry 0 is always the "all accounts" item, followed by one entry per account in
            // MainWindow.Accounts order; cboxAccounts_SelectionChanged relies on index 0 meaning
            // all accounts.
            this.cboxAcc.Items.Clear();
            this.cboxAcc.Items.Add(LText);
            foreach (Account acc in MainWindow.Accounts) {
                this.cboxAcc.Items.Add(acc.Name);
            }

            try {
                this.cboxAcc.SelectedItem = accountName;
            }
            catch { }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Version limits and the account list are set up before the text and the day span;
            // createChart runs last, after GenerateDays has set addDays.
            VersionSetup();
            LoadAccounts();
            SetLanguageText();
            GenerateDays();
            this.createChart();
            this.tblockMTD.Text = "What is MTD?";
            string LText = "";
            if (MainWindow.Lang.TryGetValue("2432", out LText)) {
                this.tblockMTD.Text = LText;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Only the normal-state size is stored, so maximized or minimized sizes are never
            // saved. Old entries are removed first so Add does not meet a key left by an earlier
            // close.
            if (this.WindowState == System.Windows.WindowState.Normal) {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");

                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }

        private void createChart(){
            // Data is built before it is drawn; navigation and account changes all come through
            // here.
            CreateData();
            DataToChart();
        }

        private void CreateData() {
        }
        
        private void DataToChart() {
        }

        private void SetLanguageText() {
            string LText = "";
            // Each text is replaced only when its key is found; otherwise the value set in markup
            // stays.
            if (MainWindow.Lang.TryGetValue("0451", out LText)) {
                this.CM.Header = LText;
            }
            if (MainWindow.Lang.TryGetValue("0477", out LText)) {
                this.CM2.Header = LText;
            }
            if (MainWindow.Lang.TryGetValue("0454", out LText)) {  this.btnPrev.ToolTip = LText;  }
            // The found value is only a presence test; the button always shows the shown month's
            // name and year.
            if (MainWindow.Lang.TryGetValue("0455", out LText)) {  this.tblockBtnCurr.Text = (MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection)).ToString("MMMM yyyy", cultInfo);  }
            if (MainWindow.Lang.TryGetValue("0456", out LText)) {  this.btnNext.ToolTip = LText;   }

            if (MainWindow.Lang.TryGetValue("0102", out LText)) {  this.tblockOKBtn.Text = LText;  }
            if (MainWindow.Lang.TryGetValue("2423", out LText)) {  this.cboxMTB.Content = LText;  }
            if (MainWindow.Lang.TryGetValue("9905", out LText)) {  this.tblockAcc.Text = LText + ":";  }
        }
        
        private void ContextMenuSave(object sender, RoutedEventArgs e) {
        }

        private void ContextMenuSave2(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Returns everything before the last backslash, without the backslash, or "" when there is
        /// none; "C:\docs\a.png" gives "C:\docs".
        /// </summary>
        private string RemoveFileName(string FileName) {
            string tmpLine = "";
            //находим индекс символа \
            int index = FileName.LastIndexOf('\\');
            if (index != -1) {
                tmpLine = FileName.Remove(index, FileName.Length - index);
            }
            return tmpLine;
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e) {
            #region//Переменные языковой поддержки
            string LText1 = "Account";
            string LText = "";
            if (MainWindow.Lang.TryGetValue("9905", out LText)) {  LText1 = LText;  }
            #endregion//Переменные языковой поддержки
            // All three navigation handlers follow the same order: change MonthCorrection,
            // recompute addDays, rewrite the title, rebuild the chart. The title must come after
            // GenerateDays because it uses addDays.
            MonthCorrection--;
            this.GenerateDays();
            // IsChecked is a nullable bool, so only an explicit true selects the range title. With
            // addDays 14, the title shows the month's start date and the date 14 days later;
            // otherwise it shows month name and year.
            if (cboxMTB.IsChecked == true) {
                this.WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo) + "   " + LText1 + ": " + accountName;   
            }
            else{
                this.WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + LText1 + ": " + accountName;    
            }
            this.createChart();
        }

        private void btnCurr_Click(object sender, RoutedEventArgs e) {
			#region//Переменные языковой поддержки
            string LText1 = "Account";
            string LText = "";
            if (MainWindow.Lang.TryGetValue("9905", out LText)) {  LText1 = LText;  }
            #endregion//Переменные языковой поддержки
            // Zero returns to MainWindow.GeneratedCalendarMonth itself.
            MonthCorrection = 0;
            this.GenerateDays();
            if (cboxMTB.IsChecked == true) {
                this.WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo) + "   " + LText1 + ": " + accountName;   
            }
            else{
                this.WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + LText1 + ": " + accountName;    
            }
            this.createChart();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e) {
			#region//Переменные языковой поддержки
            string LText1 = "Account";
            string LText = "";
            if (MainWindow.Lang.TryGetValue("9905", out LText)) {  LText1 = LText;  }
            #endregion//Переменные языковой поддержки
            MonthCorrection++;	
            this.GenerateDays();
            if (cboxMTB.IsChecked == true) {
                this.WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo) + "   " + LText1 + ": " + accountName;   
            }
            else{
                this.WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + LText1 + ": " + accountName;    
            }
            this.createChart();
        }

        private void cboxMTB_Checked(object sender, RoutedEventArgs e) {
        }

        private void cboxMTB_Unchecked(object sender, RoutedEventArgs e) {
        }

        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
            // Marking the event handled keeps the chart's context menu closed outside the pro
            // version.
            if (MainWindow.isProVersion == false) {
                e.Handled = true;
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e) {
            // Prints the chart visual as currently rendered, with an empty job description, only
            // when the user confirms the dialog.
            PrintDialog printDlg = new PrintDialog();
            if (printDlg.ShowDialog() == true) {
                printDlg.PrintVisual(Chart0, "");
            }
        }

        /// <summary>
        /// Returns the name with " (Transfer)" appended when any TransCat matches name and type and
        /// has Number above 10000.0, otherwise the name unchanged. The suffix is built from
        /// originalName, so several matches still add it once.
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType) {
            string tmpName = "";
            tmpName = originalName;

            foreach (TransCat cat in MainWindow.TransCategories) {
                if ((cat.Name == originalName) && (cat.CategoryType ==  categoryType) && (cat.Number >  10000.0)) {
                    tmpName = originalName + " (Transfer)";
                }
            }
            return tmpName;
        }
        
        /// <summary>
        /// Uses the same match test as AddTransferToList and stops at the first match; an empty
        /// category list gives false.
        /// </summary>
        public bool IsTransferCategory(string category, byte catType) {
            bool isTransferCat = false;
            foreach (TransCat cat in MainWindow.TransCategories) {
                if ((cat.Name == category) && (cat.Number >  10000.0) && (cat.CategoryType ==  catType)) {
                    isTransferCat = true;
                    break;
                }
            }
            return isTransferCat;
        }

        private void hlLinkIconSet1_RequestNavigate(object sender, RequestNavigateEventArgs e) {
            // Opens the page in the default browser; any failure to start it is ignored.
            try {
                Process.Start("http://en.wikipedia.org/wiki/Month-to-date");
            }
            catch { }
        }
        
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e) {
        	// SystemKey holds the key when Alt is down, so Alt+minus shrinks the window to 1/1.1
        	// of its size: 1100 wide becomes 1000.
        	if (e.SystemKey == Key.OemMinus) { 
        		this.Width = this.ActualWidth/1.1;   
        		this.Height = this.ActualHeight/1.1;  
        	}
        }

        private void cboxAccounts_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            accountName = cboxAcc.SelectedItem.ToString();
            // Index 0 maps to the fixed "All account" value whatever its shown text; any other
            // index uses the account name itself.
            if (cboxAcc.SelectedIndex == 0) {
                account = "All account";
            }
            else {
                account = cboxAcc.SelectedItem.ToString();
            }
            #region//Переменные языковой поддержки
            string LText1 = "Account";
            string LText = "";
            if (MainWindow.Lang.TryGetValue("9905", out LText)) {  LText1 = LText;  }
            #endregion//Переменные языковой поддержки
            // Rebuilds the title the same way as the navigation handlers so the new account name
            // appears.
            if (cboxMTB.IsChecked == true) {
                this.WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo) + "   " + LText1 + ": " + accountName;   
            }
            else{
                this.WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo) + "   " + LText1 + ": " + accountName;    
            }
            this.createChart();
        }
        
        /// <summary>
        /// True only when pos lies inside the string and that character is '1'. For "0101", pos 1
        /// gives true and pos 4 gives false; pos is a byte, so at most 255.
        /// </summary>
        private bool StringToBool(string s1, byte pos) {
            bool returnFlag = false;
            if (s1.Length > pos && s1[pos] == '1') {
                returnFlag = true;
            }
            return returnFlag;
        }
    }
}
