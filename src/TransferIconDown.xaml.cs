using System.Windows.Controls;

namespace obbevan
{
    public partial class TransferIconDown : UserControl
    {
        /// <summary>
        /// Calendar day icon; everything it shows comes from its XAML.
        /// </summary>
        public TransferIconDown()
        {
            InitializeComponent();
        }
    }
}
