/*
 * A WPF window for copying a built-in tree of transaction categories into the shared list
 * `MainWindow.TransCategories`. On load it fills a combo box with the language files found in the
 * Languages folder. Choosing a language reads that file into `Lang`, rebuilds the static
 * predefined list with localized names, and shows its top-level entries of the current
 * `categoryType`. Picking one entry lists its children. The add button copies a chosen group, or
 * only its missing children when the group already exists. It then marks the main document as
 * changed and re-sorts the shared list by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Windows.Controls;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Linq;
using System.Reflection;

namespace obbevan
{
    public partial class AddPreCatC : Window
    {
        /// <summary>
        /// Built-in category template shared by every instance of this window. Entries are created
        /// as (CategoryType, Number, Parent, Name), and a Parent of 0 marks a top-level group. It
        /// is only rebuilt by `FillPreDefTransCat`, so it keeps the last language's names between
        /// openings.
        /// </summary>
        public static ObservableCollection<TransCat> PreDefTransCategories = new ObservableCollection<TransCat>();
        /// <summary>
        /// Full path of the language file most recently chosen in the combo box, built in
        /// `LoadLanguageElements`.
        /// </summary>
        private string LanguageFile;
        /// <summary>
        /// Which kind of category this window works on. Listing, subcategory lookup and the
        /// duplicate checks in the add handler all compare against it.
        /// </summary>
        private byte categoryType;
        /// <summary>
        /// Write-only, so the caller must set it before the window loads for the first list to be
        /// filtered correctly.
        /// </summary>
        public byte CategoryType
        {
            set
            {
                categoryType = value;
            }
        }
        /// <summary>
        /// Prefix for the width and height keys this window stores in `MainWindow.winSizes` when it
        /// closes.
        /// </summary>
        public string WinName = "AddPreCatC";
        /// <summary>
        /// Maps id to text for the language chosen in this window's combo box. It is separate from
        /// `MainWindow.Lang`, which supplies the window's own captions.
        /// </summary>
        private Dictionary<string, string> Lang = new Dictionary<string, string>();
        public AddPreCatC()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Fills the language combo box with the base names of the .txt files in the Languages
        /// folder, then selects the one matching the program's current language file.
        /// </summary>
        private void LoadLanguages()
        {
            try
            {
                string directoryName = String.Empty;
                // Outside portable mode the folder is under the user's application data. In
                // portable mode it sits next to the running assembly, found by stripping the file
                // name from its location.
                if (!MainWindow.isPortableMode)
                    directoryName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + MainWindow.programFolderName + @"\Languages\";
                else
                    directoryName = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Languages\";
                
                // If the folder is missing, this throws and the empty catch below leaves the combo
                // box with no items.
                string[] langarray = System.IO.Directory.GetFiles(directoryName, "*.txt");
                cboxLanguage.Items.Clear();
                foreach (string plik in langarray)
                    cboxLanguage.Items.Add(RemoveExtension(RemovePath(plik)));
                // Matches by bare name, for example "a\b\English.txt" becomes "English". A name
                // with no matching file leaves nothing selected.
                cboxLanguage.SelectedValue = RemoveExtension(RemovePath(MainWindow.LanguageFile));
            }
            catch
            {}
        }

        /// <summary>
        /// Rebuilds the template from scratch. Every entry uses the text stored under its id in
        /// `Lang`, or the English literal when that id is absent. Numbers run 1 to 81 in order, and
        /// each child stores the Number of the group above it as its Parent.
        /// </summary>
        private void FillPreDefTransCat()
        {
            // Clearing first keeps a language change from appending a second copy of the tree.
            PreDefTransCategories.Clear();

            //Taxes
            string txt = "Taxes";
            string s;
            // Pattern used for every entry: the lookup overwrites `txt` only when the id exists,
            // so a partial language file mixes translated and English names.
            if (Lang.TryGetValue("11000", out s))
                txt = s;
            // First top-level group: type 1, Number 1, Parent 0. Its four children that follow all
            // use Parent 1.
            PreDefTransCategories.Add(new TransCat(1, 1, 0, txt));

            txt = "Federal";
            s = "";
            if (Lang.TryGetValue("11001", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 2, 1, txt));

            txt = "Medicare";
            s = "";
            if (Lang.TryGetValue("11002", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 3, 1, txt));

            txt = "Social security";
            s = "";
            if (Lang.TryGetValue("11003", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 4, 1, txt));

            txt = "State and local";
            s = "";
            if (Lang.TryGetValue("11004", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 5, 1, txt));

            //Property tax
            txt = "Property Tax";
            s = "";
            if (Lang.TryGetValue("11020", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 6, 0, txt));

            txt = "Automobile";
            s = "";
            if (Lang.TryGetValue("11021", out s))
                txt = s;
            // Children of Number 6. The names "Automobile", "Other" and "Clothing" recur across
            // groups. Lookups by name below tell them apart through Parent and type.
            PreDefTransCategories.Add(new TransCat(1, 7, 6, txt));

            txt = "House";
            s = "";
            if (Lang.TryGetValue("11022", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 8, 6, txt));

            txt = "Trailer";
            s = "";
            if (Lang.TryGetValue("11023", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 9, 6, txt));

            //Housing
            txt = "Housing";
            s = "";
            if (Lang.TryGetValue("11040", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 10, 0, txt));

            txt = "Appliances";
            s = "";
            if (Lang.TryGetValue("11041", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 11, 10, txt));

            txt = "Furniture";
            s = "";
            if (Lang.TryGetValue("11042", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 12, 10, txt));

            txt = "Home association dues";
            s = "";
            if (Lang.TryGetValue("11043", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 13, 10, txt));

            txt = "Improvements";
            s = "";
            if (Lang.TryGetValue("11044", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 14, 10, txt));

            txt = "Maintenance";
            s = "";
            if (Lang.TryGetValue("11045", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 15, 10, txt));

            txt = "Mortgage";
            s = "";
            if (Lang.TryGetValue("11046", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 16, 10, txt));

            txt = "Rent payment";
            s = "";
            if (Lang.TryGetValue("11047", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 17, 10, txt));

            //Utilities
            txt = "Utilities";
            s = "";
            if (Lang.TryGetValue("11060", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 18, 0, txt));

            txt = "Cable TV";
            s = "";
            if (Lang.TryGetValue("11061", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 19, 18, txt));

            txt = "Electric";
            s = "";
            if (Lang.TryGetValue("11062", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 20, 18, txt));

            txt = "Garbage";
            s = "";
            if (Lang.TryGetValue("11063", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 21, 18, txt));

            txt = "Gas";
            s = "";
            if (Lang.TryGetValue("11064", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 22, 18, txt));

            txt = "Internet";
            s = "";
            if (Lang.TryGetValue("11065", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 23, 18, txt));

            txt = "Phones";
            s = "";
            if (Lang.TryGetValue("11066", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 24, 18, txt));

            txt = "Water";
            s = "";
            if (Lang.TryGetValue("11067", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 25, 18, txt));

            txt = "Other";
            s = "";
            if (Lang.TryGetValue("11068", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 26, 18, txt));

            //Vehicle
            txt = "Automobile";
            s = "";
            if (Lang.TryGetValue("11080", out s))
                txt = s;
            // Top-level "Automobile" is Number 27. Entries 7 and 64 share the name but are
            // children, so the add handler's Parent == 0 search lands on 27.
            PreDefTransCategories.Add(new TransCat(1, 27, 0, txt));

            txt = "Monthly payment";
            s = "";
            if (Lang.TryGetValue("11081", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 28, 27, txt));

            txt = "Operating expenses";
            s = "";
            if (Lang.TryGetValue("11082", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 29, 27, txt));

            txt = "Maintenance";
            s = "";
            if (Lang.TryGetValue("11083", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 30, 27, txt));

            txt = "Tolls and parking";
            s = "";
            if (Lang.TryGetValue("11084", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 31, 27, txt));

            //Food
            txt = "Food";
            s = "";
            if (Lang.TryGetValue("11100", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 32, 0, txt));

            txt = "Dining out";
            s = "";
            if (Lang.TryGetValue("11101", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 33, 32, txt));

            txt = "Groceries";
            s = "";
            if (Lang.TryGetValue("11102", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 34, 32, txt));

            txt = "School canteen";
            s = "";
            if (Lang.TryGetValue("11103", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 35, 32, txt));

            txt = "Work canteen";
            s = "";
            if (Lang.TryGetValue("11104", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 36, 32, txt));

            //Clothing
            txt = "Clothing";
            s = "";
            if (Lang.TryGetValue("11120", out s))
                txt = s;
            // Group 37 and its child 38 have the same default name. `LoadSubCat` matches both, but
            // 38 has no children, so only 37 adds rows.
            PreDefTransCategories.Add(new TransCat(1, 37, 0, txt));

            txt = "Clothing";
            s = "";
            if (Lang.TryGetValue("11121", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 38, 37, txt));

            txt = "Dry cleaning";
            s = "";
            if (Lang.TryGetValue("11122", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 39, 37, txt));

            txt = "Jewelry";
            s = "";
            if (Lang.TryGetValue("11123", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 40, 37, txt));

            txt = "Shoes";
            s = "";
            if (Lang.TryGetValue("11124", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 41, 37, txt));

            //Personal Care
            txt = "Personal Care";
            s = "";
            if (Lang.TryGetValue("11140", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 42, 0, txt));

            txt = "Hair styling";
            s = "";
            if (Lang.TryGetValue("11141", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 43, 42, txt));

            txt = "Gym";
            s = "";
            if (Lang.TryGetValue("11142", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 44, 42, txt));

            txt = "Makeup";
            s = "";
            if (Lang.TryGetValue("11143", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 45, 42, txt));

            txt = "Other";
            s = "";
            if (Lang.TryGetValue("11144", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 46, 42, txt));

            //Entertainment
            txt = "Entertainment";
            s = "";
            if (Lang.TryGetValue("11160", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 47, 0, txt));

            txt = "Book, newspaper, magazine";
            s = "";
            if (Lang.TryGetValue("11161", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 48, 47, txt));

            txt = "Concerts, movies";
            s = "";
            if (Lang.TryGetValue("11162", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 49, 47, txt));

            txt = "Hobbies";
            s = "";
            if (Lang.TryGetValue("11163", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 50, 47, txt));

            txt = "Memberships";
            s = "";
            if (Lang.TryGetValue("11164", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 51, 47, txt));

            txt = "Parties";
            s = "";
            if (Lang.TryGetValue("11165", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 52, 47, txt));

            txt = "Pets";
            s = "";
            if (Lang.TryGetValue("11166", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 53, 47, txt));

            txt = "Vacation";
            s = "";
            if (Lang.TryGetValue("11167", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 54, 47, txt));

            txt = "Other";
            s = "";
            if (Lang.TryGetValue("11168", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 55, 47, txt));

            //Childrens expenses
            txt = "Children's Expenses";
            s = "";
            if (Lang.TryGetValue("11180", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 56, 0, txt));

            txt = "Activities";
            s = "";
            if (Lang.TryGetValue("11181", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 57, 56, txt));

            txt = "Babysitters";
            s = "";
            if (Lang.TryGetValue("11182", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 58, 56, txt));

            txt = "Kindergarten";
            s = "";
            if (Lang.TryGetValue("11183", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 59, 56, txt));

            txt = "Lessons";
            s = "";
            if (Lang.TryGetValue("11184", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 60, 56, txt));

            txt = "Toys";
            s = "";
            if (Lang.TryGetValue("11185", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 61, 56, txt));

            txt = "Other";
            s = "";
            if (Lang.TryGetValue("11186", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 62, 56, txt));

            //Insurance
            txt = "Insurance";
            s = "";
            if (Lang.TryGetValue("11200", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 63, 0, txt));

            txt = "Automobile";
            s = "";
            if (Lang.TryGetValue("11201", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 64, 63, txt));

            txt = "Health";
            s = "";
            if (Lang.TryGetValue("11202", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 65, 63, txt));

            txt = "Homeowners";
            s = "";
            if (Lang.TryGetValue("11203", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 66, 63, txt));

            txt = "Life";
            s = "";
            if (Lang.TryGetValue("11204", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 67, 63, txt));

            txt = "Long-term care";
            s = "";
            if (Lang.TryGetValue("11205", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 68, 63, txt));

            //Loans
            txt = "Loans";
            s = "";
            if (Lang.TryGetValue("11220", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 69, 0, txt));

            txt = "Auto loans";
            s = "";
            if (Lang.TryGetValue("11221", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 70, 69, txt));

            txt = "Credit cards";
            s = "";
            if (Lang.TryGetValue("11222", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 71, 69, txt));

            txt = "Other debts";
            s = "";
            if (Lang.TryGetValue("11223", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 72, 69, txt));

            txt = "Personal loans";
            s = "";
            if (Lang.TryGetValue("11224", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 73, 69, txt));

            txt = "Student loans";
            s = "";
            if (Lang.TryGetValue("11225", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 74, 69, txt));

            //Others
            txt = "Others";
            s = "";
            if (Lang.TryGetValue("11240", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 75, 0, txt));

            txt = "Educational expenses";
            s = "";
            if (Lang.TryGetValue("11241", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 76, 75, txt));

            txt = "Gifts";
            s = "";
            if (Lang.TryGetValue("11242", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 77, 75, txt));

            txt = "Health care";
            s = "";
            if (Lang.TryGetValue("11243", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(1, 78, 75, txt));

            //Income
            txt = "Salary and Wages";
            s = "";
            if (Lang.TryGetValue("10000", out s))
                txt = s;
            // The last three entries are type 0 top-level groups with no children. They are only
            // listed when `categoryType` is 0.
            PreDefTransCategories.Add(new TransCat(0, 79, 0, txt));

            txt = "Retirement Income";
            s = "";
            if (Lang.TryGetValue("10001", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(0, 80, 0, txt));

            txt = "Other Incomes";
            s = "";
            if (Lang.TryGetValue("10002", out s))
                txt = s;
            PreDefTransCategories.Add(new TransCat(0, 81, 0, txt));
        }

        /// <summary>
        /// Loads the selected language file into `Lang`, skipping blank and ';' lines, then parses
        /// each remaining line into an id and a text. It needs an item selected in the combo box,
        /// because `SelectedItem.ToString()` builds the path.
        /// </summary>
        private void LoadLanguageElements()
        {
            if (!MainWindow.isPortableMode)
                LanguageFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + MainWindow.programFolderName + @"\Languages\" + cboxLanguage.SelectedItem.ToString() + ".txt";
            else
                LanguageFile = RemoveFileName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Languages\" + cboxLanguage.SelectedItem.ToString() + ".txt";
            
            // `Lang` is emptied before reading, so ids from the previously chosen language never
            // survive a switch.
            Lang.Clear();

            List<string> content = new List<string>();
            content.Clear();
            string str = "";
            char[] delimiterChars = { ' ', '\t' };
            // When the file is missing, nothing is read and `Lang` stays empty. The two lookups
            // just below therefore find nothing and the English message and caption are shown.
            if (!System.IO.File.Exists(LanguageFile))
            {
                string tekst = "Unable to access the language file. Please reinstall the program.";
                string cap = "Warning";
                string Text;
                string caption;
                if (Lang.TryGetValue("0502", out Text))
                    tekst = Text;
                if (Lang.TryGetValue("9800", out caption))
                    cap = caption;
                Microsoft.Windows.Controls.MessageBox.Show(tekst, cap, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                //odczytaj plik i załaduj do content
                try
                {
                    // Opened read-only with shared read access, so the file can be read while
                    // another reader has it open. It is decoded as UTF-8.
                    using (StreamReader sr = new StreamReader(System.IO.File.Open(LanguageFile, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding.UTF8))
                    {
                        try
                        {
                            while ((str = sr.ReadLine()) != null)
                            {
                                // An empty line, one holding only spaces, tabs or line-break
                                // characters, or one starting with ';' is skipped.
                                if (str == "") continue;
                                if (str.Replace(" ", "").Replace("\r", "").Replace("\n", "").Replace("\t","") == "") continue;
                                if ((str.Length > 0) && (str[0] == ';')) continue;
                                // Each run of whitespace collapses to one space, including inside
                                // the quoted text, then edge spaces and tabs are trimmed. For
                                // example, `11000   "Taxes"` becomes `11000 "Taxes"`.
                                content.Add(Regex.Replace(str, @"\s+", " ").Trim(delimiterChars));
                            }
                        }
                        catch (EndOfStreamException)
                        { }
                    }
                }
                catch
                {
                    Microsoft.Windows.Controls.MessageBox.Show("Unable to access the language file. Please reinstall the program.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            //wyszukaj id i text

            int first = -1;
            int firstQuote = -1;
            int lastQuote = -1;
            int nr = 0;
            // `nr` counts the lines but is not read afterwards.
            foreach (string line in content)
            {
                nr++;
                first = line.IndexOf(' ');
                firstQuote = line.IndexOf('"');
                lastQuote = line.LastIndexOf('"');
                // A line is used only if it has a space and at least two distinct double quotes. A
                // line with a single quote or no space is skipped silently.
                if ((first != -1) && (firstQuote != -1) && (lastQuote != -1) && (firstQuote != lastQuote))
                {
                    // `idstr` is everything after the first quote, and its own last quote ends the
                    // text. `11000 "Taxes"` therefore yields text `Taxes`, and inner quotes
                    // between the outer pair are kept.
                    string idstr = line.Remove(0, firstQuote + 1);
                    lastQuote = idstr.LastIndexOf('"');
                    try
                    {
                        // The id is everything before the first space, `11000` in the example.
                        // `Dictionary.Add` throws `ArgumentException` when the id is already
                        // present.
                        Lang.Add(line.Remove(first, line.Length - first), idstr.Remove(lastQuote, idstr.Length - lastQuote));
                    }
                    catch (ArgumentException)
                    {
                        // The first occurrence of a duplicated id is kept. Each later one only
                        // produces this warning, and parsing continues with the next line.
                        string tekst = "Error in language file (duplicated id " + line.Remove(first, line.Length - first) + ").";
                        string cap = "Warning";
                        string caption;
                        if (Lang.TryGetValue("9800", out caption))
                            cap = caption;
                        Microsoft.Windows.Controls.MessageBox.Show(tekst, cap, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the window's captions from the program-wide dictionary, not from this window's
        /// `Lang`. Switching the combo box therefore changes only the category names, never these
        /// labels.
        /// </summary>
        private void SetLanguageText()
        {
            string Text;
            if (MainWindow.Lang.TryGetValue("0262", out Text))
                tblockPreCat.Text = Text;
            if (MainWindow.Lang.TryGetValue("1002", out Text))
                tblockPreSubcat.Text = Text;
            if (MainWindow.Lang.TryGetValue("1103", out Text))
                tblockPreAddCat.Text = Text;
            if (MainWindow.Lang.TryGetValue("0106", out Text))
                tblockPreClose.Text = Text;
            if (MainWindow.Lang.TryGetValue("2016", out Text))
                tblockLanguage.Text = Text;
            
        }

        /// <summary>
        /// Order matters: captions first, then the language list, then the category list. The list
        /// shows whatever the static template already holds, which is empty if no language has been
        /// chosen yet in this run.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanguageText();
            LoadLanguages();
            LoadCategoriestoList();
        }

        /// <summary>
        /// Lists the names of top-level template entries (Parent 0) whose type equals
        /// `categoryType`, in template order.
        /// </summary>
        private void LoadCategoriestoList()
        {
            lstbCat.Items.Clear();
            foreach (TransCat pcItem in PreDefTransCategories)
                if ((pcItem.Parent == 0) && (pcItem.CategoryType == categoryType))
                    lstbCat.Items.Add(pcItem.Name);
        }

        /// <summary>
        /// Fills the subcategory list for the selected name. The list is cleared only when
        /// something is selected.
        /// </summary>
        public void LoadSubCat()
        {
            if (lstbCat.SelectedItem != null)
            {
                lstbSubCat.Items.Clear();
                // Every entry with the selected name and type is treated as a possible parent. Its
                // children are the entries whose Parent equals its Number, so a child that shares
                // a group's name adds nothing unless it has children.
                foreach (TransCat pcItem in PreDefTransCategories)
                    if ((pcItem.Name == lstbCat.SelectedItem.ToString()) && (pcItem.CategoryType == categoryType))
                    {
                        foreach (TransCat pcItem2 in PreDefTransCategories)
                            if ((pcItem2.Parent == pcItem.Number) && (pcItem2.CategoryType == categoryType))
                                lstbSubCat.Items.Add(pcItem2.Name);
                    }
            }
        }

        /// <summary>
        /// Subcategories are shown only when exactly one group is selected. With none or several
        /// selected, the subcategory list is emptied.
        /// </summary>
        private void lstbCat_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if ((lstbCat.SelectedIndex != -1) && (lstbCat.SelectedItems.Count == 1))
                LoadSubCat();
            if (lstbCat.SelectedItems.Count != 1)
                lstbSubCat.Items.Clear();

        }

        /// <summary>
        /// For each selected group name, finds the template group, checks whether a top-level
        /// category of the same name and type exists in `MainWindow.TransCategories`, and then adds
        /// either the whole group or its missing children.
        /// </summary>
        private void btnAddCat_Click(object sender, RoutedEventArgs e)
        {
            foreach (string wybrana in lstbCat.SelectedItems)
            {
                // The counter goes up before the test, so on a match at position i it holds i. A
                // match on the first entry gives 0.
                int wybranaNumerPreCat = -1;
                for (int i = 0; i < PreDefTransCategories.Count; i++)
                {
                    wybranaNumerPreCat++;
                    if ((PreDefTransCategories[i].Name == wybrana)&&(PreDefTransCategories[i].Parent == 0))
                        break;
                }
                // Same counting scheme. `wybranaNumerAktualna` ends as the index of the existing
                // group in the shared list, and the else branch reads that entry's Number.
                bool jestKategoria = false;
                int wybranaNumerAktualna = -1;
                for (int i = 0; i < MainWindow.TransCategories.Count; i++)
                {
                    wybranaNumerAktualna++;
                    if ((MainWindow.TransCategories[i].Name == wybrana) &&
                        (MainWindow.TransCategories[i].Parent == 0) && (MainWindow.TransCategories[i].CategoryType == categoryType))
                    {
                        jestKategoria = true;
                        break;
                    }
                }

                if (!jestKategoria) //wybrana kat. nadrzędna nie występuje w bieżących kategoriach
                {
                    // Nothing is added between this call and the next, so both return the same
                    // free number. The new group's Number therefore equals `parent`, which the
                    // children link to. If numbers 1 to 5 are in use, the group gets 6 and its
                    // children 7, 8 and so on.
                    int parent = NextFreeTransCatNumber();
                    MainWindow.TransCategories.Add(new TransCat(PreDefTransCategories[wybranaNumerPreCat].CategoryType,
                                                                NextFreeTransCatNumber(), 0, PreDefTransCategories[wybranaNumerPreCat].Name));
                    // These three shared flags tell the main window that the document has unsaved
                    // changes and that its category views need refreshing.
                    MainWindow.NeedDocumentSave = true;
                    MainWindow.needUpdate = true;
                    MainWindow.IsCatChange = true;
                    //dodaj kategorie podrzędne ze wzorca
                    foreach (TransCat pcItem in PreDefTransCategories)
                        if (pcItem.Parent == PreDefTransCategories[wybranaNumerPreCat].Number)
                            MainWindow.TransCategories.Add(new TransCat(pcItem.CategoryType, NextFreeTransCatNumber(), parent, pcItem.Name));
                }
                else //kategoria nadrzędna istnieje
                {
                    // An existing category whose name belongs to any entry numbered above 10000
                    // gets no children added.
                    if (!IsTransferCategory(wybrana)) //if kat.nadrzędna nie jest tranferem 
                    {
                        foreach (TransCat pcItem in PreDefTransCategories) //dla wszystkich kategorii ze wzorca
                        {
                            bool jest = false;
                            // Only template children of the chosen group with the window's type
                            // are considered.
                            if ((pcItem.Parent != 0) && (pcItem.CategoryType == categoryType) && (pcItem.Parent == PreDefTransCategories[wybranaNumerPreCat].Number)) //sprawdz dzieci
                            {
                                // A child counts as present when the existing group already has a
                                // child of the same name and type. Otherwise it is added.
                                foreach (TransCat mainItem in MainWindow.TransCategories) //dla wszystkich kat
                                    if ((mainItem.Parent != 0) && (mainItem.CategoryType == categoryType) &&
                                        (mainItem.Parent == MainWindow.TransCategories[wybranaNumerAktualna].Number) && (mainItem.Name == pcItem.Name))
                                    {
                                        jest = true;
                                        break;
                                    }
                                if (!jest) //jeżeli nie istnieje dodaj kat
                                {
                                    // Each new child takes the next free number at the moment it
                                    // is added. Its Parent is the Number of the existing group,
                                    // not the template group.
                                    MainWindow.TransCategories.Add(new TransCat(pcItem.CategoryType, NextFreeTransCatNumber(), MainWindow.TransCategories[wybranaNumerAktualna].Number, pcItem.Name));
                                    MainWindow.NeedDocumentSave = true;
                                    MainWindow.needUpdate = true;
                                    MainWindow.IsCatChange = true;
                                }
                            }
                        }
                    }
                }
                // Re-sorts the shared list by name after the additions.
                SortingCategories();
                Close();
            }
        }

        /// <summary>
        /// Sorts `MainWindow.TransCategories` by Name in place by clearing it and re-adding the
        /// ordered items.
        /// </summary>
        private void SortingCategories()
        {
            ObservableCollection<TransCat> QueryResultCollection = new ObservableCollection<TransCat>();
            QueryResultCollection.Clear();
            foreach (TransCat TC in MainWindow.TransCategories)
                QueryResultCollection.Add(TC);
            // The LINQ query is deferred and runs over the copy. That is why the copy is filled
            // first: enumerating the shared list after `Clear` would yield nothing and empty it.
            var query = from CategoryFullList in QueryResultCollection
                        orderby CategoryFullList.Name
                        select CategoryFullList;
            MainWindow.TransCategories.Clear();
            foreach (var customer in query)
                MainWindow.TransCategories.Add(customer);
        }

        /// <summary>
        /// Returns true if any category with the given name has a Number above 10000. A name shared
        /// by several categories is true if any one of them qualifies.
        /// </summary>
        public bool IsTransferCategory(string category)
        {
            bool ct = false;
            for (int nr = 0; nr < MainWindow.TransCategories.Count; nr++)
                if ((MainWindow.TransCategories[nr].Name == category) && (MainWindow.TransCategories[nr].Number > 10000))
                {
                    ct = true;
                    break;
                }
            return ct;
        }

        /// <summary>
        /// Returns the smallest Number from 1 to 9999 that no category in the shared list uses, or
        /// -1 when all of them are taken. With numbers {1, 2, 4} in use, it returns 3.
        /// </summary>
        public int NextFreeTransCatNumber()
        {
            //szuka pierwszego wolnego numeru ramki transakcji
            int X = -1;
            bool zajety = true;
            // Every candidate rescans the whole list. Here `zajety` stays true only when no
            // category has the number i, so true means free.
            for (int i = 1; i < 10000; i++)
            {
                zajety = true;
                foreach (TransCat MainTransCat in MainWindow.TransCategories)
                    if (Convert.ToInt32(MainTransCat.Number) == i)
                        zajety = false;
                if (zajety)
                {
                    X = i;
                    break;
                }
            }
            return X;
        }

        /// <summary>
        /// Saves the window's current size into `MainWindow.winSizes` under "AddPreCatCW" and
        /// "AddPreCatCH".
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // Only a normal-state size is saved, so a maximized or minimized window leaves the
            // previous values in place.
            if (this.WindowState == WindowState.Normal)
            {
                // Removing the old keys first keeps `Add` from meeting a key that is already
                // present.
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Alt plus minus shrinks the window. WPF reports keys pressed with Alt through
        /// `SystemKey`, so minus without Alt is ignored.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.OemMinus)
            {
                // Each press divides both dimensions by 1.1, for example 550 by 440 becomes 500 by
                // 400.
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }

        /// <summary>
        /// Double-clicking a group runs the same add logic as the button. The null event args are
        /// not read by that handler.
        /// </summary>
        private void lstbCat_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            btnAddCat_Click(this, null);
        }

        /// <summary>
        /// A language change rereads the file, rebuilds the template with the new names, and
        /// relists the top-level groups in that order, since the list reads the template.
        /// </summary>
        private void cboxLang_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            LoadLanguageElements();
            FillPreDefTransCat();
            LoadCategoriestoList();
        }

        /// <summary>
        /// Returns the text after the last backslash, for example "a\b\English.txt" gives
        /// "English.txt". A name with no backslash is returned unchanged.
        /// </summary>
        private string RemovePath(string FileName)
        {
            string p = "";
            int i = FileName.LastIndexOf('\\');
            if (i != -1)
            {
                p = FileName.Remove(i, FileName.Length - i);
                p = FileName.Remove(0, i + 1);
            }
            else
                p = FileName;
            return p;
        }

        /// <summary>
        /// Returns the text before the last backslash, for example "a\b\app.exe" gives "a\b". With
        /// no backslash it returns an empty string.
        /// </summary>
        private string RemoveFileName(string FileName)
        {
            string p = "";
            int i = FileName.LastIndexOf('\\');
            if (i != -1)
            {
                p = FileName.Remove(i, FileName.Length - i);
            }
            return p;
        }

        /// <summary>
        /// Cuts from the last dot onward, so "English.txt" gives "English" and "x.y.txt" gives
        /// "x.y". A name without a dot is returned unchanged.
        /// </summary>
        private string RemoveExtension(string FileName)
        {
            string p = "";
            int i = FileName.LastIndexOf('.');
            if (i != -1)
                p = FileName.Remove(i, FileName.Length - i);
            else
                p = FileName;
            return p;
        }
    }
}
