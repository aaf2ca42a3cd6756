/*
 * Manages income, expense and event categories in one window. The constructor sets each
 * EditCatControlC's CategoryType and wires the header-update handlers, which rebuild a tab header
 * from its base name and a static count. Event categories are plain strings in
 * MainWindow.EventCategories. Add, rename and delete change that list, then EventCategoriesChanged
 * sorts it, flags the document for saving and updating, reloads the list box and reselects a name.
 * Closing in the normal state stores the window size in MainWindow.winSizes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace obbevan
{
	/// <summary>
	/// Category manager: one EditCatControlC per transaction type, plus the event categories.
	/// </summary>
	public partial class EditCatC : Window
	{
		/// <summary>
		/// Prefix of the size keys that Window_Closing stores, WinName + "W" and WinName + "H".
		/// </summary>
		public string WinName = "EditCatC";
		/// <summary>
		/// Tab shown first: 0 income, 1 expense. It is the tab index, so the tab order in the XAML
		/// must stay income, expense.
		/// </summary>
		public int ExpOrIncTab = 0;
		/// <summary>
		/// Number of top-level categories of each type, set by EditCatControlC.LoadCat and shown in
		/// the tab headers.
		/// </summary>
		public static int IncomeTransNumber = 0;
		public static int ExpenseTransNumber = 0;
		/// <summary>
		/// Header text without the count. SetLanguageText may replace it with the localized word,
		/// and the update handlers append the count to it.
		/// </summary>
		private string tabItemIncomeBaseName = "Income";
		private string tabItemExpenseBaseName = "Expense";

		public EditCatC()
		{
			this.InitializeComponent();
			// Every lookup in the editors filters by their type, so it is set before they load.
			this.EditCatControlIncome.CategoryType = 0;
			this.EditCatControlExpense.CategoryType = 1;
			// Subscribed here, before Window_Loaded loads the editors, so any header update raised
			// during loading reaches the tab.
			this.EditCatControlIncome.TabItemUpdateIncomeFromCatControl += this.EditCatControlIncome_TabItemUpdate;
			this.EditCatControlExpense.TabItemUpdateExpenseFromCatControl += this.EditCatControlExpense_TabItemUpdate;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.SetLanguageText();
			// An editor loads only when its tab is shown; both lists are filled here so both
			// headers show their numbers from the start.
			this.EditCatControlIncome.LoadCat();
			this.EditCatControlExpense.LoadCat();
			this.LoadEventCategories();
			// Set last, so the chosen tab opens with its list and header already filled.
			this.tcCategories.SelectedIndex = this.ExpOrIncTab;
		}

		private void SetLanguageText()
		{
			string t_winText1 = "";
			if (MainWindow.Lang.TryGetValue("0262", out t_winText1))
			{
				this.tblockWinTitle.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("9902", out t_winText1))
			{
				this.tabItemIncomeBaseName = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("9901", out t_winText1))
			{
				this.tabItemExpenseBaseName = t_winText1;
			}
			// Headers start without a count; EditCatControlIncome_TabItemUpdate and
			// EditCatControlExpense_TabItemUpdate add it.
			this.tiIncome.Header = this.tabItemIncomeBaseName;
			this.tiExpense.Header = this.tabItemExpenseBaseName;
			if (MainWindow.Lang.TryGetValue("9923", out t_winText1))
			{
				this.tiEvent.Header = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("1004", out t_winText1))
			{
				this.tblockAddEventCatBtn.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("1003", out t_winText1))
			{
				this.tblockRenameEventCatBtn.Text = t_winText1;
			}
			if (MainWindow.Lang.TryGetValue("1005", out t_winText1))
			{
				this.tblockDelEventCatBtn.Text = t_winText1;
			}
		}

		private void EditCatControlIncome_TabItemUpdate(EditCatControlC sender)
		{
			// For example, base name "Income" with IncomeTransNumber 5 gives "Income (5)".
			this.tiIncome.Header = this.tabItemIncomeBaseName + " (" + IncomeTransNumber.ToString() + ")";
		}

		private void EditCatControlExpense_TabItemUpdate(EditCatControlC sender)
		{
			this.tiExpense.Header = this.tabItemExpenseBaseName + " (" + ExpenseTransNumber.ToString() + ")";
		}

		private void LoadEventCategories()
		{
			this.lstbEventCat.Items.Clear();
			foreach (string item in MainWindow.EventCategories)
			{
				this.lstbEventCat.Items.Add(item);
			}
		}

		private void lstbEventCat_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (this.lstbEventCat.SelectedItem != null)
			{
				// Copies the selected name into the text box, where the rename button reads the
				// new name.
				this.txtbEventCat.Text = this.lstbEventCat.SelectedItem.ToString();
			}
		}

		private void btnAddEventCat_Click(object sender, RoutedEventArgs e)
		{
			// English defaults, kept when the language file lacks the ID.
			string t_Cat1 = "This category name is already exists.";
			string t_Cat2 = "Warning";
			string t_Cat3 = "You have to enter a category name.";
			string t_isCat = "";
			if (MainWindow.Lang.TryGetValue("1008", out t_isCat))
			{
				t_Cat1 = t_isCat;
			}
			if (MainWindow.Lang.TryGetValue("9800", out t_isCat))
			{
				t_Cat2 = t_isCat;
			}
			if (MainWindow.Lang.TryGetValue("1009", out t_isCat))
			{
				t_Cat3 = t_isCat;
			}
			// Blank or whitespace-only names are refused. Contains then compares exact,
			// case-sensitive text, so "Food" and "food" can both exist.
			if (String.IsNullOrWhiteSpace(this.txtbEventCat.Text))
			{
				Microsoft.Windows.Controls.MessageBox.Show(t_Cat3, t_Cat2, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			if (MainWindow.EventCategories.Contains(this.txtbEventCat.Text))
			{
				Microsoft.Windows.Controls.MessageBox.Show(t_Cat1, t_Cat2, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			string newName = this.txtbEventCat.Text;
			MainWindow.EventCategories.Add(newName);
			// Passing the new name reselects it after the list is sorted and reloaded.
			this.EventCategoriesChanged(newName);
		}

		/// <summary>
		/// Events name their category by text, so the events of the renamed category follow the
		/// new name. They are replaced rather than changed, because the undo copies share the
		/// Event objects.
		/// </summary>
		private void btnRenameEventCat_Click(object sender, RoutedEventArgs e)
		{
			string t_Cat1 = "This category name is already exists.";
			string t_Cat2 = "Warning";
			string t_Cat3 = "You have to enter a category name.";
			string t_Cat4 = "Please select a category first.";
			string t_isCat = "";
			if (MainWindow.Lang.TryGetValue("1008", out t_isCat))
			{
				t_Cat1 = t_isCat;
			}
			if (MainWindow.Lang.TryGetValue("9800", out t_isCat))
			{
				t_Cat2 = t_isCat;
			}
			if (MainWindow.Lang.TryGetValue("1009", out t_isCat))
			{
				t_Cat3 = t_isCat;
			}
			if (MainWindow.Lang.TryGetValue("1012", out t_isCat))
			{
				t_Cat4 = t_isCat;
			}
			// The selection is checked first, because oldName is taken from it below.
			if (this.lstbEventCat.SelectedItem == null)
			{
				Microsoft.Windows.Controls.MessageBox.Show(t_Cat4, t_Cat2, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			if (String.IsNullOrWhiteSpace(this.txtbEventCat.Text))
			{
				Microsoft.Windows.Controls.MessageBox.Show(t_Cat3, t_Cat2, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			string oldName = this.lstbEventCat.SelectedItem.ToString();
			string newName = this.txtbEventCat.Text;
			// Renaming to the same name returns without a message and without flagging a save.
			if (newName == oldName)
			{
				return;
			}
			if (MainWindow.EventCategories.Contains(newName))
			{
				Microsoft.Windows.Controls.MessageBox.Show(t_Cat1, t_Cat2, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			// The name keeps its position here; EventCategoriesChanged re-sorts the list
			// afterwards.
			MainWindow.EventCategories[MainWindow.EventCategories.IndexOf(oldName)] = newName;
			Event ev;
			// Each matching event is removed and a new one inserted at the same index, so t still
			// points at the replacement and order is kept. The new Event reuses the old
			// AttachedFiles and Links collections.
			for (int t = 0; t < MainWindow.Events.Count; t++)
			{
				if (MainWindow.Events[t].Category == oldName)
				{
					ev = MainWindow.Events[t];
					MainWindow.Events.RemoveAt(t);
					MainWindow.Events.Insert(t, new Event(ev.Subject, ev.Date_Time, newName, ev.Priority, ev.Note, ev.Where, ev.AttachedFiles, ev.Links));
				}
			}
			this.EventCategoriesChanged(newName);
		}

		/// <summary>
		/// Events of a deleted category keep its name as their category text.
		/// </summary>
		private void btnDelEventCat_Click(object sender, RoutedEventArgs e)
		{
			if (this.lstbEventCat.SelectedItem != null)
			{
				MainWindow.EventCategories.Remove(this.lstbEventCat.SelectedItem.ToString());
				// An empty name leaves nothing selected after the reload.
				this.EventCategoriesChanged("");
				this.txtbEventCat.Text = "";
			}
		}

		private void EventCategoriesChanged(string selectName)
		{
			this.SortingEventCategories();
			// Marks the document for saving, asks for an update, and flags the category change.
			MainWindow.NeedDocumentSave = true;
			MainWindow.needUpdate = true;
			MainWindow.IsCatChange = true;
			this.LoadEventCategories();
			this.lstbEventCat.SelectedValue = selectName;
		}

		private void SortingEventCategories()
		{
			// The copy is needed because the LINQ query runs only when enumerated below, after
			// EventCategories is cleared. Reading EventCategories directly would then yield
			// nothing.
			ObservableCollection<string> sortedCategories = new ObservableCollection<string>();
			foreach (var item in MainWindow.EventCategories)
			{
				sortedCategories.Add(item);
			}
			// orderby on strings uses the default comparer, which follows the current culture.
			var query = from x in sortedCategories
						orderby x
						select x;
			MainWindow.EventCategories.Clear();
			foreach (var item in query)
			{
				MainWindow.EventCategories.Add(item);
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
			// A maximized or minimized size is not stored, so the last normal size is kept. Each
			// close replaces the two stored entries.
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
				// Uses the actual size, so repeated presses compound: a width of 660 becomes 600,
				// then about 545.
				this.Width = this.ActualWidth / 1.1;
				this.Height = this.ActualHeight / 1.1;
			}
		}
	}
}
