/*
 * Loads, saves and starts finance documents, and keeps the main window's layout between runs.
 * LoadTransactions picks a loader from the pair of program and file versions, then rebuilds the
 * calendar, the monthly totals and the controls. SaveTransactions writes every collection to one
 * binary file in a fixed section order, bracketing each list with temporary marker records.
 * OnlyNew, OnlyLoad and mmOpenSample_Click set documentFileName and the window title before they
 * seed or load a document, so documentFileName is the state that links them to the loader and to
 * SaveActualProgramLayout. Layout is kept in WinSettings normally, and in a small binary file in
 * portable mode whose field order is the same for writing and reading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using Microsoft.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls.DataVisualization;
using System.Security.Principal;


namespace obbevan
{
    public partial class MainWindow : System.Windows.Window
    {

        #region FUNKCJE

        /// <summary>
        /// Resets the event category list to three defaults. Clearing first means repeated calls
        /// still leave exactly three entries. Each name is looked up in MainWindow.Lang by key, and
        /// the English word is kept when the key is missing, so a partial language table still
        /// yields all three names.
        /// </summary>
        public void FillPredefinedEventCategories()
        {
            EventCategories.Clear();
            string defCat = "Cultural"; string xCat = ""; if (MainWindow.Lang.TryGetValue("12000", out xCat)) defCat = xCat; EventCategories.Add(defCat);
            defCat = "Leisure"; xCat = ""; if (MainWindow.Lang.TryGetValue("12001", out xCat)) defCat = xCat; EventCategories.Add(defCat);
            defCat = "Personal"; xCat = ""; if (MainWindow.Lang.TryGetValue("12002", out xCat)) defCat = xCat; EventCategories.Add(defCat);
            // Sorting runs only after all three names are added, so their order on screen depends
            // on SortingEventCategories and not on the insertion order above.
            SortingEventCategories();
        }

        //=========================================================
        /// <summary>
        /// Load data from file: FileName and put to ObservableCollection list: Transactions
        /// </summary>
        public void LoadTransactions(string programVersion, string fileVersion)
        {
            // The previous document's data is cleared before anything else, so a load that fails
            // or is refused leaves empty collections rather than a mix of old and new records.
            ClearDocumentData();
            
            // A missing file only marks the document as unloadable here. The File.Exists check
            // further down then skips the loaders, and the controls are still refreshed at the end
            // from the cleared data.
            if (!File.Exists(documentFileName))
            {
                CanLoadDocument = false;
            }

            // With saveload set, docPW is blanked. This skips the password warning and satisfies
            // the docPW == "" part of the load condition below.
            if (saveload) docPW = "";
            // A non-empty docPW marks the password as not verified and shows a warning. With
            // IsPasswordOK false, the load condition below reduces to File.Exists &&
            // CanOpenWithoutPassword.
            if (docPW != "")
            {
                IsPasswordOK = false;
                string sm = "Warning: Password protected file.";
                Microsoft.Windows.Controls.MessageBox.Show("The password protected file can be opened only in YourMoneyGuard. \n\nMore information: \nhttp://www.finance-app.example", sm, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }

            if (File.Exists(documentFileName) && (CanOpenWithoutPassword || docPW == "" || (docPW != "" && IsPasswordOK)))
            {
                // needBackup is reset to 0 before a loader runs and is read after it returns. A
                // value of 1 makes the load count as failed, and 0 makes it count as successful.
                needBackup = 0;
                // The version pair selects the loader. Before an older file is read, it is copied
                // next to itself as RemoveExtension(documentFileName) plus .v1 or .v20,
                // overwriting any earlier copy. Copy errors are swallowed, so a failed copy does
                // not stop the load.
                if (programVersion == "2.0.0" && fileVersion == "1.2.0")
                {
                    try { File.Copy(documentFileName, RemoveExtension(documentFileName) + ".v1", true); }
                    catch { }
                    LoadTrans_Program200_File120(documentFileName);
                }
                else if (programVersion == "2.0.0" && fileVersion == "2.0.0")
                {
                    LoadTrans_Program200_File200(documentFileName);
                }
                else if (programVersion == "2.7.0" && fileVersion == "2.0.0")
                {
                    try { File.Copy(documentFileName, RemoveExtension(documentFileName) + ".v20", true); }
                    catch { }
                    // A 2.0.0 file opened under program 2.7.0 is read by the same loader as under
                    // program 2.0.0. Only the backup copy made first is different.
                    LoadTrans_Program200_File200(documentFileName);
                }
                else if (programVersion == "2.7.0" && fileVersion == "2.7.0")
                {
                    LoadTrans_Program270_File270(documentFileName);
                }

                // On the error path, a localized message names the file and CanLoadDocument is
                // cleared. The calendar and totals below are still rebuilt from whatever the
                // loader left in the collections.
                if (needBackup == 1)
                {
                    string sno = "Error during loading of data from";
                    string sfile = "file. Please try to load backup file.";
                    string n = "Warning";
                    string snn = ""; string skk = "";
                    string sm = "";
                    if (MainWindow.Lang.TryGetValue("0504", out snn)) sno = snn;
                    if (MainWindow.Lang.TryGetValue("0505", out skk)) sfile = skk;
                    if (MainWindow.Lang.TryGetValue("9800", out sm)) n = sm;
                    Microsoft.Windows.Controls.MessageBox.Show(sno + " " + documentFileName + " " + sfile, n, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    CanLoadDocument = false;
                }
                if (needBackup == 0)
                {
                    // Only a load with needBackup 0 marks the document as loadable and adds it to
                    // the recent list.
                    CanLoadDocument = true;
                    AddDocToRecentList(documentFileName);
                    if (!saveload)
                        btnExportStat.IsEnabled = false; // Dotyczy aplikacji YourMoneyGuard
                }
                //
                pfCalendar.CreateCalendarGrid();
                // The totals text blocks are filled after CreateCalendarGrid and the chart have
                // run. They read pfCalendar's monthly fields and format each one with
                // CurrencyToString.
                CreateMonthlyRunBalChart();
                //
                this.tblockMonthlyIBalance.Text = CurrencyToString(pfCalendar.monthlyIBalance);
                this.tblockMonthlyIncome.Text = CurrencyToString(pfCalendar.monthlyIncome);
                this.tblockMonthlyExpense.Text = CurrencyToString(pfCalendar.monthlyExpense);
                this.tblockMonthlyBalance.Text = CurrencyToString(pfCalendar.monthlyBalance);
                this.tblockMonthlyEBalance.Text = CurrencyToString(pfCalendar.monthlyEBalance);
            }
            else
            {
                // This branch is reached for a missing file, or for a password-protected file when
                // CanOpenWithoutPassword is false. No loader runs and the recent list is not
                // touched.
                CanLoadDocument = false; // Warning: file does not exist or no password
            }

            // These calls run on every path, so after a failed or refused load the controls show
            // the cleared data.
            LoadDocDataToControls();
            LoadToComboBoxReportTrends();
            cboxType.SelectedIndex = 0; // Combobox in Statistic window 'Pokazuj staty z nastepujacego typu'
        }

        //=========================================================
        /// <summary>
        /// Save transactions from ObservableCollection: Transactions to file: FileName
        /// </summary>
        public void SaveTransactions(string fileName)
        {
            // Scratch strings receive each nullable text field after ?? has turned null into an
            // empty string, so null fields are written as empty strings.
            string catname = ""; string subcatname = ""; string descrname = ""; string payeename = ""; string spendername = ""; string rname = ""; string tag1name = ""; string tag2name = ""; string tag3name = "";
            // One placeholder attachment list and one placeholder link list, each holding a single
            // entry numbered 0, are shared by all the marker records below.
            ObservableCollection<AttachedFile> files = new ObservableCollection<AttachedFile>(); files.Add(new AttachedFile(0, "", "", ""));
            ObservableCollection<Links> links = new ObservableCollection<Links>(); links.Add(new Links(0, "", "", ""));
            // Each collection gets one marker record with an out-of-range number (255, -255 or
            // 99999) or empty fields, so every written section ends with that record. No counts
            // are written, so the markers are what end each list in the file. They are removed
            // after the try/catch, whether or not writing succeeded, so each marker must stay the
            // last element of its list until then.
            Transactions.Add(new Transact(255, "", 0, DateTime.Today, "", "", "", "", 0, false, "", "", "", "", "", "", files, links)); // To avoid a bad record in the end of file
            TransactionsT.Add(new TransactT(255, "", 0, DateTime.Today, "", "", "", 0));
            TransCategories.Add(new TransCat(255, 0, 0, ""));
            Currencies.Add(new Currency(255, "", "", 0, 0, 0));
            ERates.Add(new ExchangeRate("", "", -255));
            Accounts.Add(new Account(255, "", "", "", 0, 0, DateTime.Today, "", files, links));
            Payees.Add(new Payee(99999, "", "", "", "", "", "", "", files, links));
            
            Limits.Add(new Limit(-255, 0, 0));
            Recurrences.Add(new Recurrence(-255, DateTime.Today, DateTime.Today, 0, 0, 0, 0, false, false, false, false, false, false, false, 0, 0, 0, new Transact(0, "", 0, DateTime.Today, "", "", "", "", 0, false, "", "", "", "", "", "", files, links)));
            Events.Add(new Event("", DateTime.Today, "", 255, "", "", files, links));

            try
            {
                // File.Create replaces any existing file at fileName. Any exception raised while
                // writing is reported through ShowFileAccessWarning.
                using (BinaryWriter binwriter = new BinaryWriter(File.Create(fileName)))
                {
                    // The header holds the program version, then docPW passed through EnPW with
                    // flag true; every other string here uses flag false. The sections then follow
                    // in a fixed order: currencies, exchange rates, accounts, payees, limits,
                    // transactions, categories, recurrences, events, event categories and reserved
                    // values. A reader has to consume them in exactly this order.
                    binwriter.Write(MainWindow.ProgramVersionNumber);
                    binwriter.Write(EnPW(docPW, true));
                    // Zapisywanie - Waluty
                    foreach (Currency item in Currencies)
                    {
                        binwriter.Write(item.Number);
                        binwriter.Write(EnPW(item.Name, false));
                        binwriter.Write(EnPW(item.Code, false));
                        binwriter.Write(item.Dec);
                        binwriter.Write(item.Alignment);
                        binwriter.Write(item.Active);
                    }
                    // Zapisywanie - Kursy wymiany walut
                    foreach (ExchangeRate item in ERates)
                    {
                        binwriter.Write(EnPW(item.Currency1, false));
                        binwriter.Write(EnPW(item.Currency2, false));
                        binwriter.Write(item.Exchange_Rate);
                    }
                    // Zapisywanie - Konta
                    foreach (Account item in Accounts)
                    {
                        binwriter.Write(item.Number);
                        binwriter.Write(EnPW(item.Name, false));
                        binwriter.Write(EnPW(item.Currency, false));
                        binwriter.Write(EnPW(item.Note, false));
                        binwriter.Write(item.IBalance);
                        binwriter.Write(item.MinBalance);
                        // Dates are stored as three separate integers: year, month and day.
                        binwriter.Write(item.IDate.Year);
                        binwriter.Write(item.IDate.Month);
                        binwriter.Write(item.IDate.Day);
                        binwriter.Write(item.StrforBool);

                        // An attachment list is written as entries of a number plus three strings,
                        // then closed by byte 255 and three empty strings. A null list writes only
                        // the closing entry. Links and every later record type that carries files
                        // and links use the same layout.
                        if (item.AttachedFiles != null) //Zapisanie Zalacznikow do pliku
                        {
                            foreach (AttachedFile afile in item.AttachedFiles)
                            {
                                binwriter.Write(afile.Number);
                                binwriter.Write(EnPW(afile.File, false));
                                binwriter.Write(EnPW(afile.Description, false));
                                binwriter.Write(EnPW(afile.Note, false));
                            }
                        }
                        binwriter.Write(Convert.ToByte(255));
                        binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));

                        if (item.Links != null) //Zapisanie Linków do pliku
                        {
                            foreach (Links adlink in item.Links)
                            {
                                binwriter.Write(adlink.Number);
                                binwriter.Write(EnPW(adlink.Link, false));
                                binwriter.Write(EnPW(adlink.Description, false));
                                binwriter.Write(EnPW(adlink.Note, false));
                            }
                        }
                        binwriter.Write(Convert.ToByte(255));
                        binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));
                    }
                    // Zapisywanie - Płatnicy
                    foreach (Payee item in Payees)
                    {
                        binwriter.Write(item.Number);
                        binwriter.Write(EnPW(item.Description, false));
                        binwriter.Write(EnPW(item.Web, false));
                        binwriter.Write(EnPW(item.Email, false));
                        binwriter.Write(EnPW(item.Address, false));
                        binwriter.Write(EnPW(item.Phone, false));
                        binwriter.Write(EnPW(item.Note, false));
                        // The payee StrforBool goes through EnPW, while the account and
                        // transaction StrforBool values are written directly.
                        binwriter.Write(EnPW(item.StrforBool, false));

                        if (item.AttachedFiles != null) //Zapisanie Zalacznikow do pliku
                        {
                            foreach (AttachedFile afile in item.AttachedFiles)
                            {
                                binwriter.Write(afile.Number);
                                binwriter.Write(EnPW(afile.File, false));
                                binwriter.Write(EnPW(afile.Description, false));
                                binwriter.Write(EnPW(afile.Note, false));
                            }
                        }
                        binwriter.Write(Convert.ToByte(255));
                        binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));

                        if (item.Links != null) //Zapisanie Linków do pliku
                        {
                            foreach (Links adlink in item.Links)
                            {
                                binwriter.Write(adlink.Number);
                                binwriter.Write(EnPW(adlink.Link, false));
                                binwriter.Write(EnPW(adlink.Description, false));
                                binwriter.Write(EnPW(adlink.Note, false));
                            }
                        }
                        binwriter.Write(Convert.ToByte(255));
                        binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));
                    }
                    
                    // Zapisywanie - Limity
                    foreach (Limit item in Limits)
                    {
                        // Limits contain no strings. The marker limit is the one with CatNumber
                        // -255.
                        binwriter.Write(item.CatNumber);
                        binwriter.Write(item.Lim);
                        binwriter.Write(item.Currency);
                    }
                    // Zapisywanie - Transakcje
                    foreach (Transact item in Transactions)
                    {
                        // Only transactions with RTransNo 0 are written in this section. The
                        // transaction inside each recurrence is stored with that recurrence as
                        // BTrans.
                        if (item.RTransNo == 0)
                        {
                            binwriter.Write(item.IE);
                            binwriter.Write(EnPW(item.Name, false));
                            binwriter.Write(item.Price);
                            binwriter.Write(item.Date.Year);
                            binwriter.Write(item.Date.Month);
                            binwriter.Write(item.Date.Day);
                            catname = item.Category ?? "";
                            binwriter.Write(EnPW(catname, false));
                            subcatname = item.SubCategory ?? "";
                            binwriter.Write(EnPW(subcatname, false));
                            binwriter.Write(EnPW(item.Account, false));
                            descrname = item.Note ?? "";
                            binwriter.Write(EnPW(descrname, false));
                            binwriter.Write(item.RTransNo);
                            binwriter.Write(Convert.ToBoolean(item.Remind));
                            payeename = item.Payee ?? "";
                            binwriter.Write(EnPW(payeename, false));
                            spendername = item.Spender ?? "";
                            binwriter.Write(EnPW(spendername, false));
                            rname = item.StrforBool ?? "";
                            // StrforBool is written as a plain string, without EnPW.
                            binwriter.Write(rname);
                            tag1name = item.Tag1 ?? "";
                            binwriter.Write(EnPW(tag1name, false));
                            tag2name = item.Tag2 ?? "";
                            binwriter.Write(EnPW(tag2name, false));
                            tag3name = item.Tag3 ?? "";
                            binwriter.Write(EnPW(tag3name, false));

                            if (item.AttachedFiles != null) //Zapisanie Zalacznikow do pliku
                            {
                                foreach (AttachedFile afile in item.AttachedFiles)
                                {
                                    binwriter.Write(afile.Number);
                                    binwriter.Write(EnPW(afile.File, false));
                                    binwriter.Write(EnPW(afile.Description, false));
                                    binwriter.Write(EnPW(afile.Note, false));
                                }
                            }
                            binwriter.Write(Convert.ToByte(255));
                            binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));

                            if (item.Links != null) //Zapisanie Linków do pliku
                            {
                                foreach (Links adlink in item.Links)
                                {
                                    binwriter.Write(adlink.Number);
                                    binwriter.Write(EnPW(adlink.Link, false));
                                    binwriter.Write(EnPW(adlink.Description, false));
                                    binwriter.Write(EnPW(adlink.Note, false));
                                }
                            }
                            binwriter.Write(Convert.ToByte(255));
                            binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));
                        }
                    }
                    // Zapisywanie - Kategorie i podkategorie                    
                    foreach (TransCat item in TransCategories)
                    {
                        binwriter.Write(item.CategoryType);
                        binwriter.Write(item.Number);
                        binwriter.Write(item.Parent);
                        binwriter.Write(EnPW(item.Name, false));
                    }
                    // Zapisywanie - Transakcje cykliczne
                    foreach (Recurrence item in Recurrences)
                    {
                        // Recurrence settings are written in declaration order, with the start and
                        // end dates each split into year, month and day, followed by the base
                        // transaction BTrans.
                        binwriter.Write(item.No);
                        binwriter.Write(item.SDate.Year);
                        binwriter.Write(item.SDate.Month);
                        binwriter.Write(item.SDate.Day);
                        binwriter.Write(item.EDate.Year);
                        binwriter.Write(item.EDate.Month);
                        binwriter.Write(item.EDate.Day);
                        binwriter.Write(item.AllOccurrences);
                        binwriter.Write(item.Occurrences);
                        binwriter.Write(item.RPattern);
                        binwriter.Write(item.TPattern);
                        binwriter.Write(item.H);
                        binwriter.Write(item.K);
                        binwriter.Write(item.Szer);
                        binwriter.Write(item.C);
                        binwriter.Write(item.P);
                        binwriter.Write(item.Szom);
                        binwriter.Write(item.V);
                        binwriter.Write(item.No2);
                        binwriter.Write(item.Day);
                        binwriter.Write(item.Month);
                        //
                        binwriter.Write(item.BTrans.IE);
                        binwriter.Write(EnPW(item.BTrans.Name, false));
                        binwriter.Write(item.BTrans.Price);
                        // BTrans's own date is not stored; today's date takes its place. This
                        // keeps the record in the same field layout as an entry in the transaction
                        // section.
                        binwriter.Write(DateTime.Today.Year);
                        binwriter.Write(DateTime.Today.Month);
                        binwriter.Write(DateTime.Today.Day);
                        catname = item.BTrans.Category ?? "";
                        binwriter.Write(EnPW(catname, false));
                        subcatname = item.BTrans.SubCategory ?? "";
                        binwriter.Write(EnPW(subcatname, false));
                        binwriter.Write(EnPW(item.BTrans.Account, false));
                        descrname = item.BTrans.Note ?? "";
                        binwriter.Write(EnPW(descrname, false));
                        binwriter.Write(item.BTrans.RTransNo);
                        binwriter.Write(Convert.ToBoolean(item.BTrans.Remind));
                        payeename = item.BTrans.Payee ?? "";
                        binwriter.Write(EnPW(payeename, false));
                        spendername = item.BTrans.Spender ?? "";
                        binwriter.Write(EnPW(spendername, false));
                        rname = item.BTrans.StrforBool ?? "";
                        binwriter.Write(rname);
                        tag1name = item.BTrans.Tag1 ?? "";
                        binwriter.Write(EnPW(tag1name, false));
                        tag2name = item.BTrans.Tag2 ?? "";
                        binwriter.Write(EnPW(tag2name, false));
                        tag3name = item.BTrans.Tag3 ?? "";
                        binwriter.Write(EnPW(tag3name, false));

                        if (item.BTrans.AttachedFiles != null) //Zapisanie Zalacznikow do pliku
                        {
                            foreach (AttachedFile afile in item.BTrans.AttachedFiles)
                            {
                                binwriter.Write(afile.Number);
                                binwriter.Write(EnPW(afile.File, false));
                                binwriter.Write(EnPW(afile.Description, false));
                                binwriter.Write(EnPW(afile.Note, false));
                            }
                        }
                        binwriter.Write(Convert.ToByte(255));
                        binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));

                        if (item.BTrans.Links != null) //Zapisanie Linków do pliku
                        {
                            foreach (Links adlink in item.BTrans.Links)
                            {
                                binwriter.Write(adlink.Number);
                                binwriter.Write(EnPW(adlink.Link, false));
                                binwriter.Write(EnPW(adlink.Description, false));
                                binwriter.Write(EnPW(adlink.Note, false));
                            }
                        }
                        binwriter.Write(Convert.ToByte(255));
                        binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));
                    }
                    // Zapisywanie - Zdarzenia
                    foreach (Event item in Events)
                    {
                        // Event times keep the hour and minute along with the date. Seconds are
                        // not stored.
                        binwriter.Write(EnPW(item.Subject, false));
                        binwriter.Write(item.Date_Time.Year);
                        binwriter.Write(item.Date_Time.Month);
                        binwriter.Write(item.Date_Time.Day);
                        binwriter.Write(item.Date_Time.Hour);
                        binwriter.Write(item.Date_Time.Minute);
                        binwriter.Write(EnPW(item.Category, false));
                        binwriter.Write(item.Priority);
                        binwriter.Write(EnPW(item.Note, false));
                        binwriter.Write(EnPW(item.Where, false));

                        if (item.AttachedFiles != null) //Zapisanie Zalacznikow do pliku
                        {
                            foreach (AttachedFile afile in item.AttachedFiles)
                            {
                                binwriter.Write(afile.Number);
                                binwriter.Write(EnPW(afile.File, false));
                                binwriter.Write(EnPW(afile.Description, false));
                                binwriter.Write(EnPW(afile.Note, false));
                            }
                        }
                        binwriter.Write(Convert.ToByte(255));
                        binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));

                        if (item.Links != null) //Zapisanie Linków do pliku
                        {
                            foreach (Links adlink in item.Links)
                            {
                                binwriter.Write(adlink.Number);
                                binwriter.Write(EnPW(adlink.Link, false));
                                binwriter.Write(EnPW(adlink.Description, false));
                                binwriter.Write(EnPW(adlink.Note, false));
                            }
                        }
                        binwriter.Write(Convert.ToByte(255));
                        binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false)); binwriter.Write(EnPW("", false));
                    }
                    // Zapisywanie - Event Categories
                    foreach (string item in EventCategories) binwriter.Write(EnPW(item, false));
                    // Saving - reserved parameters
                    binwriter.Write(EnPW("|   |", false));
                    // Document options and the selected indices of four account-window combo boxes
                    // are saved with the document. A box with no selection writes -1, the WPF
                    // SelectedIndex for no selection.
                    binwriter.Write(OptDefCurrency);
                    binwriter.Write(ShowTransactionsInCalendar);
                    binwriter.Write(ShowEventsInCalendar);
                    binwriter.Write(ReservedDocumentBoolParam3);
                    binwriter.Write(ReservedDocumentBoolParam4);
                    binwriter.Write(ReservedDocumentBoolParam5);
                    binwriter.Write(cboxAcc.SelectedIndex);     //Combobox in Account window 'Konto'
                    binwriter.Write(cboxAcc1.SelectedIndex);    //Combobox in Account window 'Kategoria'
                    binwriter.Write(cboxAcc2.SelectedIndex);    //Combobox in Account window 'z/do'
                    binwriter.Write(cboxPay2.SelectedIndex);    //Combobox in Account window 'Payee'
                    binwriter.Write(ReservedDocumentIntParam5);
                    //
                    if (SaveTransactionsfromSaveBackups == false)
                        NeedDocumentSave = false;
                }
            }
            catch
            {
                ShowFileAccessWarning(fileName);
            }
            // NeedDocumentSave is cleared only inside a completed write, and not for saves made
            // with SaveTransactionsfromSaveBackups set. needUpdate is cleared here on every path.
            needUpdate = false;
            //
            Transactions.RemoveAt(Transactions.Count - 1);
            TransactionsT.RemoveAt(TransactionsT.Count - 1);
            TransCategories.RemoveAt(TransCategories.Count - 1);
            Currencies.RemoveAt(Currencies.Count - 1);
            ERates.RemoveAt(ERates.Count - 1);
            Accounts.RemoveAt(Accounts.Count - 1);
            Payees.RemoveAt(Payees.Count - 1);
            
            Limits.RemoveAt(Limits.Count - 1);
            Recurrences.RemoveAt(Recurrences.Count - 1);
            Events.RemoveAt(Events.Count - 1);
        }

        /// <summary>
        /// Tells that fileName could not be written, in the words mmOpenSample_Click uses for a
        /// missing sample.
        /// </summary>
        private void ShowFileAccessWarning(string fileName)
        {
            string sno = "Unable to access the";
            string sfile = "file.";
            string n = "Warning";
            string snn = ""; string skk = ""; string sm = "";
            // Each Lang lookup replaces the English default only when the key exists. With the
            // defaults, a file doc.ext gives the text "Unable to access the doc.ext file."
            if (MainWindow.Lang.TryGetValue("1735", out snn)) sno = snn;
            if (MainWindow.Lang.TryGetValue("1737", out skk)) sfile = skk;
            if (MainWindow.Lang.TryGetValue("9800", out sm)) n = sm;
            Microsoft.Windows.Controls.MessageBox.Show(sno + " " + fileName + " " + sfile, n, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Okno główne i ostatni dokument
        /// </summary>
        public void LoadActualProgramLayout()
        {
            // Non-portable mode reads size, position, window state and the last document from
            // WinSettings. An empty stored document falls back to sampleFileName and a maximized
            // window.
            if (!isPortableMode)
            {
                // Załaduj opcję z settings
                WinSettings ws = new WinSettings();
                this.Height = ws.WinHeight;
                this.Width = ws.WinWidth;
                this.Top = ws.WinTop;
                this.Left = ws.WinLeft;
                this.WindowState = ws.WinState;
                documentFileName = ws.ProgramDocFile; // plik
                if (documentFileName == "")
                {
                    if (!isPortableMode) // opcja działania w trybie portable - specjalnie przygotowana wersja "mini exe" na 20MB
                    {
                        documentFileName = sampleFileName;
                    }
                    this.WindowState = WindowState.Maximized;
                }
            }
            if (isPortableMode) // opcja działania w trybie portable - specjalnie przygotowana wersja "mini exe" na 20MB
            {
                // Portable mode reads the file written by SaveActualProgramLayout: four doubles
                // (height, width, top, left), one byte where 1 means maximized, then the document
                // path.
                if (File.Exists(startSetupFileName)) // Sprawdzenie istnienia i załadownie pliku z ustawieniami poczatkowymi
                {
                    try
                    {
                        using (BinaryReader binreader = new BinaryReader(File.Open(startSetupFileName, FileMode.Open)))
                        {
                            try
                            {
                                // If the file is too short, EndOfStreamException stops the reading
                                // and the values already read are kept. If the file cannot be
                                // opened, the outer catch leaves the window as it was.
                                this.Height = binreader.ReadDouble(); this.Width = binreader.ReadDouble();
                                this.Top = binreader.ReadDouble(); this.Left = binreader.ReadDouble();
                                if (binreader.ReadByte() == 1)
                                    this.WindowState = WindowState.Maximized;

                                string doct = binreader.ReadString();
                                // The stored path's first character is replaced by the first
                                // character of the program's own location. For example, a stored
                                // E:\Data\home.ext with the program running from F:\App gives
                                // F:\Data\home.ext.
                                documentFileName = System.Reflection.Assembly.GetExecutingAssembly().Location[0].ToString() + doct.Substring(1);
                            }
                            catch (EndOfStreamException) { }
                        }
                    }
                    catch { }
                }
                else
                {
                    // Without a setup file, the window starts maximized and documentFileName is
                    // left unchanged.
                    this.WindowState = WindowState.Maximized;
                }
            }
            // The title shows the document path only when one is set. regTextInWindowTitle is
            // appended in both cases.
            this.Title = (documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
        }

        /// <summary>
        /// Save actual program window position and actual document to settings file
        /// </summary>
        public void SaveActualProgramLayout()
        {
            if (!isPortableMode) //Non-portable mode
            {
                WinSettings ws = new WinSettings();
                // While the window is minimized, the previously saved thisXSave values are stored
                // instead of the current size and position. Otherwise a maximized window is stored
                // as Maximized and any other state as Normal, so a restart never opens minimized.
                if (this.WindowState != WindowState.Minimized)
                {
                    ws.WinHeight = this.Height;
                    ws.WinWidth = this.Width;
                    ws.WinTop = this.Top;
                    ws.WinLeft = this.Left;
                    ws.WinState = (WindowState == WindowState.Maximized) ? WindowState.Maximized : WindowState.Normal;
                }
                else
                {
                    ws.WinHeight = thisHeightSave;
                    ws.WinWidth = thisWidthSave;
                    ws.WinTop = thisTopSave;
                    ws.WinLeft = thisLeftSave;
                    ws.WinState = thisWindowStateSave;
                }
                ws.ProgramDocFile = documentFileName;
                ws.Save();
                return;
            }
            else //Portable mode
            {
                try
                {
                    // The portable file is written in the same order LoadActualProgramLayout reads
                    // it: four doubles, a state byte, then the document path. Write errors are
                    // ignored.
                    using (BinaryWriter binwriter = new BinaryWriter(File.Create(startSetupFileName)))
                    {
                        if (this.WindowState != WindowState.Minimized)
                        {
                            binwriter.Write(this.Height); binwriter.Write(this.Width);
                            binwriter.Write(this.Top); binwriter.Write(this.Left);
                            if (this.WindowState == WindowState.Maximized) binwriter.Write(Convert.ToByte(1));
                            else binwriter.Write(Convert.ToByte(0));
                        }
                        else // Jeśli okno jest zminimalizowane wpisz poprzednio zapamiętane wymiary
                        {
                            binwriter.Write(thisHeightSave); binwriter.Write(thisWidthSave);
                            binwriter.Write(thisTopSave); binwriter.Write(thisLeftSave);
                            // A minimized window is recorded with state byte 1, so it reopens
                            // maximized.
                            binwriter.Write(Convert.ToByte(1));
                        }
                        // The full path is stored. On load, its first character is replaced by the
                        // first character of the program's location.
                        binwriter.Write(documentFileName);
                    }
                }
                catch { }
            }
        }

        private void pfReports_Loaded(object sender, RoutedEventArgs e)
        {
            // Makes the report chart visible once the reports panel has loaded.
            pfReports.Chart1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Asks for a file name for a new document and, on OK, switches the window to that name
        /// with default data. Cancelling only sets IsStartWinLoop.
        /// </summary>
        private void OnlyNew()
        {
            string n = "New document";
            string docs = "MoneyGuard documents";
            string snn = ""; string skk = ""; 
            if (MainWindow.Lang.TryGetValue("0600", out snn)) n = snn;        // Nowy dokument
            if (MainWindow.Lang.TryGetValue("0601", out skk)) docs = skk;     // Dokumenty MoneyGuard

            SaveFileDialog saveNewTransactions = new SaveFileDialog();
            // The dialog starts in the program folder under the user's documents folder, or in the
            // executable's folder in portable mode.
            if (!isPortableMode)
                saveNewTransactions.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + programFolderName;
            else
                saveNewTransactions.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location); //program directory
            saveNewTransactions.Title = n;
            saveNewTransactions.DefaultExt = documentExtension;
            // The filter follows the dialog format description|pattern. For example, with
            // extension ext it becomes "docs (.ext)|*.ext".
            saveNewTransactions.Filter = docs + " (." + documentExtension + ")|*." + documentExtension; 
            
            if (saveNewTransactions.ShowDialog() == true)
            {
                documentFileName = saveNewTransactions.FileName;
                this.Title = (documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
                // The order is: clear the data, blank the password so the new document has none,
                // drop undo history, then load defaults, which the calendar is rebuilt from below.
                ClearDocumentData();
                docPW = "";
                DelUndoRedo();
                LoadDefaultData();

                IsLoadDoc();
                // tbCalendar_Click is called directly with a null event argument to switch to the
                // calendar view before the grid is built.
                tbCalendar_Click(this, null);
                pfCalendar.CreateCalendarGrid();
                CreateMonthlyRunBalChart();
                //
                this.tblockMonthlyIBalance.Text = CurrencyToString(pfCalendar.monthlyIBalance);
                this.tblockMonthlyIncome.Text = CurrencyToString(pfCalendar.monthlyIncome);
                this.tblockMonthlyExpense.Text = CurrencyToString(pfCalendar.monthlyExpense);
                this.tblockMonthlyBalance.Text = CurrencyToString(pfCalendar.monthlyBalance);
                this.tblockMonthlyEBalance.Text = CurrencyToString(pfCalendar.monthlyEBalance);
            }
            else
            {
                IsStartWinLoop = true;
            }
        }

        /// <summary>
        /// Asks for an existing document and, on OK, loads it. Cancelling only sets IsStartWinLoop.
        /// </summary>
        private void OnlyLoad()
        {
            string n = "Open document";
            string docs = "MoneyGuard documents";
            string snn = ""; string skk = ""; 
            if (MainWindow.Lang.TryGetValue("0606", out snn)) n = snn;       // Otwórz dokument
            if (MainWindow.Lang.TryGetValue("0601", out skk)) docs = skk;    // Dokumenty MoneyGuard
            
            OpenFileDialog openTransactions = new OpenFileDialog();
            if (!isPortableMode)
                openTransactions.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + programFolderName;
            else
                openTransactions.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);   //program directory
            openTransactions.DefaultExt = documentExtension;
            openTransactions.Title = n;
            openTransactions.Filter = docs + " (." + documentExtension + ")|*." + documentExtension; 
            
            if (openTransactions.ShowDialog() == true)
            {
                // documentFileName must be set before LoadTransactions runs, because the loader
                // reads the path from it.
                documentFileName = openTransactions.FileName;
                this.Title = (documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
                DelUndoRedo();
                LoadTransactions();
            }
            else
            {
                IsStartWinLoop = true;
            }
        }

        /// <summary>
        /// Opens the sample document when it exists and warns otherwise. Any visible statistics or
        /// report panel is regenerated afterwards, even when the sample was missing and the
        /// previous document is still loaded.
        /// </summary>
        private void mmOpenSample_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(sampleFileName))
            {
                documentFileName = sampleFileName;
                this.Title = (documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
                DelUndoRedo();
                LoadTransactions();
            }
            else
            {
                string sno = "Unable to access the";
                string sfile = "file.";
                string n = "Warning";
                string snn = ""; string skk = "";
                string sm = "";
                if (MainWindow.Lang.TryGetValue("1735", out snn)) sno = snn;    // Unable to access the
                if (MainWindow.Lang.TryGetValue("1737", out skk)) sfile = skk;  // file
                if (MainWindow.Lang.TryGetValue("9800", out sm)) n = sm;        // Warning
                Microsoft.Windows.Controls.MessageBox.Show(sno + " " + sampleFileName + " " + sfile, n, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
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
        #endregion FUNKCJE
    }
}
