/*
 * Builds a month view of transactions and events as a grid of day buttons, and works out running
 * and monthly balances for the account held in the account field. CreateCalendarGrid reads the
 * shared lists and settings on MainWindow and removes the rows drawn by its previous call. It then
 * creates a calendarDayButtonUC for every cell of every week, colours it, fills it with rows for
 * transactions, categories or payees, and adds their amounts into the public totals.
 * CalculateInitialBalance needs calendarFirstDrawing to be set already, because it carries the
 * accounts' stored balances to the first drawn day; CalculateBalance does the same for any given
 * date. Day buttons report edits through events that this control passes on, and an edit rebuilds
 * the grid before listeners read the refreshed monthly fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace obbevan
{
    public partial class CalendarUC : UserControl
    {
        /// <summary>
        /// The text "All account" is a sentinel that selects every account: filters let every
        /// transaction through, and transfer categories are left out of the totals. Any other value
        /// must equal an account Name and a transaction Account to match anything.
        /// </summary>
        public string account = "All account";        
        /// <summary>
        /// Balance at the start of the first day of the shown month, set at the end of
        /// CreateCalendarGrid by CalculateBalance(firstDayOfMonth).
        /// </summary>
        public decimal monthlyIBalance;
        /// <summary>
        /// Sum of the income amounts counted for days inside the shown month. It is reset and
        /// rebuilt on each CreateCalendarGrid call, so it is only valid after a call.
        /// </summary>
        public decimal monthlyIncome;
        /// <summary>
        /// Sum of the expense amounts counted for days inside the shown month, kept as a positive
        /// number and rebuilt on each CreateCalendarGrid call.
        /// </summary>
        public decimal monthlyExpense;
        /// <summary>
        /// monthlyIncome minus monthlyExpense, worked out after the whole grid is drawn. For
        /// example, 1,500 income and 1,200 expense give 300.
        /// </summary>
        public decimal monthlyBalance;
        /// <summary>
        /// Running balance at the end of the last day of the month, taken when the loop reaches the
        /// cell whose date equals lastDayOfMonth.
        /// </summary>
        public decimal monthlyEBalance;
        /// <summary>
        /// Running balance shared between CalculateInitialBalance and the grid loop. It starts as
        /// the balance before the first drawn day, and each cell's amounts are added in turn, so
        /// after a cell it holds that day's closing balance.
        /// </summary>
        public decimal initialBalance;

        /// <summary>
        /// Set once when the control is created. The today highlight compares against this value,
        /// while reminder checks read DateTime.Today on every call, so the two can differ if the
        /// control stays alive past midnight.
        /// </summary>
        DateTime today = DateTime.Today;
        /// <summary>
        /// Fixed origin for month navigation: the month shown is this date plus
        /// MainWindow.todaySelectedMonthDiff months.
        /// </summary>
        DateTime baseDate = new DateTime(2012, 1, 1);

        /// <summary>
        /// First day of the shown month. It is public so other code can read which month the grid
        /// holds.
        /// </summary>
        public DateTime calendarFirstDayP;
        /// <summary>
        /// Date of the top-left cell. This is the first-day-of-week on or before the first of the
        /// month, so it can fall up to six days into the previous month.
        /// </summary>
        private DateTime calendarFirstDrawing;
        
        /// <summary>
        /// Grid row index of the first week. Week w goes into row w + 1, and rows below this index
        /// are left in place when the grid is rebuilt.
        /// </summary>
        private int rownumberOfTheFirstWeek = 2;
        /// <summary>
        /// Number of week rows drawn by the last call; zero until the first call.
        /// CreateCalendarGrid reads it to remove the old rows before it stores the new count.
        /// </summary>
        public int calendarNumberofWeek;        
        public int a;        
                       
        public CalendarUC()
        {
            InitializeComponent();
        }
        
        #region Event handler
        /// <summary>
        /// Raised through ToUndoUpdate2 when any day button reports an undo-relevant change, so the
        /// parent can refresh its undo state without knowing about the buttons.
        /// </summary>
        public delegate void UndoUpdateHandler3(CalendarUC sender);
        public event UndoUpdateHandler3 UndoUpdateFromTransEditWin3;
        /// <summary>
        /// Raised after the grid has been rebuilt, so that listeners read monthlyIncome,
        /// monthlyExpense and the balance fields once they hold the new values.
        /// </summary>
        public delegate void MonthlyStatisticsUpdateHandler(CalendarUC sender);
        public event MonthlyStatisticsUpdateHandler MonthlyStatisticsUpdateFromCalendar;
        /// <summary>
        /// Handler for every calendar-update event of each day button: edits made through the
        /// transaction editor, the quick transaction controller or the quick event controller. It
        /// rebuilds the whole grid first and only then notifies listeners, so they never see stale
        /// totals.
        /// </summary>
        public void ToCalendarUpdate2(calendarDayButtonUC sender)
        {
            CreateCalendarGrid();
            if (MonthlyStatisticsUpdateFromCalendar != null)
                MonthlyStatisticsUpdateFromCalendar(this);
        }
        /// <summary>
        /// Forwards any undo notification from a day button as UndoUpdateFromTransEditWin3, with
        /// this control as sender in place of the button.
        /// </summary>
        public void ToUndoUpdate2(calendarDayButtonUC sender)
        {
            if (UndoUpdateFromTransEditWin3 != null)
                UndoUpdateFromTransEditWin3(this);
        }

        /// <summary>
        /// Lets the parent react when a day button asks for its data to be moved to temporary
        /// storage. The button is swapped for this control as the sender.
        /// </summary>
        public delegate void DataTempHandler2(CalendarUC sender);
        public event DataTempHandler2 DataToTempFromcalendarDayButton2;
        /// <summary>
        /// Handler wired to each day button's DataToTempFromcalendarDayButton event. It re-raises
        /// DataToTempFromcalendarDayButton2 only when a listener is attached.
        /// </summary>
        public void ToDataToTemp(calendarDayButtonUC sender)
        {
            if (DataToTempFromcalendarDayButton2 != null)
                DataToTempFromcalendarDayButton2(this);
        }

        #endregion

        /// <summary>
        /// Redraws the month and recalculates all totals in one pass. The steps run in a fixed
        /// order: settings, month bounds and week count, removal of the old rows, headers,
        /// filtering of transactions and events, starting balance, then a cell-by-cell loop that
        /// builds each button and adds up amounts. The running balance depends on visiting cells in
        /// date order, so the week and day loops must keep their order.
        /// </summary>
        public void CreateCalendarGrid()
        {
            // Suffix added to every brush resource key used below. DocumentInt01 of 0 picks the
            // "White" set of resources, 1 picks the plain set, and any other value also leaves the
            // suffix empty.
            string TransactionsBrush = "";
            if (MainWindow.DocumentInt01 == 0) { TransactionsBrush = "White"; }
            if (MainWindow.DocumentInt01 == 1) { TransactionsBrush = ""; }

            // Scale applied to header fonts, row heights and amount fonts. DocumentInt02 values 0
            // to 3 give 1, 0.8, 1.25 or 1.5, and any other value keeps 1. For example, 1.25 turns
            // the 13.33 header size into about 16.66.
            double factor = 1;
            if (MainWindow.DocumentInt02 == 0) { factor = 1; }                                              //small
            if (MainWindow.DocumentInt02 == 1) { factor = 0.8; }                                            //smaller
            if (MainWindow.DocumentInt02 == 2) { factor = 1.25; }                                           //large
            if (MainWindow.DocumentInt02 == 3) { factor = 1.5; }                                           //larger

            // True if any transaction in the whole list, not just this month, has an empty
            // Account. It is used later to hide running balances in the all-accounts view.
            bool blankAccountPresence = false;
            foreach (Transact t in MainWindow.Transactions)
            {
                if (t.Account == "")
                {
                    blankAccountPresence = true;
                    break;
                }
            }            
           
            // The shared list of daily running balances is emptied here and refilled with one
            // entry for each day inside the month, in date order.
            MainWindow.MonthlyRunBals.Clear();

            string value = "";
            MainWindow.Lang.TryGetValue("0443", out value);

            // The month shown is the base date moved by the navigation offset. firstDayOfMonth
            // keeps only year and month, so the day is always 1.
            DateTime date = baseDate.AddMonths(MainWindow.todaySelectedMonthDiff);
            DateTime firstDayOfMonth = new DateTime(date.Year, date.Month, 1);
            calendarFirstDayP = firstDayOfMonth;

            // Publishes the month and account that the grid now shows, so other code can tell what
            // is on screen.
            MainWindow.GeneratedCalendarMonth = calendarFirstDayP;
            MainWindow.GeneratedCalendarAccount = account;

            // Last day of the month, found as the first of the next month minus one day. For
            // February in a leap year: first of March, minus one, gives 29 February.
            DateTime lastDayOfMonth = new DateTime(date.Year, date.Month, 1);
            lastDayOfMonth = lastDayOfMonth.AddMonths(1);
            lastDayOfMonth = lastDayOfMonth.AddDays(-1);

            // Week numbering uses the current culture's calendar and week rule, but the first day
            // of the week comes from the program setting chosen next.
            DateTimeFormatInfo dateTimeInfo = DateTimeFormatInfo.CurrentInfo;
            CultureInfo myCI = CultureInfo.CurrentCulture;

            // let's change the beginning of the week to be Monday
            var selectedDay = DayOfWeek.Sunday;
            // ReservedProgramIntParam2 equal to 1 numbers weeks from Monday; any other value keeps
            // Sunday.
            if (MainWindow.ReservedProgramIntParam2 == 1) { selectedDay = DayOfWeek.Monday; }

            // Week numbers of the first and last day of the month; their difference plus one is
            // the number of grid rows needed.
            int weekNumber1 = myCI.Calendar.GetWeekOfYear(firstDayOfMonth, dateTimeInfo.CalendarWeekRule, selectedDay);
            int weekNumber2 = myCI.Calendar.GetWeekOfYear(lastDayOfMonth, dateTimeInfo.CalendarWeekRule, selectedDay);
            System.Globalization.Calendar myCal = myCI.Calendar;

            DateTime firstDayOfYear = new DateTime(date.Year, 01, 01);
            DateTime lastDayPreviousYear = firstDayOfYear.AddDays(-1);

            // Week number of the last day of the previous year. It is used only when the month's
            // week numbers wrap, so that the count can still be formed.
            int weekNumber0 = myCal.GetWeekOfYear(lastDayPreviousYear, dateTimeInfo.CalendarWeekRule, selectedDay);

            // Removes what the previous call drew: every grid child after the first seven, and the
            // week rows starting at row 2. This must happen before calendarNumberofWeek is
            // recalculated, because the old count says how many rows to remove. On the first call
            // the count is zero, so nothing is removed.
            if (calendarNumberofWeek != 0)
            {
                // Only the first seven children of pfCalendarGrid survive; every child after them
                // is treated as a day button from the last build.
                pfCalendarGrid.Children.RemoveRange(7, pfCalendarGrid.Children.Count - 7);
                // Removes exactly the rows that the previous call added, starting at
                // rownumberOfTheFirstWeek.
                pfCalendarGrid.RowDefinitions.RemoveRange(rownumberOfTheFirstWeek, calendarNumberofWeek);
            }

            // Normally the rows are the inclusive span of week numbers. For example, a month whose
            // first day is in week 9 and last day in week 13 needs 5 rows. If the last week number
            // is so much smaller than the first that the span is negative, the week count of the
            // previous year's last day is added to bridge the wrap.
            if (weekNumber2 - weekNumber1 + 1 >= 0) { calendarNumberofWeek = (weekNumber2 - weekNumber1) + 1; }
            else { calendarNumberofWeek = (weekNumber2 - weekNumber1) + 1 + weekNumber0; }

            // displaying names of days of the week depending on user's settings
            dateTimeInfo = DateTimeFormatInfo.CurrentInfo;

            // This culture value is overwritten right after by ReservedProgramIntParam2, so the
            // program setting, not the culture, decides the first column and the header order.
            int firstDayNumber = Convert.ToInt32(dateTimeInfo.FirstDayOfWeek);

            // let's change the beginning of the week to be Monday
            firstDayNumber = MainWindow.ReservedProgramIntParam2;                        

            // Steps back from the first of the month to the nearest first-day-of-week on or before
            // it. With Monday (1) and a month starting on Wednesday (3), 3 is not less than 1, so
            // the offset is -(3 - 1) = -2, which is the Monday. With a month starting on Sunday
            // (0), 0 < 1 gives -(0 - 1) - 7 = -6, the Monday before.
            if ((Convert.ToInt32(firstDayOfMonth.DayOfWeek)) < firstDayNumber)
                calendarFirstDrawing = firstDayOfMonth.AddDays(((Convert.ToInt32(firstDayOfMonth.DayOfWeek) - firstDayNumber) * (-1)) - 7);
            else
                calendarFirstDrawing = firstDayOfMonth.AddDays(((Convert.ToInt32(firstDayOfMonth.DayOfWeek) - firstDayNumber) * (-1)));

            // Header names start at the chosen first day and wrap past Saturday (6) back to Sunday
            // (0). With firstDayNumber 1 the headers read Monday to Saturday, then Sunday. The
            // setting must lie in 0 to 6, or DayNames is indexed outside its seven entries.
            int index = firstDayNumber;

            // Each step below moves one day forward and wraps at 7, so the seven headers always
            // hold seven distinct day names.
            txtblDay1Name.Text = (dateTimeInfo.DayNames[index]).ToString();
            index += 1; if (index > 6) { index = index - 7; }
            txtblDay2Name.Text = (dateTimeInfo.DayNames[index]).ToString();
            index += 1; if (index > 6) { index = index - 7; }
            txtblDay3Name.Text = (dateTimeInfo.DayNames[index]).ToString();
            index += 1; if (index > 6) { index = index - 7; }
            txtblDay4Name.Text = (dateTimeInfo.DayNames[index]).ToString();
            index += 1; if (index > 6) { index = index - 7; }
            txtblDay5Name.Text = (dateTimeInfo.DayNames[index]).ToString();
            index += 1; if (index > 6) { index = index - 7; }
            txtblDay6Name.Text = (dateTimeInfo.DayNames[index]).ToString();
            index += 1; if (index > 6) { index = index - 7; }
            txtblDay7Name.Text = (dateTimeInfo.DayNames[index]).ToString();
            index += 1; if (index > 6) { index = index - 7; }

            // All seven headers share one size: the base 13.33 scaled by the chosen factor.
            txtblDay1Name.FontSize = txtblDay2Name.FontSize = txtblDay3Name.FontSize = txtblDay4Name.FontSize = txtblDay5Name.FontSize = txtblDay6Name.FontSize = txtblDay7Name.FontSize = 13.33 * factor;

            // copy day names into the shared list
            MainWindow.dayNames.Clear();
            // The shared list receives the headers in on-screen column order, so entry 0 matches
            // the first grid column.
            MainWindow.dayNames.Add(txtblDay1Name.Text);
            MainWindow.dayNames.Add(txtblDay2Name.Text);
            MainWindow.dayNames.Add(txtblDay3Name.Text);
            MainWindow.dayNames.Add(txtblDay4Name.Text);
            MainWindow.dayNames.Add(txtblDay5Name.Text);
            MainWindow.dayNames.Add(txtblDay6Name.Text);
            MainWindow.dayNames.Add(txtblDay7Name.Text);

            // Keeps only transactions that can appear on the grid: from the first drawn cell to
            // six days after the month's end. Six days is the most the last row can reach into the
            // next month. The account filter is applied here once.
            List<Transact> dayTrans = new List<Transact> { };
            dayTrans.Clear();
            foreach (Transact dayTactFromList in MainWindow.Transactions)
            {
                // The bounds compare whole DateTime values, so a time of day after midnight on
                // lastDayOfMonth.AddDays(6) would fall outside the range.
                if (dayTactFromList.Date >= calendarFirstDrawing && dayTactFromList.Date <= lastDayOfMonth.AddDays(6))
                {
                    if (dayTactFromList.Account == account || account == "All account") 
                        dayTrans.Add(dayTactFromList);
                }
            }

            // Events are cut to the same date range as transactions but are not filtered by
            // account.
            List<Event> dayEvents = new List<Event> { };
            dayEvents.Clear();
            foreach (Event dayEventFromList in MainWindow.Events)
            {
                // The same date window as for transactions, taken from the event's Date_Time.
                if (dayEventFromList.Date_Time >= calendarFirstDrawing && dayEventFromList.Date_Time <= lastDayOfMonth.AddDays(6))
                {
                    dayEvents.Add(dayEventFromList);
                }
            }
                        
            // monthlyIncome and monthlyExpense restart at zero here. CalculateInitialBalance,
            // called next, resets initialBalance, and the grid loop then adds into all three.
            monthlyIncome = 0;
            monthlyExpense = 0;
                     
            // Holds the day-of-month number of the cell being built; it becomes the button's
            // DayNumber.
            int ibp;

            // find initial balance
            #region
            CalculateInitialBalance();
            #endregion

            #region Drawing calendar 
            // One pass per week row and, inside it, one per weekday column, visiting cells in date
            // order. This order is what makes initialBalance a correct running balance from cell
            // to cell.
            for (int week = 1; week <= calendarNumberofWeek; week++)
            {
                // Star-sized rows share the grid height equally among the weeks drawn.
                pfCalendarGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star), });

                for (int day = 1; day <= 7; day++)
                {
                    // A new button is created for every cell on every rebuild. The old buttons
                    // were removed from the grid earlier, so the control subscribes only to the
                    // new ones.
                    calendarDayButtonUC dayButton = new calendarDayButtonUC();
                    // Edits made through the transaction editor on this button rebuild the grid
                    // and refresh the monthly statistics.
                    dayButton.CalendarUpdateFromTransEditWin2 += new calendarDayButtonUC.CalendarUpdateHandler2(ToCalendarUpdate2);
                    dayButton.UndoUpdateFromTransEditWin2 += new calendarDayButtonUC.UndoUpdateHandler2(ToUndoUpdate2);
                    // Quick transaction and quick event edits use the same rebuild and undo
                    // handlers as the full editor.
                    dayButton.CalendarUpdateFromQTransC2 += new calendarDayButtonUC.CalendarUpdateHandler2Q(ToCalendarUpdate2);                                         // Event handler from quick transaction controller C
                    dayButton.UndoUpdateFromQTransC2 += new calendarDayButtonUC.UndoUpdateHandler2Q(ToUndoUpdate2);
                    dayButton.CalendarUpdateFromQEventC2 += new calendarDayButtonUC.CalendarUpdateHandler2QEvent(ToCalendarUpdate2);                                         // Event handler from quick event controller C
                    dayButton.UndoUpdateFromQEventC2 += new calendarDayButtonUC.UndoUpdateHandler2QEvent(ToUndoUpdate2);

                    // Requests from the button to copy data to temporary storage are forwarded
                    // through ToDataToTemp.
                    dayButton.DataToTempFromcalendarDayButton += new calendarDayButtonUC.DataToTempHandler(ToDataToTemp);
                                        
                    // Cell date is the top-left date plus the cell's offset. For example, week 2,
                    // day 3 gives (2 - 1) * 7 + 3 - 1 = 9 days after calendarFirstDrawing.
                    dayButton.ButtonDate = calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1);

                    // block days out of months border
                    int blockcheckday = Convert.ToInt32((calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1)
                        - firstDayOfMonth).Days);
                    // blockcheckday is the cell's day count from the first of the month, negative
                    // before the month. blockcheckday2 is its count from the last day, positive
                    // after the month. A cell is inside the month exactly when blockcheckday >= 0
                    // and blockcheckday2 <= 0, and this test is repeated throughout the loop.
                    int blockcheckday2 = Convert.ToInt32((calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1)
                        - lastDayOfMonth).Days);

                    // Day-of-month of the cell date, so cells from the neighbouring months show
                    // their own day numbers, such as 29, 30, 31.
                    ibp = Convert.ToInt32(dayButton.ButtonDate.Day);

                    #region Day choice 1
                    // Cells outside the month get the out-of-month brushes. This check comes
                    // first, so a today that falls outside the shown month is still styled as
                    // outside.
                    if (blockcheckday < 0 || blockcheckday2 > 0)
                    {
                        // BackgroundBrush receives a resource key as a string, not a brush. The
                        // suffix picks the White or plain variant.
                        dayButton.BackgroundBrush = "calendarPastDayButtonBrush" + TransactionsBrush;
                        dayButton.dayNumberLabel.Foreground = (Brush)FindResource("CalendarButtonDateOut" + TransactionsBrush);
                    }
                    #endregion
                    #region Day choice 2
                    else
                        if (calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1) == today)
                        {
                            // Today is compared with the today field taken when the control was
                            // created.
                            dayButton.BackgroundBrush = "calendarToDayButtonBrush" + TransactionsBrush;
                            dayButton.dayNumberLabel.Foreground = (Brush)FindResource("CalendarButtonDateToday" + TransactionsBrush);
                        }
                        else
                        #region Color weekend day in the design
                        {
                            // Weekdays get the weekday brush. Saturday and Sunday both get the
                            // same calendarDayButtonBrush, whichever day starts the week.
                            if (calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1).DayOfWeek != DayOfWeek.Sunday)
                            {
                                if (calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1).DayOfWeek != DayOfWeek.Saturday)
                                {
                                    dayButton.BackgroundBrush = "calendarWeekDayButtonBrush" + TransactionsBrush;
                                    dayButton.dayNumberLabel.Foreground = (Brush)FindResource("CalendarButtonDateDef" + TransactionsBrush);
                                }
                                else
                                {
                                    dayButton.BackgroundBrush = "calendarDayButtonBrush" + TransactionsBrush;
                                    dayButton.dayNumberLabel.Foreground = (Brush)FindResource("CalendarButtonDateDef" + TransactionsBrush);
                                }
                            }
                            else
                            {
                                dayButton.BackgroundBrush = "calendarDayButtonBrush" + TransactionsBrush;
                                dayButton.dayNumberLabel.Foreground = (Brush)FindResource("CalendarButtonDateDef" + TransactionsBrush);
                            }
                        }
                        #endregion
                    #endregion

                    // The day number is set after the colour choice; the colour choice does not
                    // depend on it.
                    dayButton.DayNumber = ibp.ToString();

                    // Net amount of this day's counted transactions: income adds and expense
                    // subtracts. It is shown when running balances are turned off.
                    decimal dayPrice = 0;

                    // Counts the rows added to the button's inner grid. Every row first increments
                    // it, then places its icon and texts in row blockcntr - 1, so rows stack in
                    // the order they are added.
                    int blockcntr = 0;

                    // All adding into dayPrice, initialBalance and the monthly sums happens inside
                    // this branch. With transactions hidden, the running balance keeps its
                    // starting value for every day and the monthly sums stay zero.
                    if (MainWindow.ShowTransactionsInCalendar)
                    {
                        #region Detail
                        // DisplayedCalendarItems chooses the content: 0 lists each transaction, 1
                        // groups by category, 2 groups by payee. Any other value adds no rows and
                        // no amounts.
                        if (MainWindow.DisplayedCalendarItems == 0)
                        {
                            // Flag 1 of StrforBool splits the day's transactions. Those without it
                            // get a drawn row and are counted unless flag 0 is set. Those with it
                            // are counted only, with no row, unless flag 0 is set.
                            foreach (Transact dayTactFromList in dayTrans)
                            {
                                // for all transactions
                                if ((calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1)) == dayTactFromList.Date
                                    && StringToBool(dayTactFromList.StrforBool, 1) == false)
                                {
                                    // Each listed transaction gets one fixed-height row of 18
                                    // units, times the scale factor.
                                    dayButton.gridIncExp.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18 * factor) });
                                    blockcntr++;
                                    
                                    // для транзакций без повторения
                                    if (dayTactFromList.RTransNo == 0)
                                    {
                                        // Income row icons. Reminders take priority over the
                                        // income or transfer icons, and reminder icons here are
                                        // picked without the out-of-month check.
                                        if (dayTactFromList.IE == 0)
                                        {
                                            // For a reminder the icon depends on its due date
                                            // relative to DateTime.Today: past due, more than
                                            // RemindDays ahead, or within the window.
                                            if (dayTactFromList.Remind)
                                            {
                                                // A positive day difference means the transaction
                                                // date is before today, so the reminder is overdue.
                                                if ((DateTime.Today - dayTactFromList.Date).TotalDays > 0)
                                                {
                                                    RemindBellError icon1 = new RemindBellError();
                                                    icon1.SetValue(Grid.ColumnProperty, 0);
                                                    icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(icon1);
                                                }
                                                else
                                                    if ((DateTime.Today - dayTactFromList.Date).TotalDays < -1 * (MainWindow.RemindDays))
                                                    {
                                                        // The date lies more than RemindDays ahead. With
                                                        // RemindDays 3, a date 5 days ahead gives a
                                                        // difference of -5, which is less than -3.
                                                        RemindIcon icon1 = new RemindIcon();
                                                        icon1.SetValue(Grid.ColumnProperty, 0);
                                                        icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(icon1);
                                                    }
                                                    else
                                                    {
                                                        // The date is today or up to RemindDays ahead; with
                                                        // RemindDays 3, a date 2 days ahead gives -2 and
                                                        // lands here.
                                                        RemindBellIcon icon1 = new RemindBellIcon();
                                                        icon1.SetValue(Grid.ColumnProperty, 0);
                                                        icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(icon1);
                                                    }
                                            }
                                            else
                                            {
                                                // Plain income rows: gray icons outside the month,
                                                // and a transfer icon when the category is a
                                                // transfer category of the same type.
                                                if (blockcheckday < 0 || blockcheckday2 > 0)
                                                {
                                                    if (!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE))
                                                    {
                                                        IncomeIconGray Icon1 = new IncomeIconGray();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                    else
                                                    {
                                                        TransferIconGray Icon1 = new TransferIconGray();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE))
                                                    {
                                                        IncomeIcon Icon1 = new IncomeIcon();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                    else
                                                    {
                                                        TransferIcon Icon1 = new TransferIcon();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                }
                                            }
                                        }
                                        // Expense row icons follow the same reminder rules as
                                        // income, except that every choice here also has a gray
                                        // variant for out-of-month cells.
                                        if (dayTactFromList.IE == 1)
                                        {
                                            if (dayTactFromList.Remind)
                                            {
                                                // An overdue expense reminder, whose date is before
                                                // today.
                                                if ((DateTime.Today - dayTactFromList.Date).TotalDays > 0)
                                                {
                                                    if (blockcheckday < 0 || blockcheckday2 > 0)
                                                    {
                                                        RemindBellErrorGray icon1 = new RemindBellErrorGray();
                                                        icon1.SetValue(Grid.ColumnProperty, 0);
                                                        icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(icon1);
                                                    }
                                                    else
                                                    {
                                                        RemindBellError icon1 = new RemindBellError();
                                                        icon1.SetValue(Grid.ColumnProperty, 0);
                                                        icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(icon1);
                                                    }
                                                }
                                                else
                                                    if ((DateTime.Today - dayTactFromList.Date).TotalDays < -1 * (MainWindow.RemindDays))
                                                    {
                                                        if (blockcheckday < 0 || blockcheckday2 > 0)
                                                        {
                                                            RemindIconGray icon1 = new RemindIconGray();
                                                            icon1.SetValue(Grid.ColumnProperty, 0);
                                                            icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                            dayButton.gridIncExp.Children.Add(icon1);
                                                        }
                                                        else
                                                        {
                                                            RemindIcon icon1 = new RemindIcon();
                                                            icon1.SetValue(Grid.ColumnProperty, 0);
                                                            icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                            dayButton.gridIncExp.Children.Add(icon1);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (blockcheckday < 0 || blockcheckday2 > 0)
                                                        {
                                                            RemindBellIconGray icon1 = new RemindBellIconGray();
                                                            icon1.SetValue(Grid.ColumnProperty, 0);
                                                            icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                            dayButton.gridIncExp.Children.Add(icon1);
                                                        }
                                                        else
                                                        {
                                                            RemindBellIcon icon1 = new RemindBellIcon();
                                                            icon1.SetValue(Grid.ColumnProperty, 0);
                                                            icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                            dayButton.gridIncExp.Children.Add(icon1);
                                                        }
                                                    }
                                            }
                                            else
                                            {
                                                // Plain expense rows use down-pointing transfer
                                                // icons, so that income and expense transfers can be
                                                // told apart.
                                                if (blockcheckday < 0 || blockcheckday2 > 0)
                                                {
                                                    if (!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE))
                                                    {
                                                        ExpenseIconGray Icon1 = new ExpenseIconGray();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);                                                        
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                    else
                                                    {
                                                        TransferIconGrayDown Icon1 = new TransferIconGrayDown();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);                                                        
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE))
                                                    {
                                                        ExpenseIcon Icon1 = new ExpenseIcon();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);                                                        
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                    else
                                                    {
                                                        TransferIconDown Icon1 = new TransferIconDown();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Rows with a non-zero RTransNo get the recurring icons in
                                    // place of any reminder or plain icon, whatever their Remind
                                    // value.
                                    if (dayTactFromList.RTransNo != 0)
                                    {
                                        // Out-of-month recurring rows use gray icons. Transfers
                                        // pick an up or down variant by IE; other categories use
                                        // the same icon for both kinds.
                                        if (blockcheckday < 0 || blockcheckday2 > 0)
                                        {                                           
                                                if (!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE))
                                                {
                                                    SynchronizeIconGray Icon1 = new SynchronizeIconGray();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                                else
                                                {
                                                    if (dayTactFromList.IE == 0)
                                                    {
                                                        Rec_Trans_Up_Icon_Gray Icon1 = new Rec_Trans_Up_Icon_Gray();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                    else
                                                    {
                                                        Rec_Trans_Down_Icon_Gray Icon1 = new Rec_Trans_Down_Icon_Gray();
                                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                        dayButton.gridIncExp.Children.Add(Icon1);
                                                    }
                                                } 
                                        }
                                        else
                                        {
                                            // In-month recurring rows use the coloured versions of
                                            // the same choice.
                                            if (!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE))
                                            {
                                                SynchronizeIcon Icon1 = new SynchronizeIcon();
                                                Icon1.SetValue(Grid.ColumnProperty, 0);
                                                Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                dayButton.gridIncExp.Children.Add(Icon1);
                                            }
                                            else
                                            {
                                                if (dayTactFromList.IE == 0)
                                                {
                                                    Rec_Trans_Up_Icon Icon1 = new Rec_Trans_Up_Icon();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                                else
                                                {
                                                    Rec_Trans_Down_Icon Icon1 = new Rec_Trans_Down_Icon();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                            }
                                        }
                                    }
                                    
                                    // Column 1 holds the transaction name, cut with an ellipsis
                                    // when the cell is too narrow.
                                    TextBlock tb1 = new TextBlock();
                                    tb1.Text = dayTactFromList.Name;
                                    tb1.TextTrimming = TextTrimming.CharacterEllipsis;
                                    tb1.FontStretch = System.Windows.FontStretches.Expanded;
                                    tb1.FontSize = 12 * factor;
                                    // overdue reminder
                                    if (dayTactFromList.Remind && dayTactFromList.Date < DateTime.Today)
                                    { tb1.Foreground = Brushes.DarkRed; }
                                    // Gray for out-of-month cells is applied after the dark red
                                    // overdue colour, so it wins on neighbouring months.
                                    if (blockcheckday < 0 || blockcheckday2 > 0) { tb1.Foreground = Brushes.Gray; }
                                    // Flag 0 in StrforBool shows the row struck through; the same
                                    // flag keeps the amount out of every total below.
                                    if (StringToBool(dayTactFromList.StrforBool, 0)) { tb1.TextDecorations = System.Windows.TextDecorations.Strikethrough; }

                                    tb1.SetValue(Grid.ColumnProperty, 1);
                                    tb1.SetValue(Grid.RowProperty, blockcntr - 1);
                                    dayButton.gridIncExp.Children.Add(tb1);

                                    TextBlock tb2 = new TextBlock();
                                    // Amount in column 2, formatted with the first currency's
                                    // decimals and without the currency code.
                                    tb2.Text = StringToDecimal(dayTactFromList.Price) + "";
                                    tb2.TextAlignment = TextAlignment.Right;
                                    if (StringToBool(dayTactFromList.StrforBool, 0)) { tb2.TextDecorations = System.Windows.TextDecorations.Strikethrough; }

                                    // Income counts toward the day net, the running balance and
                                    // the monthly income. In the all-accounts view, transfer
                                    // categories are skipped so that only non-transfer income is
                                    // counted; for a single account, transfers count like other
                                    // income.
                                    if (dayTactFromList.IE == 0)
                                    {
                                        tb2.Foreground = Brushes.DarkGreen;
                                        if ((!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE) && account == "All account") || (account != "All account"))
                                        {
                                            if (!StringToBool(dayTactFromList.StrforBool, 0))
                                            {
                                                dayPrice += dayTactFromList.Price;
                                                initialBalance += dayTactFromList.Price;
                                                // Only the month number is compared. Because the
                                                // grid never reaches more than six days into a
                                                // neighbouring month, this is enough to keep those
                                                // days out of the monthly sums.
                                                if (dayTactFromList.Date.Month == date.Month)                                   
                                                    monthlyIncome += dayTactFromList.Price;
                                            }
                                        }
                                    }

                                    // Expense is subtracted from the day net and the running
                                    // balance, and added as a positive amount to monthlyExpense.
                                    // Transfers are handled as for income.
                                    if (dayTactFromList.IE == 1)
                                    {
                                        tb2.Foreground = Brushes.DarkRed;
                                        if ((!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE) && account == "All account") || (account != "All account"))
                                        {
                                            if (!StringToBool(dayTactFromList.StrforBool, 0))
                                            {
                                                dayPrice -= dayTactFromList.Price;
                                                initialBalance -= dayTactFromList.Price;
                                                if (dayTactFromList.Date.Month == date.Month)
                                                    monthlyExpense += dayTactFromList.Price;
                                            }                                            
                                        }
                                    }
                                    // The gray foreground replaces the green or red amount colour
                                    // on cells outside the month.
                                    if (blockcheckday < 0 || blockcheckday2 > 0) { tb2.Foreground = Brushes.Gray; }
                                    // Amount font size uses the same scale as the name column, so
                                    // both line up within the 18 * factor row.
                                    tb2.FontSize = 12 * factor;
                                    tb2.SetValue(Grid.ColumnProperty, 2);
                                    tb2.SetValue(Grid.RowProperty, blockcntr - 1);
                                    dayButton.gridIncExp.Children.Add(tb2);                                    

                                    // An overdue reminder marks the whole cell border blue. Later
                                    // transactions on the same day can overwrite the border colour
                                    // set by earlier ones.
                                    if (dayTactFromList.Remind && (DateTime.Today - dayTactFromList.Date).TotalDays > 0)
                                    {
                                        dayButton.brdMain.BorderBrush = Brushes.Blue;
                                    }
                                    // A reminder due within the next RemindDays days, including
                                    // today, marks the border light blue. With RemindDays 3, day
                                    // differences from -3 to 0 qualify.
                                    if (dayTactFromList.Remind && ((DateTime.Today - dayTactFromList.Date).TotalDays >= (-1 * MainWindow.RemindDays)))
                                    {
                                        if ((DateTime.Today - dayTactFromList.Date).TotalDays <= 0)
                                        {
                                            dayButton.brdMain.BorderBrush = Brushes.LightBlue;
                                        }
                                    }

                                }
                                // transactions from recurring ones
                                if ((calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1)) == dayTactFromList.Date
                                    && StringToBool(dayTactFromList.StrforBool, 1) == true
                                    && StringToBool(dayTactFromList.StrforBool, 0) == false)
                                {
                                    // Transactions with flag 1 add to the totals by the same
                                    // transfer and account rules as listed rows but are never
                                    // drawn; flag 0 still excludes them, through the condition
                                    // above.
                                    if (dayTactFromList.IE == 0)
                                    {
                                        if ((!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE) && account == "All account") || (account != "All account"))
                                        {
                                            dayPrice += dayTactFromList.Price;
                                            initialBalance += dayTactFromList.Price;
                                            if (dayTactFromList.Date.Month == date.Month)
                                                monthlyIncome += dayTactFromList.Price;
                                        }
                                    }

                                    if (dayTactFromList.IE == 1)
                                    {
                                        if ((!IsTransferCategory(dayTactFromList.Category, dayTactFromList.IE) && account == "All account") || (account != "All account"))
                                        {
                                            dayPrice -= dayTactFromList.Price;
                                            initialBalance -= dayTactFromList.Price;
                                            if (dayTactFromList.Date.Month == date.Month)
                                                monthlyExpense += dayTactFromList.Price;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region Categories
                        // Category mode: one row per top-level category that has transactions on
                        // this day, followed by a row for transactions without a category.
                        // StrforBool flags are not consulted here, so every transaction of the day
                        // is counted.
                        if (MainWindow.DisplayedCalendarItems == 1)
                        {
                            // dayTrans is already cut to the grid's date range and account; this
                            // narrows it to the single cell date.
                            List<Transact> dayTransCat = new List<Transact> { };
                            dayTransCat.Clear();

                            foreach (Transact dayTactFromList in dayTrans)
                            {
                                if (dayTactFromList.Date == (calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1)))
                                {
                                    if (dayTactFromList.Account == account || account == "All account")
                                        dayTransCat.Add(dayTactFromList);
                                }
                            }

                            // Categories are visited in MainWindow.TransCategories order, which
                            // sets the order of the rows within a cell.
                            foreach (TransCat dayTransCategory in MainWindow.TransCategories)
                            {
                                decimal sumAmount = 0;
                                int countAmount = 0;
                                bool hasCat = false;

                                // Only categories with Parent 0 produce rows. A transaction counts
                                // under one only when its Category equals that category's Name and
                                // its IE equals the CategoryType.
                                if (dayTransCategory.Parent == 0)
                                {
                                    foreach (Transact dayTransCat2 in dayTransCat)
                                    {
                                        if (dayTransCategory.Name == dayTransCat2.Category &&
                                            dayTransCategory.CategoryType == dayTransCat2.IE)
                                        {
                                            sumAmount = sumAmount + dayTransCat2.Price;
                                            countAmount++;
                                            hasCat = true;
                                        }
                                    }

                                    // A category gets a row only when at least one of the day's
                                    // transactions matched it, so empty categories take no space.
                                    if (hasCat)
                                    {
                                        dayButton.gridIncExp.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18 * factor) });
                                        blockcntr++;
                                        
                                        // CategoryType 0 is shown as income and 1 as expense, with
                                        // gray icons outside the month and transfer icons for
                                        // transfer categories.
                                        if (dayTransCategory.CategoryType == 0)
                                        {
                                            if (blockcheckday < 0 || blockcheckday2 > 0)
                                            {
                                                if (!IsTransferCategory(dayTransCategory.Name, dayTransCategory.CategoryType))
                                                {
                                                    IncomeIconGray Icon1 = new IncomeIconGray();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                                else
                                                {
                                                    TransferIconGray Icon1 = new TransferIconGray();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                            }
                                            else
                                            {
                                                if (!IsTransferCategory(dayTransCategory.Name, dayTransCategory.CategoryType))
                                                {
                                                    IncomeIcon Icon1 = new IncomeIcon();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                                else
                                                {
                                                    TransferIcon Icon1 = new TransferIcon();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                            }
                                        }
                                        if (dayTransCategory.CategoryType == 1)
                                        {
                                            if (blockcheckday < 0 || blockcheckday2 > 0)
                                            {
                                                if (!IsTransferCategory(dayTransCategory.Name, dayTransCategory.CategoryType))
                                                {
                                                    ExpenseIconGray Icon1 = new ExpenseIconGray();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                                else
                                                {
                                                    TransferIconGrayDown Icon1 = new TransferIconGrayDown();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                            }
                                            else
                                            {
                                                if (!IsTransferCategory(dayTransCategory.Name, dayTransCategory.CategoryType))
                                                {
                                                    ExpenseIcon Icon1 = new ExpenseIcon();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                                else
                                                {
                                                    TransferIconDown Icon1 = new TransferIconDown();
                                                    Icon1.SetValue(Grid.ColumnProperty, 0);
                                                    Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                                    dayButton.gridIncExp.Children.Add(Icon1);
                                                }
                                            }
                                        }
                                                                              
                                        // The label shows the category name and how many
                                        // transactions were summed, for example "Food (3)".
                                        TextBlock tb1 = new TextBlock();
                                        tb1.Text = dayTransCategory.Name + " (" + countAmount.ToString() + ")";
                                        tb1.TextTrimming = TextTrimming.CharacterEllipsis;
                                        tb1.FontStretch = System.Windows.FontStretches.Expanded;
                                        tb1.FontSize = 12 * factor;

                                        if (blockcheckday < 0 || blockcheckday2 > 0) { tb1.Foreground = Brushes.Gray; }
                                        tb1.SetValue(Grid.ColumnProperty, 1);
                                        tb1.SetValue(Grid.RowProperty, blockcntr - 1);
                                        dayButton.gridIncExp.Children.Add(tb1);

                                        TextBlock tb2 = new TextBlock();
                                        tb2.Text = StringToDecimal(sumAmount) + "";
                                        tb2.TextAlignment = TextAlignment.Right;

                                        // Category totals feed the day net and the running balance
                                        // under the same transfer rule as detail mode. Monthly
                                        // totals here use the in-month test on the cell, not the
                                        // transaction's month.
                                        if (dayTransCategory.CategoryType == 0)
                                        {
                                            tb2.Foreground = Brushes.DarkGreen;
                                            if ((!IsTransferCategory(dayTransCategory.Name, dayTransCategory.CategoryType) && account == "All account") || (account != "All account"))
                                            {
                                                dayPrice += sumAmount;
                                                initialBalance += sumAmount;
                                                if ((blockcheckday >= 0) && (blockcheckday2 <= 0))
                                                    monthlyIncome += sumAmount;
                                            }
                                        }
                                        // Expense categories subtract their sum from the day net
                                        // and the running balance and add it to monthlyExpense.
                                        if (dayTransCategory.CategoryType == 1)
                                        {
                                            tb2.Foreground = Brushes.DarkRed;
                                            if ((!IsTransferCategory(dayTransCategory.Name, dayTransCategory.CategoryType) && account == "All account") || (account != "All account"))
                                            {
                                                dayPrice -= sumAmount;
                                                initialBalance -= sumAmount;
                                                if ((blockcheckday >= 0) && (blockcheckday2 <= 0))
                                                    monthlyExpense += sumAmount;
                                            }
                                        }
                                        if (blockcheckday < 0 || blockcheckday2 > 0) { tb2.Foreground = Brushes.Gray; }
                                        tb2.FontSize = 12 * factor;                                        

                                        tb2.SetValue(Grid.ColumnProperty, 2);
                                        tb2.SetValue(Grid.RowProperty, blockcntr - 1);
                                        dayButton.gridIncExp.Children.Add(tb2);

                                    }
                                }
                            }

                            // Transactions whose Category is an empty string are gathered here,
                            // after all named categories. Income and expense are kept in separate
                            // sums and also netted.
                            decimal sumAmountNC = 0;
                            decimal incomesAmountNC = 0;
                            decimal expensesAmountNC = 0;
                            int countAmountNC = 0;
                            bool hasCatNC = false;

                            foreach (Transact dayTransCat2 in dayTransCat)
                            {
                                // Only an exact empty string counts as no category. A category
                                // name that matches no top-level category is not listed in this
                                // mode at all.
                                if (dayTransCat2.Category == "")
                                {
                                    if (dayTransCat2.IE == 0)
                                    {
                                        sumAmountNC = sumAmountNC + dayTransCat2.Price;
                                        incomesAmountNC = incomesAmountNC + dayTransCat2.Price;
                                    }
                                    else
                                    {
                                        sumAmountNC = sumAmountNC - dayTransCat2.Price;
                                        expensesAmountNC = expensesAmountNC + dayTransCat2.Price;
                                    }
                                    countAmountNC++;
                                    hasCatNC = true;
                                }
                            }
                            // The no-category row has no icon, only the label and the net amount.
                            if (hasCatNC)
                            {
                                dayButton.gridIncExp.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18 * factor) });
                                blockcntr++;
                                                                                                
                                TextBlock tb1 = new TextBlock();
                                tb1.Text = "[No category]" + " (" + countAmountNC.ToString() + ")";
                                tb1.TextTrimming = TextTrimming.CharacterEllipsis;
                                tb1.FontStretch = System.Windows.FontStretches.Expanded;
                                tb1.FontSize = 12 * factor;
                                if (blockcheckday < 0 || blockcheckday2 > 0) { tb1.Foreground = Brushes.Gray; }
                                tb1.SetValue(Grid.ColumnProperty, 1);
                                tb1.SetValue(Grid.RowProperty, blockcntr - 1);
                                dayButton.gridIncExp.Children.Add(tb1);

                                TextBlock tb2 = new TextBlock();
                                // The net is shown without its sign, and the colour carries the
                                // direction. For example, 50 income and 80 expense give -30, shown
                                // as 30 in dark red, while monthlyIncome gains 50 and
                                // monthlyExpense gains 80.
                                if (sumAmountNC < 0) { tb2.Text = StringToDecimal((-1) * sumAmountNC) + ""; }
                                else { tb2.Text = StringToDecimal(sumAmountNC) + ""; }
                                tb2.TextAlignment = TextAlignment.Right;

                                if (sumAmountNC >= 0) { tb2.Foreground = Brushes.DarkGreen; }
                                else { tb2.Foreground = Brushes.DarkRed; }
                                {
                                    // This condition holds for every value of account, so the
                                    // no-category amounts always enter the day net and the running
                                    // balance, transfer or not.
                                    if ((account == "All account") || (account != "All account"))
                                        {
                                            dayPrice += sumAmountNC;
                                            initialBalance += sumAmountNC;
                                            // For in-month cells the gross income and expense go
                                            // to the monthly sums separately, not the net.
                                            if ((blockcheckday >= 0) && (blockcheckday2 <= 0))
                                            {
                                                monthlyIncome += incomesAmountNC;
                                                monthlyExpense += expensesAmountNC;
                                            }
                                        }                                    
                                }
                                if (blockcheckday < 0 || blockcheckday2 > 0) { tb2.Foreground = Brushes.Gray; }
                                tb2.FontSize = 12 * factor;
                                tb2.SetValue(Grid.ColumnProperty, 2);
                                tb2.SetValue(Grid.RowProperty, blockcntr - 1);
                                dayButton.gridIncExp.Children.Add(tb2);

                            }

                        }
                        #endregion
                        #region Payee
                        // Payee mode: one income row and one expense row for each payee that has
                        // such transactions on the day, then one row for transactions with an
                        // empty Payee.
                        if (MainWindow.DisplayedCalendarItems == 2)
                        {
                            List<Transact> dayTransPayee = new List<Transact> { };
                            dayTransPayee.Clear();

                            foreach (Transact dayTactFromList in dayTrans)
                            {
                                if (dayTactFromList.Date == (calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1)))
                                {
                                    if (dayTactFromList.Account == account || account == "All account")
                                        dayTransPayee.Add(dayTactFromList);
                                }
                            }

                            // Payees are visited in MainWindow.Payees order; a transaction matches
                            // when its Payee equals the payee's Description.
                            foreach (Payee dayTransCategory in MainWindow.Payees)
                            {
                                decimal incomesAmount = 0;
                                decimal expensesAmount = 0;
                                int countIncomes = 0;
                                int countExpenses = 0;

                                bool hasIncomes = false;
                                bool hasExpenses = false;

                                foreach (Transact dayTransCat2 in dayTransPayee)
                                {
                                    if (dayTransCategory.Description == dayTransCat2.Payee)
                                    {
                                        // IE 1 counts as expense and IE 0 as income. Any other IE
                                        // value matches the payee but is counted in neither.
                                        if (dayTransCat2.IE == 1)
                                        {
                                            expensesAmount = expensesAmount + dayTransCat2.Price;
                                            countExpenses++;
                                            hasExpenses = true;
                                        }
                                        else
                                            if (dayTransCat2.IE == 0)
                                            {
                                                incomesAmount = incomesAmount + dayTransCat2.Price;
                                                countIncomes++;
                                                hasIncomes = true;
                                            }
                                    }
                                }

                                // The income row for the payee shows its count and sum. Its amount
                                // enters the totals whatever the account or category, since payee
                                // mode does not check transfers.
                                if (hasIncomes)
                                {
                                    dayButton.gridIncExp.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18 * factor) });
                                    blockcntr++;
                                    
                                    if (blockcheckday < 0 || blockcheckday2 > 0)
                                    {
                                        IncomeIconGray Icon1 = new IncomeIconGray();
                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                        dayButton.gridIncExp.Children.Add(Icon1);
                                    }
                                    else
                                    {
                                        IncomeIcon Icon1 = new IncomeIcon();
                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                        dayButton.gridIncExp.Children.Add(Icon1);
                                    }
                                                                        
                                    TextBlock tb1 = new TextBlock();
                                    tb1.Text = dayTransCategory.Description + " (" + countIncomes.ToString() + ")";
                                    tb1.TextTrimming = TextTrimming.CharacterEllipsis;
                                    tb1.FontStretch = System.Windows.FontStretches.Expanded;
                                    tb1.FontSize = 12 * factor;
                                    if (blockcheckday < 0 || blockcheckday2 > 0) { tb1.Foreground = Brushes.Gray; }
                                    tb1.SetValue(Grid.ColumnProperty, 1);
                                    tb1.SetValue(Grid.RowProperty, blockcntr - 1);
                                    dayButton.gridIncExp.Children.Add(tb1);

                                    TextBlock tb2 = new TextBlock();
                                    tb2.Text = StringToDecimal(incomesAmount) + "";
                                    tb2.TextAlignment = TextAlignment.Right;
                                    tb2.Foreground = Brushes.DarkGreen;
                                    // This condition holds for every account value, so the payee
                                    // income is always added.
                                    if ((account == "All account") || (account != "All account"))
                                        {
                                            dayPrice += incomesAmount;
                                            initialBalance += incomesAmount;
                                            if ((blockcheckday >= 0) && (blockcheckday2 <= 0))
                                                monthlyIncome += incomesAmount;
                                        }                                    
                                    if (blockcheckday < 0 || blockcheckday2 > 0) { tb2.Foreground = Brushes.Gray; }
                                    tb2.FontSize = 12 * factor;
                                    tb2.SetValue(Grid.ColumnProperty, 2);
                                    tb2.SetValue(Grid.RowProperty, blockcntr - 1);
                                    dayButton.gridIncExp.Children.Add(tb2);

                                }
                                // The expense row for the same payee comes right after its income
                                // row when both exist.
                                if (hasExpenses)
                                {
                                    dayButton.gridIncExp.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18 * factor) });
                                    blockcntr++;

                                    // The income icon and then the expense icon are both placed in
                                    // column 0 of the same row, so the expense icon is drawn on
                                    // top.
                                    if (blockcheckday < 0 || blockcheckday2 > 0)
                                    {
                                        IncomeIconGray Icon1 = new IncomeIconGray();
                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                        dayButton.gridIncExp.Children.Add(Icon1);
                                    }
                                    else
                                    {
                                        IncomeIcon Icon1 = new IncomeIcon();
                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                        dayButton.gridIncExp.Children.Add(Icon1);
                                    }

                                    if (blockcheckday < 0 || blockcheckday2 > 0)
                                    {
                                        ExpenseIconGray Icon1 = new ExpenseIconGray();
                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                        dayButton.gridIncExp.Children.Add(Icon1);
                                    }
                                    else
                                    {
                                        ExpenseIcon Icon1 = new ExpenseIcon();
                                        Icon1.SetValue(Grid.ColumnProperty, 0);
                                        Icon1.SetValue(Grid.RowProperty, blockcntr - 1);
                                        dayButton.gridIncExp.Children.Add(Icon1);
                                    }
                                    
                                    TextBlock tb1 = new TextBlock();
                                    tb1.Text = dayTransCategory.Description + " (" + countExpenses.ToString() + ")";
                                    tb1.TextTrimming = TextTrimming.CharacterEllipsis;
                                    tb1.FontStretch = System.Windows.FontStretches.Expanded;
                                    if (blockcheckday < 0 || blockcheckday2 > 0) { tb1.Foreground = Brushes.Gray; }
                                    tb1.FontSize = 12 * factor;
                                    tb1.SetValue(Grid.ColumnProperty, 1);
                                    tb1.SetValue(Grid.RowProperty, blockcntr - 1);
                                    dayButton.gridIncExp.Children.Add(tb1);

                                    // The label and amount of the expense row follow the income
                                    // row's layout, with the sum shown positive in dark red.
                                    TextBlock tb2 = new TextBlock();
                                    tb2.Text = StringToDecimal(expensesAmount) + "";
                                    tb2.TextAlignment = TextAlignment.Right;
                                    tb1.FontSize = 12 * factor;
                                    tb2.Foreground = Brushes.DarkRed;
                                    // Payee expenses are subtracted from the day net and the
                                    // running balance and added to monthlyExpense for in-month
                                    // cells. The account test passes for every value.
                                    if ((account == "All account") || (account != "All account"))
                                        {
                                            dayPrice -= expensesAmount;
                                            initialBalance -= expensesAmount;
                                            if ((blockcheckday >= 0) && (blockcheckday2 <= 0))
                                                monthlyExpense += expensesAmount;
                                        }                                    
                                    if (blockcheckday < 0 || blockcheckday2 > 0) { tb2.Foreground = Brushes.Gray; }
                                    tb2.FontSize = 12 * factor;
                                    tb2.SetValue(Grid.ColumnProperty, 2);
                                    tb2.SetValue(Grid.RowProperty, blockcntr - 1);
                                    dayButton.gridIncExp.Children.Add(tb2);

                                }
                            }

                            // Transactions with an empty Payee are summed as in category mode:
                            // separate income and expense sums plus a signed net.
                            decimal sumAmountNC = 0;
                            decimal incomesAmountNC = 0;
                            decimal expensesAmountNC = 0;
                            int countAmountNC = 0;
                            bool hasCatNC = false;

                            foreach (Transact dayTransCat2 in dayTransPayee)
                            {
                                // Only an exact empty string counts as no payee. A Payee text that
                                // matches no payee Description is not shown in this mode.
                                if (dayTransCat2.Payee == "")
                                {
                                    if (dayTransCat2.IE == 0)
                                    {
                                        sumAmountNC = sumAmountNC + dayTransCat2.Price;
                                        incomesAmountNC = incomesAmountNC + dayTransCat2.Price;
                                    }
                                    else
                                    {
                                        sumAmountNC = sumAmountNC - dayTransCat2.Price;
                                        expensesAmountNC = expensesAmountNC + dayTransCat2.Price;
                                    }

                                    countAmountNC++;
                                    hasCatNC = true;
                                }
                            }
                            // As for categories, the row shows the absolute net with its colour
                            // giving the sign, while the gross sums go to the monthly totals.
                            if (hasCatNC)
                            {
                                dayButton.gridIncExp.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18 * factor) });
                                blockcntr++;

                                TextBlock tb1 = new TextBlock();
                                tb1.Text = "[No payee]" + " (" + countAmountNC.ToString() + ")";
                                tb1.TextTrimming = TextTrimming.CharacterEllipsis;
                                tb1.FontStretch = System.Windows.FontStretches.Expanded;
                                tb1.FontSize = 12 * factor;
                                if (blockcheckday < 0 || blockcheckday2 > 0) { tb1.Foreground = Brushes.Gray; }
                                tb1.SetValue(Grid.ColumnProperty, 1);
                                tb1.SetValue(Grid.RowProperty, blockcntr - 1);
                                dayButton.gridIncExp.Children.Add(tb1);

                                TextBlock tb2 = new TextBlock();
                                if (sumAmountNC < 0) { tb2.Text = StringToDecimal((-1) * sumAmountNC) + ""; }
                                else { tb2.Text = StringToDecimal(sumAmountNC) + ""; }
                                tb2.TextAlignment = TextAlignment.Right;
                                if (sumAmountNC >= 0) { tb2.Foreground = Brushes.DarkGreen; }
                                else { tb2.Foreground = Brushes.DarkRed; }
                                // This test passes for every account value, so the no-payee net
                                // always enters the day net and the running balance.
                                if ((account == "All account") || (account != "All account"))
                                    {
                                        dayPrice += sumAmountNC;
                                        initialBalance += sumAmountNC;
                                        if ((blockcheckday >= 0) && (blockcheckday2 <= 0))
                                        {
                                            monthlyIncome += incomesAmountNC;
                                            monthlyExpense += expensesAmountNC;
                                        }
                                    }                                
                                if (blockcheckday < 0 || blockcheckday2 > 0) { tb2.Foreground = Brushes.Gray; }
                                tb2.FontSize = 12 * factor;
                                tb2.SetValue(Grid.ColumnProperty, 2);
                                tb2.SetValue(Grid.RowProperty, blockcntr - 1);
                                dayButton.gridIncExp.Children.Add(tb2);

                            }
                        }
                        #endregion
                    }

                    // Collects the day's events by comparing only the date part of Date_Time, so
                    // an event at any time of day falls on its day's cell.
                    List<Event> dayEvFromL = new List<Event> { };
                    dayEvFromL.Clear();

                    foreach (Event dayEvFromListt in dayEvents)
                    {
                        if (calendarFirstDrawing.AddDays((week - 1) * 7 + day - 1) == new DateTime
                                                            (Convert.ToDateTime(dayEvFromListt.Date_Time).Year,
                                                             Convert.ToDateTime(dayEvFromListt.Date_Time).Month,
                                                             Convert.ToDateTime(dayEvFromListt.Date_Time).Day))
                        {                            
                            dayEvFromL.Add(dayEvFromListt);
                        }
                    }

                    // The tooltip is cleared on each new button.
                    dayButton.ToolTip = null;                    
                    
                    // CalendarBalance chooses what the sum line shows: the running balance at the
                    // end of the day, or the day's net amount.
                    if (MainWindow.CalendarBalance)
                    {
                        // The running balance is written only when no transaction has a blank
                        // account or when one account is chosen. Otherwise the text stays at the
                        // button's default.
                        if (!blankAccountPresence || account != "All account")
                        {
                            dayButton.txtblSum.Foreground = Brushes.DarkBlue;
                            dayButton.txtblSum.FontWeight = FontWeights.Normal;
                            dayButton.txtblSum.Text = StringToCurrencyDayBalance(initialBalance);
                        }

                        // && binds tighter than ||, so the sum is hidden either when a
                        // blank-account transaction exists in the all-accounts view, or whenever
                        // transactions are hidden.
                        if (blankAccountPresence && account == "All account" || MainWindow.ShowTransactionsInCalendar == false)
                            dayButton.txtblSum.Visibility = Visibility.Collapsed;
                        
                        // Out-of-month cells show their balance in gray, after any colour set
                        // above.
                        if (blockcheckday < 0 || blockcheckday2 > 0) { dayButton.txtblSum.Foreground = Brushes.Gray; }
                    }
                    else
                    {
                        // Day net mode: red for a negative net, green for zero or positive, in
                        // medium weight.
                        if (dayPrice < 0) { dayButton.txtblSum.Foreground = Brushes.DarkRed; }
                        else { dayButton.txtblSum.Foreground = Brushes.DarkGreen; }
                        dayButton.txtblSum.FontWeight = FontWeights.Medium;
                        dayButton.txtblSum.Text = StringToCurrencyDayBalance(dayPrice);
                        if (MainWindow.ShowTransactionsInCalendar == false) { dayButton.txtblSum.Visibility = Visibility.Collapsed; }
                        if (blockcheckday < 0 || blockcheckday2 > 0) { dayButton.txtblSum.Foreground = Brushes.Gray; }
                    }

                    // Out-of-month cells swap the balance icon for its gray version; in-month
                    // cells keep the button's default icon visibility.
                    if (blockcheckday < 0 || blockcheckday2 > 0)
                    {
                        dayButton.BalIcon.Visibility = Visibility.Collapsed;
                        dayButton.BalIconGray.Visibility = Visibility.Visible;
                    }

                    // Adds one running balance per in-month day, after that day's amounts, so a
                    // 30-day month yields 30 entries in date order.
                    if ((blockcheckday >= 0) && (blockcheckday2 <= 0))
                    {
                        MainWindow.MonthlyRunBals.Add(initialBalance);
                    }

                    // The cell on the month's last day holds the closing balance of the month.
                    if (blockcheckday2 == 0)
                    {
                        monthlyEBalance = initialBalance;
                    }

                    dayButton.txtblSum.FontSize = 13.33 * factor;
                    dayButton.SetValue(Grid.ColumnProperty, day - 1);
                    // Week w goes to grid row w + 1, below the two rows kept at the top.
                    dayButton.SetValue(Grid.RowProperty, week + rownumberOfTheFirstWeek -1);
                    // Adding the button to pfCalendarGrid keeps it after the first seven children,
                    // which is what the removal at the start of the next rebuild relies on.
                    pfCalendarGrid.Children.Add(dayButton);
                }
            }
            #endregion

            // Worked out only after every cell is done, so the monthly sums are complete.
            monthlyBalance = monthlyIncome - monthlyExpense;
            // Computed separately from the grid's running balance, and not tied to what this mode
            // draws or counts.
            monthlyIBalance = CalculateBalance(firstDayOfMonth);
        }
        /// <summary>
        /// Formats an amount for a day's sum line using the decimals of the first currency and, if
        /// ShowCurrencyCode is set, its code after a space. Separators come from the current
        /// culture. With Dec 2, 1234.5 becomes "1,234.50 " plus the code; with no code the string
        /// ends in a space.
        /// </summary>
        private string StringToCurrencyDayBalance(decimal sum)
        {
            string Amount = "";
            string CurCode = "";
            // With no currencies defined, the amount is shown as a whole number with no code and
            // no trailing space.
            if (MainWindow.Currencies.Count != 0)
            {
                if (MainWindow.ShowCurrencyCode)
                {
                    CurCode = MainWindow.Currencies[0].Code;
                }
                // A Dec value outside 0 to 4 matches no case and returns an empty string.
                switch (MainWindow.Currencies[0].Dec)
                {

                    case 0:
                        Amount = (sum).ToString("#,##0") + " " + CurCode;
                        break;
                    case 1:
                        Amount = (sum).ToString("#,##0.0") + " " + CurCode;
                        break;
                    case 2:
                        Amount = (sum).ToString("#,##0.00") + " " + CurCode;
                        break;
                    case 3:
                        Amount = (sum).ToString("#,##0.000") + " " + CurCode;
                        break;
                    case 4:
                        Amount = (sum).ToString("#,##0.0000") + " " + CurCode;
                        break;
                }
            }
            else
            {
                Amount = (sum).ToString("#,##0");
            }

            return Amount;

        }
        /// <summary>
        /// A category counts as a transfer when a category with the same name and type has a Number
        /// above 10000. The first match ends the search, and an unknown name returns false.
        /// </summary>
        public bool IsTransferCategory(string category, byte catType)
        {
            bool res = false;
            foreach (TransCat TC in MainWindow.TransCategories)
            {
                if (TC.Name == category && TC.Number > 10000 && TC.CategoryType == catType)
                {
                    res = true;
                    break;
                }
            }
            return res;
        }
        /// <summary>
        /// Formats a row amount with the first currency's decimals and never adds a currency code.
        /// With Dec 2, 1234.567 gives "1,234.57".
        /// </summary>
        private string StringToDecimal(decimal sum)
        {
            // This whole-number format is the result when no currencies exist or Dec is outside 0
            // to 4.
            string Amount = (sum).ToString("#,##0");
            if (MainWindow.Currencies.Count != 0)
            {
                switch (MainWindow.Currencies[0].Dec)
                {
                    case 0: Amount = (sum).ToString("#,##0"); break;
                    case 1: Amount = (sum).ToString("#,##0.0"); break;
                    case 2: Amount = (sum).ToString("#,##0.00"); break;
                    case 3: Amount = (sum).ToString("#,##0.000"); break;
                    case 4: Amount = (sum).ToString("#,##0.0000"); break;
                }
            }
            return Amount;
        }
        /// <summary>
        /// Sets initialBalance to the balance just before the first drawn cell,
        /// calendarFirstDrawing. That field must be set before this call. The method first finds a
        /// balance tied to a known date, then walks every transaction between that date and the
        /// calendar start, adding or removing amounts to move the balance across the gap in either
        /// direction.
        /// </summary>
        private void CalculateInitialBalance()
        {
            // we need to calculate initial balance first to show it in the first day of calendar
            // take initial balance
            // take initial balance time
            // go over history calculating balance for time from init balance till start of calendar            

            DateTime InitialDate = DateTime.Today;
            // For a single account, the account's IBalance on its IDate is the starting point. If
            // no account has that name, the start is zero as of today.
            decimal IBalance = 0;

            // One account: the stored opening balance and its date are used as they are.
            if (account != "All account")
            {
                foreach (var A in MainWindow.Accounts)
                {
                    if (A.Name == account)
                    {
                        InitialDate = A.IDate;
                        IBalance = A.IBalance;
                        break;
                    }
                }
            }
            else
            {
                // All accounts: each account's opening balance is carried from its own IDate to
                // today, and the results are summed, so the combined figure is the balance as of
                // today. Struck transactions (flag 0) and transfer categories are skipped.
                decimal tmpSum = 0;
                foreach (var A in MainWindow.Accounts)
                {
                    // tmpSum restarts from each account's opening balance, so only that account's
                    // transactions, matched by name, change it.
                    tmpSum = A.IBalance;
                    foreach (var T in MainWindow.Transactions)
                    {
                        if (StringToBool(T.StrforBool, 0) == false && (!IsTransferCategory(T.Category, T.IE)))
                        {
                            // For an IDate in the past, transactions from IDate up to yesterday
                            // are applied forwards. For example, opening 1,000 and a 200 income
                            // since then gives 1,200.
                            if (T.Date >= A.IDate && T.Date < InitialDate && T.Account == A.Name)
                            {
                                if (T.IE == 0)
                                    tmpSum += T.Price;
                                if (T.IE == 1)
                                    tmpSum -= T.Price;
                            }
                            // For an IDate in the future, transactions from today up to the day
                            // before IDate are undone, so the balance moves back to today.
                            if (T.Date < A.IDate && T.Date >= InitialDate && T.Account == A.Name)
                            {
                                if (T.IE == 0)
                                    tmpSum -= T.Price;
                                if (T.IE == 1)
                                    tmpSum += T.Price;
                            }
                        }
                    }
                    IBalance += tmpSum;
                }
            }

            // Starts the shared running balance from the combined or single-account figure; the
            // grid loop keeps adding to it.
            initialBalance = IBalance;

            // Moves the balance from InitialDate to the first drawn cell, using the same
            // exclusions as the grid loop. Only one of the two ranges below can match, depending
            // on whether the calendar starts after or before InitialDate.
            foreach (var T in MainWindow.Transactions)
            {
                if (StringToBool(T.StrforBool, 0) == false)
                {
                    if ((!IsTransferCategory(T.Category, T.IE) && account == "All account") || (account != "All account"))
                    {
                        // The calendar starts later: transactions from InitialDate up to the day
                        // before the first cell are applied.
                        if (T.Date >= InitialDate && T.Date < calendarFirstDrawing)
                        {
                            if (account == T.Account || account == "All account")
                            {
                                if (T.IE == 0)
                                    initialBalance += T.Price;
                                if (T.IE == 1)
                                    initialBalance -= T.Price;
                            }
                        }

                        // The calendar starts earlier: transactions in between are undone. For
                        // example, a balance of 1,000 on the 10th and a 200 expense on the 5th
                        // give 1,200 before a grid that starts on the 1st.
                        if (T.Date < InitialDate && T.Date >= calendarFirstDrawing)
                        {
                            if (account == T.Account || account == "All account")
                            {
                                if (T.IE == 0)
                                    initialBalance -= T.Price;
                                if (T.IE == 1)
                                    initialBalance += T.Price;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same method as CalculateInitialBalance, but it returns the balance just before the given
        /// Date and does not touch initialBalance. It is used for the balance at the start of the
        /// month.
        /// </summary>
        private decimal CalculateBalance(DateTime Date)
        {
            // we need to calculate initial balance first to show it in the first day of calendar
            // take initial balance
            // take initial balance time
            // go over history calculating balance for time from init balance till start of calendar            

            DateTime InitialDate = DateTime.Today;
            // InitialDate keeps today unless a single named account supplies its own opening date.
            decimal IBalance = 0;
            decimal fullBalance = 0;

            if (account != "All account")
            {
                foreach (var A in MainWindow.Accounts)
                {
                    if (A.Name == account)
                    {
                        InitialDate = A.IDate;
                        IBalance = A.IBalance;
                        break;
                    }
                }
            }
            else
            {
                decimal tmpSum = 0;
                foreach (var A in MainWindow.Accounts)
                {
                    tmpSum = A.IBalance;
                    foreach (var T in MainWindow.Transactions)
                    {
                        if (StringToBool(T.StrforBool, 0) == false && (!IsTransferCategory(T.Category, T.IE)))
                        {
                            if (T.Date >= A.IDate && T.Date < InitialDate && T.Account == A.Name)
                            {
                                if (T.IE == 0)
                                    tmpSum += T.Price;
                                if (T.IE == 1)
                                    tmpSum -= T.Price;
                            }
                            if (T.Date < A.IDate && T.Date >= InitialDate && T.Account == A.Name)
                            {
                                if (T.IE == 0)
                                    tmpSum -= T.Price;
                                if (T.IE == 1)
                                    tmpSum += T.Price;
                            }
                        }
                    }
                    IBalance += tmpSum;
                }
            }


            // fullBalance starts at the opening balance as of InitialDate and is then carried to
            // Date.
            fullBalance = IBalance;

            // from now minus to start date
            // add to full balance
            foreach (var T in MainWindow.Transactions)
            {
                // The transfer and account rules match the grid loop, so this result agrees with
                // the running balance on the same day.
                if ((!IsTransferCategory(T.Category, T.IE) && account == "All account") || (account != "All account"))
                {
                    if (StringToBool(T.StrforBool, 0) == false)
                    {
                        // When Date is later than InitialDate, transactions in [InitialDate, Date)
                        // are applied forwards.
                        if (T.Date >= InitialDate && T.Date < Date)
                        {
                            if (account == T.Account || account == "All account")
                            {
                                if (T.IE == 0)
                                    fullBalance += T.Price;
                                if (T.IE == 1)
                                    fullBalance -= T.Price;
                            }
                        }

                        // When Date is earlier, transactions in [Date, InitialDate) are undone in
                        // reverse: income is removed and expense is added back.
                        if (T.Date < InitialDate && T.Date >= Date)
                        {
                            if (account == T.Account || account == "All account")
                            {
                                if (T.IE == 0)
                                    fullBalance -= T.Price;
                                if (T.IE == 1)
                                    fullBalance += T.Price;
                            }
                        }
                    }
                }
            }
            // The result is the balance before any transaction dated on Date itself.
            return fullBalance;
        }
        /// <summary>
        /// Reads one flag from a string of '0' and '1' characters: true only when the character at
        /// pos is '1'. For "01", position 0 is false and position 1 is true.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool returnflag = false;

            // A string too short to have the position yields false, so a missing flag counts as
            // not set.
            if (s1.Length > pos)
            {
                if (s1[pos] == '1')
                { returnflag = true; }
            }
            return returnflag;
        }
    }    
}
