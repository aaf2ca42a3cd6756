/*
 * A chart panel that shows one of four charts at a time and records which one in the static
 * VisibleChartNumber. Each CreateReport method sets that number, makes its own chart visible and
 * hides the other three, then runs its steps in a fixed order. Reports 0 and 1 run the interval,
 * data and chart steps. Reports 2 and 3 share one data step and differ only in their chart step.
 * Outside the pro edition the chart context menus are hidden, and their opening is blocked.
 * Helpers mark categories as transfers by matching entries in MainWindow.TransCategories, and
 * small data classes carry the interval, balance, category and row values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace obbevan
{
    public partial class Reports : UserControl
    {
        /// <summary>
        /// The field is static, so its value is shared by every Reports instance. It holds 0 to 3,
        /// matching the last CreateReport method that was called.
        /// </summary>
        public static byte VisibleChartNumber = 0;
        public string documentFileName;
        /// <summary>
        /// This list is static, so all Reports instances read and write the same list of intervals.
        /// </summary>
        public static List<BalanceReportInt> BalanceRepInt = new List<BalanceReportInt>();
        public DateTime beginDate, endDate;
        public static DateTime beginDateTemp, endDateTemp1;
        public int intervalValue;
        public byte intervalUnit;
        private decimal minBal;
        private List<CategorySum> catSum = new List<CategorySum>();
        private ObservableCollection<AllDataToChart> AllDataToChart1 =
            new ObservableCollection<AllDataToChart>();

        private System.Windows.Media.LinearGradientBrush RadBlue = 
            new System.Windows.Media.LinearGradientBrush();
        private System.Windows.Media.LinearGradientBrush RadRed =
            new System.Windows.Media.LinearGradientBrush();
        private System.Windows.Media.LinearGradientBrush RadGreen =
            new System.Windows.Media.LinearGradientBrush();
        private System.Globalization.DateTimeFormatInfo cultInfo =
            System.Globalization.DateTimeFormatInfo.CurrentInfo;

        public Reports()
        {
            InitializeComponent();
            SetLinearGradientBrushes();
        }

        /// <summary>
        /// Each call doubles the current width, so repeated calls keep growing it, for example 400,
        /// then 800, then 1600. If the width was never set it is NaN, and NaN times 2 stays NaN.
        /// </summary>
        public void ExpandChart()
        { //set the chart to the double width
            gridRep.Width = gridRep.Width * 2;
        }
        
        /// <summary>
        /// Each brush gets two stops, with the lighter colour at offset 0 and the darker one at
        /// offset 1.
        /// </summary>
        public void SetLinearGradientBrushes()
        {
            //Blue:
            RadBlue.GradientStops.Add
            (new GradientStop(Color.FromArgb(255, 79, 114, 255), 0));
            RadBlue.GradientStops.Add
            (new GradientStop(Color.FromArgb(255, 1, 9, 73), 1));
            RadBlue.EndPoint = new Point(0.5, 1);
            RadBlue.StartPoint = new Point(0.5, 0);
            //Red:
            RadRed.GradientStops.Add
            (new GradientStop(Color.FromArgb(255, 247, 56, 56), 0));
            RadRed.GradientStops.Add
            (new GradientStop(Color.FromArgb(255, 88, 0, 0), 1));
            RadBlue.EndPoint = new Point(0.5, 1);
            RadBlue.StartPoint = new Point(0.5, 0);
            //Green:
            RadGreen.GradientStops.Add
            (new GradientStop(Color.FromArgb(255, 19, 210, 38), 0));
            RadGreen.GradientStops.Add
            (new GradientStop(Color.FromArgb(255, 1, 73, 8), 1));
            RadBlue.EndPoint = new Point(0.5, 1);
            RadBlue.StartPoint = new Point(0.5, 0);
        }

        public void Generate()
        {
        }

        /// <summary>
        /// Visibility.Hidden still reserves layout space, so all four charts keep their space in
        /// the layout and only one is drawn.
        /// </summary>
        public void CreateReport0()
        {
            VisibleChartNumber = 0;
            Chart0.Visibility = System.Windows.Visibility.Visible;
            Chart1.Visibility = System.Windows.Visibility.Hidden;
            ChartPie.Visibility = System.Windows.Visibility.Hidden;
            ChartColumns.Visibility = System.Windows.Visibility.Hidden;

            CreateIntervals1();
            CreateData1();
            DataToChart0();
        }

        public void CreateReport1()
        {
            VisibleChartNumber = 1;
            Chart0.Visibility = System.Windows.Visibility.Hidden;
            Chart1.Visibility = System.Windows.Visibility.Visible;
            ChartPie.Visibility = System.Windows.Visibility.Hidden;
            ChartColumns.Visibility = System.Windows.Visibility.Hidden;

            CreateIntervals1();
            CreateData1();
            DataToChart1();
        }

        /// <summary>
        /// Reports 2 and 3 skip the interval step, because their data comes from CreateData2.
        /// </summary>
        public void CreateReport2()
        {
            VisibleChartNumber = 2;
            Chart0.Visibility = System.Windows.Visibility.Hidden;
            Chart1.Visibility = System.Windows.Visibility.Hidden;
            ChartPie.Visibility = System.Windows.Visibility.Visible;
            ChartColumns.Visibility = System.Windows.Visibility.Hidden;

            CreateData2();
            DataToChart2();
        }

        public void CreateReport3()
        {
            VisibleChartNumber = 3;
            Chart0.Visibility = System.Windows.Visibility.Hidden;
            Chart1.Visibility = System.Windows.Visibility.Hidden;
            ChartPie.Visibility = System.Windows.Visibility.Hidden;
            ChartColumns.Visibility = System.Windows.Visibility.Visible;

            CreateData2();
            DataToChart3();
        }
        
        public void CreateData2()
        {


        }

        public void DataToChart2()
        {

        }

        public void DataToChart3()
        {

        }

        public void CreateIntervals1() { }

        public void CreateData1() { }

       
        private void DataToChart0() { }

        private void DataToChart1() { }


        private void ContextMenuSave_Chart0(object sender, RoutedEventArgs e)
        {
        }
        private void ContextMenuSave_Chart1(object sender, RoutedEventArgs e)
        {
        }
        private void ContextMenuSave_ChartColumns(object sender, RoutedEventArgs e)
        {
        }
        private void ContextMenuSave_ChartPie(object sender, RoutedEventArgs e)
        {
        }

        private void ContextMenuSave1b(object sender, RoutedEventArgs e)
        {
        }
        private void ContextMenuSave2b(object sender, RoutedEventArgs e)
        {
        }
        private void ContextMenuSave3b(object sender, RoutedEventArgs e)
        {
        }
        private void ContextMenuSave4b(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the text before the last backslash. For example, "C:\a\b.png" gives "C:\a". A
        /// name with no backslash returns "", forward slashes are not treated as separators, and a
        /// null name throws.
        /// </summary>
        private string RemoveFileName(string FileName)
        {
            string filePath = "";
            int pos = FileName.LastIndexOf('\\');
            if (pos != -1)
            {
                filePath = FileName.Remove (pos, FileName.Length - pos);
            }
            return filePath;
        }

        /// <summary>
        /// Hides all eight context menu items in the free edition. The ContextMenuOpening handlers
        /// also stop the menus from opening there.
        /// </summary>
        private void VersionSetup()
        {
            if (MainWindow.isProVersion == false)
            {
                CM1.Visibility = System.Windows.Visibility.Hidden;
                CM2.Visibility = System.Windows.Visibility.Hidden;
                CM3.Visibility = System.Windows.Visibility.Hidden;
                CM4.Visibility = System.Windows.Visibility.Hidden;
                CM1b.Visibility = System.Windows.Visibility.Hidden;
                CM2b.Visibility = System.Windows.Visibility.Hidden;
                CM3b.Visibility = System.Windows.Visibility.Hidden;
                CM4b.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        
        /// <summary>
        /// s1 starts as the English header, so it is still used when key "0451" is missing.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            VersionSetup();
            string s1 = "Save Chart as image file...";
            string trRes = "";
            if(MainWindow.Lang.TryGetValue("0451", out trRes))
                s1 = trRes;
            
            CM1.Header = s1;
            CM2.Header = s1;
            CM3.Header = s1;
            CM4.Header = s1;

            // If "0477" is missing, s1 still holds the previous header, so the second four items
            // show the same text as the first four.
            if (MainWindow.Lang.TryGetValue("0477", out trRes))
                s1 = trRes;

            CM1b.Header = s1;
            CM2b.Header = s1;
            CM3b.Header = s1;
            CM4b.Header = s1;
        }
        /// <summary>
        /// In WPF, setting Handled during ContextMenuOpening cancels the menu, so in the free
        /// edition a right click on the chart shows nothing.
        /// </summary>
        private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!MainWindow.isProVersion)
                e.Handled = true;
        }

        private void Chart1_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!MainWindow.isProVersion)
                e.Handled = true;
        }

        private void ChartColumns_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!MainWindow.isProVersion)
                e.Handled = true;
        }

        private void ChartPie_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!MainWindow.isProVersion)
                e.Handled = true;
        }

        /// <summary>
        /// Returns the name with " (Transfer)" added when a category has the same name and type and
        /// a Number above 10000. For example, "Savings" of type 1 matching an entry numbered 10005
        /// gives "Savings (Transfer)". Otherwise the name comes back unchanged, and the loop stops
        /// at the first match.
        /// </summary>
        public string AddTransferToList(string originalName, byte categoryType)
        {
            string category = "";
            category = originalName;
            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (transCat.Name == originalName && 
                    transCat.CategoryType == categoryType &&
                    transCat.Number > 10000)
                {
                    category = originalName + " (Transfer)";
                    break;
                }
            }
            return category;
        }

        /// <summary>
        /// This uses the same three-part test as AddTransferToList, so the two agree on which
        /// categories are transfers. An empty category list gives false.
        /// </summary>
        public bool IsTransferCategory(string category, byte catType)
        {
            bool isTransfer = false;
            foreach (TransCat transCat in MainWindow.TransCategories)
            {
                if (transCat.Name == category && transCat.Number > 10000 && 
                    transCat.CategoryType == catType) {
                    isTransfer = true;
                    break;
                }    
            }
            return isTransfer;
        }

        /// <summary>
        /// Returns true only when the character at pos is '1'. For example, "0110" with pos 1 gives
        /// true, while pos 5 gives false because it is past the end. A null string throws.
        /// </summary>
        private bool StringToBool(string s1, byte pos)
        {
            bool b1 = false;
            if (s1.Length > pos && s1[pos] == '1')
            {
                b1 = true;
            }
            return b1;
        }
    }

    /// <summary>
    /// One numbered reporting interval with its begin and end dates.
    /// </summary>
    public class BalanceReportInt
    {
        public BalanceReportInt(int number, DateTime begin, DateTime end)
        {Number = number; Begin = begin; End = end;}
        public int Number {get; set;}
        public DateTime Begin {get;set;}
        public DateTime End {get;set;}
    }
    
    /// <summary>
    /// The income, expense and balance totals for the interval with the same Number.
    /// </summary>
    public class BalanceReportData
    {
        public BalanceReportData(int number, decimal income, 
            decimal expense, decimal balance)
        {Number = number; Income = income; Expense = expense; Balance = balance;}
        public int Number { get; set; }
        public decimal Income { get; set; }
        public decimal Expense { get; set; }
        public decimal Balance { get; set; }
    }

    public class CategorySum
    {
        public CategorySum(string category, decimal sum)
        { Category = category; Sum = sum; }
        public string Category { get; set; }
        public decimal Sum { get; set; }
    }

    /// <summary>
    /// The constructor replaces the initial empty collection with the one passed in, so the caller
    /// and this row share the same collection object. Passing null leaves RowData null.
    /// </summary>
    public class AllDataToChart
    {
        public string RowName { get; set; }
        public ObservableCollection<decimal> RowData = new ObservableCollection<decimal>();
        public AllDataToChart(string rowname, ObservableCollection<decimal> rowdata)
        { RowName = rowname; RowData = rowdata; }
    }
}
