/*
 * Handles the main window's file commands: new document, open, restore from backup, save and save
 * as. The new, open and restore handlers share one flow: if a document is open and needUpdate is
 * set, a Yes/No/Cancel prompt comes first, where Yes saves to the current file and Cancel skips
 * the dialog. A file dialog follows, starting in the user's Documents subfolder or, in portable
 * mode, the executable's folder. Loading goes through LoadTransactions, and the open and restore
 * handlers then read CanLoadDocument; when it is false they restore the previous file name and
 * reload that file. The shared fields documentFileName, ReloadingDocumentName, saveload and
 * CanOpenWithoutPassword carry state between these calls, so the order of assignments around each
 * LoadTransactions call matters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


using System.Security.Cryptography;

using Microsoft.Win32;
using Microsoft.Windows.Controls;


namespace obbevan
{
    partial class MainWindow
    {

		/// <summary>
		/// Picks a file name for a new document through a save dialog, then empties the document,
		/// loads default data, switches to the calendar view and refills the monthly totals. There
		/// are three branches: a modified open document (prompt first), an unmodified open
		/// document, and no open document. Only the last branch calls IsLoadDoc and sets
		/// NeedDocumentSave. The three calls at the end run in every case, even when the dialog or
		/// the prompt was cancelled.
		/// </summary>
		private void mmNew_Click(object sender, RoutedEventArgs e)
		{
            // English defaults; each is replaced only when Lang holds the key, so a missing
            // translation leaves the default text in place.
            string title = "New document";
            string mask = "MoneyGuard documents";

            string destLocale0600 = "";
            string destLocale0601 = "";

            if (Lang.TryGetValue("0600", out destLocale0600)) { title = destLocale0600; }
            if (Lang.TryGetValue("0601", out destLocale0601)) { mask = destLocale0601; }

			
            // An empty documentFileName means no document is open, so the prompt is skipped and
            // the no-document branch below runs.
            if (documentFileName != "")
			{
				// needUpdate marks unsaved changes; only then is the user asked whether to save
				// before the document is replaced.
				if (needUpdate)
				{
                    

                    string strLocale0501 = "Do you want to save the current document?";
                    string strLocale9802 = "Confirmation";

                    string destLocale0501 = "";
                    string destLocale9802 = "";

                    if (Lang.TryGetValue("0501", out destLocale0501)) { strLocale0501 = destLocale0501; }
                    if (Lang.TryGetValue("9802", out destLocale9802)) { strLocale9802 = destLocale9802; }

                    // Any result other than Yes or No, such as Cancel, skips the whole
                    // new-document step. The calls at the end of the method still run.
                    MessageBoxResult message = Microsoft.Windows.Controls.MessageBox.Show(strLocale0501, strLocale9802, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);

					if ((message == MessageBoxResult.Yes) || (message == MessageBoxResult.No))
					{
						if (message == MessageBoxResult.Yes)
						{
							// Yes writes the current data to its existing file before it is
							// cleared; No discards the changes.
							SaveTransactions(documentFileName);
						}

                        Microsoft.Win32.SaveFileDialog save = new Microsoft.Win32.SaveFileDialog();

						// In normal mode the dialog starts in the Documents folder plus
						// programFolderName. In portable mode it starts in the folder holding the
						// running executable, found by stripping the file name from the assembly
						// location.
						if (isPortableMode == false)
						{
                            save.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + programFolderName;
                        }
						else
						{
                            save.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        }

                        save.Title = title;

                        save.DefaultExt = documentExtension; // Default file extension
                        // Builds a single-entry filter. For example, with extension abc it reads
                        // "MoneyGuard documents (.abc)|*.abc".
                        save.Filter = mask + " (." + documentExtension + ")|*." + documentExtension;

                        // ShowDialog returns true only when the user confirms a name; cancel
                        // yields false, so the block below is skipped.
                        bool? result = save.ShowDialog();

						if (result == true) // если введено имя файла
						{
                            documentFileName = save.FileName; // получение имени файла из диалогового окна

							// documentFileName has just been set from the dialog and is non-empty,
							// so the title takes the "program - path" form followed by
							// regTextInWindowTitle.
							Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                            // docPW is reset to an empty string so the new document does not keep
                            // the value that belonged to the previous one.
                            docPW = "";

                            // Order matters here. Data is cleared and the undo/redo history
                            // dropped before defaults are loaded, so the defaults are not wiped
                            // and cannot be undone back into the old document.
                            ClearDocumentData();
                            DelUndoRedo();
                            LoadDefaultData();

                            // Switches to the calendar view by calling its click handler directly
                            // with null event arguments, before the grid and chart are rebuilt.
                            tbCalendar_Click(this, null);
                            pfCalendar.CreateCalendarGrid();
                            
                            CreateMonthlyRunBalChart();



                            // The five monthly figures are read from pfCalendar only after
                            // CreateCalendarGrid has run in this sequence. Each is formatted by
                            // CurrencyToString for its text block.
                            tblockMonthlyIBalance.Text = CurrencyToString(pfCalendar.monthlyIBalance);
                            tblockMonthlyIncome.Text = CurrencyToString(pfCalendar.monthlyIncome);
                            tblockMonthlyExpense.Text = CurrencyToString(pfCalendar.monthlyExpense);
                            tblockMonthlyBalance.Text = CurrencyToString(pfCalendar.monthlyBalance);
                            tblockMonthlyEBalance.Text = CurrencyToString(pfCalendar.monthlyEBalance);
                            

                        }
					}
				}

				else
				{
                        // Same dialog and reset as above, without a prompt because nothing is
                        // unsaved. Unlike the no-document branch, it neither calls IsLoadDoc nor
                        // sets NeedDocumentSave.
                        Microsoft.Win32.SaveFileDialog save = new Microsoft.Win32.SaveFileDialog();

                        if (isPortableMode == false)
						{
                            save.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + programFolderName;
                        }
						else
						{
                            save.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        }

                        save.Title = title;

                        save.DefaultExt = documentExtension; // Default file extension
                        save.Filter = mask + " (." + documentExtension + ")|*." + documentExtension;

                        bool? result = save.ShowDialog();

						if (result == true) // если введено имя файла
						{
                            documentFileName = save.FileName; // получение имени файла из диалогового окна

                            Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

							docPW="";

                            ClearDocumentData();
                            DelUndoRedo();
                            LoadDefaultData();
                            
                            tbCalendar_Click(this, null);
                            pfCalendar.CreateCalendarGrid();
                            CreateMonthlyRunBalChart();

                            

                            tblockMonthlyIBalance.Text = CurrencyToString(pfCalendar.monthlyIBalance);
                            tblockMonthlyIncome.Text = CurrencyToString(pfCalendar.monthlyIncome);
                            tblockMonthlyExpense.Text = CurrencyToString(pfCalendar.monthlyExpense);
                            tblockMonthlyBalance.Text = CurrencyToString(pfCalendar.monthlyBalance);
                            tblockMonthlyEBalance.Text = CurrencyToString(pfCalendar.monthlyEBalance);
                            

                        }
				}
			}
			else {
                    // No document is open, so the dialog appears directly.
                    Microsoft.Win32.SaveFileDialog save = new Microsoft.Win32.SaveFileDialog();

                        if (isPortableMode == false)
						{
                            save.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + programFolderName;
                        }
						else
						{
                            save.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        }

                        save.Title = title;

                        save.DefaultExt = documentExtension; // Default file extension
                        save.Filter = mask + " (." + documentExtension + ")|*." + documentExtension;

                        bool? result = save.ShowDialog();

						if (result == true) // если введено имя файла
						{
                            documentFileName = save.FileName; // получение имени файла из диалогового окна

                            Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

							docPW="";

                            ClearDocumentData();
                            DelUndoRedo();
                            LoadDefaultData();
							// IsLoadDoc is called only in this branch, after the default data has
							// been loaded.
							IsLoadDoc();
                            
                            tbCalendar_Click(this, null);
                            pfCalendar.CreateCalendarGrid();
                            CreateMonthlyRunBalChart();

                            
                            tblockMonthlyIBalance.Text = CurrencyToString(pfCalendar.monthlyIBalance);
                            tblockMonthlyIncome.Text = CurrencyToString(pfCalendar.monthlyIncome);
                            tblockMonthlyExpense.Text = CurrencyToString(pfCalendar.monthlyExpense);
                            tblockMonthlyBalance.Text = CurrencyToString(pfCalendar.monthlyBalance);
                            tblockMonthlyEBalance.Text = CurrencyToString(pfCalendar.monthlyEBalance);
							// NeedDocumentSave is set only when the new document replaces no
							// previously open document.
							NeedDocumentSave=true;
							
							

                        }
			}
			
			// These run after every branch, including a cancelled prompt or dialog. The controls
			// are therefore refilled from whatever document data is current, and the type combo
			// box returns to its first item.
			LoadDocDataToControls();
			LoadToComboBoxReportTrends();
			
			cboxType.SelectedIndex=0;
		}

        /// <summary>
        /// Chooses a document or anonymous file and loads it. It follows the same three-branch
        /// prompt pattern as the new-document handler. When a document was already open and the
        /// load leaves CanLoadDocument false, the previously open file is reloaded. Afterwards,
        /// statistics and reports are regenerated if their panels are visible.
        /// </summary>
        private void mmOpen_Click(object sender, RoutedEventArgs e)
        {
            string title = "Open document";
            string mask = "MoneyGuard documents";
            // Label for the second filter entry, which lists files with anonymousExtension.
            string mask1 = "Anonymous documents";

            string destLocale0606 = "";
            string destLocale0601 = "";
            string destLocale0608 = "";

            if (Lang.TryGetValue("0606", out destLocale0606)) { title = destLocale0606; }
            if (Lang.TryGetValue("0601", out destLocale0601)) { mask = destLocale0601; }
            if (Lang.TryGetValue("0608", out destLocale0608)) { mask1 = destLocale0608; }

            if (documentFileName != "")
            {
                if (needUpdate)
                {

                    


                    string strLocale0501 = "Do you want to save the current document?";
                    string strLocale9802 = "Confirmation";

                    string destLocale0501 = "";
                    string destLocale9802 = "";

                    if (Lang.TryGetValue("0501", out destLocale0501)) { strLocale0501 = destLocale0501; }
                    if (Lang.TryGetValue("9802", out destLocale9802)) { strLocale9802 = destLocale9802; }

                    MessageBoxResult message = Microsoft.Windows.Controls.MessageBox.Show(strLocale0501, strLocale9802, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);

                    if ((message == MessageBoxResult.Yes) || (message == MessageBoxResult.No))
                    {
                        if (message == MessageBoxResult.Yes)
                        {
                            SaveTransactions(documentFileName);
                        }

                        Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();

                        if (isPortableMode == false)
                        {
                            open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + programFolderName;
                        }
                        else
                        {
                            open.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        }

                        open.DefaultExt = documentExtension; // Default file extension

                        open.Title = title;

                        // Two filter entries: documentExtension files first and anonymousExtension
                        // files second. The chosen file goes to LoadTransactions whichever entry
                        // was used.
                        open.Filter = mask + " (." + documentExtension + ")|*." + documentExtension + "|" + mask1 + " (." + anonymousExtension + ")|*." + anonymousExtension;

                        bool? result = open.ShowDialog();

                        if (result == true) // если введено имя файла
                        {
                            // Remembers the currently open file so it can be restored if the
                            // chosen file does not load.
                            ReloadingDocumentName = documentFileName;

                            documentFileName = open.FileName; // получение имени файла из диалогового окна

                            Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                            DelUndoRedo();

                            // LoadTransactions takes no file argument, so documentFileName is
                            // assigned first. The undo/redo history is dropped before loading so
                            // it cannot refer to the old document.
                            LoadTransactions();

                            // When the load leaves CanLoadDocument false, the previous file name
                            // and title are restored. That file is reloaded with
                            // CanOpenWithoutPassword and saveload both set to true for that one
                            // call, and both flags are reset to false right after.
                            if (CanLoadDocument == false)
                            {
                                CanOpenWithoutPassword = true;

                                documentFileName = ReloadingDocumentName;

                                Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                                saveload = true;

                                LoadTransactions();

                                saveload = false;

                                CanOpenWithoutPassword = false;
                            }
                        }
                    }
                }

                else
                {
                    // Same as the branch above, without the save prompt because there are no
                    // unsaved changes.
                    Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();

                    if (isPortableMode == false)
                    {
                        open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + programFolderName;
                    }
                    else
                    {
                        open.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    }

                    open.DefaultExt = documentExtension; // Default file extension

                    open.Title = title;

                    open.Filter = mask + " (." + documentExtension + ")|*." + documentExtension + "|" + mask1 + " (." + anonymousExtension + ")|*." + anonymousExtension;

                    bool? result = open.ShowDialog();

                    if (result == true) // если введено имя файла
                    {
                        ReloadingDocumentName = documentFileName;

                        documentFileName = open.FileName; // получение имени файла из диалогового окна

                        Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                        DelUndoRedo();

                        LoadTransactions();

                        if (CanLoadDocument == false)
                        {
                            CanOpenWithoutPassword = true;

                            documentFileName = ReloadingDocumentName;

                            Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                            saveload = true;

                            LoadTransactions();

                            saveload = false;

                            CanOpenWithoutPassword = false;
                        }
                    }
                }
            }
            else
            {
                // With no previous document there is nothing to fall back to. No CanLoadDocument
                // check is made, so documentFileName keeps the chosen path whatever the load
                // result.
                Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();

                if (isPortableMode == false)
                {
                    open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + programFolderName;
                }
                else
                {
                    open.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                }

                open.DefaultExt = documentExtension; // Default file extension

                open.Title = title;

                open.Filter = mask + " (." + documentExtension + ")|*." + documentExtension + "|" + mask1 + " (." + anonymousExtension + ")|*." + anonymousExtension;

                bool? result = open.ShowDialog();

                if (result == true) // если введено имя файла
                {
                    documentFileName = open.FileName; // получение имени файла из диалогового окна

                    Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                    DelUndoRedo();

                    LoadTransactions();
                }
            }

            // Runs after every branch, including a cancelled dialog. Visible statistics and report
            // panels are rebuilt by calling their generate handlers with null event arguments.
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
        /// Loads a document from a last-loaded or backup file. Once loaded, documentFileName is
        /// renamed to the same path with the document extension, so a later Save writes a regular
        /// document beside the backup instead of overwriting it. When a document was already open,
        /// a failed load restores and reloads that document, then returns.
        /// </summary>
        private void mmRestoreBackup_Click(object sender, RoutedEventArgs e)
        {
            string title = "Restore backup";
            string mask = "Last loadable MoneyGuard documents";
            // The filter lists last-loaded files (lastLoadedBackupExtension) first and backup
            // files (backupExtension) second. The last-loaded type is also the default extension.
            string mask1 = "MoneyGuard backup files";

            string destLocale0602 = "";
            string destLocale0603 = "";
            string destLocale0604 = "";

            if (Lang.TryGetValue("0602", out destLocale0602)) { title = destLocale0602; }
            if (Lang.TryGetValue("0603", out destLocale0603)) { mask = destLocale0603; }
            if (Lang.TryGetValue("0604", out destLocale0604)) { mask1 = destLocale0604; }

            if (documentFileName != "")
            {
                if (needUpdate)
                {

                    

                    string strLocale0501 = "Do you want to save the current document?";
                    string strLocale9802 = "Confirmation";

                    string destLocale0501 = "";
                    string destLocale9802 = "";

                    if (Lang.TryGetValue("0501", out destLocale0501)) { strLocale0501 = destLocale0501; }
                    if (Lang.TryGetValue("9802", out destLocale9802)) { strLocale9802 = destLocale9802; }

                    MessageBoxResult message = Microsoft.Windows.Controls.MessageBox.Show(strLocale0501, strLocale9802, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                    if (message == MessageBoxResult.Yes || message == MessageBoxResult.No)
                    {
                        if (message == MessageBoxResult.Yes)
                        {
                            SaveTransactions(documentFileName);
                        }

                        Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();

                        if (isPortableMode == false)
                        {
                            open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + programFolderName;
                        }
                        else
                        {
                            open.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        }

                        open.DefaultExt = lastLoadedBackupExtension; // Default file extension

                        open.Title = title;

                        open.Filter = mask + " (." + lastLoadedBackupExtension + ")|*." + lastLoadedBackupExtension + "|" + mask1 + " (." + backupExtension + ")|*." + backupExtension;

                        bool? result = open.ShowDialog();

                        if (result == true) // если введено имя файла
                        {
                            // Kept so the previously open document can be reloaded if the backup
                            // is refused.
                            ReloadingDocumentName = documentFileName;

                            documentFileName = open.FileName; // получение имени файла из диалогового окна

                            Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                            DelUndoRedo();

                            // The backup is loaded under its own path, and only afterwards is the
                            // name switched.
                            LoadTransactions();

                            // The path keeps its folder and base name, and RemoveExtension's
                            // result gets documentExtension appended. For example, budget.bak in a
                            // folder becomes budget plus "." plus documentExtension in that same
                            // folder.
                            documentFileName = RemoveExtension(open.FileName) + "." + documentExtension;

                            Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                            // This check runs after the rename, so a failed load replaces the
                            // renamed path with the previous document's name before reloading it
                            // under the saveload and CanOpenWithoutPassword flags.
                            if (CanLoadDocument == false)
                            {
                                CanOpenWithoutPassword = true;

                                documentFileName = ReloadingDocumentName;

                                Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                                saveload = true;

                                LoadTransactions();

                                saveload = false;

                                CanOpenWithoutPassword = false;

                                return;
                            }
                        }
                    }
                }

                else
                {
                    // Same restore flow without the save prompt, used when the open document has
                    // no unsaved changes.
                    Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();

                    if (isPortableMode == false)
                    {
                        open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + programFolderName;
                    }
                    else
                    {
                        open.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    }

                    open.DefaultExt = lastLoadedBackupExtension; // Default file extension

                    open.Title = title;

                    open.Filter = mask + " (." + lastLoadedBackupExtension + ")|*." + lastLoadedBackupExtension + "|" + mask1 + " (." + backupExtension + ")|*." + backupExtension;

                    bool? result = open.ShowDialog();

                    if (result == true) // если введено имя файла
                    {
                        ReloadingDocumentName = documentFileName;

                        documentFileName = open.FileName; // получение имени файла из диалогового окна

                        Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                        DelUndoRedo();

                        LoadTransactions();

                        documentFileName = RemoveExtension(open.FileName) + "." + documentExtension;

                        Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                        if (CanLoadDocument == false)
                        {
                            CanOpenWithoutPassword = true;

                            documentFileName = ReloadingDocumentName;

                            Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                            saveload = true;

                            LoadTransactions();

                            saveload = false;

                            CanOpenWithoutPassword = false;

                            return;
                        }
                    }
                }
            }
            else
            {
                // No document is open, so nothing is saved beforehand and there is no fallback
                // document.
                Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();

                if (isPortableMode == false)
                {
                    open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + programFolderName;
                }
                else
                {
                    open.InitialDirectory = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                }

                open.DefaultExt = lastLoadedBackupExtension; // Default file extension

                open.Title = title;

                open.Filter = mask + " (." + lastLoadedBackupExtension + ")|*." + lastLoadedBackupExtension + "|" + mask1 + " (." + backupExtension + ")|*." + backupExtension;

                bool? result = open.ShowDialog();

                if (result == true) // если введено имя файла
                {
                    // Unlike the other branches, documentFileName keeps the backup's own path and
                    // extension here. No rename or CanLoadDocument check follows the load.
                    documentFileName = open.FileName; // получение имени файла из диалогового окна

                    Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                    DelUndoRedo();

                    LoadTransactions();

                }
            }
        }

        /// <summary>
        /// Writes the current data to documentFileName with no dialog or prompt, and no check that
        /// a name is set. It then drops the undo/redo history and reloads the same file, with
        /// saveload set to true only for that reload.
        /// </summary>
        private void mmSave_Click(object sender, RoutedEventArgs e)
        {
            SaveTransactions(documentFileName);


            DelUndoRedo();
            saveload = true;
            LoadTransactions();
            saveload = false;

           
        }

		/// <summary>
		/// Saves under a name chosen in a dialog that starts in the current document's folder.
		/// Filter entry 1 saves a regular document and makes it the current one, then reloads it as
		/// mmSave_Click does. Filter entry 2 writes an anonymous copy through SaveTransactionsA and
		/// leaves the current document, title and undo history unchanged.
		/// </summary>
		private void mmSaveAs_Click(object sender, RoutedEventArgs e)
		{
            string title = "Save as...";
            string mask = "MoneyGuard documents";
            string mask1 = "Anonymous documents";

            string destLocale0605 = "";
            string destLocale0601 = "";
            string destLocale0608 = "";

            if (Lang.TryGetValue("0605", out destLocale0605)) { title = destLocale0605; }
            if (Lang.TryGetValue("0601", out destLocale0601)) { mask = destLocale0601; }
            if (Lang.TryGetValue("0608", out destLocale0608)) { mask1 = destLocale0608; }

            Microsoft.Win32.SaveFileDialog save = new Microsoft.Win32.SaveFileDialog();

            // The start folder comes from the current path, unlike the other dialogs, which use
            // the Documents or executable folder.
            save.InitialDirectory = RemoveFileName(documentFileName);

            save.Title = title;

            save.DefaultExt = documentExtension; // Default file extension
            // FilterIndex is 1-based: index 1 is the documentExtension entry and index 2 the
            // anonymousExtension entry, which the checks below rely on.
            save.Filter = mask + " (." + documentExtension + ")|*." + documentExtension + "|" + mask1 + " (." + anonymousExtension + ")|*." + anonymousExtension;

            bool? result = save.ShowDialog();

			if (result == true) // если введено имя файла
			{
                // Regular document: the current document moves to the new path and the title is
                // updated before saving. It is then reloaded from that path with saveload set for
                // the call.
                if (save.FilterIndex == 1) {
                    documentFileName = save.FileName; // получение имени файла из диалогового окна

                    Title = ((documentFileName != "") ? programNameInWindowTitle + " - " + documentFileName + "" + regTextInWindowTitle : programNameInWindowTitle + "" + regTextInWindowTitle);

                    SaveTransactions(documentFileName);

                    DelUndoRedo();
                    saveload = true;
                    LoadTransactions();
                    saveload = false;
                }
						
				
				
				// Anonymous copy: the path stays in a local variable, so documentFileName and the
				// title keep pointing at the current document.
				if (save.FilterIndex == 2) {
					string anonymousFileName = save.FileName; // получение имени файла из диалогового окна
					AnonymousC anonymousC = new AnonymousC();
					anonymousC.Owner = this;
					// AnonymousC is shown modally, owned by this window. Its result is not
					// checked, so SaveTransactionsA runs however the dialog was closed.
					anonymousC.ShowDialog();
					SaveTransactionsA(anonymousFileName);
				}

			}
		}

    }
}
