/*
 * Handles part of the search window's work on transaction and event results: duplicating selected
 * rows, listing records that share a field value, and reacting to clicks on criteria controls and
 * flag images. Rows in lstvTrans and lstvEvent are tied to records through TransConn and
 * EventConn, whose entries pair a list row (List) with an index into MainWindow.Transactions or
 * MainWindow.Events (Trans). Transaction duplication uses the DuplicateSpecC dialog, which shares
 * its answers through static Search fields such as duplicateSpecOK and duplicateSpecDate. Each
 * duplication that goes ahead then runs the same tail: sort the collection, set MainWindow's save
 * and update flags, rerun the matching search, and restore the list selection. Per-transaction
 * flags travel as a short string in StrforBool, written by BoolToString2 and read back by
 * StringToBool.
 */
namespace obbevan {
    using Microsoft.Win32;
    using Microsoft.Windows.Controls;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    
    /// <summary>
    /// Interaction logic for Search.xaml
    /// </summary>
    public partial class Search : Window, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// Duplicates every selected transaction onto a date picked in DuplicateSpecC. The dialog
        /// can also override the Remind, position-0 and position-1 flags of the copies. Only rows
        /// whose record has RTransNo 0 are counted or copied.
        /// </summary>
        private void cmDuplicateTransSpecDate_Click(object sender, RoutedEventArgs e) {
            string strWarning;
            string strH;
            string text;
            string text2;
            string text3;
            string text4;
            var transactionCount = MainWindow.Transactions.Count;
            var trialLimit = MainWindow.transactionsInTrial;
            // This gate runs before any selection is read. When the document already holds
            // transactionsInTrial or more transactions and activatedOK is false, the handler shows
            // a message and returns without copying anything.
            if ((transactionCount >= trialLimit) && (MainWindow.activatedOK == false)) {
                strWarning = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
                strH = "Warning";
                text = "Number of transactions in current document:";
                text2 = "";
                text3 = "";
                text4 = "";
                // Each lookup in MainWindow.Lang replaces the matching built-in text only when the
                // key is present. If a key is missing, the hard-coded text set above is kept.
                if (MainWindow.Lang.TryGetValue("1815", out text2)) {
                    strWarning = text2;
                }
                if (MainWindow.Lang.TryGetValue("9800", out text3)) {
                    strH = text3;
                }
                if (MainWindow.Lang.TryGetValue("2317", out text4)) {
                    text = text4;
                }
                var message = strWarning;
                // The caption is the heading, ": ", the label, a space, and the current count.
                // With the built-in texts and 52 transactions it reads "Warning: Number of
                // transactions in current document: 52".
                var titleParts = new string[] { strH, ": ", text, " ", null };
                titleParts[4] = MainWindow.Transactions.Count.ToString();
                Microsoft.Windows.Controls.MessageBox.Show(message, string.Concat(titleParts), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // The row index is saved here because the search rerun near the end rebuilds the list,
            // and the selection is restored from this value.
            int oldSelectedIndex = this.lstvTrans.SelectedIndex;
            if (this.lstvTrans.SelectedIndex != -1) {
                // These static fields are reset before the dialog opens. That way, a value left
                // over from an earlier duplication is not read as this dialog's answer after
                // ShowDialog returns.
                Search.duplicateSpecOK = false;
                Search.duplicateRemindChange = false;
                Search.duplicateVoidChange = false;
                Search.duplicateShowChange = false;
                int remindCount = 0;
                int voidCount = 0;
                int showCount = 0;
                DuplicateSpecC duplicateSpecC = new DuplicateSpecC();
                duplicateSpecC.Owner = this;
                // GetSelectedIndices fills selectedIndices. Both passes below then match each
                // selected row against every TransConn entry, so a row can map to several records
                // if several entries share its List value.
                this.GetSelectedIndices();
                var indexEnumerator = this.selectedIndices.GetEnumerator();
                while (indexEnumerator.MoveNext()) {
                    int selectedRow = indexEnumerator.Current;
                    var connEnumerator = this.TransConn.GetEnumerator();
                    while (connEnumerator.MoveNext()) {
                        TransConnection transConnection = connEnumerator.Current;
                        // Only records with RTransNo equal to 0 take part. This same filter is
                        // applied again in the copy pass below, so the records counted here are
                        // the same ones that get copied.
                        if ((selectedRow == transConnection.List) && (MainWindow.Transactions[transConnection.Trans].RTransNo == 0)) {
                            if (MainWindow.Transactions[transConnection.Trans].Remind) {
                                remindCount++;
                            }
                            // Position 0 of StrforBool feeds voidCount and position 1 feeds
                            // showCount. These are the same positions that BoolToString2 writes
                            // for the copies.
                            if (StringToBool(MainWindow.Transactions[transConnection.Trans].StrforBool, 0)) {
                                voidCount++;
                            }
                            if (this.StringToBool(MainWindow.Transactions[transConnection.Trans].StrforBool, 1)) {
                                showCount++;
                            }
                        }
                    }
                }
                // A flag is preset in the dialog only when every selected row counted for it. For
                // example, 3 selected rows that all have Remind true give remindCount 3, which
                // sets duplicateRemindSelect. If only 2 of the 3 had Remind, the flag is left
                // unset.
                if (remindCount == this.lstvTrans.SelectedItems.Count) {
                    duplicateSpecC.duplicateRemindSelect = true;
                }
                if (voidCount == this.lstvTrans.SelectedItems.Count) {
                    duplicateSpecC.duplicateVoidSelect = true;
                }
                if (showCount == this.lstvTrans.SelectedItems.Count) {
                    duplicateSpecC.duplicateShowSelect = true;
                }
                // duplicateSpecWinType is set before ShowDialog. ShowDialog is modal, so the
                // Search fields are read only after the dialog has closed.
                duplicateSpecC.duplicateSpecWinType = 1;
                duplicateSpecC.ShowDialog();
                // Nothing is copied unless the dialog set duplicateSpecOK. Cancelling therefore
                // leaves the document and the selection untouched.
                if (Search.duplicateSpecOK) {
                    var indexEnumerator2 = this.selectedIndices.GetEnumerator();
                    while (indexEnumerator2.MoveNext()) {
                        int selectedRow = indexEnumerator2.Current;
                        var connEnumerator2 = this.TransConn.GetEnumerator();
                        while (connEnumerator2.MoveNext()) {
                            TransConnection transConnection2 = connEnumerator2.Current;
                            if ((selectedRow == transConnection2.List) && (MainWindow.Transactions[transConnection2.Trans].RTransNo == 0)) {
                                bool remind;
                                // Each of the three flags comes from the dialog only when its
                                // matching change flag is true. Otherwise the copy keeps the
                                // original record's value.
                                if (Search.duplicateRemindChange) {
                                    remind = Search.duplicateRemind;
                                } else {
                                    remind = MainWindow.Transactions[transConnection2.Trans].Remind;
                                }
                                bool vo;
                                if (Search.duplicateVoidChange) {
                                    vo = Search.duplicateVoid;
                                } else {
                                    vo = this.StringToBool(MainWindow.Transactions[transConnection2.Trans].StrforBool, 0);
                                }
                                bool show;
                                if (Search.duplicateShowChange) {
                                    show = Search.duplicateShow;
                                } else {
                                    show = this.StringToBool(MainWindow.Transactions[transConnection2.Trans].StrforBool, 1);
                                }
                                // The copy takes every field from the source record except three.
                                // The date becomes Search.duplicateSpecDate, Remind becomes
                                // remind, and StrforBool is rebuilt from vo and show. The loop
                                // walks selectedIndices and TransConn, not Transactions, so adding
                                // records here does not disturb the enumeration.
                                MainWindow.Transactions.Add(new Transact(MainWindow.Transactions[transConnection2.Trans].IE
                                    , MainWindow.Transactions[transConnection2.Trans].Name, MainWindow.Transactions[transConnection2.Trans].Price
                                    , Search.duplicateSpecDate, MainWindow.Transactions[transConnection2.Trans].Category, MainWindow.Transactions[transConnection2.Trans].SubCategory
                                    , MainWindow.Transactions[transConnection2.Trans].Account, MainWindow.Transactions[transConnection2.Trans].Note
                                    , MainWindow.Transactions[transConnection2.Trans].RTransNo, remind, MainWindow.Transactions[transConnection2.Trans].Payee, MainWindow.Transactions[transConnection2.Trans].Spender
                                    , this.BoolToString2(vo, show)
                                    , MainWindow.Transactions[transConnection2.Trans].Tag1, MainWindow.Transactions[transConnection2.Trans].Tag2, MainWindow.Transactions[transConnection2.Trans].Tag3
                                    , MainWindow.Transactions[transConnection2.Trans].AttachedFiles, MainWindow.Transactions[transConnection2.Trans].Links));
                            }
                        }
                    }
                     // Sorting happens only after all copies are added. The three MainWindow flags
                     // then mark the document as changed before the result list is refreshed.
                     this.SortTransactions();
                     MainWindow.NeedDocumentSave = true;
                     MainWindow.IsTransChange = true;
                     MainWindow.needUpdate = true;
                     // The search handler is called directly with a null event argument. This
                     // rebuilds the results with the current criteria, now including the new
                     // copies if they match.
                     this.btnSearch_Click(this, null);
                    // The old row is reselected if the refreshed list still reaches it; otherwise
                    // the row just before it is selected. For example, with old index 4 and only 4
                    // rows left, row 3 is selected.
                    if (this.lstvTrans.Items.Count > oldSelectedIndex) {
                         this.lstvTrans.SelectedIndex = oldSelectedIndex;
                        return;
                    }
                     this.lstvTrans.SelectedIndex = oldSelectedIndex - 1;
                }
            }
        }
        /// <summary>
        /// Duplicates each selected event with all of its fields unchanged, including Date_Time. No
        /// dialog and no count limit apply here.
        /// </summary>
        private void cmDuplicateEvent_Click(object sender, RoutedEventArgs e) {
            int oldSelectedIndex = this.lstvEvent.SelectedIndex;
            if (this.lstvEvent.SelectedIndex != -1) {
                this.GetSelectedIndicesEvent();
                var indexEnumerator = this.selectedIndicesEvent.GetEnumerator();
                while (indexEnumerator.MoveNext()) {
                    int selectedRow = indexEnumerator.Current;
                    var connEnumerator = this.EventConn.GetEnumerator();
                    while (connEnumerator.MoveNext()) {
                        TransConnection transConnection = connEnumerator.Current;
                        if (selectedRow == transConnection.List) {
                            // Insert places the copy at the source record's own index, so the
                            // source and every later event move up by one position. The sort that
                            // follows decides their final order.
                            MainWindow.Events.Insert(transConnection.Trans, new Event(MainWindow.Events[transConnection.Trans].Subject, MainWindow.Events[transConnection.Trans].Date_Time
                                , MainWindow.Events[transConnection.Trans].Category, MainWindow.Events[transConnection.Trans].Priority, MainWindow.Events[transConnection.Trans].Note, MainWindow.Events[transConnection.Trans].Where, MainWindow.Events[transConnection.Trans].AttachedFiles, MainWindow.Events[transConnection.Trans].Links));
                        }
                    }
                }
                 // This uses the same tail as the transaction handler, but with SortEvents and
                 // btnSearch1_Click, which drive the event list.
                 this.SortEvents();
                 MainWindow.NeedDocumentSave = true;
                 MainWindow.IsTransChange = true;
                 MainWindow.needUpdate = true;
                 this.btnSearch1_Click(this, null);
                // Selection restore works as for transactions. For example, with old index 2 and 2
                // rows after the refresh, row 1 is selected.
                if (this.lstvEvent.Items.Count > oldSelectedIndex) {
                    this.lstvEvent.SelectedIndex = oldSelectedIndex;
                    return;
                }
                this.lstvEvent.SelectedIndex = oldSelectedIndex - 1;
            }
        }
        /// <summary>
        /// Duplicates each selected event onto today's date while keeping the source's time of day.
        /// </summary>
        private void cmDuplicateEventToday_Click(object sender, RoutedEventArgs e) {
            int oldSelectedIndex = this.lstvEvent.SelectedIndex;
            if (this.lstvEvent.SelectedIndex != -1) {
                this.GetSelectedIndicesEvent();
                var indexEnumerator = this.selectedIndicesEvent.GetEnumerator();
                while (indexEnumerator.MoveNext()) {
                    int selectedRow = indexEnumerator.Current;
                    var connEnumerator = this.EventConn.GetEnumerator();
                    while (connEnumerator.MoveNext()) {
                        TransConnection transConnection = connEnumerator.Current;
                        if (selectedRow == transConnection.List) {
                            // The new DateTime takes today's year, month and day plus the source's
                            // hour, minute and second. For example, a source at 14:30:15 gives a
                            // copy today at 14:30:15. Any fraction of a second is dropped, and the
                            // copy is appended rather than inserted.
                            MainWindow.Events.Add(new Event(MainWindow.Events[transConnection.Trans].Subject
                                , new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day
                                , MainWindow.Events[transConnection.Trans].Date_Time.Hour, MainWindow.Events[transConnection.Trans].Date_Time.Minute, MainWindow.Events[transConnection.Trans].Date_Time.Second)
                                , MainWindow.Events[transConnection.Trans].Category, MainWindow.Events[transConnection.Trans].Priority, MainWindow.Events[transConnection.Trans].Note, MainWindow.Events[transConnection.Trans].Where, MainWindow.Events[transConnection.Trans].AttachedFiles, MainWindow.Events[transConnection.Trans].Links));
                        }
                    }
                }
                 this.SortEvents();
                 MainWindow.NeedDocumentSave = true;
                 MainWindow.IsTransChange = true;
                 MainWindow.needUpdate = true;
                 this.btnSearch1_Click(this, null);
                if (this.lstvEvent.Items.Count > oldSelectedIndex) {
                    this.lstvEvent.SelectedIndex = oldSelectedIndex;
                    return;
                }
                this.lstvEvent.SelectedIndex = oldSelectedIndex - 1;
            }
        }
        /// <summary>
        /// Duplicates each selected event onto yesterday, keeping the source's time of day.
        /// </summary>
        private void cmDuplicateEventYesterday_Click(object sender, RoutedEventArgs e) {
            int oldSelectedIndex = this.lstvEvent.SelectedIndex;
            if (this.lstvEvent.SelectedIndex != -1) {
                this.GetSelectedIndicesEvent();
                var indexEnumerator = this.selectedIndicesEvent.GetEnumerator();
                while (indexEnumerator.MoveNext()) {
                    int selectedRow = indexEnumerator.Current;
                    var connEnumerator = this.EventConn.GetEnumerator();
                    while (connEnumerator.MoveNext()) {
                        TransConnection transConnection = connEnumerator.Current;
                        if (selectedRow == transConnection.List) {
                            // This builds the same today-plus-source-time value as the Today
                            // handler and then steps back one day. For example, a source at
                            // 09:05:00 becomes yesterday at 09:05:00. AddDays also handles
                            // crossing into the previous month or year.
                            MainWindow.Events.Add(new Event(MainWindow.Events[transConnection.Trans].Subject
                                , new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day
                                , MainWindow.Events[transConnection.Trans].Date_Time.Hour, MainWindow.Events[transConnection.Trans].Date_Time.Minute, MainWindow.Events[transConnection.Trans].Date_Time.Second).AddDays(-1.0)
                                , MainWindow.Events[transConnection.Trans].Category, MainWindow.Events[transConnection.Trans].Priority, MainWindow.Events[transConnection.Trans].Note, MainWindow.Events[transConnection.Trans].Where, MainWindow.Events[transConnection.Trans].AttachedFiles, MainWindow.Events[transConnection.Trans].Links));
                        }
                    }
                }
                 this.SortEvents();
                 MainWindow.NeedDocumentSave = true;
                 MainWindow.IsTransChange = true;
                 MainWindow.needUpdate = true;
                 this.btnSearch1_Click(this, null);
                if (this.lstvEvent.Items.Count > oldSelectedIndex) {
                    this.lstvEvent.SelectedIndex = oldSelectedIndex;
                    return;
                }
                this.lstvEvent.SelectedIndex = oldSelectedIndex - 1;
            }
        }
        /// <summary>
        /// Duplicates each selected event onto a date chosen in DuplicateSpecC, opened with
        /// duplicateSpecWinType 3. Copies are made only when Search.duplicateSpecOK is true after
        /// the dialog closes. The selected rows are gathered only after that point.
        /// </summary>
        private void cmDuplicateEventSpecDate_Click(object sender, RoutedEventArgs e) {
            int oldSelectedIndex = this.lstvEvent.SelectedIndex;
            if (this.lstvEvent.SelectedIndex != -1) {
                DuplicateSpecC duplicateSpecC = new DuplicateSpecC();
                duplicateSpecC.Owner = this;
                duplicateSpecC.duplicateSpecWinType = 3;
                duplicateSpecC.ShowDialog();
                if (Search.duplicateSpecOK) {
                    this.GetSelectedIndicesEvent();
                    var indexEnumerator = this.selectedIndicesEvent.GetEnumerator();
                    while (indexEnumerator.MoveNext()) {
                        int selectedRow = indexEnumerator.Current;
                        var connEnumerator = this.EventConn.GetEnumerator();
                        while (connEnumerator.MoveNext()) {
                            TransConnection transConnection = connEnumerator.Current;
                            if (selectedRow == transConnection.List) {
                                // The year, month and day come from Search.duplicateSpecDate,
                                // while the hour, minute and second come from the source event.
                                // Any time part in duplicateSpecDate is ignored.
                                MainWindow.Events.Add(new Event(MainWindow.Events[transConnection.Trans].Subject
                                    , new DateTime(Search.duplicateSpecDate.Year, Search.duplicateSpecDate.Month, Search.duplicateSpecDate.Day
                                    , MainWindow.Events[transConnection.Trans].Date_Time.Hour, MainWindow.Events[transConnection.Trans].Date_Time.Minute, MainWindow.Events[transConnection.Trans].Date_Time.Second)
                                    , MainWindow.Events[transConnection.Trans].Category, MainWindow.Events[transConnection.Trans].Priority, MainWindow.Events[transConnection.Trans].Note, MainWindow.Events[transConnection.Trans].Where, MainWindow.Events[transConnection.Trans].AttachedFiles, MainWindow.Events[transConnection.Trans].Links));
                            }
                        }
                    }
                     this.SortEvents();
                     MainWindow.NeedDocumentSave = true;
                     MainWindow.IsTransChange = true;
                     MainWindow.needUpdate = true;
                     this.btnSearch1_Click(this, null);
                    if (this.lstvEvent.Items.Count > oldSelectedIndex) {
                        this.lstvEvent.SelectedIndex = oldSelectedIndex;
                        return;
                    }
                    this.lstvEvent.SelectedIndex = oldSelectedIndex - 1;
                }
            }
        }
        /// <summary>
        /// Opens RecTransList showing every transaction whose Name equals that of the selected
        /// transaction. The shared RecTransList.ListTransactions is filled before the window is
        /// created.
        /// </summary>
        private void cmListSameDescription_Click(object sender, RoutedEventArgs e) {
            if (this.lstvTrans.SelectedIndex != -1) {
                this.TransactionsToListingSameDescription();
                RecTransList recTransList = new RecTransList();
                double width = 0.0;
                // Stored sizes are looked up under the window's WinName plus "W" or "H". When a
                // key is absent, the window keeps the size it was created with.
                if (MainWindow.winSizes.TryGetValue(recTransList.WinName + "W", out width)) {
                    recTransList.Width = width;
                }
                double height = 0.0;
                if (MainWindow.winSizes.TryGetValue(recTransList.WinName + "H", out height)) {
                    recTransList.Height = height;
                }
                // RecTransListWinType is set to 3 before the modal ShowDialog call, the same value
                // used by the payee listing.
                recTransList.RecTransListWinType = 3;
                recTransList.ShowDialog();
            }
        }
        /// <summary>
        /// Works like the same-description listing, but the helper below matches on Payee instead
        /// of Name.
        /// </summary>
        private void cmListSamePayee_Click(object sender, RoutedEventArgs e) {
            if (this.lstvTrans.SelectedIndex != -1) {
                this.TransactionsToListingSamePayee();
                RecTransList recTransList = new RecTransList();
                double width = 0.0;
                if (MainWindow.winSizes.TryGetValue(recTransList.WinName + "W", out width)) {
                    recTransList.Width = width;
                }
                double height = 0.0;
                if (MainWindow.winSizes.TryGetValue(recTransList.WinName + "H", out height)) {
                    recTransList.Height = height;
                }
                recTransList.RecTransListWinType = 3;
                recTransList.ShowDialog();
            }
        }
        /// <summary>
        /// Clears RecTransList.ListTransactions and refills it from the first TransConn entry whose
        /// List equals lstvTrans.SelectedIndex. Only that primary selected row is used, even when
        /// several rows are selected. If no entry matches, the list stays empty.
        /// </summary>
        private void TransactionsToListingSameDescription() {
            RecTransList.ListTransactions.Clear();
            var connEnumerator = this.TransConn.GetEnumerator();
            while (connEnumerator.MoveNext()) {
                TransConnection transConnection = connEnumerator.Current;
                if (this.lstvTrans.SelectedIndex == transConnection.List) {
                    var transEnumerator = MainWindow.Transactions.GetEnumerator();
                    while (transEnumerator.MoveNext()) {
                        Transact transact = transEnumerator.Current;
                        // The selected transaction compares equal to itself, so a match always
                        // includes at least that record. Every other record with the same Name is
                        // added in collection order.
                        if (transact.Name == MainWindow.Transactions[transConnection.Trans].Name) {
                            RecTransList.ListTransactions.Add(transact);
                        }
                    }
                    // Returning here stops after the first matching connection. This means a
                    // second TransConn entry for the same row cannot add its matches again.
                    return;
                }
            }
        }
        /// <summary>
        /// This mirrors the description helper but compares Payee. The result again includes the
        /// selected transaction itself and uses only the first matching connection.
        /// </summary>
        private void TransactionsToListingSamePayee() {
            RecTransList.ListTransactions.Clear();
            var connEnumerator = this.TransConn.GetEnumerator();
            while (connEnumerator.MoveNext()) {
                TransConnection transConnection = connEnumerator.Current;
                if (this.lstvTrans.SelectedIndex == transConnection.List) {
                    var transEnumerator = MainWindow.Transactions.GetEnumerator();
                    while (transEnumerator.MoveNext()) {
                        Transact transact = transEnumerator.Current;
                        if (transact.Payee == MainWindow.Transactions[transConnection.Trans].Payee) {
                            RecTransList.ListTransactions.Add(transact);
                        }
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// Opens RecEventList listing every event whose Subject equals that of the selected event.
        /// Its size is restored from winSizes the same way as the transaction list; no window type
        /// is set.
        /// </summary>
        private void cmListSameDescriptionE_Click(object sender, RoutedEventArgs e) {
            if (this.lstvEvent.SelectedIndex != -1) {
                this.EventsToListingSameDescription();
                RecEventList recEventList = new RecEventList();
                double width = 0.0;
                if (MainWindow.winSizes.TryGetValue(recEventList.WinName + "W", out width)) {
                    recEventList.Width = width;
                }
                double height = 0.0;
                if (MainWindow.winSizes.TryGetValue(recEventList.WinName + "H", out height)) {
                    recEventList.Height = height;
                }
                recEventList.ShowDialog();
            }
        }
        /// <summary>
        /// Refills the static RecEventList.ListEvents from the first EventConn entry mapped to
        /// lstvEvent.SelectedIndex. The selected event itself is always part of the result.
        /// </summary>
        private void EventsToListingSameDescription() {
            RecEventList.ListEvents.Clear();
            var connEnumerator = this.EventConn.GetEnumerator();
            while (connEnumerator.MoveNext()) {
                TransConnection transConnection = connEnumerator.Current;
                if (this.lstvEvent.SelectedIndex == transConnection.List) {
                    var eventEnumerator = MainWindow.Events.GetEnumerator();
                    while (eventEnumerator.MoveNext()) {
                        Event ev = eventEnumerator.Current;
                        if (ev.Subject == MainWindow.Events[transConnection.Trans].Subject) {
                            RecEventList.ListEvents.Add(ev);
                        }
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// Returns the smallest number from 1 to 9999 that no Recurrence in MainWindow.Recurrences
        /// uses as its No, or -1 if all of them are taken. For example, with numbers 1, 2 and 4 in
        /// use it returns 3, and with no recurrences it returns 1.
        /// </summary>
        public int NextFreeRecNumber() {
            int result = -1;
            bool flag = true;
            // Each candidate triggers a full scan of Recurrences, stopping at the first clash. The
            // outer loop ends at the first candidate with no clash.
            for (int i = 1; i < 10000; i++) {
                flag = true;
                var recurrenceEnumerator = MainWindow.Recurrences.GetEnumerator();
                while (recurrenceEnumerator.MoveNext()) {
                    Recurrence recurrence = recurrenceEnumerator.Current;
                    if (recurrence.No == i) {
                        flag = false;
                        break;
                    }
                }
                if (flag) {
                    result = i;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Clicking tboxNameS while it is disabled sets cboxName checked; clicking it while enabled
        /// does nothing here. The handlers below follow the same pattern, each pairing a criteria
        /// control with a checkbox.
        /// </summary>
        private void tboxNameSCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.tboxNameS.IsEnabled) {
                this.cboxName.IsChecked = true;
            }
        }
        /// <summary>
        /// A click on the disabled date-type box checks cboxDate, as the two date pickers below
        /// also do.
        /// </summary>
        private void cboxDTypeCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.cboxDType.IsEnabled) {
                this.cboxDate.IsChecked = true;
            }
        }
        /// <summary>
        /// dpStart and dpEnd both map to cboxDate, so a click on either disabled picker has the
        /// same effect.
        /// </summary>
        private void dpStartCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.dpStart.IsEnabled) {
                this.cboxDate.IsChecked = true;
            }
        }
        private void dpEndCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.dpEnd.IsEnabled) {
                this.cboxDate.IsChecked = true;
            }
        }
        private void tboxNoteSCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.tboxNoteS.IsEnabled) {
                this.cboxNote.IsChecked = true;
            }
        }
        /// <summary>
        /// Both cboxRel and tboxAmountS map to cboxAmount, so a click on either disabled control
        /// checks the same box.
        /// </summary>
        private void cboxRelCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.cboxRel.IsEnabled) {
                this.cboxAmount.IsChecked = true;
            }
        }
        private void tboxAmountSCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.tboxAmountS.IsEnabled) {
                this.cboxAmount.IsChecked = true;
            }
        }
        private void cboxIncExpCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.cboxIncExp.IsEnabled) {
                this.cboxType.IsChecked = true;
            }
        }
        private void cboxCatCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.cboxCat.IsEnabled) {
                this.cboxCategory.IsChecked = true;
            }
        }
        private void cboxAccountSCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.cboxAccountS.IsEnabled) {
                this.cboxAccount1.IsChecked = true;
            }
        }
        private void cboxPayeeSCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.cboxPayeeS.IsEnabled) {
                this.cboxPayee1.IsChecked = true;
            }
        }
        /// <summary>
        /// This is the only handler here tied to comboboxTypeSR; it checks cboxTypeSR.
        /// </summary>
        private void comboboxTypeSRCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.comboboxTypeSR.IsEnabled) {
                this.cboxTypeSR.IsChecked = true;
            }
        }
        /// <summary>
        /// The controls whose names end in 1 map to the checkboxes ending in 1, such as cboxDate1
        /// and cboxName1, not to the unnumbered ones above.
        /// </summary>
        private void cboxDType1CC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.cboxDType1.IsEnabled) {
                this.cboxDate1.IsChecked = true;
            }
        }
        private void dpStart1CC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.dpStart1.IsEnabled) {
                this.cboxDate1.IsChecked = true;
            }
        }
        private void dpEnd1CC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.dpEnd1.IsEnabled) {
                this.cboxDate1.IsChecked = true;
            }
        }
        private void tboxNameS1CC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.tboxNameS1.IsEnabled) {
                this.cboxName1.IsChecked = true;
            }
        }
        private void tboxNoteS1CC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.tboxNoteS1.IsEnabled) {
                this.cboxNote1.IsChecked = true;
            }
        }
        private void cboxCat1CC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.cboxCat1.IsEnabled) {
                this.cboxCategory1.IsChecked = true;
            }
        }
        /// <summary>
        /// A click on the disabled priority box checks cboxPriority.
        /// </summary>
        private void cboxPrioritySCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.cboxPriorityS.IsEnabled) {
                this.cboxPriority.IsChecked = true;
            }
        }
        /// <summary>
        /// A click on the disabled location text box checks cboxWhere.
        /// </summary>
        private void tboxWhereSCC_MouseUp(object sender, MouseButtonEventArgs e) {
            if (!this.tboxWhereS.IsEnabled) {
                this.cboxWhere.IsChecked = true;
            }
        }
        /// <summary>
        /// Forwards to btnEditCat_Click with a null event argument, so both controls run the same
        /// category-editing code.
        /// </summary>
        private void btnEditCat2_Click(object sender, RoutedEventArgs e) {
            this.btnEditCat_Click(this, null);
        }
        private void miAAdd_Click(object sender, RoutedEventArgs e) {
        }
        private void miAEdit_Click(object sender, RoutedEventArgs e) {
        }
        private void LoadAttachments() {
        }
        private void miA01_Click(object sender, RoutedEventArgs e) {
        }
        private void miA02_Click(object sender, RoutedEventArgs e) {
        }
        private void miA03_Click(object sender, RoutedEventArgs e) {
        }
        private void miA04_Click(object sender, RoutedEventArgs e) {
        }
        private void miA05_Click(object sender, RoutedEventArgs e) {
        }
        private void miA06_Click(object sender, RoutedEventArgs e) {
        }
        private void miA07_Click(object sender, RoutedEventArgs e) {
        }
        private void miA08_Click(object sender, RoutedEventArgs e) {
        }
        private void miA09_Click(object sender, RoutedEventArgs e) {
        }
        private void miA10_Click(object sender, RoutedEventArgs e) {
        }
        private void sbtnAttachments_Click(object sender, RoutedEventArgs e) {
        }
        private void miLAdd_Click(object sender, RoutedEventArgs e) {
        }
        private void miLEdit_Click(object sender, RoutedEventArgs e) {
        }
        private void LoadLinks() {
        }
        private void miL01_Click(object sender, RoutedEventArgs e) {
        }
        private void miL02_Click(object sender, RoutedEventArgs e) {
        }
        private void miL03_Click(object sender, RoutedEventArgs e) {
        }
        private void miL04_Click(object sender, RoutedEventArgs e) {
        }
        private void miL05_Click(object sender, RoutedEventArgs e) {
        }
        private void miL06_Click(object sender, RoutedEventArgs e) {
        }
        private void miL07_Click(object sender, RoutedEventArgs e) {
        }
        private void miL08_Click(object sender, RoutedEventArgs e) {
        }
        private void miL09_Click(object sender, RoutedEventArgs e) {
        }
        private void miL10_Click(object sender, RoutedEventArgs e) {
        }
        private void sbtnLinks_Click(object sender, RoutedEventArgs e) {
        }
        private void miAAddE_Click(object sender, RoutedEventArgs e) {
        }
        private void miAEditE_Click(object sender, RoutedEventArgs e) {
        }
        private void LoadAttachmentsE() {
        }
        private void miA01E_Click(object sender, RoutedEventArgs e) {
        }
        private void miA02E_Click(object sender, RoutedEventArgs e) {
        }
        private void miA03E_Click(object sender, RoutedEventArgs e) {
        }
        private void miA04E_Click(object sender, RoutedEventArgs e) {
        }
        private void miA05E_Click(object sender, RoutedEventArgs e) {
        }
        private void miA06E_Click(object sender, RoutedEventArgs e) {
        }
        private void miA07E_Click(object sender, RoutedEventArgs e) {
        }
        private void miA08E_Click(object sender, RoutedEventArgs e) {
        }
        private void miA09E_Click(object sender, RoutedEventArgs e) {
        }
        private void miA10E_Click(object sender, RoutedEventArgs e) {
        }
        private void sbtnAttachmentsE_Click(object sender, RoutedEventArgs e) {
        }
        private void miLAddE_Click(object sender, RoutedEventArgs e) {
        }
        private void miLEditE_Click(object sender, RoutedEventArgs e) {
        }
        private void LoadLinksE() {
        }
        private void miL01E_Click(object sender, RoutedEventArgs e) {
        }
        private void miL02E_Click(object sender, RoutedEventArgs e) {
        }
        private void miL03E_Click(object sender, RoutedEventArgs e) {
        }
        private void miL04E_Click(object sender, RoutedEventArgs e) {
        }
        private void miL05E_Click(object sender, RoutedEventArgs e) {
        }
        private void miL06E_Click(object sender, RoutedEventArgs e) {
        }
        private void miL07E_Click(object sender, RoutedEventArgs e) {
        }
        private void miL08E_Click(object sender, RoutedEventArgs e) {
        }
        private void miL09E_Click(object sender, RoutedEventArgs e) {
        }
        private void miL10E_Click(object sender, RoutedEventArgs e) {
        }
        private void sbtnLinksE_Click(object sender, RoutedEventArgs e) {
            this.miLEditE_Click(this, null);
        }
        private void lstvEvent_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
        }
        /// <summary>
        /// A double-click on a transaction row runs btnEdit_Click with a null event argument, the
        /// same code as the edit button.
        /// </summary>
        private void lstvTrans_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            this.btnEdit_Click(this, null);
        }
        /// <summary>
        /// Checking cboxLinkS enables its two sub-options. The search reruns only when WinLoaded
        /// and MainWindow.DynamicSearchResults are both true.
        /// </summary>
        private void cboxLinkS_Checked(object sender, RoutedEventArgs e) {
            this.cboxLinkLink.IsEnabled = true;
            this.cboxLinkDesc.IsEnabled = true;
            if (this.WinLoaded && MainWindow.DynamicSearchResults) {
                this.btnSearch_Click(this, null);
            }
        }
        /// <summary>
        /// Unchecking also clears both sub-options and disables their text boxes. This way a hidden
        /// link criterion cannot remain checked while the parent box is off.
        /// </summary>
        private void cboxLinkS_Unchecked(object sender, RoutedEventArgs e) {
            this.cboxLinkLink.IsEnabled = false;
            this.cboxLinkDesc.IsEnabled = false;
            this.cboxLinkLink.IsChecked = new bool?(false);
            this.cboxLinkDesc.IsChecked = new bool?(false);
            this.tboxLinkLinkS.IsEnabled = false;
            this.tboxLinkDescS.IsEnabled = false;
            if (this.WinLoaded && MainWindow.DynamicSearchResults) {
                this.btnSearch_Click(this, null);
            }
        }
        /// <summary>
        /// Checking cboxAttachmentS enables cboxAttName and, under the same two conditions, reruns
        /// the transaction search.
        /// </summary>
        private void cboxAttachmentS_Checked(object sender, RoutedEventArgs e) {
            this.cboxAttName.IsEnabled = true;
            if (this.WinLoaded && MainWindow.DynamicSearchResults) {
                this.btnSearch_Click(this, null);
            }
        }
        /// <summary>
        /// Unchecking clears and disables cboxAttName and disables tboxAttNameS before the optional
        /// rerun.
        /// </summary>
        private void cboxAttachmentS_Unchecked(object sender, RoutedEventArgs e) {
            this.cboxAttName.IsEnabled = false;
            this.cboxAttName.IsChecked = new bool?(false);
            this.tboxAttNameS.IsEnabled = false;
            if (this.WinLoaded && MainWindow.DynamicSearchResults) {
                this.btnSearch_Click(this, null);
            }
        }
        /// <summary>
        /// This is the event-side counterpart of cboxLinkS_Checked: it enables the E-suffixed
        /// sub-options and reruns btnSearch1_Click rather than btnSearch_Click.
        /// </summary>
        private void cboxLink_Checked(object sender, RoutedEventArgs e) {
            this.cboxLinkLinkE.IsEnabled = true;
            this.cboxLinkDescE.IsEnabled = true;
            if (this.WinLoaded && MainWindow.DynamicSearchResults) {
                this.btnSearch1_Click(this, null);
            }
        }
        /// <summary>
        /// This clears and disables the E-suffixed link sub-options and their text boxes, then
        /// optionally reruns the event search.
        /// </summary>
        private void cboxLink_Unchecked(object sender, RoutedEventArgs e) {
            this.cboxLinkLinkE.IsEnabled = false;
            this.cboxLinkDescE.IsEnabled = false;
            this.cboxLinkLinkE.IsChecked = new bool?(false);
            this.cboxLinkDescE.IsChecked = new bool?(false);
            this.tboxLinkLinkSE.IsEnabled = false;
            this.tboxLinkDescSE.IsEnabled = false;
            if (this.WinLoaded && MainWindow.DynamicSearchResults) {
                this.btnSearch1_Click(this, null);
            }
        }
        /// <summary>
        /// Checking the event attachment box enables cboxAttNameE and optionally reruns the event
        /// search.
        /// </summary>
        private void cboxAttachment_Checked(object sender, RoutedEventArgs e) {
            this.cboxAttNameE.IsEnabled = true;
            if (this.WinLoaded && MainWindow.DynamicSearchResults) {
                this.btnSearch1_Click(this, null);
            }
        }
        /// <summary>
        /// Unchecking clears and disables cboxAttNameE, disables tboxAttNameSE, and optionally
        /// reruns the event search.
        /// </summary>
        private void cboxAttachment_Unchecked(object sender, RoutedEventArgs e) {
            this.cboxAttNameE.IsEnabled = false;
            this.cboxAttNameE.IsChecked = new bool?(false);
            this.tboxAttNameSE.IsEnabled = false;
            if (this.WinLoaded && MainWindow.DynamicSearchResults) {
                this.btnSearch1_Click(this, null);
            }
        }
        /// <summary>
        /// imgReminderC and imgReminderG work as a pair: each click shows one and hides the other,
        /// based on whether imgReminderC is currently visible. The click also sets
        /// IsTransRemindModified and enables btnSaveTransaction.
        /// </summary>
        private void imgReminderC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            this.IsTransRemindModified = true;
            if (this.imgReminderC.Visibility == Visibility.Visible) {
                this.imgReminderC.Visibility = Visibility.Hidden;
                this.imgReminderG.Visibility = Visibility.Visible;
            } else {
                this.imgReminderC.Visibility = Visibility.Visible;
                this.imgReminderG.Visibility = Visibility.Hidden;
            }
            this.btnSaveTransaction.IsEnabled = true;
        }
        /// <summary>
        /// This has the same body as the handler above, so clicking either image of the pair flips
        /// the pair the same way.
        /// </summary>
        private void imgReminderG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            this.IsTransRemindModified = true;
            if (this.imgReminderC.Visibility == Visibility.Visible) {
                this.imgReminderC.Visibility = Visibility.Hidden;
                this.imgReminderG.Visibility = Visibility.Visible;
            } else {
                this.imgReminderC.Visibility = Visibility.Visible;
                this.imgReminderG.Visibility = Visibility.Hidden;
            }
            this.btnSaveTransaction.IsEnabled = true;
        }
        /// <summary>
        /// This flips the imgVoidC and imgVoidG pair, sets IsTransVoidModified, and enables
        /// btnSaveTransaction.
        /// </summary>
        private void imgVoidC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            this.IsTransVoidModified = true;
            if (this.imgVoidC.Visibility == Visibility.Visible) {
                this.imgVoidC.Visibility = Visibility.Hidden;
                this.imgVoidG.Visibility = Visibility.Visible;
            } else {
                this.imgVoidC.Visibility = Visibility.Visible;
                this.imgVoidG.Visibility = Visibility.Hidden;
            }
            this.btnSaveTransaction.IsEnabled = true;
        }
        /// <summary>
        /// This is identical to the handler above, so both void images toggle the same state.
        /// </summary>
        private void imgVoidG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            this.IsTransVoidModified = true;
            if (this.imgVoidC.Visibility == Visibility.Visible) {
                this.imgVoidC.Visibility = Visibility.Hidden;
                this.imgVoidG.Visibility = Visibility.Visible;
            } else {
                this.imgVoidC.Visibility = Visibility.Visible;
                this.imgVoidG.Visibility = Visibility.Hidden;
            }
            this.btnSaveTransaction.IsEnabled = true;
        }
        /// <summary>
        /// This flips the imgShowC and imgShowG pair, sets IsTransShowModified, and enables
        /// btnSaveTransaction.
        /// </summary>
        private void imgShowC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            this.IsTransShowModified = true;
            if (this.imgShowC.Visibility == Visibility.Visible) {
                this.imgShowC.Visibility = Visibility.Hidden;
                this.imgShowG.Visibility = Visibility.Visible;
            } else {
                this.imgShowC.Visibility = Visibility.Visible;
                this.imgShowG.Visibility = Visibility.Hidden;
            }
            this.btnSaveTransaction.IsEnabled = true;
        }
        /// <summary>
        /// This is identical to the handler above, so both show images toggle the same state.
        /// </summary>
        private void imgShowG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            this.IsTransShowModified = true;
            if (this.imgShowC.Visibility == Visibility.Visible) {
                this.imgShowC.Visibility = Visibility.Hidden;
                this.imgShowG.Visibility = Visibility.Visible;
            } else {
                this.imgShowC.Visibility = Visibility.Visible;
                this.imgShowG.Visibility = Visibility.Hidden;
            }
            this.btnSaveTransaction.IsEnabled = true;
        }
        /// <summary>
        /// Encodes two flags as a two-character string of '1' and '0', with b1 first. For example,
        /// (true, false) gives "10" and (false, true) gives "01". StringToBool reads b1 back at
        /// position 0 and b2 at position 1.
        /// </summary>
        private string BoolToString2(bool b1, bool b2) {
            string result = "";
            if (b1) {
                result = "1";
            } else {
                result = "0";
            }
            if (b2) {
                result += "1";
            } else {
                result += "0";
            }
            return result;
        }
        /// <summary>
        /// Returns true only when s1 has a character at position pos and that character is '1'. Any
        /// other character, or a string too short to reach pos, gives false.
        /// </summary>
        private bool StringToBool(string s1, byte pos) {
            bool result = false;
            // The length test runs first, so an empty or shorter string yields false instead of an
            // index exception. For example, "1" with pos 1 returns false, while "01" with pos 1
            // returns true.
            if ((s1.Length > (int)pos) && (s1[(int)pos] == '1')) {
                result = true;
            }
            return result;
        }
    }
}
