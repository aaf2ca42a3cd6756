/*
 * Builds the main window of a finance program that tracks accounts, payees, transactions and
 * events. The constructor shows the calendar view, hides the statistics and report views, works
 * out where the settings files live, loads the layout and sets each view's date range to one
 * calendar month. A tray icon with a localized context menu is wired up here; double-clicking it
 * can ask for the document password before the window comes back. Callbacks from the calendar,
 * limit, quick-entry and options windows re-enable the generate buttons, name the change and store
 * an undo snapshot, or refresh the monthly totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Windows.Threading;
using System.Reflection;
using System.Windows.Forms.VisualStyles;
using System.Security.AccessControl;
using System.IO.Compression;
using System.Security.Permissions;
using System.Windows.Xps.Packaging;
using Microsoft.Win32;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Documents.Serialization;
using System.Windows.Xps.Serialization;
using System.Windows.Documents.Serialization;
using System.Printing;
namespace obbevan
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // InitializeComponent must run first: every named element touched below, such as
            // gridCalendarSetup and pfCalendar, is only created by it.
            InitializeComponent();
            // NotifyIconSetup reads MintoSystemTray and the Lang texts at this moment, so the tray
            // menu shows whatever those hold when the constructor runs.
            VersionSetup();
            NotifyIconSetup();


            // Start-up view: the calendar page and its monthly summary are visible, while the
            // statistics and reports pages, including the report grid inside pfReports, stay
            // hidden until chosen.
            this.gridCalendarSetup.Visibility = System.Windows.Visibility.Visible;
            this.gridMonthlyStatistic.Visibility = System.Windows.Visibility.Visible;
            this.gridStatisticsSetup.Visibility = System.Windows.Visibility.Hidden;
            this.gridReportsSetup.Visibility = System.Windows.Visibility.Hidden;
            this.pfCalendar.Visibility = System.Windows.Visibility.Visible;
            this.borderCalendarTitle.Visibility = System.Windows.Visibility.Visible;
            this.pfStatistics.Visibility = System.Windows.Visibility.Hidden;
            this.pfReports.Visibility = System.Windows.Visibility.Hidden;
            this.pfReports.gridRep.Visibility = System.Windows.Visibility.Hidden;
            // setFileNames branches on isPortableMode, so this check must come before it.
            this.portableModeCheck();
            // Turns the bare settings file names into full paths. It prefixes the fields in place,
            // so it must run exactly once; a second call would prepend the folder again.
            setFileNames();
            // Runs after setFileNames, so any use of the settings paths in it sees the full paths
            // and not the bare names.
            this.LoadActualProgramLayout();

            // Both ranges span the whole month of BaseDateforLayout: the first day, and the first
            // day of the next month minus one day. For January 2012 that gives 2012-01-01 to
            // 2012-01-31; for February 2012 it gives 2012-02-29, since AddDays(-1) handles month
            // length and leap years.
            pfStatistics.baseDate = new DateTime(this.BaseDateforLayout.Year, this.BaseDateforLayout.Month, 1);
            pfStatistics.endDate = new DateTime(this.BaseDateforLayout.Year, this.BaseDateforLayout.Month, 1).AddMonths(1).AddDays(-1);
            pfReports.beginDate = new DateTime(this.BaseDateforLayout.Year, this.BaseDateforLayout.Month, 1);
            pfReports.endDate = new DateTime(this.BaseDateforLayout.Year, this.BaseDateforLayout.Month, 1).AddMonths(1).AddDays(-1);
        }
        private double thisHeightSave;
        private double thisWidthSave;
        private double thisTopSave;
        private double thisLeftSave;
        private WindowState thisWindowStateSave;
        /// <summary>
        /// Public and not read anywhere in this class, so whatever reads it lies outside this
        /// class.
        /// </summary>
        public bool runOnly1Instance = false; // true: runs only one instance; false: runs more instances

        #region save&load
        /// <summary>
        /// Unlike the settings names below, this one is never prefixed by setFileNames.
        /// </summary>
        private string documentFileName = ""; // automatic creating according to few parameters
        private string documentFileNameSave = ""; // temp save file for restoring data if needed
        private string layoutFileName = "Layout.dat";
        private string sampleFileName = "Sample.ymg";
        private string firstRunFile = "F.dat";
        private string startSetupFileName = "Start.dat";
        private string winSizesFileName = "WinS.dat";
        private string recentDocumentsFileName = "Recent.dat";
        /// <summary>
        /// The extension fields are stored without a leading dot.
        /// </summary>
        private string documentExtension = "ymg";
        private string backupExtension = "b00";
        private string lastLoadedBackupExtension = "ymglast";
        private string anonymousExtension = "ymga";
        public static bool needUpdate = false;
        private bool fromProgram = false;
        #endregion

        // Setting basedate for Calendar & Statistics & Report. DateTime.Now can be used during creation versions,
        // DateTime.Now will be the center month of these three information screens
        private DateTime BaseDateforLayout = new DateTime(2012, 1, 1);

        /// <summary>
        /// The static fields below are shared by every MainWindow instance and by any other class
        /// that reads them.
        /// </summary>
        public static DateTime GeneratedCalendarMonth;

        public static string GeneratedCalendarAccount;
        public static string AccountStat; 
        public static string AccountRep;
        public static string PayeeRep;


        public static bool activatedOK = false;
        public static bool activatedOK0 = false;

        /// <summary>
        /// Filled elsewhere in the class; this starts as an empty list, and the two indexes below
        /// start at -1, meaning no selection.
        /// </summary>
        private List<int> cBoxTypeSelectedTypes = new List<int>();

        private int cboxTypeSelectedIndexTrend = -1;
        private int cboxTypeSelectedIndexTotal = -1;

        /// <summary>
        /// Static chart toggles and type selection, starting with all toggles off and no type
        /// chosen (-1).
        /// </summary>
        public static bool tbtnLinesS = false;
        public static bool tbtnColumnsS = false;
        public static int cboxTypeS = -1;
        public static bool tbtnTrendsS = false;
        public static bool tbtnTotalS = false;

        #region variables and parameters for calendar zooming
        private bool AltDown = false;
        private int calendarZoom = 0; // zoom from 0 to 7 
        
        #endregion
        #region variables for saving file versions we loaded, and programversionnumber compare
        private string SavedFileProgramVersionNumber = "";
        private string SavedLayoutFileProgramVersionNumber = ""; // when layoutfile is loaded, this is the Layout's programversionnumber

        private string SavedLastSearchConfigFileVersionNumber = ""; // when LastSearchConfig file is loaded, this is the LastSearchConfig's programversionnumber
        #endregion
        #region Daily intervals notifier variables and parameters
        private bool needNotifyDailyInterval = false;
        private bool IsStartWinLoop = false;
        #endregion
        #region Backup variables and parameters
        private int needBackup = 0;
        #endregion
        #region FromRightData
        private bool saveload = false; // true: save; false: load
        #endregion
        #region Notification to database structures
        /// <summary>
        /// Each flag's trailing comment is the language key of the field it refers to; most start
        /// false, but the initial balance starts true.
        /// </summary>
        public static bool cboxAccountDescription = false; // 0039 Description
        public static bool cboxAccountInitialBalance = true; // 0041 Initial balance
        public static bool cboxAccountNotes = false; // 0046 Note
        public static bool cboxPayeeDescription = false; // 0056 Description
        public static bool cboxPayeeWeb = false; // 0168 Web
        public static bool cboxPayeeEmail = false; // 0169 Email
        public static bool cboxPayeeAddress = false; // 0170 Address
        public static bool cboxPayeePhone = false; // 0171 Phone
        public static bool cboxPayeeNotes = false; // 0046 Note
        public static bool cboxCategoriesName = false; // 0097 Category
        public static bool cboxLimitAmount = false; // 0194 Limit amount
        public static bool cboxTransDescription = false; // 0039 Description
        public static bool cboxTransAmount = false; // 0018 Amount
        public static bool cboxTransNotes = false; // 0046 Note
        public static bool cboxEventSubject = false; // 0152 Subject
        public static bool cboxEventWhere = false; // 0153 Where
        public static bool cboxEventNotes = false; // 0046 Note
        #endregion
        #region  DocumentString01 to 10
        /// <summary>
        /// General-purpose document slots; the trailing key shows which field each slot carries,
        /// and the slots marked NOT USED are unused.
        /// </summary>
        public static string DocumentString01 = ""; // 0039 Description
        public static string DocumentString02 = ""; // 0168 Web
        public static string DocumentString03 = ""; // 0169 Email
        public static string DocumentString04 = ""; // 0170 Address
        public static string DocumentString05 = ""; // 0171 Phone
        public static string DocumentString06 = ""; // 0203 Due date
        public static string DocumentString07 = ""; // 0152 Subject
        public static string DocumentString08 = ""; // 0153 Where
        public static string DocumentString09 = ""; // 0046 Note
        public static string DocumentString10 = ""; // *NOT USED*
        #endregion
        #region  DocumentInt01 to 10
        public static int DocumentInt01 = 0; // 0215 RecEvery
        public static int DocumentInt02 = 0; // 0097 Category cascade level
        public static int DocumentInt03 = 0; // 0217 RecNr
        public static int DocumentInt04 = 0; // 0203 Due date
        public static int DocumentInt05 = 0; // *NOT USED*
        public static int DocumentInt06 = 0; // 0569 Check No.
        public static int DocumentInt07 = 0; // 0096 Transfer
        public static int DocumentInt08 = 0; // *NOT USED*
        public static int DocumentInt09 = 0; // *NOT USED*
        public static int DocumentInt10 = 0; // *NOT USED*
        #endregion
        #region  DocumentDecimal01 to 10
        public static decimal DocumentDecimal01 = 0; // 0211 RecEndsAfter
        public static decimal DocumentDecimal02 = 0; // 0041 Initial balance
        public static decimal DocumentDecimal03 = 0; // 0194 Limit amount
        public static decimal DocumentDecimal04 = 0; // 0018 Amount
        public static decimal DocumentDecimal05 = 0; // *NOT USED*
        public static decimal DocumentDecimal06 = 0; // *NOT USED*
        public static decimal DocumentDecimal07 = 0; // *NOT USED*
        public static decimal DocumentDecimal08 = 0; // *NOT USED*
        public static decimal DocumentDecimal09 = 0; // *NOT USED*
        public static decimal DocumentDecimal10 = 0; // *NOT USED*
        #endregion

        /// <summary>
        /// Defaults for the display and tray options; being static, one set of values holds for the
        /// whole process.
        /// </summary>
        public static bool ShowTransactionsInCalendar = // 0651 Show transactions in Calendar
        
            true; 
        public static bool ShowEventsInCalendar = // 0652 Show events in Calendar
        
            true; 
        /// <summary>
        /// Read when the tray icon is double-clicked, not at setup, so a change takes effect at the
        /// next double-click.
        /// </summary>
        public static bool AskPWfromSystemTray = // 0653 Ask the password when open the program
        
            true; 
        /// <summary>
        /// Copied into the tray menu's check mark once, in NotifyIconSetup, so a later change to
        /// this field does not move that check mark.
        /// </summary>
        public static bool MintoSystemTray = // 0654 Minimize to System Tray
        
            false; 
        public static bool StartSystemTray = // 0655 Start to System Tray
        
            false; 
        public static bool ClosingSystemTray = // 0656 Close to System Tray
        
            false; 
        public static bool AutocompleteInput = // 0800 Autocomplete for transactions
        
            false; 
        public static bool DynamicSearchResults = // 0801 Reports dynamically follows the Calendar
        
            true; 
        #region Notifier variables
        /// <summary>
        /// Created with the window but given no menu, icon or handlers until NotifyIconSetup runs.
        /// </summary>
        private System.Windows.Forms.NotifyIcon ni = new System.Windows.Forms.NotifyIcon();

        #endregion

        #region Transactions lists

        /// <summary>
        /// All lists start empty; the window fills them later.
        /// </summary>
        private ObservableCollection<Transact> Transactions_A = new ObservableCollection<Transact>();

        private ObservableCollection<TransCat> TransCategories_A = new ObservableCollection<TransCat>();
        private ObservableCollection<Recurrence> Recurrences_A = new ObservableCollection<Recurrence>();
        private ObservableCollection<Account> Accounts_A = new ObservableCollection<Account>();
        private ObservableCollection<Payee> Payees_A = new ObservableCollection<Payee>();
        private ObservableCollection<Limit> Limits_A = new ObservableCollection<Limit>();
        private ObservableCollection<Event> Events_A = new ObservableCollection<Event>();
        private ObservableCollection<string> EventCategories_A = new ObservableCollection<string>();

        #endregion

        #region Version variables

        private bool mayGenerateReport = false;

        private string programNameInWindowTitle = "YourMoneyGuard"; 

        private string regTextInWindowTitle = "";

        /// <summary>
        /// Holds the DateTimeFormatInfo of the thread's culture at construction time; changing the
        /// culture later does not change what this field refers to.
        /// </summary>
        System.Globalization.DateTimeFormatInfo cultInfo = System.Globalization.DateTimeFormatInfo.CurrentInfo;

        #endregion
        #region Notifier Elements
/// <summary>
/// The item numbers in these names differ from the display order; the Index values set in
/// NotifyIconSetup decide where each item appears.
/// </summary>
System.Windows.Forms.ContextMenu  NotifyIcon_ContextMenu;
System.Windows.Forms.MenuItem NotifyIcon_MenuItem0;
System.Windows.Forms.MenuItem NotifyIcon_MenuItem1;
System.Windows.Forms.MenuItem NotifyIcon_MenuItem2;
System.Windows.Forms.MenuItem NotifyIcon_MenuItem3;
System.Windows.Forms.MenuItem NotifyIcon_MenuItem4;
System.Windows.Forms.MenuItem NotifyIcon_MenuItem5;
System.Windows.Forms.MenuItem NotifyIcon_MenuItem6;
#endregion

        /// <summary>
        /// Builds the tray icon's context menu and double-click behaviour. It is called from the
        /// constructor after InitializeComponent and does not make the icon visible.
        /// </summary>
        public void NotifyIconSetup()
        {
            // English fallbacks; each is replaced only when Lang holds an entry for the matching
            // key, so a missing key leaves the English text.
            string textMinimize = "Minimize to System tray";
            string textAddTransaction = "Add new transaction";
            string textAddEvent = "Add new event";
            string textCalculator = "Calculator";
            string textAbout = "About...";
            string textExit = "Exit";
            string langValue = "";
            if (Lang.TryGetValue("2021", out langValue)) textMinimize = langValue;
            if (Lang.TryGetValue("2308", out langValue)) textAddTransaction = langValue;
            if (Lang.TryGetValue("2327", out langValue)) textAddEvent = langValue;
            if (Lang.TryGetValue("2100", out langValue)) textCalculator = langValue;
            if (Lang.TryGetValue("0294", out langValue)) textAbout = langValue;
            if (Lang.TryGetValue("0208", out langValue)) textExit = langValue;

            NotifyIcon_ContextMenu = new System.Windows.Forms.ContextMenu();
            NotifyIcon_MenuItem0 = new System.Windows.Forms.MenuItem();
            NotifyIcon_MenuItem1 = new System.Windows.Forms.MenuItem();
            NotifyIcon_MenuItem2 = new System.Windows.Forms.MenuItem();
            NotifyIcon_MenuItem3 = new System.Windows.Forms.MenuItem();
            NotifyIcon_MenuItem4 = new System.Windows.Forms.MenuItem();
            NotifyIcon_MenuItem5 = new System.Windows.Forms.MenuItem();
            NotifyIcon_MenuItem6 = new System.Windows.Forms.MenuItem();
            // AddRange puts the items in variable order 0 to 6; the Index assignments below then
            // reorder them to: title, minimize, add transaction, add event, calculator, about,
            // exit.
            NotifyIcon_ContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { NotifyIcon_MenuItem0, NotifyIcon_MenuItem1, NotifyIcon_MenuItem2, NotifyIcon_MenuItem3, NotifyIcon_MenuItem4, NotifyIcon_MenuItem5, NotifyIcon_MenuItem6 });

            NotifyIcon_MenuItem0.Index = 0;
            NotifyIcon_MenuItem0.Text = "FreeMoneyGuard";
            NotifyIcon_MenuItem0.Click += new EventHandler(NotifyIcon_MenuItem5_Click);

            // The check mark reflects MintoSystemTray as it is now.
            NotifyIcon_MenuItem3.Checked = MintoSystemTray;
            NotifyIcon_MenuItem3.Index = 1;
            NotifyIcon_MenuItem3.Text = textMinimize;
            NotifyIcon_MenuItem3.Click += new EventHandler(NotifyIcon_MenuItem3_Click);

            NotifyIcon_MenuItem1.Index = 2;
            NotifyIcon_MenuItem1.Text = textAddTransaction;
            NotifyIcon_MenuItem1.Click += new EventHandler(NotifyIcon_MenuItem1_Click);

            NotifyIcon_MenuItem2.Index = 3;
            NotifyIcon_MenuItem2.Text = textAddEvent;
            NotifyIcon_MenuItem2.Click += new EventHandler(NotifyIcon_MenuItem2_Click);

            NotifyIcon_MenuItem6.Index = 4;
            NotifyIcon_MenuItem6.Text = textCalculator;
            NotifyIcon_MenuItem6.Click += new EventHandler(NotifyIcon_MenuItem6_Click);

            NotifyIcon_MenuItem4.Index = 5;
            NotifyIcon_MenuItem4.Text = textAbout;
            NotifyIcon_MenuItem4.Click += new EventHandler(NotifyIcon_MenuItem4_Click);

            NotifyIcon_MenuItem5.Index = 6;
            NotifyIcon_MenuItem5.Text = textExit;
            NotifyIcon_MenuItem5.Click += new EventHandler(NotifyIcon_MenuItem0_Click);

            // The menu is attached before the icon is loaded, so a failed icon load below still
            // leaves the menu in place.
            ni.ContextMenu = NotifyIcon_ContextMenu;
            try
            {
                // A relative path, so the file is looked up from the process's current working
                // directory, not necessarily from the program folder.
                ni.Icon = new System.Drawing.Icon("fmg.ico");
            }
            catch
            {
                // If the icon cannot be loaded, the user gets a localized warning and setup goes
                // on, leaving the icon unset.
                string message = "Unable access to the Logo file.";
                string caption = "Warning";
                string langText = "";
                if (Lang.TryGetValue("0508", out langText)) message = langText;
                if (Lang.TryGetValue("9800", out langText)) caption = langText;
                Microsoft.Windows.Controls.MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            // Restores the window from the tray. A password prompt is shown only when the document
            // has a password (docPW not empty) and AskPWfromSystemTray is on.
            ni.DoubleClick += (object sender, EventArgs args) =>
            {
                if (docPW != "" && AskPWfromSystemTray)
                {
                    // The tray icon is hidden while the modal dialog is open and shown again
                    // after, so it cannot be double-clicked a second time during the prompt.
                    ni.Visible = false;
                    // Set to true before the dialog opens; the check below reads it after
                    // ShowDialog returns, so whatever value it holds then decides whether the
                    // window is restored.
                    IsPasswordOK = true;
                    PasswordC passwordWindow = new PasswordC();
                    passwordWindow.tboxDoc.Text = RemovePath(documentFileName);
                    passwordWindow.Owner = this;
                    passwordWindow.Activate();
                    passwordWindow.ShowDialog();
                    passwordWindow.Activate();
                    ni.Visible = true;
                }
                // Because && binds tighter than ||, this is true when there is no password, or
                // when there is one and IsPasswordOK is true, or when AskPWfromSystemTray is off.
                // For example, a password with asking turned off restores the window without a
                // prompt.
                if (docPW == "" || (docPW != "" && IsPasswordOK || !AskPWfromSystemTray))
                {
                    // Shows the window, puts it back to Normal state and hides the tray icon
                    // again.
                    this.Show();
                    this.WindowState = WindowState.Normal;
                    ni.Visible = false;
                }
            };
        }

        /// <summary>
        /// Copies the five monthly figures computed by pfCalendar into their text blocks as
        /// formatted currency, then rebuilds the running-balance chart from the same data.
        /// </summary>
        public void MonthlyStatisticsUpdate(CalendarUC sender)
        {
            tblockMonthlyIBalance.Text = CurrencyToString(pfCalendar.monthlyIBalance);
            tblockMonthlyIncome.Text = CurrencyToString(pfCalendar.monthlyIncome);
            tblockMonthlyExpense.Text = CurrencyToString(pfCalendar.monthlyExpense);
            tblockMonthlyBalance.Text = CurrencyToString(pfCalendar.monthlyBalance);
            tblockMonthlyEBalance.Text = CurrencyToString(pfCalendar.monthlyEBalance);
            CreateMonthlyRunBalChart();
        }

        public void ToSaveAllDataToTempFromLim(Statistics2 sender)
        {
            SaveAllDataToTemp();
        }

        /// <summary>
        /// Unlike the calendar and quick-entry handlers, this re-enables only btnGenerate and
        /// leaves btnGenerateRep as it is.
        /// </summary>
        public void ToUndoUpdateFromMLim(Statistics2 sender)
        {
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = System.Windows.Visibility.Visible;
            // ChangeType is set before SaveAllDataToUndo runs, so that call sees the new label.
            ChangeType = "Edit monthly limits";
            SaveAllDataToUndo();
        }

        /// <summary>
        /// Enables and shows both the statistics and report generate buttons, labels the change as
        /// a transaction edit, then saves an undo snapshot.
        /// </summary>
        public void ToUndoUpdate3(CalendarUC sender)
        {
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = System.Windows.Visibility.Visible;
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = System.Windows.Visibility.Visible;
            ChangeType = "Edit transactions";
            SaveAllDataToUndo();
        }

        public void ToUndoUpdateQTrans(QTransC sender)
        {
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = System.Windows.Visibility.Visible;
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = System.Windows.Visibility.Visible;
            ChangeType = "Edit transactions";
            SaveAllDataToUndo();
        }

        /// <summary>
        /// Same steps as ToUndoUpdateQTrans, including the "Edit transactions" label.
        /// </summary>
        public void ToUndoUpdateQEvents(QEventC sender)
        {
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = System.Windows.Visibility.Visible;
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = System.Windows.Visibility.Visible;
            ChangeType = "Edit transactions";
            SaveAllDataToUndo();
        }

        public void ToDataToTemp2(CalendarUC sender)
        {
            SaveAllDataToTemp();
        }

        /// <summary>
        /// Enables and shows all three generate buttons, then runs the calendar generate handler
        /// directly with null event args before the new language elements are loaded and their
        /// texts applied.
        /// </summary>
        public void ToLanguageFileLoad(OptionsWindowC sender)
        {
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = System.Windows.Visibility.Visible;
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = System.Windows.Visibility.Visible;
            btnGenerateCal.IsEnabled = true;
            btnGenerateCal.Visibility = System.Windows.Visibility.Visible;
            // Calls the click handler directly with a null RoutedEventArgs, so that handler must
            // not rely on its event-args parameter.
            btnGenerateCal_Click(this, null);
            LoadLanguageElements();
            SetLanguageText();
        }

        /// <summary>
        /// Turns each settings file name into a full path. In normal mode, settings go under the
        /// user's ApplicationData folder and the sample goes under the Personal (Documents) folder.
        /// In portable mode, both go next to the executable.
        /// </summary>
        private void setFileNames()
        {
            if (!isPortableMode)
            {
                // Example: "Layout.dat" becomes
                // ApplicationData\programFolderName\Settings\Layout.dat, and "Sample.ymg" becomes
                // Personal\programFolderName\Sample.ymg.
                string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + programFolderName + "\\Settings\\";
                string documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + programFolderName + "\\";
                actFileName = appDataFolder + actFileName;
                sampleFileName = documentsFolder + sampleFileName;
                layoutFileName = appDataFolder + layoutFileName;
                startSetupFileName = appDataFolder + startSetupFileName;
                firstRunFile = appDataFolder + firstRunFile;
                winSizesFileName = appDataFolder + winSizesFileName;
                recentDocumentsFileName = appDataFolder + recentDocumentsFileName;
                // Returning early keeps the portable paths below from being added on top of these.
                return;
            }
            // The folder of the running assembly; settings go in a Settings subfolder there, and
            // the sample file sits directly in that folder.
            string programFolder = RemoveFileName(Assembly.GetExecutingAssembly().Location);
            string settingsFolder = programFolder + "\\Settings\\";
            actFileName = settingsFolder + actFileName;
            sampleFileName = programFolder + "\\" + sampleFileName;
            layoutFileName = settingsFolder + layoutFileName;
            startSetupFileName = settingsFolder + startSetupFileName;
            firstRunFile = settingsFolder + firstRunFile;
            winSizesFileName = settingsFolder + winSizesFileName;
            recentDocumentsFileName = settingsFolder + recentDocumentsFileName;
        }

    }
}
