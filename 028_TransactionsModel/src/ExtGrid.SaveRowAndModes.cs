/*
 * Saves the row being edited in the transaction grid and switches the grid between its entry and
 * navigation modes. SaveData runs a fixed chain of steps chosen by TransactionId, OperationMode
 * and RowMode. It first picks a batch or checks stock, then fills defaults and opens optional
 * dialogs, then validates and checks the bill mode. Only then does it write the row through a
 * SaveData helper and recompute totals. ModeChangedEvent either appends a blank row ready for
 * entry (mode 2) or puts the grid into row navigation (modes 4, 6, 7). The other methods open
 * dialogs whose results feed shared state such as offData, which SaveData writes after a
 * successful save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
using System.Windows.Media;
using GarreDor.Common;

namespace TransactionsModel
{
    public partial class ExtGrid : UserControl, INotifyPropertyChanged 
    {
        /// <summary>
        /// Saves the line being edited and returns true when the grid may move on. Any exception is
        /// logged and the method returns false.
        /// </summary>
        private bool SaveData(TransactionData data, bool IsKeyEnter = true)
        {
            // result starts false and is overwritten by helper calls along the way, so an early
            // return that hands back result carries whatever the last helper returned.
            bool result = false;

            try
            {
                // Operation modes 4, 6 and 7, and row mode 4, skip saving altogether and report
                // success so the grid can move on. ModeChangedEvent copies these same operation
                // modes into RowMode when it switches on navigation.
                if (OperationMode == 4 || OperationMode == 6 || OperationMode == 7 || RowMode == 4)
                {
                    return true;
                }

                // On the auto-batch path, BatchAutoSelect alone decides the outcome and none of
                // the later steps run. The path is taken only for products whose type is not 3 and
                // that don't allow negative stock.
                if (CheckIsAutoBatch() && data.Producttype != 3 && !data.AllowNegativeStock)
                {
                    result = BatchAutoSelect(data);
                    return result;
                }
                else if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18)
                {
                    // Applies to transactions 1, 7 and 18 when no batch is chosen yet (BatchCode
                    // 0) and RowMode is not 3. If negative stock is allowed (globally, by product
                    // type 3 or by the item), NegativeStock runs and only a false result stops the
                    // save. Otherwise BatchAutoSelect with its extra flags decides the result
                    // directly.
                    if (RowMode != 3 && data.BatchCode == 0)
                    {
                        if (GlobalVariables.GetConfiguration("AllowNegativeStock").Equals("1") || data.Producttype == 3 || data.AllowNegativeStock)
                        {
                            result = NegativeStock(data);

                            if (result == false)
                            {
                                return result;
                            }
                        }
                        else
                        {
                            result = BatchAutoSelect(data, true, false);
                            return result;
                        }
                    }
                }

                // A stock-affecting bulk item without a bulk batch fetches one here. Its result is
                // not checked, and later assignments to result replace it.
                if (data.BulkItemCode > 0 && data.StkAffBulkItem == 1 && data.Bulkbatchid == 0)
                {
                    result = BulkItemBatchGet(data);
                }

                // Assembled products need their kit resolved unless OperationMode is 3. A false
                // result from GetProductKit ends the save.
                if (data.IsassembleProd == 1 && OperationMode != 3)
                {
                    if (TransactionId == 9)
                    {
                        result = GetProductKit(data);
                    }
                    else
                    {
                        result = GetProductKit(data);
                    }

                    if (result == false)
                    {
                        return result;
                    }
                }

                // Transaction 24 rows without a batch get one chosen automatically. The "batch"
                // lookup query is loaded, its product, company and default-condition placeholders
                // are filled, and it is limited to batches allowed for sale. Rows are sorted by
                // quantity plus free quantity descending, then by batch id descending. So a batch
                // with 10+2 beats one with 8+0, and equal totals go to the higher id.
                if (TransactionId == 24 && data.BatchCode == 0)
                {
                    List<KeyValuePair> keyValuePairs = new List<KeyValuePair>();
                    keyValuePairs.Add(new KeyValuePair("@lovid", "batch"));
                    var dtv = new DatabaseUtil().ExecuteDataSetProcedure("getLovQuery", keyValuePairs, false).Tables[0];

                    if (dtv != null && dtv.Rows.Count > 0)
                    {
                        string str = "Select " + dtv.Rows[0]["Query"].ToString().Replace("<<PRODUCTCODE>>", data.ProductCode.ToString()) + " and bat_allowsales=1 Order by bat_qty+bat_Fqty desc,bat_batchid desc ";
                        str = str.Replace("<<COMPANYCODE>>", GlobalVariables.companyCode.ToString());
                        str = str.Replace("<<defaultcondition>>", "");
                        var dsv = new DatabaseUtil().ExecuteQuery(str, false);

                        if (dsv != null && dsv.Rows.Count > 0)
                        {
                            // Takes the first row of the result, which is the best-stocked batch
                            // under the sort above. SetLovValue with "Batch" is expected to fill
                            // BatchCode; if BatchCode is still 0 afterwards, an alert is shown and
                            // the save stops.
                            DataRowView dr = dsv.DefaultView[dsv.Rows.IndexOf(dsv.Rows[0])];
                            SetLovValue(dr, "Batch", null);
                            if (data.BatchCode == 0)
                            {
                                AppMessages.DisplayAlertMessage("Stock Details Not Found (Batch id zero Data Not Found).");
                                return result;
                            }
                        }
                        else
                        {
                            AppMessages.DisplayAlertMessage("Stock Details Not Found (Batch Data Not Found).");
                            return false;
                        }
                    }
                    else
                    {
                        AppMessages.DisplayAlertMessage("Stock Details Not Found (Batch Data Not Found).");
                        return result;
                    }
                }

                // One helper, built with the current RowMode, serves the bill-mode check, the row
                // save, the offer save and the totals below.
                SaveData sd = new SaveData(RowMode);

                // Transaction 18 takes the cash discount percent from the BillInformation entry
                // whose Name equals the row's company code; other transactions take it from
                // HeaderData. An empty value gives 0. A non-numeric value makes decimal.Parse
                // throw, which the catch turns into a false result.
                if (TransactionId == 18)
                {
                    if (BillInformation.Exists(x => x.Name.Equals(data.CompanyCode.ToString())))
                    {
                        var BillList = BillInformation.Where(x => x.Name.Equals(data.CompanyCode.ToString())).FirstOrDefault().Value as TransactionHeaderData;

                        if (BillList != null)
                        {
                            var perc = BillList.CashDiscountPerc;
                            data.CashDiscPerc = !string.IsNullOrEmpty(perc) ? decimal.Parse(perc) : 0;
                        }
                    }
                }
                else
                {
                    data.CashDiscPerc = !string.IsNullOrEmpty(HeaderData.CashDiscountPerc) ? decimal.Parse(HeaderData.CashDiscountPerc) : 0;
                }



                if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 9 || TransactionId == 2 || TransactionId == 5)
                {
                    // The header TCS percent is copied onto the row only when it is positive;
                    // otherwise the row keeps its own value.
                    if (Convert.ToDecimal(HeaderData.TCSPercentage) > 0)
                    {
                        data.TCSPercentage = Convert.ToDecimal(HeaderData.TCSPercentage);
                    }
                }

                // The grade-rate, actual-cost and additional-detail dialogs for transaction 2 open
                // only when the save came from the Enter key and RowMode is not 3. Each dialog
                // edits data in place before the save.
                if (TransactionId == 2 && GlobalVariables.GetConfiguration("PurShowGradeWiseRate").Equals("1") && RowMode != 3)
                {
                    if (IsKeyEnter)
                    {
                        GradeRateSetting gs = new GradeRateSetting(data, HeaderData.Seqno, TransactionId, false);
                        gs.ShowDialog();
                    }
                }

                if (TransactionId == 2 && GlobalVariables.GetConfiguration("ShowActualCostRatewin").Equals("1") && RowMode != 3)
                {
                    if (IsKeyEnter)
                    {
                        ActualCostRate acr = new ActualCostRate(data);
                        acr.ShowDialog();
                    }
                }

                if (TransactionId == 2 && ShowAddtionDetail && RowMode != 3)
                {
                    if (IsKeyEnter)
                    {
                        ShowAddtionalData(data);
                    }
                }

                // The remarks window opens for transactions 1, 7 and 8 when enabled by
                // configuration, again only on Enter and outside RowMode 3.
                if (TransactionId == 7 || TransactionId == 8 || TransactionId == 1)
                {
                    if (GlobalVariables.GetConfiguration("SALShowRemarkswin").Equals("1") && RowMode != 3)
                    {
                        if (IsKeyEnter)
                        {
                            WinRemarks wr = new WinRemarks(data);
                            wr.ShowDialog();
                        }
                    }
                }

                // For transaction 7 replacement lines (RefNo "RPFS"), remarks are asked only when
                // the general remarks window is switched off, so the window never opens twice for
                // one row.
                if (TransactionId == 7 && GlobalVariables.GetConfiguration("SALRemarkForReplaceItem").Equals("1") && RowMode != 3 && data.RefNo == "RPFS" && GlobalVariables.GetConfiguration("SALShowRemarkswin").Equals("0"))
                {
                    if (IsKeyEnter)
                    {
                        WinRemarks wr = new WinRemarks(data);
                        wr.ShowDialog();
                    }
                }

                if (TransactionId == 36 && GlobalVariables.GetConfiguration("SampIssShowRemarksline").Equals("1") && RowMode != 3)
                {
                    if (IsKeyEnter)
                    {
                        WinRemarks wr = new WinRemarks(data);
                        wr.ShowDialog();
                    }
                }

                // The free-item remarks for transaction 36 open only when line remarks are off and
                // the row is free-only. For example, Free 3 and Qty 0 opens the window, while Free
                // 3 and Qty 1 does not.
                if (TransactionId == 36 && GlobalVariables.GetConfiguration("SampIssShowRemarksFree").Equals("1") && RowMode != 3 &&
                    GlobalVariables.GetConfiguration("SampIssShowRemarksline").Equals("0") && CommonUtil.ConvertToInt(data.Free) > 0 && CommonUtil.ConvertToInt(data.Qty) == 0)
                {
                    if (IsKeyEnter)
                    {
                        WinRemarks wr = new WinRemarks(data);
                        wr.ShowDialog();
                    }
                }

                if (TransactionId == 2 || TransactionId == 23)
                {
                    // When the Expiry column is hidden (width 0), an empty expiry for transactions
                    // 2 and 23 gets the far-future default "01/9999" even if the item requires an
                    // expiry.
                    if (DataProperty.CurrentProperty("Expiry").ColumnWidth == 0 && string.IsNullOrEmpty(data.Expiry))
                    {
                        data.Expiry = "01/9999";
                    }
                }

                if (TransactionId == 2 || TransactionId == 23 || TransactionId == 12 || TransactionId == 9 || TransactionId == 29 || TransactionId == 30 || TransactionId == 20)
                {
                    // For this wider set of transactions, an empty expiry gets the same default
                    // only when the item does not require one.
                    if (string.IsNullOrEmpty(data.Expiry) && !data.MustExpiry)
                    {
                        data.Expiry = "01/9999";
                    }
                }

                if (TransactionId == 2 || TransactionId == 23)
                {
                    // With the Expiry column hidden, no batch text, batch-wise stock on and no
                    // BatchCode, the product's batch with the largest bat_qty is used. When there
                    // is no such batch, the default "0" leaves BatchCode at 0.
                    if (DataProperty.CurrentProperty("Expiry").ColumnWidth == 0 && string.IsNullOrEmpty(data.Batch) && GlobalVariables.GetConfiguration("UpdateStockBatchwise").Equals("1") && data.BatchCode == 0)
                    {
                        data.BatchCode = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select top 1 bat_batchid From FN_BatchMaster(0) Where bat_prodcode=" + data.ProductCode.ToString() + " Order by bat_qty  desc", "0", false)).ToString());
                    }
                }

                if (TransactionId == 7 || TransactionId == 8)
                {
                    // Rate recalculation for transactions 7 and 8 is skipped on automatic screens.
                    if (!AutoScreen && GlobalVariables.GetConfiguration("ReCalcincRatePerc").Equals("1"))
                    {
                        IncreaseRateRecalc(data);
                    }
                }

                // Transaction 3 asks for serial codes only when Qty plus Free is above zero; Qty 0
                // with Free 2 gives 2 and qualifies. The codes picked in the dialog are copied
                // back onto the row.
                if (TransactionId == 2 || TransactionId == 23 || TransactionId == 12 || (TransactionId == 3 && CommonUtil.ConvertToInt(data.Qty) + CommonUtil.ConvertToInt(data.Free) > 0))
                {
                    if (GlobalVariables.GetConfiguration("BatchwiseSerial").Equals("1") && data.IsReadOnly == false && RowMode != 3 && data.SerialProduct)
                    {
                        if (IsKeyEnter)
                        {
                            PurserialCode pc = new PurserialCode(data, HeaderData.Seqno, TransactionId);
                            pc.ShowDialog();
                            data.DtSerialCode = pc.DtSerialCode;
                        }
                    }
                }

                // Final validation runs after every default and dialog above, so it sees the
                // completed row; a failure stops before anything is written.
                if (FinalValidate() == false)
                {
                    return false;
                }

                // If the bill-mode check reports a problem, the screen is reset and the save is
                // refused. Transaction 18 also passes BillInformation to this check.
                if (TransactionId == 18)
                {
                    if (sd.ChkBillMode(HeaderData.Seqno, TransactionId, BillInformation))
                    {
                        OnResetScreen();
                        return false;
                    }
                }
                else if (sd.ChkBillMode(HeaderData.Seqno, TransactionId))
                {
                    OnResetScreen();
                    return false;
                }

                // The net-rate revert runs just before the save, and not for row modes 2 and 3.
                if (BillingOn.Equals("NetRate") && RowMode != 3 && RowMode != 2)
                {
                    NetRateRevert(data);
                }

                // Transaction 18 saves with BillInformation. A positive MultiCompTransactionId
                // replaces TransactionId for the save and also passes BillInformation. All other
                // cases use the plain save.
                if (TransactionId == 18)
                {
                    result = sd.SaveCurrentRow(TransactionId, HeaderData, data, BillInformation);
                }
                else if (MultiCompTransactionId > 0)
                {
                    result = sd.SaveCurrentRow(MultiCompTransactionId, HeaderData, data, BillInformation);
                }
                else
                {
                    result = sd.SaveCurrentRow(TransactionId, HeaderData, data);
                }

                if (result == true)
                {
                    // Pending offer data from ShowOfferWindow is stamped with the row's final
                    // batch code, saved, then cleared so it is not saved again with the next row.
                    if (TransactionId == 2 || TransactionId == 12 || TransactionId == 23)
                    {
                        if (offData != null)
                        {
                            offData.BatchCode = data.BatchCode;
                            sd.SaveOffer(offData);
                            offData.ClearData();
                        }
                    }

                    // After a save in transaction 3, the Batch column is set back to the
                    // "lovwithtext" type.
                    if (TransactionId == 3)
                    {
                        DataProperty.CurrentProperty("Batch").ColumnType = "lovwithtext";
                    }

                    if (TransactionId == 19)
                    {
                        SetrepackValue(null);
                    }

                    // Transaction 18 and multi-company grids recompute per-company summaries over
                    // TranData; the rest recompute header totals.
                    if (TransactionId == 18)
                    {
                        sd.CalculateCompanyWiseSummary(TransactionId, TranData, false, BillInformation);
                    }
                    else if (MultiCompTransactionId > 0)
                    {
                        sd.CalculateCompanyWiseSummary(TransactionId, TranData, false, BillInformation);
                    }
                    else
                    {
                        sd.CalculateTotal(TransactionId, HeaderData, TranData);
                    }
                }
                else
                {
                    // A failed save of a row in RowMode 2 restores the backed-up values into the
                    // row, drops the backup and still returns true. This lets the grid move on
                    // with the row unchanged. In other row modes the failure is returned as false.
                    if (RowMode == 2)
                    {
                        if (CurrentRowBackup != null)
                        {
                            GarreDor.Common.DataClass.CopyData(CurrentRowBackup, data);
                        }

                        CurrentRowBackup = null;
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed number parse above, is logged and turned into
                // false.
                CommonUtil.WriteErrorLog(ex);
                result = false;
            }

            return result;
        }

        public void ClearData()
        {
            InitTrans();
        }

        public void FocusActivate()
        {
            SetIntialFocus();
        }

        private void ShowStockAdjustmentWindow(int productCode,string strbatch)
        {
            
            StockAdjWindow stockAdjustmentWindow = new StockAdjWindow(productCode,strbatch);
            stockAdjustmentWindow.ShowDialog();
            stockAdjustmentWindow = null;
        }

        private void ShowOfferWindow(int CompanyCode, int ProductCode, string ProductName, int Batchid, string Batch, TransactionData dt, bool onlyprod)
        {
            // With offers based on "Master", no offer window is shown and offData is left as it
            // was.
            if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
            {
                return;
            }

            OfferWindow offerwindow = new OfferWindow(CompanyCode, ProductCode, ProductName, Batchid, Batch, dt, RowMode, onlyprod);
            offerwindow.ShowDialog();
            offData = new OfferData();
            // offData takes the data entered in the offer window. SaveData writes it after the
            // next successful save for transactions 2, 12 and 23.
            offData = offerwindow.data;
            offerwindow = null;
        }

        private void ShowUnitRateWindow(TransactionData dt)
        {
            // The unit-rate window opens only for a positive product weight and when offers are
            // not based on "Master". The parent window is disabled while the dialog is open and
            // re-enabled afterwards.
            if (CommonUtil.ConvertToDecimal(dt.ProdWeight) > 0)
            {
                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
                {
                    return;
                }
                PurRateWindow UnitRateWindow = new PurRateWindow(dt, TransactionId);
                ParentwindowIsEnable(false, UnitRateWindow);
                UnitRateWindow.ShowDialog();
                UnitRateWindow = null;
                ParentwindowIsEnable(true, null);
            }
        }

        private void ShowNewBatchInputWindow(int productCode, string packing, int packingcode, int Batchid, string Batch)
        {
            BatchWindow bw = new BatchWindow(productCode, packing, packingcode, Batchid, Batch);
            bw.ShowDialog();
            bw = null;

            // When an existing batch was passed (Batchid above 0), the current row is reset after
            // the dialog closes so it reloads from the batch.
            if (Batchid > 0)
            {
                TransactionData dt = myGrid.Items[CurrentRowIndex] as TransactionData;
                ResetCurrentRow(dt);
            }
        }

        private void ModeChangedEvent(int value)
        {
            // Frozen columns are cleared on every mode change, whichever mode is chosen.
            myGrid.FrozenColumnCount = 0;

            switch (value)
            {
                case 1:
                    txtSearch.Visibility = System.Windows.Visibility.Collapsed;
                    Btnsearch.Visibility = System.Windows.Visibility.Collapsed;
                    txtgoto.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                // Mode 2 appends a blank row for entry and starts editing its first editable cell.
                case 2:
                    HideMessage();
                    HideToolTipMesssage();
                    myGrid.Items.MoveCurrentToLast();

                    // Transaction 7 looks up cancelled serial numbers under id 1.
                    int tranid = TransactionId;
                    if (TransactionId == 7)
                    { tranid = 1; }
                    int CancelSno = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select dbo.FN_GetMaxCancelSNo('" + GlobalVariables.companyCode + "','" +
                        GlobalVariables.TranYear + "','" + HeaderDataList.Seqno + "','" + tranid + "')  ", "0", false)).ToString()) + 1;

                    int CurrentSno = TransDetailData.Count > 0 ? (TransDetailData.Max(m => m.Sno) + 1) : 1;

                    // The new Sno is the larger of the maximum cancelled Sno plus one and the
                    // maximum existing Sno plus one. For example, existing rows up to 5 give 6 and
                    // cancelled rows up to 8 give 9, so 9 is used and cancelled numbers are never
                    // reused.
                    if (CancelSno > CurrentSno)
                    {
                        CurrentSno = CancelSno;
                    }

                    // Like the Sno line above, the count is checked first.
                    RowSerialNo = TransDetailData.Count > 0 ? (TransDetailData.Max(m => m.RowSerial) + 1) : 1;

                    TranData.Add(new TransactionData
                    {
                        Sno = CurrentSno,
                        RowSerial = RowSerialNo
                    });
                    // RowSerialNo is advanced right after use, so it already holds the serial for
                    // the next added row.
                    RowSerialNo++;
                    RowNavaigationActivated = false;
                    // The added row is last, so the current index is the last item, and RowMode 1
                    // marks it as a new row.
                    CurrentRowIndex = myGrid.Items.Count - 1;
                    RowMode = 1;
                    System.Windows.Controls.DataGridCell nextcell = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                    CurrentSelectedCell = nextcell;
                    SetFocusToCell(nextcell);
                    SetFocusEdit(nextcell);
                    break;
                case 3:
                case 5:
                    break;
                case 4:
                case 6:
                case 7:
                    // Modes 4, 6 and 7 switch to navigation: search and go-to controls are shown,
                    // RowMode mirrors OperationMode and the first row becomes current. The first
                    // editable cell gets focus without entering edit.
                    HideMessage();
                    HideToolTipMesssage();
                    RowNavaigationActivated = true;
                    txtSearch.Visibility = System.Windows.Visibility.Visible;
                    Btnsearch.Visibility = System.Windows.Visibility.Visible;
                    txtgoto.Visibility = System.Windows.Visibility.Visible;
                    RowMode = OperationMode;
                    myGrid.Items.MoveCurrentToFirst();
                    CurrentRowIndex = myGrid.Items.CurrentPosition;
                    System.Windows.Controls.DataGridCell currentcell = Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0, DataProperty);
                    SetFocusEdit(currentcell, false);
                    SetFocusToCell(currentcell);
                    SetFocusToCell();
                    break;
            }
        }

        private void GridColorUpdate()
        {
            // For transactions 1 and 7, the cell in column index 2 of each row that disallows
            // discount is coloured MediumVioletRed. Cells of other rows are not changed here.
            if (TransactionId == 7 || TransactionId == 1)
            {
                for (int i = 0; i < myGrid.Items.Count; i++)
                {
                    TransactionData dt = myGrid.Items[i] as TransactionData;

                    if (dt.DontAllowDiscount)
                    {
                        System.Windows.Controls.DataGridCell currentCell = DataGridUtil.GetCell(myGrid, i, 2);
                        currentCell.Foreground = System.Windows.Media.Brushes.MediumVioletRed;
                    }
                }
            }
        }
    }
}
