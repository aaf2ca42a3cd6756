/*
 * Handles the search window's date-type selector, its income/expense selector and its Search
 * button, as part of the partial Search window class. Choosing a date type fills the start and end
 * date pickers from today's date and decides which pickers the user may still edit. Choosing
 * income or expense calls FillCategory. Both selectors call btnSearch_Click directly when
 * MainWindow.DynamicSearchResults is true, so a change can rerun the search without a button
 * press. btnSearch_Click runs SearchTransactions and then FillTransToList, and enables or disables
 * Export, Edit and Delete by whether lstvTrans has any rows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace obbevan
{
    public partial class Search : Window
    {
        #region Control Events
        //Disables/enables start and end date pickers
        //Automatically sets start and end dates for all documented date ranges


        private void cboxDType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //cboxDType sets date ranges and enables or disables the start and end date pickers.
            //The tblockAnd text block is black, except when only the start date picker
            //is enabled, then it is gray.
            if (tblockAnd != null && dpEnd != null)
            {
                // This handler can fire while the XAML is still being built, before tblockAnd and
                // dpEnd exist, so the null check guards every branch. The week presets count days
                // from DayOfWeek (Sunday = 0 … Saturday = 6) back to firstWeekday, modulo 7.
                // Example: firstWeekday 1, today Wednesday (3): start = today − 2 = Monday, end =
                // start + 6 = Sunday; on a Sunday (0) the week began 6 days before.
                int firstWeekday = MainWindow.ReservedProgramIntParam2;
                // Adding 7 before the modulo keeps the left side from going negative, since C# %
                // keeps the sign of the dividend; for example, Monday (1) with firstWeekday 3
                // gives (1 − 3 + 7) % 7 = 5, so the week began five days earlier, on Wednesday.
                int daysBack = (Convert.ToInt32(DateTime.Today.DayOfWeek) - firstWeekday + 7) % 7;
                // Range keeps whatever dates the pickers already hold and only unlocks both of
                // them for manual entry.
                if (cboxDType.SelectedIndex == 0) //Range
                {
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = true;
                    dpEnd.IsEnabled = true;
                }
                if (cboxDType.SelectedIndex == 3) //All Time
                {
                    // All Time runs from the fixed start 1 January 1990 to today, with both
                    // pickers locked. SelectedDate is the value used; DisplayDate only sets which
                    // month the calendar shows when it is opened, so each preset sets both.
                    dpStart.SelectedDate = new DateTime(1990, 1, 1);
                    dpStart.DisplayDate = new DateTime(1990, 1, 1);
                    // Building a DateTime from today's year, month and day gives the same midnight
                    // value as DateTime.Today.
                    dpEnd.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
                    dpEnd.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 4) //To Yesterday
                {
                    dpStart.SelectedDate = new DateTime(1990, 1, 1);
                    dpStart.DisplayDate = new DateTime(1990, 1, 1);
                    // To Yesterday shares the 1990 start and ends one day before today.
                    dpEnd.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day).AddDays(-1);
                    dpEnd.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day).AddDays(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 5) //This Week
                {
                    // This Week covers seven days, from the computed week start through week start
                    // + 6.
                    dpStart.SelectedDate = DateTime.Today.AddDays(-daysBack);
                    dpStart.DisplayDate = DateTime.Today.AddDays(-daysBack);
                    dpEnd.SelectedDate = DateTime.Today.AddDays(-daysBack).AddDays(6);
                    dpEnd.DisplayDate = DateTime.Today.AddDays(-daysBack).AddDays(6);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 6) //Last Week
                {
                    // Last Week is the seven days just before the current week, week start − 7
                    // through week start − 1.
                    dpStart.SelectedDate = DateTime.Today.AddDays(-daysBack).AddDays(-7);
                    dpStart.DisplayDate = DateTime.Today.AddDays(-daysBack).AddDays(-7);
                    dpEnd.SelectedDate = DateTime.Today.AddDays(-daysBack).AddDays(-1);
                    dpEnd.DisplayDate = DateTime.Today.AddDays(-daysBack).AddDays(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 7) //Last 2 Weeks
                {
                    // These offsets cover one seven-day block, the week before last: week start −
                    // 14 through week start − 8.
                    dpStart.SelectedDate = DateTime.Today.AddDays(-daysBack).AddDays(-14);
                    dpStart.DisplayDate = DateTime.Today.AddDays(-daysBack).AddDays(-14);
                    dpEnd.SelectedDate = DateTime.Today.AddDays(-daysBack).AddDays(-8);
                    dpEnd.DisplayDate = DateTime.Today.AddDays(-daysBack).AddDays(-8);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 8) //Last 3 Weeks
                {
                    // Likewise a single seven-day block, the third week back: week start − 21
                    // through week start − 15.
                    dpStart.SelectedDate = DateTime.Today.AddDays(-daysBack).AddDays(-21);
                    dpStart.DisplayDate = DateTime.Today.AddDays(-daysBack).AddDays(-21);
                    dpEnd.SelectedDate = DateTime.Today.AddDays(-daysBack).AddDays(-15);
                    dpEnd.DisplayDate = DateTime.Today.AddDays(-daysBack).AddDays(-15);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 9) //This Month
                {
                    // AddMonths(0) leaves the first of the month unchanged. The end is the first
                    // of next month minus one day, so it lands on the true last day whatever the
                    // month's length; in a leap-year February, 1 March minus one day gives 29
                    // February.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(0);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(0);
                    dpEnd.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1);
                    dpEnd.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 10) //Last Month
                {
                    // Working from the first of the month means AddMonths never has to clamp a
                    // day. In January, the start rolls back to 1 December of the previous year.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    dpEnd.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(0).AddDays(-1);
                    dpEnd.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(0).AddDays(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 11) //Last 2 Months
                {
                    // Start and end both fall in the calendar month two months back: its first day
                    // through the day before the first of the following month.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-2);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-2);
                    dpEnd.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1).AddDays(-1);
                    dpEnd.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1).AddDays(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 12) //Last 3 Months
                {
                    // Same pattern for the single calendar month three months back.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-3);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-3);
                    dpEnd.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-2).AddDays(-1);
                    dpEnd.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-2).AddDays(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 13) //This Year
                {
                    // 1 January of next year minus one day gives 31 December, so This Year runs to
                    // the year's end, past today.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, 1, 1);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, 1, 1);
                    dpEnd.SelectedDate = new DateTime(DateTime.Today.Year, 1, 1).AddYears(1).AddDays(-1);
                    dpEnd.DisplayDate = new DateTime(DateTime.Today.Year, 1, 1).AddYears(1).AddDays(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 14) //Last Year
                {
                    // Last Year runs from 1 January of the previous year to the day before this
                    // year's 1 January.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, 1, 1).AddYears(-1);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, 1, 1).AddYears(-1);
                    dpEnd.SelectedDate = new DateTime(DateTime.Today.Year, 1, 1).AddDays(-1);
                    dpEnd.DisplayDate = new DateTime(DateTime.Today.Year, 1, 1).AddDays(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 15) //Month To Date
                {
                    // Month To Date runs from the first of the current month to today.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    dpEnd.SelectedDate = DateTime.Today;
                    dpEnd.DisplayDate = DateTime.Today;
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 16) //Quarter To Date
                {
                    // Rounds the month down to the first month of its quarter: 1, 4, 7 or 10. For
                    // May (5): (5 − 1) − (4 % 3) + 1 = 4 − 1 + 1 = 4, giving 1 April. For March: 2
                    // − 2 + 1 = 1.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, (DateTime.Today.Month - 1) - ((DateTime.Today.Month - 1) % 3) + 1, 1);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, (DateTime.Today.Month - 1) - ((DateTime.Today.Month - 1) % 3) + 1, 1);
                    dpEnd.SelectedDate = DateTime.Today;
                    dpEnd.DisplayDate = DateTime.Today;
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 17) //Start Of Year
                {
                    // Same start as This Year, but it ends today instead of on 31 December.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, 1, 1);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, 1, 1);
                    dpEnd.SelectedDate = DateTime.Today;
                    dpEnd.DisplayDate = DateTime.Today;
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 18) //Last Month To Date
                {
                    // DateTime.AddMonths clamps the day to the shorter month, so on 31 March the
                    // end becomes the last day of February.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    dpEnd.SelectedDate = DateTime.Today.AddMonths(-1);
                    dpEnd.DisplayDate = DateTime.Today.AddMonths(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 19) //Last Quart To Date
                {
                    // Month − ((Month − 1) % 3) yields the same quarter-start month as the Quarter
                    // To Date formula. AddMonths(−3) then steps into the previous quarter,
                    // crossing into last year for January to March. The end is today minus three
                    // months, clamped the same way; 31 May ends on the last day of February.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month - ((DateTime.Today.Month - 1) % 3), 1).AddMonths(-3);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month - ((DateTime.Today.Month - 1) % 3), 1).AddMonths(-3);
                    dpEnd.SelectedDate = DateTime.Today.AddMonths(-3);
                    dpEnd.DisplayDate = DateTime.Today.AddMonths(-3);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                if (cboxDType.SelectedIndex == 20) //Last Year To Date
                {
                    // Today minus one year; on 29 February, AddYears(−1) gives 28 February.
                    dpStart.SelectedDate = new DateTime(DateTime.Today.Year, 1, 1).AddYears(-1);
                    dpStart.DisplayDate = new DateTime(DateTime.Today.Year, 1, 1).AddYears(-1);
                    dpEnd.SelectedDate = DateTime.Today.AddYears(-1);
                    dpEnd.DisplayDate = DateTime.Today.AddYears(-1);
                    tblockAnd.Foreground = (Brushes.Black);
                    dpStart.IsEnabled = false;
                    dpEnd.IsEnabled = false;
                }
                // These two choices unlock only the start picker. The end picker keeps its
                // previous value but is disabled.
                if (cboxDType.SelectedIndex == 1 || cboxDType.SelectedIndex == 2) //Single Date, Just Start Date, To Today
                {
                    // Only index 1 resets the start to today; index 2 keeps the start date already
                    // chosen.
                    if (cboxDType.SelectedIndex == 1) //Single Date, Set Start To Today
                    {
                        dpStart.SelectedDate = DateTime.Today;
                        dpStart.DisplayDate = DateTime.Today;
                    }
                    tblockAnd.Foreground = (Brushes.Gray);
                    dpStart.IsEnabled = true;
                    dpEnd.IsEnabled = false;
                }
            }

            //Dynamic search is triggered
            //Doesn't trigger unless the programmer sets the value to true
            if (dpStart != null && dpEnd != null && MainWindow.DynamicSearchResults)
            {
                // Runs for every index, including Range and the single-date choices, after the
                // pickers have been updated. It passes null as the RoutedEventArgs, which
                // btnSearch_Click as written never reads.
                btnSearch_Click(this, null);
            }
        }



        /// <summary>
        /// Responds to a change of the income/expense selector.
        /// </summary>
        private void cboxIncExp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //Fills drop down list with applicable categories and an "All" entry
            if (cboxCat != null)
            {
                // FillCategory runs whenever cboxCat exists, even before WinLoaded is set. Only
                // the automatic search below is held back until then.
                FillCategory();
                // Both flags must be true for a search to run. Selection changes that arrive while
                // WinLoaded is false refill categories but do not search.
                if (WinLoaded)
                {
                    if (MainWindow.DynamicSearchResults)
                    {
                        btnSearch_Click(this, null);
                    }
                }
            }
        }



        #endregion



        /// <summary>
        /// Called by the Search button and directly by both selection handlers with a null
        /// RoutedEventArgs, so it must not come to depend on e.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            //Applies all criteria, and searches the transaction list
            if (tboxAmountS.Text == "")
            {
                // Only an exactly empty box is replaced with "0" before searching; whitespace or
                // other text is passed through unchanged.
                tboxAmountS.Text = "0";
            }
            // The result count checked below is read from lstvTrans only after SearchTransactions
            // and then FillTransToList have both run.
            SearchTransactions();
            FillTransToList();
            if (lstvTrans.Items.Count != 0)
            {
                // Selecting the first row means a row is selected whenever Export, Edit and Delete
                // become enabled.
                lstvTrans.SelectedIndex = 0;
                btnExport.IsEnabled = true;
                btnEdit.IsEnabled = true;
                btnDelete.IsEnabled = true;
            }
            else
            {
                // With no rows, the three buttons are disabled, so they cannot act on an empty
                // list.
                btnExport.IsEnabled = false;
                btnEdit.IsEnabled = false;
                btnDelete.IsEnabled = false;
            }
            // The found-count text blocks become visible after every search, including one that
            // finds nothing.
            tblockTransFound.Visibility = Visibility.Visible;
            tblockIncFound.Visibility = Visibility.Visible;
            tblockExpFound.Visibility = Visibility.Visible;
        }
    }
}
