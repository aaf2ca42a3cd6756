/*
 * Handles main-window menu commands and the month pickers of three views: a calendar, a statistics
 * view and a reports view. Each view keeps its chosen months as integer month offsets
 * (todaySelectedMonthDiff and the Stat and Rep begin and end pairs) that are added to a base date.
 * The arrow buttons, month combo boxes and year boxes all edit those offsets, and the arrow
 * buttons refuse steps outside the years 1990 to 2099. After an offset changes, the calendar and
 * report pickers regenerate at once, while the statistics pickers only reveal btnGenerate and wait
 * for a click. LoadSelectedMonthName turns the offsets back into month labels and year boxes, and
 * the fromProgram flag stops the calendar combo from re-applying a month that code itself just
 * set.
 */
namespace obbevan 
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Threading;
    using System.Windows.Controls.DataVisualization.Charting;
    using System.Windows.Controls.DataVisualization;

    public partial class MainWindow
    {
        #region "SaveCal"
        /// <summary>
        /// Lets the user pick a file, then renders each visible panel at 96 DPI into a bitmap and
        /// encodes it by the chosen filter index. Any exception while rendering or writing is shown
        /// as a warning box instead of propagating.
        /// </summary>
        private void mmSaveCal_Click(object sender, RoutedEventArgs e)
        {
            string calPNG = "Save Calendar as image...";
            string str;
            // Lang lookups replace the English default only when the key exists, so a missing
            // translation still yields readable text.
            if (Lang.TryGetValue("0472", out str)) calPNG = str;

            // The filter order matters: the encoder choice below maps FilterIndex 2 to 5 onto
            // these entries by position, with 1 meaning PNG.
            var dlg = new Microsoft.Win32.SaveFileDialog { Title = calPNG, DefaultExt = "PNG", Filter = "PNG (*.png)|*.png|Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif" };

            var result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool; only an explicit true, meaning the user
            // confirmed a file name, goes on, while cancel gives false.
            if (result != null && (bool)result)
            {
                try
                {
                    if (pfCalendar.Visibility == System.Windows.Visibility.Visible)
                    {
                        // At 96 DPI one device-independent unit is one pixel, so a panel 800.6
                        // units wide gives an 800 pixel wide image after the int cast.
                        var render = new RenderTargetBitmap((int)pfCalendar.ActualWidth, (int)pfCalendar.ActualHeight, 96, 96, PixelFormats.Default);
                        render.Render(pfCalendar);
                        // FileMode.Create replaces an existing file of the same name rather than
                        // appending to it.
                        using (var outStream = new FileStream(dlg.FileName, FileMode.Create))
                        {
                            BitmapEncoder encoder;

                            // FilterIndex is one-based: 2 is BMP, 3 JPEG, 4 GIF and 5 TIFF; 1 and
                            // any other value fall through to PNG.
                            if (dlg.FilterIndex == 2)
                                encoder = new BmpBitmapEncoder();
                            else if (dlg.FilterIndex == 3)
                                encoder = new JpegBitmapEncoder();
                            else if (dlg.FilterIndex == 4)
                                encoder = new GifBitmapEncoder();
                            else if (dlg.FilterIndex == 5)
                                encoder = new TiffBitmapEncoder();
                            else
                                encoder = new PngBitmapEncoder();

                            // The rendered bitmap becomes the single frame of the encoded image.
                            encoder.Frames.Add(BitmapFrame.Create(render));
                            encoder.Save(outStream);
                        }
                    }

                    // For statistics only the inner gridStat is captured, so its size, not the
                    // whole panel's, sets the image dimensions.
                    if (pfStatistics.Visibility == System.Windows.Visibility.Visible)
                    {
                        var render = new RenderTargetBitmap((int)pfStatistics.gridStat.ActualWidth, (int)pfStatistics.gridStat.ActualHeight, 96, 96, PixelFormats.Default);
                        render.Render(pfStatistics.gridStat);
                        using (var outStream = new FileStream(dlg.FileName, FileMode.Create))
                        {
                            BitmapEncoder encoder;

                            if (dlg.FilterIndex == 2)
                                encoder = new BmpBitmapEncoder();
                            else if (dlg.FilterIndex == 3)
                                encoder = new JpegBitmapEncoder();
                            else if (dlg.FilterIndex == 4)
                                encoder = new GifBitmapEncoder();
                            else if (dlg.FilterIndex == 5)
                                encoder = new TiffBitmapEncoder();
                            else
                                encoder = new PngBitmapEncoder();

                            encoder.Frames.Add(BitmapFrame.Create(render));
                            encoder.Save(outStream);
                        }
                    }

                    // The reports panel is captured whole, in the same way as the calendar.
                    if (pfReports.Visibility == System.Windows.Visibility.Visible)
                    {
                        var render = new RenderTargetBitmap((int)pfReports.ActualWidth, (int)pfReports.ActualHeight, 96, 96, PixelFormats.Default);
                        render.Render(pfReports);
                        using (var outStream = new FileStream(dlg.FileName, FileMode.Create))
                        {
                            BitmapEncoder encoder;

                            if (dlg.FilterIndex == 2)
                                encoder = new BmpBitmapEncoder();
                            else if (dlg.FilterIndex == 3)
                                encoder = new JpegBitmapEncoder();
                            else if (dlg.FilterIndex == 4)
                                encoder = new GifBitmapEncoder();
                            else if (dlg.FilterIndex == 5)
                                encoder = new TiffBitmapEncoder();
                            else
                                encoder = new PngBitmapEncoder();

                            encoder.Frames.Add(BitmapFrame.Create(render));
                            encoder.Save(outStream);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A path that cannot be written, such as a read-only or locked file, is reported
                    // instead of ending the program.
                    string warning = "Warning";
                    if (Lang.TryGetValue("9800", out str)) warning = str;
                    // The exception message is shown unchanged under the translated warning title
                    // from key 9800.
                    Microsoft.Windows.Controls.MessageBox.Show(ex.Message, warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Clicking the calendar header runs the same save flow; the null event args are never read
        /// by that handler.
        /// </summary>
        private void calendarHeader_Click(object sender, RoutedEventArgs e)
        {
            mmSaveCal_Click(this, null);
        }
        #endregion

        #region "Property"
        private void mmProperties_Click(object sender, RoutedEventArgs e)
        {
            // Opens the properties dialog for the current document file name, owned by this window
            // so it stays above it, and blocks until it closes.
            PropertiesDocC properatiesWindow = new PropertiesDocC()
            {
                docName = documentFileName,
                Owner = this
            };

            properatiesWindow.ShowDialog();
        }
        #endregion

        #region "Options"
        private void mmOptions_Click(object sender, RoutedEventArgs e)
        {
            // Forwards to the toolbar's Options handler so the menu and the toolbar share one code
            // path.
            tbOptions_Click(this, null);
        }
        #endregion

        #region "Import"
        private void mmImportQIF_Click(object sender, RoutedEventArgs e)
        { }

        private void mmImport_Click(object sender, RoutedEventArgs e)
        { }
        #endregion

        #region "Calculator."
        private void mmSavCalc_Click(object sender, RoutedEventArgs e)
        {
            // Each calculator handler follows the same steps: restore a remembered size, pass the
            // document file name, then show the window modally.
            var w = new SavingsCalcC();
            double h;

            // winSizes is keyed by the window's WinName plus "W" or "H"; when a key is missing,
            // the window keeps its own default size.
            if (winSizes.TryGetValue(w.WinName + "W", out h)) w.Width = h;
            if (winSizes.TryGetValue(w.WinName + "H", out h)) w.Height = h;

            // The file name is set before ShowDialog, so it is in place for the whole time the
            // modal window is open.
            w.documentFileName = documentFileName;

            w.Owner = this;
            w.ShowDialog();
        }

        private void mmLoanCalc_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as the savings calculator, for LoanCalcC.
            var w = new LoanCalcC();
            double h;

            if (winSizes.TryGetValue(w.WinName + "W", out h)) w.Width = h;
            if (winSizes.TryGetValue(w.WinName + "H", out h)) w.Height = h;

            w.documentFileName = documentFileName;

            w.Owner = this;
            w.ShowDialog();
        }

        private void mmMortgageCalc_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence again, for MortgageCalcC.
            var w = new MortgageCalcC();
            double h;

            if (winSizes.TryGetValue(w.WinName + "W", out h)) w.Width = h;
            if (winSizes.TryGetValue(w.WinName + "H", out h)) w.Height = h;

            w.documentFileName = documentFileName;

            w.Owner = this;
            w.ShowDialog();
        }

        private void mmRetirementCalc_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence, for RetirementCalcC.
            var w = new RetirementCalcC();
            double h;

            if (winSizes.TryGetValue(w.WinName + "W", out h)) w.Width = h;
            if (winSizes.TryGetValue(w.WinName + "H", out h)) w.Height = h;

            w.documentFileName = documentFileName;

            w.Owner = this;
            w.ShowDialog();
        }

        private void mmFutureValueCalc_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence, for FutureValueC.
            var w = new FutureValueC();
            double h;

            if (winSizes.TryGetValue(w.WinName + "W", out h)) w.Width = h;
            if (winSizes.TryGetValue(w.WinName + "H", out h)) w.Height = h;

            w.documentFileName = documentFileName;

            w.Owner = this;
            w.ShowDialog();
        }
        #endregion

        #region "Export"
        private void mmExport_Click(object sender, RoutedEventArgs e)
        { }

        private void mmExportEvent_Click(object sender, RoutedEventArgs e)
        { }
        #endregion

        #region "Quit"
        private void mmQuit_Click(object sender, RoutedEventArgs e)
        {
            // Close goes through the window's normal closing path rather than ending the process
            // directly.
            Close();
        }

        private void mmActivation_Click(object sender, RoutedEventArgs e)
        {
            // Shows the activation dialog modally, then updates this window from the state the
            // dialog may have changed.
            var activationWindow = new ActivationWindowC()
            {
                Owner = this
            };

            activationWindow.ShowDialog();

            // The menu item stays enabled until both aname and act hold at least one entry.
            if (aname.Count != 0 && act.Count != 0) mmActivation.IsEnabled = false;
            // When ChildCloseFromToolbar is set, the main window closes as soon as the dialog
            // returns.
            if (ChildCloseFromToolbar) Close();
        }
        #endregion

        #region "Main calendar, cbox"
        /// <summary>
        /// Combo index 0 maps to the fixed "All account" value and any other index to the item's
        /// text. Index -1 (no selection) leaves pfCalendar.account unchanged. The calendar is then
        /// rebuilt straight away.
        /// </summary>
        void cboxAcc_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            if (cboxAcc.SelectedIndex != -1)
            {
                if (cboxAcc.SelectedIndex == 0)
                    pfCalendar.account = "All account";
                else
                    pfCalendar.account = cboxAcc.SelectedItem.ToString();
            }

            // The button is shown and enabled before the direct call, which hides and disables it
            // again once the calendar is built.
            btnGenerateCal.IsEnabled = true;
            btnGenerateCal.Visibility = Visibility.Visible;
            btnGenerateCal_Click(this, null);
        }
        #endregion

        #region "Statistics, cboxes"
        /// <summary>
        /// Statistics are not rebuilt on an account change; the button is only revealed so the user
        /// can generate when ready.
        /// </summary>
        void cboxAcc1_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sets the report account filter, falling back to index 0 and "All account" when nothing
        /// is selected. It then reloads the report combo boxes for trends or totals mode and
        /// regenerates the report.
        /// </summary>
        private void cboxAcc2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboxAcc2.SelectedItem != null)
            {
                if (cboxAcc2.SelectedIndex == 0)
                    AccountRep = "All account";
                else
                    AccountRep = cboxAcc2.SelectedItem.ToString();
            }
            else
            {
                // Selecting index 0 in code raises SelectionChanged again, so this handler can run
                // a second time with item 0 selected.
                cboxAcc2.SelectedIndex = 0;
                AccountRep = "All account";
            }

            // IsChecked is a nullable bool, so comparing with true treats an unset toggle like an
            // unchecked one and loads the totals list.
            if (tbtnTrends.IsChecked == true)
                LoadToComboBoxReportTrends();
            else
                LoadToComboBoxReportTotal();

            btnGenerateRep_Click_1(this, null);
        }

        /// <summary>
        /// Same pattern as the account filter, applied to the payee filter with the fixed "All
        /// payee" value.
        /// </summary>
        private void cboxPay2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboxPay2.SelectedItem != null)
            {
                if (cboxPay2.SelectedIndex == 0)
                    PayeeRep = "All payee";
                else
                    PayeeRep = cboxPay2.SelectedItem.ToString();
            }
            else
            {
                cboxPay2.SelectedIndex = 0;
                PayeeRep = "All payee";
            }

            if (tbtnTrends.IsChecked == true)
                LoadToComboBoxReportTrends();
            else
                LoadToComboBoxReportTotal();

            btnGenerateRep_Click_1(this, null);
        }
        #endregion

        #region "Calendar click"
        /// <summary>
        /// Steps the calendar back one month unless that would land before 1990. For example, when
        /// the shown month is the first month of 1990 the offset stays put, yet the calendar is
        /// still regenerated.
        /// </summary>
        private void btnPrevMonth_Click(object sender, RoutedEventArgs e)
        {
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiff - 1).Year >= 1990)
            {
                todaySelectedMonthDiff--;
                lblYear.Value = BaseDateforLayout.AddMonths(todaySelectedMonthDiff).Year;
                // fromProgram is raised around the combo update so cboxMonth_SelectionChanged does
                // not treat the programmatic selection as a user pick and shift the offset a
                // second time.
                fromProgram = true;
                LoadCurrentMonthToCBox();
                fromProgram = false;
            }

            btnGenerateCal.IsEnabled = true;
            btnGenerateCal.Visibility = Visibility.Visible;
            btnGenerateCal_Click(this, null);
        }

        private void btnNextMonth_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of the previous-month step, capped so the shown month never passes the year
            // 2099.
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiff + 1).Year <= 2099)
            {
                todaySelectedMonthDiff++;
                lblYear.Value = BaseDateforLayout.AddMonths(todaySelectedMonthDiff).Year;
                fromProgram = true;
                LoadCurrentMonthToCBox();
                fromProgram = false;
            }

            btnGenerateCal.IsEnabled = true;
            btnGenerateCal.Visibility = Visibility.Visible;
            btnGenerateCal_Click(this, null);
        }

        /// <summary>
        /// Rebuilds every month label and year box from current state. The calendar label comes
        /// from pfCalendar.calendarFirstDayP, and the statistics and report labels come either from
        /// their offset pairs or, once generated, from the interval lists.
        /// </summary>
        void LoadSelectedMonthName()
        {
            lblSelectedMonth.Content = pfCalendar.calendarFirstDayP.ToString("MMMM yyyy", cultInfo);

            // With no statistics intervals the label comes from the begin and end offsets: equal
            // offsets show a single month, and different ones show a range.
            if (Statistics2.Intervals.Count == 0)
            {
                if (todaySelectedMonthDiffStatB != todaySelectedMonthDiffStatE)
                    lblSelectedMonthStat.Content = pfStatistics.baseDate.AddMonths(todaySelectedMonthDiffStatB).ToString("MMMM yyyy", cultInfo) + " - " + pfStatistics.endDate.AddMonths(todaySelectedMonthDiffStatE).ToString("MMMM yyyy", cultInfo);
                else
                    lblSelectedMonthStat.Content = pfStatistics.baseDate.AddMonths(todaySelectedMonthDiffStatB).ToString("MMMM yyyy", cultInfo);
            }
            else
            {
                // With intervals present, the last entry is not shown as a month. Two entries show
                // only the first begin month, and n > 2 entries give a range ending at entry n -
                // 2; for example, 4 entries show entries 0 to 2. A single entry leaves the label
                // as it was.
                if (Statistics2.Intervals.Count == 2)
                    lblSelectedMonthStat.Content = Statistics2.Intervals[0].Begin.ToString("MMMM yyyy", cultInfo);
                if (Statistics2.Intervals.Count > 2)
                    lblSelectedMonthStat.Content = Statistics2.Intervals[0].Begin.ToString("MMMM yyyy", cultInfo) + " - " + Statistics2.Intervals[Statistics2.Intervals.Count - 2].Begin.ToString("MMMM yyyy", cultInfo);
            }

            if (Reports.BalanceRepInt.Count == 0)
            {
                if (todaySelectedMonthDiffRepB != todaySelectedMonthDiffRepE)
                    lblSelectedMonthRep.Content = pfReports.beginDate.AddMonths(todaySelectedMonthDiffRepB).ToString("MMMM yyyy", cultInfo) + " - " + pfReports.endDate.AddMonths(todaySelectedMonthDiffRepE).ToString("MMMM yyyy", cultInfo);
                else
                    lblSelectedMonthRep.Content = pfReports.beginDate.AddMonths(todaySelectedMonthDiffRepB).ToString("MMMM yyyy", cultInfo);
            }
            else
            {
                // Chart numbers 0 and 1 take their range from BalanceRepInt, first to last entry,
                // while 2 and 3 use beginDateTemp and endDateTemp1. Any other number leaves the
                // label unchanged.
                if (Reports.VisibleChartNumber == 0 || Reports.VisibleChartNumber == 1)
                {
                    if (Reports.BalanceRepInt.Count == 1)
                        lblSelectedMonthRep.Content = Reports.BalanceRepInt[0].Begin.ToString("MMMM yyyy", cultInfo);
                    if (Reports.BalanceRepInt.Count > 1)
                        lblSelectedMonthRep.Content = Reports.BalanceRepInt[0].Begin.ToString("MMMM yyyy", cultInfo) + " - " + Reports.BalanceRepInt[Reports.BalanceRepInt.Count - 1].Begin.ToString("MMMM yyyy", cultInfo);
                }

                if (Reports.VisibleChartNumber == 2 || Reports.VisibleChartNumber == 3)
                {
                    // Comparing the formatted texts rather than the dates makes two days in the
                    // same month count as one month, so that month is shown once.
                    if (Reports.beginDateTemp.ToString("MMMM yyyy", cultInfo) == Reports.endDateTemp1.ToString("MMMM yyyy", cultInfo))
                        lblSelectedMonthRep.Content = Reports.beginDateTemp.ToString("MMMM yyyy", cultInfo);
                    else
                        lblSelectedMonthRep.Content = Reports.beginDateTemp.ToString("MMMM yyyy", cultInfo) + " - " + Reports.endDateTemp1.ToString("MMMM yyyy", cultInfo);
                }
            }

            // The year boxes are refreshed last, from the same bases and offsets the labels use.
            lblYear.Value = BaseDateforLayout.AddMonths(todaySelectedMonthDiff).Year;
            lblYear1.Value = pfStatistics.baseDate.AddMonths(todaySelectedMonthDiffStatB).Year;
            lblYear2.Value = pfStatistics.endDate.AddMonths(todaySelectedMonthDiffStatE).Year;
            lblYear3.Value = pfReports.beginDate.AddMonths(todaySelectedMonthDiffRepB).Year;
            lblYear4.Value = pfReports.endDate.AddMonths(todaySelectedMonthDiffRepE).Year;
        }

        /// <summary>
        /// Turns the picked month into an offset change within the current year. With shown month 3
        /// and index 7 picked (month 8), the offset grows by 7 + 1 - 3 = 5. Programmatic changes
        /// flagged by fromProgram skip the adjustment, but the calendar still regenerates.
        /// </summary>
        void cboxMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboxMonth.SelectedIndex != -1 && !fromProgram)
            {
                int bDM = BaseDateforLayout.AddMonths(todaySelectedMonthDiff).Month;
                todaySelectedMonthDiff = todaySelectedMonthDiff + cboxMonth.SelectedIndex + 1 - bDM;
                LoadSelectedMonthName();
            }

            btnGenerateCal.IsEnabled = true;
            btnGenerateCal.Visibility = Visibility.Visible;
            btnGenerateCal_Click(this, null);
        }

        /// <summary>
        /// Selects the month name of the current calendar offset, formatted with cultInfo; the
        /// selection only matches an item whose value equals that text.
        /// </summary>
        void LoadCurrentMonthToCBox()
        {
            if (cboxMonth.SelectedIndex != -1)
                cboxMonth.SelectedValue = BaseDateforLayout.AddMonths(todaySelectedMonthDiff).ToString("MMMM", cultInfo);
            else
                cboxMonth.SelectedValue = BaseDateforLayout.AddMonths(todaySelectedMonthDiff).ToString("MMMM", cultInfo);
        }
        #endregion

        #region "Month, year from 1 - 3, cbox2 planned"
        /// <summary>
        /// With a selection, the month comes from pfStatistics.baseDate plus the begin offset; with
        /// no selection it is measured from BaseDateforLayout instead.
        /// </summary>
        void LoadCurrentMonth1ToCBox()
        {
            if (cboxMonth1.SelectedIndex != -1)
                cboxMonth1.SelectedValue = pfStatistics.baseDate.AddMonths(todaySelectedMonthDiffStatB).ToString("MMMM", cultInfo);
            else
                cboxMonth1.SelectedValue = BaseDateforLayout.AddMonths(todaySelectedMonthDiffStatB).ToString("MMMM", cultInfo);
        }

        /// <summary>
        /// Same as the begin picker, using pfStatistics.endDate and the end offset.
        /// </summary>
        void LoadCurrentMonth2ToCBox()
        {
            if (cboxMonth2.SelectedIndex != -1)
                cboxMonth2.SelectedValue = pfStatistics.endDate.AddMonths(todaySelectedMonthDiffStatE).ToString("MMMM", cultInfo);
            else
                cboxMonth2.SelectedValue = BaseDateforLayout.AddMonths(todaySelectedMonthDiffStatE).ToString("MMMM", cultInfo);
        }

        /// <summary>
        /// Report begin picker: pfReports.beginDate plus the begin offset when a month is already
        /// selected.
        /// </summary>
        void LoadCurrentMonth3ToCBox()
        {
            if (cboxMonth3.SelectedIndex != -1)
                cboxMonth3.SelectedValue = pfReports.beginDate.AddMonths(todaySelectedMonthDiffRepB).ToString("MMMM", cultInfo);
            else
                cboxMonth3.SelectedValue = BaseDateforLayout.AddMonths(todaySelectedMonthDiffRepB).ToString("MMMM", cultInfo);
        }

        /// <summary>
        /// Report end picker: pfReports.endDate plus the end offset when a month is already
        /// selected.
        /// </summary>
        void LoadCurrentMonth4ToCBox()
        {
            if (cboxMonth4.SelectedIndex != -1)
                cboxMonth4.SelectedValue = pfReports.endDate.AddMonths(todaySelectedMonthDiffRepE).ToString("MMMM", cultInfo);
            else
                cboxMonth4.SelectedValue = BaseDateforLayout.AddMonths(todaySelectedMonthDiffRepE).ToString("MMMM", cultInfo);
        }

        // Stat, rep from 1
        private void btnPrevMonth1_Click(object sender, RoutedEventArgs e)
        {
            // Moving the statistics begin month only updates its combo and year box; the
            // statistics are not regenerated here.
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiffStatB - 1).Year >= 1990)
            {
                todaySelectedMonthDiffStatB--;
                LoadCurrentMonth1ToCBox();
                lblYear1.Value = pfStatistics.baseDate.AddMonths(todaySelectedMonthDiffStatB).Year;
            }
        }

        // Stat, rep from 1
        private void btnNextMonth1_Click(object sender, RoutedEventArgs e)
        {
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiffStatB + 1).Year <= 2099)
            {
                todaySelectedMonthDiffStatB++;
                LoadCurrentMonth1ToCBox();
                lblYear1.Value = pfStatistics.baseDate.AddMonths(todaySelectedMonthDiffStatB).Year;
            }
        }

        // Stat to 2
        private void btnPrevMonth2_Click(object sender, RoutedEventArgs e)
        {
            // The end offset steps like the begin offset, and each is bounded on its own; the
            // check that begin is not after end happens only in btnGenerate_Click_1.
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiffStatE - 1).Year >= 1990)
            {
                todaySelectedMonthDiffStatE--;
                LoadCurrentMonth2ToCBox();
                lblYear2.Value = pfStatistics.endDate.AddMonths(todaySelectedMonthDiffStatE).Year;
            }
        }

        // Stat to 2
        private void btnNextMonth2_Click(object sender, RoutedEventArgs e)
        {
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiffStatE + 1).Year <= 2099)
            {
                todaySelectedMonthDiffStatE++;
                LoadCurrentMonth2ToCBox();
                lblYear2.Value = pfStatistics.endDate.AddMonths(todaySelectedMonthDiffStatE).Year;
            }
        }

        // Stat, rep cbox from 1
        private void cboxMonth1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses the same month-to-offset arithmetic as the calendar picker, against
            // pfStatistics.baseDate, with no fromProgram guard. A programmatic selection that
            // matches the offset adds zero: with offset month 5 and index 4 set, 4 + 1 - 5 = 0.
            if (cboxMonth1.SelectedIndex != -1)
            {
                int bDM = pfStatistics.baseDate.AddMonths(todaySelectedMonthDiffStatB).Month;
                todaySelectedMonthDiffStatB += cboxMonth1.SelectedIndex + 1 - bDM;
            }

            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }

        // Stat cbox to 2
        private void cboxMonth2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same arithmetic for the statistics end month, against pfStatistics.endDate.
            if (cboxMonth2.SelectedIndex != -1)
            {
                int bDM = pfStatistics.endDate.AddMonths(todaySelectedMonthDiffStatE).Month;
                todaySelectedMonthDiffStatE += cboxMonth2.SelectedIndex + 1 - bDM;
            }

            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }
        #endregion

        #region "Generate calendar, stat and rep(3-4)"
        /// <summary>
        /// Rebuilds the calendar under a wait cursor, then the running-balance chart, the five
        /// monthly totals and the labels. It ends by hiding the button, because the shown calendar
        /// now matches the selection.
        /// </summary>
        private void btnGenerateCal_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            pfCalendar.CreateCalendarGrid();
            Mouse.OverrideCursor = null;

            CreateMonthlyRunBalChart();

            // The totals are read from pfCalendar only after CreateCalendarGrid has run, and are
            // formatted through CurrencyToString.
            tblockMonthlyIBalance.Text = CurrencyToString(pfCalendar.monthlyIBalance);
            tblockMonthlyIncome.Text = CurrencyToString(pfCalendar.monthlyIncome);
            tblockMonthlyExpense.Text = CurrencyToString(pfCalendar.monthlyExpense);
            tblockMonthlyBalance.Text = CurrencyToString(pfCalendar.monthlyBalance);
            tblockMonthlyEBalance.Text = CurrencyToString(pfCalendar.monthlyEBalance);

            LoadSelectedMonthName();

            btnGenerateCal.IsEnabled = false;
            btnGenerateCal.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Checks the statistics range before generating: the end offset must not be below the
        /// begin offset, and may exceed it by at most 120 months. For example, begin 0 with end 120
        /// passes, end 121 shows the too-long warning, and begin 3 with end 2 shows the order
        /// warning.
        /// </summary>
        private void btnGenerate_Click_1(object sender, RoutedEventArgs e)
        {
            if (todaySelectedMonthDiffStatB <= todaySelectedMonthDiffStatE)
            {
                if (todaySelectedMonthDiffStatE - todaySelectedMonthDiffStatB <= 120)
                {
                    // A missing account selection is reset to index 0 and treated as all accounts.
                    // Otherwise index 0 also means all accounts, and other indexes use the
                    // selected value's text.
                    if (cboxAcc1.SelectedIndex != -1)
                    {
                        if (cboxAcc1.SelectedIndex == 0)
                            AccountStat = "All account";
                        else
                            AccountStat = cboxAcc1.SelectedValue.ToString();
                    }
                    else
                    {
                        cboxAcc1.SelectedIndex = 0;
                        AccountStat = "All account";
                    }

                    // The wait cursor covers only the pfStatistics.Generate call.
                    Mouse.OverrideCursor = Cursors.Wait;

                    pfStatistics.Generate();

                    Mouse.OverrideCursor = null;
                    LoadSelectedMonthName();
                    // Export is enabled only after the range checks pass and generation has run.
                    btnExportStat.IsEnabled = true;
                }
                else
                {
                    string tooLongIntervaL = "Too long interval. The interval must be smaller than 10 years.";
                    string warninG = "Warning";
                    string str;
                    string str1;
                    if (Lang.TryGetValue("0506", out str)) tooLongIntervaL = str;
                    if (Lang.TryGetValue("9800", out str1)) warninG = str1;

                    Microsoft.Windows.Controls.MessageBox.Show(tooLongIntervaL, warninG, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                string firstMonthMustB = "The first month must be earlier than the last one.";
                string warninG = "Warning";
                string str;
                string str1;
                if (Lang.TryGetValue("0507", out str)) firstMonthMustB = str;
                if (Lang.TryGetValue("9800", out str1)) warninG = str1;

                Microsoft.Windows.Controls.MessageBox.Show(firstMonthMustB, warninG, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // Whatever the outcome, including both warning paths, the button is hidden and the
            // save-image menu and CM are enabled.
            btnGenerate.IsEnabled = false;
            btnGenerate.Visibility = Visibility.Collapsed;
            mmSaveCal.IsEnabled = true;
            CM.IsEnabled = true;
        }
        #endregion

        #region "Month, year from 3 - 4"
        /// <summary>
        /// Report begin arrows keep the same 1990 to 2099 bounds. Setting the combo through
        /// LoadCurrentMonth3ToCBox can raise cboxMonth3_SelectionChanged, which regenerates the
        /// report.
        /// </summary>
        private void btnPrevMonth3_Click(object sender, RoutedEventArgs e)
        {
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiffRepB - 1).Year >= 1990)
            {
                todaySelectedMonthDiffRepB--;
                LoadCurrentMonth3ToCBox();
                lblYear3.Value = pfReports.beginDate.AddMonths(todaySelectedMonthDiffRepB).Year;
            }
        }

        private void btnNextMonth3_Click(object sender, RoutedEventArgs e)
        {
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiffRepB + 1).Year <= 2099)
            {
                todaySelectedMonthDiffRepB++;
                LoadCurrentMonth3ToCBox();
                lblYear3.Value = pfReports.beginDate.AddMonths(todaySelectedMonthDiffRepB).Year;
            }
        }

        /// <summary>
        /// Report end arrows follow the same rule, using the end offset and
        /// LoadCurrentMonth4ToCBox.
        /// </summary>
        private void btnPrevMonth4_Click(object sender, RoutedEventArgs e)
        {
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiffRepE - 1).Year >= 1990)
            {
                todaySelectedMonthDiffRepE--;
                LoadCurrentMonth4ToCBox();
                lblYear4.Value = pfReports.endDate.AddMonths(todaySelectedMonthDiffRepE).Year;
            }
        }

        private void btnNextMonth4_Click(object sender, RoutedEventArgs e)
        {
            if (BaseDateforLayout.AddMonths(todaySelectedMonthDiffRepE + 1).Year <= 2099)
            {
                todaySelectedMonthDiffRepE++;
                LoadCurrentMonth4ToCBox();
                lblYear4.Value = pfReports.endDate.AddMonths(todaySelectedMonthDiffRepE).Year;
            }
        }

        /// <summary>
        /// Adjusts the report begin offset within the same year, then regenerates the report at
        /// once. With shown month 11 and index 1 picked (month 2), the offset changes by 1 + 1 - 11
        /// = -9.
        /// </summary>
        private void cboxMonth3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboxMonth3.SelectedIndex != -1)
            {
                int bDM = pfReports.beginDate.AddMonths(todaySelectedMonthDiffRepB).Month;
                todaySelectedMonthDiffRepB = todaySelectedMonthDiffRepB + cboxMonth3.SelectedIndex + 1 - bDM;
            }

            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = Visibility.Visible;
            btnGenerateRep_Click_1(this, null);
        }

        /// <summary>
        /// Same adjustment for the report end month, measured from pfReports.endDate, followed by
        /// an immediate regeneration.
        /// </summary>
        private void cboxMonth4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboxMonth4.SelectedIndex != -1)
            {
                int bDM = pfReports.endDate.AddMonths(todaySelectedMonthDiffRepE).Month;
                todaySelectedMonthDiffRepE = todaySelectedMonthDiffRepE + cboxMonth4.SelectedIndex + 1 - bDM;
            }

            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = Visibility.Visible;
            btnGenerateRep_Click_1(this, null);
        }
        #endregion

        #region "LostFocus, Calendar, Statistics and Report(3-4)"
        /// <summary>
        /// Moves the calendar offset by whole years while keeping the month. With shown year 2010
        /// and 2012 typed, the offset grows by (2012 - 2010) * 12 = 24. Labels and the combo are
        /// then refreshed, with fromProgram guarding the combo.
        /// </summary>
        private void lblYear_LostFocus(object sender, RoutedEventArgs e)
        {
            int bDY = BaseDateforLayout.AddMonths(todaySelectedMonthDiff).Year;
            todaySelectedMonthDiff = todaySelectedMonthDiff + (Convert.ToInt32(lblYear.Value) - bDY) * 12;
            LoadSelectedMonthName();
            fromProgram = true;
            LoadCurrentMonthToCBox();
            fromProgram = false;
        }

        /// <summary>
        /// The statistics year boxes shift their offsets the same way, but refresh no label or
        /// combo, and the statistics wait for btnGenerate.
        /// </summary>
        private void lblYear1_LostFocus(object sender, RoutedEventArgs e)
        {
            int bDY = pfStatistics.baseDate.AddMonths(todaySelectedMonthDiffStatB).Year;
            todaySelectedMonthDiffStatB = todaySelectedMonthDiffStatB + (Convert.ToInt32(lblYear1.Value) - bDY) * 12;
        }

        private void lblYear2_LostFocus(object sender, RoutedEventArgs e)
        {
            int bDY = pfStatistics.endDate.AddMonths(todaySelectedMonthDiffStatE).Year;
            todaySelectedMonthDiffStatE = todaySelectedMonthDiffStatE + (Convert.ToInt32(lblYear2.Value) - bDY) * 12;
        }
        #endregion
    }
}
