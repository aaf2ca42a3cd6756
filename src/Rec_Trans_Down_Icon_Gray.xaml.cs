using System.Windows.Controls;

namespace obbevan
{
    public partial class Rec_Trans_Down_Icon_Gray : UserControl
    {
        /// <summary>
        /// Calendar day icon; everything it shows comes from its XAML.
        /// </summary>
        public Rec_Trans_Down_Icon_Gray()
        {
            InitializeComponent();
        }
    }
}
