/*
 * Handles user input in a window that edits one day's transactions and events. It keeps each input
 * field's "weak" flag (empty or default, so autocomplete may overwrite it) and its modified flag.
 * When a known transaction name is chosen, it prefills those weak fields from the nearest earlier
 * or later transaction with that name. It also steps the shown day and adds, deletes and saves
 * events in the shared MainWindow.Events list. Edits set MainWindow.NeedDocumentSave,
 * IsTransChange and needUpdate plus the local needCalendarUpdate, and closing the window turns
 * those flags into the CalendarUpdateFromTransEditWin and UndoUpdateFromTransEditWin callbacks.
 * After each event change, CreateEventRows rebuilds the list rows and LoadStat refreshes the daily
 * statistics.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Windows.Controls;

using System.Windows.Threading;
using System.Windows.Documents;


namespace obbevan
{
    /// <summary>
    /// Interaction logic for TransactionsEditWindow2C.xaml
    /// </summary>
    public partial class TransactionsEditWindow2C : Window
    {
        /// <summary>
        /// Runs when the window closes. It stores the window size and then raises the two update
        /// callbacks if their conditions hold.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The size is stored only in the Normal state, so a maximized or minimized size is
            // never remembered as the window's size.
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                // The W and H entries for this window name are removed before they are added
                // again, so each key ends up holding the latest size.
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }

            // This fires only if an event was added, changed or deleted here, and only when a
            // listener is attached. The flag is cleared so the callback runs once per change.
            if (needCalendarUpdate && CalendarUpdateFromTransEditWin != null)
            {
                CalendarUpdateFromTransEditWin(this);
                needCalendarUpdate = false;
            }

            // This reads the global MainWindow.IsTransChange flag and does not reset it, so the
            // undo listener is told on every close while that flag stays set.
            if (MainWindow.IsTransChange && UndoUpdateFromTransEditWin != null)
            {
                UndoUpdateFromTransEditWin(this);
            }
        }



        /// <summary>
        /// Mouse capture held by the Calendar or one of its CalendarItem parts is released on
        /// mouse-up. Without this, the calendar keeps the capture, and the first click on another
        /// control in the window only ends the capture instead of acting.
        /// </summary>
        private void TransEditWinCalendar_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.Captured is System.Windows.Controls.Calendar ||
            e.MouseDevice.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }



        #region Transaction management

        /// <summary>
        /// Keyboard shortcuts for the transaction list: Delete removes the selection and Insert
        /// starts a new transaction. Both handlers are called with null event args, so they must
        /// not read their e parameter.
        /// </summary>
        private void lstvTrans_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // With no rows there is nothing to delete, so the delete handler is not called.
                if (lstvTrans.Items.Count > 0)
                {
                    btnDeleteTransation_Click(this, null);
                }
            }
            if (e.Key == Key.Insert)
            {
                btnAddNewTransaction_Click(this, null);
            }
        }


        /// <summary>
        /// Clicking the details border warns that a recurring transaction cannot be edited here.
        /// The localized text is fetched on every click, but the box appears only while
        /// isRecurringSelected is set.
        /// </summary>
        private void borderDetails_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string messageBoxText = "Recurring transactions can be edited only in 'Recurring transactions window'.";
            string caption = "Warning";
            string ttmp = "";
            string ttmp1 = "";
            // Each string starts as an English default and is replaced by the MainWindow.Lang
            // entry when that key exists.
            if (MainWindow.Lang.TryGetValue("2316", out ttmp))
            {
                messageBoxText = ttmp;
            }
            if (MainWindow.Lang.TryGetValue("9800", out ttmp1))
            {
                caption = ttmp1;
            }
            if (isRecurringSelected)
            {
                Microsoft.Windows.Controls.MessageBox.Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Runs when the chosen transaction name changes and, with autocomplete on, prefills the
        /// other fields from a past transaction of the same name. Only fields whose IsWeak flag is
        /// set are overwritten, so values the user typed survive. The search first walks back from
        /// the window date, then forward, and the closest day with a match wins. When fromCatMod is
        /// set, or autocomplete is off, only the modified flag and the Save button change.
        /// </summary>
        private void tboxName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsTransNameModified = true;
            if (!fromCatMod)
            {
                if (MainWindow.AutocompleteInput)
                {
                    bool exit = false;
                    TimeSpan span;
                    double maxSpan = 0;
                    ObservableCollection<Transact> filteredTransList = new ObservableCollection<Transact>();
                    filteredTransList.Clear();
                    bool old = false;

                    // The selected name is matched against the combobox items. When nothing is
                    // selected, the scan stops at once and no prefill happens.
                    foreach (string str in tboxName.Items)
                    {
                        if (tboxName.SelectedValue == null)
                        {
                            break;
                        }
                        if (str == tboxName.SelectedValue.ToString())
                        {
                            foreach (Transact tans in MainWindow.Transactions)
                            {
                                if (tans.Name == str)
                                {
                                    // Only transactions of the kind the radio buttons select are
                                    // kept: IE 0 when Income is checked, IE 1 when Expense is
                                    // checked. All others are skipped.
                                    if (!(rdbIncome.IsChecked == true && tans.IE == 0) && !(rdbExpense.IsChecked == true && tans.IE == 1))
                                    {
                                        continue;
                                    }
                                    // Each match is inserted at the front, so the list runs in
                                    // reverse of MainWindow.Transactions. On a day with several
                                    // matches, the one stored last in MainWindow.Transactions is
                                    // found first.
                                    filteredTransList.Insert(0, tans);
                                    // maxSpan ends as the largest number of days from a match back
                                    // to the window date. Matches dated after the window date give
                                    // negative spans and never raise it.
                                    span = transEditWinDate - tans.Date;
                                    if (span.TotalDays > maxSpan)
                                    {
                                        maxSpan = span.TotalDays;
                                    }
                                }
                            }

                            // This is the backward search. i = 0 is the window date itself, and
                            // the loop stops at LookingBackDayForPrefilling or once i passes
                            // maxSpan, since no match lies further back. Example: window date the
                            // 10th, matches on the 3rd and the 8th, so maxSpan = 7. At i = 2 the
                            // 8th matches and the walk ends.
                            for (int i = 0; i < MainWindow.LookingBackDayForPrefilling; i++)
                            {
                                if (i > maxSpan)
                                {
                                    break;
                                }
                                foreach (Transact filteredTrans in filteredTransList)
                                {

                                    // The dates are compared as exact DateTime values, so a match
                                    // must fall on the same instant as the window date shifted by
                                    // i days.
                                    if (filteredTrans.Date == transEditWinDate.AddDays(-1 * i))
                                    {
                                        // needNameListUpdate stays false while the fields are
                                        // assigned and is set back to true once the copy is done.
                                        needNameListUpdate = false;
                                        old = true;
                                        // Assigning a field runs that field's change handler,
                                        // which can clear its weak flag; for example,
                                        // tboxPrice_ValueChanged clears IsWeakPrice for a non-null
                                        // value. Setting the flag back to true keeps the field
                                        // open to the next prefill. A new category also reloads
                                        // the subcategory list and marks the subcategory weak, so
                                        // the next line fills it.
                                        if (IsWeakPrice) { tboxPrice.Value = filteredTrans.Price; IsWeakPrice = true; }
                                        if (IsWeakCat) { cmbCategory.SelectedValue = AddTransfer(filteredTrans.Category); LoadTransSubCategoriesToComboBox(filteredTrans.Category); IsWeakCat = true; IsWeakSubCat = true; }
                                        if (IsWeakSubCat) { cmbSubcategory.SelectedValue = filteredTrans.SubCategory; IsWeakSubCat = true; }
                                        if (IsWeakAccount) { cboxAccounts.SelectedValue = filteredTrans.Account; IsWeakAccount = true; }
                                        if (IsWeakPayee) { cboxPayees.SelectedValue = filteredTrans.Payee; IsWeakPayee = true; }
                                        if (IsWeakNote) { tboxNote.Text = filteredTrans.Note; IsWeakNote = true; }
                                        exit = true;
                                        needNameListUpdate = true;
                                        break;
                                    }
                                }
                                if (exit)
                                {
                                    break;
                                }
                            }

                            if (!exit)
                            {
                                // This is the forward search. It starts at 1 because the window
                                // date was already tried, and it covers up to
                                // LookingForwardDayForPrefilling - 1 days ahead. It has no maxSpan
                                // limit, because maxSpan only measures matches in the past.
                                for (int i = 1; i < MainWindow.LookingForwardDayForPrefilling; i++)
                                {
                                    foreach (Transact filteredTrans in filteredTransList)
                                    {
                                        if (filteredTrans.Date == transEditWinDate.AddDays(i))
                                        {
                                            needNameListUpdate = false;
                                            old = true;
                                            if (IsWeakPrice) { tboxPrice.Value = filteredTrans.Price; IsWeakPrice = true; }
                                            if (IsWeakCat) { cmbCategory.SelectedValue = AddTransfer(filteredTrans.Category); LoadTransSubCategoriesToComboBox(filteredTrans.Category); IsWeakCat = true; IsWeakSubCat = true; }
                                            if (IsWeakSubCat) { cmbSubcategory.SelectedValue = filteredTrans.SubCategory; IsWeakSubCat = true; }
                                            if (IsWeakAccount) { cboxAccounts.SelectedValue = filteredTrans.Account; IsWeakAccount = true; }
                                            if (IsWeakPayee) { cboxPayees.SelectedValue = filteredTrans.Payee; IsWeakPayee = true; }
                                            if (IsWeakNote) { tboxNote.Text = filteredTrans.Note; IsWeakNote = true; }
                                            exit = true;
                                            needNameListUpdate = true;
                                            break;
                                        }
                                    }
                                    if (exit)
                                    {
                                        break;
                                    }
                                }
                            }

                            // Once a prefill has been done, the outer scan over the name items
                            // stops.
                            if (exit)
                            {
                                break;
                            }
                        }

                    }

                    // If no past transaction matched and a name is present, the weak fields go
                    // back to their defaults: index 0 for the comboboxes, a null price and an
                    // empty note. Fields the user set are left alone.
                    if (!old)
                    {
                        if (tboxName.Text != "")
                        {
                            if (IsWeakCat) { cmbCategory.SelectedIndex = 0; IsWeakCat = true; }
                            if (IsWeakSubCat) { cmbSubcategory.SelectedIndex = 0; IsWeakSubCat = true; }
                            if (IsWeakAccount) { cboxAccounts.SelectedIndex = 0; IsWeakAccount = true; }
                            if (IsWeakPayee) { cboxPayees.SelectedIndex = 0; IsWeakPayee = true; }
                            if (IsWeakPrice) { tboxPrice.Value = null; IsWeakPrice = true; }
                            if (IsWeakNote) { tboxNote.Text = ""; IsWeakNote = true; }
                        }
                    }
                    // An empty name reloads the initial name list.
                    if (tboxName.Text == "")
                    {
                        LoadNameListInitial();
                    }
                }
            }

            // Any name change, with or without a prefill, enables saving.
            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// Selecting account index 0 (the default entry) marks the account weak so autocomplete may
        /// replace it. Any other index protects the user's choice.
        /// </summary>
        private void cboxAccounts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsTransAccountModified = true;

            if (cboxAccounts.SelectedIndex == 0)
            {
                IsWeakAccount = true;
            }
            else
            {
                IsWeakAccount = false;
            }


            // In transfer mode, the target-account list is rebuilt with LoadAccounts2ToCombobox
            // after the source changes. The previous target is then reselected by its text, which
            // works only if that name is still in the rebuilt list.
            if (cboxTransfer.IsChecked == true)
            {
                string accNameTo = "";
                if (cboxAccountsTo.SelectedValue != null)
                {
                    accNameTo = cboxAccountsTo.SelectedItem.ToString();
                }
                LoadAccounts2ToCombobox();
                cboxAccountsTo.SelectedValue = accNameTo;
            }
            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// Payee follows the same rule: index 0 counts as weak and may be prefilled, and any other
        /// index is the user's choice.
        /// </summary>
        private void cboxPayees_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsTransPayeeModified = true;
            if (cboxPayees.SelectedIndex == 0)
            {
                IsWeakPayee = true;
            }
            else
            {
                IsWeakPayee = false;
            }

            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// An empty (null) price is weak and may be prefilled; any entered value protects the
        /// field.
        /// </summary>
        private void tboxPrice_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            IsTransPriceModified = true;
            if (!tboxPrice.Value.HasValue)
            {
                IsWeakPrice = true;
            }
            else
            {
                IsWeakPrice = false;
            }
        }

        /// <summary>
        /// An empty note is weak and may be prefilled; any text protects it.
        /// </summary>
        private void tboxNote_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsTransNoteModified = true;
            if (tboxNote.Text == "")
            {
                IsWeakNote = true;
            }
            else
            {
                IsWeakNote = false;
            }

            btnSaveTransaction.IsEnabled = true;
        }

        #endregion

        #region Calendar


        private void cBoxRemind_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void cBoxRemind_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Moves the window back one day. The calendar's SelectedDate and DisplayDate are set
        /// first, then the transaction and event rows are rebuilt. The title and statistics header
        /// are built last, from transEditWinDate as it stands after those steps.
        /// </summary>
        private void btnPrevDay_Click(object sender, RoutedEventArgs e)
        {
            string s1707 = "Daily transactions/events", ttmp = "";
            if (MainWindow.Lang.TryGetValue("2329", out ttmp))
            {
                s1707 = ttmp;
            }

            TransEditWinCalendar.SelectedDate = transEditWinDate.AddDays(-1);
            TransEditWinCalendar.DisplayDate = transEditWinDate.AddDays(-1);

            // -1 is the same value the delete handler passes; the save handler passes a computed
            // row index instead.
            CreateTransactionRows(-1);
            CreateEventRows(-1);

            WinTitle.Text = s1707 + " - " + transEditWinDate.ToShortDateString();

            string ss = "Statistic", ttmp1 = "";
            if (MainWindow.Lang.TryGetValue("2303", out ttmp1))
            {
                ss = ttmp1;
            }
            tblockDailyStat.Text = ss + " - " + transEditWinDate.ToShortDateString();
        }

        /// <summary>
        /// Mirror of btnPrevDay_Click that moves forward one day, with the same order of calendar
        /// update, row rebuild and headers.
        /// </summary>
        private void btnNextDay_Click(object sender, RoutedEventArgs e)
        {
            string s1707 = "Daily transactions/events", ttmp = "";
            if (MainWindow.Lang.TryGetValue("2329", out ttmp))
            {
                s1707 = ttmp;
            }

            TransEditWinCalendar.SelectedDate = transEditWinDate.AddDays(1);
            TransEditWinCalendar.DisplayDate = transEditWinDate.AddDays(1);

            CreateTransactionRows(-1);
            CreateEventRows(-1);

            WinTitle.Text = s1707 + " - " + transEditWinDate.ToShortDateString();

            string ss = "Statistic", ttmp1 = "";
            if (MainWindow.Lang.TryGetValue("2303", out ttmp1))
            {
                ss = ttmp1;
            }
            tblockDailyStat.Text = ss + " - " + transEditWinDate.ToShortDateString();
        }

        #endregion

        #region Events management

        /// <summary>
        /// Starts a new event, unless the event limit is reached while MainWindow.activatedOK is
        /// false. In that case it shows a warning whose caption includes the current event count.
        /// Attachments and links are reloaded before the check, so this happens in both cases.
        /// </summary>
        private void btnAddNewEvent_Click(object sender, RoutedEventArgs e)
        {
            LoadAttachmentsE();
            LoadLinksE();
            if (MainWindow.Events.Count >= MainWindow.transactionsInTrial && !MainWindow.activatedOK)
            {
                string messageBoxText = "Maximum number of events in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
                string caption = "Warning";
                string eventCountText = "Number of events in current document:";
                string ttmp = "", ttmp1 = "", ttmp2 = "";
                if (MainWindow.Lang.TryGetValue("2325", out ttmp))
                {
                    messageBoxText = ttmp;
                }
                if (MainWindow.Lang.TryGetValue("9800", out ttmp1))
                {
                    caption = ttmp1;
                }
                if (MainWindow.Lang.TryGetValue("2326", out ttmp2))
                {
                    eventCountText = ttmp2;
                }
                Microsoft.Windows.Controls.MessageBox.Show(messageBoxText, caption + ": " + eventCountText + " " + MainWindow.Events.Count.ToString(), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                // Clearing the selection runs lstvEvent_SelectionChanged, which disables
                // grdEventDetails and the Save button. The fields are enabled again after that, so
                // this step must come first.
                lstvEvent.SelectedIndex = -1;
                tboxNote1.IsEnabled = true;
                dpDateTime.IsEnabled = true;
                cmbCategory1.IsEnabled = true;
                tboxSubject.IsEnabled = true;
                btnEditCat1.IsEnabled = true;
                cboxPriority.IsEnabled = true;
                cmbWhere.IsEnabled = true;
                grdEventDetails.IsEnabled = true;
                InputFieldsToEmptyEvent();
                LoadEventCategoriesToComboBox();
                LoadNameListInitialEvent();
                tboxSubject.Focus();
                // Every event field of the blank form starts weak.
                IsWeakCatEvent = true;
                IsWeakPriority = true;
                IsWeakWhere = true;
                IsWeakNoteEvent = true;

            }
            // Save is enabled even when the limit warning was shown. btnSaveEvent_Click checks the
            // limit again before it adds anything.
            btnSaveEvent.IsEnabled = true;
        }

        private void btnDeleteEvent_Click(object sender, RoutedEventArgs e)
        {
            // The selected row position is kept so a nearby row can be selected again after the
            // rows are rebuilt.
            int storedSelection = lstvEvent.SelectedIndex;
            if (lstvEvent.SelectedIndex != -1)
            {
                // EventConn maps list rows (List) to indices in MainWindow.Events (Trans). The
                // rows follow the order of MainWindow.Events and GetSelectedIndicesEvent gives
                // them from the highest down, so each removal leaves the later indices valid.
                GetSelectedIndicesEvent();
                foreach (int selectedIndexEvent in selectedIndicesEvent)
                {
                    foreach (TransConnection tConn in EventConn)
                    {
                        if (selectedIndexEvent == tConn.List)
                        {
                            MainWindow.Events.RemoveAt(tConn.Trans);
                        }
                    }
                }

                // Marks the document as unsaved and flags the change for the undo and calendar
                // updates raised when the window closes.
                MainWindow.NeedDocumentSave = true;
                MainWindow.IsTransChange = true;
                MainWindow.needUpdate = true;
                CreateEventRows(-1);
                // The same position is reselected if it still exists, otherwise the row above it.
                // Example: 5 rows with row 4 selected; after one deletion there are 4 rows, so row
                // 3 is selected. If the last row was deleted, -1 clears the selection.
                if (lstvEvent.Items.Count > storedSelection)
                {
                    lstvEvent.SelectedIndex = storedSelection;
                }
                else
                {
                    lstvEvent.SelectedIndex = storedSelection - 1;
                }
                needCalendarUpdate = true;
            }

            // Statistics are refreshed even when nothing was selected.
            LoadStat();
        }

        /// <summary>
        /// Event list shortcuts: Delete (only when rows exist) removes the selection, and Insert
        /// starts a new event. Both pass null event args.
        /// </summary>
        private void lstvEvent_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                if (lstvEvent.Items.Count > 0)
                {
                    btnDeleteEvent_Click(this, null);
                }
            }
            if (e.Key == Key.Insert)
            {
                btnAddNewEvent_Click(this, null);
            }
        }





        #endregion

        /// <summary>
        /// Loads the newly selected event into the form, or disables the form when there is no
        /// selection. The per-event local attachments and links are cleared first, so nothing from
        /// the previous selection carries over.
        /// </summary>
        private void lstvEvent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MainWindow.Attachments_localE.Clear();
            MainWindow.Links_localE.Clear();
            if (lstvEvent.SelectedIndex == -1)
            {
                grdEventDetails.IsEnabled = false;
                Close1.IsEnabled = true;
                btnSaveEvent.IsEnabled = false;
            }
            else
            {
                EnableInputFieldsEvents();
                grdEventDetails.IsEnabled = true;
                LoadEventDetails();
                // The loaded fields hold real values, so none of them is weak and autocomplete
                // cannot overwrite them.
                IsWeakCatEvent = false;
                IsWeakPriority = false;
                IsWeakWhere = false;
                IsWeakNoteEvent = false;
            }
            cmbCategory1_DataChanged();
            // The modified flags are cleared after the details are loaded, so only edits the user
            // makes later count as modifications. btnSaveEvent_Click uses these flags to decide
            // which fields to apply across a multi-selection.
            IsEventSubjectModified = false;
            IsEventCatModified = false;
            IsEventPriorityModified = false;
            IsEventWhereModified = false;
            IsEventNoteModified = false;
            // With several events selected, the date picker is disabled.
            if (lstvEvent.SelectedIndex != -1 && lstvEvent.SelectedItems.Count > 1)
            {
                dpDateTime.IsEnabled = false;
            }
            else
            {
                dpDateTime.IsEnabled = true;
            }
            LoadAttachmentsE();
            LoadLinksE();
        }

        /// <summary>
        /// Saves the form as a new event, as a replacement for the one selected event, or as a
        /// field-by-field merge into each selected event. It then moves the window to the saved
        /// date if needed and rebuilds the rows.
        /// </summary>
        private void btnSaveEvent_Click(object sender, RoutedEventArgs e)
        {
            // Attachments and links are copied into new collections, so the saved event does not
            // hold the MainWindow.Attachments_localE and Links_localE instances that
            // lstvEvent_SelectionChanged clears.
            ObservableCollection<AttachedFile> Attachments_localEstore = new ObservableCollection<AttachedFile>();
            ObservableCollection<Links> Links_localEstore = new ObservableCollection<Links>();
            Attachments_localEstore.Clear();
            foreach (AttachedFile at in MainWindow.Attachments_localE)
            {
                Attachments_localEstore.Add(at);
            }
            Links_localEstore.Clear();
            foreach (Links lt in MainWindow.Links_localE)
            {
                Links_localEstore.Add(lt);
            }

            saveError = false;
            string s2305 = "Daily transactions, events", s2306 = "Please fill the 'Subject' field.", werning = "Maximum number of events in Trial version are 50. Please activate to remove all limitations.", ttmp = "Warning";
            string ttmp1 = "", ttmp2 = "", ttmp3 = "", ttmp4="";

            if (MainWindow.Lang.TryGetValue("2329", out ttmp1))
            {
                s2305 = ttmp1;
            }
            if (MainWindow.Lang.TryGetValue("2324", out ttmp2))
            {
                s2306 = ttmp2;
            }
            if (MainWindow.Lang.TryGetValue("2325", out ttmp3))
            {
                werning = ttmp3;
            }
            if (MainWindow.Lang.TryGetValue("9800", out ttmp4))
            {
                ttmp = ttmp4;
            }

            // A subject is required, except in a multi-selection whose subject field the user has
            // not touched. In that case each event keeps or receives a subject per the merge rules
            // below.
            if (!String.IsNullOrWhiteSpace(tboxSubject.Text) || (!IsEventSubjectModified && lstvEvent.SelectedItems.Count > 1))
            {
                needActivate = false;
                int index = -1;
                string catname = "";
                byte priority = 0;
                if (cmbCategory1.SelectedValue != null)
                {
                    catname = cmbCategory1.SelectedValue.ToString();
                }
                if ((cboxPriority.SelectedValue != null) && (cboxPriority.SelectedIndex != -1))
                {
                    // The priority is stored as the selected index converted to a byte.
                    priority = Convert.ToByte(cboxPriority.SelectedIndex);
                }

                if ((lstvEvent.SelectedIndex == -1))//new event
                {
                    // The limit is checked again here, because the add button leaves Save enabled
                    // even after showing its warning.
                    if (MainWindow.Events.Count < MainWindow.transactionsInTrial || MainWindow.activatedOK)
                    {
                        MainWindow.Events.Add(new Event(tboxSubject.Text, Convert.ToDateTime(dpDateTime.Value), catname, priority, tboxNote1.Text, cmbWhere.Text, Attachments_localEstore, Links_localEstore));
                        MainWindow.NeedDocumentSave = true;
                        MainWindow.IsTransChange = true;
                        MainWindow.needUpdate = true;
                        // This computes the row to select afterwards by counting the events on the
                        // new event's day, minus one for the -1 start. The new event was appended
                        // last, so it is the final one counted. Example: 2 events already on the
                        // 5th, save a third on the 5th, so index = 2.
                        foreach (Event ev in MainWindow.Events)
                        {
                            if ((transEditWinDate == new DateTime(Convert.ToDateTime(dpDateTime.Value).Year, Convert.ToDateTime(dpDateTime.Value).Month, Convert.ToDateTime(dpDateTime.Value).Day)) &&
                            (new DateTime(Convert.ToDateTime(ev.Date_Time).Year, Convert.ToDateTime(ev.Date_Time).Month, Convert.ToDateTime(ev.Date_Time).Day) == transEditWinDate))
                            {
                                index++;
                                continue;
                            }
                            if (new DateTime(Convert.ToDateTime(ev.Date_Time).Year, Convert.ToDateTime(ev.Date_Time).Month, Convert.ToDateTime(ev.Date_Time).Day) == new DateTime(Convert.ToDateTime(dpDateTime.Value).Year, Convert.ToDateTime(dpDateTime.Value).Month, Convert.ToDateTime(dpDateTime.Value).Day))
                            {
                                index++;
                            }
                        }
                    }
                    else
                    {
                        needActivate = true;
                    }
                }
                else
                {

                    // For a single selection, the event that fills the selected row is replaced in
                    // place. transIndex tracks the position in MainWindow.Events and dayEvLoops
                    // counts events on the window date. Example: selected row 1 with the day's
                    // events at positions 3 and 7; the second match, position 7, is replaced.
                    if (lstvEvent.SelectedItems.Count == 1)
                    {
                        int transIndex = -1, dayEvLoops = 0;
                        foreach (Event ev in MainWindow.Events)
                        {
                            transIndex++;
                            //select event
                            if (new DateTime(Convert.ToDateTime(ev.Date_Time).Year, Convert.ToDateTime(ev.Date_Time).Month, Convert.ToDateTime(ev.Date_Time).Day) == transEditWinDate)
                            {
                                if (dayEvLoops++ == lstvEvent.SelectedIndex)
                                {
                                    MainWindow.Events.RemoveAt(transIndex);
                                    MainWindow.Events.Insert(transIndex, new Event(tboxSubject.Text, Convert.ToDateTime(dpDateTime.Value), catname, priority, tboxNote1.Text, cmbWhere.Text, Attachments_localEstore, Links_localEstore));
                                    MainWindow.NeedDocumentSave = true;
                                    MainWindow.needUpdate = true;
                                    MainWindow.IsTransChange = true;
                                    break;
                                }
                            }
                        }
                        //if current event is not in selected day           
                        {
                            int tmpIndex = -1;

                            // If the saved date is still the window date, the row is the selected
                            // one (dayEvLoops - 1). Otherwise the loop counts events at positions
                            // 0 to transIndex whose Date_Time equals the edited event's exactly,
                            // and that count minus one becomes the row.
                            foreach (Event ev in MainWindow.Events)
                            {
                                if (transEditWinDate == new DateTime(Convert.ToDateTime(dpDateTime.Value).Year, Convert.ToDateTime(dpDateTime.Value).Month, Convert.ToDateTime(dpDateTime.Value).Day))
                                {
                                    index = dayEvLoops - 1;
                                    break;
                                }
                                index++;
                                if (MainWindow.Events[transIndex].Date_Time == ev.Date_Time)
                                {
                                    tmpIndex++;
                                }
                                if (index == transIndex)
                                {
                                    index = tmpIndex;
                                    break;
                                }
                            }
                        }
                    }
                    else if (lstvEvent.SelectedItems.Count > 1)
                    {
                        // For a multi-selection, each selected row is mapped through EventConn to
                        // its position in MainWindow.Events. For each field, a modified form value
                        // is applied to every event, even if empty. An unmodified form value is
                        // applied only when it is non-empty, and otherwise the event keeps its own
                        // value.
                        foreach (int selectedIndexEvent in selectedIndicesEvent)
                        {
                            foreach (TransConnection tConn in EventConn)
                            {
                                if (selectedIndexEvent == tConn.List)
                                {
                                    string subject = "";
                                    string category = "";
                                    byte priority1 = 0;
                                    string placewhere = "";
                                    string note = "";
                                    if (!IsEventSubjectModified)
                                    {
                                        if (tboxSubject.Text != "")
                                        {
                                            subject = tboxSubject.Text;
                                        }
                                        else
                                        {
                                            subject = MainWindow.Events[tConn.Trans].Subject;
                                        }
                                    }
                                    if (IsEventSubjectModified)
                                    {
                                        subject = tboxSubject.Text;
                                    }

                                    string catname1 = "";
                                    if (cmbCategory1.SelectedValue != null)
                                    {
                                        catname1 = cmbCategory1.SelectedValue.ToString();
                                    }
                                    if (!IsEventCatModified)
                                    {
                                        if (catname1 != "")
                                        {
                                            category = catname1;
                                        }
                                        else
                                        {
                                            category = MainWindow.Events[tConn.Trans].Category;
                                        }
                                    }
                                    if (IsEventCatModified)
                                    {
                                        category = catname1;
                                    }

                                    byte priority2 = 0;
                                    if (cboxPriority.SelectedValue != null)
                                    {
                                        priority2 = Convert.ToByte(cboxPriority.SelectedIndex);
                                    }
                                    // In the not-modified case, a nonzero priority is written to
                                    // every event, and 0 keeps the event's own priority.
                                    if (!IsEventPriorityModified)
                                    {
                                        if (priority2 != 0)
                                        {
                                            priority1 = priority2;
                                        }
                                        else
                                        {
                                            priority1 = MainWindow.Events[tConn.Trans].Priority;
                                        }
                                    }
                                    if (IsEventPriorityModified)
                                    {
                                        priority1 = priority2;
                                    }

                                    string placewhere1 = cmbWhere.Text;
                                    if (!IsEventWhereModified)
                                    {
                                        if (placewhere1 != "")
                                        {
                                            placewhere = placewhere1;
                                        }
                                        else
                                        {
                                            placewhere = MainWindow.Events[tConn.Trans].Where;
                                        }
                                    }
                                    if (IsEventWhereModified)
                                    {
                                        placewhere = placewhere1;
                                    }

                                    // Attachments and links always come from the existing event,
                                    // never from the form.
                                    Attachments_localEstore = new ObservableCollection<AttachedFile>();
                                    foreach (AttachedFile at in MainWindow.Events[tConn.Trans].AttachedFiles)
                                    {
                                        Attachments_localEstore.Add(at);
                                    }
                                    Links_localEstore = new ObservableCollection<Links>();
                                    foreach (Links lt in MainWindow.Events[tConn.Trans].Links)
                                    {
                                        Links_localEstore.Add(lt);
                                    }
                                    if (!IsEventNoteModified)
                                    {
                                        if (tboxNote1.Text != "")
                                        {
                                            note = tboxNote1.Text;
                                        }
                                        else
                                        {
                                            note = MainWindow.Events[tConn.Trans].Note;
                                        }
                                    }
                                    if (IsEventNoteModified)
                                    {
                                        note = tboxNote1.Text;
                                    }

                                    // The event is replaced at the same position, so the EventConn
                                    // indices stay valid for the remaining selected rows.
                                    MainWindow.Events.RemoveAt(tConn.Trans);
                                    MainWindow.Events.Insert(tConn.Trans, new Event(subject, Convert.ToDateTime(dpDateTime.Value), category, priority1, note, placewhere, Attachments_localEstore, Links_localEstore));
                                    MainWindow.NeedDocumentSave = true;
                                    MainWindow.needUpdate = true;
                                    MainWindow.IsTransChange = true;
                                }
                            }
                        }
                    }
                }
                // When the saved date differs from the window's day, the window moves to that day:
                // the calendar, title and statistics header all show the new date.
                if (transEditWinDate != new DateTime(Convert.ToDateTime(dpDateTime.Value).Year, Convert.ToDateTime(dpDateTime.Value).Month, Convert.ToDateTime(dpDateTime.Value).Day))
                {
                    transEditWinDate = new DateTime(Convert.ToDateTime(dpDateTime.Value).Year, Convert.ToDateTime(dpDateTime.Value).Month, Convert.ToDateTime(dpDateTime.Value).Day);
                    TransEditWinCalendar.SelectedDate = new DateTime(Convert.ToDateTime(dpDateTime.Value).Year, Convert.ToDateTime(dpDateTime.Value).Month, Convert.ToDateTime(dpDateTime.Value).Day);
                    WinTitle.Text = s2305 + " - " + transEditWinDate.ToShortDateString();
                    string ss = "Statistic", ttmp11 = "";
                    if (MainWindow.Lang.TryGetValue("2303", out ttmp11))
                    {
                        ss = ttmp11;
                    }
                    tblockDailyStat.Text = ss + " - " + transEditWinDate.ToShortDateString();
                }
                // index is the row to select: computed for a new event or a single edit, and left
                // at -1 after a multi-edit.
                CreateEventRows(index);
                needCalendarUpdate = true;
            }
            else
            {
                // The save is rejected for a missing subject, and saveError is set for the caller
                // to check.
                Microsoft.Windows.Controls.MessageBox.Show(s2306, ttmp, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                saveError = true;
            }
            // The limit warning is shown after the rows are refreshed, and only when the new event
            // was refused.
            if (needActivate)
            {
                Microsoft.Windows.Controls.MessageBox.Show(werning, ttmp, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            LoadStat();
        }

        #region Tags

        private void borderDetails1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        #endregion
    }
}
