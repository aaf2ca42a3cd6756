/*
 * Edits the shared category tree in MainWindow.TransCategories for one category type, chosen
 * through CategoryType, which should be set before the control loads because the lists are built
 * on Loaded and every list, count and lookup filters on it (unset, it stays 0). Top-level
 * categories have Parent 0 and subcategories carry their parent's Number; numbers above 10000 mark
 * transfer categories, which the category list shows with a " (Transfer)" suffix that
 * RemoveTransfer strips again before any name comparison. Add and delete handlers change the
 * shared list, then set MainWindow's NeedDocumentSave, IsCatChange and needUpdate flags and reload
 * the list boxes. A delete that would touch existing transactions first opens
 * DelTransListByCatSubCatC, and the static deleteCatSubcat, transferCategory and
 * transferSubCategory fields carry the outcome to the purge methods, which drop or reassign the
 * affected transactions and recurrences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Collections.ObjectModel;

using System.Diagnostics;

using System.Windows.Input;


using System.Xml.Schema;


using System.Resources;


using System.Net.Mail;
using Microsoft.Win32;
using System.Security.Cryptography;

using System.Windows.Xps.Packaging;
using System.Windows.Xps;


using Microsoft.Windows.Controls;


namespace obbevan
{
    public partial class EditCatControlC : UserControl
    {
        /// <summary>
        /// Raised by LoadCat on an income control after it stores the category count in
        /// EditCatC.IncomeTransNumber, so a listener can read the fresh value.
        /// </summary>
        public delegate void TabItemUpdateIncomeHandler(EditCatControlC sender);
        public event TabItemUpdateIncomeHandler TabItemUpdateIncomeFromCatControl;
        /// <summary>
        /// Expense counterpart of the income event, raised by LoadCat after
        /// EditCatC.ExpenseTransNumber is stored.
        /// </summary>
        public delegate void TabItemUpdateExpenseHandler(EditCatControlC sender);
        public event TabItemUpdateExpenseHandler TabItemUpdateExpenseFromCatControl;

        /// <summary>
        /// Static and read by both purge methods after the deletion dialog closes: when empty,
        /// matching transactions and recurrences are dropped; otherwise they are rebuilt with this
        /// category and transferSubCategory.
        /// </summary>
        public static string transferCategory = "";
        public static string transferSubCategory = "";

        /// <summary>
        /// Reset to 0 at the start of each delete handler; only a value of 1 after the dialog
        /// closes lets the purge rewrite the data and a used category be removed, while a category
        /// nothing uses is removed without it.
        /// </summary>
        public static byte deleteCatSubcat=0;
        /// <summary>
        /// Set by the delete handlers when any transaction of this type still uses the category or
        /// subcategory being deleted; it decides whether the dialog is shown at all.
        /// </summary>
        bool isDelCatSubCatinTransList;

        bool needCatUpdateOnTransEditWindow;

        /// <summary>
        /// Compared with TransCat.CategoryType and Transact.IE throughout, so it must hold the same
        /// codes those fields use.
        /// </summary>
        byte categoryType; // 0 - Income 1 - Expense
        public byte CategoryType
        {
            set
            {
                categoryType = value;
            }
        }

        public EditCatControlC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills each label from MainWindow.Lang by key; a missing key leaves the text already set
        /// in XAML. The lists are loaded only after all labels are set.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            string lValue = "";

            if (MainWindow.Lang.TryGetValue("0262", out lValue))
            {
                tblockCat.Text = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1002", out lValue))
            {
                tblockSubcat.Text = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1100", out lValue))
            {
                tblockPredefCatBtn.Text = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1004", out lValue))
            {
                tblockAddCatBtn.Text = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1005", out lValue))
            {
                tblockDelCatBtn.Text = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1006", out lValue))
            {
                tblockAddSubcatBtn.Text = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1007", out lValue))
            {
                tblockDelSubcatBtn.Text = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1016", out lValue))
            {
                tblockNumberOfCatTitle.Text = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1017", out lValue))
            {
                tblockNumberOfSubCatTitle.Text = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1019", out lValue))
            {
                cboxTransfer.Content = lValue;
            }


            // The same key labels both the category and the subcategory context-menu entries.
            if (MainWindow.Lang.TryGetValue("1403", out lValue))
            {
                cmTransList.Header = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1403", out lValue))
            {
                cmTransListSub.Header = lValue;
            }

 
            // This English text stays only when key 1018 is absent from MainWindow.Lang.
            tblockTransferInfo.Text = "What is transfer category?";
            if (MainWindow.Lang.TryGetValue("1018", out lValue))
            {
                tblockTransferInfo.Text = lValue;
            }

            // LoadCat runs first because LoadSubCat reads the category list's selection; right
            // after LoadCat clears and refills the list nothing is selected, so LoadSubCat leaves
            // the subcategory list as it is.
            LoadCat();
            LoadSubCat();
        }

        /// <summary>
        /// Rebuilds the category list from scratch with the top-level entries of this type, in the
        /// order of MainWindow.TransCategories, which SortingCategories keeps by name, then reports
        /// the new count through EditCatC and the matching event.
        /// </summary>
        public void LoadCat()
        {
            lstbCat.Items.Clear();
            foreach (TransCat tcat in MainWindow.TransCategories)
            {
                if (tcat.Parent == 0 && tcat.CategoryType == categoryType)
                {
                    // Numbers up to 10000 are plain categories; anything above is a transfer and
                    // gets an 11-character suffix, the length RemoveTransfer cuts off. Example:
                    // "Savings" numbered 10002 is shown as "Savings (Transfer)".
                    if (tcat.Number <= 10000)
                    {
                        lstbCat.Items.Add(tcat.Name);
                    }
                    else
                    {
                        lstbCat.Items.Add(tcat.Name +" (Transfer)");
                    }
                }
            }
            // Only types 0 and 1 report a count, and each event fires only when it has a
            // subscriber, as the null check guards the call.
            if (categoryType == 0)
            {
                EditCatC.IncomeTransNumber = lstbCat.Items.Count;

                if (TabItemUpdateIncomeFromCatControl != null)
                {
                    TabItemUpdateIncomeFromCatControl(this);
                }
            }


            if (categoryType == 1)
            {
                EditCatC.ExpenseTransNumber = lstbCat.Items.Count;

                if (TabItemUpdateExpenseFromCatControl != null)
                {
                    TabItemUpdateExpenseFromCatControl(this);
                }
            }
        }


        /// <summary>
        /// Turns a list-box label back into a bare category name. It cuts the last 11 characters
        /// only when the remainder is the name of a transfer category (Number above 10000) of this
        /// type; otherwise the input comes back unchanged. Example: "Savings (Transfer)" gives
        /// "Savings" when a transfer "Savings" exists, while "Groceries", or any text of 11
        /// characters or fewer, is returned as is. Only the remaining prefix is checked, not the
        /// suffix text.
        /// </summary>
        public string RemoveTransfer(string originalName)
        {
            string newName = "";
            newName = originalName;

            foreach (TransCat item in MainWindow.TransCategories)
            {
                if (originalName.Length > 11 && item.Name == originalName.Substring(0, originalName.Length - 11) && item.CategoryType == categoryType && item.Number>10000)
                {
                        newName = originalName.Substring(0, originalName.Length - 11);
                }
            }

            return newName;
        }

        /// <summary>
        /// Does nothing when no category is selected, so the old subcategory entries stay.
        /// Otherwise it clears the list and, for every entry of this type whose name equals the
        /// selected bare name, adds the names of the entries whose Parent is that entry's Number.
        /// </summary>
        public void LoadSubCat()
        {
            if (lstbCat.SelectedItem != null)
            {
                lstbSubCat.Items.Clear();
                foreach (TransCat item in MainWindow.TransCategories)
                {
                    if (item.Name == RemoveTransfer(lstbCat.SelectedItem.ToString()) && item.CategoryType == categoryType)
                    {
                        foreach (TransCat item2 in MainWindow.TransCategories)
                        {
                            if (item2.Parent == item.Number && item2.CategoryType == categoryType)
                            {
                                lstbSubCat.Items.Add(item2.Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the bare name, without the transfer suffix, into the edit box and shows the
        /// transaction count; LoadSubCat then refreshes the children for the new selection.
        /// </summary>
        private void lstbCat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstbCat.SelectedItem != null)
            {
                txtbCat.Text = RemoveTransfer(lstbCat.SelectedItem.ToString());
                tblockNumberOfCat.Text = TransInCategory().ToString();
            }
            else
            {
                tblockNumberOfCat.Text = "";
            }
            LoadSubCat();
        }

        /// <summary>
        /// Copies the subcategory name into the edit box and shows how many transactions of this
        /// type use the selected category and subcategory pair.
        /// </summary>
        private void lstbSubCat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstbSubCat.SelectedItem != null)
            {
                txtbSubCat.Text = lstbSubCat.SelectedItem.ToString();
                if (lstbCat.SelectedItem != null && lstbSubCat.SelectedItem != null)
                {
                    tblockNumberOfSubCat.Text = TransInSubCategory().ToString();
                }
                else
                {
                    tblockNumberOfSubCat.Text = "";
                }
            }
            else
            {
                tblockNumberOfSubCat.Text = "";
            }
        }


        /// <summary>
        /// Counts transactions whose category equals the selected bare name, by one of two rules:
        /// the transaction has this control's type, or the name belongs to a transfer category of
        /// the transaction's own type. Example: a transfer "Savings" exists as both an income and
        /// an expense entry, so on the expense control both expense and income transactions filed
        /// under "Savings" are counted. Needs a selected category; the caller in this control
        /// checks that first.
        /// </summary>
        public int TransInCategory()
        {
            int s = 0;
            foreach (Transact trans in MainWindow.Transactions)
            {
                if ((trans.Category == RemoveTransfer(lstbCat.SelectedItem.ToString()) && trans.IE == categoryType) || (IsTransferCategory(trans.Category, trans.IE) && trans.Category == RemoveTransfer(lstbCat.SelectedItem.ToString())))
                {
                    s++;
                }
            }
            return s;
        }

        /// <summary>
        /// Unlike TransInCategory, this counts only transactions of this control's type, and
        /// returns 0 when either list lacks a selection.
        /// </summary>
        public int TransInSubCategory()
        {
            int s = 0;
            if (lstbCat.SelectedItem != null && lstbSubCat.SelectedItem != null)
            {
                foreach (Transact trans in MainWindow.Transactions)
                {
                    if (trans.Category == RemoveTransfer(lstbCat.SelectedItem.ToString()) && trans.IE == categoryType && trans.SubCategory == lstbSubCat.SelectedItem.ToString())
                    {
                        s++;
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// Linear search for an entry with the given name and type whose Number is above 10000; it
        /// stops at the first hit.
        /// </summary>
        public bool IsTransferCategory(string category, byte catType)
        {
            bool retValue = false;
            foreach (TransCat item in MainWindow.TransCategories)
            {
                if (item.Name == category && item.Number > 10000 && item.CategoryType == catType)
                {
                    retValue = true;
                    break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Adds a top-level category named by the text box, stripped of a transfer suffix. Warning
        /// texts start in English and are replaced by MainWindow.Lang entries when the keys exist.
        /// </summary>
        private void btnAddCat_Click(object sender, RoutedEventArgs e)
        {
            
                string lValue;

                string messEnterCatName = "You have to enter a category name.";
                string messCatExist = "This category name is already exists.";
                string messCategory = "Warning";

                if (MainWindow.Lang.TryGetValue("1008", out lValue))
                {
                    messCatExist = lValue;
                }


                if (MainWindow.Lang.TryGetValue("9800", out lValue))
                {
                    messCategory = lValue;
                }


                if (MainWindow.Lang.TryGetValue("1009", out lValue))
                {
                    messEnterCatName = lValue;
                }


            if (!String.IsNullOrWhiteSpace(txtbCat.Text))
            {
                bool cent = false;
                bool trans = false;

                // cent means the name is taken; without the transfer box checked, only a top-level
                // entry of the same type with that name counts.
                if (cboxTransfer.IsChecked == false)
                {
                    foreach (TransCat tc in MainWindow.TransCategories)
                    {
                        if (tc.Name == RemoveTransfer(txtbCat.Text) && tc.CategoryType == categoryType && tc.Parent == 0)
                        {
                            cent = true;
                            break;
                        }
                    }
                }
                else
                {
                    // With transfer checked, a same-type match is a duplicate and ends the search,
                    // while a match of the other type only sets trans, meaning only this side is
                    // missing. Because the same-type case breaks with trans cleared, it wins
                    // whatever order the entries come in. Example: an expense "Savings" exists and
                    // the income control adds transfer "Savings": cent and trans are both true, so
                    // only the income entry is created.
                    foreach (TransCat tc in MainWindow.TransCategories)
                    {
                        if (tc.Name == RemoveTransfer(txtbCat.Text) && tc.Parent == 0)
                        {
                            if (tc.CategoryType == categoryType)
                            {
                                trans = false;
                                cent = true;
                                break;
                            }
                            else
                            {
                                cent = true;
                                trans = true;
                            }
                        }
                    }
                }

                // Adds when the name is free, or when only the other type has it and the transfer
                // box is checked.
                if (!cent || trans)
                {

                    if (cboxTransfer.IsChecked == false)
                    {
                        // Plain categories take the lowest free number from 1 to 9999.
                        MainWindow.TransCategories.Add(new TransCat(categoryType, NextFreeTransCatNumber(), 0, RemoveTransfer(txtbCat.Text)));
                    }
                    else
                    {
                        if (!trans)
                        {
                            // A new transfer is created as a pair, one entry per type. Each number
                            // is looked up after the previous Add, so the two get different
                            // numbers, e.g. 10001 and 10002 when both are free.
                            MainWindow.TransCategories.Add(new TransCat(categoryType, NextFreeTransferCatNumber(), 0, RemoveTransfer(txtbCat.Text)));
                            if (categoryType == 0)
                            {
                                MainWindow.TransCategories.Add(new TransCat(1, NextFreeTransferCatNumber(), 0, RemoveTransfer(txtbCat.Text)));
                            }
                            else
                            {
                                MainWindow.TransCategories.Add(new TransCat(0, NextFreeTransferCatNumber(), 0, RemoveTransfer(txtbCat.Text)));
                            }
                        }
                        else
                        {
                            // The other type already has this name, so only this type's entry is
                            // added, with a new transfer number.
                            MainWindow.TransCategories.Add(new TransCat(categoryType, NextFreeTransferCatNumber(), 0, RemoveTransfer(txtbCat.Text)));
                        }
                    }
                    // Sorting runs before LoadCat so the list box shows the names in alphabetical
                    // order.
                    SortingCategories();
                    MainWindow.NeedDocumentSave = true;
                    MainWindow.IsCatChange = true;
                    MainWindow.needUpdate = true;

                    LoadCat();
                    LoadSubCat();
                    lstbCat.SelectedValue = RemoveTransfer(txtbCat.Text);
                needCatUpdateOnTransEditWindow = true;
                // The transfer box is cleared only after a successful add; after a warning it
                // keeps its state.
                cboxTransfer.IsChecked = false;

                }
                else
                {
                    Microsoft.Windows.Controls.MessageBox.Show(messCatExist, messCategory, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else {
                Microsoft.Windows.Controls.MessageBox.Show(messEnterCatName, messCategory, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Deletes the selected top-level category of this type together with its children and the
        /// first Limit entry for each of them. Removal goes by index, so all positions are recorded
        /// first and then removed from the highest down.
        /// </summary>
        private void btnDelCat_Click(object sender, RoutedEventArgs e)
        {
            deleteCatSubcat = 0;

            if (lstbCat.SelectedItem != null)
            {
                int pid = 0;
                int rid = 0;
                int startcat = 0;
                int d = -1;
                List<int> listcat = new List<int>();
                List<int> listlimit = new List<int>();
                listcat.Clear();
                listlimit.Clear();

                // Finds the parent's index and number; d counts positions in the shared list,
                // since foreach gives no index.
                foreach (TransCat item in MainWindow.TransCategories)
                {
                    d++;
                    if (item.Name == RemoveTransfer(lstbCat.SelectedItem.ToString()) && item.CategoryType == categoryType && item.Parent == 0)
                    {
                        pid = item.Number;
                        startcat = d;
                        int linid = -1;
                        foreach (Limit limitItem in MainWindow.Limits)
                        {
                            linid++;
                            if (limitItem.CatNumber == item.Number)
                            {
                                // Indices are stored negated so that an ascending sort later puts
                                // the largest index first.
                                listlimit.Add(-1 * linid);
                                break;
                            }
                        }
                        break;
                    }
                }

                d = -1;

                // Collects every child of this type; rid counts the children that sit before the
                // parent, since removing them moves the parent down by that many places.
                foreach (TransCat item in MainWindow.TransCategories)
                {
                    d++;
                    if (item.Parent == pid && item.CategoryType == categoryType)
                    {
                        listcat.Add(-1 * d);
                        if (d < startcat)
                        {
                            rid++;
                        }
                        int linid = -1;
                        foreach (Limit limitItem in MainWindow.Limits)
                        {
                            linid++;
                            if (limitItem.CatNumber == item.Number)
                            {
                                listlimit.Add(-1 * linid);
                                break;
                            }
                        }
                    }
                }
                // Sorting the negated indices ascending yields a descending index order, so each
                // RemoveAt leaves the still-pending lower indices valid. Example: parent at 5,
                // children at 2 and 7 give listcat [-7, -2] and rid 1; removing 7 and then 2 moves
                // the parent to 4, which is startcat - rid.
                listcat.Sort();
                listlimit.Sort();

                isDelCatSubCatinTransList = false;
                // Only transactions of this type count as a use here; the dialog in the purge step
                // is shown only when one exists.
                foreach (Transact trans in MainWindow.Transactions)
                {
                    if (trans.Category == RemoveTransfer(lstbCat.SelectedItem.ToString()) && trans.IE == categoryType)
                    {
                        isDelCatSubCatinTransList = true;
                        break;
                    }
                }

                PurgeTranslistbyDelCatSubCat();
                MainWindow.NeedDocumentSave = true;

                // Removal goes ahead when deleteCatSubcat is 1 or nothing used the category. Only
                // this type's entry is removed; a same-named entry of the other type stays.
                if (deleteCatSubcat == 1 || !isDelCatSubCatinTransList)
                {
                    foreach (int pos in listcat)
                    {
                        MainWindow.TransCategories.RemoveAt(-1 * pos);
                    }

                    MainWindow.TransCategories.RemoveAt(startcat - rid);

                    MainWindow.NeedDocumentSave = true;

                    MainWindow.needUpdate = true;
                    MainWindow.IsCatChange = true;

                    LoadSubCat();

                    // Limits use the same negated, sorted indices, so later limits are removed
                    // before earlier ones.
                    foreach (int pos in listlimit)
                    {
                        MainWindow.Limits.RemoveAt(-1 * pos);
                        MainWindow.NeedDocumentSave = true;
                    }

                    txtbCat.Text = "";
                    txtbSubCat.Text = "";
                }
                // Both lists are reloaded whether or not anything was removed.
                LoadCat();
                LoadSubCat();
                needCatUpdateOnTransEditWindow = true;
            }
        }

        /// <summary>
        /// Adds a subcategory under the selected category. It needs a selection and a non-blank
        /// name; names are compared exactly, so surrounding spaces make a different name.
        /// </summary>
        private void btnAddSubCat_Click(object sender, RoutedEventArgs e)
        {
            string lValue;
            string messEnterSubCatName = "You have to enter a subcategory name.";
            string messCatExist = "This subcategory name is already exists.";
            string messCategory = "Warning";
            string messCat = "Please select a category first.";
            string messTrans = "Transfer categories cannot include any subcategory.";
            if (MainWindow.Lang.TryGetValue("1010", out lValue))
            {
                messCatExist = lValue;
            }


            if (MainWindow.Lang.TryGetValue("9800", out lValue))
            {
                messCategory = lValue;
            }


            if (MainWindow.Lang.TryGetValue("1011", out lValue))
            {
                messEnterSubCatName = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1012", out lValue))
            {
                messCat = lValue;
            }

            if (MainWindow.Lang.TryGetValue("1015", out lValue))
            {
                messTrans = lValue;
            }


            if (lstbCat.SelectedIndex != -1)
            {
                if (!String.IsNullOrWhiteSpace(txtbSubCat.Text))
                {
                    bool cent = false;
                    int pId = 0;
                    // The parent is looked up by the selected list entry, not by txtbCat, so
                    // editing the category box does not move the new subcategory.
                    foreach (TransCat tc in MainWindow.TransCategories)
                    {
                        if (tc.Name == RemoveTransfer(lstbCat.SelectedValue.ToString()) && tc.CategoryType == categoryType && tc.Parent == 0)
                        {
                            pId = tc.Number;
                            break;
                        }
                    }

                    // Transfer categories, numbered above 10000, cannot take subcategories; the
                    // warning is shown instead.
                    if (pId <= 10000)
                    {

                        // A duplicate is a same-named entry of this type under the same parent;
                        // the same name under another parent is allowed.
                        foreach (TransCat tc in MainWindow.TransCategories)
                        {
                            if (tc.Name == txtbSubCat.Text && tc.Parent == pId && tc.CategoryType == categoryType)
                            {
                                cent = true;
                                break;
                            }
                        }
                        if (!cent)
                        {
                            // Subcategories share the 1 to 9999 number range with plain
                            // categories, since NextFreeTransCatNumber scans every entry.
                            MainWindow.TransCategories.Add(new TransCat(categoryType, NextFreeTransCatNumber(), pId, txtbSubCat.Text));
                            SortingCategories();
                            MainWindow.NeedDocumentSave = true;
                            MainWindow.needUpdate = true;
                            MainWindow.IsCatChange = true;
                            LoadSubCat();
                            needCatUpdateOnTransEditWindow = true;
                        }
                        else
                        {
                            Microsoft.Windows.Controls.MessageBox.Show(messCatExist, messCategory, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    else
                    {
                        Microsoft.Windows.Controls.MessageBox.Show(messTrans, messCategory, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                else
                {
                    Microsoft.Windows.Controls.MessageBox.Show(messEnterSubCatName, messCategory, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else {
                Microsoft.Windows.Controls.MessageBox.Show(messCat, messCategory, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
     /// <summary>
     /// Deletes the selected subcategory and the first Limit tied to its number. Only one category
     /// index is recorded and removed, so no ordering of removals is needed as in the category
     /// delete.
     /// </summary>
     private void txtDelSubCat_Click(object sender, RoutedEventArgs e)
    {
        deleteCatSubcat = 0;
        if (lstbSubCat.SelectedIndex != -1)
        {
                int pId = 0;
                int rownumb = 0;
                int delpos = -1;
                int r = -1;
            
                foreach (TransCat item2 in MainWindow.TransCategories)
                {
                    // The parent is looked up from the category list selection, so text typed into
                    // txtbCat does not change which parent is searched.
                    if (lstbCat.SelectedItem != null && item2.Name == RemoveTransfer(lstbCat.SelectedItem.ToString()) && item2.CategoryType == categoryType && item2.Parent == 0)
                    {
                        pId = item2.Number;
                        break;
                    }
                }
                // Finds the first entry with the parent number, name and type; delpos stays -1
                // when none matches.
                foreach (TransCat item in MainWindow.TransCategories)
                {
                    
                    r++;
                    if (item.Parent == pId && item.Name == lstbSubCat.SelectedItem.ToString() && item.CategoryType == categoryType)
                    {
                        delpos = r;
                        rownumb = item.Number;
                        break;
                    }
                }

            isDelCatSubCatinTransList = false;
            // Checks whether any transaction of this type uses this category and subcategory pair;
            // only then does the purge show the dialog.
            foreach (Transact trans in MainWindow.Transactions)
            {
                if (lstbSubCat.SelectedIndex!=-1 && lstbCat.SelectedIndex!=-1 && trans.Category == RemoveTransfer(lstbCat.SelectedItem.ToString()) && trans.SubCategory == lstbSubCat.SelectedItem.ToString() && trans.IE == categoryType)
                {
                    isDelCatSubCatinTransList = true;
                    break;
                }
            }

            PurgeTranslistbyDelSubCat();
            MainWindow.NeedDocumentSave = true;

            // Removal needs both the go-ahead and a found index; with delpos at -1 neither the
            // categories nor the limits change.
            if ((deleteCatSubcat == 1 || !isDelCatSubCatinTransList) && delpos != -1)
            {
                MainWindow.TransCategories.RemoveAt(delpos);
                MainWindow.NeedDocumentSave = true;

                MainWindow.needUpdate =true;
                MainWindow.IsCatChange = true;

                int r2 = -1;
                bool findLimit=false;
                // Only the first limit with this number is removed; r2 is its index when findLimit
                // is set.
                foreach (Limit limit in MainWindow.Limits)
                {
                    r2++;
                    if (limit.CatNumber == rownumb)
                    {
                        findLimit = true;
                        break;
                    }
                }
                if (findLimit)
                {
                    MainWindow.Limits.RemoveAt(r2);
                    MainWindow.NeedDocumentSave = true;
                }
            }

            // The subcategory list is reloaded in every case, as in the category delete.
            LoadSubCat();

            needCatUpdateOnTransEditWindow = true;
        }

    }
    
     
     
     
      /// <summary>
      /// Fills the shared RecTransList.ListTransactions with transactions of this type under the
      /// selected category; the list is cleared first, so it holds one selection at a time. Unlike
      /// TransInCategory, transactions of the other type are never added here.
      /// </summary>
      private void TransactionsToListing()
      {
          RecTransList.ListTransactions.Clear();

          foreach (Transact item in MainWindow.Transactions)
          {
              if (item.Category == RemoveTransfer(lstbCat.SelectedItem.ToString()) && item.IE==categoryType)
              {
                  RecTransList.ListTransactions.Add(item);
              }
          }
      }
      /// <summary>
      /// Same as TransactionsToListing but also narrowed to the selected subcategory.
      /// </summary>
      private void TransactionsToListingSub()
      {
          RecTransList.ListTransactions.Clear();

          foreach (Transact item in MainWindow.Transactions)
          {
              if (item.Category == RemoveTransfer(lstbCat.SelectedItem.ToString()) && item.IE == categoryType && item.SubCategory == lstbSubCat.SelectedItem.ToString())
              {
                  RecTransList.ListTransactions.Add(item);
              }
          }
      }

      /// <summary>
      /// Opens the transaction list window modally for the selected category, with the shared list
      /// filled before the window is created. Saved width and height are looked up under the
      /// window's WinName plus "W" or "H"; a missing key keeps the window's own size.
      /// </summary>
      private void cmTransList_Click(object sender, RoutedEventArgs e)
      {
          if (lstbCat.SelectedIndex != -1 )
          {
              TransactionsToListing();
              RecTransList ts = new RecTransList();
              Double win;
              if (MainWindow.winSizes.TryGetValue(ts.WinName + "W", out win))
              {
                  ts.Width = win;
              }
              if (MainWindow.winSizes.TryGetValue(ts.WinName + "H", out win))
              {
                  ts.Height = win;
              }
              ts.RecTransListWinType = 3;
              ts.ShowDialog();
          }
      }
      /// <summary>
      /// Subcategory variant of the listing; it needs both a category and a subcategory selection.
      /// </summary>
      private void cmTransListSub_Click(object sender, RoutedEventArgs e)
      {
          if (lstbCat.SelectedIndex != -1 && lstbSubCat.SelectedIndex != -1)
          {
              TransactionsToListingSub();
              RecTransList ts = new RecTransList();
              Double win;
              if (MainWindow.winSizes.TryGetValue(ts.WinName + "W", out win))
              {
                  ts.Width = win;
              }
              if (MainWindow.winSizes.TryGetValue(ts.WinName + "H", out win))
              {
                  ts.Height = win;
              }
              ts.RecTransListWinType = 3;
              ts.ShowDialog();
          }
      }

      /// <summary>
      /// Returns the lowest number from 1 to 9999 that no category entry of either type uses, or -1
      /// when all are taken. Example: with numbers 1, 2 and 4 in use it returns 3. Each candidate
      /// scans the whole list, so the cost grows with the list size times the first free number.
      /// </summary>
      public int NextFreeTransCatNumber()
      {
          int number = -1;
          bool empty = true;
          for (int i = 1; i < 10000; i++)
          {
              empty = true;

              foreach (TransCat c in MainWindow.TransCategories)
              {
                  if (Convert.ToInt32(c.Number) == i)
                  {
                      empty = false;
                      break;
                  }
              }

              if (empty)
              {
                  number = i;
                  break;
              }
          }

          return number;
      }
      /// <summary>
      /// Same search over 10001 to 19999, the range that marks transfer categories; -1 when all are
      /// taken.
      /// </summary>
      public int NextFreeTransferCatNumber()
      {
          int number = -1;
          bool empty = true;
          for (int i = 10001; i < 20000; i++)
          {
              empty = true;

              foreach (TransCat c in MainWindow.TransCategories)
              {
                  if (Convert.ToInt32(c.Number) == i)
                  {
                      empty = false;
                      break;
                  }
              }

              if (empty)
              {
                  number = i;
                  break;
              }
          }

          return number;
      }

      /// <summary>
      /// Opens the predefined-category window with a title chosen by type, this control's type and
      /// the hosting window as owner. After it closes both lists are reloaded, which also reports
      /// the category count again.
      /// </summary>
      private void btnAddPreCat_Click(object sender, RoutedEventArgs e)
      {
          
              string lValue;
              string headIncome = "Predefined income categories";
              string headExpense = "Predefined expense categories";

              if (MainWindow.Lang.TryGetValue("1013", out lValue))
              {
                  headIncome = lValue;
              }

              if (MainWindow.Lang.TryGetValue("1014", out lValue))
              {
                  headExpense = lValue;
              }


          AddPreCatC window2 = new AddPreCatC();

          Double win;
          if (MainWindow.winSizes.TryGetValue(window2.WinName + "W", out win))
          {
              window2.Width = win;
          }
          if (MainWindow.winSizes.TryGetValue(window2.WinName + "H", out win))
          {
              window2.Height = win;
          }
          window2.WinTitle.Text = (categoryType == 0) ? headIncome : headExpense;
          window2.CategoryType = categoryType;
          window2.Owner = Window.GetWindow(this);
          window2.ShowDialog();

          LoadCat();
          LoadSubCat();
      }
      /// <summary>
      /// Runs only when the category is in use. It opens the deletion dialog with the bare name,
      /// the type and CatorSubcat 0, then acts only if deleteCatSubcat is 1 afterwards. Survivors
      /// are collected into new collections first, since changing a collection while foreach walks
      /// it throws for the standard .NET collections; the shared collections are then cleared and
      /// refilled in place.
      /// </summary>
      private void PurgeTranslistbyDelCatSubCat()
      {
          if (isDelCatSubCatinTransList)
          {
              DelTransListByCatSubCatC w = new DelTransListByCatSubCatC();
              Double win;
              if (MainWindow.winSizes.TryGetValue(w.WinName + "W", out win))
              {
                  w.Width = win;
              }
              if (MainWindow.winSizes.TryGetValue(w.WinName + "H", out win))
              {
                  w.Height = win;
              }
              w.delCatSubCat = RemoveTransfer(lstbCat.SelectedItem.ToString());
              w.CategoryType = categoryType;
              w.CatorSubcat = 0; // 0 - cat / 1 - subcat
              w.Owner = Window.GetWindow(this);
              w.ShowDialog();

              if (deleteCatSubcat == 1)
              {
                  ObservableCollection<Transact> coll = new ObservableCollection<Transact>();

                  coll.Clear();

                  ObservableCollection<Recurrence> colr = new ObservableCollection<Recurrence>();
                  colr.Clear();

                  // A transaction is kept unchanged if its category or its type differs. A match
                  // is dropped when transferCategory is empty; otherwise a new Transact with every
                  // other field copied gets transferCategory and transferSubCategory. The
                  // subcategory is not compared, so every subcategory under the category is
                  // covered.
                  foreach (Transact item in MainWindow.Transactions)
                  {
                      if (transferCategory == "")
                      {
                          if (item.Category != RemoveTransfer(lstbCat.SelectedItem.ToString()))
                          {
                              coll.Add(item);
                          }
                          else
                          {
                              if (item.IE != categoryType)
                              {
                                  coll.Add(item);
                              }
                          }
                      }
                      else
                      {
                          if (item.Category != RemoveTransfer(lstbCat.SelectedItem.ToString()))
                          {
                              coll.Add(item);
                          }
                          else
                          {
                              if (item.IE != categoryType)
                              {
                                  coll.Add(item);
                              }
                              else
                              {
                                  coll.Add(new Transact(item.IE, item.Name, item.Price, item.Date, transferCategory, transferSubCategory, item.Account, item.Note, item.RTransNo, item.Remind, item.Payee, item.Spender, item.StrforBool, item.Tag1, item.Tag2, item.Tag3, item.AttachedFiles, item.Links));
                              }
                          }
                      }
                  }
                  // Recurrences get the same treatment through their base transaction BTrans; a
                  // reassigned one is rebuilt with all its schedule fields copied and a new
                  // BTrans.
                  foreach (Recurrence rec in MainWindow.Recurrences)
                  {
                      if (transferCategory == "")
                      {
                          if (rec.BTrans.Category != RemoveTransfer(lstbCat.SelectedItem.ToString()))
                          {
                              colr.Add(rec);
                          }
                          else
                          {
                              if (rec.BTrans.IE != categoryType)
                              {
                                  colr.Add(rec);
                              }
                          }
                      }
                      else
                      {
                          if (rec.BTrans.Category != RemoveTransfer(lstbCat.SelectedItem.ToString()))
                          {
                              colr.Add(rec);
                          }
                          else
                          {
                              if (rec.BTrans.IE != categoryType)
                              {
                                  colr.Add(rec);
                              }
                              else
                              {
                                  colr.Add(new Recurrence(rec.No, rec.SDate, rec.EDate, rec.AllOccurrences, rec.Occurrences, rec.RPattern, rec.TPattern, rec.H, rec.K, rec.Szer, rec.C, rec.P, rec.Szom, rec.V, rec.No2, rec.Day, rec.Month, new Transact(rec.BTrans.IE, rec.BTrans.Name, rec.BTrans.Price, rec.BTrans.Date, transferCategory, transferSubCategory, rec.BTrans.Account, rec.BTrans.Note, rec.BTrans.RTransNo, rec.BTrans.Remind, rec.BTrans.Payee, rec.BTrans.Spender, rec.BTrans.StrforBool, rec.BTrans.Tag1, rec.BTrans.Tag2, rec.BTrans.Tag3, rec.BTrans.AttachedFiles, rec.BTrans.Links)));
                              }
                          }
                      }

                  }


                  MainWindow.Transactions.Clear();

                  foreach (Transact item2 in coll)
                  {
                      MainWindow.Transactions.Add(item2);
                  }
                  MainWindow.Recurrences.Clear();

                  foreach (Recurrence item2 in colr)
                  {
                      MainWindow.Recurrences.Add(item2);
                  }
                  // Runs after both shared collections are refilled, passing each remaining
                  // recurrence's No to DocProcessing.AddRecurrenceToTrans.
                  foreach (Recurrence item2 in MainWindow.Recurrences)
                  {
                      DocProcessing.AddRecurrenceToTrans(item2.No, true);
                  }
              }
          }
      }

      /// <summary>
      /// Subcategory version of the purge: the dialog also gets the subcategory and CatorSubcat 1,
      /// and a record matches only when both category and subcategory equal the selection. Its
      /// window size comes from MainWindow.TransferByCatWinWidth and TransferByCatWinHeight when
      /// they are non-zero, not from winSizes.
      /// </summary>
      private void PurgeTranslistbyDelSubCat()
      {
          if (isDelCatSubCatinTransList)
          {
              DelTransListByCatSubCatC w = new DelTransListByCatSubCatC();
              if (MainWindow.TransferByCatWinWidth != 0)
              {
                  w.Width = MainWindow.TransferByCatWinWidth;
              }
              if (MainWindow.TransferByCatWinHeight != 0)
              {
                  w.Height = MainWindow.TransferByCatWinHeight;
              }
              w.delCatSubCat = RemoveTransfer(lstbCat.SelectedItem.ToString());
              w.delSubCat = lstbSubCat.SelectedItem.ToString();
              w.CategoryType = categoryType;
              w.CatorSubcat = 1; // 0 - cat / 1 - subcat
              w.Owner = Window.GetWindow(this);
              w.ShowDialog();

              if (deleteCatSubcat == 1)
              {
                  ObservableCollection<Transact> coll = new ObservableCollection<Transact>();

                  coll.Clear();

                  ObservableCollection<Recurrence> colr = new ObservableCollection<Recurrence>();
                  colr.Clear();

                  // Kept unchanged: any transaction with a different category, a different
                  // subcategory or the other type. Matches are dropped or moved to
                  // transferCategory and transferSubCategory as in the category purge.
                  foreach (Transact item in MainWindow.Transactions)
                  {
                      if (transferCategory == "")
                      {
                          if (item.Category != RemoveTransfer(lstbCat.SelectedItem.ToString()) || item.SubCategory != lstbSubCat.SelectedItem.ToString())
                          {
                              coll.Add(item);
                          }
                          else
                          {
                              if (item.IE != categoryType)
                              {
                                  coll.Add(item);
                              }
                          }
                      }
                      else
                      {
                          if (item.Category != RemoveTransfer(lstbCat.SelectedItem.ToString()) || item.SubCategory != lstbSubCat.SelectedItem.ToString())
                          {
                              coll.Add(item);
                          }
                          else
                          {
                              if (item.IE != categoryType)
                              {
                                  coll.Add(item);
                              }
                              else
                              {
                                  coll.Add(new Transact(item.IE, item.Name, item.Price, item.Date, transferCategory, transferSubCategory, item.Account, item.Note, item.RTransNo, item.Remind, item.Payee, item.Spender, item.StrforBool, item.Tag1, item.Tag2, item.Tag3, item.AttachedFiles, item.Links));
                              }
                          }
                      }
                  }

                  // Recurrences follow the same rule through BTrans, keeping their schedule fields
                  // when rebuilt.
                  foreach (Recurrence rec in MainWindow.Recurrences)
                  {
                      if (transferCategory == "")
                      {
                          if (rec.BTrans.Category != RemoveTransfer(lstbCat.SelectedItem.ToString()) || rec.BTrans.SubCategory != lstbSubCat.SelectedItem.ToString())
                          {
                              colr.Add(rec);
                          }
                          else
                          {
                              if (rec.BTrans.IE != categoryType)
                              {
                                  colr.Add(rec);
                              }
                          }
                      }
                      else
                      {
                          if (rec.BTrans.Category != RemoveTransfer(lstbCat.SelectedItem.ToString()) || rec.BTrans.SubCategory != lstbSubCat.SelectedItem.ToString())
                          {
                              colr.Add(rec);
                          }
                          else
                          {
                              if (rec.BTrans.IE != categoryType)
                              {
                                  colr.Add(rec);
                              }
                              else
                              {
                                  colr.Add(new Recurrence(rec.No, rec.SDate, rec.EDate, rec.AllOccurrences, rec.Occurrences, rec.RPattern, rec.TPattern, rec.H, rec.K, rec.Szer, rec.C, rec.P, rec.Szom, rec.V, rec.No2, rec.Day, rec.Month, new Transact(rec.BTrans.IE, rec.BTrans.Name, rec.BTrans.Price, rec.BTrans.Date, transferCategory, transferSubCategory, rec.BTrans.Account, rec.BTrans.Note, rec.BTrans.RTransNo, rec.BTrans.Remind, rec.BTrans.Payee, rec.BTrans.Spender, rec.BTrans.StrforBool, rec.BTrans.Tag1, rec.BTrans.Tag2, rec.BTrans.Tag3, rec.BTrans.AttachedFiles, rec.BTrans.Links)));
                              }
                          }
                      }

                  }

                  MainWindow.Transactions.Clear();

                  foreach (Transact item2 in coll)
                  {
                      MainWindow.Transactions.Add(item2);
                  }
                  MainWindow.Recurrences.Clear();
                  foreach (Recurrence item2 in colr)
                  {
                      MainWindow.Recurrences.Add(item2);
                  }
                  foreach (Recurrence item2 in MainWindow.Recurrences)
                  {
                      DocProcessing.AddRecurrenceToTrans(item2.No, true);

                      MainWindow.NeedDocumentSave = true;
                  }
              }
          }
      }

      /// <summary>
      /// Keeps only transactions whose RTransNo differs from Drec. When that leaves nothing, the
      /// shared collection is left as it was, since the refill runs only for a non-empty result.
      /// </summary>
      private void DelRecurrenceFromTrans(int Drec)
      {
          ObservableCollection<Transact> coll = new ObservableCollection<Transact>();

          coll.Clear();


          foreach (Transact item in MainWindow.Transactions)
          {
              if (item.RTransNo != Drec)
              {
                  coll.Add(item);
              }
          }
          if (coll.Count!=0)
          {
              MainWindow.Transactions.Clear();
              foreach (Transact item2 in coll)
              {
                  MainWindow.Transactions.Add(item2);
              }
          }
      }

      /// <summary>
      /// Delete in the category list runs the delete handler, but only while the list has items;
      /// the handler itself checks for a selection.
      /// </summary>
      private void lstbCat_KeyUp(object sender, KeyEventArgs e)
      {
          if (e.Key == Key.Delete)
          {
              if (lstbCat.Items.Count > 0)
              {
                  btnDelCat_Click(this, null);
              }
          }
      }

      /// <summary>
      /// Same for the subcategory list and its delete handler, which checks SelectedIndex itself.
      /// </summary>
      private void lstbSubCat_KeyUp(object sender, KeyEventArgs e)
      {
          if (e.Key == Key.Delete)
          {
              if (lstbSubCat.Items.Count>0)
              {
                  txtDelSubCat_Click(this, null);
              }
          }
      }

      /// <summary>
      /// Return in the category box adds the typed name and then empties the box, whether or not
      /// the add succeeded.
      /// </summary>
      private void txtbCat_PreviewKeyDown(object sender, KeyEventArgs e)
      {
          if (e.Key == Key.Return)
          {
              btnAddCat_Click(this, null);
              txtbCat.Text = "";
          }
      }

      /// <summary>
      /// Return in the subcategory box adds a subcategory and empties the box in every case.
      /// </summary>
      private void txtbSubCat_PreviewKeyDown(object sender, KeyEventArgs e)
      {
          if (e.Key == Key.Return)
          {
              btnAddSubCat_Click(this, null);
              txtbSubCat.Text = "";
          }
      }

      /// <summary>
      /// Process.Start hands the web address to the system's default handler; any exception is
      /// caught and ignored, so the control keeps running.
      /// </summary>
      private void hlLinkIconSet1_RequestNavigate(object sender, RequestNavigateEventArgs e)
      {
          try
          {
              Process.Start("http://www.budgetapp.example/tipsandtricks.html#transfer");
          }
          catch
          {
          }
      }

      /// <summary>
      /// Reorders the shared list by name. The query runs over a copy because LINQ is deferred: a
      /// query over MainWindow.TransCategories itself would be read only after the Clear and yield
      /// nothing. OrderBy is stable, so entries with equal names, such as the income and expense
      /// halves of a transfer, keep their relative order.
      /// </summary>
      private void SortingCategories()
      {
          ObservableCollection<TransCat> coll = new ObservableCollection<TransCat>();
          coll.Clear();

          foreach (TransCat item in MainWindow.TransCategories)
          {
              coll.Add(item);
          }

          var items = from trans in coll
                      orderby trans.Name
                      select trans;

          MainWindow.TransCategories.Clear();

          foreach (TransCat item in items)
          {
              MainWindow.TransCategories.Add(item);
          }
      }

      /// <summary>
      /// Double-click opens the same transaction list as the context menu; nothing opens without a
      /// selection.
      /// </summary>
      private void lstbCat_MouseDoubleClick(object sender, MouseButtonEventArgs e)
      {
          cmTransList_Click(this, null);
      }

      /// <summary>
      /// Double-click on a subcategory opens the subcategory listing, which needs both selections.
      /// </summary>
      private void lstbSubCat_MouseDoubleClick(object sender, MouseButtonEventArgs e)
      {
          cmTransListSub_Click(this, null);
      }
    }  
}
