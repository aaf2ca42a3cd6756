/*
 * Adds duplicate, list-similar and flag-toggle actions to the transaction and event editor. The
 * menu handlers read the selected list rows, map each row to its position in the shared
 * MainWindow.Transactions or MainWindow.Events collections through TransConn or EventConn, and
 * append or insert copies. After a change they set MainWindow's save and update flags, rebuild the
 * rows, restore the selection and refresh statistics. The spec-date variants open DuplicateSpecC
 * first and act only when the static duplicateSpecOK is true afterwards. Reminder, void and show
 * are held as visible/hidden image pairs, and void and show are stored as a two-character string
 * read and written by StringToBool and BoolToString2.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;

namespace obbevan {
	/// <summary>
	/// Interaction logic for TransactionsEditWindow2C.xaml
	/// </summary>
	public partial class TransactionsEditWindow2C :Window {

		/// <summary>
		/// Copies each selected non-recurring transaction to the date chosen in the DuplicateSpecC
		/// dialog, keeping or overriding its reminder, void and show flags as the dialog says.
		/// </summary>
		private void cmDuplicateTransSpecDate_Click(object sender, RoutedEventArgs e) {
			// Blocks the copy once the document holds transactionsInTrial or more transactions and
			// activatedOK is false; the warning is shown and nothing is added.
			if ((MainWindow.Transactions.Count >= MainWindow.transactionsInTrial) && (!MainWindow.activatedOK)) {//activation
				string warningText = "Maximum number of transactions in Trial version are 50. Please activate to remove all limitations. Click Registration in Main menu to registration.";
				string warningTitle = "Warning";
				string warningTransCount = "Number of transactions in current document:";
				string tempString1 = "";
				string tempString2 = "";
				string tempString3 = "";
				// Each text falls back to the built-in English default when MainWindow.Lang has no
				// entry for its key.
				if (MainWindow.Lang.TryGetValue("1815", out tempString1) == true)
					warningText = tempString1;
				if (MainWindow.Lang.TryGetValue("9800", out tempString2) == true)
					warningTitle = tempString2;
				if (MainWindow.Lang.TryGetValue("2317", out tempString3) == true)
					warningTransCount = tempString3;

				// The caption joins title, label and the current count, for example "Warning:
				// Number of transactions in current document: 50".
				Microsoft.Windows.Controls.MessageBox.Show(warningText, warningTitle + ": " + warningTransCount + " " + MainWindow.Transactions.Count, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			if (lstvTrans.SelectedIndex != -1) {
				// The static results are reset before the dialog opens, so a true value left from
				// an earlier run cannot trigger a copy when this dialog is cancelled.
				duplicateSpecOK = false;
				duplicateRemindChange = false;
				duplicateVoidChange = false;
				duplicateShowChange = false;
				int tempReminds = 0;
				int tempVoids = 0;
				int tempShows = 0;
				DuplicateSpecC dspW = new DuplicateSpecC();
				dspW.Owner = this;
				GetSelectedIndices();

				// TransConn maps a list row (List) to an index in MainWindow.Transactions (Trans);
				// only rows whose transaction has RTransNo 0 are counted.
				foreach (int i in selectedIndices) {
					foreach (TransConnection tc in TransConn) {
						if (i == tc.List && (MainWindow.Transactions[tc.Trans].RTransNo == 0)) {
							if (MainWindow.Transactions[tc.Trans].Remind)
								tempReminds++;
							if (StringToBool(MainWindow.Transactions[tc.Trans].StrforBool, 0))
								tempVoids++;
							if (StringToBool(MainWindow.Transactions[tc.Trans].StrforBool, 1))
								tempShows++;
						}
					}
				}
				// A flag is preselected in the dialog only when every selected row has it, for
				// example 3 of 3 reminders set but 2 of 3 leaves it unselected.
				if (tempReminds == lstvTrans.SelectedItems.Count)
					dspW.duplicateRemindSelect = true;
				if (tempVoids == lstvTrans.SelectedItems.Count)
					dspW.duplicateVoidSelect = true;
				if (tempShows == lstvTrans.SelectedItems.Count)
					dspW.duplicateShowSelect = true;

				// Type 0 is used for this transaction dialog; the event copy below passes 2.
				dspW.duplicateSpecWinType = 0;
				dspW.ShowDialog();
				if (TransactionsEditWindow2C.duplicateSpecOK == true) {

					ObservableCollection<AttachedFile> ocAF = new ObservableCollection<AttachedFile>();
					ObservableCollection<Links> ocL = new ObservableCollection<Links>();
					bool remind; bool vo; bool show;
					// Kept so the selection can be restored after CreateTransactionRows rebuilds
					// the list.
					int oldselectedIndex = lstvTrans.SelectedIndex;

					foreach (int i in selectedIndices) {
						foreach (TransConnection tc in TransConn) {
							if (i == tc.List && (MainWindow.Transactions[tc.Trans].RTransNo == 0)) {
								// A new collection is built for each duplicate instead of passing
								// the source's own AttachedFiles and Links collections to the new
								// Transact.
								ocAF = new ObservableCollection<AttachedFile>();
								foreach (AttachedFile af in MainWindow.Transactions[tc.Trans].AttachedFiles) { //clone
									ocAF.Add(af);
								}
								ocL = new ObservableCollection<Links>();
								foreach (Links l in MainWindow.Transactions[tc.Trans].Links) { //clone
									ocL.Add(l);
								}


								// A flag changed in the dialog takes the dialog's value; otherwise
								// the source transaction's value is kept.
								if (duplicateRemindChange)
									remind = duplicateRemind;
								else
									remind = MainWindow.Transactions[tc.Trans].Remind;
								if (duplicateVoidChange)
									vo = duplicateVoid;
								else
									vo = StringToBool(MainWindow.Transactions[tc.Trans].StrforBool, 0);
								if (duplicateShowChange)
									show = duplicateShow;
								else
									show = StringToBool(MainWindow.Transactions[tc.Trans].StrforBool, 1);
								// Copies are appended at the end of MainWindow.Transactions, so
								// the indices already held in TransConn keep pointing at the same
								// sources during the loop.
								MainWindow.Transactions.Add(
									new Transact(MainWindow.Transactions[tc.Trans].IE,
												MainWindow.Transactions[tc.Trans].Name,
												MainWindow.Transactions[tc.Trans].Price,
												duplicateSpecDate,
												MainWindow.Transactions[tc.Trans].Category,
												MainWindow.Transactions[tc.Trans].SubCategory,
												MainWindow.Transactions[tc.Trans].Account,
												MainWindow.Transactions[tc.Trans].Note,
												MainWindow.Transactions[tc.Trans].RTransNo,
												remind,
												MainWindow.Transactions[tc.Trans].Payee,
												MainWindow.Transactions[tc.Trans].Spender,
												BoolToString2(vo, show),
												MainWindow.Transactions[tc.Trans].Tag1,
												MainWindow.Transactions[tc.Trans].Tag2,
												MainWindow.Transactions[tc.Trans].Tag3,
												ocAF,
												ocL)
									);
							}
						}
					}
					MainWindow.NeedDocumentSave = true;
					MainWindow.IsTransChange = true;
					MainWindow.needUpdate = true;
					CreateTransactionRows(-1);
					// With 5 rows and an old index of 4 the same row is reselected; if the list is
					// shorter than that, the previous row is selected instead.
					if (lstvTrans.Items.Count > oldselectedIndex)
						lstvTrans.SelectedIndex = oldselectedIndex;
					else
						lstvTrans.SelectedIndex = oldselectedIndex - 1;
					needCalendarUpdate = true;
					LoadStat();
				}
			}
		}

		/// <summary>
		/// Fills the shared RecTransList.ListTransactions with every transaction named like the
		/// selected one, then shows it in a RecTransList sized from the saved window sizes.
		/// </summary>
		private void cmListSameDescription_Click(object sender, RoutedEventArgs e) {
			if (lstvTrans.SelectedIndex != -1) {
				TransactionsToListingSameDescription();
				RecTransList rtlW = new RecTransList();
				double tempWidthHeight = 0;
				// Width and height are stored in winSizes under the window name plus "W" or "H"; a
				// missing key leaves the default size.
				if (MainWindow.winSizes.TryGetValue(rtlW.WinName + "W", out tempWidthHeight) == true) {
					rtlW.Width = tempWidthHeight;
				}
				if (MainWindow.winSizes.TryGetValue(rtlW.WinName + "H", out tempWidthHeight) == true) {
					rtlW.Height = tempWidthHeight;
				}
				rtlW.RecTransListWinType = 3;
				rtlW.ShowDialog();
			}
		}
		/// <summary>
		/// Same as the description listing, but groups the transactions by payee.
		/// </summary>
		private void cmListSamePayee_Click(object sender, RoutedEventArgs e) {
			if (lstvTrans.SelectedIndex != -1) {
				TransactionsToListingSamePayee();
				RecTransList rtlW = new RecTransList();
				double tempWidthHeight = 0;
				if (MainWindow.winSizes.TryGetValue(rtlW.WinName + "W", out tempWidthHeight) == true) {
					rtlW.Width = tempWidthHeight;
				}
				if (MainWindow.winSizes.TryGetValue(rtlW.WinName + "H", out tempWidthHeight) == true) {
					rtlW.Height = tempWidthHeight;
				}
				rtlW.RecTransListWinType = 3;
				rtlW.ShowDialog();
			}
		}

		/// <summary>
		/// Finds the selected transaction by counting only transactions dated transEditWinDate, so
		/// it assumes the list shows them in collection order. With SelectedIndex 1 and same-day
		/// items at positions 3 and 7, c reaches 1 at position 7, so posT is 7.
		/// </summary>
		private void TransactionsToListingSameDescription() {
			RecTransList.ListTransactions.Clear();
			int posT = -1;
			int c = 0;
			foreach (Transact t in MainWindow.Transactions) {
				posT++;
				if (t.Date == transEditWinDate) {
					if (c++ == lstvTrans.SelectedIndex) {
						// The search covers the whole collection, not just this date, and includes
						// the selected transaction itself.
						foreach (Transact tToAdd in MainWindow.Transactions) {
							if (tToAdd.Name == MainWindow.Transactions[posT].Name)
								RecTransList.ListTransactions.Add(tToAdd);
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Uses the same row-to-position counting as TransactionsToListingSameDescription,
		/// comparing Payee instead of Name.
		/// </summary>
		private void TransactionsToListingSamePayee() {
			int posT = -1;
			int c = 0;
			RecTransList.ListTransactions.Clear();
			foreach (Transact t in MainWindow.Transactions) {
				posT++;
				if (t.Date == transEditWinDate) {
					if (c++ == lstvTrans.SelectedIndex) {
						foreach (Transact tToAdd in MainWindow.Transactions) {
							if (tToAdd.Payee == MainWindow.Transactions[posT].Payee)
								RecTransList.ListTransactions.Add(tToAdd);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Matches events by the day part of Date_Time only, so an event at 14:30 on the window
		/// date counts, then lists every event with the same Subject.
		/// </summary>
		private void EventsToListingSameDescription() {
			RecEventList.ListEvents.Clear();
			int posT = -1;
			int c = 0;
			foreach (Event t in MainWindow.Events) {
				posT++;
				if (new DateTime(Convert.ToDateTime(t.Date_Time).Year, Convert.ToDateTime(t.Date_Time).Month, Convert.ToDateTime(t.Date_Time).Day) == transEditWinDate) {
					if (c++ == lstvEvent.SelectedIndex) {
						foreach (Event tToAdd in MainWindow.Events) {
							if (tToAdd.Subject == MainWindow.Events[posT].Subject)
								RecEventList.ListEvents.Add(tToAdd);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The listing is built before the selection check; with no selection, c never equals -1,
		/// so the shared list is only cleared and no window opens.
		/// </summary>
		private void cmListSameDescriptionE_Click(object sender, RoutedEventArgs e) {
			EventsToListingSameDescription();
			if (lstvEvent.SelectedIndex != -1) {
				RecEventList revlW = new RecEventList();
				double tempWidthHeight = 0;
				if (MainWindow.winSizes.TryGetValue(revlW.WinName + "W", out tempWidthHeight) == true) {
					revlW.Width = tempWidthHeight;
				}
				if (MainWindow.winSizes.TryGetValue(revlW.WinName + "H", out tempWidthHeight) == true) {
					revlW.Height = tempWidthHeight;
				}
				revlW.ShowDialog();
			}
		}
		/// <summary>
		/// Duplicates each selected event in place with the same date and time.
		/// </summary>
		private void cmDuplicateEvent_Click(object sender, RoutedEventArgs e) {
			int oldSelectedIndex = lstvEvent.SelectedIndex;
			if (lstvEvent.SelectedIndex != -1) {
				GetSelectedIndicesEvent();
				foreach (int i in selectedIndicesEvent) {
					foreach (TransConnection tc in EventConn) {
						if (i == tc.List) {
							// Inserts a copy of the event at its own index, so the original moves one
							// place down and the copy is a separate object.
							MainWindow.Events.Insert(tc.Trans, new Event(
								MainWindow.Events[tc.Trans].Subject,
								MainWindow.Events[tc.Trans].Date_Time,
								MainWindow.Events[tc.Trans].Category,
								MainWindow.Events[tc.Trans].Priority,
								MainWindow.Events[tc.Trans].Note,
								MainWindow.Events[tc.Trans].Where,
								MainWindow.Events[tc.Trans].AttachedFiles,
								MainWindow.Events[tc.Trans].Links
								));
						}
					}
				}
				MainWindow.NeedDocumentSave = true;
				MainWindow.IsTransChange = true;
				MainWindow.needUpdate = true;
				CreateEventRows(-1);
				if (lstvEvent.Items.Count > oldSelectedIndex)
					lstvEvent.SelectedIndex = oldSelectedIndex;
				else
					lstvEvent.SelectedIndex = oldSelectedIndex - 1;
				needCalendarUpdate = true;
			}					
			LoadStat();
		}

		/// <summary>
		/// Copies each selected event to today, keeping its hour, minute and second; the copies are
		/// appended at the end of MainWindow.Events.
		/// </summary>
		private void cmDuplicateEventToday_Click(object sender, RoutedEventArgs e) {
			int oldSelectedIndex = lstvEvent.SelectedIndex;
			if (lstvEvent.SelectedIndex != -1) {
				GetSelectedIndicesEvent();
				foreach (int i in selectedIndicesEvent) {
					foreach (TransConnection tc in EventConn) {
						if (i == tc.List) {
							MainWindow.Events.Add(new Event(
								MainWindow.Events[tc.Trans].Subject,
								new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, MainWindow.Events[tc.Trans].Date_Time.Hour, MainWindow.Events[tc.Trans].Date_Time.Minute, MainWindow.Events[tc.Trans].Date_Time.Second),
								MainWindow.Events[tc.Trans].Category,
								MainWindow.Events[tc.Trans].Priority,
								MainWindow.Events[tc.Trans].Note,
								MainWindow.Events[tc.Trans].Where,
								MainWindow.Events[tc.Trans].AttachedFiles,
								MainWindow.Events[tc.Trans].Links
								));
						}
					}
				}
				MainWindow.NeedDocumentSave = true;
				MainWindow.IsTransChange = true;
				MainWindow.needUpdate = true;
				CreateEventRows(-1);
				if (lstvEvent.Items.Count > oldSelectedIndex)
					lstvEvent.SelectedIndex = oldSelectedIndex;
				else
					lstvEvent.SelectedIndex = oldSelectedIndex - 1;
				needCalendarUpdate = true;
			}			
			LoadStat();
		}
		/// <summary>
		/// Builds today's date with the source's time, then AddDays(-1) moves it to yesterday,
		/// which also handles month and year boundaries.
		/// </summary>
		private void cmDuplicateEventYesterday_Click(object sender, RoutedEventArgs e) {
			int oldSelectedIndex = lstvEvent.SelectedIndex;
			if (lstvEvent.SelectedIndex != -1) {
				GetSelectedIndicesEvent();
				foreach (int i in selectedIndicesEvent) {
					foreach (TransConnection tc in EventConn) {
						if (i == tc.List) {
							MainWindow.Events.Add(new Event(
								MainWindow.Events[tc.Trans].Subject,
								new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, MainWindow.Events[tc.Trans].Date_Time.Hour, MainWindow.Events[tc.Trans].Date_Time.Minute, MainWindow.Events[tc.Trans].Date_Time.Second).AddDays(-1),
								MainWindow.Events[tc.Trans].Category,
								MainWindow.Events[tc.Trans].Priority,
								MainWindow.Events[tc.Trans].Note,
								MainWindow.Events[tc.Trans].Where,
								MainWindow.Events[tc.Trans].AttachedFiles,
								MainWindow.Events[tc.Trans].Links
								));
						}
					}
				}
				MainWindow.NeedDocumentSave = true;
				MainWindow.IsTransChange = true;
				MainWindow.needUpdate = true;
				CreateEventRows(-1);
				if (lstvEvent.Items.Count > oldSelectedIndex)
					lstvEvent.SelectedIndex = oldSelectedIndex;
				else
					lstvEvent.SelectedIndex = oldSelectedIndex - 1;
				needCalendarUpdate = true;
			}
			LoadStat();
		}
		/// <summary>
		/// Asks for a date through DuplicateSpecC with type 2 and copies the selected events to
		/// that day, keeping each one's time of day.
		/// </summary>
		private void cmDuplicateEventSpecDate_Click(object sender, RoutedEventArgs e) {
			int oldSelectedIndex = lstvEvent.SelectedIndex;
			if (lstvEvent.SelectedIndex != -1) {
				DuplicateSpecC dspW = new DuplicateSpecC();
				dspW.Owner = this;
				dspW.duplicateSpecWinType = 2;
				dspW.ShowDialog();	
				if (TransactionsEditWindow2C.duplicateSpecOK == true) {
					GetSelectedIndicesEvent();
					foreach (int i in selectedIndicesEvent) {
						foreach (TransConnection tc in EventConn) {
							if (i == tc.List) {
								MainWindow.Events.Add(new Event(
									MainWindow.Events[tc.Trans].Subject,
									new DateTime(duplicateSpecDate.Year, duplicateSpecDate.Month, duplicateSpecDate.Day, MainWindow.Events[tc.Trans].Date_Time.Hour, MainWindow.Events[tc.Trans].Date_Time.Minute, MainWindow.Events[tc.Trans].Date_Time.Second),
									MainWindow.Events[tc.Trans].Category,
									MainWindow.Events[tc.Trans].Priority,
									MainWindow.Events[tc.Trans].Note,
									MainWindow.Events[tc.Trans].Where,
									MainWindow.Events[tc.Trans].AttachedFiles,
									MainWindow.Events[tc.Trans].Links
									));
							}
						}
					}
					MainWindow.NeedDocumentSave = true;
					MainWindow.IsTransChange = true;
					MainWindow.needUpdate = true;
					CreateEventRows(-1);
					if (lstvEvent.Items.Count > oldSelectedIndex)
						lstvEvent.SelectedIndex = oldSelectedIndex;
					else
						lstvEvent.SelectedIndex = oldSelectedIndex - 1;
					needCalendarUpdate = true;
				}
				LoadStat();
			}
		}

		/// <summary>
		/// Returns the lowest recurrence number from 1 to 9999 not used by any
		/// MainWindow.Recurrences entry, or -1 when all of them are taken. For existing numbers 1,
		/// 2 and 4 it returns 3.
		/// </summary>
		public int NextFreeRecNumber() {
			int retVal = -1;

			bool found = true;
			// Each candidate rescans every recurrence, so the cost grows with the candidate number
			// times the number of recurrences.
			for (int i = 1; i < 10000; i++) {
				found = true;
				foreach (Recurrence rec in MainWindow.Recurrences) {
					if (Convert.ToInt32(rec.No) == i) {
						found = false;
						break;
					}
				}
				if (found == true) {
					retVal = i;

					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Routes this second category button to the main category edit handler.
		/// </summary>
		private void btnEditCat2_Click(object sender, RoutedEventArgs e) {
			btnEditCat_Click(this, null);
		}

		//miAttachmentFiles
		private void miAAdd_Click(object sender, RoutedEventArgs e) {
		}

		private void miAEdit_Click(object sender, RoutedEventArgs e) {
		}
		private void LoadAttachments() {
		}
		private void miA01_Click(object sender, RoutedEventArgs e) {
		}
		private void miA02_Click(object sender, RoutedEventArgs e) {
		}
		private void miA03_Click(object sender, RoutedEventArgs e) {
		}
		private void miA04_Click(object sender, RoutedEventArgs e) {
		}
		private void miA05_Click(object sender, RoutedEventArgs e) {
		}
		private void miA06_Click(object sender, RoutedEventArgs e) {
		}
		private void miA07_Click(object sender, RoutedEventArgs e) {
		}
		private void miA08_Click(object sender, RoutedEventArgs e) {
		}
		private void miA09_Click(object sender, RoutedEventArgs e) {
		}
		private void miA10_Click(object sender, RoutedEventArgs e) {
		}
		private void sbtnAttachments_Click(object sender, RoutedEventArgs e) {
		} //end miAttachmentFiles


		//miLinks
		private void miLAdd_Click(object sender, RoutedEventArgs e) {
		}

		private void miLEdit_Click(object sender, RoutedEventArgs e) {
		}
		private void LoadLinks() {
		}
		private void miL01_Click(object sender, RoutedEventArgs e) {
		}
		private void miL02_Click(object sender, RoutedEventArgs e) {
		}
		private void miL03_Click(object sender, RoutedEventArgs e) {
		}
		private void miL04_Click(object sender, RoutedEventArgs e) {
		}
		private void miL05_Click(object sender, RoutedEventArgs e) {
		}
		private void miL06_Click(object sender, RoutedEventArgs e) {
		}
		private void miL07_Click(object sender, RoutedEventArgs e) {
		}
		private void miL08_Click(object sender, RoutedEventArgs e) {
		}
		private void miL09_Click(object sender, RoutedEventArgs e) {
		}
		private void miL10_Click(object sender, RoutedEventArgs e) {
		}
		private void sbtnLinks_Click(object sender, RoutedEventArgs e) {
		}  //end miLinks

//event part
		private void miAAddE_Click(object sender, RoutedEventArgs e) {
		}

		private void miAEditE_Click(object sender, RoutedEventArgs e) {
		}
		private void LoadAttachmentsE() {
		}
		private void miA01E_Click(object sender, RoutedEventArgs e) {
		}
		private void miA02E_Click(object sender, RoutedEventArgs e) {
		}
		private void miA03E_Click(object sender, RoutedEventArgs e) {
		}
		private void miA04E_Click(object sender, RoutedEventArgs e) {
		}
		private void miA05E_Click(object sender, RoutedEventArgs e) {
		}
		private void miA06E_Click(object sender, RoutedEventArgs e) {
		}
		private void miA07E_Click(object sender, RoutedEventArgs e) {
		}
		private void miA08E_Click(object sender, RoutedEventArgs e) {
		}
		private void miA09E_Click(object sender, RoutedEventArgs e) {
		}
		private void miA10E_Click(object sender, RoutedEventArgs e) {
		}
		private void sbtnAttachmentsE_Click(object sender, RoutedEventArgs e) {
		} //end miAttachmentFilesE


		//miLinksE
		private void miLAddE_Click(object sender, RoutedEventArgs e) {
		}

		private void miLEditE_Click(object sender, RoutedEventArgs e) {
		}
		private void LoadLinksE() {
		}
		private void miL01E_Click(object sender, RoutedEventArgs e) {
		}
		private void miL02E_Click(object sender, RoutedEventArgs e) {
		}
		private void miL03E_Click(object sender, RoutedEventArgs e) {
		}
		private void miL04E_Click(object sender, RoutedEventArgs e) {
		}
		private void miL05E_Click(object sender, RoutedEventArgs e) {
		}
		private void miL06E_Click(object sender, RoutedEventArgs e) {
		}
		private void miL07E_Click(object sender, RoutedEventArgs e) {
		}
		private void miL08E_Click(object sender, RoutedEventArgs e) {
		}
		private void miL09E_Click(object sender, RoutedEventArgs e) {
		}
		private void miL10E_Click(object sender, RoutedEventArgs e) {
		}
		private void sbtnLinksE_Click(object sender, RoutedEventArgs e) {
			miLEditE_Click(this, null);
		}  //end miLinksE
//end event part

		private void imgReminderC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			// Clicking either reminder image swaps which of the pair is visible, so imgReminderC
			// and imgReminderG never show together. The modified flag records that the reminder
			// was changed.
			IsTransRemindModified = true;
			if (imgReminderC.Visibility == Visibility.Visible) {
				imgReminderC.Visibility = Visibility.Hidden;
				imgReminderG.Visibility = Visibility.Visible;
			} else {
				imgReminderC.Visibility = Visibility.Visible;
				imgReminderG.Visibility = Visibility.Hidden;
			}
			btnSaveTransaction.IsEnabled = true;
		}
		/// <summary>
		/// Same toggle as imgReminderC_MouseLeftButtonUp; both images share one handler body, so
		/// the result does not depend on which image was clicked.
		/// </summary>
		private void imgReminderG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			IsTransRemindModified = true;
			if (imgReminderC.Visibility == Visibility.Visible) {
				imgReminderC.Visibility = Visibility.Hidden;
				imgReminderG.Visibility = Visibility.Visible;
			} else {
				imgReminderC.Visibility = Visibility.Visible;
				imgReminderG.Visibility = Visibility.Hidden;
			}
			btnSaveTransaction.IsEnabled = true;
		}
		/// <summary>
		/// Toggles the void image pair and marks the void flag as changed, as the reminder handlers
		/// do.
		/// </summary>
		private void imgVoidC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			IsTransVoidModified = true;
			if (imgVoidC.Visibility == Visibility.Visible) {
				imgVoidC.Visibility = Visibility.Hidden;
				imgVoidG.Visibility = Visibility.Visible;
			} else {
				imgVoidC.Visibility = Visibility.Visible;
				imgVoidG.Visibility = Visibility.Hidden;
			}
			btnSaveTransaction.IsEnabled = true;
		}

		/// <summary>
		/// Same toggle as imgVoidC_MouseLeftButtonUp, for clicks on the other image of the pair.
		/// </summary>
		private void imgVoidG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			IsTransVoidModified = true;
			if (imgVoidC.Visibility == Visibility.Visible) {
				imgVoidC.Visibility = Visibility.Hidden;
				imgVoidG.Visibility = Visibility.Visible;
			} else {
				imgVoidC.Visibility = Visibility.Visible;
				imgVoidG.Visibility = Visibility.Hidden;
			}
			btnSaveTransaction.IsEnabled = true;
		}

		/// <summary>
		/// Toggles the show image pair and marks the show flag as changed.
		/// </summary>
		private void imgShowC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			IsTransShowModified = true;
			if (imgShowC.Visibility == Visibility.Visible) {
				imgShowC.Visibility = Visibility.Hidden;
				imgShowG.Visibility = Visibility.Visible;
			} else {
				imgShowC.Visibility = Visibility.Visible;
				imgShowG.Visibility = Visibility.Hidden;
			}
			btnSaveTransaction.IsEnabled = true;
		}

		/// <summary>
		/// Same toggle as imgShowC_MouseLeftButtonUp, for clicks on the other image of the pair.
		/// </summary>
		private void imgShowG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			IsTransShowModified = true;
			if (imgShowC.Visibility == Visibility.Visible) {
				imgShowC.Visibility = Visibility.Hidden;
				imgShowG.Visibility = Visibility.Visible;
			} else {
				imgShowC.Visibility = Visibility.Visible;
				imgShowG.Visibility = Visibility.Hidden;
			}
			btnSaveTransaction.IsEnabled = true;
		}
		/// <summary>
		/// Encodes two flags as a two-character string of '1' and '0', first the void flag and then
		/// the show flag as used above; (true, false) gives "10".
		/// </summary>
		private string BoolToString2(bool b1, bool b2) {
			string retVal = "";
			if (b1)
				retVal = "1";
			else
				retVal = "0";
			if (b2)
				retVal = retVal + "1";
			else
				retVal = retVal + "0";

			return retVal;
		}
		/// <summary>
		/// Reads the character at pos as a flag. A string too short for pos reads as false, so
		/// StringToBool("1", 1) is false, and any character other than '1' is false.
		/// </summary>
		private bool StringToBool(string s1, byte pos) {
			bool retVal = false;

			if ((s1.Length > pos) && (s1[pos] == '1')) {
				retVal = true;
			}

			return retVal;
		}
		/// <summary>
		/// Any key press, including navigation keys, enables the transaction save button.
		/// </summary>
		private void tboxName_PreviewKeyDown(object sender, KeyEventArgs e) {
			btnSaveTransaction.IsEnabled = true;
		}
		private void dpDate_PreviewKeyDown(object sender, KeyEventArgs e) {
			btnSaveTransaction.IsEnabled = true;
		}
		/// <summary>
		/// As with the transaction fields, any key press or value change in the event fields
		/// enables the event save button.
		/// </summary>
		private void tboxSubject_PreviewKeyDown(object sender, KeyEventArgs e) {
			btnSaveEvent.IsEnabled = true;
		}
		private void dpDateTime_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
			btnSaveEvent.IsEnabled = true;
		}
		private void cmbWhere_PreviewKeyDown(object sender, KeyEventArgs e) {
			btnSaveEvent.IsEnabled = true;
		}
		private void dpDateTime_PreviewKeyDown(object sender, KeyEventArgs e) {
			btnSaveEvent.IsEnabled = true;
		}
		/// <summary>
		/// Saves first and starts a new transaction only if saveError is false after the save call,
		/// so a failed save keeps the current entry on screen.
		/// </summary>
		private void mmAnother_Click(object sender, RoutedEventArgs e) {
			btnSaveTransaction_Click(this, null);
			if (!saveError) {
				btnAddNewTransaction_Click(this, null);
				// Closes the save button's drop-down after the menu choice.
				btnSaveTransaction.IsOpen = false;
			}
		}
		/// <summary>
		/// Event version of mmAnother_Click: saves the event and starts a new one only when
		/// saveError is false after the save.
		/// </summary>
		private void mmAnotherE_Click(object sender, RoutedEventArgs e) {
			btnSaveEvent_Click(this, null);
			if (!saveError) {
				btnAddNewEvent_Click(this, null);
				btnSaveEvent.IsOpen = false;
			}
		}
	}
}
