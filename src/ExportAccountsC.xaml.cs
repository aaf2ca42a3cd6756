/*
 * Defines the export-accounts window; its click, load and closing handlers do nothing, and only
 * the key handler acts, shrinking the window on Alt+Minus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Win32;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for ExportAccountsC.xaml
    /// </summary>
    public partial class ExportAccountsC : Window
    {
        /// <summary>
        /// Name used to build keys for this window.
        /// </summary>
        public string WinName = "ExportAccountsC";
        public ExportAccountsC()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
        }
        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key only when WPF treats the press as a system key, as with
            // Alt held, so Alt+Minus shrinks the window by a tenth. For example, 660 by 440
            // becomes 600 by 400.
            if (e.SystemKey.ToString() == "OemMinus") { this.Width = this.ActualWidth / 1.1; this.Height = this.ActualHeight / 1.1; return; }
        }
    }
}
