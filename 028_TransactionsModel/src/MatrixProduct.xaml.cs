/*
 * Lets the user pick one value for each matrix attribute of a product, then lists every value of
 * the final attribute in an editable rate grid and passes that table on to the calling grid. On
 * load, LoadData reads the active groups for the product's matrix group. It places an
 * UrsMatrixMapping control for every group except the last, and keeps the last group's row in
 * GridMatrix as the grid's dimension. When the last control reports a completed row, GridDataload
 * fills StkData, combining each grid row's value with the selections made in the controls.
 * SaveData validates rows that have a quantity, fills any missing matrix codes and hands StkData
 * to ExtGrid.MatrixDataload, storing the outcome in RtnValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using GarreDor.Common;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for MatrixProduct.xaml
    /// </summary>
    public partial class MatrixProduct : Window
    {
        
        /// <summary>
        /// Transaction line being expanded; supplies the product, company, matrix group and the
        /// MustMRP rule.
        /// </summary>
        TransactionData lcltrans=null;
        long intseqno;
        int TransactionId=0;
        /// <summary>
        /// Result of the most recent SaveData call, readable by the caller after the window closes.
        /// </summary>
        public bool RtnValue;
        public DataTable DtSerialCode;
        /// <summary>
        /// Attribute controls in the order the groups were read; the last configured group never
        /// gets a control and is held in GridMatrix instead.
        /// </summary>
        private List<UrsMatrixMapping> LstCtrl = null;
        /// <summary>
        /// Row of the last active group; its caption heads the grid's first column and its
        /// MC_ConfigID selects which values GridDataload lists.
        /// </summary>
        DataRow GridMatrix = null;
        /// <summary>
        /// Grid that receives the finished table through MatrixDataload when saving.
        /// </summary>
        ExtGrid extran = null;
        /// <summary>
        /// Rows bound to DGVDetails; GridDataload rebuilds its columns and rows each time it runs.
        /// </summary>
        DataTable _StkData = new DataTable();
        /// <summary>
        /// TransCode is kept as TransactionId; ValidatecellValue loosens the sales-rate checks when
        /// it is 2 or 23.
        /// </summary>
        public MatrixProduct(TransactionData trans, TransactionHeaderData  header, int TransCode, ExtGrid Grid)
        {
            InitializeComponent();
            lcltrans = trans;
            TransactionId = TransCode;
            DataContext = this;
            extran = Grid;
            RtnValue = false;
            LstCtrl = new List<UrsMatrixMapping>();
            // Newlines are replaced with spaces so a multi-line product name fits on one line in
            // the label.
            lblProduct.Text = lcltrans.ProductName.Replace("\n", " ");
            Closing += new System.ComponentModel.CancelEventHandler(OfferWindow_Closing);
            Loaded += new RoutedEventHandler(OfferWindow_Loaded);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(OfferWindow_KeyDown);
            ContentRendered += new EventHandler(Frmwindows_ContentRendered);
            
        }

        /// <summary>
        /// Repeats the first-control focus from OfferWindow_Loaded once the content has been drawn;
        /// it does nothing when no controls were created.
        /// </summary>
        void Frmwindows_ContentRendered(object sender, EventArgs e)
        {
            if (LstCtrl.Count == 0)
                return;
            LstCtrl[0].txtAttitude.SelectAll = true;
            LstCtrl[0].txtAttitude.Focus();
        }

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion


        /// <summary>
        /// Bound through DataContext; the setter raises PropertyChanged so that replacing the table
        /// refreshes the bindings.
        /// </summary>
        public DataTable StkData
        {
            get
            {
                return _StkData;
            }
            set
            {
                _StkData = value;
                NotifyPropertyChanged("StkData");
            }
        }

        
                

        /// <summary>
        /// Builds the attribute controls in a three-column layout starting at grid row 1. With four
        /// groups, three controls go to (1,0), (1,1) and (1,2); Column then wraps to 0 and Row
        /// becomes 2. The fourth group is the last, so it becomes GridMatrix, Row drops back to 1
        /// and Rw2 to Rw4 collapse. With three groups, two controls fill (1,0) and (1,1), and the
        /// loop stops with Row still 1.
        /// </summary>
        private void LoadData()
        {
            // A fresh list is created so that a reset through BnReset_Click does not keep the
            // removed controls.
            LstCtrl = new List<UrsMatrixMapping>();
            // The group ID is concatenated into the SQL with single quotes doubled; a null
            // MatrixGroup becomes an empty string through the "" + prefix.
            DataTable dtgroups = new DatabaseUtil().ExecuteQuery("Select MC_Caption,MC_ConfigID,MG_GroupID from  Matrix_Group " +
                              " Inner Join Matrix_Configuration " +
                              " on MC_ConfigID=MG_Mtx_ConfigID Where MG_Active=1 and MG_GroupID='" + ("" + lcltrans.MatrixGroup).Replace("'", "''") + "' " +
                              " Order by MG_Orderby ", false);

            if (dtgroups != null && dtgroups.Rows.Count > 0)
            {
                int Row = 1;
                int Column = 0;
                int grdcnt = dtgroups.Rows.Count;
                int currentCount = 1;
                foreach (DataRow dr in dtgroups.Rows)
                {
                    
                    // The last group gets no control. When it arrives while Column is 0, the
                    // previous row was already filled completely, so Row is stepped back to the
                    // last row that actually holds controls.
                    if (currentCount == grdcnt)
                    {
                        GridMatrix = dr;
                        if (Column != 0)
                        {
                            break;
                        }
                        Row--;
                        break;
                    }
                    else
                    {
                        UrsMatrixMapping urs = new UrsMatrixMapping();
                        urs.Caption = dr["MC_Caption"].ToString();
                        urs.ConfigID = CommonUtil.ConvertToInt(dr["MC_ConfigID"].ToString());
                        urs.GroupID = CommonUtil.ConvertToInt(dr["MG_GroupID"].ToString());
                        urs.ProdCode = lcltrans.ProductCode;
                        // Each control reports through tran_RowCompleted, which either moves focus
                        // onward or, for the last control, loads the rate grid.
                        urs.RowCompleted += new EventHandler(tran_RowCompleted);
                        urs.LoadData();
                        Grid.SetColumn(urs, Column);
                        Grid.SetRow(urs, Row);
                        MainGrid.Children.Add(urs);
                        LstCtrl.Add(urs);

                        if (Column == 2)
                        {
                            Column = 0;
                            Row++;
                        }
                        else
                        {
                            Column++;
                        }
                        
                    }
                    currentCount++;
                }

                // Collapses the unused layout rows. Row is the last grid row that holds a control,
                // so everything below it is hidden. A value of 0, which occurs when only one group
                // exists, matches no branch.
                if (Row == 1)
                {
                    Rw2.Height = new GridLength(0);
                    Rw3.Height = new GridLength(0);
                    Rw4.Height = new GridLength(0);
                }
                else if (Row == 2)
                {
                    Rw3.Height = new GridLength(0);
                    Rw4.Height = new GridLength(0);
                }
                else if (Row == 3)
                {
                    Rw4.Height = new GridLength(0);
                }

                ClmCaption.Header = GridMatrix["MC_Caption"].ToString();

                txtsearch.Text = "Search " + GridMatrix["MC_Caption"].ToString();
            }
            else
            {
                // With no active group mapped to the product there is nothing to show, so the
                // window closes right after the alert.
                AppMessages.DisplayAlertMessage("Matrix Not Mapped...!");
                Close();
            }
        }
        
		/// <summary>
		/// Searches the grid on Enter by caption prefix, using a DataTable.Select LIKE filter with
		/// quotes doubled. When several rows match, rIndex ends on the last match, because the loop
		/// overwrites it. That table position is then used directly as the DataGrid item index. The
		/// matching caption cell is made bold and scrolled into view, and editing starts at the
		/// first editable column from display index 1. Any exception, such as a cell container not
		/// yet generated, is swallowed.
		/// </summary>
		private void txtDocNo_KeyDown(object sender, KeyEventArgs e)
        {
            bool Matched = false;
            try
            {
                if (e.Key == Key.Return || e.Key == System.Windows.Input.Key.Return)
                {
                    int rIndex = 0;
                    string strcon = "Caption like '" + txtDocNo.Text.Replace("'", "''") + "%'";
                    foreach (DataRow row in StkData.Select(strcon))
                    {
                        rIndex = StkData.Rows.IndexOf(row);
                        Matched = true;
                    }
                    try
                    {
                       
                        if (StkData.Rows.Count > 0 && Matched != false)
                        {

                            DGVDetails.Focus();
                            DataGridColumn dtCols = DGVDetails.ColumnFromDisplayIndex(1);
                            DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[rIndex], dtCols);
                            DataGridRow dtgridRow = (DataGridRow)this.DGVDetails.ItemContainerGenerator.ContainerFromIndex(rIndex);
                            var item = DGVDetails.Items[rIndex];
                            DataGridCell dtgridCell = DataGridGetCell.GetCell(DGVDetails, dtgridRow, 1);
                            dtgridCell.FontWeight = FontWeights.Bold;
                            DGVDetails.UpdateLayout();
                            DGVDetails.ScrollIntoView(item);
                            MoveEvent(rIndex, 1);
                        }
                        else
                        {
                            AppMessages.DisplayAlertMessage("Not Found......");
                        }
                    }
                    catch
                    {

                    }

                    Matched = false;
                }
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// Rebuilds StkData from scratch: the columns are cleared and re-added so the schema always
        /// matches what SaveData and ExtGrid read. Then one row is added for each value
        /// GetProdMatrixProd returns for the product, company and the last group's ConfigID.
        /// </summary>
        private void GridDataload()
        {
            ClmCaption.Header = GridMatrix["MC_Caption"].ToString();
            StkData.Columns.Clear();
            StkData.Rows.Clear();
            StkData.Columns.Add("ConfigID", typeof(int));
            StkData.Columns.Add("Caption", typeof(string));
            StkData.Columns.Add("Qty", typeof(decimal));
            StkData.Columns.Add("Free", typeof(decimal));
            StkData.Columns.Add("PRate", typeof(decimal));
            StkData.Columns.Add("SRate", typeof(decimal));
            StkData.Columns.Add("MRPRate", typeof(decimal));
            StkData.Columns.Add("DisPer", typeof(decimal));
            StkData.Columns.Add("DisAmt", typeof(decimal));
            StkData.Columns.Add("Batchid", typeof(int));
            StkData.Columns.Add("MatrixCode", typeof(string));
            StkData.Columns.Add("MatrixID", typeof(string));
            StkData.Columns.Add("MatrixCaption", typeof(string));

            List<KeyValuePair> lstkey = new List<KeyValuePair>();
            lstkey.Add(new KeyValuePair("@ProdCode", lcltrans.ProductCode));
            lstkey.Add(new KeyValuePair("@CompanyCode", lcltrans.CompanyCode));
            lstkey.Add(new KeyValuePair("@ConfigID", CommonUtil.ConvertToInt(GridMatrix["MC_ConfigID"].ToString())));

            DataTable dtprod = new DatabaseUtil().ExecuteProcedure("GetProdMatrixProd", lstkey);

            if (dtprod != null && dtprod.Rows.Count > 0)
            {
                foreach (DataRow row in dtprod.Rows)
                {
                    DataRow newRow = StkData.NewRow();
                    // The row's value code goes into ConfigID, and its MatrixCode, which is the
                    // configuration number this value belongs to, goes into MatrixID. SaveData
                    // reads those two columns to rebuild codes.
                    newRow["ConfigID"] = row["PackingCode"].ToString();
                    newRow["Caption"] = row["Packing"].ToString();
                    newRow["Qty"] = row["Qty"].ToString();
                    newRow["Free"] = row["Free"].ToString();
                    newRow["DisPer"] = "0";
                    newRow["DisAmt"] = "0";
                    newRow["MatrixID"] = row["MatrixCode"].ToString();
                    string tag = "0";
                    string capres = "";
                    string Code = "";
                    string strcap = "";
                    // Builds a ten-position code, one slot for each configuration number from 1 to
                    // 10. The slot equal to this row's MatrixCode gets the row's PackingCode. A
                    // slot matching a control's ConfigID gets that control's Tag, and any other
                    // slot gets "0". For example, with controls for configs 1 (Tag 5) and 2 (Tag
                    // 7) and a row with MatrixCode 3 and PackingCode 12, the code is
                    // "5,7,12,0,0,0,0,0,0,0".
                    for (int config = 1; config < 11; config++)
                    {
                        tag = "0";
                        strcap = "";
                        if (CommonUtil.ConvertToInt(row["MatrixCode"].ToString()) == config)
                        {
                            tag = row["PackingCode"].ToString();
                            // Caption parts are "label:value". Only matched slots add a part, so
                            // the example above yields three lines joined by newlines.
                            strcap = ClmCaption.Header.ToString() + ":" + row["Packing"].ToString();
                        }
                        else
                        {
                            foreach (UrsMatrixMapping urs in LstCtrl)
                            {
                                if (urs.ConfigID == config)
                                {
                                    tag = urs.Tag.ToString();
                                    strcap = urs.lblCattype.Content + ":" + urs.txtAttitude.Text.ToString();
                                    break;
                                }
                            }
                        }


                        Code = Code + tag + ",";
                        if (!string.IsNullOrEmpty(strcap))
                        {
                            capres = capres + strcap + "\n";
                        }
                    }

                    newRow["MatrixCode"] = Code.TrimEnd(',');
                    newRow["MatrixCaption"] = capres.TrimEnd('\n');
                    
                    // Looks up the most recent batch stored for this exact code under the global
                    // company. Its purchase, sale and MRP rates and batch ID are used as defaults.
                    // When nothing is found, the product procedure's own Rate, SRate, MRPRate and
                    // BatchId are used instead.
                    List<KeyValuePair> lstkey1 = new List<KeyValuePair>();
                    lstkey1.Add(new KeyValuePair("@Matrix", Code.TrimEnd(',')));
                    lstkey1.Add(new KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
                    
                    DataTable dtprod1 = new DatabaseUtil().ExecuteProcedure("GetRecentMatrixData", lstkey1);
                    if (dtprod1 != null && dtprod1.Rows.Count > 0)
                    {
                        
                        newRow["PRate"] = dtprod1.Rows[0]["Bat_PurRate"].ToString();
                        newRow["SRate"] = dtprod1.Rows[0]["Bat_SaleRate"].ToString();
                        newRow["MRPRate"] = dtprod1.Rows[0]["Bat_MRP"].ToString();
                        newRow["Batchid"] = dtprod1.Rows[0]["Bat_BatchId"].ToString();
                    }
                    else
                    {
                        newRow["PRate"] = row["Rate"].ToString();
                        newRow["SRate"] = row["SRate"].ToString();
                        newRow["MRPRate"] = row["MRPRate"].ToString();
                        newRow["Batchid"] = row["BatchId"].ToString();
                    }
                   
                    StkData.Rows.Add(newRow);
                }            
            }

        }


        #region "Property"


        /// <summary>
        /// Parameterless notification raised through RaiseOfferFinishedEvent.
        /// </summary>
        public delegate void OfferFinishedEventHandler();
        public event OfferFinishedEventHandler OfferFinished;
        


        #endregion

        #region "Events and Procedure

        /// <summary>
        /// Controls can only be built once the window's named elements exist, so LoadData runs here
        /// rather than in the constructor. Focus then goes to the first attribute box with its text
        /// selected.
        /// </summary>
        void OfferWindow_Loaded(object sender, RoutedEventArgs e)
        {

            LoadData();

            if (LstCtrl.Count == 0)
                return;

            LstCtrl[0].txtAttitude.SelectAll = true;
            LstCtrl[0].txtAttitude.Focus();

        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {

        }
 
        /// <summary>
        /// Called whenever an attribute control finishes a row. The sender counts as the last
        /// control when its label content equals that of the final entry in LstCtrl. In that case
        /// the grid is loaded and editing starts at row 0, with the column chosen from display
        /// index 1. Otherwise focus moves to the next field. Any failure, such as an empty grid
        /// making MoveEvent index out of range, also falls back to moving focus.
        /// </summary>
        void tran_RowCompleted(object sender, EventArgs e)
        {

            try
            {
                UrsMatrixMapping urs = (UrsMatrixMapping)sender;
                if (urs.Updated)
                {
                    if (LstCtrl[LstCtrl.Count - 1].lblCattype.Content == urs.lblCattype.Content)
                    {
                        GridDataload();
                        DGVDetails.Focus();
                        MoveEvent(0, 1);
                    }
                    else
                    {
                        CommonUtil.MoveNextField();
                    }
                }
            }
            catch
            {
                CommonUtil.MoveNextField();
            }

        }
        /// <summary>
        /// Enter moves focus to the next field, the same way the attribute controls advance.
        /// </summary>
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Return)
            {
                CommonUtil.MoveNextField();
            }
        }

        private void OfferWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
           
        }

        /// <summary>
        /// Invokes OfferFinished only when a handler is attached.
        /// </summary>
        public void RaiseOfferFinishedEvent()
        {
            if (this.OfferFinished != null)
                this.OfferFinished();
        }

        #endregion Events and Procedure

        /// <summary>
        /// Commits the whole row whenever a bound cell pushes a value. This lets DataRow values,
        /// and so the validations, see the edit right away.
        /// </summary>
        private void IsIntermediatePointFixedByBracketDataGrid_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            DataGrid dataGrid = (DataGrid)sender;
            dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// Moves the current cell in response to an arrow or Enter key, with wrap-around at every
        /// edge. The move happens only when the cell being left passes ValidatecellValue, so an
        /// invalid rate keeps the user on that cell. Left from column 0 goes to the last column,
        /// and Right from the last column goes to column 0. Down from the last row goes to row 0,
        /// and Up from row 0 goes to the last row.
        /// </summary>
        private void DataGridKeyMove(Key key)
        {
            DataRowView row_selected = DGVDetails.CurrentItem as DataRowView;
            if (row_selected == null || DGVDetails.CurrentColumn == null)
                return;
            // Read but not used for the move; navigation relies on the item index and the column
            // display index.
            string firstColValue = row_selected.Row[0].ToString();
            int RowIndex = DGVDetails.Items.IndexOf(DGVDetails.CurrentItem);
            int Currentlyselecteditem = DGVDetails.CurrentColumn.DisplayIndex;

            if (!ValidatecellValue(DGVDetails.CurrentColumn.Header.ToString(), row_selected))
                return;

            if (key == System.Windows.Input.Key.Down)
            {
                if (DGVDetails.Items.Count - 1 != RowIndex)
                {
                    MoveEvent(RowIndex + 1, Currentlyselecteditem);
                }
                else // If reach the last row
                {
                    MoveEvent(0, Currentlyselecteditem);
                }
            }

            if (key == System.Windows.Input.Key.Up)
            {
                if (RowIndex == 0)
                {
                    MoveEvent(DGVDetails.Items.Count - 1, Currentlyselecteditem);
                }
                else
                {
                    MoveEvent(RowIndex - 1, Currentlyselecteditem);
                }
            }

            if (key == System.Windows.Input.Key.Left)
            {
                if (Currentlyselecteditem == 0)
                {
                    MoveEvent(RowIndex, DGVDetails.Columns.Count - 1);
                }
                else
                {
                    MoveEvent(RowIndex, Currentlyselecteditem - 1);
                }
            }

            if (key == System.Windows.Input.Key.Right)
            {
                if (DGVDetails.Columns.Count - 1 == Currentlyselecteditem)
                {
                    MoveEvent(RowIndex, 0);
                }
                else
                {
                    MoveEvent(RowIndex, Currentlyselecteditem + 1);
                }
            }
            // Enter on the last column of row 0 first offers to copy that row's rates to every
            // row. It then goes to the next row starting at column 0, which is pushed to the first
            // editable column. From the last row it returns to row 0, column 1.
            if (key == System.Windows.Input.Key.Return || key == System.Windows.Input.Key.Return)
            {
                if (DGVDetails.Columns.Count - 1 == Currentlyselecteditem)
                {
                    if (RowIndex == 0)
                    {
                        MessageWindow msgwin = new MessageWindow("Success", "Confirmation", "Update Same Rate  For all Rows..!", true, "No");
                        bool? result = msgwin.ShowDialog();
                        // result.Value assumes ShowDialog returned true or false; a null result
                        // would throw here.
                        bool resss = result.Value;
                        if (resss)
                        {
                            RateApplyAllrows();
                        }
                    }

                    if (DGVDetails.Items.Count - 1 == RowIndex)
                    {
                        MoveEvent(0, 1);
                    }
                    else
                    {
                        MoveEvent(RowIndex + 1, 0);
                    }
                }
                else
                {
                    MoveEvent(RowIndex, Currentlyselecteditem + 1);
                }
            }
        }
        /// <summary>
        /// Copies the first row's PRate, SRate and MRPRate into the rows. Because cnt is
        /// incremented before it is tested, the test is true for every row, including the first,
        /// which receives its own values again.
        /// </summary>
        private void RateApplyAllrows()
        {
            DataRow drow = StkData.Rows[0];
            int cnt = 0;
            foreach (DataRow row in StkData.Rows)
            {
                cnt++;
                if (cnt != 0)
                {
                    row["PRate"] = drow["PRate"].ToString();
                    row["SRate"] = drow["SRate"].ToString();
                    row["MRPRate"] = drow["MRPRate"].ToString();
                }
            }
        }
        /// <summary>
        /// Moves editing to a cell. The requested display index is advanced past read-only columns,
        /// the cell becomes current, it is scrolled into view and edit mode begins. RowIndex must
        /// be a valid item index.
        /// </summary>
        private void MoveEvent(int RowIndex, int Columnindex)
        {
            Columnindex = ValidateColumnProperty(Columnindex);
            DataGridColumn dtCols = DGVDetails.ColumnFromDisplayIndex(Columnindex);
            DGVDetails.CurrentCell = new DataGridCellInfo(DGVDetails.Items[RowIndex], dtCols);
            DGVDetails.ScrollIntoView(DGVDetails.Items[RowIndex], DGVDetails.Columns[Columnindex]);
            DGVDetails.BeginEdit();
        }

        /// <summary>
        /// Recurses rightward by display index until it reaches a column that is not read-only. For
        /// example, if columns 0 and 1 are read-only, a request for 0 returns 2. No bound is
        /// checked here, so every caller relies on an editable column lying to the right.
        /// </summary>
        private int ValidateColumnProperty(int columnindex)
        {
            int rtnvalue = columnindex;
            DataGridColumn dtCols = DGVDetails.ColumnFromDisplayIndex(columnindex);
            if (dtCols.IsReadOnly)
            {
                rtnvalue = ValidateColumnProperty(rtnvalue + 1);
            }

            return rtnvalue;
        }

        /// <summary>
        /// Checks the rate column named by its grid header ("Pur Rate", "Sales Rate" or "MRP") for
        /// the given row. It returns false to block navigation or saving. Some rules only show an
        /// alert and still return true. Any other header passes without checks.
        /// </summary>
        private bool ValidatecellValue(string ColName, DataRowView rowview)
        {
            bool Rtnvalue = true;
            switch (ColName)
            {
                case "Pur Rate":
                    // Empty or zero fails. A non-numeric value makes decimal.Parse throw rather
                    // than return false.
                    if (string.IsNullOrEmpty(rowview["PRate"].ToString()) || decimal.Parse(rowview["PRate"].ToString()) == 0)
                    {
                        Rtnvalue = false;
                        AppMessages.DisplayAlertMessage("Purchase Rate Should be greater than 0 \n Please Check " + ClmCaption.Header.ToString() + "  " + rowview["Caption"].ToString());

                    }
                    break;
                case "Sales Rate":
                    if (string.IsNullOrEmpty(rowview["SRate"].ToString()) || decimal.Parse(rowview["SRate"].ToString()) == 0)
                    {
                        Rtnvalue = false;
                        AppMessages.DisplayAlertMessage("Sales Rate Should be greater than 0 \n Please Check " + ClmCaption.Header.ToString() + "  " + rowview["Caption"].ToString());
                    }
                    else if (CommonUtil.ConvertToDecimal(rowview["SRate"].ToString()) < CommonUtil.ConvertToDecimal(rowview["PRate"].ToString()))
                    {
                        if (TransactionId == 2 || TransactionId == 23)
                        {
                            if (GlobalVariables.GetConfiguration("PurSalRateValidate").Equals("0"))
                            {
                                Rtnvalue = false;
                            }
                            else
                            {
                                Rtnvalue = true;
                            }
                            
                        }
                        else
                        {
                            Rtnvalue = false;
                        }
                        AppMessages.DisplayAlertMessage(Window.GetWindow(this), "Sales Rate must greater or equal to Purchase Rate is " + rowview["PRate"].ToString() + " \n Please Check " + ClmCaption.Header.ToString() + "  " + rowview["Caption"].ToString());
                    }
                    
                    else if (((TransactionId == 2 || TransactionId == 23) && CommonUtil.ConvertToDecimal(rowview["SRate"].ToString()) > CommonUtil.ConvertToDecimal(rowview["MRPRate"].ToString()) && CommonUtil.ConvertToDecimal(rowview["MRPRate"].ToString()) > 0))
                    {
                        Rtnvalue = true;
                        AppMessages.DisplayAlertMessage("Sales Rate must be less than or equal to MRP is " + rowview["MRPRate"].ToString() + "\n Please Check " + ClmCaption.Header.ToString() + "  " + rowview["Caption"].ToString());
                    }
                    
                    break;
                case "MRP":
                    // A missing or zero MRP blocks only when the transaction line requires an MRP;
                    // otherwise it passes.
                    if (string.IsNullOrEmpty(rowview["MRPRate"].ToString()) || CommonUtil.ConvertToDecimal(rowview["MRPRate"].ToString()) == 0)
                    {
                        if (lcltrans.MustMRP)
                        {
                            Rtnvalue = false;
                            AppMessages.DisplayAlertMessage("MRP Should be greater than 0 \n Please Check " + ClmCaption.Header.ToString() + "  " + rowview["Caption"].ToString());

                        }
                    }

                    if (CommonUtil.ConvertToDecimal(rowview["MRPRate"].ToString()) > 0)
                    {
                        // An MRP below the purchase rate warns but does not block.
                        if (CommonUtil.ConvertToDecimal(rowview["MRPRate"].ToString()) < CommonUtil.ConvertToDecimal(rowview["PRate"].ToString()))
                        {
                           
                            AppMessages.DisplayAlertMessage("MRP must greater or equal to Purchase Rate is " + rowview["PRate"].ToString() + "\n Please Check " + ClmCaption.Header.ToString() + "  " + rowview["Caption"].ToString());
                        }
                        // When "Allowratemorethanmrp" is "0", a sales rate above a positive MRP
                        // blocks.
                        if (GlobalVariables.GetConfiguration("Allowratemorethanmrp").Equals("0"))
                        {
                            if (CommonUtil.ConvertToDecimal(rowview["SRate"].ToString()) > CommonUtil.ConvertToDecimal(rowview["MRPRate"].ToString()) && CommonUtil.ConvertToDecimal(rowview["MRPRate"].ToString()) > 0)
                            {
                                AppMessages.DisplayAlertMessage("Rate Should be less  than MRP \n Please Check " + ClmCaption.Header.ToString() + "  " + rowview["Caption"].ToString());
                                Rtnvalue = false;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return Rtnvalue;
        }

        /// <summary>
        /// Intercepts Enter and the arrow keys before the DataGrid handles them. The row edit is
        /// committed first so that validation reads the typed value. Marking the key handled stops
        /// the grid's own navigation, and DataGridKeyMove decides the next cell.
        /// </summary>
        private void myGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Up || e.Key == System.Windows.Input.Key.Down || e.Key == System.Windows.Input.Key.Right || e.Key == System.Windows.Input.Key.Left)
            {
                DGVDetails.CommitEdit(DataGridEditingUnit.Row, true);
                e.Handled = true;
                DataGridKeyMove(e.Key);
            }
        }

        /// <summary>
        /// Window shortcuts: F3 saves and stays, F2 saves and closes, F7 closes, and F5 jumps to
        /// the search box. Each raises the matching button's Click event, so the button handlers
        /// run.
        /// </summary>
        private void OfferWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F3)
            {
                btnSave.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
            else if (e.Key == Key.F2)
            {
                BtnsaveClose.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
            else if (e.Key == Key.F7)
            {
                BtnClose.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
            else if (e.Key == Key.F5)
            {
                txtDocNo.SelectAll = true;
                txtDocNo.Focus();
            }
        }

        /// <summary>
        /// Handlers are detached and controls removed before LoadData adds new ones. This stops the
        /// old controls from reaching tran_RowCompleted. StkData is left as it was until the last
        /// control completes again.
        /// </summary>
        private void BnReset_Click(object sender, RoutedEventArgs e)
        {
            foreach (UrsMatrixMapping urs in LstCtrl)
            {
                urs.RowCompleted -= new EventHandler(tran_RowCompleted);
                MainGrid.Children.Remove(urs);
            }
            LoadData();
        }

        private void BtnsaveClose_Click(object sender, RoutedEventArgs e)
        {
            if (SaveData())
            {
                Close();
            }
        }

        /// <summary>
        /// After a successful save the grid is rebuilt from the database, so rates saved for a code
        /// show up as the new defaults. Focus returns to the last attribute control, which must
        /// exist.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (SaveData())
            {
                GridDataload();
                LstCtrl[LstCtrl.Count - 1].txtAttitude.SelectAll = true;
                LstCtrl[LstCtrl.Count - 1].txtAttitude.Focus();
            }
        }
        
        /// <summary>
        /// Validates and then hands off the rows. Only rows whose Qty plus Free is above zero are
        /// checked, in the order Pur Rate, Sales Rate, MRP, and the first failure stops everything
        /// with false. When all checks pass, every row, including rows with no quantity, goes to
        /// ExtGrid.MatrixDataload, and its result becomes the return value and RtnValue.
        /// </summary>
        private bool SaveData()
        {
            bool Rtnvalue = false;
            bool IsValid = true;
            foreach (DataRow row in StkData.Rows)
            {
                if (CommonUtil.ConvertToDecimal(row["Qty"].ToString()) + CommonUtil.ConvertToDecimal(row["Free"].ToString())> 0)
                {
                    // ValidatecellValue works on a DataRowView, so the view entry wrapping this
                    // row is found in the table's default view.
                    DataRowView DR = StkData.DefaultView.Cast<DataRowView>().First(v => v.Row == row);
                    if (!ValidatecellValue("Pur Rate", DR))
                    {
                        IsValid = false;
                        break;
                    }
                    else if (!ValidatecellValue("Sales Rate", DR))
                    {
                        IsValid = false;
                        break;
                    }
                    else if (!ValidatecellValue("MRP", DR))
                    {
                        IsValid = false;
                        break;
                    }
                }
            }
            if (IsValid)
            {
                foreach (DataRow row in StkData.Rows)
                {
                    string Code = "";
                    string tag = "0";
                    string capres = "";
                    string strcap = "";
                    // Only rows without a MatrixCode get one here. The code is built with the same
                    // ten-slot rule as GridDataload, but from the MatrixID and ConfigID columns
                    // instead of the procedure's columns.
                    if (string.IsNullOrEmpty(row["MatrixCode"].ToString()))
                    {
                        for (int config = 1; config < 11; config++)
                        {
                            tag = "0";
                            strcap = "";
                            if (CommonUtil.ConvertToInt(row["MatrixID"].ToString()) == config)
                            {
                                tag = row["ConfigID"].ToString();
                                strcap = ClmCaption.Header.ToString() + ":" + row["Caption"].ToString();
                            }
                            else
                            {
                                foreach (UrsMatrixMapping urs in LstCtrl)
                                {
                                    if (urs.ConfigID == config)
                                    {
                                        tag = urs.Tag.ToString();
                                        strcap = urs.lblCattype.Content + ":" + urs.txtAttitude.Text.ToString();
                                        break;
                                    }
                                }
                            }


                            Code = Code + tag + ",";
                            if (!string.IsNullOrEmpty(strcap))
                            {
                                capres = capres + strcap + "\n";
                            }
                        }

                        row["MatrixCode"] = Code.TrimEnd(',');
                        row["MatrixCaption"] = capres.TrimEnd('\n');
                    }
                     
                }
                Rtnvalue = extran.MatrixDataload(StkData, lcltrans);
            }
            RtnValue = Rtnvalue;
            return Rtnvalue;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

      
    }
}
