/*
 * Runs the daily edit window's transaction and event forms. Picking a category, subcategory or
 * income/expense side rebuilds the Name or Subject suggestions from MainWindow.Transactions and
 * MainWindow.Events. The add, delete and save buttons change MainWindow.Transactions, and the
 * calendar sets transEditWinDate, the day whose rows CreateTransactionRows rebuilds. Rows in
 * lstvTrans map to positions in MainWindow.Transactions through TransConn and selectedIndices,
 * which the delete and bulk-save paths read. lstvTrans.SelectedIndex chooses the save mode: -1
 * inserts, one selected row is replaced, and several rows are edited together under the
 * Is...Modified flags. Each change that reaches MainWindow.Transactions also sets
 * NeedDocumentSave, IsTransChange and needUpdate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Resources;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Xml.Schema;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Linq;
using MessageBox = Microsoft.Windows.Controls.MessageBox;

namespace obbevan {
    public partial class TransactionsEditWindow2C : Window {  

        /// <summary>
        /// Runs when the category combo changes. fromCatMod is true for the body and cleared before
        /// the transfer check, so it is set during the subcategory reload and name rebuild.
        /// IsTransCatModified records that the category was touched, which the bulk save uses to
        /// decide whether an empty category overwrites every selected entry.
        /// </summary>
        private void cmbCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            fromCatMod = true;
            IsTransCatModified = true;
            // Index 0 counts as no real choice. IsWeakCat goes false only for a selection past the
            // first entry that has a value; index 0, -1 or a null value leave it true.
            if (cmbCategory.SelectedIndex > 0 && cmbCategory.SelectedValue != null) {
                IsWeakCat = false;
            }
            else {
                IsWeakCat = true;
            }

            if (cmbCategory.SelectedIndex != -1)
            {
                // The subcategory list is reloaded for every selection that is not -1, including
                // index 0, before the name list is rebuilt.
                LoadTransSubCategoriesToComboBox("");
                // needNameListUpdate gates the rebuild; while it is false the current suggestions
                // stay as they are.
                if (needNameListUpdate == true && cmbCategory.SelectedValue != null)
                {                    
                    // The text typed so far is kept so it can be added to the new suggestions and
                    // reselected, even when no stored transaction has that name.
                    string tbn = tboxName.Text;
                    nameList.Clear();
                    // Keeps names of transactions whose category equals the selected one after
                    // RemoveTransfer and whose IE matches the checked side: income matches IE 0,
                    // expense matches IE 1.
                    foreach (var i in MainWindow.Transactions) {                  
                        if (i.Category.ToString() == RemoveTransfer(cmbCategory.SelectedValue.ToString())) {
                            if ((rdbIncome.IsChecked == true && i.IE == 0) || (rdbExpense.IsChecked == true && i.IE == 1)) {                     
                                nameList.Add(i.Name);
                            }
                        }
                    }             

                    // The SortedSet drops duplicate names and sorts the rest with the default
                    // string comparer; for example Rent, Food, Rent becomes Food, Rent.
                    SortedSet<string> nls = new SortedSet<string>(nameList);
                    if (tbn != "")
                    {
                        nls.Add(tbn);
                    }
                    tboxName.ItemsSource = nls;
                    if (tbn != "")
                    {
                        tboxName.SelectedValue = tbn;
                    }
                }
            }

            // For index 0, LoadNameListInitial runs after the filtered pass, so its list replaces
            // the one just built.
            if (cmbCategory.SelectedIndex == 0) {           
                LoadNameListInitial();
            }
            fromCatMod = false;
            // The transfer checkbox and target account combo appear only when a transfer category
            // is picked, no row is selected (insert mode), and HaveOppositeTransferCategory
            // reports true. Otherwise they are hidden, and because save checks the checkbox's
            // visibility, no second entry is added then.
            if (IsTransferCategorySelected() && lstvTrans.SelectedIndex == -1 && HaveOppositeTransferCategory()) {
                cboxTransfer.Visibility = Visibility.Visible;
                cboxAccountsTo.Visibility = Visibility.Visible;
                LoadAccounts2ToCombobox();
            }
            else {
                cboxTransfer.Visibility = Visibility.Hidden;
                cboxAccountsTo.Visibility = Visibility.Hidden;
            }

            // Every category change enables saving, even when the selection became -1.
            btnSaveTransaction.IsEnabled = true;
        }

        /// <summary>
        /// Works like the category handler but also narrows Name suggestions to the chosen
        /// subcategory. It sets IsTransSubCatModified for bulk saves, and IsWeakSubCat goes false
        /// only for an index above 0 with a value.
        /// </summary>
        private void cmbSubcategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsTransSubCatModified = true;

            if (cmbSubcategory.SelectedIndex > 0 && cmbSubcategory.SelectedValue != null) {
                IsWeakSubCat = false;
            } else {
                IsWeakSubCat = true;
            }

            // Both combos must have values because both are compared below; with no category
            // selected nothing is rebuilt.
            if (cmbSubcategory.SelectedIndex != -1 && needNameListUpdate == true && cmbSubcategory.SelectedValue != null && cmbCategory.SelectedValue != null)
            {                
                string tbn = tboxName.Text;
                nameList.Clear();
                foreach (var i in MainWindow.Transactions)
                {
                    if (i.Category.ToString() == RemoveTransfer(cmbCategory.SelectedValue.ToString()))
                    {
                        if ((rdbIncome.IsChecked == true && i.IE == 0) || (rdbExpense.IsChecked == true && i.IE == 1))
                        {
                            // The subcategory is compared as a plain string, while the category
                            // goes through RemoveTransfer.
                            if (i.SubCategory.ToString() == cmbSubcategory.SelectedValue.ToString())
                            {
                                nameList.Add(i.Name);
                            }
                        }
                    }
                }
                SortedSet<string> nls = new SortedSet<string>(nameList);
                if (tbn != "")
                {
                    nls.Add(tbn);
                }
                tboxName.ItemsSource = nls;
                if (tbn != "")
                {
                    tboxName.SelectedValue = tbn;
                }
            }

            btnSaveTransaction.IsEnabled = true;
        }

        //to fill and update autocomplete box for 'Name' in transactions
        private void cmbCategory_DataChanged()
        {
            // Rebuilds the suggestions without keeping the typed name. With a subcategory selected
            // only matching entries count; with none, every entry of the category on the checked
            // side counts. Unlike the SelectionChanged handlers, the current text is not added
            // back or reselected.
            if (cmbCategory.SelectedIndex != -1 && needNameListUpdate == true && cmbCategory.SelectedValue != null)
            {                
                nameList.Clear();
                foreach (var i in MainWindow.Transactions)
                {
                    if (i.Category.ToString() == RemoveTransfer(cmbCategory.SelectedValue.ToString()))
                    {
                        if ((rdbIncome.IsChecked == true && i.IE == 0) || (rdbExpense.IsChecked == true && i.IE == 1))
                        {
                            if (cmbSubcategory.SelectedValue != null)
                            {
                                if (i.SubCategory.ToString() == cmbSubcategory.SelectedValue.ToString())
                                {
                                    nameList.Add(i.Name);
                                }
                            }
                            else
                            {
                                nameList.Add(i.Name);
                            }
                        }
                    }
                }                
                SortedSet<string> nls = new SortedSet<string>(nameList); 
                tboxName.ItemsSource = nls;
            }

            // Index 0 again falls back to LoadNameListInitial, replacing the filtered list.
            if (cmbCategory.SelectedIndex == 0)
            {            
                LoadNameListInitial();
            }
        }

        //to fill and update autocomplete box for 'Name' in events
        private void cmbCategory1_DataChanged()
        {
            // Builds the event counterpart: subjects of MainWindow.Events whose category equals
            // cmbCategory1's value, under needNameListUpdateEvent. There is no income/expense
            // filter and no RemoveTransfer here.
            if (cmbCategory1.SelectedIndex != -1 && needNameListUpdateEvent == true && cmbCategory1.SelectedValue != null)
            {                
                nameListEvent.Clear();
                foreach (var i in MainWindow.Events)
                {
                    if (i.Category.ToString() == cmbCategory1.SelectedValue.ToString())
                    {
                        nameListEvent.Add(i.Subject);
                    }
                }    
                // The set removes duplicate subjects and sorts them before they become
                // tboxSubject's suggestions.
                var nlse = new SortedSet<string>(nameListEvent);
                tboxSubject.ItemsSource = nlse;
            }

            // Index 0 reloads through LoadNameListInitialEvent, replacing the filtered list.
            if (cmbCategory1.SelectedIndex == 0) {
                LoadNameListInitialEvent();
            }
        }

        /// <summary>
        /// Prepares the form for a new entry. LoadAttachments and LoadLinks run before the limit
        /// check, so they run even when the add is refused.
        /// </summary>
        private void btnAddNewTransaction_Click(object sender, RoutedEventArgs e)
        {
            LoadAttachments();
            LoadLinks();
            // The add is refused when the count has reached MainWindow.transactionsInTrial and
            // activatedOK is false. For example, with a limit of 50 and 50 stored entries the
            // warning shows and the method returns with the form unchanged.
            if (MainWindow.Transactions.Count >= MainWindow.transactionsInTrial && MainWindow.activatedOK == false) {
                String mbox_mes = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. " +
                         "Click Registration in Main menu to registration.";
                String mbox_caption = "Warning";
                String num_string = "Number of transactions in current document:";

                String mbox_mes1;
                String mbox_caption1;
                String num_string1;

                // Each text is looked up in MainWindow.Lang by key, and the English default above
                // stays when a key is missing. The caption also carries the current transaction
                // count.
                if (MainWindow.Lang.TryGetValue("1815", out mbox_mes1) == true) { mbox_mes = mbox_mes1; }
                if (MainWindow.Lang.TryGetValue("9800", out mbox_caption1) == true) { mbox_caption = mbox_caption1; }
                if (MainWindow.Lang.TryGetValue("2317", out num_string1) == true) { num_string = num_string1; }                
                MessageBox.Show(mbox_mes, mbox_caption + ": " + num_string + " " + MainWindow.Transactions.Count.ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The recurring flags are cleared and every input is enabled, so the new entry can be
            // edited whatever row was selected before. Clearing the list selection makes the next
            // save take its insert branch.
            isRecurringSelected = false;
            lstvTrans.SelectedIndex = -1;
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
            btnEditCat.IsEnabled = true;
            btnEditCat2.IsEnabled = true;
            btnEditAcc.IsEnabled = true;
            btnEditPayee.IsEnabled = true;
            rdbIncome.IsEnabled = true;
            rdbExpense.IsEnabled = true;
            isSelectedRTrans = false;
            grdTransDetails.IsEnabled = true;

            // Fields are emptied before the combos and name list reload, then Name gets the focus.
            InputFieldsToEmpty();
            LoadTransCategoriesToComboBox();
            LoadAccountsToCombobox();
            LoadPayeesToCombobox();
            LoadNameListInitial();
            tboxName.Focus();
            // All weak flags start true, marking each field as not yet chosen for the new entry.
            IsWeakCat = true;
            IsWeakSubCat = true;
            IsWeakAccount = true;
            IsWeakPayee = true;
            IsWeakPrice = true;
            IsWeakNote = true;
        }

        /// <summary>
        /// Deletes the selected rows. selindex is captured before the list is rebuilt so a nearby
        /// row can be reselected afterwards.
        /// </summary>
        private void btnDeleteTransation_Click(object sender, RoutedEventArgs e)
        {
            int selindex = lstvTrans.SelectedIndex;

            if (lstvTrans.SelectedIndex != -1)
            {
                // GetSelectedIndices fills selectedIndices. Each index is mapped to a position in
                // MainWindow.Transactions through the TransConn entries whose List matches it.
                GetSelectedIndices();
                foreach (var item in selectedIndices)
                {
                    foreach (var a in TransConn)
                    {
                        if (item == a.List)
                        {
                            // Only entries with RTransNo 0 are removed; entries with any other
                            // RTransNo stay in place.
                            if (MainWindow.Transactions[a.Trans].RTransNo == 0) {
                                MainWindow.Transactions.RemoveAt(a.Trans);
                            }
                        }
                    }                    
                }

                MainWindow.NeedDocumentSave = true;
                MainWindow.IsTransChange = true;
                MainWindow.needUpdate = true;
                
                // Rows are rebuilt with no selection, then the old index is reselected if it still
                // exists, otherwise the one before it. For example, deleting the last of 5 rows
                // (index 4) leaves 4 rows, so index 3 is selected; deleting the only row gives -1,
                // which means no selection.
                CreateTransactionRows(-1);
                if (lstvTrans.Items.Count > selindex)
                {
                    lstvTrans.SelectedIndex = selindex;
                }
                else
                {
                    lstvTrans.SelectedIndex = selindex - 1;
                }
                needCalendarUpdate = true;
            }
            // Statistics reload even when nothing was selected and nothing was deleted.
            LoadStat();
        }
      
        /// <summary>
        /// Validates the form, then inserts, replaces one entry or bulk-edits several depending on
        /// the lstvTrans selection, rebuilds the rows and reloads statistics. saveError marks a
        /// failed name or price check, and needActivate marks an insert refused by the limit.
        /// </summary>
        private void btnSaveTransaction_Click(object sender, RoutedEventArgs e)
        {                     
            // The local attachment and link lists are copied into new collections, so the saved
            // entry holds its own collections and later changes to Attachments_local or
            // Links_local do not alter them. The items themselves are the same objects.
            ObservableCollection<AttachedFile> att = new ObservableCollection<AttachedFile>();
            ObservableCollection<Links> lin = new ObservableCollection<Links>();
            att.Clear();
            foreach (var i in MainWindow.Attachments_local) {
                att.Add(i);
            }
            lin.Clear();
            foreach (var i in MainWindow.Links_local) {
                lin.Add(i);
            }
            saveError = false;

            String lang_window4 = "Daily transactions";
            String save_mes1 = "Incorrect number in 'Price/Amount' field";
            String save_mes2 = "Please fill the 'Name' and 'Price/Amount' fields.";
            String mes_stopfix = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. " +
                         "Click Registration in Main menu to registration.";
            String save_mbox_caption = "Warning";
            String save_mbox_mes3 = "Please select Expense or Income button.";
            
            String lang_window4_l;
            String save_mes1_l;
            String save_mes2_l;
            String mes_stopfix_l;
            String save_mbox_caption_l;
            String save_mbox_mes3_l;

            // Each message is replaced by its MainWindow.Lang text when the key exists.
            if (MainWindow.Lang.TryGetValue("2329", out lang_window4_l) == true) { lang_window4 = lang_window4_l; }
            if (MainWindow.Lang.TryGetValue("2313", out save_mes1_l) == true) { save_mes1 = save_mes1_l; }
            if (MainWindow.Lang.TryGetValue("2314", out save_mes2_l) == true) { save_mes2 = save_mes2_l; }
            if (MainWindow.Lang.TryGetValue("1815", out mes_stopfix_l) == true) { mes_stopfix = mes_stopfix_l; }
            if (MainWindow.Lang.TryGetValue("9800", out save_mbox_caption_l) == true) { save_mbox_caption = save_mbox_caption_l; }
            if (MainWindow.Lang.TryGetValue("2318", out save_mbox_mes3_l) == true) { save_mbox_mes3 = save_mbox_mes3_l; }

            // Checks run in order: a side must be checked, then a name, then a price, then a price
            // that parses. With several rows selected, an empty name or price passes while that
            // field is unmodified, so each entry keeps its own value. A missing side shows
            // save_mbox_mes3 without setting saveError.
            if (rdbIncome.IsChecked == true || rdbExpense.IsChecked == true) {
                if (!string.IsNullOrWhiteSpace(tboxName.Text) || (IsTransNameModified == false && lstvTrans.SelectedItems.Count > 1)) {
                    if (!string.IsNullOrWhiteSpace(tboxPrice.Text) || (IsTransPriceModified == false && lstvTrans.SelectedItems.Count > 1)) {
                        needActivate = false;
                        decimal res;
                        // res holds the parsed price for the insert branch; the bulk branch
                        // converts the text itself per entry.
                        if (Decimal.TryParse(tboxPrice.Text, out res) || (IsTransPriceModified == false && lstvTrans.SelectedItems.Count > 1)) {
                            int newindex = -1;

                            // Unset combos become empty strings. The category goes through
                            // RemoveTransfer before it is stored.
                            string lcat = "";
                            string lsubcat = "";
                            string lacc1 = "";
                            string lacc2 = "";
                            string lpayee = "";
                            if (cmbCategory.SelectedValue != null)
                            {
                                lcat = RemoveTransfer(cmbCategory.SelectedValue.ToString());
                            }
                            if (cmbSubcategory.SelectedValue != null)
                            {
                                lsubcat = cmbSubcategory.SelectedValue.ToString();
                            }
                            if (cboxAccounts.SelectedValue != null)
                            {
                                lacc1 = cboxAccounts.SelectedValue.ToString();
                            }                           
                            if (cboxAccountsTo.SelectedValue != null)
                            {
                                lacc2 = cboxAccountsTo.SelectedValue.ToString();
                            }                           
                            if (cboxPayees.SelectedValue != null)
                            {
                                lpayee = cboxPayees.SelectedValue.ToString();
                            }
                                                    
                            // Checking expense gives expense 1 and income 0, and income the
                            // reverse. The insert and single-edit paths pass expense as the first
                            // Transact argument, so expense entries carry 1, matching IE 1 in the
                            // name filters; income is used for the transfer's second entry.
                            Byte expense = 0;
                            Byte income = 0;

                            if (rdbExpense.IsChecked == true) {
                                expense = 1;
                                income = 0;
                            }
                            if (rdbIncome.IsChecked == true) {
                                expense = 0;
                                income = 1;
                            }

                            //if insert	
                            if (lstvTrans.SelectedIndex == -1) {
                                // Inserting requires being under the limit or activated; otherwise
                                // needActivate is set and the warning appears at the end.
                                if (MainWindow.Transactions.Count < MainWindow.transactionsInTrial || MainWindow.activatedOK == true) {
                                    // The new entry gets RTransNo 0, the picker's date, the
                                    // reminder state from imgReminderC, and the void and show
                                    // flags packed by BoolToString2.
                                    MainWindow.Transactions.Add(new Transact(expense, tboxName.Text, res, Convert.ToDateTime(dpDate.SelectedDate), lcat, lsubcat, lacc1, tboxNote.Text, 0, Convert.ToBoolean(imgReminderC.Visibility == Visibility.Visible), lpayee, "", BoolToString2((imgVoidC.Visibility == Visibility.Visible),(imgShowC.Visibility == Visibility.Visible)), "", "", "", att, lin));
                                    // With the transfer checkbox checked and visible, a second
                                    // entry is added with the income value and the target account
                                    // lacc2. It has the same name, price, date, category and note,
                                    // but no attachments, links or void/show string. For an
                                    // expense transfer this gives one expense from lacc1 and one
                                    // income into lacc2.
                                    if (cboxTransfer.IsChecked == true && cboxTransfer.Visibility == Visibility.Visible) {						
                                        MainWindow.Transactions.Add(new Transact(income, tboxName.Text, res, Convert.ToDateTime(dpDate.SelectedDate), lcat, lsubcat, lacc2, tboxNote.Text, 0, Convert.ToBoolean(imgReminderC.Visibility == Visibility.Visible), lpayee, "", "", "", "", "", new ObservableCollection<AttachedFile>(), new ObservableCollection<Links>()));
                                    }
                                    MainWindow.NeedDocumentSave = true;
                                    MainWindow.IsTransChange = true;
                                    MainWindow.needUpdate = true;

                                    // newindex ends as the count of entries on the picker's date
                                    // minus one, the last row, which is where Add appended the new
                                    // entry. Both branches compare against the same date, because
                                    // the first runs only when transEditWinDate equals it. For
                                    // example, 3 existing entries plus the new one give 4 matches
                                    // and newindex 3; with a transfer the second entry is the last
                                    // one and gets selected.
                                    foreach (var i in MainWindow.Transactions)
                                    {
                                        if (transEditWinDate == dpDate.SelectedDate)
                                        {
                                            if (i.Date == transEditWinDate)
                                            {
                                                newindex++;
                                            }
                                        }
                                        else
                                        {
                                            if (i.Date == dpDate.SelectedDate)
                                            {
                                                newindex++;
                                            }
                                        }
                                    }
                                } else {
                                    needActivate = true;
                                }

                            //if modification
                            } else if (lstvTrans.SelectedItems.Count == 1) {
                                // Finds the edited entry. i tracks its position in the whole list,
                                // and index2 counts entries on transEditWinDate; the entry whose
                                // day position equals SelectedIndex is replaced in place. After
                                // the break, index2 is SelectedIndex + 1.
                                int i = -1;
                                int index2 = 0;
                                foreach (var a in MainWindow.Transactions)
                                {
                                    i++;
                                    if (a.Date == transEditWinDate) {
                                        if (index2++ == lstvTrans.SelectedIndex) {
                                            MainWindow.Transactions.RemoveAt(i);
                                            // The price is parsed again from the text here, and
                                            // att and lin are the copies made at the start of the
                                            // method.
                                            MainWindow.Transactions.Insert(i, new Transact(expense, tboxName.Text, Decimal.Parse(tboxPrice.Text), Convert.ToDateTime(dpDate.SelectedDate), lcat, lsubcat, lacc1, tboxNote.Text, 0, Convert.ToBoolean(imgReminderC.Visibility == Visibility.Visible), lpayee, "", BoolToString2((imgVoidC.Visibility == Visibility.Visible),(imgShowC.Visibility == Visibility.Visible)), "", "", "", att, lin));
                                            MainWindow.NeedDocumentSave = true;
                                            MainWindow.needUpdate = true;
                                            MainWindow.IsTransChange = true;

                                            break;
                                        }
                                    }
                                }
                                // calc new index to selected after Items will go to first date in list
                                int index3 = -1;
                                // If the date is unchanged the row keeps its position, index2 - 1.
                                // Otherwise newindex walks the list up to i while index3 counts
                                // entries sharing the edited entry's new date, which gives its row
                                // on the new day. For example, with the edited entry at position 5
                                // and entries 1 and 3 on the same new date, index3 reaches 2 at
                                // position 5, so row 2 is selected.
                                foreach (var a in MainWindow.Transactions)
                                {
                                    if (transEditWinDate == dpDate.SelectedDate)
                                    {                                        
                                        newindex = (index2 - 1);
                                        break;
                                    }
                                    newindex++;
                                    if (MainWindow.Transactions[i].Date == a.Date)
                                    {
                                        index3++;
                                    }
                                    if (newindex == i)
                                    {
                                        newindex = index3;
                                        break;
                                    }
                                }
                            } else if (lstvTrans.SelectedItems.Count > 1) {

                                // The bulk edit walks selectedIndices as GetSelectedIndices last
                                // filled it and maps each index through TransConn. Entries with a
                                // nonzero RTransNo are skipped.
                                foreach (var item2 in selectedIndices)
                                {
                                    foreach (var a in TransConn)
                                    {
                                        if (item2 == a.List)
                                        {                                                                                        
                                            if (MainWindow.Transactions[a.Trans].RTransNo == 0) {
                                                string lname = "";
                                                string lcat2 = "";
                                                string lsubcat2 = "";
                                                string lacc = "";
                                                string lpayee2 = "";
                                                decimal lprice = 0;
                                                string lnote = "";
                                                bool lremind = false;
                                                bool lvoid = false;
                                                bool lshow = false;


                                                // The same rule holds for each text field. If the
                                                // user did not touch it, a non-empty form value
                                                // applies to all entries and an empty one keeps each
                                                // entry's own value; if touched, the form value
                                                // applies even when empty. For example, an untouched
                                                // empty Name keeps every name, while a touched and
                                                // cleared Note blanks every note.
                                                if (IsTransNameModified == false) {                                                        
                                                    if (tboxName.Text != "")
                                                    {
                                                        lname = tboxName.Text;
                                                    }
                                                    else
                                                    {
                                                        lname = MainWindow.Transactions[a.Trans].Name;
                                                    }
                                                }
                                                if (IsTransNameModified == true)
                                                {
                                                    lname = tboxName.Text;
                                                }

                                                string lcatsel = "";
                                                if (cmbCategory.SelectedValue != null)
                                                {
                                                    lcatsel = RemoveTransfer(cmbCategory.SelectedValue.ToString());
                                                }
                                                if (IsTransCatModified == false)
                                                {                                                       
                                                    if (lcatsel != "")
                                                    {
                                                        lcat2 = lcatsel;
                                                    }
                                                    else
                                                    {
                                                        lcat2 = MainWindow.Transactions[a.Trans].Category;
                                                    }
                                                }
                                                if (IsTransCatModified == true)
                                                {
                                                    lcat2 = lcatsel;
                                                }

                                                string lsubcatsel = "";
                                                if (cmbSubcategory.SelectedValue != null)
                                                {
                                                    lsubcatsel = cmbSubcategory.SelectedValue.ToString();                                                        
                                                }
                                                if (IsTransSubCatModified == false)
                                                {                                                        
                                                    if (lsubcatsel != "")
                                                    {
                                                        lsubcat2 = lsubcatsel;
                                                    }
                                                    else
                                                    {
                                                        lsubcat2 = MainWindow.Transactions[a.Trans].SubCategory;
                                                    }
                                                }
                                                if (IsTransSubCatModified == true)
                                                {
                                                    lsubcat2 = lsubcatsel;
                                                }

                                                string laccsel = "";
                                                if (cboxAccounts.SelectedValue != null)
                                                {
                                                    laccsel = cboxAccounts.SelectedValue.ToString();
                                                }
                                                if (IsTransAccountModified == false)
                                                {
                                                    if (laccsel != "")
                                                    {
                                                        lacc = laccsel;
                                                    }
                                                    else
                                                    {
                                                        lacc = MainWindow.Transactions[a.Trans].Account;
                                                    }                                                        
                                                }
                                                if (IsTransAccountModified == true)
                                                {
                                                    lacc = laccsel;
                                                }

                                                string lpayeesel = "";
                                                if (cboxPayees.SelectedValue != null)
                                                {
                                                    lpayeesel = cboxPayees.SelectedValue.ToString();
                                                }
                                                if (IsTransPayeeModified == false)
                                                {                                                        
                                                    if (lpayeesel != "")
                                                    {
                                                        lpayee2 = lpayeesel;
                                                    }
                                                    else
                                                    {
                                                        lpayee2 = MainWindow.Transactions[a.Trans].Payee;
                                                    }
                                                }
                                                if (IsTransPayeeModified == true)
                                                {
                                                    lpayee2 = lpayeesel;
                                                }

                                                // Price follows the same rule but converts the text
                                                // with Convert.ToDecimal; an untouched empty box
                                                // keeps each price.
                                                if (IsTransPriceModified == false) {
                                                    if (tboxPrice.Text != "")
                                                    {
                                                        lprice = Convert.ToDecimal(tboxPrice.Text);
                                                    }
                                                    else
                                                    {
                                                        lprice = MainWindow.Transactions[a.Trans].Price;
                                                    }
                                                }
                                                if (IsTransPriceModified == true)
                                                {
                                                    lprice = Convert.ToDecimal(tboxPrice.Text);
                                                }

                                                if (IsTransNoteModified == false)
                                                {
                                                    if (tboxNote.Text != "")
                                                    {
                                                        lnote = tboxNote.Text;
                                                    }
                                                    else
                                                    {
                                                        lnote = MainWindow.Transactions[a.Trans].Note;
                                                    }
                                                }
                                                if (IsTransNoteModified == true)
                                                {
                                                    lnote = tboxNote.Text;
                                                }

                                                // For the flags, set means the C image is visible.
                                                // An untouched, unset flag keeps the stored value,
                                                // read from StrforBool at position 0 for void and 1
                                                // for show. So while a flag is untouched it can only
                                                // be turned on for all entries, never off.
                                                if (IsTransRemindModified == false)
                                                {
                                                    if (imgReminderC.Visibility == Visibility.Visible)
                                                    {
                                                        lremind = Convert.ToBoolean(imgReminderC.Visibility == Visibility.Visible);
                                                    }
                                                    else
                                                    {
                                                        lremind = MainWindow.Transactions[a.Trans].Remind;
                                                    }                                                        
                                                }
                                                if (IsTransRemindModified == true)
                                                {
                                                    lremind = Convert.ToBoolean(imgReminderC.Visibility == Visibility.Visible);
                                                }

                                                if (IsTransVoidModified == false)
                                                {
                                                    if (imgVoidC.Visibility == Visibility.Visible)
                                                    {
                                                        lvoid = Convert.ToBoolean(imgVoidC.Visibility == Visibility.Visible);
                                                    }
                                                    else
                                                    {
                                                        lvoid = StringToBool(MainWindow.Transactions[a.Trans].StrforBool, 0);
                                                    }
                                                }
                                                if (IsTransVoidModified == true)
                                                {
                                                    lvoid = Convert.ToBoolean(imgVoidC.Visibility == Visibility.Visible);
                                                }

                                                if (IsTransShowModified == false)
                                                {                                                        
                                                    if (imgShowC.Visibility == Visibility.Visible)
                                                    {
                                                        lshow = Convert.ToBoolean(imgShowC.Visibility == Visibility.Visible);
                                                    }
                                                    else
                                                    {
                                                        lshow = StringToBool(MainWindow.Transactions[a.Trans].StrforBool, 1); 
                                                    }
                                                }
                                                if (IsTransShowModified == true)
                                                {
                                                    lshow = Convert.ToBoolean(imgShowC.Visibility == Visibility.Visible);
                                                }
                                                   
                                                // The side has no modified flag: every selected
                                                // entry gets the checked side, 1 for expense and 0
                                                // otherwise. The date likewise becomes the picker's
                                                // date for all of them.
                                                Byte expense2;
                                                if (rdbExpense.IsChecked == true) {
                                                    expense2 = 1;
                                                } else {
                                                    expense2 = 0;
                                                }

                                                // att and lin are made anew from each entry's own
                                                // attachments and links, so a bulk edit never moves
                                                // files or links from one entry to another.
                                                att = new ObservableCollection<AttachedFile>();
                                                foreach (var i in MainWindow.Transactions[a.Trans].AttachedFiles) {
                                                    att.Add(i);
                                                }

                                                lin = new ObservableCollection<Links>();
                                                foreach (var i in MainWindow.Transactions[a.Trans].Links) {
                                                    lin.Add(i);
                                                }

                                                // The replacement goes back at the same position, so
                                                // the list length and the TransConn positions of the
                                                // other selected rows stay the same.
                                                MainWindow.Transactions.RemoveAt(a.Trans);
                                                MainWindow.Transactions.Insert(a.Trans, new Transact(expense2, lname, lprice, Convert.ToDateTime(dpDate.SelectedDate), lcat2, 
                                                        lsubcat2, lacc, lnote, 0, lremind, lpayee2, "", BoolToString2(lvoid, lshow), "", "", "", att, lin));
                                                MainWindow.NeedDocumentSave = true;
                                                MainWindow.needUpdate = true;
                                                MainWindow.IsTransChange = true;                            
                                            }
                                        }
                                    }
                                }
                            }

                            // After a save, a new picker date becomes the window's day, and the
                            // title, calendar and statistic heading follow it. Setting the
                            // calendar date raises SelectedDatesChanged, and if
                            // TransEditWinCalendar_SelectedDatesChanged handles it, the form is
                            // reset and rows are rebuilt with no selection before the call below
                            // selects the saved row.
                            if (transEditWinDate != dpDate.SelectedDate) {	                                	                            
                                transEditWinDate = Convert.ToDateTime(dpDate.SelectedDate);
                                TransEditWinCalendar.SelectedDate = dpDate.SelectedDate;
                                WinTitle.Text = lang_window4 + " - " + transEditWinDate.ToShortDateString();
                                string lang_stat2 = "Statistic";
                                string lang_stat2_l;
                                if (MainWindow.Lang.TryGetValue("2303", out lang_stat2_l) == true) { lang_stat2 = lang_stat2_l; }
                                tblockDailyStat.Text = lang_stat2 + " - " + transEditWinDate.ToShortDateString();
                            }                                                                
                            // newindex stays -1 in bulk mode and when an insert was refused, so no
                            // row is selected then.
                            CreateTransactionRows(newindex);
                            needCalendarUpdate = true;
                        
                        } else {
                            MessageBox.Show(save_mes1, save_mbox_caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            saveError = true;
                        }
                    } else {
                        MessageBox.Show(save_mes2, save_mbox_caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        saveError = true;
                    }
                } else  {
                    MessageBox.Show(save_mes2, save_mbox_caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    saveError = true;
                }
            } else {
                MessageBox.Show(save_mbox_mes3, save_mbox_caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        
            // The limit warning shows after any validation message. The transfer checkbox is then
            // unchecked and the target account combo disabled, whatever the outcome.
            if (needActivate == true) {
                MessageBox.Show(mes_stopfix, save_mbox_caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            LoadStat();
            cboxTransfer.IsChecked = false;
            cboxAccountsTo.IsEnabled = false;
        }

        /// <summary>
        /// Restores transaction defaults: expense side, the first entry of each combo, an empty
        /// price through a null Value, and every flag off, shown by the C image hidden and the G
        /// image visible.
        /// </summary>
        private void resetTransDetails()
        {
            rdbExpense.IsChecked = true;
            tboxName.Text = "";
            cmbCategory.SelectedIndex = 0;
            cmbSubcategory.SelectedIndex = 0;
            cboxAccounts.SelectedIndex = 0;
            cboxPayees.SelectedIndex = 0;
            tboxPrice.Value = null;
            tboxNote.Text = "";
            imgReminderC.Visibility = Visibility.Hidden;
            imgReminderG.Visibility = Visibility.Visible;
            imgVoidC.Visibility = Visibility.Hidden;
            imgVoidG.Visibility = Visibility.Visible;
            imgShowC.Visibility = Visibility.Hidden;
            imgShowG.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Restores event defaults, with priority set to the entry at index 1.
        /// </summary>
        private void resetEventDetails()
        {
            tboxSubject.Text = "";
            cmbCategory1.SelectedIndex = 0;
            tboxNote1.Text = "";
            cboxPriority.SelectedIndex = 1;
            cmbWhere.Text = "";
        }

        /// <summary>
        /// Clears first, so repeated calls leave each PriorityList item in the combo once.
        /// </summary>
        private void loadDefPriority()
        {
            cboxPriority.Items.Clear();
            foreach (var i in PriorityList)
            {
                cboxPriority.Items.Add(i);
            }
        }

        /// <summary>
        /// Switching the day discards unsaved input in both forms, moves the picker to the new day,
        /// and rebuilds statistics, transaction rows and event rows with no selection.
        /// </summary>
        private void TransEditWinCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {           
            resetTransDetails();
            resetEventDetails();          
            
            String lang_window4 = "Daily transactions/events";
            String lang_window4_l;
            if (MainWindow.Lang.TryGetValue("2329", out lang_window4_l) == true) { lang_window4 = lang_window4_l; }

            // transEditWinDate is set before the rebuild calls. A null selection converts to
            // DateTime.MinValue.
            transEditWinDate = Convert.ToDateTime(TransEditWinCalendar.SelectedDate);
            dpDate.SelectedDate = transEditWinDate;
            dpDate.DisplayDate = transEditWinDate;
            LoadStat();
            CreateTransactionRows(-1);
            CreateEventRows(-1);
            WinTitle.Text = lang_window4 + " - " + transEditWinDate.ToShortDateString();
                        string lang_stat2 = "Statistic";
                        string lang_stat2_l;
                        if (MainWindow.Lang.TryGetValue("2303", out lang_stat2_l) == true) { lang_stat2 = lang_stat2_l; }
            tblockDailyStat.Text = lang_stat2 + " - " + transEditWinDate.ToShortDateString(); 
        }

        /// <summary>
        /// Selecting today in the calendar raises its date handler, which updates transEditWinDate;
        /// the title and heading are then built from transEditWinDate.
        /// </summary>
        private void btnCalToday_Click(object sender, RoutedEventArgs e)
        {           
            String lang_window4 = "Daily transactions/events";
            String lang_window4_l;
            if (MainWindow.Lang.TryGetValue("2329", out lang_window4_l) == true) { lang_window4 = lang_window4_l; }
            TransEditWinCalendar.SelectedDate = DateTime.Today;
            TransEditWinCalendar.DisplayDate = DateTime.Today;
            CreateTransactionRows(-1);
            WinTitle.Text = lang_window4 + " - " + transEditWinDate.ToShortDateString();
                        string lang_stat2 = "Statistic";
                        string lang_stat2_l;
                        if (MainWindow.Lang.TryGetValue("2303", out lang_stat2_l) == true) { lang_stat2 = lang_stat2_l; }
                        tblockDailyStat.Text = lang_stat2 + " - " + transEditWinDate.ToShortDateString();
        }

        private void rdbExpense_Checked(object sender, RoutedEventArgs e)
        {
            // The null check skips the work when Checked fires while the window is still being
            // built, before cmbCategory exists. Switching side reloads categories, clears
            // subcategories and rebuilds Name suggestions from every entry on the new side,
            // without regard to category.
            if (cmbCategory != null)
            {
                LoadTransCategoriesToComboBox();
                cmbSubcategory.SelectedItem = null;
                cmbSubcategory.Items.Clear();

                string tbn = tboxName.Text;
                nameList.Clear();
                foreach (var i in MainWindow.Transactions)
                {
                    if ((rdbIncome.IsChecked == true && i.IE == 0) || (rdbExpense.IsChecked == true && i.IE == 1))
                    {
                        nameList.Add(i.Name);
                    }
                }
                // The typed name is added to the set, then a List copy becomes ItemsSource so the
                // name can be reselected.
                SortedSet<string> nls = new SortedSet<string>(nameList);
                tboxName.ItemsSource = nls;
                if (tbn != "")
                {
                    nls.Add(tbn);
                }
                tboxName.ItemsSource = new List<string>(nls);
                if (tbn != "")
                {
                    tboxName.SelectedValue = tbn;
                }

            }
            // Both weak flags reset because the category and subcategory were cleared by the
            // reload.
            IsWeakCat = true;
            IsWeakSubCat = true;
            btnSaveTransaction.IsEnabled = true;
        }

        private void rdbIncome_Checked(object sender, RoutedEventArgs e)
        {
            // Mirrors the expense handler for the income side, with the same null guard, reload
            // and name rebuild.
            if(cmbCategory != null)
            {
                LoadTransCategoriesToComboBox();
                cmbSubcategory.SelectedItem = null;
                cmbSubcategory.Items.Clear();
                string tbn = tboxName.Text;
                nameList.Clear();
                foreach (var i in MainWindow.Transactions)
                {
                    if ((rdbIncome.IsChecked == true && i.IE == 0) || (rdbExpense.IsChecked == true && i.IE == 1))
                    {
                        nameList.Add(i.Name);
                    }
                }
                SortedSet<string> nls = new SortedSet<string>(nameList);                
                tboxName.ItemsSource = nls;
                if (tbn != "") {
                    nls.Add(tbn);
                }
                tboxName.ItemsSource = new List<string>(nls);
                if (tbn != "")
                {
                    tboxName.SelectedValue = tbn;
                }
            }
            // Category and subcategory are marked weak again, and saving is enabled.
            IsWeakCat = true;
            IsWeakSubCat = true;
            btnSaveTransaction.IsEnabled = true;
        }

        private void WindowCloseButton_Click(Object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the mouse while the left button stays pressed.
            DragMove();            
        }          
    }
}
