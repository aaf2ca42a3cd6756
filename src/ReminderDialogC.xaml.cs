/*
 * Shows a two-tab window: one tab lists the transactions flagged for reminding, and the other
 * compares this month's spending with the budget limits per category and subcategory. On load, the
 * window sorts the shared MainWindow.Transactions collection by date and localizes the texts and
 * column headers. It then fills the reminder list, recording in TransConn which collection index
 * each row came from, and builds the limit table. The reminder context menu uses those recorded
 * indices to rewrite the selected transactions in MainWindow.Transactions, reloads the list and
 * raises the main window's change flags. The public checks NeedRemind and NeedMLimitNotify decide
 * which tab opens first, and the window size is stored in MainWindow.winSizes when the window
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Globalization;

namespace obbevan
{
    /// <summary>
    /// Interaction logic for ReminderDialogC.xaml
    /// </summary> 


    public partial class ReminderDialogC : Window
    {
        public ReminderDialogC()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Prefix for the keys under which Window_Closing stores this window's width and height,
        /// giving "ReminderDialogCW" and "ReminderDialogCH".
        /// </summary>
        public string WinName = "ReminderDialogC";
        int addDays;
        int monthDays;
        int MonthCorrection;
        /// <summary>
        /// Row positions of the current selection in descending order, filled by GetSelectedIndices
        /// and read by cmReminder_Click.
        /// </summary>
        List<int> selectedIndices = new List<int>();
        /// <summary>
        /// One entry per listed reminder row, pairing the row's position in lstvTrans (read as
        /// List) with the transaction's position in MainWindow.Transactions (read as Trans);
        /// rebuilt from scratch by every LoadTransactions call, so it is only valid while the
        /// collection keeps the order that call saw.
        /// </summary>
        List<TransConnection> TransConn = new List<TransConnection>();
        /// <summary>
        /// Localized tab titles captured once, before any count is appended, so that later reloads
        /// can write "title (n)" without stacking counts.
        /// </summary>
        string TabItemRemindersBaseName = "";
        string TabItemMLimitsBaseName = "";

        #region 基本処理
        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // ドラッグ移動
            this.DragMove();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        /// <summary>
        /// Outside the Pro version only one row can be selected, so the reminder menu then acts on
        /// at most one transaction.
        /// </summary>
        private void VersionSetup()
        {
            // Pro版のみの機能
            if (!MainWindow.isProVersion)
            {
                lstvTrans.SelectionMode = SelectionMode.Single;
            }
        }

        /// <summary>
        /// The order matters: SetLanguageText builds the GridView and captures the tab base names
        /// before LoadTransactions appends the reminder count. Sorting must come before loading so
        /// that row numbers follow the date and the indices stored in TransConn point into the
        /// sorted collection.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            VersionSetup();
            SetLanguageText();

            // Sorting procedure added at 2.11.0
            SortTransactions();

            LoadTransactions();
            createTable();

            // Opens on the limits tab only when nothing is due for reminding but some limit has
            // reached the notification rate; in every other case the default tab stays selected.
            if ((!NeedRemind()) && (NeedMLimitNotify()))
            {
                tiMLimits.IsSelected = true;
                cboxShowAllLimit.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Rebuilds the shared collection in ascending date order and assigns the new collection to
        /// MainWindow.Transactions. OrderBy is stable, so transactions on the same date keep their
        /// earlier relative order.
        /// </summary>
        private void SortTransactions()
        {
            var sort = new ObservableCollection<Transact>();
            sort.Clear();

            foreach (Transact item in MainWindow.Transactions.OrderBy(Transact => Transact.Date))
            {
                sort.Add(item);
            }
            MainWindow.Transactions = sort;
        }

        /// <summary>
        /// Starts from English defaults and replaces each one whose key exists in MainWindow.Lang,
        /// so a missing entry leaves readable English text instead of an empty header.
        /// </summary>
        private void SetLanguageText()
        {
            string TmpStr = "";

            string strDate = "Date";
            string strName = "Name";
            string strCategory = "Category";
            string strSubcategory = "Subcategory";
            string strIncome = "Income";
            string strExpense = "Expense";
            string strAccount = "Account";
            string strPayee = "Payee";
            string strNote = "Notes";
            string strDaysLeft = "Days left";
            string strVoid = "Void";
            string strCalendar = "Calendar";


            // Get language text
            if (MainWindow.Lang.TryGetValue("9910", out TmpStr))
            {
                strDate = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("9900", out TmpStr))
            {
                strName = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("9903", out TmpStr))
            {
                strCategory = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("9904", out TmpStr))
            {
                strSubcategory = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("9902", out TmpStr))
            {
                strIncome = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("9901", out TmpStr))
            {
                strExpense = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("9905", out TmpStr))
            {
                strAccount = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("9926", out TmpStr))
            {
                strPayee = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("9907", out TmpStr))
            {
                strNote = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("9924", out TmpStr))
            {
                strDaysLeft = TmpStr;
            }
            MainWindow.Lang.TryGetValue("2502", out TmpStr);
            MainWindow.Lang.TryGetValue("2520", out TmpStr);
            if (MainWindow.Lang.TryGetValue("2339", out TmpStr))
            {
                strVoid = TmpStr;
            }
            if (MainWindow.Lang.TryGetValue("0400", out TmpStr))
            {
                strCalendar = TmpStr;
            }


            // Table header
            GridView gView = new GridView();
            gView.AllowsColumnReorder = true;

            // The "#", days-left, income and expense columns have no DisplayMemberBinding; their
            // cells come only from the CellTemplate resources assigned in the loop below.
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                Header = "#",
                Width = double.NaN
            });

            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                DisplayMemberBinding = new Binding("Date"),
                Header = strDate,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                Header = strDaysLeft,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                DisplayMemberBinding = new Binding("Name"),
                Header = strName,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                DisplayMemberBinding = new Binding("Category"),
                Header = strCategory,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                DisplayMemberBinding = new Binding("Subcategory"),
                Header = strSubcategory,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                Header = strIncome,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                Header = strExpense,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                DisplayMemberBinding = new Binding("Account"),
                Header = strAccount,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                DisplayMemberBinding = new Binding("Payee"),
                Header = strPayee,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                DisplayMemberBinding = new Binding("Vo"),
                Header = strVoid,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                DisplayMemberBinding = new Binding("Cal"),
                Header = strCalendar,
                Width = double.NaN
            });
            gView.Columns.Add(new GridViewColumn
            {
                HeaderContainerStyle = ((Style)(this.FindResource("GridViewColumnHeaderStyle_Left"))),
                DisplayMemberBinding = new Binding("Note"),
                Header = strNote,
                Width = double.NaN
            });

            lstvTrans.View = gView;

            // Window title
            if (MainWindow.Lang.TryGetValue("9927", out TmpStr))
            {
                WinTitle.Text = TmpStr;
            }
            // OK button
            if (MainWindow.Lang.TryGetValue("0102", out TmpStr))
            {
                tblockOKBtn.Text = TmpStr;
            }
            // Remind menu
            if (MainWindow.Lang.TryGetValue("2336", out TmpStr))
            {
                cmReminder.Header = TmpStr;
            }
            // Date tab
            if (MainWindow.Lang.TryGetValue("9915", out TmpStr))
            {
                tiReminders.Header = TmpStr;
            }
            // Monthly limit tab
            if (MainWindow.Lang.TryGetValue("1600", out TmpStr))
            {
                tiMLimits.Header = TmpStr;
            }
            // Checkbox show all
            if (MainWindow.Lang.TryGetValue("1650", out TmpStr))
            {
                cboxShowAllLimit.Content = TmpStr;
            }
            // Captured after localization so the stored base name is the translated title;
            // LoadTransactions and createTable then rewrite the headers as base name plus count.
            TabItemRemindersBaseName = tiReminders.Header.ToString();
            TabItemMLimitsBaseName = tiMLimits.Header.ToString();




            // For transactions
            lstvTrans.Items.Clear();

            string incomeString = "Income";
            string expenseString = "Expense";
            string tmpIncome = "";
            string tmpExpense = "";
            string tmpRepeat = "";
            if (MainWindow.Lang.TryGetValue("9902", out tmpIncome))
            {
                incomeString = tmpIncome;
            }
            if (MainWindow.Lang.TryGetValue("9901", out tmpExpense))
            {
                expenseString = tmpExpense;
            }
            MainWindow.Lang.TryGetValue("0434", out tmpRepeat);

            // Column widths setup
            foreach (GridViewColumn listViewColumn in ((GridView)lstvTrans.View).Columns)
            {
                if (listViewColumn.Header == "#")
                {
                    listViewColumn.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_DelAccNo");
                }
                else if (listViewColumn.Header == strDaysLeft)
                {
                    listViewColumn.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_DaysLeft");
                }
                else if (listViewColumn.Header == incomeString)
                {
                    listViewColumn.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_DelAccPriceI");
                }
                else if (listViewColumn.Header == expenseString)
                {
                    listViewColumn.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_DelAccPriceE");
                }
                else
                {
                    if (Double.IsNaN(listViewColumn.Width))
                    {
                        listViewColumn.Width = listViewColumn.ActualWidth;
                    }
                    listViewColumn.Width = Double.NaN;
                }
            }
        }

        /// <summary>
        /// Lists only transactions whose Remind flag is set, in the current order of
        /// MainWindow.Transactions, and rebuilds TransConn alongside the rows. It is called on load
        /// and again after the context menu changes transactions.
        /// </summary>
        private void LoadTransactions()
        {
            lstvTrans.Items.Clear();
            TransConn.Clear();

            string onString = "On";
            string offString = "Off";
            string showString = "Show";
            string hideString = "Hide";
            string tmpOn = "";
            string tmpOff = "";
            string tmpShow = "";
            string tmpHide = "";
            if (MainWindow.Lang.TryGetValue("2346", out tmpOn))
            {
                onString = tmpOn;
            }
            if (MainWindow.Lang.TryGetValue("2347", out tmpOff))
            {
                offString = tmpOff;
            }
            if (MainWindow.Lang.TryGetValue("2345", out tmpShow))
            {
                showString = tmpShow;
            }
            if (MainWindow.Lang.TryGetValue("2344", out tmpHide))
            {
                hideString = tmpHide;
            }

            // TransNo is the 1-based row number shown in the "#" column and RemindNo counts the
            // listed rows; both rise together. AllTransNo counts every transaction seen, so
            // AllTransNo - 1 is the current item's index in MainWindow.Transactions.
            int TransNo = 0;
            int RemindNo = 0;
            int AllTransNo = 0;
            string AttCount = "";
            string LnkCount = "";
            string ManualString = ""; // Repeat
            string HideString = ""; // Tag

            foreach (Transact Trans in MainWindow.Transactions)
            {
                AllTransNo++;
                if (Trans.Remind)
                {
                    TransNo++;
                    RemindNo++;
                    // Position 0 of StrforBool selects the On/Off text and position 1 selects
                    // Hide/Show; StringToBool treats a missing position as false.
                    if (StringToBool(Trans.StrforBool, 0))
                    {
                        ManualString = onString;
                    }
                    else
                    {
                        ManualString = offString;
                    }
                    if (StringToBool(Trans.StrforBool, 1))
                    {
                        HideString = hideString;
                    }
                    else
                    {
                        HideString = showString;
                    }

                    // Attachment count
                    AttCount = "-";
                    if (Trans.AttachedFiles != null)
                    {
                        if (Trans.AttachedFiles.Count == 0)
                        {
                            AttCount = "-";
                        }
                        else
                        {
                            AttCount = Trans.AttachedFiles.Count.ToString();
                        }
                    }
                    // Link count
                    LnkCount = "-";
                    if (Trans.Links != null)
                    {
                        if (Trans.Links.Count == 0)
                        {
                            LnkCount = "-";
                        }
                        else
                        {
                            LnkCount = Trans.Links.Count.ToString();
                        }
                    }

                    // IE 0 and IE 1 use different row classes, ad and ae, which the cell templates
                    // can tell apart. The third value is the days left as a double, so a
                    // transaction three days ahead gives 3 and one two days overdue gives -2.
                    if (Trans.IE == 0)
                    {
                        lstvTrans.Items.Add(new ad<int, string, double, string, string, string, string, string, string, string, string, string, string, string>(
                            TransNo,
                            Trans.Date.ToShortDateString(),
                            (Trans.Date - DateTime.Today).TotalDays,
                            Trans.Name,
                            AddTransferToList(Trans.Category, Trans.IE),
                            Trans.SubCategory,
                            StringToCurrency(Trans.Price),
                            Trans.Account,
                            Trans.Payee,
                            Trans.Note.Replace("\r\n", "").Trim(),
                            AttCount,
                            LnkCount,
                            ManualString,
                            HideString
                            ));
                    }
                    if (Trans.IE == 1)
                    {
                        lstvTrans.Items.Add(new ae<int, string, double, string, string, string, string, string, string, string, string, string, string, string>(
                            TransNo,
                            Trans.Date.ToShortDateString(),
                            (Trans.Date - DateTime.Today).TotalDays,
                            Trans.Name,
                            AddTransferToList(Trans.Category, Trans.IE),
                            Trans.SubCategory,
                            StringToCurrency(Trans.Price),
                            Trans.Account,
                            Trans.Payee,
                            Trans.Note.Replace("\r\n", "").Trim(),
                            AttCount,
                            LnkCount,
                            ManualString,
                            HideString
                            ));
                    }
                    // AllTransNo - 1 and RemindNo - 1 are both 0-based: if the fourth transaction
                    // is the second reminder, the pair is (3, 1).
                    TransConn.Add(new TransConnection(AllTransNo - 1, RemindNo - 1));
                }
            }
            // For example, four listed reminders give the base name followed by " (4)".
            tiReminders.Header = TabItemRemindersBaseName + " (" + RemindNo.ToString() + ")";
        }

        /// <summary>
        /// Builds the limit table for the current month. For each category with CategoryType 1 and
        /// Parent 0, and for each of its subcategories, it takes the first matching entry in
        /// MainWindow.Limits and sums the matching transactions of this month. It adds a row when
        /// the spent share reaches MainWindow.SpendingRateforNotification percent, or for every
        /// limited category when "show all" is checked. It repeats the computation in
        /// NeedMLimitNotify and must stay consistent with it.
        /// </summary>
        private void createTable()
        {
            // Budget limit評価の準備
            decimal Limit = new decimal();      // Limit Price of the category
            decimal CurrentTotal = new decimal();   // Total this month.
            // The month runs from the 1st to the day before the 1st of the next month, so the last
            // day is the 28th, 29th, 30th or 31st as the calendar requires. Both ends compare
            // against midnight.
            DateTime firstInMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            DateTime dt = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dt = dt.AddMonths(1);
            DateTime lastInMonth = dt.AddDays(-1);

            // Rate Format (X.XX%)
            var culture = new CultureInfo("");
            NumberFormatInfo nfi = (NumberFormatInfo)culture.NumberFormat.Clone();
            nfi.PercentDecimalDigits = 2;


            // Table header
            lviewMLimits.Items.Clear();
            string MLimitsString = "Monthly limit";
            string MSpendingString = "Monthly spending";
            string ROfString = "Remaining/Overspending";
            string RateString = "Rate";
            string tmpML = "";
            string tmpMS = "";
            string tmpRO = "";
            string tmpR = "";
            if (MainWindow.Lang.TryGetValue("0448", out tmpML))
            {
                MLimitsString = tmpML;
            }
            if (MainWindow.Lang.TryGetValue("0457", out tmpMS))
            {
                MSpendingString = tmpMS;
            }
            if (MainWindow.Lang.TryGetValue("0458", out tmpRO))
            {
                ROfString = tmpRO;
            }
            if (MainWindow.Lang.TryGetValue("0459", out tmpR))
            {
                RateString = tmpR;
            }

            // Column widths setup
            foreach (GridViewColumn listViewColumn in ((GridView)lviewMLimits.View).Columns)
            {
                if (listViewColumn.Header == MLimitsString)
                {
                    listViewColumn.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_ML");
                }
                else if (listViewColumn.Header == MSpendingString)
                {
                    listViewColumn.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_MS");
                }
                else if (listViewColumn.Header == ROfString)
                {
                    listViewColumn.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_RO");
                }
                else if (listViewColumn.Header == RateString)
                {
                    listViewColumn.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_R");
                }
                else
                {
                    if (Double.IsNaN(listViewColumn.Width))
                    {
                        listViewColumn.Width = listViewColumn.ActualWidth;
                    }
                    listViewColumn.Width = Double.NaN;
                }
            }


            // For monthly budget
            foreach (TransCat CategoryItem in MainWindow.TransCategories)
            {
                if ((CategoryItem.CategoryType == 1) && (CategoryItem.Parent == 0))
                {
                    // Get category budget limits.
                    foreach (Limit LimitItem in MainWindow.Limits)
                    {
                        if (LimitItem.CatNumber == CategoryItem.Number)
                        {
                            Limit = LimitItem.Lim;
                            break;
                        }
                    }
                    if (Limit != 0)
                    {
                        foreach (Transact TransItem in MainWindow.Transactions)
                        {
                            // Transactions whose StrforBool position 0 is '1' are left out of the
                            // spending total.
                            if ((TransItem.Category == CategoryItem.Name) && (TransItem.Date >= firstInMonth) && (TransItem.Date <= lastInMonth) && (!StringToBool(TransItem.StrforBool, 0)))
                            {
                                CurrentTotal += TransItem.Price;
                            }
                        }

                        // Worked example: a limit of 50,000 with 40,000 spent gives 0.8; with a
                        // notification rate of 80 the threshold is 0.8, so the row is added. It
                        // shows a remaining amount of 10,000 and a rate of 80.00 percent with two
                        // decimals. Spending above the limit makes the remaining value negative.
                        if ((CurrentTotal / Limit >= Convert.ToDecimal(MainWindow.SpendingRateforNotification) / 100) || (cboxShowAllLimit.IsChecked == true))
                        {
                            // Add Limits
                            lviewMLimits.Items.Add(new r<String, String, String, String, String>
                            (
                            AddTransferToList(CategoryItem.Name, CategoryItem.CategoryType),
                            StringToCurrency(Limit),
                            StringToCurrency(CurrentTotal),
                            StringToCurrency(Limit - CurrentTotal),
                            (CurrentTotal / Limit).ToString("P", nfi)
                            ));
                        }
                        // Both accumulators are reset only here, inside the branch, which keeps
                        // the invariant that Limit is 0 at the start of each lookup.
                        Limit = 0; CurrentTotal = 0;
                    }
                    // Subcategories are checked even when the parent has no limit. A subcategory's
                    // total only counts transactions whose Category equals the parent's name and
                    // whose SubCategory equals the subcategory's name.
                    foreach (TransCat SubCategoryItem in MainWindow.TransCategories)
                    {
                        if (SubCategoryItem.Parent == CategoryItem.Number)
                        {
                            // Get category budget limits.
                            foreach (Limit LimitItem in MainWindow.Limits)
                            {
                                if (LimitItem.CatNumber == SubCategoryItem.Number)
                                {
                                    Limit = LimitItem.Lim;
                                    break;
                                }
                            }
                            if (Limit != 0)
                            {
                                foreach (Transact TransItem in MainWindow.Transactions)
                                {
                                    if ((TransItem.Category == CategoryItem.Name) && (TransItem.SubCategory == SubCategoryItem.Name) && (TransItem.Date >= firstInMonth) && (TransItem.Date <= lastInMonth) && (!StringToBool(TransItem.StrforBool, 0)))
                                    {
                                        CurrentTotal += TransItem.Price;
                                    }
                                }

                                if ((CurrentTotal / Limit >= Convert.ToDecimal(MainWindow.SpendingRateforNotification) / 100) || (cboxShowAllLimit.IsChecked == true))
                                {
                                    // Add Limits
                                    lviewMLimits.Items.Add(new t<String, String, String, String, String, String>
                                    (
                                    CategoryItem.Name,
                                    SubCategoryItem.Name,
                                    StringToCurrency(Limit),
                                    StringToCurrency(CurrentTotal),
                                    StringToCurrency(Limit - CurrentTotal),
                                    (CurrentTotal / Limit).ToString("P", nfi)
                                    ));
                                }
                                Limit = 0; CurrentTotal = 0;
                            }
                        }
                    }
                }
            }
            // The count includes parent rows and subcategory rows together.
            tiMLimits.Header = TabItemMLimitsBaseName + " (" + lviewMLimits.Items.Count.ToString() + ")";
        }

        /// <summary>
        /// Each index is negated before the ascending sort, so the result comes out in descending
        /// order: rows 2, 5 and 0 become -2, -5 and 0, sort to -5, -2 and 0, and are stored as 5, 2
        /// and 0.
        /// </summary>
        private void GetSelectedIndices()
        {
            List<int> NominalIndices = new List<int>();
            NominalIndices.Clear();
            selectedIndices.Clear();

            foreach (object obj in lstvTrans.SelectedItems)
            {

                NominalIndices.Add(-1 * lstvTrans.Items.IndexOf(obj));
            }
            NominalIndices.Sort();
            foreach (int i in NominalIndices)
            {
                selectedIndices.Add(-1 * i);
            }

        }

        #region リストビューコンテクストメニュー
        /// <summary>
        /// Appends " (Transfer)" when some category has the same name, the same type and a Number
        /// above 10000. Otherwise it returns the name unchanged; the first match stops the search.
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType)
        {
            string tmp = "";
            tmp = originalName;
            foreach (TransCat item in MainWindow.TransCategories)
            {
                if ((item.Name == originalName) && (item.CategoryType == categoryType) && (item.Number > 10000))
                {
                    tmp = originalName + " (Transfer)";
                    break;
                }
            }
            return tmp;
        }
        #endregion

        /// <summary>
        /// Uses the first entry of MainWindow.Currencies for the number of decimals (0 to 4) and,
        /// when ShowCurrencyCode is set, for the code. With 2 decimals, 1234.5 gives "1,234.50 "
        /// followed by the code, with separators from the current culture. A Dec value outside 0 to
        /// 4 matches no case and returns an empty string; the trailing space is present even when
        /// no code is shown.
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            string Fmat = "";
            string _currencyCode = "";
            if (MainWindow.ShowCurrencyCode) _currencyCode = MainWindow.Currencies[0].Code;
            switch (MainWindow.Currencies[0].Dec)
            {
                case 0:
                    Fmat = sum.ToString("#,##0") + " " + _currencyCode;
                    break;
                case 1:
                    Fmat = sum.ToString("#,##0.0") + " " + _currencyCode;
                    break;
                case 2:
                    Fmat = sum.ToString("#,##0.00") + " " + _currencyCode;
                    break;
                case 3:
                    Fmat = sum.ToString("#,##0.000") + " " + _currencyCode;
                    break;
                case 4:
                    Fmat = sum.ToString("#,##0.0000") + " " + _currencyCode;
                    break;
            }
            return Fmat;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Window sizes
            if (this.WindowState == WindowState.Normal)
            {
                MainWindow.winSizes.Remove(this.WinName + "W");
                MainWindow.winSizes.Remove(this.WinName + "H");
                MainWindow.winSizes.Add(this.WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(this.WinName + "H", this.ActualHeight);
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey carries the key when Alt is held, so Alt+minus shrinks the window by a
            // factor of 1.1: a width of 1100 becomes 1000.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / (1 + 0.1);
                this.Height = this.ActualHeight / (1 + 0.1);
            }
        }

        /// <summary>
        /// Does nothing on an empty list. With a non-empty list but no selection, it still reloads
        /// and sets the three change flags on MainWindow.
        /// </summary>
        private void cmReminder_Click(object sender, RoutedEventArgs e)
        {
            if (lstvTrans.Items.Count > 0)
            {
                if (lstvTrans.SelectedIndex != -1)
                {
                    GetSelectedIndices();


                    // Each selected row is matched to its collection index through TransConn, and
                    // only transactions whose RTransNo is 0 are rewritten.
                    foreach (int item in selectedIndices)
                    {
                        foreach (TransConnection item2 in TransConn)
                        {
                            if (item == item2.List)
                            {
                                if (MainWindow.Transactions[item2.Trans].RTransNo == 0)
                                {
                                    // The transaction is replaced by a new Transact built from its
                                    // own fields, except that false is passed between RTransNo and
                                    // Payee. Inserting at the index shifts the original one place
                                    // down, and RemoveAt on the next index removes it, so the new
                                    // object takes the same position and every other index in
                                    // TransConn stays valid.
                                    MainWindow.Transactions.Insert(item2.Trans, new Transact(MainWindow.Transactions[item2.Trans].IE, MainWindow.Transactions[item2.Trans].Name, MainWindow.Transactions[item2.Trans].Price, MainWindow.Transactions[item2.Trans].Date, MainWindow.Transactions[item2.Trans].Category, MainWindow.Transactions[item2.Trans].SubCategory, MainWindow.Transactions[item2.Trans].Account, MainWindow.Transactions[item2.Trans].Note, MainWindow.Transactions[item2.Trans].RTransNo, false, MainWindow.Transactions[item2.Trans].Payee, MainWindow.Transactions[item2.Trans].Spender, MainWindow.Transactions[item2.Trans].StrforBool, MainWindow.Transactions[item2.Trans].Tag1, MainWindow.Transactions[item2.Trans].Tag2, MainWindow.Transactions[item2.Trans].Tag3, MainWindow.Transactions[item2.Trans].AttachedFiles, MainWindow.Transactions[item2.Trans].Links));
                                    MainWindow.Transactions.RemoveAt(item2.Trans + 1);
                                }
                            }
                        }
                    }

                }
                // The reload rebuilds the rows and TransConn from the modified collection, so the
                // list reflects the rewritten transactions.
                LoadTransactions();
                MainWindow.NeedDocumentSave = true;
                MainWindow.IsTransChange = true;
                MainWindow.needUpdate = true;
            }
        }

        /// <summary>
        /// Encodes two flags in the same layout that StringToBool reads: b1 at position 0 and b2 at
        /// position 1, so (true, false) gives "10".
        /// </summary>
        private string BoolToString2(bool b1, bool b2)
        {
            string tmp = "";
            if (b1)
            {
                tmp = "1";
            }
            else
            {
                tmp = "0";
            }

            if (b2)
            {
                tmp += "1";
            }
            else
            {
                tmp += "0";
            }

            return tmp;

        }

        /// <summary>
        /// Returns true only when the string is long enough to have that position and the character
        /// there is '1'. Any other character, or a position past the end, gives false, so "1" read
        /// at position 1 is false.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool b1 = false;
            if ((s1.Length > pos) && (s1[pos] == '1'))
            {
                b1 = true;
            }
            return b1;
        }

        /// <summary>
        /// Returns true as soon as any reminder transaction falls no more than
        /// MainWindow.RemindDays days after today. Overdue ones have negative days and always
        /// count: with RemindDays 3, both 2 days ahead and 5 days past qualify.
        /// </summary>
        public bool NeedRemind()
        {
            bool b1 = false;

            foreach (Transact item in MainWindow.Transactions)
            {
                if (item.Remind == true)
                {
                    if ((item.Date - DateTime.Today).TotalDays <= MainWindow.RemindDays)
                    {
                        b1 = true;
                        break;
                    }
                }
            }

            return b1;
        }

        /// <summary>
        /// Uses the same scan as createTable, without the "show all" option, and only reports
        /// whether any row would reach the notification rate. A break on a parent category ends the
        /// whole scan, while a break on a subcategory ends only that parent's subcategory loop. In
        /// both cases the result is already true.
        /// </summary>
        public bool NeedMLimitNotify()
        {
            bool b1 = false;


            decimal Limit = new decimal();      // Limit Price of the category
            decimal CurrentTotal = new decimal();   // Total this month.
            DateTime firstInMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            DateTime ldt = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            ldt = ldt.AddMonths(1);
            DateTime lastInMonth = ldt.AddDays(-1);

            foreach (TransCat CategoryItem in MainWindow.TransCategories)
            {
                if ((CategoryItem.CategoryType == 1) && (CategoryItem.Parent == 0))
                {
                    // Get category budget limits.
                    foreach (Limit LimitItem in MainWindow.Limits)
                    {
                        if (LimitItem.CatNumber == CategoryItem.Number)
                        {
                            Limit = LimitItem.Lim;
                            break;
                        }
                    }
                    if (Limit != 0)
                    {
                        foreach (Transact TransItem in MainWindow.Transactions)
                        {
                            if ((TransItem.Category == CategoryItem.Name) && (TransItem.Date >= firstInMonth) && (TransItem.Date <= lastInMonth) && (!StringToBool(TransItem.StrforBool, 0)))
                            {
                                CurrentTotal += TransItem.Price;
                            }
                        }

                        if ((CurrentTotal / Limit >= Convert.ToDecimal(MainWindow.SpendingRateforNotification) / 100))
                        {
                            b1 = true;
                            break;
                        }
                        Limit = 0; CurrentTotal = 0;
                    }
                    foreach (TransCat SubCategoryItem in MainWindow.TransCategories)
                    {
                        if (SubCategoryItem.Parent == CategoryItem.Number)
                        {
                            // Get category budget limits.
                            foreach (Limit LimitItem in MainWindow.Limits)
                            {
                                if (LimitItem.CatNumber == SubCategoryItem.Number)
                                {
                                    Limit = LimitItem.Lim;
                                    break;
                                }
                            }
                            if (Limit != 0)
                            {
                                foreach (Transact TransItem in MainWindow.Transactions)
                                {
                                    if ((TransItem.Category == CategoryItem.Name) && (TransItem.SubCategory == SubCategoryItem.Name) && (TransItem.Date >= firstInMonth) && (TransItem.Date <= lastInMonth) && (!StringToBool(TransItem.StrforBool, 0)))
                                    {
                                        CurrentTotal += TransItem.Price;
                                    }
                                }

                                if ((CurrentTotal / Limit >= Convert.ToDecimal(MainWindow.SpendingRateforNotification) / 100))
                                {
                                    b1 = true;
                                    break;
                                }
                                Limit = 0; CurrentTotal = 0;
                            }
                        }
                    }
                }
            }


            return b1;
        }

        /// <summary>
        /// Rebuilds the limit table so that checking the box lists every category with a limit and
        /// unchecking it lists only those at or above the rate.
        /// </summary>
        private void cboxShowAllLimit_Click(object sender, RoutedEventArgs e)
        {
            createTable();
        }

        /// <summary>
        /// The "show all" checkbox only affects the limit table, so it is shown on that tab and
        /// collapsed on the reminder tab.
        /// </summary>
        private void tiMLimits_GotFocus(object sender, RoutedEventArgs e)
        {
            cboxShowAllLimit.Visibility = Visibility.Visible;
        }

        private void tiReminders_GotFocus(object sender, RoutedEventArgs e)
        {
            cboxShowAllLimit.Visibility = Visibility.Collapsed;
        }

    }


    public partial class RemindIcon : UserControl
    {
        /// <summary>
        /// Only loads the control's markup; there is no further code-behind logic.
        /// </summary>
        public RemindIcon()
        {
            InitializeComponent();
        }
    }

    public partial class RemindIconGray : UserControl
    {
        /// <summary>
        /// Only loads the control's markup, like RemindIcon.
        /// </summary>
        public RemindIconGray()
        {
            InitializeComponent();
        }
    }
}
