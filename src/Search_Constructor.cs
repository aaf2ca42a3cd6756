using System;
using System.Collections.Generic;
using System.Windows;

namespace obbevan
{
    public partial class Search : Window
    {
        public Search()
        {
            InitializeComponent();
        }

        public string WinName = "Search";

        // Tab headers as set by SetLanguageText; the searches add the found count after them.
        string TabItemTransactonsBaseName = "";
        string TabItemEventsBaseName = "";
        string TabItemAccountsBaseName = "";
        string TabItemPayeesBaseName = "";

        /// <summary>
        /// Entry n describes item n of cboxCat (FillCategory fills both together).
        /// </summary>
        List<CBoxCatType> cBoxCatType = new List<CBoxCatType>();

        bool clickCategoryCheckBox = false;

        // Selected rows of lstvTrans / lstvEvent, highest index first (GetSelectedIndices*).
        List<int> selectedIndices = new List<int>();
        List<int> selectedIndicesEvent = new List<int>();

        // Row n of lstvTrans (List) to its index in MainWindow.Transactions (Trans); EventConn does
        // the same for lstvEvent and MainWindow.Events.
        List<TransConnection> TransConn = new List<TransConnection>();
        List<TransConnection> EventConn = new List<TransConnection>();

        bool IsTransRemindModified = false;
        bool IsTransVoidModified = false;
        bool IsTransShowModified = false;

        /// <summary>
        /// The date chosen in DuplicateSpecC for "duplicate to date".
        /// </summary>
        public static DateTime duplicateSpecDate = DateTime.Today;
    }
}
