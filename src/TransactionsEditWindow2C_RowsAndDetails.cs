/*
 * Fills this window's transaction and event lists with the records dated on transEditWinDate, and
 * loads the selected rows into the edit panels. CreateTransactionRows and CreateEventRows rebuild
 * the lists together with TransConn and EventConn, which pair each row index with the record's
 * index in MainWindow.Transactions or MainWindow.Events. The details loaders read those tables
 * back through GetSelectedIndices and GetSelectedIndicesEvent. One selected row is copied into the
 * editors and into the shared MainWindow attachment and link lists. Several selected rows are
 * merged, so shared fields show and differing ones are blanked. Recurring transactions lock the
 * editors, and StringToCurrency formats every amount from the first currency's settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Documents;
using System.Windows.Threading;

using Microsoft.Windows.Controls;


namespace obbevan
{
    public partial class TransactionsEditWindow2C : System.Windows.Window
    {
        private void CreateTransactionRows(int selectionFromProgram)
        {
            // Fallback labels used when MainWindow.Lang has no entry for the key noted beside
            // each. The looked-up text must match the column headers, because the loop below picks
            // cell templates by comparing headers with the income and expense labels.
            string txtLang1 = "Income"; // 9902
            string txtLang2 = "Expense"; // 9901
            string txtOn = "On"; // 2346
            string txtOff = "Off"; // 2347
            string txtShow = "Show"; // 2345
            string txtHide = "Hide"; // 2344

            string txtLang_tem = "";
            string txtLang_tem2 = "";
            string txtOn_tem = "";
            string txtOff_tem = "";
            string txtShow_tem = "";
            string txtHide_tem = "";

            // Each TryGetValue replaces a default only when its key is found, so a missing
            // language entry leaves the English text in place.
            if (MainWindow.Lang.TryGetValue("9902", out txtLang_tem))
            {
                txtLang1 = txtLang_tem;
            }
            if (MainWindow.Lang.TryGetValue("9901", out txtLang_tem2))
            {
                txtLang2 = txtLang_tem2;
            }
            if (MainWindow.Lang.TryGetValue("2346", out txtOn_tem))
            {
                txtOn = txtOn_tem;
            }
            if (MainWindow.Lang.TryGetValue("2347", out txtOff_tem))
            {
                txtOff = txtOff_tem;
            }
            if (MainWindow.Lang.TryGetValue("2345", out txtShow_tem))
            {
                txtShow = txtShow_tem;
            }
            if (MainWindow.Lang.TryGetValue("2344", out txtHide_tem))
            {
                txtHide = txtHide_tem;
            }

            // The rows and the row-to-transaction table are both emptied and rebuilt here.
            // TransConn then gets one entry per transaction on the window's day, in the same order
            // that rows are added.
            lstvTrans.Items.Clear();
            TransConn.Clear();

            // The '#', income and expense columns get right-aligned templates chosen by header
            // text. Every other column is re-sized to fit the new rows.
            foreach (GridViewColumn c in ((GridView)lstvTrans.View).Columns)
            {
                if (c.Header == "#")
                {
                    c.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccNo");
                }
                else
                {
                    if (c.Header == txtLang1)
                    {
                        c.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceI");
                    }
                    else if (c.Header == txtLang2)
                    {
                        c.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceE");
                    }
                    else
                    {
                        // Giving an auto-sized column a fixed width and then NaN again makes WPF
                        // measure it afresh. Assigning NaN alone to a column already at NaN would
                        // change nothing and keep the width fitted to the old rows.
                        if (Double.IsNaN(c.Width))
                        {
                            c.Width = c.ActualWidth;
                        }
                        c.Width = Double.NaN;
                    }
                }
            }

            // Per-row display values, overwritten for each matching transaction before its row is
            // added.
            string typel = "";
            int numsame = 0;
            int numField = 0;
            string remindl = "";
            string fileCountl = "";
            string linkCountl = "";
            string boolHide = "";
            string boolShow = "";

            // numField counts every transaction, so numField - 1 is its index in
            // MainWindow.Transactions. numsame counts only those on the window's date, so numsame
            // - 1 is the row index. With dates D, X, D and D as the window's date, the entries (0,
            // 0) and (2, 1) are added and the rows are numbered 1 and 2.
            foreach (Transact t in MainWindow.Transactions)
            {
                numField++;
                if (t.Date == transEditWinDate)
                {
                    numsame++;
                    TransConn.Add(new TransConnection(numField - 1, numsame - 1));

                    // A nonzero RTransNo marks a transaction tied to a recurring series. The same
                    // test later locks the editors in LoadTransactionDetails.
                    if (t.RTransNo != 0)
                    {
                        typel = "Recurring";
                    }
                    else
                    {
                        typel = "Single";
                    }
                    if (t.Remind == true)
                    {
                        remindl = txtOn;
                    }
                    else
                    {
                        remindl = txtOff;
                    }

                    // Position 0 of StrforBool holds the void flag and position 1 the show flag,
                    // the same positions LoadTransactionDetails reads. A set show flag puts the
                    // Hide label in the row, and a clear one puts the Show label.
                    if (StringToBool(t.StrforBool, 0)) //void field
                    {
                        boolHide = txtOn;
                    }
                    else
                    {
                        boolHide = txtOff;
                    }

                    if (StringToBool(t.StrforBool, 1))
                    {
                        boolShow = txtHide;
                    }
                    else
                    {
                        boolShow = txtShow;
                    }

                    // Counts show as '-' both when the list is null and when it is empty, so the
                    // column never shows 0.
                    fileCountl = "-";
                    if (t.AttachedFiles != null)
                    {
                        if (t.AttachedFiles.Count == 0)
                        {
                            fileCountl = "-";
                        }
                        else
                        {
                            fileCountl = t.AttachedFiles.Count.ToString();
                        }
                    }
                    linkCountl = "-";
                    if (t.Links != null)
                    {
                        if (t.Links.Count == 0)
                        {
                            linkCountl = "-";
                        }
                        else
                        {
                            linkCountl = t.Links.Count.ToString();
                        }
                    }

                    // IE 0 fills the Income property and IE 1 the Expense property, so each row
                    // carries only one of the two amounts. A transaction with any other IE value
                    // still gets its TransConn entry but adds no row.
                    if (t.IE == 0)
                    {
                        // Category goes through AddTransferToList together with the IE value. Memo
                        // drops CRLF pairs and is trimmed, so a multi-line note shows on one list
                        // line; the full note is loaded into tboxNote on selection.
                        lstvTrans.Items.Add(new
                        {
                            No = numsame,
                            Type = typel,
                            Description = t.Name,
                            Category = AddTransferToList(t.Category,t.IE),
                            SubCategory = t.SubCategory,
                            Income = StringToCurrency(t.Price),
                            Account = t.Account,
                            Payee = t.Payee,
                            Reminder = remindl,
                            Attach = fileCountl,
                            Link = linkCountl,
                            Memo = t.Note.Replace("\r\n", "").Trim(),
                            Void = boolHide,
                            Show = boolShow
                        });
                    }

                    // Same row shape as the income row above, with the amount formatted by
                    // StringToCurrency into Expense instead.
                    if (t.IE == 1)
                    {
                        lstvTrans.Items.Add(new
                        {
                            No = numsame,
                            Type = typel,
                            Description = t.Name,
                            Category = AddTransferToList(t.Category,t.IE),
                            SubCategory = t.SubCategory,
                            Expense = StringToCurrency(t.Price),
                            Account = t.Account,
                            Payee = t.Payee,
                            Reminder = remindl,
                            Attach = fileCountl,
                            Link = linkCountl,
                            Memo = t.Note.Replace("\r\n", "").Trim(),
                            Void = boolHide,
                            Show = boolShow
                        });
                    }

                }
            }

            //Select the first record
            if (selectionFromProgram != -1)
            {
                // A caller that passes an index gets that row selected again after the rebuild.
                // The index must lie within the new row count.
                lstvTrans.SelectedIndex = selectionFromProgram;
            }
            else
            {
                // With -1 the first row is selected when there is one. With an empty list,
                // SelectedIndex stays -1 after the Clear above.
                if (lstvTrans.Items.Count != 0)
                {
                    lstvTrans.SelectedIndex = 0;
                }
            }

            //Transactions count
            tiTransactions.Header = TabItemTransactonsBaseName + " (" + lstvTrans.Items.Count.ToString() + ")";
        }

        /// <summary>
        /// Rebuilds the event list the same way CreateTransactionRows rebuilds transactions.
        /// EventConn pairs each event index with its row index for events on the window's day, and
        /// the tab header shows the row count.
        /// </summary>
        private void CreateEventRows(int selectionFromProgram)
        {
            lstvEvent.Items.Clear();
            EventConn.Clear();
            foreach (GridViewColumn c in ((GridView)lstvEvent.View).Columns)
            {
                if (c.Header == "#")
                {
                    c.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccNo");
                }
                else
                {
                    // Same width reset as in CreateTransactionRows, so every column but '#' fits
                    // the new rows.
                    if (Double.IsNaN(c.Width))
                    {
                        c.Width = c.ActualWidth;
                    }
                    c.Width = Double.NaN;
                }
            }

            int numsame = 0;
            int numField = 0;
            string fileCountl = "";
            string linkCountl = "";
            foreach (Event t in MainWindow.Events)
            {
                numField++;
                // File and link counts are worked out for every event before the date test, though
                // only matching events use them.
                fileCountl = "-";
                if (t.AttachedFiles != null)
                {
                    if (t.AttachedFiles.Count == 0)
                    {
                        fileCountl = "-";
                    }
                    else
                    {
                        fileCountl = t.AttachedFiles.Count.ToString();
                    }
                }
                linkCountl = "-";
                if (t.Links != null)
                {
                    if (t.Links.Count == 0)
                    {
                        linkCountl = "-";
                    }
                    else
                    {
                        linkCountl = t.Links.Count.ToString();
                    }
                }
                // The event's date and time is cut down to year, month and day, so an event at any
                // time on the window's day matches. transEditWinDate is compared whole, so it must
                // carry no time of day for any event to match.
                if (new DateTime(Convert.ToDateTime(t.Date_Time).Year, Convert.ToDateTime(t.Date_Time).Month, Convert.ToDateTime(t.Date_Time).Day) == transEditWinDate)
                {
                    numsame++;
                    EventConn.Add(new TransConnection(numField - 1, numsame - 1));

                    // Priority is shown as the PriorityList entry at the event's stored priority.
                    // DateTime joins the short date and short time of the current culture.
                    lstvEvent.Items.Add(new
                    {
                        No = numsame,
                        Subject = t.Subject,
                        DateTime = t.Date_Time.ToShortDateString() + " " + t.Date_Time.ToShortTimeString(),
                        Category = t.Category,
                        Priority = PriorityList[t.Priority],
                        Where = t.Where,
                        Attach = fileCountl,
                        Link = linkCountl,
                        Memo = t.Note.Replace("\r\n", "").Trim()
                    });
                }
            }

            //Select the first record
            if (selectionFromProgram != -1)
            {
                // Same selection rule as the transaction list: a given index is restored, while -1
                // selects the first row if any.
                lstvEvent.SelectedIndex = selectionFromProgram;
            }
            else
            {
                if (lstvEvent.Items.Count != 0)
                {
                    lstvEvent.SelectedIndex = 0;
                }
            }

            //Events count
            tiEvent.Header = TabItemEventsBaseName + " (" + lstvEvent.Items.Count.ToString() + ")";
        }

        /// <summary>
        /// Formats an amount with group separators and the decimal count set on
        /// MainWindow.Currencies[0], then adds a space and the currency code when
        /// MainWindow.ShowCurrencyCode is set. With Dec 2 and the code shown, 1234.5 becomes
        /// '1,234.50' plus the code, with separators from the current culture. With the code
        /// hidden, the result still ends in a space. Dec values outside 0 to 4 match no case and
        /// return an empty string.
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            string temp = "";
            string tempCCode = "";
            if (MainWindow.ShowCurrencyCode)
            {
                tempCCode = MainWindow.Currencies[0].Code;
            }
            switch (MainWindow.Currencies[0].Dec)
            {
                case 0: temp = sum.ToString("#,##0") + " " + tempCCode; break;
                case 1: temp = sum.ToString("#,##0.0") + " " + tempCCode; break;
                case 2: temp = sum.ToString("#,##0.00") + " " + tempCCode; break;
                case 3: temp = sum.ToString("#,##0.000") + " " + tempCCode; break;
                case 4: temp = sum.ToString("#,##0.0000") + " " + tempCCode; break;
            }
            return temp;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // CalendarUpdateFromTransEditWin is raised only when needCalendarUpdate is set and the
            // event has a subscriber. The flag is cleared only after raising, so without
            // subscribers it stays set while the window closes.
            if (needCalendarUpdate)
            {
                if (CalendarUpdateFromTransEditWin != null)
                {
                    CalendarUpdateFromTransEditWin(this);
                    needCalendarUpdate = false;
                }
            }

            this.Close();
        }

        /// <summary>
        /// Runs when the transaction selection changes. It clears the shared MainWindow attachment
        /// and link lists and loads the selected rows into the details panel, or zeroes the summary
        /// when nothing is selected. It then resets every modified flag, so the new selection
        /// starts with no edits.
        /// </summary>
        private void lstvTrans_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnSaveTransaction.IsEnabled = false;

            // Attachments_local and Links_local live on MainWindow. Emptying them here means a
            // cleared or multiple selection never shows the previous row's files and links.
            MainWindow.Attachments_local.Clear();
            MainWindow.Links_local.Clear();

            // With no row selected, the details grid is disabled and the count and both totals
            // show zero in the current currency format.
            if (lstvTrans.SelectedIndex == -1)
            {
                grdTransDetails.IsEnabled = false;
                Close.IsEnabled = true;
                btnSaveTransaction.IsEnabled = false;
                lblDSelected.Text = "0";
                lblDSelectedInc.Text = StringToCurrency(0);
                lblDSelectedExp.Text = StringToCurrency(0);
            }
            else
            {
                grdTransDetails.IsEnabled = true;

                LoadTransactionDetails();

                // The IsWeak flags are reset only when a row is selected; with no selection they
                // keep their previous values.
                IsWeakCat = false;
                IsWeakSubCat = false;
                IsWeakAccount = false;
                IsWeakPayee = false;
                IsWeakPrice = false;
                IsWeakNote = false;
            }

            // The same-description and same-payee menu items and their separator are shown only
            // when exactly one row is selected. With none or several selected, they are collapsed.
            if (lstvTrans.SelectedItems.Count == 1)
            {
                cmListSameDescription.Visibility = Visibility.Visible;
                cmListSamePayee.Visibility = Visibility.Visible;
                sep_DescPayee.Visibility = Visibility.Visible;
            }
            else
            {
                cmListSameDescription.Visibility = Visibility.Collapsed;
                cmListSamePayee.Visibility = Visibility.Collapsed;
                sep_DescPayee.Visibility = Visibility.Collapsed;
            }

            //Initialize ModifiedProperties
            cmbCategory_DataChanged();
            // These flags are cleared after LoadTransactionDetails has written the record into the
            // editors, so the loaded values start out as unmodified.
            IsTransNameModified = false;
            IsTransCatModified = false;
            IsTransSubCatModified = false;
            IsTransAccountModified = false;
            IsTransPayeeModified = false;
            IsTransPriceModified = false;
            IsTransNoteModified = false;
            IsTransRemindModified = false;
            IsTransVoidModified = false;
            IsTransShowModified = false;

            // Shows the shared lists: the one selected transaction's files and links, or nothing
            // for no selection or several rows.
            LoadAttachments();
            LoadLinks();
        }

        /// <summary>
        /// Resets the transaction editors to a blank expense on the window's date. The category and
        /// subcategory combos lose both their selection and their items, so they must be reloaded
        /// before use. The reminder, void and show pairs go to their off state, with the G image
        /// visible, matching how LoadTransactionDetails shows false flags.
        /// </summary>
        private void InputFieldsToEmpty()
        {
            rdbExpense.IsChecked = true;
            tboxName.Text = "";
            dpDate.SelectedDate = transEditWinDate;
            dpDate.DisplayDate = transEditWinDate;
            cmbCategory.SelectedValue = null;
            cmbSubcategory.SelectedValue = null;
            cmbCategory.Items.Clear();
            cmbSubcategory.Items.Clear();
            tboxPrice.Text = "";
            tboxNote.Text = "";
            imgReminderC.Visibility = Visibility.Hidden;
            imgReminderG.Visibility = Visibility.Visible;
            imgVoidC.Visibility = Visibility.Hidden;
            imgVoidG.Visibility = Visibility.Visible;
            imgShowC.Visibility = Visibility.Hidden;
            imgShowG.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Resets the event editors to a blank event on transEditWinDate. Priority index 1 is the
        /// default, while index 0 is the blank entry LoadEventDetails uses for differing
        /// priorities.
        /// </summary>
        private void InputFieldsToEmptyEvent()
        {
            tboxSubject.Text = "";
            dpDateTime.Value = transEditWinDate;
            cmbCategory1.SelectedValue = null;
            cboxPriority.SelectedIndex = 1;
            cmbWhere.SelectedValue = null;
            tboxNote1.Text = "";
        }

        /// <summary>
        /// Fills selectedIndices with the selected rows' list positions in descending order: each
        /// index is negated, the negatives are sorted ascending, and the results are negated back.
        /// Selected rows 2, 5 and 0 become -2, -5, 0, sort to -5, -2, 0 and come out as 5, 2, 0, so
        /// removing rows in that order keeps the lower indices valid. IndexOf finds each row
        /// because anonymous row objects compare by value and their No field differs on every row.
        /// </summary>
        private void GetSelectedIndices()
        {
            List<int> tmplist = new List<int>();
            tmplist.Clear();
            selectedIndices.Clear();

            foreach (object item in lstvTrans.SelectedItems)
            {
                tmplist.Add(-1 * lstvTrans.Items.IndexOf(item));
            }

            tmplist.Sort();

            foreach (int item in tmplist)
            {
                selectedIndices.Add(-1 * item);
            }
        }

        /// <summary>
        /// Same descending index list as GetSelectedIndices, built from the event list into
        /// selectedIndicesEvent.
        /// </summary>
        private void GetSelectedIndicesEvent()
        {
            List<int> tmplist = new List<int>();
            tmplist.Clear();
            selectedIndicesEvent.Clear();

            foreach (object item in lstvEvent.SelectedItems)
            {
                tmplist.Add(-1 * lstvEvent.Items.IndexOf(item));
            }

            tmplist.Sort();

            foreach (int item in tmplist)
            {
                selectedIndicesEvent.Add(-1 * item);
            }
        }

        /// <summary>
        /// Unlocks every transaction editor, and clears isSelectedRTrans, isRecurringSelected and
        /// the recurring tooltip on borderDetails.
        /// </summary>
        private void EnableInputFields()
        {
            cboxAccounts.IsEnabled = true;
            cboxPayees.IsEnabled = true;
            tboxNote.IsEnabled = true;
            tboxPrice.IsEnabled = true;
            imgReminderC.IsEnabled = true;
            imgReminderG.IsEnabled = true;
            imgVoidC.IsEnabled = true;
            imgVoidG.IsEnabled = true;
            imgShowC.IsEnabled = true;
            imgShowG.IsEnabled = true;
            dpDate.IsEnabled = true;
            cmbSubcategory.IsEnabled = true;
            cmbCategory.IsEnabled = true;
            tboxName.IsEnabled = true;
            rdbIncome.IsEnabled = true;
            rdbExpense.IsEnabled = true;
            btnEditCat.IsEnabled = true;
            btnEditCat2.IsEnabled = true;
            btnEditAcc.IsEnabled = true;
            btnEditPayee.IsEnabled = true;
            isSelectedRTrans = false;
            borderDetails.ToolTip = null;
            isRecurringSelected = false;
        }

        /// <summary>
        /// Mirror of EnableInputFields that sets both recurring flags. It leaves the tooltip alone;
        /// LoadTransactionDetails sets that text itself for a single recurring row.
        /// </summary>
        private void DisableInputFields()
        {
            cboxAccounts.IsEnabled = false;
            cboxPayees.IsEnabled = false;
            tboxNote.IsEnabled = false;
            tboxPrice.IsEnabled = false;
            imgReminderC.IsEnabled = false;
            imgReminderG.IsEnabled = false;
            imgVoidC.IsEnabled = false;
            imgVoidG.IsEnabled = false;
            imgShowC.IsEnabled = false;
            imgShowG.IsEnabled = false;
            dpDate.IsEnabled = false;
            cmbSubcategory.IsEnabled = false;
            cmbCategory.IsEnabled = false;
            tboxName.IsEnabled = false;
            rdbIncome.IsEnabled = false;
            rdbExpense.IsEnabled = false;
            btnEditCat.IsEnabled = false;
            btnEditCat2.IsEnabled = false;
            btnEditAcc.IsEnabled = false;
            btnEditPayee.IsEnabled = false;
            isSelectedRTrans = true;
            isRecurringSelected = true;
        }

        /// <summary>
        /// Unlike the transaction versions, the two event methods toggle only IsEnabled and set no
        /// flags or tooltip.
        /// </summary>
        private void EnableInputFieldsEvents()
        {
            tboxNote1.IsEnabled = true;
            dpDateTime.IsEnabled = true;
            cmbCategory1.IsEnabled = true;
            tboxSubject.IsEnabled = true;
            btnEditCat1.IsEnabled = true;
            cboxPriority.IsEnabled = true;
            cmbWhere.IsEnabled = true;
        }

        private void DisableInputFieldsEvents()
        {
            tboxNote1.IsEnabled = false;
            dpDateTime.IsEnabled = false;
            cmbCategory1.IsEnabled = false;
            tboxSubject.IsEnabled = false;
            btnEditCat1.IsEnabled = false;
            cboxPriority.IsEnabled = false;
            cmbWhere.IsEnabled = false;
        }

        /// <summary>
        /// Loads the current selection into the transaction editors and fills the selected count
        /// and the income and expense totals. One selected row is copied field by field, and
        /// several rows are merged. With no selection, only zero totals are written. Save is
        /// disabled at the end whatever branch ran.
        /// </summary>
        private void LoadTransactionDetails()
        {
            MainWindow.Attachments_local.Clear();
            MainWindow.Links_local.Clear();

            string txtLangR1 = "Recurring transactions can be edited only in 'Recurring transactions window'."; // 2316
            string txtLang_tem1 = "";

            if (MainWindow.Lang.TryGetValue("2316", out txtLang_tem1))
            {
                txtLangR1 = txtLang_tem1;
            }

            // selectedCounter, valIncome and valExpense feed the summary labels at the end; each
            // branch below adds the rows it reads.
            int selectedCounter = 0;

            decimal valIncome = 0;
            decimal valExpense = 0;

            if (lstvTrans.SelectedIndex != -1 && lstvTrans.SelectedItems.Count == 1)
            {
                // Link, attachment and flag controls are enabled first, then disabled again below
                // if the row is recurring.
                sbtnLinks.IsEnabled = true;
                sbtnAttachments.IsEnabled = true;
                imgReminderC.IsEnabled = true;
                imgReminderG.IsEnabled = true;
                imgVoidC.IsEnabled = true;
                imgVoidG.IsEnabled = true;
                imgShowC.IsEnabled = true;
                imgShowG.IsEnabled = true;

                int numsame = 0;
                int numField = 0;
                // Walks the transactions with the same date filter and order as
                // CreateTransactionRows, so the k-th matching transaction is row k. The
                // post-increment compares before counting: with SelectedIndex 1 and dates D, X, D,
                // the first D tests 0, X is skipped, and the last D tests 1 and matches. numField
                // rises after each test, so at the match it is the index in
                // MainWindow.Transactions, here 2.
                foreach (Transact t in MainWindow.Transactions)
                {
                    if (t.Date == transEditWinDate)
                    {
                        if (numsame++ == lstvTrans.SelectedIndex)
                        {
                            selectedCounter++;

                            //income
                            if (t.IE == 0)
                            {
                                rdbIncome.IsChecked = true;
                            }

                            //expense
                            if (t.IE == 1)
                            {
                                rdbExpense.IsChecked = true;
                            }

                            if (t.IE == 0)
                            {
                                valIncome = valIncome + t.Price;
                            }

                            if (t.IE == 1)
                            {
                                valExpense = valExpense + t.Price;
                            }

                            // A recurring row locks every editor and the link, attachment and flag
                            // controls, and the details border shows the localized explanation as
                            // its tooltip. The delete button is disabled further down as well.
                            if (t.RTransNo != 0)
                            {
                                sbtnLinks.IsEnabled = false;
                                sbtnAttachments.IsEnabled = false;
                                imgReminderC.IsEnabled = false;
                                imgReminderG.IsEnabled = false;
                                imgVoidC.IsEnabled = false;
                                imgVoidG.IsEnabled = false;
                                imgShowC.IsEnabled = false;
                                imgShowG.IsEnabled = false;
                                DisableInputFields();
                                borderDetails.ToolTip = txtLangR1;
                            }
                            else
                            {
                                EnableInputFields();
                            }

                            tboxName.Text = t.Name;
                            dpDate.SelectedDate = t.Date;
                            dpDate.DisplayDate = t.Date;
                            // Each combo is filled before its value is selected, since
                            // SelectedValue can only match an entry that is present. The category
                            // is selected through AddTransfer, while the subcategory list is
                            // loaded from the raw category.
                            LoadTransCategoriesToComboBox();
                            cmbCategory.SelectedValue = AddTransfer(t.Category);
                            LoadTransSubCategoriesToComboBox(t.Category);
                            cmbSubcategory.SelectedValue = t.SubCategory;

                            LoadAccountsToCombobox();
                            LoadPayeesToCombobox();

                            // An empty account or payee leaves that combo's selection as the
                            // reload left it.
                            if (t.Account != "")
                            {
                                cboxAccounts.SelectedValue = t.Account;
                            }

                            if (t.Payee != "")
                            {
                                cboxPayees.SelectedValue = t.Payee;
                            }

                            // The price box gets the plain decimal text, without the grouping and
                            // fixed decimals StringToCurrency uses in the list.
                            tboxPrice.Text = t.Price.ToString();
                            tboxNote.Text = t.Note;

                            // Each flag is shown as a pair of images: the C image is visible for
                            // true and the G image for false.
                            if (t.Remind == true)
                            {
                                imgReminderC.Visibility = Visibility.Visible;
                                imgReminderG.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                imgReminderC.Visibility = Visibility.Hidden;
                                imgReminderG.Visibility = Visibility.Visible;
                            }

                            if (StringToBool(t.StrforBool, 0)) //void field
                            {
                                imgVoidC.Visibility = Visibility.Visible;
                                imgVoidG.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                imgVoidC.Visibility = Visibility.Hidden;
                                imgVoidG.Visibility = Visibility.Visible;
                            }

                            if (StringToBool(t.StrforBool, 1))
                            {
                                imgShowC.Visibility = Visibility.Visible;
                                imgShowG.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                imgShowC.Visibility = Visibility.Hidden;
                                imgShowG.Visibility = Visibility.Visible;
                            }

                            // The row's attachments and links are copied into the shared
                            // MainWindow lists, which LoadAttachments and LoadLinks then display.
                            // A null list adds nothing.
                            if (t.AttachedFiles != null)
                            {
                                foreach (AttachedFile fl in t.AttachedFiles)
                                {
                                    MainWindow.Attachments_local.Add(fl);
                                }
                            }

                            if (t.Links != null)
                            {
                                foreach (Links fl in t.Links)
                                {
                                    MainWindow.Links_local.Add(fl);
                                }
                            }

                            LoadAttachments();
                            LoadLinks();

                            // Keeps the record's index in MainWindow.Transactions. Only a
                            // transaction with RTransNo 0 can be deleted.
                            selectedTransactionNumberinTransactionsG = numField;
                            btnDeleteTransation.IsEnabled = t.RTransNo == 0;

                        } //if (numsame++ == lstvTrans.SelectedIndex)
                    } //if (t.Date == transEditWinDate)

                    numField++;

                } //foreach (Transact t in MainWindow.Transactions)

            } //if (lstvTrans.SelectedIndex != -1 && lstvTrans.SelectedItems.Count == 1)

            // For several rows, links, attachments and flag images are disabled first. The first
            // pass looks for at least one non-recurring row. If none is found, every editor is
            // locked and the merge is skipped, so the count and totals stay at zero.
            if (lstvTrans.SelectedIndex != -1 && lstvTrans.SelectedItems.Count > 1)
            {
                sbtnLinks.IsEnabled = false;
                sbtnAttachments.IsEnabled = false;
                imgReminderC.IsEnabled = false;
                imgReminderG.IsEnabled = false;
                imgVoidC.IsEnabled = false;
                imgVoidG.IsEnabled = false;
                imgShowC.IsEnabled = false;
                imgShowG.IsEnabled = false;

                bool flag = false;
                GetSelectedIndices();

                // Maps each selected row index to its transaction through TransConn, and stops
                // both loops at the first row with RTransNo 0.
                foreach (int id in selectedIndices)
                {
                    foreach (TransConnection t in TransConn)
                    {
                        if (id == t.List)
                        {
                            if (MainWindow.Transactions[t.Trans].RTransNo == 0)
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                    if (flag)
                    {
                        break;
                    }
                }

                if (flag)
                {
                    // EnableInputFields turns the flag images back on, but the link and attachment
                    // buttons stay disabled for a multiple selection.
                    EnableInputFields();

                    //Load transaction details
                    int tIE = 0;
                    // Merged values: the first non-recurring row seeds them, and each later one
                    // blanks any field that differs. tIE -9 stands for mixed income and expense,
                    // tPrice -999999999 for differing prices, and the three flags fall back to
                    // false.
                    string tName = "";
                    string tCategory = "";
                    string tSubCategory = "";
                    string tAccount = "";
                    string tPayee = "";
                    decimal tPrice = 0;
                    string tNote = "";
                    bool tRemind = false;
                    bool tVoid = false;
                    bool tShow = false;

                    // flagFirst stays true until a non-recurring row has been read, so recurring
                    // rows at the front of the descending order never seed the values. With rows 3
                    // (recurring), 1 (Rent) and 0 (Food), row 3 sets flagRecurring and keeps
                    // flagFirst, row 1 seeds tName as Rent, and row 0 differs and blanks it.
                    // Recurring rows after the seed are counted but not merged.
                    bool flagFirst = true;
                    bool flagRecurring = false;

                    foreach (int id in selectedIndices)
                    {
                        foreach (TransConnection t in TransConn)
                        {
                            if (id == t.List)
                            {
                                // Every selected row adds to the count and to the income or
                                // expense sum, recurring or not.
                                selectedCounter++;

                                //income
                                if (MainWindow.Transactions[t.Trans].IE == 0)
                                {
                                    valIncome = valIncome + MainWindow.Transactions[t.Trans].Price;
                                }

                                if (MainWindow.Transactions[t.Trans].IE == 1)
                                {
                                    valExpense = valExpense + MainWindow.Transactions[t.Trans].Price;
                                }

                                if (MainWindow.Transactions[t.Trans].RTransNo == 0)
                                {
                                    flagRecurring = false;

                                    if (flagFirst)
                                    {
                                        if (MainWindow.Transactions[t.Trans].IE == 0)
                                        {
                                            tIE = 0;
                                        }
                                        else
                                        {
                                            tIE = 1;
                                        }
                                        tName = MainWindow.Transactions[t.Trans].Name;
                                        tCategory = MainWindow.Transactions[t.Trans].Category;
                                        tSubCategory = MainWindow.Transactions[t.Trans].SubCategory;
                                        tAccount = MainWindow.Transactions[t.Trans].Account;
                                        tPayee = MainWindow.Transactions[t.Trans].Payee;
                                        tPrice = MainWindow.Transactions[t.Trans].Price;
                                        tNote = MainWindow.Transactions[t.Trans].Note;
                                        tRemind = MainWindow.Transactions[t.Trans].Remind;
                                        tVoid = StringToBool(MainWindow.Transactions[t.Trans].StrforBool, 0);
                                        tShow = StringToBool(MainWindow.Transactions[t.Trans].StrforBool, 1);
                                    }
                                    else
                                    {
                                        if (tIE != MainWindow.Transactions[t.Trans].IE)
                                        {
                                            tIE = -9;
                                        }

                                        if (tName != MainWindow.Transactions[t.Trans].Name)
                                        {
                                            tName = "";
                                        }

                                        if (tCategory != MainWindow.Transactions[t.Trans].Category)
                                        {
                                            tCategory = "";
                                        }

                                        if (tSubCategory != MainWindow.Transactions[t.Trans].SubCategory)
                                        {
                                            tSubCategory = "";
                                        }

                                        if (tAccount != MainWindow.Transactions[t.Trans].Account)
                                        {
                                            tAccount = "";
                                        }

                                        if (tPayee != MainWindow.Transactions[t.Trans].Payee)
                                        {
                                            tPayee = "";
                                        }

                                        if (tPrice != MainWindow.Transactions[t.Trans].Price)
                                        {
                                            tPrice = -999999999;
                                        }

                                        if (tNote != MainWindow.Transactions[t.Trans].Note)
                                        {
                                            tNote = "";
                                        }

                                        if (tRemind != MainWindow.Transactions[t.Trans].Remind)
                                        {
                                            tRemind = false;
                                        }

                                        if (tVoid != StringToBool(MainWindow.Transactions[t.Trans].StrforBool, 0))
                                        {
                                            tVoid = false;
                                        }

                                        if (tShow != StringToBool(MainWindow.Transactions[t.Trans].StrforBool, 1))
                                        {
                                            tShow = false;
                                        }
                                    }
                                }
                                else
                                {
                                    if (flagFirst)
                                    {
                                        flagRecurring = true;
                                    }
                                }
                            }
                        }
                        if (flagRecurring == false)
                        {
                            flagFirst = false;
                        }
                    }

                    // tIE 0 or 1 checks one radio button; -9 clears both, so a mixed selection
                    // shows no type.
                    if (tIE == 0)
                    {
                        rdbExpense.IsChecked = false;
                        rdbIncome.IsChecked = true;
                    }
                    if (tIE == 1)
                    {
                        rdbExpense.IsChecked = true;
                        rdbIncome.IsChecked = false;
                    }
                    if (tIE == -9)
                    {
                        rdbExpense.IsChecked = false;
                        rdbIncome.IsChecked = false;
                    }
                    tboxName.Text = tName;
                    // A merged selection always shows the window's date, since every listed row
                    // lies on it.
                    dpDate.SelectedDate = transEditWinDate;
                    dpDate.DisplayDate = transEditWinDate;
                    LoadTransCategoriesToComboBox();
                    cmbCategory.SelectedValue = AddTransfer(tCategory);
                    LoadTransSubCategoriesToComboBox(tCategory);
                    cmbSubcategory.SelectedValue = tSubCategory;
                    LoadAccountsToCombobox();
                    LoadPayeesToCombobox();
                    if (tAccount != "")
                    {
                        cboxAccounts.SelectedValue = tAccount;
                    }

                    if (tPayee != "")
                    {
                        cboxPayees.SelectedValue = tPayee;
                    }

                    // The differing-price marker shows as an empty price box; a shared price is
                    // written as its plain decimal text.
                    if (tPrice != -999999999)
                    {
                        tboxPrice.Text = tPrice.ToString();
                    }
                    else
                    {
                        tboxPrice.Text = "";
                    }

                    tboxNote.Text = tNote;

                    if (tRemind == true)
                    {
                        imgReminderC.Visibility = Visibility.Visible;
                        imgReminderG.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        imgReminderC.Visibility = Visibility.Hidden;
                        imgReminderG.Visibility = Visibility.Visible;
                    }

                    if (tVoid == true) //void field
                    {
                        imgVoidC.Visibility = Visibility.Visible;
                        imgVoidG.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        imgVoidC.Visibility = Visibility.Hidden;
                        imgVoidG.Visibility = Visibility.Visible;
                    }

                    if (tShow == true)
                    {
                        imgShowC.Visibility = Visibility.Visible;
                        imgShowG.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        imgShowC.Visibility = Visibility.Hidden;
                        imgShowG.Visibility = Visibility.Visible;
                    }

                }
                else
                {
                    // Every selected row is recurring, so everything is locked as for a single
                    // recurring row, but without the tooltip.
                    sbtnLinks.IsEnabled = false;
                    sbtnAttachments.IsEnabled = false;
                    imgReminderC.IsEnabled = false;
                    imgReminderG.IsEnabled = false;
                    imgVoidC.IsEnabled = false;
                    imgVoidG.IsEnabled = false;
                    imgShowC.IsEnabled = false;
                    imgShowG.IsEnabled = false;
                    DisableInputFields();
                } //if (flag)

            } //if (lstvTrans.SelectedIndex != -1 && lstvTrans.SelectedItems.Count > 1)

            // The count is one for a single row, the number of selected rows for an editable
            // multiple selection, and zero otherwise. Both totals are formatted by
            // StringToCurrency.
            lblDSelected.Text = selectedCounter.ToString();
            lblDSelectedInc.Text = StringToCurrency(valIncome);
            lblDSelectedExp.Text = StringToCurrency(valExpense);
            btnSaveTransaction.IsEnabled = false;
        }

        /// <summary>
        /// Loads the selected events into the event editors using the same single and multiple
        /// branches as LoadTransactionDetails, but with no recurring lock and no totals. The shared
        /// MainWindow event attachment and link lists are cleared first and refilled only for a
        /// single event.
        /// </summary>
        private void LoadEventDetails()
        {
            MainWindow.Attachments_localE.Clear();
            MainWindow.Links_localE.Clear();

            if (lstvEvent.SelectedIndex != -1 && lstvEvent.SelectedItems.Count == 1)
            {
                int numsame = 0;
                int numField = 0;
                foreach (Event t in MainWindow.Events)
                {

                    // Same date-part match and row counting as CreateEventRows, so the k-th event
                    // on the window's day is row k and numField at the match is its index in
                    // MainWindow.Events.
                    if (new DateTime(Convert.ToDateTime(t.Date_Time).Year, Convert.ToDateTime(t.Date_Time).Month, Convert.ToDateTime(t.Date_Time).Day) == transEditWinDate)
                    {
                        if (numsame++ == lstvEvent.SelectedIndex)
                        {
                            tboxSubject.Text = t.Subject;
                            dpDateTime.Value = t.Date_Time;
                            // Categories are loaded before the event's category is selected, so
                            // the value can match an entry.
                            LoadEventCategoriesToComboBox();
                            cmbCategory1.SelectedValue = t.Category;
                            cmbWhere.Text = t.Where;
                            tboxNote1.Text = t.Note;
                            cboxPriority.SelectedIndex = t.Priority;

                            if (t.AttachedFiles != null)
                            {
                                foreach (AttachedFile fl in t.AttachedFiles)
                                {
                                    MainWindow.Attachments_localE.Add(fl);
                                }
                            }

                            if (t.Links != null)
                            {
                                foreach (Links fl in t.Links)
                                {
                                    MainWindow.Links_localE.Add(fl);
                                }
                            }

                            LoadAttachmentsE();
                            LoadLinksE();

                            selectedEventNumberinEventsG = numField;

                        } //if (numsame++ == lstvEvent.SelectedIndex)

                    } //if (t.Date_Time day == transEditWinDate)

                    numField++;

                } //foreach (Event t in MainWindow.Events)

            } //if (lstvEvent.SelectedIndex != -1 && lstvEvent.SelectedItems.Count == 1)

            if (lstvEvent.SelectedIndex != -1 && lstvEvent.SelectedItems.Count > 1)
            {
                // For several events, the editors are enabled and the values merged in descending
                // row order. Unlike the transaction merge, the first selected row always seeds the
                // values, because flagFirst is cleared after every row.
                GetSelectedIndicesEvent();
                EnableInputFieldsEvents();

                //Load event details
                bool flagFirst = true;

                string tSubject = "";
                string tCategory = "";
                byte tPriority = 0;
                string tWhere = "";
                string tNote = "";

                foreach (int id in selectedIndicesEvent)
                {
                    foreach (TransConnection t in EventConn)
                    {
                        if (id == t.List)
                        {
                            if (flagFirst)
                            {
                                tSubject = MainWindow.Events[t.Trans].Subject;
                                tCategory = MainWindow.Events[t.Trans].Category;
                                tPriority = MainWindow.Events[t.Trans].Priority;
                                tWhere = MainWindow.Events[t.Trans].Where;
                                tNote = MainWindow.Events[t.Trans].Note;
                            }
                            else
                            {
                                if (tSubject != MainWindow.Events[t.Trans].Subject)
                                {
                                    tSubject = "";
                                }

                                if (tCategory != MainWindow.Events[t.Trans].Category)
                                {
                                    tCategory = "";
                                }

                                // Priority 0 stands for differing priorities, shown as the blank
                                // entry, so each event keeps its own.
                                if (tPriority != MainWindow.Events[t.Trans].Priority)
                                {
                                    tPriority = 0;
                                }

                                if (tWhere != MainWindow.Events[t.Trans].Where)
                                {
                                    tWhere = "";
                                }

                                if (tNote != MainWindow.Events[t.Trans].Note)
                                {
                                    tNote = "";
                                }
                            }
                        }
                    }
                    flagFirst = false;
                }

                // Shared subject, place and note are shown and differing ones are blank. The date
                // is set to the window's day, and a category is selected only when all the events
                // share one.
                tboxSubject.Text = tSubject;
                dpDateTime.Value = transEditWinDate;
                LoadEventCategoriesToComboBox();
                if (tCategory != "")
                {
                    cmbCategory1.SelectedValue = tCategory;
                }

                cboxPriority.SelectedIndex = tPriority;

                cmbWhere.Text = tWhere;
                tboxNote1.Text = tNote;
            }
            // Save is disabled after loading, whichever branch ran, including when nothing is
            // selected.
            btnSaveEvent.IsEnabled = false;
        }
    }
}
