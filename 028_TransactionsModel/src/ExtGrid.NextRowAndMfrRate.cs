using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreDor.Common;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;

namespace TransactionsModel
{
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// col is the column being left, MoveUp picks a step of -1 or +1 rows, and key matters only
        /// after a save, where Return and End change the target. Any exception is shown as a
        /// warning and logged instead of being thrown to the caller.
        /// </summary>
        private void MoveToNextRow(DataGridColumn col, bool MoveUp, Key key)
        {
            try
            {
                int CurrentCol = 0;
                int step = 0;
                if (MoveUp)
                    step = -1;
                else
                    step = 1;

                HideToolTipMesssage();


                // Re-applies the style of the column being left to its cell and rebuilds the
                // cell's template so the new style takes effect.
                DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                if (cell != null)
                {
                    cell.Style = (Style)TryFindResource(GetStyleName(col));
                    cell.OnApplyTemplate();
                }


                // Position of the column being left, found in DataProperty by the column's Name.
                // It becomes the target column on the adjacent row.
                CurrentCol = DataProperty.CurrentProperty(cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnPosition;

                int NextCol = DataProperty.NextColumn(col.DisplayIndex, myGrid).ColumnPosition;

                HideMessage();


                TransactionData tran = myGrid.Items[CurrentRowIndex] as TransactionData;

                // A row counts as empty when its ProductCode is 0, or, for TransactionId 39 and
                // 41, when its Qty is "0", empty or null. For example, TransactionId 39 with
                // ProductCode 5 and Qty "0" is still empty. An empty row is never saved; focus
                // only moves.
                if ((tran.ProductCode == 0 && TransactionId != 39 && TransactionId != 41) || ((TransactionId == 39 || TransactionId == 41) && (tran.Qty == "0" || tran.Qty == "" || tran.Qty == null)))
                {
                    // RowMode 2 is the default for the target row. It is changed to 4 below when
                    // that row cannot be opened for editing.
                    RowMode = 2;
                    DataGridCell Ncell = null;
                    // At column position 0 nothing moves and the method simply returns.
                    if (CurrentCol > 0)
                    {
                        CurrentRowIndex += step;
                        // A row goes into edit mode only when its Editable flag is 1 and
                        // DoEditDelete(Key.F5, true) also succeeds.
                        bool EditRow = (myGrid.Items[CurrentRowIndex] as TransactionData).Editable == 1 ? true : false;
                        if (EditRow && DoEditDelete(Key.F5, true))
                        {
                            Ncell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, CurrentCol, DataProperty, MoveUp);
                            if (Ncell != null)
                            {
                                Ncell.IsSelected = true;
                                // The delete button is shown only for rows whose Removable flag is
                                // 1.
                                btnDeleteRow.Visibility = (myGrid.Items[CurrentRowIndex] as TransactionData).Removable == 1 ? Visibility.Visible : Visibility.Hidden;
                                // For TransactionId 7, reaching the Rate column of a row in edit
                                // mode triggers CallFunction("ProductName").
                                if (RowMode == 2 && TransactionId == 7 && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Rate"))
                                {
                                    CallFunction("ProductName");
                                }
                            }
                        }
                        else
                        {
                            // The target row is not editable, so it gets RowMode 4. Focus and
                            // selection still move to it, but SetFocusEdit is not called.
                            RowMode = 4;
                            Ncell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, CurrentCol, DataProperty, MoveUp);
                            if (Ncell != null)
                            {
                                SetFocusToCell(Ncell);
                                Ncell.IsSelected = true;

                                btnDeleteRow.Visibility = (myGrid.Items[CurrentRowIndex] as TransactionData).Removable == 1 ? Visibility.Visible : Visibility.Hidden;
                                if (RowMode == 2 && TransactionId == 7 && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Rate"))
                                    CallFunction("ProductName");
                            }
                        }
                    }
                    // Returning here skips the scroll-into-view step at the end.
                    return;
                }
                else if (SaveData(tran, false))
                {
                    // The save succeeded, so the per-row tracking values are cleared and the next
                    // row starts without leftovers from this one.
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
                    // The rate source label is cleared only when AutoScreen is off.
                    if (!AutoScreen)
                        LabRateFrom.Text = "";
                    CurrentRowBackup = null;
                    HideToolTipMesssage();
                    // In RowMode 0 or 1, a blank row is appended after the save. Its RowSerial and
                    // Sno are each one above the current maxima in TransDetailData; for example,
                    // maxima of 7 and 3 give 8 and 4. If TransDetailData is empty, Max throws and
                    // the outer catch reports it.
                    if (RowMode == 1 || RowMode == 0)
                    {
                        int MaxSerial = TransDetailData.Max(m => m.RowSerial) + 1;
                        int MaxSno = TransDetailData.Max(m => m.Sno) + 1;
                        // For TransactionId 34, the new row copies the saved row's Rate. When Free
                        // is positive, its Qty is Free + 1, so a Free of "2" gives Qty "3".
                        // Otherwise Qty stays empty.
                        if (TransactionId == 34)
                        {
                            string Qty = "";
                            if (CommonUtil.ConvertToDecimal(tran.Free) > 0)
                                Qty = (CommonUtil.ConvertToDecimal(tran.Free) + 1).ToString();
                            TranData.Add(new TransactionData(2) { Sno = MaxSno, RowSerial = MaxSerial, Qty = Qty, Rate = tran.Rate });
                        }
                        else
                            TranData.Add(new TransactionData(2) { Sno = MaxSno, RowSerial = MaxSerial });

                        // The new row's serial is recorded, and focus moves one row down in
                        // RowMode 1.
                        RowSerialNo = MaxSerial;
                        RowMode = 1;
                        CurrentRowIndex++;
                        SetIntialFocus();
                    }
                    else if (CurrentRowIndex == myGrid.Items.Count - 2 && MoveUp == false)
                    {
                        // Moving down from the second-to-last row lands on the last row in RowMode
                        // 1, with row navigation switched off.
                        RowNavaigationActivated = false;
                        CurrentRowIndex++;
                        RowMode = 1;
                        SetIntialFocus();
                    }
                    else if (key == Key.End)
                    {
                        // End jumps to the last row in RowMode 1, whatever row was saved.
                        RowNavaigationActivated = false;
                        CurrentRowIndex = myGrid.Items.Count - 1;
                        RowMode = 1;
                        SetIntialFocus();
                    }
                    else
                    {
                        // In every other case the grid enters row navigation. The search and goto
                        // controls are shown and focus moves to the adjacent row, as in the
                        // empty-row case.
                        EnableDisableEditRowButton();
                        RowOperationFinished = false;
                        RowNavaigationActivated = true;
                        txtSearch.Visibility = Visibility.Visible;
                        Btnsearch.Visibility = Visibility.Visible;
                        txtgoto.Visibility = Visibility.Visible;
                        RowMode = 2;

                        DataGridCell Ncell = null;
                        if (CurrentCol > 0)
                        {
                            CurrentRowIndex += step;
                            bool EditRow = (myGrid.Items[CurrentRowIndex] as TransactionData).Editable == 1 ? true : false;
                            if (EditRow && DoEditDelete(Key.F5, true))
                            {
                                if (key == Key.Return)
                                {
                                    // With Return, focus goes to the first entry column for the
                                    // transaction type instead of the same column: AccountName for
                                    // 15, 16, 25 and 27; Qty for 34, 39 and 41; MFR for 37 and 40;
                                    // ProductName for all others. For example, TransactionId 40
                                    // lands on MFR.
                                    int Cpos = 0;
                                    if (TransactionId == 25 || TransactionId == 27 || TransactionId == 16 || TransactionId == 15)
                                        Cpos = DataProperty.CurrentProperty("AccountName").ColumnPosition;
                                    else if (TransactionId == 34 || TransactionId == 39 || TransactionId == 41)
                                        Cpos = DataProperty.CurrentProperty("Qty").ColumnPosition;
                                    else if (TransactionId == 37 || TransactionId == 40)
                                        Cpos = DataProperty.CurrentProperty("MFR").ColumnPosition;
                                    else
                                        Cpos = DataProperty.CurrentProperty("ProductName").ColumnPosition;

                                    Ncell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, Cpos, DataProperty, MoveUp);
                                }
                                else
                                    Ncell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, CurrentCol, DataProperty, MoveUp);

                                if (Ncell != null)
                                {
                                    btnDeleteRow.Visibility = (myGrid.Items[CurrentRowIndex] as TransactionData).Removable == 1 ? Visibility.Visible : Visibility.Hidden;
                                    SetFocusToCell(Ncell);
                                    // Editing starts only in this branch, where the target row was
                                    // opened for editing.
                                    SetFocusEdit();
                                    Ncell.IsSelected = true;
                                    if (RowMode == 2 && TransactionId == 7 && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Rate"))
                                    {
                                        CallFunction("ProductName");
                                    }
                                }
                            }
                            else
                            {
                                // The target row cannot be edited, so it is marked RowMode 4. The
                                // same column choice applies, but focus moves without starting an
                                // edit.
                                RowMode = 4;
                                if (key == Key.Return)
                                {
                                    int Cpos = 0;
                                    if (TransactionId == 25 || TransactionId == 27 || TransactionId == 16 || TransactionId == 15)
                                        Cpos = DataProperty.CurrentProperty("AccountName").ColumnPosition;
                                    else if (TransactionId == 34 || TransactionId == 39 || TransactionId == 41)
                                        Cpos = DataProperty.CurrentProperty("Qty").ColumnPosition;
                                    else if (TransactionId == 37 || TransactionId == 40)
                                        Cpos = DataProperty.CurrentProperty("MFR").ColumnPosition;
                                    else
                                        Cpos = DataProperty.CurrentProperty("ProductName").ColumnPosition;

                                    Ncell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, Cpos, DataProperty, MoveUp);
                                }
                                else
                                    Ncell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, CurrentCol, DataProperty, MoveUp);

                                if (Ncell != null)
                                {
                                    btnDeleteRow.Visibility = (myGrid.Items[CurrentRowIndex] as TransactionData).Removable == 1 ? Visibility.Visible : Visibility.Hidden;
                                    SetFocusToCell(Ncell);
                                    Ncell.IsSelected = true;
                                    if (RowMode == 2 && TransactionId == 7 && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Rate"))
                                    {
                                        CallFunction("ProductName");
                                    }
                                }
                            }
                        }
                    }
                    // Scrolls the current row into view at the same per-type entry column used for
                    // Return. Any exception here is ignored so that scrolling cannot undo or
                    // interrupt the move.
                    try
                    {
                        if (TransactionId == 25 || TransactionId == 27 || TransactionId == 16 || TransactionId == 15)
                            myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("AccountName").ColumnPosition]);
                        else if (TransactionId == 34 || TransactionId == 39 || TransactionId == 41)
                            myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("Qty").ColumnPosition]);
                        else if (TransactionId == 37 || TransactionId == 40)
                            myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("MFR").ColumnPosition]);
                        else
                            myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition]);
                    }
                    catch { }
                }
                else
                {
                    // The save failed, so focus stays in the current row for correction.
                    DataGridCell Cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                    if (Cell != null)
                    {
                        // A SkipColumn of 0 means editing resumes in the current cell. Otherwise
                        // focus steps back to the previous cell, unless the current column is
                        // already the first one displayed.
                        int NextSKipcol = DataProperty.CurrentProperty(Cell.Column.GetValue(ExDataGridTextColumn.NameProperty).ToString()).SkipColumn;
                        if (NextSKipcol == 0)
                            SetFocusEdit();
                        else if (myGrid.CurrentColumn.DisplayIndex > 0)
                        {
                            DataGridCell PreviousCell = DataGridUtil.GetPreviousCell(myGrid, CurrentRowIndex, CurrentColumnIndex);
                            SetFocusToCell(PreviousCell);
                            SetFocusEdit();
                        }
                    }
                    else
                        SetFocusEdit();
                }
            }
            catch (Exception ex)
            {
                // Failures anywhere in the move end here. The user sees the exception text and the
                // error is logged.
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }
        }

        private void EnableDisableControls(int mode)
        {
        }

        #region "Stock batch"

        /// <summary>
        /// The method acts only when the MFRRateSetting configuration is "1", TransactionId is 1, 7
        /// or 18, and the header holds profile rows; otherwise it returns true. StrField selects
        /// the action. MaxPDisc, AllowSales, PurchaseOffer and DntallowCashDisc return false on a
        /// violation. IncreaseRate, RateType and PDiscount write into Tdata and leave the result
        /// true.
        /// </summary>
        private bool MFRRateSetting(TransactionData Tdata = null, string StrField = "")
        {
            bool IsValid = true;

            if (GlobalVariables.GetConfiguration("MFRRateSetting").Equals("1"))
            {
                if (TransactionId == 7 || TransactionId == 1 || TransactionId == 18)
                {
                    if (HeaderData.MFRRateProfile != null && HeaderData.MFRRateProfile.Rows.Count > 0)
                    {
                        // Filter expression that matches profile rows whose MfrCode equals the
                        // row's ProdMfrCode, compared as a quoted string.
                        string sqlstr = "MfrCode = '" + Tdata.ProdMfrCode + "'";
                        // With this sort, Rows[0], the only row read below, is the one with the
                        // smallest MRH_AllCustomer and then the smallest Sno.
                        string sort = "MRH_AllCustomer asc,Sno Asc";
                        // Matches are counted first because CopyToDataTable throws on an empty
                        // sequence of rows.
                        int count = HeaderData.MFRRateProfile.Select(sqlstr).Length;
                        if (count > 0)
                        {
                            DataTable dt = HeaderData.MFRRateProfile.Select(sqlstr, sort).CopyToDataTable();
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                if (StrField == "MaxPDisc")
                                {
                                    // A MaxPDisc of 0 or less means no limit. Otherwise the row's
                                    // Discount must not exceed it. For example, MaxPDisc 10 with
                                    // Discount 12 fails, while Discount 8 passes.
                                    if (CommonUtil.ConvertToDecimal(dt.Rows[0]["MaxPDisc"].ToString()) > 0 && CommonUtil.ConvertToDecimal(dt.Rows[0]["MaxPDisc"].ToString()) < Tdata.Discount)
                                    {
                                        // In AutoScreen the alert is suppressed, but the check
                                        // still fails.
                                        if (!AutoScreen)
                                        {
                                            AppMessages.DisplayAlertMessage("Max Product Discount " + dt.Rows[0]["MaxPDisc"].ToString() + " (MFR Rate profile :" + dt.Rows[0]["MRH_ProfileName"].ToString() + ")");
                                        }
                                        IsValid = false;
                                    }
                                }
                                else if (StrField == "AllowSales")
                                {
                                    // An AllowSales value of "0" blocks the product for sales.
                                    if (dt.Rows[0]["AllowSales"].ToString().Equals("0"))
                                    {
                                        if (!AutoScreen)
                                        {
                                            AppMessages.DisplayAlertMessage("MFR Product Not Allowed to do Sales Check Profile :" + dt.Rows[0]["MRH_ProfileName"].ToString());
                                        }
                                        IsValid = false;
                                    }
                                }
                                else if (StrField == "PurchaseOffer")
                                {
                                    // An offer that the profile disallows fails silently, without
                                    // any alert.
                                    if (dt.Rows[0]["AllowOffer"].ToString().Equals("0"))
                                    {
                                        IsValid = false;
                                    }
                                }
                                else if (StrField == "DntallowCashDisc")
                                {
                                    // A disallowed cash discount also fails without any alert.
                                    if (dt.Rows[0]["AllowCdisc"].ToString().Equals("0"))
                                    {
                                        IsValid = false;
                                    }
                                }
                                else if (StrField == "IncreaseRate")
                                {
                                    // A nonzero SRate becomes the row's IncreaseRatePerc. A zero
                                    // SRate leaves the existing value unchanged.
                                    if (CommonUtil.ConvertToDecimal(dt.Rows[0]["SRate"].ToString()) != 0)
                                    {
                                        Tdata.IncreaseRatePerc = CommonUtil.ConvertToDecimal(dt.Rows[0]["SRate"].ToString());
                                    }
                                }
                                else if (StrField == "RateType")
                                {
                                    // RateBasedOn is copied when SRate is nonzero. It is also
                                    // copied when SRate is zero, but only if the
                                    // dntSkipIncreaseRate configuration is "1".
                                    if (CommonUtil.ConvertToDecimal(dt.Rows[0]["SRate"].ToString()) != 0)
                                    {
                                        Tdata.RateType = dt.Rows[0]["RateBasedOn"].ToString();
                                    }
                                    else if (CommonUtil.ConvertToDecimal(dt.Rows[0]["SRate"].ToString()) == 0 && GlobalVariables.GetConfiguration("dntSkipIncreaseRate").Equals("1"))
                                    {
                                        Tdata.RateType = dt.Rows[0]["RateBasedOn"].ToString();
                                    }
                                }
                                else if (StrField == "PDiscount")
                                {
                                    // Only a positive profile Discount overwrites the row's
                                    // Discount.
                                    if (CommonUtil.ConvertToDecimal(dt.Rows[0]["Discount"].ToString()) > 0)
                                    {
                                        Tdata.Discount = CommonUtil.ConvertToDecimal(dt.Rows[0]["Discount"].ToString());
                                    }
                                }

                            }
                        }
                    }
                }
            }
            // An unrecognised StrField, or no matching profile, leaves the result true.
            return IsValid;
        }
        #endregion
    }
}
