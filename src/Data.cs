/*
 * Holds the program's shared state and the plain data types that state is built from. The
 * MainWindow part declares only static fields, so each value exists once per process and every
 * part of the class reads and writes the same copy. The main document collections are
 * ObservableCollection fields, so bound views can follow adds and removes. Every class after it is
 * a mutable record whose constructor assigns each argument to an auto-property with no checks, and
 * nested attachment and link collections are kept by reference. AllData groups references to
 * several of these collections under a change label, and three lists of AllData hold such groups.
 */
using System;
using System.Collections.ObjectModel;


namespace obbevan
{
    public partial class MainWindow
    {
        #region Constant variables

        // Category types as TransCat.CategoryType holds them: 0 income, 1 expense.
        public static class CatType
        {
            /// <summary>
            /// A const byte is inlined at each use when compiled, so changing it requires
            /// rebuilding every assembly that reads it. It compares directly with the byte
            /// TransCat.CategoryType without a cast.
            /// </summary>
            public const byte Outlay = 1;
        }

        #region Version info and web sites
        /// <summary>
        /// These are static fields, not const, so they are set once when MainWindow's statics
        /// initialize and can still be reassigned while the program runs.
        /// </summary>
        public static string ProgramVersionNumber = "2.7.0";
        public static string ProgramVersionCode = "2.12 R1";
        public static string programLink = "http://www.budget-planner.example";
        /// <summary>
        /// Static initializers run in the order written within one source file, so programLink is
        /// already set when these six values are concatenated. Reassigning programLink later leaves
        /// all six unchanged. If one were moved above programLink, it would read null, which
        /// concatenates as empty, and it would lose its base part.
        /// </summary>
        public static string programPurchaseLink = programLink + "/purchase.html";
        public static string programSupportLink = programLink + "/contacts.html";
        public static string programTT = programLink + "/tipsandtricks.html";
        public static string programTranslation = programLink + "/translation.html";
        public static string programDownload = programLink + "/download.html";
        public static string programReleaseNotes = programLink + "/history_fmg.html";

        #endregion

        #region Program settings
        /// <summary>
        /// A bare file name with no folder part, so file APIs given it alone resolve it against the
        /// current working directory.
        /// </summary>
        public static string actFileName = "Activation.dat";

        /// <summary>
        /// Both flags start false, so anything gated on them stays off until some code sets them.
        /// </summary>
        public static bool isPortableMode = false;
        public static bool isProVersion = false;
        public static string programFolderName = "YourMoneyGuard";

        public static int run = 1;
        /// <summary>
        /// Decimal keeps balances exact in base ten: 0.10 + 0.20 gives exactly 0.30, which double
        /// arithmetic does not.
        /// </summary>
        public static ObservableCollection<decimal> MonthlyRunBals = new ObservableCollection<decimal>();

        /// <summary>
        /// Both markers are multi-character strings, so splitting text on them needs a string-based
        /// overload such as String.Split with a string array. A char overload would break on each
        /// single character instead.
        /// </summary>
        public static string NewLineReplacementText = ";mg-NLRT";
        public static string Sep = ";mg-SEP";

        /// <summary>
        /// List keeps insertion order. AllData stores the collection references it is handed, so an
        /// entry records a distinct state only if the collections given to it were separate copies.
        /// </summary>
        public static System.Collections.Generic.List<AllData> AllDataForUndo = new System.Collections.Generic.List<AllData>();
        public static System.Collections.Generic.List<AllData> AllDataForRedo = new System.Collections.Generic.List<AllData>();
        public static System.Collections.Generic.List<AllData> AllDataTemp = new System.Collections.Generic.List<AllData>();

        public static ObservableCollection<SearchConfig> lastSearchConfig = new ObservableCollection<SearchConfig>();

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for a missing key, so a lookup that
        /// may miss needs TryGetValue or ContainsKey first.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> Lang = new System.Collections.Generic.Dictionary<string, string>();
        /// <summary>
        /// The default string comparer is ordinal and case-sensitive, so keys "Main" and "main"
        /// would be two separate entries.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, double> winSizes = new System.Collections.Generic.Dictionary<string, double>();

        public static bool NeedDocumentSave = false; // true if there are unsaved changes
        /// <summary>
        /// The five offsets are independent ints that all start at 0, so changing one leaves the
        /// other four as they are.
        /// </summary>
        public static int todaySelectedMonthDiff = 0;
        public static int todaySelectedMonthDiffStatB = 0;
        public static int todaySelectedMonthDiffStatE = 0;
        public static int todaySelectedMonthDiffRepB = 0;
        public static int todaySelectedMonthDiffRepE = 0;

