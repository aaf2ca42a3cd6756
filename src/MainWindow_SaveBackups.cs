/*
 * Writes a dated backup of the open document and restores window layout and program settings from
 * a binary layout file. SaveBackups builds a backup path under the user's documents folder or
 * beside the executable, depending on isPortableMode. It then calls SaveTransactions with
 * SaveTransactionsfromSaveBackups raised for the length of that call. LoadLay reads the leading
 * version string of layoutFileName, then reopens the file and reads every field in the fixed order
 * that belongs to that version. Changing the order or type of any read therefore shifts every
 * field after it. Both methods work only through shared MainWindow fields and return nothing.
 */
using System;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Interop;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Reflection;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Security.Cryptography;


namespace obbevan
{
    public partial class MainWindow : Window
    {
        ///<summary>
        /// SaveBackups
        /// </summary>
        void SaveBackups()
        {
            // The path holds the document name plus today's date, so there is one backup file per
            // document per calendar day, and a second call on the same day finds the same path.
            string backupFile;
            // Portable mode keeps backups beside the running assembly instead of under the
            // documents folder; both branches then add the same Backup subfolder and file name.
            if (isPortableMode == false)
            {
                // The date parts are not zero-padded: month 3 and day 5 give the suffix
                // _<year>-3-5, followed by a dot and backupExtension. The name passes through
                // RemoveExtension before the suffix is added, and the joined string then passes
                // through RemovePath.
                backupFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + programFolderName + "\\Backup\\" + RemovePath(RemoveExtension(documentFileName) + "_" + DateTime.Today.Year + "-" + DateTime.Today.Month + "-" + DateTime.Today.Day + "." + backupExtension);
            }
            else
            {
                // Assembly.GetExecutingAssembly().Location is the full path of the running
                // assembly; RemoveFileName is applied to it before the Backup folder is appended.
                backupFile =RemoveFileName(Assembly.GetExecutingAssembly().Location) + "\\Backup\\" + RemovePath(RemoveExtension(documentFileName) + "_" + DateTime.Today.Year + "-" + DateTime.Today.Month + "-" + DateTime.Today.Day + "." + backupExtension);
            }
            // An existing backup for today is rewritten only when it is old enough, while a
            // missing one is always written.
            if (File.Exists(backupFile))
            {
                // TotalDays is fractional, so with BackupDays 1 a file created 20 hours ago (0.83
                // days) is kept and one created 30 hours ago (1.25 days) is rewritten. With
                // BackupDays 0, any file created before now qualifies. File.GetCreationTime
                // returns local time, the same basis as DateTime.Now.
                if (DateTime.Now.Subtract(File.GetCreationTime(backupFile)).TotalDays >= BackupDays)
                {
                    // The flag is true only across the SaveTransactions call and is cleared right
                    // after it; if SaveTransactions throws, nothing here clears it.
                    SaveTransactionsfromSaveBackups = true;
                    SaveTransactions(backupFile);
                    SaveTransactionsfromSaveBackups = false;
                }
            }
            else
            {
                SaveTransactionsfromSaveBackups = true;
                SaveTransactions(backupFile);
                SaveTransactionsfromSaveBackups = false;
            }
        }

