/*
 * Provides a window for quickly adding one calendar event. On load it fills the priority and
 * category lists, sets localized labels, shows the chosen calendar date and builds subject
 * suggestions from the subjects already in MainWindow.Events. When the user picks a known subject,
 * the nearest earlier event with that subject fills category, priority, place and note. If there
 * is none, the nearest later one is used. The weak flags stop this from overwriting anything the
 * user already chose. Saving adds a new Event to MainWindow.Events, and closing raises the
 * calendar-update and undo events for whichever window subscribed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Win32;
using Microsoft.Windows.Controls;

using System.ComponentModel;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Shell;
using System.Collections.ObjectModel;

namespace obbevan

{
    /// <summary>
    /// Interaction logic for QEventC.xaml
    /// </summary>

    /****** QEvent Delegate ******/
    public partial class QEventC : Window
    {
        /// <summary>
        /// Each of the three events passes this window as sender: one asks the subscriber to
        /// refresh the calendar, and the other two signal that undo state should be updated after a
        /// change.
        /// </summary>
        public delegate void CalendarUpdateHandlerEventQ(QEventC sender);
        public event CalendarUpdateHandlerEventQ CalendarUpdateFromQEventC;

        public delegate void UndoUpdateHandlerQEvent(QEventC sender);
        public event UndoUpdateHandlerQEvent UndoUpdateFromQEventC;

        public delegate void UndoUpdateHandlerQEvents(QEventC sender);
        public event UndoUpdateHandlerQEvents UndoUpdateFromQEventsS;


        /****** QEvent Variables ******/
        private bool needActivate = false; // Flag to determine if the "Upgrade/Clear" dialog needs to be shown
        private bool fromCatModEvent; // Flag that shows if the current selection came from editing the exixting category 
        private DateTime transEditWinDate; // Stores the date time of the clicked calendar date
        private bool needCalendarUpdate = false; // Tells whether to update the calendar with the recently edited or added transactions
        public string WinName = "QEventC"; // Current window name

        private List<string> nameListEvent = new List<string>(); // Prefilled value list in Subject field based on transaction history
        /// <summary>
        /// Holds the priority captions in display order: a blank entry, then low, medium and high.
        /// The position in this list is the priority number stored on an Event.
        /// </summary>
        private List<string> PriorityList = new List<string>();
        /// <summary>
        /// A field is weak while it is empty or unset, so the subject prefill may fill it. A user
        /// choice makes it strong and protects it.
        /// </summary>
        private bool IsWeakCatEvent = true; // Flag that represents that the Category prefilled value is weak to get overwriten by the old events 
        private bool IsWeakPriority = true; // Flag that represents that the Priority prefilled value is weak to get overwriten by the old events 
        private bool IsWeakWhere = true; // Flag that represents that the Where prefilled value is weak to get overwriten by the old events 
        private bool IsWeakNoteEvent = true; // Flag that represents that the Note prefilled value is weak to get overwriten by the old events 
        /// <summary>
        /// Cleared while the prefill sets the category, so the category handler does not rebuild
        /// the subject list in the middle of the prefill.
        /// </summary>
        private bool needNameListUpdateEvent = true; // Flag to determine if the prefilling procedure should checked

        public QEventC()
        {
            InitializeComponent();

        }

        // change of transEditWinDate from the calendar
        public DateTime TransEditWinDate
        {
            get { return transEditWinDate; }
            set
            {
                if (transEditWinDate != value)
                {
                    transEditWinDate = value;
                }
            }
        }

        #region window_buttons_controls
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Builds the priority captions, keeping the English default when a language key is
        /// missing. The blank first entry makes index 0 mean no priority. Indexes 1 to 3 are low,
        /// medium and high, matching the byte saved by btnSaveEvent_Click and restored by the
        /// prefill through SelectedIndex.
        /// </summary>
        private void FillPriorityList()
        {
            string LowPr = "Low";
            string MidPr = "Medium";
            string HighPr = "High";
            string tmpStrLow = "";
            string tmpStrMid = "";
            string tmpStrHigh = "";

            if (MainWindow.Lang.TryGetValue("9919", out tmpStrLow)) //9919 --> Low
            {
                LowPr = tmpStrLow;
            }
            if (MainWindow.Lang.TryGetValue("9920", out tmpStrMid)) //9920 --> Medium
            {
                MidPr = tmpStrMid;
            }
            if (MainWindow.Lang.TryGetValue("9921", out tmpStrHigh)) //9921 --> High
            {
                HighPr = tmpStrHigh;
            }
            PriorityList.Clear();
            PriorityList.Add("");
            PriorityList.Add(LowPr);
            PriorityList.Add(MidPr);
            PriorityList.Add(HighPr);
        }

        /// <summary>
        /// Copies PriorityList into the combo box, so FillPriorityList has to run first, as
        /// Window_Loaded does.
        /// </summary>
        private void loadDefPriority()
        {
            cboxPriority.Items.Clear();
            foreach (string pr in PriorityList)
            {
                cboxPriority.Items.Add(pr);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears the shared attachment and link lists so that leftovers from an earlier window
            // are not saved with this event.
            MainWindow.Attachments_local.Clear();
            MainWindow.Links_local.Clear();
            // Order matters here: the priority captions are built before the combo box is filled,
            // and the date is set before any subject selection can run the prefill.
            FillPriorityList();
            SetLanguageText();
            loadDefPriority();
            dpDateTime.Value = transEditWinDate;
            LoadEventCategoriesToComboBox();
            LoadNameListInitialEvent();
            tboxSubject.Focus();
            this.Activate();

            // some features are not supported for now
            sbtnLinks.Visibility = Visibility.Hidden;
            sbtnAttachments.Visibility = Visibility.Hidden;
               
        }

        /// <summary>
        /// Rebuilds the subject suggestions from every event, with no category filter. The sorted
        /// set removes duplicate subjects and orders them. Any text already typed is added as an
        /// item and reselected, so rebuilding the list does not wipe the user's input.
        /// </summary>
        private void LoadNameListInitialEvent()
        {
            string tmpCBoxText = tboxSubject.Text;
            nameListEvent.Clear();
            foreach (Event ev in MainWindow.Events)
            {
                nameListEvent.Add(ev.Subject);
            }
            SortedSet<string> nameListEventSorted = new SortedSet<string>(nameListEvent);
            tboxSubject.ItemsSource = nameListEventSorted;
            if (tmpCBoxText != "")
            {
                nameListEventSorted.Add(tmpCBoxText);
            }
            tboxSubject.ItemsSource = new List<string>(nameListEventSorted);
            if (tmpCBoxText != "")
            {
                tboxSubject.SelectedValue = tmpCBoxText;
            }
        }

        // Sets all the texts to the current language
        private void SetLanguageText()
        {
            // Each caption is replaced only when the language table has its key, so missing keys
            // leave the text from the XAML in place.
            string tmpStr = "";

            if (MainWindow.Lang.TryGetValue("2327", out tmpStr)) //2327 --> Event
            {
                this.WinTitle.Text = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("9916", out tmpStr)) //9916 --> Event:
            {
                tblockSubject.Text = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("9922", out tmpStr)) //9922 --> Date/time
            {
                tblockDateTime.Text = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("9903", out tmpStr)) //9903 --> Category
            {
                tblockCat1.Text = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("9917", out tmpStr)) //9917 --> Priority
            {
                tblockPriority.Text = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("9918", out tmpStr)) //9918 --> Where
            {
                tblockSubcat1.Text = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("9907", out tmpStr)) //9907 --> Notes
            {
                tblockNotes1.Text = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("2323", out tmpStr)) //2323 --> Save
            {
                tblockSaveEvenrBtn.Text = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("2323", out tmpStr)) //2323 --> Save
            {
                mmSave.Header = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("1816", out tmpStr)) //1816 --> Save & new
            {
                mmAnother.Header = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("0104", out tmpStr)) //0104 --> Back to calendar
            {
                tblockBackToCalBtn.Text = tmpStr;
            }

            //Attachments
            if (MainWindow.Lang.TryGetValue("2501", out tmpStr)) //2501 --> Add new...
            {
                // Menu captions get a trailing ellipsis added here, so the language entries are
                // stored without one.
                miAAdd.Header = tmpStr + "...";
            }

            if (MainWindow.Lang.TryGetValue("2503", out tmpStr)) //2503 --> Edit...
            {
                miAEdit.Header = tmpStr + "...";
            }
            //Links
            if (MainWindow.Lang.TryGetValue("2521", out tmpStr)) //2521 --> Add new...
            {
                miLAdd.Header = tmpStr + "...";
            }

            if (MainWindow.Lang.TryGetValue("2523", out tmpStr)) //2523 --> Edit...
            {
                miLEdit.Header = tmpStr + "...";
            }

            if (MainWindow.Lang.TryGetValue("2524", out tmpStr)) //2524 --> Links
            {
                sbtnLinks.ToolTip = tmpStr;
            }

            if (MainWindow.Lang.TryGetValue("2500", out tmpStr)) //2500 --> Attachments
            {
                sbtnAttachments.ToolTip = tmpStr;
            }

        }

        #endregion

        // Filling the category combobox based on the user settings
        private void LoadEventCategoriesToComboBox()
        {          
            // A blank entry at index 0 means no category. Selecting it in
            // cmbCategory1_SelectionChanged restores the full, unfiltered subject list.
            cmbCategory1.Items.Clear();
            cmbCategory1.Items.Add("");
            foreach (string cat in MainWindow.EventCategories)
            {
                cmbCategory1.Items.Add(cat);
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {          

            // The calendar refresh is raised only after a save has set needCalendarUpdate.
            if (needCalendarUpdate)
            {
                if (CalendarUpdateFromQEventC != null)
                {
                    CalendarUpdateFromQEventC(this);
                    // Clearing the flag after raising the event keeps Window_Closing, which runs
                    // because of Close, from raising it a second time.
                    needCalendarUpdate = false; //to avoid double update in Window_Clsoing
                }
            }

            this.Close();
        }
        // Category box value change causes several events (name prefilling etc.)
        private void cmbCategory1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // While this flag is set, tboxSubject_SelectionChanged skips the prefill. That handler
            // can fire here because the subject list and its selection are replaced below.
            fromCatModEvent = true;            

            // A real category (index above 0) makes the category strong, so a later subject
            // prefill will not replace it. The blank entry makes it weak again.
            if (cmbCategory1.SelectedIndex > 0 && cmbCategory1.SelectedValue != null)
            {
                IsWeakCatEvent = false;
            }
            else
            {
                IsWeakCatEvent = true;
            }

            // Narrows the subject suggestions to events whose category text equals the selection.
            // For example, choosing "Work" keeps only subjects of events filed under "Work". The
            // typed subject is added back so it stays selectable. This step is skipped while the
            // prefill is setting the category.
            if (cmbCategory1.SelectedIndex != -1 && needNameListUpdateEvent && cmbCategory1.SelectedValue != null)
            {
                string tmpCBoxText = tboxSubject.Text;
                nameListEvent.Clear();
                foreach (Event wr in MainWindow.Events)
                {
                    if (wr.Category.ToString() == cmbCategory1.SelectedValue.ToString())
                    {
                        nameListEvent.Add(wr.Subject);
                    }
                }
                SortedSet<string> nameListEventSorted = new SortedSet<string>(nameListEvent);
                if (tmpCBoxText != "")
                {
                    nameListEventSorted.Add(tmpCBoxText);
                }
                tboxSubject.ItemsSource = nameListEventSorted;
                if (tmpCBoxText != "")
                {
                    tboxSubject.SelectedValue = tmpCBoxText;
                }
            }
            // Index 0 is the blank category, so the full list from all events is loaded instead of
            // the filtered one.
            if (cmbCategory1.SelectedIndex == 0)
            {
                LoadNameListInitialEvent();
            }
            fromCatModEvent = false;
        }

        // Category box content changes the event name prefiller when edited window
        private void cmbCategory1_DataChanged()
        {
            if (cmbCategory1.SelectedIndex != -1 && needNameListUpdateEvent && cmbCategory1.SelectedValue != null)
            {
                nameListEvent.Clear();
                foreach (Event wr in MainWindow.Events)
                {
                    if (wr.Category.ToString() == cmbCategory1.SelectedValue.ToString())
                    {
                        nameListEvent.Add(wr.Subject);
                    }
                }
                var nameListEventSorted = new SortedSet<string>(nameListEvent);
                tboxSubject.ItemsSource = nameListEventSorted;
            }
            if (cmbCategory1.SelectedIndex == 0)
            {
                LoadNameListInitialEvent();
            }
        }

        // Subject field value change causes prefills, prioritises the most recent transactions with same name
        private void tboxSubject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs only for a selection the user made, not one caused by the category handler, and
            // only when autocomplete is enabled in MainWindow.
            if (!fromCatModEvent && MainWindow.AutocompleteInput) // Allow only manual selection also the option to enable/disable autocomplete
            {
                bool match = false; //If the prefilling was successful we won't need further
                // Ends up as the largest number of whole days that any same-subject event lies
                // before transEditWinDate. It stays 0 when every match is on that day or later,
                // which limits how far the backward search below has to go.
                int minDifferenceToCurrentTr = 0;
                TimeSpan dayDifferenceCnt; //Determines how many days needs to go back to find the last transaction with same name
                ObservableCollection<Event> sorter = new ObservableCollection<Event>();
                sorter.Clear();
                bool retVal = false;

                #region name_prefilling
                // Walks the suggestions until it reaches the selected subject. Once a prefill has
                // matched, the loop stops.
                foreach (string item in tboxSubject.Items)
                {
                    if (tboxSubject.SelectedValue != null)
                    {
                        if (item == tboxSubject.SelectedValue.ToString())
                        {

                            #region fill_up_list_with_same_subject_events  // Gets all the transactions with same name
                            foreach (Event rec in MainWindow.Events)
                            {
                                if (rec.Subject == item)
                                {
                                    // Inserting at the front reverses the order of
                                    // MainWindow.Events. When two events share the same day, the
                                    // one stored later in MainWindow.Events is checked first and
                                    // wins.
                                    sorter.Insert(0, rec);
                                    // Only the date part of the stored event is compared, and
                                    // TimeSpan.Days truncates. For example, with transEditWinDate
                                    // at midnight on the 10th, an event on the 7th gives 3, and
                                    // one on the 12th gives -2, which never raises the maximum.
                                    dayDifferenceCnt = transEditWinDate - new DateTime((Convert.ToDateTime(rec.Date_Time)).Year, (Convert.ToDateTime(rec.Date_Time)).Month, (Convert.ToDateTime(rec.Date_Time)).Day);
                                    if (dayDifferenceCnt.Days > minDifferenceToCurrentTr)
                                    {
                                        minDifferenceToCurrentTr = dayDifferenceCnt.Days;
                                    }
                                }
                            }
                            #endregion  fill_up_list_with_same_subject_events

                            #region proritise_same_subject_events //prioritises the look up from the most recent
                            // Searches day by day backward, starting with the chosen date itself
                            // (i = 0). It stops at the configured look-back limit or once it
                            // passes the oldest match. With matches on the 7th and 12th and a date
                            // of the 10th, the days checked are the 10th, 9th, 8th and 7th, and
                            // the event on the 7th is used.
                            for (var i = 0; i < MainWindow.LookingBackDayForPrefilling; i++)
                            {
                                if (i > minDifferenceToCurrentTr)
                                {
                                    break;
                                }
                                foreach (var rec_0 in sorter)
                                {
                                    // Compares whole DateTime values, so a match requires the time
                                    // of transEditWinDate to fall exactly on the same midnight as
                                    // the event's date.
                                    if (new DateTime((Convert.ToDateTime(rec_0.Date_Time)).Year, (Convert.ToDateTime(rec_0.Date_Time)).Month, (Convert.ToDateTime(rec_0.Date_Time)).Day) == transEditWinDate.AddDays(-i))
                                    {
                                        needNameListUpdateEvent = false;  // to avoid cyclic events
                                        retVal = true;

                                        // Only weak fields are filled. After each programmatic
                                        // set, the flag is put back to true because the control's
                                        // own change handler may have just marked it strong. That
                                        // keeps prefilled values replaceable by the next subject
                                        // choice.
                                        if (IsWeakCatEvent)
                                        {
                                            cmbCategory1.SelectedValue = rec_0.Category;
                                            IsWeakCatEvent = true;
                                        }
                                        if (IsWeakPriority)
                                        {
                                            // Priority is restored by position, so the stored
                                            // number must line up with the order in PriorityList.
                                            cboxPriority.SelectedIndex = rec_0.Priority;
                                            IsWeakPriority = true;
                                        }
                                        if (IsWeakWhere)
                                        {
                                            cmbWhere.Text = rec_0.Where;
                                            IsWeakWhere = true;
                                        }
                                        if (IsWeakNoteEvent)
                                        {
                                            tboxNote1.Text = rec_0.Note;
                                            IsWeakNoteEvent = true;
                                        }
                                        match = true;
                                        needNameListUpdateEvent = true;
                                        break;
                                    }
                                }
                                if (match) { break; }
                            }
                            #endregion proritise_same_subject_events

                            #region proritise_min_1_day_future  // regards the future as well
                            // The forward search is used only when no earlier or same-day event
                            // exists. It starts from the next day, j = 1, because day 0 was
                            // already checked. In the example above, with no event on or before
                            // the 10th, it would check the 11th and then the 12th.
                            if (match == false)
                            {
                                for (var j = 1; j < MainWindow.LookingForwardDayForPrefilling; j++)
                                {
                                    foreach (var rec_0 in sorter)
                                    {
                                        if (new DateTime((Convert.ToDateTime(rec_0.Date_Time)).Year, (Convert.ToDateTime(rec_0.Date_Time)).Month, (Convert.ToDateTime(rec_0.Date_Time)).Day) == transEditWinDate.AddDays(j))
                                        {
                                            needNameListUpdateEvent = false;  // to avoid cyclic events
                                            retVal = true;

                                            if (IsWeakCatEvent)
                                            {
                                                cmbCategory1.SelectedValue = rec_0.Category;
                                                IsWeakCatEvent = true;
                                            }
                                            if (IsWeakPriority)
                                            {
                                                cboxPriority.SelectedIndex = rec_0.Priority;
                                                IsWeakPriority = true;
                                            }
                                            if (IsWeakWhere)
                                            {
                                                cmbWhere.Text = rec_0.Where;
                                                IsWeakWhere = true;
                                            }
                                            if (IsWeakNoteEvent)
                                            {
                                                tboxNote1.Text = rec_0.Note;
                                                IsWeakNoteEvent = true;
                                            }
                                            match = true;
                                            needNameListUpdateEvent = true;
                                            break;
                                        }
                                    }
                                    if (match) { break; }
                                }
                            }
                            #endregion proritise_min_1_day_future
                            if (match) { break; }
                        }
                    }
                }
                #endregion name_prefilling

                #region empty_fields
                // A typed subject with no usable history clears the weak fields, so values
                // prefilled from a previous subject choice do not stick to the new one. Strong,
                // user-chosen values stay.
                if (!retVal && tboxSubject.Text != "") // If there is no matching item empty fields
                {
                    if (IsWeakCatEvent)
                    {
                        cmbCategory1.SelectedIndex = 0;
                        IsWeakCatEvent = true;
                    }
                    if (IsWeakPriority)
                    {
                        cboxPriority.SelectedIndex = 0;
                        IsWeakPriority = true;
                    }
                    if (IsWeakWhere)
                    {
                        cmbWhere.Text = "";
                        IsWeakWhere = true;
                    }
                    if (IsWeakNoteEvent)
                    {
                        tboxNote1.Text = "";
                        IsWeakNoteEvent = true;
                    }
                }
                #endregion empty_fields

                #region reset_tboxSelection_field // To be able to reselect same value stored in tboxSelection
                // An empty subject reloads the full list so the same value can be chosen again and
                // fire this handler once more.
                if (tboxSubject.Text == "")
                {
                    LoadNameListInitialEvent();
                }
                #endregion reset_tboxSelection_field
            }
        }

        // Save new event to the events list
        private void btnSaveEvent_Click(object sender, RoutedEventArgs e)
        {
            // Copies the shared attachment and link lists into new collections. The new event then
            // has its own collections, which are not affected when Window_Loaded clears the shared
            // lists for the next window.
            ObservableCollection<AttachedFile> AF = new ObservableCollection<AttachedFile>();
            ObservableCollection<Links> LL = new ObservableCollection<Links>();
            AF.Clear();
            foreach (AttachedFile file in MainWindow.Attachments_local)
            {
                AF.Add(file);
            }
            LL.Clear();
            foreach (Links lin in MainWindow.Links_local)
                {
                    LL.Add(lin);
                }

            string MsgWarningEmptySubject = "Please fill the 'Subject' field.";
            string MsgUpgrade = "Maximum number of events in Trial version are 50. Please activate to remove all limitations.";
            string wrn = "Warning";

            //Getting the language settings. If available
            string tmpStr = "";
            string retWrnEmptySubject = "";
            string retMaxEventNumber = "";
            string retMsgwrn = "";

            if (MainWindow.Lang.TryGetValue("2329", out tmpStr)) //2329 -->Date/time:
            {
            }
            if (MainWindow.Lang.TryGetValue("2324", out retWrnEmptySubject)) //2324 --> Please fill...
            {
                MsgWarningEmptySubject = retWrnEmptySubject;
            }
            if (MainWindow.Lang.TryGetValue("2325", out retMaxEventNumber)) //2325 --> Maximum number of...
            {
                MsgUpgrade = retMaxEventNumber;
            }
            if (MainWindow.Lang.TryGetValue("9800", out retMsgwrn)) //9800 --> Warning
            {
                wrn = retMsgwrn;
            }

            // A subject that is empty or only whitespace blocks the save and shows the localized
            // warning.
            if (!String.IsNullOrWhiteSpace(tboxSubject.Text))
            {
                needActivate = false;

                string cat = "";
                // Stays 0, meaning no priority, unless the priority box has a selection. The
                // selected index (0 to 3) is then stored as a byte.
                byte idx = 0;
                if (cmbCategory1.SelectedValue != null)
                {
                    cat = cmbCategory1.SelectedValue.ToString();
                }

                if (cboxPriority.SelectedValue != null || cboxPriority.SelectedIndex != -1)
                {
                    idx = Convert.ToByte(cboxPriority.SelectedIndex);

                }

                // Set before the limit check, so closing the window raises the calendar update
                // even when the limit stopped the add.
                needCalendarUpdate = true;


                // New events are added while MainWindow.Transactions holds fewer than
                // transactionsInTrial entries, or at any count once activatedOK is set. Otherwise
                // needActivate triggers the limit message below.
                if (MainWindow.Transactions.Count < MainWindow.transactionsInTrial || MainWindow.activatedOK)
                {
                    // An empty category is stored as an empty string. The date picker value, note
                    // and place text are taken as they are.
                    MainWindow.Events.Add(new Event(tboxSubject.Text, Convert.ToDateTime(dpDateTime.Value), cat, idx, tboxNote1.Text, cmbWhere.Text, AF, LL));
                    // These flags tell the main window that the document needs saving and that the
                    // data changed. IsTransChange is also what makes Window_Closing raise the undo
                    // events.
                    MainWindow.NeedDocumentSave = true;
                    MainWindow.IsTransChange = true;
                    
                    MainWindow.needUpdate = true;
                    this.Close();
                }
                else { needActivate = true; }
            }

            else
            {
                Microsoft.Windows.Controls.MessageBox.Show(MsgWarningEmptySubject, wrn, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Resetting SaveAndAnother on either failure means the flag set by mmAnother_Click
                // stays true only when the event was actually added.
                MainWindow.SaveAndAnother = false;
            }

            if (needActivate)
            {
                    Microsoft.Windows.Controls.MessageBox.Show(MsgUpgrade, wrn, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                MainWindow.SaveAndAnother = false;
            }
        }

        // Records window size and informs other window of modification
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
                // Width is recorded only in the normal window state, so a maximized or minimized
                // size is never stored. The key is the window name plus "W", here "QEventCW".
                // Removing the key first keeps Add from meeting an existing entry.
                if (this.WindowState == WindowState.Normal)
                {
                    MainWindow.winSizes.Remove(WinName + "W");
                    MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                }

                if (needCalendarUpdate)
                {
                    // Also sets the shared flag in MainWindow. The event is raised only if it has
                    // a subscriber, and then the flag is cleared.
                    MainWindow.needCalendarUpdateQTransByShortKey = true;
                    if (CalendarUpdateFromQEventC != null)
                    {
                        CalendarUpdateFromQEventC(this);
                        needCalendarUpdate = false;
                    }
                }

                // Both undo events are raised after any change flagged in MainWindow, whichever
                // window subscribed. A subscriber to each one gets called.
                if (MainWindow.IsTransChange)   //Handling the undo depending on the origin
                {
                    if (UndoUpdateFromQEventC != null)
                {
                    UndoUpdateFromQEventC(this);
                }
                    if (UndoUpdateFromQEventsS != null)
                {
                    UndoUpdateFromQEventsS(this);
                }
            }
            
        }

        /// <summary>
        /// Index 0, the blank priority, keeps the field weak. Any real priority protects it from
        /// the prefill.
        /// </summary>
        private void cboxPriority_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsWeakPriority = false;
            if (cboxPriority.SelectedIndex == 0)
            {
                IsWeakPriority = true;
            }
            else
            {
                IsWeakPriority = false;
            }
        }

        // Do not overwrite user partly modified Note when prefill but wrriten in the old way
        private void tboxNote1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Fires for typed and programmatic text alike. A non-empty note becomes strong, which
            // is why the prefill sets the flag back to true after writing the note itself.
            IsWeakNoteEvent = false;
            if (tboxNote1.Text == "")
            {
                IsWeakNoteEvent = true;
            }
            else
            {
                IsWeakNoteEvent = false;
            }
        }

        private void btnEditCat1_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void cmbWhere_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A non-empty place protects the Where field from the prefill, and an empty one lets
            // the prefill fill it again.
            IsWeakWhere = false;
            if (cmbWhere.Text == "")
            {
                IsWeakWhere = true;
            }
            else
            {
                IsWeakWhere = false;
            }
        }

        /// <summary>
        /// Applies the same rule as cboxPriority_SelectionChanged: only the blank entry at index 0
        /// leaves the priority weak.
        /// </summary>
        private void cboxPriority_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            IsWeakPriority = false;
            if (cboxPriority.SelectedIndex == 0)
            {
                IsWeakPriority = true;
            }
            else
            {
                IsWeakPriority = false;
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key when Alt is held, so Alt+minus shrinks the window by a
            // factor of 1.1. For example, 550 by 440 becomes 500 by 400.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }

        }

        private void mmAnother_Click(object sender, RoutedEventArgs e)
        {
            // Sets SaveAndAnother before saving. If the save fails, btnSaveEvent_Click clears it
            // again.
            MainWindow.SaveAndAnother = true;
            btnSaveEvent_Click(this, null);
        }

        private void tboxSubject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the subject box saves directly, with the same checks as the Save
            // button.
            if (e.Key == Key.Return)
            {
                btnSaveEvent_Click(this, null);
            }
        }

        private void cmbWhere_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnSaveEvent_Click(this, null);
            }
        }

        /// <summary>
        /// Enter in the notes box is not routed to saving, unlike the subject, place and date
        /// fields.
        /// </summary>
        private void tboxNote1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void dpDateTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter saves only while the date picker's drop-down is closed. While it is open,
            // Enter goes to the picker instead.
            if (!dpDateTime.IsOpen && e.Key == Key.Return)
            {
                  btnSaveEvent_Click(this, null);
            }
        }

        private void miAAdd_Click(object sender, RoutedEventArgs e)
        {

        }

        private void miAEdit_Click(object sender, RoutedEventArgs e)
        {

        }
        #region Attachments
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
        #endregion Attachments 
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
        #endregion Links
        #region Ordering
        private void SortingAttachments()
        {

        }

        private void SortingLinks()
        {
        }
        #endregion Ordering

}
}
