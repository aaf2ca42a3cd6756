/*
 * Edits four statistics display options that live as static booleans on MainWindow. On load the
 * dialog fills its texts from the MainWindow.Lang table, then copies the current option values
 * into the checkboxes. Only the OK handler writes the options back, first raising
 * MainWindow.NeedStatUpdatePref when any checkbox differs from its stored value, so the statistics
 * view can tell that a refresh is needed. The close button and Cancel both close without writing
 * anything.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for StatisticPreferencesC.xaml
    /// </summary>
    public partial class StatisticPreferencesC : Window
    {
        public StatisticPreferencesC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Acts like Cancel: the static options stay unchanged.
        /// </summary>
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {

            // IsChecked is a nullable bool, so each comparison is lifted; a null checkbox state
            // counts as different from either stored value. For example, a stored true against an
            // unchecked box (false) differs and raises the flag.
            if (MainWindow.ShowSubcategoriesinStatView != cboxShowSubcat.IsChecked 
                                         || 
                MainWindow.ShowEmptycategoriesinStatView != cboxShowEmptyCat.IsChecked 
                                         || 
                MainWindow.ShowTransferCatinStatView != cboxShowTransferCat.IsChecked 
                                         ||
                MainWindow.ShowTransactionsinStatView != cboxShowTransactions.IsChecked )
            {

                    // The flag is only ever raised here, never cleared, so pressing OK with
                    // nothing changed leaves it at whatever value it already had.
                    MainWindow.NeedStatUpdatePref = true;
            }


            // Comparing with true maps an unchecked or null state to false, so each stored option
            // is always a plain true or false.
            MainWindow.ShowSubcategoriesinStatView = cboxShowSubcat.IsChecked == true;
            MainWindow.ShowEmptycategoriesinStatView = cboxShowEmptyCat.IsChecked == true;
            MainWindow.ShowTransferCatinStatView = cboxShowTransferCat.IsChecked == true;
            MainWindow.ShowTransactionsinStatView = cboxShowTransactions.IsChecked == true;

            Close();
        }

        /// <summary>
        /// Discards the checkbox edits, since only btnOk_Click copies them into the statics.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void docWin_Loaded(object sender, RoutedEventArgs e)
        {
            // Checkbox states are reloaded from the statics every time the window loads, so edits
            // abandoned through Cancel do not carry over to the next opening.
            SetLanguageText();
            cboxShowSubcat.IsChecked = MainWindow.ShowSubcategoriesinStatView;
            cboxShowEmptyCat.IsChecked = MainWindow.ShowEmptycategoriesinStatView;
            cboxShowTransferCat.IsChecked = MainWindow.ShowTransferCatinStatView;
            cboxShowTransactions.IsChecked = MainWindow.ShowTransactionsinStatView;
        }

        private void SetLanguageText()
        {
            // Each found key replaces a checkbox's Content or a text block's Text; a key missing
            // from the table keeps the label from markup, and repeated keys simply assign the same
            // text again.
            string toText = "";

            // stat prefs in menu
            if (MainWindow.Lang.TryGetValue("0412", out toText))  // STATSHOWSUBCATEGORIES Show |  Subcategories
            {
                cboxShowSubcat.Content = toText;

            }

            if (MainWindow.Lang.TryGetValue("0413", out toText))  // STATSHOWEMPTYCATEGORIES Show |  Empty Categories
            {
                cboxShowEmptyCat.Content = toText;
            }

            if (MainWindow.Lang.TryGetValue("0414", out toText))  // STATSHOWTRANSFER Show |  Transfer Categories
            {
                cboxShowTransferCat.Content = toText;
            }

            // Statistic Preferences Window

            if (MainWindow.Lang.TryGetValue("0480", out toText))  // STATPREFWIN_001 Statistic Preferences
            {
                tblockWinTitle.Text = toText;
            }

            if (MainWindow.Lang.TryGetValue("0412", out toText))  // STATSHOWSUBCATEGORIES Show |  Subcategories
            {
                cboxShowSubcat.Content = toText;
            }

            if (MainWindow.Lang.TryGetValue("0413", out toText))  // STATSHOWEMPTYCATEGORIES Show |  Empty Categories
            {
                cboxShowEmptyCat.Content = toText;
            }

            if (MainWindow.Lang.TryGetValue("0414", out toText))  // STATSHOWTRANSFER Show |  Transfer Categories
            {
                cboxShowTransferCat.Content = toText;
            }

            if (MainWindow.Lang.TryGetValue("0475", out toText))  // STATSHOWTRANSACTIONS Show |  Transactions
            {
                cboxShowTransactions.Content = toText;
            }

            if (MainWindow.Lang.TryGetValue("0102", out toText))  // PAMOV_02  Ok
            {
                tblockOKBtn.Text = toText;
            }

            if (MainWindow.Lang.TryGetValue("0104", out toText))  // PAMOV_04  Cancel
            {
                tblockCancelBtn.Text = toText;
            }
        }

    }
}
