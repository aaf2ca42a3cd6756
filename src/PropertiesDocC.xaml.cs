using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace obbevan
{
    /// <summary>
    /// Properties of the open document: its file, the counts of what it holds and its default
    /// currency.
    /// </summary>
    public partial class PropertiesDocC : Window
    {
        public string WinName = "PropertiesDocC";

        /// <summary>
        /// Full path of the open document; empty when no document is open.
        /// </summary>
        public string docName = "";

        public PropertiesDocC()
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

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanguageText();

            if (docName == "")
            {
                string s = "";
                tblockFileName.Text = "No document is open.";
                if (MainWindow.Lang.TryGetValue("2612", out s)) tblockFileName.Text = s;
            }
            else
            {
                tblockFileName.Text = Path.GetFileName(docName);
                tblockPath.Text = Path.GetDirectoryName(docName);
                // A new document has its name before it is first saved, so the file may not exist
                // yet.
                if (File.Exists(docName))
                {
                    FileInfo fi = new FileInfo(docName);
                    tblockSize.Text = fi.Length.ToString("#,##0") + " B";
                    tblockCreated.Text = fi.CreationTime.ToString();
                    tblockModified.Text = fi.LastWriteTime.ToString();
                }
            }

            // Rows made from recurrences (RTransNo other than 0) are not saved in the document, so
            // they are not counted.
            tblockTransactions.Text = MainWindow.Transactions.Count(t => t.RTransNo == 0).ToString();
            tblockAccounts.Text = MainWindow.Accounts.Count.ToString();
            tblockCategories.Text = MainWindow.TransCategories.Count.ToString();
            tblockPayees.Text = MainWindow.Payees.Count.ToString();
            tblockRecurrences.Text = MainWindow.Recurrences.Count.ToString();
            tblockEvents.Text = MainWindow.Events.Count.ToString();

            // The currency numbered OptDefCurrency; a new document keeps OptDefCurrency unset, and
            // then the first currency is the one the program uses.
            Currency def = MainWindow.Currencies.FirstOrDefault(c => c.Number == MainWindow.OptDefCurrency) ?? MainWindow.Currencies.FirstOrDefault();
            if (def != null) tblockCurrency.Text = def.Name + " (" + def.Code + ")";
        }

        private void SetLanguageText()
        {
            string s1 = "";
            // Each text keeps its XAML default when its key is missing.
            if (MainWindow.Lang.TryGetValue("0207", out s1)) WinTitle.Text = s1;
            if (MainWindow.Lang.TryGetValue("0102", out s1)) tblockOKBtn.Text = s1;
            if (MainWindow.Lang.TryGetValue("2600", out s1)) tblockFileNameT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2601", out s1)) tblockPathT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2602", out s1)) tblockSizeT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2603", out s1)) tblockCreatedT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2604", out s1)) tblockModifiedT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2605", out s1)) tblockTransactionsT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2606", out s1)) tblockAccountsT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2607", out s1)) tblockCategoriesT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2608", out s1)) tblockPayeesT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2609", out s1)) tblockRecurrencesT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2610", out s1)) tblockEventsT.Text = s1;
            if (MainWindow.Lang.TryGetValue("2611", out s1)) tblockCurrencyT.Text = s1;
        }
    }
}
