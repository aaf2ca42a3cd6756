/*
 * Builds a table of each type-1 top-level category, and each of its subcategories, that has a
 * monthly limit, showing the limit, the amount spent in the chosen period, the remainder and the
 * spending rate, followed by a total row. The period is a month offset from
 * MainWindow.GeneratedCalendarMonth kept in MonthCorrection. The previous, current and next
 * buttons change that offset, rerun GenerateDays, rewrite the title and rebuild the table. When
 * cboxMTB is checked, the period stops at today's day number, clamped to the month's last day.
 * SetLanguageText creates the column headers, and createTable later finds columns by comparing
 * against those same header texts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media.Imaging;
using System.IO;
using System.ComponentModel;
using System.Windows.Navigation;
using System.Windows.Markup;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.Win32;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for MonthlyLimitsTableC.xaml
    /// </summary>
    public partial class MonthlyLimitsTableC : Window
    {
        /// <summary>
        /// Prefix for the keys under which the window's width and height are saved in
        /// MainWindow.winSizes on closing.
        /// </summary>
        public string WinName = "MonthlyLimitsTableC";
        public DateTime Month; 
        /// <summary>
        /// Months added to MainWindow.GeneratedCalendarMonth to get the shown month: 0 is that
        /// month, -1 the one before.
        /// </summary>
        private int MonthCorrection = 0;
        /// <summary>
        /// Days added to the period start when cboxMTB is checked; set by GenerateDays and read by
        /// CreateIntervals, createTable and the title text.
        /// </summary>
        private int addDays = 0;
        private int monthDays = 0;
        private DateTimeFormatInfo cultInfo = DateTimeFormatInfo.CurrentInfo;
        private decimal minBal = 0;
        /// <summary>
        /// Static, so every instance of this window shares the list; CreateIntervals clears it and
        /// stores a single interval.
        /// </summary>
        public static List<BalanceReportInt> BalanceRepInt = new List<BalanceReportInt>();
        public string WindowFunctionTitle = "";
        private ObservableCollection<AllDataToChart> AllDataToChart1 = new ObservableCollection<AllDataToChart>();
       
        public MonthlyLimitsTableC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run again whenever MonthCorrection changes, because addDays depends on the length
        /// of the shown month.
        /// </summary>
        public void GenerateDays()
        {
            // Gets the last day number of the shown month by taking the first of the following
            // month and stepping back one day: for February 2023 this gives 28.
            monthDays = new DateTime(MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).Year, MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).Month, 1).AddMonths(1).AddDays(-1).Day;
            // addDays is the smaller of the month length and today's day number, minus one. If
            // today is the 30th, February 2023 gives 27, so a period starting on the 1st ends on
            // the 28th; if today is the 10th, it gives 9 and the period ends on the 10th.
            if (monthDays < DateTime.Today.Day) { addDays = monthDays - 1; }
            else { addDays = DateTime.Today.Day - 1; }
        }
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void VersionSetup()
        {
            // Hiding cboxMTB alone is not enough: it is also unchecked so that every period
            // calculation uses the whole month.
            if (!MainWindow.isProVersion)
            {
                cboxMTB.Visibility = System.Windows.Visibility.Collapsed;
                cboxMTB.IsChecked = false;
                tblockMTD.Visibility = System.Windows.Visibility.Collapsed;
                tiChart.Visibility = System.Windows.Visibility.Collapsed;
                CM.Visibility = System.Windows.Visibility.Collapsed;
                CM2.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Order matters here. VersionSetup may uncheck cboxMTB before the period is computed, and
        /// SetLanguageText must create the GridView before createTable, which casts
        /// lviewMLimits.View to GridView and walks its columns.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            VersionSetup();
            SetLanguageText();
            GenerateDays();
            CreateIntervals();
            createTable();
            tblockMTD.Text = "What is MTD?";
            string s = "";
            // The English default set just above stays unless language key 2432 is present.
            if (MainWindow.Lang.TryGetValue("2432", out s)) { tblockMTD.Text = s; }
        }

        private void CreateIntervals()
        {
            // With cboxMTB checked, the interval runs from the shown month's start date to addDays
            // later; otherwise it runs to the day before the same date in the following month.
            BalanceRepInt.Clear();
            if (cboxMTB.IsChecked == true)
            { BalanceRepInt.Add(new BalanceReportInt(0, MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection), MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection + 1).AddMonths(-1).AddDays(addDays))); }
            else
            { BalanceRepInt.Add(new BalanceReportInt(0, MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection), MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection + 1).AddDays(-1))); }
        }

        private void SetLanguageText()
        {
            //Context menu
            string s = "";
            // Each TryGetValue replaces a text only when the key exists, so a missing translation
            // leaves the XAML text or the English default in place.
            if (MainWindow.Lang.TryGetValue("0451", out s)) { CM.Header = s; }
            if (MainWindow.Lang.TryGetValue("0477", out s)) { CM2.Header = s; }


            string category = "Category";
            string subcategory = "Subcategory";
            string limit = "Monthly limit";
            string spending = "Monthly spending";
            string rest = "Remaining/Overspending";
            string rate = "Rate";

            string s1 = "";
            string s2 = "";
            string s3 = "";
            string s4 = "";
            string s5 = "";
            string s6 = "";

            // These headers must match those computed in createTable from the same keys and
            // defaults, since createTable picks cell templates by comparing header text.
            if (MainWindow.Lang.TryGetValue("9903", out s1)) { category = s1; }
            if (MainWindow.Lang.TryGetValue("9904", out s2)) { subcategory = s2; }
            if (MainWindow.Lang.TryGetValue("0448", out s3)) { limit = s3; }
            if (MainWindow.Lang.TryGetValue("0457", out s4)) { spending = s4; }
            if (MainWindow.Lang.TryGetValue("0458", out s5)) { rest = s5; }
            if (MainWindow.Lang.TryGetValue("0459", out s6)) { rate = s6; }

            GridView gv1 = new GridView();
            gv1.AllowsColumnReorder = true;
            // Width NaN makes a GridView column size itself to its content. The first two columns
            // bind directly to the anonymous row properties; the other four get their cell
            // templates later in createTable.
            gv1.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Category"), Header = category, Width = Double.NaN });
            gv1.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Subcategory"), Header = subcategory, Width = Double.NaN });
            gv1.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), Header = limit, Width = Double.NaN });
            gv1.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), Header = spending, Width = Double.NaN });
            gv1.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), Header = rest, Width = Double.NaN });
            gv1.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"), Header = rate, Width = Double.NaN });
            lviewMLimits.View = gv1;

            //Buttons
            string s8 = "";

            if (MainWindow.Lang.TryGetValue("0454", out s8)) { btnPrev.ToolTip = s8; }
            // The current-month button shows the shown month's name and year, formatted with the
            // current culture, and only when key 0455 exists.
            if (MainWindow.Lang.TryGetValue("0455", out s8)) { tblockBtnCurr.Text = MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo); }
            if (MainWindow.Lang.TryGetValue("0456", out s8)) { btnNext.ToolTip = s8; }
            if (MainWindow.Lang.TryGetValue("0102", out s8)) { tblockOKBtn.Text = s8; }
            if (MainWindow.Lang.TryGetValue("2423", out s8)) { cboxMTB.Content = s8; }
            if (MainWindow.Lang.TryGetValue("2111", out s8)) { tiTable.Header = s8; }
            if (MainWindow.Lang.TryGetValue("2112", out s8)) { tiChart.Header = s8; }
        }

        /// <summary>
        /// Rebuilds the whole list on every call. It sums spending per limited category and
        /// subcategory within the period and appends a Total row, or a single message row when
        /// nothing has a limit.
        /// </summary>
        private void createTable()
        {
            List<CollectionMLimit> collMonthlyLimits = new List<CollectionMLimit>();

            decimal limit = 0;
            decimal spending = 0;
            decimal totallimit = 0;
            decimal totalspending = 0;

            DateTime periodfrom = MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection);
            // The full period ends one day before the same date in the next month; with cboxMTB
            // checked it ends addDays after periodfrom instead.
            DateTime periodto = MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection+1).AddDays(-1);
            if (cboxMTB.IsChecked == true)
            { periodto = periodfrom.AddDays(addDays); }

            System.Globalization.NumberFormatInfo PercentageFormat = new System.Globalization.NumberFormatInfo();
            // A freshly created NumberFormatInfo uses invariant symbols, so with 2 digits a rate
            // of 0.25 becomes "25.00 %".
            PercentageFormat.PercentDecimalDigits = 2;

            lviewMLimits.Items.Clear();

            string slimit = "Monthly limit";
            string sspending = "Monthly spending";
            string srest = "Remaining/Overspending";
            string srate = "Rate";

            string s1 = "";
            string s2 = "";
            string s3 = "";
            string s4 = "";

            if (MainWindow.Lang.TryGetValue("0448", out s1)) { slimit = s1; }
            if (MainWindow.Lang.TryGetValue("0457", out s2)) { sspending = s2; }
            if (MainWindow.Lang.TryGetValue("0458", out s3)) { srest = s3; }
            if (MainWindow.Lang.TryGetValue("0459", out s4)) { srate = s4; }

            foreach (GridViewColumn column in ((GridView)lviewMLimits.View).Columns)
            {
                // Columns are recognised by their localized header text, so these strings must
                // come from the same keys and defaults used in SetLanguageText, or no template is
                // assigned.
                if (column.Header.Equals(slimit))
                {
                    column.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_ML");
                }
                else if (column.Header.Equals(sspending))
                {
                    column.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_MS");
                }
                else if (column.Header.Equals(srest))
                {
                    column.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_RO");
                }
                else if (column.Header.Equals(srate))
                {
                    column.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_R");
                }
                else
                {
                    // Setting a concrete width and then NaN again makes the text columns
                    // re-measure and auto-size to the new rows.
                    if (double.IsNaN(column.Width)) { column.Width = column.ActualWidth; }
                    column.Width = double.NaN;
                }
            }

            foreach (TransCat transCategory in MainWindow.TransCategories)
            {
                // Only top-level categories of type 1 get rows; their subcategories are found in
                // the inner loop by Parent equal to the category's Number.
                if (transCategory.CategoryType == 1 && transCategory.Parent == 0)
                {
                    //Limit for Category
                    foreach (Limit limitTemp in MainWindow.Limits)
                    {
                        // The first Limit whose CatNumber matches is used; a category with no
                        // entry keeps limit at 0 and gets no row of its own.
                        if (limitTemp.CatNumber == transCategory.Number)
                        {
                            limit = limitTemp.Lim;
                            break;
                        }
                    }
                    // The guard keeps spending / limit below from dividing by zero.
                    if (limit != 0)
                    {

                        foreach (Transact transactionTemp in MainWindow.Transactions)
                        {
                            // Transactions are matched by category name only, so the category row
                            // counts every transaction of that category, whatever its subcategory.
                            // Both period ends are inclusive, and transactions whose StrforBool
                            // starts with '1' are left out.
                            if (transactionTemp.Category == transCategory.Name && transactionTemp.Date >= periodfrom && transactionTemp.Date <= periodto && StringToBool(transactionTemp.StrforBool, 0) == false)
                            { spending += transactionTemp.Price; }
                        }

                        // Rest is negative when the limit is exceeded: limit 200 with 260 spent
                        // gives Rest -60 and Rate "130.00 %".
                        lviewMLimits.Items.Add(new { Category = AddTransferToList(transCategory.Name, transCategory.CategoryType), Limit = StringToCurrency(limit), Spent = StringToCurrency(spending), Rest = StringToCurrency(limit - spending), Rate = (spending / limit).ToString("P", PercentageFormat) });
                        collMonthlyLimits.Add(new CollectionMLimit(AddTransferToList(transCategory.Name, transCategory.CategoryType), "", limit, spending));
                        totallimit = totallimit + limit;
                        totalspending = totalspending + spending;
                        // Resetting both sums lets the subcategory loop below, and the next
                        // category, start from zero.
                        limit = 0;
                        spending = 0;
                    }
                    foreach (TransCat transSubcategory in MainWindow.TransCategories)
                    {
                        //Limit for Subcategory
                        if (transSubcategory.Parent == transCategory.Number)
                        {
                            foreach (Limit limitTemp2 in MainWindow.Limits)
                            {
                                if (limitTemp2.CatNumber == transSubcategory.Number)
                                {
                                    limit = limitTemp2.Lim;
                                    break;
                                }
                            }
                            if (limit != 0)
                            {

                                foreach (Transact transactionTemp in MainWindow.Transactions)
                                {
                                    // A subcategory row needs both the parent category name and
                                    // the subcategory name to match, so a name reused under
                                    // another parent is not counted here.
                                    if (transactionTemp.Category == transCategory.Name && transactionTemp.SubCategory == transSubcategory.Name && transactionTemp.Date >= periodfrom && transactionTemp.Date <= periodto && StringToBool(transactionTemp.StrforBool, 0) == false)
                                    { spending += transactionTemp.Price; }
                                }

                                
                                lviewMLimits.Items.Add(new { Category = transCategory.Name, Subcategory = transSubcategory.Name, Limit = StringToCurrency(limit), Spent = StringToCurrency(spending), Rest = StringToCurrency(limit - spending), Rate = (spending / limit).ToString("P", PercentageFormat) });
                                collMonthlyLimits.Add(new CollectionMLimit(transCategory.Name, transSubcategory.Name, limit, spending));
                                totallimit = totallimit + limit;
                                totalspending = totalspending + spending;
                                limit = 0;
                                spending = 0;
                            }
                        }
                    }
                }
            }
            // Items.Count is non-zero only if at least one limited row was added, because the list
            // was cleared at the start.
            if (lviewMLimits.Items.Count != 0)
            {
                // The totals add up every row shown, and the Rate is the total spending divided by
                // the total limit.
                lviewMLimits.Items.Add(new { Category = "Total", Subcategory = "", Limit = StringToCurrency(totallimit), Spent = StringToCurrency(totalspending), Rest = StringToCurrency(totallimit - totalspending), Rate = (totalspending / totallimit).ToString("P", PercentageFormat) });
            }
            else
            {
                string z1 = "No limit defined.";
                string s = "";
                if (MainWindow.Lang.TryGetValue("0447", out s)) { z1 = s; }
                // The message goes in the Category column only, so the row's other cells stay
                // blank.
                lviewMLimits.Items.Add(new { Category = z1 });
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // GenerateDays runs before the title and the table are built, because both of them
            // read addDays for the new month.
            MonthCorrection--;
            GenerateDays();
            // With cboxMTB checked, the title shows a short-date range from the shown month's
            // start to addDays later; otherwise it shows the month name and year.
            if (cboxMTB.IsChecked == true)
            { WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo); }
            else
            { WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo); }
            createTable();
        }

        private void btnCurr_Click(object sender, RoutedEventArgs e)
        {
            // Returns to MainWindow.GeneratedCalendarMonth itself, whatever offset the other
            // buttons left.
            MonthCorrection = 0;
            GenerateDays();
            if (cboxMTB.IsChecked == true)
            { WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo); }
            else
            { WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo); }
            createTable();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            MonthCorrection++;
            GenerateDays();
            if (cboxMTB.IsChecked == true)
            { WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("d", cultInfo) + " - " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).AddDays(addDays).ToString("d", cultInfo); }
            else
            { WinTitle.Text = WindowFunctionTitle + ": " + MainWindow.GeneratedCalendarMonth.AddMonths(MonthCorrection).ToString("MMMM yyyy", cultInfo); }
            createTable();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Sizes are kept only in the Normal state, so a maximized or minimized window does not
            // replace the stored size.
            if (WindowState == System.Windows.WindowState.Normal)
            {
                // The old entries are removed first, so each key then holds only the latest width
                // and height.
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", ActualHeight);
            }
        }

        /// <summary>
        /// Formats with the decimal places of MainWindow.Currencies[0] and adds its code when
        /// ShowCurrencyCode is set. For 1234.5 with Dec 2 in an English culture, this gives
        /// "1,234.50 " followed by the code. A Dec value outside 0–4 returns an empty string.
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            string s = "";
            string cc = "";
            if (MainWindow.ShowCurrencyCode) { cc = MainWindow.Currencies[0].Code; }

            switch (MainWindow.Currencies[0].Dec)
            {
                case 0: { s = sum.ToString("#,##0") + " " + cc; break; }
                case 1: { s = sum.ToString("#,##0.0") + " " + cc; break; }
                case 2: { s = sum.ToString("#,##0.00") + " " + cc; break; }
                case 3: { s = sum.ToString("#,##0.000") + " " + cc; break; }
                case 4: { s = sum.ToString("#,##0.0000") + " " + cc; break; }
            }
            return s;
        }

        private void cboxMTB_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cboxMTB_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops the chart's context menu from opening in the non-pro
            // version.
            if (!MainWindow.isProVersion)
            {
                e.Handled = true;
            }
        }

        private void ContextMenuSave(object sender, RoutedEventArgs e)
        {
            string title = "Save Chart as image...";
            string tempString = "";
            if (MainWindow.Lang.TryGetValue("0451", out tempString)) { title = tempString; }

            SaveFileDialog save = new SaveFileDialog();

            save.Title = title;
            save.DefaultExt = "PNG";

            save.Filter = "PNG (*.png)|*.png|Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";

            if (save.ShowDialog() == true)
            {
                // Renders the chart at its current on-screen pixel size at 96 DPI.
                RenderTargetBitmap rtb = new RenderTargetBitmap((int)Chart0.ActualWidth, (int)Chart0.ActualHeight, 96d, 96d, System.Windows.Media.PixelFormats.Default);
                rtb.Render(Chart0);

                try
                {
                    // FileMode.Create overwrites a file that already exists at the chosen path.
                    using (FileStream stream = new FileStream(save.FileName, FileMode.Create))
                    {
                        BitmapEncoder pngImage;
                        // FilterIndex is 1-based and follows the order of the Filter string; index
                        // 1, or any other value, falls through to PNG.
                        if (save.FilterIndex == 2)
                        { pngImage = new BmpBitmapEncoder(); }
                        else if (save.FilterIndex == 3)
                        { pngImage = new JpegBitmapEncoder(); }
                        else if (save.FilterIndex == 4)
                        { pngImage = new GifBitmapEncoder(); }
                        else if (save.FilterIndex == 5)
                        { pngImage = new TiffBitmapEncoder(); }
                        else
                        { pngImage = new PngBitmapEncoder(); }

                        pngImage.Frames.Add(BitmapFrame.Create(rtb));
                        pngImage.Save(stream);
                    }
                }
                catch (Exception ex)
                {
                    // A path that cannot be written, such as a read-only or locked file, is reported
                    // instead of ending the program.
                    string warning = "Warning";
                    if (MainWindow.Lang.TryGetValue("9800", out tempString)) { warning = tempString; }
                    Microsoft.Windows.Controls.MessageBox.Show(ex.Message, warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void ContextMenuSave2(object sender, RoutedEventArgs e)
        {
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDlg = new PrintDialog();
            if (printDlg.ShowDialog() == true)
            {
                // Prints only the limits table, as it is shown on screen.
                printDlg.PrintVisual(lviewMLimits, "");
            }
        }

        /// <summary>
        /// Returns originalName with " (Transfer)" added when any category of the same name and
        /// type has a Number above 10000. For example, a type-1 category "Cash" whose twin has
        /// Number 10005 becomes "Cash (Transfer)".
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType)
        {
            string newstring = "";
            newstring = originalName;
            foreach (TransCat transferTemp in MainWindow.TransCategories)
                if (transferTemp.Name == originalName && transferTemp.CategoryType == categoryType && transferTemp.Number > 10000) { newstring = originalName + " (Transfer)"; }
            return newstring;
        }

        private void hlLinkIconSet1_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try { Process.Start("http://en.wikipedia.org/wiki/Month-to-date"); }
            catch { }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // WPF reports a key pressed with Alt in SystemKey, so Alt+minus shrinks the window by
            // a factor of 1.1: 1100×770 becomes 1000×700.
            if (e.SystemKey == Key.OemMinus)
            { Width = (ActualWidth / 1.1); Height = (ActualHeight / 1.1); }
        }
        /// <summary>
        /// Returns true only when position pos exists in s1 and holds the character '1'; a shorter
        /// string gives false.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool b = false;
            if (s1.Length > pos)
            {
                if (s1[pos] == '1')
                { b = true; }
            }
            return b;
        }
    }

    /// <summary>
    /// Holds one table row's category, subcategory, limit and spending; createTable passes an empty
    /// subcategory for category rows.
    /// </summary>
    public class CollectionMLimit
    {
        public CollectionMLimit(string category, string subcategory, decimal limit, decimal spending)
        {
            Category = category;
            SubCategory = subcategory;
            Limit = limit;
            Spending = spending;
        }

        public string Category { get; set; }

        public string SubCategory { get; set; }

        public decimal Limit { get; set; }

        public decimal Spending { get; set; }
    }
}
