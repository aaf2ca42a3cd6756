/*
 * Fills the search window's filter lists from MainWindow's shared collections and keeps each
 * filter's input control enabled only while its checkbox is ticked. Display labels come from
 * MainWindow.Lang by numeric key, with built-in English text when a key is missing. FillCategory
 * builds two lists in step: visible text in cboxCat and matching CBoxCatType entries, so one index
 * addresses both. Each checkbox handler enables or disables its controls and, once WinLoaded is
 * set and DynamicSearchResults is on, reruns btnSearch_Click at once. Window_Closing writes the
 * window size back to MainWindow.winSizes.
 */
namespace obbevan
    {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.ComponentModel;
    using System.Windows.Markup;
    using System.Xml.Linq;
    using Microsoft.Win32;
    using System.Drawing;

    public partial class Search : Window
        {
        /// <summary>
        /// Rebuilds cboxCat and cBoxCatType together, so entry k of one always matches entry k of
        /// the other. Pass i=0 is Income and i=1 is Expense. Each top-level category (Parent 0) is
        /// followed by its subcategories, marked with level 0 or 1. The stored name leaves out the
        /// AddTransfer text that the label shows.
        /// </summary>
        private void FillCategory()
            {
            string Income = "Income";
            string Expense = "Expense";
            string tmpLang = "";
            if (MainWindow.Lang.TryGetValue("9902", out tmpLang)) Income = tmpLang;
            if (MainWindow.Lang.TryGetValue("9901", out tmpLang)) Expense = tmpLang;

            cboxCat.Items.Clear();
            cBoxCatType.Clear();

            string[] IncExp = {Income, Expense};
            for (int i = 0; i < 2; i++)
                {
                // With cboxType unticked, both passes run. With it ticked, cboxIncExp index 1
                // skips Expense and index 2 skips Income, so 1 lists income only, 2 expense only,
                // and 0 both.
                if (cboxType.IsChecked != true || (cboxIncExp.SelectedIndex != 1 || i != 1) && (cboxIncExp.SelectedIndex != 2 || i != 0))
                    {
                    foreach (TransCat cat in MainWindow.TransCategories)
                        if (cat.Parent == 0 && cat.CategoryType == i)
                            {
                            cboxCat.Items.Add(IncExp[i] + ": " + AddTransfer(cat.Name));
                            cBoxCatType.Add(new CBoxCatType(Convert.ToByte(i), cat.Name, "", Convert.ToByte(0)));
                            // Scans the whole category list again for every parent. A subcategory
                            // is listed only when both its Parent number and its CategoryType
                            // match the parent's.
                            foreach (TransCat subcat in MainWindow.TransCategories)
                                {
                                if (subcat.Parent == cat.Number && subcat.CategoryType == cat.CategoryType)
                                    {
                                    cboxCat.Items.Add(IncExp[i] + ": " + AddTransfer(cat.Name) + ": " + subcat.Name);
                                    cBoxCatType.Add(new CBoxCatType(Convert.ToByte(i), cat.Name, subcat.Name, Convert.ToByte(1)));
                                    }
                                }
                            }
                    }
                }
            cboxCat.SelectedIndex = 0;
            }

        private void FillEventCategory()
            {
            // Index 0 is a blank entry, so event category names start at index 1.
            cboxCat1.Items.Clear();
            cboxCat1.Items.Add("");
            foreach (string tmpCat in MainWindow.EventCategories) cboxCat1.Items.Add(tmpCat);
            cboxCat1.SelectedIndex = 0;
            }

        private void FillAccount()
            {
            // Index 0 is the "all" label, so cboxAccountS item k is MainWindow.Accounts[k-1].
            string tmpAllAccount = "All account";
            string tmpLang = "";
            if (MainWindow.Lang.TryGetValue("2412", out tmpLang)) tmpAllAccount = tmpLang;

            cboxAccountS.Items.Clear();
            cboxAccountS.Items.Add(tmpAllAccount);
            foreach (Account account in MainWindow.Accounts)
                cboxAccountS.Items.Add(account.Name);
            cboxAccountS.SelectedIndex = 0;
            }

        private void FillPayee()
            {
            // Same layout as the account list: item k past the "all" label is
            // MainWindow.Payees[k-1].
            string tmpAllPayee = "All payee";
            string tmpLang = "";
            if (MainWindow.Lang.TryGetValue("2411", out tmpLang)) tmpAllPayee = tmpLang;

            cboxPayeeS.Items.Clear();
            cboxPayeeS.Items.Add(tmpAllPayee);
            foreach (Payee payee in MainWindow.Payees)
                cboxPayeeS.Items.Add(payee.Description);
            cboxPayeeS.SelectedIndex = 0;
            }

        private void FillTransType()
            {
            // Builds three fixed entries in this order, so index 0 is simple, 1 recurring and 2
            // both. Index 2 is the default.
            string tmpSimple = "Simple";
            string tmpRec = "Recurring";
            string tmpSimpleRec = "Simple and Recurring";
            String tmpLang = "";
            if (MainWindow.Lang.TryGetValue("2447", out tmpLang)) tmpSimple = tmpLang;
            if (MainWindow.Lang.TryGetValue("2448", out tmpLang)) tmpRec = tmpLang;
            if (MainWindow.Lang.TryGetValue("2449", out tmpLang)) tmpSimpleRec = tmpLang;

            comboboxTypeSR.Items.Clear();
            comboboxTypeSR.Items.Add(tmpSimple);
            comboboxTypeSR.Items.Add(tmpRec);
            comboboxTypeSR.Items.Add(tmpSimpleRec);
            comboboxTypeSR.SelectedIndex = 2;
            }

        private void WindowCloseButton_Click(object sender, RoutedEventArgs e)
            {
            Close();
            }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e)
            {
            DragMove();
            }

        /// <summary>
        /// Stores the size only in the Normal state, so a maximized or minimized size is never
        /// saved as the window's size.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
            {
            // Save win size.
            if (WindowState == System.Windows.WindowState.Normal)
                {
                // The keys are WinName plus "W" or "H". Each is removed before Add, so Add never
                // meets a key that is already there.
                MainWindow.winSizes.Remove(WinName + "W");
                MainWindow.winSizes.Remove(WinName + "H");
                MainWindow.winSizes.Add(WinName + "W", ActualWidth);
                MainWindow.winSizes.Add(WinName + "H", ActualHeight);
                }
            }

        /// <summary>
        /// Formats with as many decimals as Currencies[0].Dec gives, for 0 through 4. Any other Dec
        /// returns an empty string. For example, 1234.5 with Dec 2 gives "1,234.50 " plus the code;
        /// group and decimal marks follow the current culture.
        /// </summary>
        private string StringToCurrency(decimal sum)
            {
            string t1 = "";
            string t2 = "";
            // When the code is hidden, t2 stays empty but the space before it is still added, so
            // the result ends in a space.
            if (MainWindow.ShowCurrencyCode) t2 = MainWindow.Currencies[0].Code;
            switch (MainWindow.Currencies[0].Dec)
                {
                case 0: { t1 = sum.ToString("#,##0") + " " + t2; break; }
                case 1: { t1 = sum.ToString("#,##0.0") + " " + t2; break; }
                case 2: { t1 = sum.ToString("#,##0.00") + " " + t2; break; }
                case 3: { t1 = sum.ToString("#,##0.000") + " " + t2; break; }
                case 4: { t1 = sum.ToString("#,##0.0000") + " " + t2; break; }
                }
            return t1;
            }

        #region HELPER FUNCTIONS

        /// <summary>
        /// Each handler reruns the search through btnSearch_Click(this, null) only when WinLoaded
        /// and DynamicSearchResults are both true, so the event args are always null there.
        /// </summary>
        private void cboxName_Checked(object sender, RoutedEventArgs e)
            {
            tboxNameS.IsEnabled = true;
            tboxNameS.Focus();
            // Reruns only if the name box already has text, so ticking the box while it is empty
            // starts no search.
            if (WinLoaded && tboxNameS.Text != "" && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxName_Unchecked(object sender, RoutedEventArgs e)
            {
            tboxNameS.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        /// <summary>
        /// The date mode sets which pickers are used: index 0 uses both, 1 and 2 only the start
        /// date, 3 and 4 neither. Other indices leave the pickers as they are.
        /// </summary>
        private void cboxDate_Checked(object sender, RoutedEventArgs e)
            {
            cboxDType.IsEnabled = true;

            if (cboxDType.SelectedIndex == 0)
                {
                tblockAnd.Foreground = System.Windows.Media.Brushes.Black;
                dpStart.IsEnabled = true;
                dpEnd.IsEnabled = true;
                }
            if (cboxDType.SelectedIndex == 1 || cboxDType.SelectedIndex == 2)
                {
                tblockAnd.Foreground = System.Windows.Media.Brushes.Black;
                dpStart.IsEnabled = true;
                dpEnd.IsEnabled = false;
                }
            if (cboxDType.SelectedIndex == 3 || cboxDType.SelectedIndex == 4)
                {
                tblockAnd.Foreground = System.Windows.Media.Brushes.Black;
                dpStart.IsEnabled = false;
                dpEnd.IsEnabled = false;
                }

            cboxDType.Focus();
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxDate_Unchecked(object sender, RoutedEventArgs e)
            {
            cboxDType.IsEnabled = false;
            dpStart.IsEnabled = false;
            // Greys the "and" label to match the disabled pickers, which cboxDate_Checked turns
            // back to black.
            tblockAnd.Foreground = System.Windows.Media.Brushes.Gray;
            dpEnd.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxNote_Checked(object sender, RoutedEventArgs e)
            {
            tboxNoteS.IsEnabled = true;
            tboxNoteS.Focus();
            // As with the name filter, only a non-empty note box causes an immediate search.
            if (WinLoaded && tboxNoteS.Text != "" && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxNote_Unchecked(object sender, RoutedEventArgs e)
            {
            tboxNoteS.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxAmount_Checked(object sender, RoutedEventArgs e)
            {
            cboxRel.IsEnabled = true;
            tboxAmountS.IsEnabled = true;
            cboxRel.Focus();
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxAmount_Unchecked(object sender, RoutedEventArgs e)
            {
            cboxRel.IsEnabled = false;
            tboxAmountS.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxType_Checked(object sender, RoutedEventArgs e)
            {
            cboxIncExp.IsEnabled = true;
            // FillCategory reads cboxType.IsChecked, so the category list is rebuilt here and on
            // uncheck to add or drop the income/expense split.
            FillCategory();
            cboxIncExp.Focus();
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxType_Unchecked(object sender, RoutedEventArgs e)
            {
            cboxIncExp.IsEnabled = false;
            FillCategory();
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxCategory_Checked(object sender, RoutedEventArgs e)
            {
            // Sets the clickCategoryCheckBox flag before the list is rebuilt.
            clickCategoryCheckBox = true;
            cboxCat.IsEnabled = true;
            FillCategory();
            // If the rebuilt list still has no selection, index 0 is picked.
            if (cboxCat.SelectedIndex == -1) cboxCat.SelectedIndex = 0;
            cboxCat.Focus();
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxCategory_Unchecked(object sender, RoutedEventArgs e)
            {
            cboxCat.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxAccount1_Checked(object sender, RoutedEventArgs e)
            {
            cboxAccountS.IsEnabled = true;
            cboxAccountS.Focus();
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxAccount1_Unchecked(object sender, RoutedEventArgs e)
            {
            cboxAccountS.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxPayee1_Checked(object sender, RoutedEventArgs e)
            {
            cboxPayeeS.IsEnabled = true;
            cboxPayeeS.Focus();
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }

        private void cboxPayee1_Unchecked(object sender, RoutedEventArgs e)
            {
            cboxPayeeS.IsEnabled = false;
            if (WinLoaded && MainWindow.DynamicSearchResults) btnSearch_Click(this, null);
            }
        #endregion
        }
    }