        #region Application Layout
        /// <summary>
        /// A version other than 1.2.0, 2.0.0 or 2.7.0 skips the second read pass, so every setting
        /// keeps the value it had before the call.
        /// </summary>
        void LoadLay()
        {
            //Layout File Load
           

            //check if there is a layout file at all, then scan for the programs version number in it
            if (File.Exists(layoutFileName))
            {
                // This first pass needs only the version string; the using block closes the file
                // before any second pass opens it again. FileMode.Open throws if the file is gone
                // by the time of this call.
                using (var streamReader1 = new System.IO.BinaryReader(File.Open(layoutFileName, System.IO.FileMode.Open)))
                {
                    try
                    {
                        // ReadString expects a length-prefixed string as BinaryWriter writes it.
                        // An empty file raises EndOfStreamException, which is swallowed and leaves
                        // SavedLayoutFileProgramVersionNumber unchanged.
                        SavedLayoutFileProgramVersionNumber = streamReader1.ReadString();
                    }
                    catch (System.IO.EndOfStreamException) { }
                }
            }
            else
            {
                // No layout file yet (first start): the calendar, statistics and report start on
                // the current month, as the -1000000 marker below gives.
                todaySelectedMonthDiff = todaySelectedMonthDiffStatB = todaySelectedMonthDiffStatE = todaySelectedMonthDiffRepB = todaySelectedMonthDiffRepE =
                    (DateTime.Today.Year - BaseDateforLayout.Year) * 12 + (DateTime.Today.Month - BaseDateforLayout.Month);
            }

            // The 1.2.0 format has no packed flag strings, so the settings it lacks get constants
            // after the reads.
            if (SavedLayoutFileProgramVersionNumber == "1.2.0")
            {
                using (var streamReader1 = new System.IO.BinaryReader(File.Open(layoutFileName, System.IO.FileMode.Open)))
                {
                    try
                    {
                        // The reader starts at offset 0 again, so the version string is read a
                        // second time only to move past it.
                        SavedLayoutFileProgramVersionNumber = streamReader1.ReadString();

                        // -1000000 is the stored marker that makes the calendar follow today's
                        // month; any other value is used as a fixed month offset from
                        // BaseDateforLayout.
                        int todaySelectedMonthDiffSaved = streamReader1.ReadInt32();
                        if (todaySelectedMonthDiffSaved == -1000000)
                        {
                            // Months from BaseDateforLayout to today: with the base in month 1 of
                            // year Y and today in month 3 of year Y+2, the result is 2*12 + (3-1)
                            // = 26.
                            todaySelectedMonthDiff = (DateTime.Today.Year - BaseDateforLayout.Year) * 12 +
                                                     (DateTime.Today.Month - BaseDateforLayout.Month);
                        }
                        else { todaySelectedMonthDiff = todaySelectedMonthDiffSaved; }

                        // The statistics and report range offsets are taken as stored, with no
                        // marker check.
                        todaySelectedMonthDiffStatB = streamReader1.ReadInt32();
                        todaySelectedMonthDiffStatE = streamReader1.ReadInt32();
                        todaySelectedMonthDiffRepB = streamReader1.ReadInt32();
                        todaySelectedMonthDiffRepE = streamReader1.ReadInt32();

                        LoadDataOnStartup = streamReader1.ReadBoolean();
                        // MaxUndoLevel is stored as a single byte, so its range is 0 to 255.
                        MaxUndoLevel = streamReader1.ReadByte();
                        BackupDays = streamReader1.ReadInt32();
                        CalendarBalance = streamReader1.ReadBoolean();
                        AutoSaveOnExit = streamReader1.ReadBoolean();
                        SaveWinSizeOnExit = streamReader1.ReadBoolean();

                        SaveWinSizeOnExit = true;

                        ShowCurrencyCode = streamReader1.ReadBoolean();

                        // Each ReadBoolean consumes one byte; dropping these two reads would shift
                        // every later field by two bytes.
                        _ = streamReader1.ReadBoolean(); //saved but old; ShowEventsInCalendar
                        _ = streamReader1.ReadBoolean(); //saved but old; ShowTransactionsInCalendar

                        ToolbarVisibility = streamReader1.ReadBoolean();
                        OptionsPanelVisibility = streamReader1.ReadBoolean();
                        ReportChartType = streamReader1.ReadBoolean();

                        // In this format SpendingRateforNotification is read only to move the
                        // stream forward; a constant replaces it a few lines down.
                        SpendingRateforNotification = streamReader1.ReadInt32();
                        ReservedProgramIntParam2 = streamReader1.ReadInt32();
                        ReservedProgramIntParam3 = streamReader1.ReadInt32(); //saved but old ; RemindDays
                        ReservedProgramIntParam3 = streamReader1.ReadInt32();

                        RemindDays = 6; // Fix Value 
                        SpendingRateforNotification = 80; // Fix Value

                        ReportReportBySaved = streamReader1.ReadInt32();

                        // Zero-length stored strings come back as empty strings, not null.
                        LanguageFile = streamReader1.ReadString();
                        ReservedProgramStringParam2 = streamReader1.ReadString();
                        ReservedProgramStringParam3 = streamReader1.ReadString();

                        // ReadDecimal consumes 16 bytes. The window sizes that follow are 31
                        // doubles of 8 bytes each, with a width but no height for
                        // BaseTransforRecWin.
                        CalcMem = streamReader1.ReadDecimal();

                        TransEditWinWidth = streamReader1.ReadDouble();
                        TransEditWinHeight = streamReader1.ReadDouble();
                        BaseTransforRecWinWidth = streamReader1.ReadDouble();
                        SearchWinWidth = streamReader1.ReadDouble();
                        SearchWinHeight = streamReader1.ReadDouble();
                        AccountWinWidth = streamReader1.ReadDouble();
                        AccountWinHeight = streamReader1.ReadDouble();
                        AddPreCatWinWidth = streamReader1.ReadDouble();
                        AddPreCatWinHeight = streamReader1.ReadDouble();
                        CatWinWidth = streamReader1.ReadDouble();
                        CatWinHeight = streamReader1.ReadDouble();
                        TransferByCatWinWidth = streamReader1.ReadDouble();
                        TransferByCatWinHeight = streamReader1.ReadDouble();
                        TransferByAccWinWidth = streamReader1.ReadDouble();
                        TransferByAccWinHeight = streamReader1.ReadDouble();
                        ImportWinWidth = streamReader1.ReadDouble();
                        ImportWinHeight = streamReader1.ReadDouble();
                        RecWinWidth = streamReader1.ReadDouble();
                        RecWinHeight = streamReader1.ReadDouble();
                        MLimWinWidth = streamReader1.ReadDouble();
                        MLimWinHeight = streamReader1.ReadDouble();
                        StatInfoWinWidth = streamReader1.ReadDouble();
                        StatInfoWinHeight = streamReader1.ReadDouble();
                        SavingsCalcWinWidth = streamReader1.ReadDouble();
                        SavingsCalcWinHeight = streamReader1.ReadDouble();
                        FutureValueCalcWinWidth = streamReader1.ReadDouble();
                        FutureValueCalcWinHeight = streamReader1.ReadDouble();
                        ImportWinQIFWidth = streamReader1.ReadDouble();
                        ImportWinQIFHeight = streamReader1.ReadDouble();
                        ImportedQIFTransWinWidth = streamReader1.ReadDouble();
                        ImportedQIFTransWinHeight = streamReader1.ReadDouble();

                        // 1.2.0 files store nothing for these settings, so they get fixed values.
                        // These lines run only if every read above succeeded, because an
                        // EndOfStreamException jumps past them.
                        ShowTransactionsInCalendar = true;
                        ShowEventsInCalendar = true;
                        RemindDays = 6;
                        RemindDialog = true;
                    }
                    catch (System.IO.EndOfStreamException) { }
                }
            }

            // 2.0.0 and 2.7.0 share one format: the same field sequence as 1.2.0 up to the window
            // sizes, then five packed flag strings, five more strings, ten integers and ten
            // decimals.
            if (SavedLayoutFileProgramVersionNumber == "2.0.0" || SavedLayoutFileProgramVersionNumber == "2.7.0")
            {
                using (var streamReader1 = new System.IO.BinaryReader(File.Open(layoutFileName, System.IO.FileMode.Open)))
                {
                    // If the file ends early, the failing read throws EndOfStreamException and the
                    // empty catch ends the load. Fields not yet reached keep their prior values.
                    // For a file ending before DocumentString01, that means the defaults in the
                    // else branches below are not applied either.
                    try
                    {
                        SavedLayoutFileProgramVersionNumber = streamReader1.ReadString();

                        int todaySelectedMonthDiffSaved = streamReader1.ReadInt32();
                        if (todaySelectedMonthDiffSaved == -1000000)
                        {
                            todaySelectedMonthDiff = (DateTime.Today.Year - BaseDateforLayout.Year) * 12 +
                                                     (DateTime.Today.Month - BaseDateforLayout.Month);
                        }
                        else { todaySelectedMonthDiff = todaySelectedMonthDiffSaved; }

                        todaySelectedMonthDiffStatB = streamReader1.ReadInt32();
                        todaySelectedMonthDiffStatE = streamReader1.ReadInt32();
                        todaySelectedMonthDiffRepB = streamReader1.ReadInt32();
                        todaySelectedMonthDiffRepE = streamReader1.ReadInt32();

                        LoadDataOnStartup = streamReader1.ReadBoolean();
                        MaxUndoLevel = streamReader1.ReadByte();
                        BackupDays = streamReader1.ReadInt32();
                        CalendarBalance = streamReader1.ReadBoolean();
                        AutoSaveOnExit = streamReader1.ReadBoolean();
                        SaveWinSizeOnExit = streamReader1.ReadBoolean();
                        ShowCurrencyCode = streamReader1.ReadBoolean();

                        _ = streamReader1.ReadBoolean(); //saved but old; ShowEventsInCalendar
                        _ = streamReader1.ReadBoolean(); //saved but old; ShowTransactionsInCalendar

                        ToolbarVisibility = streamReader1.ReadBoolean();
                        OptionsPanelVisibility = streamReader1.ReadBoolean();
                        ReportChartType = streamReader1.ReadBoolean();

                        SpendingRateforNotification = streamReader1.ReadInt32();
                        ReservedProgramIntParam2 = streamReader1.ReadInt32();
                        ReservedProgramIntParam3 = streamReader1.ReadInt32();
                        // Unlike the 1.2.0 branch, RemindDays and SpendingRateforNotification keep
                        // their stored values here.
                        RemindDays = streamReader1.ReadInt32();
                        ReportReportBySaved = streamReader1.ReadInt32();

                        LanguageFile = streamReader1.ReadString();
                        ReservedProgramStringParam2 = streamReader1.ReadString();
                        ReservedProgramStringParam3 = streamReader1.ReadString();

                        CalcMem = streamReader1.ReadDecimal();

                        TransEditWinWidth = streamReader1.ReadDouble();
                        TransEditWinHeight = streamReader1.ReadDouble();
                        BaseTransforRecWinWidth = streamReader1.ReadDouble();
                        SearchWinWidth = streamReader1.ReadDouble();
                        SearchWinHeight = streamReader1.ReadDouble();
                        AccountWinWidth = streamReader1.ReadDouble();
                        AccountWinHeight = streamReader1.ReadDouble();
                        AddPreCatWinWidth = streamReader1.ReadDouble();
                        AddPreCatWinHeight = streamReader1.ReadDouble();
                        CatWinWidth = streamReader1.ReadDouble();
                        CatWinHeight = streamReader1.ReadDouble();
                        TransferByCatWinWidth = streamReader1.ReadDouble();
                        TransferByCatWinHeight = streamReader1.ReadDouble();
                        TransferByAccWinWidth = streamReader1.ReadDouble();
                        TransferByAccWinHeight = streamReader1.ReadDouble();
                        ImportWinWidth = streamReader1.ReadDouble();
                        ImportWinHeight = streamReader1.ReadDouble();
                        RecWinWidth = streamReader1.ReadDouble();
                        RecWinHeight = streamReader1.ReadDouble();
                        MLimWinWidth = streamReader1.ReadDouble();
                        MLimWinHeight = streamReader1.ReadDouble();
                        StatInfoWinWidth = streamReader1.ReadDouble();
                        StatInfoWinHeight = streamReader1.ReadDouble();
                        SavingsCalcWinWidth = streamReader1.ReadDouble();
                        SavingsCalcWinHeight = streamReader1.ReadDouble();
                        FutureValueCalcWinWidth = streamReader1.ReadDouble();
                        FutureValueCalcWinHeight = streamReader1.ReadDouble();
                        ImportWinQIFWidth = streamReader1.ReadDouble();
                        ImportWinQIFHeight = streamReader1.ReadDouble();
                        ImportedQIFTransWinWidth = streamReader1.ReadDouble();
                        ImportedQIFTransWinHeight = streamReader1.ReadDouble();

                        // Each character here is one on/off setting: '1' means on and any other
                        // character means off. A position past the end of the string leaves that
                        // setting at its default. For example, "10" turns
                        // ShowTransactionsInCalendar on and ShowEventsInCalendar off, and sets the
                        // last four settings to their default of true.
                        DocumentString01 = streamReader1.ReadString();                                                              
                        if (DocumentString01.Length >= 1) { ShowTransactionsInCalendar = DocumentString01[0] == Convert.ToChar("1"); } else { ShowTransactionsInCalendar = true; }
                        if (DocumentString01.Length >= 2) { ShowEventsInCalendar = DocumentString01[1] == Convert.ToChar("1"); } else { ShowEventsInCalendar = true; }
                        if (DocumentString01.Length >= 3) { RemindDialog = DocumentString01[2] == Convert.ToChar("1"); } else { RemindDialog = true; }
                        if (DocumentString01.Length >= 4) { AutocompleteInput = DocumentString01[3] == Convert.ToChar("1"); } else { AutocompleteInput = true; }
                        if (DocumentString01.Length >= 5) { DynamicSearchResults = DocumentString01[4] == Convert.ToChar("1"); } else { DynamicSearchResults = true; }
                        if (DocumentString01.Length >= 6) { MLimitNotification = DocumentString01[5] == Convert.ToChar("1"); } else { MLimitNotification = true; }

                        // Defaults differ per setting: a missing first character turns
                        // AskPWfromSystemTray on, while missing MintoSystemTray and
                        // StartSystemTray characters leave them off.
                        DocumentString02 = streamReader1.ReadString();   
                        if (DocumentString02.Length >= 1) { AskPWfromSystemTray = DocumentString02[0] == Convert.ToChar("1"); } else { AskPWfromSystemTray = true; }
                        if (DocumentString02.Length >= 2) { MintoSystemTray = DocumentString02[1] == Convert.ToChar("1"); } else { MintoSystemTray = false; }
                        if (DocumentString02.Length >= 3) { StartSystemTray = DocumentString02[2] == Convert.ToChar("1"); } else { StartSystemTray = false; }

                        DocumentString03 = streamReader1.ReadString();                        
                        if (DocumentString03.Length >= 1) { ClosingSystemTray = DocumentString03[0] == Convert.ToChar("1"); } else { ClosingSystemTray = false; }

                        // Mixed string: positions 1 and 4 are flags, positions 2 and 3 hold the
                        // separator characters themselves, and position 5 is a digit. For example,
                        // "1,.12" gives UseSystemSep on, DecimalSep ",", ThousandSep ".",
                        // UseSystemDate on and DisplayedCalendarItems 2.
                        DocumentString04 = streamReader1.ReadString();                                                
                        if (DocumentString04.Length >= 1) { UseSystemSep = DocumentString04[0] == Convert.ToChar("1"); } else { UseSystemSep = true; }
                        if (DocumentString04.Length >= 2) { DecimalSep = DocumentString04[1].ToString(); } else { DecimalSep = "."; }
                        if (DocumentString04.Length >= 3) { ThousandSep = DocumentString04[2].ToString(); } else { ThousandSep = ".";  }
                        if (DocumentString04.Length >= 4) { UseSystemDate = DocumentString04[3] == Convert.ToChar("1"); } else { UseSystemDate = true; }
                        if (DocumentString04.Length >= 5)
                        {
                            // Only the digits 0, 1 and 2 are taken as they are; any other
                            // character, like a missing one, gives 0.
                            if (DocumentString04[4] == Convert.ToChar("0")) { DisplayedCalendarItems = 0; }
                            else if (DocumentString04[4] == Convert.ToChar("1")) { DisplayedCalendarItems = 1; }
                            else if (DocumentString04[4] == Convert.ToChar("2")) { DisplayedCalendarItems = 2; }
                            else { DisplayedCalendarItems = 0; }
                        }
                        else { DisplayedCalendarItems = 0; }

                        DocumentString05 = streamReader1.ReadString();
                        // ShowSubcategoriesinStatView and ShowTransactionsinStatView default on
                        // when their character is missing; the empty-category and
                        // transfer-category flags default off.
                        if (DocumentString05.Length >= 1) { ShowSubcategoriesinStatView = DocumentString05[0] == Convert.ToChar("1"); } else { ShowSubcategoriesinStatView = true; }
                        if (DocumentString05.Length >= 2) { ShowEmptycategoriesinStatView = DocumentString05[1] == Convert.ToChar("1"); } else { ShowEmptycategoriesinStatView = false; }
                        if (DocumentString05.Length >= 3) { ShowTransferCatinStatView = DocumentString05[2] == Convert.ToChar("1"); } else { ShowTransferCatinStatView = false; }
                        if (DocumentString05.Length >= 4) { ShowTransactionsinStatView = DocumentString05[3] == Convert.ToChar("1"); } else { ShowTransactionsinStatView = true; }

                        // These two strings are copied unchanged into RemovedAll and RemovedPrice.
                        DocumentString06 = streamReader1.ReadString();  RemovedAll = DocumentString06;
                        DocumentString07 = streamReader1.ReadString();  RemovedPrice = DocumentString07;

                        // The remaining three strings, ten integers and ten decimals are read into
                        // their Document fields without interpretation here. They must still be
                        // read in this order to keep the stream aligned.
                        DocumentString08 = streamReader1.ReadString();
                        DocumentString09 = streamReader1.ReadString();
                        DocumentString10 = streamReader1.ReadString();

                        DocumentInt01 = streamReader1.ReadInt32();
                        DocumentInt02 = streamReader1.ReadInt32();
                        DocumentInt03 = streamReader1.ReadInt32();
                        DocumentInt04 = streamReader1.ReadInt32();
                        DocumentInt05 = streamReader1.ReadInt32();
                        DocumentInt06 = streamReader1.ReadInt32();
                        DocumentInt07 = streamReader1.ReadInt32();
                        DocumentInt08 = streamReader1.ReadInt32();
                        DocumentInt09 = streamReader1.ReadInt32();
                        DocumentInt10 = streamReader1.ReadInt32();

                        DocumentDecimal01 = streamReader1.ReadDecimal();
                        DocumentDecimal02 = streamReader1.ReadDecimal();
                        DocumentDecimal03 = streamReader1.ReadDecimal();
                        DocumentDecimal04 = streamReader1.ReadDecimal();
                        DocumentDecimal05 = streamReader1.ReadDecimal();
                        DocumentDecimal06 = streamReader1.ReadDecimal();
                        DocumentDecimal07 = streamReader1.ReadDecimal();
                        DocumentDecimal08 = streamReader1.ReadDecimal();
                        DocumentDecimal09 = streamReader1.ReadDecimal();
                        DocumentDecimal10 = streamReader1.ReadDecimal();
                     }
                    catch (System.IO.EndOfStreamException) { }
                }
            }
        }
        #endregion
    }
}
