/*
 * Code-behind for a window that lists accounts and edits them: each row shows an account with its
 * initial balance, income and expense totals and transaction count, and the fields below edit the
 * selected account or a new one. Rows are built in the order of MainWindow.Accounts, so the list's
 * SelectedIndex is used directly as an index into that collection; every reload and sort must keep
 * the two aligned. Saving validates the name, then renames the account inside transactions and
 * recurrences and re-sorts the accounts by name. Deleting an account that still has transactions
 * first opens a modal dialog, which reports back through the static deleteAccount and
 * transferAccount fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Windows.Controls;

namespace obbevan
{
	public partial class AccountsWinC : Window
	{
		public AccountsWinC()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// Set by btnDelAcc_Click when at least one transaction still refers to the selected
		/// account; that decides whether the purge dialog is shown.
		/// </summary>
		private bool isDelAccinTransList = false;
		/// <summary>
		/// Result code of the last save attempt: 0 means the account was saved, 1 means the name is
		/// already used by another account, 2 means the name is the reserved "All account".
		/// mmAnother_Click reads it after calling btnSave_Click.
		/// </summary>
		private byte findInData = 0;
		/// <summary>
		/// Static so the purge dialog can set it before it closes; when not empty, it names the
		/// account that receives the deleted account's transactions.
		/// </summary>
		public static string transferAccount = "";
		/// <summary>
		/// Static result of the purge dialog; only the value 1 lets the account and its
		/// transactions be removed.
		/// </summary>
		public static byte deleteAccount = 0;
		/// <summary>
		/// Prefix for the width and height keys stored in MainWindow.winSizes, e.g. "AccountsWinCW"
		/// and "AccountsWinCH".
		/// </summary>
		public string WinName = "AccountsWinC";
		List<string> accList = new List<string>();
		/// <summary>
		/// Name of the account to preselect when the window loads; if no account has this name, the
		/// first row is selected.
		/// </summary>
		public string selectedAccount = "";

		/// <summary>
		/// SetLanguageText must run before LoadAccountsToList, because the list loader casts the
		/// ListView's View to the GridView built there and matches its column headers.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Load Languages                                       
			MainWindow.Attachments_localA.Clear();
			MainWindow.Links_localA.Clear();
			this.SetLanguageText();
			this.LoadAccountsToList();
			this.LoadToAutoComp();
			// DateTime
			this.dpIDate.SelectedDate = DateTime.Today;
			this.dpIDate.DisplayDate = DateTime.Today;
			// A value of 1 starts the week on Monday and 0 on Sunday; any other value leaves the
			// date picker's default.
			if (MainWindow.ReservedProgramIntParam2 == 1)
			{
				this.dpIDate.FirstDayOfWeek = DayOfWeek.Monday;
			}
			if (MainWindow.ReservedProgramIntParam2 == 0)
			{
				this.dpIDate.FirstDayOfWeek = DayOfWeek.Sunday;
			}
			// Load
			if (this.lviewAccounts.Items.Count != 0)
			{
				this.lviewAccounts.SelectedIndex = 0;
			}
			// The first row was selected above only as a fallback; this loop looks up
			// selectedAccount by name and overrides it, and falls back to row 0 when the name is
			// missing and accounts exist.
			this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
			// Filling the detail fields through the selection handlers enables Save, so it is
			// turned off again here until the user edits something.
			this.btnSave.IsEnabled = false;
			int selammount = -1;
			int nn = -1;
			foreach (var acc in MainWindow.Accounts)
			{
				nn++;
				if (acc.Name == selectedAccount)
				{
					selammount = nn;
					break;
				}
			}
			lviewAccounts.SelectedIndex = selammount;
			if (lviewAccounts.SelectedIndex == -1 && MainWindow.Accounts.Count > 0)
			{
				lviewAccounts.SelectedIndex = 0;
			}
			sbtnLinks.Visibility = Visibility.Collapsed;
			sbtnAttachments.Visibility = Visibility.Collapsed;

		}
		/// <summary>
		/// Builds the account list's columns with localized headers. Each English default stays in
		/// place when its key is missing from MainWindow.Lang.
		/// </summary>
		private void SetLanguageText()
		{

			string isName = "Name";
			string isInitialBal = "Initial balance";
			string isInitialDate = "Initial date";
			string isNote = "Notes";
			string isTotalIncome = "Total incomes";
			string isTotalExpense = "Total expenses";
			string isTransactions = "Transactions";

			string t_isName = "";
			string t_isInitialBal = "";
			string t_isInitialDate = "";
			string t_isNote = "";
			string t_isAttachements = "";
			string t_isAccountLink = "";
			string t_isTotalIncome = "";
			string t_isTotalExpense = "";
			string t_isTransactions = "";
			if (MainWindow.Lang.TryGetValue("9900", out t_isName))
			{
				isName = t_isName;
			}
			if (MainWindow.Lang.TryGetValue("0903", out t_isInitialBal))
			{
				isInitialBal = t_isInitialBal;
			}
			if (MainWindow.Lang.TryGetValue("0904", out t_isInitialDate))
			{
				isInitialDate = t_isInitialDate;
			}
			if (MainWindow.Lang.TryGetValue("9907", out t_isNote))
			{
				isNote = t_isNote;
			}
			MainWindow.Lang.TryGetValue("2502", out t_isAttachements);
			MainWindow.Lang.TryGetValue("2520", out t_isAccountLink);
			if (MainWindow.Lang.TryGetValue("2453", out t_isTotalIncome))
			{
				isTotalIncome = t_isTotalIncome;
			}
			if (MainWindow.Lang.TryGetValue("2454", out t_isTotalExpense))
			{
				isTotalExpense = t_isTotalExpense;
			}
			if (MainWindow.Lang.TryGetValue("0434", out t_isTransactions))
			{
				isTransactions = t_isTransactions;
			}
			GridView ta = new GridView();
			ta.AllowsColumnReorder = true;
			// Width NaN makes each column size to its content. Only Name, IDate and Note are bound
			// directly; the balance, total and count columns get their cell templates in
			// LoadAccountsToList, which finds them by header text.
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Name"), Header = isName, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = isInitialBal, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("IDate"), Header = isInitialDate, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = isTotalIncome, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = isTotalExpense, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), Header = isTransactions, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Note"), Header = isNote, Width = Double.NaN });
			lviewAccounts.View = ta;
			string t_winText1 = "";
			if (MainWindow.Lang.TryGetValue("0261", out t_winText1))
			{
				this.tblockAccWinTitle.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0901", out t_winText1))
			{
				this.tblockAccList.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0906", out t_winText1))
			{
				this.tblockAddNewAccBtn.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0907", out t_winText1))
			{
				this.tblockDelAccBtn.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0908", out t_winText1))
			{
				this.tblockAccdetails.Text = t_winText1;
			}

			if (MainWindow.Lang.TryGetValue("9900", out t_winText1))
			{
				this.tblockName.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0903", out t_winText1))
			{
				this.tblockInitialBal.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0905", out t_winText1))
			{
				this.tblockMinimumBal.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0904", out t_winText1))
			{
				this.tblockInitialDate.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("9907", out t_winText1))
			{
				this.tblockNotes.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0909", out t_winText1))
			{
				this.tblockSaveAccBtn.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("1816", out t_winText1))
			{
				this.mmAnother.Header = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("1403", out t_winText1))
			{
				this.cmTransList.Header = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("1403", out t_winText1))
			{
				this.btnList.ToolTip = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("2501", out t_winText1))
			{
				this.miAAdd.Header = t_winText1 + "...";
			}
			if (MainWindow.Lang.TryGetValue("2503", out t_winText1))
			{
				this.miAEdit.Header = t_winText1 + "...";
			}
			if (MainWindow.Lang.TryGetValue("2521", out t_winText1))
			{
				this.miLAdd.Header = t_winText1 + "...";
			}
			if (MainWindow.Lang.TryGetValue("2523", out t_winText1))
			{
				this.miLEdit.Header = t_winText1 + "...";
			}

			if (MainWindow.Lang.TryGetValue("2524", out t_winText1))
			{
				this.sbtnLinks.ToolTip = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("2500", out t_winText1))
			{
				this.sbtnAttachments.ToolTip = t_winText1; ;
			}
		}
		/// <summary>
		/// Feeds the name box's suggestions. The SortedSet gives the names in sorted order and
		/// drops duplicates.
		/// </summary>
		private void LoadToAutoComp()
		{
			accList.Clear();
			foreach (var acc in MainWindow.Accounts)
			{
				accList.Add(acc.Name);
			}

			var mySortedList = new SortedSet<string>(accList);
			this.tboxName.ItemsSource = mySortedList;
		}
		/// <summary>
		/// Rebuilds every row from MainWindow.Accounts and MainWindow.Transactions. The header
		/// texts are resolved again with the same keys and defaults as SetLanguageText, so the
		/// comparisons below find the right columns.
		/// </summary>
		private void LoadAccountsToList()
		{
			// Language
			string t_accListIB = "Initial balance";
			string t_accListITotal = "Total incomes";
			string t_accListETotal = "Total expenses";
			string t_accListTrans = "Transactions";

			string tempStr = "";
			string tempStr2 = "";
			string tempStr3 = "";
			string tempStr4 = "";

			if (MainWindow.Lang.TryGetValue("0903", out tempStr))
			{
				t_accListIB = tempStr;
			}
			if (MainWindow.Lang.TryGetValue("2453", out tempStr2))
			{
				t_accListITotal = tempStr2;
			}
			if (MainWindow.Lang.TryGetValue("2454", out tempStr3))
			{
				t_accListETotal = tempStr3;
			}
			if (MainWindow.Lang.TryGetValue("0434", out tempStr4))
			{
				t_accListTrans = tempStr4;
			}

			string t_AttachNo = "";
			string t_AttachLink = "";
			// Clearing the rows also clears the selection, so the selection handler runs and
			// empties the detail fields' local attachment and link lists.
			this.lviewAccounts.Items.Clear();
			foreach (GridViewColumn d in ((GridView)this.lviewAccounts.View).Columns)
			{
				if (d.Header == t_accListIB)
				{
					d.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_AccIBal");
				}
				else if (d.Header == t_accListITotal)
				{
					d.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_DelAccPriceI");
				}
				else if (d.Header == t_accListETotal)
				{
					d.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_DelAccPriceE");
				}
				else if (d.Header == t_accListTrans)
				{
					d.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_DelAccNo");
				}
				else
				{

					// Setting a fixed width and then NaN again makes an auto-sized text column
					// measure its new content after the reload.
					if (Double.IsNaN(d.Width))
					{
						d.Width = d.ActualWidth;
					}
					d.Width = Double.NaN;
				}
			}
			foreach (var acc in MainWindow.Accounts)
			{
				// Shows "-" when the collection is null or empty, and the item count otherwise.
				t_AttachNo = "-";
				if (acc.AttachedFiles != null)
				{
					if (acc.AttachedFiles.Count == 0)
					{
						t_AttachNo = "-";
					}
					else
					{
						t_AttachNo = acc.AttachedFiles.Count.ToString();
					}
				}
				t_AttachLink = "-";
				if (acc.Links != null)
				{
					if (acc.Links.Count == 0)
					{
						t_AttachLink = "-";
					}
					else
					{
						t_AttachLink = acc.Links.Count.ToString();
					}
				}
				// Each row takes ten strings in this order: name, currency, note with line breaks
				// removed, formatted initial balance, short initial date, sum of transactions with
				// IE 0 (incomes), sum with IE 1 (expenses), transaction count, attachment count
				// and link count. All three figures match transactions on the account name.
				lviewAccounts.Items.Add(new b<string, string, string, string, string, string, string, string, string, string>(acc.Name, acc.Currency, acc.Note.Replace("\r\n", "").Trim(), this.StringToCurrency(acc.IBalance), acc.IDate.ToShortDateString(), this.StringToCurrency(MainWindow.Transactions.Where(trans => trans.Account == acc.Name && trans.IE == 0).Select(trans => trans.Price).Sum()), this.StringToCurrency(MainWindow.Transactions.Where(trans => trans.Account == acc.Name && trans.IE == 1).Select(trans => trans.Price).Sum()), (MainWindow.Transactions.Where(trans => trans.Account == acc.Name).Count()).ToString(), t_AttachNo, t_AttachLink));
			}
		}
		/// <summary>
		/// Formats an amount with thousands separators and the number of decimals given by the
		/// first currency's Dec (0 to 4), using the current culture. Example: 1234.5 with Dec 2 and
		/// the code shown gives "1,234.50 " followed by the code. Any other Dec value returns an
		/// empty string.
		/// </summary>
		string StringToCurrency(decimal sum)
		{
			string strOutput = "";
			string str_curr = "";
			if (MainWindow.ShowCurrencyCode)
			{
				str_curr = MainWindow.Currencies[0].Code;
			}
			switch (MainWindow.Currencies[0].Dec)
			{
				case 0:
					strOutput = sum.ToString("#,##0") + " " + str_curr;
					break;
				case 1:
					strOutput = sum.ToString("#,##0.0") + " " + str_curr;
					break;
				case 2:
					strOutput = sum.ToString("#,##0.00") + " " + str_curr;
					break;
				case 3:
					strOutput = sum.ToString("#,##0.000") + " " + str_curr;
					break;
				case 4:
					strOutput = sum.ToString("#,##0.0000") + " " + str_curr;
					break;
			}
			return strOutput;
		}

		/// <summary>
		/// Prepares the detail fields for a new account. Reloading the list drops the selection, so
		/// a later SaveAccount sees SelectedIndex -1 and adds the account instead of replacing one.
		/// </summary>
		private void btnAddNewAcc_Click(object sender, RoutedEventArgs e)
		{
			LoadAttachments();
			LoadLinks();

			this.LoadAccountsToList();
			this.gridAccDetails.IsEnabled = true;
			this.tboxName.Text = "";
			this.dpIDate.SelectedDate = DateTime.Today;
			this.dpIDate.DisplayDate = DateTime.Today;
			this.tboxIBalance.Text = "0";
			this.tboxMinBalance.Text = "0";
			this.tboxNote.Text = "";
			this.tboxName.Focus();
			this.btnSave.IsEnabled = true;
		}

		/// <summary>
		/// Validates the entered name, then saves and reselects the saved account. Both the name
		/// and the initial balance text must be non-blank, or only a warning is shown.
		/// </summary>
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			string t_Account1 = "The account is already exist.";
			string t_Account2 = "Warning";
			string t_Account3 = "Reserved account name.";
			string t_Account4 = "Please fill the 'Description' and 'Initial Balance' fields.";

			string t_isAccount1 = "";
			string t_isAccount2 = "";
			string t_isAccount3 = "";
			string t_isAccount4 = "";

			if (MainWindow.Lang.TryGetValue("0910", out t_isAccount1))
			{
				t_Account1 = t_isAccount1;
			}
			if (MainWindow.Lang.TryGetValue("9800", out t_isAccount2))
			{
				t_Account2 = t_isAccount2;
			}
			if (MainWindow.Lang.TryGetValue("0911", out t_isAccount3))
			{
				t_Account3 = t_isAccount3;
			}
			if (MainWindow.Lang.TryGetValue("0912", out t_isAccount4))
			{
				t_Account4 = t_isAccount4;
			}
			// Defaults to one past the last row, which is the position a new account would take
			// before sorting.
			int selectedindex = this.lviewAccounts.Items.Count;
			string tempaccname = this.tboxName.Text;
			if (!String.IsNullOrWhiteSpace(this.tboxName.Text) && !String.IsNullOrWhiteSpace(this.tboxIBalance.Text))
			{
				this.findInData = 0;
				// With nothing selected, the name must not match any account. When editing, the
				// selected account is skipped, so keeping its own name is not a duplicate.
				if (lviewAccounts.SelectedIndex == -1)
				{
					foreach (var acc in MainWindow.Accounts)
					{
						if (acc.Name == this.tboxName.Text)
						{
							this.findInData = 1;
							break;
						}
					}
				}
				else
				{
					selectedindex = lviewAccounts.SelectedIndex;
					for (int n = 0; n < MainWindow.Accounts.Count; n++)
					{
						if (n != lviewAccounts.SelectedIndex)
						{
							if (MainWindow.Accounts[n].Name == this.tboxName.Text)
							{
								this.findInData = 1;
								break;
							}
						}
					}
				}
				// The reserved-name check runs last, so it overrides a duplicate result.
				if (this.tboxName.Text == "All account")
				{
					this.findInData = 2;
				}
				switch (this.findInData)
				{
					case 0:
						this.SaveAccount();
						break;
					case 1:
						Microsoft.Windows.Controls.MessageBox.Show(t_Account1, t_Account2, MessageBoxButton.OK, MessageBoxImage.Exclamation);
						break;

					case 2:
						Microsoft.Windows.Controls.MessageBox.Show(t_Account3, t_Account2, MessageBoxButton.OK, MessageBoxImage.Exclamation);
						break;
				}
				// SaveAccount has already sorted the accounts, so the rows loaded here follow the
				// sorted order. The saved account is then found by its name, because sorting may
				// have moved it to a different index.
				if (this.findInData == 0)
				{
					this.LoadAccountsToList();
					if (lviewAccounts.SelectedIndex == -1)
					{
						this.gridAccDetails.IsEnabled = false;
					}
					this.SortingAccounts();
					selectedindex = -1;
					int nn = -1;
					foreach (var acc in MainWindow.Accounts)
					{
						nn++;
						if (acc.Name == tempaccname)
						{
							selectedindex = nn;
							break;
						}
					}
					lviewAccounts.SelectedIndex = selectedindex;
				}
			}
			else
			{
				Microsoft.Windows.Controls.MessageBox.Show(t_Account4, t_Account2, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}
		/// <summary>
		/// Copies the selected account's transactions into the shared static list that the
		/// RecTransList window reads. A row must be selected, or the Accounts indexer fails.
		/// </summary>
		private void TransactionsToListing()
		{
			RecTransList.ListTransactions.Clear();
			foreach (var itr in MainWindow.Transactions)
			{
				if (itr.Account == MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name)
				{
					RecTransList.ListTransactions.Add(itr);
				}
			}
		}
		/// <summary>
		/// Writes the detail fields to MainWindow.Accounts: it replaces the selected account or
		/// adds a new one, and always sorts the accounts by name at the end.
		/// </summary>
		private void SaveAccount()
		{
			// Fresh collections hold copies of the window's local attachment and link lists, so
			// clearing those lists on the next selection does not empty the saved account's lists.
			ObservableCollection<AttachedFile> fileAttached = new ObservableCollection<AttachedFile>();
			ObservableCollection<Links> fileLinked = new ObservableCollection<Links>();
			fileAttached.Clear();
			foreach (var fileA in MainWindow.Attachments_localA)
			{
				fileAttached.Add(fileA);
			}
			fileLinked.Clear();
			foreach (var fileL in MainWindow.Links_localA)
			{
				fileLinked.Add(fileL);
			}

			string t_Account1 = "Incorrect number in 'Initial balance' field";
			string t_Account2 = "Warning";

			string t_isAccount1 = "";
			string t_isAccount2 = "";

			if (MainWindow.Lang.TryGetValue("0913", out t_isAccount1))
			{
				t_Account1 = t_isAccount1;
			}
			if (MainWindow.Lang.TryGetValue("9800", out t_isAccount2))
			{
				t_Account2 = t_isAccount2;
			}
			decimal iBalanceValue = 0;
			decimal minBalanceValue = 0;
			// The minimum balance is optional: when it fails to parse, TryParse leaves it at 0.
			// Only the initial balance must be a valid number.
			Decimal.TryParse(this.tboxMinBalance.Text, out minBalanceValue);
			if (Decimal.TryParse(this.tboxIBalance.Text, out iBalanceValue))
			{
				if (this.lviewAccounts.SelectedIndex != -1)
				{
					// On rename, every transaction and recurring base transaction of the old name
					// is rebuilt with the new name. Each is removed and reinserted at the same
					// index, so the loop counter stays valid.
					if (this.tboxName.Text != MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name)
					{
						Transact item;
						for (int t = 0; t < MainWindow.Transactions.Count; t++)
						{
							if (MainWindow.Transactions[t].Account == MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name)
							{
								item = MainWindow.Transactions[t];
								MainWindow.Transactions.RemoveAt(t);
								MainWindow.Transactions.Insert(t, new Transact(item.IE, item.Name, item.Price, item.Date, item.Category, item.SubCategory, this.tboxName.Text, item.Note, item.RTransNo, item.Remind, item.Payee, item.Spender, item.StrforBool, item.Tag1, item.Tag2, item.Tag3, item.AttachedFiles, item.Links));
								MainWindow.NeedDocumentSave = true;
							}
						}
						Recurrence itmRec;
						for (int t = 0; t < MainWindow.Recurrences.Count; t++)
						{
							if (MainWindow.Recurrences[t].BTrans.Account == MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name)
							{
								itmRec = MainWindow.Recurrences[t];
								MainWindow.Recurrences.RemoveAt(t);
								MainWindow.Recurrences.Insert(t, new Recurrence(itmRec.No, itmRec.SDate, itmRec.EDate, itmRec.AllOccurrences, itmRec.Occurrences, itmRec.RPattern, itmRec.TPattern, itmRec.H, itmRec.K, itmRec.Szer, itmRec.C, itmRec.P, itmRec.Szom, itmRec.V, itmRec.No2, itmRec.Day, itmRec.Month, new Transact(itmRec.BTrans.IE, itmRec.BTrans.Name, itmRec.BTrans.Price, itmRec.BTrans.Date, itmRec.BTrans.Category, itmRec.BTrans.SubCategory, this.tboxName.Text, itmRec.BTrans.Note, itmRec.BTrans.RTransNo, itmRec.BTrans.Remind, itmRec.BTrans.Payee, itmRec.BTrans.Spender, itmRec.BTrans.StrforBool, itmRec.BTrans.Tag1, itmRec.BTrans.Tag2, itmRec.BTrans.Tag3, itmRec.BTrans.AttachedFiles, itmRec.BTrans.Links)));
								MainWindow.NeedDocumentSave = true;
							}
						}
					}
					// Account numbers are stored through Convert.ToByte, so a save only happens
					// while a number below 256 is free; otherwise nothing is stored and no message
					// is shown.
					if (this.NextFreeAccountNumber() < 256)
					{
						MainWindow.Accounts.RemoveAt(this.lviewAccounts.SelectedIndex);
						// NextFreeAccountNumber runs again here after RemoveAt, so the number
						// freed by the replaced account can be reused.
						MainWindow.Accounts.Insert(this.lviewAccounts.SelectedIndex, new Account(Convert.ToByte(this.NextFreeAccountNumber()), this.tboxName.Text, "", this.tboxNote.Text, iBalanceValue, minBalanceValue, Convert.ToDateTime(this.dpIDate.SelectedDate), "", fileAttached, fileLinked));
						MainWindow.NeedDocumentSave = true;
						MainWindow.needUpdate = true;
						MainWindow.IsAccChange = true;
					}
				}
				else
				{
					if (this.NextFreeAccountNumber() < 256)
					{
						MainWindow.Accounts.Add(new Account(Convert.ToByte(this.NextFreeAccountNumber()), this.tboxName.Text, "", this.tboxNote.Text, iBalanceValue, minBalanceValue, Convert.ToDateTime(this.dpIDate.SelectedDate), "", fileAttached, fileLinked));
						MainWindow.NeedDocumentSave = true;
						MainWindow.needUpdate = true;
						MainWindow.IsAccChange = true;
					}
				}
			}
			else
			{
				Microsoft.Windows.Controls.MessageBox.Show(t_Account1, t_Account2, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			this.SortingAccounts();
		}
		/// <summary>
		/// Loads the selected account into the detail fields and copies its attachments and links
		/// into MainWindow's local lists. With no selection, the detail grid is disabled.
		/// </summary>
		private void lviewAccounts_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.btnSave.IsEnabled = false;
			MainWindow.Attachments_localA.Clear();
			MainWindow.Links_localA.Clear();
			if (this.lviewAccounts.SelectedIndex != -1)
			{
				this.gridAccDetails.IsEnabled = true;
				this.tboxName.Text = MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name;
				this.dpIDate.SelectedDate = MainWindow.Accounts[this.lviewAccounts.SelectedIndex].IDate;
				this.tboxIBalance.Text = MainWindow.Accounts[this.lviewAccounts.SelectedIndex].IBalance.ToString();
				this.tboxMinBalance.Text = MainWindow.Accounts[this.lviewAccounts.SelectedIndex].MinBalance.ToString();
				this.tboxNote.Text = MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Note;
				// Fill local attachments list on the formery stored.
				if (MainWindow.Accounts[this.lviewAccounts.SelectedIndex].AttachedFiles != null)
				{
					foreach (var fileAtt in MainWindow.Accounts[this.lviewAccounts.SelectedIndex].AttachedFiles)
					{
						MainWindow.Attachments_localA.Add(fileAtt);
					}
				}
				// Fill local links list on the formery stored.
				if (MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Links != null)
				{
					foreach (var fileL in MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Links)
					{
						MainWindow.Links_localA.Add(fileL);
					}
				}
				this.LoadAttachments();
				this.LoadLinks();
			}
			else
			{
				this.gridAccDetails.IsEnabled = false;
			}
			this.LoadAttachments();
			this.LoadLinks();
			// Setting the fields fires the change handlers that enable Save, so it is disabled
			// again at the end.
			this.btnSave.IsEnabled = false;
		}

		/// <summary>
		/// Deletes the selected account. If any transaction uses it, the purge dialog must confirm
		/// first, and it decides whether those transactions are dropped or moved.
		/// </summary>
		private void btnDelAcc_Click(object sender, RoutedEventArgs e)
		{
			int o = this.lviewAccounts.SelectedIndex;
			this.isDelAccinTransList = false;
			if (this.lviewAccounts.SelectedIndex != -1)
			{
				foreach (var itr in MainWindow.Transactions)
				{
					if (itr.Account == MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name)
					{
						this.isDelAccinTransList = true;
						break;
					}
				}
				if (this.isDelAccinTransList)
				{
					this.PurgeTranslistbyDelAcc();
					MainWindow.NeedDocumentSave = true;
				}
				// deleteAccount is only checked together with isDelAccinTransList: an account with
				// no transactions is removed without a dialog.
				if (deleteAccount == 1 || this.isDelAccinTransList == false)
				{
					MainWindow.Accounts.RemoveAt(this.lviewAccounts.SelectedIndex);
					MainWindow.NeedDocumentSave = true;
					MainWindow.needUpdate = true;
					MainWindow.IsAccChange = true;
				}
			}
			this.LoadAccountsToList();
			// Keeps the same position after a delete, or moves to the previous row when the last
			// row was removed. Example: deleting row 4 of 5 leaves 4 rows, so row 3 is selected.
			if (this.lviewAccounts.Items.Count > o)
			{
				this.lviewAccounts.SelectedIndex = o;
			}
			else
			{
				this.lviewAccounts.SelectedIndex = (o - 1);
			}
		}
		/// <summary>
		/// Opens DelTransListByAccountC as a modal dialog sized from the saved winSizes, then acts
		/// on the static fields it set.
		/// </summary>
		private void PurgeTranslistbyDelAcc()
		{
			DelTransListByAccountC winobj = new DelTransListByAccountC();
			double dlgWidth = 0;
			if (MainWindow.winSizes.TryGetValue(winobj.WinName + "W", out dlgWidth))
			{
				winobj.Width = dlgWidth;
			}
			if (MainWindow.winSizes.TryGetValue(winobj.WinName + "H", out dlgWidth))
			{
				winobj.Height = dlgWidth;
			}
			winobj.delAccount = MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name;
			winobj.Owner = this;
			winobj.ShowDialog();
			if (deleteAccount == 1)
			{
				ObservableCollection<Transact> list1 = new ObservableCollection<Transact>();
				list1.Clear();
				ObservableCollection<Recurrence> list2 = new ObservableCollection<Recurrence>();
				list2.Clear();
				// New lists are built and then copied back, because the source collections are
				// being enumerated. With an empty transferAccount, the account's transactions and
				// recurrences are left out; otherwise they are rebuilt with transferAccount as
				// their account.
				foreach (var i in MainWindow.Transactions)
				{
					if (transferAccount == "")
					{
						if (i.Account != MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name)
						{
							list1.Add(i);
						}
					}
					else
					{
						if (i.Account == MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name)
						{
							list1.Add(new Transact(i.IE, i.Name, i.Price, i.Date, i.Category, i.SubCategory, transferAccount, i.Note, i.RTransNo, i.Remind, i.Payee, i.Spender, i.StrforBool, i.Tag1, i.Tag2, i.Tag3, i.AttachedFiles, i.Links));
						}
						else
						{
							list1.Add(i);
						}
					}
				}
				foreach (var i in MainWindow.Recurrences)
				{
					if (transferAccount == "")
					{
						if (i.BTrans.Account != MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name)
						{
							list2.Add(i);
						}
					}
					else
					{
						if (i.BTrans.Account == MainWindow.Accounts[this.lviewAccounts.SelectedIndex].Name)
						{
							list2.Add(new Recurrence(i.No, i.SDate, i.EDate, i.AllOccurrences, i.Occurrences, i.RPattern, i.TPattern, i.H, i.K, i.Szer, i.C, i.P, i.Szom, i.V, i.No2, i.Day, i.Month, new Transact(i.BTrans.IE, i.BTrans.Name, i.BTrans.Price, i.BTrans.Date, i.BTrans.Category, i.BTrans.SubCategory, transferAccount, i.BTrans.Note, i.BTrans.RTransNo, i.BTrans.Remind, i.BTrans.Payee, i.BTrans.Spender, i.BTrans.StrforBool, i.BTrans.Tag1, i.BTrans.Tag2, i.BTrans.Tag3, i.BTrans.AttachedFiles, i.BTrans.Links)));
						}
						else
						{
							list2.Add(i);
						}
					}
				}
				MainWindow.Transactions.Clear();
				foreach (Transact i in list1)
				{
					MainWindow.Transactions.Add(i);
				}
				MainWindow.Recurrences.Clear();
				foreach (Recurrence i in list2)
				{
					MainWindow.Recurrences.Add(i);
				}
				// DocProcessing.AddRecurrenceToTrans is called with each remaining recurrence's
				// number after the rebuild.
				foreach (Recurrence i in MainWindow.Recurrences)
				{
					DocProcessing.AddRecurrenceToTrans(i.No, true);
					MainWindow.NeedDocumentSave = true;
				}
			}
		}
		/// <summary>
		/// Returns the smallest non-negative number below 10000 that no account uses, or -1 if all
		/// are taken. Example: numbers {0, 1, 3} give 2. Each candidate scans all accounts.
		/// </summary>
		public int NextFreeAccountNumber()
		{
			int FreeAccount = -1;
			bool FoundFreeAcc = true;
			for (int a = 0; a < 10000; a++)
			{
				FoundFreeAcc = true;
				foreach (var ii in MainWindow.Accounts)
				{
					if (Convert.ToInt32(ii.Number) == a)
					{
						FoundFreeAcc = false;
						break;
					}
				}
				if (FoundFreeAcc)
				{
					FreeAccount = a;
					break;
				}
			}
			return FreeAccount;
		}

		/// <summary>
		/// Removes transactions whose RTransNo equals Drec. The collection is only rewritten when
		/// at least one transaction remains, so if every transaction matches, nothing is removed.
		/// </summary>
		private void DelRecurrenceFromTrans(int Drec)
		{
			ObservableCollection<Transact> list = new ObservableCollection<Transact>();
			list.Clear();
			foreach (var i in MainWindow.Transactions)
			{
				if (i.RTransNo != Drec)
				{
					list.Add(i);
				}
			}
			if (list.Count != 0)
			{
				MainWindow.Transactions.Clear();
				foreach (Transact i in list)
				{
					MainWindow.Transactions.Add(i);
				}
			}
		}

		private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}

		/// <summary>
		/// Saves the size only in the normal window state. Each key is removed before Add, because
		/// Dictionary.Add throws on an existing key.
		/// </summary>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (this.WindowState == WindowState.Normal)
			{
				MainWindow.winSizes.Remove(this.WinName + "W");
				MainWindow.winSizes.Remove(this.WinName + "H");
				MainWindow.winSizes.Add(this.WinName + "W", this.ActualWidth);
				MainWindow.winSizes.Add(this.WinName + "H", this.ActualHeight);
			}
		}

		/// <summary>
		/// The Delete key acts like the delete button when rows exist, and the Insert key starts a
		/// new account.
		/// </summary>
		private void lviewAccounts_KeyUp(object sender, KeyEventArgs e)
		{
			if ((e.Key == Key.Delete) && (this.lviewAccounts.Items.Count > 0))
			{
				this.btnDelAcc_Click(this, null);
			}
			if ((e.Key == Key.Insert))
			{
				this.btnAddNewAcc_Click(this, null);
			}
		}

		/// <summary>
		/// Any key press enables Save, and Return saves at once. Escape closes the window only
		/// while IsOpen is false, so the key stays with the open control. The arithmetic operator
		/// keys set IsOpen and seed DisplayText with the current Value.
		/// </summary>
		private void tboxIBalance_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			this.btnSave.IsEnabled = true;
			if ((e.Key == Key.Return))
			{
				this.btnSave_Click(this, null);
			}
			if ((!this.tboxIBalance.IsOpen) && (e.Key == Key.Escape))
			{
				this.Close();
			}
			if (!this.tboxIBalance.IsOpen)
			{
				if ((e.Key == Key.Multiply) || (e.Key == Key.Divide) || (e.Key == Key.Add) || (e.Key == Key.Subtract))
				{
					this.tboxIBalance.IsOpen = true;
					this.tboxIBalance.DisplayText = this.tboxIBalance.Value.ToString();
				}
			}
		}
		private void tboxNote_PreviewKeyDown(object sender, KeyEventArgs e)
		{
		}
		/// <summary>
		/// Rebuilds MainWindow.Accounts in name order. The items are copied into ba first, because
		/// the LINQ query runs lazily; if it read from MainWindow.Accounts, clearing that
		/// collection would leave nothing to add back.
		/// </summary>
		private void SortingAccounts()
		{
			ObservableCollection<Account> ba = new ObservableCollection<Account>();
			ba.Clear();
			foreach (Account owl in MainWindow.Accounts)
			{
				ba.Add(owl);
			}
			IEnumerable<Account> query = from x in ba orderby x.Name select x;
			MainWindow.Accounts.Clear();
			foreach (Account c in query)
			{
				MainWindow.Accounts.Add(c);
			}
		}
		/// <summary>
		/// Fills RecTransList's shared list, then shows that window modally with type 3, sized from
		/// winSizes. It does nothing without a selection.
		/// </summary>
		private void cmTransList_Click(object sender, RoutedEventArgs e)
		{
			if (this.lviewAccounts.SelectedIndex != -1)
			{
				this.TransactionsToListing();
				RecTransList winobj = new RecTransList();
				double dlgWidth = 0;
				if (MainWindow.winSizes.TryGetValue(winobj.WinName + "W", out dlgWidth))
				{
					winobj.Width = dlgWidth;
				}
				if (MainWindow.winSizes.TryGetValue(winobj.WinName + "H", out dlgWidth))
				{
					winobj.Height = dlgWidth;
				}
				winobj.RecTransListWinType = 3;
				winobj.ShowDialog();
			}
		}

		private void lviewAccounts_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			this.cmTransList_Click(this, null);
		}

		/// <summary>
		/// Same key handling as the initial balance box: Return saves, Escape closes unless IsOpen,
		/// and the operator keys set IsOpen and copy Value into DisplayText.
		/// </summary>
		private void tboxMinBalance_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			this.btnSave.IsEnabled = true; ;
			if ((e.Key == Key.Return))
			{
				this.btnSave_Click(this, null);
			}
			if ((!this.tboxMinBalance.IsOpen) && (e.Key == Key.Escape))
			{
				this.Close();
			}
			if (!this.tboxMinBalance.IsOpen)
			{
				if ((e.Key == Key.Multiply) || (e.Key == Key.Divide) || (e.Key == Key.Add) || (e.Key == Key.Subtract))
				{
					this.tboxMinBalance.IsOpen = true;
					this.tboxMinBalance.DisplayText = this.tboxMinBalance.Value.ToString();

				}
			}
		}

		private void miAAdd_Click(object sender, RoutedEventArgs e)
		{
		}
		private void miAEdit_Click(object sender, RoutedEventArgs e)
		{
		}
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

		private void miA11_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA12_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA13_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA14_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA15_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA16_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA17_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA18_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA19_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA20_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA21_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA22_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA23_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA24_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miA25_Click(object sender, RoutedEventArgs e)
		{
		}

		private void sbtnAttachments_Click(object sender, RoutedEventArgs e)
		{

		}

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

		private void miL11_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL12_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL13_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL14_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL15_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL16_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL17_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL18_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL19_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL20_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL21_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL22_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL23_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL24_Click(object sender, RoutedEventArgs e)
		{

		}

		private void miL25_Click(object sender, RoutedEventArgs e)
		{

		}

		private void sbtnLinks_Click(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// This and the handlers below enable Save on any edit; the selection handler resets it
		/// after it fills the fields.
		/// </summary>
		private void tboxName_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.btnSave.IsEnabled = true;
		}

		private void tboxIBalance_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			this.btnSave.IsEnabled = true;
		}

		private void tboxMinBalance_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			this.btnSave.IsEnabled = true;
		}

		private void dpIDate_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			this.btnSave.IsEnabled = true;
		}

		private void dpIDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
		{
			this.btnSave.IsEnabled = true;
		}

		private void tboxMinBalance_PreviewKeyDown_1(object sender, KeyEventArgs e)
		{
			this.btnSave.IsEnabled = true;
		}

		private void tboxNote_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.btnSave.IsEnabled = true;
		}

		/// <summary>
		/// Saves, and only when findInData is 0 clears the fields for another new account. Setting
		/// IsOpen to false on btnSave closes its menu.
		/// </summary>
		private void mmAnother_Click(object sender, RoutedEventArgs e)
		{
			this.btnSave_Click(this, null);
			if (this.findInData == 0)
			{
				this.btnAddNewAcc_Click(this, null);
				this.btnSave.IsOpen = false;
			}
		}

		/// <summary>
		/// Alt+minus reports as SystemKey OemMinus and shrinks the window by a factor of 1.1.
		/// Example: 550 by 440 becomes 500 by 400.
		/// </summary>
		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.SystemKey == Key.OemMinus)
			{
				this.Width = (this.ActualWidth / 1.1);
				this.Height = (this.ActualHeight / 1.1);
			}
		}

		/// <summary>
		/// Editing the name enables Save, and Return saves at once, like the balance boxes.
		/// </summary>
		private void tboxName_PreviewKeyDown_2(object sender, KeyEventArgs e)
		{
			this.btnSave.IsEnabled = true;
			if ((e.Key == Key.Return))
			{
				this.btnSave_Click(this, null);
			}

		}
	}
}
