using System.Windows.Controls;

namespace obbevan
{
    public partial class BalanceIconGray : UserControl
    {
        /// <summary>
        /// Calendar day icon; everything it shows comes from its XAML.
        /// </summary>
        public BalanceIconGray()
        {
            InitializeComponent();
        }
    }
}
