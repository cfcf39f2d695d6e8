/*
 * Builds and runs a data-entry grid for one transaction type, given as an integer id. loadData
 * reads flags and decimal formats from the Options table and from stored functions, and gets
 * column metadata from the getTranData procedure. ColumnPositionChange may reorder some rate
 * columns in that metadata, and loadData then creates one text column per metadata row.
 * CreateNewrow adds a row whose serial numbers come from the existing rows and a database maximum.
 * MoveNextColumn moves between editable cells and, when no further cell exists going forward,
 * saves the row and starts or moves to another one. Shared fields such as CurrentRowIndex,
 * RowMode, RowSerialNo and the Bln flags carry state between these calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Controls;
using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
using System.Windows.Controls;

using System.Windows.Threading;
using GarreDor.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridBoundColumn = System.Windows.Controls.DataGridBoundColumn;
using DataGridLength = System.Windows.Controls.DataGridLength;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridCellInfo = System.Windows.Controls.DataGridCellInfo;
namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ExtGrid.xaml
    /// </summary>
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        #region column positions
        /// <summary>
        /// Rewrites td_column_order and td_column_position in the column metadata so that some rate
        /// columns sit side by side, then replaces Dtdata with a copy sorted by td_column_order.
        /// The ref parameter is how the sorted copy reaches the caller. Anchor positions are read
        /// from tran_dtl for the same tran id, not from Dtdata.
        /// </summary>
        private void ColumnPositionChange(ref DataTable Dtdata, int tranid)
        {
            try
            {

                // Tran ids 2 and 23 with PurAutoCalcRate "1" lay columns out in a row, starting
                // from Rate's stored order. If Rate is stored at 5, MRPRate gets 5 and Rate gets
                // 6. For id 2, ManualCostRate gets 7, IncreaseRatePerc 8 and SRate 9; for id 23,
                // SRate gets 7.
                if (tranid == 2 || tranid == 23)
                {


                    if (GlobalVariables.GetConfiguration("PurAutoCalcRate").Equals("1"))
                    {

                        int ManualCostRatePos = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select  td_column_order  from tran_dtl where td_tran_id='" + tranid.ToString() + "' and td_column_name='Rate'").ToString()));

                        // A stored order of zero, or a value that ConvertToInt turns into zero,
                        // leaves the table unchanged and unsorted.
                        if (ManualCostRatePos > 0)
                        {

                            // Select returns every matching row, and only the first is changed. If
                            // no row has this name, dr[0] throws, and the catch block leaves the
                            // remaining columns with their old order values.
                            DataRow[] dr = Dtdata.Select("td_column_name= 'MRPRate'");
                            dr[0]["td_column_order"] = ManualCostRatePos.ToString(); dr[0]["td_column_position"] = ManualCostRatePos.ToString();

                            ManualCostRatePos++;
                            dr = Dtdata.Select("td_column_name= 'Rate'");
                            dr[0]["td_column_order"] = ManualCostRatePos.ToString(); dr[0]["td_column_position"] = ManualCostRatePos.ToString();


                            // Only tran id 2 places ManualCostRate and IncreaseRatePerc between
                            // Rate and SRate.
                            if (tranid == 2)
                            {
                                ManualCostRatePos++;
                                dr = Dtdata.Select("td_column_name= 'ManualCostRate'");
                                dr[0]["td_column_order"] = ManualCostRatePos.ToString(); dr[0]["td_column_position"] = ManualCostRatePos.ToString();
                                ManualCostRatePos++;
                                dr = Dtdata.Select("td_column_name= 'IncreaseRatePerc'");
                                dr[0]["td_column_order"] = ManualCostRatePos.ToString(); dr[0]["td_column_position"] = ManualCostRatePos.ToString();
                            }

                            ManualCostRatePos++;
                            dr = Dtdata.Select("td_column_name= 'SRate'");
                            dr[0]["td_column_order"] = ManualCostRatePos.ToString(); dr[0]["td_column_position"] = ManualCostRatePos.ToString();

                            // ToTable on the sorted view gives a new table in sorted order. Rows
                            // that were not moved keep their old order values, so two rows can end
                            // up with the same value.
                            Dtdata.DefaultView.Sort = "td_column_order asc";
                            Dtdata = Dtdata.DefaultView.ToTable();
                        }
                    }
                }
                else if (tranid == 3)
                {
                    // Tran id 3 with OPENMrpAsSalesRate "1" swaps MRPRate and SRate. Both lookups
                    // read tran_dtl, so the second is not affected by the first assignment. For
                    // example, SRate stored at 7 and MRPRate at 9 give MRPRate 7 and SRate 9.
                    if (GlobalVariables.GetConfiguration("OPENMrpAsSalesRate").Equals("1"))
                    {

                        int ManualCostRatePos = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select  td_column_order  from tran_dtl where td_tran_id='" + tranid.ToString() + "' and td_column_name='SRate'").ToString()));

                        if (ManualCostRatePos > 0)
                        {

                            DataRow[] dr = Dtdata.Select("td_column_name= 'MRPRate'");
                            dr[0]["td_column_order"] = ManualCostRatePos.ToString(); dr[0]["td_column_position"] = ManualCostRatePos.ToString();
                        }

                        // Each half of the swap runs only when its own stored order is positive,
                        // so one column can move while the other stays where it was.
                        ManualCostRatePos = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select  td_column_order  from tran_dtl where td_tran_id='" + tranid.ToString() + "' and td_column_name='MRPRate'").ToString()));

                        if (ManualCostRatePos > 0)
                        {

                            DataRow[] dr = Dtdata.Select("td_column_name= 'SRate'");
                            dr[0]["td_column_order"] = ManualCostRatePos.ToString(); dr[0]["td_column_position"] = ManualCostRatePos.ToString();


                        }

                        // In this branch the table is re-sorted whenever the flag is set, even if
                        // neither stored order was positive.
                        Dtdata.DefaultView.Sort = "td_column_order asc";
                        Dtdata = Dtdata.DefaultView.ToTable();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown as a warning and logged but not rethrown, so loadData goes on
                // with whatever Dtdata holds at that point.
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }

        }

        #endregion

        #region load table structure
        /// <summary>
        /// Loads per-transaction flags and formats, gets and reorders the column metadata, and
        /// hands the metadata to DataProperty. Unless AutoScreen is set, it then rebuilds the grid
        /// columns and applies SetConfiguration.
        /// </summary>
        private void loadData(int tranid)
        {
            try
            {
                // These flags are reset first so that a reload for another tran id does not keep
                // the previous values.
                BlnValidatef5 = false; BlnAutoBatchRateEdit = false;
                // BlnValidatef5 ends up true only when RowbyRowAutoEdit is "1" and the tran id is
                // not in the DnSkipF5 list.
                if (GlobalVariables.GetConfiguration("RowbyRowAutoEdit").Equals("1"))
                {
                    BlnValidatef5 = true;
                    // Commas are added around both optdesc and the id, so only a whole list entry
                    // matches. For example, optdesc "2,17" becomes ",2,17,", which does not match
                    // "%,7,%". A null optdesc becomes ",," and matches nothing.
                    int cnt = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select count(0) from Options where  optname='DnSkipF5' and   ( ','+isnull(optdesc,'')+',' like  '%," + tranid + ",%' )").ToString()));
                    if (cnt > 0)
                    {
                        BlnValidatef5 = false;
                    }
                }
                BlnAllowService = false;
                // BlnAllowService uses the same comma-list test against the SERVICETran option.
                int cntService = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select count(0) from Options where  optname='SERVICETran' and   ( ','+isnull(optdesc,'')+',' like  '%," + tranid + ",%' )").ToString()));
                if (cntService > 0)
                {
                    BlnAllowService = true;
                }
                // This test is not per tran id: any AutoBatchRateEdit row with IsStockAffect 'Y'
                // turns the flag on for every transaction type.
                int cnt2 = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select count(0) from Options where  optname='AutoBatchRateEdit' and  IsStockAffect='Y' ").ToString()));
                if (cnt2 > 0)
                {
                    BlnAutoBatchRateEdit = true;
                }
                if (tranid == 7 || tranid == 18)
                {
                    // Only tran ids 7 and 18 set IncRateDecimalPlace. It calls the same function
                    // as RateDecimalPlace but passes "00.0000" as GetValue's second argument
                    // instead of "00.00".
                    IncRateDecimalPlace = (new DatabaseUtil().GetValue("Select dbo.Fn_GetDeciamlPoints(" + tranid + ")", "00.0000").ToString());
                }
                RateDecimalPlace = (new DatabaseUtil().GetValue("Select dbo.Fn_GetDeciamlPoints(" + tranid + ")", "00.00").ToString());



                // ShowTooltip holds the IsStockAffect value of the tranToolTip option, with "N"
                // passed as the second argument.
                ShowTooltip = (new DatabaseUtil().GetValue("Select IsStockAffect from options  where optname='tranToolTip'", "N").ToString());

                DtSalesRateSetting = new DataTable();
                List<KeyValuePair> paramlist = new List<KeyValuePair>();
                paramlist.Add(new KeyValuePair("@tranid", tranid));
                // The first table of this data set is the column metadata. The loop below reads
                // its name, langstring, width, visible, type and format columns.
                colProp = new DatabaseUtil().ExecuteDataSetProcedure("getTranData", paramlist);

                DataTable columndata = colProp.Tables[0];

                // Reordering runs before the table goes to DataProperty and before the columns are
                // built, so both see the adjusted order.
                ColumnPositionChange(ref columndata, tranid);
                DataProperty.ColumnProperties = columndata;
                OldBillAmount = 0;
                // Sales rate settings are loaded only for tran ids 1, 7, 8 and 18. For any other
                // id, DtSalesRateSetting stays the empty table created above.
                switch (tranid)
                {

                    case 1:
                    case 7:
                    case 8:
                    case 18:
                        {
                            DtSalesRateSetting = new DatabaseUtil().ExecuteProcedure("getSalesRateSetting");
                            break;
                        }
                }


                // With AutoScreen set, the method stops once the flags and metadata are loaded.
                // The grid columns, SetConfiguration and the resize button are left as they were.
                if (AutoScreen)
                {
                    return;

                }

                // Clearing first keeps a repeated load from adding the columns a second time.
                myGrid.Columns.Clear();


                foreach (DataRow dr in columndata.Rows)
                {
                    ExDataGridTextColumn tc = new ExDataGridTextColumn();
                    // The column's NameProperty holds td_column_name. MoveNextColumn reads it back
                    // to look up the column in DataProperty.
                    tc.SetValue(ExDataGridTextColumn.NameProperty, dr["td_column_name"].ToString());
                    tc.Header = dr["langstring"].ToString();
                    ((DataGridBoundColumn)tc).Binding = new Binding(dr["td_column_name"].ToString());
                    // double.Parse throws on an empty or non-numeric width. The catch block then
                    // ends the load, and only the columns added so far stay in the grid.
                    double colwidth = double.Parse(dr["td_column_width"].ToString());
                    tc.Width = new DataGridLength(colwidth);
                    // A column with zero width or td_column_visible "0" is still added to the
                    // grid, but hidden.
                    if (colwidth == 0 || dr["td_column_visible"].ToString().Equals("0"))
                    {
                        tc.Visibility = System.Windows.Visibility.Hidden;
                    }
                    // The cell style is looked up through GetStyleName, so a key that is not found
                    // gives a null style. It is found with TryFindResource, which returns null when
                    // the resource is missing.
                    tc.CellStyle = this.TryFindResource(GetStyleName(tc)) as Style;
                    // This replaces the binding set above. Columns of type monthyear, and any
                    // column named Expiry, get a MonthYearFormat converter. Numeric columns get a
                    // path built by formatting the column name with GlobalVariables.DecimalFormat.
                    // All other columns keep a plain path.
                    if (dr["td_column_type"].ToString().Equals("monthyear"))
                    {
                        ((DataGridBoundColumn)tc).Binding = new Binding(dr["td_column_name"].ToString()) { Converter = new MonthYearFormat() };
                    }
                    else if (dr["td_column_name"].ToString().Equals("Expiry")) {
                        ((DataGridBoundColumn)tc).Binding = new Binding(dr["td_column_name"].ToString()) { Converter = new MonthYearFormat() }; }
                    else if (dr["td_column_format"].ToString().Equals("Numeric"))
                    {
                        ((DataGridBoundColumn)tc).Binding = new Binding(String.Format(GlobalVariables.DecimalFormat, dr["td_column_name"]));

                    }
                    else
                    {
                        ((DataGridBoundColumn)tc).Binding = new Binding(dr["td_column_name"].ToString());

                    }
                    // Label-type columns are made read-only, so their cells are not edited in the
                    // grid.
                    if (dr["td_column_type"].ToString().Equals("label"))
                    {

                        tc.IsReadOnly = true;

                    }




                    myGrid.Columns.Add(tc);
                }
                // SetConfiguration runs only after every column has been added.
                SetConfiguration(tranid);

                // The resize button is shown only when ShowresizeTransaction is "1". Otherwise its
                // visibility is not changed here.
                if (GlobalVariables.GetConfiguration("ShowresizeTransaction").ToString().Equals("1"))
                {
                    Btnresizesave.Visibility = System.Windows.Visibility.Visible;
                }

            }
            catch (Exception ex)
            {
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }

        }


        #endregion


        /// <summary>
        /// Moves forward, the same as passing MoveBack false.
        /// </summary>
        private void MoveNextColumn(DataGridColumn col)
        {
            MoveNextColumn(col, false);
        }
        /// <summary>
        /// Convert.ToString turns null into an empty string, and each single quote is doubled so
        /// the value can go inside a quoted SQL literal. For example, O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        /// <summary>
        /// Adds a blank row with new Sno and RowSerial values, sets CurrentRowIndex to the last
        /// grid item, and opens the first editable cell for editing.
        /// </summary>
        public void CreateNewrow()
        {
            try
            {

                // The first row gets Sno 1 and RowSerial 1, and the increment below leaves
                // RowSerialNo at 2.
                if (TransDetailData.Count == 0)
                {
                    RowSerialNo = 1;
                    TranData.Add(new TransactionData(TransactionType.Insert) { Sno = RowSerialNo, RowSerial = RowSerialNo });


                }
                else
                {
                    // Tran id 7 looks up cancelled serial numbers under type 1.
                    int trantype = TransactionId;
                    if (trantype == 7)
                    {
                        trantype = 1;
                    }
                    int getmaxcancelsno = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select dbo.FN_GetMaxCancelSNo('" + EscapeSqlText(GlobalVariables.companyCode) + "','" + EscapeSqlText(GlobalVariables.TranYear) + "','" + EscapeSqlText(HeaderDataList.Seqno) + "','" + trantype + "')  ").ToString())) + 1;

                    // Sno is the larger of the local maximum plus one and the cancel maximum plus
                    // one. With rows up to Sno 4 and a cancel maximum of 6, the new Sno is 7.
                    int newsno = (TransDetailData.Count > 0) ? TransDetailData.Max(m => m.Sno) + 1 : 1;



                    if (getmaxcancelsno > newsno)
                    {
                        newsno = getmaxcancelsno;
                    }
                    // RowSerial comes only from the local rows, whatever the cancel numbers are.
                    RowSerialNo = (TransDetailData.Max(m => m.RowSerial)) + 1;

                    TranData.Add(new TransactionData() { Sno = newsno, RowSerial = (TransDetailData.Max(m => m.RowSerial)) + 1 });

                }
                // RowSerialNo ends one past the new row's RowSerial. A maximum RowSerial of 3
                // gives a new row with 4 and leaves RowSerialNo at 5.
                RowSerialNo++;
                CurrentRowIndex = myGrid.Items.Count - 1;


                // The search for the first editable cell starts at column 0 of the new row.
                var cell = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);


                SetFocusEdit(cell);

            }
            catch (Exception ex)
            {
                AppMessages.DisplayMessage("Warning", "CreateNewrow", ex.Message);
                CommonUtil.WriteErrorLog(ex);

            }
        }
        /// <summary>
        /// Moves focus to the next or previous editable column of the current row. Going forward
        /// with no column left, it saves the row and then starts a new row, moves to the last row,
        /// or moves through existing rows, depending on RowMode and BlnValidatef5.
        /// </summary>
        private void MoveNextColumn(DataGridColumn col, bool MoveBack)
        {

            try
            {
                int ColumnPosition = 0;
                if (MoveBack)
                {
                    // DataProperty gives the target column from the current display index. A
                    // ColumnPosition of 0 means there is no further column in that direction.
                    ColumnPosition = DataProperty.PreviousColumn(col.DisplayIndex, myGrid).ColumnPosition;
                }
                else
                {
                    ColumnPosition = DataProperty.NextColumn(col.DisplayIndex, myGrid).ColumnPosition;
                }
                if (MoveBack)
                {
                    // Going back from the first editable column returns without changing focus or
                    // style.
                    if (ColumnPosition == 0)
                    {
                        MoveBack = false;
                        return;
                    }
                }

                HideToolTipMesssage();




                // The cell being left gets its column's normal style back, and OnApplyTemplate
                // applies it at once.
                DataGridCell cell1 = DataGridUtil.GetCell(myGrid.CurrentCell);
                if (cell1 != null)
                {
                    cell1.Style = TryFindResource(GetStyleName(col)) as Style;
                    cell1.OnApplyTemplate();

                }
                DataGridCell cell2 = null;
                if (ColumnPosition > 0)
                {

                    // GetNextEditCell may return null. In that case the fallback below runs, just
                    // as when no column was found.
                    cell2 = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, ColumnPosition, DataProperty, MoveBack);
                    if (cell2 != null)
                    {
                        cell2.IsSelected = true;
                    }
                }
                if (ColumnPosition == 0 || cell2 == null)
                {
                    // Going back with no target cell: if the current column's SkipColumn is 0,
                    // editing stays in the current cell. Otherwise focus moves to the cell at
                    // CurrentColumnIndex - 1, unless the current column is first in display order.
                    if (MoveBack)
                    {
                        {
                            DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                            if (cell != null)
                            {
                                int ColPosition = DataProperty.CurrentProperty(cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString()).SkipColumn;
                                if (ColPosition == 0)
                                {
                                    SetFocusEdit();
                                }
                                else
                                {
                                    if (myGrid.CurrentColumn.DisplayIndex > 0)
                                    {

                                        DataGridCell fccell = DataGridUtil.GetPreviousCell(myGrid, CurrentRowIndex, CurrentColumnIndex - 1);
                                        SetFocusToCell(fccell);
                                        SetFocusEdit();
                                    }
                                }
                            }
                            else
                            {
                                SetFocusEdit();
                            }
                        }


                    }
                    else
                    {
                        // Going forward past the last editable column ends the row, so it is saved
                        // here.
                        HideMessage();


                        TransactionData trandata = myGrid.Items[CurrentRowIndex] as TransactionData;
                        DataGridCellInfo ssa = new DataGridCellInfo();
                        // With row-by-row validation, the current cell is kept before SaveData so
                        // it can be restored afterwards.
                        if (BlnValidatef5)
                        {
                            ssa = myGrid.CurrentCell;
                        }
                        // After a successful save, the row's tracking state is cleared so the next
                        // row starts without old product, batch or rate values.
                        if (SaveData(trandata))
                        {
                            ChangeEditableColumnHeaderStyle(false);
                            RowOperationFinished = true;
                            ShowZeroStockBatch = false;
                            BlnAutoBatch = false;
                            BlnBatchChanged = false;
                            BlnproductChanged = false;
                            oldBatchCode = 0;
                            oldReasonCode = 0;
                            oldIncrePerc = 0;
                            OldTranData = new TransactionData();
                            oldBatchSerial = "";
                            if (!AutoScreen)
                            {
                                LabRateFrom.Text = "";
                            }
                            CurrentRowBackup = null;
                            HideToolTipMesssage();
                            // RowMode 0 or 1 means rows are being added, so a new row is appended.
                            // Other modes mean the user is editing existing rows.
                            if (RowMode == 1 || RowMode == 0)
                            {
                                // Unlike CreateNewrow, Sno here is just the local maximum plus
                                // one, with no cancel lookup.
                                int rowsrialno = (TransDetailData.Max(m => m.RowSerial)) + 1;
                                int sno = (TransDetailData.Max(m => m.Sno)) + 1;
                                // Van sales copy the saved row's Rate into the new row. When Free
                                // is positive, Qty becomes Free plus one, so Free 2 gives Qty "3";
                                // otherwise Qty is an empty string.
                                if (TransactionId == SalesTranType.VanSales)
                                {
                                    string free = "";
                                    if (CommonUtil.ConvertToDecimal(trandata.Free) > 0)
                                    {
                                        free = (CommonUtil.ConvertToDecimal(trandata.Free) + 1).ToString();
                                    };
                                    TranData.Add(new TransactionData(TransactionType.Insert) { Sno = sno, RowSerial = rowsrialno, Qty = free, Rate = trandata.Rate });
                                }
                                else
                                {
                                    TranData.Add(new TransactionData(TransactionType.Insert) { Sno = sno, RowSerial = rowsrialno });
                                }
                                // Here RowSerialNo equals the new row's RowSerial, not one past it
                                // as CreateNewrow leaves it.
                                RowSerialNo = rowsrialno;
                                RowMode = 1;
                                CurrentRowIndex += 1;
                                SetIntialFocus();
                            }
                            else
                            {
                                // Saving the second-to-last row moves to the last row and goes
                                // back to adding mode.
                                if (CurrentRowIndex == myGrid.Items.Count - 2)
                                {
                                    RowNavaigationActivated = false;
                                    CurrentRowIndex += 1;
                                    RowMode = 1;
                                    SetIntialFocus();


                                }
                                else
                                {
                                    // Saving a row further up keeps navigation through existing
                                    // rows active and shows the search and goto controls.
                                    EnableDisableEditRowButton();
                                    RowOperationFinished = false;
                                    RowNavaigationActivated = true;

                                    txtSearch.Visibility = Visibility.Visible;
                                    Btnsearch.Visibility = Visibility.Visible;

                                    txtgoto.Visibility = Visibility.Visible;
                                    // The column that gets focus depends on the transaction type:
                                    // AccountName for sales-type and cancel ids, Qty for van sales
                                    // and gate pass, MFR for the two purchase-order ids listed,
                                    // and ProductName otherwise.
                                    int getcurrentcolpos = 0;
                                    if (TransactionId == SalesTranType.Sales || TransactionId == SalesTranType.PurchaseReturn || TransactionId == CancelTranType.CancelPharmacy || TransactionId == CancelTranType.CancelRetail)
                                    {
                                        getcurrentcolpos = DataProperty.CurrentProperty("AccountName").ColumnPosition;
                                    }
                                    else if (TransactionId == SalesTranType.VanSales || TransactionId == SalesTranType.GatePass || TransactionId == PurchaseOrderTranType.PurchaseOrderVanSales)
                                    {
                                        getcurrentcolpos = DataProperty.CurrentProperty("Qty").ColumnPosition;
                                    }
                                    else if (TransactionId == PurchaseOrderTranType.PurchaseOrderPhar || TransactionId == PurchaseOrderTranType.PurchaseOrderRetailVan)
                                    {
                                        getcurrentcolpos = DataProperty.CurrentProperty("MFR").ColumnPosition;
                                    }
                                    else
                                    {
                                        getcurrentcolpos = DataProperty.CurrentProperty("ProductName").ColumnPosition;
                                    }
                                    // Without row-by-row validation, focus moves down one row in
                                    // RowMode 4. With it, the saved cell is restored and
                                    // MoveToNextRow is called as for the Return key.
                                    if (!BlnValidatef5)
                                    {

                                        CurrentRowIndex += 1;
                                        RowMode = 4;
                                        SetFocusToCell(getcurrentcolpos);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Failures when restoring the saved cell are ignored,
                                            // so navigation still goes on.
                                            myGrid.CurrentCell = ssa;
                                        }
                                        catch { }
                                        MoveToNextRow(col, false, Key.Return);
                                    }


                                }

                            }
                            // Scrolls to the current row at the same type-dependent column. Any
                            // failure is ignored, so it cannot turn the finished save into an
                            // error.
                            try
                            {
                                if (TransactionId == SalesTranType.Sales || TransactionId == SalesTranType.PurchaseReturn || TransactionId == CancelTranType.CancelPharmacy || TransactionId == CancelTranType.CancelRetail)
                                {
                                    myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("AccountName").ColumnPosition]);
                                }
                                else if (TransactionId == SalesTranType.VanSales || TransactionId == SalesTranType.GatePass || TransactionId == PurchaseOrderTranType.PurchaseOrderVanSales)
                                {
                                    myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("Qty").ColumnPosition]);
                                }
                                else if (TransactionId == PurchaseOrderTranType.PurchaseOrderPhar || TransactionId == PurchaseOrderTranType.PurchaseOrderRetailVan)
                                {
                                    myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("MFR").ColumnPosition]);
                                }
                                else
                                {
                                    myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition]);
                                }


                            }
                            catch
                            {

                            }


                        }
                        else
                        {

                            // When the save fails, focus stays on the current row, following the
                            // same SkipColumn rule as the backward branch.
                            DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                            if (cell != null)
                            {
                                int ColPosition = DataProperty.CurrentProperty(cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString()).SkipColumn;
                                if (ColPosition == 0)
                                {
                                    SetFocusEdit();
                                }
                                else
                                {
                                    if (myGrid.CurrentColumn.DisplayIndex > 0)
                                    {

                                        DataGridCell fccell = DataGridUtil.GetPreviousCell(myGrid, CurrentRowIndex, CurrentColumnIndex - 1);
                                        SetFocusToCell(fccell);
                                        SetFocusEdit();
                                    }
                                }
                            }
                            else
                            {
                                SetFocusEdit();
                            }

                        }


                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown as a warning and logged, and focus is left where it was when
                // the error was thrown.
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }




        }


    }
}
