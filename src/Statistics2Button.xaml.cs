/*
 * Acts as a clickable cell of the second statistics table: it stores its grid column and row, and
 * on mouse-up opens a modal Statistics2InfoC details window for that cell. The row picks an entry
 * in Statistics2.Adatlista1, whose category, subcategory and description are turned from internal
 * marker strings into localized display labels. The column picks a period from
 * Statistics2.Intervals. Both indices start at -1 and must be set through ColumnIndex and RowIndex
 * before a click has any effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace obbevan {
  public partial class Statistics2Button : UserControl, IComponentConnector {
      int columnIndex;
      int rowIndex;

      public Statistics2Button() {
        this.InitializeComponent();
        columnIndex = -1;
        rowIndex = -1;
      }

      private void UserControl_MouseUp(object sender, MouseButtonEventArgs e) {
        // These are English fallback labels, each replaced by its MainWindow.Lang entry when that
        // key exists.
        string allIncCat = "All income categories";
        string allExpCat = "All expense categories";
        string allSel = "All";
        string noCat = "[No category]";
        string noSubCat = "[No subcategory]";
        string tempStr;
        
        if (MainWindow.Lang.TryGetValue("0435", out tempStr)) {
          allIncCat = tempStr;
        }
        if (MainWindow.Lang.TryGetValue("0436", out tempStr)) {
          allExpCat = tempStr;
        }
        MainWindow.Lang.TryGetValue("0437", out tempStr);
        if (MainWindow.Lang.TryGetValue("0439", out tempStr)) {
          allSel = tempStr;
        }
        MainWindow.Lang.TryGetValue("0438", out tempStr);
        if (MainWindow.Lang.TryGetValue("0440", out tempStr)) {
          // The localized labels are wrapped in brackets so they can be compared with the Category
          // and Subcategory values of rows in the checks below.
          noCat = "[" + tempStr + "]";
        }
        if (MainWindow.Lang.TryGetValue("0441", out tempStr)) {
          noSubCat = "[" + tempStr + "]";
        }

        // -1 means the cell position was never assigned, so the click is ignored.
        if (columnIndex != -1 && rowIndex != -1) {                  
          Statistics2InfoC w2 = new Statistics2InfoC();
          double winWidth = 0.0;
          // Restores a saved window size keyed by the window's WinName plus "W" or "H"; without an
          // entry the window keeps its default size.
          if (MainWindow.winSizes.TryGetValue(w2.WinName + "W", out winWidth)) {
            w2.Width = winWidth;
          }
          if (MainWindow.winSizes.TryGetValue(w2.WinName + "H", out winWidth)) {
            w2.Height = winWidth;
          }
          // Values such as "---income---" mark summary rows rather than real categories, and are
          // shown as the localized all-categories labels.
          if (Statistics2.Adatlista1[rowIndex].Category == "---income---") {            
            w2.tblockCat = allIncCat;
          } else if (Statistics2.Adatlista1[rowIndex].Category == "---expense---") {            
            w2.tblockCat = allExpCat;
          } else if (Statistics2.Adatlista1[rowIndex].Category == "---balance---") {
            w2.tblockCat = allSel;
          } else {            
            w2.tblockCat = Statistics2.Adatlista1[rowIndex].Category;
          }
          if (Statistics2.Adatlista1[rowIndex].Subcategory == "---cat---") {
            w2.tblockSubcat = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Subcategory == "---income---") {
            w2.tblockSubcat = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Subcategory == "---expense---") {            
            w2.tblockSubcat = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Subcategory == "---balance---") {
            w2.tblockSubcat = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Subcategory == noSubCat) {
            w2.tblockSubcat = "-";
          } else {
            w2.tblockSubcat = Statistics2.Adatlista1[rowIndex].Subcategory;
          }
          // Every description marker collapses to the single "All" label, whatever level of
          // summary row it marks.
          if (Statistics2.Adatlista1[rowIndex].Description == "---cat---") {
            w2.tblockName = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Description == "---subcat---") {
            w2.tblockName = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Description == "---income---") {
            w2.tblockName = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Description == "---expense---") {
            w2.tblockName = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Description == "---balance---") {
            w2.tblockName = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Description == "---nocat---") {
            w2.tblockName = allSel;
          } else if (Statistics2.Adatlista1[rowIndex].Description == "---nosubcat---") {
            w2.tblockName = allSel;
          } else {
            w2.tblockName = Statistics2.Adatlista1[rowIndex].Description;
          }

          // This runs after the assignments above, so a row with no category shows "-" for both
          // category and subcategory, overriding whatever was chosen earlier.
          if (Statistics2.Adatlista1[rowIndex].Category == noCat) {
            w2.tblockCat = "-";
            w2.tblockSubcat = "-";
          }

          // A column index equal to the number of per-interval sums is the extra total column. Its
          // range runs from the first interval's Begin to the last one's End. For example, with 3
          // sums, column 3 spans Intervals[0].Begin through Intervals[2].End. This needs
          // Adatlista2 to have at least one row.
          if (columnIndex == Statistics2.Adatlista2[0].Sum.Count) {
            w2.tblockBegin = Statistics2.Intervals[0].Begin.ToShortDateString();
            w2.tblockEnd = Statistics2.Intervals[columnIndex - 1].End.ToShortDateString();
            w2.RowIndex = rowIndex;
            // The owner ties the modal dialog to the window that contains this control.
            w2.Owner = Window.GetWindow(this);
            w2.ShowDialog();
          } else {
            // Any other column shows the dates of its own interval.
            w2.tblockBegin = Statistics2.Intervals[columnIndex].Begin.ToShortDateString();
            w2.tblockEnd = Statistics2.Intervals[columnIndex].End.ToShortDateString();
            w2.RowIndex = rowIndex;
            w2.Owner = Window.GetWindow(this);
            w2.ShowDialog();
          }
        }
      }

      public int ColumnIndex {
        get { return columnIndex; }
        set {
          // The setter stores the value only when it differs, and raises no change notification.
          if (columnIndex != value) {
            columnIndex = value;
          }
        }
      }

      public int RowIndex {
        get { return rowIndex; }
        set {
          if (rowIndex != value) {
            rowIndex = value;
          }
        }
      }
    }
}
