/*
 * Acts as a statistics-table cell whose image button opens a modal MonthlyLimitsStatC dialog for
 * the category number held in the button's Tag. It raises SaveAllDataToTempFromStatLim before the
 * dialog opens. It raises UndoUpdateFromStatLim afterwards only if MainWindow.IsLimChange is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace obbevan {
  public partial class Statistics2ButtonNoAnLim : UserControl, IComponentConnector {
    int columnIndex;
    int rowIndex;

    public event UndoUpdateLimHandler UndoUpdateFromStatLim;
    public event SaveAllDataToTemp SaveAllDataToTempFromStatLim;

    public Statistics2ButtonNoAnLim() {
      this.InitializeComponent();
      columnIndex = -1;
      rowIndex = -1;
    }

    private void btnImage_Click(object sender, RoutedEventArgs e) {
      // The flag is cleared before the dialog opens so that a true value afterwards cannot be left
      // over from an earlier click.
      MainWindow.IsLimChange = false;
      // Each event is raised with this control as sender, and is skipped when no handler is
      // attached.
      if (SaveAllDataToTempFromStatLim != null) {
        SaveAllDataToTempFromStatLim(this);
      }
      
      MonthlyLimitsStatC w2 = new MonthlyLimitsStatC();
      // Convert.ToInt32 throws FormatException if Tag is a non-numeric string.
      w2.CatNumber = Convert.ToInt32(btnImage.Tag);
      double winWidth = 0.0;
      if (MainWindow.winSizes.TryGetValue(w2.WinName + "W", out winWidth)) {
        w2.Width = winWidth;
      }
      if (MainWindow.winSizes.TryGetValue(w2.WinName + "H", out winWidth)) {
        w2.Height = winWidth;
      }                
      w2.Owner = Window.GetWindow(this);
      w2.ShowDialog();
      // Checked only after the modal dialog has returned.
      if (MainWindow.IsLimChange) {
        if (UndoUpdateFromStatLim != null) {
          UndoUpdateFromStatLim(this);
        }
      }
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

    /// <summary>
    /// Both delegates pass the control that raised the event, so handlers can tell which cell
    /// fired.
    /// </summary>
    public delegate void UndoUpdateLimHandler(Statistics2ButtonNoAnLim sender);

    public delegate void SaveAllDataToTemp(Statistics2ButtonNoAnLim sender);
  }
}
