/*
 * Code-behind for an import window that keeps its state in static members and in the shared static
 * collections on MainWindow. Three sorting helpers reorder MainWindow's categories, accounts and
 * payees alphabetically in place. Each one copies the collection, sorts the copy, then clears the
 * original and refills it, so the original collection object is kept. A key handler shrinks the
 * window when the minus key arrives as a system key.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

using System.Windows.Threading;


namespace obbevan
{
    /// <summary>
    /// Interaction logic for ImportWindowC.xaml
    /// </summary>
    public partial class ImportWindowC : Window
    {
        public ImportWindowC()
        {
            // Loads the XAML markup, so named controls exist only after this call returns.
            InitializeComponent();
        }

        /// <summary>
        /// Static, so one collection is shared by every instance of this window and outlives any
        /// single window.
        /// </summary>
        public static ObservableCollection<Transact> TempTransactions = new ObservableCollection<Transact>();

        public string WinName = "ImportWindowC";
        public static string ImportedTransButton = "";

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {


        }


        private void SetLanguageText()
        { }


        private void FillComboBoxEncoding()
        {}

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        { }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {}

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {}

        private void lviewPreview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        private void FillComboBoxes()
        {}

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {}

        private void SortingCategories()
        {
            // The copy is needed because OrderBy is deferred and only runs when the later loop
            // enumerates it. Sorting MainWindow.TransCategories directly and then clearing it
            // would leave nothing to enumerate.
            var CategoriesSortering = new ObservableCollection<TransCat>();
            CategoriesSortering.Clear();
            foreach (var i in MainWindow.TransCategories)
            {
                CategoriesSortering.Add(i);
            }

            // OrderBy is a stable sort, so categories with equal names keep their current relative
            // order.
            var list = CategoriesSortering.OrderBy(x => x.Name);
            // Clearing and refilling keeps the same collection instance instead of assigning a new
            // one, and each step raises change notifications on it.
            MainWindow.TransCategories.Clear();
            foreach (var v in list)
            {
                MainWindow.TransCategories.Add(v);
            }
        }

        private void SortingAccounts()
        {
            // Same copy-then-sort pattern as SortingCategories, applied to MainWindow.Accounts.
            // Without the copy, clearing the source would empty the pending OrderBy result.
            var AccSorting = new ObservableCollection<Account>();
            AccSorting.Clear();
            foreach (var i in MainWindow.Accounts)
            {
                AccSorting.Add(i);
            }

            var list = AccSorting.OrderBy(x => x.Name);
            // Accounts are re-added in name order; accounts with equal names keep their earlier
            // relative order.
            MainWindow.Accounts.Clear();
            foreach (var v in list)
            {
                MainWindow.Accounts.Add(v);
            }
        }

        private void SortingPayees()
        {
            // Same copy-then-sort pattern as SortingCategories, applied to MainWindow.Payees.
            var PayeesSortering = new ObservableCollection<Payee>();
            PayeesSortering.Clear();
            foreach (var i in MainWindow.Payees)
            {
                PayeesSortering.Add(i);
            }

            // Payees are ordered by Description rather than Name.
            var list = PayeesSortering.OrderBy(x => x.Description);
            MainWindow.Payees.Clear();
            foreach (var v in list)
            {
                MainWindow.Payees.Add(v);
            }
        }

        private void cboxSeparator_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void cboxCustomSeparator_Checked(object sender, RoutedEventArgs e)
        {}

        private void cboxCustomSeparator_Unchecked(object sender, RoutedEventArgs e)
        {}

        private void tboxCustomSeparator_TextChanged(object sender, TextChangedEventArgs e)
        { }

        private void cboxN1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }


        private void cboxN4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN5_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN6_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN7_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN8_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN9_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN10_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }


        private void cboxN11_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {}

        private void cboxN12_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN13_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN14_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void cboxN15_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }



        private void btnSaveSetup_Click(object sender, RoutedEventArgs e)
        { }

        private void cboxSetupList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {}

        private void cboxCultInfoImport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }

        private void btnDelSetup_Click(object sender, RoutedEventArgs e)
        {}

        private void cboxEncoding_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {}

        private void hlLinkIconSet1_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // WPF reports keys pressed while Alt is held through SystemKey, so this branch reacts
            // to Alt plus the minus key, not to a plain minus press.
            if (e.SystemKey == Key.OemMinus)
            {
                // Each press shrinks both dimensions to the current rendered size divided by 1.1.
                // For example, an 1100 by 880 window becomes 1000 by 800, and the next press makes
                // it about 909 by 727.
                Width = ActualWidth / 1.1;
                Height = ActualHeight / 1.1;
            }
        }


        private void btnValueConversionSetup_Click(object sender, RoutedEventArgs e)
        {
       
        }



    }
}
