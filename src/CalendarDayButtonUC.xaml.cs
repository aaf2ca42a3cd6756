/*
 * A WPF calendar cell that shows a day number and a background brush for one date, and opens modal
 * windows for that date when clicked. A plain click opens a TransactionsEditWindow2C. A
 * Ctrl+click, ContextMenuNew and Button_Click open a QTransC, and ContextMenuNewEvent opens a
 * QEventC. Before each window opens, the cell clears MainWindow.IsTransChange, raises
 * DataToTempFromcalendarDayButton, subscribes its relay methods to the window's update and undo
 * events, then applies the date and any stored size. The relay methods re-raise those
 * notifications as this control's own events, with the cell as sender, so listeners learn which
 * day changed.
 */
using obbevan.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for CalendarDayButtonUC.xaml
    /// </summary>
    public partial class calendarDayButtonUC : UserControl
    {
        // Fields to store the dayNumber and backgroundBrush property values
        string dayNumber;
        /// <summary>
        /// Holds the resource key last applied, not the brush, so the setter can skip a repeated
        /// key without another resource lookup.
        /// </summary>
        string backgroundBrush;
        DateTime buttonDate;

        /// <summary>
        /// Write-only: the text goes straight into dayNumberLabel, and setting the same string
        /// again does nothing.
        /// </summary>
        public string DayNumber
        {
            set
            {
                if (this.dayNumber != value)
                {
                    this.dayNumber = value;
                    dayNumberLabel.Content = this.dayNumber;
                }
            }
        }

        /// <summary>
        /// Write-only: the value is a resource key, not a colour.
        /// </summary>
        public string BackgroundBrush
        {
            set
            {
                if (this.backgroundBrush != value)
                {
                    this.backgroundBrush = value;
                    // FindResource searches this control's resources and then its ancestors and
                    // the application. It throws if the key is missing, and the cast throws if the
                    // resource is not a Brush.
                    calendarDayButtonUCBorder.Background =
            (Brush)this.FindResource(value);
                }
            }
        }
        /// <summary>
        /// Until it is set, this is DateTime.MinValue. That is the date the windows receive and
        /// that Loaded puts into the CMCharts header, so it should be set before the control loads.
        /// </summary>
        public DateTime ButtonDate
        {
            get { return buttonDate; }

            set
            {
                if (this.buttonDate != value)
                {
                    this.buttonDate = value;
                }
            }
        }
        //transaction edit window code

        public delegate void CalendarUpdateHandler2(calendarDayButtonUC sender);
        public event CalendarUpdateHandler2 CalendarUpdateFromTransEditWin2;

        /// <summary>
        /// The window argument is ignored. Subscribers get this cell instead, so one handler can
        /// serve every day cell.
        /// </summary>
        public void ToCalendarUpdate(TransactionsEditWindow2C sender)
        {
            if (CalendarUpdateFromTransEditWin2 != null)
            {
                CalendarUpdateFromTransEditWin2.Invoke(this);
            }
        }

        public delegate void UndoUpdateHandler2(calendarDayButtonUC sender);
        public event UndoUpdateHandler2 UndoUpdateFromTransEditWin2;

        /// <summary>
        /// Same relay pattern as ToCalendarUpdate, for undo notifications. The quick-transaction
        /// and quick-event pairs below repeat it for QTransC and QEventC.
        /// </summary>
        public void ToUndoUpdate(TransactionsEditWindow2C sender)
        {
            if (UndoUpdateFromTransEditWin2 != null)
            {
                UndoUpdateFromTransEditWin2.Invoke(this);
            }
        }
        //quick transactions code
        public delegate void CalendarUpdateHandler2Q(calendarDayButtonUC sender);
        public event CalendarUpdateHandler2Q CalendarUpdateFromQTransC2;

        public void ToCalendarUpdateQ(QTransC sender)
        {
            if (CalendarUpdateFromQTransC2 != null)
            {
                CalendarUpdateFromQTransC2.Invoke(this);
            }
        }

        public delegate void UndoUpdateHandler2Q(calendarDayButtonUC sender);
        public event UndoUpdateHandler2Q UndoUpdateFromQTransC2;

        public void ToUndoUpdateQ(QTransC sender)
        {
            if (UndoUpdateFromQTransC2 != null)
            {
                UndoUpdateFromQTransC2.Invoke(this);
            }
        }
        //quick event code 
        public delegate void CalendarUpdateHandler2QEvent(
            calendarDayButtonUC sender);
        public event CalendarUpdateHandler2QEvent CalendarUpdateFromQEventC2;

        public void ToCalendarUpdateQEvent(QEventC sender)
        {
            if (CalendarUpdateFromQEventC2 != null)
            {
                CalendarUpdateFromQEventC2.Invoke(this);
            }
        }

        public delegate void UndoUpdateHandler2QEvent(
            calendarDayButtonUC sender);
        public event UndoUpdateHandler2QEvent UndoUpdateFromQEventC2;

        public void ToUndoUpdateQEvent(QEventC sender)
        {
            if (UndoUpdateFromQEventC2 != null)
            {
                UndoUpdateFromQEventC2.Invoke(this);
            }
        }

        public delegate void DataToTempHandler(calendarDayButtonUC sender);

        /// <summary>
        /// Raised just before any window opens, giving listeners a chance to react to this cell
        /// before the dialog reads shared state.
        /// </summary>
        public event DataToTempHandler DataToTempFromcalendarDayButton;

        // Default constructor
        public calendarDayButtonUC()
        {
            InitializeComponent();
        }


        // Provide handler for the DayButton's MouseLeftButtonUp event.
        private void DayButton_Click(object sender, MouseEventArgs e)
        {
            // Ctrl is tested first, so Ctrl+Alt+click takes the quick-transaction path. Alt alone
            // opens nothing here.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Called directly with null event args; ContextMenuNew does not read its
                // arguments.
                ContextMenuNew(this, null);
            }
            else if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                // do nothing for alt + click 
            }
            else
            {
                //---for TransactionEditWindow2C Only
               MainWindow.IsTransChange = false;

                // The event must fire after IsTransChange is cleared and before the window is
                // created, so listeners see the reset flag.
                if (DataToTempFromcalendarDayButton != null)
                {
                    DataToTempFromcalendarDayButton.Invoke(this);
                }
                TransactionsEditWindow2C tew = new TransactionsEditWindow2C();
                tew.CalendarUpdateFromTransEditWin +=
                    new TransactionsEditWindow2C.
                    CalendarUpdateHandler(ToCalendarUpdate);
                tew.UndoUpdateFromTransEditWin +=
                    new TransactionsEditWindow2C.
                    UndoUpdateHandler(ToUndoUpdate);


                // The window receives the cell's date, so it works on that day.
                tew.TransEditWinDate = buttonDate;
                //--for TransactionEditWindow2C Only
                double winSize = 0;
                // Stored sizes are keyed by the window's WinName plus "W" or "H". If a key is
                // absent, the window keeps its own default size.
                if (MainWindow.winSizes.TryGetValue(tew.WinName + "W", out winSize))
                {
                    tew.Width = winSize;
                }

                if (MainWindow.winSizes.TryGetValue(tew.WinName + "H", out winSize))
                {
                    tew.Height = winSize;
                }
                tew.Owner = Window.GetWindow(this);
                // ShowDialog blocks until the window closes. Update and undo events raised while
                // it is open reach this cell's subscribers straight away through the relay
                // methods.
                tew.ShowDialog();
            }

        }

        private void ContextMenuNew(object sender, RoutedEventArgs e)
        {
            // Loops so the user can save and start another entry. SaveAndAnother is reset to false
            // before each dialog, so the loop repeats only if it is set true again during that
            // dialog. For example, two saves with "another" followed by a plain close give three
            // windows for the same date.
            do
            {
                MainWindow.IsTransChange = false;

                if (DataToTempFromcalendarDayButton != null)
                {
                    DataToTempFromcalendarDayButton.Invoke(this);
                }
                MainWindow.SaveAndAnother = false;

                QTransC tew = new QTransC();
                tew.CalendarUpdateFromQTransC +=
                    new QTransC.
                    CalendarUpdateHandlerQ(ToCalendarUpdateQ);
                tew.UndoUpdateFromQTransC +=
                    new QTransC.
                    UndoUpdateHandlerQ(ToUndoUpdateQ);


                tew.TransEditWinDate = buttonDate;
                double winSize = 0;
                // Only the width is restored for the quick window; its height stays at the
                // window's default.
                if (MainWindow.winSizes.TryGetValue(tew.WinName + "W", out winSize))
                {
                    tew.Width = winSize;
                }

                tew.Owner = Window.GetWindow(this);
                tew.ShowDialog();
            } while (MainWindow.SaveAndAnother);
        }

        /// <summary>
        /// Same loop as ContextMenuNew, but opens a QEventC and wires the quick-event relays.
        /// </summary>
        private void ContextMenuNewEvent(object sender, RoutedEventArgs e)
        {
            do
            {
                MainWindow.IsTransChange = false;

                if (DataToTempFromcalendarDayButton != null)
                {
                    DataToTempFromcalendarDayButton.Invoke(this);
                }
                MainWindow.SaveAndAnother = false;

                QEventC tew = new QEventC();
                tew.CalendarUpdateFromQEventC +=
                    new QEventC.
                    CalendarUpdateHandlerEventQ(ToCalendarUpdateQEvent);
                tew.UndoUpdateFromQEventC +=
                    new QEventC.
                    UndoUpdateHandlerQEvent(ToUndoUpdateQEvent);


                tew.TransEditWinDate = buttonDate;
                double winSize = 0;
                if (MainWindow.winSizes.TryGetValue(tew.WinName + "W", out winSize))
                {
                    tew.Width = winSize;
                }

                tew.Owner = Window.GetWindow(this);
                tew.ShowDialog();
            } while (MainWindow.SaveAndAnother);
        }

        private void ContextMenuCharts(object sender, RoutedEventArgs e)
        {


        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each header is replaced only if MainWindow.Lang has its key; otherwise the header
            // set in XAML stays.
            if (MainWindow.Lang.TryGetValue("2308", out string val)) ContextMenuNewItem.Header = val;
            if (MainWindow.Lang.TryGetValue("2327", out val)) CMEvent.Header = val;
            if (MainWindow.Lang.TryGetValue("9925", out val))
            {
                // Builds the CMCharts header as the looked-up text, then " - ", then buttonDate in
                // the current culture's short date format.
                CMCharts.Header =
           val + " - " + buttonDate.ToShortDateString();
            }
            // CMCharts and CMEvent are collapsed after their headers are set, so neither shows in
            // the menu.
            CMCharts.Visibility = Visibility.Collapsed;
            // These strings are only display hints next to the items; they do not bind any keys.
            ContextMenuNewItem.InputGestureText = "Ctrl + Left Click or INS";
            CMEvent.InputGestureText = "Alt + Left Click or AltGr + V";
            CMEvent.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Does the same as ContextMenuNew: repeated QTransC dialogs for this date while
        /// SaveAndAnother stays true.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            do
            {
                MainWindow.IsTransChange = false;

                if (DataToTempFromcalendarDayButton != null)
                {
                    DataToTempFromcalendarDayButton.Invoke(this);
                }
                MainWindow.SaveAndAnother = false;


                QTransC tew = new QTransC();
                //--- for transactions and QTransactions C
                tew.CalendarUpdateFromQTransC +=
                    new QTransC.
                    CalendarUpdateHandlerQ(ToCalendarUpdateQ);
                tew.UndoUpdateFromQTransC +=
                    new QTransC.
                    UndoUpdateHandlerQ(ToUndoUpdateQ);

                tew.TransEditWinDate = buttonDate;
                double winSize = 0;
                if (MainWindow.winSizes.TryGetValue(tew.WinName + "W", out winSize))
                {
                    tew.Width = winSize;
                }

                tew.Owner = Window.GetWindow(this);
                tew.ShowDialog();
            } while (MainWindow.SaveAndAnother);
        }
    }
}
