using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace obbevan
{
	/// <summary>
	/// Payee manager: the list of MainWindow.Payees with a details form to add, edit and delete.
	/// </summary>
	public partial class PayeeWinC : Window
	{
		public PayeeWinC()
		{
			this.InitializeComponent();
		}
		private bool isDelPayinTransList = false;
		private bool findInData = false;
		/// <summary>
		/// Set by the DelTransListByPayeeC dialog: deletePayee 1 confirms the delete, and
		/// transferPayee names the payee that takes over the transactions, or is empty when they
		/// are deleted with the payee.
		/// </summary>
		public static string transferPayee = "";
		public static byte deletePayee = 0;
		public string WinName = "PayeeWinC";
		/// <summary>
		/// The caller sets it to open the window on that payee; it holds the payee selected when
		/// the window closes.
		/// </summary>
		public string selectedPayee = "";

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.SetLanguageText();
			this.LoadPayeesToList();
			string callerPayee = selectedPayee;
			int selpayee = -1;
			int nn = -1;
			foreach (var pay in MainWindow.Payees)
			{
				nn++;
				if (pay.Description == selectedPayee)
				{
					selpayee = nn;
					break;
				}
			}
			lviewPayees.SelectedIndex = selpayee;
			if (lviewPayees.SelectedIndex == -1 && MainWindow.Payees.Count > 0)
			{
				lviewPayees.SelectedIndex = 0;
				// Showing the first payee is not a choice, so the caller's payee stays.
				selectedPayee = callerPayee;
			}
			if (lviewPayees.SelectedIndex == -1)
			{
				this.gridPayDetails.IsEnabled = false;
			}
			this.btnSave.IsEnabled = false;
		}

		private void SetLanguageText()
		{
			string isName = "Name";
			string isWeb = "Web";
			string isEmail = "E-mail";
			string isAddress = "Address";
			string isPhone = "Phone";
			string isNote = "Notes";

			string t_winText1 = "";
			if (MainWindow.Lang.TryGetValue("9900", out t_winText1))
			{
				isName = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0951", out t_winText1))
			{
				isWeb = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0952", out t_winText1))
			{
				isEmail = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0953", out t_winText1))
			{
				isAddress = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0954", out t_winText1))
			{
				isPhone = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("9907", out t_winText1))
			{
				isNote = t_winText1;
			}
			GridView ta = new GridView();
			ta.AllowsColumnReorder = true;
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Name"), Header = isName, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Web"), Header = isWeb, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Email"), Header = isEmail, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Address"), Header = isAddress, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Phone"), Header = isPhone, Width = Double.NaN });
			ta.Columns.Add(new GridViewColumn { HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"), DisplayMemberBinding = new Binding("Note"), Header = isNote, Width = Double.NaN });
			lviewPayees.View = ta;

			this.tblockName.Text = isName;
			this.tblockWeb.Text = isWeb;
			this.tblockEmail.Text = isEmail;
			this.tblockAddress.Text = isAddress;
			this.tblockPhone.Text = isPhone;
			this.tblockNotes.Text = isNote;
			if (MainWindow.Lang.TryGetValue("0270", out t_winText1))
			{
				this.tblockPayWinTitle.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0950", out t_winText1))
			{
				this.tblockPayList.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0955", out t_winText1))
			{
				this.tblockAddNewPayBtn.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0956", out t_winText1))
			{
				this.tblockDelPayBtn.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0957", out t_winText1))
			{
				this.tblockPaydetails.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("0909", out t_winText1))
			{
				this.tblockSavePayBtn.Text = t_winText1;
			}
		}

		/// <summary>
		/// Row order equals MainWindow.Payees order, so SelectedIndex is an index into
		/// MainWindow.Payees.
		/// </summary>
		private void LoadPayeesToList()
		{
			this.lviewPayees.Items.Clear();
			foreach (GridViewColumn d in ((GridView)this.lviewPayees.View).Columns)
			{
				// Setting a concrete width first and then NaN makes the auto width measure again
				// for the new rows.
				if (Double.IsNaN(d.Width))
				{
					d.Width = d.ActualWidth;
				}
				d.Width = Double.NaN;
			}
			foreach (var pay in MainWindow.Payees)
			{
				lviewPayees.Items.Add(new { Name = pay.Description, Web = pay.Web, Email = pay.Email, Address = pay.Address, Phone = pay.Phone, Note = pay.Note.Replace("\r\n", "").Trim() });
			}
		}

		private void btnAddNewPay_Click(object sender, RoutedEventArgs e)
		{
			// Clearing the list drops the selection, and no selection means the form saves a new
			// payee.
			this.LoadPayeesToList();
			this.gridPayDetails.IsEnabled = true;
			this.tboxName.Text = "";
			this.tboxWeb.Text = "";
			this.tboxEmail.Text = "";
			this.tboxAddress.Text = "";
			this.tboxPhone.Text = "";
			this.tboxNote.Text = "";
			this.tboxName.Focus();
			this.btnSave.IsEnabled = true;
		}

		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			string t_Payee1 = "The payee is already exist.";
			string t_Payee2 = "Warning";
			string t_Payee3 = "Please fill the 'Name' field.";

			string t_isPayee = "";
			if (MainWindow.Lang.TryGetValue("0958", out t_isPayee))
			{
				t_Payee1 = t_isPayee;
			}
			if (MainWindow.Lang.TryGetValue("9800", out t_isPayee))
			{
				t_Payee2 = t_isPayee;
			}
			if (MainWindow.Lang.TryGetValue("0959", out t_isPayee))
			{
				t_Payee3 = t_isPayee;
			}
			string temppayname = this.tboxName.Text;
			if (!String.IsNullOrWhiteSpace(this.tboxName.Text))
			{
				// The edited payee's own row is skipped, so saving it under its own name is not a
				// duplicate.
				this.findInData = false;
				for (int n = 0; n < MainWindow.Payees.Count; n++)
				{
					if (n != lviewPayees.SelectedIndex && MainWindow.Payees[n].Description == this.tboxName.Text)
					{
						this.findInData = true;
						break;
					}
				}
				if (this.findInData)
				{
					Microsoft.Windows.Controls.MessageBox.Show(t_Payee1, t_Payee2, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
				else
				{
					this.SavePayee();
					this.LoadPayeesToList();
					// Sorting may have moved the payee, so it is found again by name.
					int selectedindex = -1;
					int nn = -1;
					foreach (var pay in MainWindow.Payees)
					{
						nn++;
						if (pay.Description == temppayname)
						{
							selectedindex = nn;
							break;
						}
					}
					lviewPayees.SelectedIndex = selectedindex;
				}
			}
			else
			{
				Microsoft.Windows.Controls.MessageBox.Show(t_Payee3, t_Payee2, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		private void SavePayee()
		{
			if (this.lviewPayees.SelectedIndex != -1)
			{
				Payee oldPayee = MainWindow.Payees[this.lviewPayees.SelectedIndex];
				// Transactions and recurrences name their payee by text, so a rename is carried to
				// each of them. They are replaced in place rather than changed, because the undo
				// copies share the objects.
				if (this.tboxName.Text != oldPayee.Description)
				{
					Transact item;
					for (int t = 0; t < MainWindow.Transactions.Count; t++)
					{
						if (MainWindow.Transactions[t].Payee == oldPayee.Description)
						{
							item = MainWindow.Transactions[t];
							MainWindow.Transactions.RemoveAt(t);
							MainWindow.Transactions.Insert(t, new Transact(item.IE, item.Name, item.Price, item.Date, item.Category, item.SubCategory, item.Account, item.Note, item.RTransNo, item.Remind, this.tboxName.Text, item.Spender, item.StrforBool, item.Tag1, item.Tag2, item.Tag3, item.AttachedFiles, item.Links));
						}
					}
					Recurrence itmRec;
					for (int t = 0; t < MainWindow.Recurrences.Count; t++)
					{
						if (MainWindow.Recurrences[t].BTrans.Payee == oldPayee.Description)
						{
							itmRec = MainWindow.Recurrences[t];
							MainWindow.Recurrences.RemoveAt(t);
							MainWindow.Recurrences.Insert(t, new Recurrence(itmRec.No, itmRec.SDate, itmRec.EDate, itmRec.AllOccurrences, itmRec.Occurrences, itmRec.RPattern, itmRec.TPattern, itmRec.H, itmRec.K, itmRec.Szer, itmRec.C, itmRec.P, itmRec.Szom, itmRec.V, itmRec.No2, itmRec.Day, itmRec.Month, new Transact(itmRec.BTrans.IE, itmRec.BTrans.Name, itmRec.BTrans.Price, itmRec.BTrans.Date, itmRec.BTrans.Category, itmRec.BTrans.SubCategory, itmRec.BTrans.Account, itmRec.BTrans.Note, itmRec.BTrans.RTransNo, itmRec.BTrans.Remind, this.tboxName.Text, itmRec.BTrans.Spender, itmRec.BTrans.StrforBool, itmRec.BTrans.Tag1, itmRec.BTrans.Tag2, itmRec.BTrans.Tag3, itmRec.BTrans.AttachedFiles, itmRec.BTrans.Links)));
						}
					}
				}
				MainWindow.Payees.RemoveAt(this.lviewPayees.SelectedIndex);
				MainWindow.Payees.Insert(this.lviewPayees.SelectedIndex, new Payee(oldPayee.Number, this.tboxName.Text, this.tboxWeb.Text, this.tboxEmail.Text, this.tboxAddress.Text, this.tboxPhone.Text, this.tboxNote.Text, oldPayee.StrforBool, oldPayee.AttachedFiles, oldPayee.Links));
			}
			else
			{
				MainWindow.Payees.Add(new Payee(this.NextFreePayeeNumber(), this.tboxName.Text, this.tboxWeb.Text, this.tboxEmail.Text, this.tboxAddress.Text, this.tboxPhone.Text, this.tboxNote.Text, "", new ObservableCollection<AttachedFile>(), new ObservableCollection<Links>()));
			}
			MainWindow.NeedDocumentSave = true;
			MainWindow.needUpdate = true;
			MainWindow.IsPayChange = true;
			this.SortingPayees();
		}

		private void lviewPayees_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.lviewPayees.SelectedIndex != -1)
			{
				this.gridPayDetails.IsEnabled = true;
				this.selectedPayee = MainWindow.Payees[this.lviewPayees.SelectedIndex].Description;
				this.tboxName.Text = MainWindow.Payees[this.lviewPayees.SelectedIndex].Description;
				this.tboxWeb.Text = MainWindow.Payees[this.lviewPayees.SelectedIndex].Web;
				this.tboxEmail.Text = MainWindow.Payees[this.lviewPayees.SelectedIndex].Email;
				this.tboxAddress.Text = MainWindow.Payees[this.lviewPayees.SelectedIndex].Address;
				this.tboxPhone.Text = MainWindow.Payees[this.lviewPayees.SelectedIndex].Phone;
				this.tboxNote.Text = MainWindow.Payees[this.lviewPayees.SelectedIndex].Note;
			}
			// Filling the fields fires their change handlers, which enable Save; it stays off
			// until the user edits.
			this.btnSave.IsEnabled = false;
		}

		private void tbox_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.btnSave.IsEnabled = true;
		}

		private void btnDelAcc_Click(object sender, RoutedEventArgs e)
		{
			int o = this.lviewPayees.SelectedIndex;
			this.isDelPayinTransList = false;
			deletePayee = 0;
			if (this.lviewPayees.SelectedIndex != -1)
			{
				foreach (var itr in MainWindow.Transactions)
				{
					if (itr.Payee == MainWindow.Payees[this.lviewPayees.SelectedIndex].Description)
					{
						this.isDelPayinTransList = true;
						break;
					}
				}
				if (this.isDelPayinTransList)
				{
					this.PurgeTranslistbyDelPay();
					MainWindow.NeedDocumentSave = true;
				}
				// A payee without transactions is removed without asking; otherwise only when the
				// dialog confirmed.
				if (deletePayee == 1 || this.isDelPayinTransList == false)
				{
					MainWindow.Payees.RemoveAt(this.lviewPayees.SelectedIndex);
					MainWindow.NeedDocumentSave = true;
					MainWindow.needUpdate = true;
					MainWindow.IsPayChange = true;
				}
			}
			this.LoadPayeesToList();
			// Keeps the cursor on the same row, or on the previous row when the last one was
			// deleted.
			if (this.lviewPayees.Items.Count > o)
			{
				this.lviewPayees.SelectedIndex = o;
			}
			else
			{
				this.lviewPayees.SelectedIndex = (o - 1);
			}
			if (this.lviewPayees.SelectedIndex == -1)
			{
				this.selectedPayee = "";
				this.gridPayDetails.IsEnabled = false;
			}
		}

		/// <summary>
		/// Lets the user move the payee's transactions to another payee or delete them, then
		/// rebuilds the transaction and recurrence lists the same way the account delete does.
		/// </summary>
		private void PurgeTranslistbyDelPay()
		{
			DelTransListByPayeeC winobj = new DelTransListByPayeeC();
			double dlgWidth = 0;
			if (MainWindow.winSizes.TryGetValue(winobj.WinName + "W", out dlgWidth))
			{
				winobj.Width = dlgWidth;
			}
			if (MainWindow.winSizes.TryGetValue(winobj.WinName + "H", out dlgWidth))
			{
				winobj.Height = dlgWidth;
			}
			string delPayee = MainWindow.Payees[this.lviewPayees.SelectedIndex].Description;
			winobj.delPayee = delPayee;
			winobj.Owner = this;
			winobj.ShowDialog();
			if (deletePayee == 1)
			{
				ObservableCollection<Transact> list1 = new ObservableCollection<Transact>();
				ObservableCollection<Recurrence> list2 = new ObservableCollection<Recurrence>();
				foreach (var i in MainWindow.Transactions)
				{
					if (i.Payee != delPayee)
					{
						list1.Add(i);
					}
					else if (transferPayee != "")
					{
						list1.Add(new Transact(i.IE, i.Name, i.Price, i.Date, i.Category, i.SubCategory, i.Account, i.Note, i.RTransNo, i.Remind, transferPayee, i.Spender, i.StrforBool, i.Tag1, i.Tag2, i.Tag3, i.AttachedFiles, i.Links));
					}
				}
				foreach (var i in MainWindow.Recurrences)
				{
					if (i.BTrans.Payee != delPayee)
					{
						list2.Add(i);
					}
					else if (transferPayee != "")
					{
						list2.Add(new Recurrence(i.No, i.SDate, i.EDate, i.AllOccurrences, i.Occurrences, i.RPattern, i.TPattern, i.H, i.K, i.Szer, i.C, i.P, i.Szom, i.V, i.No2, i.Day, i.Month, new Transact(i.BTrans.IE, i.BTrans.Name, i.BTrans.Price, i.BTrans.Date, i.BTrans.Category, i.BTrans.SubCategory, i.BTrans.Account, i.BTrans.Note, i.BTrans.RTransNo, i.BTrans.Remind, transferPayee, i.BTrans.Spender, i.BTrans.StrforBool, i.BTrans.Tag1, i.BTrans.Tag2, i.BTrans.Tag3, i.BTrans.AttachedFiles, i.BTrans.Links)));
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
				foreach (Recurrence i in MainWindow.Recurrences)
				{
					DocProcessing.AddRecurrenceToTrans(i.No, true);
				}
			}
		}

		/// <summary>
		/// Lowest number no payee uses. 99999 is never reached; it marks the end of the payee list
		/// in the document file.
		/// </summary>
		public int NextFreePayeeNumber()
		{
			int FreePayee = -1;
			bool FoundFreePay = true;
			for (int a = 0; a < 10000; a++)
			{
				FoundFreePay = true;
				foreach (var ii in MainWindow.Payees)
				{
					if (ii.Number == a)
					{
						FoundFreePay = false;
						break;
					}
				}
				if (FoundFreePay)
				{
					FreePayee = a;
					break;
				}
			}
			return FreePayee;
		}

		private void SortingPayees()
		{
			ObservableCollection<Payee> ba = new ObservableCollection<Payee>();
			// Copied first, because the query is lazy and Payees is cleared before it runs.
			foreach (Payee owl in MainWindow.Payees)
			{
				ba.Add(owl);
			}
			IEnumerable<Payee> query = from x in ba orderby x.Description select x;
			MainWindow.Payees.Clear();
			foreach (Payee c in query)
			{
				MainWindow.Payees.Add(c);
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

		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Alt+minus shrinks the window by a factor of 1.1.
			if (e.SystemKey == Key.OemMinus)
			{
				this.Width = this.ActualWidth / 1.1;
				this.Height = this.ActualHeight / 1.1;
			}
		}
	}
}
