/*
 * Shows the transactions in the static ListTransactions collection in a read-only list, with a
 * title and buttons that depend on the mode in RecTransListWinType. The caller sets that mode
 * before the window loads. Window_Loaded does all the work in order: it looks up localized texts,
 * builds the GridView columns, fills in the count and totals, adds one row object per transaction,
 * and then picks the buttons and title. Each button closes the window and stores an answer code in
 * WinAnswer. Closing while in normal state saves the window size in MainWindow.winSizes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;

namespace obbevan
{
    public partial class RecTransList : Window
    {
        /// <summary>
        /// Static, so every instance of this window shows the same collection. Window_Loaded reads
        /// it once for the count, the totals and the rows. Later changes to the collection are not
        /// reflected, because rows are added to Items as copies rather than bound through
        /// ItemsSource.
        /// </summary>
        public static ObservableCollection<Transact> ListTransactions = new ObservableCollection<Transact>();
        /// <summary>
        /// Modes 0 and 3 show only OK with the list title, mode 1 shows Delete and Cancel, and mode
        /// 2 shows Transfer and Cancel. Modes 0 to 2 also differ from 3 in the width of one
        /// TypeofTrans column. Any other value leaves the buttons as declared in XAML.
        /// </summary>
        public byte RecTransListWinType = 0;
        /// <summary>
        /// Answer codes: 1 OK, 2 Delete, 3 Transfer, 4 Cancel. It stays 0 when the window is closed
        /// through WindowCloseButton_Click or any other path.
        /// </summary>
        public byte WinAnswer = 0;

        /// <summary>
        /// Prefix for the size keys saved on closing, giving "RecTransListW" and "RecTransListH".
        /// </summary>
        public string WinName = "RecTransList";

        public RecTransList()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region Поставяне на текстовете на съответния език

            string s1 = "Date";
            string s2 = "Name";
            string s3 = "Category";
            string s4 = "Subcategory";
            string s5 = "Income";
            string s6 = "Expense";
            string s7 = "Account";
            string s8 = "Payee";
            string s9 = "Notes";
            string s10 = "Transaction list";
            string s11 = "Transactions in the list will be deleted";
            string s12 = "Transactions in the list will be converted to simple transactions";
            string s13 = "Void";
            string s14 = "Calendar";

            string tmpStr = "";
            // Each English default is replaced only when its key exists in MainWindow.Lang. A
            // missing key leaves the default in place even though tmpStr is reset.
            if (MainWindow.Lang.TryGetValue("9910", out tmpStr)) { s1 = tmpStr; } // Date
            MainWindow.Lang.TryGetValue("9909", out tmpStr); // Type
            if (MainWindow.Lang.TryGetValue("9900", out tmpStr)) { s2 = tmpStr; } // Name
            if (MainWindow.Lang.TryGetValue("9903", out tmpStr)) { s3 = tmpStr; } // Category
            if (MainWindow.Lang.TryGetValue("9904", out tmpStr)) { s4 = tmpStr; }  // SubCategory
            if (MainWindow.Lang.TryGetValue("9902", out tmpStr)) { s5 = tmpStr; } // Income
            if (MainWindow.Lang.TryGetValue("9901", out tmpStr)) { s6 = tmpStr; } // Expense
            if (MainWindow.Lang.TryGetValue("9905", out tmpStr)) { s7 = tmpStr; } // Account
            if (MainWindow.Lang.TryGetValue("9926", out tmpStr)) { s8 = tmpStr; } // Payee
            if (MainWindow.Lang.TryGetValue("9907", out tmpStr)) { s9 = tmpStr; } // Note
            MainWindow.Lang.TryGetValue("2502", out tmpStr); // AttFiles
            MainWindow.Lang.TryGetValue("2520", out tmpStr); // Linked
            if (MainWindow.Lang.TryGetValue("1403", out tmpStr)) { s10 = tmpStr; }
            if (MainWindow.Lang.TryGetValue("1233", out tmpStr)) { s11 = tmpStr; }
            if (MainWindow.Lang.TryGetValue("1234", out tmpStr)) { s12 = tmpStr; }
            if (MainWindow.Lang.TryGetValue("2339", out tmpStr)) { s13 = tmpStr; }
            if (MainWindow.Lang.TryGetValue("0400", out tmpStr)) { s14 = tmpStr; }

            #endregion Поставяне на текстовете на съответния език

            #region Създаване и изчистване на колоните

            GridView gridTrans = new GridView();
            gridTrans.AllowsColumnReorder = true;

            // This column has no binding; its cells come from the template attached later when the
            // header equals "#".
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = "#", Width = Double.NaN});
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Date"), Header = s1, Width = Double.NaN });
            if (RecTransListWinType == 0 || RecTransListWinType == 1 || RecTransListWinType == 2)
            {
                // Width is taken from the window's MinWidth property, not from the column content.
                gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("TypeofTrans"), Header = "", Width = MinWidth });
            }
            if (RecTransListWinType == 3)
            {
                gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("TypeofTrans"), Header = "", Width = Double.NaN });
            }
            // Added in every mode, after the mode-specific TypeofTrans column.
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("TypeofTrans"), Header = "", Width = MinWidth });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Name"), Header = s2, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Category"), Header = s3, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Subcategory"), Header = s4, Width = Double.NaN });
            // The Income and Expense columns have no DisplayMemberBinding. The loop below finds
            // them by comparing headers with the Income and Expense texts from the same Lang keys,
            // then gives them cell templates.
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = s5, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = s6, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Account"), Header = s7, Width = Double.NaN });
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Payee"), Header = s8, Width = Double.NaN }); // Payee
            // Vo and Cal show the texts chosen per row from the flag characters in StrforBool.
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Vo"), Header = s13, Width = Double.NaN});
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Cal"), Header = s14, Width = Double.NaN});
            gridTrans.Columns.Add(new GridViewColumn() { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Note"), Header = s9, Width = Double.NaN }); // Note

            lstvTrans.View = gridTrans;
            #endregion Създаване и изчистване на колоните

            #region Поставяне на текста на съответния език

            if (MainWindow.Lang.TryGetValue("0434", out tmpStr)) { WinTitle.Text = tmpStr; } // Списък на транзакции
            if (MainWindow.Lang.TryGetValue("0102", out tmpStr)) { tblockOKBtn.Text = tmpStr; } //OK
            if (MainWindow.Lang.TryGetValue("0109", out tmpStr)) { tblockDelBtn.Text = tmpStr; } //Delete
            if (MainWindow.Lang.TryGetValue("0110", out tmpStr)) { tblockTransferBtn.Text = tmpStr; } //Transfer
            if (MainWindow.Lang.TryGetValue("0104", out tmpStr)) { tblockCancelBtn.Text = tmpStr; } //Cancel
            // The count and both totals cover the whole collection. An empty list shows 0 and zero
            // amounts, for example "0.00 " with two decimals.
            if (MainWindow.Lang.TryGetValue("2413", out tmpStr)) { tblockTransCount.Text = tmpStr + ": " + ListTransactions.Count(); } // Брой транзакции
            // Totals split by IE: transactions with IE 0 are summed as income and IE 1 as expense.
            // Any other IE value is left out of both.
            if (MainWindow.Lang.TryGetValue("2414", out tmpStr)) { tblockIncomeAmount.Text = tmpStr + ": " + StringToCurrency(ListTransactions.Where(trans => trans.IE == 0).Select(trans => trans.Price).Sum()); }
            if (MainWindow.Lang.TryGetValue("2415", out tmpStr)) { tblockExpenseAmount.Text = tmpStr + ": " + StringToCurrency(ListTransactions.Where(trans => trans.IE == 1).Select(trans => trans.Price).Sum()); }
            #endregion Поставяне на текста на съответния език

            IEnumerable<Transact> ResultSet1 = MainWindow.Transactions.OrderBy(Transact => Transact.Date);
            // Items is filled directly below, so it is emptied first to start from no rows.
            lstvTrans.Items.Clear();
            // The Income and Expense texts must equal the headers s5 and s6 for the template
            // matching in the column loop to find those columns.
            string txtIncome = "Income";
            string txtExpense = "Expense";
            // Texts for the flag columns; the names are used as they stand. txtNo is shown when
            // flag 0 is set and txtYes when it is not.
            string txtNo = "On";
            string txtYes = "Off";
            string txtPublic = "Show";
            string txtPrivate = "Hide";

            if (MainWindow.Lang.TryGetValue("9902", out tmpStr)) { txtIncome = tmpStr; } // Income
            if (MainWindow.Lang.TryGetValue("9901", out tmpStr)) { txtExpense = tmpStr; } // Expense

            MainWindow.Lang.TryGetValue("0434", out tmpStr); // Назначени транзакции

            if (MainWindow.Lang.TryGetValue("2346", out tmpStr)) { txtNo = tmpStr; } // No
            if (MainWindow.Lang.TryGetValue("2347", out tmpStr)) { txtYes = tmpStr; } // Yes
            if (MainWindow.Lang.TryGetValue("2345", out tmpStr)) { txtPublic = tmpStr; } // Public
            if (MainWindow.Lang.TryGetValue("2344", out tmpStr)) { txtPrivate = tmpStr; } // Private

            foreach (GridViewColumn column in ((GridView)lstvTrans.View).Columns)
            {
                if (column.Header == "#")
                {
                    column.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccNo");
                }
                else if (column.Header == txtIncome)
                {
                    column.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceI");
                }
                else if (column.Header == txtExpense)
                {
                    column.CellTemplate = (DataTemplate)FindResource("RightAlignTemplate_DelAccPriceE");
                }
                else
                {
                    // For auto-sized columns, setting the current ActualWidth and then NaN again
                    // makes WPF measure the column again, so it fits the rows added afterwards.
                    if (Double.IsNaN(column.Width))
                    {
                        column.Width = column.ActualWidth;
                    }
                    column.Width = Double.NaN;
                }
            }

            // k numbers rows from 1 in collection order and is passed as numb.
            int k = 0;
            string az3 = "";
            string az4 = "";
            string az5 = "";
            string az6 = "";

            foreach (Transact Trans in ListTransactions)
            {
                k++;

                // az3 and az4 hold the counts of attached files and links, or "-" when the list is
                // null or empty. They travel in each row as AttF and Link.
                az3 = "-";
                if (Trans.AttachedFiles != null) { if (Trans.AttachedFiles.Count == 0) { az3 = "-"; } else { az3 = Trans.AttachedFiles.Count.ToString(); } }

                az4 = "-";
                if (Trans.Links != null) { if (Trans.Links.Count == 0) { az4 = "-"; } else { az4 = Trans.Links.Count.ToString(); } }

                // StrforBool holds flag characters by position. Position 0 picks the Vo text and
                // position 1 picks the Cal text. Example: "10" gives txtNo and txtPublic.
                if (StringToBool(Trans.StrforBool, 0) == true) { az5 = txtNo; } else { az5 = txtYes; }
                if (StringToBool(Trans.StrforBool, 1) == false) { az6 = txtPublic; } else { az6 = txtPrivate; }

                // Income rows carry the amount in Income and expense rows in Price. A transaction
                // with another IE value gets no row, but k has already been incremented, so the
                // numbering skips it.
                if (Trans.IE == 0)
                {
                    // Anonymous objects are used as rows, so the bindings and templates resolve
                    // properties such as numb, Income and Price by name. TypeofTrans and Category
                    // both get the category name tagged by AddTransferToList.
                    lstvTrans.Items.Add(new { numb = k, Date = Trans.Date.ToShortDateString(), Name = Trans.Name, TypeofTrans = AddTransferToList(Trans.Category, Trans.IE), Category = AddTransferToList(Trans.Category, Trans.IE), Subcategory = Trans.SubCategory, Income = StringToCurrency(Trans.Price), Account = Trans.Account, Payee = Trans.Payee, AttF = az3, Link = az4, Note = Trans.Note.Replace("\r\n", "").Trim(), Vo = az5, Cal = az6 });
                }
                if (Trans.IE == 1)
                {
                    lstvTrans.Items.Add(new { numb = k, Date = Trans.Date.ToShortDateString(), Name = Trans.Name, TypeofTrans = AddTransferToList(Trans.Category, Trans.IE), Category = AddTransferToList(Trans.Category, Trans.IE), Subcategory = Trans.SubCategory, Price = StringToCurrency(Trans.Price), Account = Trans.Account, Payee = Trans.Payee, AttF = az3, Link = az4, Note = Trans.Note.Replace("\r\n", "").Trim(), Vo = az5, Cal = az6 });
                }
            }

            // Only one of these blocks runs, because each tests a different value. The title set
            // here replaces the one set from key 0434 above.
            if (RecTransListWinType == 0)
            {
                btnOk.Visibility = System.Windows.Visibility.Visible;
                btnDel.Visibility = System.Windows.Visibility.Collapsed;
                btnTransfer.Visibility = System.Windows.Visibility.Collapsed;
                btnCancel.Visibility = System.Windows.Visibility.Collapsed;

                WinTitle.Text = s10;
            }

            if (RecTransListWinType == 1)
            {
                btnOk.Visibility = System.Windows.Visibility.Collapsed;
                btnDel.Visibility = System.Windows.Visibility.Visible;
                btnTransfer.Visibility = System.Windows.Visibility.Collapsed;
                btnCancel.Visibility = System.Windows.Visibility.Visible;

                WinTitle.Text = s11;
            }

            if (RecTransListWinType == 2)
            {
                btnOk.Visibility = System.Windows.Visibility.Collapsed;
                btnDel.Visibility = System.Windows.Visibility.Collapsed;
                btnTransfer.Visibility = System.Windows.Visibility.Visible;
                btnCancel.Visibility = System.Windows.Visibility.Visible;

                WinTitle.Text = s12;
            }

            if (RecTransListWinType == 3)
            {
                btnOk.Visibility = System.Windows.Visibility.Visible;
                btnDel.Visibility = System.Windows.Visibility.Collapsed;
                btnTransfer.Visibility = System.Windows.Visibility.Collapsed;
                btnCancel.Visibility = System.Windows.Visibility.Collapsed;

                WinTitle.Text = s10;
            }
            // Focus goes to the list so the keyboard works in it right after opening.
            lstvTrans.Focus();
        }

        /// <summary>
        /// Formats an amount using the first entry in MainWindow.Currencies. Dec from 0 to 4
        /// selects the number of decimals, with group separators from the current culture. Example:
        /// 1234.5 with Dec 2 and the code shown gives "1,234.50 EUR" under an English culture.
        /// Without the code the text ends in a space. A Dec outside 0 to 4 matches no case and
        /// returns an empty string.
        /// </summary>
        private string StringToCurrency(decimal sum)
        {
            string temp = "";
            string CodeIfShow = "";
            if (MainWindow.ShowCurrencyCode == true)
            {
                CodeIfShow = MainWindow.Currencies[0].Code;
            }

            switch (MainWindow.Currencies[0].Dec)
            {
                case 0:
                    temp = sum.ToString("#,##0") + " " + CodeIfShow;
                    break;
                case 1:
                    temp = sum.ToString("#,##0.0") + " " + CodeIfShow;
                    break;
                case 2:
                    temp = sum.ToString("#,##0.00") + " " + CodeIfShow;
                    break;
                case 3:
                    temp = sum.ToString("#,##0.000") + " " + CodeIfShow;
                    break;
                case 4:
                    temp = sum.ToString("#,##0.0000") + " " + CodeIfShow;
                    break;
            }
            return temp;
        }

        /// <summary>
        /// Returns the category name with " (Transfer)" appended when some category in
        /// MainWindow.TransCategories has the same name, the same type and a Number above 10000.
        /// Example: "Savings" with type 1 and Number 10005 gives "Savings (Transfer)". Otherwise
        /// the name is returned unchanged. Several matches still append the suffix only once,
        /// because each match rebuilds it from originalName.
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType)
        {
            // В тази процедура към името на категорията се добавя информация, че съответната е трансфер, което е по-лесно
            // за разбиране от страна на потребителя
            string export = "";

            export = originalName;
            foreach (TransCat TransCategories in MainWindow.TransCategories)
            {
                if (TransCategories.Name == originalName && TransCategories.CategoryType == categoryType && TransCategories.Number > 10000)
                {
                    export = originalName + " (Transfer)";
                }
            }
            return export;
        }

        //запаметяване на размерите на прозореца
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Only the normal state is saved, so a maximized or minimized size is never stored.
            // Any earlier entries for the two keys are removed before the new values are added.
            if (this.WindowState == WindowState.Normal)
            {
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
            }
        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e) // Местене  на прозореца
        {
            // Lets the borderless window be moved by dragging.
            this.DragMove();
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Every button closes the window first and then records its code in WinAnswer.
            Close();
            WinAnswer = 1;
        }

        private void btnDel_Click(object sender, RoutedEventArgs e)
        {
            Close();
            WinAnswer = 2;
        }

        private void btnTransfer_Click(object sender, RoutedEventArgs e)
        {
            Close();
            WinAnswer = 3;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
            WinAnswer = 4;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
 
            // SystemKey carries the key while Alt is held, so this reacts to Alt+minus. It shrinks
            // the window by a factor of 1.1, for example from 880 by 660 to 800 by 600. No
            // matching key is handled here for enlarging.
            if (e.SystemKey == Key.OemMinus)
            {
                this.Width = this.ActualWidth / 1.1;
                this.Height = this.ActualHeight / 1.1;
            }

        }

        /// <summary>
        /// Returns true only when s1 has a character at pos and that character is '1'. A string
        /// that is too short, or any other character, gives false. Example: for "10", pos 0 is true
        /// and pos 1 and 2 are false.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool result = false;
            if (s1.Length > pos)
            {
                if (s1[pos] == '1')
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
