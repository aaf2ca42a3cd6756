using System;
using System.Windows;
using System.Windows.Input;

namespace obbevan
{
    /// <summary>
    /// Asks for the date of the copies made by "duplicate to date", and for transactions also
    /// whether the copies have a reminder, are void and are hidden in the calendar (cboxShow sets
    /// the hidden flag, StrforBool position 1). The answer goes to the static
    /// duplicate* fields of the window that opened the dialog.
    /// </summary>
    public partial class DuplicateSpecC : Window
    {
        /// <summary>
        /// Set by the caller: a flag box starts checked when every selected transaction has it.
        /// </summary>
        public bool duplicateRemindSelect = false;
        public bool duplicateVoidSelect = false;
        public bool duplicateShowSelect = false;

        /// <summary>
        /// Who opened the dialog: 0 transactions and 2 events of TransactionsEditWindow2C, 1
        /// transactions and 3 events of Search. Events have no reminder, void or show flag.
        /// </summary>
        public int duplicateSpecWinType = 0;

        public DuplicateSpecC()
        {
            InitializeComponent();
        }

        private bool ForEditWindow
        {
            get { return duplicateSpecWinType == 0 || duplicateSpecWinType == 2; }
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing is duplicated unless OK is pressed; the event callers do not clear the flag
            // themselves.
            if (ForEditWindow)
                TransactionsEditWindow2C.duplicateSpecOK = false;
            else
                Search.duplicateSpecOK = false;

            SetLanguageText();
            dpDate.SelectedDate = DateTime.Today;
            cboxRemind.IsChecked = duplicateRemindSelect;
            cboxVoid.IsChecked = duplicateVoidSelect;
            cboxShow.IsChecked = duplicateShowSelect;
            if (duplicateSpecWinType == 2 || duplicateSpecWinType == 3)
            {
                spFlags.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A flag counts as changed when its box differs from how it started; an unchanged flag
        /// leaves each copy with the value of its own source.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DateTime date = dpDate.SelectedDate.GetValueOrDefault(DateTime.Today);
            bool remind = cboxRemind.IsChecked == true;
            bool vo = cboxVoid.IsChecked == true;
            bool show = cboxShow.IsChecked == true;
            if (ForEditWindow)
            {
                TransactionsEditWindow2C.duplicateSpecDate = date;
                TransactionsEditWindow2C.duplicateRemind = remind;
                TransactionsEditWindow2C.duplicateRemindChange = remind != duplicateRemindSelect;
                TransactionsEditWindow2C.duplicateVoid = vo;
                TransactionsEditWindow2C.duplicateVoidChange = vo != duplicateVoidSelect;
                TransactionsEditWindow2C.duplicateShow = show;
                TransactionsEditWindow2C.duplicateShowChange = show != duplicateShowSelect;
                TransactionsEditWindow2C.duplicateSpecOK = true;
            }
            else
            {
                Search.duplicateSpecDate = date;
                Search.duplicateRemind = remind;
                Search.duplicateRemindChange = remind != duplicateRemindSelect;
                Search.duplicateVoid = vo;
                Search.duplicateVoidChange = vo != duplicateVoidSelect;
                Search.duplicateShow = show;
                Search.duplicateShowChange = show != duplicateShowSelect;
                Search.duplicateSpecOK = true;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SetLanguageText()
        {
            string s = "";
            if (MainWindow.Lang.TryGetValue("2351", out s)) { tblockWinTitle.Text = s; }
            if (MainWindow.Lang.TryGetValue("9910", out s)) { tblockDate.Text = s; }
            if (MainWindow.Lang.TryGetValue("9914", out s)) { cboxRemind.Content = s; }
            if (MainWindow.Lang.TryGetValue("2340", out s)) { cboxVoid.Content = s; }
            if (MainWindow.Lang.TryGetValue("2342", out s)) { cboxShow.Content = s; }
            if (MainWindow.Lang.TryGetValue("0102", out s)) { tblockOKBtn.Text = s; }
            if (MainWindow.Lang.TryGetValue("0104", out s)) { tblockCancelBtn.Text = s; }
        }
    }
}
