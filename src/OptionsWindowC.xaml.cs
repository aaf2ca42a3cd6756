/*
 * Runs the program's options dialog: it reads starting values from static fields on MainWindow and
 * writes them back there when Save is clicked. On load it hides the non-pro controls, fills labels
 * from the MainWindow.Lang table, lists the language files in a Languages folder, and reads a
 * comma-separated currency list from Settings\Currencies.dat into defaultCurrencies. The order of
 * defaultCurrencies matches the items of the default-currency combo box. Nearly every input change
 * enables Save, and Window_Loaded disables it last, after its own programmatic changes. Save
 * checks the password pair, sets change flags on MainWindow by comparing old and new values before
 * overwriting them, and raises LanguageFileLoadFromOptWin when a different language file is
 * chosen.
 */
using Microsoft.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace obbevan
{
    public partial class OptionsWindowC : Window
    {
        #region Variables
        /// <summary>
        /// Key prefix for the MainWindow.winSizes entries written in Window_Closing, giving
        /// "OptionsWindowCW" and "OptionsWindowCH".
        /// </summary>
        public string WinName = "OptionsWindowC";

        /// <summary>
        /// Currencies parsed from the settings file. Position N here is the item at index N in
        /// cboxDefCurrency, because LoadCurrenciesToCBox adds them in the same order. The
        /// SelectedIndex lookups in the selection handler and in Save depend on that.
        /// </summary>
        private ObservableCollection<Currency> defaultCurrencies = new ObservableCollection<Currency>();

        /// <summary>
        /// Holds only the bare file name until Window_Loaded prefixes it with the Settings folder
        /// path. LoadRowsFromFile must run after that step.
        /// </summary>
        private string DefaultCurrenciesFileName = "Currencies.dat";
        /// <summary>
        /// Field delimiter for each line of the currency file, used by the splitting loop in
        /// LoadRowsToCurrencies.
        /// </summary>
        private string currSeparator = ",";

        /// <summary>
        /// Non-empty raw lines of the currency file, filled by LoadRowsFromFile and parsed by
        /// LoadRowsToCurrencies.
        /// </summary>
        private List<string> importLines = new List<string>();
        #endregion

        public OptionsWindowC()
        {
            InitializeComponent();
        }

        #region WindowMove
        //click on Close Window button
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //drag window
        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion

        /// <summary>
        /// In the non-pro version, collapses the max-undo and password controls. They keep the
        /// values Window_Loaded assigns, so Save still reads them back unchanged.
        /// </summary>
        private void VersionSetup()
        {
            if (!MainWindow.isProVersion)
            {
                //undo level
                this.tblockMaxUndoLev.Visibility = Visibility.Collapsed;
                this.tboxMaxUndoLevel.Visibility = Visibility.Collapsed;

                //set password
                this.tblockSetPass.Visibility = Visibility.Collapsed;
                this.cboxPassword.Visibility = Visibility.Collapsed;

                this.tblockPass.Visibility = Visibility.Collapsed;
                this.pwbPass.Visibility = Visibility.Collapsed;

                this.tblockConfirm.Visibility = Visibility.Collapsed;
                this.pwbConfirm.Visibility = Visibility.Collapsed;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs first so the hidden controls are already collapsed before any values are loaded
            // into them.
            VersionSetup();

            //system tray - don't ask PW
            this.cboxPWfromSystemTray.Visibility = Visibility.Collapsed;
            
            //set language text
            SetLanguageText();

            //get language files
            LoadLanguages();

            //currencies
            if (!MainWindow.isPortableMode)
            {
                // Installed mode keeps settings in the roaming application-data folder under
                // MainWindow.programFolderName. Portable mode keeps them in a Settings folder
                // beside the executable.
                DefaultCurrenciesFileName = (System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + MainWindow.programFolderName + "\\Settings\\") + DefaultCurrenciesFileName;
            }
            else
            {
                // RemoveFileName strips the executable name from the assembly location. For
                // example, "D:\App\prog.exe" gives "D:\App", which then becomes
                // "D:\App\Settings\Currencies.dat".
                DefaultCurrenciesFileName = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Settings\\" + DefaultCurrenciesFileName;
            }
            //load the rows from file
            LoadRowsFromFile();

            //import rows to CURRENCIES from importLines
            LoadRowsToCurrencies();            
           
            //load Currencies to combobox
            LoadCurrenciesToCBox();

            //load def currency
            SetDefCurrency();

            //set checkbox and num. values according to the program options
            //save document when closing
            this.cboxSaveDataOnExit.IsChecked = MainWindow.AutoSaveOnExit;
            //start with last data  
            this.cboxLoadDataOnStartup.IsChecked = MainWindow.LoadDataOnStartup;
            //max num. of undo operations
            this.tboxMaxUndoLevel.Value = MainWindow.MaxUndoLevel; 
            //display currency code
            this.cboxShowCurrencyCode.IsChecked = MainWindow.ShowCurrencyCode;
            //autobackup days
            this.tboxBackupDays.Value = MainWindow.BackupDays;
            //remainder days
            this.cboxStartRemind.IsChecked = MainWindow.RemindDialog;
            // These value assignments fire the ValueChanged handlers, which enable Save. The last
            // statement of this method disables the button again.
            this.tboxReminderDays.Value = MainWindow.RemindDays;
            //notification - spending rate
            this.cboxStartMLimitNot.IsChecked = MainWindow.MLimitNotification;
            this.tboxSpendingRateNot.Value = MainWindow.SpendingRateforNotification;
            //system tray
            this.cboxPWfromSystemTray.IsChecked = MainWindow.AskPWfromSystemTray;
            this.cboxMintoSystemTray.IsChecked = MainWindow.MintoSystemTray;
            this.cboxStartSystemTray.IsChecked = MainWindow.StartSystemTray;
            this.cboxClosingSystemTray.IsChecked = MainWindow.ClosingSystemTray;
            //autocomplete
            this.cboxAutoCompl.IsChecked = MainWindow.AutocompleteInput;
            //dynamic search
            this.cboxDynSearch.IsChecked = MainWindow.DynamicSearchResults;
            //doc password           
            this.pwbPass.Password = MainWindow.docPW;
            this.pwbConfirm.Password = MainWindow.docPW;
                        
            // A non-empty document password ticks the checkbox, which through cboxPassword_Checked
            // leaves both password boxes enabled. An empty password unticks it and disables both
            // boxes.
            if (MainWindow.docPW != "")
                this.cboxPassword.IsChecked = true;            
            else
            {
                this.cboxPassword.IsChecked = false;
                this.pwbPass.IsEnabled = false;
                this.pwbConfirm.IsEnabled = false;
            }

            //make button unclickable
            this.btnSave.IsEnabled = false;
        }

        //set text from language file
        private void SetLanguageText()
        {
            // Each key is looked up separately. A missing key leaves the text defined in the XAML.
            // outText is reused because TryGetValue always overwrites it.
            string outText = "";

            //set title text
            if (MainWindow.Lang.TryGetValue("0268", out outText))
            {
                //Options - hard code                 
                tblockWinTitle.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2001", out outText))
            {
                //Program Settings
                this.tiProgram.Header = outText;
            }

            if (MainWindow.Lang.TryGetValue("2003", out outText))
            {
                //Display Currency Code instead of Currency Symbol
                this.cboxShowCurrencyCode.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2005", out outText))
            {
                //Max Undo Level
                this.tblockMaxUndoLev.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2006", out outText))
            {
                //Automatic Document Backup (When Saving)
                this.tblockSaveBackupDay.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2007", out outText))
            {
                // No fallback comment exists for key 2007. Its text goes to tblockSaveWinSize when
                // the key is present.
                this.tblockSaveWinSize.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2008", out outText))
            {
                //Save Document After Exit
                this.cboxSaveDataOnExit.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2009", out outText))
            {
                //Load Document when Start
                this.cboxLoadDataOnStartup.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2018", out outText))
            {
                //Remind me to save at program exit if...
                this.cboxStartRemind.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2019", out outText))
            {
                //there are no operations in the last x days  
                this.tblockReminderDays.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2028", out outText))
            {
                // Give me notification if this month spending rate is more than
                this.cboxStartMLimitNot.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2029", out outText))
            {
                // % of monthly spending limit.
                this.tblockReminderMSpendingLimits.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2002", out outText))
            {
                //Document Settings
                this.tiDocument.Header = outText;
            }

            if (MainWindow.Lang.TryGetValue("2010", out outText))
            {
                //Default Currency
                this.tblockDefCurr.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2011", out outText))
            {
                //Decimal Digits
                this.tblockDecDig.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2012", out outText))
            {
                //Protect document with password
                this.cboxPassword.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2013", out outText))
            {
                //Password
                this.tblockPass.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2014", out outText))
            {
                //Confirmation
                this.tblockConfirm.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("0105", out outText))
            {
                //Save
                this.tblockSaveBtn.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("0104", out outText))
            {
                //Cancel
                this.tblockCancelBtn.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2016", out outText))
            {
                //Language
                this.tblockLanguage.Text = outText;
            }

            if (MainWindow.Lang.TryGetValue("2021", out outText))
            {
                //Minimalize to System Tray
                this.cboxMintoSystemTray.Content= outText;
            }

            if (MainWindow.Lang.TryGetValue("2022", out outText))
            {
                //Enable System Tray at Program Start
                this.cboxStartSystemTray.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2023", out outText))
            {
                //Enable the option to close the program to the System Tray
                this.cboxClosingSystemTray.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2024", out outText))
            {
                //When clicking system tray icon ask for the password
                this.cboxPWfromSystemTray.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2025", out outText))
            {
                //Autocomplete user defined texts
                this.cboxAutoCompl.Content = outText;
            }

            if (MainWindow.Lang.TryGetValue("2026", out outText))
            {
                //Use dynamic search results at reports
                this.cboxDynSearch.Content = outText;
            }
        }

        /// <summary>
        /// Fills cboxLanguage with the base names of the *.txt files in the Languages folder and
        /// selects the current one. Any exception, such as a missing folder, is swallowed and
        /// leaves the combo box as it was.
        /// </summary>
        private void LoadLanguages()
        {
            try
            {
                string directoryPath = "";

                if (!MainWindow.isPortableMode)
                {
                    // Same installed versus portable folder choice as for the currency file, but
                    // pointing at Languages.
                    directoryPath = (System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + MainWindow.programFolderName + "\\Languages\\");
                }
                else
                {
                    directoryPath = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Languages\\";
                }

                // GetFiles throws when the folder does not exist. The catch below then skips the
                // Clear and the fill.
                string[] fileNames = System.IO.Directory.GetFiles(directoryPath, "*.txt");
                
                this.cboxLanguage.Items.Clear();

                foreach (string fileName in fileNames)
                {                    
                    // The file name is reduced to its bare name. For example,
                    // "...\Languages\English.txt" becomes "English", so the item matches what Save
                    // appends ".txt" to.
                    this.cboxLanguage.Items.Add(RemoveExtension(RemovePath(fileName)));
                }

                //selected row
                this.cboxLanguage.SelectedValue = RemoveExtension(RemovePath(MainWindow.LanguageFile));
            }
            catch
            { }
        }

        //load default currency values
        //from Currencies.dat
        private void LoadRowsFromFile()
        {
            //message
            string fileAccEN1 = "Unable to access the";
            string fileAccEN2 = "file. Please reinstall the program.";
            string fileAccDB = "Unable to access to the default currency data file. Please reinstall the program.";
            string outTitleText = "Warning";

            string outText = "";

            string outFileText = "";
            string outDbText = "";
            string outWarningText = "";

            // The English defaults above apply only when the language table lacks the key. The
            // first message is split in two so that the file path can be placed between its
            // halves, as in the call at 396.
            if (MainWindow.Lang.TryGetValue("1735", out outText))
            {
                //Unable to access the
                fileAccEN1 = outText;
            }

            if (MainWindow.Lang.TryGetValue("1736", out outFileText))
            {
                //file. Please reinstall the program."
                fileAccEN2 = outFileText;
            }

            if (MainWindow.Lang.TryGetValue("1915", out outDbText))
            {
                //Unable to access to the default currency data file. Please reinstall the program.
                fileAccDB = outDbText;
            }

            if (MainWindow.Lang.TryGetValue("9800", out outWarningText))
            {
                //Warning
                outTitleText = outWarningText;
            }
            //---------------------------------

            //error var for leave the window
            bool error = false;

            // Cleared first so that a repeated load, or a failed read, leaves no lines from an
            // earlier read.
            importLines.Clear();

            //line read from the file
            string importline = "";

            //select file
            if (!File.Exists(DefaultCurrenciesFileName))
            {
                // Warns that the file is missing and marks the error. The window is then closed
                // below, and importLines stays empty.
                Microsoft.Windows.Controls.MessageBox.Show(fileAccEN1 + " " + DefaultCurrenciesFileName + " " + fileAccEN2, outTitleText, MessageBoxButton.OK, MessageBoxImage.Warning);
                error = true;
            }
            else
            {
                // The outer try covers opening the file. Any failure there, or any read error not
                // caught inside, shows the database warning.
                try
                {
                    //open file
                    using (StreamReader inputfile = new StreamReader(File.Open(DefaultCurrenciesFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), System.Text.Encoding.Default))
                    {
                        // ReadLine returns null at the end of the file, so the loop ends through
                        // the null check. The EndOfStreamException handler only absorbs that
                        // exception if it occurs.
                        try
                        {
                            while (true)
                            {
                                //read lines
                                importline = inputfile.ReadLine();

                                if (importline == null)
                                    break;

                                // Blank lines are dropped here. As a result, row ids in
                                // LoadRowsToCurrencies count only the non-empty lines.
                                if (importline != "")
                                    importLines.Add(importline);
                            }
                        }
                        catch (EndOfStreamException)
                        { }
                    }
                }
                catch
                {
                    Microsoft.Windows.Controls.MessageBox.Show(fileAccDB, outTitleText, MessageBoxButton.OK, MessageBoxImage.Warning);
                    error = true;
                }

            }

            //leave the window
            if (error)
            {
                // Close is called from inside Window_Loaded. The remaining load steps still run
                // after it returns, working on an empty importLines, so no currencies are listed.
                this.Close();
            }
        }
        
        /// <summary>
        /// Splits each stored line on commas and keeps only lines with exactly four fields whose
        /// first two are non-empty. For example, "Euro,EUR,2,1" gives the four words "Euro", "EUR",
        /// "2", "1".
        /// </summary>
        private void LoadRowsToCurrencies()
        {            
            defaultCurrencies.Clear();

            // Starts at -1 so that the increment at the top of the loop gives the first line id 0.
            // Rejected lines still use up an id.
            int id = -1; //the first row is 0

            foreach (string line in importLines)
            {
                id++; //row Id

                string line_ = line;

                List<string> words = new List<string>();
                words.Clear();

                while (true)
                {
                    //the row is not empty
                    int sIndex = line_.IndexOf(currSeparator);
                    // With no separator left, the rest of the line is the last field. A trailing
                    // comma therefore produces an empty last field, and "a,,b" yields "a", "",
                    // "b".
                    if (sIndex == -1)
                    {
                        words.Add(line_); //last word                        
                        break;
                    }
                    words.Add(line_.Substring(0, sIndex));//first word
                    // Drops the field and its separator. For "Euro,EUR,2,1" this leaves "EUR,2,1"
                    // for the next pass.
                    line_ = line_.Remove(0, sIndex + 1);
                }

                //Id must be first, the row must not be empty
                if (words.Count == 4 && words[0] != "" && words[1] != "")
                {
                    // Convert.ToByte throws when the id exceeds 255 or a numeric field is not a
                    // whole number from 0 to 255. The empty catch skips such a line.
                    try
                    {
                        defaultCurrencies.Add(new Currency(Convert.ToByte(id), words[0], words[1], Convert.ToByte(words[2]), Convert.ToByte(words[3]), 0));                        
                    }
                    catch { }
                }
            }
        }

        private void LoadCurrenciesToCBox()
        {
            //clear comboboxes
            cboxDefCurrency.Items.Clear();

            //bind combobox with currencies
            foreach (Currency c in defaultCurrencies)
            {
                // The display string has the form "Name (Code)". SetDefCurrency builds the same
                // form, so its value matches one of these items.
                this.cboxDefCurrency.Items.Add(c.Name + " (" + c.Code + ")");
            }
        }

        /// <summary>
        /// Selects the document's current currency in the combo box by its "Name (Code)" text, then
        /// shows the document's decimal digits. Nothing happens when MainWindow.Currencies is
        /// empty.
        /// </summary>
        private void SetDefCurrency()
        {
            if (MainWindow.Currencies.Count != 0)
            {
                cboxDefCurrency.SelectedValue = (MainWindow.Currencies[0].Name + " (" + MainWindow.Currencies[0].Code + ")");

                // Assigned after the selection on purpose. Setting SelectedValue runs
                // cboxDefCurrency_SelectionChanged, which loads the file's default digits, and
                // this line puts the document's own value back over them.
                this.tboxDecimal.Value = MainWindow.Currencies[0].Dec;
            }
        }

        //close the window
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shows the default decimal digits of the newly chosen currency, taken from the currency
        /// file through the index that defaultCurrencies and the combo box share.
        /// </summary>
        private void cboxDefCurrency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.btnSave.IsEnabled = true;

            //write dec digit
            if (this.cboxDefCurrency.SelectedIndex != -1)
            {
                this.tboxDecimal.Value = (int)defaultCurrencies[cboxDefCurrency.SelectedIndex].Dec;
            }
        }
        //save and close the window
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //pw needed
            string pwMismatchText = "Password doesn't match confirmation.";

            string warningText = "Warning";

            string outText = "";
            string outWarningText = "";

            // Password, then currency, then the other settings are processed in that order. The
            // mismatch check returns before any MainWindow value is touched, so a rejected save
            // changes nothing.
            if (MainWindow.Lang.TryGetValue("2015", out outText))
            {
                //Password doesn't match confirmation.
                pwMismatchText = outText;
            }

            if (MainWindow.Lang.TryGetValue("9800", out outWarningText))
            {
                //Warning
                warningText = outWarningText;
            }

            // The two password fields are compared only when protection is ticked. Unticked,
            // whatever they contain is ignored.
            if (this.cboxPassword.IsChecked == true && this.pwbPass.Password != this.pwbConfirm.Password)
            {
                Microsoft.Windows.Controls.MessageBox.Show(pwMismatchText, warningText, MessageBoxButton.OK, MessageBoxImage.Warning);
                
                return;
            }
           
            //from file - ComboBox Currency - currency name and dec
            //change the currency
            if (this.cboxDefCurrency.SelectedIndex != -1 && MainWindow.Currencies.Count != 0 && (MainWindow.Currencies[0].Name != defaultCurrencies[cboxDefCurrency.SelectedIndex].Name || MainWindow.Currencies[0].Dec != Convert.ToByte(this.tboxDecimal.Value)))
            {
                MainWindow.IsCurrChange = true;
            }

            //show currency code instead of symbol
            if (MainWindow.ShowCurrencyCode != this.cboxShowCurrencyCode.IsChecked)
            {
                MainWindow.ChangeShowCurrencyCode = true;
            }

            //! refresh reminded dates
            if (MainWindow.RemindDays != Convert.ToInt32(this.tboxReminderDays.Value))
            {
                //refresh calendar balances for remind days (reminder days)
                MainWindow.IsBalOnCalendarChange = true;
            }

            //undo level changed
            if (MainWindow.MaxUndoLevel != this.tboxMaxUndoLevel.Value)
            {
                //remove the AllDataRedo
                MainWindow.AllDataForRedo.Clear();
                MainWindow.IsRedoClear = true;

                //max undo steps is smaller than the undo count - remove unnecessary elements
                if (this.tboxMaxUndoLevel.Value < MainWindow.AllDataForUndo.Count)
                {
                    // Keeps the first N entries of the undo list. For example, with a limit of 5
                    // and 8 entries, RemoveRange(5, 3) removes indices 5 to 7.
                    MainWindow.AllDataForUndo.RemoveRange(Convert.ToInt32(this.tboxMaxUndoLevel.Value), Convert.ToInt32(MainWindow.AllDataForUndo.Count - this.tboxMaxUndoLevel.Value));
                }
            }            

            //set Default currency from combobox selection            
            if (this.cboxDefCurrency.SelectedIndex != -1)
            {
                MainWindow.Currencies.Clear();
                // The document's currency list is replaced by a single entry with id 0, built from
                // the chosen currency's name and code and the decimal digits in the dialog.
                // OptDefCurrency 0 then refers to it. A document save is requested whenever any
                // currency is selected, even when it is unchanged.
                MainWindow.Currencies.Add(new Currency(0, defaultCurrencies[cboxDefCurrency.SelectedIndex].Name, defaultCurrencies[cboxDefCurrency.SelectedIndex].Code, Convert.ToByte(this.tboxDecimal.Value), 0, 0));
                //set default currency in program
                MainWindow.OptDefCurrency = 0;
                MainWindow.NeedDocumentSave = true;
            }
          
            //------------------------------------------------------------------------------------------------------

            //read the settings from the form
            MainWindow.AutoSaveOnExit = this.cboxSaveDataOnExit.IsChecked == true;
            MainWindow.LoadDataOnStartup = this.cboxLoadDataOnStartup.IsChecked == true;
            // The undo limit must be a whole number from 0 to 255, otherwise Convert.ToByte
            // throws.
            MainWindow.MaxUndoLevel = Convert.ToByte(this.tboxMaxUndoLevel.Value);
            MainWindow.ShowCurrencyCode = this.cboxShowCurrencyCode.IsChecked == true;
            MainWindow.BackupDays = Convert.ToInt32(this.tboxBackupDays.Value);
            MainWindow.RemindDialog = this.cboxStartRemind.IsChecked == true;
            MainWindow.RemindDays = Convert.ToInt32(this.tboxReminderDays.Value);
            MainWindow.MLimitNotification = this.cboxStartMLimitNot.IsChecked == true;
            MainWindow.SpendingRateforNotification = Convert.ToInt32(this.tboxSpendingRateNot.Value);
            MainWindow.AskPWfromSystemTray = this.cboxPWfromSystemTray.IsChecked == true;
            MainWindow.MintoSystemTray = this.cboxMintoSystemTray.IsChecked == true;
            MainWindow.StartSystemTray = this.cboxStartSystemTray.IsChecked == true;
            MainWindow.ClosingSystemTray = this.cboxClosingSystemTray.IsChecked == true;
            MainWindow.AutocompleteInput = this.cboxAutoCompl.IsChecked == true;
            MainWindow.DynamicSearchResults = this.cboxDynSearch.IsChecked == true;

            //docPW - remove pw
            if ((MainWindow.docPW != "") && (this.cboxPassword.IsChecked == false))
            {
                //remove doc pw
                MainWindow.docPW = "";

                //set the variable for saving doc
                MainWindow.NeedDocumentSave = true;
            }

            //add new doc pw
            if (this.cboxPassword.IsChecked == true)
            {
                MainWindow.docPW = this.pwbPass.Password;

                MainWindow.NeedDocumentSave = true;
            }

            //------------------------------------------------------------------------------------------------------

            //save language file

            string DefaultLanguagesPath = "";

            // Rebuilds the same Languages folder path that LoadLanguages read, so the selected
            // base name can be turned back into a full file path.
            if (!MainWindow.isPortableMode)
            {
                DefaultLanguagesPath = (System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + MainWindow.programFolderName + "\\Languages\\");
            }
            else
            {
                DefaultLanguagesPath = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Languages\\";
            }

            //load languages
            //set language text
            //write texts to combobox
            if (this.cboxLanguage.SelectedValue != null && MainWindow.LanguageFile != DefaultLanguagesPath + this.cboxLanguage.SelectedValue.ToString() + ".txt")
            {
                //clear language table
                MainWindow.Lang.Clear();

                MainWindow.LanguageFile = DefaultLanguagesPath + this.cboxLanguage.SelectedValue.ToString() + ".txt";

                //raise event
                if (LanguageFileLoadFromOptWin != null)
                    LanguageFileLoadFromOptWin(this);
            }

            // Closing runs Window_Closing, which stores the window size.
            this.Close();

        }

        /// <summary>
        /// Follows the checkbox so that the password boxes can only be edited while protection is
        /// ticked. These handlers also fire when Window_Loaded sets IsChecked.
        /// </summary>
        private void cboxPassword_Checked(object sender, RoutedEventArgs e)
        {
            this.pwbPass.IsEnabled = true;
            this.pwbConfirm.IsEnabled = true;            
        }

        private void cboxPassword_Unchecked(object sender, RoutedEventArgs e)
        {
            this.pwbPass.IsEnabled = false;
            this.pwbConfirm.IsEnabled = false;
        }

        #region Delegate
        /// <summary>
        /// Signature of the event raised after Save changes MainWindow.LanguageFile. The dialog
        /// passes itself as the sender.
        /// </summary>
        public delegate void LanguageFileLoadHandler(OptionsWindowC sender);

        public event LanguageFileLoadHandler LanguageFileLoadFromOptWin;
        #endregion

        /// <summary>
        /// Returns the text after the last backslash. For example, "C:\L\English.txt" gives
        /// "English.txt", and a name with no backslash is returned unchanged.
        /// </summary>
        private string RemovePath(string FileName)
        {
            string outputDir = "";

            int slashIndex = FileName.LastIndexOf('\\');

            if (slashIndex != -1)
            {
                outputDir = FileName.Remove(slashIndex, FileName.Length - slashIndex);
                // Only this assignment reaches the return value.
                outputDir = FileName.Remove(0, slashIndex + 1);
            }
            else
            {
                outputDir = FileName;
            }

            return outputDir;
        }

        //delete behind [\]
        private string RemoveFileName(string FileName)
        {
            string outputDir = "";

            int slashIndex = FileName.LastIndexOf('\\');

            if (slashIndex != -1)
            {
                outputDir = FileName.Remove(slashIndex, FileName.Length - slashIndex);
            }

            return outputDir;
        }

        //delete behind [.]
        private string RemoveExtension(string FileName)
        {
            string outputDir = "";

            int slashIndex = FileName.LastIndexOf('.');

            if (slashIndex != -1)
            {
                outputDir = FileName.Remove(slashIndex, FileName.Length - slashIndex);
            }
            else
            {
                outputDir = FileName;
            }

            return outputDir;
        }

        private void cboxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        /// <summary>
        /// Stores the size only while the window is in its normal state, so a maximized or
        /// minimized size is never saved. Both keys are removed first so that Add inserts fresh
        /// entries rather than colliding with ones stored on an earlier close.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //save window sizes            
            if (this.WindowState == WindowState.Normal)
            {
                MainWindow.winSizes.Remove(this.WinName + "W");
                MainWindow.winSizes.Remove(this.WinName + "H");

                MainWindow.winSizes.Add(this.WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(this.WinName + "H", this.ActualHeight);
            }
        }

        /// <summary>
        /// The numeric boxes enable Save both on key presses and on value changes, so typing is
        /// noticed before the value is committed.
        /// </summary>
        private void tboxMaxUndoLevel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;     
        }

        private void tboxBackupDays_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void tboxReminderDays_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true; 
        }

        private void tboxDecimal_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void pwbPass_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void pwbConfirm_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        //window size - alt -
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key while Alt is held, so this reacts to Alt+minus. Each press
            // divides both dimensions by 1.1. For example, 550 by 440 becomes 500 by 400.
            if (e.SystemKey == System.Windows.Input.Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }

        private void cboxShowCurrencyCode_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        /// <summary>
        /// Also fires for the assignment in Window_Loaded, which is why that method disables Save
        /// at its end.
        /// </summary>
        private void tboxMaxUndoLevel_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void tboxBackupDays_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void cboxSaveDataOnExit_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void cboxLoadDataOnStartup_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true; 
        }

        private void cboxAutoCompl_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true; 
        }

        private void cboxDynSearch_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxStartRemind_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void cboxStartMLimitNot_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true; 
        }

        private void tboxReminderDays_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void cboxMintoSystemTray_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void cboxStartSystemTray_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void cboxPWfromSystemTray_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        /// <summary>
        /// Also fires when cboxDefCurrency_SelectionChanged or SetDefCurrency writes the decimal
        /// digits.
        /// </summary>
        private void tboxDecimal_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void cboxPassword_Click(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        private void tboxSpendingRateNot_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        /// <summary>
        /// Enables Save once the spending-rate percentage is changed. The value is only stored in
        /// MainWindow by btnSave_Click.
        /// </summary>
        private void tboxSpendingRateNot_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }
    }
}
