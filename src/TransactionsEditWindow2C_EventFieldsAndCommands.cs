/*
 * Handles user input for a window that edits one day's transactions and events. The event-field
 * handlers keep a per-field "weak" flag (IsWeakCatEvent, IsWeakPriority, IsWeakWhere,
 * IsWeakNoteEvent): a field whose flag is true is still blank or at its default, so it may be
 * overwritten. When a known subject is picked, the subject handler fills only those weak fields
 * from a stored event dated near transEditWinDate. The category handler rebuilds the subject list.
 * fromCatModEvent and needNameListUpdateEvent stop the two handlers from setting each other off
 * again, because assigning one control raises the other's SelectionChanged on the same call stack.
 * The remaining handlers open the category, account and payee editors and restore the earlier
 * selection afterwards, or copy the selected transactions, either as duplicates or as new
 * recurrences.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace obbevan
{
    public partial class TransactionsEditWindow2C : Window
    {

        /// <summary>
        /// Prefills the event fields from an earlier event with the same subject. It gathers every
        /// event in MainWindow.Events whose Subject equals the selected value. It then searches
        /// backward from transEditWinDate, one day at a time, for one of them on that exact date,
        /// and if none is found it searches forward. Only fields whose weak flag is true get
        /// overwritten.
        /// </summary>
        private void tboxSubject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsEventSubjectModified = true;

            // fromCatModEvent is true while cmbCategory1_SelectionChanged is rebuilding the
            // subject list, so a selection change it causes does not prefill again.
            if (fromCatModEvent == false && MainWindow.AutocompleteInput == true)
            {

                Boolean breakk = false;
                TimeSpan span;
                int maxdays = 0;

                // The candidate events for the chosen subject. Inserting each one at index 0
                // reverses their order from MainWindow.Events, so later entries in that list are
                // tested first when two match the same day.
                ObservableCollection<Event> SelEvents = new ObservableCollection<Event>();
                SelEvents.Clear();
                Boolean wasInList = false;

                // The loop only finds the item that equals the current selection; the real work
                // happens inside the match. With no selection (SelectedValue null), nothing is
                // prefilled, and the code falls through to the not-in-list reset below.
                foreach (string n in tboxSubject.Items)
                {
                    if (tboxSubject.SelectedValue == null)
                        break;
                    if (n == tboxSubject.SelectedValue.ToString())
                    {
                        foreach (Event ev in MainWindow.Events)
                        {

                            if (ev.Subject == n)
                            {

                                SelEvents.Insert(0, ev);
                                // Only the date part of ev.Date_Time is used. maxdays ends up as
                                // the largest number of days any candidate lies before the window
                                // date. Example: window date the 10th, candidates on the 3rd and
                                // 8th give spans 7 and 2, so maxdays is 7. Candidates dated after
                                // the window date give negative spans and leave maxdays at 0.
                                span = Convert.ToDateTime(transEditWinDate) - new DateTime(Convert.ToDateTime(ev.Date_Time).Year, Convert.ToDateTime(ev.Date_Time).Month, Convert.ToDateTime(ev.Date_Time).Day);
                                if (span.Days > maxdays)
                                {
                                    maxdays = span.Days;
                                }

                            }
                        }

                        // Backward search covers offsets 0 to LookingBackDayForPrefilling − 1.
                        // Offset 0 is the window date itself.
                        for (int i = 0; i < MainWindow.LookingBackDayForPrefilling; i++)
                        {
                            // No candidate is older than maxdays, so searching further back cannot
                            // match. With maxdays 0, only offset 0 is tried.
                            if (i > maxdays)
                                break;
                            foreach (Event ev in SelEvents)
                            {
                                // Continuing the example, offsets 0 and 1 (the 10th and 9th) find
                                // nothing, and offset 2 matches the event on the 8th. If
                                // LookingBackDayForPrefilling were 2, the 8th would never be
                                // reached and the forward search would run.
                                if (new DateTime(Convert.ToDateTime(ev.Date_Time).Year, Convert.ToDateTime(ev.Date_Time).Month, Convert.ToDateTime(ev.Date_Time).Day) == transEditWinDate.AddDays(-i))
                                {
                                    // Assigning cmbCategory1 below raises its SelectionChanged at
                                    // once. With this flag false, that handler skips rebuilding
                                    // tboxSubject's item list while this handler is still working
                                    // through it.
                                    needNameListUpdateEvent = false;
                                    wasInList = true;

                                    // Each assignment below fires the field's own change handler.
                                    // That handler may clear the weak flag because the field now
                                    // holds a value. The flag is set back to true so that the
                                    // prefilled value stays replaceable by a later prefill.
                                    if (IsWeakCatEvent == true)
                                    {
                                        cmbCategory1.SelectedValue = ev.Category;
                                        IsWeakCatEvent = true;
                                    }


                                    if (IsWeakPriority == true)
                                    {
                                        // Priority is stored as a value that casts to the combo
                                        // index, so the enum or number order must match the
                                        // combo's item order.
                                        cboxPriority.SelectedIndex = (int)ev.Priority;
                                        IsWeakPriority = true;
                                    }



                                    if (IsWeakWhere == true)
                                    {
                                        cmbWhere.Text = ev.Where;
                                        IsWeakWhere = true;
                                    }

                                    // Setting Text raises tboxNote1_TextChanged, which sets
                                    // IsWeakNoteEvent to false for any non-empty note; the next
                                    // line restores it.
                                    if (IsWeakNoteEvent == true)
                                    {
                                        tboxNote1.Text = ev.Note;
                                        IsWeakNoteEvent = true;
                                    }
                                    // breakk ends the day loop and the subject loop after the
                                    // first match. needNameListUpdateEvent is turned back on so
                                    // that later category changes by the user rebuild the list
                                    // again.
                                    breakk = true;
                                    needNameListUpdateEvent = true;
                                    break;
                                }

                            }
                            if (breakk)
                                break;
                        }
                        // The forward search runs only when nothing matched on or before the
                        // window date. It starts at offset 1 because offset 0 was already tried.
                        // It covers offsets 1 to LookingForwardDayForPrefilling − 1 and is not
                        // limited by maxdays.
                        if (!breakk)
                        {
                            for (int i = 1; i < MainWindow.LookingForwardDayForPrefilling; i++)
                            {
                                foreach (Event ev in SelEvents)
                                {
                                    if (new DateTime(Convert.ToDateTime(ev.Date_Time).Year, Convert.ToDateTime(ev.Date_Time).Month, Convert.ToDateTime(ev.Date_Time).Day) == transEditWinDate.AddDays(i))
                                    {
                                        needNameListUpdateEvent = false;
                                        wasInList = true;

                                        if (IsWeakCatEvent == true)
                                        {
                                            cmbCategory1.SelectedValue = ev.Category;
                                            IsWeakCatEvent = true;
                                        }

                                        if (IsWeakPriority == true)
                                        {
                                            cboxPriority.SelectedIndex = (int)ev.Priority;
                                            IsWeakPriority = true;
                                        }

                                        if (IsWeakWhere == true)
                                        {
                                            cmbWhere.Text = ev.Where;
                                            IsWeakWhere = true;
                                        }

                                        if (IsWeakNoteEvent == true)
                                        {
                                            tboxNote1.Text = ev.Note;
                                            IsWeakNoteEvent = true;
                                        }
                                        breakk = true;
                                        needNameListUpdateEvent = true;
                                        break;
                                    }
                                }
                                if (breakk)
                                    break;
                            }
                        }
                        if (breakk)
                            break;
                    }
                }
                // wasInList is set only by an actual date match. A typed subject that is new, or
                // known but outside both search windows, resets the weak fields to their defaults.
                // Fields the user set stay as they are.
                if (!wasInList && tboxSubject.Text != "")
                {

                    if (IsWeakCatEvent == true)
                    {
                        cmbCategory1.SelectedIndex = 0;
                        IsWeakCatEvent = true;
                    }

                    if (IsWeakPriority == true)
                    {
                        cboxPriority.SelectedIndex = 0;
                        IsWeakPriority = true;
                    }

                    if (IsWeakWhere == true)
                    {
                        cmbWhere.Text = "";
                        IsWeakWhere = true;
                    }
                    if (IsWeakNoteEvent == true)
                    {
                        tboxNote1.Text = "";
                        IsWeakNoteEvent = true;
                    }
                }
                // Clearing the subject restores the full initial subject list, undoing any
                // category filter.
                if (tboxSubject.Text == "")
                {
                    LoadNameListInitialEvent();
                }
            }

            // Any subject change, including a prefill, makes the event savable.
            btnSaveEvent.IsEnabled = true;
        }





        /// <summary>
        /// Rebuilds the subject suggestions from the stored events whose category matches the new
        /// selection. It also updates IsWeakCatEvent: index 0, or no value, counts as "no category
        /// chosen".
        /// </summary>
        private void cmbCategory1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // fromCatModEvent is held true for the whole body so that replacing ItemsSource or
            // SelectedValue of tboxSubject below does not start a prefill. It is reset at the end.
            fromCatModEvent = true;
            IsEventCatModified = true;

            if (cmbCategory1.SelectedIndex > 0 && cmbCategory1.SelectedValue != null)
            {
                IsWeakCatEvent = false;

            }
            else
            {

                IsWeakCatEvent = true;
            }
            // needNameListUpdateEvent is false while the subject handler itself is setting the
            // category. In that case the list is left alone, because that handler is looping over
            // tboxSubject.Items.
            if (cmbCategory1.SelectedIndex != -1 && needNameListUpdateEvent == true && cmbCategory1.SelectedValue != null)
            {
                // The typed subject is saved before ItemsSource is replaced, since replacing it
                // can clear the selection and text.
                string tmpC = tboxSubject.Text;



                nameListEvent.Clear();
                foreach (Event ev in MainWindow.Events)
                {
                    if (ev.Category.ToString() == cmbCategory1.SelectedValue.ToString())
                    {
                        nameListEvent.Add(ev.Subject);

                    }
                }
                // The SortedSet both removes duplicates and sorts. Example: subjects "Lunch",
                // "Dinner", "Lunch" give {Dinner, Lunch}. Adding the current text "Party" keeps it
                // selectable: {Dinner, Lunch, Party}.
                SortedSet<string> distinctPoints = new SortedSet<string>(nameListEvent);
                if (tmpC != "")
                {
                    distinctPoints.Add(tmpC);
                }

                tboxSubject.ItemsSource = distinctPoints;


                if (tmpC != "")
                {
                    // Reselects the saved subject. Because fromCatModEvent is still true, this
                    // selection does not prefill the other fields.
                    tboxSubject.SelectedValue = tmpC;
                }

            }

            // Index 0 means no category, so the unfiltered initial subject list is restored.
            if (cmbCategory1.SelectedIndex == 0)
            {
                LoadNameListInitialEvent();
            }

            fromCatModEvent = false;

            btnSaveEvent.IsEnabled = true;

        }

        /// <summary>
        /// Priority index 0 is the default and counts as weak. Any other index marks the priority
        /// as set by the user, so prefilling will no longer overwrite it.
        /// </summary>
        private void cboxPriority_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsEventPriorityModified = true;

            if (cboxPriority.SelectedIndex == 0)
            {
                IsWeakPriority = true;
            }
            else
            {

                IsWeakPriority = false;

            }
            btnSaveEvent.IsEnabled = true;

        }

        /// <summary>
        /// An empty place counts as weak; any text marks it as set by the user.
        /// </summary>
        private void cmbWhere_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            IsEventWhereModified = true;

            if (cmbWhere.Text == "")
            {
                IsWeakWhere = true;

            }
            else
            {

                IsWeakWhere = false;

            }
            btnSaveEvent.IsEnabled = true;
        }

        /// <summary>
        /// An empty note counts as weak. Any other text, whether typed by the user or written by a
        /// prefill, clears the flag; the prefill code sets the flag back to true itself.
        /// </summary>
        private void tboxNote1_TextChanged(object sender, TextChangedEventArgs e)
        {

            IsEventNoteModified = true;

            if (tboxNote1.Text == "")
            {
                IsWeakNoteEvent = true;


            }
            else
            {

                IsWeakNoteEvent = false;

            }
            btnSaveEvent.IsEnabled = true;
        }





        /// <summary>
        /// A date change makes both the transaction and the event savable.
        /// </summary>
        private void dpDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {


            btnSaveTransaction.IsEnabled = true;
            btnSaveEvent.IsEnabled = true;
        }


        /// <summary>
        /// tboxPrice has an open state (IsOpen) with its own DisplayText. While it is open, Escape,
        /// Return and the operator keys are left to the control. While it is closed, they act on
        /// the window.
        /// </summary>
        private void tboxPrice_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Escape closes the whole window only while the price control is closed, so Escape
            // inside the open control does not discard the window.
            if (tboxPrice.IsOpen == false)
            {
                if (e.Key == Key.Escape)
                {
                    base.Close();
                }
            }


            // Typing *, /, + or − opens the control and seeds its display with the current Value,
            // so the calculation starts from the amount already entered.
            if (tboxPrice.IsOpen == false)
                if (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract)
                {
                    tboxPrice.IsOpen = true;
                    tboxPrice.DisplayText = tboxPrice.Value.ToString();
                }

            // Any key press enables saving. This runs before the Return check so that the save
            // below can disable the button again.
            btnSaveTransaction.IsEnabled = true;

            // Return saves immediately. The button is then disabled, so a second Return press has
            // nothing new to save until another key re-enables it.
            if (tboxPrice.IsOpen == false)
                if (e.Key == Key.Return)
                {
                    btnSaveTransaction_Click(this, null);
                    btnSaveTransaction.IsEnabled = false;
                }


        }

        /// <summary>
        /// The destination account combo is used only for transfers. It is filled each time
        /// transfer is checked.
        /// </summary>
        private void cboxTransfer_Checked(object sender, RoutedEventArgs e)
        {
            cboxAccountsTo.IsEnabled = true;
            LoadAccounts2ToCombobox();
        }

        private void cboxTransfer_Unchecked(object sender, RoutedEventArgs e)
        {
            cboxAccountsTo.IsEnabled = false;
        }



        /// <summary>
        /// Opens the category editor as a modal dialog and afterwards reloads the category combos.
        /// The current category and subcategory are restored by value, since reloading replaces the
        /// items.
        /// </summary>
        private void btnEditCat_Click(object sender, RoutedEventArgs e)
        {

            string tmpC = "";
            string tmpSC = "";

            if (cmbCategory.SelectedIndex != -1)
            {
                tmpC = cmbCategory.SelectedValue.ToString();
            }

            if (cmbSubcategory.SelectedIndex != -1)
            {
                tmpSC = cmbSubcategory.SelectedValue.ToString();
            }
            EditCatC ecc = new EditCatC();
            double d = 0;
            // Window sizes are stored under the window's WinName plus "W" or "H". When a key is
            // absent, the dialog keeps its default size.
            if (MainWindow.winSizes.TryGetValue(ecc.WinName + "W", out d))
                ecc.Width = d;
            if (MainWindow.winSizes.TryGetValue(ecc.WinName + "H", out d))
                ecc.Height = d;
            // In this dialog, categories can be edited but not deleted. The delete controls on
            // both the income and expense tabs are disabled and hidden, and so is the event tab.
            ecc.EditCatControlIncome.btnDelCat.IsEnabled = false;
            ecc.EditCatControlIncome.txtDelSubCat.IsEnabled = false;
            ecc.EditCatControlExpense.btnDelCat.IsEnabled = false;
            ecc.EditCatControlExpense.txtDelSubCat.IsEnabled = false;

            // Opens the expense tab (1) when the transaction is an expense, and otherwise the
            // income tab (0).
            ecc.ExpOrIncTab = rdbExpense.IsChecked == true ? 1 : 0;

            ecc.tiEvent.IsEnabled = false;

            ecc.EditCatControlIncome.btnDelCat.Visibility = Visibility.Hidden;
            ecc.EditCatControlIncome.txtDelSubCat.Visibility = Visibility.Hidden;
            ecc.EditCatControlExpense.btnDelCat.Visibility = Visibility.Hidden;
            ecc.EditCatControlExpense.txtDelSubCat.Visibility = Visibility.Hidden;
            ecc.tiEvent.Visibility = Visibility.Hidden;
            ecc.Owner = this;
            ecc.ShowDialog();

            // ShowDialog blocks, so this reload sees any changes made in the editor.
            LoadTransCategoriesToComboBox();

            if (tmpC != "")
            {
                cmbCategory.SelectedValue = tmpC;
                // SelectedIndex stays −1 when the saved category no longer exists, for example
                // after a rename. In that case the subcategory is not restored. The subcategory
                // list depends on the category, so it is reloaded before the subcategory is
                // reselected.
                if (cmbCategory.SelectedIndex != -1)
                {
                    if (tmpSC != "")
                    {
                        LoadTransSubCategoriesToComboBox(tmpC);
                        cmbSubcategory.SelectedValue = tmpSC;
                    }
                }
            }


        }

        /// <summary>
        /// Opens the account editor modally, with the current account preselected and deletion
        /// disabled. It then reloads the account combo and reselects the earlier account by value.
        /// </summary>
        private void btnEditAcc_Click(object sender, RoutedEventArgs e)
        {


            AccountsWinC acw = new AccountsWinC();

            string tmpA = "";

            if (cboxAccounts.SelectedIndex != -1)
            {
                tmpA = cboxAccounts.SelectedValue.ToString();
                acw.selectedAccount = cboxAccounts.SelectedValue.ToString();
            }

            double d = 0;
            if (MainWindow.winSizes.TryGetValue(acw.WinName + "W", out d))
                acw.Width = d;
            if (MainWindow.winSizes.TryGetValue(acw.WinName + "H", out d))
                acw.Height = d;
            acw.btnDelAcc.IsEnabled = false;
            acw.btnDelAcc.Visibility = Visibility.Hidden;
            acw.Owner = this;
            acw.ShowDialog();

            LoadAccountsToCombobox();

            if (tmpA != "")
            {
                cboxAccounts.SelectedValue = tmpA;

            }

        }

        /// <summary>
        /// The same pattern for payees. The difference is that the payee shown afterwards is the
        /// dialog's selectedPayee, which the dialog may have changed, rather than the one saved
        /// before it opened.
        /// </summary>
        private void btnEditPayee_Click(object sender, RoutedEventArgs e)
        {



            PayeeWinC acw = new PayeeWinC();

            string tmpA = "";

            if (cboxPayees.SelectedIndex != -1)
            {
                tmpA = cboxPayees.SelectedValue.ToString();
                acw.selectedPayee = cboxPayees.SelectedValue.ToString();
            }

            double d = 0;
            if (MainWindow.winSizes.TryGetValue(acw.WinName + "W", out d))
                acw.Width = d;
            if (MainWindow.winSizes.TryGetValue(acw.WinName + "H", out d))
                acw.Height = d;            
            acw.btnDelAcc.IsEnabled = false;
            acw.btnDelAcc.Visibility = Visibility.Hidden;
            acw.Owner = this;
            acw.ShowDialog();
            // Reading selectedPayee back after ShowDialog lets a payee added or picked in the
            // dialog become the combo's selection.
            tmpA = acw.selectedPayee;

            LoadPayeesToCombobox();

            if (tmpA != "")
            {
                cboxPayees.SelectedValue = tmpA;

            }


        }

        private void btnEditCat1_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // WPF reports keys pressed with Alt in SystemKey, so this reacts to Alt+minus. It
            // shrinks the window by a factor of 1.1 in each direction; for example, 1100×770
            // becomes 1000×700.
            if (e.SystemKey == Key.OemMinus)
            {

                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;

            }

        }

        private void cmReminder_Click(object sender, RoutedEventArgs e)
        {

            if (lstvTrans.SelectedIndex != -1)
            {
                if (lstvTrans.SelectedItems.Count != 1)
                {
                }
            }
        }

        /// <summary>
        /// Turns each selected non-recurring transaction into a new recurrence. A copy of the
        /// transaction becomes the recurrence's template, the original is removed from
        /// MainWindow.Transactions, and the document is marked for saving and redrawn.
        /// </summary>
        private void cmConvertToRec_Click(object sender, RoutedEventArgs e)
        {

            // The limit check compares the recurrence count, but the message reports the
            // transaction count.
            if (MainWindow.Recurrences.Count >= MainWindow.transactionsInTrial && MainWindow.activatedOK == false)
            {
                string message = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
                string caption = "Warning";

                string tmp1 = "Number of transactions in current document:";

                string itmp1 = "";
                string itmp2 = "";
                string itmp3 = "";

                // Each text is replaced by its localized string when the key is present in
                // MainWindow.Lang. Otherwise the English default above is kept.
                if (MainWindow.Lang.TryGetValue("1815", out itmp1))
                {
                    message = itmp1;
                }
                if (MainWindow.Lang.TryGetValue("9800", out itmp2))
                {
                    caption = itmp2;
                }
                if (MainWindow.Lang.TryGetValue("2317", out itmp3))
                {
                    tmp1 = itmp3;
                }

                Microsoft.Windows.Controls.MessageBox.Show(message, caption + ": " + tmp1 + " " + MainWindow.Transactions.Count.ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {

                ObservableCollection<AttachedFile> attFiles = new ObservableCollection<AttachedFile>();
                ObservableCollection<Links> Links = new ObservableCollection<Links>();

                // The selected row index is saved so that the selection can be restored after the
                // rows are rebuilt.
                int tmpSel = lstvTrans.SelectedIndex;

                int g = 0;
                int trCount = 0;

                if (lstvTrans.SelectedIndex != -1)
                {
                    foreach (Transact tr in MainWindow.Transactions)
                    {
                        if (tr.Date == transEditWinDate)
                        {
                            trCount++;
                        }
                        g++;
                    }

                    // GetSelectedIndices fills selectedIndices with the selected list rows.
                    // TransConn maps each list row (tc.List) to its index in
                    // MainWindow.Transactions (tc.Trans), because the list shows only part of the
                    // document in its own order.
                    GetSelectedIndices();
                    foreach (int itd in selectedIndices)
                    {
                        foreach (TransConnection tc in TransConn)
                        {
                            if (itd == tc.List)
                                if (MainWindow.Transactions[tc.Trans].RTransNo == 0)
                                {
                                    // The attachment and link collections are reused for each
                                    // transaction, so they must be cleared first. Otherwise one
                                    // transaction's files would carry over to the next.
                                    attFiles.Clear();
                                    foreach (AttachedFile fa in MainWindow.Transactions[tc.Trans].AttachedFiles)
                                    {
                                        attFiles.Add(fa);
                                    }

                                    Links.Clear();
                                    foreach (Links fa in MainWindow.Transactions[tc.Trans].Links)
                                    {
                                        Links.Add(fa);
                                    }
                                    // The new recurrence number is also written into the template
                                    // Transact as its RTransNo, tying the template to the
                                    // recurrence. The recurrence's start and end dates are both
                                    // the original transaction's date.
                                    int tmpN = NextFreeRecNumber();
                                    MainWindow.Recurrences.Add(new Recurrence(tmpN, MainWindow.Transactions[tc.Trans].Date, MainWindow.Transactions[tc.Trans].Date, -1, 1, 2, 0, false, false, false, false, false, false, false, 0, 0, 0, new Transact(MainWindow.Transactions[tc.Trans].IE, MainWindow.Transactions[tc.Trans].Name, MainWindow.Transactions[tc.Trans].Price, MainWindow.Transactions[tc.Trans].Date, MainWindow.Transactions[tc.Trans].Category, MainWindow.Transactions[tc.Trans].SubCategory, MainWindow.Transactions[tc.Trans].Account, MainWindow.Transactions[tc.Trans].Note, tmpN, false, MainWindow.Transactions[tc.Trans].Payee, MainWindow.Transactions[tc.Trans].Spender, MainWindow.Transactions[tc.Trans].StrforBool, MainWindow.Transactions[tc.Trans].Tag1, MainWindow.Transactions[tc.Trans].Tag2, MainWindow.Transactions[tc.Trans].Tag3, new ObservableCollection<AttachedFile>(attFiles), new ObservableCollection<Links>(Links))));
                                    // The original is removed by index. AddRecurrenceToTrans is
                                    // then called with the new number.
                                    MainWindow.Transactions.RemoveAt(tc.Trans);
                                    DocProcessing.AddRecurrenceToTrans(tmpN, true);

                                }
                        }
                    }
                    // These flags tell the main window that the document is unsaved and that
                    // transaction views need a refresh.
                    MainWindow.NeedDocumentSave = true;
                    MainWindow.IsTransChange = true;
                    MainWindow.needUpdate = true;
                    CreateTransactionRows(-1);
                    // If the list still reaches the old index, that row stays selected. Otherwise
                    // the row before it is selected. Example: row 4 of 5 was selected, and after
                    // one conversion only 4 rows remain, so row 3 is selected.
                    if (lstvTrans.Items.Count > tmpSel)
                    {
                        lstvTrans.SelectedIndex = tmpSel;
                    }
                    else
                    {
                        lstvTrans.SelectedIndex = tmpSel - 1;
                    }

                    needCalendarUpdate = true;
                }
            }
            // Statistics are reloaded whether or not anything was converted.
            LoadStat();
        }

        /// <summary>
        /// Duplicates each selected non-recurring transaction in place, with the same date and
        /// fields. New attachment and link collections are created for the copy, so later changes
        /// to either transaction's lists do not affect the other.
        /// </summary>
        private void cmDuplicateTrans_Click(object sender, RoutedEventArgs e)
        {


            // Duplication is refused, with a localized warning, once the document holds
            // transactionsInTrial transactions and activatedOK is false.
            if (MainWindow.Transactions.Count >= MainWindow.transactionsInTrial && MainWindow.activatedOK == false)
            {
                string message = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
                string caption = "Warning";

                string tmp1 = "Number of transactions in current document:";

                string itmp1 = "";
                string itmp2 = "";
                string itmp3 = "";

                if (MainWindow.Lang.TryGetValue("1815", out itmp1))
                {
                    message = itmp1;
                }
                if (MainWindow.Lang.TryGetValue("9800", out itmp2))
                {
                    caption = itmp2;
                }
                if (MainWindow.Lang.TryGetValue("2317", out itmp3))
                {
                    tmp1 = itmp3;
                }

                Microsoft.Windows.Controls.MessageBox.Show(message, caption + ": " + tmp1 + " " + MainWindow.Transactions.Count.ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {

                int tmpSel = lstvTrans.SelectedIndex;

                int g = 0;
                int trCount = 0;

                if (lstvTrans.SelectedIndex != -1)
                {
                    foreach (Transact tr in MainWindow.Transactions)
                    {
                        if (tr.Date == transEditWinDate)
                        {
                            trCount++;
                        }
                        g++;
                    }

                    GetSelectedIndices();
                    foreach (int itd in selectedIndices)
                    {

                        foreach (TransConnection tc in TransConn)
                        {
                            if (itd == tc.List)
                                if (MainWindow.Transactions[tc.Trans].RTransNo == 0){
                                                        // The copy is inserted right after its original, so
                                                        // it appears next to it in the document order.
                                                        MainWindow.Transactions.Insert(tc.Trans + 1, new Transact(MainWindow.Transactions[tc.Trans].IE, MainWindow.Transactions[tc.Trans].Name, MainWindow.Transactions[tc.Trans].Price, MainWindow.Transactions[tc.Trans].Date, MainWindow.Transactions[tc.Trans].Category, MainWindow.Transactions[tc.Trans].SubCategory, MainWindow.Transactions[tc.Trans].Account, MainWindow.Transactions[tc.Trans].Note, MainWindow.Transactions[tc.Trans].RTransNo, MainWindow.Transactions[tc.Trans].Remind, MainWindow.Transactions[tc.Trans].Payee, MainWindow.Transactions[tc.Trans].Spender, MainWindow.Transactions[tc.Trans].StrforBool, MainWindow.Transactions[tc.Trans].Tag1, MainWindow.Transactions[tc.Trans].Tag2, MainWindow.Transactions[tc.Trans].Tag3, new ObservableCollection<AttachedFile>(MainWindow.Transactions[tc.Trans].AttachedFiles), new ObservableCollection<Links>(MainWindow.Transactions[tc.Trans].Links)));
                        } }
                    }
                    MainWindow.NeedDocumentSave = true;
                    MainWindow.IsTransChange = true;
                    MainWindow.needUpdate = true;
                    CreateTransactionRows(-1);
                    // As in the other commands, the old selected row is kept if it still exists,
                    // and otherwise the row before it is selected.
                    if (lstvTrans.Items.Count > tmpSel)
                    {
                        lstvTrans.SelectedIndex = tmpSel;
                    }
                    else
                    {
                        lstvTrans.SelectedIndex = tmpSel - 1;
                    }

                    needCalendarUpdate = true;
                }
            }
            LoadStat();
        }

        /// <summary>
        /// Like duplicating in place, except that each copy is dated today and appended to the end
        /// of MainWindow.Transactions instead of being inserted after its original.
        /// </summary>
        private void cmDuplicateTransToday_Click(object sender, RoutedEventArgs e)
        {


            if (MainWindow.Transactions.Count >= MainWindow.transactionsInTrial && MainWindow.activatedOK == false)
            {
                string message = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
                string caption = "Warning";

                string tmp1 = "Number of transactions in current document:";

                string itmp1 = "";
                string itmp2 = "";
                string itmp3 = "";

                if (MainWindow.Lang.TryGetValue("1815", out itmp1))
                {
                    message = itmp1;
                }
                if (MainWindow.Lang.TryGetValue("9800", out itmp2))
                {
                    caption = itmp2;
                }
                if (MainWindow.Lang.TryGetValue("2317", out itmp3))
                {
                    tmp1 = itmp3;
                }

                Microsoft.Windows.Controls.MessageBox.Show(message, caption + ": " + tmp1 + " " + MainWindow.Transactions.Count.ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {

                ObservableCollection<AttachedFile> attFiles = new ObservableCollection<AttachedFile>();
                ObservableCollection<Links> Links = new ObservableCollection<Links>();

                int tmpSel = lstvTrans.SelectedIndex;

                int g = 0;
                int trCount = 0;

                if (lstvTrans.SelectedIndex != -1)
                {
                    foreach (Transact tr in MainWindow.Transactions)
                    {
                        if (tr.Date == transEditWinDate)
                        {
                            trCount++;
                        }
                        g++;
                    }

                    GetSelectedIndices();
                    foreach (int itd in selectedIndices)
                    {

                        foreach (TransConnection tc in TransConn)
                        {
                            if (itd == tc.List)
                                if (MainWindow.Transactions[tc.Trans].RTransNo == 0)
                                {
                                    attFiles.Clear();
                                    foreach (AttachedFile fa in MainWindow.Transactions[tc.Trans].AttachedFiles)
                                    {
                                        attFiles.Add(fa);
                                    }

                                    Links.Clear();
                                    foreach (Links fa in MainWindow.Transactions[tc.Trans].Links)
                                    {
                                        Links.Add(fa);
                                    }

                                    // Only the date differs from the original, which is set to
                                    // DateTime.Today. The attachments and links come from the
                                    // freshly cleared collections filled just above.
                                    MainWindow.Transactions.Add(new Transact(MainWindow.Transactions[tc.Trans].IE, MainWindow.Transactions[tc.Trans].Name, MainWindow.Transactions[tc.Trans].Price, DateTime.Today, MainWindow.Transactions[tc.Trans].Category, MainWindow.Transactions[tc.Trans].SubCategory, MainWindow.Transactions[tc.Trans].Account, MainWindow.Transactions[tc.Trans].Note, MainWindow.Transactions[tc.Trans].RTransNo, MainWindow.Transactions[tc.Trans].Remind, MainWindow.Transactions[tc.Trans].Payee, MainWindow.Transactions[tc.Trans].Spender, MainWindow.Transactions[tc.Trans].StrforBool, MainWindow.Transactions[tc.Trans].Tag1, MainWindow.Transactions[tc.Trans].Tag2, MainWindow.Transactions[tc.Trans].Tag3, new ObservableCollection<AttachedFile>(attFiles), new ObservableCollection<Links>(Links)));
                                }
                        }
                    }
                    MainWindow.NeedDocumentSave = true;
                    MainWindow.IsTransChange = true;
                    MainWindow.needUpdate = true;
                    CreateTransactionRows(-1);
                    if (lstvTrans.Items.Count > tmpSel)
                    {
                        lstvTrans.SelectedIndex = tmpSel;
                    }
                    else
                    {
                        lstvTrans.SelectedIndex = tmpSel - 1;
                    }

                    needCalendarUpdate = true;
                }
            }
            LoadStat();
        }

        /// <summary>
        /// Like the "today" variant, except that each copy is dated yesterday
        /// (DateTime.Today.AddDays(-1)) and appended to the end of MainWindow.Transactions.
        /// </summary>
        private void cmDuplicateTransYesterday_Click(object sender, RoutedEventArgs e)
        {


            if (MainWindow.Transactions.Count >= MainWindow.transactionsInTrial && MainWindow.activatedOK == false)
            {
                string message = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
                string caption = "Warning";

                string tmp1 = "Number of transactions in current document:";

                string itmp1 = "";
                string itmp2 = "";
                string itmp3 = "";

                if (MainWindow.Lang.TryGetValue("1815", out itmp1))
                {
                    message = itmp1;
                }
                if (MainWindow.Lang.TryGetValue("9800", out itmp2))
                {
                    caption = itmp2;
                }
                if (MainWindow.Lang.TryGetValue("2317", out itmp3))
                {
                    tmp1 = itmp3;
                }

                Microsoft.Windows.Controls.MessageBox.Show(message, caption + ": " + tmp1 + " " + MainWindow.Transactions.Count.ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {

                ObservableCollection<AttachedFile> attFiles = new ObservableCollection<AttachedFile>();
                ObservableCollection<Links> Links = new ObservableCollection<Links>();

                int tmpSel = lstvTrans.SelectedIndex;

                int g = 0;
                int trCount = 0;

                if (lstvTrans.SelectedIndex != -1)
                {
                    foreach (Transact tr in MainWindow.Transactions)
                    {
                        if (tr.Date == transEditWinDate)
                        {
                            trCount++;
                        }
                        g++;
                    }

                    GetSelectedIndices();
                    foreach (int itd in selectedIndices)
                    {
                        foreach (TransConnection tc in TransConn)
                        {
                            if (itd == tc.List)
                                if (MainWindow.Transactions[tc.Trans].RTransNo == 0)
                                {
                                    attFiles.Clear();
                                    foreach (AttachedFile fa in MainWindow.Transactions[tc.Trans].AttachedFiles)
                                    {
                                        attFiles.Add(fa);
                                    }

                                    Links.Clear();
                                    foreach (Links fa in MainWindow.Transactions[tc.Trans].Links)
                                    {
                                        Links.Add(fa);
                                    }
                                    // Example: run on March 1, this gives copies dated February
                                    // 28, or February 29 in a leap year, because AddDays handles
                                    // the month boundary.
                                    MainWindow.Transactions.Add(new Transact(MainWindow.Transactions[tc.Trans].IE, MainWindow.Transactions[tc.Trans].Name, MainWindow.Transactions[tc.Trans].Price, DateTime.Today.AddDays(-1), MainWindow.Transactions[tc.Trans].Category, MainWindow.Transactions[tc.Trans].SubCategory, MainWindow.Transactions[tc.Trans].Account, MainWindow.Transactions[tc.Trans].Note, MainWindow.Transactions[tc.Trans].RTransNo, MainWindow.Transactions[tc.Trans].Remind, MainWindow.Transactions[tc.Trans].Payee, MainWindow.Transactions[tc.Trans].Spender, MainWindow.Transactions[tc.Trans].StrforBool, MainWindow.Transactions[tc.Trans].Tag1, MainWindow.Transactions[tc.Trans].Tag2, MainWindow.Transactions[tc.Trans].Tag3, new ObservableCollection<AttachedFile>(attFiles), new ObservableCollection<Links>(Links)));
                                }
                        }
                    }
                    MainWindow.NeedDocumentSave = true;
                    MainWindow.IsTransChange = true;
                    MainWindow.needUpdate = true;
                    CreateTransactionRows(-1);
                    if (lstvTrans.Items.Count > tmpSel)
                    {
                        lstvTrans.SelectedIndex = tmpSel;
                    }
                    else
                    {
                        lstvTrans.SelectedIndex = tmpSel - 1;
                    }

                    needCalendarUpdate = true;
                }
            }
            LoadStat();
        }
    }
}
