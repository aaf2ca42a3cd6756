/*
 * A user control that only loads its XAML layout and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace obbevan
{
    public partial class GradientBrushHelp : UserControl
    {
        public GradientBrushHelp()
        {
            InitializeComponent();
        }
    }
}
