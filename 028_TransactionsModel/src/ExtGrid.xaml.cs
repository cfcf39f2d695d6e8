/*
 * A WPF user control that hosts the transaction line grid (myGrid), keeps the per-row editing
 * state, and turns key releases in the grid into actions on the current row. The constructor wires
 * the grid's keyboard, mouse, load and selection events and then calls InitTrans.
 * myGrid_PreviewKeyUp reads the text being typed in the current cell and copies it into the
 * matching TransactionData row. It then recalculates totals or profit, asks for a due quantity on
 * F4, or opens a product list on PageDown or PageUp. Space copies the previous row's product. The
 * RowOperationFinished flag gates most of this handling and also shows or hides the search
 * controls. TranData, HeaderData, CurrentRowIndex, OperationMode and RowMode are read throughout
 * the handler.
 */
using System.Windows.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GarreDor.Common;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ExtGrid.xaml
    /// </summary>
    public partial class ExtGrid : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        #region Dependency Property

        #region Code

        /// <summary>
        /// Row collection behind the grid. The RowOperationFinished setter reads its Count to
        /// decide whether to show the search controls.
        /// </summary>
        private ObservableCollection<TransactionData> TranData;
        public DataClass DataProperty = new DataClass();
        /// <summary>
        /// Backing field for BillingOn. It starts as "Sales Rate" until a caller assigns something
        /// else.
        /// </summary>
        private string _BillingOn = "Sales Rate";
        private TransactionHeaderData HeaderDataList;
        /// <summary>
        /// Column names kept as plain strings. They are compared against the column's
        /// ExDataGridTextColumn.NameProperty value, so spelling and case must match exactly.
        /// </summary>
        private string[] NonEditableColumn = new string[] { "ProductCode", "ProductName", "BatchCode", "Batch", "Qty", "Free", "BaseUnit", "Reason" };
        private DataTable DtSalesRateSetting;
        private List<KeyValuePair> _BillInformation;

        /// <summary>
        /// Backing field for BillingMRPDeductPer. It defaults to 0.
        /// </summary>
        private int _BillingMRPDeductPer = 0;
        private int _RowMode;
        public int RowSerialNo;
        /// <summary>
        /// Zero-based position of the edited row, used to index myGrid.Items directly. The PageDown
        /// and Space branches also read CurrentRowIndex - 1, but they guard with
        /// IndexOf(CurrentItem) &gt; 0, so this value must stay in step with the grid's current
        /// item.
        /// </summary>
        public int CurrentRowIndex = 0;
        public decimal OldBillAmount = 0;
        private bool _RowOperationFinished = true;
        /// <summary>
        /// True when no row edit is in progress. Setting it to false makes the key-up handler stop
        /// before the F4, PageDown, PageUp and Space handling, outside authorization mode.
        /// </summary>
        private bool RowOperationFinished
        {
            get { return _RowOperationFinished; }
            set
            {
                _RowOperationFinished = value;
                // Any exception raised while changing visibility is swallowed, for example before
                // TranData or the controls exist, so OnRowComplete below is still reached.
                try
                {
                    // With true, the search box, search button and go-to box become visible only
                    // when there are at least two rows. With one row they keep whatever visibility
                    // they had. With false they are always collapsed.
                    if (value)
                    {
                        if (TranData.Count > 1)
                        {
                            txtSearch.Visibility = Visibility.Visible;
                            Btnsearch.Visibility = Visibility.Visible;
                            txtgoto.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        txtSearch.Visibility = Visibility.Collapsed;
                        Btnsearch.Visibility = Visibility.Collapsed;
                        txtgoto.Visibility = Visibility.Collapsed;
                    }
                }
                catch { }

                // Runs on every assignment, including one that leaves the value unchanged.
                OnRowComplete();
            }
        }
        /// <summary>
        /// One-based form of CurrentRowIndex, for display; index 0 gives position 1.
        /// </summary>
        public int CurrentRowPosition { get { return CurrentRowIndex + 1; } }
        private System.Windows.Controls.DataGridCell CurrentSelectedCell;
        private string oldBatchSerial = "";
        private bool LovOpened = false;
        private bool GridLoaded = false;
        public bool RowNavaigationActivated = false;
        private TransactionData OldTranData = new TransactionData();
        private bool ShowZeroStockBatch = false;
        private List<OfferInfo> OfferDetails = new List<OfferInfo>();
        private DataTable OfferMasterDetails = new DataTable();
        private bool BlnAutoBatch = false;
        private bool BlnBatchChanged = false;
        private bool BlnproductChanged = false;
        private bool BlnValidatef5 = false;
        private int oldBatchCode = 0;
        private int oldReasonCode = 0;
        private decimal oldIncrePerc = 0;
        private Key CurrentKey = Key.A;
        private bool CurrentColumnKeypress = false;
        /// <summary>
        /// Flag held as the string "N" rather than a bool.
        /// </summary>
        private string ShowTooltip = "N";
        /// <summary>
        /// .NET custom numeric format with at least two integer digits and four decimals; for
        /// example 5.5 formats as "05.5000".
        /// </summary>
        private string IncRateDecimalPlace = "00.0000";
        private string RateDecimalPlace = "00.0000";
        public bool ShowAddtionDetail = false;
        private bool IsMatrixopen = false;
        private bool BlnAllowService = false;
        private bool QtyBaseOfferapply;
        private TransactionData CurrentRowBackup;
        /// <summary>
        /// Wrapper over the ModeProperty dependency property. ModeChangedEvent runs only when the
        /// value is assigned through this setter. A binding or style that calls SetValue directly
        /// bypasses the CLR wrapper, so no event is raised in that case.
        /// </summary>
        public int OperationMode
        {
            get { return (int)GetValue(ModeProperty); }
            set
            {
                SetValue(ModeProperty, value);               
                    ModeChangedEvent(value);             
            }
        }
        public bool AutoScreen
        {
            get { return (bool)GetValue(AutoScreenProperty); }
            set { SetValue(AutoScreenProperty, value); }
        }
        /// <summary>
        /// Setting this to false hides the edit-row and delete-row buttons. Setting it back to true
        /// does not make them visible again.
        /// </summary>
        public bool AllowRowNavigation
        {
            get { return (bool)GetValue(RowNavigationProperty); }
            set
            {
                SetValue(RowNavigationProperty, value);
                if (!value)
                {
                    btnEditRow.Visibility = Visibility.Hidden;
                    btnDeleteRow.Visibility = Visibility.Hidden;
                }
            }
        }
        public string BillingOn
        {
            get { return _BillingOn; }
            set { _BillingOn = value; }
        }
        /// <summary>
        /// Plain field-backed property. Unlike the dependency properties above, it cannot be the
        /// target of a binding.
        /// </summary>
        public int BillingMRPDeductPer
        {
            get { return _BillingMRPDeductPer; }
            set { _BillingMRPDeductPer = value; }
        }
        private int CurrentColumnIndex = 0;
        private bool BlnAutoBatchRateEdit = false;
        private Window _Parentwindow;
        public Window Parentwindow
        {
            get { return _Parentwindow; }
            set { _Parentwindow = value; }
        }
        public OfferData offData;
        private DataSet colProp;
        private LOV lov = new LOV();
        /// <summary>
        /// Static field, so its value is shared by every ExtGrid instance in the process.
        /// </summary>
        private static string _StrRateFrom;
        private static decimal _Rateanddis;
        private List<TransactionData> result = new List<TransactionData>();
        #endregion
        #endregion
        /// <summary>
        /// Parameterless constructor, needed to create the control from XAML. It runs the full
        /// interactive setup by passing false.
        /// </summary>
        public ExtGrid() : this(false)
        {
        }
        /// <summary>
        /// When Autobil is true, only AutoInitTrans runs. InitializeComponent and all grid event
        /// wiring are skipped, so myGrid, txtSearch and the other named elements are not
        /// initialized and none of the key handlers fire.
        /// </summary>
        public ExtGrid(bool Autobil = false)
        {
            if (Autobil)
            {
                AutoInitTrans();
                return;
            }

            this.InitializeComponent();
            // One cell at a time is selectable, which lets the handlers treat myGrid.CurrentCell
            // as the single active cell.
            this.myGrid.SelectionMode = System.Windows.Controls.DataGridSelectionMode.Single;
            this.myGrid.SelectionUnit = System.Windows.Controls.DataGridSelectionUnit.Cell;
            // Preview events are used so the handlers see keys and text before the cell's own
            // editing controls do.
            this.myGrid.PreviewKeyDown += new KeyEventHandler(this.myGrid_PreviewKeyDown);
            this.myGrid.PreviewKeyUp += new KeyEventHandler(this.myGrid_PreviewKeyUp);
            this.myGrid.PreviewTextInput += new TextCompositionEventHandler(this.myGrid_PreviewTextInput);
            this.myGrid.Loaded += new RoutedEventHandler(this.myGrid_Loaded);
            this.myGrid.LoadingRow += new EventHandler<System.Windows.Controls.DataGridRowEventArgs>(this.myGrid_LoadingRow);
            this.myGrid.SelectedCellsChanged += new System.Windows.Controls.SelectedCellsChangedEventHandler(this.myGrid_SelectedCellsChanged);
            this.myGrid.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.myGrid_MouseDown);
            // Subscribes to the new-batch window's completion event. NewBatch is a named element,
            // so this must follow InitializeComponent.
            this.NewBatch.BatchFinished += new NewBatchWindow.BatchFinishedEventHandler(this.NewBatch_BatchFinished);
            // Called last, after every handler is attached, so any grid activity triggered by
            // InitTrans already reaches the handlers.
            InitTrans();

        }


        /// <summary>
        /// Key-up dispatcher for the grid. It first runs the live recalculation checks, which
        /// ignore the row-state gate, then applies that gate, and then handles F4, PageDown,
        /// PageUp, Space and letter keys by column and TransactionId. Many branches return early,
        /// so only the first matching action runs.
        /// </summary>
        private void myGrid_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // With no current column, none of the name comparisons below can run, so the handler
            // exits.
            if (myGrid.CurrentColumn == null)
                return;
            // Qty column for transaction 1. The cell's "txtItem" text box holds the uncommitted
            // value. When it parses above zero, it is written into the row and totals are
            // recalculated on every key release.
            if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty") && TransactionId == 1)
            {
                var cell = GarreDor.Common.DataGridUtil.GetCell(myGrid.CurrentCell);
                TextBox txtQty = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                if (txtQty != null)
                {
                    if (CommonUtil.ConvertToDecimal(txtQty.Text.ToString()) > 0)
                    {
                        var objSave = new SaveData(OperationMode);
                        // The SaveData actually used for CalculateTotal is the one built from
                        // RowMode.
                        objSave = new SaveData(RowMode);
                        TransactionData objTran = (TransactionData)myGrid.Items[CurrentRowIndex];
                        objTran.Qty = txtQty.Text.ToString();
                        Calculations objRowValues = new Calculations(objTran, TransactionId);
                        // Totals are computed from HeaderData and the whole TranData collection,
                        // with both flags passed as false.
                        objSave.CalculateTotal(TransactionId, HeaderData, TranData, false, false);
                    }
                }
            }
            // Rate column for transaction 7. Profit is shown live only when both
            // ShowProfitinBilling and SALShowProfitinRateColumn are configured as "1".
            if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Rate") && TransactionId == 7)
            {
                if (GarreDor.Common.GlobalVariables.GetConfiguration("ShowProfitinBilling").Equals("1") && GarreDor.Common.GlobalVariables.GetConfiguration("SALShowProfitinRateColumn").Equals("1"))
                {
                    var cell = GarreDor.Common.DataGridUtil.GetCell(myGrid.CurrentCell);
                    TextBox txtRate = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                    if (txtRate != null)
                    {
                        // A rate of zero or less leaves the row unchanged and shows no profit.
                        if (CommonUtil.ConvertToDecimal(txtRate.Text.ToString()) > 0)
                        {
                            var objSave = new SaveData(OperationMode);
                            objSave = new SaveData(RowMode);
                            TransactionData objTran = (TransactionData)myGrid.Items[CurrentRowIndex];
                            objTran.Rate = GarreDor.Common.CommonUtil.ConvertToDecimal(txtRate.Text.ToString());
                            ShowProfit(objTran);
                        }
                    }
                }
            }
            // Qty column for transaction 19. The typed text is copied and SetrepackValue runs with
            // no positive-value check, so an empty or zero quantity is passed through too.
            if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty") && TransactionId == 19)
            {
                var cell = GarreDor.Common.DataGridUtil.GetCell(myGrid.CurrentCell);
                TextBox txtQty = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                if (txtQty != null)
                {
                    TransactionData objTran = (TransactionData)myGrid.Items[CurrentRowIndex];
                    objTran.Qty = txtQty.Text.ToString();
                    SetrepackValue(objTran);
                }

            }
            // Outside authorization mode, while a row edit is unfinished, every key ends here.
            // Backspace and Delete first call ClearTextBoxValue. In authorization mode this gate
            // is skipped and the key branches below are always reached.
            if (OperationMode != (int)ModuleOperationMode.Authorization && RowMode != (int)ModuleOperationMode.Authorization)
            {

                if (!RowOperationFinished)
                {
                    if (e.Key == Key.Back || e.Key == Key.Delete)
                        ClearTextBoxValue();
                    return;
                }

            }


            // F4 on the Qty column is acted on only for transaction 2. For any other transaction
            // the later PageDown/PageUp/else chain still runs, and it reaches the else branch
            // because F4 is neither PageDown nor PageUp.
            if (e.Key == Key.F4)
            {

                if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Qty"))
                {
                    if (TransactionId == 2)
                    {

                        TransactionData objTranRowData = (TransactionData)myGrid.Items[CurrentRowIndex];
                        if (OperationMode == (int)ModuleOperationMode.Authorization)
                        {
                            // In authorization mode, a row whose DueQty parses to zero gets no
                            // dialog.
                            if (CommonUtil.ConvertToDecimal(objTranRowData.DueQty) == 0)
                            {
                                return;

                            }
                        }
                        var cell = GarreDor.Common.DataGridUtil.GetCell(myGrid.CurrentCell);
                        TextBox txtQty = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                        if (txtQty != null)
                        {
                            // The typed quantity is committed to the row first, so the default
                            // offered below reflects what is on screen.
                            objTranRowData.Qty = txtQty.Text;
                        }

                        // The second argument is the current DueQty and the third is Qty plus Free
                        // as text. For example, Qty "10" and Free "2" give "12".
                        InputBox txtDueqty = new InputBox("Due quantity", objTranRowData.DueQty, (CommonUtil.ConvertToDecimal(objTranRowData.Qty) + CommonUtil.ConvertToDecimal(objTranRowData.Free)).ToString());
                        bool? bBillingon = txtDueqty.ShowDialog();
                        bool Validated = bBillingon.Value;
                        // The row's DueQty changes only when the dialog reports success.
                        // Cancelling keeps the old value.
                        if (Validated)
                            objTranRowData.DueQty = txtDueqty.StrRtn;

                        // Only authorization mode saves the due quantity at once through
                        // SaveDueQty. In other modes the change stays on the in-memory row.
                        if (OperationMode == (int)ModuleOperationMode.Authorization)
                        {
                            if (Validated)
                            {
                                SaveData objSave = new SaveData(OperationMode);
                                objSave.SaveDueQty(objTranRowData, HeaderData);

                            }

                        }
                        txtDueqty = null;
                        return;
                    }

                }

            }

            // PageDown on ProductName, below the first row and outside both authorization modes.
            // When the cell is empty, a product list opens, filtered by configuration and header
            // values and seeded with the previous row's product name.
            if (e.Key == Key.Next)
            {
                if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName"))
                {
                    if (myGrid.Items.IndexOf(myGrid.CurrentItem) > 0)
                    {
                        if (OperationMode != (int)ModuleOperationMode.Authorization)
                        {
                            if (RowMode != (int)ModuleOperationMode.Authorization)
                            {
                                // The key is marked handled before the text is checked, so
                                // PageDown never performs the grid's default paging on this
                                // column, even when the cell already has text.
                                e.Handled = true;
                                var cell = GarreDor.Common.DataGridUtil.GetCell(myGrid.CurrentCell);
                                TextBox txtProductName = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                                if (txtProductName != null && string.IsNullOrEmpty(txtProductName.Text.Trim()))
                                {
                                    TransactionData objTranRowData = (TransactionData)myGrid.Items[CurrentRowIndex];
                                    TransactionData objTranprevRowData = (TransactionData)myGrid.Items[CurrentRowIndex - 1];
                                    string strDrpLDGrp = "";
                                    // The search text is at most the first five characters of the
                                    // previous row's product name. For example, "Paracetamol"
                                    // becomes "Parac", while "Tab" stays "Tab".
                                    string strSearchText = objTranprevRowData.ProductName.Length > 5 ? objTranprevRowData.ProductName.Substring(0, 5) : objTranprevRowData.ProductName;
                                    bool blnLOV;
                                    // For these transactions, the showstockonlyproduct setting
                                    // switches the list group to a stock-only variant; transaction
                                    // 18 gets "Allstockonlyproduct". Later branches may overwrite
                                    // strDrpLDGrp.
                                    if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 11)
                                    {

                                        if (GarreDor.Common.GlobalVariables.GetConfiguration("showstockonlyproduct") == "1")
                                        {

                                            if (TransactionId == 18)
                                            {
                                                strDrpLDGrp = "Allstockonlyproduct";

                                            }
                                            else
                                                strDrpLDGrp = "stockonlyproduct";
                                        }

                                    }
                                    // For transaction 36, SampIssShowStocKProd can select the
                                    // stock-only group. Transaction 36 then falls through to the
                                    // final else branch below, which may replace the group for the
                                    // listed transactions only.
                                    if (TransactionId == 36)
                                    {
                                        if (GarreDor.Common.GlobalVariables.GetConfiguration("SampIssShowStocKProd").Equals("1"))
                                        {
                                            strDrpLDGrp = "stockonlyproduct";
                                        }
                                    }
                                    // Godown list for transaction 26. Each "<<...>>" key is paired
                                    // with a text fragment handed to CallLov. All three keys,
                                    // <<Godown>>, <<StockValidate>> and <<MFRCODE>>, are always
                                    // supplied, with blank text when a filter is off.
                                    if (TransactionId == 26)
                                    {
                                        strDrpLDGrp = "Godownproduct";
                                        Dictionary<string, string> DictParameter = new Dictionary<string, string>();
                                        if (GarreDor.Common.GlobalVariables.GetConfiguration("GodownShowOtherProduct").Equals("1"))
                                        {
                                            // With GodownShowOtherProduct set to "1", the fragment
                                            // excludes rows whose Bat_GodownId equals
                                            // HeaderData.Code.
                                            DictParameter.Add("<<Godown>>", " and Bat_GodownId<>'" + HeaderData.Code + "' ");
                                        }
                                        else
                                        {

                                            DictParameter.Add("<<Godown>>", "  ");
                                        }
                                        if (GarreDor.Common.GlobalVariables.GetConfiguration("GodownShowStockProduct").Equals("1"))
                                        {
                                            // This fragment keeps only rows where qty plus free
                                            // qty exceeds due qty. For example, 10 + 2 - 12 = 0 is
                                            // excluded, while 10 + 2 - 5 = 7 is kept.
                                            DictParameter.Add("<<StockValidate>>", " and ((bat_qty+bat_fqty)-bat_dueqty)>0 ");
                                        }
                                        else
                                        {
                                            DictParameter.Add("<<StockValidate>>", "  ");
                                        }
                                        DictParameter.Add("<<MFRCODE>>", " ");
                                        blnLOV = CallLov(strSearchText, DictParameter, strDrpLDGrp);
                                    }
                                    else if (TransactionId == (int)(TransactionEntryID.BARCODE))
                                    {
                                        // A zero header code only shows an alert. The list still
                                        // opens, with the "barCodeProduct" group.
                                        if (HeaderData.Code == 0)
                                        {
                                            AppMessages.DisplayAlertMessage("Please Select Profile...!");
                                        }
                                        strDrpLDGrp = "barCodeProduct";
                                        Dictionary<string, string> DictParameter = new Dictionary<string, string>();
                                        // <<ProfileID>> receives HeaderData.Code only when DrCode
                                        // is zero. Otherwise it is an empty string.
                                        if (HeaderData.DrCode == 0)
                                        {
                                            DictParameter.Add("<<ProfileID>>", HeaderData.Code.ToString());
                                        }
                                        else
                                            DictParameter.Add("<<ProfileID>>", "");

                                        blnLOV = CallLov(strSearchText, DictParameter, strDrpLDGrp);
                                    }
                                    else
                                    {

                                        // For transactions 7, 8, 9, 29 and 30, the godown list is
                                        // used only when SalesbasedOn is nonzero and MFRCode is
                                        // neither empty nor "0". MFRCode is inserted verbatim
                                        // inside "in (...)", so it must already be a
                                        // comma-separated list. Any nonzero SalesbasedOn other
                                        // than 1 or 2 reaches CallLov with an empty dictionary.
                                        if ((TransactionId == 7 || TransactionId == 8 || TransactionId == 9 || TransactionId == 29 || TransactionId == 30) && HeaderData.SalesbasedOn != 0 && HeaderData.MFRCode != "" && HeaderData.MFRCode != "0")
                                        {
                                            strDrpLDGrp = "Godownproduct";
                                            Dictionary<string, string> DictParameter = new Dictionary<string, string>();
                                            if (HeaderData.SalesbasedOn == 2)
                                            {
                                                // With GodownBasedOnBilling set to "Prod", the
                                                // filter uses the product's Prod_Recent_Godownid.
                                                // The other path filters on the batch's
                                                // Bat_GodownId, unless ShowgodownallStockinLOV is
                                                // "1", which drops the godown filter. In both paths,
                                                // the stock filter applies only to transaction 7.
                                                if (GarreDor.Common.GlobalVariables.GetConfiguration("GodownBasedOnBilling").Equals("Prod"))
                                                {
                                                    DictParameter.Add("<<MFRCODE>>", " and Prod_Recent_Godownid in (" + HeaderData.MFRCode + ") ");
                                                    if (GarreDor.Common.GlobalVariables.GetConfiguration("showstockonlyproduct").Equals("1") && TransactionId == 7)
                                                    {
                                                        DictParameter.Add("<<StockValidate>>", " and ((bat_qty+bat_fqty)-bat_dueqty)>0 ");
                                                    }
                                                    else
                                                    {
                                                        DictParameter.Add("<<StockValidate>>", " ");
                                                    }
                                                    DictParameter.Add("<<Godown>>", " ");
                                                }
                                                else
                                                {
                                                    if (GarreDor.Common.GlobalVariables.GetConfiguration("ShowgodownallStockinLOV").Equals("1"))
                                                        DictParameter.Add("<<Godown>>", " ");
                                                    else
                                                        DictParameter.Add("<<Godown>>", " and Bat_GodownId in (" + HeaderData.MFRCode + ")");
                                                    if (GarreDor.Common.GlobalVariables.GetConfiguration("showstockonlyproduct").Equals("1") && TransactionId == 7)
                                                    {
                                                        DictParameter.Add("<<StockValidate>>", " and ((bat_qty+bat_fqty)-bat_dueqty)>0 ");
                                                    }
                                                    else
                                                    {
                                                        DictParameter.Add("<<StockValidate>>", " ");
                                                    }
                                                    DictParameter.Add("<<MFRCODE>>", " ");
                                                }
                                            }
                                            else if (HeaderData.SalesbasedOn == 1)
                                            {
                                                // SalesbasedOn 1 filters by prod_mfrcode, again
                                                // adding the stock filter only for transaction 7
                                                // with showstockonlyproduct set to "1".
                                                DictParameter.Add("<<MFRCODE>>", " and prod_mfrcode in (" + HeaderData.MFRCode + ") ");
                                                if (GarreDor.Common.GlobalVariables.GetConfiguration("showstockonlyproduct").Equals("1")&& TransactionId==7)
                                                {
                                                    DictParameter.Add("<<StockValidate>>", " and ((bat_qty+bat_fqty)-bat_dueqty)>0 ");
                                                }
                                                else
                                                {
                                                    DictParameter.Add("<<StockValidate>>", " ");
                                                }
                                                DictParameter.Add("<<Godown>>", " ");
                                            }

                                            blnLOV = CallLov(strSearchText, DictParameter, strDrpLDGrp);
                                        }
                                        else
                                            blnLOV = CallLov(strSearchText, null, strDrpLDGrp);
                                    }

                                    // The row advances to the next column only when a selection
                                    // was made and the cell then validates. Otherwise focus stays
                                    // on the product cell.
                                    if (blnLOV && ValidateCellValue(txtProductName))
                                    {
                                        MoveNextColumn(myGrid.CurrentColumn);
                                        return;
                                    }

                                }
                            }
                        }
                    }
                }
            }
            else if (e.Key == Key.Prior)
            {

                // PageUp on ProductName lists products already sold to the header's customer, for
                // the listed transactions outside both authorization modes. The key is always
                // marked handled, and the list opens only when the cell is empty.
                if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName"))
                {
                    if (OperationMode != (int)ModuleOperationMode.Authorization)
                    {
                        if (RowMode != (int)ModuleOperationMode.Authorization)
                        {
                            if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 13 || TransactionId == 8 || TransactionId == 9 || TransactionId == 29 || TransactionId == 30)
                            {
                                e.Handled = true;
                                var cell = GarreDor.Common.DataGridUtil.GetCell(myGrid.CurrentCell);
                                TextBox txtProductName = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                                if (string.IsNullOrEmpty(txtProductName.Text.Trim()))
                                {
                                    TransactionData objTranRowData = (TransactionData)myGrid.Items[CurrentRowIndex];
                                    Dictionary<string, string> DictParameter = new Dictionary<string, string>();
                                    DictParameter.Add("<<CUSTOMERCODE>>", HeaderData.Code.ToString());

                                    // Transaction 18 uses the "AllSoldproduct" group. The search
                                    // text is empty, so the whole list is offered.
                                    string strDrpLDGrp = "Soldproduct";
                                    if (TransactionId == 18)
                                        strDrpLDGrp = "AllSoldproduct";
                                    bool blnLOV = CallLov("", DictParameter, strDrpLDGrp);
                                    if (blnLOV && ValidateCellValue(txtProductName))
                                    {
                                        MoveNextColumn(myGrid.CurrentColumn);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Covers every other key. It does nothing in authorization or view mode, or when
                // RowMode is authorization.
                if (OperationMode != (int)ModuleOperationMode.Authorization)
                {
                    if (RowMode != (int)ModuleOperationMode.Authorization && OperationMode != (int)ModuleOperationMode.View)
                    {
                        // Space in an empty ProductName cell below the first row repeats the
                        // previous row's product. The previous row's ProductCode is passed to
                        // SetProductValue as a string.
                        if (e.Key == Key.Space && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName") && myGrid.Items.IndexOf(myGrid.CurrentItem) > 0)
                        {
                            var cell = GarreDor.Common.DataGridUtil.GetCell(myGrid.CurrentCell);
                            TextBox txtProductName = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                            if (txtProductName != null && string.IsNullOrEmpty(txtProductName.Text.Trim()))
                            {
                                TransactionData objTranRowDataCurrent = (TransactionData)myGrid.Items[CurrentRowIndex];
                                TransactionData objTranRowDataPrevious = (TransactionData)myGrid.Items[CurrentRowIndex - 1];
                                SetProductValue(objTranRowDataCurrent, objTranRowDataPrevious.ProductCode.ToString());
                                // For transactions 2 and 23, the AutoLoadLastBatch setting also
                                // pulls in the product's last batch before validation.
                                if (TransactionId == 2 || TransactionId == 23)
                                {
                                    if (GarreDor.Common.GlobalVariables.GetConfiguration("AutoLoadLastBatch").Equals("1"))
                                        LoadLastBatchinPurchase(objTranRowDataCurrent);
                                }

                                if (ValidateCellValue(txtProductName))
                                {
                                    e.Handled = true;
                                    // A successful copy is treated like pressing Enter to leave
                                    // the cell. RowOperationFinished is then set to false, which
                                    // collapses the search controls and blocks the F4, PageDown,
                                    // PageUp and Space handling until it is set back to true.
                                    ValidateAndMoveNext(myGrid.CurrentColumn, Key.Return);
                                    RowOperationFinished = false;
                                    return;
                                }
                                else
                                {
                                    e.Handled = true;
                                    // If validation fails, focus returns to the product text box
                                    // so the user can correct it.
                                    txtProductName.Focus();
                                    return;
                                }
                            }
                        }
                        else if (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName"))
                        {
                            // Typed-search mode applies only when BarcodeEnable is "0". Releasing
                            // a letter key A to Z, a contiguous range in the Key enumeration,
                            // validates and moves on with that key. An empty cell ends processing
                            // instead.
                            string barcodeenable = GarreDor.Common.GlobalVariables.GetConfiguration("BarcodeEnable");
                            if (barcodeenable.Equals("0"))
                            {
                                if ((e.Key >= Key.A && e.Key <= Key.Z))
                                {
                                    var cell = GarreDor.Common.DataGridUtil.GetCell(myGrid.CurrentCell);
                                    TextBox txtProd = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                                    if (string.IsNullOrEmpty(txtProd.Text))
                                        return;

                                    ValidateAndMoveNext(myGrid.CurrentColumn, e.Key);
                                }
                            }
                        }
                    }
                }
            }
        }
        System.Data.DataTable ColumnsName;
        int FindRowNumber;
        int FindTotalRowCount;
        private int findRno;
    }
}
