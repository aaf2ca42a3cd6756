/*
 * Handles the report page's controls and the main window's toolbar and menu commands. The report
 * mode toggles fill cboxType together with cBoxTypeSelectedTypes, a parallel list of codes, and
 * then call btnGenerateRep_Click_1. That method copies the selected code, the month offsets kept
 * by the year boxes and the account and payee filters into fields, then asks pfReports to generate
 * the chart. The toolbar handlers either switch between the calendar, statistics and report pages,
 * or snapshot data with SaveAllDataToTemp and open a modal editor; when the editor's change flag
 * is set afterwards, they record an undo step and mark the generate buttons visible.
 * CurrencyToString formats amounts with the first currency's decimal count.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;

using Microsoft.Win32;
using Microsoft.Windows.Controls;

using System.Security.Cryptography;
using System.Printing;

namespace obbevan
{
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Rebases the begin month offset when the year box loses focus. The offset counts months
        /// from pfReports.beginDate, so the year it points to now is recomputed and the year
        /// difference is added in whole multiples of 12, keeping the month. Example: with beginDate
        /// in January 2020, offset 5 gives June 2020; typing 2022 adds (2022 - 2020) * 12 = 24, so
        /// offset 29 points to June 2022.
        /// </summary>
        private void lblYear3_LostFocus(object sender, RoutedEventArgs e)
        {
            int valueInDataBase = pfReports.beginDate.AddMonths(todaySelectedMonthDiffRepB).Year;
            todaySelectedMonthDiffRepB += (Convert.ToInt32(lblYear3.Value) - valueInDataBase) * 12;
        }

        /// <summary>
        /// Same rebasing for the end offset, counted from pfReports.endDate. The end offset can end
        /// up below the begin offset, and btnGenerateRep_Click_1 then shows a warning instead of
        /// generating.
        /// </summary>
        private void lblYear4_LostFocus(object sender, RoutedEventArgs e)
        {
            int valueInDataBase = pfReports.endDate.AddMonths(todaySelectedMonthDiffRepE).Year;
            todaySelectedMonthDiffRepE += (Convert.ToInt32(lblYear4.Value) - valueInDataBase) * 12;
        }


        /// <summary>
        /// Fills cboxType for trend charts and, entry for entry, fills cBoxTypeSelectedTypes with a
        /// code. The two lists must stay index-aligned because btnGenerateRep_Click_1 reads the
        /// code at cboxType.SelectedIndex. Codes -2 and -1 stand for the two combined entries, and
        /// category entries carry the category Number.
        /// </summary>
        private void LoadToComboBoxReportTrends() 
        {
            string income = "Income";
            string expense = "Expense";
            string total = "Running balance";
            string langString = "";
            // Each label falls back to its English text when Lang has no entry for the key;
            // langString is only a scratch out value.
            if (Lang.TryGetValue("9902", out langString))
            {
                income = langString;
            }
            if (Lang.TryGetValue("9901", out langString))
            {
                expense = langString;
            }
            if (Lang.TryGetValue("0443", out langString))
            {
                total = langString;
            }
            // Both lists are cleared together before refilling, so no stale code survives at a
            // reused index.
            cboxType.Items.Clear();
            cBoxTypeSelectedTypes.Clear();
            // Entry 0 combines all three series and entry 1 only income and expense.
            // tbtnTrends_Checked falls back to entry 0, and btnGenerateRep_Click_1 treats index 0
            // in trend mode as needing the running balance.
            cboxType.Items.Add(income + ", " + expense + ", " + total);
            cBoxTypeSelectedTypes.Add(-2);
            cboxType.Items.Add(income + ", " + expense);
            cBoxTypeSelectedTypes.Add(-1);

            string[] strType = new[] { income, expense };

            // n walks CategoryType 0 and then 1, matching strType, so all income entries come
            // before all expense entries. Each top-level category (Parent 0) is followed directly
            // by its own subcategories.
            for (int n = 0; n < 2; n++)
            {
                foreach (var v1 in TransCategories)
                {
                    if (v1.Parent == 0 && v1.CategoryType == n)
                    {
                        // && binds tighter than ||, so this reads (not a transfer category and
                        // AccountRep is "All account") or AccountRep is anything else. Transfer
                        // categories are therefore left out only when the report covers all
                        // accounts, a value btnGenerateRep_Click_1 sets from cboxAcc2.
                        if (!IsTransferCategory(v1.Name, v1.CategoryType) && AccountRep == "All account" || AccountRep != "All account")
                        {
                            // Top-level labels pass the name through AddTransferToList, while the
                            // subcategory labels below use v1.Name unchanged.
                            cboxType.Items.Add(strType[n] + ": "+ AddTransferToList(v1.Name, v1.CategoryType));
                                cBoxTypeSelectedTypes.Add(v1.Number);
                            foreach (var v2 in TransCategories)
                            {
                                // A subcategory must match both the parent's Number and the
                                // parent's CategoryType; a child with another type is not listed
                                // under it.
                                if (v2.Parent == v1.Number && v2.CategoryType == v1.CategoryType)
                                {

                                    cboxType.Items.Add(strType[n] + ": " + v1.Name + ": " + v2.Name);
                                    cBoxTypeSelectedTypes.Add(v2.Number);
                                }
                            }
                        }
                        

                    }
                }
            }
            // Picks the first entry only when nothing is selected, the usual state right after
            // Items.Clear. Callers such as tbtnTrends_Checked then set their own selection.
            if (cboxType.SelectedIndex == -1 && cboxType.Items.Count > 0)
            {
                cboxType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills cboxType for the total report: two summary entries with codes -2 (income
        /// categories) and -1 (expense categories), then one entry per top-level, non-transfer
        /// category, income first. Unlike the trend list, subcategories are not listed, and
        /// transfer categories are left out whatever account is chosen.
        /// </summary>
        private void LoadToComboBoxReportTotal()
        {

            string income = "Income";
            string expense = "Expense";
            string totalInc = "Income categories";
            string totalExp = "Expense categories";
            string langString = "";

            if (Lang.TryGetValue("9902", out langString))
            {
                income = langString;
            }
            if (Lang.TryGetValue("9901", out langString))
            {
                expense = langString;
            }
            if (Lang.TryGetValue("0486", out langString))
            {
                totalInc = langString;
            }
            if (Lang.TryGetValue("0487", out langString))
            {
                totalExp = langString;
            }

            cboxType.Items.Clear();
            cBoxTypeSelectedTypes.Clear();

            string[] strType = new[] { income, expense };
            
            // The summary entries take indexes 0 and 1, so the fallback index 1 in
            // tbtnTotal_Checked points at expense categories.
            cboxType.Items.Add(totalInc);
            cBoxTypeSelectedTypes.Add(-2);
            cboxType.Items.Add(totalExp);
            cBoxTypeSelectedTypes.Add(-1);

            for (int n = 0; n < 2; n++)
            {
                foreach (var v1 in TransCategories)
                {
                    if (!IsTransferCategory(v1.Name, v1.CategoryType) && v1.Parent == 0 && v1.CategoryType == n)
                    {

                        cboxType.Items.Add(strType[n] + ": " + v1.Name);
                        cBoxTypeSelectedTypes.Add(v1.Number);
                    }
                }
            }
            // Always resets to the first entry; tbtnTotal_Checked and the editor handlers restore
            // a remembered selection afterwards.
            cboxType.SelectedIndex = 0;
        }
        /// <summary>
        /// tbtnTrends ;)) now Chart
        /// </summary>

        private void tbtnTrends_Checked(object sender, RoutedEventArgs e)
        {
            // Makes the two mode toggles exclusive. Unchecking tbtnTotal raises
            // tbtnTotal_Unchecked, which sets this toggle checked again (no new event, since it
            // already is) and shows the generate button.
            tbtnTotal.IsChecked = false;
            // Remembers the Total mode's selection before the list is replaced, so switching back
            // can restore it.
            if (cboxType.SelectedIndex != -1)
            {
                cboxTypeSelectedIndexTotal = cboxType.SelectedIndex;
            }
            LoadToComboBoxReportTrends();
            // The remembered trend index is used only while it still fits the rebuilt list, since
            // category edits can shorten it. Otherwise entry 0, the combined entry with the
            // running balance, is taken.
            if (cboxTypeSelectedIndexTrend != -1 && cboxTypeSelectedIndexTrend < cboxType.Items.Count)
            {
                cboxType.SelectedIndex = cboxTypeSelectedIndexTrend;
            }
            else
            {
                cboxType.SelectedIndex = 0;
            }
            // Each mode has its own lines toggle; only the trend one is shown here, and
            // btnGenerateRep_Click_1 reads tbtnLines2 in this mode.
            tbtnLines.Visibility = Visibility.Collapsed;
            tbtnLines2.Visibility = Visibility.Visible;
            // Regenerates at once with the new list and selection.
            btnGenerateRep_Click_1(this, null);
            // The payee filter grid is disabled in trend mode, and the tooltip on its border gives
            // the reason; tbtnTrends_Unchecked reverses both.
            grdReportBy.IsEnabled = true;
            grdPay.IsEnabled = false;
            string langString = "";
            if (Lang.TryGetValue("0427", out langString))
            {
                brdPay.ToolTip = langString;
            }
            else
            {
                brdPay.ToolTip = "Active only for Total report type";
            }
        }

        private void tbtnTotal_Checked(object sender, RoutedEventArgs e)
        {
            // Mirrors tbtnTrends_Checked. Unchecking tbtnTrends runs tbtnTrends_Unchecked
            // synchronously, which disables grdReportBy, enables grdPay and clears the tooltip
            // before the list below is rebuilt.
            tbtnTrends.IsChecked = false;
            if (cboxType.SelectedIndex != -1)
            {
                cboxTypeSelectedIndexTrend = cboxType.SelectedIndex;
            }
            LoadToComboBoxReportTotal();
            if (cboxTypeSelectedIndexTotal != -1 && cboxTypeSelectedIndexTotal < cboxType.Items.Count)
            {
                cboxType.SelectedIndex = cboxTypeSelectedIndexTotal;
            }
            else
            {
                // The fallback is index 1, the expense categories summary.
                cboxType.SelectedIndex = 1;
            }
            tbtnLines.Visibility = Visibility.Visible;
            tbtnLines2.Visibility = Visibility.Collapsed;
            btnGenerateRep_Click_1(this, null);
        }

        /// <summary>
        /// Keeps one mode checked: when Trends is unchecked, Total is checked in its place, which
        /// runs tbtnTotal_Checked. If Total is disabled, the event is only marked handled and
        /// nothing else changes.
        /// </summary>
        private void tbtnTrends_Unchecked(object sender, RoutedEventArgs e)
        {
            if (tbtnTotal.IsEnabled)
            {
                tbtnTotal.IsChecked = true;
                // A visible generate button marks the report as needing regeneration;
                // btnGenerateRep_Click_1 hides it again.
                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;
                grdReportBy.IsEnabled = false;
                grdPay.IsEnabled = true;
                brdPay.ToolTip = null;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Counterpart for Total: checking Trends in its place runs tbtnTrends_Checked, so one of
        /// the pair stays checked.
        /// </summary>
        private void tbtnTotal_Unchecked(object sender, RoutedEventArgs e)
        {
            tbtnTrends.IsChecked = true;
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Lines and columns are exclusive. Checking lines unchecks columns, whose Unchecked
        /// handler sets both lines toggles checked, and then the chart is regenerated.
        /// </summary>
        private void tbtnLines_Checked(object sender, RoutedEventArgs e)
        {
            tbtnColumns.IsChecked = false;
            btnGenerateRep_Click_1(this, null);
        }

        /// <summary>
        /// Checking columns clears both lines toggles, one per report mode, so the choice carries
        /// over when the mode is switched.
        /// </summary>
        private void tbtnColumns_Checked_1(object sender, RoutedEventArgs e)
        {
            tbtnLines.IsChecked = false;
            tbtnLines2.IsChecked = false;
            btnGenerateRep_Click_1(this, null);
        }

        /// <summary>
        /// Unchecking lines checks columns instead, so a chart style stays selected, and shows the
        /// generate button.
        /// </summary>
        private void tbtnLines_Unchecked(object sender, RoutedEventArgs e)
        {
            
            tbtnColumns.IsChecked = true;
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Unchecking columns checks both lines toggles, keeping the two modes' lines state in
        /// step.
        /// </summary>
        private void tbtnColumns_Unchecked(object sender, RoutedEventArgs e)
        {
            tbtnLines.IsChecked = true;
            tbtnLines2.IsChecked = true;
            btnGenerateRep.IsEnabled = true;
            btnGenerateRep.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Removes every transaction whose RTransNo equals Drec. If no transaction matches Drec,
        /// Transactions is left untouched.
        /// </summary>
        private void DelRecurrenceFromTrans(Int32 Drec)
        {
            // Building a filtered copy first avoids changing Transactions while foreach enumerates
            // it, which the collection would reject. Kept items retain their order.
            ObservableCollection<Transact> transactTempDatac = new ObservableCollection<Transact>();
            transactTempDatac.Clear();
            foreach (Transact transactTemp in Transactions)
            {
                if (transactTemp.RTransNo != Drec)
                {
                    transactTempDatac.Add(transactTemp);
                }
            }
            // Transactions is cleared and refilled in place rather than replaced, so anything
            // holding or bound to this collection instance sees the result. Equal counts mean
            // nothing matched, and then no change notifications are raised.
            if (transactTempDatac.Count != Transactions.Count)
            {
                Transactions.Clear();
                foreach (var transactTemp2 in transactTempDatac)
                {
                    Transactions.Add(transactTemp2);
                }
            }
        }


        #region
        /// <summary>
        /// Menu items forward to the matching toolbar handlers. Those handlers never read their
        /// arguments, so passing this and null is enough.
        /// </summary>
        private void mmCalendar_Click(object sender, RoutedEventArgs e)
        {
            tbCalendar_Click(this, null);
        }

        private void mmStatistics_Click(object sender, RoutedEventArgs e)
        {
            tbStatistics_Click(this, null);
        }

        private void mmReports_Click(object sender, RoutedEventArgs e)
        {
            tbReports_Click(this, null);
        }

        /// <summary>
        /// Shows the calendar page and its setup grid, hides the statistics and report pages, and
        /// retargets the shared save items mmSaveCal and CM to the calendar.
        /// </summary>
        private void tbCalendar_Click(object sender, RoutedEventArgs e)
        {
            pfStatistics.Visibility = Visibility.Collapsed;
            pfReports.Visibility = Visibility.Collapsed;

            pfCalendar.Visibility = Visibility.Visible;

            borderTitleCal.Visibility = Visibility.Visible;
            borderTitleStat.Visibility = Visibility.Collapsed;
            borderTitleRep.Visibility = Visibility.Collapsed;

            // The monthly statistic grid comes back only while the setup panel is shown; the
            // statistics and report pages always collapse it.
            if (borderSetup.Visibility == Visibility.Visible)
            {
                gridMonthlyStatistic.Visibility = Visibility.Visible;
            }

            gridCalendarSetup.Visibility = Visibility.Visible;
            gridStatisticsSetup.Visibility = Visibility.Collapsed;
            gridReportsSetup.Visibility = Visibility.Collapsed;

            string langString = "";
            if (Lang.TryGetValue("0209", out langString))
            {
                mmSaveCal.Header = langString;
            }

            CM.Header = langString;

            // On the calendar page both save items are always enabled, whereas the other pages
            // enable them only when their content has a width.
            mmSaveCal.IsEnabled = true;
            CM.IsEnabled = true;
        }

        /// <summary>
        /// Shows the statistics page and its setup grid and retitles the save items for the
        /// statistics table. It enables those items depending on the table's width, and regenerates
        /// the statistics if btnGenerate is visible.
        /// </summary>
        private void tbStatistics_Click(object sender, RoutedEventArgs e)
        {
            pfCalendar.Visibility = Visibility.Collapsed;
            borderTitleCal.Visibility = Visibility.Collapsed;
            borderTitleStat.Visibility = Visibility.Visible;
            borderTitleRep.Visibility = Visibility.Collapsed;
            pfReports.Visibility = Visibility.Collapsed;
            pfStatistics.Visibility = Visibility.Visible;

            gridCalendarSetup.Visibility = Visibility.Collapsed;
            gridMonthlyStatistic.Visibility = Visibility.Collapsed;
            gridStatisticsSetup.Visibility = Visibility.Visible;
            gridReportsSetup.Visibility = Visibility.Collapsed;

            string langString = "";
            if (Lang.TryGetValue("0210", out langString))
            {
                mmSaveCal.Header = langString;
                CM.Header = langString;
            }
            else
            {
                mmSaveCal.Header = "Save Statistics Table as image...";
                CM.Header = "Save Statistics Table as image...";
            }

            // Lang can hold an empty text for the key; the English headers are used then as well.
            if (langString == "")
            {
                mmSaveCal.Header = "Save Statistics Table as image...";
                CM.Header = "Save Statistics Table as image...";
            }

            // An ActualWidth of 0 means the table has no rendered width, so there is nothing to
            // save as an image and both items are disabled.
            if (pfStatistics.gridStat.ActualWidth == 0)
            {
                mmSaveCal.IsEnabled = false;
                CM.IsEnabled = false;
            }
            else
            {
                mmSaveCal.IsEnabled = true;
                CM.IsEnabled = true;
            }

            // The editor handlers below show btnGenerate after a change, so pending statistics are
            // rebuilt as soon as this page is entered.
            if (btnGenerate.Visibility == Visibility.Visible)
            {
                btnGenerate_Click_1(this, null);
            }
        }

        /// <summary>
        /// Same page switch for reports. The save items depend on pfReports having a width, and a
        /// pending report is regenerated on entry.
        /// </summary>
        private void tbReports_Click(object sender, RoutedEventArgs e)
        {
            pfCalendar.Visibility = Visibility.Collapsed;

            borderTitleCal.Visibility = Visibility.Collapsed;
            borderTitleStat.Visibility = Visibility.Collapsed;
            borderTitleRep.Visibility = Visibility.Visible;

            pfStatistics.Visibility = Visibility.Collapsed;
            pfReports.Visibility = Visibility.Visible;

            gridCalendarSetup.Visibility = Visibility.Collapsed;
            gridMonthlyStatistic.Visibility = Visibility.Collapsed;
            gridStatisticsSetup.Visibility = Visibility.Collapsed;
            gridReportsSetup.Visibility = Visibility.Visible;

            string langString = "";
            if (Lang.TryGetValue("0451", out langString))
            {
                mmSaveCal.Header = langString;
            }

            CM.Header = langString;

            // An empty text from Lang falls back to English headers.
            if (langString == "")
            {
                mmSaveCal.Header = "Save Chart as image...";
                CM.Header = "Save Statistics Table as image...";
            }

            if (pfReports.ActualWidth == 0)
            {
                mmSaveCal.IsEnabled = false;
                CM.IsEnabled = false;
            }
            else
            {
                mmSaveCal.IsEnabled = true;
                CM.IsEnabled = true;
            }

            // btnGenerateRep_Click_1 does nothing unless mayGenerateReport is true, so it is set
            // here before the pending report is rebuilt.
            if (btnGenerateRep.Visibility == Visibility.Visible)
            {
                mayGenerateReport = true;
                btnGenerateRep_Click_1(this, null);
            }
        }
        #endregion

        #region
        /// <summary>
        /// Pattern shared by the editor handlers below: clear the change flag, snapshot data with
        /// SaveAllDataToTemp, and open the modal editor sized from winSizes. After the editor
        /// closes, act only if the flag was set while it was open.
        /// </summary>
        private void tbAccounts_Click(object sender, RoutedEventArgs e)
        {
            IsAccChange = false;
            SaveAllDataToTemp();
            AccountsWinC accountsWinc = new AccountsWinC();
            double w = 0;
            // Stored sizes are keyed by the window's WinName plus "W" or "H"; a missing key keeps
            // the window's own size.
            if (winSizes.TryGetValue(accountsWinc.WinName + "W", out w))
            {
                accountsWinc.Width = w;
            }
            if (winSizes.TryGetValue(accountsWinc.WinName + "H", out w))
            {
                accountsWinc.Height = w;
            }
            accountsWinc.Owner = this;
            // ShowDialog blocks until the editor closes, so IsAccChange is read only after every
            // edit made in it.
            accountsWinc.ShowDialog();
            if (IsAccChange)
            {

                // ChangeType labels the undo step that SaveAllDataToUndo records.
                ChangeType = "Edit accounts";
                SaveAllDataToUndo();

                // The calendar is regenerated immediately. Statistics and reports are only marked
                // pending by showing their buttons, and tbStatistics_Click or tbReports_Click
                // rebuilds them when their page is opened.
                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);

                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;

                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;
                // The account choices are reloaded through LoadAccToCbox only after a confirmed
                // account change.
                LoadAccToCbox();
            }

        }

        private void tbCategories_Click(object sender, RoutedEventArgs e)
        {
            IsCatChange = false;
            SaveAllDataToTemp();
            EditCatC editCatC = new EditCatC();
            double w = 0;
            if (winSizes.TryGetValue(editCatC.WinName + "W", out w))
            {
                editCatC.Width = w;
            }
            if (winSizes.TryGetValue(editCatC.WinName + "H", out w))
            {
                editCatC.Height = w;
            }
            editCatC.Owner = this;
            editCatC.ShowDialog();
            if (IsCatChange)
            {
                ChangeType = "Edit categories";
                SaveAllDataToUndo();

                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);

                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;

                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;

                // The selected label is kept as text, the list is rebuilt for the active mode, and
                // the same label is selected again. If no entry has that label any more, for
                // example after a rename, the first entry is chosen.
                string tempString = cboxType.SelectedValue.ToString();
                if (tbtnTotal.IsChecked == true)
                {
                    LoadToComboBoxReportTotal();
                }
                if (tbtnTrends.IsChecked == true)
                {
                    LoadToComboBoxReportTrends();
                }

                cboxType.SelectedValue = tempString; if (cboxType.SelectedIndex == -1)
                {
                    cboxType.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Same steps as tbCategories_Click, including rebuilding cboxType and reselecting the
        /// previous label.
        /// </summary>
        private void tbPayees_Click(object sender, RoutedEventArgs e)
        {
            IsPayChange = false;
            SaveAllDataToTemp();
            PayeeWinC payeeWinc = new PayeeWinC();
            double w = 0;
            if (winSizes.TryGetValue(payeeWinc.WinName + "W", out w))
            {
                payeeWinc.Width = w;
            }
            if (winSizes.TryGetValue(payeeWinc.WinName + "H", out w))
            {
                payeeWinc.Height = w;
            }
            payeeWinc.Owner = this;
            payeeWinc.ShowDialog();
            if (IsPayChange)
            {
                ChangeType = "Edit payees";
                SaveAllDataToUndo();

                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);

                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;

                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;

                string tempString = cboxType.SelectedValue.ToString();
                if (tbtnTotal.IsChecked == true)
                {
                    LoadToComboBoxReportTotal();
                }
                if (tbtnTrends.IsChecked == true)
                {
                    LoadToComboBoxReportTrends();
                }

                cboxType.SelectedValue = tempString; if (cboxType.SelectedIndex == -1)
                {
                    cboxType.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Recurrence edits regenerate the calendar and mark statistics and reports pending;
        /// cboxType is not rebuilt.
        /// </summary>
        private void tbRecurrences_Click(object sender, RoutedEventArgs e)
        {
            IsRecChange = false;
            SaveAllDataToTemp();
            RecWindowS recWindowS = new RecWindowS();
            double w = 0;
            if (winSizes.TryGetValue(recWindowS.WinName + "W", out w))
            {
                recWindowS.Width = w;
            }
            if (winSizes.TryGetValue(recWindowS.WinName + "H", out w))
            {
                recWindowS.Height = w;
            }
            recWindowS.Owner = this;
            recWindowS.ShowDialog();
            if (IsRecChange)
            {
                ChangeType = "Edit recurrences";
                SaveAllDataToUndo();

                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);

                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;

                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;

            }
        }

        /// <summary>
        /// After a limits edit only the statistics are marked pending; the calendar and report are
        /// left as they are.
        /// </summary>
        private void tbMonthlyLimits_Click(object sender, RoutedEventArgs e)
        {
            IsLimChange = false;
            SaveAllDataToTemp();

            MonthlyLimitsC monthlyLimitsC = new MonthlyLimitsC();
            double w = 0;
            if (winSizes.TryGetValue(monthlyLimitsC.WinName + "W", out w))
            {
                monthlyLimitsC.Width = w;
            }
            if (winSizes.TryGetValue(monthlyLimitsC.WinName + "H", out w))
            {
                monthlyLimitsC.Height = w;
            }
            monthlyLimitsC.Owner = this;
            monthlyLimitsC.ShowDialog();
            if (IsLimChange)
            {
                ChangeType = "Edit monthly limits";
                SaveAllDataToUndo();

                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Four flags are cleared before the dialog, and each one found set afterwards triggers its
        /// own refresh. Only the currency change records an undo step.
        /// </summary>
        private void tbOptions_Click(object sender, RoutedEventArgs e)
        {
            IsCurrChange = false;
            IsBalOnCalendarChange = false;
            IsRedoClear = false;
            ChangeShowCurrencyCode = false;
            SaveAllDataToTemp();

            OptionsWindowC optionsWindowC = new OptionsWindowC();
            // The subscription lets the options window request a language file load through
            // ToLanguageFileLoad while it is still open.
            optionsWindowC.LanguageFileLoadFromOptWin += new OptionsWindowC.LanguageFileLoadHandler(ToLanguageFileLoad);
            double w = 0;
            if (winSizes.TryGetValue(optionsWindowC.WinName + "W", out w))
            {
                optionsWindowC.Width = w;
            }
            if (winSizes.TryGetValue(optionsWindowC.WinName + "H", out w))
            {
                optionsWindowC.Height = w;
            }
            optionsWindowC.Owner = this;
            optionsWindowC.ShowDialog();
            // Syncs the tray menu check mark with MintoSystemTray after the dialog closes, whether
            // or not anything else changed.
            NotifyIcon_MenuItem3.Checked = MintoSystemTray;
            if (IsCurrChange)
            {
                ChangeType = "Edit currency";
                SaveAllDataToUndo();

                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);

                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;

                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;

            }
            // Toggling the currency code display regenerates the calendar and marks statistics and
            // reports pending, without recording an undo step.
            if (ChangeShowCurrencyCode)
            {
                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);

                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;

                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;

            }
            // A change of the balance-on-calendar option regenerates only the calendar.
            if (IsBalOnCalendarChange)
            {
                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);

            }
            // When the redo stack was cleared in options, the Redo menu item gets its plain header
            // back and is disabled.
            if (IsRedoClear)//if clear redo stack
            {
                string langString = "";
                if (Lang.TryGetValue("0222", out langString))
                {
                    mmRedo.Header = langString;
                }
                else
                {
                    mmRedo.Header = "Redo";
                }
                mmRedo.IsEnabled = false;
            }
        }

        private void mmAccounts_Click(object sender, RoutedEventArgs e)
        {
            tbAccounts_Click(this, null);
        }

        private void mmCategories_Click(object sender, RoutedEventArgs e)
        {
            tbCategories_Click(this, null);
        }

        private void mmPayees_Click(object sender, RoutedEventArgs e)
        {
            tbPayees_Click(this, null);

        }

        private void mmRecurrences_Click(object sender, RoutedEventArgs e)
        {
            tbRecurrences_Click(this, null);
        }

        private void mmLimits_Click(object sender, RoutedEventArgs e)
        {
            tbMonthlyLimits_Click(this, null);
        }



        #endregion

        #region
        /// <summary>
        /// Search follows the editor pattern, and the toolbar text box's contents are handed to the
        /// window as its starting search string before it opens.
        /// </summary>
        private void mmSearch_Click(object sender, RoutedEventArgs e)
        {
            IsTransChange = false;
            SaveAllDataToTemp();
            Search searchWindow = new Search();
            double w = 0;
            if (winSizes.TryGetValue(searchWindow.WinName + "W", out w))
            {
                searchWindow.Width = w;
            }
            if (winSizes.TryGetValue(searchWindow.WinName + "H", out w))
            {
                searchWindow.Height = w;
            }
            searchWindow.searchString = tboxSearch.Text;
            searchWindow.Owner = this;
            searchWindow.ShowDialog();
            if (IsTransChange)
            {
                ChangeType = "Edit transactions";
                SaveAllDataToUndo();

                btnGenerateCal.IsEnabled = true;
                btnGenerateCal.Visibility = Visibility.Visible;
                btnGenerateCal_Click(this, null);

                btnGenerate.IsEnabled = true;
                btnGenerate.Visibility = Visibility.Visible;

                btnGenerateRep.IsEnabled = true;
                btnGenerateRep.Visibility = Visibility.Visible;

            }
        }

        /// <summary>
        /// Generates the report chart from the current toolbar state. It warns about slow daily
        /// charts, checks that a running balance can be computed and that the month range is valid,
        /// then copies the selections into fields and the interval into pfReports before calling
        /// Generate.
        /// </summary>
        private void btnGenerateRep_Click_1(object sender, RoutedEventArgs e)
        {
            // Index 6 is the daily interval (intervalUnit 0 below). With notifications enabled, a
            // span of 3 or more months between the offsets shows a warning first. This runs before
            // the guard below, so the warning can appear even when no chart is generated.
            if (cboxReportBy.SelectedIndex == 6)
            {
                if (needNotifyDailyInterval == true)
                {
                    if (todaySelectedMonthDiffRepE - todaySelectedMonthDiffRepB >= 3)
                    {

                        Microsoft.Windows.Controls.MessageBox.Show("Warning: Daily interval chart generation may take longer ", "Warning",
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            // Nothing is generated until all four selectors have a value and mayGenerateReport is
            // true, which tbReports_Click sets.
            if (cboxAcc2.SelectedValue != null && cboxPay2.SelectedValue != null &&
                cboxReportBy.SelectedValue != null && cboxType.SelectedValue != null && mayGenerateReport == true)
            {
                try
                {
                    bool transWithoutAcc = false;

                    // transWithoutAcc becomes true as soon as one transaction has an empty
                    // Account.
                    foreach (Transact v in Transactions)
                    {
                        if (v.Account == "")
                        {
                            transWithoutAcc = true;
                            break;
                        }
                    }
                    bool runningBalanceNoWBAcc = false;

                    // Index 0 in trend mode is the entry with code -2, which includes the running
                    // balance.
                    if (tbtnTrends.IsChecked == true && cboxType.SelectedIndex == 0)
                    {
                        runningBalanceNoWBAcc = true;
                    }
                    // Generation is refused only when all three hold: some transaction lacks an
                    // account, all accounts are selected (index 0), and the running balance is
                    // requested. That case falls through to the warning below, whose condition is
                    // the exact opposite of this one.
                    if (!transWithoutAcc || cboxAcc2.SelectedIndex != 0 || !runningBalanceNoWBAcc)
                    {
                        // Offsets count months. The begin may equal the end, and a span above 120
                        // is refused. Example: offsets 0 and 120 pass, while 0 and 121 get the
                        // too-long warning.
                        if (todaySelectedMonthDiffRepB <= todaySelectedMonthDiffRepE)
                        {
                            if (todaySelectedMonthDiffRepE - todaySelectedMonthDiffRepB <= 120)
                            {
                                pfReports.documentFileName = documentFileName;
                                // Index 0 of each filter means no filter, stored as the text "All
                                // account" or "All payee"; LoadToComboBoxReportTrends compares
                                // AccountRep with the same text. With nothing selected, the first
                                // entry is selected and the no-filter text is used.
                                if (cboxAcc2.SelectedIndex != -1)
                                {
                                    if (cboxAcc2.SelectedIndex == 0)
                                    {
                                        AccountRep = "All account";
                                    }
                                    else
                                    {
                                        AccountRep = cboxAcc2.SelectedValue.ToString();
                                    }
                                }
                                else
                                {
                                    cboxAcc2.SelectedIndex = 0;
                                    AccountRep = "All account";
                                }
                                if (cboxPay2.SelectedIndex != -1)
                                {
                                    if (cboxPay2.SelectedIndex == 0)
                                    {
                                        PayeeRep = "All payee";
                                    }
                                    else
                                    {
                                        PayeeRep = cboxPay2.SelectedValue.ToString();
                                    }
                                }
                                else
                                {
                                    cboxPay2.SelectedIndex = 0;
                                    PayeeRep = "All payee";
                                }
                                // Each mode has its own lines toggle, so tbtnLinesS is taken from
                                // the one belonging to the checked mode.
                                if (tbtnTrends.IsChecked == true)
                                {
                                    tbtnLinesS = (tbtnLines2.IsChecked == true) ? true : false;
                                }
                                if (tbtnTotal.IsChecked == true)
                                {
                                    tbtnLinesS = (tbtnLines.IsChecked == true) ? true : false;
                                }
                                tbtnColumnsS = (tbtnColumns.IsChecked == true) ? true : false;
                                tbtnTrendsS = (tbtnTrends.IsChecked == true) ? true : false;
                                tbtnTotalS = (tbtnTotal.IsChecked == true) ? true : false;
                                // Both the index and the category code at that index in the
                                // parallel list are kept; -2 and -1 stand for the summary entries.
                                cboxTypeS = cboxType.SelectedIndex;
                                if (cBoxTypeSelectedTypes.Count > cboxType.SelectedIndex || cboxType.SelectedIndex != -1)
                                {
                                    cboxTypeSelectedTypeS = cBoxTypeSelectedTypes[cboxType.SelectedIndex];
                                }
                                pfReports.gridRep.Visibility = Visibility.Visible;
                                // Each report-by index maps to an intervalUnit and intervalValue
                                // pair for pfReports. Indexes 0 to 4 share unit 2 with values 1,
                                // 2, 3, 6 and 12; index 5 uses unit 5 and index 6 uses unit 0,
                                // both with value 1. Any other index leaves the previous pair in
                                // place.
                                if (cboxReportBy.SelectedIndex == 0)
                                {
                                    pfReports.intervalUnit = 2;
                                    pfReports.intervalValue = 1;
                                }
                                if (cboxReportBy.SelectedIndex == 1)
                                {
                                    pfReports.intervalUnit = 2;
                                    pfReports.intervalValue = 2;
                                }
                                if (cboxReportBy.SelectedIndex == 2)
                                {
                                    pfReports.intervalUnit = 2;
                                    pfReports.intervalValue = 3;
                                }
                                if (cboxReportBy.SelectedIndex == 3)
                                {
                                    pfReports.intervalUnit = 2;
                                    pfReports.intervalValue = 6;
                                }
                                if (cboxReportBy.SelectedIndex == 4)
                                {
                                    pfReports.intervalUnit = 2;
                                    pfReports.intervalValue = 12;
                                }
                                if (cboxReportBy.SelectedIndex == 5)
                                {
                                    pfReports.intervalUnit = 5;
                                    pfReports.intervalValue = 1;
                                }
                                if (cboxReportBy.SelectedIndex == 6)
                                {
                                    pfReports.intervalUnit = 0;
                                    pfReports.intervalValue = 1;
                                }

                                // Shows the wait cursor during generation. The cursor is reset
                                // even if Generate throws.
                                Mouse.OverrideCursor = Cursors.Wait;
                                try
                                {
                                    pfReports.Generate();
                                }
                                finally
                                {
                                    Mouse.OverrideCursor = null;
                                }
                                // Runs only after Generate returns normally; if Generate throws,
                                // the exception passes through the finally to the outer catch and
                                // this line is skipped.
                                LoadSelectedMonthName();
                            }
                            else
                            {
                                // Each English default is replaced by the Lang text when its key
                                // exists; the title comes from its own key.
                                string s1 = "Too long interval. The interval must be smaller than 10 years.";
                                string s3 = "Warning";
                                string langString = "";
                                string langString2 = "";
                                if (Lang.TryGetValue("0506", out langString))
                                {
                                    s1 = langString;
                                }
                                if (Lang.TryGetValue("9800", out langString2))
                                {
                                    s3 = langString2;
                                }
                                Microsoft.Windows.Controls.MessageBox.Show(s1, s3, MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        }
                        else
                        {
                            string s1 = "The first month must be earlier than the last one.";
                            string s3 = "Warning";
                            string langString = "";
                            string langString2 = "";
                            if (Lang.TryGetValue("0507", out langString))
                            {
                                s1 = langString;
                            }
                            if (Lang.TryGetValue("9800", out langString2))
                            {
                                s3 = langString2;
                            }
                            Microsoft.Windows.Controls.MessageBox.Show(s1, s3, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }


                        // Reached after generation or after either range warning. The generate
                        // button is hidden until a later change shows it, and the save items are
                        // enabled.
                        btnGenerateRep.IsEnabled = false;
                        btnGenerateRep.Visibility = Visibility.Collapsed;

                        btnReduce.Visibility = Visibility.Visible;
                        btnExpand.Visibility = Visibility.Visible;

                        mmSaveCal.IsEnabled = true;
                        CM.IsEnabled = true;

                    }
                    // Exact complement of the check above, so either the chart path or this
                    // warning runs.
                    if (transWithoutAcc == true && cboxAcc2.SelectedIndex == 0 && runningBalanceNoWBAcc)
                    {
                        string s1 = "To calculate Running balance set Account field of all transactions.";
                        string s3 = "Warning";
                        string langString = "";
                        string langString2 = "";
                        if (Lang.TryGetValue("0452", out langString))
                        {
                            s1 = langString;
                        }
                        if (Lang.TryGetValue("9800", out langString2))
                        {
                            s3 = langString2;
                        }
                        Microsoft.Windows.Controls.MessageBox.Show(s1, s3, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                catch
                {

                }
            }
        }


        /// <summary>
        /// Toggles the setup panel and keeps the menu item's check mark matching its new state.
        /// </summary>
        private void btnOptionsShowHide_Click(object sender, RoutedEventArgs e)
        {
            if (borderSetup.Visibility == Visibility.Visible)
            {
                HideOptionsPanel();
                mmOptionsPanel.IsChecked = false;
            }
            else
            {
                ShowOptionsPanel();
                mmOptionsPanel.IsChecked = true;
            }
        }

        #endregion

        /// <summary>
        /// Formats an amount with the decimal count of the first entry in Currencies, using the
        /// current culture's separators. The code is appended only when ShowCurrencyCode is set,
        /// after a space that stays even when the code is empty. Example with Dec 2, code hidden
        /// and an English culture: 1234.5 becomes "1,234.50 ".
        /// </summary>
        private string CurrencyToString(decimal sum)
        {
            if (Currencies.Count != 0)
            {
                // This first value, which always includes the code, is the one returned when Dec
                // is outside 0 to 4.
                string s = sum.ToString("#,##0") + " " + Currencies[0].Code;
                string curCode = "";
                if (ShowCurrencyCode)
                {
                    curCode = Currencies[0].Code;
                }
                switch (Currencies[0].Dec)
                {
                    case 0:
                        s = sum.ToString("#,##0") + " " + curCode;
                        break;
                    case 1:
                        s = sum.ToString("#,##0.0") + " " + curCode;

                        break;
                    case 2:
                        s = sum.ToString("#,##0.00") + " " + curCode;
                        break;
                    case 3:
                        s = sum.ToString("#,##0.000") + " " + curCode;
                        break;
                    case 4:
                        s = sum.ToString("#,##0.0000") + " " + curCode;
                        break;
                }
                return s;
            }
            else
            {
                // Without any currency, the amount is shown as a whole number with group
                // separators and no code.
                return sum.ToString("#,##0");
            }
        }

    }

}
