using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace obbevan
{
    /// <summary>
    /// Day editor: constructor, state, events and the list loaders of TransactionsEditWindow2C.
    /// </summary>
    public partial class TransactionsEditWindow2C : Window
    {
        public string WinName = "TransactionsEditWindow2C";

        /// <summary>
        /// Raised when closing (or going back to the calendar) after something changed, so the
        /// calendar redraws; the undo event is raised on closing when MainWindow.IsTransChange is set.
        /// </summary>
        public event CalendarUpdateHandler CalendarUpdateFromTransEditWin;
        public event UndoUpdateHandler UndoUpdateFromTransEditWin;

        /// <summary>
        /// The day shown. The calendar day button sets it through TransEditWinDate before the window
        /// opens; the calendar, the day buttons and a save to another date change it afterwards.
        /// </summary>
        private DateTime transEditWinDate;
        public DateTime TransEditWinDate { get { return transEditWinDate; } set { transEditWinDate = value; } }

        // Result of DuplicateSpecC when this window opened it (types 0 and 2).
        public static bool duplicateSpecOK = false;
        public static DateTime duplicateSpecDate = DateTime.Today;
        public static bool duplicateRemind = false;
        public static bool duplicateVoid = false;
        public static bool duplicateShow = false;
        public static bool duplicateRemindChange = false;
        public static bool duplicateVoidChange = false;
        public static bool duplicateShowChange = false;

        private bool needCalendarUpdate = false;
        private bool needActivate = false;
        private bool saveError = false;

        // Row of lstvTrans / lstvEvent (List) to index in MainWindow.Transactions / Events (Trans).
        private List<TransConnection> TransConn = new List<TransConnection>();
        private List<TransConnection> EventConn = new List<TransConnection>();
        private List<int> selectedIndices = new List<int>();
        private List<int> selectedIndicesEvent = new List<int>();
        private int selectedTransactionNumberinTransactionsG = -1;
        private int selectedEventNumberinEventsG = -1;

        private List<string> nameList = new List<string>();
        private List<string> nameListEvent = new List<string>();
        private List<string> PriorityList = new List<string>();
        private string TabItemTransactonsBaseName = "";
        private string TabItemEventsBaseName = "";

        private bool fromCatMod = false;
        private bool fromCatModEvent = false;
        private bool needNameListUpdate = true;
        private bool needNameListUpdateEvent = true;
        private bool isRecurringSelected = false;
        private bool isSelectedRTrans = false;

        // A weak field is empty or prefilled, so a later prefill may overwrite it.
        private bool IsWeakCat = true;
        private bool IsWeakSubCat = true;
        private bool IsWeakAccount = true;
        private bool IsWeakPayee = true;
        private bool IsWeakPrice = true;
        private bool IsWeakNote = true;
        private bool IsWeakCatEvent = true;
        private bool IsWeakPriority = true;
        private bool IsWeakWhere = true;
        private bool IsWeakNoteEvent = true;

        // Fields the user changed since the selection was loaded; a multi-row save writes these.
        private bool IsTransNameModified = false;
        private bool IsTransCatModified = false;
        private bool IsTransSubCatModified = false;
        private bool IsTransAccountModified = false;
        private bool IsTransPayeeModified = false;
        private bool IsTransPriceModified = false;
        private bool IsTransNoteModified = false;
        private bool IsTransRemindModified = false;
        private bool IsTransVoidModified = false;
        private bool IsTransShowModified = false;
        private bool IsEventSubjectModified = false;
        private bool IsEventCatModified = false;
        private bool IsEventPriorityModified = false;
        private bool IsEventWhereModified = false;
        private bool IsEventNoteModified = false;

        public TransactionsEditWindow2C()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting transEditWinDate in the calendar runs TransEditWinCalendar_SelectedDatesChanged,
        /// which fills both lists, the statistic and the title for that day.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow.Attachments_local.Clear();
            MainWindow.Links_local.Clear();
            FillPriorityList();
            SetLanguageText();
            loadDefPriority();

            // 1 selects Monday and 0 Sunday as the first day of the week.
            if (MainWindow.ReservedProgramIntParam2 == 1)
            {
                TransEditWinCalendar.FirstDayOfWeek = DayOfWeek.Monday;
                dpDate.FirstDayOfWeek = DayOfWeek.Monday;
            }
            if (MainWindow.ReservedProgramIntParam2 == 0)
            {
                TransEditWinCalendar.FirstDayOfWeek = DayOfWeek.Sunday;
                dpDate.FirstDayOfWeek = DayOfWeek.Sunday;
            }

            TransEditWinCalendar.SelectedDate = transEditWinDate;
            TransEditWinCalendar.DisplayDate = transEditWinDate;
            this.Activate();

            // some features are not supported for now
            sbtnLinks.Visibility = Visibility.Hidden;
            sbtnAttachments.Visibility = Visibility.Hidden;
            sbtnLinksE.Visibility = Visibility.Hidden;
            sbtnAttachmentsE.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Each text keeps its XAML (English) value when its key is missing from MainWindow.Lang.
        /// The list columns are built here, because their headers are the translated texts.
        /// </summary>
        private void SetLanguageText()
        {
            string s = "";
            if (MainWindow.Lang.TryGetValue("0434", out s)) tiTransactions.Header = s;
            if (MainWindow.Lang.TryGetValue("9923", out s)) tiEvent.Header = s;
            TabItemTransactonsBaseName = tiTransactions.Header.ToString();
            TabItemEventsBaseName = tiEvent.Header.ToString();

            if (MainWindow.Lang.TryGetValue("0434", out s)) tblockDTransactions.Text = s;
            if (MainWindow.Lang.TryGetValue("9902", out s)) tblockDIncome.Text = s;
            if (MainWindow.Lang.TryGetValue("9901", out s)) tblockDExpense.Text = s;
            if (MainWindow.Lang.TryGetValue("9923", out s)) tblockDEvents.Text = s;
            if (MainWindow.Lang.TryGetValue("2440", out s)) tblockDSelected.Text = s;
            if (MainWindow.Lang.TryGetValue("2441", out s)) tblockDSelectedInc.Text = s;
            if (MainWindow.Lang.TryGetValue("2442", out s)) tblockDSelectedExp.Text = s;

            // Transactions
            if (MainWindow.Lang.TryGetValue("2308", out s)) tblockAddTransBtn.Text = s;
            if (MainWindow.Lang.TryGetValue("0109", out s)) tblockDelTransBtn.Text = s;
            if (MainWindow.Lang.TryGetValue("9901", out s)) rdbExpense.Content = s;
            if (MainWindow.Lang.TryGetValue("9902", out s)) rdbIncome.Content = s;
            if (MainWindow.Lang.TryGetValue("9900", out s)) tblockName.Text = s;
            if (MainWindow.Lang.TryGetValue("9903", out s)) tblockCat.Text = s;
            if (MainWindow.Lang.TryGetValue("9904", out s)) tblockSubcat.Text = s;
            if (MainWindow.Lang.TryGetValue("9910", out s)) tblockDate.Text = s;
            if (MainWindow.Lang.TryGetValue("9906", out s)) tblockPrice.Text = s;
            if (MainWindow.Lang.TryGetValue("9905", out s)) tblockAcc.Text = s;
            if (MainWindow.Lang.TryGetValue("9926", out s)) tblockPayee.Text = s;
            if (MainWindow.Lang.TryGetValue("9907", out s)) tblockNotes.Text = s;
            if (MainWindow.Lang.TryGetValue("2337", out s)) imgReminderC.ToolTip = s;
            if (MainWindow.Lang.TryGetValue("2338", out s)) imgReminderG.ToolTip = s;
            if (MainWindow.Lang.TryGetValue("2340", out s)) imgVoidC.ToolTip = s;
            if (MainWindow.Lang.TryGetValue("2341", out s)) imgVoidG.ToolTip = s;
            if (MainWindow.Lang.TryGetValue("2342", out s)) imgShowC.ToolTip = s;
            if (MainWindow.Lang.TryGetValue("2343", out s)) imgShowG.ToolTip = s;
            if (MainWindow.Lang.TryGetValue("1804", out s)) { tblockSaveTransBtn.Text = s; mmSave.Header = s; }
            if (MainWindow.Lang.TryGetValue("1816", out s)) { mmAnother.Header = s; mmAnotherE.Header = s; }
            if (MainWindow.Lang.TryGetValue("2330", out s)) cboxTransfer.Content = s + " ";
            if (MainWindow.Lang.TryGetValue("0104", out s)) { tblockBackToCalBtn.Text = s; tblockBackToCalBtn1.Text = s; }
            if (MainWindow.Lang.TryGetValue("2332", out s)) cmConvertToRec.Header = s;
            if (MainWindow.Lang.TryGetValue("2333", out s)) { cmDuplicateTrans.Header = s; cmDuplicateEvent.Header = s; }
            if (MainWindow.Lang.TryGetValue("2334", out s)) { cmDuplicateTransToday.Header = s; cmDuplicateEventToday.Header = s; }
            if (MainWindow.Lang.TryGetValue("2335", out s)) { cmDuplicateTransYesterday.Header = s; cmDuplicateEventYesterday.Header = s; }
            if (MainWindow.Lang.TryGetValue("2351", out s)) { cmDuplicateTransSpecDate.Header = s; cmDuplicateEventSpecDate.Header = s; }
            if (MainWindow.Lang.TryGetValue("2348", out s)) cmListSameDescription.Header = s;
            if (MainWindow.Lang.TryGetValue("2349", out s)) cmListSamePayee.Header = s;
            if (MainWindow.Lang.TryGetValue("2350", out s)) cmListSameDescriptionE.Header = s;

            // Events
            if (MainWindow.Lang.TryGetValue("2327", out s)) tblockAddEventBtn.Text = s;
            if (MainWindow.Lang.TryGetValue("0109", out s)) tblockDelEventBtn.Text = s;
            if (MainWindow.Lang.TryGetValue("9916", out s)) tblockSubject.Text = s;
            if (MainWindow.Lang.TryGetValue("9922", out s)) tblockDateTime.Text = s;
            if (MainWindow.Lang.TryGetValue("9903", out s)) tblockCat1.Text = s;
            if (MainWindow.Lang.TryGetValue("9917", out s)) tblockPriority.Text = s;
            if (MainWindow.Lang.TryGetValue("9918", out s)) tblockWhere.Text = s;
            if (MainWindow.Lang.TryGetValue("9907", out s)) tblockNotes1.Text = s;
            if (MainWindow.Lang.TryGetValue("2323", out s)) { tblockSaveEventBtn.Text = s; mmSaveE.Header = s; }

            // Column headers
            string hType = "Type", hName = "Name", hCat = "Category", hSubcat = "Subcategory";
            string hIncome = "Income", hExpense = "Expense", hAcc = "Account", hPayee = "Payee";
            string hRemind = "Reminder", hNotes = "Notes", hVoid = "Void", hShow = "Show";
            string hSubject = "Subject", hDateTime = "Date/time", hPriority = "Priority", hWhere = "Where";
            if (MainWindow.Lang.TryGetValue("9909", out s)) hType = s;
            if (MainWindow.Lang.TryGetValue("9900", out s)) hName = s;
            if (MainWindow.Lang.TryGetValue("9903", out s)) hCat = s;
            if (MainWindow.Lang.TryGetValue("9904", out s)) hSubcat = s;
            if (MainWindow.Lang.TryGetValue("9902", out s)) hIncome = s;
            if (MainWindow.Lang.TryGetValue("9901", out s)) hExpense = s;
            if (MainWindow.Lang.TryGetValue("9905", out s)) hAcc = s;
            if (MainWindow.Lang.TryGetValue("9926", out s)) hPayee = s;
            if (MainWindow.Lang.TryGetValue("9914", out s)) hRemind = s;
            if (MainWindow.Lang.TryGetValue("9907", out s)) hNotes = s;
            if (MainWindow.Lang.TryGetValue("2340", out s)) hVoid = s;
            if (MainWindow.Lang.TryGetValue("2342", out s)) hShow = s;
            if (MainWindow.Lang.TryGetValue("9916", out s)) hSubject = s;
            if (MainWindow.Lang.TryGetValue("9922", out s)) hDateTime = s;
            if (MainWindow.Lang.TryGetValue("9917", out s)) hPriority = s;
            if (MainWindow.Lang.TryGetValue("9918", out s)) hWhere = s;

            GridView gvTrans = new GridView();
            gvTrans.AllowsColumnReorder = true;
            gvTrans.Columns.Add(NewColumn("#", null));
            gvTrans.Columns.Add(NewColumn(hType, "Type"));
            gvTrans.Columns.Add(NewColumn(hName, "Description"));
            gvTrans.Columns.Add(NewColumn(hCat, "Category"));
            gvTrans.Columns.Add(NewColumn(hSubcat, "SubCategory"));
            gvTrans.Columns.Add(NewColumn(hIncome, null));
            gvTrans.Columns.Add(NewColumn(hExpense, null));
            gvTrans.Columns.Add(NewColumn(hAcc, "Account"));
            gvTrans.Columns.Add(NewColumn(hPayee, "Payee"));
            gvTrans.Columns.Add(NewColumn(hRemind, "Reminder"));
            gvTrans.Columns.Add(NewColumn(hVoid, "Void"));
            gvTrans.Columns.Add(NewColumn(hShow, "Show"));
            gvTrans.Columns.Add(NewColumn(hNotes, "Memo"));
            lstvTrans.View = gvTrans;

            GridView gvEvent = new GridView();
            gvEvent.AllowsColumnReorder = true;
            gvEvent.Columns.Add(NewColumn("#", null));
            gvEvent.Columns.Add(NewColumn(hSubject, "Subject"));
            gvEvent.Columns.Add(NewColumn(hDateTime, "DateTime"));
            gvEvent.Columns.Add(NewColumn(hCat, "Category"));
            gvEvent.Columns.Add(NewColumn(hPriority, "Priority"));
            gvEvent.Columns.Add(NewColumn(hWhere, "Where"));
            gvEvent.Columns.Add(NewColumn(hNotes, "Memo"));
            lstvEvent.View = gvEvent;
        }

        /// <summary>
        /// A column without a path ("#", Income, Expense) shows its cells through the right-aligned
        /// template that CreateTransactionRows / CreateEventRows assign, finding the column by its
        /// header; so those headers are the very strings those methods compare with.
        /// </summary>
        private GridViewColumn NewColumn(string header, string path)
        {
            return new GridViewColumn
            {
                Header = header,
                DisplayMemberBinding = path == null ? null : new Binding(path),
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            };
        }

        /// <summary>
        /// Index 0 is the empty "no priority" entry; the saved priority is the index.
        /// </summary>
        private void FillPriorityList()
        {
            string LowPr = "Low";
            string MidPr = "Medium";
            string HighPr = "High";
            string s = "";
            if (MainWindow.Lang.TryGetValue("9919", out s)) LowPr = s;
            if (MainWindow.Lang.TryGetValue("9920", out s)) MidPr = s;
            if (MainWindow.Lang.TryGetValue("9921", out s)) HighPr = s;
            PriorityList.Clear();
            PriorityList.Add("");
            PriorityList.Add(LowPr);
            PriorityList.Add(MidPr);
            PriorityList.Add(HighPr);
        }

        /// <summary>
        /// The day's figures beside the calendar: number of transactions and events on
        /// transEditWinDate and the sums of its incomes and expenses.
        /// </summary>
        private void LoadStat()
        {
            int transCount = 0;
            int eventCount = 0;
            decimal dayIncome = 0;
            decimal dayExpense = 0;
            foreach (Transact t in MainWindow.Transactions)
            {
                if (t.Date == transEditWinDate)
                {
                    transCount++;
                    if (t.IE == 0) dayIncome = dayIncome + t.Price;
                    if (t.IE == 1) dayExpense = dayExpense + t.Price;
                }
            }
            foreach (Event ev in MainWindow.Events)
            {
                if (ev.Date_Time.Date == transEditWinDate) eventCount++;
            }
            lblDTransactions.Text = transCount.ToString();
            lblDIncome.Text = StringToCurrency(dayIncome);
            lblDExpense.Text = StringToCurrency(dayExpense);
            lblDEvents.Text = eventCount.ToString();
        }

        /// <summary>
        /// Rebuilds the name suggestions from every entry of the selected kind (income IE 0, expense
        /// IE 1). Typed text is kept in the list and stays selected.
        /// </summary>
        private void LoadNameListInitial()
        {
            string temp = tboxName.Text;
            nameList.Clear();
            foreach (Transact transact in MainWindow.Transactions)
            {
                if ((rdbIncome.IsChecked == true && transact.IE == 0) || (rdbExpense.IsChecked == true && transact.IE == 1))
                {
                    nameList.Add(transact.Name);
                }
            }
            SortedSet<string> distinctNameSet = new SortedSet<string>(nameList);
            if (temp != "")
            {
                distinctNameSet.Add(temp);
            }
            tboxName.ItemsSource = distinctNameSet;
            if (temp != "")
            {
                tboxName.SelectedValue = temp;
            }
        }

        /// <summary>
        /// Rebuilds the subject suggestions from every event, keeping typed text selected.
        /// </summary>
        private void LoadNameListInitialEvent()
        {
            string temp = tboxSubject.Text;
            nameListEvent.Clear();
            foreach (Event ev in MainWindow.Events)
            {
                nameListEvent.Add(ev.Subject);
            }
            SortedSet<string> distinctNameSet = new SortedSet<string>(nameListEvent);
            if (temp != "")
            {
                distinctNameSet.Add(temp);
            }
            tboxSubject.ItemsSource = distinctNameSet;
            if (temp != "")
            {
                tboxSubject.SelectedValue = temp;
            }
        }

        /// <summary>
        /// Index 0 is a blank entry for "no category". Only top-level categories (Parent 0) of the
        /// checked kind are listed; transfer categories (Number above 10000) get " (Transfer)".
        /// </summary>
        private void LoadTransCategoriesToComboBox()
        {
            cmbCategory.Items.Clear();
            cmbCategory.Items.Add("");
            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (transCat.Parent == 0)
                {
                    if ((rdbExpense.IsChecked == true && transCat.CategoryType == 1) || (rdbIncome.IsChecked == true && transCat.CategoryType == 0))
                    {
                        if (transCat.Number <= 10000)
                        {
                            cmbCategory.Items.Add(transCat.Name);
                        }
                        if (transCat.Number > 10000)
                        {
                            cmbCategory.Items.Add(transCat.Name + " (Transfer)");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the children of the selected category, or of the one named by Category (used while
        /// prefilling, before the combo's new value has settled). Index 0 is blank.
        /// </summary>
        private void LoadTransSubCategoriesToComboBox(string Category)
        {
            cmbSubcategory.Items.Clear();
            cmbSubcategory.Items.Add("");
            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (cmbCategory.SelectedItem != null)
                {
                    if (transCat.Name == RemoveTransfer(cmbCategory.SelectedItem.ToString()) || transCat.Name == Category)
                    {
                        foreach (TransCat transCat2 in MainWindow.TransCategories)
                        {
                            if (transCat2.Parent == transCat.Number)
                            {
                                if ((rdbExpense.IsChecked == true && transCat2.CategoryType == 1) || (rdbIncome.IsChecked == true && transCat2.CategoryType == 0))
                                {
                                    cmbSubcategory.Items.Add(transCat2.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void LoadAccountsToCombobox()
        {
            cboxAccounts.Items.Clear();
            cboxAccounts.Items.Add("");
            foreach (Account account in MainWindow.Accounts)
            {
                cboxAccounts.Items.Add(account.Name);
            }
        }

        /// <summary>
        /// Transfer target accounts: every account but the source one, after a blank entry.
        /// </summary>
        private void LoadAccounts2ToCombobox()
        {
            cboxAccountsTo.Items.Clear();
            cboxAccountsTo.Items.Add("");
            foreach (Account account in MainWindow.Accounts)
            {
                if (cboxAccounts.SelectedValue != null && cboxAccounts.SelectedValue.ToString() != account.Name)
                {
                    cboxAccountsTo.Items.Add(account.Name);
                }
            }
        }

        private void LoadPayeesToCombobox()
        {
            cboxPayees.Items.Clear();
            cboxPayees.Items.Add("");
            foreach (Payee payee in MainWindow.Payees)
            {
                cboxPayees.Items.Add(payee.Description);
            }
        }

        private void LoadEventCategoriesToComboBox()
        {
            cmbCategory1.Items.Clear();
            cmbCategory1.Items.Add("");
            foreach (string cat in MainWindow.EventCategories)
            {
                cmbCategory1.Items.Add(cat);
            }
        }

        /// <summary>
        /// The name with " (Transfer)" when it is a transfer category of the checked kind;
        /// otherwise the name unchanged.
        /// </summary>
        private string AddTransfer(string originalName)
        {
            string result = originalName;
            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (transCat.Name == originalName)
                {
                    if ((rdbExpense.IsChecked == true && transCat.CategoryType == 1) || (rdbIncome.IsChecked == true && transCat.CategoryType == 0))
                    {
                        if (transCat.Number > 10000)
                        {
                            result = originalName + " (Transfer)";
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Strips the 11-character " (Transfer)" suffix when the rest names a transfer category of
        /// the checked kind; any other text is returned unchanged.
        /// </summary>
        private string RemoveTransfer(string originalName)
        {
            string result = originalName;
            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (originalName.Length > 11)
                {
                    if (transCat.Name == originalName.Substring(0, originalName.Length - 11))
                    {
                        if ((rdbExpense.IsChecked == true && transCat.CategoryType == 1) || (rdbIncome.IsChecked == true && transCat.CategoryType == 0))
                        {
                            if (transCat.Number > 10000)
                            {
                                result = originalName.Substring(0, originalName.Length - 11);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Row text of a category: the name with " (Transfer)" when it is a transfer category of the
        /// entry's own kind (categoryType is the entry's IE).
        /// </summary>
        private string AddTransferToList(string originalName, byte categoryType)
        {
            string result = originalName;
            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (transCat.Name == originalName && transCat.CategoryType == categoryType && transCat.Number > 10000)
                {
                    result = originalName + " (Transfer)";
                }
            }
            return result;
        }

        /// <summary>
        /// True when the selected category, minus its last 11 characters, names a transfer category.
        /// </summary>
        private bool IsTransferCategorySelected()
        {
            bool result = false;
            if (cmbCategory.SelectedItem != null)
            {
                string selected = cmbCategory.SelectedItem.ToString();
                foreach (TransCat transCat in MainWindow.TransCategories)
                {
                    if (selected.Length > 11 && transCat.Name == selected.Substring(0, selected.Length - 11) && transCat.Number > 10000)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when the selected category's name is also a transfer category of the opposite kind,
        /// which receives the counterpart entry of a transfer.
        /// </summary>
        private bool HaveOppositeTransferCategory()
        {
            bool result = false;
            if (cmbCategory.SelectedItem != null)
            {
                foreach (TransCat transCat in MainWindow.TransCategories)
                {
                    if (transCat.Name == RemoveTransfer(cmbCategory.SelectedItem.ToString()))
                    {
                        if ((rdbExpense.IsChecked == true && transCat.CategoryType == 0) || (rdbIncome.IsChecked == true && transCat.CategoryType == 1))
                        {
                            if (transCat.Number > 10000)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
