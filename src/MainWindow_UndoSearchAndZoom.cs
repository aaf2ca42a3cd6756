/*
 * Event handlers for one part of the main window: dialogs, help links, calendar charts, search,
 * reminders, undo snapshots, zoom, printing and the tray icon. Dialogs that can change data follow
 * one order: clear IsTransChange, copy the live collections into AllDataTemp with
 * SaveAllDataToTemp, show the dialog modally, and if IsTransChange has been set, push that copy
 * onto the undo pool with SaveAllDataToUndo and refresh the views. Showing and enabling a Generate
 * button marks that view as out of date, and the view is not rebuilt until the button is used.
 * Most dialogs take a saved width and height from winSizes, looked up by their WinName plus "W" or
 * "H".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        //CALCULATOR FUNCTIONS
        //opens the calculator window
        private void mmCalc_Click(object sender, RoutedEventArgs e)
        {            
            // A new calculator window is made on each click, so nothing is kept from an earlier
            // calculator except the value passed in below.
            CalculatorC calcWin = new CalculatorC();
            // The stored memory is handed over only when it is nonzero; at zero the calculator
            // keeps whatever memory it starts with.
            if (CalcMem != 0)
            {
                calcWin.calccontrol.Memory = CalcMem;
            }
            //set the focus into the calculator
            calcWin.calccontrol.Focus();
            // Setting the owner before ShowDialog keeps the calculator modal over this window, and
            // the handler waits here until it closes.
            calcWin.Owner = this;
            calcWin.ShowDialog();
        }
        //END OF CALCULATOR FUNCTIONS


        //HELP FUNCTIONS
        //help, homepage and support acts
        private void mmHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each help and web handler swallows every exception from Process.Start, so a
                // missing file or target leaves the click with no effect instead of crashing the
                // window.
                Process.Start("Help.chm");
            }
            catch { }
        }
        private void mmHomepage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(programLink);
            }
            catch { }
        }
        private void mmSupport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(programSupportLink);
            }
            catch { }
        }
        private void mmTT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(programTT);
            }
            catch { }
        }
        //about act
        private void mmAbout_Click(object sender, RoutedEventArgs e)
        {
            // The about box is modal to this window in the same way as the calculator.
            AboutC aboutWin = new AboutC();
            aboutWin.Owner = this;
            aboutWin.ShowDialog();
        }
        //END OF HELP FUNCTIONS


        //CALENDAR FUNCTIONS
        //year changed event handlers for enabling ReGenerate button
        private void lblYear_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Changing the year does not rebuild the calendar; it only reveals its Generate button
            // so the user can rebuild it.
            btnGenerateCal.IsEnabled = true;
            btnGenerateCal.Visibility = Visibility.Visible;
        }
        private void lblYear1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Both of these year pickers feed the same statistics Generate button.
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }
        private void lblYear2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }
        private void lblYear3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Both of these year pickers feed the same report Generate button.
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = Visibility.Visible;
        }
        private void lblYear4_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = Visibility.Visible;
        }
        private void cboxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unlike the year pickers, a type change rebuilds the report at once, passing null
            // event args.
            btnGenerateRep_Click_1(this, null);
        }

        //whole month/first and second half of the month/monthly totals radiogroup selection
        private void cboxSubcategory_Click(object sender, RoutedEventArgs e)
        {
            // Like the year pickers, these options only mark the statistics view as out of date.
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }

        //include empty categories radiogroup selection
        private void cboxEmptycategory_Click(object sender, RoutedEventArgs e)
        {
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }
        //END OF CALENDAR FUNCTIONS

        //UNDO-REDO FUCNTIONS
        //save all to the undo pool
        private void SaveAllDataToUndo()
        {            
            //copy the data from AllDataTemp to AllDataForUndo
            ObservableCollection<Transact> TransTemp = new ObservableCollection<Transact>();
            // Builds an undo entry from the first entry of AllDataTemp, so SaveAllDataToTemp must
            // have run first; with AllDataTemp empty the [0] index fails. Each collection is
            // copied item by item into a new collection, so later adds or removes on the source
            // lists do not change the entry's membership.
            ObservableCollection<TransCat> TransCatTemp = new ObservableCollection<TransCat>();
            ObservableCollection<Recurrence> RecurrenceTemp = new ObservableCollection<Recurrence>();
            ObservableCollection<Currency> CurrenciesTemp = new ObservableCollection<Currency>();
            ObservableCollection<Account> AccountsTemp = new ObservableCollection<Account>();
            ObservableCollection<Payee> PayeesTemp = new ObservableCollection<Payee>();
            ObservableCollection<Limit> LimitsTemp = new ObservableCollection<Limit>();
            ObservableCollection<Event> EventsTemp = new ObservableCollection<Event>();
            ObservableCollection<String> EventCatsTemp = new ObservableCollection<String>();

            TransTemp.Clear();
            TransCatTemp.Clear();
            RecurrenceTemp.Clear();
            CurrenciesTemp.Clear();
            AccountsTemp.Clear();
            PayeesTemp.Clear();
            LimitsTemp.Clear();
            EventsTemp.Clear();
            EventCatsTemp.Clear();

            // The same copy loop is repeated for all nine collections in the same order as the
            // AllData constructor arguments below; a new collection needs both a loop here and a
            // matching argument.
            foreach (Transact i in AllDataTemp[0].Transactions)
            {
                TransTemp.Add(i);
            }
            foreach (TransCat i in AllDataTemp[0].TransCategories)
            {
                TransCatTemp.Add(i);
            }
            foreach (Recurrence i in AllDataTemp[0].Recurrences)
            {             
                RecurrenceTemp.Add(i);
            }
            foreach (Currency i in AllDataTemp[0].Currencies)
            {
                CurrenciesTemp.Add(i);
            }
            foreach (Account i in AllDataTemp[0].Accounts)
            {
                AccountsTemp.Add(i);
            }
            foreach (Payee i in AllDataTemp[0].Payees)
            {
                PayeesTemp.Add(i);
            }
            foreach (Limit i in AllDataTemp[0].Limits)
            {
                LimitsTemp.Add(i);
            }
            foreach (Event i in AllDataTemp[0].Events)
            {
                EventsTemp.Add(i);
            }
            foreach (String i in AllDataTemp[0].EventCats)
            {
                EventCatsTemp.Add(i);
            }

            // The newest entry goes to index 0, so the oldest entry is always at the end.
            // ChangeType, set by the caller just before this call, labels the entry and the menu
            // text.
            AllDataForUndo.Insert(0, new AllData(ChangeType, TransTemp, TransCatTemp, RecurrenceTemp, CurrenciesTemp, AccountsTemp, PayeesTemp, LimitsTemp, EventsTemp, EventCatsTemp));

            //update menu items
            String translate = "";
            // The Undo header is the translated word from Lang plus ChangeType, for example "Undo
            // Edit transactions"; without a translation the English word is used.
            if (Lang.TryGetValue("0221", out translate))
            {
                mmUndo.Header = translate + " " + ChangeType;
            }
            else
            {
                mmUndo.Header = "Undo " + ChangeType;
            }
            mmUndo.IsEnabled = true;
            //remove last undo item if it is too many
            if (AllDataForUndo.Count > MaxUndoLevel)
            {
                // Only one entry is trimmed per call, because each call adds exactly one. With
                // MaxUndoLevel 10, the 11th insert brings the count to 11 and the entry at index
                // 10, the oldest, is dropped.
                AllDataForUndo.RemoveAt(AllDataForUndo.Count - 1);
            }
            //remove all redo items
            AllDataForRedo.Clear();
            //reset redo menu item
            if (Lang.TryGetValue("0222", out translate))
            {
                // A new change empties the redo pool, so Redo goes back to its plain label and is
                // disabled.
                mmRedo.Header = translate;
            }
            else
            {
                mmRedo.Header = "Redo";
            }
            mmRedo.IsEnabled = false;
        }

        //remove the entire undo/redo pool
        private void DelUndoRedo()
        {
            // Clears both pools and returns both menu items to their plain labels, with no change
            // type, and disabled.
            AllDataForUndo.Clear();
            String translate = "";
            if (Lang.TryGetValue("0221", out translate))
            {
                mmUndo.Header = translate;
            }
            else
            {
                mmUndo.Header = "Undo";
            }
            mmUndo.IsEnabled = false;
            AllDataForRedo.Clear();
            if (Lang.TryGetValue("0222", out translate))
            {
                mmRedo.Header = translate;
            }
            else
            {
                mmRedo.Header = "Redo";
            }
            mmRedo.IsEnabled = false;
        }

        //save the data to AllDataTemp (when opening a dialog window)
        private void SaveAllDataToTemp()
        {
            //copy the current data to AllDataTemp
            AllDataTemp.Clear();

            // Fills AllDataTemp with exactly one entry: new collections holding the current items
            // of the nine live lists. The change label is empty here and is supplied later by
            // SaveAllDataToUndo.
            ObservableCollection<Transact> TransTemp = new ObservableCollection<Transact>();
            ObservableCollection<TransCat> TransCatTemp = new ObservableCollection<TransCat>();
            ObservableCollection<Recurrence> RecurrenceTemp = new ObservableCollection<Recurrence>();
            ObservableCollection<Currency> CurrenciesTemp = new ObservableCollection<Currency>();
            ObservableCollection<Account> AccountsTemp = new ObservableCollection<Account>();
            ObservableCollection<Payee> PayeesTemp = new ObservableCollection<Payee>();
            ObservableCollection<Limit> LimitsTemp = new ObservableCollection<Limit>();
            ObservableCollection<Event> EventsTemp = new ObservableCollection<Event>();
            ObservableCollection<String> EventCatsTemp = new ObservableCollection<String>();

            TransTemp.Clear();
            TransCatTemp.Clear();
            RecurrenceTemp.Clear();
            CurrenciesTemp.Clear();
            AccountsTemp.Clear();
            PayeesTemp.Clear();
            LimitsTemp.Clear();
            EventsTemp.Clear();
            EventCatsTemp.Clear();

            // The copy order matches the parameter order of the AllData constructor used below.
            foreach (Transact i in Transactions)
            {
                TransTemp.Add(i);
            }
            foreach (TransCat i in TransCategories)
            {
                TransCatTemp.Add(i);
            }
            foreach (Recurrence i in Recurrences)
            {
                RecurrenceTemp.Add(i);
            }
            foreach (Currency i in Currencies)
            {
                CurrenciesTemp.Add(i);
            }
            foreach (Account i in Accounts)
            {
                AccountsTemp.Add(i);
            }
            foreach (Payee i in Payees)
            {
                PayeesTemp.Add(i);
            }
            foreach (Limit i in Limits)
            {
                LimitsTemp.Add(i);
            }
            foreach (Event i in Events)
            {
                EventsTemp.Add(i);
            }
            foreach (String i in EventCategories)
            {
                EventCatsTemp.Add(i);
            }

            // AllDataTemp was cleared first, so after this call its index 0 is always this copy.
            AllDataTemp.Add(new AllData("", TransTemp, TransCatTemp, RecurrenceTemp, CurrenciesTemp, AccountsTemp, PayeesTemp, LimitsTemp, EventsTemp, EventCatsTemp));
        }

        //undo action
        private void mmUndo_Click(object sender, RoutedEventArgs e)
        {
        }
        //redo action
        private void mmRedo_Click(object sender, RoutedEventArgs e)
        {
        }
        //END OF UNDO-REDO FUCNTIONS

        //EVENT SPECIFIC FUNCTIONS
        //remove path
        private String RemovePath(String FileName)
        {
            // Returns the part after the last backslash, for example "C:\Data\book.pf" gives
            // "book.pf"; a name with no backslash comes back unchanged.
            String fileNameOnly = "";
            //remove the path
            int slashPlace = FileName.LastIndexOf('\\');
            if (slashPlace != -1)
            {
                fileNameOnly = FileName.Remove(slashPlace, FileName.Length - slashPlace);
                fileNameOnly = FileName.Remove(0, slashPlace + 1);
            }
            else
            {
                fileNameOnly = FileName;
            }
            return fileNameOnly;
        }
        //remove filename
        private String RemoveFileName(String FileName)
        {
            // Returns the part before the last backslash, for example "C:\Data\book.pf" gives
            // "C:\Data". With no backslash it returns an empty string, not the input.
            String fileNameOnly = "";
            //remove the filename
            int slashPlace = FileName.LastIndexOf('\\');
            if (slashPlace != -1)
            {
                fileNameOnly = FileName.Remove(slashPlace, FileName.Length - slashPlace);
            }
            return fileNameOnly;
        }

        //remove extension
        private String RemoveExtension(String FileName)
        {
            String fileNameOnly = "";
            // Cuts at the last dot, so "report.2020.csv" gives "report.2020"; with no dot the name
            // comes back unchanged.
            int dotPlace = FileName.LastIndexOf('.');
            if (dotPlace != -1)
            {
                fileNameOnly = FileName.Remove(dotPlace, FileName.Length - dotPlace);
            }
            else
            {
                fileNameOnly = FileName;
            }
            return fileNameOnly;
        }

        //encode password
        private String EnPW(string pw, bool codePW)
        {
            // Shifts each character's code up by 12 when a document password is set or codePW is
            // true; otherwise the shift is 0 and the text comes back unchanged. For example, "ab"
            // (97, 98) becomes "mn" (109, 110).
            String newPW = "";
            byte code = 0;
            // The single | evaluates both operands; either condition alone turns on the shift.
            if (docPW != "" | codePW)
            {
                code = 12;
            }
            foreach (char c in pw)
            {
                // Convert.ToChar throws OverflowException when the shifted code leaves the char
                // range, for example a character above 65523 shifted by 12.
                newPW = newPW + (Convert.ToChar(c + code));
            }
            return newPW;
        }

        //decode password
        private String DePW(string pw, bool codePW)
        {
            // The reverse of EnPW under the same condition, so DePW(EnPW(x, f), f) gives back x as
            // long as docPW has not changed between the two calls; "mn" becomes "ab".
            String newPW = "";
            byte code = 0;
            if (docPW != "" | codePW)
            {
                code = 12;
            }
            foreach (char c in pw)
            {
                // A character whose code is below 12 gives a negative value here, and
                // Convert.ToChar then throws OverflowException.
                newPW = newPW + (Convert.ToChar(c - code));
            }
            return newPW;
        }

        private void PFWindow_Closed(object sender, EventArgs e)
        {
            // Closing this window ends the whole application, even while other windows are still
            // open.
            Application.Current.Shutdown();
        }
        //END OF EVENT SPECIFIC FUNCTIONS


        //SEARCH FUNCTIONS
        //search by return key
        private void tboxSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key starts a search; all other keys pass through untouched.
            if (e.Key == Key.Return)
            {
                // The flag is cleared before the dialog opens, so only a change made inside this
                // search dialog can trigger the undo step below.
                IsTransChange = false;
                // The state from before the dialog is copied now, so the undo entry made
                // afterwards holds the data as it was before the edit.
                SaveAllDataToTemp();
                Search searchWin = new Search();
                double sizeTemp = 0;
                // A saved size is applied only when winSizes has it; otherwise the window's own
                // default size is kept.
                if (winSizes.TryGetValue(searchWin.WinName + "W", out sizeTemp))
                {
                    searchWin.Width = sizeTemp;
                }
                if (winSizes.TryGetValue(searchWin.WinName + "H", out sizeTemp))
                {
                    searchWin.Height = sizeTemp;
                }
                searchWin.searchString = tboxSearch.Text;
                searchWin.Owner = this;
                // ShowDialog blocks, so the IsTransChange check below sees whatever the dialog
                // set.
                searchWin.ShowDialog();
                //set the standard
                if (IsTransChange)
                {
                    // This body matches btnSearch_Click; a change to one must be mirrored in the
                    // other.
                    ChangeType = "Edit transactions";
                    SaveAllDataToUndo();
                    btnGenerateCal.IsEnabled = true;
                    btnGenerateCal.Visibility = Visibility.Visible;
                    // The calendar is rebuilt at once, while statistics and reports are only
                    // marked out of date through their Generate buttons.
                    btnGenerateCal_Click(this, null);
                    btnGenerate.IsEnabled = true;
                    btnGenerate.Visibility = Visibility.Visible;
                    btnGenerateRep.IsEnabled = true;
                    btnGenerateRep.Visibility = Visibility.Visible;
                }
            }
        }
        //search by button
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Same order as the Return-key search: clear the flag, copy the state, show the
            // dialog, then record undo if something changed.
            IsTransChange = false;
            SaveAllDataToTemp();
            Search searchWin = new Search();
            double sizeTemp = 0;
            if (winSizes.TryGetValue(searchWin.WinName + "W", out sizeTemp))
            {
                searchWin.Width = sizeTemp;
            }
            if (winSizes.TryGetValue(searchWin.WinName + "H", out sizeTemp))
            {
                searchWin.Height = sizeTemp;
            }
            searchWin.searchString = tboxSearch.Text;
            searchWin.Owner = this;
            searchWin.ShowDialog();
            //set the standard
            if (IsTransChange)
            {
                ChangeType = "Edit transactions";
                SaveAllDataToUndo();
                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);
                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;
                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;
            }
        }

        //get focus
        private void tboxSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            //set color to black
            tboxSearch.Foreground = Brushes.Black;
            // Focus always clears the box, so text typed earlier is lost whenever it gets focus
            // again.
            tboxSearch.Text = "";
        }

        //lose focus
        private void tboxSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only the colour is restored on leaving; the text stays as it is.
            tboxSearch.Foreground = Brushes.Gray;
        }
        //END OF SEARCH FUNCTIONS



        //CALENDAR FUNCTIONS
        //click on the main balance to open main running balance chart
        private void viewbox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //name of the account
            String accountName = "All account";
            // The account label starts as the translated "all accounts" text when Lang has it, or
            // the English literal when it does not.
            String translate = "";
            if (Lang.TryGetValue("2412", out translate))
            {
                accountName = translate;
            }
            // A specific account name replaces that label. The comparison is against the English
            // literal, so the calendar's own value is compared untranslated.
            if (pfCalendar.account != "All account")
            {
                accountName = pfCalendar.account;
            }
            //year and month
            MonthlyRunBalChartC runBalChartWin = new MonthlyRunBalChartC();
            //title
            String accountTitle = "";
            // The result is not checked; if the key is missing, accountTitle ends up without the
            // translated text and the title still gets the ": " separator.
            Lang.TryGetValue("9905", out accountTitle);
            if (Lang.TryGetValue("0443", out translate))
            {
                runBalChartWin.WinTitle.Text = translate;
            }
            runBalChartWin.WindowFunctionTitle = translate;
            // The title has the form "function title: month year   account label: account name",
            // with the month formatted by cultInfo, for example "...: March 2024   ...: Savings".
            runBalChartWin.WinTitle.Text = runBalChartWin.WinTitle.Text + ": " + GeneratedCalendarMonth.ToString("MMMM yyyy", cultInfo) + "   " + accountTitle + ": " + accountName;
            //send account data to the chart to generate - acct index
            runBalChartWin.account = GeneratedCalendarAccount;
            //account name
            runBalChartWin.accountName = accountName;
            //encrypted document password of the original file
            runBalChartWin.documentFileName = documentFileName;
            //set dimensions
            double sizeTemp = 0;
            // Width and height are restored independently, so a window with only a saved width
            // keeps its default height.
            if (winSizes.TryGetValue(runBalChartWin.WinName + "W", out sizeTemp))
            {
                runBalChartWin.Width = sizeTemp;
            }
            if (winSizes.TryGetValue(runBalChartWin.WinName + "H", out sizeTemp))
            {
                runBalChartWin.Height = sizeTemp;
            }
            runBalChartWin.Owner = this;
            runBalChartWin.ShowDialog();
        }
        //open monthly limits table
        private void btnLim_Click(object sender, RoutedEventArgs e)
        {
            //year and month
            MonthlyLimitsTableC limTab = new MonthlyLimitsTableC();
            // The limits table follows the same title pattern but has no account part, only the
            // function title and the formatted month.
            String translate = "";
            if (Lang.TryGetValue("1600", out translate))
            {
                limTab.WinTitle.Text = translate;
            }
            limTab.WindowFunctionTitle = translate;
            // The title text used here comes from the translation set just above, or from the
            // window's default text when the key is missing.
            limTab.WinTitle.Text = limTab.WinTitle.Text + ": " + GeneratedCalendarMonth.ToString("MMMM yyyy", cultInfo);
            //set dimensions
            double sizeTemp = 0;
            if (winSizes.TryGetValue(limTab.WinName + "W", out sizeTemp))
            {
                limTab.Width = sizeTemp;
            }
            if (winSizes.TryGetValue(limTab.WinName + "H", out sizeTemp))
            {
                limTab.Height = sizeTemp;
            }
            limTab.Owner = this;
            limTab.ShowDialog();
        }
        //open monthly balance chart
        private void btnBal_Click(object sender, RoutedEventArgs e)
        {
            //name of the account
            String accountName = "All account";
            // Same account-label logic as the running balance chart: a translated default,
            // replaced by the calendar's account unless that account is the English "All account"
            // value.
            String translate = "";
            if (Lang.TryGetValue("2412", out translate))
            {
                accountName = translate;
            }
            if (pfCalendar.account != "All account")
            {
                accountName = pfCalendar.account;
            }
            //year and month
            MonthlyBalanceC balanceChartWin = new MonthlyBalanceC();
            //title
            String accountTitle = "";
            Lang.TryGetValue("9905", out accountTitle);
            if (Lang.TryGetValue("0461", out translate))
            {
                balanceChartWin.WinTitle.Text = translate;
            }
            balanceChartWin.WindowFunctionTitle = translate;
            // The balance, expense, income and summary charts build their titles the same way and
            // differ only in the Lang key and the window class.
            balanceChartWin.WinTitle.Text = balanceChartWin.WinTitle.Text + ": " + GeneratedCalendarMonth.ToString("MMMM yyyy", cultInfo) + "   " + accountTitle + ": " + accountName;
            //send account data to the chart to generate
            balanceChartWin.account = GeneratedCalendarAccount;
            //send account name
            balanceChartWin.accountName = accountName;
            //encrypted document password of the original file
            balanceChartWin.documentFileName = documentFileName;
            //set dimensions
            double sizeTemp = 0;
            // GeneratedCalendarAccount, not the display name, is what the chart uses for its data,
            // as the comment above says; accountName is used only for display.
            if (winSizes.TryGetValue(balanceChartWin.WinName + "W", out sizeTemp))
            {
                balanceChartWin.Width = sizeTemp;
            }
            if (winSizes.TryGetValue(balanceChartWin.WinName + "H", out sizeTemp))
            {
                balanceChartWin.Height = sizeTemp;
            }
            balanceChartWin.Owner = this;
            balanceChartWin.ShowDialog();
        }
        //open monthly expense chart
        private void btnExp_Click(object sender, RoutedEventArgs e)
        {
            //name of the account
            String accountName = "All account";
            // The expense chart repeats the account-label logic of the balance chart.
            String translate = "";
            if (Lang.TryGetValue("2412", out translate))
            {
                accountName = translate;
            }
            if (pfCalendar.account != "All account")
            {
                accountName = pfCalendar.account;
            }
            //year and month
            MonthlyExpenseC expenseChartWin = new MonthlyExpenseC();
            //title
            String accountTitle = "";
            Lang.TryGetValue("9905", out accountTitle);
            if (Lang.TryGetValue("0463", out translate))
            {
                expenseChartWin.WinTitle.Text = translate;
            }
            expenseChartWin.WindowFunctionTitle = translate;
            expenseChartWin.WinTitle.Text = expenseChartWin.WinTitle.Text + ": " + GeneratedCalendarMonth.ToString("MMMM yyyy", cultInfo) + "   " + accountTitle + ": " + accountName;
            //send account data to the chart to generate
            expenseChartWin.account = GeneratedCalendarAccount;
            //send account name
            expenseChartWin.accountName = accountName;
            //encrypted document password of the original file
            expenseChartWin.documentFileName = documentFileName;
            //set dimensions
            double sizeTemp = 0;
            if (winSizes.TryGetValue(expenseChartWin.WinName + "W", out sizeTemp))
            {
                expenseChartWin.Width = sizeTemp;
            }
            if (winSizes.TryGetValue(expenseChartWin.WinName + "H", out sizeTemp))
            {
                expenseChartWin.Height = sizeTemp;
            }
            expenseChartWin.Owner = this;
            expenseChartWin.ShowDialog();
        }
        //open monthly income chart
        private void btnInc_Click(object sender, RoutedEventArgs e)
        {
            //name of the account
            String accountName = "All account";
            // The income chart repeats the account-label logic of the balance chart.
            String translate = "";
            if (Lang.TryGetValue("2412", out translate))
            {
                accountName = translate;
            }
            if (pfCalendar.account != "All account")
            {
                accountName = pfCalendar.account;
            }
            //year and month
            MonthlyIncomeC incomeChartWin = new MonthlyIncomeC();
            //title
            string accountTitle = "";
            Lang.TryGetValue("9905", out accountTitle);
            if (Lang.TryGetValue("0462", out translate))
            {
                incomeChartWin.WinTitle.Text = translate;
            }
            incomeChartWin.WindowFunctionTitle = translate;
            incomeChartWin.WinTitle.Text = incomeChartWin.WinTitle.Text + ": " + GeneratedCalendarMonth.ToString("MMMM yyyy", cultInfo) + "   " + accountTitle + ": " + accountName;
            //send account data to the chart to generate
            incomeChartWin.account = GeneratedCalendarAccount;
            //send account name
            incomeChartWin.accountName = accountName;
            //encrypted document password of the original file
            incomeChartWin.documentFileName = documentFileName;
            //set dimensions
            double sizeTemp = 0;
            if (winSizes.TryGetValue(incomeChartWin.WinName + "W", out sizeTemp))
            {
                incomeChartWin.Width = sizeTemp;
            }
            if (winSizes.TryGetValue(incomeChartWin.WinName + "H", out sizeTemp))
            {
                incomeChartWin.Height = sizeTemp;
            }
            incomeChartWin.Owner = this;
            incomeChartWin.ShowDialog();
        }
        //open monthly summary chart
        private void btnStat_Click(object sender, RoutedEventArgs e)
        {
            //name of the account
            String accountName = "All account";
            // The summary chart repeats the label and title logic but is given no document file
            // name, unlike the other three charts.
            String translate = "";
            if (Lang.TryGetValue("2412", out translate))
            {
                accountName = translate;
            }
            if (pfCalendar.account != "All account")
            {
                accountName = pfCalendar.account;
            }
            //year and month
            MonthlyStatC statChartWin = new MonthlyStatC();
            //title
            string accountTitle = "";
            Lang.TryGetValue("9905", out accountTitle);
            if (Lang.TryGetValue("0430", out translate))
            {
                statChartWin.WinTitle.Text = translate;
            }
            statChartWin.WindowFunctionTitle = translate;
            statChartWin.WinTitle.Text = statChartWin.WinTitle.Text + ": " + GeneratedCalendarMonth.ToString("MMMM yyyy", cultInfo) + "   " + accountTitle + ": " + accountName;
            //send account data to the chart to generate
            statChartWin.account = GeneratedCalendarAccount;
            //send account name
            statChartWin.accountName = accountName;
            //set dimensions
            double sizeTemp = 0;
            // Only a saved width is applied to the summary chart here.
            if (winSizes.TryGetValue(statChartWin.WinName + "W", out sizeTemp))
            {
                statChartWin.Width = sizeTemp;
            }
            statChartWin.Owner = this;
            statChartWin.ShowDialog();
        }

        //export monthly summary
        private void btnExportStat_Click(object sender, RoutedEventArgs e)
        {
        }

        //set the save menu item for the visible control - calendar, statistics or report
        private void pfCalendar_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // All three views are checked, not only the one that raised the event, so the menu
            // text follows whichever view is visible at that moment; CM is given the same header
            // and state.
            if (pfCalendar.Visibility == Visibility.Visible)
            {
                //save
                String translate = "";
                if (Lang.TryGetValue("0209", out translate))
                {
                    mmSaveCal.Header = translate;
                }
                CM.Header = translate;
                mmSaveCal.IsEnabled = true;
                CM.IsEnabled = true;
            }
            if (pfStatistics.Visibility == Visibility.Visible)
            {
                //save
                String translate = "";
                if (Lang.TryGetValue("0210", out translate))
                {
                    mmSaveCal.Header = translate;
                }
                CM.Header = translate;
                // A statistics grid with zero actual width has not been laid out, so saving is
                // disabled; nothing in this branch enables saving again.
                if (pfStatistics.gridStat.ActualWidth == 0)
                {
                    mmSaveCal.IsEnabled = false;
                    CM.IsEnabled = false;
                }
            }
            if (pfReports.Visibility == Visibility.Visible)
            {
                //save
                String translate = "";
                if (Lang.TryGetValue("0451", out translate))
                {
                    mmSaveCal.Header = translate;
                }
                CM.Header = translate;
            }
        }
        //END OF CALENDAR FUNCTIONS


        //REPORT FUNCTIONS
        //report by selection change
        private void cboxReportBy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //save the report by
            ReportReportBySaved = cboxReportBy.SelectedIndex;

            //total/trends are not available on running balance
            if (cboxReportBy.SelectedIndex != 6)
            {
                // For every option other than index 6, the Total and Columns toggles are enabled
                // and the report is rebuilt at once.
                tbtnTotal.IsEnabled = true;
                tbtnColumns.IsEnabled = true;
                btnGenerateRep_Click_1(this, null);
            }
            else
            {
                // For index 6, Trends and Lines are forced on and their alternatives disabled, and
                // the report is only marked out of date instead of being rebuilt.
                tbtnTotal.IsEnabled = false;
                tbtnTrends.IsChecked = true;
                tbtnColumns.IsEnabled = false;
                tbtnLines2.IsChecked = true;
                btnGenerateRep.Visibility = Visibility.Visible;
                btnGenerateRep.IsEnabled = true;
            }
        }
        //END OF REPORT FUNCTIONS

        //STATISTICS FUNCTIONS
        //activate biweek functionality
        private void cboxMTBStat_Checked(object sender, RoutedEventArgs e)
        {
            //save
            Statistics2.cboxMTBStat = true;
            // The choice is stored in Statistics2 right away, but the statistics view is only
            // marked out of date.
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }
        //deactivate biweek functionality
        private void cboxMTBStat_Unchecked(object sender, RoutedEventArgs e)
        {
            //save
            Statistics2.cboxMTBStat = false;
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }
        //END OF STATISTICS FUNCTIONS

        //LANGUAGE FUNCTIONS
        //open the languages folder
        private void mmLNG_Open(object sender, RoutedEventArgs e)
        {
            try
            {
                // In normal mode the Languages folder is under the user's roaming application
                // data; in portable mode it sits next to the running assembly.
                if (isPortableMode == false)
                {
                    Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + programFolderName + "\\Languages\\");
                }
                else
                {
                    // RemoveFileName strips the assembly's file name, leaving its folder, and
                    // "\Languages\" is then appended.
                    Process.Start(RemoveFileName(Assembly.GetExecutingAssembly().Location) + "\\Languages\\");
                }
            }
            catch { }
        }

        //open the LNG_check window
        private void mmLNG_Check(object sender, RoutedEventArgs e)
        {
            // The language-check window is sized from winSizes like the other dialogs.
            LNG_CheckC lngCheckWin = new LNG_CheckC();
            double sizeTemp = 0;
            if (winSizes.TryGetValue(lngCheckWin.WinName + "W", out sizeTemp))
            {
                lngCheckWin.Width = sizeTemp;
            }
            if (winSizes.TryGetValue(lngCheckWin.WinName + "H", out sizeTemp))
            {
                lngCheckWin.Height = sizeTemp;
            }
            lngCheckWin.Owner = this;
            lngCheckWin.ShowDialog();
        }

        //refresh the language
        private void mmLNG_Refresh(object sender, RoutedEventArgs e)
        {
            // All three Generate buttons are revealed so the statistics and report views also pick
            // up the new language later; only the calendar is rebuilt now.
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = Visibility.Visible;
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
            btnGenerateCal.IsEnabled = true;
            btnGenerateCal.Visibility = Visibility.Visible;
            btnGenerateCal_Click(this, null);
            //load and set
            LoadLanguageElements();
            // Language strings are loaded first so that SetLanguageText has the updated Lang
            // entries to apply.
            SetLanguageText();
        }

        //check new languages
        private void mmLNGInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(programTranslation);
            }
            catch { }
        }

        //open upgrade link
        private void mmUpgrade_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(programDownload);
            }
            catch { }
        }

        //open purchase link
        private void mmPurchase_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(programPurchaseLink);
            }
            catch { }
        }

        //expand the report control
        private void btnExpand_Click(object sender, RoutedEventArgs e)
        {
            // Each click sets the report grid to 1.3 times its current rendered width, so repeated
            // clicks grow it geometrically, for example 1000, 1300, 1690.
            pfReports.gridRep.Width = pfReports.gridRep.ActualWidth * 1.3;
        }
        //reduce the report control
        private void btnReduce_Click(object sender, RoutedEventArgs e)
        {
            // Dividing by the same factor undoes one expand step, for example 1300 back to 1000.
            pfReports.gridRep.Width = pfReports.gridRep.ActualWidth / 1.3;
        }
        //expand the calendar
        private void btnCalExpand_Click(object sender, RoutedEventArgs e)
        {
            //expand the calendar
            //rowheight; no more zoom once the divisor would reach zero
            if (pfCalendar.calendarNumberofWeek - calendarZoom - 1 <= 0) return;
            // The height grows by one row's share of the height minus a 20-unit header, divided by
            // the rows left. With 5 weeks, zoom 0 and height 520, the step is 500 / 4 = 125,
            // giving 645. The guard above stops zooming when that divisor would be zero or
            // negative.
            pfCalendar.Height = pfCalendar.ActualHeight + ((pfCalendar.ActualHeight - 20) / (pfCalendar.calendarNumberofWeek - calendarZoom - 1));
            //remember plus zoom
            calendarZoom = calendarZoom + 1;
        }
        //reduce the calendar
        private void btnCalReduce_Click(object sender, RoutedEventArgs e)
        {
            //reduce the calendar
            //rowheight; "-" is the exact inverse of the last "+", so no reduction below zoom 0
            if (calendarZoom <= 0 || pfCalendar.calendarNumberofWeek - calendarZoom + 1 <= 0) return;
            // Uses the divisor of the previous step so each reduction exactly reverses one expand.
            // From 645 at zoom 1 with 5 weeks: (645 - 20) / 5 = 125, back to 520. The guard stops
            // at zoom 0.
            pfCalendar.Height = pfCalendar.ActualHeight - ((pfCalendar.ActualHeight - 20) / (pfCalendar.calendarNumberofWeek - calendarZoom + 1));
            //remember minus zoom
            calendarZoom = calendarZoom - 1;
        }

        //title arrow event handlers
        private void btnTitleCalPrev_Click(object sender, RoutedEventArgs e)
        {
            // The title arrows reuse the month navigation handlers and pass null event args.
            btnPrevMonth_Click(this, null);
        }
        private void btnTitleCalNext_Click(object sender, RoutedEventArgs e)
        {
            btnNextMonth_Click(this, null);            
        }
        //END OF LANGUAGE FUNCTIONS


        //PRINT
        //print current control
        private void mmPrintCal_Click(object sender, RoutedEventArgs e)
        {
            // Nothing changes on the window unless the user confirms the print dialog.
            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                //extends the control to print it correctly
                gridMainControlData.Margin = new Thickness(30);
                //save the transformations
                System.Windows.Media.Transform transform = gridMainControlData.LayoutTransform;

                //get selected printer capabilities
                System.Printing.PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);

                //get scale of the print wrt to screen of WPF visual
                double scale = Math.Min(capabilities.PageImageableArea.OriginWidth, capabilities.PageImageableArea.OriginHeight);

                //get margins
                double offset = 0;

                // With offset at 0, the usable area is the printer's full imageable extent.
                Size visibleSize = new Size(capabilities.PageImageableArea.ExtentWidth - offset * 2, capabilities.PageImageableArea.ExtentHeight - offset * 2);
                //calculate scale
                double scaleXY = Math.Min(visibleSize.Width / gridMainControlData.ActualWidth, visibleSize.Height / gridMainControlData.ActualHeight);
                // scaleXY fits the grid into that area while keeping its aspect ratio. For a 700 x
                // 1000 area and a 1400 x 900 grid: min(0.5, 1.11) = 0.5, giving a 700 x 450 print.
                Size size = new Size(gridMainControlData.ActualWidth * scaleXY, gridMainControlData.ActualHeight * scaleXY);

                //offset
                Point imageableOffset = new Point(capabilities.PageImageableArea.OriginWidth + offset, capabilities.PageImageableArea.OriginHeight + offset);

                //incorporate your own control scale as needed
                gridMainControlData.LayoutTransform = new System.Windows.Media.ScaleTransform(scaleXY, scaleXY);

                //correct size
                gridMainControlData.Measure(size);
                // The grid is measured and arranged at the printable origin at the scaled size
                // before PrintVisual captures it.
                gridMainControlData.Arrange(new Rect(imageableOffset, size));

                //print the gird
                printDialog.PrintVisual(gridMainControlData, "");

                //reset scale and transformation to original
                gridMainControlData.LayoutTransform = transform;
                // The saved transform is put back, and the margin is set to 0 whatever it was
                // before printing.
                gridMainControlData.Margin = new Thickness(0);
            }
        }
        //END OF PRINT


        //REMINDER FUNCTIONS
        //show reminder dialog
        private void tbReminders_Click(object sender, RoutedEventArgs e)
        {
            // The reminder dialog follows the same snapshot and undo order as search, with the
            // label "Remove reminder".
            IsTransChange = false;
            SaveAllDataToTemp();
            ReminderDialogC remWin = new ReminderDialogC();
            double sizeTemp = 0;
            if (winSizes.TryGetValue(remWin.WinName + "W", out sizeTemp))
            {
                remWin.Width = sizeTemp;
            }
            if (winSizes.TryGetValue(remWin.WinName + "H", out sizeTemp))
            {
                remWin.Height = sizeTemp;
            }
            remWin.Owner = this;
            remWin.ShowDialog();
            //set the standard
            if (IsTransChange)
            {
                // The undo label is fixed, whatever change the reminder dialog made.
                ChangeType = "Remove reminder";
                SaveAllDataToUndo();
                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);
                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;
                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;
            }
        }

        //show reminder dialog
        private void mmReminders_Click(object sender, RoutedEventArgs e)
        {
            // The menu item only forwards to the toolbar handler, with null event args.
            tbReminders_Click(this, null);
        }
        //END OF REMINDER FUNCTIONS


        //TRANSFER FUNCTIONS
        //check wheter this category is a transfer category (used by income, and transaction display)
        public bool IsTransferCategory(String category, byte catType)
        {
            // A category counts as a transfer only when its name and type match and its Number is
            // above 10000; for example, Number 10001 qualifies and 10000 does not.
            bool isTransfer = false;
            foreach (TransCat i in TransCategories)
            {
                // The loop stops at the first match; with no matching category the result stays
                // false.
                if (i.Name == category && i.Number > 10000 && i.CategoryType == catType)
                {
                    isTransfer = true;
                    break;
                }
            }
            return isTransfer;
        }
        //add transfer text after the tranfer
        public String AddTransferToList(String originalName, byte categoryType)
        {
            // Returns the name unchanged unless a transfer category of the same name and type
            // exists, in which case " (Transfer)" is appended; for example "Savings" becomes
            // "Savings (Transfer)".
            String tempStr = "";
            tempStr = originalName;
            //add the transfer notification
            foreach (TransCat i in TransCategories)
            {
                // Later matches only rebuild the same string from originalName, so duplicates
                // never append the suffix twice.
                if (i.Name == originalName && i.CategoryType == categoryType && i.Number > 10000)
                {
                    tempStr = originalName + " (Transfer)";
                }
            }
            return tempStr;
        }
        //transaction subcategory selection changed
        private void cboxTranscategory_Click(object sender, RoutedEventArgs e)
        {
            // Only marks statistics as out of date, like the other option toggles.
            btnGenerate.IsEnabled = true;
            btnGenerate.Visibility = Visibility.Visible;
        }
        //END OF TRANSFER FUNCTIONS

        //REGISTER
        private void btnRegYMG_Click(object sender, RoutedEventArgs e)
        {
            // Both register handlers forward to the upgrade and purchase handlers, with null event
            // args.
            mmUpgrade_Click(this, null);
        }
        private void mmBuy_Click(object sender, RoutedEventArgs e)
        {           
            mmPurchase_Click(this, null);
        }
        //END OF REGISTER

        //HIDE TO TRAY
        protected override void OnStateChanged(EventArgs e)
        {
            //hide to systen tray when minimized
            if (this.WindowState == WindowState.Minimized)
            {
                // Minimizing hides the window only when the tray setting is on or when
                // minFromProgram is set; otherwise a normal minimize happens.
                if (MintoSystemTray || minFromProgram)
                {
                    //save
                    thisHeightSave = this.Height;
                    // Size, position and window state are stored before hiding, presumably so they
                    // can be put back when the window is shown again.
                    thisWidthSave = this.Width;
                    thisTopSave = this.Top;
                    thisLeftSave = this.Left;
                    thisWindowStateSave = this.WindowState;
                    this.Hide();
                    ni.Visible = true;
                    // minFromProgram is reset so a later minimize by the user again depends only
                    // on MintoSystemTray.
                    minFromProgram = false;
                }
            }
            // The base class is always called, whether or not the window was hidden.
            base.OnStateChanged(e);
        }

        //NotifyIcon exit
        private void NotifyIcon_MenuItem0_Click(Object Sender, System.EventArgs e)
        {
            // Closing this window also raises PFWindow_Closed, which ends the application.
            this.Close();
        }

        //NotifyIcon enter password
        private void NotifyIcon_MenuItem1_Click(Object Sender, System.EventArgs e)
        {
            // ni is hidden while the dialogs below are open and shown again afterwards.
            ni.Visible = false;
            // A password is asked for only when the document has one and asking from the tray is
            // turned on.
            if (docPW != "" && AskPWfromSystemTray)
            {
                ni.Visible = false;
                // IsPasswordOK is set to true before the password dialog opens, so the loop below
                // relies on that dialog to clear it.
                IsPasswordOK = true;
                PasswordC passWin = new PasswordC();
                passWin.tboxDoc.Text = RemovePath(documentFileName); ;
                passWin.Owner = this;
                passWin.ShowDialog();
                ni.Visible = true;
            }

            // One quick-transaction dialog is shown per pass, and the loop repeats while
            // SaveAndAnother is true after a pass.
            do
            {
                // The dialog runs when there is no password, when the password was accepted, or
                // when tray password checks are off.
                if ((docPW == "") || (docPW != "" && IsPasswordOK == true) || (AskPWfromSystemTray == false))
                {
                    //save over and over
                    SaveAndAnother = false;
                    // SaveAndAnother is cleared before each dialog, so only that dialog setting it
                    // again starts another pass and the loop cannot run forever by default.
                    QTransC quickTransWin = new QTransC();

                    //save the isTransChange to remove unnecessary
                    //update of windows
                    IsTransChange = false;

                    // A fresh state copy is made before each quick-transaction dialog, as with the
                    // other editing dialogs.
                    SaveAllDataToTemp();

                    // Undo recording for quick transactions goes through the ToUndoUpdateQTrans
                    // handler, not through an IsTransChange check after the dialog.
                    quickTransWin.UndoUpdateFromQTransS += new QTransC.UndoUpdateHandlerQTrans(ToUndoUpdateQTrans);
                    //prepare the form to the current date
                    quickTransWin.TransEditWinDate = DateTime.Today;

                    //set dimensions
                    double sizeTemp = 0;
                    if (winSizes.TryGetValue(quickTransWin.WinName + "W", out sizeTemp))
                    {
                        quickTransWin.Width = sizeTemp;
                    }
                    //set the owner to the current window to be always on top
                    quickTransWin.Owner = Window.GetWindow(this);
                    // The dialog blocks here, and the visible views are refreshed only after it
                    // closes.
                    quickTransWin.ShowDialog();

                    //update data
                    if (pfCalendar.Visibility == Visibility.Visible)
                    {
                        // Each visible view is rebuilt at once. Unlike the other dialogs, this
                        // happens after every pass, whether or not anything changed.
                        btnGenerateCal_Click(this, null);
                    }
                    if (pfStatistics.Visibility == Visibility.Visible)
                    {
                        btnGenerate_Click_1(this, null);
                    }
                    if (pfReports.Visibility == Visibility.Visible)
                    {
                        btnGenerateRep_Click_1(this, null);
                    }
                }
                // ni is shown again after each pass, including when the password check failed and
                // no dialog ran.
                ni.Visible = true;
            }
            while (SaveAndAnother == true);
        }
    }
}
