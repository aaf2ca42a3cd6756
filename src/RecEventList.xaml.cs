/*
 * Shows the events in the static ListEvents collection as a read-only table, with column headers
 * and priority names taken from MainWindow.Lang and English defaults kept when a key is absent.
 * Window_Loaded first fills PriorityList, then builds the GridView columns, and finally adds one
 * anonymous row object per event, whose property names must match the column bindings. When the
 * window closes in the Normal state, its size is saved into MainWindow.winSizes under keys built
 * from WinName. Alt+minus shrinks the window.
 */
namespace obbevan
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class RecEventList : Window
    {
        public RecEventList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Static, so it is shared by every instance and must be filled before the window loads.
        /// Rows are copied out of it once in Window_Loaded, so later changes to the collection do
        /// not reach an open list.
        /// </summary>
        public static ObservableCollection<Event> ListEvents = new ObservableCollection<Event>();
        /// <summary>
        /// Prefix for the size keys written on closing, giving "RecEventListW" and "RecEventListH".
        /// </summary>
        public string WinName = "RecEventList";
        /// <summary>
        /// Indexed by the numeric event priority: 0 is an empty label, then 1 low, 2 medium and 3
        /// high.
        /// </summary>
        private List<string> PriorityList = new List<string>();

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Must run before the row loop, because each row looks up its priority label by index
            // in PriorityList.
            FillPriorityList();
            string sLabel = "Subject";
            string sDate_Time = "Date/time";
            string sCategory = "Category";
            string sPriority = "Priority";
            string sWhere = "Where";
            string sAttachment = "Attachment";
            string sLink = "Link";
            string sNotes = "Notes";


            // Each lookup replaces a default header only when the key exists in the language
            // table.
            string sLang;
            if (MainWindow.Lang.TryGetValue("9916", out sLang))
                sLabel = sLang;
            if (MainWindow.Lang.TryGetValue("9922", out sLang))
                sDate_Time = sLang;
            if (MainWindow.Lang.TryGetValue("9903", out sLang))
                sCategory = sLang;
            if (MainWindow.Lang.TryGetValue("9917", out sLang))
                sPriority = sLang;
            if (MainWindow.Lang.TryGetValue("9918", out sLang))
                sWhere = sLang;
            if (MainWindow.Lang.TryGetValue("9907", out sLang))
                sNotes = sLang;
            if (MainWindow.Lang.TryGetValue("2502", out sLang))
                sAttachment = sLang;
            if (MainWindow.Lang.TryGetValue("2520", out sLang))
                sLink = sLang;

            GridView gridView = new GridView();
            gridView.AllowsColumnReorder = true;

            // The "#" column has no binding. Its cell template is attached later by matching this
            // header text. A Width of NaN means the column sizes to its content.
            gridView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                Header = "#",
                Width = Double.NaN
            });
            gridView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Subject"),
                Header = sLabel,
                Width = Double.NaN
            });
            gridView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Date"),
                Header = sDate_Time,
                Width = Double.NaN
            });
            gridView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Category"),
                Header = sCategory,
                Width = Double.NaN
            });
            gridView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Priority"),
                Header = sPriority,
                Width = Double.NaN
            });
            gridView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Where"),
                Header = sWhere,
                Width = Double.NaN
            });
            // The binding paths Link1 and Attachment1 refer to property names of the anonymous row
            // objects created in the loop below, not to Event members.
            gridView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Link1"),
                Header = sLink,
                Width = Double.NaN
            });
            gridView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Attachment1"),
                Header = sAttachment,
                Width = Double.NaN
            });
            gridView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = (Style)FindResource("GridViewColumnHeaderStyle_Left"),
                DisplayMemberBinding = new System.Windows.Data.Binding("Note"),
                Header = sNotes,
                Width = Double.NaN
            });

            this.lstvEvents.View = gridView;
            // Rows are added straight to Items rather than through ItemsSource, so any rows left
            // over from an earlier load are removed first.
            this.lstvEvents.Items.Clear();

            foreach (GridViewColumn column in ((GridView)this.lstvEvents.View).Columns)
            {
                // The object cast makes this a reference comparison. It matches because both this
                // literal and the header set above are the same interned "#" string.
                if (column.Header == (object)"#")
                {
                    column.CellTemplate = (DataTemplate)FindResource(("RightAlignTemplate_DelAccNo"));
                }
                else
                {
                    // Setting a fixed width and then NaN again makes an auto-sized column measure
                    // its width anew.
                    if (double.IsNaN(column.Width))
                    {
                        column.Width = column.ActualWidth;
                    }
                    column.Width = double.NaN;
                }
            }
            int i = 0;
            string sAttachedFiles = "";
            string sLinks = "";
            foreach (Event value in ListEvents)
            {
                i++;
                // Null and empty lists both show "-". Otherwise the count is shown, so three
                // attached files show "3".
                sAttachedFiles = "-";
                if (value.AttachedFiles != null)
                {
                    if (value.AttachedFiles.Count == 0)
                        sAttachedFiles = "-";
                    else
                        sAttachedFiles = value.AttachedFiles.Count.ToString();
                }
                sLinks = "-";
                if (value.Links != null)
                {
                    if (value.Links.Count == 0)
                        sLinks = "-";
                    else
                        sLinks = value.Links.Count.ToString();
                }
                // The value cast from Priority must lie between 0 and 3 to index PriorityList.
                // Date and time are formatted in the current culture's short patterns. Note has
                // its CRLF pairs removed and is trimmed so that it fits on one row. CountN is the
                // 1-based running number.
                this.lstvEvents.Items.Add(new { CountN = i, Subject = value.Subject, Date = value.Date_Time.ToShortDateString() + " " + value.Date_Time.ToShortTimeString(), Category = value.Category, Priority = PriorityList[(int)value.Priority], Where = value.Where, Attachment1 = sAttachedFiles, Link1 = sLinks, Note = value.Note.Replace("\r\n", "").Trim() });

            }
        }



        private void FillPriorityList()
        {
            string sLow = "Low";
            string sMedium = "Medium";
            string sHigh = "High";
            string sLang;
            if (MainWindow.Lang.TryGetValue("9919", out sLang))
                sLow = sLang;
            if (MainWindow.Lang.TryGetValue("9920", out sLang))
                sMedium = sLang;
            if (MainWindow.Lang.TryGetValue("9921", out sLang))
                sHigh = sLang;
            // Clearing first keeps the list at exactly four entries if it is filled again, so the
            // indexes stay aligned with priority values.
            PriorityList.Clear();
            PriorityList.Add("");
            PriorityList.Add(sLow);
            PriorityList.Add(sMedium);
            PriorityList.Add(sHigh);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Size is saved only in the Normal state, so a maximized or minimized size is never
            // stored. Each key is removed before it is added because Dictionary.Add throws on a
            // key that already exists.
            if (this.WindowState == WindowState.Normal)
            {
                MainWindow.winSizes.Remove(this.WinName + "W");
                MainWindow.winSizes.Remove(this.WinName + "H");
                MainWindow.winSizes.Add(this.WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(this.WinName + "H", this.ActualHeight);
            }
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            // Lets the user move the window by dragging it with the left mouse button held down.
            DragMove();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key while Alt is held, so this reacts to Alt+minus. Each press
            // divides both sizes by 1.1, so a width of 800 becomes about 727.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }
        }
    }
}
