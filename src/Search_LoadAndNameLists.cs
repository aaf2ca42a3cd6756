/*
 * Prepares the search window when it opens and fills its list controls from MainWindow data.
 * Window_Loaded clears MainWindow's four local attachment and link lists, hides several controls
 * and builds the priority choices. If a search string was passed in, it runs the name search on
 * each tab and selects a tab that has results. It then sets dates, filter boxes and the first day
 * of the week, and runs the events, accounts and payees searches once more. The name-list helpers
 * give each autocomplete box a sorted list with no duplicates that still holds the text already
 * typed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace obbevan
{
    public partial class Search : Window
    {
        /// <summary>
        /// Holds a blank entry followed by Low, Medium and High, in the UI language when entries
        /// exist. cboxPriority1 and cboxPriorityS are both copied from this list, so it must be
        /// filled before either of them.
        /// </summary>
        private List<String> PriorityList = new List<string>();
        /// <summary>
        /// Text handed in from outside before loading. If it equals the placeholder text, it counts
        /// as no query.
        /// </summary>
        public string searchString;

        /// <summary>
        /// Stays false through all of the setup and becomes true only just before the last three
        /// searches in Window_Loaded.
        /// </summary>
        bool WinLoaded = false;

        /// <summary>
        /// True only while the four searches for a passed-in string run, and reset right after
        /// them.
        /// </summary>
        bool searchFromOut = false;

        /// <summary>
        /// Raw transaction names, which may repeat. LoadNameListInitial removes the duplicates
        /// through a SortedSet.
        /// </summary>
        private List<String> nameList = new List<String>();
        private List<string> nameListEvent = new List<string>();

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // These lists live on MainWindow, so clearing them here drops whatever an earlier use
            // left behind.
            MainWindow.Attachments_local.Clear();
            MainWindow.Links_local.Clear();
            MainWindow.Attachments_localE.Clear();
            MainWindow.Links_localE.Clear();
 
            tiEvent.Visibility = Visibility.Collapsed;
            sbtnLinks.Visibility = Visibility.Collapsed;
            sbtnAttachments.Visibility = Visibility.Collapsed;
            sbtnLinksE.Visibility = Visibility.Collapsed;
            sbtnAttachmentsE.Visibility = Visibility.Collapsed;
            cmExportTrans.Visibility = Visibility.Collapsed;

            VersionSetup();

            // FillPriorityList must run before loadDefPriority and FillPriorityToSearchPri, since
            // both copy PriorityList.
            FillPriorityList();
            loadDefPriority();

            borderDetails.Visibility = Visibility.Collapsed;
            borderDetails1.Visibility = Visibility.Collapsed;

            SortTransactions();
            SortEvents();

            SetLanguageText();

            // The placeholder defaults to the English text and is replaced by language entry 2401
            // when that entry exists.
            string lbsrc = "Search...";
            string sVal = "";
            if (MainWindow.Lang.TryGetValue("2401", out sVal))
            {
                lbsrc = sVal;
            }

            if (searchString == lbsrc)
            {
                searchString = "";
            }

            tblockTransFound.Visibility = Visibility.Collapsed;
            tblockTransFound1.Visibility = Visibility.Collapsed;
            tblockAccFound1.Visibility = Visibility.Collapsed;
            tblockPayFound1.Visibility = Visibility.Collapsed;
            tblockIncFound.Visibility = Visibility.Collapsed;
            tblockExpFound.Visibility = Visibility.Collapsed;

            // For example, with searchString "rent" the name filter on all four tabs is ticked and
            // filled with "rent" before the searches run.
            if (searchString != "")
            {
                searchFromOut = true;
                cboxName.IsChecked = true;
                tboxNameS.Text = searchString;
                cboxName1.IsChecked = true;
                tboxNameS1.Text = searchString;
                cboxNameAcc.IsChecked = true;
                tboxNameSAcc.Text = searchString;
                cboxNamePay.IsChecked = true;
                tboxNameSPay.Text = searchString;

                btnSearch_Click(this, null);
                btnSearch1_Click(this, null);
                btnSearchAcc_Click(this, null);
                btnSearchPay_Click(this, null);
                // The tab checks cascade: Transactions stays selected when it has hits, otherwise
                // the first of Events, Accounts, Payees with results is chosen. At most one
                // condition can be true. Events found on a collapsed events tab count as none, so
                // a hidden tab is never selected.
                int eventsFound = tiEvent.Visibility == Visibility.Visible ? ResultEvents.Count : 0;
                if (ResultTransactions.Count == 0 && eventsFound != 0)
                {
                    tiEvent.IsSelected = true;
                }

                if (ResultTransactions.Count == 0 && eventsFound == 0 && ResultAccounts.Count != 0)
                {
                    tiAccount.IsSelected = true;
                }

                if (ResultTransactions.Count == 0 && eventsFound == 0 && ResultAccounts.Count == 0 && ResultPayees.Count != 0)
                {
                    tiPayee.IsSelected = true;
                }

                // Clearing the string and the flag ends the passed-in search, so the searches at
                // the end of the method run as normal ones.
                searchString = "";
                searchFromOut = false;
                tblockTransFound.Visibility = Visibility.Visible;
                tblockTransFound1.Visibility = Visibility.Collapsed;
                tblockAccFound1.Visibility = Visibility.Visible;
                tblockPayFound1.Visibility = Visibility.Visible;
                tblockIncFound.Visibility = Visibility.Visible;
                tblockExpFound.Visibility = Visibility.Visible;

            }

            // Every start and end picker opens on today, so a range is a single day until the user
            // changes it.
            dpStart.SelectedDate = DateTime.Today;
            dpStart.DisplayDate = DateTime.Today;
            dpEnd.SelectedDate = DateTime.Today;
            dpEnd.DisplayDate = DateTime.Today;

            dpStart1.SelectedDate = DateTime.Today;
            dpStart1.DisplayDate = DateTime.Today;
            dpEnd1.SelectedDate = DateTime.Today;
            dpEnd1.DisplayDate = DateTime.Today;

            dpStartAcc.SelectedDate = DateTime.Today;
            dpStartAcc.DisplayDate = DateTime.Today;
            dpEndAcc.SelectedDate = DateTime.Today;
            dpEndAcc.DisplayDate = DateTime.Today;

            cboxIncExp.SelectedIndex = 0;

                    cboxDType.SelectedIndex = 1;
                    cboxDType1.SelectedIndex = 1;
                    cboxDTypeAcc.SelectedIndex = 1;

            tblockAnd.Foreground = Brushes.Gray;
            tblockAnd1.Foreground = Brushes.Gray;
            FillCategory();
            FillEventCategory();
            FillTransType();
            FillAccount();
            FillPayee();

            FillPriorityToSearchPri();

            // The first start pickers begin disabled, while their end pickers stay enabled.
            dpStart.IsEnabled = false;
            dpStart1.IsEnabled = false;

            // A value of 1 selects Monday and 0 selects Sunday. Any other value leaves the pickers
            // at their default first day.
            if (MainWindow.ReservedProgramIntParam2 == 1)
            {
                dpStart.FirstDayOfWeek = DayOfWeek.Monday;
                dpEnd.FirstDayOfWeek = DayOfWeek.Monday;
                dpStart1.FirstDayOfWeek = DayOfWeek.Monday;
                dpEnd1.FirstDayOfWeek = DayOfWeek.Monday;
                dpDate.FirstDayOfWeek = DayOfWeek.Monday;
                dpStartAcc.FirstDayOfWeek = DayOfWeek.Monday;
                dpEndAcc.FirstDayOfWeek = DayOfWeek.Monday;
            }

            if (MainWindow.ReservedProgramIntParam2 == 0)
            {
                dpStart.FirstDayOfWeek = DayOfWeek.Sunday;
                dpEnd.FirstDayOfWeek = DayOfWeek.Sunday;
                dpStart1.FirstDayOfWeek = DayOfWeek.Sunday;
                dpEnd1.FirstDayOfWeek = DayOfWeek.Sunday;
                dpDate.FirstDayOfWeek = DayOfWeek.Sunday;
                dpStartAcc.FirstDayOfWeek = DayOfWeek.Sunday;
                dpEndAcc.FirstDayOfWeek = DayOfWeek.Sunday;
            }

            // With no saved search configuration there is nothing to load, so the Load button
            // starts disabled.
            if (MainWindow.lastSearchConfig.Count == 0)
            {
                btnLoad.IsEnabled = false;
            }

            lstvEvent.SelectionMode = System.Windows.Controls.SelectionMode.Single;

            // Index 2 is Medium, since index 0 is the blank entry. The guard keeps SelectedIndex
            // within the items.
            if (cboxPriorityS.Items.Count >= 3)
            {
                cboxPriorityS.SelectedIndex = 2;
            }

            WinLoaded = true;

            // These three searches run on every load, and again after a passed-in search. The
            // transactions search is not repeated here.
            btnSearch1_Click(this, null);
            btnSearchAcc_Click(this, null);
            btnSearchPay_Click(this, null);
        }

        /// <summary>
        /// Each label falls back to English when its language entry is missing.
        /// </summary>
        private void FillPriorityList()
        {
            String Low = "Low";
            String Medium = "Medium";
            String High = "High";


            string localString = "";
            string localString1 = "";
            string localString2 = "";

            if (obbevan.MainWindow.Lang.TryGetValue("9919", out localString))
            {
                Low = localString;
            }

            if (obbevan.MainWindow.Lang.TryGetValue("9920", out localString1))
            {
                Medium = localString1;
            }

            if (obbevan.MainWindow.Lang.TryGetValue("9921", out localString2))
            {
                High = localString2;
            }

            PriorityList.Clear();
            // The blank entry puts Low, Medium and High at indexes 1 to 3.
            PriorityList.Add("");
            PriorityList.Add(Low);
            PriorityList.Add(Medium);
            PriorityList.Add(High);

        }

        private void loadDefPriority()
        {
            cboxPriority1.Items.Clear();
            foreach (String priority in PriorityList)
                cboxPriority1.Items.Add(priority);
        }

        private void FillPriorityToSearchPri()
        {
            cboxPriorityS.Items.Clear();
            foreach (String priority in PriorityList)
                cboxPriorityS.Items.Add(priority);
        }

        /// <summary>
        /// Builds the autocomplete source for transaction names. Only names of transactions that
        /// match the checked radio button are kept: IE 0 for income, IE 1 for expense.
        /// </summary>
        private void LoadNameListInitial()
        {
            // The current text is read first, so it can be added back and selected once the source
            // is replaced.
            string temp = tboxName.Text;

            nameList.Clear();
            foreach (Transact transact in obbevan.MainWindow.Transactions)
            {
                if (((bool)rdbIncome.IsChecked && transact.IE == 0) || ((bool)rdbExpense.IsChecked && transact.IE == 1))
                    nameList.Add(transact.Name);
            }
            // The SortedSet drops duplicates and sorts the names: {"Rent","Food","Rent"} becomes
            // {"Food","Rent"}.
            SortedSet<String> hs = new SortedSet<String>(nameList);
            tboxName.ItemsSource = hs;

            // Text that matches no stored name is still added, so it stays selectable. With "Gym"
            // typed, the set becomes {"Food","Gym","Rent"}.
            if (temp != "")
            {
                hs.Add(temp);
            }

            // A new list is set after the Add: SortedSet sends no change notice, and setting the
            // same set again changes nothing, so the control would not show the added item.
            tboxName.ItemsSource = new List<String>(hs);

            if (temp != "")
            {
                tboxName.SelectedValue = temp;
            }
        }

        /// <summary>
        /// Works the same way as LoadNameListInitial, but for event subjects, which have no income
        /// or expense filter.
        /// </summary>
        private void LoadNameListInitialEvent()
        {
            string temp = tboxSubject.Text;

            nameListEvent.Clear();
            foreach (Event theEvent in obbevan.MainWindow.Events)
            {
                nameListEvent.Add(theEvent.Subject);
            }
            SortedSet<String> hs = new SortedSet<String>(nameListEvent);
            tboxSubject.ItemsSource = hs;

            if (temp != "")
            {
                hs.Add(temp);
            }

            tboxSubject.ItemsSource = new List<String>(hs);

            if (temp != "")
            {
                tboxSubject.SelectedValue = temp;
            }
        }

        /// <summary>
        /// Puts a blank first item in front of the event categories, which keep MainWindow's order
        /// and are not sorted.
        /// </summary>
        private void LoadEventCategoriesToComboBox()
        {
            cmbCategory1.Items.Clear();
            cmbCategory1.Items.Add("");
            foreach (String cat in obbevan.MainWindow.EventCategories)
        cmbCategory1.Items.Add(cat);
        }
    }
}
