/*
 * Runs the startup choice dialog: each choice button raises one static flag on MainWindow and
 * closes the window, so the caller reads which flag is set once the dialog has closed. The
 * forcedClose field tells a deliberate choice apart from any other way of closing, and
 * Window_Closing maps the latter to a quit request. Alt+F4 is swallowed by tracking the Alt key
 * across key-down and key-up events. On load, button and title texts are replaced from the
 * MainWindow.Lang table.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Media;
using System.Diagnostics;


namespace obbevan
{
    /// <summary>
    /// Interaction logic for StartupLoadWindowC.xaml
    /// </summary>
    public partial class StartupLoadWindowC : Window
    {
        /// <summary>
        /// True from an Alt key-down until the matching key-up; the key-down handler reads it to
        /// recognise Alt+F4.
        /// </summary>
        bool AltDown;

        /// <summary>
        /// Starts true; only the new, load and load-last buttons clear it before closing, so every
        /// other close counts as quitting.
        /// </summary>
        bool forcedClose = true;

        public StartupLoadWindowC()
        {
            InitializeComponent();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.IsStartWinClose = true;
            Close();
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            forcedClose = false;
            MainWindow.IsStartWinNew = true;
            Close();
        }

        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            forcedClose = false;
            MainWindow.IsStartWinLoad = true;
            Close();
        }

        private void btnLoadLastUsed_Click(object sender, RoutedEventArgs e)
        {
            forcedClose = false;
            MainWindow.IsStartWinLoadLast = true;
            Close();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Alt arrives as a system key; the handler records it and returns, so the F4 test
            // below only matches a later key press.
            if ((e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt))
            {
                AltDown = true;
                return;
            }
            if (e.SystemKey == Key.F4 && AltDown)
            {
                // Marking the key event handled stops its routing, so Alt+F4 cannot close the
                // dialog without a choice.
                e.Handled = true;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if ((e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt))
            {
                AltDown = false;
            }
        }


        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            string toText = "";

            // Each lookup overwrites the markup text only when the key exists; a missing key
            // leaves the text defined in XAML, and toText is reassigned by every call.
            if(MainWindow.Lang.TryGetValue("0800", out toText))  // LOADWINDOW_000 Startup Option
            {
                WinTitle.Text = "FreeMoneyGuard " + toText;
            }

            if(MainWindow.Lang.TryGetValue("0801", out toText))  // LOADWINDOW_001 Create new file
            {
                tblockNewBtn.Text = toText;
            }

            if(MainWindow.Lang.TryGetValue("0802", out toText))  // LOADWINDOW_002 Open existing file
            {
                tblockOpenBtn.Text = toText;
            }

            if(MainWindow.Lang.TryGetValue("0803", out toText))  // LOADWINDOW_003 Load last Used file
            {
                tblockLoadLastBtn.Text = toText;
            }

            if(MainWindow.Lang.TryGetValue("0804", out toText))  // LOADWINDOW_004 Quit Programm
            {
                tblockCloseBtn.Text = toText;
            }

            if(MainWindow.Lang.TryGetValue("0805", out toText))  // LOADWINDOW_005 Programm Tipps & Tricks
            {
                tblockTTBtn.Text = toText;
            }

        }

        private void btnTT_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from starting the tips target is discarded, so a failed start leaves
            // the dialog open with no message.
            try 
            {
                Process.Start(MainWindow.programTT);
            }
            catch { }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is never cancelled; when no choice button ran first, the quit flag is
            // raised, including after btnClose_Click has already set it.
            if (forcedClose == true)
            {
                MainWindow.IsStartWinClose = true;
            }
        }

    }
}
