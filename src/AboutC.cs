/*
 * Builds the About window: it fills its labels from the shared translation table when the window
 * loads, adds the version code and program link from MainWindow, and trims the layout for the free
 * edition. The title area drags the window, and the two close handlers end it. Each link click
 * passes its address to Process.Start and ignores any failure.
 */
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;

namespace obbevan
{
    public partial class AboutC : Window
    {
        //constructor
        public AboutC()
        {
            InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// DragMove only works while the left mouse button is down, so this handler belongs on a
        /// left-button-down event.
        /// </summary>
        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        /// <summary>
        /// In the free edition the name label gets a fixed text, the two registration labels are
        /// hidden and the window is shortened to 375. Hidden labels still keep their layout space,
        /// so the height change is what shrinks the window.
        /// </summary>
        private void VersionSetup()
        {
            if (MainWindow.isProVersion == false)
            {
                tblockProgramName.Text = "FreeMoneyGuard";
                tblockRegFor.Visibility = System.Windows.Visibility.Hidden;
                tblockRegistered.Visibility = System.Windows.Visibility.Hidden;
                this.Height = 375;
            }
        }
        /// <summary>
        /// Each label is only replaced when its key is found in MainWindow.Lang, so a missing key
        /// leaves the text set in the markup.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            FMG_Logo.Visibility = System.Windows.Visibility.Visible;
            VersionSetup();
            string s1 = "";
            if (MainWindow.Lang.TryGetValue("0102", out s1))
                tblockOKBtn.Text = s1;
            if (MainWindow.Lang.TryGetValue("0001", out s1))
                tblockTranslation.Text = s1;

            if (MainWindow.Lang.TryGetValue("2250", out s1))
                WinTitle.Text = s1;
            if (MainWindow.Lang.TryGetValue("2251", out s1))
                tblockVersionText.Text = s1;
            if (MainWindow.Lang.TryGetValue("2252", out s1))
                tblockAllRights.Text = s1;
            if (MainWindow.Lang.TryGetValue("2253", out s1))
                tblockIconSets.Text = s1;
            if (MainWindow.Lang.TryGetValue("2254", out s1))
                tblockRegFor.Text = s1;
            MainWindow.Lang.TryGetValue("2255", out s1);

            // The version code is appended after the lookup, so it is added whether or not the
            // translated prefix was found.
            tblockVersionText.Text = tblockVersionText.Text + " " +
                MainWindow.ProgramVersionCode;

            tblockSWLink.Text = MainWindow.programLink;
            // The three icon-set link labels get fixed names that are not translated.
            tblockLinkIconSet1.Text = "VisualPharm";
            tblockLinkIconSet2.Text = "FatCow";
            tblockLinkIconSet3.Text = "Icons-Land";
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        //Handles the navigation request of the hyperlink.
        private void HandleLinkClick(object sender, RoutedEventArgs e)
        {
            // Any exception from opening the address, such as no handler for the link, is
            // swallowed, so the click does nothing and the window stays open.
            try
            {
                Process.Start(MainWindow.programLink);
            }
            catch { }
        }

        private void HandleLinkClickIconSet1(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("http://www.visualpharm.com/");
            }
            catch { }
        }

        private void HandleLinkClickIconSet2(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("http://www.fatcow.com/free-icons");
            }
            catch { }
        }

        private void HandleLinkClickIconSet3(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("http://icons-land.com/");
            }
            catch { }
        }
    }
}
