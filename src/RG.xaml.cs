using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace obbevan
{
    /// <summary>
    /// Holds one row of a yearly table with an age, additions, interest, a rate and a balance; the
    /// constructor copies each argument to its property unchanged.
    /// </summary>
    public class RetirementData
    {
        public RetirementData(int age, decimal asavings, decimal interest, decimal rir, decimal balance)
        {
            Age = age;
            Additions = asavings;
            Interest = interest;
            RIR = rir;
            Balance = balance;
        }
        public int Age { get; set; }
        public decimal Additions { get; set; }
        public decimal Interest { get; set; }
        public decimal RIR { get; set; }
        public decimal Balance { get; set; }
    }

    public partial class RG : Window
    {
        /// <summary>
        /// Title, labels and handlers come from RG.xaml, so InitializeComponent must run before any
        /// named control is touched.
        /// </summary>
        public RG()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// The window has no system title bar, so dragging the top strip is the only way to move
        /// it.
        /// </summary>
        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        private void tboxName_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
