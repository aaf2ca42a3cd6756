/*
 * Declares a user control that only loads its XAML layout; its code adds no further behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using Microsoft.Win32;

namespace obbevan
{
    public partial class MonthlyRunBalChart : UserControl
    {
        public MonthlyRunBalChart()
        {
            InitializeComponent();
        }
    }
}
