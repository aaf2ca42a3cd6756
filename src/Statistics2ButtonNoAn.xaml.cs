/*
 * Stores a statistics-table cell's column and row position, both -1 until assigned. The code here
 * keeps only that position and has no click handling.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace obbevan {
  public partial class Statistics2ButtonNoAn : UserControl, IComponentConnector {
    int columnIndex;
    int rowIndex;

    public Statistics2ButtonNoAn() {
      this.InitializeComponent();
      columnIndex = -1;
      rowIndex = -1;
    }

    public int ColumnIndex {
      get { return columnIndex; }
      set {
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
