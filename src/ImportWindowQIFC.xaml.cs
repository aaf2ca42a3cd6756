/*
 * Defines a window whose shown logic keeps three collections owned by MainWindow in alphabetical
 * order and lets the user shrink the window from the keyboard. SortingCategories, SortingAccounts
 * and SortingPayees each rebuild one MainWindow collection in place. Because the same collection
 * instance is kept, any control bound to it sees the new order without being rebound. Two static
 * fields are shared by every instance of the window and keep their contents after it closes.
 * WinName belongs to each instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Threading;

namespace obbevan
{
    public partial class ImportWindowQIFC : Window
    {
        /// <summary>
        /// Static, so one collection is shared by all instances of this window and outlives each of
        /// them; anything left in it stays until cleared.
        /// </summary>
        public static ObservableCollection<Transact> TempTransactions = new ObservableCollection<Transact>();
        /// <summary>
        /// Static text shared across instances; it starts empty rather than null.
        /// </summary>
        public static string ImportedTransButton = "";
        public string WinName = "ImportWindowQIFC";

        #region Methodes

        public ImportWindowQIFC()
        {
            // Builds the controls declared in the XAML; code that touches named controls must run
            // after this call.
            InitializeComponent();
        }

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
        {
        }

        private void FillComboBoxEncoding()
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void FillCultInfoCBox()
        {
        }

        private void LoadFromFileTheSetups()
        {
        }

        private void SaveToFileTheSetups()
        {
        }

        private void FillSetupsCBox()
        {
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
        }

        private void LoadRowsFromFile()
        {
        }

        private void ReadHeaders()
        {
        }

        private void LoadRowsToQIFTrans()
        {
        }

        private void LoadRowsToList()
        {
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void lviewPreview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void FillComboBoxes()
        {
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region procedures

        private void SortingCategories()
        {
            // The items are copied into a separate collection first because OrderBy is lazy.
            // Ordering the source directly and then clearing it would leave the sorted sequence
            // empty when it is enumerated below.
            ObservableCollection<TransCat> frompots = new ObservableCollection<TransCat>();
            frompots.Clear();
            foreach (var transm in MainWindow.TransCategories)
            {
                frompots.Add(transm);
            }
            // OrderBy is stable, so categories with equal names keep their previous relative
            // order; with the default comparer a null name sorts first.
            var orderedCats = frompots.OrderBy(x => x.Name);
            // Clearing and re-adding keeps the same collection object and the same item
            // references. A bound view gets one reset notification, then one add notification per
            // item.
            MainWindow.TransCategories.Clear();
            foreach (var sortedcats in orderedCats)
            {
                MainWindow.TransCategories.Add(sortedcats);
            }
        }

        private void SortingAccounts()
        {
            // Same copy, order by Name and refill steps as SortingCategories, applied to
            // MainWindow.Accounts.
            ObservableCollection<Account> frompots = new ObservableCollection<Account>();
            frompots.Clear();
            foreach (var transm in MainWindow.Accounts)
            {
                frompots.Add(transm);
            }
            var orderedCats = frompots.OrderBy(x => x.Name);
            MainWindow.Accounts.Clear();
            foreach (var sortedcats in orderedCats)
            {
                MainWindow.Accounts.Add(sortedcats);
            }
        }

        private void SortingPayees()
        {
            // Same pattern for MainWindow.Payees, except the sort key is Description rather than
            // Name.
            ObservableCollection<Payee> frompots = new ObservableCollection<Payee>();
            frompots.Clear();
            foreach (var transm in MainWindow.Payees)
            {
                frompots.Add(transm);
            }
            var orderedCats = frompots.OrderBy(x => x.Description);
            MainWindow.Payees.Clear();
            foreach (var sortedcats in orderedCats)
            {
                MainWindow.Payees.Add(sortedcats);
            }
        }

        #endregion

        #region items

        private void cboxN1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN5_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN6_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN7_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN8_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN9_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN10_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN11_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN12_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN13_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN14_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cboxN15_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void btnSaveSetup_Click(object sender, RoutedEventArgs e)
        {
        }

        private void cboxSetupList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void LoadSetup()
        {
        }

        private void cboxCultInfoImport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void btnDelSetup_Click(object sender, RoutedEventArgs e)
        {
        }

        private void cboxEncoding_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void hlLinkIconSet1_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // SystemKey carries the key when Alt is held, so this reacts to Alt+minus rather than
            // a plain minus press.
            if (e.SystemKey == System.Windows.Input.Key.OemMinus)
            {
                // Each press divides the current rendered size by 1.1, so the shrink compounds: an
                // 880 by 660 window becomes 800 by 600, then about 727 by 545.
                Width = ActualWidth / 1.1;
                Height = ActualHeight / 1.1;
            }
        }

        private void btnValueConversionSetup_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
