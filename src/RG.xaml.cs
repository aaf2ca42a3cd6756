/*
 * Code-behind for a small window whose close and cancel buttons both close it and whose mouse
 * handler drags it; the load, closing and name-text handlers are empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace obbevan
{
    public partial class RG : Window
    {
        public RG()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is down; otherwise WPF throws
            // InvalidOperationException.
            this.DragMove();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        private void tboxName_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
