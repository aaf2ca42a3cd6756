/*
 * A user control whose appearance comes entirely from its XAML; the constructor only loads that
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace obbevan
{
    public partial class IncomeIconGray : UserControl
    {
        public IncomeIconGray()
        {
            InitializeComponent();
        }
    }
}
