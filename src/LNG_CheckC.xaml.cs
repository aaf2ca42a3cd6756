using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace obbevan
{
    /// <summary>
    /// Checks a language file of the Languages folder against the file the program uses
    /// (MainWindow.LanguageFile): the IDs it lacks, the IDs it has more than once, and its lines
    /// that are not entries.
    /// </summary>
    public partial class LNG_CheckC : Window
    {
        public string WinName = "LNG_CheckC";

        public LNG_CheckC()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanguageText();
            LoadLanguages();
        }

        private void SetLanguageText()
        {
            string newString = "";

            if (MainWindow.Lang.TryGetValue("2700", out newString)) this.WinTitle.Text = newString;
            if (MainWindow.Lang.TryGetValue("2701", out newString)) this.tblockLanguage.Text = newString;
            if (MainWindow.Lang.TryGetValue("2702", out newString)) this.tblockMissing.Text = newString;
            if (MainWindow.Lang.TryGetValue("2703", out newString)) this.tblockDuplicated.Text = newString;
            if (MainWindow.Lang.TryGetValue("2704", out newString)) this.tblockBadLines.Text = newString;
            if (MainWindow.Lang.TryGetValue("0106", out newString)) this.tblockCloseBtn.Text = newString;
        }

        /// <summary>
        /// Lists the .txt files of the folder LoadLanguageElements reads, the one holding
        /// MainWindow.LanguageFile, and selects the file in use. A missing folder leaves the list
        /// empty.
        /// </summary>
        private void LoadLanguages()
        {
            try
            {
                foreach (string fileName in Directory.GetFiles(Path.GetDirectoryName(MainWindow.LanguageFile), "*.txt"))
                {
                    this.cboxLanguage.Items.Add(Path.GetFileName(fileName));
                }
                this.cboxLanguage.SelectedValue = Path.GetFileName(MainWindow.LanguageFile);
            }
            catch { }
        }

        private void cboxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lboxMissing.Items.Clear();
            lboxDuplicated.Items.Clear();
            lboxBadLines.Items.Clear();
            if (cboxLanguage.SelectedIndex == -1) return;

            List<string> usedIds = new List<string>();
            List<string> ids = new List<string>();
            List<string> duplicated = new List<string>();
            List<string> badLines = new List<string>();
            try
            {
                ReadLanguageFile(MainWindow.LanguageFile, usedIds, new List<string>(), new List<string>());
                ReadLanguageFile(Path.Combine(Path.GetDirectoryName(MainWindow.LanguageFile), cboxLanguage.SelectedValue.ToString()), ids, duplicated, badLines);
            }
            catch
            {
                string messageBoxText1 = "Unable to access the language file. Please reinstall the program.";
                string messageBoxCaption = "Warning";
                string value = "";

                if (MainWindow.Lang.TryGetValue("0502", out value)) messageBoxText1 = value;
                if (MainWindow.Lang.TryGetValue("9800", out value)) messageBoxCaption = value;

                Microsoft.Windows.Controls.MessageBox.Show(messageBoxText1, messageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            foreach (string id in usedIds)
            {
                if (!ids.Contains(id)) lboxMissing.Items.Add(id);
            }
            foreach (string id in duplicated) lboxDuplicated.Items.Add(id);
            foreach (string line in badLines) lboxBadLines.Items.Add(line);
        }

        /// <summary>
        /// Reads a language file by the line rules of MainWindow.LoadLanguageElements: blank lines,
        /// lines of only spaces or tabs, and lines whose first character is ';' are skipped;
        /// whitespace runs become one space and the ends are trimmed; an entry is an ID up to the
        /// first space and a text between the first and the last double quote. Fills ids in file
        /// order, duplicated with each ID met again, and badLines with the other lines, each after
        /// its line number.
        /// </summary>
        private void ReadLanguageFile(string fileName, List<string> ids, List<string> duplicated, List<string> badLines)
        {
            char[] removeFromEntries = { ' ', '\t' };
            int lineNumber = 0;
            string str = "";

            using (StreamReader reader = new StreamReader(File.Open(fileName, FileMode.Open, FileAccess.Read), Encoding.UTF8))
            {
                while ((str = reader.ReadLine()) != null)
                {
                    lineNumber = lineNumber + 1;
                    if (str.Replace(" ", "").Replace("\r", "").Replace("\n", "").Replace("\t", "") == "") continue;
                    if (str[0] == ';') continue;

                    string s = Regex.Replace(str, @"\s+", " ").Trim(removeFromEntries);
                    int i = s.IndexOf(' ');
                    int j = s.IndexOf('"');
                    int k = s.LastIndexOf('"');
                    if (i != -1 && j != -1 && k != -1 && j != k)
                    {
                        string id = s.Remove(i, s.Length - i);
                        if (ids.Contains(id)) duplicated.Add(id);
                        else ids.Add(id);
                    }
                    else
                    {
                        badLines.Add(lineNumber + ": " + str);
                    }
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this.WindowState == WindowState.Normal)
            {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }
    }
}
