using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace obbevan
{
    public partial class Search : Window
    {
        #region Transactions

        /// <summary>
        /// Fills ResultTransactions with the transactions that meet every checked criterion of the
        /// transaction tab, in MainWindow.Transactions order (by date after SortTransactions).
        /// Row n of the list will show ResultTransactions[n], so TransConn maps row n to the
        /// transaction's index in MainWindow.Transactions.
        /// </summary>
        private void SearchTransactions()
        {
            ResultTransactions.Clear();
            TransConn.Clear();

            // btnSearch_Click writes "0" into an empty amount box before this runs; text that is
            // not a number counts as 0.
            decimal amount = 0;
            if (cboxAmount.IsChecked == true) decimal.TryParse(tboxAmountS.Text, out amount);

            for (int i = 0; i < MainWindow.Transactions.Count; i++)
            {
                Transact t = MainWindow.Transactions[i];
                if (cboxName.IsChecked == true && !TextIn(t.Name, tboxNameS.Text)) continue;
                if (cboxNote.IsChecked == true && !TextIn(t.Note, tboxNoteS.Text)) continue;
                // cboxRel: 0 equal to, 1 less than, 2 more than the amount.
                if (cboxAmount.IsChecked == true && (cboxRel.SelectedIndex == 0 && t.Price != amount || cboxRel.SelectedIndex == 1 && t.Price >= amount || cboxRel.SelectedIndex == 2 && t.Price <= amount)) continue;
                if (cboxDate.IsChecked == true && !DateMatches(t.Date, cboxDType.SelectedIndex, dpStart, dpEnd)) continue;
                // cboxIncExp: 0 both, 1 incomes (IE 0), 2 expenses (IE 1).
                if (cboxType.IsChecked == true && (cboxIncExp.SelectedIndex == 1 && t.IE != 0 || cboxIncExp.SelectedIndex == 2 && t.IE != 1)) continue;
                if (cboxCategory.IsChecked == true && cboxCat.SelectedIndex != -1)
                {
                    // A top category (Type 0) takes in all its subcategories.
                    CBoxCatType cat = cBoxCatType[cboxCat.SelectedIndex];
                    if (t.IE != cat.IE || t.Category != cat.Category || cat.Type == 1 && t.SubCategory != cat.SubCategory) continue;
                }
                // Entry 0 of the account and payee lists stands for all of them.
                if (cboxAccount1.IsChecked == true && cboxAccountS.SelectedIndex > 0 && t.Account != (string)cboxAccountS.SelectedItem) continue;
                if (cboxPayee1.IsChecked == true && cboxPayeeS.SelectedIndex > 0 && t.Payee != (string)cboxPayeeS.SelectedItem) continue;
                // comboboxTypeSR: 0 simple, 1 recurring, 2 both.
                if (cboxTypeSR.IsChecked == true && (comboboxTypeSR.SelectedIndex == 0 && t.RTransNo != 0 || comboboxTypeSR.SelectedIndex == 1 && t.RTransNo == 0)) continue;
                if (cboxRemindS.IsChecked == true && !t.Remind) continue;
                if (cboxVoidS.IsChecked == true && !StringToBool(t.StrforBool, 0)) continue;
                if (cboxHideS.IsChecked == true && !StringToBool(t.StrforBool, 1)) continue;
                if (cboxHideTransfer.IsChecked == true && AddTransfer(t.Category) != t.Category) continue;
                if (cboxLinkS.IsChecked == true && !HasLinks(t.Links, cboxLinkLink.IsChecked == true, tboxLinkLinkS.Text, cboxLinkDesc.IsChecked == true, tboxLinkDescS.Text)) continue;
                if (cboxAttachmentS.IsChecked == true && !HasAttachments(t.AttachedFiles, cboxAttName.IsChecked == true, tboxAttNameS.Text)) continue;

                ResultTransactions.Add(t);
                TransConn.Add(new TransConnection(i, ResultTransactions.Count - 1));
            }
        }

        /// <summary>
        /// Shows ResultTransactions in lstvTrans, one row each, and the number found and the income
        /// and expense totals under the list and in the tab header.
        /// </summary>
        private void FillTransToList()
        {
            string txtSimple = LangText("2447", "Simple");
            string txtRecurring = LangText("2448", "Recurring");
            string txtOn = LangText("2346", "On");
            string txtOff = LangText("2347", "Off");
            string txtShow = LangText("2345", "Show");
            string txtHide = LangText("2344", "Hide");

            lstvTrans.Items.Clear();
            // The headers are the ones SetLanguageText gives the columns.
            SetColumnTemplates(lstvTrans, new string[] { "#", LangText("9902", "Income"), LangText("9901", "Expense") },
                new string[] { "RightAlignTemplate_DelAccNo", "RightAlignTemplate_DelAccPriceI", "RightAlignTemplate_DelAccPriceE" });

            int k = 0;
            foreach (Transact t in ResultTransactions)
            {
                k++;
                string type = t.RTransNo != 0 ? txtRecurring : txtSimple;
                string remind = t.Remind ? txtOn : txtOff;
                string vo = StringToBool(t.StrforBool, 0) ? txtOn : txtOff;
                string cal = StringToBool(t.StrforBool, 1) ? txtHide : txtShow;
                // Income shows in the income column (IEexPrice), anything else in the expense
                // column (PayAmount), so every result gets exactly one row.
                if (t.IE == 0)
                {
                    lstvTrans.Items.Add(new { RowNum = k, Date = t.Date.ToShortDateString(), TypeofTrans = type, Name = t.Name, Category = AddTransfer(t.Category), Subcategory = t.SubCategory, IEexPrice = StringToCurrency(t.Price), Account = t.Account, Payee = t.Payee, Remind = remind, Vo = vo, Cal = cal, Note = t.Note.Replace("\r\n", "").Trim() });
                }
                else
                {
                    lstvTrans.Items.Add(new { RowNum = k, Date = t.Date.ToShortDateString(), TypeofTrans = type, Name = t.Name, Category = AddTransfer(t.Category), Subcategory = t.SubCategory, PayAmount = StringToCurrency(t.Price), Account = t.Account, Payee = t.Payee, Remind = remind, Vo = vo, Cal = cal, Note = t.Note.Replace("\r\n", "").Trim() });
                }
            }

            tblockTransFound.Text = ResultTransactions.Count.ToString();
            tblockIncFound.Text = StringToCurrency(ResultTransactions.Where(t => t.IE == 0).Sum(t => t.Price));
            tblockExpFound.Text = StringToCurrency(ResultTransactions.Where(t => t.IE == 1).Sum(t => t.Price));
            tiTransactions.Header = TabItemTransactonsBaseName + " (" + ResultTransactions.Count.ToString() + ")";
        }

        /// <summary>
        /// Orders MainWindow.Transactions by date (a new collection, as ReminderDialogC does), so
        /// the search results come out by date.
        /// </summary>
        private void SortTransactions()
        {
            MainWindow.Transactions = new ObservableCollection<Transact>(MainWindow.Transactions.OrderBy(t => t.Date));
        }

        /// <summary>
        /// Collects the selected rows of lstvTrans, highest index first.
        /// </summary>
        private void GetSelectedIndices()
        {
            selectedIndices.Clear();
            foreach (int i in lstvTrans.SelectedItems.Cast<object>().Select(item => lstvTrans.Items.IndexOf(item)).OrderByDescending(n => n))
                selectedIndices.Add(i);
        }

        /// <summary>
        /// The MainWindow.Transactions indices (through TransConn) of the selected simple rows
        /// (RTransNo 0), from the highest row down, so each RemoveAt leaves the later ones valid.
        /// </summary>
        private List<int> SelectedSimpleTrans()
        {
            GetSelectedIndices();
            return selectedIndices.SelectMany(i => TransConn.Where(tc => tc.List == i).Select(tc => tc.Trans))
                .Where(n => MainWindow.Transactions[n].RTransNo == 0).ToList();
        }

        /// <summary>
        /// Shows the number of selected rows and their income and expense sums on the "Selected"
        /// line, as FillTransToList does for all results on the "found" line.
        /// </summary>
        private void lstvTrans_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<Transact> selected = lstvTrans.SelectedItems.Cast<object>().Select(item => ResultTransactions[lstvTrans.Items.IndexOf(item)]).ToList();
            tblockSelectedText.Text = LangText("2440", "Selected") + ": " + selected.Count.ToString();
            tblockSelectedIncomeText.Text = LangText("2441", "Incomes") + ": " + StringToCurrency(selected.Where(t => t.IE == 0).Sum(t => t.Price));
            tblockSelectedExpenseText.Text = LangText("2442", "Expenses") + ": " + StringToCurrency(selected.Where(t => t.IE == 1).Sum(t => t.Price));
        }

        /// <summary>
        /// Opens the day editor on the selected transaction's date, as a calendar day click does
        /// (calendarDayButtonUC.DayButton_Click). Unlike the day click it leaves IsTransChange as
        /// it is: the main window reads it when this window closes, so changes made here before
        /// must stay marked. The editor sets the change flags itself; the search then runs again.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            int sel = lstvTrans.SelectedIndex;
            if (sel != -1)
            {
                TransactionsEditWindow2C tew = new TransactionsEditWindow2C();
                tew.TransEditWinDate = ResultTransactions[sel].Date;
                double winSize = 0;
                if (MainWindow.winSizes.TryGetValue(tew.WinName + "W", out winSize)) tew.Width = winSize;
                if (MainWindow.winSizes.TryGetValue(tew.WinName + "H", out winSize)) tew.Height = winSize;
                tew.Owner = this;
                tew.ShowDialog();
                SortTransactions();
                btnSearch_Click(this, null);
                lstvTrans.SelectedIndex = lstvTrans.Items.Count > sel ? sel : sel - 1;
            }
        }

        /// <summary>
        /// Deletes the selected transactions as the day editor's btnDeleteTransation_Click does,
        /// which asks no confirmation; recurring ones (RTransNo not 0) stay.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            int sel = lstvTrans.SelectedIndex;
            if (sel != -1)
            {
                foreach (int n in SelectedSimpleTrans()) MainWindow.Transactions.RemoveAt(n);
                TransactionsChanged(sel);
            }
        }

        /// <summary>
        /// Turns each selected simple transaction into a recurrence on its own date, as the day
        /// editor's cmConvertToRec_Click does.
        /// </summary>
        private void cmConvertToRec_Click(object sender, RoutedEventArgs e)
        {
            int sel = lstvTrans.SelectedIndex;
            if (!TrialLimitReached(MainWindow.Recurrences.Count) && sel != -1)
            {
                foreach (int n in SelectedSimpleTrans())
                {
                    Transact t = MainWindow.Transactions[n];
                    int tmpN = NextFreeRecNumber();
                    MainWindow.Recurrences.Add(new Recurrence(tmpN, t.Date, t.Date, -1, 1, 2, 0, false, false, false, false, false, false, false, 0, 0, 0, new Transact(t.IE, t.Name, t.Price, t.Date, t.Category, t.SubCategory, t.Account, t.Note, tmpN, false, t.Payee, t.Spender, t.StrforBool, t.Tag1, t.Tag2, t.Tag3, new ObservableCollection<AttachedFile>(t.AttachedFiles), new ObservableCollection<Links>(t.Links))));
                    MainWindow.Transactions.RemoveAt(n);
                    DocProcessing.AddRecurrenceToTrans(tmpN, true);
                }
                TransactionsChanged(sel);
            }
        }

        private void cmDuplicateTransToday_Click(object sender, RoutedEventArgs e)
        {
            DuplicateTransTo(DateTime.Today);
        }

        private void cmDuplicateTransYesterday_Click(object sender, RoutedEventArgs e)
        {
            DuplicateTransTo(DateTime.Today.AddDays(-1));
        }

        /// <summary>
        /// Appends a copy dated date of each selected simple transaction, as the day editor's
        /// cmDuplicateTransToday_Click / cmDuplicateTransYesterday_Click do.
        /// </summary>
        private void DuplicateTransTo(DateTime date)
        {
            int sel = lstvTrans.SelectedIndex;
            if (!TrialLimitReached(MainWindow.Transactions.Count) && sel != -1)
            {
                foreach (int n in SelectedSimpleTrans())
                {
                    Transact t = MainWindow.Transactions[n];
                    MainWindow.Transactions.Add(new Transact(t.IE, t.Name, t.Price, date, t.Category, t.SubCategory, t.Account, t.Note, t.RTransNo, t.Remind, t.Payee, t.Spender, t.StrforBool, t.Tag1, t.Tag2, t.Tag3, new ObservableCollection<AttachedFile>(t.AttachedFiles), new ObservableCollection<Links>(t.Links)));
                }
                TransactionsChanged(sel);
            }
        }

        /// <summary>
        /// The day editor's trial limit: at the limit without activation it shows its warning and
        /// returns true.
        /// </summary>
        private bool TrialLimitReached(int count)
        {
            if (count >= MainWindow.transactionsInTrial && MainWindow.activatedOK == false)
            {
                Microsoft.Windows.Controls.MessageBox.Show(LangText("1815", "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration."),
                    LangText("9800", "Warning") + ": " + LangText("2317", "Number of transactions in current document:") + " " + MainWindow.Transactions.Count.ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                return true;
            }
            return false;
        }

        /// <summary>
        /// After a change to the document: sorts, sets the change flags as the day editor does,
        /// runs the search again and selects row sel, or the row above it if the list got shorter.
        /// </summary>
        private void TransactionsChanged(int sel)
        {
            SortTransactions();
            MainWindow.NeedDocumentSave = true;
            MainWindow.IsTransChange = true;
            MainWindow.needUpdate = true;
            btnSearch_Click(this, null);
            lstvTrans.SelectedIndex = lstvTrans.Items.Count > sel ? sel : sel - 1;
        }

        /// <summary>
        /// Returns the name with " (Transfer)" when it is the name of a transfer category (Number
        /// above 10000), as the category lists of the other windows show it.
        /// </summary>
        public string AddTransfer(string originalName)
        {
            foreach (TransCat cat in MainWindow.TransCategories)
                if (cat.Name == originalName && cat.Number > 10000) return originalName + " (Transfer)";
            return originalName;
        }

        /// <summary>
        /// Opens the category editor (deleting switched off, as in the other windows that open it),
        /// then refills cboxCat and selects the earlier entry again if it is still there.
        /// </summary>
        private void btnEditCat_Click(object sender, RoutedEventArgs e)
        {
            string selectedCat = "";
            byte ie = 0;
            if (cboxCat.SelectedIndex != -1)
            {
                selectedCat = cboxCat.SelectedItem.ToString();
                ie = cBoxCatType[cboxCat.SelectedIndex].IE;
            }

            EditCatC editCatC = new EditCatC();
            double winSize = 0;
            if (MainWindow.winSizes.TryGetValue(editCatC.WinName + "W", out winSize)) editCatC.Width = winSize;
            if (MainWindow.winSizes.TryGetValue(editCatC.WinName + "H", out winSize)) editCatC.Height = winSize;
            editCatC.EditCatControlIncome.btnDelCat.IsEnabled = false;
            editCatC.EditCatControlIncome.txtDelSubCat.IsEnabled = false;
            editCatC.EditCatControlExpense.btnDelCat.IsEnabled = false;
            editCatC.EditCatControlExpense.txtDelSubCat.IsEnabled = false;
            // 0 opens the income tab, 1 the expense tab.
            editCatC.ExpOrIncTab = ie;
            editCatC.tiEvent.IsEnabled = false;
            editCatC.Owner = this;
            editCatC.ShowDialog();

            FillCategory();
            if (selectedCat != "") cboxCat.SelectedItem = selectedCat;
        }

        // The sub-criteria below have no handler in the other pieces; they enable their input the
        // way Search_Criteria does for the main criteria.
        private void cboxTypeSR_Checked(object sender, RoutedEventArgs e)
        {
            comboboxTypeSR.IsEnabled = true;
            comboboxTypeSR.Focus();
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
        }

        private void cboxTypeSR_Unchecked(object sender, RoutedEventArgs e)
        {
            comboboxTypeSR.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
        }

        private void cboxLinkLink_Checked(object sender, RoutedEventArgs e)
        {
            tboxLinkLinkS.IsEnabled = true;
            tboxLinkLinkS.Focus();
            if (WinLoaded && tboxLinkLinkS.Text != "" && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
        }

        private void cboxLinkLink_Unchecked(object sender, RoutedEventArgs e)
        {
            tboxLinkLinkS.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
        }

        private void cboxLinkDesc_Checked(object sender, RoutedEventArgs e)
        {
            tboxLinkDescS.IsEnabled = true;
            tboxLinkDescS.Focus();
            if (WinLoaded && tboxLinkDescS.Text != "" && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
        }

        private void cboxLinkDesc_Unchecked(object sender, RoutedEventArgs e)
        {
            tboxLinkDescS.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
        }

        private void cboxAttName_Checked(object sender, RoutedEventArgs e)
        {
            tboxAttNameS.IsEnabled = true;
            tboxAttNameS.Focus();
            if (WinLoaded && tboxAttNameS.Text != "" && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
        }

        private void cboxAttName_Unchecked(object sender, RoutedEventArgs e)
        {
            tboxAttNameS.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
        }

        #endregion

        #region Events

        /// <summary>
        /// Fills ResultEvents and lstvEvent with the events that meet every checked criterion of
        /// the event tab; EventConn maps row n to the event's index in MainWindow.Events.
        /// </summary>
        private void btnSearch1_Click(object sender, RoutedEventArgs e)
        {
            ResultEvents.Clear();
            EventConn.Clear();
            lstvEvent.Items.Clear();
            SetColumnTemplates(lstvEvent, new string[] { "#" }, new string[] { "RightAlignTemplate_DelAccNo" });

            for (int i = 0; i < MainWindow.Events.Count; i++)
            {
                Event ev = MainWindow.Events[i];
                if (cboxName1.IsChecked == true && !TextIn(ev.Subject, tboxNameS1.Text)) continue;
                if (cboxDate1.IsChecked == true && !DateMatches(ev.Date_Time, cboxDType1.SelectedIndex, dpStart1, dpEnd1)) continue;
                if (cboxNote1.IsChecked == true && !TextIn(ev.Note, tboxNoteS1.Text)) continue;
                // Entry 0 of cboxCat1 is blank: no category chosen.
                if (cboxCategory1.IsChecked == true && cboxCat1.SelectedIndex > 0 && ev.Category != (string)cboxCat1.SelectedItem) continue;
                // cboxPriorityS follows PriorityList, whose index is the Priority value.
                if (cboxPriority.IsChecked == true && ev.Priority != cboxPriorityS.SelectedIndex) continue;
                if (cboxWhere.IsChecked == true && !TextIn(ev.Where, tboxWhereS.Text)) continue;
                if (cboxLink.IsChecked == true && !HasLinks(ev.Links, cboxLinkLinkE.IsChecked == true, tboxLinkLinkSE.Text, cboxLinkDescE.IsChecked == true, tboxLinkDescSE.Text)) continue;
                if (cboxAttachment.IsChecked == true && !HasAttachments(ev.AttachedFiles, cboxAttNameE.IsChecked == true, tboxAttNameSE.Text)) continue;

                ResultEvents.Add(ev);
                EventConn.Add(new TransConnection(i, ResultEvents.Count - 1));
                lstvEvent.Items.Add(new { RowNum = ResultEvents.Count, Subject = ev.Subject, Date = ev.Date_Time.ToShortDateString() + " " + ev.Date_Time.ToShortTimeString(), Category = ev.Category, Priority = PriorityList[ev.Priority], Where = ev.Where, Note = ev.Note.Replace("\r\n", "").Trim() });
            }

            tblockTransFound1.Text = ResultEvents.Count.ToString();
            tiEvent.Header = TabItemEventsBaseName + " (" + ResultEvents.Count.ToString() + ")";
        }

        /// <summary>
        /// Orders MainWindow.Events by date and time, the same way SortTransactions does.
        /// </summary>
        private void SortEvents()
        {
            MainWindow.Events = new ObservableCollection<Event>(MainWindow.Events.OrderBy(ev => ev.Date_Time));
        }

        /// <summary>
        /// Collects the selected rows of lstvEvent, highest index first.
        /// </summary>
        private void GetSelectedIndicesEvent()
        {
            selectedIndicesEvent.Clear();
            foreach (int i in lstvEvent.SelectedItems.Cast<object>().Select(item => lstvEvent.Items.IndexOf(item)).OrderByDescending(n => n))
                selectedIndicesEvent.Add(i);
        }

        #endregion

        #region Accounts and payees

        /// <summary>
        /// Fills ResultAccounts and lviewAccounts. An account is found when the search text is in
        /// one of the checked fields (or the text is empty) and, with cboxDateAcc checked, its
        /// initial date is in the chosen range. The totals are those of its transactions, as in
        /// AccountsWinC.
        /// </summary>
        private void btnSearchAcc_Click(object sender, RoutedEventArgs e)
        {
            ResultAccounts.Clear();
            lviewAccounts.Items.Clear();
            // The transaction count column uses the row number template, as in AccountsWinC.
            SetColumnTemplates(lviewAccounts, new string[] { LangText("0903", "Initial balance"), LangText("2453", "Total incomes"), LangText("2454", "Total expenses"), LangText("0434", "Transactions") },
                new string[] { "RightAlignTemplate_AccIBal", "RightAlignTemplate_DelAccPriceI", "RightAlignTemplate_DelAccPriceE", "RightAlignTemplate_DelAccNo" });

            string text = tboxNameSAcc.Text;
            foreach (Account acc in MainWindow.Accounts)
            {
                if (text != "" && !(cboxNameAcc.IsChecked == true && TextIn(acc.Name, text)
                    || cboxIBalanceAcc.IsChecked == true && TextIn(acc.IBalance.ToString(), text)
                    || cboxNoteAcc.IsChecked == true && TextIn(acc.Note, text)
                    || cboxLinkSAcc.IsChecked == true && TextInLinks(acc.Links, cboxLinkLinkAcc.IsChecked == true, cboxLinkDescAcc.IsChecked == true, text)
                    || cboxAttachmentSAcc.IsChecked == true && cboxAttNameAcc.IsChecked == true && HasAttachments(acc.AttachedFiles, true, text))) continue;
                if (cboxDateAcc.IsChecked == true && !DateMatches(acc.IDate, cboxDTypeAcc.SelectedIndex, dpStartAcc, dpEndAcc)) continue;

                ResultAccounts.Add(acc);
                lviewAccounts.Items.Add(new
                {
                    Name = acc.Name,
                    IBalance = StringToCurrency(acc.IBalance),
                    IDate = acc.IDate.ToShortDateString(),
                    IEexPrice = StringToCurrency(MainWindow.Transactions.Where(t => t.Account == acc.Name && t.IE == 0).Sum(t => t.Price)),
                    PayAmount = StringToCurrency(MainWindow.Transactions.Where(t => t.Account == acc.Name && t.IE == 1).Sum(t => t.Price)),
                    RowNum = MainWindow.Transactions.Count(t => t.Account == acc.Name),
                    Note = acc.Note.Replace("\r\n", "").Trim()
                });
            }

            tblockAccFound1.Text = ResultAccounts.Count.ToString();
            tiAccount.Header = TabItemAccountsBaseName + " (" + ResultAccounts.Count.ToString() + ")";
        }

        /// <summary>
        /// Fills ResultPayees and lviewPayees. A payee is found when the search text is in one of
        /// the checked fields (or the text is empty); the totals are those of its transactions.
        /// </summary>
        private void btnSearchPay_Click(object sender, RoutedEventArgs e)
        {
            ResultPayees.Clear();
            lviewPayees.Items.Clear();
            SetColumnTemplates(lviewPayees, new string[] { LangText("2453", "Total incomes"), LangText("2454", "Total expenses"), LangText("0434", "Transactions") },
                new string[] { "RightAlignTemplate_DelAccPriceI", "RightAlignTemplate_DelAccPriceE", "RightAlignTemplate_DelAccNo" });

            string text = tboxNameSPay.Text;
            foreach (Payee p in MainWindow.Payees)
            {
                if (text != "" && !(cboxNamePay.IsChecked == true && TextIn(p.Description, text)
                    || cboxWebPay.IsChecked == true && TextIn(p.Web, text)
                    || cboxEMailPay.IsChecked == true && TextIn(p.Email, text)
                    || cboxAddressPay.IsChecked == true && TextIn(p.Address, text)
                    || cboxPhonePay.IsChecked == true && TextIn(p.Phone, text)
                    || cboxNotePay.IsChecked == true && TextIn(p.Note, text)
                    || cboxLinkSPay.IsChecked == true && TextInLinks(p.Links, cboxLinkLinkPay.IsChecked == true, cboxLinkDescPay.IsChecked == true, text)
                    || cboxAttachmentSPay.IsChecked == true && cboxAttNamePay.IsChecked == true && HasAttachments(p.AttachedFiles, true, text))) continue;

                ResultPayees.Add(p);
                lviewPayees.Items.Add(new
                {
                    Name = p.Description,
                    Web = p.Web,
                    Email = p.Email,
                    Address = p.Address,
                    Phone = p.Phone,
                    IEexPrice = StringToCurrency(MainWindow.Transactions.Where(t => t.Payee == p.Description && t.IE == 0).Sum(t => t.Price)),
                    PayAmount = StringToCurrency(MainWindow.Transactions.Where(t => t.Payee == p.Description && t.IE == 1).Sum(t => t.Price)),
                    RowNum = MainWindow.Transactions.Count(t => t.Payee == p.Description),
                    Note = p.Note.Replace("\r\n", "").Trim()
                });
            }

            tblockPayFound1.Text = ResultPayees.Count.ToString();
            tiPayee.Header = TabItemPayeesBaseName + " (" + ResultPayees.Count.ToString() + ")";
        }

        private void cmAccList_Click(object sender, RoutedEventArgs e)
        {
            if (lviewAccounts.SelectedIndex != -1) ShowTransList(MainWindow.Transactions.Where(t => t.Account == ResultAccounts[lviewAccounts.SelectedIndex].Name));
        }

        private void cmPayeeList_Click(object sender, RoutedEventArgs e)
        {
            if (lviewPayees.SelectedIndex != -1) ShowTransList(MainWindow.Transactions.Where(t => t.Payee == ResultPayees[lviewPayees.SelectedIndex].Description));
        }

        /// <summary>
        /// Lists the given transactions in RecTransList, as AccountsWinC's cmTransList_Click does.
        /// </summary>
        private void ShowTransList(IEnumerable<Transact> transactions)
        {
            RecTransList.ListTransactions.Clear();
            foreach (Transact t in transactions) RecTransList.ListTransactions.Add(t);
            RecTransList winobj = new RecTransList();
            double dlgWidth = 0;
            if (MainWindow.winSizes.TryGetValue(winobj.WinName + "W", out dlgWidth)) winobj.Width = dlgWidth;
            if (MainWindow.winSizes.TryGetValue(winobj.WinName + "H", out dlgWidth)) winobj.Height = dlgWidth;
            winobj.RecTransListWinType = 3;
            winobj.ShowDialog();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Export is not part of the free edition (MainWindow.VersionSetup hides it too).
        /// </summary>
        private void VersionSetup()
        {
            if (!MainWindow.isProVersion)
            {
                btnExport.Visibility = Visibility.Collapsed;
                btnExportEvent.Visibility = Visibility.Collapsed;
                btnExportAcc.Visibility = Visibility.Collapsed;
                btnExportPay.Visibility = Visibility.Collapsed;
            }
        }

        private string LangText(string key, string text)
        {
            string s;
            return MainWindow.Lang.TryGetValue(key, out s) ? s : text;
        }

        /// <summary>
        /// Gives the columns whose header is in headers the right-aligned cell template of the same
        /// position in keys; the other columns are made to size to the new rows, as in the sister
        /// lists.
        /// </summary>
        private void SetColumnTemplates(ListView list, string[] headers, string[] keys)
        {
            foreach (GridViewColumn c in ((GridView)list.View).Columns)
            {
                int n = Array.IndexOf(headers, c.Header as string);
                if (n != -1)
                {
                    c.CellTemplate = (DataTemplate)FindResource(keys[n]);
                }
                else
                {
                    if (Double.IsNaN(c.Width)) c.Width = c.ActualWidth;
                    c.Width = Double.NaN;
                }
            }
        }

        /// <summary>
        /// Case-insensitive "contains".
        /// </summary>
        private bool TextIn(string field, string text)
        {
            return field.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// The date type lists start with 0 between the two dates, 1 before and 2 after the start
        /// date; the fixed periods after them fill both date pickers, so they count as between.
        /// </summary>
        private bool DateMatches(DateTime date, int dateType, DatePicker start, DatePicker end)
        {
            DateTime d = date.Date;
            DateTime s = start.SelectedDate.GetValueOrDefault().Date;
            if (dateType == 1) return d < s;
            if (dateType == 2) return d > s;
            return d >= s && d <= end.SelectedDate.GetValueOrDefault().Date;
        }

        /// <summary>
        /// True when there is a link; with byLink / byDesc one link must also hold linkText in its
        /// address / descText in its description.
        /// </summary>
        private bool HasLinks(ObservableCollection<Links> links, bool byLink, string linkText, bool byDesc, string descText)
        {
            return links != null && links.Any(l => (!byLink || TextIn(l.Link, linkText)) && (!byDesc || TextIn(l.Description, descText)));
        }

        /// <summary>
        /// True when there is an attachment; with byName one file name must also hold nameText.
        /// </summary>
        private bool HasAttachments(ObservableCollection<AttachedFile> files, bool byName, string nameText)
        {
            return files != null && files.Any(f => !byName || TextIn(f.File, nameText));
        }

        /// <summary>
        /// True when text is in the address (byLink) or the description (byDesc) of a link.
        /// </summary>
        private bool TextInLinks(ObservableCollection<Links> links, bool byLink, bool byDesc, string text)
        {
            return links != null && links.Any(l => byLink && TextIn(l.Link, text) || byDesc && TextIn(l.Description, text));
        }

        #endregion
    }
}
