/*
 * Edits calendar display preferences that live in static fields on MainWindow. On load it fills
 * the combo boxes, check boxes and radio buttons from those fields, using labels from the language
 * table where a key exists. OK writes every choice back, sets NeedCalUpdatePref and closes, while
 * Cancel and the close button just close and leave the fields untouched. The font-size setting is
 * stored in a different order than it is listed, so the load and save switches must stay mirror
 * images of each other.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;


namespace obbevan
{
    /// <summary>
    /// Interaction logic for CalendarPreferencesC.xaml
    /// </summary>

    public partial class CalendarPreferencesC : Window
    {
        public CalendarPreferencesC()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Closes without saving, the same as Cancel.
        /// </summary>
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }


        private void docWin_Loaded(object sender, RoutedEventArgs e)
        {
            //------- Multi-Language Support -------
            cboxShowEvents.Visibility = Visibility.Hidden;
            // Labels are applied first, and any key missing from the table leaves the XAML text in
            // place.
            SetLanguageText();


            //--------- cboxCalStyle combobox ----------
            cboxCalStyle.Items.Clear();
            // English defaults are kept unless the language table supplies a translation.
            string cs1 = "White"; string cs2 = "Blue";
            string tlang1 = ""; string tlang2 = "";
            if (MainWindow.Lang.TryGetValue("2031", out tlang1)) { cs1 = tlang1; }
            if (MainWindow.Lang.TryGetValue("2032", out tlang2)) { cs2 = tlang2; }
            cboxCalStyle.Items.Add(cs1);     
            cboxCalStyle.Items.Add(cs2);     
            // The stored value is simply the position in this list: 0 is the first style and 1 the
            // second.
            cboxCalStyle.SelectedIndex = MainWindow.DocumentInt01; 


            //-------- cboxCalFontSize combobox --------
            cboxCalFontSize.Items.Clear();
            string cf1 = "Small"; string cf2 = "Medium"; string cf3 = "Large"; string cf4 = "Extra large";
            string tlang11 = ""; string tlang12 = "";
            string tlang13 = ""; string tlang14 = "";
            if (MainWindow.Lang.TryGetValue("2034", out tlang11)) { cf1 = tlang11; }
            if (MainWindow.Lang.TryGetValue("2035", out tlang12)) { cf2 = tlang12; }
            if (MainWindow.Lang.TryGetValue("2036", out tlang13)) { cf3 = tlang13; }
            if (MainWindow.Lang.TryGetValue("2037", out tlang14)) { cf4 = tlang14; }
            cboxCalFontSize.Items.Add(cf1);     
            cboxCalFontSize.Items.Add(cf2);     
            cboxCalFontSize.Items.Add(cf3);
            cboxCalFontSize.Items.Add(cf4);
            // Stored values map to list positions as 0→1 (Medium), 1→0 (Small), 2→2 and 3→3. For
            // example, a stored 0 shows Medium. Any other value leaves the selection unset by this
            // code.
            switch (MainWindow.DocumentInt02)
            {
                case 0:
                    cboxCalFontSize.SelectedIndex = 1;
                    break;

                case 1:
                    cboxCalFontSize.SelectedIndex = 0;
                    break;

                case 2:
                    cboxCalFontSize.SelectedIndex = 2;
                    break;

                case 3:
                    cboxCalFontSize.SelectedIndex = 3;
                    break;
            }


            //-------- cboxFirstDayMenu combobox -------
            cboxFirstDayMenu.Items.Clear();
            // These fixed dates fall on a Sunday and a Monday, so the list is Sunday at index 0
            // and Monday at index 1.
            DateTime temp1 = new DateTime(2014, 03, 30); //Sunday
            DateTime temp2 = new DateTime(2014, 03, 31); //Monday
            // The "dddd" format gives the full weekday name in the current culture, so these
            // entries are localized without the language table.
            cboxFirstDayMenu.Items.Add(temp1.ToString("dddd"));    
            cboxFirstDayMenu.Items.Add(temp2.ToString("dddd"));
            // The selected index is what gets stored back in ReservedProgramIntParam2 on OK.
            cboxFirstDayMenu.SelectedIndex = MainWindow.ReservedProgramIntParam2; 


            //----- cboxShowTrans checkbox --------
            cboxShowTrans.IsChecked = MainWindow.ShowTransactionsInCalendar;


            //----- cboxShowEvents checkbox --------
            cboxShowEvents.IsChecked = MainWindow.ShowEventsInCalendar;


            //----- rdbRunBal checkbox -------------
            rdbRunBal.IsChecked = MainWindow.CalendarBalance;
            // Both radio buttons are set explicitly so their state always reflects the one
            // boolean.
            rdbDailyBal.IsChecked = !MainWindow.CalendarBalance;

            //----- Displayed Calendar Items --------
            switch (MainWindow.DisplayedCalendarItems)
            {
                // 0 selects rdbTrans, 1 rdbCat and 2 rdbPay; any other value leaves the buttons as
                // XAML defines them.
                case 0:
                    rdbTrans.IsChecked = true;
                    break;

                case 1:
                    rdbCat.IsChecked = true;
                    break;

                case 2:
                    rdbPay.IsChecked = true;
                    break;
            }


        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {

            // The flag is set on every OK, even when nothing changed, so MainWindow can rebuild
            // the calendar.
            MainWindow.NeedCalUpdatePref = true; 
            //------------- cboxCalStyle -----------
            MainWindow.DocumentInt01 = cboxCalStyle.SelectedIndex;
            //------------- cboxCalFontSize -----------
            int x1 = cboxCalFontSize.SelectedIndex;
            // This reverses the load mapping: index 0 (Small) is stored as 1 and index 1 (Medium)
            // as 0. With no selection (-1), DocumentInt02 keeps its old value.
            switch (x1)
            {
                case 0:
                    MainWindow.DocumentInt02 = 1;
                    break;

                case 1:
                    MainWindow.DocumentInt02 = 0;
                    break;

                case 2:
                    MainWindow.DocumentInt02 = 2;
                    break;

                case 3:
                    MainWindow.DocumentInt02 = 3;
                    break;

            }

            //--------------- cboxFirstDayMenu --------
            MainWindow.ReservedProgramIntParam2 = cboxFirstDayMenu.SelectedIndex; 

            //---------- cboxShowTrans checkbox -------
            MainWindow.ShowTransactionsInCalendar = cboxShowTrans.IsChecked == true;

            //---------- cboxShowEvents checkbox -------
            MainWindow.ShowEventsInCalendar = cboxShowEvents.IsChecked == true;

            //---------- Balance rdbRunBal checkbox --------
            MainWindow.CalendarBalance = rdbRunBal.IsChecked == true;

            //---------- Select Panel ---------
            if (rdbTrans.IsChecked == true)
            {
                // When none of the three buttons is checked, DisplayedCalendarItems keeps its
                // previous value.
                MainWindow.DisplayedCalendarItems = 0;
            }

            if (rdbCat.IsChecked == true)
            {
                MainWindow.DisplayedCalendarItems = 1;
            }

            if (rdbPay.IsChecked == true)
            {
                MainWindow.DisplayedCalendarItems = 2;
            }

            // The window closes only after every field has been written.
            this.Close();
        }

        /// <summary>
        /// Nothing is written back, so all changes made in the dialog are discarded.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SetLanguageText()
        {
            string ulang = "";
            //----------- Calendar Preferences -----------
            if (MainWindow.Lang.TryGetValue("0475", out ulang)) { cboxShowTrans.Content = ulang; }
            if (MainWindow.Lang.TryGetValue("0476", out ulang)) { cboxShowEvents.Content = ulang; }
            if (MainWindow.Lang.TryGetValue("2030", out ulang)) { tblockCalStyle.Text = ulang; }
            if (MainWindow.Lang.TryGetValue("2033", out ulang)) { tblockCalFontSize.Text = ulang; }
            if (MainWindow.Lang.TryGetValue("2020", out ulang)) { tblockFirstDay.Text = ulang; }

            //================ Language Support =================
            if (MainWindow.Lang.TryGetValue("0479", out ulang)) { tblockWinTitle.Text = ulang; } 
            if (MainWindow.Lang.TryGetValue("0475", out ulang)) { cboxShowTrans.Content = ulang; } 
            if (MainWindow.Lang.TryGetValue("0476", out ulang)) { cboxShowEvents.Content = ulang; } 
            if (MainWindow.Lang.TryGetValue("0481", out ulang)) { tblockShowBalance.Text = ulang; }
            if (MainWindow.Lang.TryGetValue("0443", out ulang)) { rdbRunBal.Content = ulang; }
            if (MainWindow.Lang.TryGetValue("2306", out ulang)) { rdbDailyBal.Content = ulang; }
            // The text " [F12]" is appended only to a translated label; without the key, the XAML
            // text is shown unchanged.
            if (MainWindow.Lang.TryGetValue("0482", out ulang)) { tblockShowTransCatSubcat.Text = ulang + "  [F12]"; } 
            if (MainWindow.Lang.TryGetValue("0434", out ulang)) { rdbTrans.Content = ulang; } 
            if (MainWindow.Lang.TryGetValue("0483", out ulang)) { rdbCat.Content = ulang; } 
            // Button captions are TextBlocks inside the buttons, so their Text is set rather than
            // the button Content.
            if (MainWindow.Lang.TryGetValue("0102", out ulang)) { tblockOKBtn.Text = ulang; } 
            if (MainWindow.Lang.TryGetValue("0104", out ulang)) { tblockCancelBtn.Text = ulang; }
            if (MainWindow.Lang.TryGetValue("0488", out ulang)) { rdbPay.Content = ulang; } 


        }



    }


}