        public static bool SaveAndAnother = false;
        public static System.Collections.Generic.List<int> act = new System.Collections.Generic.List<int>();
        public static System.Collections.Generic.List<int> aname = new System.Collections.Generic.List<int>();
        public static System.Collections.Generic.List<int> anamec = new System.Collections.Generic.List<int>();
        public static string anamecString = "YourMoneyGuard";
        public static int transactionsInTrial = 50;

        public static int cboxTypeSelectedTypeS = -3;
        public static bool needCalendarUpdateQTransByShortKey = false;
        /// <summary>
        /// The separators are strings rather than chars, so a separator longer than one character
        /// can be stored.
        /// </summary>
        public static bool UseSystemSep = true;
        public static string DecimalSep = ".";
        public static string ThousandSep = ",";
        public static bool UseSystemDate = true;

        public static string RemovedAll = "";
        public static string RemovedPrice = "";

        /// <summary>
        /// A byte, so the stored count is limited to 0 through 255.
        /// </summary>
        public static byte DisplayedCalendarItems = 0;

        /// <summary>
        /// Seven per-area change flags start false beside the string ChangeType. AllData.ChangeType
        /// is also a string, so a label moves between them without conversion.
        /// </summary>
        public static bool IsAccChange = false;
        public static bool IsCatChange = false;
        public static bool IsPayChange = false;
        public static bool IsRecChange = false;
        public static bool IsLimChange = false;
        public static bool IsCurrChange = false;
        public static bool IsTransChange = false;
        public static string ChangeType = "";
        public static bool IsBalOnCalendarChange = false;

        public static bool IsRedoClear = false;
        public static bool NeedCalUpdatePref = false;
        public static bool NeedStatUpdatePref = false;

        public static bool IsStartWinClose = false;
        public static bool IsStartWinNew = false;
        public static bool IsStartWinLoad = false;
        public static bool IsStartWinLoadLast = false;
        public static bool CanLoadDocument = false;
        public static bool ChangeShowCurrencyCode = false;
        public static bool IsPasswordOK = false;
        public static bool CanOpenWithoutPassword = false;

        public static string ReloadingDocumentName = "";
        /// <summary>
        /// 3 × 365 = 1095, so the span counts no leap days. Across a February 29 it reaches back
        /// one day less than three calendar years.
        /// </summary>
        public static int LookingBackDayForPrefilling = 1095; // 3 years
        public static int LookingForwardDayForPrefilling = 93; // 1 quarter + 1 month

        public static bool ChildCloseFromToolbar = false;
        public static bool SaveTransactionsfromSaveBackups = false;
        public static bool minFromProgram = false;

        /// <summary>
        /// Each collection raises CollectionChanged when items are added, removed, replaced, moved
        /// or cleared. None of the item classes implements INotifyPropertyChanged, so setting a
        /// property on an item already stored sends no notification to bound views.
        /// </summary>
        public static ObservableCollection<Transact> Transactions = new ObservableCollection<Transact>();
        /// <summary>
        /// Transfers are TransactT items in their own collection, with source and target account
        /// strings in place of Transact's category, payee, tag and attachment fields.
        /// </summary>
        public static ObservableCollection<TransactT> TransactionsT = new ObservableCollection<TransactT>();
        public static ObservableCollection<TransCat> TransCategories = new ObservableCollection<TransCat>();
        public static ObservableCollection<Recurrence> Recurrences = new ObservableCollection<Recurrence>();
        public static ObservableCollection<Currency> Currencies = new ObservableCollection<Currency>();
        public static ObservableCollection<ExchangeRate> ERates = new ObservableCollection<ExchangeRate>();
        public static ObservableCollection<Account> Accounts = new ObservableCollection<Account>();
        public static ObservableCollection<Payee> Payees = new ObservableCollection<Payee>();
        public static ObservableCollection<Limit> Limits = new ObservableCollection<Limit>();

        /// <summary>
        /// Event.Category is a plain string, so an event matches an entry in EventCategories only
        /// by equal text. Renaming an entry there does not change events that already hold the old
        /// text.
        /// </summary>
        public static ObservableCollection<Event> Events = new ObservableCollection<Event>();
        public static ObservableCollection<string> EventCategories = new ObservableCollection<string>();

