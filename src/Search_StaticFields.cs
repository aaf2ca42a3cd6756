using System.Windows;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using System.Collections.ObjectModel;

namespace obbevan
{
    /// <summary>
    /// Interaktionslogik für Search.xaml
    /// </summary>
    public partial class Search : Window
    {
        // transaction search result list table
        public static ObservableCollection<Transact> ResultTransactions = new ObservableCollection<Transact>();

        /// <summary>
        /// Static, so the selection outlives any one Search window and is shared with any code that
        /// exports from it.
        /// </summary>
        public static ObservableCollection<Transact> SelectedTransactionsforExport = new ObservableCollection<Transact>();

        // events search result list table
        public static ObservableCollection<Event> ResultEvents = new ObservableCollection<Event>();

        // accounts search result list table
        public static ObservableCollection<Account> ResultAccounts = new ObservableCollection<Account>();

        // payees search result list table
        public static ObservableCollection<Payee> ResultPayees = new ObservableCollection<Payee>();

        // ####### duplicate check for import - user specified behaviour ####### ->
        public static bool duplicateSpecOK = false;

        /// <summary>
        /// The duplicate flags are static fields that start false. DuplicateSpecC sets them when
        /// its OK is pressed, and the duplicate handlers of this class read them.
        /// </summary>
        public static bool duplicateRemind = false;

        public static bool duplicateVoid = false;

        public static bool duplicateShow = false;

        /// <summary>
        /// Each *Change flag is a separate field from the flag it is named after.
        /// </summary>
        public static bool duplicateRemindChange = false;

        public static bool duplicateVoidChange = false;

        public static bool duplicateShowChange = false;
        // <- duplicate check for import - user specified behaviour #######
    }
}
