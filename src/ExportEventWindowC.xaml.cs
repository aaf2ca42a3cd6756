/*
 * Exports the shared event list to a delimited text file chosen by the user. Loading fills the
 * labels from the language table, fills the encoding list and sets both calendars to today. Browse
 * picks the path through a save dialog kept as a field, and Export reads that dialog's filter
 * choice along with the separator, the encoding and the date range, then writes one line per
 * matching event. Closing records the window's width under a key built from WinName.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Win32;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for ExportEventWindowC.xaml
    /// </summary>
    public partial class ExportEventWindowC : Window
    {
        public string WinName = "ExportEventWindowC";
        /// <summary>
        /// Kept as a field because the export step reads its FilterIndex, which the browse step
        /// set.
        /// </summary>
        private SaveFileDialog saveFileDlg = new SaveFileDialog();
        public ExportEventWindowC()
        {
            InitializeComponent();
        }

        // normal close
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        /// <summary>
        /// A label keeps its XAML text when its key is missing from the language table. The
        /// week-start setting maps 1 to Monday and 0 to Sunday, and any other value leaves the
        /// calendars' own default.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string tempLang = "";
            if (MainWindow.Lang.TryGetValue("0269", out tempLang)) { tblockWinTitle.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("0200", out tempLang)) { tblockFile.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("1902", out tempLang)) { tblockExportTo.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("1708", out tempLang)) { tblockEncoding.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("1903", out tempLang)) { tblockExportSetup.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("1710", out tempLang)) { tblockDelimiter.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("1907", out tempLang)) { tblockBegin.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("1908", out tempLang)) { tblockEnd.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("0267", out tempLang)) { tblockExportBtn.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("0104", out tempLang)) { tblockCancelBtn.Text = tempLang; }
            if (MainWindow.Lang.TryGetValue("1917", out tempLang)) { cboxAll.Content = tempLang; }
            FillComboBoxEncoding();

            calBegin.SelectedDate = DateTime.Today;
            calEnd.SelectedDate = DateTime.Today;

            if (MainWindow.ReservedProgramIntParam2 == 1)
            {
                calBegin.FirstDayOfWeek = DayOfWeek.Monday;
                calEnd.FirstDayOfWeek = DayOfWeek.Monday;
            }
            if (MainWindow.ReservedProgramIntParam2 == 0)
            {
                calBegin.FirstDayOfWeek = DayOfWeek.Sunday;
                calEnd.FirstDayOfWeek = DayOfWeek.Sunday;
            }            
        }

        /// <summary>
        /// The order of these entries must match the SelectedIndex cases in btnExport_Click, so
        /// inserting or moving one changes which encoding is used. The items are plain strings, so
        /// setting SelectedValue to "UTF-8" selects the fourth entry.
        /// </summary>
        private void FillComboBoxEncoding()
        {
            cboxEncoding.Items.Clear();
            cboxEncoding.Items.Add("Default");
            cboxEncoding.Items.Add("ASCII");
            cboxEncoding.Items.Add("UTF-7");
            cboxEncoding.Items.Add("UTF-8");
            cboxEncoding.Items.Add("Unicode");
            cboxEncoding.Items.Add("UTF-32");
            cboxEncoding.SelectedValue = "UTF-8";
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            saveFileDlg.DefaultExt = ".txt";
            saveFileDlg.Title = "Export";
            saveFileDlg.Filter = "CSV File (.csv)|*.csv|Text document (.txt)|*.txt";
            if (saveFileDlg.ShowDialog() == true)
            {
                tboxExport.Text = saveFileDlg.FileName;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The messages fall back to English text when the language table lacks a key. With an
        /// empty path it only warns. With a filter index other than 1 or 2 it does nothing and
        /// shows no message.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            string msgEvents = "Exported event(s):";
            string msgErrFile = "Please enter the file name.";
            string msgWarning = "Warning";
            string msgInfo = "Information";
            string tempLang = "";
            if (MainWindow.Lang.TryGetValue("1910", out tempLang)) { msgEvents = tempLang; }
            if (MainWindow.Lang.TryGetValue("1912", out tempLang)) { msgErrFile = tempLang; }
            if (MainWindow.Lang.TryGetValue("9800", out tempLang)) { msgWarning = tempLang; }
            if (MainWindow.Lang.TryGetValue("9801", out tempLang)) { msgInfo = tempLang; }

            if (tboxExport.Text != "")
            {
                if (saveFileDlg.FilterIndex == 1 ||
                    saveFileDlg.FilterIndex == 2)
                {
                    int recordCounter = 0;
                    string fieldSeparator = ",";
                    // An empty separator box falls back to a comma.
                    if (tboxSeparator.Text != "") { fieldSeparator = tboxSeparator.Text; }
                    // With no encoding selected the index is -1, no case matches, and
                    // Encoding.Default stays in effect.
                    Encoding fileEncoding = Encoding.Default;
                    switch (cboxEncoding.SelectedIndex)
                    {
                        case 0: { fileEncoding = Encoding.Default; break; }
                        case 1: { fileEncoding = Encoding.ASCII; break; }
                        case 2: { fileEncoding = Encoding.UTF7; break; }
                        case 3: { fileEncoding = Encoding.UTF8; break; }
                        case 4: { fileEncoding = Encoding.Unicode; break; }
                        case 5: { fileEncoding = Encoding.UTF32; break; }
                    }

                    StreamWriter fileEF;
                    // Passing false overwrites an existing file. If the file can't be opened, the
                    // exception text is shown and nothing is written.
                    try { fileEF = new StreamWriter(tboxExport.Text, false, fileEncoding); }
                    catch (Exception ex)
                    {
                        Microsoft.Windows.Controls.MessageBox.Show(ex.Message, msgWarning,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    foreach (Event oneEvent in MainWindow.Events)
                    {
                        // The begin test compares the full timestamp against the begin date at
                        // midnight, and the end test compares only the date part, so both whole
                        // days count. With both dates set to today, an event at 15:30 today
                        // passes, since 15:30 is not before midnight and its date equals the end
                        // date. If a calendar has no date, the nullable comparison is false, so
                        // only the All box lets events through.
                        if ((oneEvent.Date_Time >= calBegin.SelectedDate && oneEvent.Date_Time.Date <= calEnd.SelectedDate)
                            || (cboxAll.IsChecked == true))
                        {
                            recordCounter++;
                            // Each line holds six fields: subject, category, short date plus long
                            // time, priority, place and note. The note has its CRLF pairs removed
                            // and is trimmed so that one event stays on one line.
                            fileEF.WriteLine(
                                oneEvent.Subject + fieldSeparator +
                                oneEvent.Category + fieldSeparator +
                                oneEvent.Date_Time.ToShortDateString() + " " + oneEvent.Date_Time.ToLongTimeString() + fieldSeparator +
                                oneEvent.Priority + fieldSeparator +
                                oneEvent.Where + fieldSeparator +
                                oneEvent.Note.Replace("\r\n", "").Trim()
                                );
                        }
                    }
                    // Closing the writer flushes the file before the count is shown and the window
                    // closes.
                    fileEF.Close();
                    Microsoft.Windows.Controls.MessageBox.Show(msgEvents + " " + recordCounter.ToString(), msgInfo,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.Close();
                }
            }
            else
            {
                Microsoft.Windows.Controls.MessageBox.Show(msgErrFile, msgWarning,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// A WPF Calendar keeps mouse capture after a click, so the next click elsewhere would only
        /// release it. Releasing the capture here lets that click reach its target directly.
        /// </summary>
        private void calBegin_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.Captured is Calendar || Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        /// <summary>
        /// Same capture release for the end calendar.
        /// </summary>
        private void calEnd_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.Captured is Calendar || Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        /// <summary>
        /// The width is saved only in the normal state, so a maximized or minimized size isn't
        /// stored. Removing the entry first lets the Add replace any earlier value for this key.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                MainWindow.winSizes.Remove(WinName+"W"); MainWindow.winSizes.Add(WinName+"W", this.ActualWidth);
            }
        }

        /// <summary>
        /// While All is checked the dates are ignored by the export, so the calendars are disabled.
        /// </summary>
        private void cboxAll_Checked(object sender, RoutedEventArgs e)
        {
            calBegin.IsEnabled = false;
            calEnd.IsEnabled = false;
        }

        private void cboxAll_Unchecked(object sender, RoutedEventArgs e)
        {
            calBegin.IsEnabled = true;
            calEnd.IsEnabled = true;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same Alt+Minus shrink as in the accounts window: each press divides the width and
            // height by 1.1.
            if (e.SystemKey.ToString() == "OemMinus") { this.Width = this.ActualWidth / 1.1; this.Height = this.ActualHeight / 1.1; return; }
        }
    }
}
