/*
 * Edits a single transaction kept in RecWindowS.BTrans inside a dialog window. On load it applies
 * localized captions from MainWindow.Lang and fills the name suggestions and the category, account
 * and payee lists from MainWindow's shared collections. When BTrans holds exactly one entry, it
 * copies that entry into the fields. Picking a known name can prefill other fields from a past or
 * upcoming transaction of that name, but only fields whose IsWeak flag says the user has not set
 * them. Saving checks name and price, replaces BTrans with one new Transact, raises flags on
 * RecWindowS for the caller, then closes the window.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Interop;

namespace obbevan
{
    public partial class BaseTransWinforRecC : Window
    {

        /// <summary>
        /// When true, saving leaves RecWindowS.needSaveBase untouched and the transfer option can
        /// be offered; when false, saving sets needSaveBase.
        /// </summary>
        public bool createRec = false;

        /// <summary>
        /// Prefix for keys in MainWindow.winSizes; the closing handler stores the width under this
        /// name plus "W".
        /// </summary>
        public string WinName = "BaseTransWinforRecC";

        /// <summary>
        /// Working buffer of transaction names; each rebuild clears it, then a SortedSet made from
        /// it gives the sorted, duplicate-free suggestions for tboxName.
        /// </summary>
        private List<string> nameList = new List<string>();
        /// <summary>
        /// True only while cmbCategory_SelectionChanged runs, so name box selection events raised
        /// by replacing its items do not start prefilling.
        /// </summary>
        private bool fromCatMod = false;
        /// <summary>
        /// Each IsWeak flag is true while its field is empty or was filled by prefilling rather
        /// than by the user. Prefilling only overwrites fields whose flag is true, and the field's
        /// change handler sets the flag false once the field holds a user value.
        /// </summary>
        private bool IsWeakCat = true;
        private bool IsWeakSubCat = true;
        private bool IsWeakAccount = true;
        private bool IsWeakPayee = true;
        private bool IsWeakPrice = true;
        private bool IsWeakNote = true;
        /// <summary>
        /// Cleared while prefilling sets the category and subcategory, so their selection handlers
        /// do not rebuild the name suggestions mid-fill; set back to true afterwards.
        /// </summary>
        private bool needNameListUpdate = true;

        public BaseTransWinforRecC()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Attachments_local and Links_local on MainWindow are shared static collections;
            // clearing them here drops anything left by an earlier window before the current
            // entry's items are copied in.
            MainWindow.Attachments_local.Clear();
            MainWindow.Links_local.Clear();

            // Each caption is replaced only when its key is found in MainWindow.Lang, so a missing
            // key keeps the text defined in the markup.
            string text = "";
            if (MainWindow.Lang.TryGetValue("1300", out text)) { tblockWinTitle.Text = text; }
            if (MainWindow.Lang.TryGetValue("9901", out text)) { rdbExpense.Content = text; }
            if (MainWindow.Lang.TryGetValue("9902", out text)) { rdbIncome.Content = text; }
            if (MainWindow.Lang.TryGetValue("9903", out text)) { tblockCat.Text = text; }
            if (MainWindow.Lang.TryGetValue("9904", out text)) { tblockSubcat.Text = text; }
            if (MainWindow.Lang.TryGetValue("9900", out text)) { tblockName.Text = text; }
            if (MainWindow.Lang.TryGetValue("9905", out text)) { tblockAcc.Text = text; }
            if (MainWindow.Lang.TryGetValue("9926", out text)) { tblockPayee.Text = text; }
            if (MainWindow.Lang.TryGetValue("9906", out text)) { tblockPrice.Text = text; }
            if (MainWindow.Lang.TryGetValue("9907", out text)) { tblockNotes.Text = text; }
            if (MainWindow.Lang.TryGetValue("0105", out text)) { tblockOKBtn.Text = text; }
            if (MainWindow.Lang.TryGetValue("0104", out text)) { tblockCancelBtn.Text = text; }
            // The transfer checkbox caption gets a trailing space; headers of menu items that open
            // a dialog get three dots.
            if (MainWindow.Lang.TryGetValue("2330", out text)) { cboxTransfer.Content = text + ' '; }
            if (MainWindow.Lang.TryGetValue("2501", out text)) { miAAdd.Header = text + "..."; }
            if (MainWindow.Lang.TryGetValue("2503", out text)) { miAEdit.Header = text + "..."; }
            if (MainWindow.Lang.TryGetValue("2521", out text)) { miLAdd.Header = text + "..."; }
            if (MainWindow.Lang.TryGetValue("2523", out text)) { miLEdit.Header = text + "..."; }
            if (MainWindow.Lang.TryGetValue("2524", out text)) { sbtnLinks.ToolTip = text; }
            if (MainWindow.Lang.TryGetValue("2500", out text)) { sbtnAttachments.ToolTip = text; }
            if (MainWindow.Lang.TryGetValue("2340", out text)) { imgVoidC.ToolTip = text; }
            if (MainWindow.Lang.TryGetValue("2341", out text)) { imgVoidG.ToolTip = text; }
            if (MainWindow.Lang.TryGetValue("2342", out text)) { imgShowC.ToolTip = text; }
            if (MainWindow.Lang.TryGetValue("2343", out text)) { imgShowG.ToolTip = text; }

            LoadNameListInitial();
            // This runs after the captions and name list, and its last step disables the save
            // button, so the window opens with saving disabled until the user changes something.
            LoadTransactionDetails();

            // Both buttons stay hidden whether or not the entry carries attachments or links.
            sbtnLinks.Visibility = Visibility.Collapsed;
            sbtnAttachments.Visibility = Visibility.Collapsed;


            tboxName.Focus();
        }

        /// <summary>
        /// Rebuilds the name suggestions from every transaction whose IE matches the checked radio
        /// button (0 for income, 1 for expense), sorted and without duplicates. Text already typed
        /// is added to the set and reselected so it survives the rebuild; for names Rent, Food,
        /// Rent and typed Gym the list becomes Food, Gym, Rent.
        /// </summary>
        private void LoadNameListInitial()
        {
            string temp_text = tboxName.Text;

            nameList.Clear();
            foreach (Transact t in MainWindow.Transactions)
            {
                // If neither radio button is checked, neither filter applies and every name is
                // kept.
                if (rdbIncome.IsChecked == true && t.IE != 0) continue;
                if (rdbExpense.IsChecked == true && t.IE != 1) continue;

                nameList.Add(t.Name);
            }
            // SortedSet drops duplicate names and orders them with the default string comparer.
            SortedSet<string> set1 = new SortedSet<string>(nameList);
            tboxName.ItemsSource = set1;

            if (temp_text != "") set1.Add(temp_text);

            tboxName.ItemsSource = new List<string>(set1);

            if (temp_text != "") tboxName.SelectedValue = temp_text;
        }

        /// <summary>
        /// Fills the form from RecWindowS.BTrans when it holds exactly one transaction; with zero
        /// or several it only loads the lists and sets the price to 0. IE 0 checks income and IE 1
        /// checks expense; any other value leaves the radios as they are.
        /// </summary>
        private void LoadTransactionDetails()
        {
            MainWindow.Attachments_local.Clear();
            MainWindow.Links_local.Clear();

            if (RecWindowS.BTrans.Count == 1)
            {
                switch (RecWindowS.BTrans[0].IE)
                {
                    case 0:
                        rdbIncome.IsChecked = true;
                        break;
                    case 1:
                        rdbExpense.IsChecked = true;
                        break;
                }

                tboxName.Text = RecWindowS.BTrans[0].Name;

                // Categories are loaded after the radio is set because the list is filtered by
                // income or expense type. The stored name goes through AddTransfer so a transfer
                // category matches its displayed text with the " (Transfer)" suffix.
                LoadTransCategoriesToComboBox();
                cmbCategory.SelectedValue = AddTransfer(RecWindowS.BTrans[0].Category);

                // Subcategories are listed only when a category item is selected; passing the
                // stored name lets a parent match on it as well as on the selected text.
                LoadTransSubCategoriesToComboBox(RecWindowS.BTrans[0].Category);
                cmbSubcategory.SelectedValue = RecWindowS.BTrans[0].SubCategory;

                LoadAccountsToCombobox();
                LoadPayeesToCombobox();

                cboxAccounts.SelectedValue = RecWindowS.BTrans[0].Account;
                cboxPayees.SelectedValue = RecWindowS.BTrans[0].Payee;

                // The price is written as plain text here; it is only checked as a number on save
                // through decimal.TryParse.
                tboxPrice.Text = RecWindowS.BTrans[0].Price.ToString();
                tboxNote.Text = RecWindowS.BTrans[0].Note;

                    // void
                    if (StringToBool(RecWindowS.BTrans[0].StrforBool, 0))
                    {
                        // Flag at position 0 of StrforBool: the colored void image visible means
                        // set and the gray one means clear; saving reads this visibility back.
                        imgVoidC.Visibility = Visibility.Visible;
                        imgVoidG.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        imgVoidC.Visibility = Visibility.Hidden;
                        imgVoidG.Visibility = Visibility.Visible;
                    }

                    // show/hide
                    if (StringToBool(RecWindowS.BTrans[0].StrforBool, 1))
                    {
                        // Flag at position 1 works the same way with the show image pair.
                        imgShowC.Visibility = Visibility.Visible;
                        imgShowG.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        imgShowC.Visibility = Visibility.Hidden;
                        imgShowG.Visibility = Visibility.Visible;
                    }

                // Attachments and links are copied item by item into the shared MainWindow
                // collections; the save handler later copies them again into new collections for
                // the rebuilt transaction.
                if (RecWindowS.BTrans[0].AttachedFiles != null)
                {
                    foreach (AttachedFile f in RecWindowS.BTrans[0].AttachedFiles)
                    {
                        MainWindow.Attachments_local.Add(f);
                    }
                }

                if (RecWindowS.BTrans[0].Links != null)
                {
                    foreach (Links l in RecWindowS.BTrans[0].Links)
                    {
                        MainWindow.Links_local.Add(l);
                    }
                }

                LoadAttachments();
                LoadLinks();
            }
            else
            {
                LoadTransCategoriesToComboBox();
                LoadAccountsToCombobox();
                LoadPayeesToCombobox();

                tboxPrice.Text = "0";
                
            }

            // Filling the fields raises change handlers that enable the save button, so it is
            // disabled last; the first user edit enables it again.
            btnSaveTransaction.IsEnabled = false;
        }

        /// <summary>
        /// Lists top-level categories (Parent 0) of the checked type after a blank entry at index
        /// 0. A category whose Number is above 10000 is a transfer category and is shown with the
        /// suffix " (Transfer)", which RemoveTransfer later strips; for example Savings numbered
        /// 10005 appears as "Savings (Transfer)".
        /// </summary>
        private void LoadTransCategoriesToComboBox()
        {
            cmbCategory.Items.Clear();
            cmbCategory.Items.Add("");

            foreach (TransCat c in MainWindow.TransCategories)
            {
                if (c.Parent == 0)
                {
                    if (rdbExpense.IsChecked == true && c.CategoryType != 1) continue;
                    if (rdbIncome.IsChecked == true && c.CategoryType != (byte)0) continue;

                    if (c.Number <= 10000)
                    {
                        cmbCategory.Items.Add(c.Name);
                    }
                    else
                    {
                        cmbCategory.Items.Add(c.Name + " (Transfer)");
                    }

                }
            }
        }
        /// <summary>
        /// Lists child categories (Parent equal to the parent's Number) of the checked type after a
        /// blank entry. A parent matches when its name equals the selected category text with any
        /// transfer suffix removed, or equals the Category argument; with no category item selected
        /// only the blank entry is added.
        /// </summary>
        private void LoadTransSubCategoriesToComboBox(string Category)
        {
            cmbSubcategory.Items.Clear();
            cmbSubcategory.Items.Add("");
            cmbSubcategory.IsEnabled = true;

            foreach (TransCat c in MainWindow.TransCategories)
            {
                if (cmbCategory.SelectedItem != null)
                {
                    if (c.Name == RemoveTransfer(cmbCategory.SelectedItem.ToString()) || c.Name == Category)
                    {
                        foreach (TransCat cc in MainWindow.TransCategories)
                        {
                            if (cc.Parent == c.Number)
                            {
                                if (rdbExpense.IsChecked == true && cc.CategoryType != 1) continue;
                                if (rdbIncome.IsChecked == true && cc.CategoryType != 0) continue;

                                cmbSubcategory.Items.Add(cc.Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Index 0 of the account and payee lists is always the blank entry, which the selection
        /// handlers treat as no choice.
        /// </summary>
        private void LoadAccountsToCombobox()
        {
            cboxAccounts.Items.Clear();
            cboxAccounts.Items.Add("");

            foreach (Account a in MainWindow.Accounts)
            {
                cboxAccounts.Items.Add(a.Name);
            }
        }
        /// <summary>
        /// Payees are listed and later matched by their Description.
        /// </summary>
        private void LoadPayeesToCombobox()
        {
            cboxPayees.Items.Clear();
            cboxPayees.Items.Add("");

            foreach (Payee a in MainWindow.Payees)
            {
                cboxPayees.Items.Add(a.Description);
            }
        }
        /// <summary>
        /// Switching to expense reloads the type-filtered categories, empties the subcategories and
        /// rebuilds the name suggestions the same way LoadNameListInitial does. The null check
        /// covers a Checked event raised before the category combo box exists.
        /// </summary>
        private void rdbExpense_Checked(object sender, RoutedEventArgs e)
        {
            if (this.cmbCategory != null)
            {
                LoadTransCategoriesToComboBox();

                cmbSubcategory.SelectedItem = null;
                cmbSubcategory.Items.Clear();

                string temp_text = tboxName.Text;

                nameList.Clear();
                foreach (Transact t in MainWindow.Transactions)
                {
                    if (rdbIncome.IsChecked == true && t.IE != 0) continue;
                    if (rdbExpense.IsChecked == true && t.IE != 1) continue;

                    nameList.Add(t.Name);
                }
                SortedSet<string> set1 = new SortedSet<string>(nameList);
                tboxName.ItemsSource = set1;

                if (temp_text != "") set1.Add(temp_text);

                tboxName.ItemsSource = new List<string>(set1);

                if (temp_text != "") tboxName.SelectedValue = temp_text;
            }

            // Category and subcategory become weak again so the next prefill may choose them for
            // the new type.
            IsWeakCat = true;
            IsWeakSubCat = true;

            if (this.btnSaveTransaction != null)
            {
                btnSaveTransaction.IsEnabled = true;
            }
        }
        /// <summary>
        /// Mirror of rdbExpense_Checked for the income type.
        /// </summary>
        private void rdbIncome_Checked(object sender, RoutedEventArgs e)
        {
            if (this.cmbCategory != null)
            {
                LoadTransCategoriesToComboBox();

                cmbSubcategory.SelectedItem = null;
                cmbSubcategory.Items.Clear();

                string temp_text = tboxName.Text;

                nameList.Clear();
                foreach (Transact t in MainWindow.Transactions)
                {
                    if (rdbIncome.IsChecked == true && t.IE != 0) continue;
                    if (rdbExpense.IsChecked == true && t.IE != 1) continue;

                    nameList.Add(t.Name);
                }
                SortedSet<string> set1 = new SortedSet<string>(nameList);
                tboxName.ItemsSource = set1;

                if (temp_text != "") set1.Add(temp_text);

                tboxName.ItemsSource = new List<string>(set1);

                if (temp_text != "") tboxName.SelectedValue = temp_text;
            }

            IsWeakCat = true;
            IsWeakSubCat = true;

            btnSaveTransaction.IsEnabled = true;
            if (this.btnSaveTransaction != null)
            {
                btnSaveTransaction.IsEnabled = true;
            }

        }

        /// <summary>
        /// Returns the display text for a category name: the name plus " (Transfer)" when a
        /// category of that name and of the checked type has Number above 10000, otherwise the name
        /// unchanged. A category with the same name but the other type is skipped.
        /// </summary>
        public string AddTransfer(string originalName)
        {
            string newName = "";
            newName = originalName;

            foreach (TransCat c in MainWindow.TransCategories)
            {
                if (c.Name == originalName)
                {
                    if (rdbExpense.IsChecked == true && c.CategoryType != 1) continue;
                    if (rdbIncome.IsChecked == true && c.CategoryType != 0) continue;

                    if (c.Number > 10000)
                    {
                        newName = originalName + " (Transfer)";
                    }
                }
            }

            return newName;
        }

        /// <summary>
        /// Inverse of AddTransfer: strips the last 11 characters, the length of " (Transfer)", when
        /// the rest names a transfer category of the checked type. "Savings (Transfer)" has 18
        /// characters and becomes "Savings"; text of 11 characters or fewer, or text whose stem is
        /// not such a category, comes back unchanged.
        /// </summary>
        public string RemoveTransfer(string originalName)
        {
            string newName = "";
            newName = originalName;

            foreach (TransCat c in MainWindow.TransCategories)
            {
                if (originalName.Length > 11 && c.Name == originalName.Substring(0, (originalName.Length - 11)))
                {
                    if (rdbExpense.IsChecked == true && c.CategoryType != 1) continue;
                    if (rdbIncome.IsChecked == true && c.CategoryType != 0) continue;

                    if (c.Number > 10000)
                    {
                        newName = originalName.Substring(0, originalName.Length - 11);
                    }
                }
            }

            return newName;
        }

        /// <summary>
        /// True when the selected category text, minus its last 11 characters, names a category
        /// with Number above 10000. Unlike RemoveTransfer, this check ignores the income or expense
        /// type.
        /// </summary>
        public bool IsTransferCategorySelected()
        {
            bool ret = false;

            if (cmbCategory.SelectedItem != null)
            {
                foreach (TransCat c in MainWindow.TransCategories)
                {
                    if (cmbCategory.SelectedItem.ToString().Length > 11 && c.Name == cmbCategory.SelectedItem.ToString().Substring(0, (cmbCategory.SelectedItem.ToString().Length - 11)) && c.Number > 10000)
                    {
                        ret = true;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// True when a transfer category (Number above 10000) exists with the selected category's
        /// name but the opposite type: for a checked expense it looks for type 0, for income type
        /// 1. The transfer option is offered only when both sides of such a pair exist.
        /// </summary>
        public bool HaveOppositeTransferCategory()
        {
            bool ret = false;

            if (cmbCategory.SelectedItem != null)
            {
                foreach (TransCat c in MainWindow.TransCategories)
                {
                    if (c.Name == RemoveTransfer(cmbCategory.SelectedItem.ToString()))
                    {
                        if (rdbExpense.IsChecked == true && c.CategoryType != (byte)0) continue;
                        if (rdbIncome.IsChecked == true && c.CategoryType != (byte)1) continue;

                        if (c.Number > 10000)
                        {
                            ret = true;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Fills the destination account list with every account except the one selected as source,
        /// after a blank entry; if no source account is selected, only the blank entry is added.
        /// </summary>
        private void LoadAccounts2ToCombobox()
        {
            cboxAccountsTo.Items.Clear();
            cboxAccountsTo.Items.Add("");

            foreach (Account a in MainWindow.Accounts)
            {
                if (cboxAccounts.SelectedValue != null && cboxAccounts.SelectedValue.ToString() != a.Name)
                {
                    cboxAccountsTo.Items.Add(a.Name);
                }
            }
        }

        /// <summary>
        /// Requires a name and a price that are not blank, and a price that parses as a decimal;
        /// otherwise it shows a localized warning and keeps the window open. On success it clears
        /// RecWindowS.BTrans and adds one new Transact dated today with the chosen fields, the two
        /// image flags encoded by BoolToString2, and copies of the shared attachments and links.
        /// </summary>
        private void btnSaveTransaction_Click(object sender, RoutedEventArgs e)
        {
            // New collections are filled so the saved transaction does not share
            // MainWindow.Attachments_local or Links_local, which later loads clear.
            ObservableCollection<AttachedFile> attachments_local = new ObservableCollection<AttachedFile>();
            ObservableCollection<Links> links_local = new ObservableCollection<Links>();

            attachments_local.Clear();
            foreach (AttachedFile a in MainWindow.Attachments_local)
            {
                attachments_local.Add(a);
            }

            links_local.Clear();
            foreach (Links l in MainWindow.Links_local)
            {
                links_local.Add(l);
            }

            string text = "Incorrect number in 'Price/Amount' field";
            string text2 = "Please fill the 'Name' and 'Price/Amount' fields.";
            string text3 = "Warning";
            string text_a = "";
            string text_b = "";
            string text_c = "";
            if (MainWindow.Lang.TryGetValue("1301", out text_a)) text = text_a;
            if (MainWindow.Lang.TryGetValue("1302", out text_b)) text2 = text_b;
            if (MainWindow.Lang.TryGetValue("9800", out text_c)) text3 = text_c;

            if (!string.IsNullOrWhiteSpace(tboxName.Text) && !string.IsNullOrWhiteSpace(tboxPrice.Text))
            {
                decimal price_d;
                if (decimal.TryParse(tboxPrice.Text, out price_d))
                {
                    string cat = "";
                    string subcat = "";
                    string account = "";
                    string account_to = "";
                    string payee = "";
                    byte IE = 0;
                    byte IE_inv = 0;

                    // The displayed category text loses its transfer suffix, so the stored
                    // category is the plain name.
                    if (cmbCategory.SelectedValue != null) cat = RemoveTransfer(cmbCategory.SelectedValue.ToString());
                    if (cmbSubcategory.SelectedValue != null) subcat = cmbSubcategory.SelectedValue.ToString();
                    if (cboxAccounts.SelectedValue != null) account = cboxAccounts.SelectedValue.ToString();
                    if (cboxAccountsTo.SelectedValue != null) account_to = cboxAccountsTo.SelectedValue.ToString();
                    if (cboxPayees.SelectedValue != null) payee = cboxPayees.SelectedValue.ToString();

                    // IE 1 is expense and 0 income; IE_inv holds the opposite type for the counter
                    // entry of a transfer.
                    if (rdbExpense.IsChecked == true) { IE = 1; IE_inv = 0; }
                    if (rdbIncome.IsChecked == true) { IE = 0; IE_inv = 1; }

                    RecWindowS.BTrans.Clear();
                    RecWindowS.BTrans.Add(new Transact(IE, tboxName.Text, price_d, DateTime.Today, cat, subcat, account, tboxNote.Text, (byte)0, false, payee,"", BoolToString2(imgVoidC.Visibility == Visibility.Visible, imgShowC.Visibility == Visibility.Visible) , "", "", "", attachments_local, links_local));

                    // Only an existing entry being edited (createRec false) marks the base as
                    // needing a save.
                    if (!createRec)
                    {
                        RecWindowS.needSaveBase = true;
                    }

                    // The transfer request is passed on only when the checkbox is both checked and
                    // visible. Visibility requires createRec plus a transfer category with an
                    // opposite-type twin; the destination account and inverse type go to
                    // RecWindowS.
                    if (cboxTransfer.IsChecked == true && cboxTransfer.Visibility == Visibility.Visible)
                    {
                        RecWindowS.acc_inv = account_to;
                        RecWindowS.ie_inv = IE_inv;
                        RecWindowS.needInverse = true;
                    }

                    base.Close();
                }
                else
                {
                    Microsoft.Windows.Controls.MessageBox.Show(text, text3, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                Microsoft.Windows.Controls.MessageBox.Show(text2, text3, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Lets the window be dragged from the element this handler is attached to; DragMove
        /// requires the left mouse button to be down.
        /// </summary>
        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Width is remembered only in the normal window state, so a maximized or minimized size is
        /// never stored; removing the key before adding keeps one entry for this window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (WindowState == System.Windows.WindowState.Normal)
            {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
            }
        }
        /// <summary>
        /// When the category changes, this lists its subcategories, narrows the name suggestions to
        /// transactions in that category and type, and decides whether the transfer controls
        /// appear.
        /// </summary>
        private void cmbCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            fromCatMod = true; // not update textbox when name is selected
            if (cmbCategory.SelectedIndex > 0 && cmbCategory.SelectedValue != null) { IsWeakCat = false; } else { IsWeakCat = true; }
            IsWeakCat = false;

            if (cmbCategory.SelectedIndex != -1)
            {
                LoadTransSubCategoriesToComboBox("");

                // update name list
                if (needNameListUpdate == true && cmbCategory.SelectedValue != null)
                {
                    // Typed text is kept and reselected, as in LoadNameListInitial, so changing
                    // the category does not wipe the name.
                    string temp_text = tboxName.Text;

                    nameList.Clear();
                    foreach (Transact t in MainWindow.Transactions)
                    {
                        if (t.Category.ToString() == RemoveTransfer(cmbCategory.SelectedValue.ToString()))
                        {
                            if (rdbIncome.IsChecked == true && t.IE != 0) continue;
                            if (rdbExpense.IsChecked == true && t.IE != 1) continue;

                            nameList.Add(t.Name);
                        }
                    }
                    SortedSet<string> set1 = new SortedSet<string>(nameList);

                    if (temp_text != "") set1.Add(temp_text);

                    tboxName.ItemsSource = set1;

                    if (temp_text != "") tboxName.SelectedValue = temp_text;
                }
            }

            // result if empty cat
            if (cmbCategory.SelectedIndex == 0)
            {
                // The blank category at index 0 replaces the category-filtered names with the full
                // list for the type.
                LoadNameListInitial();
            }

            fromCatMod = false;

            // Transfer controls show only for a new entry (createRec) whose category is a transfer
            // category with an opposite-type counterpart. Otherwise both are hidden, and save then
            // ignores the checkbox.
            if (IsTransferCategorySelected() == true && HaveOppositeTransferCategory() == true && this.createRec == true)
            {
                cboxTransfer.Visibility = Visibility.Visible;
                cboxAccountsTo.Visibility = Visibility.Visible;
                LoadAccounts2ToCombobox();
            }
            else
            {
                cboxTransfer.Visibility = Visibility.Hidden;
                cboxAccountsTo.Visibility = Visibility.Hidden;
            }


            btnSaveTransaction.IsEnabled = true;
        }
        /// <summary>
        /// Narrows the name suggestions to transactions matching the selected category, subcategory
        /// and type. Index 0, the blank entry, marks the subcategory as weak again so prefilling
        /// may replace it.
        /// </summary>
        private void cmbSubcategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsWeakSubCat = false;
            if (cmbSubcategory.SelectedIndex > 0 && cmbSubcategory.SelectedValue != null) { IsWeakSubCat = false; } else { IsWeakSubCat = true; }


            if (cmbSubcategory.SelectedIndex != -1)
            {
                // update name list
                if (needNameListUpdate == true && cmbSubcategory.SelectedValue != null && cmbCategory.SelectedValue != null)
                {
                    string temp_text = tboxName.Text;

                    nameList.Clear();
                    foreach (Transact t in MainWindow.Transactions)
                    {
                        if (t.Category.ToString() == RemoveTransfer(cmbCategory.SelectedValue.ToString()))
                        {
                            if (rdbIncome.IsChecked == true && t.IE != 0) continue;
                            if (rdbExpense.IsChecked == true && t.IE != 1) continue;

                            if (t.SubCategory.ToString() == cmbSubcategory.SelectedValue.ToString())
                            {
                                nameList.Add(t.Name);
                            }
                        }
                    }
                    SortedSet<string> set1 = new SortedSet<string>(nameList);

                    if (temp_text != "") set1.Add(temp_text);

                    tboxName.ItemsSource = set1;

                    if (temp_text != "") tboxName.SelectedValue = temp_text;
                }
            }
            btnSaveTransaction.IsEnabled = true;
        }
        
        /// <summary>
        /// Rebuilds the name suggestions for the current category, and also for the subcategory
        /// when one is selected; a blank category at index 0 falls back to the full list. Unlike
        /// the selection handlers, it does not keep typed text in the list.
        /// </summary>
        private void cmbCategory_DataChanged()
        {
            // update name list
            if (cmbCategory.SelectedIndex != -1 && needNameListUpdate == true && cmbCategory.SelectedValue != null)
            {
                nameList.Clear();
                foreach (Transact t in MainWindow.Transactions)
                {
                    if (t.Category.ToString() == RemoveTransfer(cmbCategory.SelectedValue.ToString()))
                    {
                        if (rdbIncome.IsChecked == true && t.IE != 0) continue;
                        if (rdbExpense.IsChecked == true && t.IE != 1) continue;

                        if (cmbSubcategory.SelectedValue != null)
                        {
                            if (t.SubCategory.ToString() == cmbSubcategory.SelectedValue.ToString())
                            {
                                nameList.Add(t.Name);
                            }
                        }
                        else
                        {
                            nameList.Add(t.Name);
                        }
                    }
                }
                SortedSet<string> set1 = new SortedSet<string>(nameList);
                tboxName.ItemsSource = set1;
            }

            // result if empty cat
            if (cmbCategory.SelectedIndex == 0)
            {
                LoadNameListInitial();
            }
        }

        /// <summary>
        /// Prefills other fields when a name is picked, if autocomplete is on and the change did
        /// not come from a category change. It gathers all transactions of that name and type, then
        /// looks for one dated today, yesterday and so on back LookingBackDayForPrefilling - 1
        /// days. Failing that, it looks from tomorrow up to LookingForwardDayForPrefilling - 1 days
        /// ahead. The first hit fills only the weak fields.
        /// </summary>
        private void tboxName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (fromCatMod == false && MainWindow.AutocompleteInput == true)
            {
                bool found = false;
                TimeSpan ts;
                int MaxDays = 0; // max date interval

                ObservableCollection<Transact> transact_local = new ObservableCollection<Transact>();
                transact_local.Clear();

                bool soneLoaded = false;

                foreach (string item in tboxName.Items)
                {
                    if (tboxName.SelectedValue == null) break;
                    if (item == tboxName.SelectedValue.ToString())
                    {
                        foreach (Transact t in MainWindow.Transactions)
                        {
                            if (t.Name == item)
                            {
                                if (rdbIncome.IsChecked == true && t.IE != 0) continue;
                                if (rdbExpense.IsChecked == true && t.IE != 1) continue;

                                // Inserting at the front reverses the order, so for two matches on
                                // the same date the one later in MainWindow.Transactions is found
                                // first. MaxDays ends as the age in days of the oldest past match,
                                // or 0 if none is in the past.
                                transact_local.Insert(0, t);

                                ts = DateTime.Today - t.Date;
                                if (ts.Days > MaxDays) MaxDays = ts.Days;
                            }
                        }

                        // step 1
                        for (int i = 0; i < MainWindow.LookingBackDayForPrefilling; i++)
                        {
                            // The backward search stops past MaxDays since no match is older. With
                            // matches 3 and 40 days old and a limit of 30, days 0 to 3 are checked
                            // and the match from 3 days ago is used.
                            if (i > MaxDays) break;

                            foreach (Transact tr in transact_local)
                            {
                                if (tr.Date == DateTime.Today.AddDays(-i))
                                {
                                    // needNameListUpdate is off while the combos are set, so their
                                    // handlers do not rebuild the name list mid-fill.
                                    needNameListUpdate = false;
                                    soneLoaded = true;

                                    // Each assignment raises the field's change handler, which
                                    // marks the field non-weak. The flag is then set back to true
                                    // so a prefilled value can still be replaced by a later
                                    // prefill.
                                    if (IsWeakPrice == true) { tboxPrice.Value = tr.Price; IsWeakPrice = true; }
                                    // The subcategory list is loaded from the transaction's own
                                    // category before the subcategory is set, and the subcategory
                                    // flag is reset because that list has just been rebuilt.
                                    if (IsWeakCat == true) { cmbCategory.SelectedValue = AddTransfer(tr.Category); LoadTransSubCategoriesToComboBox(tr.Category); IsWeakCat = true; IsWeakSubCat = true; }
                                    if (IsWeakSubCat == true) { cmbSubcategory.SelectedValue = tr.SubCategory; IsWeakSubCat = true; }
                                    if (IsWeakAccount == true) { cboxAccounts.SelectedValue = tr.Account; IsWeakAccount = true; }
                                    if (IsWeakPayee == true) { cboxPayees.SelectedValue = tr.Payee; IsWeakPayee = true; }
                                    if (IsWeakNote == true) { tboxNote.Text = tr.Note; IsWeakNote = true; }

                                    found = true;
                                    needNameListUpdate = true;
                                    break;
                                }
                            }

                            if (found == true) break;
                        }

                        // step 2
                        if (found == false)
                        {
                            // The forward search starts at tomorrow, since today was already
                            // checked, and has no MaxDays cutoff.
                            for (int i = 1; i < MainWindow.LookingForwardDayForPrefilling; i++)
                            {

                                foreach (Transact tr in transact_local)
                                {
                                    if (tr.Date == DateTime.Today.AddDays(+i))
                                    {
                                        needNameListUpdate = false;
                                        soneLoaded = true;

                                        if (IsWeakPrice == true) { tboxPrice.Value = tr.Price; IsWeakPrice = true; }
                                        if (IsWeakCat == true) { cmbCategory.SelectedValue = AddTransfer(tr.Category); LoadTransSubCategoriesToComboBox(tr.Category); IsWeakCat = true; IsWeakSubCat = true; }
                                        if (IsWeakSubCat == true) { cmbSubcategory.SelectedValue = tr.SubCategory; IsWeakSubCat = true; }
                                        if (IsWeakAccount == true) { cboxAccounts.SelectedValue = tr.Account; IsWeakAccount = true; }
                                        if (IsWeakPayee == true) { cboxPayees.SelectedValue = tr.Payee; IsWeakPayee = true; }
                                        if (IsWeakNote == true) { tboxNote.Text = tr.Note; IsWeakNote = true; }

                                        found = true;
                                        needNameListUpdate = true;
                                        break;
                                    }
                                }

                                if (found == true) break;
                            }
                        }

                        // Stops scanning the name items once a transaction has been applied.
                        if (found == true) break;
                    }
                }

                // A typed name with no dated match in either search clears the weak fields, giving
                // blank combo entries, no price and an empty note, while user-set fields stay as
                // they are.
                if (soneLoaded == false && tboxName.Text != "")
                {
                    needNameListUpdate = false;

                    if (IsWeakCat == true) { cmbCategory.SelectedIndex = 0; IsWeakCat = true; }
                    if (IsWeakSubCat == true) { cmbSubcategory.SelectedIndex = 0; IsWeakSubCat = true; }
                    if (IsWeakAccount == true) { cboxAccounts.SelectedIndex = 0; IsWeakAccount = true; }
                    if (IsWeakPayee == true) { cboxPayees.SelectedIndex = 0;  IsWeakPayee = true; }
                    if (IsWeakPrice == true) { tboxPrice.Value = null; IsWeakPrice = true; }
                    if (IsWeakNote == true) { tboxNote.Text = ""; IsWeakNote = true; }

                    needNameListUpdate = true;
                }

                // An empty name restores the full type-filtered suggestion list.
                if (tboxName.Text == "")
                {
                    LoadNameListInitial();
                }
            }
            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// Index 0 is the blank account, so it counts as weak. With the transfer box checked, the
        /// destination list is rebuilt to exclude the new source account and the previous
        /// destination is set again.
        /// </summary>
        private void cboxAccounts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsWeakAccount = false;
            if (cboxAccounts.SelectedIndex == 0) { IsWeakAccount = true; } else { IsWeakAccount = false; }

            if (cboxTransfer.IsChecked == true)
            {
                string current_value = "";
                if (cboxAccountsTo.SelectedValue != null)
                {
                    current_value = cboxAccountsTo.SelectedItem.ToString();
                }
                LoadAccounts2ToCombobox();
                cboxAccountsTo.SelectedValue = current_value;
            }

            btnSaveTransaction.IsEnabled = true;
        }

        private void cboxPayees_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsWeakPayee = false;
            if (cboxPayees.SelectedIndex == 0) { IsWeakPayee = true; } else { IsWeakPayee = false; }

            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// A null value means no price, which stays weak and may be prefilled.
        /// </summary>
        private void tboxPrice_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            IsWeakPrice = false;
            if (tboxPrice.Value == null) { IsWeakPrice = true; } else { IsWeakPrice = false; }
            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// Only an empty note is weak; any text marks it as user-set.
        /// </summary>
        private void tboxNote_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsWeakNote = false;
            if (tboxNote.Text == "") { IsWeakNote = true; } else { IsWeakNote = false; }
            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// The destination list is enabled and rebuilt from the current source account each time
        /// the box is checked; unchecking only disables it.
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

        private void tboxPrice_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Opens the category editor modally with its delete controls disabled and the expense or
        /// income tab preselected. It then reloads the categories and reselects the previous
        /// category and subcategory by their displayed text, since the reload clears the
        /// selections.
        /// </summary>
        private void btnEditCat_Click(object sender, RoutedEventArgs e)
        {
            string b_cat = "";
            string b_subcat = "";
            if (cmbCategory.SelectedIndex != -1) 
            {
                b_cat = cmbCategory.SelectedValue.ToString();
            }
            if (cmbSubcategory.SelectedIndex != -1)
            {
                b_subcat = cmbSubcategory.SelectedValue.ToString();
            }

            EditCatC ftW = new EditCatC();

            double winSize = 0;
            if (MainWindow.winSizes.TryGetValue(ftW.WinName + "W", out winSize)) { ftW.Width = winSize; }
            if (MainWindow.winSizes.TryGetValue(ftW.WinName + "H", out winSize)) { ftW.Height = winSize; }

            ftW.EditCatControlIncome.btnDelCat.IsEnabled = false;
            ftW.EditCatControlIncome.txtDelSubCat.IsEnabled = false;
            ftW.EditCatControlExpense.btnDelCat.IsEnabled = false;
            ftW.EditCatControlExpense.txtDelSubCat.IsEnabled = false;

            // Tab value 1 is expense and 0 income, the same coding as IE.
            ftW.ExpOrIncTab = (byte)((rdbExpense.IsChecked == true) ? 1 : 0);

            ftW.tiEvent.IsEnabled = false;

            ftW.Owner = this;
            ftW.ShowDialog();

            LoadTransCategoriesToComboBox();

            if (b_cat != "")
            {
                cmbCategory.SelectedValue = b_cat;
                if (cmbCategory.SelectedIndex != -1 && b_subcat != "" )
                {
                    LoadTransSubCategoriesToComboBox(b_cat);
                    cmbSubcategory.SelectedValue = b_subcat;
                }
            }
        }

        /// <summary>
        /// Same pattern for accounts: remember the selection, open the editor with deleting
        /// disabled, reload the list and reselect by name.
        /// </summary>
        private void btnEditAcc_Click(object sender, RoutedEventArgs e)
        {
            string b_acc = "";
            if (cboxAccounts.SelectedIndex != -1)
            {
                b_acc = cboxAccounts.SelectedValue.ToString();
            }

            AccountsWinC accW = new AccountsWinC();

            double winSize = 0;
            if (MainWindow.winSizes.TryGetValue(accW.WinName + "W", out winSize)) { accW.Width = winSize; }
            if (MainWindow.winSizes.TryGetValue(accW.WinName + "H", out winSize)) { accW.Height = winSize; }

            accW.btnDelAcc.IsEnabled = false;

            accW.Owner = this;
            accW.ShowDialog();

            LoadAccountsToCombobox();

            if (b_acc != "")
            {
                cboxAccounts.SelectedValue = b_acc;
            }
        }

        /// <summary>
        /// Subcategories are edited in the same category dialog.
        /// </summary>
        private void btnEditSubCat_Click(object sender, RoutedEventArgs e)
        {
            btnEditCat_Click(this, null);
        }

        /// <summary>
        /// Same pattern for payees, reselected by description.
        /// </summary>
        private void btnEditPayee_Click(object sender, RoutedEventArgs e)
        {
            string b_payee = "";
            if (cboxPayees.SelectedIndex != -1)
            {
                b_payee = cboxPayees.SelectedValue.ToString();
            }

            PayeeWinC accW = new PayeeWinC();

            double winSize = 0;
            if (MainWindow.winSizes.TryGetValue(accW.WinName + "W", out winSize)) { accW.Width = winSize; }
            if (MainWindow.winSizes.TryGetValue(accW.WinName + "H", out winSize)) { accW.Height = winSize; }

            accW.btnDelAcc.IsEnabled = false;

            accW.Owner = this;
            accW.ShowDialog();

            LoadPayeesToCombobox();

            if (b_payee != "")
            {
                cboxPayees.SelectedValue = b_payee;
            }
        }

        /// <summary>
        /// Alt plus minus reports its key in SystemKey. Each press shrinks the window by a factor
        /// of 1.1, so 550 by 330 becomes 500 by 300.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = (this.ActualWidth / 1.1);
                this.Height = (this.ActualHeight / 1.1);
            }
        }

        private void tboxName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            btnSaveTransaction.IsEnabled = true;
        }

        private void tboxNote_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Pressing the keypad multiply, divide, add or subtract key while the price drop-down is
        /// closed opens the drop-down and seeds its display text with the current value.
        /// </summary>
        private void tboxPrice_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            if (tboxPrice.IsOpen == false)
            {
                if (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract)
                {
                    tboxPrice.IsOpen = true;
                    tboxPrice.DisplayText = tboxPrice.Value.ToString();
                }
            }
            btnSaveTransaction.IsEnabled = true;
        }

        #region Attachments
        private void miAAdd_Click(object sender, RoutedEventArgs e)
        {

        }
        private void miAEdit_Click(object sender, RoutedEventArgs e)
        {
        }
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

        private void sbtnAttachments_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region Links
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
        /// The colored and gray void images form a pair, and each click swaps their visibility;
        /// save reads the colored image's visibility as the void flag.
        /// </summary>
        private void imgVoidC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (imgVoidC.Visibility == Visibility.Visible)
            {
                imgVoidC.Visibility = Visibility.Hidden;
                imgVoidG.Visibility = Visibility.Visible;
            }
            else
            {
                imgVoidC.Visibility = Visibility.Visible;
                imgVoidG.Visibility = Visibility.Hidden;
            }
            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// Same toggle as imgVoidC, reached when the gray image is clicked.
        /// </summary>
        private void imgVoidG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (imgVoidC.Visibility == Visibility.Visible)
            {
                imgVoidC.Visibility = Visibility.Hidden;
                imgVoidG.Visibility = Visibility.Visible;
            }
            else
            {
                imgVoidC.Visibility = Visibility.Visible;
                imgVoidG.Visibility = Visibility.Hidden;
            }
            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// Toggle for the show pair; save reads imgShowC's visibility as the second flag.
        /// </summary>
        private void imgShowC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (imgShowC.Visibility == Visibility.Visible)
            {
                imgShowC.Visibility = Visibility.Hidden;
                imgShowG.Visibility = Visibility.Visible;
            }
            else
            {
                imgShowC.Visibility = Visibility.Visible;
                imgShowG.Visibility = Visibility.Hidden;
            }
            btnSaveTransaction.IsEnabled = true;
        }

        private void imgShowG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (imgShowC.Visibility == Visibility.Visible)
            {
                imgShowC.Visibility = Visibility.Hidden;
                imgShowG.Visibility = Visibility.Visible;
            }
            else
            {
                imgShowC.Visibility = Visibility.Visible;
                imgShowG.Visibility = Visibility.Hidden;
            }
            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// Encodes two flags as a two-character string of "1" and "0" in argument order, so (true,
        /// false) gives "10". StringToBool reads the flags back by position.
        /// </summary>
        private string BoolToString2(bool b1, bool b2)
        {
            string ret = "";
            if (b1 == true)
            {
                ret = "1";
            }
            else
            {
                ret = "0";
            }
            if (b2 == true)
            {
                ret += "1";
            }
            else
            {
                ret += "0";
            }
            return ret;
        }

        /// <summary>
        /// Reads the character at pos as a flag, true only for '1'. A string too short for pos
        /// gives false, so "1" yields true at position 0 and false at position 1.
        /// </summary>
        private bool StringToBool (string s1, byte pos)
        {
            bool ret = false;
            if (s1.Length > pos)
            {
                if (s1[pos] == '1') { ret = true; }
            }
            return ret;
        }
    }
}
