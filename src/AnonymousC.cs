/*
 * A WPF dialog that shows a set of checkboxes grouped under account, payee, categories, limits,
 * transactions and events, and copies their checked states into static fields on MainWindow. When
 * the window loads, each heading, checkbox caption and the OK button text is looked up by key in
 * the shared MainWindow.Lang table. Only the OK button writes the choices back; the title-bar
 * close button shuts the window without touching MainWindow. The window cannot be closed with
 * Alt+F4, because the key handlers track whether Alt is held and swallow the F4 press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace obbevan
{
    public partial class AnonymousC : Window
    {
        /// <summary>
        /// True while a left or right Alt key is held, set and cleared by the preview key handlers
        /// so the key-down handler can recognise Alt+F4.
        /// </summary>
        private bool AltDown = false;
        public AnonymousC()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Closes without copying any checkbox state, so the MainWindow fields keep whatever values
        /// they had before the dialog opened.
        /// </summary>
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// DragMove throws unless the primary mouse button is down, so this handler belongs on a
        /// mouse-button-down event.
        /// </summary>
        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Captions are set on Loaded rather than in the constructor, so the named controls from
        /// InitializeComponent already exist.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetLanguageText();
        }

        private void SetLanguageText()
        {
            string str;

            // Each key is looked up on its own, and a missing key leaves that control with the
            // text it already had from the markup, so the window still shows something when a
            // translation is absent.
            if (MainWindow.Lang.TryGetValue("0609", out str))
            {
                this.WinTitle.Text = str;
            }
            if (MainWindow.Lang.TryGetValue("0261", out str))
            {
                this.tblockAccount.Text = str;
            }
            // The same key "9900" labels every description or name checkbox, and "9907" labels
            // every notes checkbox, so one translation entry changes all of them.
            if (MainWindow.Lang.TryGetValue("9900", out str))
            {
                this.cboxAccountDescription.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("0903", out str))
            {
                this.cboxAccountInitialBalance.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("9907", out str))
            {
                this.cboxAccountNotes.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("9926", out str))
            {
                this.tblockPayee.Text = str;
            }
            if (MainWindow.Lang.TryGetValue("9900", out str))
            {
                this.cboxPayeeDescription.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("0951", out str))
            {
                this.cboxPayeeWeb.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("0952", out str))
            {
                this.cboxPayeeEmail.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("0953", out str))
            {
                this.cboxPayeeAddress.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("0954", out str))
            {
                this.cboxPayeePhone.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("9907", out str))
            {
                this.cboxPayeeNotes.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("0262", out str))
            {
                this.tblockCategories.Text = str;
            }
            if (MainWindow.Lang.TryGetValue("9900", out str))
            {
                this.cboxCategoriesName.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("1608", out str))
            {
                this.tblockLimits.Text = str;
            }
            if (MainWindow.Lang.TryGetValue("1601", out str))
            {
                this.cboxLimitAmount.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("0434", out str))
            {
                this.tblockTrans.Text = str;
            }
            if (MainWindow.Lang.TryGetValue("9900", out str))
            {
                this.cboxTransDescription.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("9906", out str))
            {
                this.cboxTransAmount.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("9907", out str))
            {
                this.cboxTransNotes.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("9923", out str))
            {
                this.tblockEvent.Text = str;
            }
            if (MainWindow.Lang.TryGetValue("9916", out str))
            {
                this.cboxEventSubject.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("9918", out str))
            {
                this.cboxEventWhere.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("9907", out str))
            {
                this.cboxEventNotes.Content = str;
            }
            if (MainWindow.Lang.TryGetValue("0102", out str))
            {
                this.tblockOKBtn.Text = str;
            }
        }

        /// <summary>
        /// While Alt is held, WPF reports key presses as Key.System and puts the real key in
        /// SystemKey, which is why both Alt and F4 are tested there and not on e.Key.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                this.AltDown = true;
            }
            else if (e.SystemKey == Key.F4 && this.AltDown)
            {
                // Marking Alt+F4 as handled stops the system close, leaving the close button and
                // OK as the ways to dismiss the window.
                e.Handled = true;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Clearing the flag on release means F4 is blocked only while Alt is still down.
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                this.AltDown = false;
            }
        }

        /// <summary>
        /// Copies every checkbox into the MainWindow field with the same name, then closes. Because
        /// those fields are static, the choices outlive this window and are shared with any other
        /// code that reads them.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing with true turns both unchecked (false)
            // and indeterminate (null) into false.
            MainWindow.cboxAccountDescription = this.cboxAccountDescription.IsChecked == true ? true : false;
            MainWindow.cboxAccountInitialBalance = this.cboxAccountInitialBalance.IsChecked == true ? true : false;
            MainWindow.cboxAccountNotes = this.cboxAccountNotes.IsChecked == true ? true : false;

            MainWindow.cboxPayeeDescription = this.cboxPayeeDescription.IsChecked == true ? true : false;
            MainWindow.cboxPayeeWeb = this.cboxPayeeWeb.IsChecked == true ? true : false;
            MainWindow.cboxPayeeEmail = this.cboxPayeeEmail.IsChecked == true ? true : false;
            MainWindow.cboxPayeeAddress = this.cboxPayeeAddress.IsChecked == true ? true : false;
            MainWindow.cboxPayeePhone = this.cboxPayeePhone.IsChecked == true ? true : false;
            MainWindow.cboxPayeeNotes = this.cboxPayeeNotes.IsChecked == true ? true : false;

            MainWindow.cboxCategoriesName = this.cboxCategoriesName.IsChecked == true ? true : false;

            MainWindow.cboxLimitAmount = this.cboxLimitAmount.IsChecked == true ? true : false;

            MainWindow.cboxTransDescription = this.cboxTransDescription.IsChecked == true ? true : false;
            MainWindow.cboxTransAmount = this.cboxTransAmount.IsChecked == true ? true : false;
            MainWindow.cboxTransNotes = this.cboxTransNotes.IsChecked == true ? true : false;

            MainWindow.cboxEventSubject = this.cboxEventSubject.IsChecked == true ? true : false;
            MainWindow.cboxEventWhere = this.cboxEventWhere.IsChecked == true ? true : false;
            MainWindow.cboxEventNotes = this.cboxEventNotes.IsChecked == true ? true : false;

            // Closing comes last, after all eighteen fields have been written.
            this.Close();
        }
    }
}
