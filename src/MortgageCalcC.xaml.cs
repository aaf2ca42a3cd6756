/*
 * Mortgage calculator window: it takes a property price, a down payment, a term in years and a
 * yearly interest rate, and shows the monthly payment, a monthly schedule table and a yearly
 * balance chart. Window_Loaded sets the texts for the current language, builds the table columns
 * and fills in default inputs. btnGenerate_Click runs from its button or from Return in any input
 * field: it fills empty inputs, parses them into the Ra, Rm, LAmount and LTerm fields, and passes
 * them to LoanCalcC.CalculateData, which fills the Loans and Balances lists. LoadDataToList and
 * LoadDataToChart only read those two lists, so they must run after that call. Closing the window
 * in normal state stores its size in MainWindow.winSizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;

namespace obbevan
{
    public partial class MortgageCalcC : Window
    {

        /// <summary>
        /// Prefix of the keys under which Window_Closing stores this window's width and height in
        /// MainWindow.winSizes, giving MortgageCalcCW and MortgageCalcCH.
        /// </summary>
        public string WinName = "MortgageCalcC";

        /// <summary>
        /// Monthly schedule rows that LoanCalcC.CalculateData fills; LoadDataToList turns each one
        /// into a table row.
        /// </summary>
        private List<LoanData> Loans = new List<LoanData>();

        /// <summary>
        /// Yearly balances that LoanCalcC.CalculateData fills; LoadDataToChart plots one point per
        /// entry.
        /// </summary>
        private List<YearData> Balances = new List<YearData>();

        /// <summary>
        /// Ra and Rm are the yearly and monthly growth factors, as in LoanCalcC. LAmount is the
        /// mortgage: the property price less the down payment.
        /// </summary>
        private decimal Ra, Rm;
        private decimal LAmount;
        /// <summary>
        /// Loan term in whole years, taken from the years up-down control.
        /// </summary>
        private int LTerm;

        public string documentFileName = "";

        #region Constructor

        public MortgageCalcC()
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

        private void VersionSetup()
        {
            // Without the pro version, the export button and both context menu items are hidden;
            // Chart0_ContextMenuOpening also blocks the chart menu itself.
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
            SetLanguageText();

            // Default inputs are a 30 year term, a price of 250000, a down payment of 50000 and a
            // 5 percent rate. Until Generate runs, the result and the chart stay empty.
            this.lblYears.Value = 30;
            this.tboxPrice.Text = "250000";
            this.tboxDownPayment.Text = "50000";
            this.tboxIRate.Text = "5";

            tiChart.IsSelected = true;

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

            // These header strings must match the ones in LoadDataToList, because that method
            // picks cell templates by comparing header text.
            if (MainWindow.Lang.TryGetValue("2113", out strcY)) strYear = strcY;
            if (MainWindow.Lang.TryGetValue("0403", out strcM)) strMonth = strcM;
            if (MainWindow.Lang.TryGetValue("2128", out strcP)) strPrincipal = strcP;
            if (MainWindow.Lang.TryGetValue("2115", out strcI)) strInterest = strcI;
            if (MainWindow.Lang.TryGetValue("2116", out strcB)) strBalance = strcB;

            GridView gView = new GridView();
            // Reordering is safe because LoadDataToList matches cell templates to columns by
            // header text, not by position.
            gView.AllowsColumnReorder = true;
            // A width of NaN makes the column size itself to its content.
            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strYear, Width = Double.NaN });

            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strMonth, Width = Double.NaN });

            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strPrincipal, Width = Double.NaN });

            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strInterest, Width = Double.NaN });

            gView.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = strBalance, Width = Double.NaN });

            lviewTable.View = gView;

            // UI
            string newString = "";

            // Each UI text keeps its XAML value when its language key is missing.
            if (MainWindow.Lang.TryGetValue("0285", out newString)) this.tblockWinTitle.Text = newString;
            if (MainWindow.Lang.TryGetValue("2103", out newString)) this.tblockCalcSet.Text = newString;
            if (MainWindow.Lang.TryGetValue("2130", out newString)) this.tblockRefreshBtn.Text = newString;
            if (MainWindow.Lang.TryGetValue("2131", out newString)) this.tblockPrice.Text = newString;
            if (MainWindow.Lang.TryGetValue("2132", out newString)) this.tblockDownPayment.Text = newString;
            if (MainWindow.Lang.TryGetValue("2124", out newString)) this.tblockLoanTerm.Text = newString;
            if (MainWindow.Lang.TryGetValue("2125", out newString)) this.tblockIntRate.Text = newString;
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

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            // Empty up-down controls are filled with their minimum or zero before parsing, as in
            // LoanCalcC.
            if (lblYears.Value == null) { lblYears.Value = lblYears.Minimum; }
            if (tboxPrice.Value == null) { tboxPrice.Value = 0; }
            if (tboxDownPayment.Value == null) { tboxDownPayment.Value = 0; }
            if (tboxIRate.Value == null) { tboxIRate.Value = 0; }

            // The up-down controls must hold values before this call, because it parses their text
            // and Convert throws on text that is not a number.
            LoadControlDataToVars();

            // The schedule is the loan calculator's, starting in January of the current year; its
            // last row has a balance of 0.
            tblockMPayment.Text = StringToCurrency(LoanCalcC.CalculateData(LAmount, Ra, Rm, DateTime.Today.Year, LTerm, Loans, Balances));
            // Both loaders only read Loans and Balances, so they must follow CalculateData.
            LoadDataToList();
            LoadDataToChart();

            // Export is enabled only once a schedule exists.
            btnExport.IsEnabled = true;
        }

        // Save entries as data in global variables
        private void LoadControlDataToVars()
        {
            // Convert for use in calculations
            Ra = (Convert.ToDecimal(this.tboxIRate.Text) / 100) + 1;
            // Example with the defaults: a 5 percent rate gives Ra = 0.05 + 1 = 1.05 and Rm = 0.05
            // / 12 + 1 ≈ 1.0041667.
            Rm = ((Convert.ToDecimal(this.tboxIRate.Text) / 100) / 12) + 1;
            // With the defaults, 250000 − 50000 gives 200000. A down payment larger than the price
            // gives a negative amount, which is passed on unchanged.
            LAmount = Convert.ToDecimal(this.tboxPrice.Text) - Convert.ToDecimal(this.tboxDownPayment.Text);
            // btnGenerate_Click has already replaced a null value with the minimum, so this always
            // gets a set value.
            LTerm = Convert.ToInt32(this.lblYears.Value);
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

            // These must be the same texts SetLanguageText used for the headers, or no column
            // would match below.
            if (MainWindow.Lang.TryGetValue("2113", out strcY)) strYear = strcY;
            if (MainWindow.Lang.TryGetValue("0403", out strcM)) strMonth = strcM;
            if (MainWindow.Lang.TryGetValue("2128", out strcP)) strPrincipal = strcP;
            if (MainWindow.Lang.TryGetValue("2115", out strcI)) strInterest = strcI;
            if (MainWindow.Lang.TryGetValue("2116", out strcB)) strBalance = strcB;

            // Rows are added directly rather than through ItemsSource, so the old rows must be
            // cleared or each Generate would append a second schedule.
            lviewTable.Items.Clear();
            foreach (GridViewColumn column in ((GridView)lviewTable.View).Columns)
            {
                // Each header gets its own right-aligned template that binds to the matching
                // property of the row objects added below.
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
                    // A column that matches none of the five headers keeps its template. It gets a
                    // fixed width and then NaN again, so its auto width is measured anew for the
                    // new rows.
                    if (Double.IsNaN(column.Width))
                    {
                        column.Width = column.ActualWidth;
                    }
                    column.Width = Double.NaN;
                }
            }

            // Year and Month go in as they are; the three amounts go in as text with two decimals.
            foreach (LoanData Loan in Loans)
            {
                // The cell templates bind to the property names Year, Month, Principal, Interest
                // and Balance.
                lviewTable.Items.Add(new { Year = Loan.Year, Month = Loan.Month, Principal = StringToCurrency(Loan.Principal), Interest = StringToCurrency(Loan.Interest), Balance = StringToCurrency(Loan.Balance) });
            }
        }

        // Load data to Chart Series
        private void LoadDataToChart()
        {
            string strChartTitle = "Balance";
            string strcB = "";
            // One localized word serves as both the chart title and the axis title.
            if (MainWindow.Lang.TryGetValue("2116", out strcB)) strChartTitle = strcB;

            // The gradient runs from a light green to a dark green, with its origin just outside
            // the top-left corner of each data point.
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
            // Without clearing, each Generate would add another balance line on top of the old
            // ones.
            Chart0.Series.Clear();

            // Series
            List<KeyValuePair<string, decimal>> collectionValue = new List<KeyValuePair<string, decimal>>();

            // Starting at 0 means an empty or all-negative Balances list leaves maxBalance at 0.
            decimal maxBalance = 0.0m;
            foreach (YearData year in Balances)
            {
                // The year becomes a string key, so the chart treats years as categories, not as a
                // numeric axis.
                collectionValue.Add(new KeyValuePair<string, decimal>(year.Year.ToString(), year.Balance));
                if (year.Balance > maxBalance)
                {
                    maxBalance = year.Balance;
                }
            }

            //Set linecolors for Balances
            Style balanceStyle = new Style(typeof(LineDataPoint));
            balanceStyle.Setters.Add(new Setter(Control.BackgroundProperty, LineBrush));
            // Point values are shown as whole numbers with group separators; for example 183456.78
            // shows as 183,456 under a culture that groups with commas.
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
            // Value and Key in the series paths are the KeyValuePair property names in
            // collectionValue. The legend title is the fixed word Balance, not the localized text.
            Chart0.Series.Add(treeSeries);

            // load chart axis based on the highest balance
            if (maxBalance < 25)
            {
                // For example, a highest balance of 200000 selects HighValueAxesStyle, while an
                // empty Balances list leaves 0 and selects LowValueAxesStyle.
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
            // Group separators and two rounded decimals use the current culture; for example
            // 1234.5 becomes 1,234.50 under English settings.
            return sum.ToString("#,##0.00");
        }

        #region Window
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Sizes are saved only in normal state, so a maximized or minimized size never
            // replaces the stored one.
            if (this.WindowState == WindowState.Normal)
            {
                // The old entries are removed first so that Add does not meet an existing key.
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

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops the chart's context menu from opening.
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

        private void tboxPrice_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The handler ignores its arguments, so passing null is enough. Return is neither
                // Escape nor an operator key, so nothing below runs for it.
                btnGenerate_Click(this, null);
            }
            // Escape closes the window only while the calculator popup is closed.
            if (!tboxPrice.IsOpen && e.Key == Key.Escape)
            {
                this.Close();
            }
            else if (!tboxPrice.IsOpen && (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract))
            {
                // An operator key opens the calculator popup and starts it from the current value.
                tboxPrice.IsOpen = true;
                tboxPrice.DisplayText = tboxPrice.Value.ToString();
            }
        }

        private void tboxDownPayment_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
            }
            // As with the price field, Escape closes the window only while the popup is closed.
            if (!tboxDownPayment.IsOpen && e.Key == Key.Escape)
            {
                this.Close();
            }
            else if (!tboxDownPayment.IsOpen && (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract))
            {
                // An operator key opens the calculator popup and starts it from the current value.
                tboxDownPayment.IsOpen = true;
                tboxDownPayment.DisplayText = tboxDownPayment.Value.ToString();
            }
        }

        private void lblYears_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The years control has no calculator popup, so only Return is handled here.
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
            }
        }

        private void tboxIRate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
            }
            // As with the price field, Escape closes the window only while the popup is closed.
            if (!tboxIRate.IsOpen && e.Key == Key.Escape)
            {
                this.Close();
            }
            else if (!tboxIRate.IsOpen && (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract))
            {
                // An operator key opens the calculator popup and starts it from the current value.
                tboxIRate.IsOpen = true;
                tboxIRate.DisplayText = tboxIRate.Value.ToString();
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Alt+Minus shrinks the window by a factor of 1.1.
            if (e.SystemKey == Key.OemMinus)
            {
                // For example, a window of 800 × 600 shrinks to about 727 × 545.
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }

        }

    }
}
