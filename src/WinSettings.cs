/*
 * Keeps the main window's position, size and state, plus a document file path and five
 * month-offset integers. They are copied from Settings.Default on construction and written back by
 * Save. After loading, the constructor caps the size to the virtual screen, then moves the window
 * so it lies mostly on screen. Callers update the properties while the program runs, then call
 * Save, which skips the geometry while the state is Minimized.
 */
using obbevan.Properties;
using System.Windows;

namespace obbevan {
    public class WinSettings {
        private double _winTop;
        private double _winLeft;
        private double _winHeight;
        private double _winWidth;
        private WindowState _winState;
        private string _programDocFile;
        private int _todaySelectedMonthDiff;
        private int _todaySelectedMonthDiffStatB;
        private int _todaySelectedMonthDiffStatE;
        private int _todaySelectedMonthDiffRepB;
        private int _todaySelectedMonthDiffRepE;

        public double WinTop {
            get { return _winTop; }
            set { _winTop = value; }
        }
        public double WinLeft {
            get { return _winLeft; }
            set { _winLeft = value; }
        }
        public double WinHeight {
            get { return _winHeight; }
            set { _winHeight = value; }
        }
        public double WinWidth {
            get { return _winWidth; }
            set { _winWidth = value; }
        }
        public WindowState WinState {
            get { return _winState; }
            set { _winState = value; }
        }
        public string ProgramDocFile {
            get { return _programDocFile; }
            set { _programDocFile = value; }
        }
        public int TodaySelectedMonthDiff {
            get { return _todaySelectedMonthDiff; }
            set { _todaySelectedMonthDiff = value; }
        }
        public int TodaySelectedMonthDiffStatB {
            get { return _todaySelectedMonthDiffStatB; }
            set { _todaySelectedMonthDiffStatB = value; }
        }
        public int TodaySelectedMonthDiffStatE {
            get { return _todaySelectedMonthDiffStatE; }
            set { _todaySelectedMonthDiffStatE = value; }
        }
        public int TodaySelectedMonthDiffRepB {
            get { return _todaySelectedMonthDiffRepB; }
            set { _todaySelectedMonthDiffRepB = value; }
        }
        public int TodaySelectedMonthDiffRepE {
            get { return _todaySelectedMonthDiffRepE; }
            set { _todaySelectedMonthDiffRepE = value; }
        }

        

        /// <summary>
        /// Load must run first so both checks act on stored values; SizeToFit comes before
        /// MoveIntoView because the position math subtracts the width and height.
        /// </summary>
        public WinSettings() {
            Load();
            SizeToFit();
            MoveIntoView();
        }

        public void SizeToFit() {
            // Each dimension is capped on its own: a stored height of 1200 on a 1080-high virtual
            // screen becomes 1080, while a smaller height is left as is.
            if (_winHeight > SystemParameters.VirtualScreenHeight) _winHeight = SystemParameters.VirtualScreenHeight;
            if (_winWidth > SystemParameters.VirtualScreenWidth) _winWidth = SystemParameters.VirtualScreenWidth;
        }

        public void MoveIntoView() {
            // A window counts as off screen once its centre passes the far edge, and then its far
            // edge is aligned with the screen. Example: top 900, height 600, screen 1080 gives 900
            // + 300 = 1200 > 1080, so top becomes 480.
            if (_winTop + _winHeight / 2 > SystemParameters.VirtualScreenHeight) _winTop = SystemParameters.VirtualScreenHeight - _winHeight;
            if (_winLeft + _winWidth / 2 > SystemParameters.VirtualScreenWidth) _winLeft = SystemParameters.VirtualScreenWidth - _winWidth;
            // These run last, so any negative position, stored or produced above, ends at 0 and
            // the near edges stay reachable.
            if (_winTop < 0) _winTop = 0;
            if (_winLeft < 0) _winLeft = 0;
        }

        /// <summary>
        /// Copies each stored value as is; range checks happen only in SizeToFit and MoveIntoView.
        /// </summary>
        private void Load() {
            _winTop = Settings.Default.WinTop;
            _winLeft = Settings.Default.WinLeft;
            _winHeight = Settings.Default.WinHeight;
            _winWidth = Settings.Default.WinWidth;
            _winState = Settings.Default.WinState;
            _programDocFile = Settings.Default.ProgramDocFile;
            _todaySelectedMonthDiff = Settings.Default.TodaySelectedMonthDiff;
            _todaySelectedMonthDiffStatB = Settings.Default.TodaySelectedMonthDiffStatB;
            _todaySelectedMonthDiffStatE = Settings.Default.TodaySelectedMonthDiffStatE;
            _todaySelectedMonthDiffRepB = Settings.Default.TodaySelectedMonthDiffRepB;
            _todaySelectedMonthDiffRepE = Settings.Default.TodaySelectedMonthDiffRepE;
        }

        public void Save() {
            Settings.Default.ProgramDocFile = _programDocFile;
            Settings.Default.TodaySelectedMonthDiff = _todaySelectedMonthDiff;
            Settings.Default.TodaySelectedMonthDiffStatB = _todaySelectedMonthDiffStatB;
            Settings.Default.TodaySelectedMonthDiffStatE = _todaySelectedMonthDiffStatE;
            Settings.Default.TodaySelectedMonthDiffRepB = _todaySelectedMonthDiffRepB;
            Settings.Default.TodaySelectedMonthDiffRepE = _todaySelectedMonthDiffRepE;
            // While minimized, the geometry and state already stored are kept, so this method
            // never writes a Minimized state.
            if (_winState != WindowState.Minimized) {
                Settings.Default.WinTop = _winTop;
                Settings.Default.WinLeft = _winLeft;
                Settings.Default.WinHeight = _winHeight;
                Settings.Default.WinWidth = _winWidth;
                Settings.Default.WinState = _winState;
            }
            // Without this call the assignments above stay in memory only and are lost when the
            // program exits.
            Settings.Default.Save();
        }
    }
}
