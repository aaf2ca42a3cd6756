/*
 * Manages a window for creating, editing, deleting and converting the recurring transactions held
 * in MainWindow.Recurrences, whose generated entries live in MainWindow.Transactions. On load it
 * localizes labels, builds the list view's columns and fills one row per recurrence. Row i always
 * stands for Recurrences[i], and every selection, delete, convert and save handler depends on
 * that. Selecting a row copies its base transaction into the static BTrans list and its range and
 * pattern into the form; the base-transaction dialog works through BTrans and the static flags.
 * Saving validates the form, replaces or appends a Recurrence, has DocProcessing generate its
 * transactions and sets MainWindow's change flags.
 */
namespace obbevan {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Printing;
    using System.Security.Cryptography;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Xps;
    
    public partial class RecWindowS : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Key prefix for this window's saved size: Window_Closing stores WinName plus "W" and
        /// WinName plus "H" in MainWindow.winSizes. Other windows' sizes are read back the same
        /// way, through their own WinName.
        /// </summary>
        public string WinName = "RecWindowS";

        /// <summary>
        /// Base transaction being edited, shared through a static list so the base-transaction
        /// dialog and this window see the same data. btnSave_Click treats an empty list as missing
        /// data and writes a recurrence only when it holds exactly one item. AddToRec and
        /// AddToRecInverse read element 0.
        /// </summary>
        public static System.Collections.Generic.List<Transact> BTrans = new System.Collections.Generic.List<Transact>();

        private RecTransList RecTransList = new RecTransList();

        /// <summary>
        /// Set by btnSave_Click whenever it shows a warning and cleared at its start;
        /// mmAnother_Click reads it to decide whether to start another entry after saving.
        /// </summary>
        private bool saveError;

        private bool needActivate;

        /// <summary>
        /// Account given to the mirrored base transaction that AddToRecInverse builds; it is public
        /// and static, and in this class it is only read.
        /// </summary>
        public static string acc_inv = "";

        /// <summary>
        /// IE value given to the mirrored base transaction in AddToRecInverse, used in place of
        /// BTrans[0].IE.
        /// </summary>
        public static byte ie_inv = ((byte)(0));

        /// <summary>
        /// Read only when a new recurrence is saved: if true, btnSave_Click also calls
        /// AddToRecInverse and then resets it to false. It is not checked when an existing row is
        /// replaced, so it keeps its value in that case.
        /// </summary>
        public static bool needInverse = false;

        /// <summary>
        /// Checked after the base-transaction dialog closes; if true, the save path runs at once.
        /// btnEditBaseTrans_Click resets it to false in every case, so each dialog starts with it
        /// false.
        /// </summary>
        public static bool needSaveBase = false;
        
        public RecWindowS() {
            // Creates the named controls from the XAML; every handler below uses them.
            this.InitializeComponent();
        }
        
