using System.Windows.Controls;

namespace obbevan
{
    public partial class BalanceIcon : UserControl
    {
        /// <summary>
        /// Calendar day icon; everything it shows comes from its XAML.
        /// </summary>
        public BalanceIcon()
        {
            InitializeComponent();
        }
    }
}
