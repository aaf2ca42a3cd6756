/*
 * Shows a window with only localized text and a close button. Window_Loaded fills the title and
 * button label through SetLanguageText, and both close handlers just call Close.
 */
using System.Windows;
using System.Windows.Input;

namespace obbevan
{
    /// <summary>
    /// Opened from the Activation menu item, which the free edition collapses. It takes no key and
    /// changes nothing.
    /// </summary>
    public partial class ActivationWindowC : Window
    {
        public string WinName = "ActivationWindowC";

        public ActivationWindowC()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanguageText();
        }

        private void SetLanguageText()
        {
            string s1 = "";
            // A key missing from MainWindow.Lang leaves the text set in the XAML, because each
            // assignment runs only when TryGetValue succeeds.
            if (MainWindow.Lang.TryGetValue("0292", out s1)) WinTitle.Text = s1;
            if (MainWindow.Lang.TryGetValue("0106", out s1)) tblockCloseBtn.Text = s1;
        }
    }
}
