/*
 * Builds a year-by-year savings projection from a start year, a number of years, an initial
 * investment, monthly savings and an annual rate, then shows it as a table and as a line chart of
 * balances. A Generate request, from the button or from Return in any input, resets cleared
 * inputs, and LoadControlDataToVars stores the rate factors and year range in fields.
 * CalculateData then rebuilds the static Savings list from those fields, and LoadDataToList and
 * LoadDataToChart render that list, so the four steps must run in that order. Column headers and
 * labels come from MainWindow.Lang, with English fallbacks. On close, the window's size in the
 * normal state is saved to MainWindow.winSizes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.DataVisualization.Charting;
using System.Resources;

namespace obbevan
{
    /// <summary>
    /// One projection row: the year, the money added that year, the interest earned, and the
    /// balance at year end.
    /// </summary>
    public class SavingsData
    {
        public SavingsData(int year, decimal additions, decimal interest, decimal balance)
        {
            Year = year;
            Additions = additions;
            Interest = interest;
            Balance = balance;
        }
        public int Year { get; set; }
        public decimal Additions { get; set; }
        public decimal Interest { get; set; }
        public decimal Balance { get; set; }
    }


    public partial class SavingsCalcC : Window
    {
        /// <summary>
        /// Static, so every instance of this window shares it; CalculateData clears and refills it
        /// on each run.
        /// </summary>
        public static List<SavingsData> Savings = new List<SavingsData>();

        /// <summary>
        /// Set by LoadControlDataToVars and read by CalculateData, so they hold meaningful values
        /// only after a Generate.
        /// </summary>
        private decimal Ra;
        private decimal Rm;
        private int SYear;
        private int EYear;

        /// <summary>
        /// Prefix for the size keys in MainWindow.winSizes, giving "SavingsCalcCW" and
        /// "SavingsCalcCH".
        /// </summary>
        public string WinName = "SavingsCalcC";
        public string documentFileName = "";

        public SavingsCalcC()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// For the non-pro version, hides the export button and both context-menu items;
        /// Chart0_ContextMenuOpening also stops the chart menu from opening.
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
        /// <summary>
        /// Sets defaults of the current year, 10 years, zero investment and savings, and a 5% rate.
        /// Nothing is calculated yet, so the table and chart stay empty until Generate.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            VersionSetup();
            SetLanguageText();

            lblSYear.Value = DateTime.Today.Year;
            lblYears.Value = 10;
            tboxIInvestment.Text = "0";
            tboxMSavings.Text = "0";
            tboxIRate.Text = "5";

            tiChart.IsSelected = true;

            // Hidden for every version here; btnGenerate_Click later changes only IsEnabled, not
            // Visibility.
            btnExport.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Builds the four-column table with translated headers, falling back to English when a key
        /// is missing, then translates the labels. LoadDataToList repeats the same header lookups
        /// to recognise these columns, so the keys in both methods must stay the same.
        /// </summary>
        private void SetLanguageText()
        {
            string table_col1 = "Year";
            string table_col2 = "Additions";
            string table_col3 = "Interest";
            string table_col4 = "Balance";

            string data = "";
            if (MainWindow.Lang.TryGetValue("2113", out data)) { table_col1 = data; }
            if (MainWindow.Lang.TryGetValue("2114", out data)) { table_col2 = data; }
            if (MainWindow.Lang.TryGetValue("2115", out data)) { table_col3 = data; }
            if (MainWindow.Lang.TryGetValue("2116", out data)) { table_col4 = data; }

            GridView GridView0 = new GridView();
            GridView0.AllowsColumnReorder = true;
            // A NaN width makes the column size itself to its content.
            GridView0.Columns.Add(new GridViewColumn { Header = table_col1, Width = System.Double.NaN, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left") });
            GridView0.Columns.Add(new GridViewColumn { Header = table_col2, Width = System.Double.NaN, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left") });
            GridView0.Columns.Add(new GridViewColumn { Header = table_col3, Width = System.Double.NaN, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left") });
            GridView0.Columns.Add(new GridViewColumn { Header = table_col4, Width = System.Double.NaN, HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left") });
            lviewTable.View = GridView0;

            string data1 = "";
            if (MainWindow.Lang.TryGetValue("0282", out data1)) { tblockWinTitle.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2103", out data1)) { tblockCalcSet.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2130", out data1)) { tblockRefreshBtn.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2104", out data1)) { tblockStartYear.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2105", out data1)) { tblockYearsInv.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2106", out data1)) { tblockInitInv.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2107", out data1)) { tblockMonthlySav.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2108", out data1)) { tblockExpIntRate.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2109", out data1)) { tblockCompAnn.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2110", out data1)) { tblockResults.Text = data1; }
            if (MainWindow.Lang.TryGetValue("0106", out data1)) { tblockCloseBtn.Text = data1; }
            if (MainWindow.Lang.TryGetValue("2111", out data1)) { tiTable.Header = data1; }
            if (MainWindow.Lang.TryGetValue("2112", out data1)) { tiChart.Header = data1; }
            if (MainWindow.Lang.TryGetValue("0451", out data1)) { CM.Header = data1; }
            if (MainWindow.Lang.TryGetValue("0477", out data1)) { CM2.Header = data1; }
            if (MainWindow.Lang.TryGetValue("2417", out data1)) { tblockExportBtn.Text = data1; }
        }

        /// <summary>
        /// Inputs cleared by the user are reset to their minimum or to zero before any value is
        /// read.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            if (lblSYear.Value == null) { lblSYear.Value = lblSYear.Minimum; }
            if (lblYears.Value == null) { lblYears.Value = lblYears.Minimum; }
            if (tboxIInvestment.Value == null) { tboxIInvestment.Value = 0; }
            if (tboxMSavings.Value == null) { tboxMSavings.Value = 0; }
            if (tboxIRate.Value == null) { tboxIRate.Value = 0; }

            LoadControlDataToVars();
            CalculateData();
            LoadDataToList();
            LoadDataToChart();
            // Export becomes available once a projection exists.
            btnExport.IsEnabled = true;
        }
        /// <summary>
        /// Both factors come from the same rate text. A rate of 6 gives Ra = 1.06 and Rm = 1.005. A
        /// start of 2024 with 10 years gives EYear 2034, so eleven rows are produced, from 2024 to
        /// 2034 inclusive. Text that is not a number makes Convert.ToDecimal throw FormatException.
        /// </summary>
        private void LoadControlDataToVars()
        {
            Ra = (Convert.ToDecimal(tboxIRate.Text) / 100M) + 1M;  // (rate/100) - year
            Rm = ((Convert.ToDecimal(tboxIRate.Text) / 100M) / 12M) + 1M; // (rate/100) - month
            SYear = Convert.ToInt32(lblSYear.Value); // our start year
            EYear = SYear + Convert.ToInt32(lblYears.Value); // our end year (start year + years invested)
        }
        /// <summary>
        /// The first row adds the initial sum plus twelve months of savings, but earns interest
        /// only on the initial sum. Each later row earns a year's interest on the previous balance.
        /// Trace: initial 1000, monthly 100, rate 5, 2 years from 2024: 2024 adds 2200, interest
        /// 50, balance 2250; 2025 adds 1200, interest 112.5, balance 3562.5; 2026 adds nothing,
        /// interest 178.125, balance 3740.625. With 0 years only the first row is produced.
        /// </summary>
        private void CalculateData()
        {
            decimal interest = 0;

            Savings.Clear();

            // STARTING
            Savings.Add(new SavingsData(SYear, (Convert.ToDecimal(tboxIInvestment.Text) + Convert.ToDecimal(tboxMSavings.Text) * 12),
                (Convert.ToDecimal(tboxIInvestment.Text) * (Ra - 1)),
                (Convert.ToDecimal(tboxIInvestment.Text) * Ra + Convert.ToDecimal(tboxMSavings.Text) * 12)));

            // OTHER ROWS
            for (int y = (SYear + 1); y <= EYear; y++)
            {
                // At a 0% rate both factors are exactly 1, and interest is set to 0.
                if (Rm != 1 && Ra != 1)
                {
                    // Savings still ends with the previous year's row here, because the current
                    // row is added afterwards.
                    interest = Savings[Savings.Count - 1].Balance * (Ra - 1);
                }
                else { interest = 0; }
                // Every year except EYear receives twelve months of savings.
                if (y != EYear)
                {
                    Savings.Add(new SavingsData(y, (Convert.ToDecimal(tboxMSavings.Text) * 12), interest,
                        (Convert.ToDecimal(tboxMSavings.Text) * 12) + interest + Savings[Savings.Count - 1].Balance));
                }
                else
                {
                    // LAST ROW ONLY INTEREST
                    Savings.Add(new SavingsData(y, (0), interest, (0 +
                        interest + Savings[Savings.Count - 1].Balance)));
                }
            }

        }
        /// <summary>
        /// Recomputes the translated headers and matches each column by its header, then gives it a
        /// right-aligned cell template. Header is an object, so == compares references. It matches
        /// because both lookups return the same stored dictionary string, or the same interned
        /// literal.
        /// </summary>
        private void LoadDataToList()
        {
            string table_col1 = "Year";
            string table_col2 = "Additions";
            string table_col3 = "Interest";
            string table_col4 = "Balance";

            string data = "";
            if (MainWindow.Lang.TryGetValue("2113", out data)) { table_col1 = data; }
            if (MainWindow.Lang.TryGetValue("2114", out data)) { table_col2 = data; }
            if (MainWindow.Lang.TryGetValue("2115", out data)) { table_col3 = data; }
            if (MainWindow.Lang.TryGetValue("2116", out data)) { table_col4 = data; }

            lviewTable.Items.Clear();
            foreach (GridViewColumn dgrvCol in ((GridView)lviewTable.View).Columns)
            {
                if (dgrvCol.Header == table_col1) dgrvCol.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_SavCY");
                else if (dgrvCol.Header == table_col2) dgrvCol.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_SavCA");
                else if (dgrvCol.Header == table_col3) dgrvCol.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_SavCI");
                else if (dgrvCol.Header == table_col4) dgrvCol.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_SavCB");
                else
                {
                    // For a column that matches no header, pinning its width to the current actual
                    // width and then setting it back to NaN makes WPF measure its automatic width
                    // again.
                    if (Double.IsNaN(dgrvCol.Width)) { dgrvCol.Width = dgrvCol.ActualWidth; }
                    dgrvCol.Width = Double.NaN;
                }
            }
            foreach (SavingsData row in Savings)
            {
                // Each row becomes an anonymous object whose properties a, b, c and d hold the
                // year and three amounts. The amounts are already formatted as text.
                lviewTable.Items.Add(new
                {
                    a = row.Year,
                    b = StringToCurrency(row.Additions),
                    c = StringToCurrency(row.Interest),
                    d = StringToCurrency(row.Balance),
                });
            }
        }
        /// <summary>
        /// Styles the data points with a green radial gradient and replaces any earlier series with
        /// a single line of year against balance. The largest balance then decides which axis label
        /// style is used.
        /// </summary>
        private void LoadDataToChart()
        {
            string table_col4 = "Balance";

            string data = "";
            if (MainWindow.Lang.TryGetValue("2116", out data)) { table_col4 = data; }

            RadialGradientBrush radialGradientBrush = new RadialGradientBrush();

            radialGradientBrush.GradientStops.Add(new GradientStop
            {
                Color = Color.FromArgb(255, 157, 194, 179),
                Offset = 0.0
            });

            radialGradientBrush.GradientStops.Add(new GradientStop
            {
                Color = Color.FromArgb(255, 29, 117, 84),
                Offset = 1.0
            });

            // Placing the origin just outside the top-left corner gives each point an off-centre
            // highlight.
            radialGradientBrush.GradientOrigin = new Point(-0.1, -0.1);
            radialGradientBrush.Center = new Point(0.075, 0.015);
            radialGradientBrush.RadiusX = 1.05;
            radialGradientBrush.RadiusY = 0.9;

            Chart0.Title = table_col4;
            LAxis0.Title = table_col4;
            Chart0.Visibility = Visibility.Visible;

            Chart0.Series.Clear();

            List<KeyValuePair<string, decimal>> keyValueList = new List<KeyValuePair<string, decimal>>();
            keyValueList.Clear();

            // max starts at 0, so a projection whose balances are all zero or negative uses the
            // low-value axis style.
            decimal max = 0;
            foreach (SavingsData row in Savings)
            {
                keyValueList.Add(new KeyValuePair<string, decimal>(row.Year.ToString(), row.Balance));
                if (row.Balance > max) { max = row.Balance; }
            }

            Style style = new Style(typeof(LineDataPoint));
            style.Setters.Add(new Setter(LineDataPoint.BackgroundProperty, radialGradientBrush));
            // Point values show thousands separators and no decimals, so 3562.5 is shown as
            // "3,562" or "3,563" according to rounding, never with cents.
            style.Setters.Add(new Setter(LineDataPoint.DependentValueStringFormatProperty, "{0:#,##0}"));


            LineSeries lineSeries = new LineSeries
            {
                Title = "Balance",
                DependentValuePath = "Value",
                IndependentValuePath = "Key",
                ItemsSource = keyValueList,
                DataPointStyle = style
            };
            Chart0.Series.Add(lineSeries);

            // A largest balance below 25, such as 20, selects LowValueAxesStyle; 25 or more
            // selects HighValueAxesStyle.
            if (max < 25) { LAxis0.AxisLabelStyle = (Style)FindResource("LowValueAxesStyle"); }
            else { LAxis0.AxisLabelStyle = (Style)FindResource("HighValueAxesStyle"); }
        }
        /// <summary>
        /// Formats with group separators and two decimals, so 3562.5 becomes "3,562.50" and 50
        /// becomes "50.00", using the current culture's separators.
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            return (sum.ToString("#,##0.00"));
        }
        /// <summary>
        /// Only a normal-state window stores its size, so closing while maximized or minimized
        /// keeps the earlier saved size. Removing the keys before adding them replaces a size
        /// stored by an earlier close.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.WindowState == WindowState.Normal)
            {
                MainWindow.winSizes.Remove(this.WinName + "W");
                MainWindow.winSizes.Remove(this.WinName + "H");
                MainWindow.winSizes.Add(this.WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(this.WinName + "H", this.ActualHeight);
            }
        }
        private void ContextMenuSave_Chart0(object sender, RoutedEventArgs e)
        {
        }
        private void ContextMenuSave2(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Returns the text before the last backslash, so "dir\sub\file.txt" gives "dir\sub". A
        /// name without a backslash gives an empty string.
        /// </summary>
        private string RemoveFileName(string FileName)
        {
            string Head = "";
            int intIndex = FileName.LastIndexOf('\\');
            if (intIndex != -1) { Head = FileName.Remove(intIndex, (FileName.Length - intIndex)); }
            return (Head);
        }
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
        }
        
        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled keeps the chart's context menu closed for the non-pro
            // version.
            if (MainWindow.isProVersion == false)
            {
                e.Handled=true;
            }
            
        }

        private void tiTable_GotFocus_1(object sender, RoutedEventArgs e)
        {
        }

        private void tiChart_GotFocus_1(object sender, RoutedEventArgs e)
        {
        }

        

        /// <summary>
        /// Return triggers a full regeneration. Passing null as the event arguments works because
        /// btnGenerate_Click never reads them.
        /// </summary>
        private void lblSYear_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
                return;
            }
        }

        private void lblYears_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
                return;
            }
        }

        /// <summary>
        /// Return is checked first, so it generates whatever state IsOpen is in. While IsOpen is
        /// false, Escape closes the window, and a keypad *, /, + or - key sets IsOpen and copies
        /// Value into DisplayText. That key is not marked handled, so it still reaches the control.
        /// </summary>
        private void tboxIInvestment_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
                return;
            }
            if (tboxIInvestment.IsOpen == false)
            {
                if(e.Key == Key.Escape)
                {
                    this.Close();
                    return;
                }
                if ((e.Key == Key.Multiply) || (e.Key == Key.Divide) || (e.Key == Key.Add) || (e.Key == Key.Subtract))
                {
                    tboxIInvestment.IsOpen = true;
                    tboxIInvestment.DisplayText = tboxIInvestment.Value.ToString();
                    return;
                }
            }
        }

        /// <summary>
        /// Same key handling as the initial-investment input, applied to the monthly savings input.
        /// </summary>
        private void tboxMSavings_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
                return;
            }
            if (tboxMSavings.IsOpen == false)
            {
                if (e.Key == Key.Escape)
                {
                    this.Close();
                    return;
                }
                if ((e.Key == Key.Multiply) || (e.Key == Key.Divide) || (e.Key == Key.Add) || (e.Key == Key.Subtract))
                {
                    tboxMSavings.IsOpen = true;
                    tboxMSavings.DisplayText = tboxMSavings.Value.ToString();
                    return;
                }
            }
        }

        /// <summary>
        /// Same key handling as the other amount inputs, applied to the rate input.
        /// </summary>
        private void tboxIRate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnGenerate_Click(this, null);
                return;
            }
            if (tboxIRate.IsOpen == false)
            {
                if (e.Key == Key.Escape)
                {
                    this.Close();
                    return;
                }
                if ((e.Key == Key.Multiply) || (e.Key == Key.Divide) || (e.Key == Key.Add) || (e.Key == Key.Subtract))
                {
                    tboxIRate.IsOpen = true;
                    tboxIRate.DisplayText = tboxIRate.Value.ToString();
                    return;
                }
            }
        }

        /// <summary>
        /// Alt plus the minus key arrives as Key.System with the real key in SystemKey. Each press
        /// shrinks the window by a factor of 1.1, so 1100 by 770 becomes 1000 by 700.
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