        private void WindowCloseButton_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Close();
        }
        
        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.DragMove();
        }
        
        /// <summary>
        /// Order matters here: SetLanguageText fills the combo boxes and installs the GridView
        /// before anything selects items in them, and LoadRecToList walks lviewRec.View's columns,
        /// which exist only after that.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            this.SetLanguageText();
            // All four combo boxes are filled together in SetLanguageText, so one count stands for
            // all of them; index 0 becomes the default for each, which means "by start date" for
            // the monthly mode.
            if ((this.cboxMPattern.Items.Count != 0)) {
                this.cboxMPattern.SelectedIndex = 0;
                this.cboxWeekends.SelectedIndex = 0;
                this.cboxMonthlyP1.SelectedIndex = 0;
                this.cboxMonthlyP2.SelectedIndex = 0;
            }
            // Day names go on the weekly check boxes before any row is loaded into the form.
            this.LoadDayNames();
            // Selecting the first row raises lviewRec_SelectionChanged, which fills the form and
            // BTrans from Recurrences[0]; with an empty list the form is left as it is.
            this.LoadRecToList();
            if ((this.lviewRec.Items.Count != 0)) {
                this.lviewRec.SelectedIndex = 0;
            }
            // Moves keyboard focus to the first focusable control in the window.
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            // ReservedProgramIntParam2 chooses the first day of the week for both date pickers: 1
            // gives Monday, 0 gives Sunday, and any other value leaves the pickers' default.
            if ((MainWindow.ReservedProgramIntParam2 == 1)) {
                this.dpStart.FirstDayOfWeek = DayOfWeek.Monday;
                this.dpEnd.FirstDayOfWeek = DayOfWeek.Monday;
            }
            if ((MainWindow.ReservedProgramIntParam2 == 0)) {
                this.dpStart.FirstDayOfWeek = DayOfWeek.Sunday;
                this.dpEnd.FirstDayOfWeek = DayOfWeek.Sunday;
            }
            // Loading the first row ticks radio buttons and boxes whose handlers switch Save on,
            // so it is switched off last; Save then becomes enabled only through a real edit.
            this.btnSave.IsEnabled = false;
        }
        
        /// <summary>
        /// Every label starts with an English default and is replaced only when MainWindow.Lang has
        /// the key, so a missing translation shows the default instead of a blank.
        /// </summary>
        private void SetLanguageText() {
            string ln1_Name = "Name";
            string ln2_StartDate = "Start date";
            string ln3_Cat = "Category";
            string ln4_Subcat = "Subcategory";
            string ln5_Income = "Income";
            string ln6_Expense = "Expense";
            string ln7_Account = "Account";
            string ln8_Payee = "Payee";
            string ln9_Notes = "Notes";
            string ln10_Void = "Void";
            string ln11_Calendar = "Calendar";
            string tempStr1 = "";
            string tempStr2 = "";
            string tempStr3 = "";
            string tempStr4 = "";
            string tempStr5 = "";
            string tempStr6 = "";
            string tempStr7 = "";
            string tempStr8 = "";
            string tempStr9 = "";
            string tempStr10 = "";
            string tempStr11 = "";
            string tempStr12 = "";
            string _str;
            if (MainWindow.Lang.TryGetValue("9900", out tempStr1)) {
                ln1_Name = tempStr1;
            }
            if (MainWindow.Lang.TryGetValue("1202", out tempStr2)) {
                ln2_StartDate = tempStr2;
            }
            if (MainWindow.Lang.TryGetValue("9903", out tempStr3)) {
                ln3_Cat = tempStr3;
            }
            if (MainWindow.Lang.TryGetValue("9904", out tempStr4)) {
                ln4_Subcat = tempStr4;
            }
            if (MainWindow.Lang.TryGetValue("9902", out tempStr5)) {
                ln5_Income = tempStr5;
            }
            if (MainWindow.Lang.TryGetValue("9901", out tempStr6)) {
                ln6_Expense = tempStr6;
            }
            if (MainWindow.Lang.TryGetValue("9905", out tempStr7)) {
                ln7_Account = tempStr7;
            }
            if (MainWindow.Lang.TryGetValue("9926", out tempStr8)) {
                ln8_Payee = tempStr8;
            }
            if (MainWindow.Lang.TryGetValue("9907", out tempStr9)) {
                ln9_Notes = tempStr9;
            }
            MainWindow.Lang.TryGetValue("2502", out tempStr10);
            MainWindow.Lang.TryGetValue("2520", out tempStr11);
            if (MainWindow.Lang.TryGetValue("2339", out tempStr12)) {
                ln10_Void = tempStr12;
            }
            if (MainWindow.Lang.TryGetValue("0400", out _str)) {
                ln11_Calendar = _str;
            }
            // Builds the list columns in code so their headers can be localized; the order here
            // sets the column order in which the row objects' bound properties appear. Width NaN
            // makes each column size itself to its content.
            System.Windows.Controls.GridView grView = new System.Windows.Controls.GridView();
            grView.AllowsColumnReorder = true;
            // The number column and the two amount columns have no DisplayMemberBinding;
            // LoadRecToList gives them cell templates, found by comparing header text, so these
            // headers must stay equal to the strings it compares against.
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        Header = "#",
                        Width = double.NaN,});
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        DisplayMemberBinding = new System.Windows.Data.Binding("Name"),
                        Header = ln1_Name,
                        Width = double.NaN,});
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        DisplayMemberBinding = new System.Windows.Data.Binding("SDate"),
                        Header = ln2_StartDate,
                        Width = double.NaN,});
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        DisplayMemberBinding = new System.Windows.Data.Binding("Category"),
                        Header = ln3_Cat,
                        Width = double.NaN,});
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        DisplayMemberBinding = new System.Windows.Data.Binding("Subcategory"),
                        Header = ln4_Subcat,
                        Width = double.NaN,});
            // Header text comes from the same language key and fallback that LoadRecToList uses
            // for s1, which is how it finds this column; the expense column below pairs with s2 in
            // the same way.
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        Header = ln5_Income,
                        Width = double.NaN,});
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        Header = ln6_Expense,
                        Width = double.NaN,});
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        DisplayMemberBinding = new System.Windows.Data.Binding("Account"),
                        Header = ln7_Account,
                        Width = double.NaN,});
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        DisplayMemberBinding = new System.Windows.Data.Binding("Payee"),
                        Header = ln8_Payee,
                        Width = double.NaN,});
            // Binds the "Vo" and "Cal" properties of the row objects; LoadRecToList fills them
            // from the first two flags of the base transaction's StrforBool.
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        DisplayMemberBinding = new System.Windows.Data.Binding("Vo"),
                        Header = ln10_Void,
                        Width = double.NaN,});
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        DisplayMemberBinding = new System.Windows.Data.Binding("Cal"),
                        Header = ln11_Calendar,
                        Width = double.NaN,});
            grView.Columns.Add(new GridViewColumn {HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                        DisplayMemberBinding = new System.Windows.Data.Binding("Note"),
                        Header = ln9_Notes,
                        Width = double.NaN,});
            // Installing the view replaces any earlier GridView, so every call rebuilds all
            // columns from scratch.
            this.lviewRec.View = grView;
            string tempStr;
            // The window title and the remaining labels only change when a translation exists;
            // otherwise the XAML text stays.
            if (MainWindow.Lang.TryGetValue("0263", out tempStr)) {
                this.tblockWinTitle.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1201", out tempStr)) {
                this.tblockRecTransList.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1203", out tempStr)) {
                this.tblockNewTransBtn.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1204", out tempStr)) {
                this.tblockDelTransBtn.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("9908", out tempStr)) {
                this.tblockDetails.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1205", out tempStr)) {
                this.tblockRange.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1206", out tempStr)) {
                this.tblockStart.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1207", out tempStr)) {
                this.rbEndOcc.Content = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1208", out tempStr)) {
                this.tblockAllOcc.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1209", out tempStr)) {
                this.rbEndDate.Content = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1210", out tempStr)) {
                this.tblockEditBtn.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1211", out tempStr)) {
                this.tblockRecPatt.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1212", out tempStr)) {
                this.rbDaily.Content = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1215", out tempStr)) {
                this.rbWeekly.Content = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1217", out tempStr)) {
                this.rbMonthly.Content = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1219", out tempStr)) {
                this.rbYearly.Content = tempStr;
            }
            // The same text goes to tb1, tb3, tb5 and tb7, the first label of each of the four
            // pattern rows.
            if (MainWindow.Lang.TryGetValue("1213", out tempStr)) {
                this.tb1.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1213", out tempStr)) {
                this.tb3.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1213", out tempStr)) {
                this.tb5.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1213", out tempStr)) {
                this.tb7.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1214", out tempStr)) {
                this.tb2.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1216", out tempStr)) {
                this.tb4.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1218", out tempStr)) {
                this.tb6.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1220", out tempStr)) {
                this.tb8.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1232", out tempStr)) {
                this.tblockSaveBtn.Text = tempStr;
            }
            // The convert button and the cmConvert context-menu item share one text, as do btnList
            // and cmTransList.
            if (MainWindow.Lang.TryGetValue("1235", out tempStr)) {
                this.btnTrans.ToolTip = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1403", out tempStr)) {
                this.btnList.ToolTip = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1403", out tempStr)) {
                this.cmTransList.Header = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1235", out tempStr)) {
                this.cmConvert.Header = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1236", out tempStr)) {
                this.tblockPattern.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1239", out tempStr)) {
                this.tblockWeekends.Text = tempStr;
            }
            if (MainWindow.Lang.TryGetValue("1244", out tempStr)) {
                this.tblockOnEvery.Text = tempStr;
            }
            // The order of cboxMPattern's items sets the monthly mode: AddToRec treats index 0 as
            // the start-date mode with a weekend rule and index 1 as the ordinal and day pattern,
            // and lviewRec_SelectionChanged restores the same index.
            string tempStr2T1 = "By start date";
            string tempStr2T2 = "By pattern";
            // Items are cleared before adding, so calling this again does not duplicate the
            // entries.
            this.cboxMPattern.Items.Clear();
            if (MainWindow.Lang.TryGetValue("1237", out tempStr)) {
                this.cboxMPattern.Items.Add(tempStr);
            } else {
                this.cboxMPattern.Items.Add(tempStr2T1);
            }
            if (MainWindow.Lang.TryGetValue("1238", out tempStr)) {
                this.cboxMPattern.Items.Add(tempStr);
            } else {
                this.cboxMPattern.Items.Add(tempStr2T2);
            }
            // cboxWeekends' index is stored as the recurrence's Month byte by AddToRec and
            // restored from it on selection, so the order of these four items is part of the saved
            // data.
            string tempStr3T1 = "No changes";
            string tempStr3T2 = "Move to the previous weekday";
            string tempStr3T3 = "Move to the next weekday";
            string tempStr3T4 = "Move to the closest weekday";
            this.cboxWeekends.Items.Clear();
            if (MainWindow.Lang.TryGetValue("1240", out tempStr)) {
                this.cboxWeekends.Items.Add(tempStr);
            } else {
                this.cboxWeekends.Items.Add(tempStr3T1);
            }
            if (MainWindow.Lang.TryGetValue("1241", out tempStr)) {
                this.cboxWeekends.Items.Add(tempStr);
            } else {
                this.cboxWeekends.Items.Add(tempStr3T2);
            }
            if (MainWindow.Lang.TryGetValue("1242", out tempStr)) {
                this.cboxWeekends.Items.Add(tempStr);
            } else {
                this.cboxWeekends.Items.Add(tempStr3T3);
            }
            if (MainWindow.Lang.TryGetValue("1243", out tempStr)) {
                this.cboxWeekends.Items.Add(tempStr);
            } else {
                this.cboxWeekends.Items.Add(tempStr3T4);
            }
            // cboxMonthlyP1's index plus one is stored as No2; the third item (index 2) is saved
            // as 3. No2 of 0 is kept for the start-date mode.
            string tempStr4T1 = "First";
            string tempStr4T2 = "Second";
            string tempStr4T3 = "Third";
            string tempStr4T4 = "Fourth";
            string tempStr4T5 = "Last";
            this.cboxMonthlyP1.Items.Clear();
            if (MainWindow.Lang.TryGetValue("1245", out tempStr)) {
                this.cboxMonthlyP1.Items.Add(tempStr);
            } else {
                this.cboxMonthlyP1.Items.Add(tempStr4T1);
            }
            if (MainWindow.Lang.TryGetValue("1246", out tempStr)) {
                this.cboxMonthlyP1.Items.Add(tempStr);
            } else {
                this.cboxMonthlyP1.Items.Add(tempStr4T2);
            }
            if (MainWindow.Lang.TryGetValue("1247", out tempStr)) {
                this.cboxMonthlyP1.Items.Add(tempStr);
            } else {
                this.cboxMonthlyP1.Items.Add(tempStr4T3);
            }
            if (MainWindow.Lang.TryGetValue("1248", out tempStr)) {
                this.cboxMonthlyP1.Items.Add(tempStr);
            } else {
                this.cboxMonthlyP1.Items.Add(tempStr4T4);
            }
            if (MainWindow.Lang.TryGetValue("1249", out tempStr)) {
                this.cboxMonthlyP1.Items.Add(tempStr);
            } else {
                this.cboxMonthlyP1.Items.Add(tempStr4T5);
            }
            // cboxMonthlyP2's index is stored as Day: indexes 0 to 2 are the three general choices
            // added here and 3 to 9 are the day names appended below.
            string tempStr5T1 = "Day";
            string tempStr5T2 = "Weekday";
            string tempStr5T3 = "Weekend day";
            this.cboxMonthlyP2.Items.Clear();
            if (MainWindow.Lang.TryGetValue("1250", out tempStr)) {
                this.cboxMonthlyP2.Items.Add(tempStr);
            } else {
                this.cboxMonthlyP2.Items.Add(tempStr5T1);
            }
            if (MainWindow.Lang.TryGetValue("1251", out tempStr)) {
                this.cboxMonthlyP2.Items.Add(tempStr);
            } else {
                this.cboxMonthlyP2.Items.Add(tempStr5T2);
            }
            if (MainWindow.Lang.TryGetValue("1252", out tempStr)) {
                this.cboxMonthlyP2.Items.Add(tempStr);
            } else {
                this.cboxMonthlyP2.Items.Add(tempStr5T3);
            }
            // Day names come from formatting consecutive dates with "dddd", which uses the current
            // culture, so they follow the user's language without a lookup.
            System.Globalization.DateTimeFormatInfo info = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            System.DateTime dt = new DateTime(2014, 12, 8);
            // Offsets -1 to +5 give seven consecutive day names starting one day before the day
            // cboxH shows in LoadDayNames; item 3 here therefore names the same weekday as cboxV,
            // and item 4 the same as cboxH.
            this.cboxMonthlyP2.Items.Add(dt.AddDays(-1).ToString("dddd"));
            this.cboxMonthlyP2.Items.Add(dt.AddDays(+0).ToString("dddd"));
            this.cboxMonthlyP2.Items.Add(dt.AddDays(+1).ToString("dddd"));
            this.cboxMonthlyP2.Items.Add(dt.AddDays(+2).ToString("dddd"));
            this.cboxMonthlyP2.Items.Add(dt.AddDays(+3).ToString("dddd"));
            this.cboxMonthlyP2.Items.Add(dt.AddDays(+4).ToString("dddd"));
            this.cboxMonthlyP2.Items.Add(dt.AddDays(+5).ToString("dddd"));
        }
        
        /// <summary>
        /// Labels the seven weekly check boxes with consecutive day names, cboxH first and cboxV
        /// last. AddToRec stores the boxes as H, K, Szer, C, P, Szom and V, and
        /// AddRecurrenceToTransAsSimple compares those flags to day names taken from a second fixed
        /// date, so both reference dates must fall on the same weekday.
        /// </summary>
        private void LoadDayNames() {
            System.Globalization.DateTimeFormatInfo info = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            System.DateTime dt = new DateTime(2014, 12, 8);
            this.cboxH.Content = dt.AddDays(+0).ToString("dddd");
            this.cboxK.Content = dt.AddDays(+1).ToString("dddd");
            this.cboxSzer.Content = dt.AddDays(+2).ToString("dddd");
            this.cboxC.Content = dt.AddDays(+3).ToString("dddd");
            this.cboxP.Content = dt.AddDays(+4).ToString("dddd");
            this.cboxSzom.Content = dt.AddDays(+5).ToString("dddd");
            this.cboxV.Content = dt.AddDays(+6).ToString("dddd");
        }
        
        /// <summary>
        /// Rebuilds all rows of lviewRec from MainWindow.Recurrences, numbered from 1 in list
        /// order. Every SelectedIndex lookup in this window indexes Recurrences directly, so the
        /// rows must follow that list one to one and in order.
        /// </summary>
        private void LoadRecToList() {
            string s1 = "Income";
            string s2 = "Expense";
            string s3 = "On";
            string s4 = "Off";
            string s5 = "Show";
            string s6 = "Hide";
            string tempStr1 = "";
            string tempStr2 = "";
            string tempStr3 = "";
            string tempStr4 = "";
            string tempStr5 = "";
            string tempStr6 = "";
            // s1 and s2 must match the Income and Expense headers that SetLanguageText builds,
            // since they are compared with the headers below; s3 to s6 are the texts shown for the
            // two flag columns.
            if (MainWindow.Lang.TryGetValue("9902", out tempStr1)) {
                s1 = tempStr1;
            }
            if (MainWindow.Lang.TryGetValue("9901", out tempStr2)) {
                s2 = tempStr2;
            }
            if (MainWindow.Lang.TryGetValue("2346", out tempStr3)) {
                s3 = tempStr3;
            }
            if (MainWindow.Lang.TryGetValue("2347", out tempStr4)) {
                s4 = tempStr4;
            }
            if (MainWindow.Lang.TryGetValue("2345", out tempStr5)) {
                s5 = tempStr5;
            }
            if (MainWindow.Lang.TryGetValue("2344", out tempStr6)) {
                s6 = tempStr6;
            }
            // Rows are added directly to Items rather than through ItemsSource, so they must be
            // cleared before each rebuild or every row would appear twice.
            this.lviewRec.Items.Clear();
            int n = 0;
            string t1 = "";
            string t2 = "";
            string t3 = "";
            string t4 = "";
            // Attaches right-aligned templates to the number and amount columns, matched by
            // header; every other column is made to re-measure its width for the new rows.
            foreach (System.Windows.Controls.GridViewColumn aGridViewColumn in ((System.Windows.Controls.GridView)(this.lviewRec.View)).Columns) {
                if ((aGridViewColumn.Header == "#")) {
                    aGridViewColumn.CellTemplate = ((System.Windows.DataTemplate)(this.FindResource("RightAlignTemplate_RTransNo")));
                } else {
                    if ((aGridViewColumn.Header == s1)) {
                        aGridViewColumn.CellTemplate = ((System.Windows.DataTemplate)(this.FindResource("RightAlignTemplate_DelAccPriceI")));
                    } else {
                        if ((aGridViewColumn.Header == s2)) {
                            aGridViewColumn.CellTemplate = ((System.Windows.DataTemplate)(this.FindResource("RightAlignTemplate_DelAccPriceE")));
                        } else {
                            // Setting a fixed width and then NaN again forces an auto-sized column
                            // to measure anew; assigning NaN alone while the width is already NaN
                            // would not change the property.
                            if ((double.IsNaN(aGridViewColumn.Width) == true)) {
                                aGridViewColumn.Width = aGridViewColumn.ActualWidth;
                            }
                            aGridViewColumn.Width = double.NaN;
                        }
                    }
                }
            }
            // n gives the row number shown in the "#" column, starting at 1 for Recurrences[0].
            foreach (Recurrence aRecurrence in MainWindow.Recurrences) {
                n++;

                // StrforBool holds one flag per character: a '1' at position 0 shows s3 (default
                // "On") and anything else s4; a '1' at position 1 shows s6 (default "Hide") and
                // anything else s5. Missing characters count as false.
                if (StringToBool(aRecurrence.BTrans.StrforBool,0))
                {
                    t1 = s3;
                }
                else
                {
                    t1 = s4;
                }

                if (StringToBool(aRecurrence.BTrans.StrforBool, 1))
                {
                    t2 = s6;
                }
                else
                {
                    t2 = s5;
                }

                // t3 and t4 give the number of attached files and links, or "-" when the list is
                // null or empty; two attachments show "2".
                t3 = "-";
                if (aRecurrence.BTrans.AttachedFiles != null)
                {
                    if (aRecurrence.BTrans.AttachedFiles.Count == 0)
                    {
                        t3 = "-";
                    }
                    else
                    {
                        t3 = aRecurrence.BTrans.AttachedFiles.Count.ToString();
                    }
                }

                t4 = "-";
                if (aRecurrence.BTrans.Links != null)
                {
                    if (aRecurrence.BTrans.Links.Count == 0)
                    {
                        t4 = "-";
                    }
                    else
                    {
                        t4 = aRecurrence.BTrans.Links.Count.ToString();
                    }
                }

                // IE chooses the row type: 0 builds an ab row and 1 an ac row, so the list can
                // treat the two kinds differently. An IE other than 0 or 1 adds no row.
                if ((aRecurrence.BTrans.IE == 0)) {
                    // The category gets the transfer suffix where AddTransferToList finds one, the
                    // price is formatted with StringToCurrency, and the note has its line breaks
                    // removed and is trimmed so it fits one cell; Note must not be null here.
                    this.lviewRec.Items.Add(new ab<int, string, string, string, string, string, string, string, string, string, string, string, string>(n, aRecurrence.BTrans.Name, aRecurrence.SDate.ToShortDateString(), this.AddTransferToList(aRecurrence.BTrans.Category, aRecurrence.BTrans.IE), aRecurrence.BTrans.SubCategory, this.StringToCurrency(aRecurrence.BTrans.Price), aRecurrence.BTrans.Account, aRecurrence.BTrans.Payee, t3, t4, aRecurrence.BTrans.Note.Replace("\r\n","").Trim(), t1, t2));
                }
                if ((aRecurrence.BTrans.IE == 1)) {
                    this.lviewRec.Items.Add(new ac<int, string, string, string, string, string, string, string, string, string, string, string, string>(n, aRecurrence.BTrans.Name, aRecurrence.SDate.ToShortDateString(), this.AddTransferToList(aRecurrence.BTrans.Category, aRecurrence.BTrans.IE), aRecurrence.BTrans.SubCategory, this.StringToCurrency(aRecurrence.BTrans.Price), aRecurrence.BTrans.Account, aRecurrence.BTrans.Payee, t3, t4, aRecurrence.BTrans.Note.Replace("\r\n", "").Trim(), t1, t2));
                }
            }
        }
        
        /// <summary>
        /// Formats an amount with the first entry of MainWindow.Currencies: Dec chooses 0 to 4
        /// decimals with group separators, and the currency code is added only when
        /// ShowCurrencyCode is on. Under a culture with comma grouping, 1234.5 with Dec 2 gives
        /// "1,234.50" plus a space and the code; with the code hidden a trailing space remains. A
        /// Dec outside 0 to 4 returns an empty string.
        /// </summary>
        private string StringToCurrency(decimal sum) {
            string str = "";
            string tempStr = "";
            if (MainWindow.ShowCurrencyCode) {
                tempStr = MainWindow.Currencies[0].Code;
            }
            if ((MainWindow.Currencies[0].Dec == 0)) {
                str = (sum.ToString("#,##0") + (" " + tempStr));
            }
            if ((MainWindow.Currencies[0].Dec == 1)) {
                str = (sum.ToString("#,##0.0") + (" " + tempStr));
            }
            if ((MainWindow.Currencies[0].Dec == 2)) {
                str = (sum.ToString("#,##0.00") + (" " + tempStr));
            }
            if ((MainWindow.Currencies[0].Dec == 3)) {
                str = (sum.ToString("#,##0.000") + (" " + tempStr));
            }
            if ((MainWindow.Currencies[0].Dec == 4)) {
                str = (sum.ToString("#,##0.0000") + (" " + tempStr));
            }
            return str;
        }
        
        /// <summary>
        /// Prepares the form for a new recurrence: clearing the selection makes the save path
        /// append instead of replace, and emptying BTrans makes save demand a base transaction
        /// first.
        /// </summary>
        private void btnNew_Click(object sender, System.Windows.RoutedEventArgs e) {
            // In a copy that is not activated, the number of recurrences is compared with
            // transactionsInTrial; when it is reached, a localized warning is shown and no new
            // entry is started.
            if (((MainWindow.Recurrences.Count >= MainWindow.transactionsInTrial)
                        && (MainWindow.activatedOK != true))) {
                string s1 = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
                string s2 = "Warning";
                string s3 = "Number of transactions in current document:";
                string tempStr1 = "";
                string tempStr2 = "";
                string tempStr3 = "";
                if (MainWindow.Lang.TryGetValue("1815", out tempStr1)) {
                    s1 = tempStr1;
                }
                if (MainWindow.Lang.TryGetValue("9800", out tempStr2)) {
                    s2 = tempStr2;
                }
                if (MainWindow.Lang.TryGetValue("2317", out tempStr3)) {
                    s3 = tempStr3;
                }
                // The title shows the warning word, then the label and the current count of
                // MainWindow.Transactions.
                Microsoft.Windows.Controls.MessageBox.Show(s1, (s2 + (": " + (s3 + (" " + MainWindow.Transactions.Count.ToString())))),
                                               MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The selection must be cleared before enabling the form: on -1 the selection handler
            // disables grdRecData and Save, so doing it later would undo the two lines below.
            this.lviewRec.SelectedIndex = -1;
            this.grdRecData.IsEnabled = true;
            this.btnSave.IsEnabled = true;
            this.ClearDataFields();
            // With BTrans empty, btnSave_Click refuses to save until the base-transaction dialog
            // has filled it.
            BTrans.Clear();
            // Checking rbEndDate raises its handler, which enables dpEnd; both dates then default
            // to today, so start equals end and the date check in btnSave_Click passes.
            rbEndDate.IsChecked = true;
            dpStart.SelectedDate = DateTime.Today;
            dpStart.DisplayDate = DateTime.Today;
            dpEnd.SelectedDate = DateTime.Today;
            dpEnd.DisplayDate = DateTime.Today;
        }
        
        /// <summary>
        /// Deletion goes through a confirmation window: the recurrence's generated transactions are
        /// listed through DocProcessing.ListingTransToRecList, a RecTransList of type 1 is shown,
        /// and only a WinAnswer of 2 deletes anything.
        /// </summary>
        private void btnDel_Click(object sender, System.Windows.RoutedEventArgs e) {
            // j keeps the old index so the selection can come back to the same place after the
            // list is rebuilt.
            int j = this.lviewRec.SelectedIndex;
            if ((this.lviewRec.SelectedIndex != -1)) {
                DocProcessing.ListingTransToRecList(MainWindow.Recurrences[this.lviewRec.SelectedIndex].No, true);
                RecTransList localRecTransList = new RecTransList();
                double temp = 0;
                // The confirmation window reopens at the size it had when last closed, as stored
                // under its own WinName.
                if (MainWindow.winSizes.TryGetValue((localRecTransList.WinName + "W"), out temp)) {
                    localRecTransList.Width = temp;
                }
                if (MainWindow.winSizes.TryGetValue((localRecTransList.WinName + "H"), out temp)) {
                    localRecTransList.Height = temp;
                }
                localRecTransList.RecTransListWinType = 1;
                localRecTransList.ShowDialog();
                if ((localRecTransList.WinAnswer == 2)) {
                    // Transactions are removed by the recurrence's number before the recurrence
                    // itself, because the number is read from Recurrences at the selected index
                    // and would be gone after RemoveAt.
                    DelRecurrenceFromTrans(MainWindow.Recurrences[this.lviewRec.SelectedIndex].No);
                    MainWindow.Recurrences.RemoveAt(this.lviewRec.SelectedIndex);
                    // These flags mark the document as changed, recurrences as changed and the
                    // main view as needing an update.
                    MainWindow.NeedDocumentSave = true;
                    MainWindow.IsRecChange = true;
                    MainWindow.needUpdate = true;
                }
            }
            // The list is rebuilt even when nothing was deleted. The selection then goes back to
            // the same index, or one earlier when the last row was removed: deleting the last of 4
            // rows (index 3) selects index 2.
            this.LoadRecToList();
            // Resetting to -1 first makes sure a selection change fires even when the new index
            // equals j, so the form is refilled from the row that now sits there.
            this.lviewRec.SelectedIndex = -1;
            this.ClearDataFields();
            if ((this.lviewRec.Items.Count > j)) {
                this.lviewRec.SelectedIndex = j;
            } else {
                this.lviewRec.SelectedIndex = (j - 1);
            }
        }
        
        /// <summary>
        /// Validates the form in stages, then writes the recurrence. Every failed check shows its
        /// own localized warning and sets saveError; the empty-field checks all run, and the number
        /// checks run only if none of them failed, so one click can show several warnings.
        /// </summary>
        private void btnSave_Click(object sender, System.Windows.RoutedEventArgs e) {
            string s1 = "Please fill the 'All occurrences' field.";
            string s2 = "Please fill the 'Occurrences' field.";
            string s3 = "Please select at least one day.";
            string s4 = "Incorrect number in 'All occurrences' field.";
            string s5 = "Incorrect number in 'Daily occurrence' field.";
            string s6 = "Incorrect number in 'Weekly occurrence' field.";
            string s7 = "Incorrect number in 'Monthly occurrence' field.";
            string s8 = "Incorrect number in 'Yearly occurrence' field.";
            string s9 = "Please fill the 'Base transaction' data panel.";
            string s10 = "The start date must be earlier than the end date.";
            string s11 = "Warning";
            string tempStr1 = "";
            string tempStr2 = "";
            string tempStr3 = "";
            string tempStr4 = "";
            string tempStr5 = "";
            string tempStr6 = "";
            string tempStr7 = "";
            string tempStr8 = "";
            string tempStr9 = "";
            string tempStr10 = "";
            string tempStr11 = "";
            if (MainWindow.Lang.TryGetValue("1221", out tempStr1)) {
                s1 = tempStr1;
            }
            if (MainWindow.Lang.TryGetValue("1222", out tempStr2)) {
                s2 = tempStr2;
            }
            if (MainWindow.Lang.TryGetValue("1223", out tempStr3)) {
                s3 = tempStr3;
            }
            if (MainWindow.Lang.TryGetValue("1224", out tempStr4)) {
                s4 = tempStr4;
            }
            if (MainWindow.Lang.TryGetValue("1225", out tempStr5)) {
                s5 = tempStr5;
            }
            if (MainWindow.Lang.TryGetValue("1226", out tempStr6)) {
                s6 = tempStr6;
            }
            if (MainWindow.Lang.TryGetValue("1227", out tempStr7)) {
                s7 = tempStr7;
            }
            if (MainWindow.Lang.TryGetValue("1228", out tempStr8)) {
                s8 = tempStr8;
            }
            if (MainWindow.Lang.TryGetValue("1229", out tempStr9)) {
                s9 = tempStr9;
            }
            if (MainWindow.Lang.TryGetValue("1230", out tempStr10)) {
                s10 = tempStr10;
            }
            if (MainWindow.Lang.TryGetValue("9800", out tempStr11)) {
                s11 = tempStr11;
            }
            // s21 stays true while required fields are filled and s22 while they parse as numbers;
            // both must be true to reach the write step.
            bool s21 = true;
            bool s22 = true;
            this.saveError = false; 
            // j is the row count before saving, which is the index a newly appended row will get.
            int j = this.lviewRec.Items.Count;
            System.Nullable<System.DateTime> start = dpStart.SelectedDate;
            System.Nullable<System.DateTime> end = dpEnd.SelectedDate;
            // The date order matters only in end-date mode; with an occurrence count the end date
            // is ignored. A nullable comparison is false when either date is missing, so end-date
            // mode with an empty picker shows the date-order message.
            if ((start <= end)||(rbEndDate.IsChecked.Equals(false)))
            {
                // Only the count box of the chosen end mode and pattern is checked; the boxes of
                // the other patterns may hold anything.
                if ((rbEndOcc.IsChecked == true) && (this.tboxAOcc.Text == ""))
                {
                    s21 = false;
                    this.saveError = true;
                    Microsoft.Windows.Controls.MessageBox.Show(s1, s11, MessageBoxButton.OK,
                                                   MessageBoxImage.Warning);
                }
                if ((this.rbDaily.IsChecked == true) && (this.tboxDailyOcc.Text == ""))
                {
                    s21 = false;
                    this.saveError = true;
                    Microsoft.Windows.Controls.MessageBox.Show(s2, s11, MessageBoxButton.OK,
                                                   MessageBoxImage.Warning);
                }
                // The weekly case fails on an empty count or on no day ticked, and shows the
                // "select at least one day" message for both.
                if ((this.rbWeekly.IsChecked == true) && ((this.tboxWeeklyOcc.Text == "") ||
                    ((this.cboxH.IsChecked == false) && (this.cboxK.IsChecked == false) &&
                    (this.cboxSzer.IsChecked == false) && (this.cboxC.IsChecked == false) && (this.cboxP.IsChecked == false)
                    && (this.cboxSzom.IsChecked == false) && (this.cboxV.IsChecked == false))))
                {
                    s21 = false;
                    this.saveError = true;
                    Microsoft.Windows.Controls.MessageBox.Show(s3, s11, MessageBoxButton.OK,
                                                   MessageBoxImage.Warning);
                }
                // Monthly and yearly reuse the "Occurrences" message used for daily.
                if ((this.rbMonthly.IsChecked == true) && (this.tboxMonthlyOcc.Text == ""))
                {
                    s21 = false;
                    this.saveError = true;
                    Microsoft.Windows.Controls.MessageBox.Show(s2, s11, MessageBoxButton.OK,
                                                   MessageBoxImage.Warning);
                }
                if ((this.rbYearly.IsChecked == true) && (this.tboxYearlyOcc.Text == ""))
                {
                    s21 = false;
                    this.saveError = true;
                    Microsoft.Windows.Controls.MessageBox.Show(s2, s11, MessageBoxButton.OK,
                                                   MessageBoxImage.Warning);
                }
                if (s21)
                {
                    int num;
                    // Only text that int.TryParse rejects counts as incorrect: "3" passes, "3x"
                    // and "" fail. AddToRec later converts the same text again with
                    // Convert.ToInt32.
                    if ((this.rbEndOcc.IsChecked == true) && (int.TryParse(this.tboxAOcc.Text, out num) == false))
                    {
                        s22 = false;
                        this.saveError = true;
                        Microsoft.Windows.Controls.MessageBox.Show(s4, s11, MessageBoxButton.OK,
                                                       MessageBoxImage.Warning);
                    }
                    if ((this.rbDaily.IsChecked == true) && (int.TryParse(this.tboxDailyOcc.Text, out num) == false))
                    {
                        s22 = false;
                        this.saveError = true;
                        Microsoft.Windows.Controls.MessageBox.Show(s5, s11, MessageBoxButton.OK,
                                                       MessageBoxImage.Warning);
                    }
                    if ((this.rbWeekly.IsChecked == true) && (int.TryParse(this.tboxWeeklyOcc.Text, out num) == false))
                    {
                        s22 = false;
                        this.saveError = true;
                        Microsoft.Windows.Controls.MessageBox.Show(s6, s11, MessageBoxButton.OK,
                                                       MessageBoxImage.Warning);
                    }
                    if ((this.rbMonthly.IsChecked == true) && (int.TryParse(this.tboxMonthlyOcc.Text, out num) == false))
                    {
                        s22 = false;
                        this.saveError = true;
                        Microsoft.Windows.Controls.MessageBox.Show(s7, s11, MessageBoxButton.OK,
                                                       MessageBoxImage.Warning);
                    }
                    if ((this.rbYearly.IsChecked == true) && (int.TryParse(this.tboxYearlyOcc.Text, out num) == false))
                    {
                        s22 = false;
                        this.saveError = true;
                        Microsoft.Windows.Controls.MessageBox.Show(s8, s11, MessageBoxButton.OK,
                                                       MessageBoxImage.Warning);
                    }
                }
                // An empty BTrans means no base transaction has been entered, so nothing is
                // written.
                if (((s21 && s22) && (BTrans.Count == 0)))
                {
                    this.saveError = true;
                    Microsoft.Windows.Controls.MessageBox.Show(s9, s11, MessageBoxButton.OK,
                                                   MessageBoxImage.Warning);
                }
                // With exactly one base transaction the recurrence is written: a selected row is
                // replaced, otherwise a new recurrence is appended.
                if (((s21 && s22) && (BTrans.Count == 1)))
                {
                    if ((this.lviewRec.SelectedIndex != -1))
                    {
                        // Replacing deletes the old recurrence's transactions and entry; AddToRec
                        // then appends a new one with the lowest free number, so the edited item
                        // moves to the last row, which is selected next.
                        DelRecurrenceFromTrans(MainWindow.Recurrences[this.lviewRec.SelectedIndex].No);
                        MainWindow.Recurrences.RemoveAt(this.lviewRec.SelectedIndex);
                        MainWindow.NeedDocumentSave = true;
                        this.AddToRec();
                        // Selecting the last row refills the form from the stored recurrence and
                        // disables Save again.
                        this.lviewRec.SelectedIndex = (this.lviewRec.Items.Count - 1);
                    }
                    else
                    {
                        this.AddToRec();
                        // A mirrored second recurrence is added only for new entries, right after
                        // the first, and the flag is cleared so the next save does not repeat it.
                        if (needInverse)
                        {
                            this.AddToRecInverse();
                            needInverse = false;
                        }
                        // j equals the old row count, so it is the index of the row AddToRec
                        // appended; when a mirrored one was added too, the first of the pair stays
                        // selected.
                        this.lviewRec.SelectedIndex = (j);
                    }
                }
            }
            else
            {
                // Reached only in end-date mode when start is after end or either date is missing;
                // no other check runs in that case.
                Microsoft.Windows.Controls.MessageBox.Show(s10, s11, MessageBoxButton.OK,
                                               MessageBoxImage.Warning);
                this.saveError = true;
            }
        }
        
        /// <summary>
        /// Turns the pattern controls into Recurrence fields and appends a new recurrence whose
        /// base transaction is built from BTrans[0]'s fields with the new number in its number
        /// slot. It relies on btnSave_Click having validated the inputs, since Convert.ToInt32
        /// throws on text it cannot parse.
        /// </summary>
        private void AddToRec() {
            System.DateTime start = DateTime.Today;
            System.DateTime end = DateTime.Today;
            int allocc = 0;
            int occ = 0;
            byte rpatt = 0;
            bool h = false;
            bool k = false;
            bool szer = false;
            bool c = false;
            bool p = false;
            bool szom = false;
            bool v = false;
            byte no2 = 0;
            byte day = 0;
            byte month = 0;
            // A missing start date converts to DateTime.MinValue through Convert.ToDateTime.
            start = System.Convert.ToDateTime(dpStart.SelectedDate);
            // AllOccurrences -1 marks a range ending on a date; in occurrence-count mode it holds
            // the count, and end stays today's date.
            if ((this.rbEndDate.IsChecked == true)) {
                end = System.Convert.ToDateTime(dpEnd.SelectedDate);
                allocc = -1;
            }
            if ((this.rbEndOcc.IsChecked == true)) {
                allocc = System.Convert.ToInt32(this.tboxAOcc.Text);
            }
            // Pattern codes: 0 daily, 1 weekly, 2 monthly, 3 yearly. lviewRec_SelectionChanged and
            // AddRecurrenceToTransAsSimple read the same codes, and occ is the interval in days,
            // weeks, months or years.
            if ((this.rbDaily.IsChecked == true)) {
                rpatt = 0;
                occ = System.Convert.ToInt32(this.tboxDailyOcc.Text);
            }
            // The day flags are stored only for the weekly pattern; for the others they stay
            // false.
            if ((this.rbWeekly.IsChecked == true)) {
                rpatt = 1;
                occ = System.Convert.ToInt32(this.tboxWeeklyOcc.Text);
                if ((this.cboxH.IsChecked == true)) {
                    h = true;
                }
                if ((this.cboxK.IsChecked == true)) {
                    k = true;
                }
                if ((this.cboxSzer.IsChecked == true)) {
                    szer = true;
                }
                if ((this.cboxC.IsChecked == true)) {
                    c = true;
                }
                if ((this.cboxP.IsChecked == true)) {
                    p = true;
                }
                if ((this.cboxSzom.IsChecked == true)) {
                    szom = true;
                }
                if ((this.cboxV.IsChecked == true)) {
                    v = true;
                }
            }
            // Start-date mode stores No2 0, Day 0 and the weekend rule index in Month: rule index
            // 2 gives Month 2. Pattern mode stores the ordinal plus one in No2 and the day index
            // in Day: ordinal index 1 and day index 4 give No2 2 and Day 4, with Month 0.
            if ((this.rbMonthly.IsChecked == true)) {
                rpatt = 2;
                occ = System.Convert.ToInt32(this.tboxMonthlyOcc.Text);
                if ((this.cboxMPattern.SelectedIndex == 0)) {
                    no2 = 0;
                    day = 0;
                    month = System.Convert.ToByte(this.cboxWeekends.SelectedIndex);
                } else {
                    no2 = System.Convert.ToByte((this.cboxMonthlyP1.SelectedIndex + 1));
                    day = System.Convert.ToByte(this.cboxMonthlyP2.SelectedIndex);
                    month = 0;
                }
            }
            if ((this.rbYearly.IsChecked == true)) {
                rpatt = 3;
                occ = System.Convert.ToInt32(this.tboxYearlyOcc.Text);
            }
            // n is the lowest number no recurrence uses; it identifies the new recurrence and is
            // passed to AddRecurrenceToTrans below.
            int n = this.NextFreeRecNumber();
            // The recurrence is appended, so its row is the last one after LoadRecToList runs.
            MainWindow.Recurrences.Add(new Recurrence(n, start, end, allocc, occ, rpatt, 0, h, k, szer, c, p,
                                                      szom, v, no2, day, month, new Transact(BTrans[0].IE,
                                                                                             BTrans[0].Name,
                                                                                             BTrans[0].Price,
                                                                                             BTrans[0].Date,
                                                                                             BTrans[0].Category, BTrans[0].SubCategory, BTrans[0].Account,
                                                                                             BTrans[0].Note,
                                                                                             n,
                                                                                             BTrans[0].Remind, BTrans[0].Payee, BTrans[0].Spender,
                                                                                             BTrans[0].StrforBool,
                                                                                             BTrans[0].Tag1, BTrans[0].Tag2, BTrans[0].Tag3,
                                                                                             BTrans[0].AttachedFiles, BTrans[0].Links)));
            MainWindow.NeedDocumentSave = true;
            MainWindow.IsRecChange = true;
            MainWindow.needUpdate = true;
            // DocProcessing.AddRecurrenceToTrans generates the transactions for number n, then the
            // list is rebuilt so the new row appears.
            DocProcessing.AddRecurrenceToTrans(n, true);
            MainWindow.NeedDocumentSave = true;
            this.LoadRecToList();
        }
        
        /// <summary>
        /// Builds a second recurrence from the same form values as AddToRec; only its base
        /// transaction differs, taking IE from ie_inv and the account from acc_inv. It gets its own
        /// free number, so the two recurrences are stored, listed and deleted separately.
        /// </summary>
        private void AddToRecInverse() {
            System.DateTime start = DateTime.Today;
            System.DateTime end = DateTime.Today;
            int allocc = 0;
            int occ = 0;
            byte rpatt = 0;
            bool h = false;
            bool k = false;
            bool szer = false;
            bool c = false;
            bool p = false;
            bool szom = false;
            bool v = false;
            byte no2 = 0;
            byte day = 0;
            byte month = 0;
            // The form is read a second time, so the values match those AddToRec just used as long
            // as nothing changed in between.
            start = System.Convert.ToDateTime(dpStart.SelectedDate);
            if ((this.rbEndDate.IsChecked == true))
            {
                end = System.Convert.ToDateTime(dpEnd.SelectedDate);
                allocc = -1;
            }
            if ((this.rbEndOcc.IsChecked == true))
            {
                allocc = System.Convert.ToInt32(this.tboxAOcc.Text);
            }
            if ((this.rbDaily.IsChecked == true))
            {
                rpatt = 0;
                occ = System.Convert.ToInt32(this.tboxDailyOcc.Text);
            }
            if ((this.rbWeekly.IsChecked == true))
            {
                rpatt = 1;
                occ = System.Convert.ToInt32(this.tboxWeeklyOcc.Text);
                if ((this.cboxH.IsChecked == true))
                {
                    h = true;
                }
                if ((this.cboxK.IsChecked == true))
                {
                    k = true;
                }
                if ((this.cboxSzer.IsChecked == true))
                {
                    szer = true;
                }
                if ((this.cboxC.IsChecked == true))
                {
                    c = true;
                }
                if ((this.cboxP.IsChecked == true))
                {
                    p = true;
                }
                if ((this.cboxSzom.IsChecked == true))
                {
                    szom = true;
                }
                if ((this.cboxV.IsChecked == true))
                {
                    v = true;
                }
            }
            if ((this.rbMonthly.IsChecked == true))
            {
                rpatt = 2;
                occ = System.Convert.ToInt32(this.tboxMonthlyOcc.Text);
                if ((this.cboxMPattern.SelectedIndex == 0))
                {
                    no2 = 0;
                    day = 0;
                    month = System.Convert.ToByte(this.cboxWeekends.SelectedIndex);
                }
                else
                {
                    no2 = System.Convert.ToByte((this.cboxMonthlyP1.SelectedIndex + 1));
                    day = System.Convert.ToByte(this.cboxMonthlyP2.SelectedIndex);
                    month = 0;
                }
            }
            if ((this.rbYearly.IsChecked == true))
            {
                rpatt = 3;
                occ = System.Convert.ToInt32(this.tboxYearlyOcc.Text);
            }
            // AddToRec has just taken a number, so this finds the next lowest free one.
            int n = this.NextFreeRecNumber();
            // Every field apart from IE and Account comes from BTrans[0], just as in AddToRec.
            MainWindow.Recurrences.Add(new Recurrence(n, start, end, allocc, occ, rpatt, 0, h, k, szer, c, p,
                                                      szom, v, no2, day, month, new Transact(ie_inv,
                                                                                             BTrans[0].Name,
                                                                                             BTrans[0].Price,
                                                                                             BTrans[0].Date,
                                                                                             BTrans[0].Category, BTrans[0].SubCategory, acc_inv,
                                                                                             BTrans[0].Note,
                                                                                             n,
                                                                                             BTrans[0].Remind, BTrans[0].Payee, BTrans[0].Spender,
                                                                                             BTrans[0].StrforBool,
                                                                                             BTrans[0].Tag1, BTrans[0].Tag2, BTrans[0].Tag3,
                                                                                             BTrans[0].AttachedFiles, BTrans[0].Links)));
            MainWindow.NeedDocumentSave = true;
            MainWindow.IsRecChange = true;
            MainWindow.needUpdate = true;
            DocProcessing.AddRecurrenceToTrans(n, true);
            MainWindow.NeedDocumentSave = true;
            this.LoadRecToList();
        }
        
        /// <summary>
        /// Returns the lowest number from 1 to 9999 that no recurrence uses as its No; with 1, 2
        /// and 4 in use it returns 3. If all 9999 are taken it returns -1. Each candidate scans the
        /// whole list, so the work grows with the number of recurrences times the candidate tried.
        /// </summary>
        public int NextFreeRecNumber() {
            int l1 = -1;
            bool l2 = true;
            for (int i = 1; (i < 10000); i++) {
                l2 = true;
                foreach (Recurrence aRecurrence in MainWindow.Recurrences) {
                    if ((System.Convert.ToInt32(aRecurrence.No) == i)) {
                        l2 = false;
                        break;
                    }
                }
                if (l2) {
                    l1 = i;
                    break;
                }
            }
            return l1;
        }
        
        /// <summary>
        /// Opens the base-transaction dialog as a modal child of this window, restoring only its
        /// saved width.
        /// </summary>
        private void btnEditBaseTrans_Click(object sender, System.Windows.RoutedEventArgs e) {
            BaseTransWinforRecC btrWin = new BaseTransWinforRecC();
            double temp = 0;
            if (MainWindow.winSizes.TryGetValue((btrWin.WinName + "W"), out temp))
            {
                btrWin.Width = temp;
            }
            // With no row selected the dialog is told it is creating a new recurrence through
            // createRec.
            if (this.lviewRec.SelectedIndex == -1)
            {
                btrWin.createRec = true;
            }
            btrWin.Owner = this;
            btrWin.ShowDialog();
            // The dialog can set needSaveBase to have the recurrence saved as soon as it closes;
            // btnSave_Click ignores sender and event arguments, so null is passed.
            if (needSaveBase)
            {
                this.btnSave_Click(this, null);
            }
            needSaveBase = false;
            // Save is enabled afterwards even if the save already ran, since BTrans may have
            // changed.
            this.btnSave.IsEnabled = true;
        }
        
        /// <summary>
        /// Checked events can fire while the XAML is still loading, when controls declared later
        /// are still null; the null checks guard those early calls.
        /// </summary>
        private void rbEndOcc_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.tboxAOcc != null)) {
                this.tboxAOcc.IsEnabled = true;
            }
            if ((this.tboxAOcc != null)) {
                this.tblockAllOcc.Foreground = System.Windows.Media.Brushes.Black;
            }
            // Each range and pattern change enables Save, since it changes what would be stored.
            this.btnSave.IsEnabled = true;
        }
        
        private void rbEndOcc_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.tboxAOcc != null)) {
                this.tboxAOcc.IsEnabled = false;
            }
            if ((this.tboxAOcc != null)) {
                this.tblockAllOcc.Foreground = System.Windows.Media.Brushes.Gray;
            }
        }
        
        /// <summary>
        /// The end-date picker is usable only in end-date mode; AddToRec reads dpEnd only when
        /// rbEndDate is checked.
        /// </summary>
        private void rbEndDate_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.dpEnd != null)) {
                this.dpEnd.IsEnabled = true;
            }
            this.btnSave.IsEnabled = true;
        }
        
        private void rbEndDate_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.dpEnd != null)) {
                this.dpEnd.IsEnabled = false;
            }
        }
        
        /// <summary>
        /// Each pattern radio handler enables its own count box and labels and disables or greys
        /// the inputs of the other three patterns, so only one pattern's inputs are active. The
        /// Unchecked handlers are empty because the next Checked handler resets everything.
        /// </summary>
        private void rbDaily_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.tboxDailyOcc != null)) {
                this.tboxDailyOcc.IsEnabled = true;
            }
            if ((this.tb1 != null)) {
                this.tb1.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.tb2 != null)) {
                this.tb2.Foreground = System.Windows.Media.Brushes.Black;
            }
            // The day boxes keep their ticks while disabled; AddToRec reads them only for the
            // weekly pattern.
            if ((this.cboxH != null)) {
                this.cboxH.IsEnabled = false;
            }
            if ((this.cboxK != null)) {
                this.cboxK.IsEnabled = false;
            }
            if ((this.cboxSzer != null)) {
                this.cboxSzer.IsEnabled = false;
            }
            if ((this.cboxC != null)) {
                this.cboxC.IsEnabled = false;
            }
            if ((this.cboxP != null)) {
                this.cboxP.IsEnabled = false;
            }
            if ((this.cboxSzom != null)) {
                this.cboxSzom.IsEnabled = false;
            }
            if ((this.cboxV != null)) {
                this.cboxV.IsEnabled = false;
            }
            if ((this.tboxWeeklyOcc != null)) {
                this.tboxWeeklyOcc.IsEnabled = false;
            }
            if ((this.tb3 != null)) {
                this.tb3.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb4 != null)) {
                this.tb4.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tboxMonthlyOcc != null)) {
                this.tboxMonthlyOcc.IsEnabled = false;
            }
            if ((this.tb5 != null)) {
                this.tb5.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb6 != null)) {
                this.tb6.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tboxYearlyOcc != null)) {
                this.tboxYearlyOcc.IsEnabled = false;
            }
            if ((this.tb7 != null)) {
                this.tb7.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb8 != null)) {
                this.tb8.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tblockPattern != null)) {
                this.tblockPattern.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tblockWeekends != null)) {
                this.tblockWeekends.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tblockOnEvery != null)) {
                this.tblockOnEvery.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.cboxMPattern != null)) {
                this.cboxMPattern.IsEnabled = false;
            }
            if ((this.cboxWeekends != null)) {
                this.cboxWeekends.IsEnabled = false;
            }
            if ((this.cboxMonthlyP1 != null)) {
                this.cboxMonthlyP1.IsEnabled = false;
            }
            if ((this.cboxMonthlyP2 != null)) {
                this.cboxMonthlyP2.IsEnabled = false;
            }
            this.btnSave.IsEnabled = true;
        }
        
        private void rbDaily_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        /// <summary>
        /// Weekly also enables the seven day boxes, which no other pattern uses.
        /// </summary>
        private void rbWeekly_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.tboxWeeklyOcc != null)) {
                this.tboxWeeklyOcc.IsEnabled = true;
            }
            if ((this.tb3 != null)) {
                this.tb3.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.tb4 != null)) {
                this.tb4.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.cboxH != null)) {
                this.cboxH.IsEnabled = true;
            }
            if ((this.cboxK != null)) {
                this.cboxK.IsEnabled = true;
            }
            if ((this.cboxSzer != null)) {
                this.cboxSzer.IsEnabled = true;
            }
            if ((this.cboxC != null)) {
                this.cboxC.IsEnabled = true;
            }
            if ((this.cboxP != null)) {
                this.cboxP.IsEnabled = true;
            }
            if ((this.cboxSzom != null)) {
                this.cboxSzom.IsEnabled = true;
            }
            if ((this.cboxV != null)) {
                this.cboxV.IsEnabled = true;
            }
            if ((this.tboxDailyOcc != null)) {
                this.tboxDailyOcc.IsEnabled = false;
            }
            if ((this.tb1 != null)) {
                this.tb1.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb2 != null)) {
                this.tb2.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tboxMonthlyOcc != null)) {
                this.tboxMonthlyOcc.IsEnabled = false;
            }
            if ((this.tb5 != null)) {
                this.tb5.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb6 != null)) {
                this.tb6.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tboxYearlyOcc != null)) {
                this.tboxYearlyOcc.IsEnabled = false;
            }
            if ((this.tb7 != null)) {
                this.tb7.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb8 != null)) {
                this.tb8.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tblockPattern != null)) {
                this.tblockPattern.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tblockWeekends != null)) {
                this.tblockWeekends.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tblockOnEvery != null)) {
                this.tblockOnEvery.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.cboxMPattern != null)) {
                this.cboxMPattern.IsEnabled = false;
            }
            if ((this.cboxWeekends != null)) {
                this.cboxWeekends.IsEnabled = false;
            }
            if ((this.cboxMonthlyP1 != null)) {
                this.cboxMonthlyP1.IsEnabled = false;
            }
            if ((this.cboxMonthlyP2 != null)) {
                this.cboxMonthlyP2.IsEnabled = false;
            }
            this.btnSave.IsEnabled = true;
        }
        
        private void rbWeekly_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        /// <summary>
        /// Monthly enables the mode combo and then, by its current index, either the weekend rule
        /// (index 0) or the two ordinal and day combos (index 1); cboxMPattern_SelectionChanged
        /// switches them later.
        /// </summary>
        private void rbMonthly_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.tboxMonthlyOcc != null)) {
                this.tboxMonthlyOcc.IsEnabled = true;
            }
            if ((this.tb5 != null)) {
                this.tb5.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.tb6 != null)) {
                this.tb6.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.tblockPattern != null)) {
                this.tblockPattern.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.tblockWeekends != null)) {
                this.tblockWeekends.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.tblockOnEvery != null)) {
                this.tblockOnEvery.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.cboxMPattern != null)) {
                this.cboxMPattern.IsEnabled = true;
            }
            // The index read here was set by Window_Loaded or by the selected recurrence, so the
            // right set of monthly combos is live as soon as monthly is chosen.
            if (((this.cboxWeekends != null)
                        && (this.cboxMPattern.SelectedIndex == 0))) {
                this.cboxWeekends.IsEnabled = true;
            }
            if (((this.cboxMonthlyP1 != null)
                        && (this.cboxMPattern.SelectedIndex == 1))) {
                this.cboxMonthlyP1.IsEnabled = true;
            }
            if (((this.cboxMonthlyP2 != null)
                        && (this.cboxMPattern.SelectedIndex == 1))) {
                this.cboxMonthlyP2.IsEnabled = true;
            }
            if ((this.cboxH != null)) {
                this.cboxH.IsEnabled = false;
            }
            if ((this.cboxK != null)) {
                this.cboxK.IsEnabled = false;
            }
            if ((this.cboxSzer != null)) {
                this.cboxSzer.IsEnabled = false;
            }
            if ((this.cboxC != null)) {
                this.cboxC.IsEnabled = false;
            }
            if ((this.cboxP != null)) {
                this.cboxP.IsEnabled = false;
            }
            if ((this.cboxSzom != null)) {
                this.cboxSzom.IsEnabled = false;
            }
            if ((this.cboxV != null)) {
                this.cboxV.IsEnabled = false;
            }
            if ((this.tboxDailyOcc != null)) {
                this.tboxDailyOcc.IsEnabled = false;
            }
            if ((this.tb1 != null)) {
                this.tb1.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb2 != null)) {
                this.tb2.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tboxWeeklyOcc != null)) {
                this.tboxWeeklyOcc.IsEnabled = false;
            }
            if ((this.tb3 != null)) {
                this.tb3.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb4 != null)) {
                this.tb4.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tboxYearlyOcc != null)) {
                this.tboxYearlyOcc.IsEnabled = false;
            }
            if ((this.tb7 != null)) {
                this.tb7.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb8 != null)) {
                this.tb8.Foreground = System.Windows.Media.Brushes.Gray;
            }
            this.btnSave.IsEnabled = true;
        }
        
        private void rbMonthly_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        /// <summary>
        /// Yearly has only an interval; every other pattern input is disabled.
        /// </summary>
        private void rbYearly_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.tboxYearlyOcc != null)) {
                this.tboxYearlyOcc.IsEnabled = true;
            }
            if ((this.tb7 != null)) {
                this.tb7.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.tb8 != null)) {
                this.tb8.Foreground = System.Windows.Media.Brushes.Black;
            }
            if ((this.cboxH != null)) {
                this.cboxH.IsEnabled = false;
            }
            if ((this.cboxK != null)) {
                this.cboxK.IsEnabled = false;
            }
            if ((this.cboxSzer != null)) {
                this.cboxSzer.IsEnabled = false;
            }
            if ((this.cboxC != null)) {
                this.cboxC.IsEnabled = false;
            }
            if ((this.cboxP != null)) {
                this.cboxP.IsEnabled = false;
            }
            if ((this.cboxSzom != null)) {
                this.cboxSzom.IsEnabled = false;
            }
            if ((this.cboxV != null)) {
                this.cboxV.IsEnabled = false;
            }
            if ((this.tboxDailyOcc != null)) {
                this.tboxDailyOcc.IsEnabled = false;
            }
            if ((this.tb1 != null)) {
                this.tb1.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb2 != null)) {
                this.tb2.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tboxWeeklyOcc != null)) {
                this.tboxWeeklyOcc.IsEnabled = false;
            }
            if ((this.tb3 != null)) {
                this.tb3.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb4 != null)) {
                this.tb4.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tboxMonthlyOcc != null)) {
                this.tboxMonthlyOcc.IsEnabled = false;
            }
            if ((this.tb5 != null)) {
                this.tb5.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tb6 != null)) {
                this.tb6.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tblockPattern != null)) {
                this.tblockPattern.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tblockWeekends != null)) {
                this.tblockWeekends.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.tblockOnEvery != null)) {
                this.tblockOnEvery.Foreground = System.Windows.Media.Brushes.Gray;
            }
            if ((this.cboxMPattern != null)) {
                this.cboxMPattern.IsEnabled = false;
            }
            if ((this.cboxWeekends != null)) {
                this.cboxWeekends.IsEnabled = false;
            }
            if ((this.cboxMonthlyP1 != null)) {
                this.cboxMonthlyP1.IsEnabled = false;
            }
            if ((this.cboxMonthlyP2 != null)) {
                this.cboxMonthlyP2.IsEnabled = false;
            }
            this.btnSave.IsEnabled = true;
        }
        
        private void rbYearly_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        /// <summary>
        /// Fills the form from Recurrences at the selected index, relying on rows and recurrences
        /// sharing indexes.
        /// </summary>
        private void lviewRec_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if ((this.lviewRec.SelectedIndex != -1)) {
                this.grdRecData.IsEnabled = true;
                // Clearing first means values from the previous row, such as ticked day boxes, do
                // not carry over to a pattern that does not set them.
                this.ClearDataFields();
                BTrans.Clear();
                // BTrans gets a newly built Transact from the stored base transaction's fields,
                // with 0 in its number slot; this is what the dialog edits and what save writes
                // back.
                BTrans.Add(new Transact(MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.IE,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Name,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Price,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Date,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Category,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.SubCategory,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Account,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Note, 0,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Remind,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Payee,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Spender,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.StrforBool,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Tag1,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Tag2,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Tag3,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.AttachedFiles,
                                        MainWindow.Recurrences[this.lviewRec.SelectedIndex].BTrans.Links));
                this.dpStart.SelectedDate = MainWindow.Recurrences[this.lviewRec.SelectedIndex].SDate;
                // AllOccurrences -1 means the range ends on EDate; any other value is the
                // occurrence count and goes into tboxAOcc.
                if ((MainWindow.Recurrences[this.lviewRec.SelectedIndex].AllOccurrences == -1)) {
                    this.rbEndDate.IsChecked = true;
                    this.dpEnd.SelectedDate = MainWindow.Recurrences[this.lviewRec.SelectedIndex].EDate;
                } else {
                    this.rbEndOcc.IsChecked = true;
                    this.tboxAOcc.Text = MainWindow.Recurrences[this.lviewRec.SelectedIndex].AllOccurrences.ToString();
                }
                // Checking the pattern radio runs its handler, which enables that pattern's inputs
                // before their values are set.
                if ((MainWindow.Recurrences[this.lviewRec.SelectedIndex].RPattern == 0)) {
                    this.rbDaily.IsChecked = true;
                    this.tboxDailyOcc.Text = MainWindow.Recurrences[this.lviewRec.SelectedIndex].Occurrences.ToString();
                }
                if ((MainWindow.Recurrences[this.lviewRec.SelectedIndex].RPattern == 1)) {
                    this.rbWeekly.IsChecked = true;
                    this.tboxWeeklyOcc.Text = MainWindow.Recurrences[this.lviewRec.SelectedIndex].Occurrences.ToString();
                    this.cboxH.IsChecked = MainWindow.Recurrences[this.lviewRec.SelectedIndex].H;
                    this.cboxK.IsChecked = MainWindow.Recurrences[this.lviewRec.SelectedIndex].K;
                    this.cboxSzer.IsChecked = MainWindow.Recurrences[this.lviewRec.SelectedIndex].Szer;
                    this.cboxC.IsChecked = MainWindow.Recurrences[this.lviewRec.SelectedIndex].C;
                    this.cboxP.IsChecked = MainWindow.Recurrences[this.lviewRec.SelectedIndex].P;
                    this.cboxSzom.IsChecked = MainWindow.Recurrences[this.lviewRec.SelectedIndex].Szom;
                    this.cboxV.IsChecked = MainWindow.Recurrences[this.lviewRec.SelectedIndex].V;
                }
                if ((MainWindow.Recurrences[this.lviewRec.SelectedIndex].RPattern == 2)) {
                    this.rbMonthly.IsChecked = true;
                    this.tboxMonthlyOcc.Text = MainWindow.Recurrences[this.lviewRec.SelectedIndex].Occurrences.ToString();
                    // No2 0 means start-date mode with Month holding the weekend rule index;
                    // otherwise No2 minus one and Day restore the ordinal and day combos,
                    // reversing AddToRec's mapping.
                    if ((MainWindow.Recurrences[this.lviewRec.SelectedIndex].No2 == 0)) {
                        this.cboxMPattern.SelectedIndex = 0;
                        this.cboxWeekends.SelectedIndex = ((int)(MainWindow.Recurrences[this.lviewRec.SelectedIndex].Month));
                    } else {
                        this.cboxMPattern.SelectedIndex = 1;
                        this.cboxMonthlyP1.SelectedIndex = (MainWindow.Recurrences[this.lviewRec.SelectedIndex].No2 - 1);
                        this.cboxMonthlyP2.SelectedIndex = ((int)(MainWindow.Recurrences[this.lviewRec.SelectedIndex].Day));
                    }
                }
                if ((MainWindow.Recurrences[this.lviewRec.SelectedIndex].RPattern == 3)) {
                    this.rbYearly.IsChecked = true;
                    this.tboxYearlyOcc.Text = MainWindow.Recurrences[this.lviewRec.SelectedIndex].Occurrences.ToString();
                }
            } else {
                this.grdRecData.IsEnabled = false;
                this.btnSave.IsEnabled = false;
            }
            // Save ends disabled in both branches: setting the controls above raises change
            // handlers that enable it, and loaded values are not edits yet.
            this.btnSave.IsEnabled = false;
        }
        
        /// <summary>
        /// Resets both dates to empty, every count box to 1 and all day boxes to unticked; the
        /// pattern radios, combo boxes and BTrans keep their state.
        /// </summary>
        private void ClearDataFields() {
            this.dpStart.SelectedDate = null;
            this.dpEnd.SelectedDate = null;
            this.tboxAOcc.Text = "1";
            this.tboxDailyOcc.Text = "1";
            this.tboxWeeklyOcc.Text = "1";
            this.tboxMonthlyOcc.Text = "1";
            this.tboxYearlyOcc.Text = "1";
            this.cboxH.IsChecked = false;
            this.cboxK.IsChecked = false;
            this.cboxSzer.IsChecked = false;
            this.cboxC.IsChecked = false;
            this.cboxP.IsChecked = false;
            this.cboxSzom.IsChecked = false;
            this.cboxV.IsChecked = false;
        }
        
        /// <summary>
        /// Removes every transaction whose RTransNo equals Drec by copying the others to a
        /// temporary collection, clearing MainWindow.Transactions and adding them back in their old
        /// order. An unused Drec leaves the same transactions in place.
        /// </summary>
        internal static void DelRecurrenceFromTrans(int Drec) {
            System.Collections.ObjectModel.ObservableCollection<Transact> TempTrC = new ObservableCollection<Transact>();
            TempTrC.Clear();
            foreach (Transact aTransact in MainWindow.Transactions) {
                // The kept items are gathered first, because items cannot be removed from a
                // collection while a foreach is enumerating it.
                if ((aTransact.RTransNo != Drec)) {
                    TempTrC.Add(aTransact);
                }
            }
            MainWindow.Transactions.Clear();
            foreach (Transact aTransact in TempTrC) {
                MainWindow.Transactions.Add(aTransact);
            }
        }
        
        /// <summary>
        /// Regenerates the transactions of recurrence Arec straight into MainWindow.Transactions,
        /// each with 0 in its number slot, after first deleting those whose RTransNo is Arec. An
        /// Arec that no recurrence has changes nothing. Dates advance from SDate by Occurrences
        /// days, weeks, months or years, each computed from SDate rather than from the previous
        /// date.
        /// </summary>
        internal static void AddRecurrenceToTransAsSimple(int Arec) {
            // n0 becomes the index of the recurrence whose No is Arec, or stays -1 when there is
            // none.
            int n = -1;
            int n0 = -1;
            foreach (Recurrence aRecurrence in MainWindow.Recurrences) {
                n++;
                if ((aRecurrence.No == Arec)) {
                    n0 = n;
                    break;
                }
            }
            if ((n0 != -1)) {
                DelRecurrenceFromTrans(Arec);
                MainWindow.NeedDocumentSave = true;
                bool end = false;
                int i = 0;
                // s is fixed and p is the current date; the loop counter i counts steps from s.
                System.DateTime s = MainWindow.Recurrences[n0].SDate;
                System.DateTime p = s;
                // Daily: the first date is always added, then date i is SDate plus i times
                // Occurrences days. With an end date it stops once the next date is after EDate;
                // with a count it stops after AllOccurrences entries. Count 3 every 2 days from
                // day D gives D, D+2 and D+4.
                if ((MainWindow.Recurrences[n0].RPattern == 0)) {
                    do {
                        MainWindow.Transactions.Add(new Transact(MainWindow.Recurrences[n0].BTrans.IE,
                                                                 MainWindow.Recurrences[n0].BTrans.Name,
                                                                 MainWindow.Recurrences[n0].BTrans.Price,
                                                                 p,
                                                                 MainWindow.Recurrences[n0].BTrans.Category,
                                                                 MainWindow.Recurrences[n0].BTrans.SubCategory,
                                                                 MainWindow.Recurrences[n0].BTrans.Account,
                                                                 MainWindow.Recurrences[n0].BTrans.Note, 0,
                                                                 MainWindow.Recurrences[n0].BTrans.Remind,
                                                                 MainWindow.Recurrences[n0].BTrans.Payee,
                                                                 MainWindow.Recurrences[n0].BTrans.Spender,
                                                                 MainWindow.Recurrences[n0].BTrans.StrforBool,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag1,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag2,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag3,
                                                                 MainWindow.Recurrences[n0].BTrans.AttachedFiles,
                                                                 MainWindow.Recurrences[n0].BTrans.Links));
                        i++;
                        p = s.AddDays((i*MainWindow.Recurrences[n0].Occurrences));
                        if ((MainWindow.Recurrences[n0].AllOccurrences == -1)) {
                            if ((p > MainWindow.Recurrences[n0].EDate)) {
                                end = true;
                            }
                        } else {
                            if ((i >= MainWindow.Recurrences[n0].AllOccurrences)) {
                                end = true;
                            }
                        }
                    } while (!end);

                }
                if ((MainWindow.Recurrences[n0].RPattern == 1))
                {
                    // Weekly: d1 to d7 are the names of seven consecutive days from a fixed date,
                    // matched in order with the H to V flags. DayOfWeek.ToString gives the enum
                    // names, so the comparison does not depend on the culture.
                    System.DateTime sd1 = new DateTime(2011,12,12,0,0,0);
                    string d1 = sd1.DayOfWeek.ToString();
                    string d2 = sd1.AddDays(1).DayOfWeek.ToString();
                    string d3 = sd1.AddDays(2).DayOfWeek.ToString();
                    string d4 = sd1.AddDays(3).DayOfWeek.ToString();
                    string d5 = sd1.AddDays(4).DayOfWeek.ToString();
                    string d6 = sd1.AddDays(5).DayOfWeek.ToString();
                    string d7 = sd1.AddDays(6).DayOfWeek.ToString();
                    // AllOcc counts the transactions actually added, since a week block can add
                    // several or none.
                    int AllOcc = 0;
                    do
                    {
                        // Each pass checks the seven days from p, the start of the current block,
                        // and adds one transaction for each day whose flag is set. Blocks start on
                        // SDate's weekday, so a ticked day earlier in the week than SDate first
                        // comes up later in the same block.
                        for (int d = 0; d < 7; d++)
                        {
                            if (   (((p.AddDays(d).DayOfWeek.ToString() == d1))&&(MainWindow.Recurrences[n0].H == true))
                                        || (((p.AddDays(d).DayOfWeek.ToString() == d2)) && (MainWindow.Recurrences[n0].K == true))
                                        || (((p.AddDays(d).DayOfWeek.ToString() == d3)) && (MainWindow.Recurrences[n0].Szer == true))
                                        || (((p.AddDays(d).DayOfWeek.ToString() == d4)) && (MainWindow.Recurrences[n0].C == true))
                                        || (((p.AddDays(d).DayOfWeek.ToString() == d5)) && (MainWindow.Recurrences[n0].P == true))
                                        || (((p.AddDays(d).DayOfWeek.ToString() == d6)) && (MainWindow.Recurrences[n0].Szom == true))
                                        || (((p.AddDays(d).DayOfWeek.ToString() == d7)) && (MainWindow.Recurrences[n0].V == true)) )
                            {
                                if ((MainWindow.Recurrences[n0].AllOccurrences == -1))
                                {
                                    // In end-date mode a day after EDate is skipped but the rest
                                    // of the block is still checked; in count mode days are added
                                    // until AllOcc reaches AllOccurrences.
                                    if ((p.AddDays(d) <= MainWindow.Recurrences[n0].EDate))
                                    {
                                        MainWindow.Transactions.Add(new Transact(MainWindow.Recurrences[n0].BTrans.IE,
                                                                 MainWindow.Recurrences[n0].BTrans.Name,
                                                                 MainWindow.Recurrences[n0].BTrans.Price,
                                                                 p.AddDays(d),
                                                                 MainWindow.Recurrences[n0].BTrans.Category,
                                                                 MainWindow.Recurrences[n0].BTrans.SubCategory,
                                                                 MainWindow.Recurrences[n0].BTrans.Account,
                                                                 MainWindow.Recurrences[n0].BTrans.Note, 0,
                                                                 MainWindow.Recurrences[n0].BTrans.Remind,
                                                                 MainWindow.Recurrences[n0].BTrans.Payee,
                                                                 MainWindow.Recurrences[n0].BTrans.Spender,
                                                                 MainWindow.Recurrences[n0].BTrans.StrforBool,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag1,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag2,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag3,
                                                                 MainWindow.Recurrences[n0].BTrans.AttachedFiles,
                                                                 MainWindow.Recurrences[n0].BTrans.Links));
                                        AllOcc++;
                                    }
                                }
                                else
                                {
                                    if (AllOcc < MainWindow.Recurrences[n0].AllOccurrences)
                                    {
                                        MainWindow.Transactions.Add(new Transact(MainWindow.Recurrences[n0].BTrans.IE,
                                                                 MainWindow.Recurrences[n0].BTrans.Name,
                                                                 MainWindow.Recurrences[n0].BTrans.Price,
                                                                 p.AddDays(d),
                                                                 MainWindow.Recurrences[n0].BTrans.Category,
                                                                 MainWindow.Recurrences[n0].BTrans.SubCategory,
                                                                 MainWindow.Recurrences[n0].BTrans.Account,
                                                                 MainWindow.Recurrences[n0].BTrans.Note, 0,
                                                                 MainWindow.Recurrences[n0].BTrans.Remind,
                                                                 MainWindow.Recurrences[n0].BTrans.Payee,
                                                                 MainWindow.Recurrences[n0].BTrans.Spender,
                                                                 MainWindow.Recurrences[n0].BTrans.StrforBool,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag1,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag2,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag3,
                                                                 MainWindow.Recurrences[n0].BTrans.AttachedFiles,
                                                                 MainWindow.Recurrences[n0].BTrans.Links));
                                        AllOcc++;
                                    }
                                }
                            }
                        }
                        i++;
                        // Block i starts 7 times i times Occurrences days after SDate; every 2
                        // weeks gives blocks at SDate, SDate+14 and SDate+28.
                        p = s.AddDays((7 * i * MainWindow.Recurrences[n0].Occurrences));
                        if ((MainWindow.Recurrences[n0].AllOccurrences == -1))
                        {
                            if ((p > MainWindow.Recurrences[n0].EDate))
                            {
                                end = true;
                            }
                        }
                        else 
                        {
                            // In count mode the loop ends once AllOcc reaches AllOccurrences; with
                            // 5 entries wanted and 5 added, 5+1 > 5 ends it.
                            if ((AllOcc+1 > MainWindow.Recurrences[n0].AllOccurrences))
                            {
                                end = true;
                            }
                        }
                    } while (!end);

                }
                // Monthly: each date is SDate plus i times Occurrences months. AddMonths clamps to
                // the last day of shorter months, and because every date comes from SDate, a start
                // on the 31st returns to the 31st wherever that month has one.
                if ((MainWindow.Recurrences[n0].RPattern == 2))
                {
                    do
                    {
                        MainWindow.Transactions.Add(new Transact(MainWindow.Recurrences[n0].BTrans.IE,
                                                                 MainWindow.Recurrences[n0].BTrans.Name,
                                                                 MainWindow.Recurrences[n0].BTrans.Price,
                                                                 p,
                                                                 MainWindow.Recurrences[n0].BTrans.Category,
                                                                 MainWindow.Recurrences[n0].BTrans.SubCategory,
                                                                 MainWindow.Recurrences[n0].BTrans.Account,
                                                                 MainWindow.Recurrences[n0].BTrans.Note, 0,
                                                                 MainWindow.Recurrences[n0].BTrans.Remind,
                                                                 MainWindow.Recurrences[n0].BTrans.Payee,
                                                                 MainWindow.Recurrences[n0].BTrans.Spender,
                                                                 MainWindow.Recurrences[n0].BTrans.StrforBool,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag1,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag2,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag3,
                                                                 MainWindow.Recurrences[n0].BTrans.AttachedFiles,
                                                                 MainWindow.Recurrences[n0].BTrans.Links));
                        i++;
                        p = s.AddMonths((i * MainWindow.Recurrences[n0].Occurrences));
                        if ((MainWindow.Recurrences[n0].AllOccurrences == -1))
                        {
                            if ((p > MainWindow.Recurrences[n0].EDate))
                            {
                                end = true;
                            }
                        }
                        else
                        {
                            if ((i >= MainWindow.Recurrences[n0].AllOccurrences))
                            {
                                end = true;
                            }
                        }
                    } while (!end);
                }
                // Yearly: each date is SDate plus i times Occurrences years; AddYears turns a 29
                // February start into 28 February in years that lack the 29th.
                if ((MainWindow.Recurrences[n0].RPattern == 3))
                {
                    do
                    {
                        MainWindow.Transactions.Add(new Transact(MainWindow.Recurrences[n0].BTrans.IE,
                                                                 MainWindow.Recurrences[n0].BTrans.Name,
                                                                 MainWindow.Recurrences[n0].BTrans.Price,
                                                                 p,
                                                                 MainWindow.Recurrences[n0].BTrans.Category,
                                                                 MainWindow.Recurrences[n0].BTrans.SubCategory,
                                                                 MainWindow.Recurrences[n0].BTrans.Account,
                                                                 MainWindow.Recurrences[n0].BTrans.Note, 0,
                                                                 MainWindow.Recurrences[n0].BTrans.Remind,
                                                                 MainWindow.Recurrences[n0].BTrans.Payee,
                                                                 MainWindow.Recurrences[n0].BTrans.Spender,
                                                                 MainWindow.Recurrences[n0].BTrans.StrforBool,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag1,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag2,
                                                                 MainWindow.Recurrences[n0].BTrans.Tag3,
                                                                 MainWindow.Recurrences[n0].BTrans.AttachedFiles,
                                                                 MainWindow.Recurrences[n0].BTrans.Links));
                        i++;
                        p = s.AddYears((i * MainWindow.Recurrences[n0].Occurrences));
                        if ((MainWindow.Recurrences[n0].AllOccurrences == -1))
                        {
                            if ((p > MainWindow.Recurrences[n0].EDate))
                            {
                                end = true;
                            }
                        }
                        else
                        {
                            if ((i >= MainWindow.Recurrences[n0].AllOccurrences))
                            {
                                end = true;
                            }
                        }
                    } while (!end);
                }
            }
        }
        
        /// <summary>
        /// Stores the size only in the normal window state, so a maximized or minimized size is not
        /// kept. The old entries are removed first so that Add never meets a key that already
        /// exists.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if ((this.WindowState == System.Windows.WindowState.Normal)) {
                MainWindow.winSizes.Remove((this.WinName + "W"));
                MainWindow.winSizes.Remove((this.WinName + "H"));
                MainWindow.winSizes.Add((this.WinName + "W"), this.ActualWidth);
                MainWindow.winSizes.Add((this.WinName + "H"), this.ActualHeight);
            }
        }
        
        private void lviewRec_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            // Delete runs the same confirmed deletion as the button, but only when the list has
            // rows; Insert starts a new entry.
            if ((e.Key == Key.Delete)) {
                if ((this.lviewRec.Items.Count > 0)) {
                    this.btnDel_Click(this, null);
                }
            }
            if ((e.Key == Key.Insert)) {
                this.btnNew_Click(this, null);
            }
        }
        
        /// <summary>
        /// Turns the selected recurrence into ordinary transactions after confirmation. In a copy
        /// that is not activated it is refused once MainWindow.Transactions has reached
        /// transactionsInTrial entries.
        /// </summary>
        private void btnTrans_Click(object sender, System.Windows.RoutedEventArgs e) {
            if ((MainWindow.Transactions.Count >= MainWindow.transactionsInTrial)
                        && (MainWindow.activatedOK != true)) {
                string s1 = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
                string s2 = "Warning";
                string s3 = "Number of transactions in current document:";
                string tempStr1 = "";
                string tempStr2 = "";
                string tempStr3 = "";
                if (MainWindow.Lang.TryGetValue("1815", out tempStr1))
                {
                    s1 = tempStr1;
                }
                if (MainWindow.Lang.TryGetValue("9800", out tempStr2))
                {
                    s2 = tempStr2;
                }
                if (MainWindow.Lang.TryGetValue("2317", out tempStr3))
                {
                    s3 = tempStr3;
                }
                Microsoft.Windows.Controls.MessageBox.Show(s1, (s2 + (": " + (s3 + (" " + MainWindow.Transactions.Count.ToString())))),
                                               MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // l1 keeps the old index so the selection can be restored after the list is rebuilt,
            // as in btnDel_Click.
            int l1 = this.lviewRec.SelectedIndex;
            if ((this.lviewRec.SelectedIndex != -1)) {
                DocProcessing.ListingTransToRecList(MainWindow.Recurrences[this.lviewRec.SelectedIndex].No, true);
                RecTransList localRecTransList = new RecTransList();
                double temp = 0;
                if (MainWindow.winSizes.TryGetValue((localRecTransList.WinName + "W"), out temp)) {
                    localRecTransList.Width = temp;
                }
                if (MainWindow.winSizes.TryGetValue((localRecTransList.WinName + "H"), out temp)) {
                    localRecTransList.Height = temp;
                }
                // Type 2 opens the list window for conversion; only a WinAnswer of 3 changes
                // anything.
                localRecTransList.RecTransListWinType = 2;
                localRecTransList.ShowDialog();
                if ((localRecTransList.WinAnswer == 3)) {
                    // AddRecurrenceToTrans is called with false before the transactions carrying
                    // the recurrence's number are deleted and the recurrence is removed; both
                    // calls read the number from Recurrences, so RemoveAt must come last.
                    DocProcessing.AddRecurrenceToTrans(MainWindow.Recurrences[this.lviewRec.SelectedIndex].No, false);
                    DelRecurrenceFromTrans(MainWindow.Recurrences[this.lviewRec.SelectedIndex].No);
                    MainWindow.Recurrences.RemoveAt(this.lviewRec.SelectedIndex);
                    MainWindow.NeedDocumentSave = true;
                    MainWindow.IsRecChange = true;
                    MainWindow.needUpdate = true;
                }
            }
            this.LoadRecToList();
            this.lviewRec.SelectedIndex = -1;
            this.ClearDataFields();
            if ((this.lviewRec.Items.Count > l1)) {
                this.lviewRec.SelectedIndex = l1;
            } else {
                this.lviewRec.SelectedIndex = (l1 - 1);
            }
            
        }
        
        /// <summary>
        /// Shows the recurrence's transactions in a RecTransList of type 0; nothing is read back or
        /// changed afterwards.
        /// </summary>
        private void btnList_Click(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.lviewRec.SelectedValue != null)) {
                DocProcessing.ListingTransToRecList(MainWindow.Recurrences[this.lviewRec.SelectedIndex].No, true);
                RecTransList localRecTransList = new RecTransList();
                double temp = 0;
                if (MainWindow.winSizes.TryGetValue((localRecTransList.WinName + "W"), out temp))
                {
                    localRecTransList.Width = temp;
                }
                if (MainWindow.winSizes.TryGetValue((localRecTransList.WinName + "H"), out temp))
                {
                    localRecTransList.Height = temp;
                }
                localRecTransList.RecTransListWinType = 0;
                localRecTransList.ShowDialog();
            }
        }
        
        /// <summary>
        /// Returns the category name with " (Transfer)" appended when MainWindow.TransCategories
        /// has a category of that name and type whose Number is above 10000, and the name unchanged
        /// otherwise. Several matches still add the suffix only once, because l1 is rebuilt from
        /// originalName each time.
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType) {
            string l1 = "";
            l1 = originalName;
            foreach (TransCat aTc in MainWindow.TransCategories) {
                if ((aTc.Name == originalName
                            && ((aTc.CategoryType == categoryType && aTc.Number > 10000)))) {
                    l1 = (originalName + " (Transfer)");
                }
            }
            return l1;
        }
        
        /// <summary>
        /// SystemKey holds the key pressed while Alt is down, so Alt+minus shrinks the window to
        /// 1/1.1 of its current size: 880 wide becomes 800.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if ((e.SystemKey == Key.OemMinus)) {
                this.Width = (this.ActualWidth / 1.1);
                this.Height = (this.ActualHeight / 1.1);
            }
        }
        
        /// <summary>
        /// A double click opens the base-transaction dialog for the row under the selection, the
        /// same as the edit button.
        /// </summary>
        private void lviewRec_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.btnEditBaseTrans_Click(this, null);
        }
        
        /// <summary>
        /// Reads one flag character: true only when s1 has a '1' at position pos. A shorter string
        /// or any other character gives false, so "10" gives true at 0 and false at 1 and 2. s1
        /// must not be null.
        /// </summary>
        private bool StringToBool(string s1, byte pos) {
            bool b = false;
            if (((s1.Length > pos) && (s1[pos] == '1'))) {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// This and the handlers that follow only enable Save, so that any edit, or even a key
        /// press before the value changes, makes saving possible.
        /// </summary>
        private void dpStart_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void dpStart_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxAOcc_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void dpEnd_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxDailyOcc_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxWeeklyOcc_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxMonthlyOcc_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxYearlyOcc_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxH_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxK_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxSzer_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxC_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxP_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxSzom_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxV_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxH_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxK_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxSzer_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxC_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxP_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxSzom_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxV_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxAOcc_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxDailyOcc_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxWeeklyOcc_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxMonthlyOcc_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void tboxYearlyOcc_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        /// <summary>
        /// Save-and-new: runs the save path, and only if it showed no warning starts a new entry
        /// and closes the save button's drop-down.
        /// </summary>
        private void mmAnother_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.btnSave_Click(this, null);
            if (this.saveError == false)
            {
                this.btnNew_Click(this, null);
                this.btnSave.IsOpen = false;
            }
        }
        /// <summary>
        /// Switches which monthly inputs are live, but only while the monthly pattern is chosen;
        /// rbMonthly_Checked applies the same rule when monthly is picked later.
        /// </summary>
        private void cboxMPattern_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if ((rbMonthly.IsChecked == true))
            {
                // Index 0 is the start-date mode, which uses only the weekend rule; the ordinal
                // and day combos are turned off.
                if (this.cboxMPattern.SelectedIndex == 0)
                {
                    if ((this.tblockWeekends != null))
                    {
                        this.tblockWeekends.Foreground = System.Windows.Media.Brushes.Black;
                    }
                    if ((this.tblockOnEvery != null))
                    {
                        this.tblockOnEvery.Foreground = System.Windows.Media.Brushes.Gray;
                    }
                    this.tblockWeekends.IsEnabled = true;
                    this.cboxWeekends.IsEnabled = true;
                    this.cboxMonthlyP1.IsEnabled = false;
                    this.cboxMonthlyP2.IsEnabled = false;
                }
                // Index 1 is the ordinal and day pattern, so the weekend rule is turned off and
                // both combos are turned on.
                if (this.cboxMPattern.SelectedIndex == 1)
                {
                    if ((this.tblockWeekends != null))
                    {
                        this.tblockWeekends.Foreground = System.Windows.Media.Brushes.Gray;
                    }
                    if ((this.tblockOnEvery != null))
                    {
                        this.tblockOnEvery.Foreground = System.Windows.Media.Brushes.Black;
                    }
                    this.tblockOnEvery.IsEnabled = false;
                    this.cboxWeekends.IsEnabled = false;
                    this.cboxMonthlyP1.IsEnabled = true;
                    this.cboxMonthlyP2.IsEnabled = true;
                }
            }
            // Save is enabled even when another pattern is active, because the mode index is
            // stored whenever monthly is saved later.
            this.btnSave.IsEnabled = true;
        }
        private void cboxWeekends_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxMonthlyP1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
        private void cboxMonthlyP2_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }
    }
}
