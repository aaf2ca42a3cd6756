/*
 * Dialog that collects the target path, text encoding and field separator for a CSV export of
 * search results, and stores them in TheApp.Settings without writing any file itself.
 * Window_Loaded fills the controls from saved settings or defaults, and Browse swaps in a path
 * picked in a save dialog. Export writes all three values back before closing with DialogResult
 * true, while Cancel closes with false.
 */
using Microsoft.Win32;
using BravilorNetLib.Controllers;
using BravilorNetLib.Models;
using System.Net.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for ExportFoundedWindowC.xaml
    /// </summary>
    public partial class ExportFoundedWindowC : Window
    {
        
        public ExportFoundedWindowC()
        {
            InitializeComponent();
        } 

        //close button
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string location = TheApp.Settings.GetSettingValue(Settings.LocationOfFoundedFile, "Export\\Szukaj.csv");
            // A rooted path is kept as is, but a relative one, such as the default
            // Export\Szukaj.csv, is appended to the result of NativeMethods.GetUsersFolder by
            // plain concatenation with no separator inserted.
            tboxExport.Text = System.IO.Path.IsPathRooted(location) ? location : NativeMethods.GetUsersFolder() + location;

            string enc = TheApp.Settings.GetSettingValue(Settings.SearchEncoding,"UTF8");
            cboxEncoding.SelectedItem = enc;
            tboxSeparator.Text = TheApp.Settings.GetSettingValue(Settings.CsvSearchSeparator, ";");
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Title = "Wskaż ścieżkę i plik do zapisu danych";
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = "Pliki CSV|*.csv|Wszystkie pliki (*.*) |*.*";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.OverwritePrompt = true;

            bool? userClickedOK = saveFileDialog.ShowDialog();

            // Process input if the user clicked OK.
            if (userClickedOK == true)
            {
                this.tboxExport.Text = saveFileDialog.FileName;
            }
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // Only an exactly empty path is refused, and then the dialog stays open with nothing
            // saved; a path of spaces still passes.
            if (tboxExport.Text == "")
                return;

            TheApp.Settings.SetSettingValue(Settings.SearchEncoding, cboxEncoding.Text);
            TheApp.Settings.SetSettingValue(Settings.CsvSearchSeparator, tboxSeparator.Text);
            TheApp.Settings.SetSettingValue(Settings.LocationOfFoundedFile, tboxExport.Text);
            // Assigning DialogResult closes the window and becomes the value ShowDialog returns,
            // so the window must have been opened with ShowDialog.
            DialogResult = true;
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch { }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey holds the key only while Alt is down, so Alt+minus shrinks the window by
            // about 9 percent, e.g. 550 by 440 becomes 500 by 400.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.10;
                this.Height = this.ActualHeight / 1.10;
            }
        }
    }
}