        #region FieldsForFiles
        /// <summary>
        /// Four separate attachment-and-link pairs sit here. Transact, Event, Payee and Account
        /// each also carry their own pair of the same collection types.
        /// </summary>
        public static ObservableCollection<AttachedFile> Attachments_local = new ObservableCollection<AttachedFile>();
        public static ObservableCollection<Links> Links_local = new ObservableCollection<Links>();

        public static ObservableCollection<AttachedFile> Attachments_localE = new ObservableCollection<AttachedFile>();
        public static ObservableCollection<Links> Links_localE = new ObservableCollection<Links>();

        public static ObservableCollection<AttachedFile> Attachments_localP = new ObservableCollection<AttachedFile>();
        public static ObservableCollection<Links> Links_localP = new ObservableCollection<Links>();

        public static ObservableCollection<AttachedFile> Attachments_localA = new ObservableCollection<AttachedFile>();
        public static ObservableCollection<Links> Links_localA = new ObservableCollection<Links>();
        #endregion

        /// <summary>
        /// Starts empty, so indexing into it before something fills it throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static System.Collections.Generic.List<string> dayNames = new System.Collections.Generic.List<string>();

        #endregion

        #region Options
        public static bool LoadDataOnStartup = true;
        /// <summary>
        /// Stored as a byte, so the level can range from 0 to 255, and 5 is the starting value.
        /// </summary>
        public static byte MaxUndoLevel = 5;
        public static int BackupDays = 7;
        public static bool CalendarBalance = true;
        public static bool AutoSaveOnExit = true;
        public static bool SaveWinSizeOnExit = true;
        public static bool ShowCurrencyCode = false;
        public static int maxRecentDocumentNumber = 5;

        public static bool ShowSubcategoriesinStatView = true;
        public static bool ShowEmptycategoriesinStatView = false;
        public static bool ShowTransferCatinStatView = false;
        public static bool ShowTransactionsinStatView = true;
        public static bool ToolbarVisibility = true;
        public static bool OptionsPanelVisibility = true;
        public static bool ReportChartType = true;

        public static int ReservedProgramIntParam2 = 0;
        public static int ReservedProgramIntParam3 = 0;
        public static int RemindDays = 6;
        public static int SpendingRateforNotification = 80;
        public static bool RemindDialog = true;
        public static bool MLimitNotification = true;

        public static int ReportReportBySaved = 0;

        /// <summary>
        /// A file name only, so the code that reads it decides which folder it is looked up in.
        /// </summary>
        public static string LanguageFile = "English.txt";
        public static string ReservedProgramStringParam2 = "";
        public static string ReservedProgramStringParam3 = "";

        //Saved win sizes
        public static double TransEditWinWidth = 0.0;
        /// <summary>
        /// This height and every saved size below it start at 0.0. Because 0.0 is also a valid
        /// double, the value alone cannot tell a stored zero from a size never saved.
        /// </summary>
        public static double TransEditWinHeight = 0.0;
        public static double BaseTransforRecWinWidth = 0.0;
        public static double AccountWinWidth = 0.0;
        public static double AccountWinHeight = 0.0;
        public static double AddPreCatWinWidth = 0.0;
        public static double AddPreCatWinHeight = 0.0;
        public static double CatWinWidth = 0.0;
        public static double CatWinHeight = 0.0;
        public static double TransferByCatWinWidth = 0.0;
        public static double TransferByCatWinHeight = 0.0;
        public static double TransferByAccWinWidth = 0.0;
        public static double TransferByAccWinHeight = 0.0;
        public static double ImportWinWidth = 0.0;
        public static double ImportWinHeight = 0.0;

        public static double RecWinWidth = 0.0;
        public static double RecWinHeight = 0.0;
        public static double MLimWinWidth = 0.0;
        public static double MLimWinHeight = 0.0;
        public static double StatInfoWinWidth = 0.0;
        public static double StatInfoWinHeight = 0.0;
        public static double SavingsCalcWinWidth = 0.0;
        public static double SavingsCalcWinHeight = 0.0;
        public static double FutureValueCalcWinWidth = 0.0;
        public static double FutureValueCalcWinHeight = 0.0;

