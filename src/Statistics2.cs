/*
 * Builds a month-by-month income and expense table from the transaction, category and limit lists
 * held by MainWindow and lays it out in the gridStat grid. Generate runs the steps in order:
 * SetTransList picks the transactions inside the selected month range, CreateStatList turns the
 * category tree into row descriptors in Adatlista1, LoadIntervals splits the range into month
 * intervals plus one whole-range interval, CreateStatList2 computes one row of per-interval sums
 * for each descriptor, and SetupGrid draws labels, amounts, limit tooltips and totals. Adatlista1,
 * Adatlista2 and Intervals are static and index-aligned, so entry i of one list belongs to entry i
 * of the other, and every Sum list has one value per interval. Limit buttons on expense rows pass
 * their undo and save events on through this control's own events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace obbevan {
    /// <summary>
    /// Interaction logic for Statistics2.xaml
    /// </summary>
    public partial class Statistics2 : UserControl {
        /// <summary>
        /// Start anchor of the range. It is shifted by MainWindow.todaySelectedMonthDiffStatB
        /// months each time it is read. SetTransList then moves it to the first of that month,
        /// while LoadIntervals keeps its day of month.
        /// </summary>
        public DateTime baseDate;
        /// <summary>
        /// End anchor of the range. It is shifted by MainWindow.todaySelectedMonthDiffStatE months
        /// and then pushed to the last day of that month wherever it is used.
        /// </summary>
        public DateTime endDate;
        /// <summary>
        /// Month-to-date switch read by LoadIntervals. Because it is static, setting it affects
        /// every Statistics2 instance.
        /// </summary>
        public static bool cboxMTBStat = false;
        /// <summary>
        /// The subset of MainWindow.Transactions that falls inside the shifted range, refilled by
        /// SetTransList. The row builders and most sum methods read this list, but the running
        /// balance and the empty-category checks scan the full transaction list.
        /// </summary>
        private List<Transact> TransList = new List<Transact>();
        /// <summary>
        /// One descriptor per grid row, in display order. Because it is static, all instances share
        /// it, and CreateStatList2 may swap in a filtered list when empty categories are hidden.
        /// </summary>
        public static List<Statlist1> Adatlista1 = new List<Statlist1>();
        /// <summary>
        /// Per-row sums. Entry i belongs to Adatlista1 entry i, because CreateStatList2 appends
        /// exactly one entry per descriptor and filters both lists together.
        /// </summary>
        public static List<Statlist2> Adatlista2 = new List<Statlist2>();
        /// <summary>
        /// Month intervals in order, followed by one last interval that spans the whole range.
        /// SetupGrid reads the Begin of each month interval for the column headers.
        /// </summary>
        public static List<Interval> Intervals = new List<Interval>();

        /// <summary>
        /// Raised with this control as sender whenever any limit button created in SetupGrid asks
        /// for an undo update.
        /// </summary>
        public delegate void UndoUpdateLimHandler2(Statistics2 sender);
        public event UndoUpdateLimHandler2 UndoUpdateFromStatLim2;

        /// <summary>
        /// Raised with this control as sender whenever any limit button created in SetupGrid asks
        /// for the data to be saved to temp.
        /// </summary>
        public delegate void SaveAllDataToTemp2(Statistics2 sender);
        public event SaveAllDataToTemp2 SaveAllDataToTempFromStatLim2;

        public Statistics2() {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribed to every limit button in SetupGrid. It ignores which button fired and
        /// re-raises the event with this control as sender. When nothing is subscribed, it does
        /// nothing.
        /// </summary>
        public void ToUndoUpdate(Statistics2ButtonNoAnLim sender) {
            if (UndoUpdateFromStatLim2 != null) {
                UndoUpdateFromStatLim2(this);
            }
        }

        /// <summary>
        /// Same forwarding as ToUndoUpdate, but for the save-to-temp event of a limit button.
        /// </summary>
        public void ToSaveAllDataToTemp(Statistics2ButtonNoAnLim sender) {
            if (SaveAllDataToTempFromStatLim2 != null) {
                SaveAllDataToTempFromStatLim2(this);
            }
        }

        /// <summary>
        /// On load, only the transaction subset and the row descriptors are prepared. Intervals,
        /// sums and the grid are built only by Generate.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            SetTransList();
            CreateStatList();
        }

        /// <summary>
        /// Keeps the transactions dated from the first day of the shifted base month through the
        /// last day of the shifted end month, inclusive. Example: with both offsets 0, a base on
        /// the 17th and an end on the 5th of a 30-day month, the window runs from the 1st of the
        /// base month to the 30th of the end month.
        /// </summary>
        private void SetTransList() {
            TransList.Clear();
            foreach (Transact t in MainWindow.Transactions) {
                // The lower bound rebuilds the date as day 1 of the shifted base month, so the day
                // of baseDate never narrows the range.
                if (t.Date >= new DateTime(baseDate.AddMonths(MainWindow.todaySelectedMonthDiffStatB).Year, baseDate.AddMonths(MainWindow.todaySelectedMonthDiffStatB).Month, 1)) {
                    // Going to day 1, adding one month and then subtracting one day lands on the
                    // last day of the shifted end month, whatever its length.
                    if (t.Date <= new DateTime(endDate.AddMonths(MainWindow.todaySelectedMonthDiffStatE).Year, endDate.AddMonths(MainWindow.todaySelectedMonthDiffStatE).Month, 1).AddMonths(1).AddDays(-1)) {
                        TransList.Add(t);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds Adatlista1 as a flat, ordered list of row descriptors. It emits an income block
        /// and then an expense block; each block has a header, then every top-level category with
        /// its optional subcategory, no-subcategory and description rows, then an optional
        /// no-category row. The list ends with a monthly balance row and, under a condition, a
        /// running balance row. The first constructor argument is the row type that CreateStatList2
        /// and SetupGrid switch on.
        /// </summary>
        public void CreateStatList() {
            // Set when at least one transaction, from the whole list and not just the range, has
            // an empty Account. It decides at the end whether the running balance row is added.
            bool noAccount = false;
            foreach (Transact t in MainWindow.Transactions) {
                if (t.Account == "") {
                    noAccount = true;
                    break;
                }
            }
            string NoCategory = "[No category]";
            string NoSubCategory = "[No subcategory]";
            string Monthlybalance = "Monthly balance";
            string Runningbalance = "Running balance";
            string Income = "Income";
            string Expense = "Expense";
            string Category = "[Category]";
            string Subcategory = "[Subcategory]";
            string ts1 = "";
            string ts2 = "";
            string ts3 = "";
            string ts4 = "";
            string ts5 = "";
            string ts6 = "";
            string ts7 = "";
            string ts8 = "";

            // Each label keeps its built-in English text unless MainWindow.Lang holds the key. The
            // category, subcategory and empty-category labels are wrapped in square brackets in
            // both cases.
            if (MainWindow.Lang.TryGetValue("0440", out ts1)) { NoCategory = "[" + ts1 + "]"; }
            if (MainWindow.Lang.TryGetValue("0441", out ts2)) { NoSubCategory = "[" + ts2 + "]"; }
            if (MainWindow.Lang.TryGetValue("0433", out ts3)) { Monthlybalance = ts3; }
            if (MainWindow.Lang.TryGetValue("0443", out ts4)) { Runningbalance = ts4; }
            if (MainWindow.Lang.TryGetValue("9902", out ts5)) { Income = ts5; }
            if (MainWindow.Lang.TryGetValue("9901", out ts6)) { Expense = ts6; }
            if (MainWindow.Lang.TryGetValue("9903", out ts7)) { Category = "[" + ts7 + "]"; }
            if (MainWindow.Lang.TryGetValue("9904", out ts8)) { Subcategory = "[" + ts8 + "]"; }

            // Clearing first makes repeated calls rebuild the list rather than append to it.
            Adatlista1.Clear();

            // Pass 0 builds the income block and pass 1 the expense block. The loop index is
            // compared with TransCat.CategoryType and Transact.IE, so the same value selects
            // categories and transactions.
            for (int i = 0; i <= 1; i++) {
                if (i == 0) {
                    // Header rows carry limit -2 and category number -1. In SetupGrid, a limit of
                    // -2 draws neither a chart nor the no-limit tooltip.
                    Adatlista1.Add(new Statlist1(0, Income, "---income---", "---income---", "---income---", (byte)i, -2, -1));                   
                }
                if (i == 1) {
                    Adatlista1.Add(new Statlist1(1, Expense, "---expense---", "---expense---", "---expense---", (byte)i, -2, -1));                   
                }
                bool b2 = false;
                foreach (TransCat transc in MainWindow.TransCategories) {
                    b2 = false;
                    // Categories numbered above 10000 are treated as transfer categories. They are
                    // listed only when MainWindow.ShowTransferCatinStatView is on, and b2 marks
                    // them so their label gets "(Transfer)".
                    if ((transc.Number <= 10000) || MainWindow.ShowTransferCatinStatView) {
                        if (transc.Number > 10000) {
                            b2 = true;
                        }
                        // Only top-level categories (Parent 0) of the current type start a
                        // category row. Children are added further down, under their parent.
                        if (transc.CategoryType == i && transc.Parent == 0) {
                            decimal mlimit = -1;

                            // The loop does not break, so when several Limit entries share the
                            // category number the last one wins. When none matches, the value
                            // stays -1, which SetupGrid shows as "No limit defined".
                            foreach (Limit l in MainWindow.Limits) {
                                if (l.CatNumber == transc.Number) {
                                    mlimit = l.Lim;
                                }
                            }
                            // Income categories never carry a limit. Forcing -2 removes both the
                            // chart and the no-limit tooltip for them.
                            if (i == 0) {
                                mlimit = -2;
                            }
                            if (!b2) {
                                // The label appends the bracketed category word to the name.
                                // AddTransferToList compares whole names later, so this suffixed
                                // label is left unchanged there.
                                Adatlista1.Add(new Statlist1(3, transc.Name + " " + Category, transc.Name, "---cat---", "---cat---", (byte)i, mlimit, transc.Number));
                            } else {
                                Adatlista1.Add(new Statlist1(3, transc.Name + " (Transfer) " + Category, transc.Name, "---cat---", "---cat---", (byte)i, mlimit, transc.Number));
                            }
                            // With subcategories shown, each child gets its own row with its own
                            // limit, followed by its description rows. A no-subcategory row is
                            // also added when the category has transactions without a subcategory.
                            if (MainWindow.ShowSubcategoriesinStatView) {
                                foreach (TransCat subc in MainWindow.TransCategories) {
                                    // r holds this subcategory's own limit, using the same
                                    // last-match-wins rule, with -1 when no Limit entry matches.
                                    decimal r = -1;
                                    foreach (Limit l in MainWindow.Limits) {
                                        if (l.CatNumber == subc.Number) {
                                            r = l.Lim;
                                        }
                                    }
                                    if (i == 0) {
                                        mlimit = -2;
                                    }
                                    if (subc.CategoryType == i) {
                                        // A subcategory belongs to this category when its Parent
                                        // equals the category Number. Transactions, however, are
                                        // matched to it by category name and subcategory name.
                                        if (subc.Parent == transc.Number) {
                                            Adatlista1.Add(new Statlist1(4, subc.Name + " " + Subcategory, transc.Name, subc.Name, "---subcat---", (byte)i, r, subc.Number));
                                            if (MainWindow.ShowTransactionsinStatView) {
                                                // s collects the names already seen, so each
                                                // distinct transaction name inside the range gives
                                                // one description row (type 8), however many
                                                // transactions share it.
                                                List<string> s = new List<string>();
                                                s.Clear();
                                                List<StatlistSubcatDesc> st = new List<StatlistSubcatDesc>();
                                                st.Clear();
                                                foreach (Transact tr in TransList) {
                                                    if (tr.IE == i) {
                                                        if (tr.Category == transc.Name) {
                                                            if (tr.SubCategory == subc.Name) {
                                                                bool b3 = false;
                                                                foreach (string b in s) {
                                                                    if (b == tr.Name) {
                                                                        b3 = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (!b3) {
                                                                    s.Add(tr.Name);
                                                                    st.Add(new StatlistSubcatDesc(tr.Name, transc.Name, subc.Name, subc.Number));
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // The description rows are ordered by
                                                // string.CompareTo, which compares by the current
                                                // culture rather than ordinally.
                                                st.Sort(delegate(StatlistSubcatDesc D1, StatlistSubcatDesc D2) {
                                                    return D1.Transname.CompareTo(D2.Transname);
                                                });
                                                foreach (StatlistSubcatDesc strD in st) {
                                                    Adatlista1.Add(new Statlist1(8, strD.Transname, strD.Catname, strD.Subcatname, strD.Transname, (byte)i, -2, strD.CatNumber));
                                                }
                                            }
                                        }
                                    }
                                }
                                // The check scans every transaction, not only those in the range,
                                // so the no-subcategory row can appear with all-zero sums. The
                                // break after the first match keeps it to a single row per
                                // category.
                                foreach (Transact t in MainWindow.Transactions) {
                                    if (t.Category == transc.Name && t.SubCategory == "" && t.IE == i) {
                                        // The no-subcategory row uses category number -1, so
                                        // SetupGrid gives it a plain label instead of a limit
                                        // button.
                                        Adatlista1.Add(new Statlist1(5, NoSubCategory, transc.Name, NoSubCategory, "---nosubcat---", (byte)i, -2, -1));
                                        if (MainWindow.ShowTransactionsinStatView) {
                                            List<string> s = new List<string>();
                                            s.Clear();
                                            List<StatlistSubcatDesc> st = new List<StatlistSubcatDesc>();
                                            st.Clear();
                                            foreach (Transact tr in TransList) {
                                                if (tr.SubCategory == "") {
                                                    if (tr.IE == i) {
                                                        if (tr.Category == transc.Name) {
                                                            bool b3 = false;
                                                            foreach (string b in s) {
                                                                if (b == tr.Name) {
                                                                    b3 = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (!b3) {
                                                                s.Add(tr.Name);
                                                                st.Add(new StatlistSubcatDesc(tr.Name, transc.Name, "---nosubcat---", -1));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            st.Sort(delegate(StatlistSubcatDesc D1, StatlistSubcatDesc D2) {
                                                return D1.Transname.CompareTo(D2.Transname);
                                            });
                                            foreach (StatlistSubcatDesc strD in st) {
                                                Adatlista1.Add(new Statlist1(10, strD.Transname, strD.Catname, NoSubCategory, strD.Transname, (byte)i, -2, strD.CatNumber));
                                            }
                                        }
                                        break;
                                    }
                                }
                            } else {
                                // Without subcategories, description rows (type 9) group the
                                // transactions of the whole category by name, whatever their
                                // subcategory.
                                if (MainWindow.ShowTransactionsinStatView) {
                                    List<string> s = new List<string>();
                                    s.Clear();
                                    List<StatlistSubcatDesc> st = new List<StatlistSubcatDesc>();
                                    st.Clear();
                                    foreach (Transact tr in TransList) {
                                        if ((tr.Category == transc.Name) && (tr.IE == i)) {
                                            bool b3 = false;
                                            foreach (string b in s) {
                                                if (b == tr.Name) {
                                                    b3 = true;
                                                    break;
                                                }
                                            }
                                            if (!b3) {
                                                s.Add(tr.Name);
                                                st.Add(new StatlistSubcatDesc(tr.Name, tr.Category, "---cat---", transc.Number));
                                            }
                                        }
                                    }
                                    st.Sort(delegate(StatlistSubcatDesc D1, StatlistSubcatDesc D2) {
                                        return D1.Transname.CompareTo(D2.Transname);
                                    });
                                    foreach (StatlistSubcatDesc strD in st) {
                                        Adatlista1.Add(new Statlist1(9, strD.Transname, strD.Catname, strD.Subcatname, strD.Transname, (byte)i, -2, strD.CatNumber));
                                    }
                                }
                            }
                        }
                    }
                }
                // A single no-category row (type 6) is added per block when any transaction of
                // this type, in or out of the range, has an empty Category. The break stops more
                // from being added.
                foreach (Transact t in MainWindow.Transactions) {
                    if (t.Category == ""  && t.IE == i) {
                        Adatlista1.Add(new Statlist1(6, NoCategory, NoCategory, NoCategory, "---nocat---", (byte)i, -2, -1));
                        if (MainWindow.ShowTransactionsinStatView) {
                            List<string> s = new List<string>();
                            s.Clear();
                            List<StatlistSubcatDesc> st = new List<StatlistSubcatDesc>();
                            st.Clear();
                            foreach (Transact tr in TransList) {
                                if (tr.Category == ""  && tr.IE == i) {
                                    bool b3 = false;
                                    foreach (string b in s) {
                                        if (b == tr.Name) {
                                            b3 = true;
                                            break;
                                        }
                                    }
                                    if (!b3) {
                                        s.Add(tr.Name);
                                        st.Add(new StatlistSubcatDesc(tr.Name, "---nocat---", "---nosubcat---", -1));
                                    }
                                }
                            }
                            st.Sort(delegate(StatlistSubcatDesc D1, StatlistSubcatDesc D2) {
                                return D1.Transname.CompareTo(D2.Transname);
                            });
                            foreach (StatlistSubcatDesc strD in st) {
                                Adatlista1.Add(new Statlist1(11, strD.Transname, NoCategory, NoCategory, strD.Transname, (byte)i, -2, strD.CatNumber));
                            }
                        }
                        break;
                    }
                }
            }
            // The monthly balance row uses the value 2 where other rows hold 0 or 1, so it matches
            // neither income nor expense in SetupGrid's checks on that value.
            Adatlista1.Add(new Statlist1(2, Monthlybalance, "---balance---", "---balance---", "---balance---", 2, -2, -1));
            // The running balance row (type 7, value 3) is added when every transaction has an
            // account, or when a single account is selected instead of "All account".
            if ((!noAccount) || (MainWindow.AccountStat != "All account")) {
                Adatlista1.Add(new Statlist1(7, Runningbalance, "---rbalance---", "---rbalance---", "---balance---", 3, -2, -1));
            }
        }

        /// <summary>
        /// Fills Intervals with one interval per month from the shifted base through the shifted
        /// end, followed by one interval covering the whole range. The do-while adds at least one
        /// month interval and the range interval even when the end falls before the base.
        /// </summary>
        private void LoadIntervals() {
            Intervals.Clear();
            // bd keeps the day of baseDate, so every month interval starts on that day. AddMonths
            // clamps it, so a base on the 31st starts on the 30th in a 30-day month.
            DateTime bd = baseDate.AddMonths(MainWindow.todaySelectedMonthDiffStatB);
            DateTime ed = new DateTime(endDate.AddMonths(MainWindow.todaySelectedMonthDiffStatE).Year, endDate.AddMonths(MainWindow.todaySelectedMonthDiffStatE).Month, 1).AddMonths(1).AddDays(-1);

            bool b = false;
            int i = 0;
            // Example: with bd on the 1st of month M and ed the last day of M+2, the loop adds M,
            // M+1 and M+2. It stops because bd+3 months is past ed, then appends a fourth interval
            // with index 3 covering bd to ed.
            do {
                if (!cboxMTBStat) {
                    Intervals.Add(new Interval(i, bd.AddMonths(i), new DateTime(bd.AddMonths(i).Year, bd.AddMonths(i).Month, 1).AddMonths(1).AddDays(-1)));
                } else {
                    // Month-to-date mode ends each month interval on today's day of month, capped
                    // at the month's length. Example: on the 31st, a February interval ends on the
                    // 28th or 29th. The last whole-range interval still ends at ed.
                    Intervals.Add(new Interval(i, bd.AddMonths(i), new DateTime(bd.AddMonths(i).Year, bd.AddMonths(i).Month, Math.Min(DateTime.Today.Day, DateTime.DaysInMonth(bd.AddMonths(i).Year, bd.AddMonths(i).Month)))));
                }
                // The stop test looks ahead one month. The current month is always added first, so
                // the month holding ed is included.
                if (bd.AddMonths(i + 1) > ed) {
                    b = true;
                }
                i++;
                if (b) {
                    // The last interval reuses the incremented index, so its index equals the
                    // number of month intervals.
                    Intervals.Add(new Interval(i, bd, ed));
                }
            } while (!b);
        }

        /// <summary>
        /// Builds Adatlista2 by sending each descriptor to the sum method for its type. Each method
        /// appends exactly one Statlist2, so the two lists stay aligned before the optional filter.
        /// </summary>
        private void CreateStatList2() {
            Adatlista2.Clear();
            
            // Types 0 to 11 cover every type CreateStatList emits, so no descriptor is left
            // without a sum row.
            foreach (Statlist1 t in Adatlista1) {
                if (t.Type == 0) {
                    LoadType01ToStatList2(0);
                }
                if (t.Type == 1) {
                    LoadType01ToStatList2(1);
                }
                if (t.Type == 2) {
                    LoadType2ToStatList2();
                }
                if (t.Type == 3) {
                    LoadType3ToStatList2(t.IE, t.Category);
                }
                if (t.Type == 4) {
                    LoadType4ToStatList2(t.IE, t.Category, t.Subcategory);
                }
                if (t.Type == 5) {
                    LoadType5ToStatList2(t.IE, t.Category);
                }
                if (t.Type == 6) {
                    LoadType6ToStatList2(t.IE);
                }
                if (t.Type == 7) {
                    LoadType7ToStatList2();
                }
                if (t.Type == 8) {
                    LoadType8ToStatList2(t.IE, t.Category, t.Subcategory, t.Description);
                }
                if (t.Type == 9) {
                    LoadType9ToStatList2(t.IE, t.Category, t.Description);
                }
                if (t.Type == 10) {
                    LoadType10ToStatList2(t.IE, t.Category, t.Description);
                }
                if (t.Type == 11) {
                    LoadType11ToStatList2(t.IE, t.Description);
                }
            }

            // When empty categories are hidden, both lists are rebuilt together so the indexes
            // stay paired, and the static fields are pointed at the new lists.
            if (!MainWindow.ShowEmptycategoriesinStatView) {                
                List<Statlist1> t = new List<Statlist1>();
                List<Statlist2> t2 = new List<Statlist2>();
                int i = 0;
                foreach (Statlist2 t3 in Adatlista2) {
                    // A row is kept when its sum over all intervals is not zero, when it is a
                    // header or monthly balance row (types 0 to 2), or when it is the running
                    // balance, whose total is always stored as 0.
                    if ((t3.Ssum != 0) || (Adatlista1[i].Type < 3) || (Adatlista1[i].Type == 7)) {
                        t2.Add(t3);
                        t.Add(Adatlista1[i]);
                    }
                    i++;
                }
                Adatlista1 = t;
                Adatlista2 = t2;
            }
        }
        
        /// <summary>
        /// Totals one side of the ledger (ie 0 or 1) for each interval. It adds Price for
        /// transactions in the range that fall within the interval, match the account selection and
        /// are not flagged. The final Ssum adds every entry, including the whole-range column.
        /// </summary>
        private void LoadType01ToStatList2(byte ie) {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    // With "All account" selected, transactions in transfer categories are left
                    // out of the totals. With a single account selected, they are counted.
                    if ((!IsTransferCategory(t.Category, t.IE) && MainWindow.AccountStat == "All account") || (MainWindow.AccountStat != "All account")) {
                        if (t.Date >= interval.Begin && t.Date <= interval.End) {
                            if (t.IE == ie) {
                                if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                    // A '1' as the first character of StrforBool excludes the
                                    // transaction from every sum in this class.
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum += t.Price;
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            // Ssum also contains the whole-range interval, so it is about twice the month total.
            // CreateStatList2 uses it only to test whether the row is non-zero.
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }

        /// <summary>
        /// Net result per interval: income adds and expense subtracts, with the same transfer,
        /// account and flag filters as the block totals. Example: income 500 and expenses 320 in a
        /// month give 180.
        /// </summary>
        private void LoadType2ToStatList2() {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    if ((!IsTransferCategory(t.Category, t.IE) && MainWindow.AccountStat == "All account") || (MainWindow.AccountStat != "All account")) {
                        if (t.Date >= interval.Begin && t.Date <= interval.End) {
                            if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                if (!StringToBool(t.StrforBool, 0)) {
                                    if (t.IE == 0) {
                                        localsum += t.Price;
                                    }
                                    if (t.IE == 1) {
                                        localsum -= t.Price;
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }

        /// <summary>
        /// Totals one category over all of its subcategories by matching the category name. Unlike
        /// the block totals, it applies no transfer-category check.
        /// </summary>
        private void LoadType3ToStatList2(byte ie, string category) {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    if (t.Date >= interval.Begin && t.Date <= interval.End) {
                        if (t.IE == ie) {
                            if (t.Category == category) {
                                if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum += t.Price;
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }

        /// <summary>
        /// Totals one subcategory, matched by the category and subcategory names together, so
        /// subcategories with the same name under different parents stay apart.
        /// </summary>
        private void LoadType4ToStatList2(byte ie, string category, string subcategory) {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    if (t.Date >= interval.Begin && t.Date <= interval.End) {
                        if (t.IE == ie) {
                            if (t.Category == category) {
                                if (t.SubCategory == subcategory) {
                                    if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                        if (!StringToBool(t.StrforBool, 0)) {
                                            localsum += t.Price;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }

        /// <summary>
        /// Totals the transactions of a category whose SubCategory is empty, which feed the
        /// no-subcategory row.
        /// </summary>
        private void LoadType5ToStatList2(byte ie, string category) {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    if (t.Date >= interval.Begin && t.Date <= interval.End) {
                        if (t.IE == ie) {
                            if (t.Category == category) {
                                if (t.SubCategory == "") {
                                    if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                        if (!StringToBool(t.StrforBool, 0)) {
                                            localsum += t.Price;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }

        /// <summary>
        /// Totals the transactions with neither a category nor a subcategory, which feed the
        /// no-category row of the block.
        /// </summary>
        private void LoadType6ToStatList2(byte ie) {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    if (t.Date >= interval.Begin && t.Date <= interval.End) {
                        if (t.IE == ie) {
                            if (t.Category == "") {
                                if (t.SubCategory == "") {
                                    if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                        if (!StringToBool(t.StrforBool, 0)) {
                                            localsum += t.Price;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }

        /// <summary>
        /// Computes the running balance at the close of each interval's End date. It starts from an
        /// opening balance at date ad, adds the transactions from ad up to and including End, and
        /// when End falls before ad it subtracts those after End. It reads the full transaction
        /// list, not the range subset, and stores a total of 0.
        /// </summary>
        private void LoadType7ToStatList2() {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            decimal localsum = 0;
            // ad is the date at which accbalance is valid. It stays today for "All account" and
            // becomes the account's IDate for a single account. When no account name matches, it
            // also stays today, with an opening balance of 0.
            DateTime ad = DateTime.Today;
            decimal accbalance = 0;
            if (MainWindow.AccountStat != "All account") {
                foreach (Account g in MainWindow.Accounts) {
                    if (g.Name == MainWindow.AccountStat) {
                        ad = g.IDate;
                        accbalance = g.IBalance;
                        break;
                    }
                }
            } else {
                // For all accounts, each account's IBalance is moved from its IDate to the start
                // of today: it adds non-transfer transactions in [IDate, today) or undoes those in
                // [today, IDate). The per-account results are then summed. Example: balance 1000
                // at IDate, with a 200 expense dated between IDate and yesterday, contributes 800.
                decimal localsum2 = 0;
                foreach (Account g in MainWindow.Accounts) {
                    localsum2 = g.IBalance;
                    foreach (Transact t in MainWindow.Transactions) {
                        if (!IsTransferCategory(t.Category, t.IE)) {
                            // This case handles an account opened in the past: its transactions
                            // before today roll the balance forward.
                            if ((t.Date >= g.IDate) && (t.Date < ad) && (g.Name == t.Account)) {
                                if (t.IE == 0) {
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum2 += t.Price;
                                    }
                                }
                                if (t.IE == 1) {
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum2 -= t.Price;
                                    }
                                }
                            }
                            // This case handles an account with a future IDate: the transactions
                            // between today and that date are reversed to roll the balance back to
                            // today.
                            if ((t.Date < g.IDate) && (t.Date >= ad) && (g.Name == t.Account)) {
                                if (t.IE == 0) {
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum2 -= t.Price;
                                    }
                                }
                                if (t.IE == 1) {
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum2 += t.Price;
                                    }
                                }
                            }
                        }
                    }
                    accbalance += localsum2;
                }
            }

            // Each interval starts again from the opening balance, so the columns do not build on
            // each other.
            foreach (Interval interval in Intervals) {
                localsum = accbalance;
                foreach (Transact t in MainWindow.Transactions) {
                    if ((!IsTransferCategory(t.Category, t.IE) && MainWindow.AccountStat == "All account") || (MainWindow.AccountStat != "All account")) {
                        // Transactions dated on the End day are counted here in two cases: for
                        // "All account", where ad is today, and for a single account whose End
                        // equals its IDate.
                        if (((t.Date == interval.End) && (interval.End == ad) && (MainWindow.AccountStat == t.Account)) || ((t.Date == interval.End) && (ad == DateTime.Today) && (MainWindow.AccountStat == "All account"))) {
                            if (t.IE == 0) {
                                if (!StringToBool(t.StrforBool, 0)) {
                                    localsum += t.Price;
                                }
                            }
                            if (t.IE == 1) {
                                if (!StringToBool(t.StrforBool, 0)) {
                                    localsum -= t.Price;
                                }
                            }
                        }
                        // For a single account whose End differs from ad, the End-day transactions
                        // are counted here. Together with the previous test, each End-day
                        // transaction of the account is added once.
                        if ((t.Date == interval.End) && (ad != interval.End) && (MainWindow.AccountStat == t.Account)) {
                            if (t.IE == 0) {
                                if (!StringToBool(t.StrforBool, 0)) {
                                    localsum += t.Price;
                                }
                            }
                            if (t.IE == 1) {
                                if (!StringToBool(t.StrforBool, 0)) {
                                    localsum -= t.Price;
                                }
                            }
                        }

                        // When End is after ad, the transactions from ad up to the day before End
                        // move the balance forward. The End day itself comes from the checks
                        // above.
                        if ((t.Date >= ad) && (t.Date < interval.End)) {
                            if ((MainWindow.AccountStat == t.Account) || (MainWindow.AccountStat == "All account")) {
                                if (t.IE == 0) {
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum += t.Price;
                                    }
                                }
                                if (t.IE == 1) {
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum -= t.Price;
                                    }
                                }
                            }
                        }
                        // When End is before ad, the transactions from End up to the day before ad
                        // are reversed. This includes the End day, which the checks above add
                        // back. Example: opening 1000 at ad, End-day income 50 and a later expense
                        // 200 give 1000 − (50 − 200) + 50 = 1200, the balance at the close of End.
                        if ((t.Date < ad) && (t.Date >= interval.End)) {
                            if ((MainWindow.AccountStat == t.Account) || (MainWindow.AccountStat == "All account")) {
                                if (t.IE == 0) {
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum -= t.Price;
                                    }
                                }
                                if (t.IE == 1) {
                                    if (!StringToBool(t.StrforBool, 0)) {
                                        localsum += t.Price;
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            // The total is left at 0 because a running balance has no meaningful sum. SetupGrid
            // shows "-" in its totals cell.
            Adatlista2.Add(new Statlist2(Totalsum, 0));
        }

        /// <summary>
        /// Totals one description row under a subcategory by matching name, category and
        /// subcategory exactly.
        /// </summary>
        private void LoadType8ToStatList2(byte ie, string category, string subcategory, string description) {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    if (t.Date >= interval.Begin && t.Date <= interval.End) {
                        if (t.IE == ie) {
                            if (t.Category == category) {
                                if (t.SubCategory == subcategory) {
                                    if (t.Name == description) {
                                        if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                            if (!StringToBool(t.StrforBool, 0)) {
                                                localsum += t.Price;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }
        
        /// <summary>
        /// Totals one description row under the no-subcategory row: same category, empty
        /// subcategory and the given name.
        /// </summary>
        private void LoadType10ToStatList2(byte ie, string category, string description) {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    if (t.Date >= interval.Begin && t.Date <= interval.End) {
                        if (t.IE == ie) {
                            if (t.Category == category) {
                                if (t.SubCategory == "") {
                                    if (t.Name == description) {
                                        if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                            if (!StringToBool(t.StrforBool, 0)) {
                                                localsum += t.Price;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }
        
        /// <summary>
        /// Totals one description row under the no-category row: empty category and subcategory and
        /// the given name.
        /// </summary>
        private void LoadType11ToStatList2(byte ie, string description) {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    if (t.Date >= interval.Begin && t.Date <= interval.End) {
                        if (t.IE == ie) {
                            if (t.Category == "") {
                                if (t.SubCategory == "") {
                                    if (t.Name == description) {
                                        if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                            if (!StringToBool(t.StrforBool, 0)) {
                                                localsum += t.Price;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }

        /// <summary>
        /// Totals one description row when subcategories are hidden: same category and name, with
        /// any subcategory.
        /// </summary>
        private void LoadType9ToStatList2(byte ie, string category, string description) {
            List<decimal> Totalsum = new List<decimal>();
            Totalsum.Clear();
            foreach (Interval interval in Intervals) {
                decimal localsum = 0;
                foreach (Transact t in TransList) {
                    if (t.Date >= interval.Begin && t.Date <= interval.End) {
                        if (t.IE == ie) {
                            if (t.Category == category) {
                                if (t.Name == description) {
                                    if (t.Account == MainWindow.AccountStat || MainWindow.AccountStat == "All account") {
                                        if (!StringToBool(t.StrforBool, 0)) {
                                            localsum += t.Price;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                Totalsum.Add(localsum);
            }
            decimal Ssum = 0;
            foreach (decimal ss in Totalsum) {
                Ssum += ss;
            }
            Adatlista2.Add(new Statlist2(Totalsum, Ssum));
        }

        /// <summary>
        /// Draws the table. Column 0 holds the row labels, grid row i+1 holds Adatlista1 entry i,
        /// and row 0 holds the interval headers. Styling follows the row type: blue bold for
        /// headers and balances, grey bold for categories, shaded for subcategories, white and
        /// small for descriptions. Expense limits colour the amounts red or green and fill the
        /// chart tooltips.
        /// </summary>
        private void SetupGrid() {
            string Total = "Totals";
            string Overspendings = "Overspending:";
            string Remaining = "Remaining:";
            string Nolimit = "No limit defined";
            string Limit = "Limit:";
            string Monthly_limit = "Monthly limit:";
            string t1 = "";
            string t2 = "";
            string t3 = "";
            string t4 = "";
            string t5 = "";
            string t6 = "";
            if (MainWindow.Lang.TryGetValue("0444", out t1)) { Total = t1; }
            if (MainWindow.Lang.TryGetValue("0445", out t2)) { Overspendings = t2 + ":"; }
            if (MainWindow.Lang.TryGetValue("0446", out t3)) { Remaining = t3 + ":"; }
            if (MainWindow.Lang.TryGetValue("0447", out t4)) { Nolimit = t4; }
            if (MainWindow.Lang.TryGetValue("1601", out t5)) { Limit = t5 + ":"; }
            if (MainWindow.Lang.TryGetValue("0448", out t6)) { Monthly_limit = t6 + ":"; }
            
            // scb1 and scb2 are the alternating shades for subcategory rows, scb3 is for category
            // rows, scb4 for header and balance rows, scb5 is fully transparent for the header
            // cells, scb6 and scb7 colour amounts over and within their limit, and scb8 is the
            // subcategory text colour.
            SolidColorBrush scb1 = new SolidColorBrush(Color.FromArgb(100, 220, 220, 220));
            SolidColorBrush scb2 = new SolidColorBrush(Color.FromArgb(100, 220, 220, 220));
            SolidColorBrush scb3 = new SolidColorBrush(Color.FromArgb(100, 180, 180, 180));
            SolidColorBrush scb4 = new SolidColorBrush(Color.FromArgb(255, 130, 160, 210));
            SolidColorBrush scb5 = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            SolidColorBrush scb6 = new SolidColorBrush(Colors.Red);
            SolidColorBrush scb7 = new SolidColorBrush(Colors.Green);
            SolidColorBrush scb8 = new SolidColorBrush(Color.FromArgb(255, 65, 65, 65));
            gridStat.Visibility = Visibility.Visible;
            gridStat.RowDefinitions.Clear();
            gridStat.ColumnDefinitions.Clear();
            // Row 0 is the 30-pixel header. Each data row added in the loop below is 25 pixels.
            gridStat.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            gridStat.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }); // Auto or * must be exist for move the line far away right
            // nseq counts subcategory rows since the last category-level row, so their background
            // alternates between scb1 and scb2.
            int nseq = 0;
            for (int i = 0; i < Adatlista1.Count; i++) {
                gridStat.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                // Expense category and subcategory rows (types 3 and 4 with IE 1) get a label with
                // a limit button. The continue skips the plain label built below.
                if ((Adatlista1[i].Type == 3) | (Adatlista1[i].Type == 4)) {
                    if (Adatlista1[i].IE == 1) {
                        Statistics2ButtonNoAnLim tb1 = new Statistics2ButtonNoAnLim();

                        tb1.UndoUpdateFromStatLim += new Statistics2ButtonNoAnLim.UndoUpdateLimHandler(ToUndoUpdate);
                        tb1.SaveAllDataToTempFromStatLim += new Statistics2ButtonNoAnLim.SaveAllDataToTemp(ToSaveAllDataToTemp);

                        // The button's Tag holds the category number, which links the button to
                        // the limit it edits.
                        tb1.btnImage.Tag = Adatlista1[i].CatNumber;

                        string s = "";
                        if (MainWindow.Lang.TryGetValue("0448", out s)) { tb1.btnImage.ToolTip = s; }

                        if ((Adatlista1[i].Type == 3) | (Adatlista1[i].Type == 6)) {
                            tb1.tblockButton.FontSize = 12;
                            tb1.tblockButton.Margin = new Thickness(5, 0, 20, 0);
                            tb1.tblockButton.FontWeight = FontWeights.Bold;
                            tb1.brdBackGround.Background = scb3;
                        }
                        if ((Adatlista1[i].Type == 4) | (Adatlista1[i].Type == 5)) {
                            tb1.tblockButton.Margin = new Thickness(5, 0, 20, 0);
                            tb1.tblockButton.FontSize = 12;
                            tb1.tblockButton.Foreground = scb8;
                        }
                        // Any row of type below 4, or a no-category row, restarts the alternation,
                        // so the first subcategory under each category always gets scb1.
                        if ((Adatlista1[i].Type < 4) | (Adatlista1[i].Type == 6)) {
                            nseq = 0;
                        }
                        // Example: category, subcategory, subcategory, subcategory gives nseq 0,
                        // 1, 2 and the shades scb1, scb2, scb1.
                        if ((Adatlista1[i].Type == 4) | (Adatlista1[i].Type == 5)) {
                            if (nseq % 2 == 0) {
                                tb1.brdBackGround.Background = scb1;
                            } else {
                                tb1.brdBackGround.Background = scb2;
                            }
                            nseq++;
                        }
                        tb1.ToolTip = null;
                        tb1.RowIndex = i;
                        tb1.SetValue(Grid.ColumnProperty, 0);
                        tb1.SetValue(Grid.RowProperty, i + 1);
                        // AddTransferToList appends "(Transfer)" only when the whole label equals
                        // a transfer category name of the same type. Labels that already carry the
                        // bracketed category suffix are not matched.
                        tb1.tblockButton.Text = AddTransferToList(Adatlista1[i].Name, Adatlista1[i].IE);
                        gridStat.Children.Add(tb1);
                        continue;
                    }
                }
                Statistics2ButtonNoAn tb = new Statistics2ButtonNoAn();
                         
                // Header, monthly balance and running balance rows share the bold style on the
                // scb4 background.
                if ((Adatlista1[i].Type < 3) || (Adatlista1[i].Type == 7)) {
                    tb.tblockButton.FontSize = 12;
                    tb.tblockButton.FontWeight = FontWeights.Bold;
                    tb.brdBackGround.Background = scb4;
                }
                if ((Adatlista1[i].Type == 3) | (Adatlista1[i].Type == 6)) {
                    tb.tblockButton.FontSize = 12;
                    tb.tblockButton.Margin = new Thickness(5, 0, 20, 0);
                    tb.tblockButton.FontWeight = FontWeights.Bold;
                    tb.brdBackGround.Background = scb3;
                }
                if ((Adatlista1[i].Type == 4) | (Adatlista1[i].Type == 5)) {
                    tb.tblockButton.Margin = new Thickness(5, 0, 20, 0);
                    tb.tblockButton.FontSize = 12;
                    tb.tblockButton.Foreground = scb8;
                }
                // Description rows (types 8 to 11) are indented further than subcategories and use
                // a smaller black font on white.
                if ((Adatlista1[i].Type == 8) | (Adatlista1[i].Type == 10) | (Adatlista1[i].Type == 11) | (Adatlista1[i].Type == 9)) {
                    tb.tblockButton.Margin = new Thickness(15, 0, 20, 0);
                    tb.tblockButton.FontSize = 10;
                    tb.tblockButton.Foreground = Brushes.Black;
                    tb.brdBackGround.Background = Brushes.White;
                }
                if ((Adatlista1[i].Type < 4) | (Adatlista1[i].Type == 6)) {
                    nseq = 0;
                }
                if ((Adatlista1[i].Type == 4) | (Adatlista1[i].Type == 5)) {
                    if (nseq % 2 == 0) {
                        tb.brdBackGround.Background = scb1;
                    } else {
                        tb.brdBackGround.Background = scb2;
                    }
                    nseq++;
                }
                tb.SetValue(Grid.ColumnProperty, 0);
                tb.SetValue(Grid.RowProperty, i + 1);
                tb.tblockButton.Text = AddTransferToList(Adatlista1[i].Name, Adatlista1[i].IE);
                gridStat.Children.Add(tb);
            }

            // The value pass keeps its own alternation count. It is reset here so the value cells
            // follow the same shading sequence as the labels.
            nseq = 0;
            for (int i = 0; i < Adatlista2.Count; i++) {
                for (int y = 0; y < Adatlista2[i].Sum.Count; y++) {

                    // The header row is built while the first data row is processed, with one
                    // column per interval. The row count is not used, so the header needs at least
                    // one row in Adatlista1.
                    if (i == 0) {
                        System.Globalization.DateTimeFormatInfo dfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
                        Statistics2ButtonNoAn tb1 = new Statistics2ButtonNoAn();
                        tb1.brdBackGround.Background = scb5;
                        // Month intervals get 110-pixel columns labelled with the month name and
                        // year in the current culture. The last, whole-range interval gets a
                        // 135-pixel column labelled with the totals text.
                        if (y < Adatlista2[i].Sum.Count - 1) {
                            gridStat.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110, GridUnitType.Pixel) });
                            tb1.tblockButton.Text = Intervals[y].Begin.ToString("MMMM yyyy", dfi);
                        } else {
                            if (y == Adatlista2[i].Sum.Count - 1) {
                                gridStat.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(135, GridUnitType.Pixel) });
                                tb1.tblockButton.Text = Total;
                            }
                        }
                        tb1.SetValue(Grid.ColumnProperty, y + 1);
                        tb1.SetValue(Grid.RowProperty, 0);
                        gridStat.Children.Add(tb1);
                    }
                    Statistics2Button tb2 = new Statistics2Button();
                    tb2.tblockButton.TextAlignment = TextAlignment.Right;
                    // The amount is formatted with the decimals of the first currency, without a
                    // currency code.
                    tb2.tblockButton.Text = StringToDecimal(Adatlista2[i].Sum[y]);
                    // The chart tooltip is filled only for a positive monthly limit. A limit of 0
                    // gets no chart and, since it is not -1, no no-limit tooltip either.
                    if (Adatlista1[i].Limit > 0) {
                        if ((Adatlista1[i].Limit >= 0) && (Adatlista2[i].Sum[y] > Adatlista1[i].Limit)) {
                            // Over the limit, the first bar takes the limit's share of 196 pixels
                            // and the red part the rest. Example: limit 100 and sum 125 give 156.8
                            // and 39.2 pixels and an overspending of 25.
                            tb2.ToolTipChart.borderC0.Width = Convert.ToDouble(196 * (Adatlista1[i].Limit / Adatlista2[i].Sum[y]));
                            tb2.ToolTipChart.borderC2.Width = 196 - Convert.ToDouble(196 * (Adatlista1[i].Limit / Adatlista2[i].Sum[y]));
                            tb2.ToolTipChart.borderC0_2.Width = Convert.ToDouble(196 * (Adatlista1[i].Limit / Adatlista2[i].Sum[y]));
                            tb2.ToolTipChart.borderC2_2.Width = 196 - Convert.ToDouble(196 * (Adatlista1[i].Limit / Adatlista2[i].Sum[y]));
                            tb2.ToolTipChart.gridBule.Margin = new Thickness(2, 2, 0, 2);
                            tb2.ToolTipChart.borderC0.CornerRadius = new CornerRadius(2, 0, 0, 0);
                            tb2.ToolTipChart.borderC0_2.CornerRadius = new CornerRadius(0, 0, 0, 2);
                            tb2.ToolTipChart.borderC2.CornerRadius = new CornerRadius(0, 2, 0, 0);
                            tb2.ToolTipChart.borderC2_2.CornerRadius = new CornerRadius(0, 0, 2, 0);
                            tb2.ToolTipChart.tblockMLimit.Text = StringToDecimal(Adatlista1[i].Limit) + " " + MainWindow.Currencies[0].Code;
                            tb2.ToolTipChart.tblockRemOrOver.Foreground = System.Windows.Media.Brushes.Red;
                            tb2.ToolTipChart.tblockRemOrOver.Text = Overspendings;
                            tb2.ToolTipChart.tblockSpending.Foreground = System.Windows.Media.Brushes.Red;
                            tb2.ToolTipChart.tblockSpending.Text = StringToDecimal(Adatlista2[i].Sum[y] - Adatlista1[i].Limit) + " " + MainWindow.Currencies[0].Code;
                            tb2.ToolTipChart.tblockMLim.Text = Monthly_limit;
                        }
                        // Within the limit, the bar length is the spent share of 196 pixels and
                        // the red part is zero. Example: sum 60 of limit 100 gives 117.6 pixels
                        // and 40 remaining.
                        if ((Adatlista1[i].Limit >= 0) && (Adatlista2[i].Sum[y] <= Adatlista1[i].Limit)) {
                            tb2.ToolTipChart.borderC0.Width = Convert.ToDouble(196 * (Adatlista2[i].Sum[y] / Adatlista1[i].Limit));
                            tb2.ToolTipChart.borderC2.Width = 0;
                            tb2.ToolTipChart.borderC0_2.Width = Convert.ToDouble(196 * (Adatlista2[i].Sum[y] / Adatlista1[i].Limit));
                            tb2.ToolTipChart.borderC2_2.Width = 0;
                            tb2.ToolTipChart.gridBule.Margin = new Thickness(2, 2, 2, 2);
                            tb2.ToolTipChart.borderC0.CornerRadius = new CornerRadius(2, 2, 0, 0);
                            tb2.ToolTipChart.borderC0_2.CornerRadius = new CornerRadius(0, 0, 2, 2);
                            tb2.ToolTipChart.borderC2.CornerRadius = new CornerRadius(2, 2, 0, 0);
                            tb2.ToolTipChart.borderC2_2.CornerRadius = new CornerRadius(0, 0, 2, 2);
                            tb2.ToolTipChart.tblockMLimit.Text = StringToDecimal(Adatlista1[i].Limit) + " " + MainWindow.Currencies[0].Code;
                            tb2.ToolTipChart.tblockRemOrOver.Foreground = System.Windows.Media.Brushes.Green;
                            tb2.ToolTipChart.tblockRemOrOver.Text = Remaining;
                            tb2.ToolTipChart.tblockSpending.Foreground = System.Windows.Media.Brushes.Green;
                            tb2.ToolTipChart.tblockSpending.Text = StringToDecimal(Adatlista1[i].Limit - Adatlista2[i].Sum[y]) + " " + MainWindow.Currencies[0].Code;
                            tb2.ToolTipChart.tblockMLim.Text = Monthly_limit;
                        }
                    } else {
                        // -1 means no Limit entry was found for the category. -2 marks rows that
                        // never take a limit and leaves the tooltip unchanged.
                        if (Adatlista1[i].Limit == -1) {
                            tb2.LayoutRoot.ToolTip = Nolimit;
                        }
                    }
                    tb2.ColumnIndex = y;
                    tb2.RowIndex = i;

                    if (Adatlista1[i].Type < 3) {
                        tb2.tblockButton.FontSize = 12;
                        tb2.tblockButton.FontWeight = FontWeights.Bold;
                        tb2.brdBackGround.Background = scb4;
                        tb2.LayoutRoot.ToolTip = null;
                    }
                    if ((Adatlista1[i].Type == 3) | ((Adatlista1[i].Type == 6))) {
                        tb2.tblockButton.FontSize = 12;
                        tb2.brdBackGround.Background = scb3;
                        tb2.tblockButton.FontWeight = FontWeights.Bold;
                    }
                    if ((Adatlista1[i].Type == 4) | (Adatlista1[i].Type == 5)) {
                        tb2.tblockButton.FontSize = 12;
                        tb2.tblockButton.Foreground = scb8;
                    }
                    if ((Adatlista1[i].Type == 8) | (Adatlista1[i].Type == 10) | (Adatlista1[i].Type == 11) | (Adatlista1[i].Type == 9)) {
                        tb2.tblockButton.FontSize = 10;
                        tb2.tblockButton.Foreground = Brushes.Black;
                        tb2.brdBackGround.Background = Brushes.White;
                        tb2.LayoutRoot.ToolTip = null;
                    }

                    // Every row with a limit of 0 or more is coloured, including the whole-range
                    // column, which is checked against the monthly limit. With a limit of 0, any
                    // positive amount turns red.
                    if ((Adatlista1[i].Limit >= 0) && (Adatlista2[i].Sum[y] > Adatlista1[i].Limit)) {
                        tb2.tblockButton.Foreground = scb6;
                    }
                    if ((Adatlista1[i].Limit >= 0) && (Adatlista2[i].Sum[y] <= Adatlista1[i].Limit)) {
                        tb2.tblockButton.Foreground = scb7;
                    }
                    // The counter is only reset here. It advances after the row's totals cell, so
                    // every cell of a row shares one shade.
                    if ((Adatlista1[i].Type < 4) | (Adatlista1[i].Type == 6)) {
                        nseq = 0;
                    }
                    if ((Adatlista1[i].Type == 4) | (Adatlista1[i].Type == 5)) {
                        if (nseq % 2 == 0) {
                            tb2.brdBackGround.Background = scb1;
                        } else {
                            tb2.brdBackGround.Background = scb2;
                        }
                    }
                    // Running balance cells use a plain cell without a chart tooltip, styled like
                    // the header rows.
                    if (Adatlista1[i].Type != 7) {
                        tb2.SetValue(Grid.ColumnProperty, y + 1);
                        tb2.SetValue(Grid.RowProperty, i + 1);
                        gridStat.Children.Add(tb2);
                    } else {
                        Statistics2ButtonNoAn tb1 = new Statistics2ButtonNoAn();
                        tb1.tblockButton.TextAlignment = TextAlignment.Right;
                        tb1.tblockButton.Text = StringToDecimal(Adatlista2[i].Sum[y]);
                        tb1.tblockButton.FontSize = 12;
                        tb1.tblockButton.FontWeight = FontWeights.Bold;
                        tb1.brdBackGround.Background = scb4;
                        tb1.SetValue(Grid.ColumnProperty, y + 1);
                        tb1.SetValue(Grid.RowProperty, i + 1);
                        gridStat.Children.Add(tb1);
                        tb2 = null;
                    }
                    // Income rows and the no-subcategory and no-category rows have no limit of
                    // their own, so their cells show no tooltip.
                    if (Adatlista1[i].IE == 0 || Adatlista1[i].Type == 5 || Adatlista1[i].Type == 6) {
                        tb2.LayoutRoot.ToolTip = null;
                    }
                }
                // The totals cell for the row. It shows the whole-range amount with the currency
                // code and takes a tooltip based on the limit multiplied by the number of months.
                Statistics2Button tb3 = new Statistics2Button();
                tb3.brdBackGround.Background = (new SolidColorBrush(Color.FromArgb(100, 210, 210, 210)));
                tb3.tblockButton.TextAlignment = TextAlignment.Right;
                // The final interval that LoadIntervals appends spans the whole range, so its sum
                // is the range total, also when month-to-date mode cuts the month intervals short.
                // Example: months 10, 20, 30 plus a range column of 60 show 60.
                decimal rangeSum = Adatlista2[i].Sum[Adatlista2[i].Sum.Count - 1];
                tb3.tblockButton.Text = StringToDecimal(rangeSum) + " " + MainWindow.Currencies[0].Code;
                tb3.ColumnIndex = Adatlista2[i].Sum.Count - 1;
                tb3.RowIndex = i;
                if (Adatlista1[i].Limit > 0) {
                    // The totals row checks spending against the monthly limit times the number of
                    // month columns. Sum.Count - 1 excludes the closing whole-range interval.
                    // Example: a limit of 100 over 3 months gives 300, and a range total of 350
                    // shows 50 of overspending.
                    if ((Adatlista1[i].Limit >= 0) && (rangeSum > Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1))) {
                        // Example: monthly limit 100 over three months with a range total of 350
                        // gives a first bar of 196 × 300 / 350 = 168 pixels and a red part of 28.
                        tb3.ToolTipChart.borderC0.Width = Convert.ToDouble(196 * (Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1) / rangeSum));
                        tb3.ToolTipChart.borderC2.Width = 196 - Convert.ToDouble(196 * (Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1) / rangeSum));
                        tb3.ToolTipChart.borderC0_2.Width = Convert.ToDouble(196 * (Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1) / rangeSum));
                        tb3.ToolTipChart.borderC2_2.Width = 196 - Convert.ToDouble(196 * (Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1) / rangeSum));
                        tb3.ToolTipChart.gridBule.Margin = new Thickness(2, 2, 0, 2);
                        tb3.ToolTipChart.borderC0.CornerRadius = new CornerRadius(2, 0, 0, 0);
                        tb3.ToolTipChart.borderC0_2.CornerRadius = new CornerRadius(0, 0, 0, 2);
                        tb3.ToolTipChart.borderC2.CornerRadius = new CornerRadius(0, 2, 0, 0);
                        tb3.ToolTipChart.borderC2_2.CornerRadius = new CornerRadius(0, 0, 2, 0);
                        tb3.ToolTipChart.tblockMLimit.Text = StringToDecimal(Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1)) + " " + MainWindow.Currencies[0].Code;
                        tb3.ToolTipChart.tblockRemOrOver.Foreground = System.Windows.Media.Brushes.Red;
                        tb3.ToolTipChart.tblockRemOrOver.Text = Overspendings;
                        tb3.ToolTipChart.tblockSpending.Foreground = System.Windows.Media.Brushes.Red;
                        tb3.ToolTipChart.tblockSpending.Text = StringToDecimal(rangeSum - Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1)) + " " + MainWindow.Currencies[0].Code;
                        tb3.ToolTipChart.tblockMLim.Text = Limit;
                    }
                    // Example: a combined limit of 300 with a range total of 150 gives a bar of 98
                    // pixels and 150 remaining.
                    if ((Adatlista1[i].Limit >= 0) && (rangeSum <= Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1))) {
                        tb3.ToolTipChart.borderC0.Width = Convert.ToDouble(196 * (rangeSum / (Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1))));
                        tb3.ToolTipChart.borderC2.Width = 0;
                        tb3.ToolTipChart.borderC0_2.Width = Convert.ToDouble(196 * (rangeSum / (Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1))));
                        tb3.ToolTipChart.borderC2_2.Width = 0;
                        tb3.ToolTipChart.gridBule.Margin = new Thickness(2, 2, 2, 2);
                        tb3.ToolTipChart.borderC0.CornerRadius = new CornerRadius(2, 2, 0, 0);
                        tb3.ToolTipChart.borderC0_2.CornerRadius = new CornerRadius(0, 0, 2, 2);
                        tb3.ToolTipChart.borderC2.CornerRadius = new CornerRadius(2, 2, 0, 0);
                        tb3.ToolTipChart.borderC2_2.CornerRadius = new CornerRadius(0, 0, 2, 2);
                        tb3.ToolTipChart.tblockMLimit.Text = StringToDecimal(Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1)) + " " + MainWindow.Currencies[0].Code;
                        tb3.ToolTipChart.tblockRemOrOver.Foreground = System.Windows.Media.Brushes.Green;
                        tb3.ToolTipChart.tblockRemOrOver.Text = Remaining;
                        tb3.ToolTipChart.tblockSpending.Foreground = System.Windows.Media.Brushes.Green;
                        tb3.ToolTipChart.tblockSpending.Text = StringToDecimal(Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1) - rangeSum) + " " + MainWindow.Currencies[0].Code;
                        tb3.ToolTipChart.tblockMLim.Text = Limit;
                    }
                } else {
                    // Same rule as for the month cells: the no-limit text appears only when the
                    // limit lookup found nothing.
                    if (Adatlista1[i].Limit == -1) {
                        tb3.LayoutRoot.ToolTip = Nolimit;
                    }
                }
                // This clears the tooltip for every row except expense category and subcategory
                // rows, which keep the chart or the no-limit text set above.
                if (Adatlista1[i].IE == 0 || Adatlista1[i].Type == 0 || Adatlista1[i].Type == 1 || Adatlista1[i].Type == 2 || Adatlista1[i].Type == 5 || Adatlista1[i].Type == 6 || Adatlista1[i].Type == 7 || Adatlista1[i].Type == 8 || Adatlista1[i].Type == 10 || Adatlista1[i].Type == 11 || Adatlista1[i].Type == 9) {
                    tb3.LayoutRoot.ToolTip = null;
                }
                if (Adatlista1[i].Type < 3) {
                    tb3.tblockButton.FontSize = 12;
                    tb3.tblockButton.FontWeight = FontWeights.Bold;
                    tb3.brdBackGround.Background = scb4;
                }
                if ((Adatlista1[i].Type == 3) || (Adatlista1[i].Type == 6)) {
                    tb3.tblockButton.FontSize = 12;
                    tb3.brdBackGround.Background = scb3;
                    tb3.tblockButton.FontWeight = FontWeights.Bold;
                }
                if (Adatlista1[i].Type == 4 || Adatlista1[i].Type == 5) {
                    tb3.tblockButton.FontSize = 12;
                    tb3.tblockButton.Foreground = scb8;
                }
                if (Adatlista1[i].Type == 8 || Adatlista1[i].Type == 10 || Adatlista1[i].Type == 11 || Adatlista1[i].Type == 9) {
                    tb3.tblockButton.FontSize = 10;
                    tb3.tblockButton.Foreground = Brushes.Black;
                    tb3.brdBackGround.Background = Brushes.White;
                }
                // The totals colour compares the range total with the monthly limit multiplied by
                // the number of month columns, not with the monthly limit alone.
                if ((Adatlista1[i].Limit >= 0) && (rangeSum > Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1))) {
                    tb3.tblockButton.Foreground = scb6;
                }
                if ((Adatlista1[i].Limit >= 0) && (rangeSum <= Adatlista1[i].Limit * (Adatlista2[i].Sum.Count - 1))) {
                    tb3.tblockButton.Foreground = scb7;
                }
                if ((Adatlista1[i].Type < 4) | (Adatlista1[i].Type == 6)) {
                    nseq = 0;
                }
                // The alternation count advances here, once per row, after the row's totals cell
                // has read it.
                if ((Adatlista1[i].Type == 4) || (Adatlista1[i].Type == 5)) {
                    if (nseq % 2 == 0) {
                        tb3.brdBackGround.Background = scb1;
                    } else {
                        tb3.brdBackGround.Background = scb2;
                    }
                    nseq++;
                }
                // The totals cell goes into column Sum.Count. This is the same cell as the last
                // per-interval value, and since it is added later it is drawn on top of that
                // value.
                if (Adatlista1[i].Type != 7) {
                    tb3.SetValue(Grid.ColumnProperty, Adatlista2[i].Sum.Count);
                    tb3.SetValue(Grid.RowProperty, i + 1);
                    gridStat.Children.Add(tb3);
                } else {
                    // The running balance has no total, so its totals cell shows a dash in the
                    // header style.
                    Statistics2ButtonNoAn tb1 = new Statistics2ButtonNoAn();
                    tb1.brdBackGround.Background = new SolidColorBrush(Color.FromArgb(100, 210, 210, 210));
                    tb1.tblockButton.TextAlignment = TextAlignment.Right;
                    tb1.ColumnIndex = Adatlista2[i].Sum.Count;
                    tb1.RowIndex = i;
                    tb1.tblockButton.FontSize = 12;
                    tb1.tblockButton.FontWeight = FontWeights.Bold;
                    tb1.brdBackGround.Background = scb4;
                    tb1.tblockButton.Text ="-";
                    tb1.SetValue(Grid.ColumnProperty, Adatlista2[i].Sum.Count);
                    tb1.SetValue(Grid.RowProperty, i + 1);
                    gridStat.Children.Add(tb1);
                    tb3 = null;
                }
            }            
        }

        /// <summary>
        /// The order matters. TransList must be filled before CreateStatList builds description
        /// rows from it, Intervals must exist before the sum methods loop over them, and SetupGrid
        /// needs both lists aligned. Grid children are cleared here, and SetupGrid clears the row
        /// and column definitions itself.
        /// </summary>
        public void Generate() {
            SetTransList();
            gridStat.Children.Clear();
            CreateStatList();
            LoadIntervals();
            CreateStatList2();
            SetupGrid();
        }

        /// <summary>
        /// Formats an amount with thousands separators and the number of decimals given by the
        /// first currency's Dec. Values outside 0 to 4 fall back to no decimals. Example: 1234.5
        /// with Dec 2 gives "1,234.50" under a culture that uses a comma as the group separator.
        /// </summary>
        private string StringToDecimal(decimal sum) {
            string s = sum.ToString("#,##0");
            switch (MainWindow.Currencies[0].Dec) {
                case 0:
                    s = sum.ToString("#,##0");
                    break;
                case 1:
                    s = sum.ToString("#,##0.0");
                    break;
                case 2:
                    s = sum.ToString("#,##0.00");
                    break;
                case 3:
                    s = sum.ToString("#,##0.000");
                    break;
                case 4:
                    s = sum.ToString("#,##0.0000");
                    break;
            }
            return s;
        }

        /// <summary>
        /// Returns the name with "(Transfer)" appended when a category of the given type with
        /// exactly that name is numbered above 10000. Otherwise it returns the name unchanged.
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType){
            string newname = "";
            newname = originalName;

            foreach (TransCat c in MainWindow.TransCategories) {
                if (c.Name == originalName && c.CategoryType == categoryType && c.Number > 10000) {
                    newname = originalName + " (Transfer)";
                }
            }
            return newname;
        }

        /// <summary>
        /// A category counts as a transfer category when its name and type match and its Number is
        /// above 10000. The first match ends the search.
        /// </summary>
        public bool IsTransferCategory(string category, byte catType) {
            bool b = false;
            foreach (TransCat c in MainWindow.TransCategories) {
                if (c.Name == category && c.Number > 10000 && c.CategoryType == catType) {
                    b = true;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// Returns true only when the string is long enough and the character at pos is '1'. An
        /// empty string gives false.
        /// </summary>
        private bool StringToBool(string s1, byte pos) {
            bool s = false;
            if (s1.Length > pos) {
                if (s1[pos] == '1') {
                    s = true;
                }
            }
            return s;
        }
    }
}
