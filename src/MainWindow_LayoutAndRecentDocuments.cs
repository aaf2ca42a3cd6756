/*
 * Persists and restores the main window's settings, per-window sizes, the recent-documents menu
 * and a run counter, each in its own binary file, and loads a document file into the window.
 * SaveLay writes one long record in a fixed field order. SaveWinSizes and LoadWinSizes exchange
 * string/double pairs that end with a "9999" marker. The recent-document helpers keep the mmRecent
 * menu as the only list of paths, newest first. The click handler opens a selected path through
 * LoadTransactions and, if the load fails, reloads the previous document.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Timers;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Microsoft.Windows.Controls;


namespace obbevan
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Display/load layout
        /// <summary>
        /// Writes the layout file as a flat sequence with no field names or lengths, so the order
        /// of the Write calls is the file format. Any reader must read the same types in the same
        /// order. Any exception is swallowed, so a failed write can leave a truncated file and
        /// nothing is reported.
        /// </summary>
        private void SaveLay()
        {
            try
            {
                // File.Create truncates an existing layout file, so the previous contents are lost
                // as soon as writing starts.
                using (BinaryWriter w = new BinaryWriter(File.Create(layoutFileName)))
                {
                    #region save general setting
                    // The version string comes first. BinaryWriter writes it with a length prefix.
                    w.Write(ProgramVersionNumber);
                    // Works out how many months lie between the selected month (BaseDateforLayout
                    // plus todaySelectedMonthDiff) and today. Example: base January 2020 with diff
                    // 3 gives April 2020, and if today is in April 2020 the result is 0, so
                    // -1000000 is written instead of the raw offset.
                    int helper=0;
                    if (((BaseDateforLayout.AddMonths(todaySelectedMonthDiff).Year-DateTime.Today.Year)*12)+
                    BaseDateforLayout.AddMonths(todaySelectedMonthDiff).Month-DateTime.Today.Month==0)
                    {
                        helper=-1000000;
                    }
                    else
                    {
                        helper=todaySelectedMonthDiff;
                    }
                    
                    w.Write(helper);
                    w.Write(todaySelectedMonthDiffStatB);
                    w.Write(todaySelectedMonthDiffStatE);
                    w.Write(todaySelectedMonthDiffRepB);
                    w.Write(todaySelectedMonthDiffRepE);

                    w.Write(LoadDataOnStartup);
                    w.Write(MaxUndoLevel);
                    w.Write(BackupDays);
                    w.Write(CalendarBalance);
                    w.Write(AutoSaveOnExit);
                    w.Write(SaveWinSizeOnExit);
                    w.Write(ShowCurrencyCode);
                    w.Write(ShowSubcategoriesinStatView);
                    w.Write(ShowEmptycategoriesinStatView);
                    w.Write(ToolbarVisibility);
                    w.Write(OptionsPanelVisibility);
                    // Copies the toolbar toggle's state into ReportChartType so the saved value
                    // matches the UI and not an older field value. A null IsChecked counts as
                    // false.
                    if (tbtnColumns.IsChecked == true)
                    {
                        ReportChartType = true;
                    }
                    else
                    {
                        ReportChartType = false;
                    }
                    w.Write(ReportChartType);
                    w.Write(SpendingRateforNotification);
                    w.Write(ReservedProgramIntParam2);
                    w.Write(ReservedProgramIntParam3);

                    w.Write(RemindDays);
                    w.Write(ReportReportBySaved);
                    // Only the language file name without its directory is stored.
                    w.Write(RemovePath(LanguageFile));
                    w.Write(ReservedProgramStringParam2);
                    w.Write(ReservedProgramStringParam3);

                    w.Write(CalcMem);
                    #endregion
                    #region save window sizes
                    // Window sizes and the packed document strings, ints and decimals are written
                    // only when SaveWinSizeOnExit is set. Otherwise the else branch writes doubles
                    // in their place.
                    if (SaveWinSizeOnExit)
                    {
                        //TransEdit.xaml ->transEditWin
                        w.Write(TransEditWinWidth);
                        w.Write(TransEditWinHeight);

                        //BaseTransforRec.xaml ->RecEditWin
                        w.Write(BaseTransforRecWinWidth);

                        w.Write(SearchWinWidth);
                        w.Write(SearchWinHeight);

                        //Account.xaml ->AccWin
                        w.Write(AccountWinWidth);
                        w.Write(AccountWinHeight);

                        //AddPayeeCategory.xaml ->asbSubWindow
                        // sub window -> sized to content
                        w.Write(AddPreCatWinWidth);
                        w.Write(AddPreCatWinHeight);

                        //CatManage.xaml ->CatManageWin
                        w.Write(CatWinWidth);
                        w.Write(CatWinHeight);

                        //TransferByCat.xaml ->rentabilityReportWin
                        w.Write(TransferByCatWinWidth);
                        w.Write(TransferByCatWinHeight);

                        //TransferByAcc.xaml ->otherCatReportWin
                        w.Write(TransferByAccWinWidth);
                        w.Write(TransferByAccWinHeight);

                        //ImportQIF.xaml ->ImportQIFWin
                        w.Write(ImportWinWidth);
                        w.Write(ImportWinHeight);

                        //Recurrence.xaml ->RecWin
                        w.Write(RecWinWidth);
                        w.Write(RecWinHeight);

                        //Limit.xaml ->MonthlylLimitWin
                        w.Write(MLimWinWidth);
                        w.Write(MLimWinHeight);

                        //TransactionSummary.xaml ->StatInfoWin
                        w.Write(StatInfoWinWidth);
                        w.Write(StatInfoWinHeight);

                        //SavingsCalc.xaml ->SavingsCalcWin
                        w.Write(SavingsCalcWinWidth);
                        w.Write(SavingsCalcWinHeight);

                        //FutureValueCalc.xaml ->FutureValueCalcWin
                        w.Write(FutureValueCalcWinWidth);
                        w.Write(FutureValueCalcWinHeight);

                        //ImportQIFbyFile.xaml ->ImportQIFFileWin
                        w.Write(ImportWinQIFWidth);
                        w.Write(ImportWinQIFHeight);

                        //ImportQIFtrans.xaml ->ImportQIFTransWin
                        w.Write(ImportedQIFTransWinWidth);
                        w.Write(ImportedQIFTransWinHeight);

                        // Packs six flags into one string in a fixed order, each as what
                        // ConvertBoolToString0or1 returns. A flag is identified by its position in
                        // the string, so reordering these terms changes how saved files are read.
                        DocumentString01 = ConvertBoolToString0or1(ShowTransactionsInCalendar) + 
                                            ConvertBoolToString0or1(ShowEventsInCalendar) + 
                                            ConvertBoolToString0or1(RemindDialog) + 
                                            ConvertBoolToString0or1(AutocompleteInput) + 
                                            ConvertBoolToString0or1(DynamicSearchResults) +
                                            ConvertBoolToString0or1(MLimitNotification);
                        w.Write(DocumentString01);

                        // Three system-tray flags are packed the same way. ClosingSystemTray below
                        // is stored alone as "0" or "1".
                        DocumentString02 = ConvertBoolToString0or1(AskPWfromSystemTray) + 
                            ConvertBoolToString0or1(MintoSystemTray) + 
                            ConvertBoolToString0or1(StartSystemTray);
                        w.Write(DocumentString02);
                        if (ClosingSystemTray == false)
                        { DocumentString03 = "0"; } else { DocumentString03 = "1"; }
                        w.Write(DocumentString03);

                        // Mixes two flags, the decimal and thousand separator strings and the
                        // calendar item count into one string. The separators sit between the flag
                        // characters, so a reader must know their lengths to split it.
                        DocumentString04 = ConvertBoolToString0or1(UseSystemSep) + 
                            DecimalSep + 
                            ThousandSep + 
                            ConvertBoolToString0or1(UseSystemDate) + 
                            DisplayedCalendarItems.ToString();
                        w.Write(DocumentString04);

                        DocumentString05 = ConvertBoolToString0or1(ShowSubcategoriesinStatView) + 
                                            ConvertBoolToString0or1(ShowEmptycategoriesinStatView) +
                                            ConvertBoolToString0or1(ShowTransferCatinStatView) +
                                            ConvertBoolToString0or1(ShowTransactionsinStatView);
                        w.Write(DocumentString05);

                        // RemovedAll and RemovedPrice are stored as-is in DocumentString06 and
                        // DocumentString07.
                        DocumentString06 = RemovedAll;
                        w.Write(DocumentString06);

                        DocumentString07 = RemovedPrice;
                        w.Write(DocumentString07);

                        DocumentString08 = ConvertBoolToString0or1(AutocompleteInput);
                        w.Write(DocumentString08);

                        w.Write(DocumentString09);
                        w.Write(DocumentString10);

                        w.Write(DocumentInt01);
                        w.Write(DocumentInt02);
                        w.Write(DocumentInt03);
                        w.Write(DocumentInt04);
                        w.Write(DocumentInt05);
                        w.Write(DocumentInt06);
                        w.Write(DocumentInt07);
                        w.Write(DocumentInt08);
                        w.Write(DocumentInt09);
                        w.Write(DocumentInt10);

                        w.Write(DocumentDecimal01);
                        w.Write(DocumentDecimal02);
                        w.Write(DocumentDecimal03);
                        w.Write(DocumentDecimal04);
                        w.Write(DocumentDecimal05);
                        w.Write(DocumentDecimal06);
                        w.Write(DocumentDecimal07);
                        w.Write(DocumentDecimal08);
                        w.Write(DocumentDecimal09);
                        w.Write(DocumentDecimal10);


                    }
                    else
                    {
                        // When sizes are not saved, 23 zero doubles are written in place of the
                        // block above.
                        for (int i = 0; i < 23; i++)
                        {
                            w.Write(0.0);
                        }
                    }
                    #endregion
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the winSizes dictionary from the sizes file by reading key/value pairs until
        /// the "9999" key has been added. The marker pair is then removed. If the file ends before
        /// the marker, EndOfStreamException stops the loop and keeps the pairs read so far. With no
        /// file, the dictionary is simply left empty.
        /// </summary>
        private void LoadWinSizes()
        {
            double noFile;
            winSizes.Clear();

            if (File.Exists(winSizesFileName))
            {
                using (BinaryReader w = new BinaryReader(File.Open(winSizesFileName, FileMode.Open)))
                {
                    try
                    {
                        // Each pass reads one string key and one double. The loop condition checks
                        // whether the key just added was the end marker.
                        do
                        {
                            winSizes.Add(w.ReadString(), w.ReadDouble());
                        } while (!winSizes.TryGetValue("9999", out noFile));
                        // Removes the marker so it never reaches callers as a window size.
                        winSizes.Remove("9999");
                    }
                    catch (EndOfStreamException)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Writes every winSizes entry as a string/double pair, then the "9999"/9999d end marker
        /// that LoadWinSizes looks for. Errors are swallowed.
        /// </summary>
        private void SaveWinSizes()
        {
            try
            {
                using (BinaryWriter w = new BinaryWriter(File.Create(winSizesFileName)))
                {
                    // With SaveWinSizeOnExit off, only the marker is written, so the next
                    // LoadWinSizes starts with an empty dictionary.
                    if (SaveWinSizeOnExit)
                        foreach (KeyValuePair<string, double> item in winSizes)
                        {
                            w.Write(item.Key);
                            w.Write(item.Value);
                        }
                    w.Write("9999");
                    w.Write(9999d);
                }
            }
            catch { }
        }


        #endregion Display/load layout

        #region Load/save/show recent document
        /// <summary>
        /// Fills the mmRecent menu from the recent-documents file, one MenuItem per stored path, in
        /// file order. Reading stops at the "---" terminator or an empty string. Each item is wired
        /// to MenuItemClickHandler. If reading throws, including at end of stream before the
        /// terminator, items already added stay but the menu is not enabled.
        /// </summary>
        private void LoadRecentDocumentList()
        {
            if (File.Exists(recentDocumentsFileName))
            {
                try
                {
                    using (BinaryReader w = new BinaryReader(File.Open(recentDocumentsFileName, FileMode.Open)))
                    {
                        string fileName = "";
                        mmRecent.Items.Clear();
                        // The loop has no count. It ends only on the terminator check or on an
                        // exception caught below.
                        while (true)
                        {
                            fileName = w.ReadString();
                            if (fileName == "---" || fileName == "" || fileName == null)
                                break;
                            MenuItem mRec = new MenuItem();
                            // Names follow the item's position: the first item is mmRecent0, the
                            // second mmRecent1, and so on.
                            mRec.Name = "mmRecent" + mmRecent.Items.Count.ToString();
                            mRec.Header = fileName;
                            mRec.Click += MenuItemClickHandler;
                            mmRecent.Items.Add(mRec);
                        }
                        // Enabling happens only after a clean read up to the terminator.
                        mmRecent.IsEnabled = true;
                        mmRecentEmpty.IsEnabled = true;
                    }//using
                }//try
                catch { }
            }//file exist
        }
        /// <summary>
        /// Writes each menu header in display order, then "---" so LoadRecentDocumentList knows
        /// where to stop. An empty menu produces a file holding only the terminator.
        /// </summary>
        private void SaveRecentDocumentList()
        {
            try
            {
                using (BinaryWriter w = new BinaryWriter(File.Create(recentDocumentsFileName)))
                {
                    foreach (MenuItem tool in mmRecent.Items)
                    {
                        w.Write(tool.Header.ToString());
                    }
                    w.Write("---");
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves DocName to the top of the recent menu, or adds it there. It rebuilds the menu,
        /// capped at maxRecentDocumentNumber items. Example: menu [A, B, C] and DocName B give
        /// lSave [C, B, A], then [C, A] after removal, then [C, A, B] after the append, which
        /// reverses to the new menu [B, A, C].
        /// </summary>
        private void AddDocToRecentList(string DocName)
        {
            List<string> lRead = new List<string>();
            foreach (MenuItem tool in mmRecent.Items)
            {
                lRead.Add(tool.Header.ToString());
            }

            List<string> lSave = new List<string>();
            lSave.Clear();
            // lSave holds the menu reversed, oldest first, so appending DocName at the end makes
            // it the newest.
            for (int i = lRead.Count; i > 0; i--)
                lSave.Add(lRead[i - 1]);
            int j = 0;
            bool toErase = false;
            // Finds the index of the first entry equal to DocName. The comparison is an exact,
            // case-sensitive string match, and only that one occurrence is removed.
            foreach (string Item in lSave)
            {
                if (Item == DocName)
                {
                    toErase = true;
                    break;
                }
                j++;
            }
            if (toErase)
            {
                lSave.RemoveAt(j);
            }
            lSave.Add(DocName);


            // Reversing again puts the newest entry first for display.
            List<string> lShow = new List<string>();
            lShow.Clear();
            for (int i = lSave.Count; i > 0; i--)
                lShow.Add(lSave[i - 1]);

            mmRecent.Items.Clear();
            foreach (string Item in lShow)
            {
                // Stops adding once the cap is reached, so the oldest entries drop off the bottom
                // of the menu.
                if (mmRecent.Items.Count == maxRecentDocumentNumber)
                    break;
                MenuItem mRec = new MenuItem();
                mRec.Name = "mmRecent" + mmRecent.Items.Count.ToString();
                mRec.Header = Item;
                mRec.Click += MenuItemClickHandler;
                mmRecent.Items.Add(mRec);
                mmRecent.IsEnabled = true;
                mmRecentEmpty.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opens the document whose path is the clicked item's header. If the current document has
        /// unsaved changes, it asks first: Yes saves then opens, No opens without saving, and
        /// Cancel opens nothing. In every case a visible statistics or report panel is regenerated
        /// at the end.
        /// </summary>
        private void MenuItemClickHandler(object sender, RoutedEventArgs e)
        {
            MenuItem selectedMRec = (MenuItem)sender;
            // needUpdate decides whether the save prompt is shown. The else branch runs the same
            // open logic without asking.
            if (needUpdate)
            {
                string TmpText = "Do you want to save the current document?";
                string TmpCaption = "Confirmation";
                string Tmp1 = "";
                string Tmp2 = "";
                if (Lang.TryGetValue("0501", out Tmp1)) TmpText = Tmp1;
                if (Lang.TryGetValue("9802", out Tmp2)) TmpCaption = Tmp2;
                // Text and caption come from the Lang table when the keys exist, otherwise from
                // the English defaults above.
                MessageBoxResult result = Microsoft.Windows.Controls.MessageBox.Show(TmpText, TmpCaption, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Yes || result == MessageBoxResult.No)
                {
                    if (result == MessageBoxResult.Yes)
                        SaveTransactions(documentFileName);

                    // A path that no longer exists only produces a warning. The current document
                    // stays loaded.
                    if (File.Exists(selectedMRec.Header.ToString()))
                    {
                        // Remembers the current file so it can be reloaded if the new one fails.
                        // DelUndoRedo clears the history before the new file is read.
                        ReloadingDocumentName = documentFileName;
                        documentFileName = selectedMRec.Header.ToString();
                        Title = documentFileName != "" ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
                        DelUndoRedo();
                        LoadTransactions();
                        // CanLoadDocument false after the load means the new document was not
                        // accepted. The previous file is then reloaded with CanOpenWithoutPassword
                        // set and saveload set, which is the flag ClearDocumentData checks to
                        // leave the report and statistics controls untouched. Both flags are reset
                        // afterwards.
                        if (CanLoadDocument == false)
                        {
                            CanOpenWithoutPassword = true;
                            documentFileName = ReloadingDocumentName;
                            Title = documentFileName != "" ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
                            saveload = true;
                            LoadTransactions();
                            saveload = false;
                            CanOpenWithoutPassword = false;
                        }
                    }
                    else
                    {
                        string Tmp1w = "Unable to access the";
                        string Tmp2w = "file.";
                        string Capw = "Warning";

                        string Tmpw1 = "";
                        string Tmpw2 = "";
                        string TmpCapw = "";

                        if (Lang.TryGetValue("1735", out Tmpw1)) Tmp1w = Tmpw1;
                        if (Lang.TryGetValue("1737", out Tmpw2)) Tmp2w = Tmpw2;
                        if (Lang.TryGetValue("9800", out TmpCapw)) Capw = TmpCapw;

                        Microsoft.Windows.Controls.MessageBox.Show(Tmp1w + " " + selectedMRec.Header.ToString() + " " + Tmp2w, Capw, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }//if(needUpdate)
            else
            {
                // Same open-and-fall-back sequence as above, used when there are no unsaved
                // changes.
                if (File.Exists(selectedMRec.Header.ToString()))
                {
                    ReloadingDocumentName = documentFileName;
                    documentFileName = selectedMRec.Header.ToString();
                    Title = documentFileName != "" ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
                    DelUndoRedo();
                    LoadTransactions();
                    if (CanLoadDocument == false)
                    {
                        CanOpenWithoutPassword = true;
                        documentFileName = ReloadingDocumentName;
                        Title = documentFileName != "" ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
                        saveload = true;
                        LoadTransactions();
                        saveload = false;
                        CanOpenWithoutPassword = false;
                    }
                }
                else
                {
                    string Tmp1w = "Unable to access the";
                    string Tmp2w = "file.";
                    string Capw = "Warning";

                    string Tmpw1 = "";
                    string Tmpw2 = "";
                    string TmpCapw = "";

                    if (Lang.TryGetValue("1735", out Tmpw1)) Tmp1w = Tmpw1;
                    if (Lang.TryGetValue("1737", out Tmpw2)) Tmp2w = Tmpw2;
                    if (Lang.TryGetValue("9800", out TmpCapw)) Capw = TmpCapw;

                    Microsoft.Windows.Controls.MessageBox.Show(Tmp1w + " " + selectedMRec.Header.ToString() + " " + Tmp2w, Capw, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }

            // Regenerates whichever of the statistics or report panels is visible, so it reflects
            // the document now loaded. This also runs after Cancel or a failed open.
            if (pfStatistics.Visibility == Visibility.Visible)
                btnGenerate_Click_1(this, null);
            if (pfReports.Visibility == Visibility.Visible)
                btnGenerateRep_Click_1(this, null);


        }//MenuItemClickHandler}
        /// <summary>
        /// Empties the recent menu and disables it together with its clear command. The file is
        /// overwritten only when SaveRecentDocumentList runs.
        /// </summary>
        private void mmRecentEmpty_Click(object sender, RoutedEventArgs e)
        {
            mmRecent.Items.Clear();
            mmRecent.IsEnabled = false;
            mmRecentEmpty.IsEnabled = false;
        }
        private void mmRecent1_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion Load/show recent document


        /// <summary>
        /// Keeps a run counter in firstRunFile. The window is disabled while the counter is
        /// handled. On the first run the file is created with the current run value. On later runs
        /// the stored value is read, the InfoYMGC dialog is shown when it is a multiple of 15, and
        /// the value is incremented and written back.
        /// </summary>
        private void RunNumberCheck()
        {
            // The window is disabled here and re-enabled at the end, including while the modal
            // dialog below is open.
            this.PFWindow.IsEnabled = false;
            if (!File.Exists(firstRunFile))
            {
                try
                {
                    using (BinaryWriter w = new BinaryWriter(File.Create(firstRunFile)))
                    {
                        w.Write(run);
                    }
                }
                catch { }
            }//if !File
            else
            {
                #region reading first run number
                using (BinaryReader w = new BinaryReader(File.Open(firstRunFile, FileMode.Open)))
                {
                    try
                    {
                        run = w.ReadInt32();
                    }
                    catch { }
                }
                #endregion

                #region YouMustGetCalc
                // Example: a stored value of 30 shows the dialog, then 31 is saved. The value 0
                // also passes this test.
                if (run % 15 == 0)
                {
                    InfoYMGC IYMGC = new InfoYMGC();
                    IYMGC.Owner = this;
                    IYMGC.ShowDialog();
                }
                #endregion

                #region increase first run number

                // The counter stops at 999: once it holds that value it is written back unchanged,
                // and every later increment is skipped.
                if (run != 999) run++;
                try
                {
                    using (BinaryWriter w = new BinaryWriter(File.Create(firstRunFile)))
                    {
                        w.Write(run);
                    }
                }
                catch { }
                #endregion

            }//if (File.Exists(...
            this.PFWindow.IsEnabled = true;
        }

        #region Load things

        /// <summary>
        /// Fills five month combo boxes with the twelve full month names of cultInfo, January
        /// first.
        /// </summary>
        private void LoadMonthToCBox()
        {
            DateTime test = DateTime.Today;
            // Subtracting Month-1 months from today lands in January of the current year. Example:
            // a date in July goes back 6 months to a date in January.
            DateTime firstMonth = test.AddMonths(0 - (DateTime.Today.Month - 1));
            cboxMonth.Items.Clear();
            cboxMonth1.Items.Clear();
            cboxMonth2.Items.Clear();
            cboxMonth3.Items.Clear();
            cboxMonth4.Items.Clear();
            for (int i = 0; i < 12; i++)
            {
                cboxMonth.Items.Add(firstMonth.AddMonths(i).ToString("MMMM", cultInfo));
                cboxMonth1.Items.Add(firstMonth.AddMonths(i).ToString("MMMM", cultInfo));
                cboxMonth2.Items.Add(firstMonth.AddMonths(i).ToString("MMMM", cultInfo));
                cboxMonth3.Items.Add(firstMonth.AddMonths(i).ToString("MMMM", cultInfo));
                cboxMonth4.Items.Add(firstMonth.AddMonths(i).ToString("MMMM", cultInfo));
            }

        }


        /// <summary>
        /// Rebuilds the three account combo boxes and the payee combo box, each with an "all" entry
        /// at index 0 followed by the names from Accounts or Payees. It then tries to restore the
        /// selections held before the rebuild.
        /// </summary>
        private void LoadAccToCbox()
        {
            string TempAllAcc = "All account";
            string TempAllPay = "All payee";
            string Tmp1 = "";
            string Tmp2 = "";

            if (Lang.TryGetValue("2412", out Tmp1)) TempAllAcc = Tmp1;
            if (Lang.TryGetValue("2411", out Tmp2)) TempAllPay = Tmp2;


            // Indices are captured before clearing, because clearing the items resets the
            // selection. Index k+1 refers to the k-th account, since index 0 is the "all" entry.
            int index0 = cboxAcc.SelectedIndex;
            int index1 = cboxAcc1.SelectedIndex;
            int index2 = cboxAcc2.SelectedIndex;
            int index3 = cboxPay2.SelectedIndex;

            // The three account boxes get identical item lists, so one saved index means the same
            // account in each of them.
            cboxAcc.Items.Clear();
            cboxAcc.Items.Add(TempAllAcc);
            foreach (Account Item in Accounts)
            {
                cboxAcc.Items.Add(Item.Name);
            }
            cboxAcc.SelectedIndex = 0;

            cboxAcc1.Items.Clear();
            cboxAcc1.Items.Add(TempAllAcc);
            foreach (Account Item in Accounts)
            {
                cboxAcc1.Items.Add(Item.Name);
            }
            cboxAcc1.SelectedIndex = 0;

            cboxAcc2.Items.Clear();
            cboxAcc2.Items.Add(TempAllAcc);
            foreach (Account Item in Accounts)
            {
                cboxAcc2.Items.Add(Item.Name);
            }
            cboxAcc2.SelectedIndex = 0;

            cboxPay2.Items.Clear();
            cboxPay2.Items.Add(TempAllPay);
            foreach (Payee Item in Payees)
            {
                cboxPay2.Items.Add(Item.Description);
            }
            cboxPay2.SelectedIndex = 0;

            // If a restore throws, the remaining boxes keep index 0, because the exception skips
            // the later assignments.
            try
            {
                cboxAcc.SelectedIndex = index0;
                cboxAcc1.SelectedIndex = index1;
                cboxAcc2.SelectedIndex = index2;
                cboxPay2.SelectedIndex = index3;
            }
            catch { }

        }

        /// <summary>
        /// Fills the report-period combo box with five entries in a fixed order: month, two months,
        /// quarter, half year and year. Each uses the Lang text when its key exists, otherwise the
        /// English default. The saved ReportReportBySaved index is then selected, so that index
        /// depends on this order.
        /// </summary>
        private void LoadReportByCbox()
        {
            string TmpText = "";
            string TmpText1 = "Month";
            string TmpText2 = "Tow months";
            string TmpText3 = "Quarter";
            string TmpText4 = "Half year";
            string TmpText5 = "Year";
            cboxReportBy.Items.Clear();

            if (Lang.TryGetValue("0403", out TmpText))
                cboxReportBy.Items.Add(TmpText);
            else
                cboxReportBy.Items.Add(TmpText1);
            if (Lang.TryGetValue("0404", out TmpText))
                cboxReportBy.Items.Add(TmpText);
            else
                cboxReportBy.Items.Add(TmpText2);
            if (Lang.TryGetValue("0405", out TmpText))
                cboxReportBy.Items.Add(TmpText);
            else
                cboxReportBy.Items.Add(TmpText3);
            if (Lang.TryGetValue("0406", out TmpText))
                cboxReportBy.Items.Add(TmpText);
            else
                cboxReportBy.Items.Add(TmpText4);
            if (Lang.TryGetValue("0407", out TmpText))
                cboxReportBy.Items.Add(TmpText);
            else
                cboxReportBy.Items.Add(TmpText5);


            cboxReportBy.SelectedIndex = ReportReportBySaved;

        }
        #endregion

        #region Document Menu Clear/Load/Default Data/DocumentIsLoaded/DocumentNoLoaded
        /// <summary>
        /// Empties every document collection. Unless saveload is set, it also hides the report and
        /// statistics grids, shows and enables both generate buttons, and disables statistics
        /// export.
        /// </summary>
        public void ClearDocumentData()
        {
            Transactions.Clear();
            TransactionsT.Clear();
            TransCategories.Clear();
            Recurrences.Clear();
            Currencies.Clear();
            ERates.Clear();
            Accounts.Clear();
            Payees.Clear();
            Limits.Clear();
            Events.Clear();
            EventCategories.Clear();
            // saveload is set during the fallback reload in MenuItemClickHandler, so the report
            // controls are left as they were.
            if (!saveload)
            {
                pfReports.gridRep.Visibility = Visibility.Hidden;
                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;
                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;
                pfStatistics.gridStat.Visibility = Visibility.Hidden;
                btnExportStat.IsEnabled = false;
            }
        }
        /// <summary>
        /// Refreshes only the account and payee combo boxes from the current document data.
        /// </summary>
        public void LoadDocDataToControls()
        {
            LoadAccToCbox();
        }
        /// <summary>
        /// Shows the CatLanguageC dialog modally, then disables statistics export and sorts the
        /// accounts.
        /// </summary>
        public void LoadDefaultData()
        {
            new CatLanguageC() { Owner = this }.ShowDialog();
            btnExportStat.IsEnabled = false;
            SortingAccounts();
        }
        /// <summary>
        /// IsLoadDoc and NoLoadDoc toggle the same five controls in opposite directions: the main
        /// toolbar, the calendar and its title, and the Save and Save As menu items.
        /// </summary>
        public void IsLoadDoc()
        {
            tbMain.IsEnabled = true;
            pfCalendar.Visibility = Visibility.Visible;
            borderCalendarTitle.Visibility = Visibility.Visible;
            mmSave.IsEnabled = true;
            mmSaveAs.IsEnabled = true;
        }
        public void NoLoadDoc()
        {
            tbMain.IsEnabled = false;
            pfCalendar.Visibility = Visibility.Hidden;
            borderCalendarTitle.Visibility = Visibility.Hidden;
            mmSave.IsEnabled = false;
            mmSaveAs.IsEnabled = false;
        }

        /// <summary>
        /// Reads the version string and the encoded password from the start of documentFileName,
        /// then picks the versioned LoadTransactions overload from the program and file version
        /// pair. Only the four pairs listed are accepted. Any other pair shows a "wrong file
        /// version" warning, clears the document name and sets CanLoadDocument to false, which the
        /// recent-menu handler uses to fall back to the previous file.
        /// </summary>
        public void LoadTransactions()
        {
            // A missing file resets the title to the program name alone, disables the document UI,
            // and sets CanLoadDocument to false without reading anything.
            if (!File.Exists(documentFileName))
            {
                documentFileName = "";
                Title = documentFileName != "" ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
                NoLoadDoc();
                CanLoadDocument = false;
                return;
            }
            IsLoadDoc();

            #region load private version number
            // The file is opened read-only with FileShare.ReadWrite, so another handle with write
            // access does not block this read. Header read errors are swallowed.
            using (BinaryReader w = new BinaryReader(File.Open(documentFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                try
                {
                    SavedFileProgramVersionNumber = w.ReadString();
                    docPW = DePW(w.ReadString(), true);
                }
                catch { }
            }
            #endregion
            #region configuration of the loaded data

            // A "1.2.0" file is always loaded through the ("2.0.0", "1.2.0") overload, whatever
            // the program version. Unlike the other accepted pairs, this one skips
            // LoadSavedAccountSettings.
            if (SavedFileProgramVersionNumber == "1.2.0")
            {
                LoadTransactions("2.0.0", "1.2.0");
            }
            else if (ProgramVersionNumber == "2.0.0" && SavedFileProgramVersionNumber == "2.0.0")
            {
                LoadTransactions("2.0.0", "2.0.0");
                LoadSavedAccountSettings();
            }
            else if (ProgramVersionNumber == "2.7.0" && SavedFileProgramVersionNumber == "2.0.0")
            {
                LoadTransactions("2.7.0", "2.0.0");
                LoadSavedAccountSettings();
            }
            else if (ProgramVersionNumber == "2.7.0" && SavedFileProgramVersionNumber == "2.7.0")
            {
                LoadTransactions("2.7.0", "2.7.0");
                LoadSavedAccountSettings();
            }
            else
            {

                // Reached for any other pair, for example program "2.0.0" with a "2.7.0" file.
                String TmpText = "Unable to load document file. Wrong file version.";
                String TmpCaption = "Warning";
                String Tmp1 = "";
                String Tmp2 = "";

                if (Lang.TryGetValue("0607", out Tmp1))
                {
                    TmpText = Tmp1;
                }
                if (Lang.TryGetValue("9800", out Tmp2))
                {
                    TmpCaption = Tmp2;
                }

                Microsoft.Windows.Controls.MessageBox.Show(TmpText, TmpCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                documentFileName = "";
                Title = documentFileName != "" ? programNameInWindowTitle + " - " + documentFileName + regTextInWindowTitle : programNameInWindowTitle + regTextInWindowTitle;
                NoLoadDoc();
                CanLoadDocument = false;
            }
            #endregion
        }

        /// <summary>
        /// Sets the four filter combo boxes to the indices held in ReservedDocumentIntParam1 to
        /// ReservedDocumentIntParam4. If one assignment throws, the remaining ones are skipped.
        /// </summary>
        public void LoadSavedAccountSettings()
        {
            try
            {
                cboxAcc.SelectedIndex = ReservedDocumentIntParam1;
                cboxAcc1.SelectedIndex = ReservedDocumentIntParam2;
                cboxAcc2.SelectedIndex = ReservedDocumentIntParam3;
                cboxPay2.SelectedIndex = ReservedDocumentIntParam4;

            }
            catch { }
        }
        #endregion Document Menu Clear/Load/Default Data/DocumentIsLoaded/DocumentNoLoaded

    }
}