        public static double ImportWinQIFWidth = 0.0;
        public static double ImportWinQIFHeight = 0.0;
        public static double ImportedQIFTransWinWidth = 0.0;
        public static double ImportedQIFTransWinHeight = 0.0;
        public static double SearchWinWidth = 0.0;
        public static double SearchWinHeight = 0.0;
        #endregion

        #region Document Options
        public static int OptDefCurrency = -1;
        public static string docPW = "";

        public static bool ReservedDocumentBoolParam1 = true;
        public static bool ReservedDocumentBoolParam2 = false;
        public static bool ReservedDocumentBoolParam3 = false;
        public static bool ReservedDocumentBoolParam4 = false;
        public static bool ReservedDocumentBoolParam5 = false;

        public static int ReservedDocumentIntParam1 = 0;
        public static int ReservedDocumentIntParam2 = 0;
        public static int ReservedDocumentIntParam3 = 0;
        public static int ReservedDocumentIntParam4 = 0;
        public static int ReservedDocumentIntParam5 = 0;
        #endregion

        /// <summary>
        /// Uses decimal like the money values, so a result placed here keeps its exact base-ten
        /// digits.
        /// </summary>
        public static decimal CalcMem = 0;

        #endregion
    }

    #region Structures

    //----- Main transaction structures -----//

    public class Transact
    {
        /// <summary>
        /// Assigns each argument to its matching property without validation, so null strings and
        /// null collections pass straight through. attachedFiles and links stay the caller's own
        /// collection objects, so later adds or removes on them show up in this transaction.
        /// </summary>
        public Transact(byte ie, string name, decimal price, DateTime date, string category, string subcategory,
                        string account, string note, int rtransno, bool remind, string payee, string spender,
                        string strforbool,
                        string tag1, string tag2, string tag3, ObservableCollection<AttachedFile> attachedFiles,
                        ObservableCollection<Links> links)
        {
            IE = ie;
            Name = name;
            Price = price;
            Date = date;
            Category = category;
            SubCategory = subcategory;
            Account = account;
            Note = note;
            RTransNo = rtransno;
            Remind = remind;
            Payee = payee;
            Spender = spender;
            StrforBool = strforbool;
            Tag1 = tag1;
            Tag2 = tag2;
            Tag3 = tag3;
            AttachedFiles = attachedFiles;
            Links = links;
        }

