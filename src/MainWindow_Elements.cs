/*
 * Builds the main window's whole element tree in code, one named field per element, and subscribes
 * the handlers named in it. InitializeComponent first creates every element with its Name and
 * handlers, then nests them with Rows, Line and Place, and finally sets LayoutRootMain as the
 * window's Content. Rows and Line set Grid.Row or Grid.Column before adding a child, so a child's
 * position is fixed by the order it is passed in. Views, title bars and setup grids that share a
 * cell are shown one at a time by switching their Visibility.
 */
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Interop;
using System.Data.SqlClient;
using Microsoft.Win32;
using Microsoft.Windows.Controls;
namespace obbevan
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set to this window itself; the window-level handlers are subscribed through it.
        /// </summary>
        internal MainWindow PFWindow;
        internal Grid LayoutRootMain;
        /// <summary>
        /// Row 0 holds the title bar; row 1 is the star row where the calendar wrapper, the
        /// statistics wrapper and pfReports overlap.
        /// </summary>
        internal Grid gridMainControlData;
        internal Border borderCalendarTitle;
        /// <summary>
        /// The only item of the context menu on borderCalendarTitle.
        /// </summary>
        internal MenuItem CM;
        internal Grid gridCalendarTitle;
        internal Border borderTitleCal;
        internal Button btnTitleCalPrev;
        internal Label lblSelectedMonth;
        internal Button btnTitleCalNext;
        internal Button btnCalReduce;
        internal Button btnCalExpand;
        internal Border borderTitleStat;
        internal Label lblSelectedMonthStat;
        internal Border borderTitleRep;
        internal Label lblSelectedMonthRep;
        internal Button btnReduce;
        internal Button btnExpand;
        internal CalendarUC pfCalendar;
        internal Statistics2 pfStatistics;
        internal Reports pfReports;
        internal Menu menuMain;
        internal MenuItem mmFile;
        internal MenuItem mmNew;
        internal MenuItem mmOpen;
        internal MenuItem mmOpenSample;
        internal MenuItem mmSave;
        internal MenuItem mmSaveAs;
        internal MenuItem mmSaveCal;
        internal MenuItem mmPrintCal;
        internal MenuItem mmOpenMobile;
        internal MenuItem mmExportMobile;
        /// <summary>
        /// Starts disabled.
        /// </summary>
        internal MenuItem mmRecent;
        internal MenuItem mmRecentEmpty;
        internal MenuItem mmRestoreBackup;
        internal MenuItem mmProperties;
        internal MenuItem mmQuit;
        internal MenuItem mmEdit;
        internal MenuItem mmUndo;
        internal MenuItem mmRedo;
        internal MenuItem mmView;
        internal MenuItem mmCalendar;
        internal MenuItem mmStatistics;
        internal MenuItem mmReports;
        internal MenuItem mmvMExpense;
        internal MenuItem mmvMIncome;
        internal MenuItem mmvMIncExpBal;
        internal MenuItem mmvMRunBal;
        internal MenuItem mmvMLimits;
        internal MenuItem mmvMStatistic;
        internal MenuItem mmToolbar;
        internal MenuItem mmOptionsPanel;
        internal MenuItem mmTools;
        internal MenuItem mmAccounts;
        internal MenuItem mmCategories;
        internal MenuItem mmPayees;
        internal MenuItem mmRecurrences;
        internal MenuItem mmLimits;
        internal MenuItem mmReminders;
        internal MenuItem mmSearch;
        internal MenuItem mmImport;
        internal MenuItem mmImportQIF;
        internal MenuItem mmExport;
        internal MenuItem mmExportEvent;
        internal MenuItem mmExportAccount;
        internal MenuItem mmExportPayee;
        internal Separator sepToolsAfterExport;
        internal MenuItem mmOptions;
        internal MenuItem mmCalculators;
        internal MenuItem mmCalc;
        internal MenuItem mmSavCalc;
        internal MenuItem mmLoanCalc;
        internal MenuItem mmMortgageCalc;
        internal MenuItem mmRetirementCalc;
        internal MenuItem mmFutureValueCalc;
        internal MenuItem mmHelpM;
        internal MenuItem mmHelp;
        internal MenuItem mmTT;
        internal MenuItem mmLNG;
        internal MenuItem mmLNGInfo;
        internal MenuItem mmLNGOpenFolder;
        internal MenuItem mmLNGCheck;
        internal MenuItem mmLNGRefresh;
        internal MenuItem mmUpgrade;
        internal MenuItem mmBuy;
        internal MenuItem mmActivation;
        internal MenuItem mmHomepage;
        internal MenuItem mmRelease;
        internal MenuItem mmUpdates;
        internal MenuItem mmSupport;
        internal MenuItem mmAbout;
        internal ToolBar tbMain;
        internal Button tbCalendar;
        internal TextBlock tbCal;
        /// <summary>
        /// Its drop-down shows mmMExpense through mmMStatistic, which have their own handlers apart
        /// from the mmvM items in the View menu.
        /// </summary>
        internal DropDownButton tbMonthlyCharts;
        internal TextBlock textbMonthlyCharts;
        internal MenuItem mmMExpense;
        internal MenuItem mmMIncome;
        internal MenuItem mmMIncExpBal;
        internal MenuItem mmMRunBal;
        internal MenuItem mmMLimits;
        internal MenuItem mmMStatistic;
        internal Button tbStatistics;
        internal TextBlock tbStat;
        internal Button tbReports;
        internal TextBlock tbChart;
        internal Button tbAccounts;
        internal TextBlock tbAcc;
        internal Button tbPayees;
        internal TextBlock tbPay;
        internal Button tbCategories;
        internal TextBlock tbCat;
        internal Button tbRecurrences;
        internal TextBlock tbRec;
        internal Button tbMonthlyLimits;
        internal TextBlock tbLim;
        internal Button tbReminders;
        internal TextBlock tbRem;
        internal Button tbSearch;
        internal TextBlock tbSear;
        internal Button tbOptions;
        internal TextBlock tbOpt;
        internal Separator SepReg;
        internal Button btnRegYMG;
        internal TextBlock tbRegYMG;
        /// <summary>
        /// Sits in column 0 of LayoutRootMain, which has Auto width, beside gridMainControlData in
        /// the star column 1.
        /// </summary>
        internal Grid gridMainControlSetup;
        /// <summary>
        /// Spans every row of gridMainControlSetup in its column 1, forming a strip beside the
        /// panel.
        /// </summary>
        internal Button btnOptionsShowHide;
        /// <summary>
        /// Inserted at child index 0 and spanning all rows, so it is drawn behind the panel's
        /// content in column 0.
        /// </summary>
        internal Border borderLeft;
        internal Border borderSetup;
        internal Grid gridReportsSetup;
        internal TextBlock tblockChartOpt;
        internal Button btnGenerateRep;
        internal TextBlock tblockChartFrom;
        internal Button btnPrevMonth3;
        internal Button btnNextMonth3;
        internal ComboBox cboxMonth3;
        /// <summary>
        /// The five year pickers (lblYear through lblYear4) all accept only 1990 to 2099.
        /// </summary>
        internal IntegerUpDown lblYear3;
        internal TextBlock tblockChartTo;
        internal Button btnPrevMonth4;
        internal Button btnNextMonth4;
        internal ComboBox cboxMonth4;
        internal IntegerUpDown lblYear4;
        internal Grid grdReportBy;
        internal TextBlock tblockReportBy;
        internal ComboBox cboxReportBy;
        internal TextBlock tblockChartAcc;
        internal ComboBox cboxAcc2;
        internal Border brdPay;
        internal Grid grdPay;
        internal TextBlock tblockChartPay;
        internal ComboBox cboxPay2;
        /// <summary>
        /// Paired with tbtnTotal in a two-column line where both columns are Auto.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton tbtnTrends;
        internal System.Windows.Controls.Primitives.ToggleButton tbtnTotal;
        internal TextBlock tblockChartRType;
        internal TextBlock tblockChartDatabase;
        internal ComboBox cboxType;
        /// <summary>
        /// tbtnLines2 shares this button's Checked and Unchecked handlers.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton tbtnLines;
        internal TextBlock tblockPie;
        internal System.Windows.Controls.Primitives.ToggleButton tbtnColumns;
        internal TextBlock tblockColumns;
        internal TextBlock tblockChartCType;
        /// <summary>
        /// Placed without a column in the same grid as tbtnLines and tbtnColumns, so it takes
        /// column 0 and overlaps tbtnLines.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton tbtnLines2;
        internal TextBlock tblockLines;
        internal Grid gridStatisticsSetup;
        internal TextBlock tblockStatOpt;
        internal Button btnGenerate;
        internal TextBlock tblockStatFrom;
        internal Button btnPrevMonth1;
        internal Button btnNextMonth1;
        internal ComboBox cboxMonth1;
        internal IntegerUpDown lblYear1;
        internal TextBlock tblockStatTo;
        internal Button btnPrevMonth2;
        internal Button btnNextMonth2;
        internal ComboBox cboxMonth2;
        internal IntegerUpDown lblYear2;
        internal TextBlock tblockStatAcc;
        internal ComboBox cboxAcc1;
        internal Button btnStatisticSetup;
        internal TextBlock tblockStatisticSetupBtn;
        internal Button btnExportStat;
        internal TextBlock tblockExportButton;
        internal CheckBox cboxMTBStat;
        internal Grid gridCalendarSetup;
        internal TextBlock tblockCalOpt;
        internal Button btnGenerateCal;
        internal TextBlock tblockCalMonth;
        internal Button btnPrevMonth;
        internal Button btnNextMonth;
        internal ComboBox cboxMonth;
        internal IntegerUpDown lblYear;
        internal TextBlock tblockCalAcc;
        internal ComboBox cboxAcc;
        internal Button btnCalendarSetup;
        internal TextBlock tblockCalendarSetupBtn;
        internal Grid gridMonthlyStatistic;
        internal TextBlock tblockMStat;
        internal TextBlock tblockMIBal;
        internal TextBlock tblockMonthlyIBalance;
        internal TextBlock tblockMInc;
        internal TextBlock tblockMonthlyIncome;
        internal TextBlock tblockMExp;
        internal TextBlock tblockMonthlyExpense;
        internal TextBlock tblockMBal;
        internal TextBlock tblockMonthlyBalance;
        internal TextBlock tblockMEBal;
        internal TextBlock tblockMonthlyEBalance;
        internal Border borderChart;
        internal TextBlock tblockDailyRunBal;
        internal Grid gridChart;
        /// <summary>
        /// Scales Chart0, which is fixed at 200 by 120, to fit gridChart.
        /// </summary>
        internal Viewbox viewbox;
        internal Chart Chart0;
        internal LinearAxis LAxis0;
        internal LinearAxis LAxisX;
        /// <summary>
        /// Added to gridChart after viewbox, so it is drawn over the chart in the same cell.
        /// </summary>
        internal Label lblNoAcc;
        internal AccessText acNoAcc;
        internal Grid gridMonthlyCharts;
        /// <summary>
        /// Lives in gridMonthlyCharts.
        /// </summary>
        internal ToolBar tbCompact;
        internal Button tbExpenses;
        internal Button tbIncomes;
        internal Button tbBalance;
        internal Button tbLimits;
        internal Button tbSt;
        internal Grid gridSearch;
        internal TextBox tboxSearch;
        internal Button btnSearch;

        /// <summary>
        /// Builds every named element, sets its Name to match its field, subscribes its handlers
        /// and places it under LayoutRootMain, the window's Content. A field that is read before
        /// this runs is still null.
        /// </summary>
        private void InitializeComponent()
        {
            // BeginInit/EndInit as the XAML loader does, so Initialized is raised at the end of
            // this method.
            BeginInit();
            PFWindow = this;
            PFWindow.Closing += Window_Closing;
            PFWindow.Loaded += Window_Loaded;
            PFWindow.Closed += PFWindow_Closed;
            PFWindow.Initialized += PFWindow_Initialized;
            PFWindow.PreviewKeyUp += PFWindow_PreviewKeyUp;
            PFWindow.PreviewKeyDown += PFWindow_PreviewKeyDown;

            LayoutRootMain = new Grid { Name = "LayoutRootMain" };
            Content = LayoutRootMain;

            gridMainControlData = new Grid { Name = "gridMainControlData" };
            borderCalendarTitle = new Border { Name = "borderCalendarTitle" };
            CM = new MenuItem { Name = "CM" };
            CM.Click += calendarHeader_Click;
            gridCalendarTitle = new Grid { Name = "gridCalendarTitle" };
            borderTitleCal = new Border { Name = "borderTitleCal" };
            btnTitleCalPrev = new Button { Name = "btnTitleCalPrev", Content = "<" };
            btnTitleCalPrev.Click += btnTitleCalPrev_Click;
            lblSelectedMonth = new Label { Name = "lblSelectedMonth" };
            btnTitleCalNext = new Button { Name = "btnTitleCalNext", Content = ">" };
            btnTitleCalNext.Click += btnTitleCalNext_Click;
            btnCalReduce = new Button { Name = "btnCalReduce", Content = "-" };
            btnCalReduce.Click += btnCalReduce_Click;
            btnCalExpand = new Button { Name = "btnCalExpand", Content = "+" };
            btnCalExpand.Click += btnCalExpand_Click;
            borderTitleStat = new Border { Name = "borderTitleStat" };
            lblSelectedMonthStat = new Label { Name = "lblSelectedMonthStat" };
            borderTitleRep = new Border { Name = "borderTitleRep" };
            lblSelectedMonthRep = new Label { Name = "lblSelectedMonthRep" };
            btnReduce = new Button { Name = "btnReduce", Content = "-" };
            btnReduce.Click += btnReduce_Click;
            btnExpand = new Button { Name = "btnExpand", Content = "+" };
            btnExpand.Click += btnExpand_Click;
            pfCalendar = new CalendarUC { Name = "pfCalendar" };
            pfCalendar.IsVisibleChanged += pfCalendar_IsVisibleChanged;
            pfStatistics = new Statistics2 { Name = "pfStatistics" };
            pfReports = new Reports { Name = "pfReports" };
            pfReports.Loaded += pfReports_Loaded;

            menuMain = new Menu { Name = "menuMain" };
            mmFile = new MenuItem { Name = "mmFile" };
            mmNew = new MenuItem { Name = "mmNew" };
            mmNew.Click += mmNew_Click;
            mmOpen = new MenuItem { Name = "mmOpen" };
            mmOpen.Click += mmOpen_Click;
            mmOpenSample = new MenuItem { Name = "mmOpenSample" };
            mmOpenSample.Click += mmOpenSample_Click;
            mmSave = new MenuItem { Name = "mmSave" };
            mmSave.Click += mmSave_Click;
            mmSaveAs = new MenuItem { Name = "mmSaveAs" };
            mmSaveAs.Click += mmSaveAs_Click;
            mmSaveCal = new MenuItem { Name = "mmSaveCal" };
            mmSaveCal.Click += mmSaveCal_Click;
            mmPrintCal = new MenuItem { Name = "mmPrintCal" };
            mmPrintCal.Click += mmPrintCal_Click;
            mmOpenMobile = new MenuItem { Name = "mmOpenMobile", Header = "Open mobile document..." };
            mmOpenMobile.Click += mmOpenMobile_Click;
            mmExportMobile = new MenuItem { Name = "mmExportMobile", Header = "Export to mobile document..." };
            mmExportMobile.Click += mmExportMobile_Click;
            mmRecent = new MenuItem { Name = "mmRecent", IsEnabled = false };
            mmRecentEmpty = new MenuItem { Name = "mmRecentEmpty", IsEnabled = false };
            mmRecentEmpty.Click += mmRecentEmpty_Click;
            mmRestoreBackup = new MenuItem { Name = "mmRestoreBackup" };
            mmRestoreBackup.Click += mmRestoreBackup_Click;
            mmProperties = new MenuItem { Name = "mmProperties" };
            mmProperties.Click += mmProperties_Click;
            mmQuit = new MenuItem { Name = "mmQuit" };
            mmQuit.Click += mmQuit_Click;

            mmEdit = new MenuItem { Name = "mmEdit" };
            mmUndo = new MenuItem { Name = "mmUndo" };
            mmUndo.Click += mmUndo_Click;
            mmRedo = new MenuItem { Name = "mmRedo" };
            mmRedo.Click += mmRedo_Click;

            mmView = new MenuItem { Name = "mmView" };
            mmCalendar = new MenuItem { Name = "mmCalendar" };
            mmCalendar.Click += mmCalendar_Click;
            mmStatistics = new MenuItem { Name = "mmStatistics" };
            mmStatistics.Click += mmStatistics_Click;
            mmReports = new MenuItem { Name = "mmReports" };
            mmReports.Click += mmReports_Click;
            mmvMExpense = new MenuItem { Name = "mmvMExpense" };
            mmvMExpense.Click += mmvMExpense_Click;
            mmvMIncome = new MenuItem { Name = "mmvMIncome" };
            mmvMIncome.Click += mmvMIncome_Click;
            mmvMIncExpBal = new MenuItem { Name = "mmvMIncExpBal" };
            mmvMIncExpBal.Click += mmvMIncExpBal_Click;
            mmvMRunBal = new MenuItem { Name = "mmvMRunBal" };
            mmvMRunBal.Click += mmvMRunBal_Click;
            mmvMLimits = new MenuItem { Name = "mmvMLimits" };
            mmvMLimits.Click += mmvMLimits_Click;
            mmvMStatistic = new MenuItem { Name = "mmvMStatistic" };
            mmvMStatistic.Click += mmvMStatistic_Click;
            mmToolbar = new MenuItem { Name = "mmToolbar", IsChecked = true };
            mmToolbar.Click += mmToolbar_Click;
            mmOptionsPanel = new MenuItem { Name = "mmOptionsPanel", IsChecked = true };
            mmOptionsPanel.Click += mmOptionsPanel_Click;

            mmTools = new MenuItem { Name = "mmTools" };
            mmAccounts = new MenuItem { Name = "mmAccounts" };
            mmAccounts.Click += mmAccounts_Click;
            mmCategories = new MenuItem { Name = "mmCategories" };
            mmCategories.Click += mmCategories_Click;
            mmPayees = new MenuItem { Name = "mmPayees" };
            mmPayees.Click += mmPayees_Click;
            mmRecurrences = new MenuItem { Name = "mmRecurrences" };
            mmRecurrences.Click += mmRecurrences_Click;
            mmLimits = new MenuItem { Name = "mmLimits" };
            mmLimits.Click += mmLimits_Click;
            mmReminders = new MenuItem { Name = "mmReminders" };
            mmReminders.Click += mmReminders_Click;
            mmSearch = new MenuItem { Name = "mmSearch" };
            mmSearch.Click += mmSearch_Click;
            mmImport = new MenuItem { Name = "mmImport" };
            mmImport.Click += mmImport_Click;
            mmImportQIF = new MenuItem { Name = "mmImportQIF" };
            mmImportQIF.Click += mmImportQIF_Click;
            mmExport = new MenuItem { Name = "mmExport" };
            mmExport.Click += mmExport_Click;
            mmExportEvent = new MenuItem { Name = "mmExportEvent" };
            mmExportEvent.Click += mmExportEvent_Click;
            mmExportAccount = new MenuItem { Name = "mmExportAccount" };
            mmExportAccount.Click += mmExportAccount_Click;
            mmExportPayee = new MenuItem { Name = "mmExportPayee" };
            mmExportPayee.Click += mmExportPayee_Click;
            sepToolsAfterExport = new Separator { Name = "sepToolsAfterExport" };
            mmOptions = new MenuItem { Name = "mmOptions" };
            mmOptions.Click += mmOptions_Click;

            mmCalculators = new MenuItem { Name = "mmCalculators" };
            mmCalc = new MenuItem { Name = "mmCalc" };
            mmCalc.Click += mmCalc_Click;
            mmSavCalc = new MenuItem { Name = "mmSavCalc" };
            mmSavCalc.Click += mmSavCalc_Click;
            mmLoanCalc = new MenuItem { Name = "mmLoanCalc" };
            mmLoanCalc.Click += mmLoanCalc_Click;
            mmMortgageCalc = new MenuItem { Name = "mmMortgageCalc" };
            mmMortgageCalc.Click += mmMortgageCalc_Click;
            mmRetirementCalc = new MenuItem { Name = "mmRetirementCalc" };
            mmRetirementCalc.Click += mmRetirementCalc_Click;
            mmFutureValueCalc = new MenuItem { Name = "mmFutureValueCalc" };
            mmFutureValueCalc.Click += mmFutureValueCalc_Click;

            mmHelpM = new MenuItem { Name = "mmHelpM" };
            mmHelp = new MenuItem { Name = "mmHelp" };
            mmHelp.Click += mmHelp_Click;
            mmTT = new MenuItem { Name = "mmTT", Header = "Tips and tricks" };
            mmTT.Click += mmTT_Click;
            mmLNG = new MenuItem { Name = "mmLNG", Header = "Language" };
            mmLNGInfo = new MenuItem { Name = "mmLNGInfo", Header = "Translations on the web" };
            mmLNGInfo.Click += mmLNGInfo_Click;
            mmLNGOpenFolder = new MenuItem { Name = "mmLNGOpenFolder", Header = "Open language folder" };
            mmLNGOpenFolder.Click += mmLNG_Open;
            mmLNGCheck = new MenuItem { Name = "mmLNGCheck", Header = "Check language file..." };
            mmLNGCheck.Click += mmLNG_Check;
            mmLNGRefresh = new MenuItem { Name = "mmLNGRefresh", Header = "Reload language file" };
            mmLNGRefresh.Click += mmLNG_Refresh;
            mmUpgrade = new MenuItem { Name = "mmUpgrade", Header = "Upgrade..." };
            mmUpgrade.Click += mmUpgrade_Click;
            mmBuy = new MenuItem { Name = "mmBuy" };
            mmBuy.Click += mmBuy_Click;
            mmActivation = new MenuItem { Name = "mmActivation" };
            mmActivation.Click += mmActivation_Click;
            mmHomepage = new MenuItem { Name = "mmHomepage" };
            mmHomepage.Click += mmHomepage_Click;
            mmRelease = new MenuItem { Name = "mmRelease" };
            mmRelease.Click += mmRelease_Click;
            mmUpdates = new MenuItem { Name = "mmUpdates" };
            mmUpdates.Click += mmUpdates_Click;
            mmSupport = new MenuItem { Name = "mmSupport" };
            mmSupport.Click += mmSupport_Click;
            mmAbout = new MenuItem { Name = "mmAbout" };
            mmAbout.Click += mmAbout_Click;

            tbMain = new ToolBar { Name = "tbMain" };
            tbCalendar = new Button { Name = "tbCalendar" };
            tbCalendar.Click += tbCalendar_Click;
            tbCal = new TextBlock { Name = "tbCal" };
            tbMonthlyCharts = new DropDownButton { Name = "tbMonthlyCharts" };
            textbMonthlyCharts = new TextBlock { Name = "textbMonthlyCharts" };
            mmMExpense = new MenuItem { Name = "mmMExpense" };
            mmMExpense.Click += mmMExpense_Click;
            mmMIncome = new MenuItem { Name = "mmMIncome" };
            mmMIncome.Click += mmMIncome_Click;
            mmMIncExpBal = new MenuItem { Name = "mmMIncExpBal" };
            mmMIncExpBal.Click += mmMIncExpBal_Click;
            mmMRunBal = new MenuItem { Name = "mmMRunBal" };
            mmMRunBal.Click += mmMRunBal_Click;
            mmMLimits = new MenuItem { Name = "mmMLimits" };
            mmMLimits.Click += mmMLimits_Click;
            mmMStatistic = new MenuItem { Name = "mmMStatistic" };
            mmMStatistic.Click += mmMStatistic_Click;
            tbStatistics = new Button { Name = "tbStatistics" };
            tbStatistics.Click += tbStatistics_Click;
            tbStat = new TextBlock { Name = "tbStat" };
            tbReports = new Button { Name = "tbReports" };
            tbReports.Click += tbReports_Click;
            tbChart = new TextBlock { Name = "tbChart" };
            tbAccounts = new Button { Name = "tbAccounts" };
            tbAccounts.Click += tbAccounts_Click;
            tbAcc = new TextBlock { Name = "tbAcc" };
            tbPayees = new Button { Name = "tbPayees" };
            tbPayees.Click += tbPayees_Click;
            tbPay = new TextBlock { Name = "tbPay" };
            tbCategories = new Button { Name = "tbCategories" };
            tbCategories.Click += tbCategories_Click;
            tbCat = new TextBlock { Name = "tbCat" };
            tbRecurrences = new Button { Name = "tbRecurrences" };
            tbRecurrences.Click += tbRecurrences_Click;
            tbRec = new TextBlock { Name = "tbRec" };
            tbMonthlyLimits = new Button { Name = "tbMonthlyLimits" };
            tbMonthlyLimits.Click += tbMonthlyLimits_Click;
            tbLim = new TextBlock { Name = "tbLim" };
            tbReminders = new Button { Name = "tbReminders" };
            tbReminders.Click += tbReminders_Click;
            tbRem = new TextBlock { Name = "tbRem" };
            tbSearch = new Button { Name = "tbSearch" };
            tbSearch.Click += tbSearch_Click;
            tbSear = new TextBlock { Name = "tbSear" };
            tbOptions = new Button { Name = "tbOptions" };
            tbOptions.Click += tbOptions_Click;
            tbOpt = new TextBlock { Name = "tbOpt" };
            SepReg = new Separator { Name = "SepReg" };
            btnRegYMG = new Button { Name = "btnRegYMG" };
            btnRegYMG.Click += btnRegYMG_Click;
            tbRegYMG = new TextBlock { Name = "tbRegYMG", Text = "Upgrade" };

            gridMainControlSetup = new Grid { Name = "gridMainControlSetup" };
            btnOptionsShowHide = new Button { Name = "btnOptionsShowHide", Content = "<" };
            btnOptionsShowHide.Click += btnOptionsShowHide_Click;
            borderLeft = new Border { Name = "borderLeft" };
            borderSetup = new Border { Name = "borderSetup" };

            gridReportsSetup = new Grid { Name = "gridReportsSetup" };
            tblockChartOpt = new TextBlock { Name = "tblockChartOpt" };
            btnGenerateRep = new Button { Name = "btnGenerateRep", Content = "Generate" };
            btnGenerateRep.Click += btnGenerateRep_Click_1;
            tblockChartFrom = new TextBlock { Name = "tblockChartFrom" };
            btnPrevMonth3 = new Button { Name = "btnPrevMonth3", Content = "<" };
            btnPrevMonth3.Click += btnPrevMonth3_Click;
            btnNextMonth3 = new Button { Name = "btnNextMonth3", Content = ">" };
            btnNextMonth3.Click += btnNextMonth3_Click;
            cboxMonth3 = new ComboBox { Name = "cboxMonth3" };
            cboxMonth3.SelectionChanged += cboxMonth3_SelectionChanged;
            lblYear3 = new IntegerUpDown { Name = "lblYear3", Minimum = 1990, Maximum = 2099 };
            lblYear3.LostFocus += lblYear3_LostFocus;
            lblYear3.ValueChanged += lblYear3_ValueChanged;
            tblockChartTo = new TextBlock { Name = "tblockChartTo" };
            btnPrevMonth4 = new Button { Name = "btnPrevMonth4", Content = "<" };
            btnPrevMonth4.Click += btnPrevMonth4_Click;
            btnNextMonth4 = new Button { Name = "btnNextMonth4", Content = ">" };
            btnNextMonth4.Click += btnNextMonth4_Click;
            cboxMonth4 = new ComboBox { Name = "cboxMonth4" };
            cboxMonth4.SelectionChanged += cboxMonth4_SelectionChanged;
            lblYear4 = new IntegerUpDown { Name = "lblYear4", Minimum = 1990, Maximum = 2099 };
            lblYear4.LostFocus += lblYear4_LostFocus;
            lblYear4.ValueChanged += lblYear4_ValueChanged;
            grdReportBy = new Grid { Name = "grdReportBy" };
            tblockReportBy = new TextBlock { Name = "tblockReportBy" };
            cboxReportBy = new ComboBox { Name = "cboxReportBy" };
            cboxReportBy.SelectionChanged += cboxReportBy_SelectionChanged;
            cboxReportBy.PreviewMouseLeftButtonUp += cboxReportBy_PreviewMouseLeftButtonUp;
            tblockChartAcc = new TextBlock { Name = "tblockChartAcc" };
            cboxAcc2 = new ComboBox { Name = "cboxAcc2" };
            cboxAcc2.SelectionChanged += cboxAcc2_SelectionChanged;
            brdPay = new Border { Name = "brdPay" };
            grdPay = new Grid { Name = "grdPay" };
            tblockChartPay = new TextBlock { Name = "tblockChartPay" };
            cboxPay2 = new ComboBox { Name = "cboxPay2" };
            cboxPay2.SelectionChanged += cboxPay2_SelectionChanged;
            tbtnTrends = new System.Windows.Controls.Primitives.ToggleButton { Name = "tbtnTrends" };
            tbtnTrends.Checked += tbtnTrends_Checked;
            tbtnTrends.Unchecked += tbtnTrends_Unchecked;
            tbtnTotal = new System.Windows.Controls.Primitives.ToggleButton { Name = "tbtnTotal" };
            tbtnTotal.Checked += tbtnTotal_Checked;
            tbtnTotal.Unchecked += tbtnTotal_Unchecked;
            tblockChartRType = new TextBlock { Name = "tblockChartRType" };
            tblockChartDatabase = new TextBlock { Name = "tblockChartDatabase" };
            cboxType = new ComboBox { Name = "cboxType" };
            cboxType.SelectionChanged += cboxType_SelectionChanged;
            tbtnLines = new System.Windows.Controls.Primitives.ToggleButton { Name = "tbtnLines" };
            tbtnLines.Checked += tbtnLines_Checked;
            tbtnLines.Unchecked += tbtnLines_Unchecked;
            tblockPie = new TextBlock { Name = "tblockPie" };
            tbtnColumns = new System.Windows.Controls.Primitives.ToggleButton { Name = "tbtnColumns" };
            tbtnColumns.Checked += tbtnColumns_Checked_1;
            tbtnColumns.Unchecked += tbtnColumns_Unchecked;
            tblockColumns = new TextBlock { Name = "tblockColumns" };
            tblockChartCType = new TextBlock { Name = "tblockChartCType" };
            tbtnLines2 = new System.Windows.Controls.Primitives.ToggleButton { Name = "tbtnLines2" };
            tbtnLines2.Checked += tbtnLines_Checked;
            tbtnLines2.Unchecked += tbtnLines_Unchecked;
            tblockLines = new TextBlock { Name = "tblockLines" };

            gridStatisticsSetup = new Grid { Name = "gridStatisticsSetup" };
            tblockStatOpt = new TextBlock { Name = "tblockStatOpt" };
            btnGenerate = new Button { Name = "btnGenerate", Content = "Generate" };
            btnGenerate.Click += btnGenerate_Click_1;
            tblockStatFrom = new TextBlock { Name = "tblockStatFrom" };
            btnPrevMonth1 = new Button { Name = "btnPrevMonth1", Content = "<" };
            btnPrevMonth1.Click += btnPrevMonth1_Click;
            btnNextMonth1 = new Button { Name = "btnNextMonth1", Content = ">" };
            btnNextMonth1.Click += btnNextMonth1_Click;
            cboxMonth1 = new ComboBox { Name = "cboxMonth1" };
            cboxMonth1.SelectionChanged += cboxMonth1_SelectionChanged;
            lblYear1 = new IntegerUpDown { Name = "lblYear1", Minimum = 1990, Maximum = 2099 };
            lblYear1.LostFocus += lblYear1_LostFocus;
            lblYear1.ValueChanged += lblYear1_ValueChanged;
            tblockStatTo = new TextBlock { Name = "tblockStatTo" };
            btnPrevMonth2 = new Button { Name = "btnPrevMonth2", Content = "<" };
            btnPrevMonth2.Click += btnPrevMonth2_Click;
            btnNextMonth2 = new Button { Name = "btnNextMonth2", Content = ">" };
            btnNextMonth2.Click += btnNextMonth2_Click;
            cboxMonth2 = new ComboBox { Name = "cboxMonth2" };
            cboxMonth2.SelectionChanged += cboxMonth2_SelectionChanged;
            lblYear2 = new IntegerUpDown { Name = "lblYear2", Minimum = 1990, Maximum = 2099 };
            lblYear2.LostFocus += lblYear2_LostFocus;
            lblYear2.ValueChanged += lblYear2_ValueChanged;
            tblockStatAcc = new TextBlock { Name = "tblockStatAcc" };
            cboxAcc1 = new ComboBox { Name = "cboxAcc1" };
            cboxAcc1.SelectionChanged += cboxAcc1_SelectionChanged_1;
            btnStatisticSetup = new Button { Name = "btnStatisticSetup" };
            btnStatisticSetup.Click += btnStatisticSetup_Click;
            tblockStatisticSetupBtn = new TextBlock { Name = "tblockStatisticSetupBtn" };
            btnExportStat = new Button { Name = "btnExportStat" };
            btnExportStat.Click += btnExportStat_Click;
            tblockExportButton = new TextBlock { Name = "tblockExportButton" };
            cboxMTBStat = new CheckBox { Name = "cboxMTBStat", Content = "Month-to-date (MTD)" };
            cboxMTBStat.Checked += cboxMTBStat_Checked;
            cboxMTBStat.Unchecked += cboxMTBStat_Unchecked;

            gridCalendarSetup = new Grid { Name = "gridCalendarSetup" };
            tblockCalOpt = new TextBlock { Name = "tblockCalOpt" };
            btnGenerateCal = new Button { Name = "btnGenerateCal", Content = "Generate" };
            btnGenerateCal.Click += btnGenerateCal_Click;
            tblockCalMonth = new TextBlock { Name = "tblockCalMonth" };
            btnPrevMonth = new Button { Name = "btnPrevMonth", Content = "<" };
            btnPrevMonth.Click += btnPrevMonth_Click;
            btnNextMonth = new Button { Name = "btnNextMonth", Content = ">" };
            btnNextMonth.Click += btnNextMonth_Click;
            cboxMonth = new ComboBox { Name = "cboxMonth" };
            cboxMonth.SelectionChanged += cboxMonth_SelectionChanged;
            lblYear = new IntegerUpDown { Name = "lblYear", Minimum = 1990, Maximum = 2099 };
            lblYear.LostFocus += lblYear_LostFocus;
            lblYear.ValueChanged += lblYear_ValueChanged;
            tblockCalAcc = new TextBlock { Name = "tblockCalAcc" };
            cboxAcc = new ComboBox { Name = "cboxAcc" };
            cboxAcc.SelectionChanged += cboxAcc_SelectionChanged_1;
            btnCalendarSetup = new Button { Name = "btnCalendarSetup" };
            btnCalendarSetup.Click += btnCalendarSetup_Click;
            tblockCalendarSetupBtn = new TextBlock { Name = "tblockCalendarSetupBtn" };

            gridMonthlyStatistic = new Grid { Name = "gridMonthlyStatistic" };
            tblockMStat = new TextBlock { Name = "tblockMStat" };
            tblockMIBal = new TextBlock { Name = "tblockMIBal" };
            tblockMonthlyIBalance = new TextBlock { Name = "tblockMonthlyIBalance" };
            tblockMInc = new TextBlock { Name = "tblockMInc" };
            tblockMonthlyIncome = new TextBlock { Name = "tblockMonthlyIncome" };
            tblockMExp = new TextBlock { Name = "tblockMExp" };
            tblockMonthlyExpense = new TextBlock { Name = "tblockMonthlyExpense" };
            tblockMBal = new TextBlock { Name = "tblockMBal" };
            tblockMonthlyBalance = new TextBlock { Name = "tblockMonthlyBalance" };
            tblockMEBal = new TextBlock { Name = "tblockMEBal" };
            tblockMonthlyEBalance = new TextBlock { Name = "tblockMonthlyEBalance" };

            borderChart = new Border { Name = "borderChart" };
            tblockDailyRunBal = new TextBlock { Name = "tblockDailyRunBal" };
            gridChart = new Grid { Name = "gridChart" };
            viewbox = new Viewbox { Name = "viewbox" };
            viewbox.MouseLeftButtonUp += viewbox_MouseLeftButtonUp;
            Chart0 = new Chart { Name = "Chart0" };
            LAxis0 = new LinearAxis { Name = "LAxis0" };
            LAxisX = new LinearAxis { Name = "LAxisX" };
            lblNoAcc = new Label { Name = "lblNoAcc" };
            acNoAcc = new AccessText { Name = "acNoAcc" };

            gridMonthlyCharts = new Grid { Name = "gridMonthlyCharts" };
            tbCompact = new ToolBar { Name = "tbCompact" };
            tbExpenses = new Button { Name = "tbExpenses", Content = "Exp" };
            tbExpenses.Click += btnExp_Click;
            tbIncomes = new Button { Name = "tbIncomes", Content = "Inc" };
            tbIncomes.Click += btnInc_Click;
            tbBalance = new Button { Name = "tbBalance", Content = "Bal" };
            tbBalance.Click += btnBal_Click;
            tbLimits = new Button { Name = "tbLimits", Content = "Lim" };
            tbLimits.Click += btnLim_Click;
            tbSt = new Button { Name = "tbSt", Content = "Stat" };
            tbSt.Click += btnStat_Click;

            gridSearch = new Grid { Name = "gridSearch" };
            tboxSearch = new TextBox { Name = "tboxSearch" };
            tboxSearch.PreviewKeyDown += tboxSearch_PreviewKeyDown;
            tboxSearch.GotFocus += tboxSearch_GotFocus;
            tboxSearch.LostFocus += tboxSearch_LostFocus;
            btnSearch = new Button { Name = "btnSearch", Content = "Go" };
            btnSearch.Click += btnSearch_Click;

            // Placing the elements. Menus and toolbars hold their items in the order above; the
            // calendar, statistics and reports views, their title bars and their setup grids each
            // share one cell, and the code switches their Visibility.
            Fill(menuMain, mmFile, mmEdit, mmView, mmTools, mmHelpM);
            // mmRecent holds only the recent documents, which LoadRecentDocumentList and
            // AddDocToRecentList put there.
            Fill(mmFile, mmNew, mmOpen, mmOpenSample, new Separator(), mmSave, mmSaveAs, mmSaveCal, mmPrintCal, new Separator(),
                 mmOpenMobile, mmExportMobile, new Separator(), mmRecent, mmRecentEmpty, mmRestoreBackup, mmProperties, new Separator(), mmQuit);
            Fill(mmEdit, mmUndo, mmRedo);
            Fill(mmView, mmCalendar, mmStatistics, mmReports, new Separator(), mmvMExpense, mmvMIncome, mmvMIncExpBal, mmvMRunBal,
                 mmvMLimits, mmvMStatistic, new Separator(), mmToolbar, mmOptionsPanel);
            Fill(mmTools, mmAccounts, mmCategories, mmPayees, mmRecurrences, mmLimits, mmReminders, mmSearch, new Separator(), mmImport,
                 mmImportQIF, mmExport, mmExportEvent, mmExportAccount, mmExportPayee, sepToolsAfterExport, mmOptions, mmCalculators);
            Fill(mmCalculators, mmCalc, mmSavCalc, mmLoanCalc, mmMortgageCalc, mmRetirementCalc, mmFutureValueCalc);
            Fill(mmHelpM, mmHelp, mmTT, mmLNG, new Separator(), mmUpgrade, mmBuy, mmActivation, new Separator(), mmHomepage, mmRelease,
                 mmUpdates, mmSupport, new Separator(), mmAbout);
            Fill(mmLNG, mmLNGInfo, mmLNGOpenFolder, mmLNGCheck, mmLNGRefresh);

            Fill(tbMain, tbCalendar, tbMonthlyCharts, tbStatistics, tbReports, new Separator(), tbAccounts, tbPayees, tbCategories,
                 tbRecurrences, tbMonthlyLimits, tbReminders, tbSearch, tbOptions, SepReg, btnRegYMG);
            tbMonthlyCharts.DropDownContent = new StackPanel { Children = { mmMExpense, mmMIncome, mmMIncExpBal, mmMRunBal, mmMLimits, mmMStatistic } };
            Fill(tbCompact, tbExpenses, tbIncomes, tbBalance, tbLimits, tbSt);
            gridMonthlyCharts.Children.Add(tbCompact);
            foreach (var (control, text) in new (ContentControl, TextBlock)[] { (tbCalendar, tbCal), (tbMonthlyCharts, textbMonthlyCharts),
                (tbStatistics, tbStat), (tbReports, tbChart), (tbAccounts, tbAcc), (tbPayees, tbPay), (tbCategories, tbCat),
                (tbRecurrences, tbRec), (tbMonthlyLimits, tbLim), (tbReminders, tbRem), (tbSearch, tbSear), (tbOptions, tbOpt),
                (btnRegYMG, tbRegYMG), (tbtnLines, tblockPie), (tbtnColumns, tblockColumns), (tbtnLines2, tblockLines),
                (btnStatisticSetup, tblockStatisticSetupBtn), (btnExportStat, tblockExportButton), (btnCalendarSetup, tblockCalendarSetupBtn) })
                control.Content = text;

            // Title bar over the views; CM is the context menu of the title bar.
            borderCalendarTitle.ContextMenu = new ContextMenu { Items = { CM } };
            borderCalendarTitle.Background = System.Windows.Media.Brushes.Gainsboro;
            borderCalendarTitle.Child = gridCalendarTitle;
            btnCalReduce.HorizontalAlignment = HorizontalAlignment.Right;
            borderTitleCal.Child = Line(new Grid(), 3, btnTitleCalPrev, lblSelectedMonth, btnTitleCalNext, btnCalReduce, btnCalExpand);
            borderTitleStat.Child = lblSelectedMonthStat;
            borderTitleRep.Child = Line(new Grid(), 0, lblSelectedMonthRep, btnReduce, btnExpand);
            btnReduce.Visibility = btnExpand.Visibility = Visibility.Hidden;
            foreach (var title in new UIElement[] { borderTitleCal, borderTitleStat, borderTitleRep }) gridCalendarTitle.Children.Add(title);
            // The calendar and the statistics table scroll. Each wrapper follows the Visibility of
            // its view, which the code switches; the calendar keeps the width of the window so its
            // cells still trim long names.
            System.Func<FrameworkElement, ScrollBarVisibility, ScrollViewer> scroll = (view, across) => { var viewer = new ScrollViewer { Content = view,
                HorizontalScrollBarVisibility = across, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
                viewer.SetBinding(VisibilityProperty, new System.Windows.Data.Binding("Visibility") { Source = view }); return viewer; };
            Rows(gridMainControlData, borderCalendarTitle, scroll(pfCalendar, ScrollBarVisibility.Disabled));
            gridMainControlData.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
            foreach (var view in new UIElement[] { scroll(pfStatistics, ScrollBarVisibility.Auto), pfReports }) { Grid.SetRow(view, 1); gridMainControlData.Children.Add(view); }

            // Setup area at the left: the three setup grids in one cell of borderSetup, then the
            // monthly statistic, the mini chart, the compact toolbar and the search box.
            Rows(gridCalendarSetup, Line(new Grid(), 0, tblockCalOpt, btnGenerateCal), tblockCalMonth,
                 Line(new Grid(), 1, btnPrevMonth, cboxMonth, lblYear, btnNextMonth), tblockCalAcc, cboxAcc, btnCalendarSetup);
            Rows(gridStatisticsSetup, Line(new Grid(), 0, tblockStatOpt, btnGenerate), tblockStatFrom,
                 Line(new Grid(), 1, btnPrevMonth1, cboxMonth1, lblYear1, btnNextMonth1), tblockStatTo,
                 Line(new Grid(), 1, btnPrevMonth2, cboxMonth2, lblYear2, btnNextMonth2), tblockStatAcc, cboxAcc1, cboxMTBStat,
                 btnStatisticSetup, btnExportStat);
            brdPay.Child = Rows(grdPay, tblockChartPay, cboxPay2);
            Grid lines = Line(new Grid(), -1, tbtnLines, tbtnColumns);
            Place(lines, tbtnLines2);
            Rows(gridReportsSetup, Line(new Grid(), 0, tblockChartOpt, btnGenerateRep), tblockChartFrom,
                 Line(new Grid(), 1, btnPrevMonth3, cboxMonth3, lblYear3, btnNextMonth3), tblockChartTo,
                 Line(new Grid(), 1, btnPrevMonth4, cboxMonth4, lblYear4, btnNextMonth4), tblockChartRType,
                 Line(new Grid(), -1, tbtnTrends, tbtnTotal), Rows(grdReportBy, tblockReportBy, cboxReportBy), tblockChartAcc, cboxAcc2,
                 brdPay, tblockChartDatabase, cboxType, tblockChartCType, lines);
            Grid setups = new Grid();
            foreach (var setup in new UIElement[] { gridCalendarSetup, gridStatisticsSetup, gridReportsSetup }) setups.Children.Add(setup);
            borderSetup.Child = setups;

            Rows(gridMonthlyStatistic, tblockMStat, Line(new Grid(), 0, tblockMIBal, tblockMonthlyIBalance),
                 Line(new Grid(), 0, tblockMInc, tblockMonthlyIncome), Line(new Grid(), 0, tblockMExp, tblockMonthlyExpense),
                 Line(new Grid(), 0, tblockMBal, tblockMonthlyBalance), Line(new Grid(), 0, tblockMEBal, tblockMonthlyEBalance));

            borderChart.Child = tblockDailyRunBal;
            LAxis0.Orientation = AxisOrientation.Y;
            LAxis0.ShowGridLines = true;
            LAxisX.Orientation = AxisOrientation.X;
            Chart0.Axes.Add(LAxis0);
            Chart0.Axes.Add(LAxisX);
            Chart0.Width = 200;
            Chart0.Height = 120;
            viewbox.Child = Chart0;
            lblNoAcc.Content = acNoAcc;
            gridChart.Children.Add(viewbox);
            gridChart.Children.Add(lblNoAcc);

            Line(gridSearch, 0, tboxSearch, btnSearch);

            Rows(gridMainControlSetup, borderSetup, gridMonthlyStatistic, borderChart, gridChart, gridMonthlyCharts, gridSearch);
            gridMainControlSetup.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridMainControlSetup.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridMainControlSetup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // borderLeft is the frame behind the panel, btnOptionsShowHide the strip beside it.
            borderLeft.Background = System.Windows.Media.Brushes.WhiteSmoke;
            foreach (var side in new UIElement[] { borderLeft, btnOptionsShowHide })
            {
                Grid.SetRowSpan(side, gridMainControlSetup.RowDefinitions.Count);
                gridMainControlSetup.Children.Insert(0, side);
            }
            Grid.SetColumn(btnOptionsShowHide, 1);

            Rows(LayoutRootMain, menuMain, tbMain, gridMainControlSetup);
            LayoutRootMain.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
            LayoutRootMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            LayoutRootMain.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Grid.SetColumnSpan(menuMain, 2);
            Grid.SetColumnSpan(tbMain, 2);
            Grid.SetRow(gridMainControlData, 2);
            Grid.SetColumn(gridMainControlData, 1);
            LayoutRootMain.Children.Add(gridMainControlData);
            EndInit();
        }

        /// <summary>
        /// Adds items to parent in order. An element can have only one parent, so each separator is
        /// passed as a new Separator.
        /// </summary>
        private static void Fill(ItemsControl parent, params object[] items)
        {
            foreach (object item in items) parent.Items.Add(item);
        }

        /// <summary>
        /// Puts items in the rows of grid, one Auto row each, and returns grid.
        /// </summary>
        private static Grid Rows(Grid grid, params UIElement[] items)
        {
            // Rows are added after any rows the grid already has. gridReportsSetup, for example,
            // nests grdReportBy, which gets its own rows 0 and 1.
            foreach (UIElement item in items)
            {
                // The row count before the add is this item's row. For LayoutRootMain, menuMain
                // goes to row 0, tbMain to row 1 and gridMainControlSetup to row 2, which the
                // caller then makes star.
                Grid.SetRow(item, grid.RowDefinitions.Count);
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Place(grid, item);
            }
            // The grid is returned so the call can be nested inside another Rows or Line.
            return grid;
        }

        /// <summary>
        /// Puts items side by side in the columns of grid and returns grid. The column at index
        /// star takes the remaining width; the others fit their content.
        /// </summary>
        private static Grid Line(Grid grid, int star, params UIElement[] items)
        {
            // Column i holds items[i]. The grid is expected to have no columns yet, or the new
            // columns would not line up with i.
            for (int i = 0; i < items.Length; i++)
            {
                Grid.SetColumn(items[i], i);
                // With star 1 in the month lines, the month combo box stretches while the arrows
                // and the year picker fit their content. A star of -1 matches no index, so every
                // column is Auto.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = i == star ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
                Place(grid, items[i]);
            }
            return grid;
        }

        private static void Place(Grid grid, UIElement item)
        {
            // Nested panels get no margin, so the 2-unit gap is applied only once, to each leaf
            // element, and does not add up through grids inside grids.
            if (!(item is Panel)) ((FrameworkElement)item).Margin = new Thickness(2);
            grid.Children.Add(item);
        }
    }
}
