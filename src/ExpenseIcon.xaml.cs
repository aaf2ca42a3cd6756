using System.Windows.Controls;

namespace obbevan
{
    public partial class ExpenseIcon : UserControl
    {
        /// <summary>
        /// Calendar day icon; everything it shows comes from its XAML.
        /// </summary>
        public ExpenseIcon()
        {
            InitializeComponent();
        }
    }
}
