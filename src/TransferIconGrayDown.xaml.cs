using System.Windows.Controls;

namespace obbevan
{
    public partial class TransferIconGrayDown : UserControl
    {
        /// <summary>
        /// Calendar day icon; everything it shows comes from its XAML.
        /// </summary>
        public TransferIconGrayDown()
        {
            InitializeComponent();
        }
    }
}
