/*
 * Fills the main window's menu headers, toolbar labels, panel captions, button contents and
 * tooltips with text looked up in Lang by four-digit string keys. A key that is not found leaves
 * that control's current text as it is, so a partial language table still labels every control it
 * covers. Many keys feed more than one control, so one translated entry changes several places at
 * once. The headers of mmSaveCal and CM follow whichever title border (calendar, statistics or
 * report) is visible at the moment of the call.
 */
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Windows.Xps;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace obbevan
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Every assignment is guarded by TryGetValue and writes only one Header, Text, Content or
        /// ToolTip. Calling the method again after Lang changes relabels the same controls with no
        /// other side effects, apart from the search box color set at the end.
        /// </summary>
        private void SetLanguageText()
        {
            // The empty start value is never used: TryGetValue must assign the out parameter, and
            // the value is read only when the lookup succeeds.
            string existingValue = "";

            // The File menu keys are not in menu order (0211 and 0212 sit between 0202 and 0203),
            // so each control is tied to its key, not to its position in the list.
            if (Lang.TryGetValue("0200", out existingValue)) { mmFile.Header = existingValue; }
            if (Lang.TryGetValue("0201", out existingValue)) { mmNew.Header = existingValue; }
            if (Lang.TryGetValue("0202", out existingValue)) { mmOpen.Header = existingValue; }
            if (Lang.TryGetValue("0211", out existingValue)) { mmRecent.Header = existingValue; }
            if (Lang.TryGetValue("0212", out existingValue)) { mmRecentEmpty.Header = existingValue; }
            if (Lang.TryGetValue("0203", out existingValue)) { mmOpenSample.Header = existingValue; }
            if (Lang.TryGetValue("0204", out existingValue)) { mmSave.Header = existingValue; }
            if (Lang.TryGetValue("0205", out existingValue)) { mmSaveAs.Header = existingValue; }
            if (Lang.TryGetValue("0206", out existingValue)) { mmRestoreBackup.Header = existingValue; }
            if (Lang.TryGetValue("0207", out existingValue)) { mmProperties.Header = existingValue; }
            if (Lang.TryGetValue("0208", out existingValue)) { mmQuit.Header = existingValue; }
            if (Lang.TryGetValue("0209", out existingValue)) { mmSaveCal.Header = existingValue; }
            if (Lang.TryGetValue("0213", out existingValue)) { mmPrintCal.Header = existingValue; }
            
            // The Edit header uses key 9912 while its two items use 022x keys; keys starting with
            // 99 also label several controls further down.
            if (Lang.TryGetValue("9912", out existingValue)) { mmEdit.Header = existingValue; }
            if (Lang.TryGetValue("0221", out existingValue)) { mmUndo.Header = existingValue; }
            if (Lang.TryGetValue("0222", out existingValue)) { mmRedo.Header = existingValue; }
            
            if (Lang.TryGetValue("0240", out existingValue)) { mmView.Header = existingValue; }
            if (Lang.TryGetValue("0241", out existingValue)) { mmCalendar.Header = existingValue; }
            if (Lang.TryGetValue("0242", out existingValue)) { mmStatistics.Header = existingValue; }
            if (Lang.TryGetValue("0243", out existingValue)) { mmReports.Header = existingValue; }
            if (Lang.TryGetValue("0244", out existingValue)) { mmToolbar.Header = existingValue; }
            if (Lang.TryGetValue("0245", out existingValue)) { mmOptionsPanel.Header = existingValue; }

            if (Lang.TryGetValue("0260", out existingValue)) { mmTools.Header = existingValue; }
            if (Lang.TryGetValue("0261", out existingValue)) { mmAccounts.Header = existingValue; }
            if (Lang.TryGetValue("0262", out existingValue)) { mmCategories.Header = existingValue; }
            if (Lang.TryGetValue("0263", out existingValue)) { mmRecurrences.Header = existingValue; }
            if (Lang.TryGetValue("0264", out existingValue)) { mmLimits.Header = existingValue; }
            // 9927 and 2402 each label a menu entry here and a toolbar button below, so one
            // translation changes both.
            if (Lang.TryGetValue("9927", out existingValue)) { mmReminders.Header = existingValue; }
            if (Lang.TryGetValue("2402", out existingValue)) { mmSearch.Header = existingValue; }
            if (Lang.TryGetValue("0265", out existingValue)) { mmImport.Header = existingValue; }
            if (Lang.TryGetValue("0266", out existingValue)) { mmImportQIF.Header = existingValue; }

            if (Lang.TryGetValue("0267", out existingValue)) { mmExport.Header = existingValue; }
            if (Lang.TryGetValue("0269", out existingValue)) { mmExportEvent.Header = existingValue; }
            if (Lang.TryGetValue("0272", out existingValue)) { mmExportAccount.Header = existingValue; }
            if (Lang.TryGetValue("0273", out existingValue)) { mmExportPayee.Header = existingValue; }
            if (Lang.TryGetValue("0268", out existingValue)) { mmOptions.Header = existingValue; }
            
            if (Lang.TryGetValue("0270", out existingValue)) { mmPayees.Header = existingValue; }

            // Calculator entries use 0280 to 0286; the help menu uses 0290 to 0297, with 0805 and
            // 2210 placed among them.
            if (Lang.TryGetValue("0280", out existingValue)) { mmCalculators.Header = existingValue; }
            if (Lang.TryGetValue("0281", out existingValue)) { mmCalc.Header = existingValue; }
            if (Lang.TryGetValue("0282", out existingValue)) { mmSavCalc.Header = existingValue; }
            if (Lang.TryGetValue("0283", out existingValue)) { mmFutureValueCalc.Header = existingValue; }
            if (Lang.TryGetValue("0284", out existingValue)) { mmLoanCalc.Header = existingValue; }
            if (Lang.TryGetValue("0285", out existingValue)) { mmMortgageCalc.Header = existingValue; }
            if (Lang.TryGetValue("0286", out existingValue)) { mmRetirementCalc.Header = existingValue; }
            if (Lang.TryGetValue("0290", out existingValue)) { mmHelpM.Header = existingValue; }
            if (Lang.TryGetValue("0291", out existingValue)) { mmHelp.Header = existingValue; }
            if (Lang.TryGetValue("0805", out existingValue)) { mmTT.Header = existingValue; }
            if (Lang.TryGetValue("2210", out existingValue)) { mmBuy.Header = existingValue; }
            if (Lang.TryGetValue("0292", out existingValue)) { mmActivation.Header = existingValue; }
            if (Lang.TryGetValue("0293", out existingValue)) { mmHomepage.Header = existingValue; }
            if (Lang.TryGetValue("0294", out existingValue)) { mmAbout.Header = existingValue; }
            if (Lang.TryGetValue("0295", out existingValue)) { mmSupport.Header = existingValue; }
            if (Lang.TryGetValue("0296", out existingValue)) { mmRelease.Header = existingValue; }
            if (Lang.TryGetValue("0297", out existingValue)) { mmUpdates.Header = existingValue; }
            
            // Toolbar labels reuse the menu keys, for example 0241 for both mmCalendar and tbCal.
            // Only textbMonthlyCharts has a key of its own (0478).
            if (Lang.TryGetValue("0241", out existingValue)) { tbCal.Text = existingValue; }
            if (Lang.TryGetValue("0478", out existingValue)) { textbMonthlyCharts.Text = existingValue; }
            if (Lang.TryGetValue("0242", out existingValue)) { tbStat.Text = existingValue; }
            if (Lang.TryGetValue("0243", out existingValue)) { tbChart.Text = existingValue; }
            if (Lang.TryGetValue("0261", out existingValue)) { tbAcc.Text = existingValue; }
            if (Lang.TryGetValue("0270", out existingValue)) { tbPay.Text = existingValue; }
            if (Lang.TryGetValue("0262", out existingValue)) { tbCat.Text = existingValue; }
            if (Lang.TryGetValue("0264", out existingValue)) { tbLim.Text = existingValue; }
            if (Lang.TryGetValue("0263", out existingValue)) { tbRec.Text = existingValue; }
            if (Lang.TryGetValue("0268", out existingValue)) { tbOpt.Text = existingValue; }
            if (Lang.TryGetValue("9927", out existingValue)) { tbRem.Text = existingValue; }
            if (Lang.TryGetValue("2402", out existingValue)) { tbSear.Text = existingValue; }
            
            // Panel captions: 9905 serves the calendar, statistics and chart account labels, and
            // 0410/0411 serve both from/to pairs.
            if (Lang.TryGetValue("0430", out existingValue)) { tblockMStat.Text = existingValue; }
            if (Lang.TryGetValue("9902", out existingValue)) { tblockMInc.Text = existingValue; }
            if (Lang.TryGetValue("9901", out existingValue)) { tblockMExp.Text = existingValue; }
            if (Lang.TryGetValue("9911", out existingValue)) { tblockMBal.Text = existingValue; }
            if (Lang.TryGetValue("0903", out existingValue)) { tblockMIBal.Text = existingValue; }
            if (Lang.TryGetValue("0484", out existingValue)) { tblockMEBal.Text = existingValue; }
            if (Lang.TryGetValue("0400", out existingValue)) { tblockCalOpt.Text = existingValue; }
            if (Lang.TryGetValue("0403", out existingValue)) { tblockCalMonth.Text = existingValue; }
            if (Lang.TryGetValue("9905", out existingValue)) { tblockCalAcc.Text = existingValue; }
            if (Lang.TryGetValue("0401", out existingValue)) { tblockStatOpt.Text = existingValue; }
            if (Lang.TryGetValue("0410", out existingValue)) { tblockStatFrom.Text = existingValue; }
            if (Lang.TryGetValue("0411", out existingValue)) { tblockStatTo.Text = existingValue; }
            if (Lang.TryGetValue("9905", out existingValue)) { tblockStatAcc.Text = existingValue; }
            if (Lang.TryGetValue("0243", out existingValue)) { tblockChartOpt.Text = existingValue; }
            if (Lang.TryGetValue("0410", out existingValue)) { tblockChartFrom.Text = existingValue; }
            if (Lang.TryGetValue("0411", out existingValue)) { tblockChartTo.Text = existingValue; }
            if (Lang.TryGetValue("0473", out existingValue)) { tblockReportBy.Text = existingValue; }
            if (Lang.TryGetValue("9905", out existingValue)) { tblockChartAcc.Text = existingValue; }
            if (Lang.TryGetValue("9926", out existingValue)) { tblockChartPay.Text = existingValue; }
            if (Lang.TryGetValue("0420", out existingValue)) { tblockChartRType.Text = existingValue; }
            // The two report-type buttons take the text as Content, replacing whatever they held
            // before.
            if (Lang.TryGetValue("0421", out existingValue)) { tbtnTrends.Content = existingValue; }
            if (Lang.TryGetValue("0422", out existingValue)) { tbtnTotal.Content = existingValue; }
            if (Lang.TryGetValue("0423", out existingValue)) { tblockChartDatabase.Text = existingValue; }
            if (Lang.TryGetValue("0424", out existingValue)) { tblockChartCType.Text = existingValue; }
            if (Lang.TryGetValue("0449", out existingValue)) { tblockPie.Text = existingValue; }
            if (Lang.TryGetValue("0425", out existingValue)) { tblockLines.Text = existingValue; }
            if (Lang.TryGetValue("0426", out existingValue)) { tblockColumns.Text = existingValue; }
            // The search box's own Text is set to the translated string, and the end of the method
            // colors it gray.
            if (Lang.TryGetValue("2401", out existingValue)) { tboxSearch.Text = existingValue; }

            if (Lang.TryGetValue("0443", out existingValue)) { tblockDailyRunBal.Text = existingValue; }

            // From here on, 0461 to 0463, 0443, 1600 and 0430 each feed one tooltip or caption
            // plus two menu headers, one in the mmvM group and one in the mmM group.
            if (Lang.TryGetValue("0452", out existingValue)) { acNoAcc.Text = existingValue; }
            if (Lang.TryGetValue("0453", out existingValue)) { btnOptionsShowHide.ToolTip = existingValue; }
            if (Lang.TryGetValue("0463", out existingValue)) { tbExpenses.ToolTip = existingValue; }
            if (Lang.TryGetValue("0462", out existingValue)) { tbIncomes.ToolTip = existingValue; }
            if (Lang.TryGetValue("0461", out existingValue)) { tbBalance.ToolTip = existingValue; }
            if (Lang.TryGetValue("1600", out existingValue)) { tbLimits.ToolTip = existingValue; }
            if (Lang.TryGetValue("0467", out existingValue)) { tbSt.ToolTip = existingValue; }
            if (Lang.TryGetValue("0463", out existingValue)) { mmvMExpense.Header = existingValue; }
            if (Lang.TryGetValue("0462", out existingValue)) { mmvMIncome.Header = existingValue; }
            if (Lang.TryGetValue("0461", out existingValue)) { mmvMIncExpBal.Header = existingValue; }
            if (Lang.TryGetValue("0443", out existingValue)) { mmvMRunBal.Header = existingValue; }
            if (Lang.TryGetValue("1600", out existingValue)) { mmvMLimits.Header = existingValue; }
            if (Lang.TryGetValue("0430", out existingValue)) { mmvMStatistic.Header = existingValue; }
            if (Lang.TryGetValue("0463", out existingValue)) { mmMExpense.Header = existingValue; }
            if (Lang.TryGetValue("0462", out existingValue)) { mmMIncome.Header = existingValue; }
            if (Lang.TryGetValue("0461", out existingValue)) { mmMIncExpBal.Header = existingValue; }
            if (Lang.TryGetValue("0443", out existingValue)) { mmMRunBal.Header = existingValue; }
            if (Lang.TryGetValue("1600", out existingValue)) { mmMLimits.Header = existingValue; }
            if (Lang.TryGetValue("0430", out existingValue)) { mmMStatistic.Header = existingValue; }
            // All five previous-month buttons share 0454 and all five next-month buttons share
            // 0456; each repeated lookup returns the same string.
            if (Lang.TryGetValue("0454", out existingValue)) { btnPrevMonth.ToolTip = existingValue; }
            if (Lang.TryGetValue("0454", out existingValue)) { btnPrevMonth1.ToolTip = existingValue; }
            if (Lang.TryGetValue("0454", out existingValue)) { btnPrevMonth2.ToolTip = existingValue; }
            if (Lang.TryGetValue("0454", out existingValue)) { btnPrevMonth3.ToolTip = existingValue; }
            if (Lang.TryGetValue("0454", out existingValue)) { btnPrevMonth4.ToolTip = existingValue; }
            if (Lang.TryGetValue("0456", out existingValue)) { btnNextMonth.ToolTip = existingValue; }
            if (Lang.TryGetValue("0456", out existingValue)) { btnNextMonth1.ToolTip = existingValue; }
            if (Lang.TryGetValue("0456", out existingValue)) { btnNextMonth2.ToolTip = existingValue; }
            if (Lang.TryGetValue("0456", out existingValue)) { btnNextMonth3.ToolTip = existingValue; }
            if (Lang.TryGetValue("0456", out existingValue)) { btnNextMonth4.ToolTip = existingValue; }   
            
            // The title bar buttons get the same text plus a fixed keyboard hint: a 0454 value of
            // X becomes "X  [Alt+Left key]", with two spaces before the bracket.
            if (Lang.TryGetValue("0454", out existingValue)) { btnTitleCalPrev.ToolTip = existingValue + "  [Alt+Left key]"; }
            if (Lang.TryGetValue("0456", out existingValue)) { btnTitleCalNext.ToolTip = existingValue + "  [Alt+Right key]"; }
           
            if (Lang.TryGetValue("2417", out existingValue)) { tblockExportButton.Text = existingValue; }
            if (Lang.TryGetValue("0479", out existingValue)) { tblockCalendarSetupBtn.Text = existingValue; }
            if (Lang.TryGetValue("0480", out existingValue)) { tblockStatisticSetupBtn.Text = existingValue; }
            
            // mmSaveCal.Header and CM.Header are chosen by the visible title border: 0209 for
            // calendar, 0210 for statistics, 0451 for report. These three checks set one of the
            // two targets and the next three set the other. With only the statistics border
            // visible, both end up with the 0210 text, replacing the 0209 header mmSaveCal got
            // near the top. With no border visible, CM is left unchanged.
            if (borderTitleCal.Visibility == Visibility.Visible)
            {
                if (Lang.TryGetValue("0209", out existingValue)) { CM.Header = existingValue; }
            }
            
            if (borderTitleStat.Visibility == Visibility.Visible)
            {
                if (Lang.TryGetValue("0210", out existingValue)) { mmSaveCal.Header = existingValue; }
            }

            if (borderTitleRep.Visibility == Visibility.Visible)
            {
                if (Lang.TryGetValue("0451", out existingValue)) { CM.Header = existingValue; }
            }
            
            // Second pass over the same borders with the targets swapped. Because the report check
            // runs last in each pass, its text wins for both targets if more than one border is
            // visible.
            if (borderTitleCal.Visibility == Visibility.Visible)
            {
                if (Lang.TryGetValue("0209", out existingValue)) { mmSaveCal.Header = existingValue; }
            }

            if (borderTitleStat.Visibility == Visibility.Visible)
            {
                if (Lang.TryGetValue("0210", out existingValue)) { CM.Header = existingValue; }
            }

            if (borderTitleRep.Visibility == Visibility.Visible)
            {
                if (Lang.TryGetValue("0451", out existingValue)) { mmSaveCal.Header = existingValue; }
            }
            
            // The gray foreground is applied on every call, whether or not key 2401 was found for
            // the search box text.
            tboxSearch.Foreground = Brushes.Gray;
        }
    }
}
