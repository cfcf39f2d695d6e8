/*
 * Handles row-level work in a transaction entry grid: a per-representative maximum-quantity check
 * for sales-type rows, resetting a finished row, loading sales rows into a sales return, showing
 * and hiding message popups, clearing a cell's code and name when its text is emptied, keyboard
 * navigation between rows and columns, and placing the initial focus. Navigation, reset and focus
 * share state on the control: RowOperationFinished, RowNavaigationActivated, RowMode (4 while
 * moving among existing rows, 1 for the new entry row) and CurrentRowIndex. Together these decide
 * whether a key moves the cursor and where focus lands. ResetCurrentRow and SalesToSR both end by
 * restyling the current cell and calling SetIntialFocus, so the grid is ready for the next entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using GarreDor.Common;
using System.Data;
using LOVFiltering;
using TransactionsModel;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;


namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ExtGrid.xaml
    /// </summary>
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Returns false when the row's Qty plus Free, the quantity already billed, and the same
        /// product on other grid rows together exceed the representative's maximum for that
        /// product. It returns true in every other case: a transaction type other than sales,
        /// proforma, quotation or direct cash sales; the RepWiseMaxQtyValidate setting not "1"; no
        /// max-quantity table; or no positive limit for the product.
        /// </summary>
        private bool SalesManMaxQtyValidate(TransactionData selectedRow)
        {
            // Stays true unless the limit check below is reached and fails.
            bool Status = true;

            if (this.TransactionId == (int)Transactions.Sales || this.TransactionId == (int)Transactions.Proforma
                    || this.TransactionId == (int)Transactions.Quotation || this.TransactionId == (int)Transactions.DirectCashSales)
            {
                if (GlobalVariables.GetConfiguration("RepWiseMaxQtyValidate").Equals("1") && this.HeaderData.DtRepMaxQty != null)
                {
                    if (this.HeaderData.DtRepMaxQty.Rows.Count > 0)
                    {
                        // If no matching row is found this stays "0", and the positive-limit test
                        // below then skips the check.
                        string MaxQty = "0";

                        // Filters on both product code and the header's rep code, and uses only
                        // the first match.
                        DataRow[] dr = this.HeaderData.DtRepMaxQty.Select("RMS_ProdCode='" + selectedRow.ProductCode + "' and RMS_RepCode='" + this.HeaderData.RepCode + "'");

                        if (dr != null && dr.Length > 0)
                        {
                            MaxQty = dr[0]["RMS_MaxQty"].ToString();
                        }
                        if (CommonUtil.ConvertToDecimal(MaxQty) > 0)
                        {
                            // The sequence number sent to the procedure. For direct cash sales it
                            // is replaced by the Seqno of the header stored under the row's
                            // company code, when one exists.
                            String BillNo = this.HeaderData.Seqno.ToString();
                            if (this.TransactionId == (int)Transactions.DirectCashSales)
                            {
                                if (this.BillInformation.Exists(x => x.Name.Equals(selectedRow.CompanyCode.ToString())))
                                {
                                    // BillInformation entries are matched by Name against the
                                    // company code text, and their Value is cast to
                                    // TransactionHeaderData. A failed cast gives null and keeps
                                    // the header Seqno.
                                    TransactionHeaderData CompHead = this.BillInformation.Where(x => x.Name.Equals(selectedRow.CompanyCode.ToString())).FirstOrDefault().Value as TransactionHeaderData;
                                    if (CompHead != null)
                                    {
                                        BillNo = CompHead.Seqno.ToString();
                                    }
                                }
                            }

                            // Inputs for dbo.GetMonthSalesQty. The customer code is always passed
                            // as "0", and the result is read from the output parameter @SalQty.
                            List<KeyValuePair> inputlst = new List<KeyValuePair>();
                            inputlst.Add(new KeyValuePair("@ProductCode", selectedRow.ProductCode));
                            inputlst.Add(new KeyValuePair("@customerCode", "0"));
                            inputlst.Add(new KeyValuePair("@BillDate", CommonUtil.GetDate(this.HeaderData.BillDate)));
                            inputlst.Add(new KeyValuePair("@Seqno", BillNo));
                            inputlst.Add(new KeyValuePair("@TranYear", this.HeaderData.TranYear));
                            inputlst.Add(new KeyValuePair("@companycode", this.HeaderData.CompanyCode));
                            inputlst.Add(new KeyValuePair("@Tranid", this.TransactionId));
                            inputlst.Add(new KeyValuePair("@RepCode", this.HeaderData.RepCode));
                            Object ret_value = new DatabaseUtil().ExecuteNonQueryProcedure("dbo.GetMonthSalesQty", inputlst, null, "@SalQty");
                            if (ret_value != null && ret_value != string.Empty)
                            {
                                // BilledQty on the row is overwritten with the procedure's result
                                // each time the check runs.
                                selectedRow.BilledQty = CommonUtil.ConvertToDecimal(ret_value.ToString());
                            }
                            // Sum of Qty plus Free on the other grid rows with the same product.
                            // Rows sharing the checked row's Sno are excluded so it is not counted
                            // twice. Any exception leaves the sum at 0.
                            decimal oldrow = 0;

                            try
                            {
                                oldrow = TransDetailData.Where(x => (x.ProductCode.Equals(selectedRow.ProductCode) && !x.Sno.Equals(selectedRow.Sno)))
                                  .Sum(y => CommonUtil.ConvertToDecimal(y.Qty) + CommonUtil.ConvertToDecimal(y.Free));
                                
                            }
                            catch
                            {
                            }
                            // Example: MaxQty 100, Qty 30, Free 5, BilledQty 50 and other rows 20
                            // give 105 > 100, so Status becomes false and the allowed quantity
                            // shown is 100 - 50 - 20 = 30.
                            if (CommonUtil.ConvertToDecimal(selectedRow.Qty) + CommonUtil.ConvertToDecimal(selectedRow.Free) + selectedRow.BilledQty + oldrow > CommonUtil.ConvertToDecimal(MaxQty))
                            {
								// The result is false even in AutoScreen mode; only the alert is
								// suppressed there.
								Status = false;
                                if (!this.AutoScreen)
                                {
                                    string strmsg1 = "";
                                    // The SalesMaxQty setting picks the wording, "Mon" or "Day".
                                    // Any other value leaves the extra line out of the alert.
                                    if (GlobalVariables.GetConfiguration("SalesMaxQty").Equals("Mon"))
                                    {
                                        strmsg1 = "\nBefore Sales On this Month " +(selectedRow.BilledQty + oldrow);
                                    }
                                    else if (GlobalVariables.GetConfiguration("SalesMaxQty").Equals("Day"))
                                    {
                                        strmsg1 = "\nBefore Sales On Day " + (selectedRow.BilledQty + oldrow);
                                    }


                                    AppMessages.DisplayAlertMessage(null, selectedRow.ProductName + "\nMaximum Billing Qty " + MaxQty +
                                        strmsg1 + "\n Allowed Qty " + (CommonUtil.ConvertToDecimal(MaxQty) - selectedRow.BilledQty - oldrow).ToString(), 1);
                                }
                            }
                        }
                    }

                }
            }

            return Status;
        }

       
        /// <summary>
        /// Clears the current row's data and every per-row working flag after an entry is finished
        /// or abandoned. It then recalculates totals for sales, restyles the current cell and sends
        /// focus back to the first editable cell. Messages are hidden first so nothing from the old
        /// row stays on screen.
        /// </summary>
        private void ResetCurrentRow(TransactionData selectedRow)
        {
            HideToolTipMesssage();
            HideMessage();

            selectedRow.ResetCurrentData();

            // A finished row with no active navigation is the state in which MoveCursorPosition
            // accepts arrow keys again.
            RowNavaigationActivated = false;
            RowOperationFinished = true;
            ShowZeroStockBatch = false;
            BlnAutoBatch = false;
            BlnBatchChanged = false;
            BlnproductChanged = false;
            IsMatrixopen = false;
            // The saved old values, the backup row and the offer table are emptied, so nothing
            // from the previous row carries into the next one.
            oldBatchCode = 0;
            oldReasonCode = 0;
            oldIncrePerc = 0;
            oldBatchSerial = "";
            OldTranData = new TransactionData();
            QtyBaseOfferapply = false;
            CurrentRowBackup = null;
            OfferMasterDetails = new DataTable();
            // Only sales recalculates the totals here, through SaveData.CalculateTotal with all
            // three flags false.
            if (TransactionId == (int)Transactions.Sales)
            {

                SaveData SData = new SaveData((int)Transactions.Sales);
                SData.CalculateTotal(TransactionId, HeaderData, TranData, false, false, false);
                SData = null;

            }
            // The rate-source label exists only on the visible screen, so it is left alone in
            // AutoScreen mode.
            if (!this.AutoScreen)
            {
                LabRateFrom.Text = "";
            }
            // RowMode 0 leaves both the edit mode (4) and the new-row mode (1). The cell's style
            // is then looked up by GetStyleName for its column, and the template is reapplied so
            // the change shows.
            RowMode = 0;
            DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
            if (cell != null)
            {
                cell.Style = (Style)this.TryFindResource(GetStyleName(cell.Column));
                cell.OnApplyTemplate();
            }
            SetIntialFocus();
        }


        /// <summary>
        /// Shows a message in the toolMsg popup above LabCtrl111M. Nothing happens in AutoScreen
        /// mode or when the message is empty or whitespace.
        /// </summary>
        private void ShowMessage(String message)
        {


            if (AutoScreen)
                return;
            if (!string.IsNullOrWhiteSpace(message) && message.Trim().Length > 0)
            {
                txtMessage.Content = message;
                toolMsg.Placement = PlacementMode.Top;
                toolMsg.PlacementTarget = LabCtrl111M;
                toolMsg.Margin = new Thickness(0, 0, 10, 0);
                toolMsg.IsOpen = true;

                DoubleAnimation da = new DoubleAnimation()
                {
                    From = 0,
                    To = 10000,
                    Duration = new Duration(TimeSpan.FromSeconds(1.5)),
                    AutoReverse = true
                };
                da.Completed += (sender, e) =>
                {
                    toolMsg.IsOpen = false;
                };
            }

        }

        /// <summary>
        /// Fills sales return rows from a table of sales rows. The first kept table row reuses the
        /// current grid row; each later row becomes a new sales return row added to TranData. Each
        /// kept row is filled from the table, checked for HSN tax and expiry, saved with
        /// SaveCurrentRow, and the totals recalculated. The table needs the columns read below, and
        /// the int.Parse and decimal.Parse calls throw on non-numeric values. If any row was kept,
        /// a blank entry row is appended and focus is reset.
        /// </summary>
        private void SalesToSR(DataTable Dt)
        {
            int Count = 0;
            Boolean chkexp = true;

            for (int i = 0; i < Dt.Rows.Count; i++)
            {
                DataRow dr = Dt.Rows[i];
                Count++;
                TransactionData selectedRow;
                // Count counts kept rows. Dropped rows decrement it again, so after a dropped
                // first row the next table row reuses the current grid row. Example: the first row
                // is expired, so Count goes 1 to 0, and the second row again gets Count 1.
                if (Count == 1)
                {
                    selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
                }
                else
                {
                    selectedRow = new TransactionData((int)Transactions.SalesReturn);
                    TranData.Add(selectedRow);
                }
                chkexp = true;

                selectedRow.ProductCode = int.Parse(dr["sd_product_code"].ToString());
                selectedRow.ProductName = dr["Prod_name"].ToString();
                // Only rows whose product SetProductValue accepts are filled; for others nothing
                // more is done.
                if (SetProductValue(selectedRow, selectedRow.ProductCode.ToString()) == true)
                {
                    // The original bill number and bill date are kept in OrderNo and MFRDate.
                    selectedRow.OrderNo = dr["BillNo"].ToString();
                    selectedRow.MFRDate = dr["Billdate"].ToString();
                    selectedRow.Qty = dr["Qty"].ToString();
                    selectedRow.Free = dr["Free"].ToString();
                    selectedRow.Rate = CommonUtil.ConvertToDecimal(dr["sd_rate"].ToString());
                    selectedRow.MRPRate = CommonUtil.ConvertToDecimal(dr["Bat_MRP"].ToString());
                    selectedRow.Batch = dr["Batch"].ToString();
                    selectedRow.BatchCode = int.Parse(dr["sd_batchid"].ToString());
                    selectedRow.TaxCode = int.Parse(dr["sd_taxcode"].ToString());
                    selectedRow.Tax = dr["tax_description"].ToString();
                    selectedRow.Discount =
                        decimal.Parse(dr["sd_discountperc"].ToString());


                    selectedRow.SchDiscount = decimal.Parse(dr["SchDiscount"].ToString());

                    // Every imported return row is marked as saleable, reason code 1, with no
                    // deduction.
                    selectedRow.Reason = "Saleable Product";
                    selectedRow.ReasonCode = 1;
                    selectedRow.DedutPerc = 0;

                    selectedRow.Expiry = dr["Bat_Expiry"].ToString();

                    // When tax is taken from HSN code and no HSN tax is found, the row is skipped.
                    // An added row is removed and the first row is cleared, as for an expired
                    // batch.
                    if (GlobalVariables.GetConfiguration("TaxTakenBasedOnHSNCode").Equals("1"))
                    {
                        if (!SetTaxHSNCode(selectedRow))
                        {
                            if (Count != 1)
                            {
                                TransDetailData.Remove(selectedRow);
                            }
                            else
                            {
                                selectedRow.ResetCurrentData();
                            }
                            Count--;
                            continue;
                        }
                        if (this.HeaderData.IsCstCustomer)
                        {
                            SetCstTax(selectedRow);
                        }
                    }

                    
                    // The expiry check only runs when the expiry text converts to a non-empty date
                    // string.
                    string strExp = new ValidateFuncions().ChangeDateFormat(selectedRow.Expiry);
                    if (!string.IsNullOrEmpty(strExp))
                    {
                        // AllowExpiryDays gives the minimum remaining shelf life, with a blank
                        // setting treated as 0. A non-numeric value makes int.Parse throw.
                        string strExpdays = GlobalVariables.GetConfiguration("AllowExpiryDays").ToString();
                        if (string.IsNullOrEmpty(strExpdays) || strExpdays.Trim().Length == 0)
                        {
                            strExpdays = "0";
                        }
                        int days = int.Parse(strExpdays);
                        DateTime Expiry = Convert.ToDateTime(DateTime.Today);
                        long totdays = Convert.ToInt64(days);
                        Expiry = Expiry.AddDays(totdays);
                        // Drops the row when expiry is on or before now, or on or before today
                        // plus the allowed days. Example: with 30 days, a batch expiring in 15
                        // days is rejected.
                        if (DateTime.Parse(strExp) <= System.DateTime.Now || DateTime.Parse(strExp) <= Expiry)
                        {
                            chkexp = false;
                            if (Count != 1)
                            {
                                TransDetailData.Remove(selectedRow);
                            }
                            else
                            {
                                selectedRow.ResetCurrentData();
                            }
                            // One alert is shown for each dropped row.
                            AppMessages.DisplayAlertMessage("Minimum Expiry Day Should be " + days + " Days");
                            Count--;
                        }
                    }

                    if (chkexp == true)
                    {
                        // Rows added after the first get Sno and RowSerial one above the current
                        // maximum in TransDetailData.
                        if (Count != 1)
                        {
                            selectedRow.Sno = TransDetailData.Max(m => m.Sno) + 1;
                            selectedRow.RowSerial = TransDetailData.Max(m => m.RowSerial) + 1;
                        }


                        SaveData SData = new SaveData((int)Transactions.Sales);
                        // A row that fails to save is removed, but the totals are still
                        // recalculated and CurrentRowIndex still advances.
                        bool RowSaved = SData.SaveCurrentRow(this.TransactionId, this.HeaderData, selectedRow, false, false);
                        if (!RowSaved)
                        {
                            TransDetailData.Remove(selectedRow);
                        }
                        SData.CalculateTotal(TransactionId, HeaderData, TranData, false, false, false);


                        CurrentRowIndex++;
                    }
                }
            }



            // When at least one row was kept, a blank sales return row is appended with the next
            // Sno and RowSerial, and RowMode is set to 1 so that row is treated as the new entry
            // row.
            if (Count != 0)
            {
                TransactionData selectedRow1 = new TransactionData((int)Transactions.SalesReturn)
                {
                    Sno = TransDetailData.Max(m => m.Sno) + 1,
                    RowSerial = TransDetailData.Max(m => m.RowSerial) + 1
                };
                TranData.Add(selectedRow1);

                RowSerialNo = TransDetailData.Max(m => m.RowSerial) + 1;
                RowMode = 1;

                DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                // Falls back to the last selected cell when the grid's current cell has no visual
                // cell.
                if (cell == null && CurrentSelectedCell != null)
                {
                    cell = CurrentSelectedCell;
                }
                
                if (cell != null)
                {

                    cell.IsSelected = false;
                    cell.Style = (Style)this.TryFindResource(GetStyleName(cell.Column));
                    cell.OnApplyTemplate();
                }
                RowNavaigationActivated = false;
                RowOperationFinished = true;
                RowMode = 1;
                SetIntialFocus();
            }



        }


        /// <summary>
        /// Clears the text of the toolMsg popup and closes it if it is open.
        /// </summary>
        private void HideMessage()
        {
            txtMessage.Content = "";
            if (toolMsg.IsOpen)
            {
                toolMsg.IsOpen = false;
            }
        }

        /// <summary>
        /// Shows a message in the toolTipMsg popup above the grid's current cell. Unlike
        /// ShowMessage, this is not suppressed in AutoScreen mode. Empty or whitespace messages are
        /// ignored.
        /// </summary>
        private void ShowToolTipMessage(String message)
        {
            if (!string.IsNullOrWhiteSpace(message) && message.Trim().Length > 0)
            {
                txtMessageTips.Content = message;
                DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                toolTipMsg.Placement = PlacementMode.Top;

                toolTipMsg.PlacementTarget = cell;
                toolTipMsg.IsOpen = true;
                DoubleAnimation da = new DoubleAnimation()
                {
                    From = 0,
                    To = 10000,
                    Duration = new Duration(TimeSpan.FromSeconds(1.5)),
                    AutoReverse = true
                };
                da.Completed += (sender, e) =>
                {
                    toolTipMsg.IsOpen = false;
                };
            }
        }

        /// <summary>
        /// Closes the cell tooltip popup only if it is open.
        /// </summary>
        private void HideToolTipMesssage()
        {
            if (toolTipMsg.IsOpen)
            {
                toolTipMsg.IsOpen = false;
            }
        }

        /// <summary>
        /// Builds the pack-size text for a row. When ShowCaseunitSales is "1" the case unit is
        /// added. In sales, on the StripQty column, the number of whole strips in stock is appended
        /// as CurrentStock divided by BaseUnit and truncated. Example: stock 25 with base unit 10
        /// gives 2.5, shown as "Strip :2". Any exception, such as a zero BaseUnit or no current
        /// column, leaves the strip line out.
        /// </summary>
        private string BoxCaseUnit(TransactionData d)
        {
            String strBoxPack = "";
            strBoxPack = "Box Pack :" + d.BoxPacking;
            if (GlobalVariables.GetConfiguration("ShowCaseunitSales").Equals("1"))
            {
                    strBoxPack = "Box/Case Pack :" + d.BoxPacking + "/ " + d.Caseunit.ToString();
            }
            
            try
            {
                if (this.TransactionId == (int)Transactions.Sales && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString().Equals("StripQty"))
                {

                    decimal row = (d.CurrentStock / CommonUtil.ConvertToDecimal(d.BaseUnit.ToString()));
                    Int32 intVal = (int)row;

                    strBoxPack += "\nStrip :" + intVal.ToString();
                }
            }
            catch
            {
            }
            return strBoxPack;
        }

        /// <summary>
        /// While a row is being edited, an emptied txtItem box in the current cell clears the
        /// matching code and text on the row: product code and name, product code and account name,
        /// or batch code and batch. Nothing is cleared on a finished row, or on a read-only row in
        /// a non-editable column. Other columns are left unchanged.
        /// </summary>
        private void ClearTextBoxValue()
        {
            if (RowOperationFinished == true)
            {
                return;
            }
            TextBox colIdx = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
            if (colIdx != null && colIdx.Text.Trim().Equals(""))
            {
                TransactionData selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
                if (selectedRow.IsReadOnly && this.NonEditableColumn.Contains(myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()))
                {
                    return;
                }

                switch (myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString())
                {
                    case "ProductName":
                        selectedRow.ProductCode = 0;
                        selectedRow.ProductName = "";
                        break;
                    case "AccountName":
                        selectedRow.ProductCode = 0;
                        selectedRow.AccountName = "";
                        break;
                    case "Batch":
                        selectedRow.BatchCode = 0;
                        selectedRow.Batch = "";

                        break;


                }
            }
        }

        /// <summary>
        /// Runs the column-specific action for the current column through CallFunction, using the
        /// column's Name as the key. If there is no current column, the last selected cell's column
        /// is used, then the ProductName column.
        /// </summary>
        private void showtranspopup()
        {
            if (myGrid.CurrentColumn == null && CurrentSelectedCell!=null)
            {
                myGrid.CurrentColumn = CurrentSelectedCell.Column;
            }
            if (myGrid.CurrentColumn == null)
            {
                myGrid.CurrentColumn = myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition];
            }

            // For proforma rows in navigation mode (RowMode 4), the ProductName column does
            // nothing unless the operation is delete, view or cancel. The Rate column runs the
            // ProductName action instead of its own.
            if (RowMode == 4 && OperationMode != (int)OperationModes.Delete && OperationMode != (int)OperationModes.View && OperationMode != (int)OperationModes.Cancel && TransactionId == (int)Transactions.Proforma
                && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("ProductName"))
            {
                return;
            }
            if (RowMode == 4 && TransactionId == (int)Transactions.Proforma && myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).Equals("Rate"))
            {
                CallFunction("ProductName");
                return;
            }
            string strVal = myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString();

            CallFunction(strVal);

            // In purchase, a row with a Reason shows it as an offer tooltip on the Qty and Free
            // columns.
            if (TransactionId == (int)Transactions.Purchase)
            {
                if (strVal == "Qty" || strVal == "Free")
                {
                    TransactionData selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
                    if (!string.IsNullOrEmpty(selectedRow.Reason))
                    {
                        ShowToolTipMessage("Offer :" + selectedRow.Reason.ToString());
                    }
                }
            }


        }

        /// <summary>
        /// Moves the cursor for Up, Down, End, Left and Right. It only acts when the row is
        /// finished, navigation is already active, or BlnValidatef5 is set. Each branch updates
        /// CurrentRowIndex, focus, RowMode and the popups. In add and edit modes, reaching the last
        /// row returns the grid to new-row entry with RowMode 1.
        /// </summary>
        private void MoveCursorPosition(Key e)
        {
            if (RowOperationFinished || RowNavaigationActivated || this.BlnValidatef5)
            {                
                // The last row is the blank entry row. From it, Down, End, Left and Right are
                // ignored except in delete and view modes, and Up is ignored on the first row.
                if (e == Key.Down || e == Key.End || e == Key.Left || e == Key.Right)
                {
                    if (CurrentRowIndex == myGrid.Items.Count - 1 && this.OperationMode != (int)OperationModes.Delete && this.OperationMode != (int)OperationModes.View)
                    {
                        return;
                    }
                }

                if (e == Key.Up && CurrentRowIndex == 0)
                {
                    return;
                }


                // In editing modes, moving marks a row as in progress; in delete, view and cancel
                // modes rows stay finished.
                if (this.OperationMode != (int)OperationModes.Delete && this.OperationMode != (int)OperationModes.View && this.OperationMode != (int)OperationModes.Cancel)
                {
                    RowOperationFinished = false;
                }
                else
                {
                    RowOperationFinished = true;
                }
                RowNavaigationActivated = true;
                HideToolTipMesssage();
                // In editing modes with BlnValidatef5 set, movement is handed to
                // ValidateAndMoveNext with the current column and key, and none of the navigation
                // below runs.
                if ((e == Key.Up || e == Key.Down || e == Key.End || e == Key.Right || e == Key.Left) && BlnValidatef5 == true && this.OperationMode != (int)OperationModes.Delete && this.OperationMode != (int)OperationModes.View && this.OperationMode != (int)OperationModes.Cancel && BlnValidatef5 == true)
                {
                    RowNavaigationActivated = false;
                    ValidateAndMoveNext(myGrid.CurrentColumn, e);
                    return;

                }
                // RowMode 4 marks movement among existing rows. It is what makes showtranspopup
                // run after each move.
                RowMode = 4;
                DataGridCell cell = DataGridUtil.GetCell(myGrid.CurrentCell);
                if (cell != null)
                {
                    cell.Style = (Style)this.TryFindResource(GetStyleName(cell.Column));
                    cell.OnApplyTemplate();
                }
                // Up moves the grid's current item and CurrentRowIndex back together and focuses
                // the cell. For NewPurchase it runs detailtoHeader. It then shows the margin, runs
                // the column action, and scrolls the ProductName column into view, ignoring any
                // scroll failure.
                if (e == Key.Up && CurrentRowIndex > 0)
                {
                        myGrid.Items.MoveCurrentToPrevious();
                        CurrentRowIndex--;

                        SetFocusToCell();
                        if (this.TransactionId == (int)Transactions.NewPurchase)
                        {
                            detailtoHeader();
                        }
                        Showmargin();
                        if (RowMode == 4)
                        {
                            showtranspopup();
                        }
                        try
                        {
                            myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition]);
                        }
                        catch
                        {

                        }
                }
                else if (e == Key.Down && CurrentRowIndex == myGrid.Items.Count - 2)
                {
                    if (this.OperationMode != (int)OperationModes.Delete && this.OperationMode != (int)OperationModes.View && this.OperationMode != (int)OperationModes.Cancel)
                    {
                        RowNavaigationActivated = false;
                    }
                    RowOperationFinished = true;
                    CurrentRowIndex++;
                    if (this.OperationMode != (int)OperationModes.Delete && this.OperationMode != (int)OperationModes.View && this.OperationMode != (int)OperationModes.Cancel)
                    {
                        RowMode = 1;
                    }

                    if (this.TransactionId == (int)Transactions.NewPurchase)
                    {
                        detailtoHeader();
                    }


                    if (this.OperationMode != (int)OperationModes.Delete && this.OperationMode != (int)OperationModes.View && this.OperationMode != (int)OperationModes.Cancel)
                    {
                        HideMessage();
                        HideToolTipMesssage();
                        SetIntialFocus();

                    }
                    else
                    {
                        if (this.TransactionId == (int)Transactions.NewPurchase)
                        {
                            detailtoHeader();
                        }
                        Showmargin();
                        SetFocusToCell();
                        if (RowMode == 4)
                        {
                            showtranspopup();
                        }
                    }
                    try
                    {
                        myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition]);
                    }
                    catch
                    {

                    }
                }
                else if (e == Key.End)
                {
                    if (this.OperationMode != (int)OperationModes.Delete && this.OperationMode != (int)OperationModes.View && this.OperationMode != (int)OperationModes.Cancel)
                    {
                        RowNavaigationActivated = false;
                    }
                    RowOperationFinished = true;
                    CurrentRowIndex = myGrid.Items.Count - 1;

                    if (this.OperationMode != (int)OperationModes.Delete && this.OperationMode != (int)OperationModes.View && this.OperationMode != (int)OperationModes.Cancel)
                    {
                        RowMode = 1;
                    }


                    if (this.TransactionId == (int)Transactions.NewPurchase)
                    {
                        detailtoHeader();
                    }


                    if (this.OperationMode != (int)OperationModes.Delete && this.OperationMode != (int)OperationModes.View && this.OperationMode != (int)OperationModes.Cancel)
                    {
                        HideMessage();
                        HideToolTipMesssage();
                        SetIntialFocus();

                    }
                    else
                    {
                        if (this.TransactionId == (int)Transactions.NewPurchase)
                        {
                            detailtoHeader();
                        }
                        Showmargin();
                        SetFocusToCell();
                    }
                    try
                    {
                        myGrid.ScrollIntoView(myGrid.Items[CurrentRowIndex], myGrid.Columns[DataProperty.CurrentProperty("ProductName").ColumnPosition]);
                    }
                    catch
                    {

                    }
                }
                else if (e == Key.Down && CurrentRowIndex < myGrid.Items.Count - 1)
                {
                        myGrid.Items.MoveCurrentToNext();
                        CurrentRowIndex++;
                        SetFocusToCell();
                        if (this.TransactionId == (int)Transactions.NewPurchase)
                        {
                            detailtoHeader();
                        }
                        Showmargin();
                        if (RowMode == 4)
                        {
                            showtranspopup();
                        }
                }
                else if (e == Key.Left)
                {
                    // Left is ignored in the first display column. The target cell is looked up at
                    // CurrentColumnIndex - 1 in the current row.
                    if (myGrid.CurrentColumn.DisplayIndex > 0)
                    {
                        DataGridCell prevgridcell = DataGridUtil.GetPreviousCell(myGrid, CurrentRowIndex, CurrentColumnIndex - 1);                        
                        SetFocusToCell(prevgridcell);
                       // Purchase and consignment purchase (23) show the margin of the row.
                       if (TransactionId == (int)Transactions.Purchase || TransactionId == 23)
                             Showmargin();
                        if (RowMode == 4)
                        {
                            showtranspopup();
                        }
                    }
                }
                else if (e == Key.Right)
                {
                    // Right is ignored in the last display column and otherwise mirrors Left with
                    // CurrentColumnIndex + 1.
                    if (myGrid.CurrentColumn.DisplayIndex < myGrid.Columns.Count - 1)
                    {
                        DataGridCell gridcell = DataGridUtil.GetNextCell(myGrid, CurrentRowIndex, CurrentColumnIndex + 1);
                        SetFocusToCell(gridcell);
                         if (TransactionId == (int)Transactions.Purchase || TransactionId == 23)
                                Showmargin();
                        if (RowMode == 4)
                        {
                            showtranspopup();
                        }
                    }
                }

                // The edit-row button state is refreshed after any key that got past the guards
                // above.
                EnableDisableEditRowButton();
            }
        }

        /// <summary>
        /// Puts the grid into entry state on the current row. It hides the edit and delete buttons,
        /// sets GridLoaded, and selects the first editable cell found from column 0 by
        /// DataGridHelper.GetNextEditCell. Any exception, such as no cell being found, is
        /// swallowed.
        /// </summary>
        public void SetIntialFocus()
        {
            try
            {
                this.btnEditRow.Visibility = System.Windows.Visibility.Hidden;
                this.btnDeleteRow.Visibility = System.Windows.Visibility.Hidden;

                GridLoaded = true;
                DataGridCell cell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, 0,DataProperty);
                cell.IsSelected = true;
                bool SetFocus = true;
                // Outside Add mode, a new row is passed to SetFocusEdit with SetFocus false. This
                // flag only affects that path.
                if (OperationMode != (int)OperationModes.Add && RowMode == (int)RowModes.NewRow)
                {
                    SetFocus = false;
                }
                // If the last selected cell is in another column, focus goes through SetFocusEdit.
                // Otherwise the cell's txtItem TextBox is focused, or a TextBlock of that name
                // when there is no TextBox.
                if (CurrentSelectedCell != null && CurrentSelectedCell.Column.DisplayIndex != cell.Column.DisplayIndex)
                {
                    SetFocusEdit(cell, SetFocus);

                }
                else
                {
                    TextBox txt = CommonUtil.FindChild<TextBox>(cell, "txtItem");
                    if (txt != null)
                    {
                            txt.Focus();
                    }
                    else
                    {
                        TextBlock txtblk = CommonUtil.FindChild<TextBlock>(cell, "txtItem");
                        if (txtblk != null)
                        {
                                txtblk.Focus();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Focuses the last selected cell again for editing, with focus requested; does nothing
        /// when no cell has been selected.
        /// </summary>
        public void SetFocusEdit()
        {
            if (CurrentSelectedCell != null)
            {
                SetFocusEdit(CurrentSelectedCell);
            }
        }
        private void SetFocusEdit(DataGridCell cell)
        {
            SetFocusEdit(cell, true);
        }
    }

}
