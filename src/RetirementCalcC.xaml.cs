/*
 * Computes the yearly saving needed to fund a retirement income and shows the year-by-year
 * schedule as a table and a two-line chart in a WPF window. It reads ages, income, savings, a
 * replacement percentage and two growth rates from the input controls. A run starts in
 * btnGenerate_Click, or from Enter in any input, and goes through LoadControlDataToVars,
 * CalculateData, LoadDataToList and LoadDataToChart in that order. The private fields and the
 * static Retirements list carry the data between these steps. Visible text comes from
 * MainWindow.Lang by numeric-string key, with English fallbacks, and the window stores its size in
 * MainWindow.winSizes when it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using Microsoft.Windows.Controls;
using System.Windows.Documents;
using System.Globalization;
using System.Printing;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting; 


namespace obbevan
{
	/// <summary>
	/// One row of the schedule, one per year of age, built by CalculateData and read by both the
	/// table and the chart.
	/// </summary>
	public class RetirementData
	{
		public int Age { get; set; }
		/// <summary>
		/// Money added to the balance in that year; only the first row also includes the starting
		/// savings.
		/// </summary>
		public decimal Additions { get; set; }
		/// <summary>
		/// Growth earned that year on the previous row's balance, or on the starting savings for
		/// the first row.
		/// </summary>
		public decimal Interest { get; set; }
		/// <summary>
		/// Income withdrawn in that year; it is zero before the retirement age and RIR0 from then
		/// on.
		/// </summary>
		public decimal RIR { get; set; }
		/// <summary>
		/// Balance at the end of the year: the previous balance plus additions and interest, minus
		/// the withdrawal.
		/// </summary>
		public decimal Balance { get; set; }
		public RetirementData(int Age, decimal Additions, decimal Interest, decimal RIR, decimal Balance)
		{
			this.Age = Age;
			this.Additions = Additions;
			this.Interest = Interest;
			this.RIR = RIR;
			this.Balance = Balance;
		}
	}

	public partial class RetirementCalcC : Window
	{

		/// <summary>
		/// Static, so every instance of this window shares one list; each calculation clears and
		/// refills it.
		/// </summary>
		public static List<RetirementData> Retirements = new List<RetirementData>();
		/// <summary>
		/// Growth factors, not percentages: RaB applies before retirement and RaA after it, so an
		/// entry of 5 becomes 1.05.
		/// </summary>
		private decimal RaB, RaA;
		/// <summary>
		/// Current age, retirement age, and the number of years the retirement income must last.
		/// </summary>
		private int ageC, ageR, RYears;
		/// <summary>
		/// IncReplacement is a fraction, so an entry of 75 is stored as 0.75.
		/// </summary>
		private decimal cIncome, cSavings, IncReplacement;
		/// <summary>
		/// Prefix for the size keys stored in MainWindow.winSizes, which gives "RetirementCalcCW"
		/// and "RetirementCalcCH".
		/// </summary>
		public String WinName = "RetirementCalcC";
		public String documentFileName = "";

		public RetirementCalcC()
		{
			this.InitializeComponent();
		}

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

		// Allow window to be dragged around the screen.
		private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Hides the export button and both context-menu items when MainWindow.isProVersion is
		/// false.
		/// </summary>
		private void VersionSetup()
		{
			if (!MainWindow.isProVersion)
			{
				this.btnExport.Visibility = System.Windows.Visibility.Collapsed;
				this.CM.Visibility = System.Windows.Visibility.Collapsed;
				this.CM2.Visibility = System.Windows.Visibility.Collapsed;
			}
		}

		/// <summary>
		/// SetLanguageText must run before any calculation, because LoadDataToList assigns cell
		/// templates to the columns that SetLanguageText creates.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			VersionSetup();

			this.SetLanguageText();

			// Default inputs: age 35, retire at 65, income needed for 20 years, 75% replacement,
			// 5% growth before retirement and 3% after.
			this.lblCAge.Value = 35;
			this.lblRAge.Value = 65;
			this.lblEAge.Value = 20;
			this.tboxIncome.Text = "0";
			this.tboxSavings.Text = "0";
			this.tboxReplacement.Text = "75";
			this.tboxBInv.Text = "5";
			this.tboxAInv.Text = "3";

			this.tiChart.IsSelected = true;

			this.btnExport.Visibility = System.Windows.Visibility.Collapsed;  // The Export button is only enabled when a report has been created.
		}

		/// <summary>
		/// Builds the five-column table view and fills labels, tab headers and menu headers from
		/// MainWindow.Lang. When a key is missing, the text set in the XAML or the English default
		/// is kept.
		/// </summary>
		private void SetLanguageText()
		{
			// Grab the localized text for the headings of the ListView table control.
			string LangCh0 = "Age", LangCh1 = "Additions", LangCh2 = "Interest", LangCh3 = "Retirement income", LangCh4 = "Balance";

			string Lstr = "";
			if (MainWindow.Lang.TryGetValue("2150", out Lstr)) { LangCh0 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2114", out Lstr)) { LangCh1 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2115", out Lstr)) { LangCh2 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2151", out Lstr)) { LangCh3 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2116", out Lstr)) { LangCh4 = Lstr; }

			// Add columns to the table
			GridView GV = new GridView();
			// A width of NaN makes each column size itself to its content.
			GV.AllowsColumnReorder = true;

			GV.Columns.Add(new GridViewColumn()
			{
				Header = LangCh0,
				Width = Double.NaN,
				HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),

			});
			GV.Columns.Add(new GridViewColumn()
			{
				Header = LangCh1,
				Width = Double.NaN,
				HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
			});
			GV.Columns.Add(new GridViewColumn()
			{
				Header = LangCh2,
				Width = Double.NaN,
				HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
			});
			GV.Columns.Add(new GridViewColumn()
			{
				Header = LangCh3,
				Width = Double.NaN,
				HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
			});
			GV.Columns.Add(new GridViewColumn()
			{
				Header = LangCh4,
				Width = Double.NaN,
				HeaderContainerStyle = (Style)this.FindResource("GridViewColumnHeaderStyle_Left"),
			});

			// The header strings set here are the same ones LoadDataToList looks up again to
			// decide which cell template each column gets.
			this.lviewTable.View = GV;

			string Str="";
			if (MainWindow.Lang.TryGetValue("0286", out Str)) { tblockWinTitle.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2103", out Str)) { tblockCalcSet.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2130", out Str)) { tblockRefreshBtn.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2140", out Str)) { tblockCAge.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2141", out Str)) { tblockRAge.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2142", out Str)) { tblockEAge.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2143", out Str)) { tblockIncome.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2144", out Str)) { tblockSavings.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2145", out Str)) { tblockReplacement.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2146", out Str)) { tblockBInv.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2147", out Str)) { tblockAInv.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2148", out Str)) { tblockSavingsRate.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2149", out Str)) { tblockSavingsAmount.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2110", out Str)) { tblockResults.Text = Str; }
			if (MainWindow.Lang.TryGetValue("0106", out Str)) { tblockCloseBtn.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2111", out Str)) { tiTable.Header = Str; }
			if (MainWindow.Lang.TryGetValue("2112", out Str)) { tiChart.Header = Str; }
			if (MainWindow.Lang.TryGetValue("0451", out Str)) { this.CM.Header = Str; }
			if (MainWindow.Lang.TryGetValue("0477", out Str)) { this.CM2.Header = Str; }
			if (MainWindow.Lang.TryGetValue("2110", out Str)) { tblockRes.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2156", out Str)) { tblockAnnRetInc.Text = Str; }
			if (MainWindow.Lang.TryGetValue("2417", out Str)) { tblockExportBtn.Text = Str; }
		}

		// Button for generating the table and chart.
		private void btnGenerate_Click(object sender, RoutedEventArgs e)
		{
			// Empty spin boxes are reset to their minimum, and empty number boxes to 0, so the
			// Convert calls below have values to read.
			if (this.lblCAge.Value == null){ this.lblCAge.Value = this.lblCAge.Minimum; }
			if (this.lblRAge.Value == null){ this.lblRAge.Value = this.lblRAge.Minimum; }
			if (this.lblEAge.Value == null){ this.lblEAge.Value = this.lblEAge.Minimum; }
			if (this.tboxIncome.Value == null){ this.tboxIncome.Value = 0; }
			if (this.tboxSavings.Value == null){ this.tboxSavings.Value = 0; }
			if (this.tboxReplacement.Value == null){ this.tboxReplacement.Value = 0; }
			if (this.tboxBInv.Value == null){ this.tboxBInv.Value = 0; }
			if (this.tboxAInv.Value == null){ this.tboxAInv.Value = 0; }

			string DEstr1 = "'Retirement age' must be greater than 'Current age'.",
			       DEstr2 = "'Current annual income' must be greater than 0.",
			       DEstr3 = "'Income replacement at retirement' must be greater than 0.",
			       DEstr4 = "Warning";
			string Lstr = "";
			if (MainWindow.Lang.TryGetValue("2152", out Lstr)) { DEstr1 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2153", out Lstr)) { DEstr2 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2154", out Lstr)) { DEstr3 = Lstr; }
			if (MainWindow.Lang.TryGetValue("9800", out Lstr)) { DEstr4 = Lstr; }

			// Only the first failed check is reported. The order is: retirement age above current
			// age, then positive income, then positive replacement percentage.
			if (Convert.ToInt32(this.lblCAge.Value)<Convert.ToInt32(this.lblRAge.Value))
			{
				if (Convert.ToDecimal(this.tboxIncome.Text)>0)
				{
					if (Convert.ToDecimal(this.tboxReplacement.Text) > 0)
					{
						// This order matters: CalculateData reads the fields set by
						// LoadControlDataToVars, and the list and chart steps read the Retirements
						// list that CalculateData fills.
						LoadControlDataToVars();
						CalculateData();
						LoadDataToList();
						LoadDataToChart();
						// Export becomes usable only after a calculation has succeeded.
						this.btnExport.IsEnabled = true;
					}
					else
					{
						Microsoft.Windows.Controls.MessageBox.Show(DEstr3, DEstr4, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					}
				}
				else
				{
					Microsoft.Windows.Controls.MessageBox.Show(DEstr2, DEstr4, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
			else
			{
				Microsoft.Windows.Controls.MessageBox.Show(DEstr1, DEstr4, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		/// <summary>
		/// Copies the control values into the fields that CalculateData uses, turning the
		/// percentage entries into factors or fractions.
		/// </summary>
		private void LoadControlDataToVars()
		{
			// Read the control values into the variables.
			RaB = Convert.ToDecimal(tboxBInv.Text)/100+1;
			RaA = Convert.ToDecimal(tboxAInv.Text)/100+1;
			ageC = Convert.ToInt32(lblCAge.Value);
			ageR = Convert.ToInt32(lblRAge.Value);
			RYears = Convert.ToInt32(lblEAge.Value);
			cIncome = Convert.ToDecimal(tboxIncome.Text);
			cSavings = Convert.ToDecimal(tboxSavings.Text);
			IncReplacement = Convert.ToDecimal(tboxReplacement.Text) / 100;
		}

		/// <summary>
		/// Works out the yearly retirement income, the lump sum needed at retirement and the equal
		/// yearly saving that reaches it, then builds the Retirements schedule.
		/// </summary>
		private void CalculateData()
		{
			// Calculate some initial values.
			decimal RIR0 = cIncome * IncReplacement;
			// DecRaA is the one-year discount factor after retirement.
			decimal DecRaA = 1 / RaA;
			decimal NestEgg;
			if (DecRaA!=1)
			{
				// The present value at retirement of RYears withdrawals of RIR0, each discounted
				// from the end of its year: RIR0 times the sum of DecRaA^k for k = 1..RYears,
				// written as a geometric series.
				NestEgg = ((Convert.ToDecimal(Math.Pow(Convert.ToDouble(DecRaA), Convert.ToDouble(RYears))) - 1) / (DecRaA - 1)) * DecRaA * RIR0;
			}
			else
			{
				// With 0% growth the geometric formula would divide by zero, so the sum is just
				// RYears payments. For example, income 50000 at 75% gives RIR0 = 37500, and 20
				// years needs a NestEgg of 750000.
				NestEgg = RYears*RIR0;
			}

			decimal SavingsNeeded;
			if (RaB != 1)
			{
				// Sets the lump sum equal to the grown starting savings plus m equal deposits,
				// where m = ageR - ageC. The denominator 1 + RaB + ... + RaB^(m-1) is the growth
				// of those deposits.
				SavingsNeeded = (NestEgg - cSavings * Convert.ToDecimal(Math.Pow(Convert.ToDouble(RaB), Convert.ToDouble(ageR - ageC)))) / (1 + RaB * ((Convert.ToDecimal(Math.Pow(Convert.ToDouble(RaB), Convert.ToDouble(ageR - ageC - 1))) - 1) / (RaB - 1)));
			}
			else
			{
				// With 0% growth the denominator is just m. For example, ages 35 to 65 give m =
				// 30, and a NestEgg of 750000 with no savings needs 25000 a year.
				SavingsNeeded = (NestEgg - cSavings) / (ageR-ageC-1+1);
			}


			// A new NumberFormatInfo gives culture-independent percent formatting, so 25000/50000
			// shows as 50.00 %.
			NumberFormatInfo nfi = new NumberFormatInfo();
			// When income is zero the savings-rate label keeps its previous text.
			if (cIncome != 0) { tblockSavingsRateV.Text = (Convert.ToDecimal(SavingsNeeded/cIncome)).ToString("P", nfi); }
			tblockSavingsAmountV.Text = StringToCurrency(SavingsNeeded);
			tblockRetIncV.Text = StringToCurrency(RIR0);


			// Calculate each year's balance.
			decimal LastInterest=0;
			Retirements.Clear();

				// The first row is the current age: starting savings plus the first deposit, with
				// growth on the starting savings only.
				Retirements.Add(new RetirementData(ageC, cSavings + SavingsNeeded, cSavings * (RaB - 1), 0, cSavings * (RaB - 1) + cSavings + SavingsNeeded));
		   
				// One row for each remaining year before retirement, so there are m pre-retirement
				// rows in all. Each row's interest comes from the balance of the row before it.
				for (int i = ageC+1; i < ageR; i++)
			    {
					if (RaB != 1)
					{
						LastInterest = Retirements[Retirements.Count - 1].Balance* (RaB- 1);
					}
					else
					{
						LastInterest = 0;
					}
				    Retirements.Add(new RetirementData(i, SavingsNeeded, LastInterest , 0, SavingsNeeded + LastInterest + Retirements[Retirements.Count - 1].Balance));
			    }
		    
			    // RYears withdrawal rows starting at ageR. In the 0% example the balance of 750000
			    // at age 64 falls by 37500 each year and reaches 0 at age 84.
			    for (int i = ageR; i < ageR + RYears; i++)
			    {
					if (RaA != 1)
					{
						LastInterest = Retirements[Retirements.Count - 1].Balance * (RaA - 1);
					}
					else
					{
						LastInterest = 0;
					}
				    Retirements.Add(new RetirementData(i, 0, LastInterest, RIR0, LastInterest + Retirements[Retirements.Count - 1].Balance - RIR0));
			    }
		}

		// Grab the localized text for the headings of the ListView table control.
		private void LoadDataToList()
		{
			// The header texts are looked up again with the same keys used in SetLanguageText, so
			// they can be compared with the column headers.
			string LangCh0 = "Age", LangCh1 = "Additions", LangCh2 = "Interest", LangCh3 = "Retirement income", LangCh4 = "Balance";

			string Lstr = "";
			if (MainWindow.Lang.TryGetValue("2150", out Lstr)) { LangCh0 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2114", out Lstr)) { LangCh1 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2115", out Lstr)) { LangCh2 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2151", out Lstr)) { LangCh3 = Lstr; }
			if (MainWindow.Lang.TryGetValue("2116", out Lstr)) { LangCh4 = Lstr; }

			// Old rows are removed first, so a new calculation replaces the table rather than
			// adding to it.
			this.lviewTable.Items.Clear();

			// Assign the cell templates to the columns of the table
			foreach (GridViewColumn C in ((GridView)((ListView)this.lviewTable).View).Columns)
			{
				if (C.Header == LangCh0) { C.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_RetA"); }
				else if (C.Header == LangCh1) { C.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_RetS"); }
				else if (C.Header == LangCh2) { C.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_RetI"); }
				else if (C.Header == LangCh3) { C.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_RetRIR"); }
				else if (C.Header == LangCh4) { C.CellTemplate = (DataTemplate)this.FindResource("RightAlignTemplate_RetB"); }
				else
				{
					// A column whose header matches none of the texts has its width pinned to its
					// rendered width and then set back to NaN.
					if (Double.IsNaN(C.Width)) { C.Width = C.ActualWidth; }
					// The last column with width set to NaN fills up the rest of the space
					C.Width = Double.NaN;
				}
			}

			// Each element in the data list is added to the table.
			foreach (RetirementData Opt in Retirements)
			{
				// Each row is an anonymous object: ColA holds the age as a number, and ColB to
				// ColE hold the money values as formatted strings.
				this.lviewTable.Items.Add(
					new
					{
						ColA = Opt.Age, ColB = StringToCurrency(Opt.Additions),
						ColC = StringToCurrency(Opt.Interest),
						ColD = StringToCurrency(Opt.RIR), ColE = StringToCurrency(Opt.Balance),
					});
			}	
		}

		// Set up the data for the chart, and style the chart.
		private void LoadDataToChart()
		{
			// Set the chart title.
			string TitleL = "Balance and Retirement income";
			string Lstr = "";
			if (MainWindow.Lang.TryGetValue("2155", out Lstr)) { TitleL = Lstr; }

			// One gradient brush will be used for the background of the Line Data Point of the chart.
			RadialGradientBrush myBrush = new RadialGradientBrush();
			myBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 157, 194, 179), 0.0));
			myBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 029, 117, 084), 1.0));
			myBrush.GradientOrigin = new Point(-0.1, -0.1);
			myBrush.Center = new Point(0.075, 0.015);
			myBrush.RadiusX = 1.05;
			myBrush.RadiusY = 0.9;

			// Another gradient brush for the second chart line.
			RadialGradientBrush myBrush2 = new RadialGradientBrush();
			myBrush2.GradientStops.Add(new GradientStop(Color.FromArgb(255, 225, 225, 100), 0.0));
			myBrush2.GradientStops.Add(new GradientStop(Color.FromArgb(255, 200, 200, 025), 1.0));
			myBrush2.GradientOrigin = new Point(-0.1, -0.1);
			myBrush2.Center = new Point(0.075, 0.015);
			myBrush2.RadiusX = 1.05;
			myBrush2.RadiusY = 0.9;

			this.Chart0.Title = TitleL;
			LAxis0.Title = TitleL;
			this.Chart0.Visibility = System.Windows.Visibility.Visible;

			// Old series are removed first, so a new calculation replaces the lines rather than
			// adding more.
			this.Chart0.Series.Clear();

			// The keys are age strings, so the horizontal axis shows one category per age in list
			// order.
			List<KeyValuePair<string, decimal>> valuesBalance = new List<KeyValuePair<string, decimal>>();
			List<KeyValuePair<string, decimal>> valuesRIR = new List<KeyValuePair<string, decimal>>();
			valuesBalance.Clear();
			valuesRIR.Clear();

			// Starts at 0, so a schedule whose balances never rise above 0 also selects the
			// low-value axis style.
			decimal balancemax=0;

			foreach (RetirementData Opt in Retirements)
			{
				valuesBalance.Add(new KeyValuePair<string, decimal>(Opt.Age.ToString(), Opt.Balance));
				valuesRIR.Add(new KeyValuePair<string, decimal>(Opt.Age.ToString(), Opt.RIR));

				// Look for a high balance value for the chart style. If balance stays under a limit the style
				// will be changed to avoid having labels overlap on the vertical axis labels.
				if (Opt.Balance>balancemax) { balancemax=Opt.Balance; }
			}

			Style Style0 = new Style(typeof(LineDataPoint));
			Style0.Setters.Add(new Setter(Control.BackgroundProperty, myBrush));
			// The data points show their value rounded to a whole number with group separators.
			Style0.Setters.Add(new Setter(DataPoint.DependentValueStringFormatProperty, "{0:#,##0}"));
			Style Style1 = new Style(typeof(LineDataPoint));
			Style1.Setters.Add(new Setter(Control.BackgroundProperty, myBrush2));
			Style1.Setters.Add(new Setter(DataPoint.DependentValueStringFormatProperty, "{0:#,##0}"));

			LineSeries myLineSeries0 = new LineSeries();
			myLineSeries0.Title = "Balance";
			// "Value" and "Key" are the property names of KeyValuePair, which bind each point's
			// height and age label.
			myLineSeries0.DependentValuePath = "Value";
			myLineSeries0.IndependentValuePath = "Key";
			myLineSeries0.ItemsSource = valuesBalance;
			myLineSeries0.DataPointStyle = Style0;

			LineSeries myLineSeries1 = new LineSeries();
			myLineSeries1.Title = "Retirement income";
			myLineSeries1.DependentValuePath = "Value";
			myLineSeries1.IndependentValuePath = "Key";
			myLineSeries1.ItemsSource = valuesRIR;
			myLineSeries1.DataPointStyle = Style1;

			this.Chart0.Series.Add(myLineSeries0);
			this.Chart0.Series.Add(myLineSeries1);

			// Balances below 25 switch the vertical axis to LowValueAxesStyle; any higher peak
			// uses HighValueAxesStyle.
			if (balancemax < 25)
			{
				this.LAxis0.AxisLabelStyle = (Style)this.FindResource("LowValueAxesStyle");
			}
			else
			{
				this.LAxis0.AxisLabelStyle = (Style)this.FindResource("HighValueAxesStyle");
			}
		}

		// Remember the current window size before closing it.
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Sizes are saved only in the normal state, so a maximized or minimized size is not
			// kept. Old entries are removed before the new ones are added under the same keys.
			if (this.WindowState == WindowState.Normal)
			{
				MainWindow.winSizes.Remove(WinName + "W");
				MainWindow.winSizes.Remove(WinName + "H");
				MainWindow.winSizes.Add(WinName + "W", this.ActualWidth);
				MainWindow.winSizes.Add(WinName + "H", this.ActualHeight);
			}
		}

		// Make a string out of the number
		private string StringToCurrency(decimal sum)
		{
			// Group separators and two decimals in the current culture; for example, 1234567.891
			// becomes 1,234,567.89 under an English culture.
			return sum.ToString("#,##0.00");
		}

		private void ContextMenuSave_Chart0(object sender, RoutedEventArgs e)
		{
			
		}

		private void ContextMenuSave2(object sender, RoutedEventArgs e)
		{
		}

		// Remove the filename component, isolate folder path.
		private string RemoveFileName(string FileName)
		{
			string exModifiedFileName = "";
			int indDot = FileName.LastIndexOf('\\');
			if (indDot != -1)
			{
				exModifiedFileName = FileName.Remove(indDot, (FileName.Length - indDot));
			}
			return exModifiedFileName;
		}

		private void btnExport_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// When MainWindow.isProVersion is false, marking the event handled stops the chart's
		/// context menu from opening.
		/// </summary>
		private void Chart0_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			if (!(MainWindow.isProVersion))
			{
				e.Handled = true;
			}
		}

		private void tiChart_GotFocus(object sender, RoutedEventArgs e)
		{
		}

		private void tiTable_GotFocus(object sender, RoutedEventArgs e)
		{
		}

        /// <summary>
        /// Enter in any input runs the same calculation as the button. The sender and event
        /// arguments are not used by btnGenerate_Click, so null is passed.
        /// </summary>
        private void lblCAge_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			if (e.Key == System.Windows.Input.Key.Enter)
			{
				// same code as btnGenerate_Click
				btnGenerate_Click(this, null);
			}
        }

        private void lblRAge_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			if (e.Key == System.Windows.Input.Key.Enter)
			{
				// same code as btnGenerate_Click
				btnGenerate_Click(this, null);
			}
        }

        private void lblEAge_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			if (e.Key == System.Windows.Input.Key.Enter)
			{
				// same code as btnGenerate_Click
				btnGenerate_Click(this, null);
			}
        }

        private void tboxIncome_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			if (e.Key == System.Windows.Input.Key.Enter)
			{
				// same code as btnGenerate_Click
				btnGenerate_Click(this, null);
			}
			// Escape closes the window only while the input's calculator popup is closed, so
			// Escape in an open popup is not taken as a close.
			if (this.tboxIncome.IsOpen == false && e.Key == System.Windows.Input.Key.Escape)
			{
				this.Close(); // close window
			}
			if (this.tboxIncome.IsOpen == false)
			{
				// Typing an arithmetic operator opens the input's popup and fills it with the
				// current value, so the operator can apply to that value. The same Enter, Escape
				// and operator handling repeats for every money and percent input below.
				if (e.Key == System.Windows.Input.Key.Multiply || e.Key == System.Windows.Input.Key.Divide || e.Key == System.Windows.Input.Key.Add || e.Key == System.Windows.Input.Key.Subtract)
				{
					this.tboxIncome.IsOpen = true; // show popup
					this.tboxIncome.DisplayText = this.tboxIncome.Value.ToString(); // set displayed text
				}
			}
        }

        /// <summary>
        /// Same Enter, Escape and operator-key handling as tboxIncome_PreviewKeyDown, for the
        /// current savings input.
        /// </summary>
        private void tboxSavings_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			if (e.Key == System.Windows.Input.Key.Enter)
			{
				// same code as btnGenerate_Click
				btnGenerate_Click(this, null);
			}
			if (this.tboxSavings.IsOpen == false && e.Key == System.Windows.Input.Key.Escape)
			{
				this.Close(); // close window
			}
			if (this.tboxSavings.IsOpen == false)
			{
				if (e.Key == System.Windows.Input.Key.Multiply || e.Key == System.Windows.Input.Key.Divide || e.Key == System.Windows.Input.Key.Add || e.Key == System.Windows.Input.Key.Subtract)
				{
					this.tboxSavings.IsOpen = true; // show popup
					this.tboxSavings.DisplayText = this.tboxSavings.Value.ToString(); // set displayed text
				}
			}
        }

        /// <summary>
        /// Same key handling, for the income replacement percentage.
        /// </summary>
        private void tboxReplacement_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			if (e.Key == System.Windows.Input.Key.Enter)
			{
				// same code as btnGenerate_Click
				btnGenerate_Click(this, null);
			}
			if (this.tboxReplacement.IsOpen == false && e.Key == System.Windows.Input.Key.Escape)
			{
				this.Close(); // close window
			}
			if (this.tboxReplacement.IsOpen == false)
			{
				if (e.Key == System.Windows.Input.Key.Multiply || e.Key == System.Windows.Input.Key.Divide || e.Key == System.Windows.Input.Key.Add || e.Key == System.Windows.Input.Key.Subtract)
				{
					this.tboxReplacement.IsOpen = true; // show popup
					this.tboxReplacement.DisplayText = this.tboxReplacement.Value.ToString(); // set displayed text
				}
			}
        }

        /// <summary>
        /// Same key handling, for the growth rate before retirement.
        /// </summary>
        private void tboxBInv_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			if (e.Key == System.Windows.Input.Key.Enter)
			{
				// same code as btnGenerate_Click
				btnGenerate_Click(this, null);
			}
			if (this.tboxBInv.IsOpen == false && e.Key == System.Windows.Input.Key.Escape)
			{
				this.Close(); // close window
			}
			if (this.tboxBInv.IsOpen == false)
			{
				if (e.Key == System.Windows.Input.Key.Multiply || e.Key == System.Windows.Input.Key.Divide || e.Key == System.Windows.Input.Key.Add || e.Key == System.Windows.Input.Key.Subtract)
				{
					this.tboxBInv.IsOpen = true; // show popup
					this.tboxBInv.DisplayText = this.tboxBInv.Value.ToString(); // set displayed text
				}
			}
        }

        /// <summary>
        /// Same key handling, for the growth rate after retirement.
        /// </summary>
        private void tboxAInv_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			if (e.Key == System.Windows.Input.Key.Enter)
			{
				// same code as btnGenerate_Click
				btnGenerate_Click(this, null);
			}
			if (this.tboxAInv.IsOpen == false && e.Key == System.Windows.Input.Key.Escape)
			{
				this.Close(); // close window
			}
			if (this.tboxAInv.IsOpen == false)
			{
				if (e.Key == System.Windows.Input.Key.Multiply || e.Key == System.Windows.Input.Key.Divide || e.Key == System.Windows.Input.Key.Add || e.Key == System.Windows.Input.Key.Subtract)
				{
					this.tboxAInv.IsOpen = true; // show popup
					this.tboxAInv.DisplayText = this.tboxAInv.Value.ToString(); // set displayed text
				}
			}
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			// When Alt is held, WPF reports the pressed key in SystemKey. Alt+minus shrinks the
			// window by a factor of 1.1, so a width of 1100 becomes 1000.
			if(e.SystemKey==Key.OemMinus)
			{
				this.Width = this.ActualWidth / 1.1;
				this.Height = this.ActualHeight / 1.1;
			}
        }
   }
}
