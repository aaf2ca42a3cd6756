/*
 * Sets up the main window on load and tears it down on close. VersionSetup trims the interface and
 * sets the folder name when isProVersion is false. Window_Loaded wires child-control events,
 * restores layout and window settings, and resolves and reads the language file into Lang. It then
 * opens a document, either directly or through a modal startup-dialog loop that the dialog steers
 * by setting the IsStartWin* flags, before filling the month and account boxes and drawing the
 * running-balance chart. Window_Closing saves or offers to save the open document and persists
 * layout, sizes, the recent list and backups, unless the startup dialog asked to close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using Microsoft.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Security.Cryptography;
using System.Drawing;
using System.Xaml;
using System.Reflection.Emit;

namespace obbevan
{
    /// <summary>
    /// MainWindow.xaml Class
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// When isProVersion is false, this treats activation as satisfied and sets the title and
        /// folder name. It also collapses the charting, import/export, report, undo/redo and
        /// activation items. programFolderName later builds the ApplicationData paths in
        /// Window_Loaded and portableModeCheck, so it must be set before those run.
        /// </summary>
        private void VersionSetup()
        {
            if (!isProVersion)
            {
                activatedOK = true;
                programNameInWindowTitle = "FreeMoneyGuard";
                programFolderName = "FreeMoneyGuard";

                tbMonthlyCharts.Visibility = Visibility.Collapsed;
                mmvMExpense.Visibility = Visibility.Collapsed;
                mmvMIncome.Visibility = Visibility.Collapsed;
                mmvMIncExpBal.Visibility = Visibility.Collapsed;
                mmvMRunBal.Visibility = Visibility.Collapsed;
                mmImport.Visibility = Visibility.Collapsed;
                mmImportQIF.Visibility = Visibility.Collapsed;
                mmExport.Visibility = Visibility.Collapsed;
                mmExportEvent.Visibility = Visibility.Collapsed;
                mmExportAccount.Visibility = Visibility.Collapsed;
                mmExportPayee.Visibility = Visibility.Collapsed;
                sepToolsAfterExport.Visibility = Visibility.Collapsed;
                btnExportStat.Visibility = Visibility.Collapsed;
                borderChart.Visibility = Visibility.Collapsed;
                gridChart.Visibility = Visibility.Collapsed;
                gridMonthlyCharts.Visibility = Visibility.Collapsed;
                gridCalendarSetup.Width = 220;

                tbReports.Visibility = Visibility.Collapsed;
                mmReports.Visibility = Visibility.Collapsed;

                mmEdit.Visibility = Visibility.Collapsed;
                mmUndo.Visibility = Visibility.Collapsed;
                mmRedo.Visibility = Visibility.Collapsed;

                mmActivation.Visibility = Visibility.Collapsed;
                
                
                // File.Exists resolves the relative name against the process's current directory;
                // when the file is absent the window keeps whatever icon it already had.
                if (File.Exists("FMG_Logo_32.png"))
                {
                    Uri iconUri = new Uri("FMG_Logo_32.png", UriKind.Relative);
                    PFWindow.Icon = new BitmapImage(iconUri);
                }
                
            }
        }

        /// <summary>
        /// Order matters here: language path before LoadLanguageElements, document load before the
        /// month boxes and chart, since those read the loaded transactions.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Lets the statistics and calendar controls ask this window for temp saves, undo
            // updates and monthly statistics refreshes.
            pfStatistics.SaveAllDataToTempFromStatLim2 += ToSaveAllDataToTempFromLim;
            pfStatistics.UndoUpdateFromStatLim2 += ToUndoUpdateFromMLim;

            pfCalendar.UndoUpdateFromTransEditWin3 += ToUndoUpdate3;
            pfCalendar.DataToTempFromcalendarDayButton2 += ToDataToTemp2;
            pfCalendar.MonthlyStatisticsUpdateFromCalendar += MonthlyStatisticsUpdate;
 
            // The main grids stay hidden until a document is opened; they are shown again after
            // the startup dialog loop.
            gridMainControlSetup.Visibility = Visibility.Hidden;
            gridMainControlData.Visibility = Visibility.Hidden;
            btnOptionsShowHide.Visibility = Visibility.Hidden;

            LoadLay();


            NotifyIcon_MenuItem3.Checked = MintoSystemTray;

            LoadWinSizes();
            LoadRecentDocumentList();

            if (!ToolbarVisibility)
            {
                HideToolbar();
                mmToolbar.IsChecked = false;
            }
            if (!OptionsPanelVisibility)
            {
                HideOptionsPanel();
                mmOptionsPanel.IsChecked = false;
            }
            // LanguageFile is expected to hold a bare file name here, and the Languages folder is
            // prepended. For example, "x.lng" becomes
            // ApplicationData\programFolderName\Languages\x.lng in the installed case, or the
            // executable's folder\Languages\x.lng in portable mode.
            if (isPortableMode == false)
            {
                LanguageFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + programFolderName + "\\Languages\\" + LanguageFile;
            }
            else
            {
                LanguageFile = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Languages\\" + LanguageFile;
            }
            // ReportChartType true selects the column view; false checks both line toggles.
            if (ReportChartType == true)
            {
                tbtnColumns.IsChecked = true;
            }
            else
            {
                tbtnLines2.IsChecked = true;
                tbtnLines.IsChecked = true;
            }


            // LoadLanguageElements rebuilds Lang from the path resolved just above, so that path
            // has to be final before this call.
            LoadLanguageElements();
            SetLanguageText();


            needUpdate = false; //by recentfiles


            RunNumberCheck();

            // these elements are set in calendar, so these cannot be turned off before visible calendar
            mmPrintCal.Visibility = Visibility.Hidden;
            mmSaveCal.Visibility = Visibility.Hidden;
            CM.Visibility = Visibility.Hidden;

            mmSupport.Visibility = Visibility.Hidden;
            mmBuy.Visibility = Visibility.Hidden;


            // When ChildCloseFromToolbar is set, the window closes at once and no document is
            // loaded.
            if (ChildCloseFromToolbar)
            {
                this.Close();
                return;
            }

            // Clears any undo/redo state before a document is loaded.
            DelUndoRedo();

            if (LoadDataOnStartup == true)
            {
                LoadTransactions();
            }            


            // The startup dialog appears when auto-load is off, when the document could not be
            // loaded, or when the document has a password that was not accepted. The main window
            // is disabled while the dialog loop runs.
            if ((LoadDataOnStartup == false || CanLoadDocument == false || (docPW != "" && IsPasswordOK == false)))
            {
                PFWindow.IsEnabled = false;
                // On each pass IsStartWinLoop is reset, and the dialog sets one or more
                // IsStartWin* flags. Each flag is cleared after its action runs. The loop repeats
                // while the dialog sets IsStartWinLoop or while a password is still unaccepted.
                do
                {
                    IsStartWinLoop = false;

                    StartupLoadWindowC SLW = new StartupLoadWindowC();
                    // Disables "load last used" when startup auto-load was already tried or the
                    // last document file no longer exists.
                    if (LoadDataOnStartup == true || File.Exists(documentFileName) == false) { SLW.btnLoadLastUsed.IsEnabled = false; }
                    SLW.Owner = this;
                    SLW.ShowDialog();

                    // Close raises Window_Closing before the flag is reset here. That handler
                    // therefore still sees IsStartWinClose as true and skips saving the document
                    // and settings.
                    if (IsStartWinClose)
                    {
                        this.Close();
                        IsStartWinClose = false;
                        break;
                    }
                    if (IsStartWinNew)
                    {
                        OnlyNew();
                        IsStartWinNew = false;
                    }
                    if (IsStartWinLoad)
                    {
                        OnlyLoad();
                        IsStartWinLoad = false;
                    }
                    if (IsStartWinLoadLast)
                    {
                        LoadTransactions();
                        IsStartWinLoadLast = false;
                    }
                }
                while (IsStartWinLoop || (docPW != "" && IsPasswordOK == false));
                PFWindow.IsEnabled = true;
            }


            // Shows the main panels with the calendar title active and the statistics and report
            // titles hidden.
            gridMainControlSetup.Visibility = Visibility.Visible;
            gridMainControlData.Visibility = Visibility.Visible;
            borderTitleCal.Visibility = Visibility.Visible;
            borderTitleStat.Visibility = Visibility.Hidden;
            borderTitleRep.Visibility = Visibility.Hidden;
            tbtnLines.Visibility = Visibility.Hidden;
            tbtnLines2.Visibility = Visibility.Visible;


            // this load is placed here to load current month
            // it is impossible to edit transactions, if transactions are not loaded
            LoadMonthToCBox();
            LoadSelectedMonthName();
            LoadCurrentMonthToCBox();
            LoadCurrentMonth1ToCBox();
            LoadCurrentMonth2ToCBox();
            LoadCurrentMonth3ToCBox();
            LoadCurrentMonth4ToCBox();
            LoadReportByCbox(); 
            LoadAccToCbox();
            LoadSavedAccountSettings();
            LoadSelectedMonthName();


            // Reads Transactions, cboxAcc and MonthlyRunBals, so it runs after the document and
            // saved account settings are loaded.
            CreateMonthlyRunBalChart();


            tbtnTrends.IsChecked = true;
            pfCalendar.Focus();


            btnGenerateCal.IsEnabled = false;
            btnGenerateCal.Visibility = Visibility.Collapsed;

            ni.Text = "FreeMoneyGuard\nPersonal Finance Software";
            NotifyIcon_MenuItem2.Visible = false;


            // minFromProgram is set before minimizing, so the minimize is marked as started by the
            // program rather than the user.
            if (StartSystemTray)
            {
                minFromProgram = true;
                WindowState = WindowState.Minimized;
            }

        }

        /// <summary>
        /// Does nothing when runOnly1Instance is true. Otherwise it hides the tray icon and, unless
        /// the startup dialog requested the close, saves the document and settings.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!runOnly1Instance)
            {
                ni.Visible = false;

                if (IsStartWinClose == false)
                {
                    // Document saving is attempted only when a document file name is set.
                    if (documentFileName != "" && IsStartWinClose == false)
                    {
                        // With AutoSaveOnExit the document is saved silently. Without it, the user
                        // is asked only when NeedDocumentSave reports unsaved changes.
                        if (AutoSaveOnExit == true)
                        {
                            SaveTransactions(documentFileName);
                        }

                        if (AutoSaveOnExit == false && NeedDocumentSave == true)
                        {
                            string messageBoxText1 = "Do you want to save the current document?";
                            string messageBoxCaption = "Confirmation";

                            string value = "";
                            // Localized texts from Lang replace the English fallbacks when their
                            // keys exist; if the language file could not be read, Lang is empty
                            // and English is shown.
                            if (Lang.TryGetValue("0501", out value)) messageBoxText1 = value;
                            string value2 = "";
                            if (Lang.TryGetValue("9802", out value2)) messageBoxCaption = value2;

                            MessageBoxResult messageBoxResult = Microsoft.Windows.Controls.MessageBox.Show(messageBoxText1, messageBoxCaption, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                            // On Cancel the window stays open, so while minimized the tray icon
                            // hidden above is made visible again.
                            if (messageBoxResult == MessageBoxResult.Cancel && WindowState == WindowState.Minimized)
                            {
                                ni.Visible = true;
                            }
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                SaveTransactions(documentFileName);
                            }
                            if (messageBoxResult == MessageBoxResult.Cancel)
                            {
                                // Setting e.Cancel keeps the window open.
                                e.Cancel = true;
                            }
                        }
                    }

                    // Layout, window sizes, the recent list and backups are persisted and
                    // undo/redo data is removed whenever IsStartWinClose is false, whatever the
                    // answer to the save prompt.
                    SaveActualProgramLayout();
                    SaveLay();
                    SaveWinSizes();
                    SaveRecentDocumentList();
                    SaveBackups();

                    DelUndoRedo();
                }
            }
        }

        /// <summary>
        /// Compares the executable's folder with ApplicationData\programFolderName. Any other
        /// location sets isPortableMode, shows a warning and closes the window; a match clears the
        /// flag.
        /// </summary>
        void portableModeCheck()
        {
            if (RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location) != System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + programFolderName)
            {
                isPortableMode = true;

                string messageBoxCaption = "Warning";
                string value = "";
                if (Lang.TryGetValue("9800", out value)) messageBoxCaption = value;

                Microsoft.Windows.Controls.MessageBox.Show("This application cannot be run in portable mode. For portable mode, please upgrade to YourMoneyGuard version. \n\nMore info: www.pro-edition.example", messageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                Close();
            }
            else
            {
                isPortableMode = false;
            }
        }

        /// <summary>
        /// Shows or hides the monthly running-balance chart, then plots MonthlyRunBals as a line
        /// and scales the vertical axis to the data.
        /// </summary>
        private void CreateMonthlyRunBalChart()
        {
            bool allTransactionsWithoutAccName = false;
            // The flag becomes true as soon as any single transaction has an empty Account, not
            // only when every one does.
            foreach (Transact t in Transactions)
            {
                if (t.Account == "")
                {
                    allTransactionsWithoutAccName = true;
                    break;
                }
            }
            // The two conditions are exact opposites, so one branch always runs. The chart shows
            // unless some transaction lacks an account while cboxAcc index 0 is selected; in that
            // case lblNoAcc appears and the running-balance menu items are disabled.
            if (allTransactionsWithoutAccName == false || cboxAcc.SelectedIndex != 0)
            {
                Chart0.Visibility = Visibility.Visible;
                lblNoAcc.Visibility = Visibility.Hidden;
                tblockMonthlyIBalance.Visibility = Visibility.Visible;
                tblockMonthlyEBalance.Visibility = Visibility.Visible;
                mmMRunBal.IsEnabled = true;
                mmvMRunBal.IsEnabled = true;
            }
            if (allTransactionsWithoutAccName == true && cboxAcc.SelectedIndex == 0)
            {
                Chart0.Visibility = Visibility.Hidden;
                lblNoAcc.Visibility = Visibility.Visible;
                tblockMonthlyIBalance.Visibility = Visibility.Hidden;
                tblockMonthlyEBalance.Visibility = Visibility.Hidden;
                mmMRunBal.IsEnabled = false;
                mmvMRunBal.IsEnabled = false;
            }

            // Points are keyed "1", "2", … in MonthlyRunBals order. Min and max are seeded from
            // the first value, so an empty list leaves both at 0 and the series empty.
            List<KeyValuePair<string, int>> monthlyRunningBalances = new List<KeyValuePair<string, int>>();
            int counter = 1;
            decimal maximumValueOfMonthlyRunBal = 0;
            decimal minimumValueOfMonthlyRunBal = 0;

            foreach (decimal n in MonthlyRunBals)
            {
                if (counter == 1) { minimumValueOfMonthlyRunBal = n; maximumValueOfMonthlyRunBal = n; }
                if (n > maximumValueOfMonthlyRunBal) { maximumValueOfMonthlyRunBal = n; }
                if (n < minimumValueOfMonthlyRunBal) { minimumValueOfMonthlyRunBal = n; }

                // Convert.ToInt32 rounds to the nearest even integer on halves, so 2.5 plots as 2
                // and 3.5 as 4. A balance outside the int range throws OverflowException.
                monthlyRunningBalances.Add(new KeyValuePair<string, int>((counter++).ToString(), Convert.ToInt32(n)));
            }

            LAxisX.Visibility = Visibility.Hidden;

            LineSeries lineSeries = new LineSeries();
            lineSeries.DependentValuePath = "Value";
            lineSeries.IndependentValuePath = "Key";
            lineSeries.ItemsSource = monthlyRunningBalances;

            // remove datapoints 
            Style datapointStyle = new Style(typeof(LineDataPoint));
            // A null template removes the point markers so only the line is drawn.
            datapointStyle.Setters.Add(new Setter(LineDataPoint.TemplateProperty, null));
            lineSeries.DataPointStyle = datapointStyle;

            Chart0.Series.Clear();
            Chart0.Series.Add(lineSeries);


            // Scaled bounds get a 5% margin. Multiplying a negative minimum by 1.05 pushes it
            // further down, so both ends gain space.
            decimal marginsForLowValues = Convert.ToDecimal(1.05);
            // Exactly one of the five ranges below applies to any min/max pair. For example, max
            // 200 and min 10 give an axis from 0 to 210.
            if (maximumValueOfMonthlyRunBal > 25 && minimumValueOfMonthlyRunBal >= 0)
            {
                LAxis0.AxisLabelStyle = (Style)FindResource("HighValueAxesStyle");

                LAxis0.Maximum = Convert.ToDouble(maximumValueOfMonthlyRunBal * marginsForLowValues);
                LAxis0.Minimum = 0;
            }
            // For example, max 100 and min -40 give an axis from -42 to 105.
            if (maximumValueOfMonthlyRunBal > 25 && minimumValueOfMonthlyRunBal < 0)
            {
                LAxis0.AxisLabelStyle = (Style)FindResource("HighValueAxesStyle");

                LAxis0.Maximum = Convert.ToDouble(maximumValueOfMonthlyRunBal * marginsForLowValues);
                LAxis0.Minimum = Convert.ToDouble(minimumValueOfMonthlyRunBal * marginsForLowValues);
            }
            // When both extremes lie within ±25, the axis is fixed at -25..25 with the low-value
            // label style. For example, max 10 and min -5 still span -25..25.
            if (maximumValueOfMonthlyRunBal <= 25 && maximumValueOfMonthlyRunBal >= -25 && minimumValueOfMonthlyRunBal <= 25 && minimumValueOfMonthlyRunBal >= -25)
            {
                LAxis0.AxisLabelStyle = (Style)FindResource("LowValueAxesStyle");

                LAxis0.Maximum = 25;
                LAxis0.Minimum = -25;
            }
            // For example, max -10 and min -100 give an axis from -105 to 0.
            if (maximumValueOfMonthlyRunBal <= 0 && minimumValueOfMonthlyRunBal < -25)
            {
                LAxis0.AxisLabelStyle = (Style)FindResource("HighValueAxesStyle");

                LAxis0.Maximum = 0;
                LAxis0.Minimum = Convert.ToDouble(minimumValueOfMonthlyRunBal * marginsForLowValues);
            }
            // For example, max 10 and min -30 give an axis from -31.5 to 10.5.
            if (maximumValueOfMonthlyRunBal > 0 && minimumValueOfMonthlyRunBal < -25)
            {
                LAxis0.AxisLabelStyle = (Style)FindResource("HighValueAxesStyle");

                LAxis0.Maximum = Convert.ToDouble(maximumValueOfMonthlyRunBal * marginsForLowValues);
                LAxis0.Minimum = Convert.ToDouble(minimumValueOfMonthlyRunBal * marginsForLowValues);
            }
        }

        /// <summary>
        /// Rebuilds Lang from LanguageFile, read as UTF-8. Each kept line is expected to look like
        /// `1234 "Some text"`: the key is the text before the first space and the value is the text
        /// between the first and last double quote.
        /// </summary>
        private void LoadLanguageElements()
        {
            Lang.Clear();
            List<string> strings = new List<string>();
            strings.Clear();
            string str = "";

            char[] removeFromEntries = { ' ', '\t' };

            // Lang was just cleared, so these lookups always fall back to the English text.
            if (!File.Exists(LanguageFile))
            {
                string messageBoxText1 = "Unable to access the language file. Please reinstall the program.";
                string messageBoxCaption = "Warning";
                string value = "";
                string value2 = "";

                if (Lang.TryGetValue("0502", out value)) messageBoxText1 = value;
                if (Lang.TryGetValue("9800", out value2)) messageBoxCaption = value2;

                Microsoft.Windows.Controls.MessageBox.Show(messageBoxText1, messageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                try
                {
                    // FileShare.Read allows other readers to open the file at the same time.
                    using (StreamReader reader = new StreamReader(File.Open(LanguageFile, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding.UTF8))
                    {
                        try
                        {
                            while (true)
                            {
                                str = reader.ReadLine();
                                if (str == null) break;
                                if (str == "") continue;
                                if (str.Replace(" ", "").Replace("\r", "").Replace("\n", "").Replace("\t", "") == "") continue;
                                // A line counts as a comment only when ';' is its very first
                                // character; " ;x" is kept because the test runs before trimming.
                                if (str.Length > 0) { if (str[0] == ';') continue; }
                                // Whitespace runs, including tabs inside quoted values, collapse
                                // to one space before trimming.
                                strings.Add(Regex.Replace(str, @"\s+", " ").Trim(removeFromEntries));
                            }
                        }
                        catch (EndOfStreamException) { }
                    }
                }
                catch
                {
                    // Any open or read failure shows the English warning. Lines collected before
                    // the failure are still parsed below.
                    Microsoft.Windows.Controls.MessageBox.Show("Unable to access the language file. Please reinstall the program.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }

            int i = -1;
            int j = -1;
            int k = -1;
            int counter = 0;
            foreach (string s in strings)
            {
                counter = counter + 1;
                i = s.IndexOf(' ');
                j = s.IndexOf('"');
                k = s.LastIndexOf('"');
                // A line is skipped silently when it lacks a space or has fewer than two double
                // quotes.
                if (i != -1 && j != -1 && k != -1 && j != k)
                {
                    // Inner quotes survive: `1234 "Say "hi""` yields the value `Say "hi"`.
                    string x = s.Remove(0, j + 1);
                    k = x.LastIndexOf('"');
                    // Dictionary.Add throws ArgumentException on a repeated key, so the first
                    // value stays and a warning is shown for each later duplicate.
                    try { Lang.Add(s.Remove(i, s.Length - i), x.Remove(k, x.Length - k)); }
                    catch (System.ArgumentException)
                    {
                        string messageBoxText1 = "Error in language file (duplicated id " + s.Remove(i, s.Length - i) + ").";
                        string messageBoxCaption = "Warning";
                        string value = "";
                        if (Lang.TryGetValue("9800", out value)) messageBoxCaption = value;
                        Microsoft.Windows.Controls.MessageBox.Show(messageBoxText1, messageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
        }
    }
}
