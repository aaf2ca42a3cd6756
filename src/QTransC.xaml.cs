/*
 * Backs a WPF window for quickly entering one income or expense transaction, with an optional
 * mirror entry on a second account for transfers. On load it fills the category, account, payee
 * and name lists from MainWindow's shared collections, filtered by the income/expense radio
 * buttons. When MainWindow.AutocompleteInput is set, choosing a name prefills price, category,
 * subcategory, account, payee and note from the closest-dated earlier (or, failing that, later)
 * transaction with that name. Prefill writes only into fields whose IsWeak flag says the user has
 * not set them. Saving appends to MainWindow.Transactions and raises MainWindow flags; closing
 * stores the window width and raises the calendar and undo events to any subscribers.
 */
namespace obbevan
{
    using Microsoft.Windows.Controls;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class QTransC : Window
    {
        /// <summary>
        /// Set when a save is refused by the transaction-count check in btnSaveTransaction_Click;
        /// the limit message at the end of that method appears only while it is true.
        /// </summary>
        private bool needActivate;
        /// <summary>
        /// Key prefix for MainWindow.winSizes; Window_Closing stores the width under WinName plus
        /// "W", giving "QTransCW".
        /// </summary>
        public string WinName = "QTransC";
        /// <summary>
        /// Scratch buffer for transaction names. Each rebuild clears it, fills it using the current
        /// filters and copies it into a SortedSet, so duplicate names collapse and the dropdown
        /// comes out sorted.
        /// </summary>
        private List<string> nameList = new List<string>();
        /// <summary>
        /// True only while cmbCategory_SelectionChanged runs; tboxName_SelectionChanged checks it
        /// so that re-selecting the typed name after a list rebuild does not start a new prefill.
        /// </summary>
        private bool fromCatMod;
        /// <summary>
        /// Default date for the new transaction and the anchor for the prefill day search; it must
        /// be set through TransEditWinDate before the window loads, because Window_Loaded copies it
        /// into the date picker.
        /// </summary>
        private DateTime transEditWinDate;
        /// <summary>
        /// Each IsWeak flag is true while its field holds nothing the user chose (blank selection,
        /// no price, empty note). Prefill in tboxName_SelectionChanged writes only fields whose
        /// flag is true, and sets the flag back after writing, so a prefilled value can still be
        /// replaced by the next name chosen.
        /// </summary>
        private bool IsWeakCat = true;
        private bool IsWeakSubCat = true;
        private bool IsWeakAccount = true;
        private bool IsWeakPayee = true;
        private bool IsWeakPrice = true;
        private bool IsWeakNote = true;
        /// <summary>
        /// Set when a save is attempted. Close_Click or Window_Closing raise
        /// CalendarUpdateFromQTransC and clear it, so the event goes out once even though both
        /// paths check it.
        /// </summary>
        private bool needCalendarUpdate;
        /// <summary>
        /// Cleared while prefill sets the combo boxes, so the selection handlers this triggers
        /// leave tboxName's items alone while tboxName_SelectionChanged is still enumerating them.
        /// </summary>
        private bool needNameListUpdate = true;

        /// <summary>
        /// All three handler types take only the sending window; subscribers read anything else
        /// they need from it or from MainWindow.
        /// </summary>
        public delegate void CalendarUpdateHandlerQ(QTransC sender);
        public delegate void UndoUpdateHandlerQ(QTransC sender);
        public delegate void UndoUpdateHandlerQTrans(QTransC sender);

        /// <summary>
        /// CalendarUpdateFromQTransC is raised from Close_Click or Window_Closing after a save
        /// attempt. Both undo events are raised from Window_Closing when MainWindow.IsTransChange
        /// is set. Each event is checked for null first, so having no subscriber is allowed.
        /// </summary>
        public event CalendarUpdateHandlerQ CalendarUpdateFromQTransC;
        public event UndoUpdateHandlerQ UndoUpdateFromQTransC;
        public event UndoUpdateHandlerQTrans UndoUpdateFromQTransS;
        /// <summary>
        /// The setter only stores a changed value and nothing else reacts to it, so setting it
        /// after Window_Loaded does not move the date picker.
        /// </summary>
        public DateTime TransEditWinDate
        {
            get { return this.transEditWinDate; }
            set
            {
                if (this.transEditWinDate != value)
                {
                    this.transEditWinDate = value;
                }
            }
        }

        public QTransC()
        {
            this.InitializeComponent();
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e) { this.Close(); }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e) { this.DragMove(); }

        /// <summary>
        /// Order matters here. Attachments and links are cleared first, so a save from this window
        /// does not pick up items already in MainWindow's shared lists. The loaders that follow
        /// read the radio buttons' state, and name suggestions are built last because they depend
        /// on the same state.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow.Attachments_local.Clear();
            MainWindow.Links_local.Clear();
            this.SetLanguageText();
            MainWindow.Attachments_local.Clear();
            // SelectedDate supplies the saved date; DisplayDate makes the dropdown calendar open
            // on the same month.
            this.dpDate.SelectedDate = new DateTime?(this.transEditWinDate);
            this.dpDate.DisplayDate = this.transEditWinDate;
            this.LoadTransCategoriesToComboBox();
            this.LoadAccountsToCombobox();
            this.LoadPayeesToCombobox();
            this.LoadNameListInitial();
            this.tboxName.Focus();
            this.Activate();

            // A value of 1 starts the picker's weeks on Monday and 0 starts them on Sunday; any
            // other value keeps the picker's default.
            if (MainWindow.ReservedProgramIntParam2 == 1)
            {
                this.dpDate.FirstDayOfWeek = DayOfWeek.Monday;
            }
            if (MainWindow.ReservedProgramIntParam2 == 0)
            {
                this.dpDate.FirstDayOfWeek = DayOfWeek.Sunday;
            }

