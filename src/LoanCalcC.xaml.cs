/*
 * Computes an amortized loan schedule and shows it in a window as a month-by-month table and a
 * yearly balance line chart. A generate run starts from the button or from Return in any input. It
 * fills empty inputs, copies the inputs into the rate, amount and term fields, then runs the
 * static schedule builder. That builder refills Loans with monthly rows and Balances with one
 * summary per year. The table and chart are rebuilt from those two lists, so the lists must be
 * filled first. Interface text comes from MainWindow.Lang with English defaults, and export
 * features are hidden unless MainWindow.isProVersion is set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Controls.DataVisualization;
using System.IO;
using System.Windows.Xps.Packaging;
using Microsoft.Windows.Controls;
using System.Windows.Documents;
using System.Printing;
using System.Windows.Xps.Serialization;

namespace obbevan
{
    /// <summary>
    /// One row per loan year: the principal and interest summed over that year's twelve monthly
    /// rows, and the balance left after its last month.
    /// </summary>
    public class YearData
    {
        public YearData(int year, decimal principal, decimal interest, decimal balance)
        {
            this.Year = year;
            this.Principal = principal;
            this.Interest = interest;
            this.Balance = balance;
        }
        public int Year { get; set; }
        public decimal Principal { get; set; }
        public decimal Interest { get; set; }
        public decimal Balance { get; set; }
    }

    public partial class LoanCalcC : Window
    {

        /// <summary>
        /// Prefix for the keys under which Window_Closing stores this window's width and height in
        /// MainWindow.winSizes.
        /// </summary>
        public string WinName = "LoanCalcC";

        /// <summary>
        /// Static, so all instances of this window share one monthly schedule; each generate run
        /// clears and refills it.
        /// </summary>
        public static List<LoanData> Loans = new List<LoanData>();

        /// <summary>
        /// Yearly summaries read by the chart, cleared and rebuilt on each generate run.
        /// </summary>
        private List<YearData> Balances = new List<YearData>();

        /// <summary>
        /// Ra is 1 plus the annual rate as a fraction and only decides the zero-rate case; Rm is 1
        /// plus a twelfth of that rate, the monthly growth factor. At 7%, Ra = 1.07 and Rm ≈
        /// 1.0058333.
        /// </summary>
        private decimal Ra, Rm;
        private int FPYear, FPMonth;
        private decimal LAmount;
        private int LTerm;

        public string documentFileName = "";

        #region Constructor

        public LoanCalcC()
        {
            InitializeComponent();
        }

        #endregion

        #region Click

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            // Drag the window
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// Chart0_ContextMenuOpening also blocks the chart's menu when this is not the pro version.
        /// </summary>
        private void VersionSetup()
        {
            if (MainWindow.isProVersion == false)
            {
                btnExport.Visibility = Visibility.Hidden;
                CM.Visibility = Visibility.Hidden;
                CM2.Visibility = Visibility.Hidden;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            VersionSetup();
            // Also builds the table's GridView columns, which LoadDataToList later finds by header
            // text.
            SetLanguageText();

            this.lblFYear.Value = DateTime.Today.Year;
            this.lblYears.Value = 15;
            this.tboxAmount.Text = "50000";
            this.tboxIRate.Text = "7";

            tiChart.IsSelected = true;

            // Hidden here for every version, whatever VersionSetup decided.
            btnExport.Visibility = Visibility.Hidden;

        }

        private void SetLanguageText()
        {

            // List
            // default
            string strYear = "Year";
            string strMonth = "Month";
            string strPrincipal = "Principal";
            string strInterest = "Interest";
            string strBalance = "Balance";
            //language
            string strcY = "";
            string strcM = "";
            string strcP = "";
            string strcI = "";
            string strcB = "";

            // Each lookup keeps the English default when the key is missing from MainWindow.Lang.
            if (MainWindow.Lang.TryGetValue("2113", out strcY)) strYear = strcY;
            if (MainWindow.Lang.TryGetValue("0403", out strcM)) strMonth = strcM;
            if (MainWindow.Lang.TryGetValue("2128", out strcP)) strPrincipal = strcP;
            if (MainWindow.Lang.TryGetValue("2115", out strcI)) strInterest = strcI;
            if (MainWindow.Lang.TryGetValue("2116", out strcB)) strBalance = strcB;

            // A Width of NaN makes each column size to its content. LoadDataToList matches these
            // header texts to assign cell templates, so both methods must resolve the same keys.
            GridView gView = new GridView();
            gView.AllowsColumnReorder = true;
            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strYear, Width = Double.NaN });

            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strMonth, Width = Double.NaN });

            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strPrincipal, Width = Double.NaN });

            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strInterest, Width = Double.NaN });

            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strBalance, Width = Double.NaN });

            lviewTable.View = gView;

            // UI              
            string newString = "";

            if (MainWindow.Lang.TryGetValue("0284", out newString)) this.tblockWinTitle.Text = newString;
            if (MainWindow.Lang.TryGetValue("2103", out newString)) this.tblockCalcSet.Text = newString;
            if (MainWindow.Lang.TryGetValue("2130", out newString)) this.tblockRefreshBtn.Text = newString;
            if (MainWindow.Lang.TryGetValue("2123", out newString)) this.tblockLoanAmount.Text = newString;
            if (MainWindow.Lang.TryGetValue("2124", out newString)) this.tblockLoanTerm.Text = newString;
            if (MainWindow.Lang.TryGetValue("2125", out newString)) this.tblockIntRate.Text = newString;
            if (MainWindow.Lang.TryGetValue("2126", out newString)) this.tblockFPYear.Text = newString;
            if (MainWindow.Lang.TryGetValue("2127", out newString)) this.tblockMPaymentT.Text = newString;
            if (MainWindow.Lang.TryGetValue("2110", out newString)) this.tblockResults.Text = newString;
            if (MainWindow.Lang.TryGetValue("0106", out newString)) this.tblockCloseBtn.Text = newString;

            //TabItems
            if (MainWindow.Lang.TryGetValue("2111", out newString)) this.tiTable.Header = newString;
            if (MainWindow.Lang.TryGetValue("2112", out newString)) this.tiChart.Header = newString;
            //Context menu
            if (MainWindow.Lang.TryGetValue("0451", out newString)) this.CM.Header = newString;
            if (MainWindow.Lang.TryGetValue("0477", out newString)) this.CM2.Header = newString;

            if (MainWindow.Lang.TryGetValue("2110", out newString)) tblockRes.Text = newString;
            if (MainWindow.Lang.TryGetValue("2417", out newString)) tblockExportBtn.Text = newString;
        }

        /// <summary>
        /// Empty inputs are replaced first so the conversions in LoadControlDataToVars get values:
        /// term and first year take their control's Minimum, while amount and rate take 0.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            if (lblYears.Value == null) { lblYears.Value = lblYears.Minimum; }
            if (lblFYear.Value == null) { lblFYear.Value = lblFYear.Minimum; }
            if (tboxAmount.Value == null) { tboxAmount.Value = 0; }
            if (tboxIRate.Value == null) { tboxIRate.Value = 0; }

            // Order matters: the fields must be set before CalculateData, and Loans and Balances
            // must be filled before the table and chart read them.
            LoadControlDataToVars();

            CalculateData();
            LoadDataToList();
            LoadDataToChart();

            btnExport.IsEnabled = true;
        }

        // Save entries as data in global variables
        private void LoadControlDataToVars()
        {
            // Convert for use in calculations
            Ra = (Convert.ToDecimal(this.tboxIRate.Text) / 100) + 1;
            // The monthly rate is the annual rate divided by twelve, not an equivalent compounded
            // rate.
            Rm = ((Convert.ToDecimal(this.tboxIRate.Text) / 100) / 12) + 1;
            FPYear = Convert.ToInt32(this.lblFYear.Value);
            LAmount = Convert.ToDecimal(this.tboxAmount.Text);
            LTerm = Convert.ToInt32(this.lblYears.Value);
        }

        // Calculate data, load into lists
        private void CalculateData()
        {
            //Show monthly payment in results
            tblockMPayment.Text = StringToCurrency(CalculateData(LAmount, Ra, Rm, FPYear, LTerm, Loans, Balances));
        }

        /// <summary>
        /// Fills Loans with the monthly schedule and Balances with the yearly totals, and returns
        /// the monthly payment. Static, so MortgageCalcC computes its schedule with it too.
        /// </summary>
        internal static decimal CalculateData(decimal LAmount, decimal Ra, decimal Rm, int FPYear, int LTerm, List<LoanData> Loans, List<YearData> Balances)
        {
            int MonthsCount = 0;

            Loans.Clear();
            Balances.Clear();

            // The schedule gets exactly MonthsCount rows: month 1, the loop's MonthsCount - 2
            // rows, and the closing month. Balances gets LTerm rows, one per year.
            MonthsCount = LTerm * 12;

            // Calculate the monthly payment
            decimal MPayment;
            // Ra equals 1 only at a 0% rate, where Rm - 1 is 0 and the annuity formula would
            // divide by zero. In that case the amount is split evenly, so 50000 over 180 months
            // gives about 277.78.
            if (Ra != 1)
            {
                // Annuity payment L * Rm^n * (Rm - 1) / (Rm^n - 1), with the power taken in
                // double. For 50000 at 7% over 15 years, Rm^180 ≈ 2.849 and the payment is about
                // 449.41.
                MPayment = LAmount * Convert.ToDecimal((Math.Pow(Convert.ToDouble(Rm), MonthsCount))) / (Convert.ToDecimal((Math.Pow(Convert.ToDouble(Rm), MonthsCount)) - 1) / (Rm - 1));
            }
            else
            {
                MPayment = LAmount / Convert.ToDecimal(MonthsCount);
            }

            //Calculate first month
            Loans.Add(new LoanData(FPYear, 1, MPayment - LAmount * (Rm-1), LAmount * (Rm-1), LAmount - (MPayment - LAmount * (Rm - 1))));

            // Calculate other months
            for (int i = 2; i < MonthsCount; i++)
            {
                // Each row reads the previous row's balance. The year is FPYear plus (i-1)/12
                // whole years and the month is (i-1)%12 + 1, so i = 12 gives month 12 of FPYear
                // and i = 13 gives month 1 of FPYear + 1.
                Loans.Add(new LoanData(FPYear + (i-1-(i-1)%12)/12, (i-1)%12 + 1, MPayment - Loans[Loans.Count - 1].Balance * (Rm - 1), Loans[Loans.Count - 1].Balance * (Rm - 1), Loans[Loans.Count - 1].Balance - (MPayment - Loans[Loans.Count - 1].Balance * (Rm - 1))));
                // i % 12 == 0 right after a month-12 row is added, so the last 12 rows are exactly
                // that year. The final year is summed after the loop, because its month 12 is
                // added there.
                if (i%12 == 0)
                {
                    decimal principal = 0;
                    decimal interest = 0;
                    for (int y = 0; y < 12; y++)
                    {
                        principal = principal + Loans[Loans.Count - (y+1)].Principal;
                        interest = interest + Loans[Loans.Count - (y+1)].Interest;
                    }
                    Balances.Add(new YearData(Loans[Loans.Count - 1].Year, principal, interest, Loans[Loans.Count - 1].Balance));
                }
            }

            // Calculate last month
            Loans.Add(new LoanData(FPYear + LTerm - 1, 12, MPayment - Loans[Loans.Count - 1].Balance * (Rm - 1), Loans[Loans.Count - 1].Balance * (Rm - 1), 0));
            decimal lastYearPrincipal = 0;
            decimal lastYearInterest = 0;
            // This needs at least 12 rows, so LTerm must be at least 1; with LTerm 1 it sums
            // months 1 to 12.
            for (int y = 0; y < 12; y++)
            {
                lastYearPrincipal = lastYearPrincipal + Loans[Loans.Count - (y+1)].Principal;
                lastYearInterest = lastYearInterest + Loans[Loans.Count - (y+1)].Interest;
            }
            Balances.Add(new YearData(Loans[Loans.Count - 1].Year, lastYearPrincipal, lastYearInterest, Loans[Loans.Count - 1].Balance));
            return MPayment;
        }

        // Load the data into the gridview
        private void LoadDataToList()
        {

            // List
            // default
            string strYear = "Year";
            string strMonth = "Month";
            string strPrincipal = "Principal";
            string strInterest = "Interest";
            string strBalance = "Balance";
            //language
            string strcY = "";
            string strcM = "";
            string strcP = "";
            string strcI = "";
            string strcB = "";

            if (MainWindow.Lang.TryGetValue("2113", out strcY)) strYear = strcY;
            if (MainWindow.Lang.TryGetValue("0403", out strcM)) strMonth = strcM;
            if (MainWindow.Lang.TryGetValue("2128", out strcP)) strPrincipal = strcP;
            if (MainWindow.Lang.TryGetValue("2115", out strcI)) strInterest = strcI;
            if (MainWindow.Lang.TryGetValue("2116", out strcB)) strBalance = strcB;

            // Old rows are removed so each run shows only the current schedule.
            lviewTable.Items.Clear();
            foreach (GridViewColumn column in ((GridView)lviewTable.View).Columns)
            {
                if ((string)column.Header == strYear)
                {
                    column.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_SavCY");
                }
                else if ((string)column.Header == strMonth)
                {
                    column.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_LoanCM");
                }
                else if ((string)column.Header == strPrincipal)
                {
                    column.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_LoanCP");
                }
                else if ((string)column.Header == strInterest)
                {
                    column.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_SavCI");
                }
                else if ((string)column.Header == strBalance)
                {
                    column.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_SavCB");
                }
                else
                {
                    if (Double.IsNaN(column.Width))
                    {
                        // Setting a concrete width and then NaN again makes an auto-sized column
                        // re-measure its content.
                        column.Width = column.ActualWidth;
                    }
                    column.Width = Double.NaN;
                }
            }

            foreach (LoanData Loan in Loans)
            {
                // Money values are already formatted by StringToCurrency, so the cells show text
                // rather than decimals.
                lviewTable.Items.Add(new { Year = Loan.Year, Month = Loan.Month, Principal = StringToCurrency(Loan.Principal), Interest = StringToCurrency(Loan.Interest), Balance = StringToCurrency(Loan.Balance) });
            }
        }

        // Load data to Chart Series
        private void LoadDataToChart()
        {
            string strChartTitle = "Balance";
            string strcB = "";
            // The chart plots one point per year from Balances, keyed by the year as text, with
            // the localized balance word as both chart and axis title.
            if (MainWindow.Lang.TryGetValue("2116", out strcB)) strChartTitle = strcB;

            RadialGradientBrush LineBrush = new RadialGradientBrush();
            LineBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 157, 194, 179), 0.0));
            LineBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 029, 117, 084), 1.0));
            LineBrush.GradientOrigin = new Point(-0.1, -0.1);
            LineBrush.Center = new Point(0.075, 0.015);
            LineBrush.RadiusX = 1.05;
            LineBrush.RadiusY = 0.9;


            //Chart
            Chart0.Title = strChartTitle;
            LAxis0.Title = strChartTitle;

            Chart0.Visibility = Visibility.Visible;
            Chart0.Series.Clear();

            // Series
            List<KeyValuePair<string, decimal>> collectionValue = new List<KeyValuePair<string, decimal>>();
            collectionValue.Clear();

            // Tracks the largest year-end balance to pick the axis label style below.
            decimal maxBalance = 0.0m;
            foreach (YearData year in Balances)
            {
                collectionValue.Add(new KeyValuePair<string, decimal>(year.Year.ToString(), year.Balance));
                if (year.Balance > maxBalance)
                {
                    maxBalance = year.Balance;
                }
            }

            //Set linecolors for Balances
            Style balanceStyle = new Style(typeof(LineDataPoint));
            balanceStyle.Setters.Add(new Setter(Control.BackgroundProperty, LineBrush));
            // Point values show as whole numbers with group separators, e.g. 42,000.
            balanceStyle.Setters.Add(new Setter(DataPoint.DependentValueStringFormatProperty, "{0:#,##0}"));

            //Add Balances
            LineSeries treeSeries = new LineSeries()
            {
                Title = "Balance",
                DependentValuePath = "Value",
                IndependentValuePath = "Key",
                ItemsSource = collectionValue,
                DataPointStyle = balanceStyle
            };
            Chart0.Series.Add(treeSeries);

            // load chart axis based on the highest balance
            if (maxBalance < 25)
            {
                LAxis0.AxisLabelStyle = (Style)this.FindResource("LowValueAxesStyle");
            }
            else
            {
                LAxis0.AxisLabelStyle = (Style)this.FindResource("HighValueAxesStyle");
            }

        }

        //format values as currency text
        private string StringToCurrency(decimal sum)
        {
            return sum.ToString("#,##0.00");
        }

        #region Window
        /// <summary>
        /// The size is saved only while the window is Normal, so a maximized or minimized size is
        /// never stored. Removing both keys first keeps Add from meeting an existing entry.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this.WindowState == WindowState.Normal)
            {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }
        #endregion

        #region Context menu

        private void ContextMenuSave_Chart0(object sender, RoutedEventArgs e)
        {
        }

        private void ContextMenuSave2(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        //Remove filename to return just directory
        private string RemoveFileName(string FileName)
        {
            string Directory = "";

            int i = FileName.LastIndexOf('\\');
            if (i != -1)
            {
                Directory = FileName.Remove(i, FileName.Length - i);
            }

            return Directory;
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!MainWindow.isProVersion)
            {
                e.Handled = true;
            }
        }

        private void tiChart_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void tiTable_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Return runs the calculation with null event arguments, which btnGenerate_Click does not
        /// read. The Escape and arithmetic-key checks act only while IsOpen is false. Escape closes
        /// the window, and an arithmetic key sets IsOpen and seeds DisplayText with the current
        /// Value.
        /// </summary>
        private void tboxAmount_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
            }
            if (!tboxAmount.IsOpen && e.Key == Key.Escape)
            {
                this.Close();
            }
            else if (!tboxAmount.IsOpen && (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract))
            {
                tboxAmount.IsOpen = true;
                tboxAmount.DisplayText = tboxAmount.Value.ToString();
            }
        }

        /// <summary>
        /// Return recalculates; the year inputs have no Escape or arithmetic-key handling.
        /// </summary>
        private void lblYears_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
            }
        }

        /// <summary>
        /// Same key handling as tboxAmount_PreviewKeyDown, applied to the rate input.
        /// </summary>
        private void tboxIRate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
            }
            if (!tboxIRate.IsOpen && e.Key == Key.Escape)
            {
                this.Close();
            }
            else if (!tboxIRate.IsOpen && (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract))
            {
                tboxIRate.IsOpen = true;
                tboxIRate.DisplayText = tboxIRate.Value.ToString();
            }
        }

        private void lblFYear_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
            }
        }

        /// <summary>
        /// Minus pressed with Alt is reported in SystemKey and shrinks the window by a factor of
        /// 1.1, e.g. 800 wide becomes about 727.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }

        }

    }
}