        /// <summary>
        /// A byte rather than an enum, so any value from 0 to 255 is accepted.
        /// </summary>
        public byte IE { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// DateTime carries a time of day as well as the date, so comparing two items by day alone
        /// needs the Date part of each.
        /// </summary>
        public DateTime Date { get; set; }

        public string Category { get; set; }

        public string SubCategory { get; set; }

        public string Account { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Has the same int type as Recurrence.No, so the two compare directly.
        /// </summary>
        public int RTransNo { get; set; }

        public bool Remind { get; set; }

        public string Payee { get; set; }

        public string Spender { get; set; }

        public string StrforBool { get; set; }

        public string Tag1 { get; set; }

        public string Tag2 { get; set; }

        public string Tag3 { get; set; }

        /// <summary>
        /// May be null if the constructor received null, so readers must check before enumerating.
        /// </summary>
        public ObservableCollection<AttachedFile> AttachedFiles { get; set; }

        public ObservableCollection<Links> Links { get; set; }
    }

    public class TransactT
    {
        /// <summary>
        /// Copies its eight arguments into properties unchanged. AccountFrom and AccountTo are
        /// plain strings, so nothing here requires them to differ or to match an Account entry.
        /// </summary>
        public TransactT(byte ie, string name, decimal price, DateTime date, string accountfrom, string accountto,
                         string note, int rtransno)
        {
            IE = ie;
            Name = name;
            Price = price;
            Date = date;
            AccountFrom = accountfrom;
            AccountTo = accountto;
            Note = note;
            RTransNo = rtransno;
        }

        public byte IE { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        public DateTime Date { get; set; }

        public string AccountFrom { get; set; }

        public string AccountTo { get; set; }

        public string Note { get; set; }

        public int RTransNo { get; set; }
    }

    public class Recurrence
    {
        /// <summary>
        /// Copies all eighteen arguments without checks, so nothing here keeps EDate after SDate or
        /// Occurrences within AllOccurrences. btrans is stored by reference, so edits made to that
        /// Transact through another holder also show through BTrans.
        /// </summary>
        public Recurrence(int no, DateTime sdate, DateTime edate, int alloccurrences, int occurrences, byte rpattern,
                          byte tpattern, bool h, bool k, bool szer, bool c, bool p, bool szom, bool v, byte no2, byte day,
                          byte month,
                          Transact btrans)
        {
            No = no;
            SDate = sdate;
            EDate = edate;
            AllOccurrences = alloccurrences;
            Occurrences = occurrences;
            RPattern = rpattern;
            TPattern = tpattern;
            H = h;
            K = k;
            Szer = szer;
            C = c;
            P = p;
            Szom = szom;
            V = v;
            No2 = no2;
            Day = day;
            Month = month;
            BTrans = btrans;
        }

        public int No { get; set; }

        public DateTime SDate { get; set; }

        public DateTime EDate { get; set; }

        public int AllOccurrences { get; set; }

        public int Occurrences { get; set; }

        public byte RPattern { get; set; }

        public byte TPattern { get; set; }

        public bool H { get; set; }

        public bool K { get; set; }

        public bool Szer { get; set; }

        public bool C { get; set; }

        public bool P { get; set; }

        public bool Szom { get; set; }

        public bool V { get; set; }

        /// <summary>
        /// Day and Month are bytes, so they can hold 0 to 255 and no calendar range is enforced
        /// here.
        /// </summary>
        public byte No2 { get; set; }

        public byte Day { get; set; }

        public byte Month { get; set; }

        public Transact BTrans { get; set; }
    }

    public class TransCat
    {
        /// <summary>
        /// Parent is an int rather than a TransCat reference, so any link between categories is
        /// made by number. Number shares the int type of CatNumber in Limit, Statlist1 and
        /// StatlistSubcatDesc and of SearchConfig.Category.
        /// </summary>
        public TransCat(byte categorytype, int number, int parent, string name)
        {
            CategoryType = categorytype;
            Number = number;
            Parent = parent;
            Name = name;
        }

        public byte CategoryType { get; set; }

        public int Number { get; set; }

        public int Parent { get; set; }

        public string Name { get; set; }
    }

    //----- Structures for statistics etc. -----//

    public class Statlist1
    {
        /// <summary>
        /// Stores one row's labels and figures as given. Limit is a decimal like Limit.Lim, so a
        /// stored limit carries over without conversion.
        /// </summary>
        public Statlist1(byte type, string name, string category, string subcategory, string description, byte ie,
                         decimal limit, int catnumber)
        {
            Type = type;
            Name = name;
            Category = category;
            Subcategory = subcategory;
            Description = description;
            IE = ie;
            Limit = limit;
            CatNumber = catnumber;
        }

        public byte Type { get; set; }

        public string Name { get; set; }

        public string Category { get; set; }

        public string Subcategory { get; set; }

        public string Description { get; set; }

        public byte IE { get; set; }

        public decimal Limit { get; set; }

        public int CatNumber { get; set; }
    }

    public class Statlist2
    {
        /// <summary>
        /// Keeps the passed list itself, so adding to the caller's list afterwards changes Sum.
        /// Ssum is stored separately and never recomputed here: for Sum {10, 20} and ssum 25, the
        /// object keeps 25.
        /// </summary>
        public Statlist2(System.Collections.Generic.List<decimal> sum, decimal ssum)
        {
            Sum = sum;
            Ssum = ssum;
        }

        public System.Collections.Generic.List<decimal> Sum { get; set; }

        public decimal Ssum { get; set; }
    }

    public class StatlistSubcatDesc
    {
        public StatlistSubcatDesc(string transname, string catname, string subcatname, int catnumber)
        {
            Transname = transname;
            Catname = catname;
            Subcatname = subcatname;
            CatNumber = catnumber;
        }

        public string Transname { get; set; }

        public string Catname { get; set; }

        public string Subcatname { get; set; }

        public int CatNumber { get; set; }
    }

    public class Currency
    {
        /// <summary>
        /// Active is a byte rather than a bool, so it can hold values besides 0 and 1. Number is a
        /// byte, so at most 256 distinct numbers fit.
        /// </summary>
        public Currency(byte number, string name, string code, byte dec, byte alignment, byte active)
        {
            Number = number;
            Name = name;
            Code = code;
            Dec = dec;
            Alignment = alignment;
            Active = active;
        }

        public byte Number { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public byte Dec { get; set; }

        public byte Alignment { get; set; }

        public byte Active { get; set; }
    }

    public class ExchangeRate
    {
        /// <summary>
        /// Names its currencies by string while Currency.Number and Limit.Currency are bytes, so
        /// matching a rate to a Currency goes through one of Currency's string fields. Multiplying
        /// 100 by a stored 1.25 gives exactly 125.00 in decimal arithmetic.
        /// </summary>
        public ExchangeRate(string currency1, string currency2, decimal exchange_rate)
        {
            Currency1 = currency1;
            Currency2 = currency2;
            Exchange_Rate = exchange_rate;
        }

        public string Currency1 { get; set; }

        public string Currency2 { get; set; }

        public decimal Exchange_Rate { get; set; }
    }

    public class Account
    {
        /// <summary>
        /// Currency is a string here while Limit.Currency is a byte, so an account and a limit are
        /// tied to a currency in different ways. The attachment and link collections are kept as
        /// the caller's own objects.
        /// </summary>
        public Account(byte number, string name, string currency, string note, decimal ibalance, decimal minbalance, DateTime idate,
                       string strforbool, ObservableCollection<AttachedFile> attachedFiles, ObservableCollection<Links> links)
        {
            Number = number;
            Name = name;
            Currency = currency;
            Note = note;
            IBalance = ibalance;
            MinBalance = minbalance;
            IDate = idate;
            StrforBool = strforbool;
            AttachedFiles = attachedFiles;
            Links = links;
        }

        public byte Number { get; set; }

        public string Name { get; set; }

        public string Currency { get; set; }

        public string Note { get; set; }

        public decimal IBalance { get; set; }

        public decimal MinBalance { get; set; }

        public DateTime IDate { get; set; }

        public string StrforBool { get; set; }

        public ObservableCollection<AttachedFile> AttachedFiles { get; set; }

        public ObservableCollection<Links> Links { get; set; }
    }

    public class Limit
    {
        /// <summary>
        /// Currency is a byte like Currency.Number, and CatNumber is an int like TransCat.Number,
        /// so both compare without conversion.
        /// </summary>
        public Limit(int catnumber, decimal lim, byte currency)
        {
            CatNumber = catnumber;
            Lim = lim;
            Currency = currency;
        }

        public int CatNumber { get; set; }

        public decimal Lim { get; set; }

        public byte Currency { get; set; }
    }

    public class AllData
    {
        /// <summary>
        /// Stores the references it receives, so an AllData built from the live MainWindow
        /// collections shares them and later edits show through. To hold an earlier state, each
        /// collection passed in must already be a separate copy. It carries no transfer or
        /// exchange-rate collection.
        /// </summary>
        public AllData
            (string changetype, ObservableCollection<Transact> transactions,
                        ObservableCollection<TransCat> transcategories,
                        ObservableCollection<Recurrence> recurrences,
                        ObservableCollection<Currency> currencies, ObservableCollection<Account> accounts,
                        ObservableCollection<Payee> payees, ObservableCollection<Limit> limits,
                        ObservableCollection<Event> events, ObservableCollection<string> eventcats)
        {
            ChangeType = changetype;
            Transactions = transactions;
            TransCategories = transcategories;
            Recurrences = recurrences;
            Currencies = currencies;
            Accounts = accounts;
            Payees = payees;
            Limits = limits;
            Events = events;
            EventCats = eventcats;
        }

        public string ChangeType { get; set; }

        public ObservableCollection<Transact> Transactions { get; set; }

        public ObservableCollection<TransCat> TransCategories { get; set; }

        public ObservableCollection<Recurrence> Recurrences { get; set; }

        public ObservableCollection<Currency> Currencies { get; set; }

        public ObservableCollection<Account> Accounts { get; set; }

        public ObservableCollection<Payee> Payees { get; set; }

        public ObservableCollection<Limit> Limits { get; set; }

        public ObservableCollection<Event> Events { get; set; }

        public ObservableCollection<string> EventCats { get; set; }
    }

    //----- Miscellaneous structures -----//

    public class SearchConfig
    {
        /// <summary>
        /// Each Is flag and its value fields are independent properties, so a value is stored even
        /// when its flag is false. BDate and EDate are kept as given, with nothing requiring BDate
        /// to come first.
        /// </summary>
        public SearchConfig(bool isDate, byte dateType, DateTime bDate, DateTime eDate, bool isName, string name,
                            bool isNote, string note, bool isAmount, byte rel, decimal amount,
                            bool isType, byte type, bool isCategory, int category, bool isAccount, byte account, bool isRemind)
        {
            IsDate = isDate;
            DateType = dateType;
            BDate = bDate;
            EDate = eDate;
            IsName = isName;
            Name = name;
            IsNote = isNote;
            Note = note;
            IsAmount = isAmount;
            Rel = rel;
            Amount = amount;
            IsType = isType;
            Type = type;
            IsCategory = isCategory;
            Category = category;
            IsAccount = isAccount;
            Account = account;
            IsRemind = isRemind;
        }

        public bool IsDate { get; set; }
        public byte DateType { get; set; }
        public DateTime BDate { get; set; }
        public DateTime EDate { get; set; }

        public bool IsName { get; set; }
        public string Name { get; set; }

        public bool IsNote { get; set; }
        public string Note { get; set; }

        public bool IsAmount { get; set; }
        public byte Rel { get; set; }
        public decimal Amount { get; set; }

        public bool IsType { get; set; }
        public byte Type { get; set; } //income/expense

        public bool IsCategory { get; set; }
        public int Category { get; set; }

        public bool IsAccount { get; set; }
        public byte Account { get; set; }

        public bool IsRemind { get; set; }
    }

    public class Event
    {
        /// <summary>
        /// Priority is a byte, so any value from 0 to 255 is accepted. attachedFiles and links are
        /// kept by reference as in Transact.
        /// </summary>
        public Event(string subject, DateTime date_time, string category, byte priority, string note, string where,
                     ObservableCollection<AttachedFile> attachedFiles, ObservableCollection<Links> links)
        {
            Subject = subject;
            Date_Time = date_time;
            Category = category;
            Priority = priority;
            Note = note;
            Where = where;
            AttachedFiles = attachedFiles;
            Links = links;
        }

        public string Subject { get; set; }

        public DateTime Date_Time { get; set; }

        public string Category { get; set; }

        public byte Priority { get; set; }

        public string Note { get; set; }

        public string Where { get; set; }

        public ObservableCollection<AttachedFile> AttachedFiles { get; set; }

        public ObservableCollection<Links> Links { get; set; }
    }

    public class AttachedFile
    {
        /// <summary>
        /// File is a plain string, so nothing here checks that it names an existing file. Number is
        /// a byte, limiting it to 256 distinct values.
        /// </summary>
        public AttachedFile(byte number, string file, string description, string note)
        {
            Number = number;
            File = file;
            Description = description;
            Note = note;
        }

        public byte Number { get; set; }

        public string File { get; set; }

        public string Description { get; set; }

        public string Note { get; set; }
    }

    public class Links
    {
        /// <summary>
        /// Link is stored as free text and is not parsed or checked as a URI here.
        /// </summary>
        public Links(byte number, string link, string description, string note)
        {
            Number = number;
            Link = link;
            Description = description;
            Note = note;
        }

        public byte Number { get; set; }

        public string Link { get; set; }

        public string Description { get; set; }

        public string Note { get; set; }
    }

    public class Payee
    {
        /// <summary>
        /// Number is an int here, while Account.Number is a byte. Web, Email, Address and Phone are
        /// stored as free text with no format checks.
        /// </summary>
        public Payee(int number, string description, string web, string email, string address, string phone, string note,
                     string strforbool, ObservableCollection<AttachedFile> attachedFiles, ObservableCollection<Links> links)
        {
            Number = number;
            Description = description;
            Web = web;
            Email = email;
            Address = address;
            Phone = phone;
            Note = note;
            StrforBool = strforbool;
            AttachedFiles = attachedFiles;
            Links = links;
        }

        public int Number { get; set; }

        public string Description { get; set; }

        public string Web { get; set; }

        public string Email { get; set; }

        public string Address { get; set; }

        public string Phone { get; set; }

        public string Note { get; set; }

        public string StrforBool { get; set; }

        public ObservableCollection<AttachedFile> AttachedFiles { get; set; }

        public ObservableCollection<Links> Links { get; set; }
    }

    public class Tags
    {
        /// <summary>
        /// System.Windows.Media.Color is a struct, so Col holds its own copy, and changing the
        /// caller's Color variable afterwards does not change the tag.
        /// </summary>
        public Tags(int number, string description, System.Windows.Media.Color col)
        {
            Number = number;
            Description = description;
            Col = col;
        }

        public int Number { get; set; }

        public string Description { get; set; }

        public System.Windows.Media.Color Col { get; set; }
    }

    #endregion
}
