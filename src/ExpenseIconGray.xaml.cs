using System.Windows.Controls;

namespace obbevan
{
    public partial class ExpenseIconGray : UserControl
    {
        /// <summary>
        /// Calendar day icon; everything it shows comes from its XAML.
        /// </summary>
        public ExpenseIconGray()
        {
            InitializeComponent();
        }
    }
}
