/*
 * Dialog for choosing where and how selected statistics are exported as CSV. On load it fills the
 * path, encoding and separator controls from the stat settings, falling back to
 * Export\Statistic.csv under the user's folder, UTF8 and a semicolon. Browse replaces the path
 * from a save dialog that prompts before overwriting. Export saves the three values to
 * TheApp.Settings and closes with DialogResult true, and Cancel closes with false.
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
    /// Interaction logic for ExportStatWindowC.xaml
    /// </summary>
    public partial class ExportStatWindowC : Window
    {
        public ExportStatWindowC()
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
            string statFile = TheApp.Settings.GetSettingValue(Settings.LocationOfStatFile, "Export\\Statistic.csv");
            tboxExport.Text = System.IO.Path.IsPathRooted(statFile) ? statFile : NativeMethods.GetUsersFolder() + statFile;
            
            string enc = TheApp.Settings.GetSettingValue(Settings.StatEncoding, "UTF8");
            // The stored text is assigned as the selected item, so it is selected only if it
            // equals one of the combo box items.
            cboxEncoding.SelectedItem = enc;
            tboxSeparator.Text = TheApp.Settings.GetSettingValue(Settings.CsvStatSeparator, ";");
        }

        private void FillComboBoxEncoding()
        {
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Title = "Wskaż ścieżkę i plik, gdzie zostaną zapisane wybrane dane ze statystyki";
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
            if (tboxExport.Text == "")
                return;

            // The encoding is saved from the combo box Text and the path as displayed, so a
            // relative default is stored back as the expanded absolute path.
            TheApp.Settings.SetSettingValue(Settings.StatEncoding, cboxEncoding.Text);
            TheApp.Settings.SetSettingValue(Settings.CsvStatSeparator, tboxSeparator.Text);
            TheApp.Settings.SetSettingValue(Settings.LocationOfStatFile, tboxExport.Text);
            DialogResult = true;
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left mouse button is not pressed at the moment of the
                // call, and the empty catch swallows that case.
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
            if (e.SystemKey == Key.OemMinus)
            {
                // ActualWidth and ActualHeight are the rendered sizes, so each further Alt+minus
                // press shrinks the window from its current size rather than from a fixed one.
                this.Width = this.ActualWidth / 1.10;
                this.Height = this.ActualHeight / 1.10;
            }
        }
    }
}
