/*
 * Lets the user pick a language file from a Languages folder and then rebuilds the shared
 * MainWindow lists of currencies, accounts, transaction categories and event categories with names
 * taken from that file. When the window loads, its own labels come from MainWindow.Lang and the
 * combo box is filled with the names of the .txt files found. On OK, btnOK_Click sets
 * LanguageFile, LoadLanguageElements parses the file into LangNew, and the Fill methods clear each
 * shared collection and refill it, using the English default for any id missing from LangNew.
 * LangNew must be loaded before the Fill methods run, because they only read it.
 */
using Microsoft.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MessageBox = Microsoft.Windows.Controls.MessageBox;

namespace obbevan
{
    public partial class CatLanguageC : Window
    {
        /// <summary>
        /// Set while either Alt key is held so that Window_PreviewKeyDown can recognise Alt+F4;
        /// Window_PreviewKeyUp clears it when Alt is released.
        /// </summary>
        private bool AltDown = false;
        /// <summary>
        /// Maps each id from the chosen language file to its text. LoadLanguageElements fills it
        /// and the Fill methods read it. It is separate from MainWindow.Lang, which supplies this
        /// window's own labels.
        /// </summary>
        private Dictionary<string, string> LangNew = new Dictionary<string, string>();
        /// <summary>
        /// Full path of the chosen language file. btnOK_Click sets it just before
        /// LoadLanguageElements opens it.
        /// </summary>
        private string LanguageFile;

        public CatLanguageC()
        {
            this.InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// The labels are set before the file list is loaded, so the window's texts still appear
        /// even if listing the folder fails.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetLanguageText();
            this.LoadLanguages();
        }

        private void SetLanguageText()
        {
            string str = "";
            // TryGetValue leaves the assignment unrun when the id is absent, so each label keeps
            // its XAML text in that case.
            if (MainWindow.Lang.TryGetValue("0610", out str)) { this.WinTitle.Text = str; }
            if (MainWindow.Lang.TryGetValue("2016", out str)) { this.tblockLanguage.Text = str; }
            if (MainWindow.Lang.TryGetValue("0102", out str)) { this.tblockOKBtn.Text = str; }
        }

        /// <summary>
        /// Fills the combo box with every .txt file in the languages folder and preselects the
        /// current language. Any exception, such as a missing folder, is swallowed, which can leave
        /// the list empty or half filled.
        /// </summary>
        private void LoadLanguages()
        {
            try
            {
                string sDirName = "";
                if (!MainWindow.isPortableMode) {
                    // In installed mode the folder is AppData\programFolderName\Languages\. In
                    // portable mode it is a Languages folder beside the running assembly.
                    // RemoveFileName drops the trailing backslash, which is why one is added back
                    // here.
                    sDirName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + MainWindow.programFolderName + "\\Languages\\";
                }
                else {
                    sDirName = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Languages\\";
                }
                string[] languages = Directory.GetFiles(sDirName, "*.txt");
                this.cboxLanguage.Items.Clear();
                foreach (var item in languages)
                {
                    // Entries are bare names, for example "C:\App\Languages\English.txt" becomes
                    // "English.txt" through RemovePath and then "English" through RemoveExtension.
                    // btnOK_Click later rebuilds the path from this name.
                    this.cboxLanguage.Items.Add(RemoveExtension(RemovePath(item)));
                }
                // The current language file name is cut down in the same way, so it can match one
                // of the entries added above.
                this.cboxLanguage.SelectedValue = RemoveExtension(RemovePath(MainWindow.LanguageFile));
            }
            catch { }
        }

