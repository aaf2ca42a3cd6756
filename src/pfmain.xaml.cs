/*
 * Handles the main window's tray menu, keyboard shortcuts, menu items and panel toggles, and reads
 * and writes the mobile .mmg text format. Tray actions hide the tray icon while a modal dialog is
 * open. Where the document has a password and AskPWfromSystemTray is set, they show PasswordC
 * first and then check IsPasswordOK. Dialog-driven handlers reset a shared flag (SaveAndAnother,
 * NeedCalUpdatePref, NeedStatUpdatePref) before ShowDialog and read it afterwards to decide
 * whether to loop or to regenerate the visible calendar, statistics or report view. Export writes
 * sectioned UTF-8 lines through DocIO; opening clears the document, parses the sections back,
 * rebuilds recurring transactions and falls back to the previous document when no records were
 * read.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Resources;
using Microsoft.Win32;
using DataGrid = System.Windows.Controls.DataGrid;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;

#endregion

namespace obbevan
{
    /// <summary>
    ///     Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        //Opening the quick event window from the NotifyIcon Context menu
        private void NotifyIcon_MenuItem2_Click(object Sender, EventArgs e)
        {

            // The tray icon is hidden while the modal dialogs below are open; it is shown again
            // after each pass of the loop.
            ni.Visible = false;
            // A password prompt is needed only when the document has a password and
            // AskPWfromSystemTray is set. IsPasswordOK is set true just before PasswordC is shown,
            // so the check below passes unless the flag is false when that dialog closes.
            if (docPW != "" && AskPWfromSystemTray)
            {
                ni.Visible = false;
                IsPasswordOK = true;
                var pwc = new PasswordC { tboxDoc = { Text = RemovePath(documentFileName) }, Owner = this };
                pwc.ShowDialog();
                ni.Visible = true;
            }
            // Repeats the quick event dialog while SaveAndAnother is true after it closes. The
            // flag is cleared at the start of each pass, so another empty dialog appears only if
            // the flag is set again during ShowDialog.
            do
            {
                // Entry is allowed in three cases: the document has no password, the password is
                // not asked for from the tray, or it was asked for and IsPasswordOK is still true.
                if ((docPW != "" && IsPasswordOK && AskPWfromSystemTray) || docPW == "" ||
                (docPW != "" && !AskPWfromSystemTray))
                {
                    SaveAndAnother = false;
                    var dialog = new QEventC();
                    IsTransChange = false;
                    // SaveAllDataToTemp runs and the undo handler is attached before the dialog
                    // opens, so changes made in it reach ToUndoUpdateQEvents.
                    SaveAllDataToTemp();
                    dialog.UndoUpdateFromQEventsS += ToUndoUpdateQEvents;
                    dialog.TransEditWinDate = DateTime.Today;
                    // A width stored in winSizes under the dialog's WinName plus "W" is applied;
                    // with no such entry the dialog keeps its own width.
                    var width = 0.0;
                    if (winSizes.TryGetValue(dialog.WinName + "W", out width))
                    {
                        dialog.Width = width;
                    }
                    dialog.Owner = Window.GetWindow(this);
                    dialog.ShowDialog();
                    // Only the views currently shown are regenerated, so the calendar, statistics
                    // or reports reflect the new event without rebuilding hidden views.
                    if (pfCalendar.Visibility == Visibility.Visible)
                    {
                        btnGenerateCal_Click(this, null);
                    }
                    if (pfStatistics.Visibility == Visibility.Visible)
                    {
                        btnGenerate_Click_1(this, null);
                    }
                    if (pfReports.Visibility == Visibility.Visible)
                    {
                        btnGenerateRep_Click_1(this, null);
                    }
                }

                ni.Visible = true;
            } while (SaveAndAnother);
        }

        //Toggle minimizing the application into the system tray
        private void NotifyIcon_MenuItem3_Click(object Sender, EventArgs e)
        {
            // The flag takes the opposite of the check state before the toggle, which equals the
            // state after it: checked becomes unchecked with MintoSystemTray false, and unchecked
            // becomes checked with MintoSystemTray true.
            if (NotifyIcon_MenuItem3.Checked)
            {
                MintoSystemTray = false;
            }
            else
            {
                MintoSystemTray = true;
            }
            NotifyIcon_MenuItem3.Checked = NotifyIcon_MenuItem3.Checked ? false : true;
        }

        //Opening the calculator
        private void NotifyIcon_MenuItem6_Click(object Sender, EventArgs e)
        {
            ni.Visible = false;
            var calc = new CalculatorC();
            // The stored calculator memory is handed to the new calculator only when it is
            // nonzero; a zero CalcMem leaves the calculator's own memory value.
            if (CalcMem != 0m)
            {
                calc.calccontrol.Memory = CalcMem;
            }
            calc.calccontrol.Focus();
            calc.Owner = this;
            calc.ShowDialog();
            ni.Visible = true;
        }

        //The About Dialog activity
        private void NotifyIcon_MenuItem4_Click(object Sender, EventArgs e)
        {
            ni.Visible = false;
            var about = new AboutC { Owner = Window.GetWindow(this) };
            about.ShowDialog();
            ni.Visible = true;
        }

        //Open (show) main window
        private void NotifyIcon_MenuItem5_Click(object Sender, EventArgs e)
        {
            // This uses the same password check as the quick event entry. Activate is called
            // before and after ShowDialog to bring the prompt and the window to the foreground
            // when opened from the tray.
            if (docPW != "" && AskPWfromSystemTray)
            {
                ni.Visible = false;
                IsPasswordOK = true;
                var pwc = new PasswordC { tboxDoc = { Text = RemovePath(documentFileName) }, Owner = this };
                pwc.Activate();
                pwc.ShowDialog();
                pwc.Activate();
                ni.Visible = true;
            }
            if (docPW == "" || (docPW != "" && IsPasswordOK && AskPWfromSystemTray) ||
                (docPW != "" && !AskPWfromSystemTray))
            {
                // Show together with WindowState.Normal restores a window that was hidden or
                // minimized to the tray. The tray icon is hidden while the main window is visible.
                Show();
                WindowState = WindowState.Normal;
                ni.Visible = false;
            }
        }

        //Check if another application instance is running
        private void PFWindow_Initialized(object sender, EventArgs e)
        {
            // GetProcessesByName includes the current process, so a count above one means another
            // process with the same name is running; this instance then warns and shuts down.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                runOnly1Instance = true;
                Microsoft.Windows.Controls.MessageBox.Show("The application is already running. Check the System tray.",
                                                           "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Hides the main toolbar and records the state in ToolbarVisibility; it does nothing when
        /// tbMain is null.
        /// </summary>
        private void HideToolbar()
        {
            if (tbMain != null)
            {
                tbMain.Visibility = Visibility.Collapsed;
                ToolbarVisibility = false;
            }
          
        }
        /// <summary>
        /// Counterpart of HideToolbar: shows tbMain and sets ToolbarVisibility true, doing nothing
        /// when tbMain is null.
        /// </summary>
        private void ShowToolbar()
        {
            if (tbMain != null)
            {
                tbMain.Visibility = Visibility.Visible;
                ToolbarVisibility = true;
            }

        }

        /// <summary>
        /// The check state is read before it is flipped: a checked item hides the toolbar and
        /// becomes unchecked. F8 also calls this handler, so the shortcut and the menu check mark
        /// stay in step.
        /// </summary>
        private void mmToolbar_Click(object sender, RoutedEventArgs e)
        {
            if (mmToolbar.IsChecked)
            {
                HideToolbar();
            }
            else
            {
                ShowToolbar();
            }
            mmToolbar.IsChecked = mmToolbar.IsChecked ? false : true;
            
        }


        /// <summary>
        /// Collapses the left border, setup border, search grid and monthly statistic grid and
        /// clears OptionsPanelVisibility. Nothing changes unless all seven elements in the
        /// condition exist; gridCalendarSetup itself is left as it is.
        /// </summary>
        private void HideOptionsPanel()
        {
            if (borderSetup != null && gridSearch != null && gridCalendarSetup != null && gridMonthlyStatistic != null && borderChart != null && gridChart != null && gridMonthlyCharts != null)
            {
                borderLeft.Visibility = Visibility.Collapsed;
                borderSetup.Visibility = Visibility.Collapsed;
                gridSearch.Visibility = Visibility.Collapsed;
                gridMonthlyStatistic.Visibility = Visibility.Collapsed;                          
                OptionsPanelVisibility = false;
            }
        }
        /// <summary>
        /// Shows the left border, setup border and search grid. The monthly statistic grid comes
        /// back only if gridCalendarSetup is visible, so it stays hidden where the calendar setup
        /// grid is collapsed.
        /// </summary>
        private void ShowOptionsPanel()
        {

            if (borderSetup != null && gridSearch != null && gridCalendarSetup != null && gridMonthlyStatistic != null && borderChart != null && gridChart != null && gridMonthlyCharts != null)
            {
                borderLeft.Visibility = Visibility.Visible;
                borderSetup.Visibility = Visibility.Visible;
                gridSearch.Visibility = Visibility.Visible;
                OptionsPanelVisibility = true;

                if (gridCalendarSetup.Visibility == Visibility.Visible)
                {
                    gridMonthlyStatistic.Visibility = Visibility.Visible;
                }
            }

        }
        /// <summary>
        /// Uses the same read-then-flip order as mmToolbar_Click; F9 also calls this handler.
        /// </summary>
        private void mmOptionsPanel_Click(object sender, RoutedEventArgs e)
        {
            if (mmOptionsPanel.IsChecked)
            {
                HideOptionsPanel();
            }
            else
            {
                ShowOptionsPanel();
            }

            mmOptionsPanel.IsChecked = mmOptionsPanel.IsChecked ? false : true;                
        }

        //Opening release notes
        private void mmRelease_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from Process.Start for programReleaseNotes is caught and ignored, so
            // nothing is shown.
            try
            {
                Process.Start(programReleaseNotes);
            }
            catch {}
        }

        /// <summary>
        /// Changing this check box makes the generate button visible and enabled; the statistics
        /// are rebuilt only when that button is clicked.
        /// </summary>
        private void cboxTransInStat_Click(object sender, RoutedEventArgs e)
        {
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility  = Visibility.Visible;
        }

        private void PFWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
           // Alt presses arrive as SystemKey, not Key. AltDown stays true until
           // PFWindow_PreviewKeyUp sees Alt released, and the Alt+arrow checks below rely on it.
           if(((e.SystemKey == Key.LeftAlt)) || ((e.SystemKey == Key.RightAlt)))
                {
                AltDown = true;
                return;
                }

            // With Alt held, Left and Right call the calendar's previous and next handlers, but
            // only while the calendar is shown. Otherwise the key falls through to the checks
            // below.
            if (((e.SystemKey == Key.Left)) & AltDown)
                 if (pfCalendar.Visibility == Visibility.Visible)
                {
                    btnTitleCalPrev_Click(this, null);
                    return;
                }

            if (((e.SystemKey == Key.Right)) & AltDown)
                if (pfCalendar.Visibility == Visibility.Visible)
                {
                    btnTitleCalNext_Click(this, null);
                    return;
                }

            // Ctrl+Shift tests come before Ctrl-only tests for the same letter, because the
            // Ctrl-only test masks just Control and would also match Ctrl+Shift. This ordering
            // lets Ctrl+Shift+S reach Save As before the Ctrl+S test would catch it.
            if (((e.Key == Key.S)) && ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) ==
                ((ModifierKeys.Control | ModifierKeys.Shift))))
            {
                mmSaveAs_Click(this, null);
                return;
            }

            if (((e.Key == Key.R)) && ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) ==
                ((ModifierKeys.Control | ModifierKeys.Shift))))
            {
                mmRecurrences_Click(this, null);
                return;
            }

            if (((e.Key == Key.I)) && ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) ==
                ((ModifierKeys.Control | ModifierKeys.Shift))))
            {
                return;
            }

            // Each matched shortcut returns at once, so one key press runs at most one action.
            if (((e.Key == Key.N)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                mmNew_Click(this, null);
                return;
            }

            if (((e.Key == Key.O)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                mmOpen_Click(this, null);
                return;
            }

            if (((e.Key == Key.S)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                mmSave_Click(this, null);
                return;
            }

            if (((e.Key == Key.Q)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                mmQuit_Click(this, null);
                return;
            }

            if (((e.Key == Key.Z) && mmUndo.IsEnabled) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                return;
            }

            if (((e.Key == Key.Y)) && mmRedo.IsEnabled && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                return;
            }

            // F1 and F2 switch to the calendar and statistics views through their menu handlers,
            // passing null event args.
            if (((e.Key == Key.F1)))
            {
                mmCalendar_Click(this, null);
                return;
            }

            if (((e.Key == Key.F2)))
            {
                mmStatistics_Click(this, null);
                return;
            }

            if (((e.Key == Key.F3)))
            {
                return;
            }

            if (((e.Key == Key.F8)))
            {
                mmToolbar_Click(this, null);
                return;
            }

            if (((e.Key == Key.F9)))
            {
                mmOptionsPanel_Click(this, null);
                return;
            }

            // While the calendar is shown, F12 cycles DisplayedCalendarItems through 0, 1, 2 and
            // back to 0, then regenerates the calendar. For example, a value of 2 wraps to 0.
            if (((e.Key == Key.F12)))
                if (pfCalendar.Visibility == Visibility.Visible)
                {
                    if (DisplayedCalendarItems < 2)
                        DisplayedCalendarItems = (byte)(DisplayedCalendarItems + 1);
                    else
                        DisplayedCalendarItems = 0;
                    btnGenerateCal_Click(this, null);
                    return;
                }

            // These Ctrl+Shift tests for A, C and P stay above the Ctrl+P and Ctrl+C tests further
            // down, for the same masking reason as Ctrl+Shift+S.
            if (((e.Key == Key.A)) && ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) ==
                ((ModifierKeys.Control | ModifierKeys.Shift))))
            {
                mmAccounts_Click(this, null);
                return;
            }

            if (((e.Key == Key.C)) && ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) ==
                ((ModifierKeys.Control | ModifierKeys.Shift))))
            {
                mmCategories_Click(this, null);
                return;
            }

            if (((e.Key == Key.P)) && ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) ==
                ((ModifierKeys.Control | ModifierKeys.Shift))))
            {
                mmPayees_Click(this, null);
                return;
            }

            if (((e.Key == Key.L)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                mmLimits_Click(this, null);
                return;
            }

            if (((e.Key == Key.R)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                mmReminders_Click(this, null);
                return;
            }

            if (((e.Key == Key.F)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                mmSearch_Click(this, null);
                return;
            }

            if (((e.Key == Key.I)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                return;
            }

            if (((e.Key == Key.E)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                return;
            }

            if (((e.Key == Key.P)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                tbOptions_Click(this, null);
                return;
            }

            // Alt+T (seen as a SystemKey) or Insert opens the quick transaction dialog. It uses
            // the same SaveAndAnother loop, temp save and stored width as the tray quick event
            // entry.
            if ((e.SystemKey == Key.T && (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt) ||
                (e.Key == Key.Insert))
            {
                do
                {
                    SaveAndAnother = false;
                    var dialog = new QTransC();
                    IsTransChange = false;
                    SaveAllDataToTemp();
                    dialog.UndoUpdateFromQTransS += ToUndoUpdateQTrans;
                    dialog.TransEditWinDate = DateTime.Today;
                    var width = 0.0;
                    if (winSizes.TryGetValue(dialog.WinName + "W", out width))
                    {
                        dialog.Width = width;
                    }
                    dialog.Owner = Window.GetWindow(this);
                    dialog.ShowDialog();
                    // needCalendarUpdateQTransByShortKey is cleared after the refresh, so a later
                    // pass regenerates the calendar only if the flag is set again.
                    if (needCalendarUpdateQTransByShortKey)
                    {
                        btnGenerateCal_Click(this, null);
                        needCalendarUpdateQTransByShortKey = false;
                    }
                } while (SaveAndAnother);
                return;
            }

            if ((e.Key == Key.V) && ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt))
            {
                return;
            }

            // Ctrl+C opens the calculator; this test comes after the Ctrl+Shift+C test.
            if (((e.Key == Key.C)) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                mmCalc_Click(this, null);
                return;
            }
		}


		/// <summary>
		/// Clears AltDown when Alt is released, which ends Alt+arrow calendar navigation.
		/// </summary>
		private void PFWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (((e.SystemKey == Key.LeftAlt)) || ((e.SystemKey == Key.RightAlt)))
            {
                AltDown = false;
                return;
            }
        }

        /// <summary>
        /// Main menu items call the same button handlers as the on-screen buttons, passing null
        /// event args.
        /// </summary>
        private void mmMExpense_Click(object sender, RoutedEventArgs e)
        {
            btnExp_Click(this, null);
        }

        private void mmMIncome_Click(object sender, RoutedEventArgs e)
        {
            btnInc_Click(this, null);
        }

        private void mmMIncExpBal_Click(object sender, RoutedEventArgs e)
        {
            btnBal_Click(this, null);
        }

        /// <summary>
        /// The running balance entry calls the viewbox's mouse-up handler with null args rather
        /// than a button handler.
        /// </summary>
        private void mmMRunBal_Click(object sender, RoutedEventArgs e)
        {
            viewbox_MouseLeftButtonUp(this, null);
        }

        private void mmMLimits_Click(object sender, RoutedEventArgs e)
        {
            btnLim_Click(this, null);
        }

        private void mmMStatistic_Click(object sender, RoutedEventArgs e)
        {
            btnStat_Click(this, null);
        }

        /// <summary>
        /// The mmv items repeat the mm items above, with the same targets.
        /// </summary>
        private void mmvMExpense_Click(object sender, RoutedEventArgs e)
        {
            btnExp_Click(this, null);
        }

        private void mmvMIncome_Click(object sender, RoutedEventArgs e)
        {
            btnInc_Click(this, null);
        }

        private void mmvMIncExpBal_Click(object sender, RoutedEventArgs e)
        {
            btnBal_Click(this, null);
        }

        private void mmvMRunBal_Click(object sender, RoutedEventArgs e)
        {
            viewbox_MouseLeftButtonUp(this, null);
        }

        private void mmvMLimits_Click(object sender, RoutedEventArgs e)
        {
            btnLim_Click(this, null);
        }

        private void mmvMStatistic_Click(object sender, RoutedEventArgs e)
        {
            btnStat_Click(this, null);
        }

        /// <summary>
        /// Any exception from Process.Start for programDownload is caught and ignored, as with the
        /// release notes.
        /// </summary>
        private void mmUpdates_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(programDownload);
            }
            catch {}
        }

        /// <summary>
        /// Maps false to "0" and true to "1".
        /// </summary>
        private string ConvertBoolToString0or1(bool convertedBool)
        {
            if (!convertedBool)
            {
                return "0";
            }
            return "1";
        }

        private void btnCalendarSetup_Click(object sender, RoutedEventArgs e)
        {
            // NeedCalUpdatePref is cleared before CalendarPreferencesC opens, so the calendar is
            // regenerated only when something sets the flag during that dialog.
            NeedCalUpdatePref = false;
            new CalendarPreferencesC { Owner = this }.ShowDialog();
            if (NeedCalUpdatePref)
            {
                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this,null);
            }
        }

        private void btnStatisticSetup_Click(object sender, RoutedEventArgs e)
        {
            // The same pattern is used for statistics, with NeedStatUpdatePref and
            // btnGenerate_Click_1.
            NeedStatUpdatePref = false;
            new StatisticPreferencesC { Owner = this }.ShowDialog();
            if (NeedStatUpdatePref)
            {
                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;
                btnGenerate_Click_1(this, null);
            }
        }
        private void SortingCategories()
        {
            // The items are copied first because the LINQ query is lazy: run over TransCategories
            // itself, it would be read after Clear and yield nothing. The same collection object
            // is then refilled in name order.
            var listPropertiesCategories = new ObservableCollection<TransCat>();
            listPropertiesCategories.Clear();
            foreach (var p in TransCategories)
            {
                listPropertiesCategories.Add(p);
            }

            // orderby uses the default string comparer and is stable, so categories with the same
            // Name keep their previous relative order.
            var sortedPropertiesCategories = from x in listPropertiesCategories
                                             orderby x.Name
                                             select x;

            TransCategories.Clear();
            foreach (var p in sortedPropertiesCategories)
            {
                TransCategories.Add(p);
            }
        }

        private void SortingEventCategories()
        {
            // Uses the same copy, clear and refill steps as SortingCategories, ordering the event
            // category strings themselves.
            var listPropertiesCategories = new ObservableCollection<string>();
            listPropertiesCategories.Clear();
            foreach (string p in EventCategories)
                    {
                listPropertiesCategories.Add(p);
            }

            var sortedPropertiesCategories = from x in listPropertiesCategories
                                             orderby x
                                             select x;

            EventCategories.Clear();
            foreach (var p in sortedPropertiesCategories)
                    {
                EventCategories.Add(p);
            }
        }
        private void SortingAccounts()
        {
            // Uses the same copy, clear and refill steps, ordering Accounts by Name.
            var listPropertiesCategories = new ObservableCollection<Account>();
            listPropertiesCategories.Clear();
            foreach (var p in Accounts)
            {
                listPropertiesCategories.Add(p);
            }

            var sortedPropertiesCategories = from x in listPropertiesCategories
                                             orderby x.Name
                                             select x;

            Accounts.Clear();
            foreach (var p in sortedPropertiesCategories)
            {
                Accounts.Add(p);
            }
        }

        private void cboxReportBy_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            needNotifyDailyInterval = true;
        }

        private void tbSearch_Click(object sender, RoutedEventArgs e)
        {
            mmSearch_Click(this, null);
        }

        private void mmExportAccount_Click(object sender, RoutedEventArgs e)
        {
        }

        private void mmExportPayee_Click(object sender, RoutedEventArgs e)
        {
        }

        private void mmOpenMobile_Click(object sender, RoutedEventArgs e)
        {
            var ofd = new OpenFileDialog();

            // Outside portable mode the dialog starts in the user's Documents folder plus
            // programFolderName; in portable mode it starts in the folder of the running
            // executable.
            if (!isPortableMode)
                ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" +
                    programFolderName;
            else ofd.InitialDirectory = RemoveFileName(Assembly.GetExecutingAssembly().Location);
            ofd.DefaultExt = "*.mmg";
            ofd.Title = "Open Mobile MoneyGuard document";
            ofd.Filter = "Mobile MoneyGuard documents (.mmg)|*.mmg";
                            string mTitle, mMsg, docmsg, doctitle;

            // There are three cases. With unsaved changes the user is asked first; with an
            // unchanged open document the file dialog opens directly; with no document open there
            // is nothing to fall back to if loading fails.
            if (documentFileName != "")
            {
                if (needUpdate)
                {
                    mMsg = "Do you want to save the current document?";
                    mTitle = "Confirmation";


                    docmsg = "";
                    doctitle = "";
                    // Lang supplies translated text by key; when a key is missing, the English
                    // default stays.
                    if (Lang.TryGetValue("0501", out docmsg))
                        mMsg = docmsg;
                    if (Lang.TryGetValue("9802", out doctitle))
                        mTitle = doctitle;

                    MessageBoxResult result = Microsoft.Windows.Controls.MessageBox.Show(mMsg, mTitle, MessageBoxButton.YesNoCancel,
                                                                 MessageBoxImage.Warning);
                    // Cancel or closing the box leaves everything unchanged. Yes saves the current
                    // document before the file dialog opens; No goes on without saving.
                    if (result == MessageBoxResult.Yes || result == MessageBoxResult.No)
                    {
                        if (result == MessageBoxResult.Yes)
                        {
                            SaveTransactions(documentFileName);
                        }
                        if (ofd.ShowDialog() == true)
                        {
                            // The previous name is kept so it can be put back if the mobile file
                            // cannot be loaded. As after Restore backup, the document takes the
                            // desktop extension, so Save writes a new file beside the .mmg file.
                            ReloadingDocumentName = documentFileName;
                            documentFileName = RemoveExtension(ofd.FileName) + "." + documentExtension;

                            Title = documentFileName != ""
                                        ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle
                                        : programNameInWindowTitle + regTextInWindowTitle;
                            DelUndoRedo();
                            LoadMobileDocument(ofd.FileName);
                            // If LoadMobileDocument read no records, the previous file name and
                            // title are restored and the previous document is reloaded.
                            // CanOpenWithoutPassword and saveload are set only for the duration of
                            // that LoadTransactions call.
                            if (!CanLoadDocument)
                            {
                                CanOpenWithoutPassword = true;
                                documentFileName = ReloadingDocumentName;
                                Title = documentFileName != ""
                                ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle
                                : programNameInWindowTitle + regTextInWindowTitle;
                                saveload = true;
                                LoadTransactions();
                                saveload = false;
                                CanOpenWithoutPassword = false;
                            }
                        }
                    }
                }
                else if (ofd.ShowDialog() == true)
                {
                    // This is the same load and fallback as above, without the save question.
                    ReloadingDocumentName = documentFileName;
                    documentFileName = RemoveExtension(ofd.FileName) + "." + documentExtension;

                    Title = documentFileName != ""
                                ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle
                                : programNameInWindowTitle + regTextInWindowTitle;
                    DelUndoRedo();
                    LoadMobileDocument(ofd.FileName);
                    if (!CanLoadDocument)
                    {
                        CanOpenWithoutPassword = true;
                        documentFileName = ReloadingDocumentName;
                        Title = documentFileName != ""
                        ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle
                        : programNameInWindowTitle + regTextInWindowTitle;
                        saveload = true;
                        LoadTransactions();
                        saveload = false;
                        CanOpenWithoutPassword = false;
                    }
                }
            }
            else
            {
                if (ofd.ShowDialog() == true)
                {
                    // With no previous document there is no fallback, so a file that yields no
                    // records stays open as an empty document.
                    documentFileName = RemoveExtension(ofd.FileName) + "." + documentExtension;
                    Title = documentFileName != ""
                                ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle
                                : programNameInWindowTitle + regTextInWindowTitle;
                    DelUndoRedo();
                    LoadMobileDocument(ofd.FileName);
                }
            }
            // Statistics and reports are regenerated if they are visible; the calendar was already
            // rebuilt at the end of LoadMobileDocument.
            if (pfStatistics.Visibility == Visibility.Visible)
            {
                btnGenerate_Click_1(this, null);
            }
            if (pfReports.Visibility == Visibility.Visible)
            {
                btnGenerateRep_Click_1(this, null);
            }

        }

        /// <summary>
        /// Reads a UTF-8 text file split into sections by exact header lines. The current document
        /// is cleared first, so only the opened document's items are in the collections.
        /// </summary>
        private void LoadMobileDocument(string mobileFileName)
        {
            ClearDocumentData();
            // FileShare.ReadWrite lets the file open while another process has it open for
            // writing. StreamReader with Encoding.UTF8 detects and skips a byte order mark, such
            // as the one the export's UTF-8 writer emits, so the first header still matches
            // exactly.
            using (var file = new StreamReader(File.Open(mobileFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8))
            {
                string line;
                string mode = "";
                while ((line = file.ReadLine()) != null)
                {
                    // Blank or whitespace-only lines are skipped in every section.
                    if (String.IsNullOrWhiteSpace(line)) continue;

                    // Headers must match exactly, including case and spacing, so "[accounts]" or "
                    // [Accounts]" is read as a data row of the current section. Lines before the
                    // first header have mode "" and match no case, so they are dropped.
                    if (line == "[Parameters]" ||
                        line == "[Currencies]" ||
                        line == "[Exchange Rates]" ||
                        line == "[Accounts]" ||
                        line == "[Payees]" ||
                        line == "[Limits]" ||
                        line == "[Transactions]" ||
                        line == "[Transaction Categories]" ||
                        line == "[Recurrences]" ||
                        line == "[Events]" ||
                        line == "[Event Categories]")
                    {
                        mode = line;
                        continue;
                    }

                    switch (mode)
                    {
                        case "[Parameters]":
                            // Parameter lines go to DocIO.ConvertToAppParameters without a prior
                            // check.
                            DocIO.ConvertToAppParameters(line);
                            break;

                        case "[Currencies]":
                            // Every other section checks the line with its CanConvert method
                            // first; rows that fail are dropped and reading continues.
                            if (DocIO.CanConvertDocLinetoCurrency(line))
                                Currencies.Add(DocIO.ConvertDocLinetoCurrency(line));
                            break;

                        case "[Exchange Rates]":
                            if (DocIO.CanConvertDocLinetoExchangeRate(line))
                                ERates.Add(DocIO.ConvertDocLinetoExchangeRate(line));
                            break;

                        case "[Accounts]":
                            if (DocIO.CanConvertDocLinetoAccount(line))
                                Accounts.Add(DocIO.ConvertDocLinetoAccount(line));
                            break;

                        case "[Payees]":
                            if (DocIO.CanConvertDocLinetoPayee(line))
                                Payees.Add(DocIO.ConvertDocLinetoPayee(line));
                             break;

                        case "[Limits]":
                            if (DocIO.CanConvertDocLinetoLimit(line))
                                Limits.Add(DocIO.ConvertDocLinetoLimit(line));
                            break;

                        case "[Transactions]":
                            if (DocIO.CanConvertDocLinetoTransact(line))
                                Transactions.Add(DocIO.ConvertDocLinetoTransact(line));
                            break;

                        case "[Transaction Categories]":
                            if (DocIO.CanConvertDocLinetoTransCat(line))
                                TransCategories.Add(DocIO.ConvertDocLinetoTransCat(line));
                            break;

                        case "[Recurrences]":
                            if (DocIO.CanConvertDocLinetoRecurrence(line))
                                Recurrences.Add(DocIO.ConvertDocLinetoRecurrence(line));
                            break;

                        case "[Events]":
                             if (DocIO.CanConvertDocLinetoEvent(line))
                                Events.Add(DocIO.ConvertDocLinetoEvent(line));
                             break;

                        case "[Event Categories]":
                             if (DocIO.CanConvertDocLinetoEventCat(line))
                                EventCategories.Add(DocIO.ConvertDocLinetoEventCat(line));
                             break;
                    }
                 }
            }
            // As after the 2.7.0 loader and LoadTransactions: the recurrences' transactions are
            // generated, the document counts as loaded if a record was read (otherwise the callers
            // go back to the previous document) and the calendar and totals are rebuilt.
            foreach (var item in Recurrences)
                DocProcessing.AddRecurrenceToTrans(item.No, true);
            // Parameters are not counted, so a file with only [Parameters] rows gives a total of 0
            // and CanLoadDocument false. The sum is taken after the recurrence transactions were
            // added.
            CanLoadDocument = Currencies.Count + ERates.Count + Accounts.Count + Payees.Count + Limits.Count +
                              Transactions.Count + TransCategories.Count + Recurrences.Count + Events.Count +
                              EventCategories.Count > 0;
            IsLoadDoc();
            LoadDocDataToControls();
            LoadToComboBoxReportTrends();
            // The type selector is reset to its first entry before the calendar is rebuilt.
            cboxType.SelectedIndex = 0;
            btnGenerateCal_Click(this, null);
        }

        private void mmExportMobile_Click(object sender, RoutedEventArgs e)
        {
            var sfd = new SaveFileDialog();
            sfd.DefaultExt = ".mmg";
            sfd.Title = "Export to Mobile format";
            sfd.Filter = "Mobile MoneyGuard documents (.mmg)|*.mmg";

            if (sfd.ShowDialog() == true)
            {
                StreamWriter file;
                // With append false, an existing file is replaced. If the writer cannot be
                // created, the exception message is shown under a localized title and nothing is
                // written.
                try { file = new StreamWriter(sfd.FileName, false, Encoding.UTF8); }
                catch (Exception ex)
                {
                    string warning = "Warning";
                    string str;
                    if (Lang.TryGetValue("9800", out str)) warning = str;
                    Microsoft.Windows.Controls.MessageBox.Show(ex.Message, warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // The [Parameters] header is written with no rows after it, so the loader reads no
                // parameter lines from an exported file.
                file.WriteLine("[Parameters]");

                // Sections are written in the same order as the headers the loader accepts, and
                // each header is written even when its collection is empty.
                file.WriteLine("[Currencies]");
                foreach (var x in Currencies)
                {
                    file.WriteLine(DocIO.CurrencyToString(x));
                }

                file.WriteLine("[Exchange Rates]");

                foreach (var x in ERates)
                {
                    file.WriteLine(DocIO.ExchangeRateToString(x));
                }

                file.WriteLine("[Accounts]");
                foreach (var x in Accounts)
                {
                     file.WriteLine(DocIO.AccountToString(x));
               }

                file.WriteLine("[Payees]");
                foreach (var x in Payees)
                {
                    file.WriteLine(DocIO.PayeeToString(x));
                }

                file.WriteLine("[Limits]");
                foreach (var x in Limits)
                {
                    file.WriteLine(DocIO.LimitToString(x));
                }

                file.WriteLine("[Transactions]");
                foreach (var x in Transactions)
                        {
                    // Only rows with RTransNo 0 that are not in a transfer category are written;
                    // the loader rebuilds recurring transactions from [Recurrences] through
                    // AddRecurrenceToTrans.
                    if (x.RTransNo == 0 && !IsTransferCategory(x.Category, x.IE))
                    {
                        file.WriteLine(DocIO.TransactToString(x));
                    }
                }

                file.WriteLine("[Transaction Categories]");
                foreach (var x in TransCategories)
                    {
                    // Transfer categories are left out, as are recurrences whose base transaction
                    // uses one. Both are checked through IsTransferCategory, with the category's
                    // type or the transaction's IE.
                    if (!IsTransferCategory(x.Name, x.CategoryType))
                        {
                        file.WriteLine(DocIO.TransCatToString(x));
                    }
                }

                file.WriteLine("[Recurrences]");
                foreach (var x in Recurrences)
                {
                    if (!IsTransferCategory(x.BTrans.Category, x.BTrans.IE))
                    {
                        file.WriteLine(DocIO.RecurrenceToString(x));
                    }
                }

                file.WriteLine("[Events]");
                foreach (var x in Events)
                        {
                    file.WriteLine(DocIO.EventToString(x));
                }

                file.WriteLine("[Event Categories]");
                foreach (var x in EventCategories)
                    {
                    file.WriteLine(DocIO.EventCatToString(x));
                }

                // Close flushes the buffered lines to the file and releases it.
                file.Close();
                }
            }
        }

}
