/*
 * A dialog that closes from its buttons, drags by mouse and opens a web page. If its cboxNo box is
 * checked at close, it sets MainWindow.run to 999. It blocks Alt+F4 by tracking whether Alt is
 * held.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace obbevan {
    public partial class InfoYMGC : Window
    {
        bool AltDown = false;

        public InfoYMGC()
        {
            InitializeComponent();
        }

        #region procedures

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left mouse button is pressed
            // during the call.
            DragMove();
        }

        #endregion

        #region Items

        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
            // Any failure to open the page is swallowed, so the click never raises.
            try { Process.Start("http://www.product-site.example/download.html#compare"); }
            catch { }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only an explicit true counts; an unchecked or indeterminate box leaves
            // MainWindow.run unchanged.
            if (cboxNo.IsChecked == true)
            {
                MainWindow.run = 999;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(e.SystemKey == System.Windows.Input.Key.LeftAlt || e.SystemKey == System.Windows.Input.Key.RightAlt){
                AltDown = true;
            } else if(e.SystemKey == System.Windows.Input.Key.F4 && AltDown){
                // Marking F4 handled while Alt is held stops Alt+F4 from closing the window; the
                // buttons still close it.
                e.Handled = true;
            }
        }


        private void Window_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(e.SystemKey == System.Windows.Input.Key.LeftAlt || e.SystemKey == System.Windows.Input.Key.RightAlt){
                AltDown = false;
            }
        }

        #endregion
    }
}
