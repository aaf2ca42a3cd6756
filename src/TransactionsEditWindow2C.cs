/*
 * Adds two delegate types to the partial window class, for undo and calendar updates, each taking
 * the window that raises it as sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;

namespace obbevan {
    /// <summary>
    /// Interaction logic for TransactionsEditWindow2C.xaml
    /// </summary>
    public partial class TransactionsEditWindow2C : Window {
        public delegate void UndoUpdateHandler(TransactionsEditWindow2C sender);
        public delegate void CalendarUpdateHandler(TransactionsEditWindow2C sender);
    }
}
