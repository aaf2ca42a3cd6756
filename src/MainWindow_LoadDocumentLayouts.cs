/*
 * Reads a saved document from a binary file into the window's collections, with one loader for
 * each supported pairing of program and file layout; all three follow the same record-reading
 * pattern. Each list in the file is a run of records closed by a terminator record holding a fixed
 * marker value; the loop reads it, detects it, then removes it. A read error other than running
 * out of data increments needBackup, which skips the reminder dialog and the backup copy, while
 * running out of data keeps whatever was already read. After a successful read the two newer
 * loaders may open the reminder dialog, guided by NeedRemind and NeedMLimitNotify. Every loader
 * then writes a backup copy and re-sorts categories, event categories and accounts.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows.Markup;
using System.Windows.Xps;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using System.Reflection;
using System.Printing;
using System.Windows.Xps.Packaging;


namespace obbevan
{
    public partial class MainWindow : Window
    {
        #region Load and Save

        /// <summary>
        /// Loads the layout that includes payees, account current sums and per-record attachment
        /// and link lists. Fields are read by position with no tags, so the order of reads below is
        /// the file layout, and moving or dropping one read shifts every later field. Records are
        /// appended to the existing collections, and nothing here clears them first.
        /// </summary>
        public void LoadTrans_Program270_File270(string fileName)
        {
            // Records whether the reminder dialog left the document needing a save, so that flag
            // can be set again after the backup has been written.
            bool needtosave = false;
            // FileShare.ReadWrite lets the file open even while another handle has it open for
            // reading or writing.
            using (BinaryReader reader = new BinaryReader(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                #region read

                try
                {
                    // The header's first string is stored unchanged. The second goes through DePW
                    // with true, the only call in this method that passes true.
                    SavedFileProgramVersionNumber = reader.ReadString();
                    docPW = DePW(reader.ReadString(), true);
                    // Each currency record is a byte number, two strings through DePW and three
                    // bytes. The do-while always reads at least one record and stops once the last
                    // record added has Number 255.
                    do
                    {
                        Currencies.Add(new Currency(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false),
                                                    reader.ReadByte(), reader.ReadByte(), reader.ReadByte()));
                    }
                    while (Currencies[Currencies.Count - 1].Number != 255);
                    // Drops the terminator record. A file with no currencies therefore adds one
                    // item and removes it again, leaving the collection as it was.
                    Currencies.RemoveAt(Currencies.Count - 1);

                    // Exchange-rate records are two strings and a decimal, and the list ends with
                    // a record whose rate is -255.
                    do
                    {
                        ERates.Add(new ExchangeRate(DePW(reader.ReadString(), false), DePW(reader.ReadString(), false),
                                                    reader.ReadDecimal()));
                    }
                    while (ERates[ERates.Count - 1].Exchange_Rate != -255);
                    ERates.RemoveAt(ERates.Count - 1);

                    byte No;
                    string Name, Notes, Prefix;
                    decimal Ini_Sum, Sum;
                    DateTime StartDate;
                    string strforBool;
                    // Scratch lists shared by every record loop below and cleared before each
                    // record's attachments and links are read.
                    ObservableCollection<AttachedFile> TempAtF = new ObservableCollection<AttachedFile>();
                    ObservableCollection<Links> TempLnk = new ObservableCollection<Links>();
                    // Account record: byte number, three strings, initial and current sums, a
                    // date, an unconverted flag string, then its attachment and link lists. The
                    // list ends with an account numbered 255.
                    do
                    {
                        ObservableCollection<AttachedFile> SAtF = new ObservableCollection<AttachedFile>();
                        ObservableCollection<Links> Slnk = new ObservableCollection<Links>();

                        No = reader.ReadByte();
                        Name = DePW(reader.ReadString(), false); ;
                        Notes = DePW(reader.ReadString(), false); ;
                        Prefix = DePW(reader.ReadString(), false); ;
                        Ini_Sum = reader.ReadDecimal();
                        Sum = reader.ReadDecimal();
                        // The three Int32 values go to DateTime(year, month, day), so they are
                        // stored in that order. An impossible combination throws
                        // ArgumentOutOfRangeException, which the general catch below counts as a
                        // failed load.
                        StartDate = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                        // This flag string is kept raw, not passed through DePW. StringToBool
                        // tests single characters of such strings, for example position 0 in
                        // NeedMLimitNotify.
                        strforBool = reader.ReadString();
                        TempAtF.Clear();
                        // This record's attachments are closed by an entry numbered 255, like the
                        // outer lists. A record with no attachments still carries that terminator
                        // entry.
                        do
                        {
                            TempAtF.Add(new AttachedFile(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempAtF[TempAtF.Count - 1].Number != Convert.ToByte(255));
                        TempAtF.RemoveAt(TempAtF.Count - 1);

                        // Links use the same layout as attachments (byte number and three strings)
                        // and the same 255 terminator.
                        TempLnk.Clear();
                        do
                        {
                            TempLnk.Add(new Links(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempLnk[TempLnk.Count - 1].Number != Convert.ToByte(255));
                        TempLnk.RemoveAt(TempLnk.Count - 1);

                        // Copies the scratch items into collections created for this record alone.
                        // Passing TempAtF or TempLnk directly would give every record the same
                        // collection, which the next record then clears.
                        SAtF.Clear();
                        foreach (var item in TempAtF)
                        {
                            SAtF.Add(item);
                        }
                        Slnk.Clear();
                        foreach (var item in TempLnk)
                        {
                            Slnk.Add(item);
                        }
                        Accounts.Add(new Account(No, Name, Notes, Prefix, Ini_Sum, Sum, StartDate, strforBool, SAtF, Slnk));
                    }
                    while (Accounts[Accounts.Count - 1].Number != 255);
                    Accounts.RemoveAt(Accounts.Count - 1);

                    // Payee numbers are Int32 rather than byte, so their list ends at a payee
                    // numbered 99999 instead of 255.
                    int PayeeNo;
                    string PayeeName, PayeeInfo1, PayeeInfo2, PayeeInfo3, PayeeInfo4, PayeeInfo5, PayeeStrforBool;
                    do
                    {
                        ObservableCollection<AttachedFile> SAtF = new ObservableCollection<AttachedFile>();
                        ObservableCollection<Links> Slnk = new ObservableCollection<Links>();

                        PayeeNo = reader.ReadInt32();
                        PayeeName = DePW(reader.ReadString(), false);
                        PayeeInfo1 = DePW(reader.ReadString(), false);
                        PayeeInfo2 = DePW(reader.ReadString(), false);
                        PayeeInfo3 = DePW(reader.ReadString(), false);
                        PayeeInfo4 = DePW(reader.ReadString(), false);
                        PayeeInfo5 = DePW(reader.ReadString(), false);
                        // The payee flag string is read raw, like the account flag string.
                        PayeeStrforBool = reader.ReadString();
                        TempAtF.Clear();
                        do
                        {
                            TempAtF.Add(new AttachedFile(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempAtF[TempAtF.Count - 1].Number != 255);
                        TempAtF.RemoveAt(TempAtF.Count - 1);

                        TempLnk.Clear();
                        do
                        {
                            TempLnk.Add(new Links(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempLnk[TempLnk.Count - 1].Number != 255);
                        TempLnk.RemoveAt(TempLnk.Count - 1);

                        SAtF.Clear();
                        foreach (var item in TempAtF)
                        {
                            SAtF.Add(item);
                        }
                        Slnk.Clear();
                        foreach (var item in TempLnk)
                        {
                            Slnk.Add(item);
                        }
                        Payees.Add(new Payee(PayeeNo, PayeeName, PayeeInfo1, PayeeInfo2, PayeeInfo3, PayeeInfo4, PayeeInfo5, PayeeStrforBool, SAtF, Slnk));
                    }
                    while (Payees[Payees.Count - 1].Number != 99999);
                    Payees.RemoveAt(Payees.Count - 1);

                    // Each limit is an Int32 category number, a decimal amount and a byte. The
                    // list ends at CatNumber -255, and NeedMLimitNotify matches limits to
                    // categories through CatNumber.
                    do
                    {
                        Limits.Add(new Limit(reader.ReadInt32(), reader.ReadDecimal(), reader.ReadByte()));
                    }
                    while (Limits[Limits.Count - 1].CatNumber != -255);
                    Limits.RemoveAt(Limits.Count - 1);

                    byte IE;
                    DateTime Date;
                    string Category, SubCategory, Payee, Currency, Description, Info1, Info2, ExtraInfo, Info3, Info4, Info5;
                    decimal Price;
                    int strNo;
                    bool Remind;
                    // Transaction record: a type byte, category, price, date, then text fields,
                    // attachments and links. ExtraInfo is stored raw while the other strings go
                    // through DePW, and the list ends when the type byte is 255.
                    do
                    {
                        ObservableCollection<AttachedFile> SAtF = new ObservableCollection<AttachedFile>();
                        ObservableCollection<Links> Slnk = new ObservableCollection<Links>();

                        IE = reader.ReadByte();
                        Category = DePW(reader.ReadString(), false);
                        Price = reader.ReadDecimal();
                        Date = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                        SubCategory = DePW(reader.ReadString(), false);
                        Payee = DePW(reader.ReadString(), false);
                        Currency = DePW(reader.ReadString(), false);
                        Description = DePW(reader.ReadString(), false);
                        strNo = reader.ReadInt32();
                        Remind = reader.ReadBoolean();
                        Info1 = DePW(reader.ReadString(), false);
                        Info2 = DePW(reader.ReadString(), false);
                        ExtraInfo = reader.ReadString();
                        Info3 = DePW(reader.ReadString(), false);
                        Info4 = DePW(reader.ReadString(), false);
                        Info5 = DePW(reader.ReadString(), false);
                        TempAtF.Clear();
                        do
                        {
                            TempAtF.Add(new AttachedFile(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempAtF[TempAtF.Count - 1].Number != 255);
                        TempAtF.RemoveAt(TempAtF.Count - 1);

                        TempLnk.Clear();
                        do
                        {
                            TempLnk.Add(new Links(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempLnk[TempLnk.Count - 1].Number != 255);
                        TempLnk.RemoveAt(TempLnk.Count - 1);

                        SAtF.Clear();
                        foreach (var item in TempAtF)
                        {
                            SAtF.Add(item);
                        }
                        Slnk.Clear();
                        foreach (var item in TempLnk)
                        {
                            Slnk.Add(item);
                        }

                        Transactions.Add(new Transact(IE, Category, Price, Date, SubCategory, Payee,
                            Currency, Description, strNo, Remind, Info1, Info2, ExtraInfo, Info3, Info4, Info5, SAtF, Slnk));
                    }
                    while (Transactions[Transactions.Count - 1].IE != 255);
                    Transactions.RemoveAt(Transactions.Count - 1);

                    // Category records are a type byte, two Int32 values and a name, and type 255
                    // marks the end. NeedMLimitNotify reads Number, Parent and Name from these
                    // records.
                    do
                    {
                        TransCategories.Add(new TransCat(reader.ReadByte(), reader.ReadInt32(), reader.ReadInt32(), DePW(reader.ReadString(), false)));
                    }
                    while (TransCategories[TransCategories.Count - 1].CategoryType != 255);
                    TransCategories.RemoveAt(TransCategories.Count - 1);

                    int RecNo, Days; byte MoveDay, RemindDays;
                    bool Working5, Holiday, repeat, ToOption, rem_flag, rep_flag, rene_flag;
                    byte rep_var, rep_num, rem_num;

                    // Recurrence record: scheduling fields come first, then an embedded
                    // transaction in the same layout as the transaction list, then its attachments
                    // and links. The list ends at No -255.
                    do
                    {
                        ObservableCollection<AttachedFile> SAtF = new ObservableCollection<AttachedFile>();
                        ObservableCollection<Links> Slnk = new ObservableCollection<Links>();

                        RecNo = reader.ReadInt32();
                        // The two schedule dates are each stored as year, month and day, like
                        // every other date in this layout.
                        DateTime dt1 = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                        DateTime dt2 = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                        Days = reader.ReadInt32();
                        int months = reader.ReadInt32();
                        MoveDay = reader.ReadByte(); RemindDays = reader.ReadByte();
                        Working5 = reader.ReadBoolean();
                        Holiday = reader.ReadBoolean();
                        repeat = reader.ReadBoolean();
                        ToOption = reader.ReadBoolean();
                        rem_flag = reader.ReadBoolean();
                        rep_flag = reader.ReadBoolean();
                        rene_flag = reader.ReadBoolean();
                        rep_var = reader.ReadByte();
                        rep_num = reader.ReadByte();
                        rem_num = reader.ReadByte();

                        IE = reader.ReadByte();
                        Category = DePW(reader.ReadString(), false);
                        Price = reader.ReadDecimal();
                        Date = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                        SubCategory = DePW(reader.ReadString(), false);
                        Payee = DePW(reader.ReadString(), false);
                        Currency = DePW(reader.ReadString(), false);
                        Description = DePW(reader.ReadString(), false);
                        strNo = reader.ReadInt32();
                        Remind = reader.ReadBoolean();
                        Info1 = DePW(reader.ReadString(), false);
                        Info2 = DePW(reader.ReadString(), false);
                        ExtraInfo = reader.ReadString();
                        Info3 = DePW(reader.ReadString(), false);
                        Info4 = DePW(reader.ReadString(), false);
                        Info5 = DePW(reader.ReadString(), false);
                        TempAtF.Clear();
                        do
                        {
                            TempAtF.Add(new AttachedFile(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempAtF[TempAtF.Count - 1].Number != 255);
                        TempAtF.RemoveAt(TempAtF.Count - 1);

                        TempLnk.Clear();
                        do
                        {
                            TempLnk.Add(new Links(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempLnk[TempLnk.Count - 1].Number != 255);
                        TempLnk.RemoveAt(TempLnk.Count - 1);

                        SAtF.Clear();
                        foreach (var item in TempAtF)
                        {
                            SAtF.Add(item);
                        }
                        Slnk.Clear();
                        foreach (var item in TempLnk)
                        {
                            Slnk.Add(item);
                        }

                        // The embedded transaction becomes part of the recurrence and is not added
                        // to Transactions here.
                        Recurrences.Add(new Recurrence(RecNo, dt1, dt2, Days, months, MoveDay, RemindDays, Working5, Holiday, repeat, ToOption,
                            rem_flag, rep_flag, rene_flag, rep_var, rep_num, rem_num, new Transact(IE, Category, Price, Date, SubCategory, Payee,
                            Currency, Description, strNo, Remind, Info1, Info2, ExtraInfo, Info3, Info4, Info5, SAtF, Slnk)));
                    }
                    while (Recurrences[Recurrences.Count - 1].No != -255);
                    Recurrences.RemoveAt(Recurrences.Count - 1);
                    // Runs only after the whole recurrence list is in memory and the transaction
                    // list has been read, passing each recurrence number with true.
                    foreach (var item in Recurrences)
                    {
                        DocProcessing.AddRecurrenceToTrans(item.No, true);
                    }

                    string eventName, catName; byte TType;
                    // Event records are read until the last event added has Priority 255.
                    do
                    {
                        ObservableCollection<AttachedFile> SAtF = new ObservableCollection<AttachedFile>();
                        ObservableCollection<Links> Slnk = new ObservableCollection<Links>();

                        eventName = DePW(reader.ReadString(), false);
                        // Event timestamps store year, month, day, hour and minute, and the
                        // seconds are always set to zero.
                        DateTime dt = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), 0);
                        catName = DePW(reader.ReadString(), false);
                        TType = reader.ReadByte();
                        string notes = DePW(reader.ReadString(), false);
                        string place = DePW(reader.ReadString(), false);

                        TempAtF.Clear();
                        do
                        {
                            TempAtF.Add(new AttachedFile(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempAtF[TempAtF.Count - 1].Number != 255);
                        TempAtF.RemoveAt(TempAtF.Count - 1);

                        TempLnk.Clear();
                        do
                        {
                            TempLnk.Add(new Links(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false)));
                        } while (TempLnk[TempLnk.Count - 1].Number != 255);
                        TempLnk.RemoveAt(TempLnk.Count - 1);

                        SAtF.Clear();
                        foreach (var item in TempAtF)
                        {
                            SAtF.Add(item);
                        }

                        Slnk.Clear();
                        foreach (var item in TempLnk)
                        {
                            Slnk.Add(item);
                        }

                        Events.Add(new Event(eventName, dt, catName, TType, notes, place, SAtF, Slnk));
                    }
                    while (Events[Events.Count - 1].Priority != 255);
                    Events.RemoveAt(Events.Count - 1);

                    // Event categories are plain strings closed by the marker string "|   |". A
                    // category whose text equals that marker would therefore end the list at that
                    // point.
                    do
                    {
                        EventCategories.Add(DePW(reader.ReadString(), false));
                    }
                    while (EventCategories[EventCategories.Count - 1] != "|   |");
                    EventCategories.RemoveAt(EventCategories.Count - 1);

                    // Trailing document settings: the default currency number, then five reserved
                    // booleans and five reserved integers, read in that order.
                    OptDefCurrency = reader.ReadInt32();
                    ReservedDocumentBoolParam1 = reader.ReadBoolean();
                    ReservedDocumentBoolParam2 = reader.ReadBoolean();
                    ReservedDocumentBoolParam3 = reader.ReadBoolean();
                    ReservedDocumentBoolParam4 = reader.ReadBoolean();
                    ReservedDocumentBoolParam5 = reader.ReadBoolean();

                    ReservedDocumentIntParam1 = reader.ReadInt32();
                    ReservedDocumentIntParam2 = reader.ReadInt32();
                    ReservedDocumentIntParam3 = reader.ReadInt32();
                    ReservedDocumentIntParam4 = reader.ReadInt32();
                    ReservedDocumentIntParam5 = reader.ReadInt32();
                }
                catch (EndOfStreamException)
                {
                }
                catch (Exception)
                {
                    needBackup++; //Если это первая загрузка бэкапа, то не создаём бэкап (т.к. документ вообще может не являться бэкапом)
                }

                #endregion
            }

            // An EndOfStreamException above is swallowed without touching needBackup, so a file
            // that ends early still reaches this point with the collections filled so far. The
            // dialog opens only when no error was counted, RemindDialog or MLimitNotification is
            // set, saveload is false, and a check finds something. Either check can open it
            // whichever option is on, and NeedMLimitNotify runs only when NeedRemind returns
            // false.
            if (needBackup == 0
                && ((RemindDialog || MLimitNotification) && saveload == false && (NeedRemind() || NeedMLimitNotify())))
            {
                // Cleared before the dialog so that afterwards it reflects only changes the dialog
                // itself made.
                IsTransChange = false;
                // The loaded data is passed to SaveAllDataToTemp before the dialog gets a chance
                // to change anything.
                SaveAllDataToTemp();
                ReminderDialogC win = new ReminderDialogC();
                double temp = 0;
                // Stored sizes are keyed by the window name plus "W" or "H". A missing key leaves
                // the dialog at its default size.
                if (winSizes.TryGetValue(win.WinName + "W", out temp))
                    win.Width = temp;
                if (winSizes.TryGetValue(win.WinName + "H", out temp))
                    win.Height = temp;
                // Setting Owner makes the modal dialog belong to the main window while ShowDialog
                // blocks this method.
                win.Owner = this;
                win.ShowDialog();
                // Captured here because the backup step further down runs before NeedDocumentSave
                // is set again from this value.
                if (NeedDocumentSave)
                    needtosave = true;

                // When the dialog changed transactions, the state is saved for undo under "Remove
                // reminder". The three generate buttons are then enabled and shown, and the
                // calendar handler is called directly with null event arguments.
                if (IsTransChange)
                {
                    ChangeType = "Remove reminder";
                    SaveAllDataToUndo();
                    //6. Generate Report
                    btnGenerateCal.IsEnabled = true; btnGenerateCal.Visibility = Visibility.Visible;
                    btnGenerateCal_Click(this, null); //Calendar button click
                    btnGenerate.IsEnabled = true; btnGenerate.Visibility = Visibility.Visible;
                    btnGenerateRep.IsEnabled = true; btnGenerateRep.Visibility = Visibility.Visible;
                }
            }
            //BACKUP CREATION
            if (needBackup == 0)
            {
                // The backup goes into a Backup subfolder. That folder sits under the user's
                // Personal folder and programFolderName when not in portable mode, otherwise under
                // the folder of the executing assembly. The file name is built from
                // documentFileName with lastLoadedBackupExtension after a dot.
                if (isPortableMode == false)
                    SaveTransactions(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" +
                        programFolderName + "\\Backup\\" + RemovePath(RemoveExtension(documentFileName) + "." + lastLoadedBackupExtension));
                else
                    SaveTransactions((RemoveFileName(Assembly.GetExecutingAssembly().Location) +
                        "\\Backup\\" + RemovePath(RemoveExtension(documentFileName) + "." + lastLoadedBackupExtension)));
                // Sets NeedDocumentSave again from the value captured after the dialog, now that
                // the backup save has run.
                if (needtosave == true)
                    NeedDocumentSave = true;
            }

            // Sorting runs on every path, including after a read that was counted as failed.
            SortingCategories();
            SortingEventCategories();
            SortingAccounts();
        }

        /// <summary>
        /// Checks for reminders that fall within the reminder period
        /// </summary>
        public bool NeedRemind()
        {
            // Returns true at the first transaction with Remind set whose date is no more than
            // RemindDays days from today. Past dates give a negative difference and so always
            // match. Example: with RemindDays 3, a date two days ahead gives 2 <= 3, which is
            // true, while five days ahead gives 5, which is false.
            bool answer = false;
            foreach (Transact item in Transactions)
            {
                if (item.Remind == true)
                {
                    if ((item.Date - DateTime.Today).TotalDays <= RemindDays)
                    {
                        answer = true;
                        break;
                    }
                }
            }
            return answer;
        }

        /// <summary>
        /// Checks this calendar month's spending against the limits of top-level categories and
        /// their subcategories. Returns true as soon as one reaches SpendingRateforNotification
        /// percent of its limit.
        /// </summary>
        public bool NeedMLimitNotify()
        {
            bool answer = false;
            decimal lim = 0;
            decimal sum = 0;
            // Start is day 1 of the current month at midnight.
            DateTime Start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // End is one month after day 1, minus one day, which is the last day of the current
            // month, for example day 30 in a 30-day month. Transaction dates are built from year,
            // month and day only, so a transaction on that last day still falls within the range.
            DateTime End = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1);
            foreach (TransCat itemCat in TransCategories)
            {
                // Only categories with CategoryType 1 and Parent 0 are treated as top level. Their
                // subcategories are found below by a Parent equal to the top-level category's
                // Number.
                if (itemCat.CategoryType == 1 && itemCat.Parent == 0)
                {
                    // Takes the first limit whose CatNumber matches. With no match, lim stays 0
                    // and the category's own total is skipped.
                    foreach (Limit itemLim in Limits)
                        if (itemLim.CatNumber == itemCat.Number)
                        {
                            lim = itemLim.Lim;
                            break;
                        }
                    if (lim != 0)
                    {
                        // Adds the prices of this category's transactions within the month,
                        // leaving out those whose flag string has '1' at position 0.
                        foreach (Transact itemTrans in Transactions)
                            if (itemTrans.Category == itemCat.Name && itemTrans.Date >= Start && itemTrans.Date <= End && StringToBool(itemTrans.StrforBool, 0) == false)
                                sum += itemTrans.Price;
                        // Example: a limit of 1000, a total of 850 and SpendingRateforNotification
                        // 80 give 0.85 >= 0.80, so the result is true. lim is nonzero on this
                        // branch, so the division always has a divisor.
                        if (sum / lim >= Convert.ToDecimal(SpendingRateforNotification) / 100)
                        {
                            answer = true;
                            break;
                        }
                        // Reset so the next category, or the following subcategory pass, starts
                        // with no limit and no total.
                        lim = 0;
                        sum = 0;
                    }
                    // A subcategory's transactions must match both the parent's Name and the
                    // subcategory's Name.
                    foreach (TransCat itemSub in TransCategories)
                    {
                        if (itemSub.Parent == itemCat.Number)
                        {
                            foreach (Limit itemLim in Limits)
                                if (itemLim.CatNumber == itemSub.Number)
                                {
                                    lim = itemLim.Lim;
                                    break;
                                }
                            if (lim != 0)
                            {
                                foreach (Transact itemTrans in Transactions)
                                    if (itemTrans.Category == itemCat.Name && itemTrans.SubCategory == itemSub.Name
                                        && itemTrans.Date >= Start && itemTrans.Date <= End && StringToBool(itemTrans.StrforBool, 0) == false)
                                        sum += itemTrans.Price;
                                if (sum / lim >= Convert.ToDecimal(SpendingRateforNotification) / 100)
                                {
                                    answer = true;
                                    // This break leaves only the subcategory loop. The outer loop
                                    // goes on, but nothing sets answer back to false, so the
                                    // method still returns true.
                                    break;
                                }
                                lim = 0;
                                sum = 0;
                            }
                        }
                    }
                }
            }
            return answer;
        }
        /// <summary>
        /// Returns true only when s1 has a character at pos and that character is '1'. A shorter
        /// string, including an empty one, or any other character gives false. Example: for "01",
        /// position 0 gives false and position 1 gives true.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool answer = false;
            if (s1.Length > pos)
                if (s1[pos] == '1')
                    answer = true;
            return answer;
        }

        /// <summary>
        /// Loads the layout that has no payees and no attachment or link lists. Accounts get a
        /// current sum of 0 and an empty flag string, and records get null attachment and link
        /// collections. Otherwise the reads follow the same order and terminators as the newer
        /// loader.
        /// </summary>
        public void LoadTrans_Program200_File200(string fileName)
        {
            bool needtosave = false;
            try
            {
                // A failure to open the file is caught by the outer catch and marks the load as
                // failed, so the dialog and backup steps below are skipped.
                using (BinaryReader reader = new BinaryReader(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    #region read

                    try
                    {
                        SavedFileProgramVersionNumber = reader.ReadString();
                        // Only this header string is passed to DePW with true. Every later string
                        // in this layout uses false.
                        docPW = DePW(reader.ReadString(), true);
                        do
                        {
                            Currencies.Add(new Currency(reader.ReadByte(), DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), reader.ReadByte(), reader.ReadByte(), reader.ReadByte()));
                        }
                        while (Currencies[Currencies.Count - 1].Number != 255);
                        Currencies.RemoveAt(Currencies.Count - 1);

                        do
                        {
                            ERates.Add(new ExchangeRate(DePW(reader.ReadString(), false), DePW(reader.ReadString(), false), reader.ReadDecimal()));
                        }
                        while (ERates[ERates.Count - 1].Exchange_Rate != -255);
                        ERates.RemoveAt(ERates.Count - 1);

                        byte No;
                        string Name, Notes, Prefix;
                        decimal Ini_Sum;
                        DateTime StartDate;

                        // The account record here has no current sum, flag string, attachments or
                        // links, so each record ends right after its start date.
                        do
                        {
                            No = reader.ReadByte();
                            Name = DePW(reader.ReadString(), false); ;
                            Notes = DePW(reader.ReadString(), false); ;
                            Prefix = DePW(reader.ReadString(), false); ;
                            Ini_Sum = reader.ReadDecimal();
                            StartDate = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            // The fields this layout lacks are filled with a sum of 0, an empty
                            // flag string and null collections.
                            Accounts.Add(new Account(No, Name, Notes, Prefix, Ini_Sum, 0, StartDate, "", null, null));
                        }
                        while (Accounts[Accounts.Count - 1].Number != 255);
                        Accounts.RemoveAt(Accounts.Count - 1);

                        // Limits follow accounts directly, because this layout has no payee list.
                        do
                        {
                            Limits.Add(new Limit(reader.ReadInt32(), reader.ReadDecimal(), reader.ReadByte()));
                        }
                        while (Limits[Limits.Count - 1].CatNumber != -255);
                        Limits.RemoveAt(Limits.Count - 1);

                        byte IE;
                        DateTime Date;
                        string Category, SubCategory, Payee, Currency, Description, Info1, Info2, ExtraInfo, Info3, Info4, Info5;
                        decimal Price;
                        int strNo;
                        bool Remind;

                        // The transaction layout matches the newer one up to Info5, with no
                        // attachment or link lists after it.
                        do
                        {
                            IE = reader.ReadByte();
                            Category = DePW(reader.ReadString(), false);
                            Price = reader.ReadDecimal();
                            Date = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            SubCategory = DePW(reader.ReadString(), false);
                            Payee = DePW(reader.ReadString(), false);
                            Currency = DePW(reader.ReadString(), false);
                            Description = DePW(reader.ReadString(), false);
                            strNo = reader.ReadInt32();
                            Remind = reader.ReadBoolean();
                            Info1 = DePW(reader.ReadString(), false);
                            Info2 = DePW(reader.ReadString(), false);
                            ExtraInfo = reader.ReadString();
                            Info3 = DePW(reader.ReadString(), false);
                            Info4 = DePW(reader.ReadString(), false);
                            Info5 = DePW(reader.ReadString(), false);

                            // Attachments and links are passed as null rather than as empty
                            // collections.
                            Transactions.Add(new Transact(IE, Category, Price, Date, SubCategory, Payee,
                                Currency, Description, strNo, Remind, Info1, Info2, ExtraInfo, Info3, Info4, Info5, null, null));
                        }
                        while (Transactions[Transactions.Count - 1].IE != 255);
                        Transactions.RemoveAt(Transactions.Count - 1);

                        do
                        {
                            TransCategories.Add(new TransCat(reader.ReadByte(), reader.ReadInt32(), reader.ReadInt32(), DePW(reader.ReadString(), false)));
                        }
                        while (TransCategories[TransCategories.Count - 1].CategoryType != 255);
                        TransCategories.RemoveAt(TransCategories.Count - 1);

                        int RecNo, Days; byte MoveDay, RemindDays;
                        bool Working5, Holiday, repeat, ToOption, rem_flag, rep_flag, rene_flag;
                        byte rep_var, rep_num, rem_num;

                        // The recurrence layout matches the newer one minus the trailing
                        // attachment and link lists.
                        do
                        {
                            RecNo = reader.ReadInt32();
                            DateTime dt1 = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            DateTime dt2 = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            Days = reader.ReadInt32();
                            int months = reader.ReadInt32();
                            MoveDay = reader.ReadByte(); RemindDays = reader.ReadByte();
                            Working5 = reader.ReadBoolean();
                            Holiday = reader.ReadBoolean();
                            repeat = reader.ReadBoolean();
                            ToOption = reader.ReadBoolean();
                            rem_flag = reader.ReadBoolean();
                            rep_flag = reader.ReadBoolean();
                            rene_flag = reader.ReadBoolean();
                            rep_var = reader.ReadByte();
                            rep_num = reader.ReadByte();
                            rem_num = reader.ReadByte();

                            IE = reader.ReadByte();
                            Category = DePW(reader.ReadString(), false);
                            Price = reader.ReadDecimal();
                            Date = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            SubCategory = DePW(reader.ReadString(), false);
                            Payee = DePW(reader.ReadString(), false);
                            Currency = DePW(reader.ReadString(), false);
                            Description = DePW(reader.ReadString(), false);
                            strNo = reader.ReadInt32();
                            Remind = reader.ReadBoolean();
                            Info1 = DePW(reader.ReadString(), false);
                            Info2 = DePW(reader.ReadString(), false);
                            ExtraInfo = reader.ReadString();
                            Info3 = DePW(reader.ReadString(), false);
                            Info4 = DePW(reader.ReadString(), false);
                            Info5 = DePW(reader.ReadString(), false);

                            Recurrences.Add(new Recurrence(RecNo, dt1, dt2, Days, months, MoveDay, RemindDays, Working5, Holiday, repeat, ToOption,
                                rem_flag, rep_flag, rene_flag, rep_var, rep_num, rem_num, new Transact(IE, Category, Price, Date, SubCategory, Payee,
                                Currency, Description, strNo, Remind, Info1, Info2, ExtraInfo, Info3, Info4, Info5, null, null)));
                        }
                        while (Recurrences[Recurrences.Count - 1].No != -255);
                        Recurrences.RemoveAt(Recurrences.Count - 1);

                        // Runs once the full recurrence list and the transactions are loaded, as
                        // in the newer loader.
                        foreach (Recurrence item in Recurrences)
                        {
                            DocProcessing.AddRecurrenceToTrans(item.No, true);
                        }

                        string eventName, catName; byte TType;
                        // Events have the same fields as the newer layout without attachments or
                        // links, and they still end at Priority 255.
                        do
                        {
                            eventName = DePW(reader.ReadString(), false);
                            DateTime dt = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), 0);
                            catName = DePW(reader.ReadString(), false);
                            TType = reader.ReadByte();
                            string notes = DePW(reader.ReadString(), false);
                            string place = DePW(reader.ReadString(), false);

                            Events.Add(new Event(eventName, dt, catName, TType, notes, place, null, null));
                        }
                        while (Events[Events.Count - 1].Priority != 255);
                        Events.RemoveAt(Events.Count - 1);

                        // The same "|   |" marker ends the event category list.
                        do
                        {
                            EventCategories.Add(DePW(reader.ReadString(), false));
                        }
                        while (EventCategories[EventCategories.Count - 1] != "|   |");
                        EventCategories.RemoveAt(EventCategories.Count - 1);

                        OptDefCurrency = reader.ReadInt32();
                        ReservedDocumentBoolParam1 = reader.ReadBoolean();
                        ReservedDocumentBoolParam2 = reader.ReadBoolean();
                        ReservedDocumentBoolParam3 = reader.ReadBoolean();
                        ReservedDocumentBoolParam4 = reader.ReadBoolean();
                        ReservedDocumentBoolParam5 = reader.ReadBoolean();

                        ReservedDocumentIntParam1 = reader.ReadInt32();
                        ReservedDocumentIntParam2 = reader.ReadInt32();
                        ReservedDocumentIntParam3 = reader.ReadInt32();
                        ReservedDocumentIntParam4 = reader.ReadInt32();
                        ReservedDocumentIntParam5 = reader.ReadInt32();
                    }
                    catch (EndOfStreamException)
                    {
                    }
                    catch (Exception)
                    {
                        needBackup++; //Если это первая загрузка бэкапа, то не создаём бэкап (т.к. документ вообще может не являться бэкапом)
                    }
                    #endregion
                }
            }
            catch
            {
                needBackup++;
            }

            // needBackup can be 0 here only if both the file open and the read succeeded. The
            // reminder dialog, undo step and backup then follow the same sequence as the newer
            // loader.
            if (needBackup == 0
                && ((RemindDialog || MLimitNotification) && saveload == false && (NeedRemind() || NeedMLimitNotify())))
            {
                IsTransChange = false;
                SaveAllDataToTemp();
                ReminderDialogC win = new ReminderDialogC();
                double temp = 0;
                if (winSizes.TryGetValue(win.WinName + "W", out temp))
                    win.Width = temp;
                if (winSizes.TryGetValue(win.WinName + "H", out temp))
                    win.Height = temp;
                win.Owner = this;
                win.ShowDialog();
                if (NeedDocumentSave)
                    needtosave = true;

                if (IsTransChange)
                {
                    ChangeType = "Remove reminder";
                    SaveAllDataToUndo();
                    //6. Generate Report
                    btnGenerateCal.IsEnabled = true; btnGenerateCal.Visibility = Visibility.Visible;
                    btnGenerateCal_Click(this, null); //Calendar button click
                    btnGenerate.IsEnabled = true; btnGenerate.Visibility = Visibility.Visible;
                    btnGenerateRep.IsEnabled = true; btnGenerateRep.Visibility = Visibility.Visible;
                }
            }
            //BACKUP CREATION
            if (needBackup == 0)
            {
                if (isPortableMode == false)
                    SaveTransactions(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" +
                        programFolderName + "\\Backup\\" + RemovePath(RemoveExtension(documentFileName) + "." + lastLoadedBackupExtension));
                else
                    SaveTransactions((RemoveFileName(Assembly.GetExecutingAssembly().Location) +
                        "\\Backup\\" + RemovePath(RemoveExtension(documentFileName) + "." + lastLoadedBackupExtension)));
                if (needtosave == true)
                    NeedDocumentSave = true;
            }

            SortingCategories();
            SortingEventCategories();
            SortingAccounts();
        }

        /// <summary>
        /// Loads the oldest layout, which has no payees, events or event categories. Only the
        /// document password goes through DePW; every other string is read raw. Transactions have
        /// no remind flag or info fields, so they get false and empty strings.
        /// </summary>
        public void LoadTrans_Program200_File120(string fileName)
        {
            // As in the 200 loader, a failure to open the file is counted in needBackup by the
            // outer catch instead of leaving the method.
            try
            {
                using (BinaryReader reader = new BinaryReader(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    #region alpha read

                    try
                    {
                        // The header layout is the same as in the newer loaders.
                        SavedFileProgramVersionNumber = reader.ReadString();
                        docPW = DePW(reader.ReadString(), true);
                        do
                        {
                            // Currency names are taken exactly as stored, with no DePW call.
                            Currencies.Add(new Currency(reader.ReadByte(), reader.ReadString(), reader.ReadString(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte()));
                        }
                        while (Currencies[Currencies.Count - 1].Number != 255);
                        Currencies.RemoveAt(Currencies.Count - 1);

                        do
                        {
                            ERates.Add(new ExchangeRate(reader.ReadString(), reader.ReadString(), reader.ReadDecimal()));
                        }
                        while (ERates[ERates.Count - 1].Exchange_Rate != -255);
                        ERates.RemoveAt(ERates.Count - 1);

                        byte No;
                        string Name, Notes, Prefix;
                        decimal Ini_Sum;
                        DateTime StartDate;

                        do
                        {
                            No = reader.ReadByte();
                            // Account strings are read raw, and the account gets the same defaults
                            // as in the 200 loader.
                            Name = reader.ReadString();
                            Notes = reader.ReadString();
                            Prefix = reader.ReadString();
                            Ini_Sum = reader.ReadDecimal();
                            StartDate = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            Accounts.Add(new Account(No, Name, Notes, Prefix, Ini_Sum, 0, StartDate, "", null, null));
                        }
                        while (Accounts[Accounts.Count - 1].Number != 255);
                        Accounts.RemoveAt(Accounts.Count - 1);

                        do
                        {
                            Limits.Add(new Limit(reader.ReadInt32(), reader.ReadDecimal(), reader.ReadByte()));
                        }
                        while (Limits[Limits.Count - 1].CatNumber != -255);
                        Limits.RemoveAt(Limits.Count - 1);

                        byte IE;
                        DateTime Date;
                        string Category, SubCategory, Payee, Currency, Description;
                        decimal Price;
                        int strNo;

                        do
                        {
                            // Each transaction record ends after the Int32 number, with no remind
                            // flag or info strings.
                            IE = reader.ReadByte();
                            Category = reader.ReadString();
                            Price = reader.ReadDecimal();
                            Date = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            SubCategory = reader.ReadString();
                            Payee = reader.ReadString();
                            Currency = reader.ReadString();
                            Description = reader.ReadString();
                            strNo = reader.ReadInt32();

                            // The missing fields are filled with false for the remind flag, six
                            // empty strings and null collections.
                            Transactions.Add(new Transact(IE, Category, Price, Date, SubCategory, Payee,
                                Currency, Description, strNo, false, "", "", "", "", "", "", null, null));
                        }
                        while (Transactions[Transactions.Count - 1].IE != 255);
                        Transactions.RemoveAt(Transactions.Count - 1);

                        do
                        {
                            TransCategories.Add(new TransCat(reader.ReadByte(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadString()));
                        }
                        while (TransCategories[TransCategories.Count - 1].CategoryType != 255);
                        TransCategories.RemoveAt(TransCategories.Count - 1);

                        int RecNo, Days; byte MoveDay, RemindDays;
                        bool Working5, Holiday, repeat, ToOption, rem_flag, rep_flag, rene_flag;
                        byte rep_var, rep_num, rem_num;

                        // Recurrence scheduling fields match the newer layouts, and the embedded
                        // transaction uses the shortened transaction layout.
                        do
                        {
                            RecNo = reader.ReadInt32();
                            DateTime dt1 = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            DateTime dt2 = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            Days = reader.ReadInt32();
                            int months = reader.ReadInt32();
                            MoveDay = reader.ReadByte(); RemindDays = reader.ReadByte();
                            Working5 = reader.ReadBoolean();
                            Holiday = reader.ReadBoolean();
                            repeat = reader.ReadBoolean();
                            ToOption = reader.ReadBoolean();
                            rem_flag = reader.ReadBoolean();
                            rep_flag = reader.ReadBoolean();
                            rene_flag = reader.ReadBoolean();
                            rep_var = reader.ReadByte();
                            rep_num = reader.ReadByte();
                            rem_num = reader.ReadByte();

                            IE = reader.ReadByte();
                            Category = reader.ReadString();
                            Price = reader.ReadDecimal();
                            Date = new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                            SubCategory = reader.ReadString();
                            Payee = reader.ReadString();
                            Currency = reader.ReadString();
                            Description = reader.ReadString();
                            strNo = reader.ReadInt32();

                            // The embedded transaction gets the same defaults as the list
                            // transactions above.
                            Recurrences.Add(new Recurrence(RecNo, dt1, dt2, Days, months, MoveDay, RemindDays, Working5, Holiday, repeat, ToOption,
                                rem_flag, rep_flag, rene_flag, rep_var, rep_num, rem_num, new Transact(IE, Category, Price, Date, SubCategory, Payee,
                                Currency, Description, strNo, false, "", "", "", "", "", "", null, null)));
                        }
                        while (Recurrences[Recurrences.Count - 1].No != -255);
                        Recurrences.RemoveAt(Recurrences.Count - 1);

                        // Passes each recurrence number with true once all recurrences are read.
                        foreach (Recurrence item in Recurrences)
                        {
                            DocProcessing.AddRecurrenceToTrans(item.No, true);
                        }

                        // The settings block comes right after the recurrences, because this
                        // layout has no events.
                        OptDefCurrency = reader.ReadInt32();
                        ReservedDocumentBoolParam1 = reader.ReadBoolean();
                        ReservedDocumentBoolParam2 = reader.ReadBoolean();
                        ReservedDocumentBoolParam3 = reader.ReadBoolean();
                        ReservedDocumentBoolParam4 = reader.ReadBoolean();
                        ReservedDocumentBoolParam5 = reader.ReadBoolean();

                        ReservedDocumentIntParam1 = reader.ReadInt32();
                        ReservedDocumentIntParam2 = reader.ReadInt32();
                        ReservedDocumentIntParam3 = reader.ReadInt32();
                        ReservedDocumentIntParam4 = reader.ReadInt32();
                        ReservedDocumentIntParam5 = reader.ReadInt32();
                    }
                    catch (EndOfStreamException)
                    {

                    }
                    catch (Exception)
                    {
                        needBackup++; //Если это первая загрузка бэкапа, то не создаём бэкап (т.к. документ вообще может не являться бэкапом)
                    }

                    #endregion
                }
            }
            catch
            {
                // A failed open or any other error escaping the inner block marks the load as
                // failed.
                needBackup++;
            }


            //BACKUP CREATION
            if (needBackup == 0)
            {
                // This loader shows no reminder dialog and keeps no save flag. Because this layout
                // stores no event categories, the predefined set is filled in, only on success and
                // before the backup is written.
                FillPredefinedEventCategories();
                if (isPortableMode == false)
                    SaveTransactions(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" +
                        programFolderName + "\\Backup\\" + RemovePath(RemoveExtension(documentFileName) + "." + lastLoadedBackupExtension));
                else
                    SaveTransactions((RemoveFileName(Assembly.GetExecutingAssembly().Location) +
                        "\\Backup\\" + RemovePath(RemoveExtension(documentFileName) + "." + lastLoadedBackupExtension)));
            }

            // Sorting runs whether or not the read succeeded.
            SortingCategories();
            SortingEventCategories();
            SortingAccounts();
        }
        #endregion
    } //Methods
}
