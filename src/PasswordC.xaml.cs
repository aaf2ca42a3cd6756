/*
 * Shows a password prompt and checks the entry against MainWindow.docPW. Both close buttons set
 * MainWindow.IsPasswordOK to false before closing, while a correct entry just closes the window. A
 * wrong entry shows a warning and clears the box. On load the labels are replaced from
 * MainWindow.Lang, and Alt+F4 is swallowed so that shortcut cannot close the window.
 */
using System.IO.IsolatedStorage;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace obbevan {
  public partial class PasswordC : Window {
      /// <summary>
      /// Set after a failed check so the next Return key release only resets it instead of
      /// submitting the now-empty box again.
      /// </summary>
      private bool JustWrong = false;
      /// <summary>
      /// Tracks whether Alt is held, updated by the preview key handlers, so F4 can be recognised
      /// as Alt+F4.
      /// </summary>
      private bool AltDown = false;

      public PasswordC() {
          InitializeComponent();
      }

      private void WindowCloseButton_Click(object sender, RoutedEventArgs e) {
          MainWindow.IsPasswordOK = false;
          this.Close();
      }

      private void OnDragMoveWindow(object sender, MouseButtonEventArgs e) {
          this.DragMove();
      }

      private void btnClose_Click(object sender, RoutedEventArgs e) {
          MainWindow.IsPasswordOK = false;
          this.Close();
      }

      private void btnOK_Click(object sender, RoutedEventArgs e) {
          string tws = "The password you entered is incorrect.";
          string twx = "Warning";
          var ll = ""; var lll = "";
          // The English defaults stay when the language table lacks a key.
          if (MainWindow.Lang.TryGetValue("2017", out ll)) { tws = ll;}
          if (MainWindow.Lang.TryGetValue("9800", out lll)) { twx = lll; }
          if (MainWindow.docPW != pwbPass.Password) {
              Microsoft.Windows.Controls.MessageBox.Show(tws, twx, MessageBoxButton.OK, MessageBoxImage.Warning);
              JustWrong = true;
              pwbPass.Password = ""; ;
          }
          else
              this.Close();
      }

      private void pwbPass_KeyUp(object sender, KeyEventArgs e) {
          if (e.Key == Key.Return) {
              if (!JustWrong) {
                  // Passing null event args works because btnOK_Click never reads them.
                  btnOK_Click(this, null);
              }
              else {
                  JustWrong = false;
              }
          }
      }

      private void Window_PreviewKeyDown(object sender, KeyEventArgs e) {
          if ((e.SystemKey == Key.LeftAlt) || (e.SystemKey == Key.RightAlt)) {
              this.AltDown = true;
          }
          else if ((e.SystemKey == Key.F4) && this.AltDown) {
              // Marking the key handled stops the default Alt+F4 close, which would skip setting
              // IsPasswordOK to false.
              e.Handled = true;
          }
      }

      private void Window_PreviewKeyUp(object sender, KeyEventArgs e) {
          if ((e.SystemKey == Key.LeftAlt) || (e.SystemKey == Key.RightAlt)) {
              this.AltDown = false;
          }
      }

      private void Window_Loaded(object sender, RoutedEventArgs e) {
          var l = "";
          if (MainWindow.Lang.TryGetValue("2027", out l)) { WinTitle.Text = l; }
          if (MainWindow.Lang.TryGetValue("2002", out l)) { tblockDoc.Text = l; }
          if (MainWindow.Lang.TryGetValue("2013", out l)) { tBlockPass.Text = l; }
          if (MainWindow.Lang.TryGetValue("0102", out l)) { tBlockOK.Text = l; }
          if (MainWindow.Lang.TryGetValue("0106", out l)) { tBlockClose.Text = l; }

          this.Focus();
          // Moves keyboard focus to the first focusable element in tab order once the window has
          // loaded.
          this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
          this.Activate();
      }
  }
}
