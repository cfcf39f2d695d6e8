/*
 * Handles the F5 (edit) and F8 (delete) keys for the current row of the transaction grid.
 * DoEditDelete reads the row at CurrentRowIndex from myGrid and applies checks and column
 * read-only changes that depend on the voucher type. It then decides the outcome from SaveData or
 * SaveAccountsData calls, or from the JSON reply of ValidateEditRow or ValidateDeleteRow. An
 * allowed edit backs up the row, records its old values, sets RowMode to EDIT and focuses a cell.
 * A confirmed delete saves the row with the delete flag, removes it from TranData, recalculates
 * totals, moves focus, and may call itself again with F5 to open the next row for editing. The
 * shared flags RowNavaigationActivated, RowOperationFinished and RowMode decide whether the method
 * does anything, and it changes them as it goes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreDor.Common;
using System.Windows.Controls;
namespace TransactionsModel
{
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true when the row was put into edit mode or deleted through the normal path, and
        /// false when the action was refused, cancelled, handled as a split-batch delete, or an
        /// exception was thrown. Passing isrowMove as true marks a call made by this method itself
        /// after a delete: it uses SetOfferValue instead of moving focus to a cell, and it skips
        /// EnableDisableEditRowButton.
        /// </summary>
        private bool DoEditDelete(Key key, bool isrowMove = false)
        {
            // ret carries the outcome through every branch and the goto labels. blnnochecking is
            // set only by the split-batch delete path, so the later "Delete not Allowed" alert is
            // not shown for rows that path already handled.
            bool ret = false;
            bool blnnochecking = false;
            string inputMessage = "";
            string outmsg = "";
            try
            {
                // Nothing runs unless row navigation is active, the last row operation finished,
                // or BlnValidatef5 is set; otherwise ret stays false and the method returns false
                // without touching the grid.
                if (RowNavaigationActivated == true || RowOperationFinished == true || BlnValidatef5 == true)
                {
                    // saveObj is built with the current OperationMode and serves the bill-mode
                    // check and the validations; after a delete it is rebuilt with RowMode NONE
                    // for the totals recalculation.
                    SaveData saveObj = new SaveData(OperationMode);
                    // The row is read from the grid's visible items at CurrentRowIndex, so that
                    // index must point at a TransactionData item; an index out of range is caught
                    // below and yields false.
                    TransactionData CurrRow = myGrid.Items[CurrentRowIndex] as TransactionData;
                    // A UnitBaseUnit of 0 is replaced by 1 before any branch runs, so both edit
                    // and delete see a base unit of at least 1 for this row.
                    if (CurrRow.UnitBaseUnit == 0)
                    {
                        CurrRow.UnitBaseUnit = 1;
                    }
                    // The snapshot is cleared here and filled by CurrRow.CopyData only when an
                    // edit actually starts, so a refused edit leaves an empty OldTranData.
                    OldTranData = new TransactionData();
                    if (key == Key.F5)
                    {
                        // The edit path is entered when the edit button is showing, or when
                        // BlnValidatef5 is set, which is how the post-delete call with isrowMove
                        // reaches it.
                        if (btnEditRow.Visibility == Visibility.Visible || BlnValidatef5 == true)
                        {
                            // PACKING passes BillInformation to the bill-mode check. When
                            // ChkBillMode returns true for either call, the screen is reset and
                            // the method returns false at once, so EnableDisableEditRowButton is
                            // not called.
                            if (TransactionId == (int)GlobalVariables.Vouchers.PACKING)
                            {
                                if (saveObj.ChkBillMode(HeaderData.Seqno, TransactionId, BillInformation))
                                {
                                    OnResetScreen();
                                    return false;
                                }
                            }
                            else
                            {
                                if (saveObj.ChkBillMode(HeaderData.Seqno, TransactionId))
                                {
                                    OnResetScreen();
                                    return false;
                                }
                            }
                            // For these sales-side vouchers with the BatchwiseSerial setting at
                            // "1", the BatchSerial column is opened only for rows flagged as
                            // serial products and locked for all others.
                            if (TransactionId == (int)GlobalVariables.Vouchers.SALES || TransactionId == (int)GlobalVariables.Vouchers.SALESRETURN || TransactionId == (int)GlobalVariables.Vouchers.SALESORDER ||
                                TransactionId == (int)GlobalVariables.Vouchers.PRO)
                            {
                                if (GlobalVariables.GetConfiguration("BatchwiseSerial").Equals("1"))
                                {
                                    if (CurrRow.SerialProduct == true)
                                    {
                                        myGrid.Columns[DataProperty.CurrentProperty("BatchSerial").ColumnPosition].IsReadOnly = false;

                                    }
                                    else
                                    {
                                        myGrid.Columns[DataProperty.CurrentProperty("BatchSerial").ColumnPosition].IsReadOnly = true;
                                    }
                                }
                            }
                            // For a stock journal row with ReasonCode 2, the Godown column is
                            // unlocked only on the first such row of its product category. For
                            // example, with matching rows at Sno 3, 5 and 8, only the row with Sno
                            // 3 can change its godown. Rows with any other ReasonCode get Godown
                            // unlocked.
                            if (TransactionId == (int)GlobalVariables.Vouchers.STKJOURNAL)
                            {
                                if (CurrRow.ReasonCode == 2)
                                {
                                    myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = true;
                                    // Min is taken over TransDetailData rows with the same
                                    // ProdCatCode and ReasonCode 2; if none match, Min throws, and
                                    // the catch returns false.
                                    int mincol = TransDetailData.Where(x => x.ProdCatCode == CurrRow.ProdCatCode && x.ReasonCode == 2).Min(x => x.Sno);
                                    if (mincol == CurrRow.Sno)
                                    {
                                        myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = false;
                                    }
                                }
                                else
                                {
                                    myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = false;
                                }
                            }
                            // For MFG, a row with UnitCode 1 gets Reason, Discount, Godown,
                            // Marketby and SRate opened. Any other row has those columns locked
                            // and its reason, discount, godown, market and unit values reset to
                            // zero or "No". MFG later reaches the final else branch, so this ret
                            // is replaced by the ValidateEditRow result.
                            if (TransactionId == (int)GlobalVariables.Vouchers.MFG)
                            {
                                if (CurrRow.UnitCode == 1)
                                {
                                    myGrid.Columns[DataProperty.CurrentProperty("Reason").ColumnPosition].IsReadOnly = false;
                                    myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = false;
                                    myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = false;
                                    myGrid.Columns[DataProperty.CurrentProperty("Marketby").ColumnPosition].IsReadOnly = false;
                                    myGrid.Columns[DataProperty.CurrentProperty("SRate").ColumnPosition].IsReadOnly = false;
                                }
                                else
                                {
                                    myGrid.Columns[DataProperty.CurrentProperty("Reason").ColumnPosition].IsReadOnly = true;
                                    myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = true;
                                    myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = true;
                                    myGrid.Columns[DataProperty.CurrentProperty("Marketby").ColumnPosition].IsReadOnly = true;
                                    myGrid.Columns[DataProperty.CurrentProperty("SRate").ColumnPosition].IsReadOnly = true;
                                    CurrRow.Reason = "";
                                    CurrRow.ReasonCode = 0;
                                    CurrRow.Discount = 0;
                                    CurrRow.GodownCode = 0;
                                    CurrRow.Godown = "No";
                                    CurrRow.MarketCode = 0;
                                    CurrRow.Marketby = "No";
                                    CurrRow.UnitName = "No";
                                    CurrRow.UnitCode = 0;
                                }
                                ret = true;
                            }
                            // Purchase return rows choose the Batch column type from the
                            // quantities. A negative Qty or Free gives "lov". Qty 0 and Free 0
                            // together refuse the edit with an alert. Any other row gives
                            // "lovwithtext". For example, Qty -2 gives "lov", while Qty 5 with
                            // Free 0 gives "lovwithtext".
                            if (TransactionId == (int)GlobalVariables.Vouchers.PURCHASERETURN)
                            {
                                if (CommonUtil.ConvertToDecimal(CurrRow.Qty) < 0 || CommonUtil.ConvertToDecimal(CurrRow.Free) < 0)
                                {
                                    DataProperty.CurrentProperty("Batch").ColumnType = "lov";
                                }
                                else
                                {
                                    if (CommonUtil.ConvertToDecimal(CurrRow.Qty) == 0 && CommonUtil.ConvertToDecimal(CurrRow.Free) == 0)
                                    {
                                        AppMessages.DisplayAlertMessage(null, "Rate Changed Entry Edit/Delete Not Allowed..", 1);
                                        ret = false;
                                        return ret;
                                    }
                                    DataProperty.CurrentProperty("Batch").ColumnType = "lovwithtext";
                                }
                            }
                            if (TransactionId == (int)GlobalVariables.Vouchers.ADVJURNAL)
                            {
                                // The RefNo column's visibility decides the query: when it is
                                // collapsed, ProfitPercent holds the batch stock (bat_qty +
                                // Bat_Fqty) summed over all batches of the product in ReasonCode;
                                // otherwise the sum is limited to the batch id held in IsDcItem.
                                // GetValue is given "0" as its fallback value.
                                if (myGrid.Columns[DataProperty.CurrentProperty("RefNo").ColumnOrder].Visibility == Visibility.Collapsed)
                                {
                                    CurrRow.ProfitPercent = CommonUtil.ConvertToDecimal((new DatabaseUtil().GetValue("select  sum(bat_qty+Bat_Fqty) from batch_master where bat_prodcode='" + CurrRow.ReasonCode + "'", "0")).ToString());
                                }
                                else
                                {
                                    CurrRow.ProfitPercent = CommonUtil.ConvertToDecimal((new DatabaseUtil().GetValue("select  sum(bat_qty+Bat_Fqty) from batch_master where bat_prodcode='" + CurrRow.ReasonCode + "' and Bat_BatchId='" + CurrRow.IsDcItem + "'", "0")).ToString());
                                }
                            }
                            // Rate editability is settled in three steps, each able to override
                            // the one before. AllowRateChange sets the base. When
                            // SALItemWiseRateEdit is "1", the row's AllowRateEdit flag replaces
                            // it. A Producttype of 3 unlocks Rate last of all. For example,
                            // AllowRateChange "0" with item-wise editing on and AllowRateEdit true
                            // leaves Rate editable.
                            if (TransactionId == (int)GlobalVariables.Vouchers.SALES || TransactionId == (int)GlobalVariables.Vouchers.SALESRETURN || TransactionId == (int)GarreDor.Common.GlobalVariables.Vouchers.PACKING)
                            {
                                if (GlobalVariables.GetConfiguration("AllowRateChange").Equals("0"))
                                {
                                    myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = true;
                                }
                                else
                                {
                                    myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false;
                                }
                                if (GlobalVariables.GetConfiguration("SALItemWiseRateEdit").Equals("1"))
                                {
                                    if (CurrRow.AllowRateEdit == true)
                                    {
                                        myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false;

                                    }
                                    else
                                    {
                                        myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = true;
                                    }

                                }
                                if (CurrRow.Producttype == 3)
                                {
                                    myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false;
                                }
                                // For these vouchers the Free column's SkipColumn is set to 0
                                // whenever an edit is attempted.
                                DataProperty.CurrentProperty("Free").SkipColumn = 0;
                            }
                            // Offline headers of these production and work-order vouchers skip all
                            // later validation and jump to okd with the edit allowed.
                            if (HeaderData.Offline == "Y")
                            {
                                if (TransactionId == (int)GlobalVariables.Vouchers.PDC || TransactionId == (int)GlobalVariables.Vouchers.PDA ||
                                    TransactionId == (int)GlobalVariables.Vouchers.WPR || TransactionId == (int)GlobalVariables.Vouchers.PRO ||
                                    TransactionId == (int)GlobalVariables.Vouchers.WPO || TransactionId == (int)GlobalVariables.Vouchers.WPI)
                                {
                                    ret = true;
                                    goto okd;
                                }
                            }
                            // On sales, sales return and packing vouchers, a row whose Reason is
                            // "Auto" is refused with the split-batch message. At okd, a
                            // SALESRETURN row with IsDcItem 1 is still turned into a restricted
                            // edit.
                            if (CurrRow.Reason == "Auto")
                            {
                                if (TransactionId == (int)GlobalVariables.Vouchers.SALES || TransactionId == (int)GlobalVariables.Vouchers.SALESRETURN || TransactionId == (int)GlobalVariables.Vouchers.PACKING)
                                {
                                    outmsg = "Offers applied to split batch";
                                    ret = false;
                                    goto okd;
                                }
                            }
                            // For OINV with OINIRNEdit at "0", the row's e-invoice IRN is looked
                            // up in Expenses_Dtl for this company and year. A non-empty value
                            // blocks the edit and returns false at once. An empty result allows
                            // the edit. With any other setting, the edit is allowed without the
                            // lookup.
                            if (TransactionId == (int)GlobalVariables.Vouchers.OINV)
                            {
                                if (GlobalVariables.GetConfiguration("OINIRNEdit").Equals("0"))
                                {
                                    var retval = (new DatabaseUtil().GetValue("Select EPD_EInvIRN  from  Expenses_Dtl  WHERE EPD_Seqno='" + CurrRow.Seqno + "' AND EPD_Companyid='" + GlobalVariables.companyCode + "' AND EPD_Tranyear='" + GlobalVariables.TranYear + "' and EPD_Mode=1",""));

                                    // retval is the GetValue result with "" as its fallback; only
                                    // a non-empty string counts as an existing IRN.
                                    if (!string.IsNullOrEmpty(retval.ToString()))
                                    {
                                        AppMessages.DisplayAlertMessage(null, "E-invoice Reference Number added,So Not allowed to Edit", 1);
                                        ret = false;
                                        return ret;
                                    }
                                    ret = true;
                                }
                                else
                                {
                                   ret = true;
                                   goto okd;
                                }
                            }
                            else if (TransactionId == (int)GlobalVariables.Vouchers.OTHERDC || TransactionId == (int)GlobalVariables.Vouchers.OINV || TransactionId == (int)GlobalVariables.Vouchers.DNWSRETURN || TransactionId == (int)GlobalVariables.Vouchers.STKJOURNAL)
                            {
                                // OTHERDC, DNWSRETURN and STKJOURNAL rows are accepted here
                                // without a ValidateEditRow call.
                                ret = true;
                            }
                            else if (TransactionId == (int)GlobalVariables.Vouchers.SALESENQUIRY || TransactionId == (int)GlobalVariables.Vouchers.PURCHASEENQUIRY)
                            {
                                // Enquiry vouchers go through three checks in order.
                                // CheckAccountAdjustStatus runs first on the row's Seqno and
                                // Amount with this voucher's bill prefix.
                                // RevertCreditNoteRowDetail runs next. If either returns false,
                                // the method returns false with no alert from here.
                                SaveAccountsData accData = new SaveAccountsData(TransactionId);
                                if (accData.CheckAccountAdjustStatus(HeaderData.CompanyCode, HeaderData.TranYear, CurrRow.Seqno, 0, accData.getBillPrefix(TransactionId), CurrRow.Amount, 1, 0, 0) == false)
                                {
                                    ret = false;
                                    return ret;
                                }
                                SaveData save = new SaveData(OperationMode);
                                if (save.RevertCreditNoteRowDetail(TransactionId, HeaderData, CurrRow) == false)
                                {
                                    ret = false;
                                    return ret;
                                }
                                else
                                {
                                    // After the revert succeeds, the row's Editable flag decides
                                    // the outcome: 0 refuses the edit with the generic message at
                                    // the end, and any other value allows it.
                                    if (CurrRow.Editable == 0)
                                    {
                                        ret = false;
                                    }
                                    else
                                    {
                                        ret = true;
                                    }
                                }
                            }
                            else
                            {
                                // When a multi-company transaction id is set, it replaces
                                // TransactionId for validation only; the voucher-type branches
                                // above still use TransactionId.
                                if (MultiCompTransactionId > 0)
                                {
                                    inputMessage = saveObj.ValidateEditRow(MultiCompTransactionId, CurrRow);
                                }
                                else
                                {
                                    inputMessage = saveObj.ValidateEditRow(TransactionId, CurrRow);
                                }
                                // ValidateEditRow returns JSON with "Message" and "result" keys.
                                // ret becomes true only when result is exactly "Success". A
                                // missing key throws and ends in the catch. A null parse leaves
                                // ret and outmsg as they were.
                                var dataObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(inputMessage.ToString());
                                if (dataObject != null)
                                {
                                    outmsg = dataObject["Message"].ToString();
                                    ret = dataObject["result"].ToString().Equals("Success") == true ? true : false;
                                }

                                // For these production and work-order vouchers, a failed
                                // validation still opens the row, but only as a restricted edit:
                                // the header style marks the editable columns, the reason is
                                // shown, and the row is flagged IsReadOnly.
                                if (TransactionId == (int)GlobalVariables.Vouchers.PDC || TransactionId == (int)GlobalVariables.Vouchers.PDR ||
                                    TransactionId == (int)GlobalVariables.Vouchers.PDA || TransactionId == (int)GlobalVariables.Vouchers.PRO ||
                                    TransactionId == (int)GlobalVariables.Vouchers.WPO || TransactionId == (int)GlobalVariables.Vouchers.WPI)
                                {
                                    if (ret == false)
                                    {
                                        ChangeEditableColumnHeaderStyle(true);
                                        AppMessages.DisplayAlertMessage(null, outmsg + ", So can edit few column values only", 1);
                                        ret = true;
                                        CurrRow.IsReadOnly = true;
                                    }
                                }
                            }
                        // Every edit path that was not refused with a return ends here. For PDC
                        // and sales return, a DC item is always forced into a restricted edit,
                        // whatever ret was, including a row refused as "Auto" above.
                        okd:
                            if (TransactionId == (int)GlobalVariables.Vouchers.PDC || TransactionId == (int)GlobalVariables.Vouchers.SALESRETURN)
                            {
                                if (CurrRow.IsDcItem == 1)
                                {
                                    ChangeEditableColumnHeaderStyle(true);
                                    AppMessages.DisplayAlertMessage(null, "Dc Product, So can edit few column values only", 1);
                                    ret = true;
                                    CurrRow.IsReadOnly = true;
                                }
                            }

                            // Only an allowed edit gets this far into setup. A refused one shows
                            // outmsg followed by ", Edit not Allowed", so an empty outmsg gives
                            // just that suffix.
                            if (ret == true)
                            {
                                // CurrentRowBackup receives a full copy of the row through
                                // DataClass.CopyData before anything below changes it, such as
                                // DiscountAmount.
                                CurrentRowBackup = new TransactionData();
                                GarreDor.Common.DataClass.CopyData(CurrRow, CurrentRowBackup);
                                // If the grid has lost its current column, it is restored from the
                                // last selected cell. If both are null, reading DisplayIndex
                                // throws and the method returns false through the catch.
                                if (myGrid.CurrentColumn == null && CurrentSelectedCell != null)
                                {
                                    myGrid.CurrentColumn = CurrentSelectedCell.Column;
                                }
                                // The row enters EDIT mode only when the current column is
                                // editable. Otherwise initial focus is set and ret stays true, so
                                // the caller still sees success.
                                if (DataProperty.CheckColumnIsEditable(myGrid.CurrentColumn.DisplayIndex, myGrid))
                                {
                                    RowOperationFinished = false;
                                    RowNavaigationActivated = false;
                                    RowMode = (int)GlobalVariables.RowOperations.EDIT;
                                    // Copying the row's tax type to the header is wrapped so that
                                    // any exception it raises is ignored and the edit continues.
                                    try
                                    {
                                        HeaderData.TaxType = CurrRow.Taxtype;
                                    }
                                    catch { }
                                    // The batch, product and old-value fields are reset from this
                                    // row, so later handlers work from the values it had when the
                                    // edit began.
                                    BlnBatchChanged = false;
                                    BlnproductChanged = false;
                                    oldBatchCode = CurrRow.BatchCode;
                                    oldReasonCode = CurrRow.ReasonCode;
                                    oldIncrePerc = CurrRow.IncreaseRatePerc;
                                    oldBatchSerial = CurrRow.BatchSerial;
                                    OldTranData = CurrRow.CopyData();
                                    // On a normal key press the cell under the cursor, or the last
                                    // selected cell, is selected and put into edit. DiscountAmount
                                    // is zeroed first, but only when such a cell is found. On a
                                    // post-delete row move, SetOfferValue runs on the row instead.
                                    if (isrowMove == false)
                                    {
                                        System.Windows.Controls.DataGridCell cellToFocus = DataGridUtil.GetCell(myGrid.CurrentCell);
                                        if (cellToFocus == null && CurrentSelectedCell != null)
                                        {
                                            cellToFocus = CurrentSelectedCell;

                                        }
                                        if (cellToFocus != null)
                                        {
                                            CurrRow.DiscountAmount = 0;
                                            cellToFocus.IsSelected = true;
                                            SetFocusEdit(cellToFocus);
                                        }
                                    }
                                    else
                                    {
                                        SetOfferValue(null, CurrRow);
                                    }
                                }
                                else
                                {
                                    SetIntialFocus();
                                }
                            }
                            else
                            {
                                AppMessages.DisplayAlertMessage(null, outmsg + ", Edit not Allowed", 1);
                            }
                        }
                    }
                    // F8 deletes the current row. It is a separate if, but key holds one value, so
                    // only one of the two branches runs per call.
                    if (key == Key.F8)
                    {
                        // Unlike the edit branch, the delete branch requires the delete button to
                        // be visible; BlnValidatef5 does not open it.
                        if (btnDeleteRow.Visibility == Visibility.Visible)
                        {
                            // Same bill-mode check as for edit: a true result resets the screen
                            // and returns false.
                            if (TransactionId == (int)GlobalVariables.Vouchers.PACKING)
                            {
                                if (saveObj.ChkBillMode(HeaderData.Seqno, TransactionId, BillInformation))
                                {
                                    OnResetScreen();
                                    return false;
                                }
                            }
                            else
                            {
                                if (saveObj.ChkBillMode(HeaderData.Seqno, TransactionId))
                                {
                                    OnResetScreen();
                                    return false;
                                }
                            }
                            // Purchase return rows with Qty and Free both 0 cannot be deleted. For
                            // OINV, the OINIRNDelete setting decides whether an existing e-invoice
                            // IRN blocks the delete, using the same lookup as in edit.
                            if (TransactionId == (int)GlobalVariables.Vouchers.PURCHASERETURN)
                            {
                                if (CommonUtil.ConvertToDecimal(CurrRow.Qty) == 0 && CommonUtil.ConvertToDecimal(CurrRow.Free) == 0)
                                {
                                    AppMessages.DisplayAlertMessage(null, "Rate Changed Entry Edit/Delete Not Allowed..", 1);
                                    ret = false;
                                    return ret;
                                }
                            }
                            else if (TransactionId == (int)GlobalVariables.Vouchers.OINV)
                            {
                                if (GlobalVariables.GetConfiguration("OINIRNDelete").Equals("0"))
                                {
                                    var retval = (new DatabaseUtil().GetValue("Select EPD_EInvIRN  from  Expenses_Dtl  WHERE EPD_Seqno='" + CurrRow.Seqno + "' AND EPD_Companyid='" + GlobalVariables.companyCode + "' AND EPD_Tranyear='" + GlobalVariables.TranYear + "' and EPD_Mode=1",""));

                                    if (!string.IsNullOrEmpty(retval.ToString()))
                                    {
                                        AppMessages.DisplayAlertMessage(null, "E-invoice Reference Number added,So Not allowed to Delete", 1);
                                        ret = false;
                                        return ret;
                                    }

                                    ret = true;
                                }
                                else
                                {
                                    ret = true;
                                }
                            }

                            // Offline headers of these production and work-order vouchers skip
                            // ValidateDeleteRow and jump to doagain, where the usual confirmation
                            // still applies.
                            if (HeaderData.Offline == "Y")
                            {
                                if (TransactionId == (int)GlobalVariables.Vouchers.PDC || TransactionId == (int)GlobalVariables.Vouchers.PDR ||
                                    TransactionId == (int)GlobalVariables.Vouchers.PRO || TransactionId == (int)GlobalVariables.Vouchers.PDA ||
                                    TransactionId == (int)GlobalVariables.Vouchers.WPO || TransactionId == (int)GlobalVariables.Vouchers.WPI)
                                {
                                    ret = true;
                                    goto doagain;
                                }
                            }
                            // An "Auto" row on sales, sales return or packing is deleted together
                            // with every other row that has the same Reason and ProductCode, after
                            // one confirmation that mentions the split batch.
                            if (CurrRow.Reason == "Auto")
                            {
                                if (TransactionId == (int)GlobalVariables.Vouchers.SALES || TransactionId == (int)GlobalVariables.Vouchers.SALESRETURN ||
                                    TransactionId == (int)GlobalVariables.Vouchers.PACKING)
                                {
                                    MessageWindow splitConfirmWindow = new MessageWindow("Success", "Confirmation", "Are You sure to Delete this item \n Offers applied to split batch", true, "No");
                                    // ShowDialog().Value is true only when the user confirms;
                                    // anything else skips the deletion and falls through to the
                                    // jump below.
                                    ret = splitConfirmWindow.ShowDialog().Value;
                                    if (ret == true)
                                    {
                                        RowOperationFinished = false;
                                        RowNavaigationActivated = false;
                                        RowMode = (int)GlobalVariables.RowOperations.DELETE;
                                        // The loop walks the grid from the last item upward, so
                                        // removing index i does not shift rows still to be
                                        // visited. For example, with matches at 5 and 2, row 5 is
                                        // removed first and then row 2.
                                        for (int i = myGrid.Items.Count - 1; i >= 0; i--)
                                        {
                                            TransactionData ChkRow = myGrid.Items[i] as TransactionData;
                                            if (CurrRow.Reason == ChkRow.Reason && CurrRow.ProductCode == ChkRow.ProductCode)
                                            {
                                                // Each matching row is saved with the delete flag
                                                // and removed from TranData only if that save
                                                // returns true. CurrentRowIndex still moves to each
                                                // match, so it ends on the lowest matching index.
                                                var GT = SaveData(ChkRow, true);
                                                if (GT == true)
                                                {
                                                    TranData.RemoveAt(i);
                                                }
                                                CurrentRowIndex = i;
                                            }
                                        }
                                        // Totals are recalculated with a fresh SaveData built for
                                        // RowMode NONE. Packing and multi-company vouchers use the
                                        // company-wise summary; all others use CalculateTotal on
                                        // the header.
                                        RowMode = (int)GlobalVariables.RowOperations.NONE;
                                        saveObj = new SaveData(RowMode);
                                        if (TransactionId == (int)GlobalVariables.Vouchers.PACKING)
                                        {
                                            saveObj.CalculateCompanyWiseSummary(TransactionId, TranData, false, BillInformation);
                                        }
                                        else if (MultiCompTransactionId > 0)
                                        {
                                            saveObj.CalculateCompanyWiseSummary(TransactionId, TranData, false, BillInformation);
                                        }
                                        else
                                        {
                                            saveObj.CalculateTotal(TransactionId, HeaderData, TranData, false, false, false);
                                        }
                                        RefreshRowNumber();
                                        RowOperationFinished = true;
                                        // When the current index is the last item in the grid, the
                                        // row is reset and focus returns to the start. Otherwise
                                        // the grid enters DELETENAVIGATION, with focus on the
                                        // first entry column for this voucher type: AccountName,
                                        // MFR, Qty, or ProductName.
                                        if (CurrentRowIndex == myGrid.Items.Count - 1)
                                        {
                                            RowNavaigationActivated = false;
                                            ResetCurrentRow(CurrRow);
                                            RowMode = (int)GlobalVariables.RowOperations.NONE;
                                            SetIntialFocus();
                                        }
                                        else
                                        {
                                            RowNavaigationActivated = true;
                                            RowMode = (int)GlobalVariables.RowOperations.DELETENAVIGATION;
                                            if (TransactionId == (int)GlobalVariables.Vouchers.OTHERDC || TransactionId == (int)GlobalVariables.Vouchers.OINV ||
                                                TransactionId == (int)GlobalVariables.Vouchers.SALESENQUIRY || TransactionId == (int)GlobalVariables.Vouchers.PURCHASEENQUIRY)
                                            {
                                                SetFocusToCell(DataProperty.CurrentProperty("AccountName").ColumnPosition);
                                            }
                                            else if (TransactionId == (int)GlobalVariables.Vouchers.STKJOURNAL || TransactionId == (int)GlobalVariables.Vouchers.MFG)
                                            {
                                                SetFocusToCell(DataProperty.CurrentProperty("MFR").ColumnPosition);
                                            }
                                            else if (TransactionId == (int)GlobalVariables.Vouchers.NIP || TransactionId == (int)GlobalVariables.Vouchers.NOP)
                                            {
                                                SetFocusToCell(DataProperty.CurrentProperty("Qty").ColumnPosition);
                                            }
                                            else
                                            {
                                                SetFocusToCell(DataProperty.CurrentProperty("ProductName").ColumnPosition);
                                            }
                                            // With BlnValidatef5 set, the method calls itself with
                                            // F5 and isrowMove true to open the row now at
                                            // CurrentRowIndex for editing. It then shows the
                                            // delete button only when that row's Removable is 1.
                                            if (BlnValidatef5 == true)
                                            {
                                                if (DoEditDelete(Key.F5, true) == true)
                                                {
                                                    RowNavaigationActivated = true;
                                                    RowOperationFinished = false;
                                                    RowMode = (int)GlobalVariables.RowOperations.EDIT;
                                                    SetFocusEdit();
                                                    if ((myGrid.Items[CurrentRowIndex] as TransactionData).Removable == 1)
                                                    {
                                                        btnDeleteRow.Visibility = Visibility.Visible;
                                                    }
                                                    else
                                                    {
                                                        btnDeleteRow.Visibility = Visibility.Hidden;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Whether or not the user confirmed, ret is forced to false
                                    // and blnnochecking to true, so doagain neither asks again nor
                                    // shows the refusal alert. The split-batch path therefore
                                    // returns false even after deleting rows.
                                    ret = false;
                                    blnnochecking = true;
                                    goto doagain;
                                }
                            }
                            // Every other delete goes through ValidateDeleteRow, whose JSON reply
                            // is read in the same way as ValidateEditRow: ret is true only for a
                            // result of "Success".
                            inputMessage = saveObj.ValidateDeleteRow(TransactionId, CurrRow);
                            var dataObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(inputMessage.ToString());
                            if (dataObject != null)
                            {
                                outmsg = dataObject["Message"].ToString();
                                ret = dataObject["result"].ToString().Equals("Success") == true ? true : false;
                            }
                        // doagain is reached after validation, from the offline shortcut, and from
                        // the split-batch path (with ret false).
                        doagain:
                            if (ret == true)
                            {
                                // Vouchers other than sales, sales return, sales order and packing
                                // always ask for confirmation before deleting.
                                if (TransactionId != (int)GlobalVariables.Vouchers.SALES && TransactionId != (int)GlobalVariables.Vouchers.SALESRETURN &&
                                    TransactionId != (int)GlobalVariables.Vouchers.SALESORDER && TransactionId != (int)GlobalVariables.Vouchers.PACKING)
                                {

                                    MessageWindow confirmWindow = new MessageWindow("Success", "Confirmation", "Are You sure to Delete this item", true, "No");
                                    ret = confirmWindow.ShowDialog().Value;
                                }
                                else
                                {
                                    if (TransactionId == (int)GlobalVariables.Vouchers.SALES || TransactionId == (int)GlobalVariables.Vouchers.SALESRETURN ||
                                        TransactionId == (int)GlobalVariables.Vouchers.SALESORDER || TransactionId == (int)GlobalVariables.Vouchers.PACKING)
                                    {
                                        // Sales-side vouchers ask only when
                                        // SalItemDeleteConfirmationMSg is "1"; the answer then
                                        // goes straight to zan.
                                        if (GlobalVariables.GetConfiguration("SalItemDeleteConfirmationMSg").Equals("1"))
                                        {
                                            MessageWindow salesConfirmWindow = new MessageWindow("Success", "Confirmation", "Are You sure to Delete this item", true, "No");
                                            ret = salesConfirmWindow.ShowDialog().Value;
                                            goto zan;
                                        }
                                    }
                                    if (TransactionId == (int)GlobalVariables.Vouchers.SALESENQUIRY || TransactionId == (int)GlobalVariables.Vouchers.PURCHASEENQUIRY)
                                    {
                                        if (CurrRow.Removable == 0)
                                        {
                                            ret = false;
                                        }
                                        else
                                        {
                                            ret = true;
                                        }
                                    }
                                    else
                                    {
                                        // Sales-side vouchers without that setting delete without
                                        // asking.
                                        ret = true;
                                    }
                                }
                            // zan is the point where a delete that passed validation and
                            // confirmation is carried out.
                            zan:
                                if (ret == true)
                                {
                                    RowOperationFinished = false;
                                    RowNavaigationActivated = false;
                                    RowMode = (int)GlobalVariables.RowOperations.DELETE;
                                    // The row is saved with the delete flag and removed from
                                    // TranData only when the save reports success. Totals, row
                                    // numbers and focus are updated after this in the same way as
                                    // for the split-batch path.
                                    var gotValue = SaveData(CurrRow, true);
                                    if (gotValue == true)
                                    {
                                        TranData.RemoveAt(CurrentRowIndex);
                                    }
                                    RowMode = (int)GlobalVariables.RowOperations.NONE;
                                    saveObj = new SaveData(RowMode);
                                    if (TransactionId == (int)GlobalVariables.Vouchers.PACKING)
                                    {
                                        saveObj.CalculateCompanyWiseSummary(TransactionId, TranData, false, BillInformation);
                                    }
                                    else if (MultiCompTransactionId > 0)
                                    {
                                        saveObj.CalculateCompanyWiseSummary(TransactionId, TranData, false, BillInformation);
                                    }
                                    else
                                    {
                                        saveObj.CalculateTotal(TransactionId, HeaderData, TranData, false, false, false);
                                    }
                                    RefreshRowNumber();
                                    RowOperationFinished = true;
                                    // When the deleted index is now the last item in the grid, the
                                    // row is reset and the grid goes back to initial focus.
                                    // Otherwise it stays in DELETENAVIGATION on the row now at
                                    // that index.
                                    if (CurrentRowIndex == myGrid.Items.Count - 1)
                                    {
                                        RowNavaigationActivated = false;
                                        RowMode = (int)GlobalVariables.RowOperations.NONE;
                                        ResetCurrentRow(CurrRow);
                                        SetIntialFocus();
                                    }
                                    else
                                    {
                                        RowNavaigationActivated = true;
                                        RowMode = (int)GlobalVariables.RowOperations.DELETENAVIGATION;
                                        if (TransactionId == (int)GlobalVariables.Vouchers.OTHERDC || TransactionId == (int)GlobalVariables.Vouchers.OINV ||
                                            TransactionId == (int)GlobalVariables.Vouchers.SALESENQUIRY || TransactionId == (int)GlobalVariables.Vouchers.PURCHASEENQUIRY)
                                        {
                                            SetFocusToCell(DataProperty.CurrentProperty("AccountName").ColumnPosition);
                                        }
                                        else if (TransactionId == (int)GlobalVariables.Vouchers.STKJOURNAL || TransactionId == (int)GlobalVariables.Vouchers.MFG)
                                        {
                                            SetFocusToCell(DataProperty.CurrentProperty("MFR").ColumnPosition);
                                        }
                                        else if (TransactionId == (int)GlobalVariables.Vouchers.NIP || TransactionId == (int)GlobalVariables.Vouchers.NOP)
                                        {
                                            SetFocusToCell(DataProperty.CurrentProperty("Qty").ColumnPosition);
                                        }
                                        else
                                        {
                                            SetFocusToCell(DataProperty.CurrentProperty("ProductName").ColumnPosition);
                                        }
                                        // As in the split-batch path, BlnValidatef5 reopens the
                                        // row now at CurrentRowIndex for editing and sets the
                                        // delete button from its Removable flag.
                                        if (BlnValidatef5 == true)
                                        {
                                            if (DoEditDelete(Key.F5, true) == true)
                                            {
                                                RowNavaigationActivated = true;
                                                RowOperationFinished = false;
                                                RowMode = (int)GlobalVariables.RowOperations.EDIT;
                                                SetFocusEdit();
                                                if ((myGrid.Items[CurrentRowIndex] as TransactionData).Removable == 1)
                                                {
                                                    btnDeleteRow.Visibility = Visibility.Visible;
                                                }
                                                else
                                                {
                                                    btnDeleteRow.Visibility = Visibility.Hidden;
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // A refused delete shows the validation message with ", Delete not
                                // Allowed", unless the split-batch path already dealt with the
                                // rows.
                                if (blnnochecking == false)
                                {
                                    AppMessages.DisplayAlertMessage(null, outmsg + ",  Delete not Allowed", 1);
                                }
                            }

                        }
                    }
                }
                // The edit-row button state is refreshed only after a successful direct key press,
                // not during the self-call made after a delete.
                if (isrowMove == false)
                {
                    if (ret == true)
                    {
                        EnableDisableEditRowButton();
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as false. Flags and RowMode already changed
                // before the exception are left as they are.
                CommonUtil.WriteErrorLog(ex);
                return false;
            }
        }

    }
}
