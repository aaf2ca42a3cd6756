/*
 * Compounds a present value over a chosen number of periods at a percentage rate, then shows the
 * balance for period 0 through the last period as a table and as a line chart. On load the window
 * hides paid features, sets localized labels and fills default inputs. The generate button, or
 * Enter in any input, fills empty inputs and reads the rate and period count into R and Periods.
 * It then rebuilds the shared FutureValues list and redraws the table and the chart from that
 * list, in that order. On close the window stores its size in MainWindow.winSizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using Microsoft.Windows.Controls;


namespace obbevan
{
    public partial class FutureValueC : Window
    {
        /// <summary>
        /// Prefix for the keys written to MainWindow.winSizes in Window_Closing, giving
        /// "FutureValueCW" and "FutureValueCH".
        /// </summary>
        public string WinName = "FutureValueC";
        public string documentFileName = "";

        public FutureValueC()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            return;
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// In the non-pro version this collapses the export button and both context menu items.
        /// </summary>
        private void VersionSetup()
        {
            if (MainWindow.isProVersion == false)
            {
                btnExport.Visibility = Visibility.Collapsed;
                CM.Visibility = Visibility.Collapsed;
                CM2.Visibility = Visibility.Collapsed;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.VersionSetup();
            this.SetLanguageText();
            tboxPresentValue.Text = "0";
            lblPeriods.Value = 1;
            tboxRate.Text = "5";
            tiChart.IsSelected = true;
            // This runs after VersionSetup, so the export button starts collapsed whatever the
            // version.
            btnExport.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Header texts come from keys "2120" and "2121", with English fallbacks. LoadDataToList
        /// works out the same strings again to find these columns, so both places must produce
        /// identical text.
        /// </summary>
        private void SetLanguageText()
        {
            String LangID_Result = "Time period";
            String LangID_Result2 = "Future value";
            String LangItem, LangItem2;

            if (MainWindow.Lang.TryGetValue("2120", out LangItem))
                LangID_Result = LangItem;

            if (MainWindow.Lang.TryGetValue("2121", out LangItem2))
                LangID_Result2 = LangItem2;

            GridView _gridView1 = new GridView();
            _gridView1.AllowsColumnReorder = true;
            // A NaN width lets the column size itself to its content.
            _gridView1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Header = LangID_Result,
                Width = Double.NaN
            });
            _gridView1.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Header = LangID_Result2,
                Width = Double.NaN
            });

            this.lviewTable.View = _gridView1;

            String Content;

            if (MainWindow.Lang.TryGetValue("0283", out Content))
                this.WinTitle.Text = Content;
            if (MainWindow.Lang.TryGetValue("2103", out Content))
                this.tblockCalcSet.Text = Content;
            if (MainWindow.Lang.TryGetValue("2130", out Content))
                this.tblockRefreshBtn.Text = Content;
            if (MainWindow.Lang.TryGetValue("2117", out Content))
                this.tblockPresVal.Text = Content;
            if (MainWindow.Lang.TryGetValue("2118", out Content))
                this.tblockNumberTimPer.Text = Content;
            if (MainWindow.Lang.TryGetValue("2119", out Content))
                this.tblockIntRat.Text = Content;
            if (MainWindow.Lang.TryGetValue("2110", out Content))
                this.tblockResults.Text = Content;
            if (MainWindow.Lang.TryGetValue("0106", out Content))
                this.tblockCloseBtn.Text = Content;

            if (MainWindow.Lang.TryGetValue("2111", out Content))
                this.tiTable.Header = Content;
            if (MainWindow.Lang.TryGetValue("2112", out Content))
                this.tiChart.Header = Content;

            if (MainWindow.Lang.TryGetValue("0451", out Content))
                this.CM.Header = Content;
            if (MainWindow.Lang.TryGetValue("0477", out Content))
                this.CM2.Header = Content;

            if (MainWindow.Lang.TryGetValue("2417", out Content))
                this.tblockExportBtn.Text = Content;
        }

        /// <summary>
        /// R is the growth factor per period (1 + rate/100) and Periods is the loop count.
        /// LoadControlDataToVars sets both, and CalculateData reads them.
        /// </summary>
        decimal R;
        int Periods;

        /// <summary>
        /// Empty inputs are filled first so the Convert calls below always get text to parse. The
        /// steps must run in this order: variables, then calculation, then table, then chart.
        /// </summary>
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            if (!lblPeriods.Value.HasValue)
            {
                lblPeriods.Value = lblPeriods.Minimum;
            }

            if (!tboxPresentValue.Value.HasValue)
            {
                tboxPresentValue.Value = 0;
            }

            if (!tboxRate.Value.HasValue)
            {
                tboxRate.Value = 0;
            }

            LoadControlDataToVars();
            CalculateData();
            LoadDataToList();
            LoadDataToChart();

            btnExport.IsEnabled = true;
            return;
        }

        private void LoadControlDataToVars()
        {
            // The rate is taken as a percentage, so a rate of "5" gives R = 5 / 100 + 1 = 1.05.
            R = Convert.ToDecimal(tboxRate.Text) / 100 + 1;
            Periods = Convert.ToInt32(lblPeriods.Value);
        }

        /// <summary>
        /// This list is static, so it is shared by every open instance of this window.
        /// CalculateData clears it on each run.
        /// </summary>
        public static List<FutureValueData> FutureValues = new List<FutureValueData>();

        /// <summary>
        /// Row 0 holds the present value, and each later row multiplies the previous row's value by
        /// R. With a present value of 100, R = 1.05 and Periods = 2, the rows are 100, 105 and
        /// 110.25. With Periods = 0 only row 0 is produced.
        /// </summary>
        private void CalculateData()
        {
            FutureValues.Clear();
            FutureValues.Add(new FutureValueData(0, Convert.ToDecimal(tboxPresentValue.Text)));

            for (var i = 1; i <= Periods; i++)
            {
                FutureValues.Add(new FutureValueData(i, FutureValues[FutureValues.Count - 1].FutureValue * R));
            }

            return;
        }

        /// <summary>
        /// Clears the table, then gives the two known columns right-aligned cell templates by
        /// matching their headers against the localized names.
        /// </summary>
        private void LoadDataToList()
        {
            String LangID_Result = "Time period";
            String LangID_Result2 = "Future value";
            String LangItem, LangItem2;

            if (MainWindow.Lang.TryGetValue("2120", out LangItem))
                LangID_Result = LangItem;

            if (MainWindow.Lang.TryGetValue("2121", out LangItem2))
                LangID_Result2 = LangItem2;

            lviewTable.Items.Clear();

            foreach (GridViewColumn _gvc in ((GridView)lviewTable.View).Columns)
            {
                if ((String)_gvc.Header == LangID_Result)
                {
                    _gvc.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_FVCP");
                }
                else if ((String)_gvc.Header == LangID_Result2)
                {
                    _gvc.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_FVCA");
                }
                else
                {
                    // Setting an auto width to the actual width and back to NaN makes the column
                    // measure itself again for new content.
                    if (Double.IsNaN(_gvc.Width)) _gvc.Width = _gvc.ActualWidth;
                    _gvc.Width = Double.NaN;
                }
            }

            foreach (FutureValueData FVC in FutureValues)
            {
                // col2 holds text that is already formatted, so 1234.5 shows as "1,234.50".
                lviewTable.Items.Add(new
                {
                    col1 = FVC.Period,
                    col2 = StringToCurrency(FVC.FutureValue),
                });
            }
        }

        /// <summary>
        /// Rebuilds the chart as a single line series of period/value pairs, with gradient-filled
        /// points. It picks the axis label style from the largest value in the series.
        /// </summary>
        private void LoadDataToChart()
        {
            String LangID_Result2 = "Future value";
            String LangItem;

            if (MainWindow.Lang.TryGetValue("2121", out LangItem))
                LangID_Result2 = LangItem;

            RadialGradientBrush ColGrad = new RadialGradientBrush();
            ColGrad.GradientStops.Add(new GradientStop() { Color = Color.FromArgb(255, 157, 194, 179), Offset = 0.0 });
            ColGrad.GradientStops.Add(new GradientStop() { Color = Color.FromArgb(255, 29, 117, 84), Offset = 1 });
            ColGrad.GradientOrigin = new System.Windows.Point(-0.1, -0.1);
            ColGrad.Center = new System.Windows.Point(0.075, 0.015);
            ColGrad.RadiusX = 1.05;
            ColGrad.RadiusY = 0.9;

            this.Chart0.Title = LangID_Result2;
            this.LAxis0.Title = LangID_Result2;
            this.Chart0.Visibility = System.Windows.Visibility.Visible;
            this.Chart0.Series.Clear();

            List<KeyValuePair<String, decimal>> registers = new List<KeyValuePair<String, decimal>>();
            registers.Clear();

            // maxval starts at 0, so when no value is positive it stays 0 and the low-value axis
            // style is chosen.
            decimal maxval = 0;

            foreach (FutureValueData x in FutureValues)
            {
                registers.Add(new KeyValuePair<String, decimal>(x.Period.ToString(), x.FutureValue));

                if (x.FutureValue > maxval)
                    maxval = x.FutureValue;
            }

            Style styl = new Style(typeof(LineDataPoint));
            styl.Setters.Add(new Setter(BackgroundProperty, ColGrad));
            // Point values show rounded to whole numbers with group separators, so 110.25 appears
            // as 110.
            styl.Setters.Add(new Setter(DataPoint.DependentValueStringFormatProperty, "{0:#,##0}"));

            LineSeries series1 = new LineSeries
            {
                Title = "Future value",
                DependentValuePath = "Value",
                IndependentValuePath = "Key",
                ItemsSource = registers,
                DataPointStyle = styl
            };

            Chart0.Series.Add(series1);

            // If the largest value is below 25, for example 24.9, LowValueAxesStyle is used. A
            // value of 25 or more uses HighValueAxesStyle.
            if (maxval < 25)
            {
                LAxis0.AxisLabelStyle = (Style)FindResource("LowValueAxesStyle");
            }
            else
            {
                LAxis0.AxisLabelStyle = (Style)FindResource("HighValueAxesStyle");
            }
        }

        /// <summary>
        /// Formats with two decimals and group separators, so 1234.5 becomes "1,234.50".
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            return sum.ToString("#,##0.00");
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Sizes are saved only from the normal state, not from a maximized or minimized
            // window. Any earlier entries are removed first so that the two keys can be added
            // again.
            if (this.WindowState == WindowState.Normal)
            {

                MainWindow.winSizes.Remove(this.WinName + "W");
                MainWindow.winSizes.Remove(this.WinName + "H");

                MainWindow.winSizes.Add(this.WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(this.WinName + "H", this.ActualHeight);
            }

            return;
        }

        private void ContextMenuSave_Chart0(object sender, RoutedEventArgs e)
        {

        }

        private void ContextMenuSave2(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Returns the text before the last backslash, so "dir\file.csv" becomes "dir". Text with
        /// no backslash gives an empty string.
        /// </summary>
        private String RemoveFileName(String FileName)
        {
            String ret_val = "";
            int index = FileName.LastIndexOf('\\');

            if (index != -1)
            {
                ret_val = FileName.Remove(index, FileName.Length - index);
            }

            return ret_val;
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops the chart's context menu from opening in the non-pro
            // version.
            if (MainWindow.isProVersion == false)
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
        /// Enter recalculates. Escape closes the window only while the input's drop-down is closed.
        /// An arithmetic key on the numeric keypad opens the drop-down and fills its display with
        /// the current value. The checks are not exclusive, so each one is tested on every key.
        /// </summary>
        private void tboxPresentValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                btnGenerate_Click(this, null);
            }

            if (tboxPresentValue.IsOpen == false && e.Key == Key.Escape)
            {
                this.Close();
            }

            if (tboxPresentValue.IsOpen == false)
            {
                if (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract)
                {
                    tboxPresentValue.IsOpen = true;
                    tboxPresentValue.DisplayText = tboxPresentValue.Value.ToString();
                }
            }
        }

        /// <summary>
        /// The period input reacts only to Enter, which recalculates.
        /// </summary>
        private void lblPeriods_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                btnGenerate_Click(this, null);
            }
        }

        /// <summary>
        /// Same key handling as the present-value input: Enter recalculates, Escape closes only
        /// while the drop-down is closed, and arithmetic keys open it.
        /// </summary>
        private void tboxRate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                btnGenerate_Click(this, null);
            }

            if (tboxRate.IsOpen == false && e.Key == Key.Escape)
            {
                this.Close();
            }

            if (tboxRate.IsOpen == false)
            {
                if (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract)
                {
                    tboxRate.IsOpen = true;
                    tboxRate.DisplayText = tboxRate.Value.ToString();
                }
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key when Alt is held, so Alt+minus shrinks the window by a
            // factor of 1.1. For example, 1100 wide becomes 1000.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }
    }

    /// <summary>
    /// One row of the result, pairing a period index (0 for the starting value) with the value
    /// reached at that period.
    /// </summary>
    public class FutureValueData
    {
        public FutureValueData(int period, decimal futurevalue)
        {
            Period = period;
            FutureValue = futurevalue;
        }

        public int Period
        {
            get;
            set;
        }

        public decimal FutureValue
        {
            get;
            set;
        }
    }
}
