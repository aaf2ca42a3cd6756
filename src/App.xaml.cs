using System.Windows;

namespace obbevan
{
    public partial class App : Application
    {
        /// <summary>
        /// Creates the main window and shows it; the window's constructor and Window_Loaded do the
        /// rest of the start, and PFWindow_Closed ends the program. The constructor closes the
        /// window at once in portable mode (portableModeCheck), and a closed window cannot be
        /// shown.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            obbevan.MainWindow window = new obbevan.MainWindow();
            if (!obbevan.MainWindow.isPortableMode) window.Show();
        }
    }
}
