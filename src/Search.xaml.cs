/*
 * Localises the search window: one method reads display strings from the shared MainWindow.Lang
 * lookup by numeric-string key and writes them into column headers, labels, tooltips, tab titles,
 * menu items and combo-box entries. For the transaction, event, account and payee list views it
 * builds GridView column sets in code. Those columns use English literals as defaults, which a
 * found key replaces, and then each finished view is assigned. For most other controls a missing
 * key leaves the control's current text untouched. The method also stores the final tab headers in
 * the four TabItem…BaseName fields and refills four combo boxes, so each item's position depends
 * on the order of the Add calls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.ComponentModel;
using Microsoft.Win32;
using System.Globalization;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for Search.xaml
    /// </summary>
    public partial class Search : Window
    {
        /// <summary>
        /// Every lookup goes through TryGetValue, so a missing key never throws; the local default
        /// or the control's existing text stays instead. The method writes to many named controls
        /// and calls FindResource, so it can only run after InitializeComponent has created them.
        /// Order matters inside the method. Each header reads a local string assigned just above
        /// it, and the payee grid reuses strings that are declared in the account section.
        /// </summary>
        private void SetLanguageText()
        {
            //Set text from language file
            //Set up gridview headers
            /// Transactions
            string lang_DateName = "Date"; //9910
            // Each local starts as an English fallback, and its trailing comment gives the Lang
            // key that can replace it below. If that key is absent, the fallback is used as the
            // header exactly as written, e.g. with no 9909 entry the Type column reads "Type".
            string lang_TypeName = "Type"; //9909
            string lang_NameName = "Name"; //9900
            string lang_CategoryName = "Category"; //9903
            string lang_SubcategoryName = "Subcategory"; //9904
            string lang_IncomeName = "Income"; //9902
            string lang_ExpenseName = "Expense"; //9901
            string lang_AccountName = "Account"; //9905
            string lang_PayeeName = "Payee"; //9926
            string lang_NotesName = "Notes"; //9907
            string lang_LoadLastConfig = "Load previous config"; //2420
            string lang_ReminderName = "Reminder"; //9914
            string lang_VoidName = "Void"; //2339
            string lang_CalendarName = "Calendar"; //0400
            // The first lookup declares msg inline, and every later lookup in the grid sections
            // reuses it. The if guard copies a value only when the key is found, so the default
            // survives a failed lookup.
            if (MainWindow.Lang.TryGetValue("9910", out string msg)) lang_DateName = msg;
            if (MainWindow.Lang.TryGetValue("9909", out msg)) lang_TypeName = msg;
            if (MainWindow.Lang.TryGetValue("9900", out msg)) lang_NameName = msg;
            if (MainWindow.Lang.TryGetValue("9903", out msg)) lang_CategoryName = msg;
            if (MainWindow.Lang.TryGetValue("9904", out msg)) lang_SubcategoryName = msg;
            if (MainWindow.Lang.TryGetValue("9902", out msg)) lang_IncomeName = msg;
            if (MainWindow.Lang.TryGetValue("9901", out msg)) lang_ExpenseName = msg;
            if (MainWindow.Lang.TryGetValue("9905", out msg)) lang_AccountName = msg;
            if (MainWindow.Lang.TryGetValue("9926", out msg)) lang_PayeeName = msg;
            if (MainWindow.Lang.TryGetValue("9907", out msg)) lang_NotesName = msg;
            if (MainWindow.Lang.TryGetValue("9914", out msg)) lang_ReminderName = msg;
            if (MainWindow.Lang.TryGetValue("2502", out msg)) { }
            if (MainWindow.Lang.TryGetValue("2520", out msg)) { }
            if (MainWindow.Lang.TryGetValue("2339", out msg)) lang_VoidName = msg;
            if (MainWindow.Lang.TryGetValue("0400", out msg)) lang_CalendarName = msg;

            // The transactions grid has 14 columns, added in display order. AllowsColumnReorder
            // lets the user drag headers into another order at run time; that changes only what is
            // on screen, not the order of this Columns list.
            GridView grdvw = new GridView();
            grdvw.AllowsColumnReorder = true;
            // The leading "#" column has a fixed header that is never translated, and no
            // DisplayMemberBinding is set for it here.
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = "#",
                DisplayMemberBinding = null,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            // Width = Double.NaN is WPF's auto width, so each column sizes itself to its content.
            // FindResource throws if "GridViewColumnHeaderStyle_Left" cannot be resolved, so every
            // header in all four grids depends on that one style being reachable from this window.
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_DateName,
                DisplayMemberBinding = new Binding("Date"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            // Binding paths such as "TypeofTrans" must match property names on the items shown in
            // the list. A path that matches nothing does not throw: WPF reports a binding error
            // and the cell stays empty.
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_TypeName,
                DisplayMemberBinding = new Binding("TypeofTrans"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_NameName,
                DisplayMemberBinding = new Binding("Name"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_CategoryName,
                DisplayMemberBinding = new Binding("Category"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_SubcategoryName,
                DisplayMemberBinding = new Binding("Subcategory"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            // Income and Expense set no DisplayMemberBinding, so this method does not take their
            // cell values from any item property.
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_IncomeName,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_ExpenseName,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_AccountName,
                DisplayMemberBinding = new Binding("Account"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_PayeeName,
                DisplayMemberBinding = new Binding("Payee"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_ReminderName,
                DisplayMemberBinding = new Binding("Remind"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_VoidName,
                DisplayMemberBinding = new Binding("Vo"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_CalendarName,
                DisplayMemberBinding = new Binding("Cal"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvw.Columns.Add(new GridViewColumn
            {
                Header = lang_NotesName,
                DisplayMemberBinding = new Binding("Note"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            // Replaces whatever view lstvTrans had with this GridView, built in code from the
            // translated headers.
            lstvTrans.View = grdvw;
            /// Events
            string lang_SubjectName = "Subject"; //9916
            // Event headers follow the same default-then-lookup pattern as the transaction
            // headers.
            string lang_DateTimeName = "Date/time"; //9922
            string lang_PriorityName = "Priority"; //9917
            string lang_WhereName = "Where"; //9918
            if (MainWindow.Lang.TryGetValue("9916", out msg)) lang_SubjectName = msg;
            if (MainWindow.Lang.TryGetValue("9922", out msg)) lang_DateTimeName = msg;
            // Category and Notes reuse the transaction-section variables and look up the same
            // keys, 9903 and 9907, again. The event grid therefore shows the same wording for
            // those two headers as the transactions grid.
            if (MainWindow.Lang.TryGetValue("9903", out msg)) lang_CategoryName = msg;
            if (MainWindow.Lang.TryGetValue("9917", out msg)) lang_PriorityName = msg;
            if (MainWindow.Lang.TryGetValue("9918", out msg)) lang_WhereName = msg;
            if (MainWindow.Lang.TryGetValue("9907", out msg)) lang_NotesName = msg;
            // The events grid has seven columns and also starts with an untranslated, unbound "#"
            // column. Its date/time column binds the path "Date", the same path the transactions
            // grid uses.
            GridView grdvwEv = new GridView();
            grdvwEv.AllowsColumnReorder = true;
            grdvwEv.Columns.Add(new GridViewColumn
            {
                Header = "#",
                DisplayMemberBinding = null,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwEv.Columns.Add(new GridViewColumn
            {
                Header = lang_SubjectName,
                DisplayMemberBinding = new Binding("Subject"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwEv.Columns.Add(new GridViewColumn
            {
                Header = lang_DateTimeName,
                DisplayMemberBinding = new Binding("Date"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwEv.Columns.Add(new GridViewColumn
            {
                Header = lang_CategoryName,
                DisplayMemberBinding = new Binding("Category"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwEv.Columns.Add(new GridViewColumn
            {
                Header = lang_PriorityName,
                DisplayMemberBinding = new Binding("Priority"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwEv.Columns.Add(new GridViewColumn
            {
                Header = lang_WhereName,
                DisplayMemberBinding = new Binding("Where"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwEv.Columns.Add(new GridViewColumn
            {
                Header = lang_NotesName,
                DisplayMemberBinding = new Binding("Note"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            // Replaces the events list view with the seven-column grid built above.
            lstvEvent.View = grdvwEv;
            /// Accounts
            string lang_NameName_Acc = "Name"; //9900
            string lang_IBalanceName = "Initial balance"; //0903
            string lang_IDateName = "Initial date"; //0904
            if (MainWindow.Lang.TryGetValue("9900", out msg)) lang_NameName_Acc = msg;
            if (MainWindow.Lang.TryGetValue("0903", out msg)) lang_IBalanceName = msg;
            if (MainWindow.Lang.TryGetValue("0904", out msg)) lang_IDateName = msg;
            if (MainWindow.Lang.TryGetValue("9907", out msg)) lang_NotesName = msg;
            if (MainWindow.Lang.TryGetValue("2502", out msg)) { }
            if (MainWindow.Lang.TryGetValue("2520", out msg)) { }
            // These three totals strings also feed the payee grid further down. This declaration
            // has to stay ahead of the payee section, or that section would refer to names that do
            // not exist yet.
            string lang_IncomeName_Acc = "Total incomes"; //2453
            string lang_ExpenseName_Acc = "Total expenses"; //2454
            string lang_TransName_Acc = "Transactions"; //0434
            if (MainWindow.Lang.TryGetValue("2453", out msg)) lang_IncomeName_Acc = msg;
            if (MainWindow.Lang.TryGetValue("2454", out msg)) lang_ExpenseName_Acc = msg;
            if (MainWindow.Lang.TryGetValue("0434", out msg)) lang_TransName_Acc = msg;
            // The accounts grid has seven columns and no "#" column. Only Name, IDate and Note
            // read item properties. Initial balance, the two totals and the transactions column
            // have no binding set here.
            GridView grdvwAcc = new GridView();
            grdvwAcc.AllowsColumnReorder = true;
            
            grdvwAcc.Columns.Add(new GridViewColumn
            {
                Header = lang_NameName_Acc,
                DisplayMemberBinding = new Binding("Name"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwAcc.Columns.Add(new GridViewColumn
            {
                Header = lang_IBalanceName,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwAcc.Columns.Add(new GridViewColumn
            {
                Header = lang_IDateName,
                DisplayMemberBinding = new Binding("IDate"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwAcc.Columns.Add(new GridViewColumn
            {
                Header = lang_IncomeName_Acc,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwAcc.Columns.Add(new GridViewColumn
            {
                Header = lang_ExpenseName_Acc,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwAcc.Columns.Add(new GridViewColumn
            {
                Header = lang_TransName_Acc,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwAcc.Columns.Add(new GridViewColumn
            {
                Header = lang_NotesName,
                DisplayMemberBinding = new Binding("Note"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            // Replaces the accounts list view with the seven-column grid built above.
            lviewAccounts.View = grdvwAcc;
            /// Payees
            string lang_NameName_Pay = "Description"; //9900
            string lang_WebName_Pay = "Web"; //0951
            string lang_EMailName_Pay = "Email"; //0952
            string lang_AddressName_Pay = "Address"; //0953
            string lang_PhoneName_Pay = "Phone"; //0954
            if (MainWindow.Lang.TryGetValue("9900", out msg)) lang_NameName_Pay = msg;
            if (MainWindow.Lang.TryGetValue("0951", out msg)) lang_WebName_Pay = msg;
            if (MainWindow.Lang.TryGetValue("0952", out msg)) lang_EMailName_Pay = msg;
            if (MainWindow.Lang.TryGetValue("0953", out msg)) lang_AddressName_Pay = msg;
            if (MainWindow.Lang.TryGetValue("0954", out msg)) lang_PhoneName_Pay = msg;
            if (MainWindow.Lang.TryGetValue("9907", out msg)) lang_NotesName = msg;
            if (MainWindow.Lang.TryGetValue("2502", out msg)) { }
            if (MainWindow.Lang.TryGetValue("2520", out msg)) { }
            // The payees grid has nine columns. Its Incomes, Expenses and Transactions headers
            // reuse the account-section strings for keys 2453, 2454 and 0434, and like their
            // account counterparts these three columns have no binding.
            GridView grdvwPay = new GridView();
            grdvwPay.AllowsColumnReorder = true;
            grdvwPay.Columns.Add(new GridViewColumn
            {
                Header = lang_NameName_Pay,
                DisplayMemberBinding = new Binding("Name"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwPay.Columns.Add(new GridViewColumn
            {
                Header = lang_WebName_Pay,
                DisplayMemberBinding = new Binding("Web"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwPay.Columns.Add(new GridViewColumn
            {
                Header = lang_EMailName_Pay,
                DisplayMemberBinding = new Binding("Email"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwPay.Columns.Add(new GridViewColumn
            {
                Header = lang_AddressName_Pay,
                DisplayMemberBinding = new Binding("Address"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwPay.Columns.Add(new GridViewColumn
            {
                Header = lang_PhoneName_Pay,
                DisplayMemberBinding = new Binding("Phone"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwPay.Columns.Add(new GridViewColumn
            {
                Header = lang_IncomeName_Acc,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwPay.Columns.Add(new GridViewColumn
            {
                Header = lang_ExpenseName_Acc,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwPay.Columns.Add(new GridViewColumn
            {
                Header = lang_TransName_Acc,
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            grdvwPay.Columns.Add(new GridViewColumn
            {
                Header = lang_NotesName,
                DisplayMemberBinding = new Binding("Note"),
                HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
                Width = Double.NaN
            });
            // Replaces the payees list view with the nine-column grid built above.
            lviewPayees.View = grdvwPay;
            //Other language properties
            string msg0 = "";
            // Search window
            // Window title
            if (MainWindow.Lang.TryGetValue("2402", out msg0)) WinTitle.Text = msg0;
            // OK button title
            if (MainWindow.Lang.TryGetValue("2402", out msg0)) tblockOKBtn1.Text = msg0;
            // Text labels
            if (MainWindow.Lang.TryGetValue("9910", out msg0)) cboxDate.Content = msg0;
            // From here on, most controls are set only when their key exists, with no fallback in
            // code. Without the key, the control keeps the text it already had. Many controls
            // share keys: the window title, the first OK button and the OK buttons of the other
            // search panels all take 2402.
            if (MainWindow.Lang.TryGetValue("2409", out msg0)) tblockAnd.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9900", out msg0)) cboxName.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9907", out msg0)) cboxNote.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2410", out msg0)) cboxAmount.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2433", out msg0)) cboxType.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9903", out msg0)) cboxCategory.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9905", out msg0)) cboxAccount1.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9926", out msg0)) cboxPayee1.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2413", out msg0)) tblockTransFoundText.Text = msg0;
            if (MainWindow.Lang.TryGetValue("2414", out msg0)) tblockIncFoundText.Text = msg0;
            if (MainWindow.Lang.TryGetValue("2415", out msg0)) tblockExpFoundText.Text = msg0;
            // The "..." suffix is appended only to translated text. If 0267 or 0269 is missing,
            // the button keeps its existing text and gets no suffix.
            if (MainWindow.Lang.TryGetValue("0267", out msg0)) tblockOKBtn2.Text = msg0 + "...";
            if (MainWindow.Lang.TryGetValue("0269", out msg0)) tblockOKBtn6.Text = msg0 + "...";
            if (MainWindow.Lang.TryGetValue("2429", out msg0)) tblockSetup.Text = msg0;
            if (MainWindow.Lang.TryGetValue("1403", out msg0)) tblockSetup1.Text = msg0;
            // Unlike its neighbours, this line has an else branch, so btnLoad always gets a
            // tooltip. It is either the 2420 text or lang_LoadLastConfig, which was declared with
            // the same key near the top and is used only here.
            if (MainWindow.Lang.TryGetValue("2420", out msg0)) btnLoad.ToolTip = msg0; else btnLoad.ToolTip = lang_LoadLastConfig;
            if (MainWindow.Lang.TryGetValue("1300", out msg0)) tblockTransDet.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9901", out msg0)) rdbExpense.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9902", out msg0)) rdbIncome.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9900", out msg0)) tblockName.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9910", out msg0)) tblockDate.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9907", out msg0)) tblockNotes.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9903", out msg0)) tblockCat.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9904", out msg0)) tblockSubcat.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9905", out msg0)) tblockAcc.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9926", out msg0)) tblockPayee.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9906", out msg0)) tblockPrice.Text = msg0;
            if (MainWindow.Lang.TryGetValue("1804", out msg0)) tblockSaveTransBtn.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9912", out msg0)) tblockOKBtn3.Text = msg0;
            if (MainWindow.Lang.TryGetValue("0109", out msg0)) tblockOKBtn4.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9914", out msg0)) cBoxRemind.Content = msg0;
            // The add and edit items for attachments and links get "..." after the translated
            // text. The same four keys are used again for the event-panel menu items with the E
            // suffix.
            if (MainWindow.Lang.TryGetValue("2501", out msg0)) miAAdd.Header = msg0 + "...";
            if (MainWindow.Lang.TryGetValue("2503", out msg0)) miAEdit.Header = msg0 + "...";
            if (MainWindow.Lang.TryGetValue("2521", out msg0)) miLAdd.Header = msg0 + "...";
            if (MainWindow.Lang.TryGetValue("2523", out msg0)) miLEdit.Header = msg0 + "...";
            // The transaction and event panels each have their own links and attachments buttons.
            // Each pair, with and without the E suffix, shares one key: 2524 for links and 2500
            // for attachments.
            if (MainWindow.Lang.TryGetValue("2524", out msg0)) sbtnLinks.ToolTip = msg0;
            if (MainWindow.Lang.TryGetValue("2500", out msg0)) sbtnAttachments.ToolTip = msg0;
            if (MainWindow.Lang.TryGetValue("2524", out msg0)) sbtnLinksE.ToolTip = msg0;
            if (MainWindow.Lang.TryGetValue("2500", out msg0)) sbtnAttachmentsE.ToolTip = msg0;

            // Each image pair ending in C and G has its own pair of keys: 2337/2338, 2340/2341 and
            // 2342/2343. Keys 2340 and 2342 are reused below for cboxVoidS and cboxHideS, so those
            // checkboxes show the same text as the imgVoidC and imgShowC tooltips.
            if (MainWindow.Lang.TryGetValue("2337", out msg0)) imgReminderC.ToolTip = msg0;
            if (MainWindow.Lang.TryGetValue("2338", out msg0)) imgReminderG.ToolTip = msg0;
            if (MainWindow.Lang.TryGetValue("2340", out msg0)) imgVoidC.ToolTip = msg0;
            if (MainWindow.Lang.TryGetValue("2341", out msg0)) imgVoidG.ToolTip = msg0;
            if (MainWindow.Lang.TryGetValue("2342", out msg0)) imgShowC.ToolTip = msg0;
            if (MainWindow.Lang.TryGetValue("2343", out msg0)) imgShowG.ToolTip = msg0;
            // The four tab headers are set before the base names are copied from them.
            if (MainWindow.Lang.TryGetValue("0434", out msg0)) tiTransactions.Header = msg0;
            if (MainWindow.Lang.TryGetValue("9923", out msg0)) tiEvent.Header = msg0;
            if (MainWindow.Lang.TryGetValue("0261", out msg0)) tiAccount.Header = msg0;
            if (MainWindow.Lang.TryGetValue("0270", out msg0)) tiPayee.Header = msg0;
            // These base names are captured after the headers above, so each holds the translated
            // header, or the existing header when its key is missing. Moving these lines above the
            // lookups would store the untranslated text. Each Header must be non-null at this
            // point, or ToString throws a NullReferenceException.
            TabItemTransactonsBaseName = tiTransactions.Header.ToString();
            TabItemEventsBaseName = tiEvent.Header.ToString();
            TabItemAccountsBaseName = tiAccount.Header.ToString();
            TabItemPayeesBaseName = tiPayee.Header.ToString();
            // Set reminder
            if (MainWindow.Lang.TryGetValue("2430", out msg0)) cboxRemindS.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9914", out msg0)) cBoxRemind.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2340", out msg0)) cboxVoidS.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2342", out msg0)) cboxHideS.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2452", out msg0)) cboxHideTransfer.Content = msg0;
            // The link and attachment filter checkboxes use 2445 and 2446. The event, account and
            // payee panels use the same two keys below, so all four panels show the same wording.
            if (MainWindow.Lang.TryGetValue("2445", out msg0)) cboxLinkS.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2446", out msg0)) cboxAttachmentS.Content = msg0;
            // Set the event
            // Text headers
            if (MainWindow.Lang.TryGetValue("9916", out msg0)) cboxName1.Content = msg0;
            // All four "setup" captions take 2429: this one, tblockSetup, tblockSetup4 and
            // tblockSetup5. tblockSetup1 instead uses 1403, the key also used by the account and
            // payee context menus.
            if (MainWindow.Lang.TryGetValue("2429", out msg0)) tblockSetup2.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9910", out msg0)) cboxDate1.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2409", out msg0)) tblockAnd1.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9903", out msg0)) cboxCategory1.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9917", out msg0)) cboxPriority.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9918", out msg0)) cboxWhere.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2445", out msg0)) cboxLink.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2446", out msg0)) cboxAttachment.Content = msg0;
            // Text locators
            if (MainWindow.Lang.TryGetValue("1733", out msg0)) cboxNote1.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9909", out msg0)) cboxTypeSR.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2431", out msg0)) tblockTransFoundText1.Text = msg0;
            // The event panel's OK button uses 2402, the same key as the transaction, account and
            // payee OK buttons.
            if (MainWindow.Lang.TryGetValue("2402", out msg0)) tblockOKBtn5.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9923", out msg0)) tblockSetup3.Text = msg0;
            // These two event-panel buttons reuse 9912 and 0109, the same keys as tblockOKBtn3 and
            // tblockOKBtn4 on the transaction panel.
            if (MainWindow.Lang.TryGetValue("9912", out msg0)) tblockOKBtn7.Text = msg0;
            if (MainWindow.Lang.TryGetValue("0109", out msg0)) tblockOKBtn8.Text = msg0;
            // New transaction window
            if (MainWindow.Lang.TryGetValue("2322", out msg0)) tblockTransDet1.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9916", out msg0)) tblockSubject.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9922", out msg0)) tblockDateTime.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9903", out msg0)) tblockCat2.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9917", out msg0)) tblockPriority.Text = msg0;
            // tblockSubcat2 takes 9918, the key used for the Where column header, so it shows that
            // text rather than the subcategory text from 9904.
            if (MainWindow.Lang.TryGetValue("9918", out msg0)) tblockSubcat2.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9907", out msg0)) tblockNotes1.Text = msg0;
            if (MainWindow.Lang.TryGetValue("2323", out msg0)) tblockSaveTransBtn1.Text = msg0;
            // Data grids
            if (MainWindow.Lang.TryGetValue("2520", out msg0)) cboxLinkLink.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9900", out msg0)) cboxLinkDesc.Content = msg0;
            if (MainWindow.Lang.TryGetValue("0200", out msg0)) cboxAttName.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2520", out msg0)) cboxLinkLinkE.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9900", out msg0)) cboxLinkDescE.Content = msg0;
            if (MainWindow.Lang.TryGetValue("0200", out msg0)) cboxAttNameE.Content = msg0;
            // Messages
            if (MainWindow.Lang.TryGetValue("2440", out msg0)) tblockSelectedText.Text = msg0;
            if (MainWindow.Lang.TryGetValue("2441", out msg0)) tblockSelectedIncomeText.Text = msg0;
            if (MainWindow.Lang.TryGetValue("2442", out msg0)) tblockSelectedExpenseText.Text = msg0;
            // Others
            // Context menu
            if (MainWindow.Lang.TryGetValue("2332", out msg0)) cmConvertToRec.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2333", out msg0)) cmDuplicateTrans.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2334", out msg0)) cmDuplicateTransToday.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2335", out msg0)) cmDuplicateTransYesterday.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2351", out msg0)) cmDuplicateTransSpecDate.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2348", out msg0)) cmListSameDescription.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2349", out msg0)) cmListSamePayee.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2333", out msg0)) cmDuplicateEvent.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2334", out msg0)) cmDuplicateEventToday.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2335", out msg0)) cmDuplicateEventYesterday.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2351", out msg0)) cmDuplicateEventSpecDate.Header = msg0;
            if (MainWindow.Lang.TryGetValue("2350", out msg0)) cmListSameDescriptionE.Header = msg0;
            // The export menu item gets "..." only when 0271 is found. The account and payee
            // export buttons set further down, with 0272 and 0273, get no suffix.
            if (MainWindow.Lang.TryGetValue("0271", out msg0)) cmExportTrans.Header = msg0 + "...";
            if (MainWindow.Lang.TryGetValue("2501", out msg0)) miAAddE.Header = msg0 + "...";
            if (MainWindow.Lang.TryGetValue("2503", out msg0)) miAEditE.Header = msg0 + "...";
            if (MainWindow.Lang.TryGetValue("2521", out msg0)) miLAddE.Header = msg0 + "...";
            if (MainWindow.Lang.TryGetValue("2523", out msg0)) miLEditE.Header = msg0 + "...";
            // These defaults serve the combo boxes below. Unlike the labels above, each Add has an
            // else branch, so every list always gets the same number of items: the translated text
            // when the key exists, otherwise this English string.
            string lang_DTypeMFName = "Between"; //2406
            string lang_DTypeFFName = "Before"; //2407
            string lang_DTypeAFName = "After"; //2408
            // These three strings fill cboxIncExp at the end. All the other strings in this block
            // fill the date-type lists.
            string lang_DAbsFName = "Incomes and expenses"; //2403
            string lang_DFixFName = "Incomes"; //2404
            string lang_DFixAFName = "Expenses"; //2405
            string lang_DFixLName = "Last month"; //2418
            string lang_DFixNName = "Current month"; //2419
            string lang_DFixLWName = "Last week"; //2421
            string lang_DFixNWName = "Current week"; //2422
            string lang_DFixMTDName = "Month-to-date (MTD)"; //2423
            string lang_DFixQTDName = "Quarter-to-date (QTD)"; //2424
            string lang_DFixYTDName = "Year-to-date (YTD)"; //2425
            string lang_DFixLMTDName = "MTD for prior month"; //2426
            string lang_DFixLQTDName = "QTD for prior quarter"; //2427
            string lang_DFixLYTDName = "YTD for prior year"; //2428
            string lang_DFixTName = "Until today"; //2434
            string lang_DFixYName = "Until yesterday"; //2435
            string lang_DFixTTMName = "Two months ago"; //2436
            string lang_DFixTrMName = "Three months ago"; //2439
            string lang_DFixTwWName = "Two weeks ago"; //2437
            string lang_DFixThWName = "Three weeks ago"; //2438
            string lang_DFixTyName = "This year"; //2443
            string lang_DFixLyName = "Last year"; //2444
            // Clearing first means a repeated call rebuilds each list instead of appending
            // duplicates. After this, each item's index comes only from the order of the Adds
            // below.
            cboxDType.Items.Clear();
            cboxDType1.Items.Clear();
            cboxDTypeAcc.Items.Clear();
            cboxIncExp.Items.Clear();
            // The three range choices carry "..." in both the translated and the fallback text.
            // They are added to cboxDType first, so they sit at index 0 (between), 1 (before) and
            // 2 (after).
            if (MainWindow.Lang.TryGetValue("2406", out msg0)) cboxDType.Items.Add(msg0 + "..."); else cboxDType.Items.Add(lang_DTypeMFName + "...");
            if (MainWindow.Lang.TryGetValue("2407", out msg0)) cboxDType.Items.Add(msg0 + "..."); else cboxDType.Items.Add(lang_DTypeFFName + "...");
            if (MainWindow.Lang.TryGetValue("2408", out msg0)) cboxDType.Items.Add(msg0 + "..."); else cboxDType.Items.Add(lang_DTypeAFName + "...");
            // cboxDTypeAcc receives only these three range choices, so it holds three items.
            // Filling it between the two cboxDType blocks does not change either list's order,
            // because each Add appends to its own Items collection.
            if (MainWindow.Lang.TryGetValue("2406", out msg0)) cboxDTypeAcc.Items.Add(msg0 + "..."); else cboxDTypeAcc.Items.Add(lang_DTypeMFName + "...");
            if (MainWindow.Lang.TryGetValue("2407", out msg0)) cboxDTypeAcc.Items.Add(msg0 + "..."); else cboxDTypeAcc.Items.Add(lang_DTypeFFName + "...");
            if (MainWindow.Lang.TryGetValue("2408", out msg0)) cboxDTypeAcc.Items.Add(msg0 + "..."); else cboxDTypeAcc.Items.Add(lang_DTypeAFName + "...");
            // The 18 fixed periods follow, giving cboxDType 21 items. Counting on from 3: until
            // today 3, until yesterday 4, current week 5, last week 6, two weeks ago 7, three
            // weeks ago 8, current month 9, last month 10. Then come two months ago 11, three
            // months ago 12, this year 13, last year 14, MTD 15, QTD 16, YTD 17, then the prior
            // MTD, QTD and YTD at 18, 19 and 20. Inserting, removing or swapping a line here
            // shifts every later index.
            if (MainWindow.Lang.TryGetValue("2434", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixTName);
            if (MainWindow.Lang.TryGetValue("2435", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixYName);
            if (MainWindow.Lang.TryGetValue("2422", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixNWName);
            if (MainWindow.Lang.TryGetValue("2421", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixLWName);
            if (MainWindow.Lang.TryGetValue("2437", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixTwWName);
            if (MainWindow.Lang.TryGetValue("2438", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixThWName);
            if (MainWindow.Lang.TryGetValue("2419", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixNName);
            if (MainWindow.Lang.TryGetValue("2418", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixLName);
            if (MainWindow.Lang.TryGetValue("2436", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixTTMName);
            if (MainWindow.Lang.TryGetValue("2439", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixTrMName);
            if (MainWindow.Lang.TryGetValue("2443", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixTyName);
            if (MainWindow.Lang.TryGetValue("2444", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixLyName);
            if (MainWindow.Lang.TryGetValue("2423", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixMTDName);
            if (MainWindow.Lang.TryGetValue("2424", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixQTDName);
            if (MainWindow.Lang.TryGetValue("2425", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixYTDName);
            if (MainWindow.Lang.TryGetValue("2426", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixLMTDName);
            if (MainWindow.Lang.TryGetValue("2427", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixLQTDName);
            if (MainWindow.Lang.TryGetValue("2428", out msg0)) cboxDType.Items.Add(msg0); else cboxDType.Items.Add(lang_DFixLYTDName);
            // cboxDType1 gets the same 21 entries in the same order, so an index means the same
            // period in both lists. Keeping that true requires any change to one block to be
            // repeated in the other.
            if (MainWindow.Lang.TryGetValue("2406", out msg0)) cboxDType1.Items.Add(msg0 + "..."); else cboxDType1.Items.Add(lang_DTypeMFName + "...");
            if (MainWindow.Lang.TryGetValue("2407", out msg0)) cboxDType1.Items.Add(msg0 + "..."); else cboxDType1.Items.Add(lang_DTypeFFName + "...");
            if (MainWindow.Lang.TryGetValue("2408", out msg0)) cboxDType1.Items.Add(msg0 + "..."); else cboxDType1.Items.Add(lang_DTypeAFName + "...");
            if (MainWindow.Lang.TryGetValue("2434", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixTName);
            if (MainWindow.Lang.TryGetValue("2435", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixYName);
            if (MainWindow.Lang.TryGetValue("2422", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixNWName);
            if (MainWindow.Lang.TryGetValue("2421", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixLWName);
            if (MainWindow.Lang.TryGetValue("2437", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixTwWName);
            if (MainWindow.Lang.TryGetValue("2438", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixThWName);
            if (MainWindow.Lang.TryGetValue("2419", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixNName);
            if (MainWindow.Lang.TryGetValue("2418", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixLName);
            if (MainWindow.Lang.TryGetValue("2436", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixTTMName);
            if (MainWindow.Lang.TryGetValue("2439", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixTrMName);
            if (MainWindow.Lang.TryGetValue("2443", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixTyName);
            if (MainWindow.Lang.TryGetValue("2444", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixLyName);
            if (MainWindow.Lang.TryGetValue("2423", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixMTDName);
            if (MainWindow.Lang.TryGetValue("2424", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixQTDName);
            if (MainWindow.Lang.TryGetValue("2425", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixYTDName);
            if (MainWindow.Lang.TryGetValue("2426", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixLMTDName);
            if (MainWindow.Lang.TryGetValue("2427", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixLQTDName);
            if (MainWindow.Lang.TryGetValue("2428", out msg0)) cboxDType1.Items.Add(msg0); else cboxDType1.Items.Add(lang_DFixLYTDName);
            // cboxIncExp ends with three items: index 0 for incomes and expenses, 1 for incomes, 2
            // for expenses.
            if (MainWindow.Lang.TryGetValue("2403", out msg0)) cboxIncExp.Items.Add(msg0); else cboxIncExp.Items.Add(lang_DAbsFName);
            if (MainWindow.Lang.TryGetValue("2404", out msg0)) cboxIncExp.Items.Add(msg0); else cboxIncExp.Items.Add(lang_DFixFName);
            if (MainWindow.Lang.TryGetValue("2405", out msg0)) cboxIncExp.Items.Add(msg0); else cboxIncExp.Items.Add(lang_DFixAFName);
            // Accounts window
            // Text headers
            if (MainWindow.Lang.TryGetValue("2429", out msg0)) tblockSetup4.Text = msg0;
            if (MainWindow.Lang.TryGetValue("9900", out msg0)) cboxNameAcc.Content = msg0;
            // The account date and balance checkboxes reuse 0904 and 0903, the keys of the Initial
            // date and Initial balance column headers, so filter and column wording match.
            if (MainWindow.Lang.TryGetValue("0904", out msg0)) cboxDateAcc.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2409", out msg0)) tblockAndAcc.Text = msg0;
            if (MainWindow.Lang.TryGetValue("0903", out msg0)) cboxIBalanceAcc.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9907", out msg0)) cboxNoteAcc.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2445", out msg0)) cboxLinkSAcc.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2520", out msg0)) cboxLinkLinkAcc.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9900", out msg0)) cboxLinkDescAcc.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2446", out msg0)) cboxAttachmentSAcc.Content = msg0;
            if (MainWindow.Lang.TryGetValue("0200", out msg0)) cboxAttNameAcc.Content = msg0;
            // OK button title
            if (MainWindow.Lang.TryGetValue("2402", out msg0)) tblockOKBtnAcc.Text = msg0;
            // Text labels
            if (MainWindow.Lang.TryGetValue("2450", out msg0)) { tblockAccFoundText1.Text = msg0; }
            if (MainWindow.Lang.TryGetValue("0261", out msg0)) tblockSetupAcc.Text = msg0;
            // The account export button takes 0272 without "...", unlike the export menu item on
            // the transaction list.
            if (MainWindow.Lang.TryGetValue("0272", out msg0)) tblockOKBtnExpAcc.Text = msg0;
            // Context menu
            if (MainWindow.Lang.TryGetValue("1403", out msg0)) cmAccList.Header = msg0;
            // Payees window
            // Text headers
            if (MainWindow.Lang.TryGetValue("2429", out msg0)) tblockSetup5.Text = msg0;
            // The payee filter checkboxes reuse 0951 to 0954, the keys of the payee column
            // headers, so each filter matches the wording of its column.
            if (MainWindow.Lang.TryGetValue("9900", out msg0)) cboxNamePay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("0951", out msg0)) cboxWebPay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("0952", out msg0)) cboxEMailPay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("0953", out msg0)) cboxAddressPay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("0954", out msg0)) cboxPhonePay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9907", out msg0)) cboxNotePay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2445", out msg0)) cboxLinkSPay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2520", out msg0)) cboxLinkLinkPay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("9900", out msg0)) cboxLinkDescPay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("2446", out msg0)) cboxAttachmentSPay.Content = msg0;
            if (MainWindow.Lang.TryGetValue("0200", out msg0)) cboxAttNamePay.Content = msg0;
            // OK button title
            if (MainWindow.Lang.TryGetValue("2402", out msg0)) tblockOKBtnPay.Text = msg0;
            // Text labels
            if (MainWindow.Lang.TryGetValue("2451", out msg0)) { tblockPayFoundText1.Text = msg0; }
            if (MainWindow.Lang.TryGetValue("0270", out msg0)) tblockSetupPay.Text = msg0;
            // The payee export button takes 0273, again with no "..." suffix.
            if (MainWindow.Lang.TryGetValue("0273", out msg0)) tblockOKBtnExpPay.Text = msg0;
            // Context menu
            if (MainWindow.Lang.TryGetValue("1403", out msg0)) cmPayeeList.Header = msg0;
        }

    }
}
