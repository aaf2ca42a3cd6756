using System.Windows.Controls;

namespace obbevan
{
    public partial class ToolTip1 : UserControl
    {
        /// <summary>
        /// Spending against the monthly limit; Statistics2 sets its parts.
        /// </summary>
        public ToolTip1()
        {
            InitializeComponent();
        }
    }
}