            this.sbtnLinks.Visibility = Visibility.Hidden;
            this.sbtnAttachments.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Rebuilds name suggestions from every transaction of the chosen kind (IE 0 for income, 1
        /// for expense), ignoring category. Text already typed in tboxName is added to the set and
        /// re-selected, so a rebuild does not wipe what the user entered. Example: stored names
        /// Rent, Food, Rent with typed text Gym give the list Food, Gym, Rent.
        /// </summary>
        private void LoadNameListInitial()
        {
            // The typed text is captured before the item list is replaced, because replacing the
            // items can change what the box shows.
            string temp = this.tboxName.Text;
            this.nameList.Clear();

            foreach (Transact transact in MainWindow.Transactions)
            {

                if ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transact.IE == 0)) || (this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transact.IE == 1)))
                {
                    this.nameList.Add(transact.Name);
                }
            }

            // SortedSet drops duplicate names and orders the rest with the default string
            // comparer.
            SortedSet<string> distinctNameSet = new SortedSet<string>(this.nameList);
            this.tboxName.ItemsSource = distinctNameSet;

            if (temp != "")
            {
                distinctNameSet.Add(temp);
            }

            // The final source is a List copy of the set, which now includes the typed text added
            // just above.
            this.tboxName.ItemsSource = new List<string>(distinctNameSet);

            if (temp != "")
            {
                // Re-selecting the typed text can run tboxName_SelectionChanged, and so start a
                // prefill for that name.
                this.tboxName.SelectedValue = temp;
            }
        }

        /// <summary>
        /// Each control keeps its XAML text unless MainWindow.Lang holds an entry for its key, so a
        /// missing key leaves the default text in place rather than blanking the control.
        /// </summary>
        private void SetLanguageText()
        {
            string text = "";

            if (MainWindow.Lang.TryGetValue("1203", out text))
            {
                this.WinTitle.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("9901", out text))
            {
                this.rdbExpense.Content = text;
            }

            if (MainWindow.Lang.TryGetValue("9902", out text))
            {
                this.rdbIncome.Content = text;
            }

            if (MainWindow.Lang.TryGetValue("9903", out text))
            {
                this.tblockCat.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("9904", out text))
            {
                this.tblockSubcat.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("9900", out text))
            {
                this.tblockName.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("9910", out text))
            {
                this.tblockDate.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("9905", out text))
            {
                this.tblockAcc.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("9926", out text))
            {
                this.tblockPayee.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("9906", out text))
            {
                this.tblockPrice.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("9907", out text))
            {
                this.tblockNotes.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("1804", out text))
            {
                this.tblockSaveTransBtn.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("1804", out text))
            {
                this.mmSave.Header = text;
            }

            if (MainWindow.Lang.TryGetValue("1816", out text))
            {
                this.mmAnother.Header = text;
            }

            if (MainWindow.Lang.TryGetValue("0104", out text))
            {
                this.tblockBactToCalBtn.Text = text;
            }

            if (MainWindow.Lang.TryGetValue("9914", out text))
            {
                this.cBoxRemind.Content = text;
            }

            if (MainWindow.Lang.TryGetValue("2330", out text))
            {
                this.cboxTransfer.Content = text + " ";
            }

            if (MainWindow.Lang.TryGetValue("2501", out text))
            {
                this.miAAdd.Header = text + "...";
            }

            if (MainWindow.Lang.TryGetValue("2503", out text))
            {
                this.miAEdit.Header = text + "...";
            }

            if (MainWindow.Lang.TryGetValue("2521", out text))
            {
                this.miLAdd.Header = text + "...";
            }

            if (MainWindow.Lang.TryGetValue("2523", out text))
            {
                this.miLEdit.Header = text + "...";
            }

            if (MainWindow.Lang.TryGetValue("2524", out text))
            {
                this.sbtnLinks.ToolTip = text;
            }

            if (MainWindow.Lang.TryGetValue("2500", out text))
            {
                this.sbtnAttachments.ToolTip = text;
            }

            if (MainWindow.Lang.TryGetValue("2337", out text))
            {
                this.imgReminderC.ToolTip = text;
            }

            if (MainWindow.Lang.TryGetValue("2338", out text))
            {
                this.imgReminderG.ToolTip = text;
            }

            if (MainWindow.Lang.TryGetValue("2340", out text))
            {
                this.imgVoidC.ToolTip = text;
            }

            if (MainWindow.Lang.TryGetValue("2341", out text))
            {
                this.imgVoidG.ToolTip = text;
            }

            if (MainWindow.Lang.TryGetValue("2342", out text))
            {
                this.imgShowC.ToolTip = text;
            }

            if (MainWindow.Lang.TryGetValue("2343", out text))
            {
                this.imgShowG.ToolTip = text;
            }

        }

        /// <summary>
        /// Lists top-level categories (Parent 0) whose CategoryType matches the radio buttons: 1
        /// for expense, 0 for income. Index 0 is always a blank entry, which the handlers treat as
        /// no category. Categories numbered above 10000 are transfer categories and are shown with
        /// the 11-character suffix " (Transfer)"; RemoveTransfer strips it again before names are
        /// compared or saved.
        /// </summary>
        private void LoadTransCategoriesToComboBox()
        {
            this.cmbCategory.Items.Clear();
            this.cmbCategory.Items.Add("");

            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (transCat.Parent == 0)
                {
                    if ((this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transCat.CategoryType == 1)) || ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transCat.CategoryType == 0))))
                    {
                        if (transCat.Number <= 10000)
                        {
                            this.cmbCategory.Items.Add(transCat.Name);
                        }

                        if (transCat.Number > 10000)
                        {
                            this.cmbCategory.Items.Add(transCat.Name + " (Transfer)");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the subcategories of the selected category. A category matches when its name
        /// equals the selected text with any transfer suffix removed, or equals Category. Each
        /// entry whose Parent is that category's Number and whose type matches the radio buttons is
        /// then added.
        /// </summary>
        private void LoadTransSubCategoriesToComboBox(string Category)
        {
            this.cmbSubcategory.Items.Clear();
            this.cmbSubcategory.Items.Add("");

            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                // While no category is selected only the blank entry is added, even when Category
                // is given.
                if (this.cmbCategory.SelectedItem != null)
                {
                    if (transCat.Name == this.RemoveTransfer(this.cmbCategory.SelectedItem.ToString()) || (transCat.Name == Category))
                    {
                        foreach (TransCat transCat2 in MainWindow.TransCategories)
                        {
                            if (transCat2.Parent == transCat.Number)
                            {
                                if ((this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transCat2.CategoryType == 1)) || ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transCat2.CategoryType == 0))))
                                {
                                    this.cmbSubcategory.Items.Add(transCat2.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Index 0 is a blank entry; cboxAccounts_SelectionChanged treats index 0 as no account
        /// chosen.
        /// </summary>
        private void LoadAccountsToCombobox()
        {
            this.cboxAccounts.Items.Clear();
            this.cboxAccounts.Items.Add("");

            foreach (Account account in MainWindow.Accounts)
            {
                this.cboxAccounts.Items.Add(account.Name);
            }
        }

        /// <summary>
        /// Payees are shown and selected by Description, after a blank entry at index 0.
        /// </summary>
        private void LoadPayeesToCombobox()
        {
            this.cboxPayees.Items.Clear();
            this.cboxPayees.Items.Add("");

            foreach (Payee payee in MainWindow.Payees)
            {
                this.cboxPayees.Items.Add(payee.Description);
            }
        }

        /// <summary>
        /// Raises the calendar event here and clears the flag, so the Window_Closing run started by
        /// Close() does not raise it a second time.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            if (this.needCalendarUpdate)
            {
                if (this.CalendarUpdateFromQTransC != null)
                {
                    this.CalendarUpdateFromQTransC.Invoke(this);
                    this.needCalendarUpdate = false;
                }
            }

            this.Close();
        }

        /// <summary>
        /// Narrows name suggestions to transactions of the chosen category and kind, keeping typed
        /// text. Choosing the blank entry at index 0 restores the full list. fromCatMod stays true
        /// throughout, so re-selecting the name here does not trigger a prefill. Afterwards the
        /// transfer controls are shown only for a transfer category that also has a same-named
        /// transfer category of the opposite kind.
        /// </summary>
        private void cmbCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.fromCatMod = true;
            if ((this.cmbCategory.SelectedIndex > 0) && (this.cmbCategory.SelectedValue != null))
            {
                this.IsWeakCat = false;
            }
            else
            {
                this.IsWeakCat = true;
            }

            this.IsWeakCat = false;

            // SelectedIndex is -1 while Items.Clear() in LoadTransCategoriesToComboBox empties the
            // list, and nothing is rebuilt in that case.
            if (this.cmbCategory.SelectedIndex != -1)
            {
                this.LoadTransSubCategoriesToComboBox("");
                if (this.needNameListUpdate)
                {
                    if (this.cmbCategory.SelectedValue != null)
                    {
                        string temp = this.tboxName.Text;
                        this.nameList.Clear();
                        foreach (Transact transact in MainWindow.Transactions)
                        {
                            // Saved transactions hold the category name without the transfer
                            // suffix, so the displayed text is stripped before it is compared.
                            if (transact.Category.ToString() == this.RemoveTransfer(this.cmbCategory.SelectedValue.ToString()))
                            {
                                if ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transact.IE == 0)) || (this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transact.IE == 1)))
                                {
                                    this.nameList.Add(transact.Name);
                                }
                            }
                        }

                        SortedSet<string> distinctNameSet = new SortedSet<string>(this.nameList);

                        if (temp != "")
                        {
                            distinctNameSet.Add(temp);
                        }

                        // Here the set itself becomes the item source, and it already holds the
                        // typed text added above.
                        this.tboxName.ItemsSource = distinctNameSet;

                        if (temp != "")
                        {
                            this.tboxName.SelectedValue = temp;
                        } 
                    }
                }
            }

            // Index 0 is the blank category, so the filtered list is replaced by the unfiltered
            // one.
            if (this.cmbCategory.SelectedIndex == 0)
            {
                this.LoadNameListInitial();
            }

            this.fromCatMod = false;

            if (this.IsTransferCategorySelected() && this.HaveOppositeTransferCategory()) //income or expense Transfer category selected
            {
                this.cboxTransfer.Visibility = Visibility.Visible;
                this.cboxAccountsTo.Visibility = Visibility.Visible;
                this.LoadAccounts2ToCombobox();
            }
            else
            {
                //income or expense NOT Transfer category selected
                this.cboxTransfer.Visibility = Visibility.Hidden;
                this.cboxAccountsTo.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Narrows suggestions further to transactions that match the selected category, kind and
        /// subcategory, keeping typed text. Nothing is rebuilt while no category is selected.
        /// Selecting the blank subcategory at index 0 filters for transactions whose SubCategory is
        /// "", rather than restoring the category-wide list.
        /// </summary>
        private void cmbSubcategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.IsWeakSubCat = false;
            if ((this.cmbSubcategory.SelectedIndex > 0) && (this.cmbSubcategory.SelectedValue != null))
            {
                this.IsWeakSubCat = false;
            }
            else
            {
                this.IsWeakSubCat = true;
            }

            if (this.cmbSubcategory.SelectedIndex != -1)
            {
                if (this.needNameListUpdate)
                {
                    if (this.cmbSubcategory.SelectedValue != null)
                    {
                        if (this.cmbCategory.SelectedValue != null)
                        {
                            string temp = this.tboxName.Text;

                            this.nameList.Clear();
                            foreach (Transact transact in MainWindow.Transactions)
                            {
                                if (transact.Category.ToString() == this.RemoveTransfer(this.cmbCategory.SelectedValue.ToString()))
                                {
                                    if ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transact.IE == 0)) || (this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transact.IE == 1)))
                                    {
                                        // Subcategories are stored and shown under the same plain
                                        // name, so no transfer suffix handling is needed here.
                                        if (transact.SubCategory.ToString() == this.cmbSubcategory.SelectedValue.ToString())
                                        {
                                            this.nameList.Add(transact.Name);
                                        }
                                    }
                                }
                            }

                            SortedSet<string> distinctNameSet = new SortedSet<string>(this.nameList);

                            if (temp != "")
                            {
                                distinctNameSet.Add(temp);
                            }

                            this.tboxName.ItemsSource = distinctNameSet;

                            if (temp != "")
                            {
                                this.tboxName.SelectedValue = temp;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds suggestions for the selected category and kind, filtered further by subcategory
        /// when one is selected. Unlike the selection handlers, it neither keeps nor re-selects
        /// typed text. The blank category at index 0 falls back to LoadNameListInitial.
        /// </summary>
        private void cmbCategory_DataChanged()
        {
            if (this.cmbCategory.SelectedIndex != -1)
            {
                if (this.needNameListUpdate)
                {
                    if (this.cmbCategory.SelectedValue != null)
                    {
                        this.nameList.Clear();
                        foreach (Transact transact in MainWindow.Transactions)
                        {
                            if (transact.Category.ToString() == this.RemoveTransfer(this.cmbCategory.SelectedValue.ToString()))
                            {
                                if ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transact.IE == 0)) || (this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transact.IE == 1)))
                                {
                                    if (this.cmbSubcategory.SelectedValue != null)
                                    {
                                        if (transact.SubCategory.ToString() == this.cmbSubcategory.SelectedValue.ToString())
                                        {
                                            this.nameList.Add(transact.Name);

                                        }
                                    }
                                    else
                                    {
                                        this.nameList.Add(transact.Name);
                                    }
                                }
                            }
                        }

                        // The set becomes the item source directly, so names stay sorted and
                        // distinct.
                        SortedSet<string> distinctNameSet = new SortedSet<string>(this.nameList);

                        this.tboxName.ItemsSource = distinctNameSet;
                    }
                }
            }

            if (this.cmbCategory.SelectedIndex == 0)
            {
                this.LoadNameListInitial();
            }
        }

        /// <summary>
        /// Switching kind reloads categories of the new kind, empties the subcategories and
        /// rebuilds names for the new kind while keeping typed text. The null check covers the
        /// Checked event firing while InitializeComponent is still building the window, before
        /// cmbCategory is assigned; the flags below are reset even then.
        /// </summary>
        private void rdbExpense_Checked(object sender, RoutedEventArgs e)
        {
            if (this.cmbCategory != null)
            {
                this.LoadTransCategoriesToComboBox();
                this.cmbSubcategory.SelectedItem = null;
                this.cmbSubcategory.Items.Clear();


                // The typed name is saved before the list is replaced, and is added back and
                // re-selected afterwards.
                string temp = this.tboxName.Text;
                this.nameList.Clear();
                foreach (Transact transact in MainWindow.Transactions)
                {
                    if ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transact.IE == 0)) || (this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transact.IE == 1)))
                    {
                        this.nameList.Add(transact.Name);
                    }
                }

                SortedSet<string> distinctNameSet = new SortedSet<string>(this.nameList);
                this.tboxName.ItemsSource = distinctNameSet;

                if (temp != "")
                {
                    distinctNameSet.Add(temp);
                }

                this.tboxName.ItemsSource = new List<string>(distinctNameSet);

                if (temp != "")
                {
                    this.tboxName.SelectedValue = temp;
                }

            }

            // Category and subcategory were just cleared, so both are open to prefill again.
            this.IsWeakCat = true;
            this.IsWeakSubCat = true;

        }

        /// <summary>
        /// Same steps as rdbExpense_Checked for the income button; the shared filter reads
        /// whichever button is now checked.
        /// </summary>
        private void rdbIncome_Checked(object sender, RoutedEventArgs e)
        {
            if (this.cmbCategory != null)
            {
                this.LoadTransCategoriesToComboBox();
                this.cmbSubcategory.SelectedItem = null;
                this.cmbSubcategory.Items.Clear();


                string temp = this.tboxName.Text;
                this.nameList.Clear();
                foreach (Transact transact in MainWindow.Transactions)
                {
                    if ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transact.IE == 0))
                        || (this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transact.IE == 1)))
                    {
                        this.nameList.Add(transact.Name);
                    }
                }

                SortedSet<string> distinctNameSet = new SortedSet<string>(this.nameList);
                this.tboxName.ItemsSource = distinctNameSet;

                if (temp != "")
                {
                    distinctNameSet.Add(temp);
                }

                this.tboxName.ItemsSource = new List<string>(distinctNameSet);

                if (temp != "")
                {
                    this.tboxName.SelectedValue = temp;
                }

            }

            this.IsWeakCat = true;
            this.IsWeakSubCat = true;

        }

        /// <summary>
        /// Prefills fields from an earlier transaction of the same name. It runs only when
        /// autocomplete is on and the change did not come from a category rebuild. All transactions
        /// with the selected name and the current kind are collected. The code then looks for one
        /// dated exactly on the window date, then 1, 2, … days earlier; if none is found, it tries
        /// 1, 2, … days later. The first hit fills every field whose IsWeak flag is true.
        /// </summary>
        private void tboxName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.fromCatMod)
            {
                if (MainWindow.AutocompleteInput)
                {
                    bool isFound = false;
                    TimeSpan ts;
                    double lookBackLimit = 0;

                    ObservableCollection<Transact> transForTransName = new ObservableCollection<Transact>();
                    transForTransName.Clear();

                    // bNameChange records that a match was applied; when it stays false, the
                    // still-weak fields are reset after the loops.
                    bool bNameChange = false;

                    // Only the item equal to the selected value is acted on, and the loop stops
                    // once a match has been applied.
                    foreach (string name in this.tboxName.Items)
                    {
                        if (this.tboxName.SelectedValue != null)
                        {
                            if (name == this.tboxName.SelectedValue.ToString())
                            {
                                foreach (Transact transact in MainWindow.Transactions)
                                {
                                    if (transact.Name == name)
                                    {
                                        if (!(this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transact.IE == 0)) && !(this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transact.IE == 1)))
                                        {
                                            continue;
                                        }
                                        // Inserting at the front reverses the order, so when two
                                        // transactions share a date, the one later in
                                        // MainWindow.Transactions is found first.
                                        transForTransName.Insert(0, transact);
                                        // lookBackLimit ends as the largest positive day gap to
                                        // any match. Example: window date the 10th, matches on the
                                        // 7th and the 3rd give gaps 3 and 7, so the backward loop
                                        // may run up to i = 7 and finds the 7th at i = 3.
                                        ts = this.transEditWinDate - transact.Date;
                                        if (ts.TotalDays > lookBackLimit)
                                        {
                                            lookBackLimit = ts.TotalDays;
                                        }
                                    }
                                }

                                // Dates are compared as full DateTime values, so a match needs the
                                // same time of day as transEditWinDate minus i days. The loop is
                                // capped by both LookingBackDayForPrefilling and lookBackLimit.
                                for (int i = 0; i < MainWindow.LookingBackDayForPrefilling; i++)
                                {
                                    if (i > lookBackLimit)
                                    {
                                        break;
                                    }
                                    // transact date = selected date - i day
                                    foreach (Transact transact2 in transForTransName)
                                    {
                                        if (transact2.Date == this.transEditWinDate.AddDays(-1 * i))
                                        {
                                            this.needNameListUpdate = false;
                                            bNameChange = true;

                                            if (this.IsWeakPrice)
                                            {
                                                // Assigning the value can run
                                                // tboxPrice_ValueChanged, which marks the price as
                                                // user-set; setting the flag back keeps a prefilled
                                                // price replaceable by the next name chosen.
                                                this.tboxPrice.Value = transact2.Price;
                                                this.IsWeakPrice = true;
                                            }

                                            if (this.IsWeakCat)
                                            {
                                                // The category is selected by its display text, so
                                                // AddTransfer restores the suffix for a transfer
                                                // category of the current kind. The subcategory list
                                                // is then loaded from the stored name before the
                                                // subcategory is chosen.
                                                this.cmbCategory.SelectedValue = AddTransfer(transact2.Category);
                                                this.LoadTransSubCategoriesToComboBox(transact2.Category);
                                                this.IsWeakCat = true;
                                                // Reloading the subcategory list can run
                                                // cmbSubcategory_SelectionChanged and change the
                                                // flag; forcing it true lets the stored subcategory
                                                // be written next.
                                                this.IsWeakSubCat = true;
                                            }

                                            if (this.IsWeakSubCat)
                                            {
                                                this.cmbSubcategory.SelectedValue = transact2.SubCategory;
                                                this.IsWeakSubCat = true;
                                            }

                                            if (this.IsWeakAccount)
                                            {
                                                this.cboxAccounts.SelectedValue = transact2.Account;
                                                this.IsWeakAccount = true;
                                            }

                                            if (this.IsWeakPayee)
                                            {
                                                this.cboxPayees.SelectedValue = transact2.Payee;
                                                this.IsWeakPayee = true;
                                            }

                                            if (this.IsWeakNote)
                                            {
                                                this.tboxNote.Text = transact2.Note;
                                                this.IsWeakNote = true;
                                            }

                                            isFound = true;
                                            // Restored before leaving, so later manual category
                                            // choices rebuild the name list again.
                                            this.needNameListUpdate = true;
                                            break;
                                        }
                                    }
                                    if (isFound)
                                    {
                                        break;
                                    }
                                }

                                if (isFound == false)
                                {
                                    // Starts at 1 because the backward loop checks day 0 first
                                    // when its limit is at least 1. Unlike that loop, this one is
                                    // not capped by lookBackLimit.
                                    for (int i = 1; i < MainWindow.LookingForwardDayForPrefilling; i++)
                                    {
                                        foreach (Transact transact2 in transForTransName)
                                        {
                                            if (transact2.Date == this.transEditWinDate.AddDays(+1 * i))
                                            {
                                                this.needNameListUpdate = false;
                                                bNameChange = true;

                                                if (this.IsWeakPrice)
                                                {
                                                    this.tboxPrice.Value = transact2.Price;
                                                    this.IsWeakPrice = true;
                                                }

                                                if (this.IsWeakCat)
                                                {
                                                    // Same field-by-field prefill as the backward
                                                    // search, using the later-dated match.
                                                    this.cmbCategory.SelectedValue = this.AddTransfer(transact2.Category);
                                                    this.LoadTransSubCategoriesToComboBox(transact2.Category);
                                                    this.IsWeakCat = true;
                                                    this.IsWeakSubCat = true;
                                                }

                                                if (this.IsWeakSubCat)
                                                {
                                                    this.cmbSubcategory.SelectedValue = transact2.SubCategory;
                                                    this.IsWeakSubCat = true;
                                                }

                                                if (this.IsWeakAccount)
                                                {
                                                    this.cboxAccounts.SelectedValue = transact2.Account;
                                                    this.IsWeakAccount = true;
                                                }

                                                if (this.IsWeakPayee)
                                                {
                                                    this.cboxPayees.SelectedValue = transact2.Payee;
                                                    this.IsWeakPayee = true;
                                                }

                                                if (this.IsWeakNote)
                                                {
                                                    this.tboxNote.Text = transact2.Note;
                                                    this.IsWeakNote = true;
                                                }

                                                isFound = true;
                                                this.needNameListUpdate = true;
                                                break;
                                            }
                                        }

                                        if (isFound)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (isFound)
                        {
                            break;
                        }
                    }

                    // A name with no match in range resets every still-weak field to blank or
                    // index 0, so values prefilled for an earlier name do not carry over to this
                    // one; fields the user set are kept.
                    if (!bNameChange && this.tboxName.Text != "")
                    {
                        this.needNameListUpdate = false;

                        if (this.IsWeakCat)
                        {
                            this.cmbCategory.SelectedIndex = 0;
                            this.IsWeakCat = true;
                        }

                        if (this.IsWeakSubCat)
                        {
                            this.cmbSubcategory.SelectedIndex = 0;
                            this.IsWeakSubCat = true;
                        }

                        if (this.IsWeakAccount)
                        {
                            this.cboxAccounts.SelectedIndex = 0;
                            this.IsWeakAccount = true;
                        }

                        if (this.IsWeakPayee)
                        {
                            this.cboxPayees.SelectedIndex = 0;
                            this.IsWeakPayee = true;
                        }

                        if (this.IsWeakPrice)
                        {
                            // Null clears the price, and tboxPrice_ValueChanged treats a null
                            // value as weak.
                            this.tboxPrice.Value = null;
                            this.IsWeakPrice = true;
                        }

                        if (this.IsWeakNote)
                        {
                            this.tboxNote.Text = "";
                            this.IsWeakNote = true;
                        }

                        this.needNameListUpdate = true;
                    }

                    // An emptied name box gets the full suggestion list back.
                    if (this.tboxName.Text == "")
                    {
                        this.LoadNameListInitial();
                    }
                }
            }
        }

        /// <summary>
        /// Validates and appends the new transaction. Name and price must be non-blank and the
        /// price must parse as a decimal; otherwise a warning appears and MainWindow.SaveAndAnother
        /// is cleared. The add goes through only while the transaction count is below
        /// MainWindow.transactionsInTrial or MainWindow.activatedOK is set; otherwise needActivate
        /// makes the limit message appear at the end.
        /// </summary>
        private void btnSaveTransaction_Click(object sender, RoutedEventArgs e)
        {
            // Attachments and links are copied from MainWindow's shared lists into new collections
            // for this transaction.
            ObservableCollection<AttachedFile> attachments = new ObservableCollection<AttachedFile>();
            attachments.Clear();
            ObservableCollection<Links> _links = new ObservableCollection<Links>();
            _links.Clear();

            foreach (AttachedFile file in MainWindow.Attachments_local)
            {
                attachments.Add(file);
            }

            foreach (Links link in MainWindow.Links_local)
            {
                _links.Add(link);
            }

            // English defaults, replaced below by MainWindow.Lang entries when those keys exist.
            string s001 = "Incorrect number in 'Price/Amount' field";
            string s002 = "Please fill the 'Name' and 'Price/Amount' fields.";
            string s003 = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
            string s00W = "Warning";

            string text001 = "";
            string text002 = "";
            string text003 = "";
            string textW = "";

            if (MainWindow.Lang.TryGetValue("2313", out text001))
            {
                s001 = text001;
            }

            if (MainWindow.Lang.TryGetValue("2314", out text002))
            {
                s002 = text002;
            }

            if (MainWindow.Lang.TryGetValue("1815", out text003))
            {
                s003 = text003;
            }

            if (MainWindow.Lang.TryGetValue("9800", out textW))
            {
                s00W = textW;
            }

            if (!string.IsNullOrWhiteSpace(this.tboxName.Text) && !string.IsNullOrWhiteSpace(this.tboxPrice.Text))
            {
                // Cleared at the start of a valid attempt so that a refusal from an earlier
                // attempt does not show the limit message again.
                this.needActivate = false;

                decimal num;
                // TryParse uses the current culture, so the accepted decimal separator follows
                // system settings; text such as "abc" fails and shows the number warning.
                bool isNum = decimal.TryParse(this.tboxPrice.Text, out num);
                if (isNum)
                {
                    string cat = "";
                    string _subcat = "";
                    string acc = "";
                    string accTo = "";
                    string payee = "";
                    byte IE = 0;
                    byte IETo = 0;


                    // Blank combo entries give "", and an unselected combo leaves the default "",
                    // so an empty field is saved as an empty string either way.
                    if (this.cmbCategory.SelectedValue != null)
                    {
                        cat = this.RemoveTransfer(this.cmbCategory.SelectedValue.ToString());
                    }

                    if (this.cmbSubcategory.SelectedValue != null)
                    {
                        _subcat = this.cmbSubcategory.SelectedValue.ToString();
                    }

                    if (this.cboxAccounts.SelectedValue != null)
                    {
                        acc = this.cboxAccounts.SelectedValue.ToString();
                    }

                    // accTo is read even when no transfer is made; only the mirror entry uses it.
                    if (this.cboxAccountsTo.SelectedValue != null)
                    {
                        accTo = this.cboxAccountsTo.SelectedValue.ToString();
                    }


                    if (this.cboxPayees.SelectedValue != null)
                    {
                        payee = this.cboxPayees.SelectedValue.ToString();
                    }

                    // IETo is always the opposite kind of IE and is used only for the mirror
                    // transfer entry.
                    if (this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value)
                    {
                        IE = 1;
                        IETo = 0;
                    }

                    if (this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value)
                    {
                        IE = 0;
                        IETo = 1;
                    }

                        this.needCalendarUpdate = true;

                        // Example: with transactionsInTrial at 50 and 50 transactions stored, 50 <
                        // 50 fails, so nothing is added unless activatedOK is set.
                        if (MainWindow.Transactions.Count < MainWindow.transactionsInTrial || MainWindow.activatedOK)
                        {
                            // Convert.ToDateTime on an empty picker returns DateTime.MinValue. The
                            // string from BoolToString2 packs the void flag and then the show
                            // flag; for example, "10" means only imgVoidC is visible.
                            MainWindow.Transactions.Add(new Transact(IE, this.tboxName.Text, num, Convert.ToDateTime(this.dpDate.SelectedDate), cat, _subcat, acc, this.tboxNote.Text, 0, Convert.ToBoolean(imgReminderC.Visibility == Visibility.Visible), payee, "", BoolToString2(imgVoidC.Visibility == Visibility.Visible, imgShowC.Visibility == Visibility.Visible), "", "", "", attachments, _links));
                            // The mirror entry is added only when the transfer box is both checked
                            // and visible, so a checked box left over from an earlier transfer
                            // category is ignored. The mirror uses the opposite kind and the
                            // target account, with no attachments or links and "" where the first
                            // entry has its flag string.
                            if (this.cboxTransfer.IsChecked.HasValue && this.cboxTransfer.IsChecked.Value && this.cboxTransfer.Visibility == Visibility.Visible)
                            {
                                MainWindow.Transactions.Add(new Transact(IETo, this.tboxName.Text, num, Convert.ToDateTime(this.dpDate.SelectedDate), cat, _subcat, accTo, this.tboxNote.Text, 0, Convert.ToBoolean(imgReminderC.Visibility == Visibility.Visible), payee, "", "", "", "", "", new ObservableCollection<AttachedFile>(), new ObservableCollection<Links>()));
                            }

                            // These MainWindow flags mark unsaved data and changed transactions;
                            // Window_Closing checks IsTransChange to decide whether to raise the
                            // undo events.
                            MainWindow.NeedDocumentSave = true;
                            MainWindow.IsTransChange = true;
                            MainWindow.needUpdate = true;
                            this.Close();
                        }
                        else
                        {
                            this.needActivate = true;
                        }
                }
                else
                {
                    Microsoft.Windows.Controls.MessageBox.Show(s001, s00W, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    MainWindow.SaveAndAnother = false;
                }
            }
            else
            {
                Microsoft.Windows.Controls.MessageBox.Show(s002, s00W, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                MainWindow.SaveAndAnother = false;
            }

            // Checked after the branches, so the limit message appears when the count check
            // refused the save; validation failures have already shown their own message.
            if (needActivate)
            {
                Microsoft.Windows.Controls.MessageBox.Show(s003, s00W, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                MainWindow.SaveAndAnother = false;
            }
        }

        /// <summary>
        /// Stores the width only in the Normal state, so a maximized or minimized size is not
        /// remembered. Removing the key first lets Add succeed when a width was already stored.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                MainWindow.winSizes.Remove(this.WinName + "W");
                MainWindow.winSizes.Add(this.WinName + "W", this.ActualWidth);
            }

            if (this.needCalendarUpdate)
            {
                // The short-key flag on MainWindow is raised whenever a save was attempted and
                // Close_Click has not already cleared needCalendarUpdate.
                MainWindow.needCalendarUpdateQTransByShortKey = true;
                if (this.CalendarUpdateFromQTransC != null)
                {
                    this.CalendarUpdateFromQTransC.Invoke(this);
                    this.needCalendarUpdate = false;
                }
            }

            // Both undo events go out whenever MainWindow.IsTransChange is set, whether or not
            // this window made the change.
            if (MainWindow.IsTransChange)
            {
                if (this.UndoUpdateFromQTransC != null)
                {
                    this.UndoUpdateFromQTransC.Invoke(this);
                }

                if (this.UndoUpdateFromQTransS != null)
                {
                    this.UndoUpdateFromQTransS.Invoke(this);
                }
            }
        }


        /// <summary>
        /// Index 0 is the blank account, so only a real account stops prefill from overwriting the
        /// choice. With the transfer box checked, the target list is rebuilt without the new source
        /// account and the previous target is re-selected; if that target is now the source, it is
        /// not in the list and the selection is lost.
        /// </summary>
        private void cboxAccounts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.IsWeakAccount = false;
            if (this.cboxAccounts.SelectedIndex == 0)
            {
                this.IsWeakAccount = true;
            }
            else
            {
                this.IsWeakAccount = false;
            }

            if (this.cboxTransfer.IsChecked.HasValue && this.cboxTransfer.IsChecked.Value)
            {
                string tempAccounts2 = "";
                if (this.cboxAccountsTo.SelectedValue != null)
                {
                    // The previous target is captured before LoadAccounts2ToCombobox clears the
                    // items.
                    tempAccounts2 = this.cboxAccountsTo.SelectedItem.ToString();
                }
                LoadAccounts2ToCombobox();
                this.cboxAccountsTo.SelectedValue = tempAccounts2;
            }
        }

        /// <summary>
        /// Same rule as for accounts: the blank payee at index 0 stays open to prefill, and any
        /// other payee is kept.
        /// </summary>
        private void cboxPayees_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.IsWeakPayee = false;
            if (this.cboxPayees.SelectedIndex == 0)
            {
                this.IsWeakPayee = true;
            }
            else
            {
                this.IsWeakPayee = false;
            }
        }

        /// <summary>
        /// Any price value, including 0, counts as user-set; only a cleared (null) value reopens
        /// the price to prefill.
        /// </summary>
        private void tboxPrice_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.IsWeakPrice = false;
            if (!this.tboxPrice.Value.HasValue)
            {
                this.IsWeakPrice = true;
            }
            else
            {
                this.IsWeakPrice = false;
            }

        }

        /// <summary>
        /// Only a truly empty note is weak; a note of spaces counts as user text.
        /// </summary>
        private void tboxNote_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.IsWeakNote = false;
            if (this.tboxNote.Text == Convert.ToString(""))
            {
                this.IsWeakNote = true;
            }
            else
            {
                this.IsWeakNote = false;
            }
        }

        /// <summary>
        /// Escape closes the window, except while the price calculator popup is open.
        /// </summary>
        private void tboxPrice_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!tboxPrice.IsOpen && e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Returns originalName with " (Transfer)" appended when a category of that name and of the
        /// current kind is numbered above 10000; otherwise it is returned unchanged. Example:
        /// stored "Savings" for such a category gives "Savings (Transfer)", which matches the text
        /// LoadTransCategoriesToComboBox shows.
        /// </summary>
        public string AddTransfer(string originalName)
        {
            string testTransfer = "";
            testTransfer = originalName;

            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (transCat.Name == originalName)
                {
                    if ((this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transCat.CategoryType == 1)) || ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transCat.CategoryType == 0))))
                    {
                        if (transCat.Number > 10000)
                        {
                            testTransfer = originalName + " (Transfer)";
                        }
                    }
                }
            }

            return testTransfer;
        }

        /// <summary>
        /// Strips the last 11 characters, the length of " (Transfer)", when the remaining text
        /// names a transfer category of the current kind. Names of 11 characters or fewer are
        /// returned unchanged. Example: "Savings (Transfer)" becomes "Savings", and "Food" stays
        /// "Food". Only the remaining name is checked, not the suffix text.
        /// </summary>
        public string RemoveTransfer(string originalName)
        {
            string result = "";
            result = originalName;

            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (originalName.Length > 11)
                {
                    if (transCat.Name == originalName.Substring(0, originalName.Length - 11))
                    {
                        if ((this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transCat.CategoryType == 1)) || ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transCat.CategoryType == 0))))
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
        /// True when the selected text minus its last 11 characters names any category numbered
        /// above 10000, of either kind; the loop stops at the first such category.
        /// </summary>
        public bool IsTransferCategorySelected()
        {
            bool result = false;

            if (this.cmbCategory.SelectedItem != null)
            {
                foreach (TransCat transCat in MainWindow.TransCategories)
                {
                    if (this.cmbCategory.SelectedItem.ToString().Length > 11)
                    {
                        if (transCat.Name == this.cmbCategory.SelectedItem.ToString().Substring(0, this.cmbCategory.SelectedItem.ToString().Length - 11))
                        {
                            if (transCat.Number > 10000)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True when a transfer category with the selected base name exists on the other side: an
        /// income one while expense is chosen, or the reverse. The transfer controls appear only
        /// when this and IsTransferCategorySelected both hold, so a transfer needs matching
        /// categories of both kinds.
        /// </summary>
        public bool HaveOppositeTransferCategory()
        {
            bool result = false;

            if (this.cmbCategory.SelectedItem != null)
            {
                foreach (TransCat transCat in MainWindow.TransCategories)
                {
                    if (transCat.Name == this.RemoveTransfer(this.cmbCategory.SelectedItem.ToString()))
                    {
                        if ((this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value && (transCat.CategoryType == 0)) || ((this.rdbIncome.IsChecked.HasValue && this.rdbIncome.IsChecked.Value && (transCat.CategoryType == 1))))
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

        /// <summary>
        /// The target list holds every account except the one chosen as source, after a blank
        /// entry. With no source selection at all, only the blank entry is added; with the blank
        /// source, every account is listed.
        /// </summary>
        private void LoadAccounts2ToCombobox()
        {
            this.cboxAccountsTo.Items.Clear();
            this.cboxAccountsTo.Items.Add("");

            foreach (Account account in MainWindow.Accounts)
            {
                if ((this.cboxAccounts.SelectedValue != null) && this.cboxAccounts.SelectedValue.ToString() != account.Name)
                {
                    this.cboxAccountsTo.Items.Add(account.Name);
                }
            }
        }

        /// <summary>
        /// The target combo is usable only while the transfer box is checked, and its list is
        /// rebuilt on each check to match the current source account.
        /// </summary>
        private void cboxTransfer_Checked(object sender, RoutedEventArgs e)
        {
            this.cboxAccountsTo.IsEnabled = true;
            this.LoadAccounts2ToCombobox();
        }

        private void cboxTransfer_Unchecked(object sender, RoutedEventArgs e)
        {
            this.cboxAccountsTo.IsEnabled = false;
        }

        /// <summary>
        /// Opens the category editor modally on the expense (1) or income (0) tab, with its delete
        /// controls and the tiEvent tab disabled and hidden. The current selections are remembered
        /// as display text and restored after the categories are reloaded. A subcategory is
        /// restored only if the category could be re-selected; an entry that no longer exists ends
        /// up unselected.
        /// </summary>
        private void btnEditCat_Click(object sender, RoutedEventArgs e)
        {
            string generalCategory = "";
            string generalSubCategory = "";

            if (this.cmbCategory.SelectedIndex != -1)
            {
                generalCategory = this.cmbCategory.SelectedValue.ToString();
            }

            if (this.cmbSubcategory.SelectedIndex != -1)
            {
                generalSubCategory = this.cmbSubcategory.SelectedValue.ToString();
            }

            EditCatC editCatC = new EditCatC();
            double wW = 0;

            // Widths and heights stored under WinName plus "W" and "H" are applied before the
            // dialog is shown; a missing key leaves the editor's own size.
            if (MainWindow.winSizes.TryGetValue(editCatC.WinName + "W", out wW))
            {
                editCatC.Width = wW;
            }

            if (MainWindow.winSizes.TryGetValue(editCatC.WinName + "H", out wW))
            {
                editCatC.Height = wW;
            }

            editCatC.EditCatControlIncome.btnDelCat.IsEnabled = false;
            editCatC.EditCatControlIncome.txtDelSubCat.IsEnabled = false;
            editCatC.EditCatControlExpense.btnDelCat.IsEnabled = false;
            editCatC.EditCatControlExpense.txtDelSubCat.IsEnabled = false;
            editCatC.ExpOrIncTab = (this.rdbExpense.IsChecked.HasValue && this.rdbExpense.IsChecked.Value) ? 1 : 0;
            editCatC.tiEvent.IsEnabled = false;
            editCatC.EditCatControlIncome.btnDelCat.Visibility = Visibility.Hidden;
            editCatC.EditCatControlIncome.txtDelSubCat.Visibility = Visibility.Hidden;
            editCatC.EditCatControlExpense.btnDelCat.Visibility = Visibility.Hidden;
            editCatC.EditCatControlExpense.txtDelSubCat.Visibility = Visibility.Hidden;
            editCatC.tiEvent.Visibility = Visibility.Hidden;

            editCatC.Owner = this;
            editCatC.ShowDialog();
            // Reloading clears the selections, which is why the remembered text is applied again
            // below.
            this.LoadTransCategoriesToComboBox();

            if (generalCategory != "")
            {
                this.cmbCategory.SelectedValue = generalCategory;

                if (this.cmbCategory.SelectedIndex != -1)
                {
                    if (generalSubCategory != "")
                    {
                        this.LoadTransSubCategoriesToComboBox(generalCategory);
                        this.cmbSubcategory.SelectedValue = generalSubCategory;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for accounts: the current account is passed to the dialog, deletion is
        /// disabled and hidden, and the previous choice is re-selected after the reload.
        /// </summary>
        private void btnEditAcc_Click(object sender, RoutedEventArgs e)
        {
            AccountsWinC accountsWinC = new AccountsWinC();
            string generalAccount = "";

            if (this.cboxAccounts.SelectedIndex != -1)
            {
                generalAccount = this.cboxAccounts.SelectedValue.ToString();
                accountsWinC.selectedAccount = this.cboxAccounts.SelectedValue.ToString();
            }

            double wW = 0;
            if (MainWindow.winSizes.TryGetValue(accountsWinC.WinName + "W", out wW))
            {
                accountsWinC.Width = wW;
            }

            if (MainWindow.winSizes.TryGetValue(accountsWinC.WinName + "H", out wW))
            {
                accountsWinC.Height = wW;
            }

            accountsWinC.btnDelAcc.IsEnabled = false;
            accountsWinC.btnDelAcc.Visibility = Visibility.Hidden;

            accountsWinC.Owner = this;
            accountsWinC.ShowDialog();
            this.LoadAccountsToCombobox();

            if (generalAccount != "")
            {
                this.cboxAccounts.SelectedValue = generalAccount;
            }
        }

        private void btnEditPayee_Click(object sender, RoutedEventArgs e)
        {
            PayeeWinC payeeWinC = new PayeeWinC();
            string generalPayee = "";

            if (this.cboxPayees.SelectedIndex != -1)
            {
                generalPayee = this.cboxPayees.SelectedValue.ToString();
                payeeWinC.selectedPayee = this.cboxPayees.SelectedValue.ToString();
            }

            double wW = 0;
            if (MainWindow.winSizes.TryGetValue(payeeWinC.WinName + "W", out wW))
            {
                payeeWinC.Width = wW;
            }

            if (MainWindow.winSizes.TryGetValue(payeeWinC.WinName + "H", out wW))
            {
                payeeWinC.Height = wW;
            }

            payeeWinC.btnDelAcc.IsEnabled = false;
            payeeWinC.btnDelAcc.Visibility = Visibility.Hidden;

            payeeWinC.Owner = this;
            payeeWinC.ShowDialog();
            // The dialog's selectedPayee is read back after it closes, so the payee it holds then
            // is the one selected here.
            generalPayee = payeeWinC.selectedPayee;
            this.LoadPayeesToCombobox();

            if (generalPayee != "")
            {
                this.cboxPayees.SelectedValue = generalPayee;
            }
        }

        /// <summary>
        /// SystemKey carries the key when it arrives as a system key, as with Alt held. Alt+minus
        /// shrinks the window by a factor of 1.1; for example, 550 by 440 becomes 500 by 400.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }

        /// <summary>
        /// SaveAndAnother is set before saving, and every failing path in btnSaveTransaction_Click
        /// clears it again.
        /// </summary>
        private void mmAnother_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.SaveAndAnother = true;
            this.btnSaveTransaction_Click(this, null);
        }

        /// <summary>
        /// Enter in the name box saves at once; the save handler does not read its event arguments,
        /// so null is passed.
        /// </summary>
        private void tboxName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.btnSaveTransaction_Click(this, null);
            }
        }

        private void tboxNote_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Enter saves only while the calculator popup is closed. While it is closed, the
        /// arithmetic keys also open the popup, seeded with the current value as its display text.
        /// </summary>
        private void tboxPrice_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            if (!tboxPrice.IsOpen && e.Key == Key.Enter)
            {
                this.btnSaveTransaction_Click(this, null);

            }

            if (!tboxPrice.IsOpen)
            {
                if (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract)
                {
                    tboxPrice.IsOpen = true;
                    tboxPrice.DisplayText = this.tboxPrice.Value.ToString();
                }
            }
        }

        private void btnEditCat2_Click(object sender, RoutedEventArgs e)
        {
            this.btnEditCat_Click(this, null);
        }

        private void miAAdd_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miAEdit_Click(object sender, RoutedEventArgs e)
        {
        }

        #region Attachment

        private void LoadAttachments()
        {
        }

        private void miA01_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miA02_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miA03_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miA04_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miA05_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miA06_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miA07_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miA08_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miA09_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miA10_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
        #region Links

        private void sbtnAttachments_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miLAdd_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miLEdit_Click(object sender, RoutedEventArgs e)
        {
        }

        private void LoadLinks()
        {
        }

        private void miL01_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miL02_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miL03_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miL04_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miL05_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miL06_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miL07_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miL08_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miL09_Click(object sender, RoutedEventArgs e)
        {
        }

        private void miL10_Click(object sender, RoutedEventArgs e)
        {
        }

        private void sbtnLinks_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        private void SortingAttachments()
        {
        }

        private void SortingLinks()
        {
        }

        /// <summary>
        /// Each toggle is a pair of images, C and G, with one of them visible at a time, and
        /// clicking either image swaps them. The save reads the C image's visibility as the flag;
        /// for this pair it is the reminder argument of the new transaction.
        /// </summary>
        private void imgReminderC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.imgReminderC.Visibility == Visibility.Visible)
            {
                this.imgReminderC.Visibility = Visibility.Hidden;
                this.imgReminderG.Visibility = Visibility.Visible;
            }
            else
            {
                this.imgReminderC.Visibility = Visibility.Visible;
                this.imgReminderG.Visibility = Visibility.Hidden;
            }
        }

        private void imgReminderG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.imgReminderC.Visibility == Visibility.Visible)
            {
                this.imgReminderC.Visibility = Visibility.Hidden;
                this.imgReminderG.Visibility = Visibility.Visible;
            }
            else
            {
                this.imgReminderC.Visibility = Visibility.Visible;
                this.imgReminderG.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Void pair: a visible imgVoidC becomes the first character of the flag string built by
        /// BoolToString2.
        /// </summary>
        private void imgVoidC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.imgVoidC.Visibility == Visibility.Visible)
            {
                this.imgVoidC.Visibility = Visibility.Hidden;
                this.imgVoidG.Visibility = Visibility.Visible;
            }
            else
            {
                this.imgVoidC.Visibility = Visibility.Visible;
                this.imgVoidG.Visibility = Visibility.Hidden;
            }
        }

        private void imgVoidG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.imgVoidC.Visibility == Visibility.Visible)
            {
                this.imgVoidC.Visibility = Visibility.Hidden;
                this.imgVoidG.Visibility = Visibility.Visible;
            }
            else
            {
                this.imgVoidC.Visibility = Visibility.Visible;
                this.imgVoidG.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Show pair: a visible imgShowC becomes the second character of the flag string built by
        /// BoolToString2.
        /// </summary>
        private void imgShowC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.imgShowC.Visibility == Visibility.Visible)
            {
                this.imgShowC.Visibility = Visibility.Hidden;
                this.imgShowG.Visibility = Visibility.Visible;
            }
            else
            {
                this.imgShowC.Visibility = Visibility.Visible;
                this.imgShowG.Visibility = Visibility.Hidden;
            }
        }

        private void imgShowG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.imgShowC.Visibility == Visibility.Visible)
            {
                this.imgShowC.Visibility = Visibility.Hidden;
                this.imgShowG.Visibility = Visibility.Visible;
            }
            else
            {
                this.imgShowC.Visibility = Visibility.Visible;
                this.imgShowG.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Encodes two flags as a two-character string of 0s and 1s, b1 first: (true, false) gives
        /// "10" and (false, true) gives "01".
        /// </summary>
        private string BoolToString2(bool b1, bool b2)
        {
            string result = b1 ? "1" : "0";
            result += b2 ? "1" : "0";
            return result;
        }
    }
}
