/*
 * Hosts a calculator control in a draggable window, titles it from the shared language table when
 * loaded, and copies the control's memory into a static field on MainWindow when closing, so the
 * value outlives this window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;


namespace obbevan
{
    /// <summary>
    /// Interaction logic for CalculatorC.xaml
    /// </summary>

    public partial class CalculatorC : Window
    {
        public CalculatorC()
        {
            InitializeComponent();
        }


        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // Runs on every close path, including the close button, so the memory is saved however
            // the window is closed.
            MainWindow.CalcMem = this.calccontrol.Memory;

        }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //------------ Multi-Language Support ------------
            string ulang = "";

            // When the key is missing, the title keeps the text set in XAML.
            if (MainWindow.Lang.TryGetValue("2100", out ulang)) { this.tblockWinTitle.Text = ulang; }

        }



    }


}