        /// <summary>
        /// Alt+F4 arrives as a system key, so SystemKey is checked rather than Key. Marking it
        /// handled while Alt is down keeps the shortcut from closing the window, so the user has to
        /// leave through the close button or OK.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                this.AltDown = true;
            }
            else if (e.SystemKey == Key.F4 && this.AltDown== true)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clearing the flag on Alt release means a later F4 pressed alone is no longer blocked.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                this.AltDown = false;
            }
        }

        /// <summary>
        /// Returns the text after the last backslash, e.g. "C:\Lang\English.txt" has its last
        /// backslash at index 7, so the first 8 characters are removed, leaving "English.txt". Only
        /// '\' is searched for, so a name that only has '/' comes back unchanged.
        /// </summary>
        private string RemovePath(string FileName)
        {
            string recortado = "";

            // Supongamos que tenemos comonombre de fichero completo: "codes/crosswords/1a.gif"
            // debemos obtener únicamente: "1a.gif"
            int posicion = FileName.LastIndexOf('\\'); // el índice de la última barra "/"
            if (posicion != -1) // si podemos encontrar la última barra
            {
                recortado = FileName.Remove(posicion, FileName.Length - posicion); // remove end
                recortado = FileName.Remove(0, posicion + 1); // remove begin
            }
            else {
                recortado = FileName;
            }
            return recortado;
        }

        /// <summary>
        /// Returns everything before the last backslash, without that backslash, e.g.
        /// "C:\App\prog.exe" gives "C:\App". A name without any backslash gives an empty string, so
        /// the Languages path would then start at "\Languages\".
        /// </summary>
        private string RemoveFileName(string FileName)
        {
            string recortado = "";

            // Supongamos que tenemos comonombre de fichero completo: "codes/crosswords/1a.gif"
            // debemos obtener únicamente: "codes/crosswords"
            int posicion = FileName.LastIndexOf('\\'); // el índice de la última barra "/"
            if (posicion != -1) // si podemos encontrar la última barra
            {
                recortado = FileName.Remove(posicion, FileName.Length - posicion); // remove end
            }
            return recortado;
        }

        /// <summary>
        /// Cuts from the last dot to the end, so "my.lang.txt" gives "my.lang" and a name with no
        /// dot comes back whole. Callers strip the folder first, so a dot in a folder name is never
        /// the one found.
        /// </summary>
        private string RemoveExtension(string FileName)
        {
            string recortado = "";

            // Supongamos que tenemos comonombre de fichero completo: "codes/crosswords/1a.gif"
            // debemos obtener únicamente: "1a"
            int posicion = FileName.LastIndexOf('.'); // el índice del último punto "."
            if (posicion != -1) // si podemos encontrar el punto para la extensión
            {
                recortado = FileName.Remove(posicion, FileName.Length - posicion); // remove extension
            }
            else
            {
                recortado = FileName;
            }
            return recortado;
        }

        /// <summary>
        /// Parses the language file in two passes. The first keeps each line that is not blank and
        /// not a comment, with its whitespace normalised. The second splits each kept line into an
        /// id (the text before the first space) and a value (the text between the first and the
        /// last double quote), and adds the pair to LangNew.
        /// </summary>
        private void LoadLanguageElements()
        {
            LangNew.Clear();
            List<string> strLangData = new List<string>();
            strLangData.Clear();
            string sLine = "";
            char[] charsToTrim = { ' ', '\t' };
            int space = -1;
            int quote = -1;
            int quote2 = -1;
            int numLinea = 0;

            // TXT language file is read
            if (! System.IO.File.Exists(LanguageFile))
            {
                string sTxtW = "Unable to access the language file. Please reinstall the program.";
                string sTitleW = "Warning";
                string sTxt = "";
                string sTitle = "";
                if (LangNew.TryGetValue("0502", out sTxt)) { sTxtW = sTxt; }
                if (LangNew.TryGetValue("9800", out sTitle)) { sTitleW = sTitle; }
                MessageBox.Show(sTxtW, sTitleW, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                try
                {
                    // The file is opened read-only with FileShare.Read so that other readers may
                    // have it open at the same time, and it is decoded as UTF-8.
                    using (StreamReader lfile = new StreamReader(System.IO.File.Open(LanguageFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read), System.Text.Encoding.UTF8))
                    {
                        try
                        {
                            while ((sLine = lfile.ReadLine()) != null)
                            {
                                if (sLine != "")
                                {
                                    // A line made only of spaces and tabs has nothing left after
                                    // these removals, so it is skipped like an empty one.
                                    if (sLine.Replace(" ", "").Replace("\r", "").Replace("\n", "").Replace("\t", "") != "")
                                    {
                                        if (sLine.Length > 0)
                                        {
                                            // A ';' in the first column marks a comment. Because
                                            // the raw line is tested, a ';' that follows leading
                                            // whitespace does not mark a comment.
                                            if (sLine[0] == ';') { continue; }
                                        }
                                        // Every run of whitespace becomes a single space,
                                        // including runs inside the quoted text, e.g. `0102   "O
                                        // K"` is stored as `0102 "O K"`. Trimming then removes the
                                        // ends so that the first space found later follows the id.
                                        strLangData.Add(System.Text.RegularExpressions.Regex.Replace(sLine, @"\s+", " ").Trim(charsToTrim));
                                    }
                                }
                            }
                        }
                        catch (EndOfStreamException) //Informa del fin del fichero
                        { }
                    }
                }
                catch
                {
                    // Any failure while opening or reading shows this fixed English warning. The
                    // lines read so far stay in strLangData and are still parsed below.
                    MessageBox.Show("Unable to access the language file. Please reinstall the program.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            
            // CREATION OF THE NEW DICTIONARY OF LANGUAGE
            // Generated from a text file, which can be found in the folder "Languages/"

            space = -1;
            quote = -1;
            quote2 = -1;
            numLinea = 0;
            foreach (var item in strLangData)
            {
                numLinea++;

                // Extract refid of the language element
                space = item.IndexOf(' ');

                // Extract data of the language element
                quote = item.IndexOf('\"');
                quote2 = item.LastIndexOf('\"');
                // A line is used only if it has a space and two distinct quote marks. A line with
                // a single quote or no space is skipped without any message.
                if (space != -1 && quote != -1 && quote2 != -1 && quote != quote2)
                {
                    // EXTRACT DATA OF THE LANGUAGE ELEMENT

                    // Extract the data of the language element
                    string sData = item.Remove(0, quote + 1);
                    // Example: for `2016 "Language"`, space is 4 and quote is 5. sData is
                    // `Language"`, its last quote is at 8, so the value is "Language" and the key
                    // is "2016". Since the last quote is used, inner quotes stay in the value: `7
                    // "say "hi""` gives `say "hi"`.
                    quote2 = sData.LastIndexOf('\"');
                    try
                    {
                        // Dictionary.Add throws ArgumentException on a repeated key. The first
                        // value is kept, and each repeat raises its own warning naming the id.
                        LangNew.Add(item.Remove(space, item.Length - space), sData.Remove(quote2, sData.Length - quote2));
                    }
                    catch (ArgumentException)
                    {
                        string sTxtW = "Error in language file (duplicated id "+item.Remove(space, item.Length - space)+").";
                        string sTitleW = "Warning";
                        string sTxt = "";
                        // The title is localised only if id 9800 appeared earlier in the file,
                        // because LangNew is still being built at this point.
                        if (LangNew.TryGetValue("9800", out sTxt)) { sTitleW = sTxt; }
                        MessageBox.Show(sTxtW, sTitleW, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the shared currency list with one fixed entry. This is the only Fill method
        /// that takes no text from LangNew.
        /// </summary>
        public void FillPredefinedCurrencies()
        {
            MainWindow.Currencies.Clear();
            MainWindow.Currencies.Add(new Currency(3, "United States dollar", "USD", 2, 0, 1)); // United States dollar.
        }
        /// <summary>
        /// Clears the shared accounts and adds four, numbered 0 to 3, whose names come from ids
        /// 13000 to 13003 or fall back to English. Each one gets zero decimal amounts and today's
        /// date.
        /// </summary>
        public void FillPredefinedAccounts()
        {
            MainWindow.Accounts.Clear();
            string data = "Cash";
            string data2 = "";
            if (LangNew.TryGetValue("13000", out data2)) { data = data2; }
            MainWindow.Accounts.Add(new Account(0, data, "", "", 0.00M, 0.00M, DateTime.Today, "", null, null));
            data = "Credit card";
            if (LangNew.TryGetValue("13001", out data2)) { data = data2; }
            MainWindow.Accounts.Add(new Account(1, data, "", "", 0.00M, 0.00M, DateTime.Today, "", null, null));
            data = "Savings";
            if (LangNew.TryGetValue("13002", out data2)) { data = data2; }
            MainWindow.Accounts.Add(new Account(2, data, "", "", 0.00M, 0.00M, DateTime.Today, "", null, null));
            data = "Other";
            if (LangNew.TryGetValue("13003", out data2)) { data = data2; }
            MainWindow.Accounts.Add(new Account(3, data, "", "", 0.00M, 0.00M, DateTime.Today, "", null, null));
        }

        /// <summary>
        /// Rebuilds the transaction category list. The second argument runs from 1 to 81. The third
        /// argument is 0 for a heading and otherwise repeats the second argument of the heading the
        /// entry sits under, e.g. Federal (2) gives 1, which is Taxes. Heading ids in the language
        /// file step by 20 from 11000, and their entries take the next ids up.
        /// </summary>
        public void FillPredefinedCategories()
        {
            MainWindow.TransCategories.Clear();

            // Taxes
            string data = "Taxes";
            string data2 = "";
            if (LangNew.TryGetValue("11000", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 1, 0, data));
            data = "Federal";
            if (LangNew.TryGetValue("11001", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 2, 1, data));
            data = "Medicare";
            if (LangNew.TryGetValue("11002", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 3, 1, data));
            data = "Social security";
            if (LangNew.TryGetValue("11003", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 4, 1, data));
            data = "State and local";
            if (LangNew.TryGetValue("11004", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 5, 1, data));

            // Property tax
            data = "Property Tax";
            if (LangNew.TryGetValue("11020", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 6, 0, data));
            data = "Automobile";
            if (LangNew.TryGetValue("11021", out data2)) { data = data2; }
            // "Automobile" names three entries (7 here, 27 and 64). Only the third argument tells
            // them apart, and it links each one to its heading.
            MainWindow.TransCategories.Add(new TransCat(1, 7, 6, data));
            data = "House";
            if (LangNew.TryGetValue("11022", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 8, 6, data));
            data = "Trailer";
            if (LangNew.TryGetValue("11023", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 9, 6, data));

            // Housing
            data = "Housing";
            if (LangNew.TryGetValue("11040", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 10, 0, data));
            data = "Appliances";
            if (LangNew.TryGetValue("11041", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 11, 10, data));
            data = "Furniture";
            if (LangNew.TryGetValue("11042", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 12, 10, data));
            data = "Home association dues";
            if (LangNew.TryGetValue("11043", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 13, 10, data));
            data = "Improvements";
            if (LangNew.TryGetValue("11044", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 14, 10, data));
            data = "Maintenance";
            if (LangNew.TryGetValue("11045", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 15, 10, data));
            data = "Mortgage";
            if (LangNew.TryGetValue("11046", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 16, 10, data));
            data = "Rent payment";
            if (LangNew.TryGetValue("11047", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 17, 10, data));

            // Utilities
            data = "Utilities";
            if (LangNew.TryGetValue("11060", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 18, 0, data));
            data = "Cable TV";
            if (LangNew.TryGetValue("11061", out data2)) { data = data2; }
            // Every Utilities entry takes 18 as its third argument, which is the second argument
            // of the Utilities heading just above.
            MainWindow.TransCategories.Add(new TransCat(1, 19, 18, data));
            data = "Electric";
            if (LangNew.TryGetValue("11062", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 20, 18, data));
            data = "Garbage";
            if (LangNew.TryGetValue("11063", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 21, 18, data));
            data = "Gas";
            if (LangNew.TryGetValue("11064", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 22, 18, data));
            data = "Internet";
            if (LangNew.TryGetValue("11065", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 23, 18, data));
            data = "Phones";
            if (LangNew.TryGetValue("11066", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 24, 18, data));
            data = "Water";
            if (LangNew.TryGetValue("11067", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 25, 18, data));
            data = "Other";
            if (LangNew.TryGetValue("11068", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 26, 18, data));

            // Transport
            data = "Automobile";
            if (LangNew.TryGetValue("11080", out data2)) { data = data2; }
            // The Transport block is headed by the text "Automobile" (id 11080) rather than
            // "Transport", and its entries point back to it with 27.
            MainWindow.TransCategories.Add(new TransCat(1, 27, 0, data));
            data = "Monthly payment";
            if (LangNew.TryGetValue("11081", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 28, 27, data));
            data = "Operating expenses";
            if (LangNew.TryGetValue("11082", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 29, 27, data));
            data = "Maintenance";
            if (LangNew.TryGetValue("11083", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 30, 27, data));
            data = "Tolls and parking";
            if (LangNew.TryGetValue("11084", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 31, 27, data));

            // Food
            data = "Food";
            if (LangNew.TryGetValue("11100", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 32, 0, data));
            data = "Dining out";
            if (LangNew.TryGetValue("11101", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 33, 32, data));
            data = "Groceries";
            if (LangNew.TryGetValue("11102", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 34, 32, data));
            data = "School canteen";
            if (LangNew.TryGetValue("11103", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 35, 32, data));
            data = "Work canteen";
            if (LangNew.TryGetValue("11104", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 36, 32, data));

            // Clothes
            data = "Clothing";
            if (LangNew.TryGetValue("11120", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 37, 0, data));
            data = "Clothing";
            if (LangNew.TryGetValue("11121", out data2)) { data = data2; }
            // The child entry 38 has the same default text as its heading 37, so after sorting the
            // two can only be told apart by their numbers.
            MainWindow.TransCategories.Add(new TransCat(1, 38, 37, data));
            data = "Dry cleaning";
            if (LangNew.TryGetValue("11122", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 39, 37, data));
            data = "Jewelry";
            if (LangNew.TryGetValue("11123", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 40, 37, data));
            data = "Shoes";
            if (LangNew.TryGetValue("11124", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 41, 37, data));

            // Personal Care
            data = "Personal Care";
            if (LangNew.TryGetValue("11140", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 42, 0, data));
            data = "Hair styling";
            if (LangNew.TryGetValue("11141", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 43, 42, data));
            data = "Gym";
            if (LangNew.TryGetValue("11142", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 44, 42, data));
            data = "Makeup";
            if (LangNew.TryGetValue("11143", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 45, 42, data));
            data = "Other";
            if (LangNew.TryGetValue("11144", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 46, 42, data));

            // Entertainment
            data = "Entertainment";
            if (LangNew.TryGetValue("11160", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 47, 0, data));
            data = "Book, newspaper, magazine";
            if (LangNew.TryGetValue("11161", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 48, 47, data));
            data = "Concerts, movies";
            if (LangNew.TryGetValue("11162", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 49, 47, data));
            data = "Hobbies";
            if (LangNew.TryGetValue("11163", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 50, 47, data));
            data = "Memberships";
            if (LangNew.TryGetValue("11164", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 51, 47, data));
            data = "Parties";
            if (LangNew.TryGetValue("11165", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 52, 47, data));
            data = "Pets";
            if (LangNew.TryGetValue("11166", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 53, 47, data));
            data = "Vacation";
            if (LangNew.TryGetValue("11167", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 54, 47, data));
            data = "Other";
            if (LangNew.TryGetValue("11168", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 55, 47, data));

            // Children's Expenses
            data = "Children's Expenses";
            if (LangNew.TryGetValue("11180", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 56, 0, data));
            data = "Activities";
            if (LangNew.TryGetValue("11181", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 57, 56, data));
            data = "Babysitters";
            if (LangNew.TryGetValue("11182", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 58, 56, data));
            data = "Kindergarten";
            if (LangNew.TryGetValue("11183", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 59, 56, data));
            data = "Lessons";
            if (LangNew.TryGetValue("11184", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 60, 56, data));
            data = "Toys";
            if (LangNew.TryGetValue("11185", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 61, 56, data));
            data = "Other";
            if (LangNew.TryGetValue("11186", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 62, 56, data));

            // Insurance
            data = "Insurance";
            if (LangNew.TryGetValue("11200", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 63, 0, data));
            data = "Automobile";
            if (LangNew.TryGetValue("11201", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 64, 63, data));
            data = "Health";
            if (LangNew.TryGetValue("11202", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 65, 63, data));
            data = "Homeowners";
            if (LangNew.TryGetValue("11203", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 66, 63, data));
            data = "Life";
            if (LangNew.TryGetValue("11204", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 67, 63, data));
            data = "Long-term care";
            if (LangNew.TryGetValue("11205", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 68, 63, data));

            // Loans
            data = "Loans";
            if (LangNew.TryGetValue("11220", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 69, 0, data));
            data = "Auto loans";
            if (LangNew.TryGetValue("11221", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 70, 69, data));
            data = "Credit cards";
            if (LangNew.TryGetValue("11222", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 71, 69, data));
            data = "Other debts";
            if (LangNew.TryGetValue("11223", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 72, 69, data));
            data = "Personal loans";
            if (LangNew.TryGetValue("11224", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 73, 69, data));
            data = "Student loans";
            if (LangNew.TryGetValue("11225", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 74, 69, data));

            // Others
            data = "Others";
            if (LangNew.TryGetValue("11240", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 75, 0, data));
            data = "Educational expenses";
            if (LangNew.TryGetValue("11241", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 76, 75, data));
            data = "Gifts";
            if (LangNew.TryGetValue("11242", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 77, 75, data));
            data = "Health care";
            if (LangNew.TryGetValue("11243", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(1, 78, 75, data));

            // Income transactions
            data = "Salary and Wages";
            if (LangNew.TryGetValue("10000", out data2)) { data = data2; }
            // The three income entries take 0 as their first argument instead of 1, and 0 as their
            // third. They are stand-alone top-level entries with nothing beneath them.
            MainWindow.TransCategories.Add(new TransCat(0, 79, 0, data));
            data = "Retirement Income";
            if (LangNew.TryGetValue("10001", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(0, 80, 0, data));
            data = "Other Incomes";
            if (LangNew.TryGetValue("10002", out data2)) { data = data2; }
            MainWindow.TransCategories.Add(new TransCat(0, 81, 0, data));

            // Sorting happens after every add, so the final order is alphabetical by the localised
            // name, not by number. The parent links use numbers, so they are not affected by the
            // new order.
            SortingCategories();
        }

        /// <summary>
        /// Replaces the event categories with three plain strings, taken from ids 12000 to 12002 or
        /// their English defaults, and then sorts them.
        /// </summary>
        public void FillPredefinedEventCategories()
        {
            MainWindow.EventCategories.Clear();
            string data = "Cultural";
            string data2 = "";
            if (LangNew.TryGetValue("12000", out data2)) { data = data2; }
            MainWindow.EventCategories.Add(data);
            data = "Leisure";
            if (LangNew.TryGetValue("12001", out data2)) { data = data2; }
            MainWindow.EventCategories.Add(data);
            data = "Personal";
            if (LangNew.TryGetValue("12002", out data2)) { data = data2; }
            MainWindow.EventCategories.Add(data);

            SortingEventCategories();
        }

        /// <summary>
        /// Builds the languages folder path the same way as LoadLanguages, parses the selected
        /// file, and then refills every shared list. If the file turns out to be missing,
        /// LoadLanguageElements only warns, so the lists are still refilled with English defaults
        /// and the window still closes.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // We load the element IDs of the new language
            // ...and we fill the budget categories
            string sDirName = "";
            if (!MainWindow.isPortableMode) {
                sDirName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + MainWindow.programFolderName + "\\Languages\\";
            }
            else {
                sDirName = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Languages\\";
            }
            // If nothing is selected, the method returns before any list is cleared, and the
            // window stays open.
            if (cboxLanguage.SelectedValue == null) { return; }
            // Rebuilds the full path from the bare combo entry, e.g. "English" gives sDirName +
            // "English.txt".
            LanguageFile = sDirName + cboxLanguage.SelectedValue.ToString() + ".txt";
            this.LoadLanguageElements();
            this.FillPredefinedCurrencies();
            this.FillPredefinedAccounts();
            this.FillPredefinedCategories();
            this.FillPredefinedEventCategories();
            this.Close();
        }

        /// <summary>
        /// Copies the items into a separate collection first. The LINQ query is deferred, so a
        /// query over MainWindow.TransCategories itself would find nothing after the Clear below.
        /// OrderBy is a stable sort, so equal names such as "Other" keep their insertion order,
        /// which follows their numbers.
        /// </summary>
        private void SortingCategories()
        {
            ObservableCollection<TransCat> sortedCategories = new ObservableCollection<TransCat>();
            sortedCategories.Clear();
            foreach (var item in MainWindow.TransCategories)
            {
                sortedCategories.Add(item);
            }
            var query = from x in sortedCategories
                        orderby x.Name
                        select x;
            MainWindow.TransCategories.Clear();
            foreach (var item in query)
            {
                MainWindow.TransCategories.Add(item);
            }
        }

        /// <summary>
        /// Works like SortingCategories on plain strings. The copy has to exist before the shared
        /// list is cleared, since the query is only evaluated in the loop that follows.
        /// </summary>
        private void SortingEventCategories()
        {
            ObservableCollection<string> sortedCategories = new ObservableCollection<string>();
            sortedCategories.Clear();
            foreach (var item in MainWindow.EventCategories)
            {
                sortedCategories.Add(item);
            }
            var query = from x in sortedCategories
                        orderby x
                        select x;
            MainWindow.EventCategories.Clear();
            foreach (var item in query)
            {
                MainWindow.EventCategories.Add(item);
            }
        }
    }
}
