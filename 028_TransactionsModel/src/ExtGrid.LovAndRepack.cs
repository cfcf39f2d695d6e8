/*
 * Opens a list-of-values picker for the grid's current column and passes the chosen row to
 * SetLovValue. Before it does, CallLov picks which picker to use and which query placeholders to
 * send, based on the transaction id, configuration settings and the row's product type.
 * SetrepackValue turns the current row's quantities and rates into HeaderData values, which are
 * plain numbers and gram or kilogram strings. Showmargin picks a message for the row by
 * transaction id. LoadLastBatchinPurchase finds the product's highest batch id and sends that
 * batch through the same SetLovValue path. Several methods read myGrid.Items[CurrentRowIndex] as a
 * TransactionData, so that index must point at such an item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GarreDor.Common;
namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ExtGrid.xaml
    /// </summary>
    public partial class ExtGrid : UserControl
    {
        /// <summary>
        /// Returns SetLovValue's result. LovOpened is true while this runs and is cleared only on
        /// the normal return path. CurrentColumn changes only which column receives the value;
        /// every lookup above still uses the grid's current column.
        /// </summary>
        private bool CallLov(string defaultsearch, Dictionary<string, string> param, string lovname, string CurrentColumn = "")
        {
            // Here Is the method which opens up the LOv / Advance Filter Window
            LovOpened = true;
            if (string.IsNullOrEmpty(lovname))
            {
                lovname = this.DataProperty.CurrentProperty(this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnLovName;
                // Checks whether Lov is passed Or not If Not then go and get For current column
            }

            string colName = this.DataProperty.CurrentProperty(this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).ColumnName;
            // The cast yields null for a non-TransactionData item, and the Producttype check below
            // reads it without a null test.
            TransactionData selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;

            // The godown filter applies only when every nested condition holds: one of these
            // transactions, Godown billing mode, a BATCH or PRODUCT picker (case-insensitive),
            // user-wise godowns set to "1" and a positive user godown id.
            if (this.TransactionId == 5 || this.TransactionId == 28 || this.TransactionId == 31 || this.TransactionId == 3) 
            {
                if (GlobalVariables.GetConfiguration("BillingMode").Equals("Godown"))
                {
                    if (lovname.ToUpper() == "BATCH" || lovname.ToUpper() == "PRODUCT")
                    {
                        if (GlobalVariables.GetConfiguration("UserwiseGodown").Equals("1"))
                        {
                            if (GlobalVariables.UserGodownID > 0)
                            {
                                if (param == null)
                                {
                                    param = new Dictionary<string, string>();
                                }
                                if (lovname.ToUpper() == "BATCH")
                                {
                                    // Dictionary.Add throws if the caller already supplied this
                                    // key. The later ProductCondition branch adds the same key
                                    // only for transactions 7 and 18, which never reach this
                                    // branch.
                                    param.Add("<<defaultcondition>>", " and Bat_GodownId = " + GlobalVariables.UserGodownID);
                                }
                                else if (lovname.ToUpper() == "PRODUCT")
                                {
                                    // The renamed picker no longer matches the batch names tested
                                    // further down, so a product lookup here never becomes a
                                    // matrix picker.
                                    lovname = "Godownproduct";
                                    param.Add("<<Godown>>", " and Bat_GodownId='" + GlobalVariables.UserGodownID + "' ");
                                    param.Add("<<StockValidate>>", "  ");
                                    param.Add("<<MFRCODE>>", " ");
                                }
                            }
                        }
                    }
                }
            }


            // This overrides any picker name, including one passed in by the caller. It applies
            // only to the ProductName column in RowMode 2, and transaction 18 gets the all-stock
            // variant.
            if (this.TransactionId == 1 || this.TransactionId == 7 || this.TransactionId == 18 || this.TransactionId == 8 || this.TransactionId == 11) //11-PURINVREPLACE
            {
                if (colName == "ProductName" && this.RowMode == 2)
                {
                    if (this.TransactionId == 18)
                    {
                        lovname = "Allstockonlyproduct";
                    }
                    else
                    {
                        lovname = "stockonlyproduct";
                    }
                }
            }

            // For product type 2 with one of the four batch pickers, the original name (in its
            // original case) goes under <<LOVName>>. For example, transaction 2 with "SalesBatch"
            // sends {<<LOVName>>: "SalesBatch"} to "MatrixAllbatch". Transactions in neither id
            // list keep their picker name but still get the entry.
            if (selectedRow.Producttype == 2)
            {
                if(lovname.ToUpper() == "BATCH" || lovname.ToUpper()=="SALESBATCH" || lovname.ToUpper()=="SOLDBATCH" || lovname.ToUpper()== "STOCKONLYBATCH")
                {
                    if (param == null)
                    {
                        param = new Dictionary<string, string>();
                    }
                    param.Add("<<LOVName>>", lovname);
                    if (this.TransactionId == 7 || this.TransactionId == 11 || this.TransactionId == 1 || this.TransactionId == 9 || this.TransactionId ==5)
                    {
                        lovname = "Matrixbatch";
                    }
                    else if(this.TransactionId == 2 || this.TransactionId == 3 || this.TransactionId == 12)
                    {
                        lovname = "MatrixAllbatch";
                    }
                }
            }

            // This tests the grid's current column, not the CurrentColumn argument. It is skipped
            // when the header has no product condition.
            if (this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString() == "ProductName" && !string.IsNullOrEmpty(this.HeaderData.ProductCondition))
            {
                if (this.TransactionId == 7 || this.TransactionId == 18)
                {
                    if (param == null)
                    {
                        param = new Dictionary<string, string>();
                    }
                    param.Add("<<defaultcondition>>", this.HeaderData.ProductCondition);
                }
            }

            DataRowView selectedRowView = ShowLOV(Window.GetWindow(this), 500, 500, lovname, defaultsearch, param);
            // A cancelled or empty pick only shows the column's warning, if one is set. Execution
            // continues, and SetLovValue still receives the null row.
            if (selectedRowView == null)
            {
                var message = this.DataProperty.CurrentProperty(this.myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString()).warningmsg;
                if (!string.IsNullOrEmpty(message))
                {
                    AppMessages.DisplayAlertMessage(message);
                }
            }

            string col = myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString();
            if (!string.IsNullOrEmpty(CurrentColumn))
            {
                col = CurrentColumn;
            }
            // When SetLovValue reports false in RowMode 0 or 1, or after a product change, the
            // typed text in the cell's txtItem box is cleared. Failures while locating the cell
            // are ignored.
            bool blnCPFlag = SetLovValue(selectedRowView, col);
            if (!blnCPFlag)
            {
                if (this.RowMode == 1 || this.RowMode == 0 || BlnproductChanged)
                {
                    try
                    {
                        TextBox textboxPart = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(myGrid.CurrentCell), "txtItem");
                        if (textboxPart != null)
                            textboxPart.Text = "";
                    }
                    catch
                    {
                    }
                }
            }
            LovOpened = false;
            return blnCPFlag;
        }

        /// <summary>
        /// Both sizes are passed through in the (winHeight, winWidth) order of the full overload,
        /// with 20-unit padding and no default focus.
        /// </summary>
        public DataRowView ShowLOV(Window owner, double width, double height, string lovid, string defaultsearch, Dictionary<string, string> param)
        {
            return ShowLOV(owner, height, width, new Thickness(20), lovid, defaultsearch, param, "");
        }

        /// <summary>
        /// The owner window is disabled while the picker exists. The dialog is shown modally only
        /// when the picker found records; otherwise Result is read without showing it. The window
        /// is closed before the owner is re-enabled.
        /// </summary>
        public DataRowView ShowLOV(Window owner, double winHeight, double winWidth, Thickness msgPadding, string lovid, string defaultsearch, Dictionary<string, string> param, string DefaultFoucs)
        {
            LOVWindow LOV = new LOVWindow(lovid, defaultsearch, param, false, DefaultFoucs);
            ParentwindowIsEnable(false, LOV);
            if (!LOV.NoRecord)
            {
                LOV.ShowDialog();
            }
            DataRowView dataRowResult = LOV.Result;
            LOV.Close();
            ParentwindowIsEnable(true, LOV);
            LOV = null;

            return dataRowResult;

        }
        /// <summary>
        /// Any exception, such as an out-of-range row index, is swallowed, so the header may stay
        /// as it was or be partly updated.
        /// </summary>
        private void Showrepackvalue()
        {
            try
            {
                TransactionData selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
                SetrepackValue(selectedRow);
            }
            catch
            {

            }
        }

        /// <summary>
        /// HeaderData.decimalplace is 4 while these values are written and is set back to 2 at the
        /// end. The early return for an empty row skips that reset and leaves it at 4.
        /// </summary>
        private void SetrepackValue(TransactionData selectedRow)
        {
            HeaderData.decimalplace = 4;
            if (selectedRow != null)
            {
                // A row with neither product nor reason code clears the header with "Gms" strings.
                // Unlike the null-row branch, it leaves the three Kg fields unchanged.
                if (selectedRow.ProductCode == 0 && selectedRow.ReasonCode == 0)
                {
                    this.HeaderData.TransportName = "";
                    this.HeaderData.TransportCode = 0;
                    this.HeaderData.DiscountAmount = 0;
                    this.HeaderData.ProfitValue = 0;
                    this.HeaderData.ReturnTenderAmt = 0;
                    this.HeaderData.TotFQty = 0;
                    this.HeaderData.RemainingBalance = 0;
                    this.HeaderData.BankName = "0.00 Gms";
                    this.HeaderData.ChequeNo = "0.00 Gms";
                    this.HeaderData.DCNos = "0.00 Gms";
                    return;
                }
                else
                {
                    this.HeaderData.TransportName = selectedRow.Reason;
                    this.HeaderData.TransportCode = selectedRow.ReasonCode;
                    this.HeaderData.DiscountAmount = selectedRow.PTS;
                    this.HeaderData.ProfitValue = selectedRow.ProfitValue;
                    decimal bal;
                    // In mode 4, ProfitPercent is first set to the summed quantity plus free
                    // quantity from batch_master. The sum covers every batch of the product when
                    // the RefNo column is collapsed, or only batch IsDcItem when it is visible. It
                    // then becomes (stock*PTS + Qty*PTR)/PTS. Example: stock 10, PTS 250, Qty 2,
                    // PTR 500 gives (2500+1000)/250 = 14. If PTS is 0, the division throws and is
                    // caught, so the raw stock sum stays.
                    if (this.RowMode == 4 || this.OperationMode == 4)
                    {
                        try
                        {
                            if (this.myGrid.Columns[this.DataProperty.CurrentProperty("RefNo").ColumnOrder].Visibility == Visibility.Collapsed)
                            selectedRow.ProfitPercent = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("select  sum(bat_qty+Bat_Fqty) from batch_master where bat_prodcode='" + selectedRow.ReasonCode + "'", "0", false).ToString());
                            else
                                selectedRow.ProfitPercent = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("select  sum(bat_qty+Bat_Fqty) from batch_master where bat_prodcode='" + selectedRow.ReasonCode + "' and Bat_BatchId='" + selectedRow.IsDcItem + "'", "0", false).ToString());
                            bal = selectedRow.ProfitPercent * selectedRow.PTS;
                            bal = bal + (CommonUtil.ConvertToDecimal(selectedRow.Qty) * selectedRow.PTR);
                            bal = bal / selectedRow.PTS;
                            selectedRow.ProfitPercent = bal;
                        }
                        catch
                        {
                        }
                    }               
                        // aRemain = (ProfitPercent*PTS − Qty*PTR)/PTS, or 0 when PTS is 0.
                        // Continuing the example: (3500−1000)/250 = 10, which is back to the stock
                        // figure. It is stored both as a string in lessQty and in TotFQty.
                        decimal b = (CommonUtil.ConvertToDecimal(selectedRow.Qty) * selectedRow.PTR);
                        decimal atotalrepack = (selectedRow.ProfitPercent * selectedRow.PTS);
                        decimal aRemain = selectedRow.PTS == 0 ? 0 : ((atotalrepack - b) / selectedRow.PTS);
                        selectedRow.lessQty = aRemain.ToString();
                    this.HeaderData.TotFQty = aRemain;
                    this.HeaderData.ReturnTenderAmt = selectedRow.ProfitPercent;
                    // In the example, 14 − 10 = 4, which equals Qty*PTR/PTS. A negative difference
                    // is clamped to 0.
                    this.HeaderData.RemainingBalance = this.HeaderData.ReturnTenderAmt - this.HeaderData.TotFQty;
                    if (this.HeaderData.RemainingBalance < 0)
                    {
                        this.HeaderData.RemainingBalance = 0;
                    }
                    // Each quantity times PTS gives grams, formatted with the global decimal
                    // format. Example: 14*250 = 3500 gm.
                    this.HeaderData.BankName = CommonUtil.ConvertToDecimal((this.HeaderData.ReturnTenderAmt * selectedRow.PTS).ToString()).ToString(GlobalVariables.GetDecimal);
                    this.HeaderData.ChequeNo = CommonUtil.ConvertToDecimal((this.HeaderData.RemainingBalance * selectedRow.PTS).ToString()).ToString(GlobalVariables.GetDecimal);
                    this.HeaderData.DCNos = CommonUtil.ConvertToDecimal((this.HeaderData.TotFQty * selectedRow.PTS).ToString()).ToString(GlobalVariables.GetDecimal);
                    // Kilograms are grams/1000, rounded to 3 places and padded to at least two
                    // integer digits, so 3500 becomes "03.500 Kg". They are parsed from the bare
                    // numbers before " gm" is appended below.
                    this.HeaderData.Deliveryboy = Math.Round(CommonUtil.ConvertToDecimal(this.HeaderData.BankName) / 1000, 3).ToString("00.000") + " Kg";
                    this.HeaderData.FssaiNo = Math.Round(CommonUtil.ConvertToDecimal(this.HeaderData.ChequeNo) / 1000, 3).ToString("00.000") + " Kg";
                    this.HeaderData.EwayRefNo = Math.Round(CommonUtil.ConvertToDecimal(this.HeaderData.DCNos) / 1000, 3).ToString("00.000") + " Kg";
                    this.HeaderData.BankName = this.HeaderData.BankName + " gm";
                    this.HeaderData.ChequeNo = this.HeaderData.ChequeNo + " gm";
                    this.HeaderData.DCNos = this.HeaderData.DCNos + " gm";
                }
            }
            else
            {
                // A null row clears every header field this method writes, including the Kg
                // strings.
                this.HeaderData.TransportName = "";
                this.HeaderData.TransportCode = 0;
                this.HeaderData.DiscountAmount = 0;
                this.HeaderData.ProfitValue = 0;
                this.HeaderData.ReturnTenderAmt = 0;
                this.HeaderData.TotFQty = 0;
                this.HeaderData.RemainingBalance = 0;
                this.HeaderData.BankName = "0.00 gm";
                this.HeaderData.ChequeNo = "0.00 gm";
                this.HeaderData.DCNos = "0.00 gm";
                this.HeaderData.Deliveryboy = "0.00 Kg";
                this.HeaderData.FssaiNo = "0.00 Kg";
                this.HeaderData.EwayRefNo = "0.00 Kg";
            }
            HeaderData.decimalplace = 2;
        }

        /// <summary>
        /// Does the same work as Showrepackvalue but without its try/catch, so exceptions reach the
        /// caller.
        /// </summary>
        private void detailtoHeader()
        {
            TransactionData selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
            SetrepackValue(selectedRow);
            
        }

        private void Showmargin()
        {

            TransactionData selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
            // Transactions 2 and 23 show the margin. 15, 16, 25 and 27 show the voucher number
            // held in QtyFrmFree. All others show the row's remarks.
            if (this.TransactionId == 2 || this.TransactionId == 23)
            {
                ShowMargin(selectedRow, true);
            }
            else if(this.TransactionId == 15 || this.TransactionId == 16)
            {
                // Reason is placed directly before "Voucher No:" with no separator.
                ShowMessage( selectedRow.Reason + "Voucher No:" + selectedRow.QtyFrmFree);
            }
            else if (this.TransactionId == 25 || this.TransactionId == 27)
            {
                ShowMessage("Voucher No:" + selectedRow.QtyFrmFree);
            }
            else
            {
                // Only an exactly empty string counts as no remarks. In that case both the message
                // and the tooltip are hidden.
                if (selectedRow.Remarks != "")
                {
                    ShowMessage(selectedRow.Remarks);
                }
                else
                {
                    HideMessage();
                    HideToolTipMesssage();
                }
            }
        }
        /// <summary>
        /// Applies only to transactions 2 and 23 with AutoLoadLastBatch set to "1". The product's
        /// highest batch id is then filled in as if it had been picked from the batch picker.
        /// </summary>
        private void LoadLastBatchinPurchase(TransactionData selectedRow)
        {
            if (this.TransactionId == 2 || this.TransactionId == 23)
            {
                if (GlobalVariables.GetConfiguration("AutoLoadLastBatch").Equals("1"))
                {
                    // BatchCode is assigned here even if the batch query below returns no row.
                    selectedRow.BatchCode = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select " + " Top 1 bat_batchid from FN_BatchMaster(0) where bat_prodCode=" + selectedRow.ProductCode + " Order by Bat_batchid desc ", "", false).ToString());

                    List<KeyValuePair> queryparam = new List<KeyValuePair>();
                    queryparam.Add(new KeyValuePair("@lovid", "batch"));
                    // Fetches the stored query text of the "batch" picker, so the auto-loaded row
                    // has the same columns SetLovValue expects from a real pick.
                    DataTable dtBatch = new DatabaseUtil().ExecuteDataSetProcedure("getLovQuery", queryparam, false).Tables[0];
                    if (dtBatch != null && dtBatch.Rows.Count > 0)
                    {
                        // Fills the product placeholder and narrows the query to the chosen batch,
                        // which must also be allowed for sales. The company and default-condition
                        // placeholders are replaced next, the default condition with nothing.
                        string query = "Select " + dtBatch.Rows[0]["Query"].ToString().Replace("<<PRODUCTCODE>>", selectedRow.ProductCode.ToString()) + " and bat_allowsales=1 and bat_batchid=" + selectedRow.BatchCode.ToString() ;
                        query = query.Replace("<<COMPANYCODE>>", GlobalVariables.companyCode.ToString());
                        query = query.Replace("<<defaultcondition>>", "");

                        DataTable dtGetInformation = new DatabaseUtil().ExecuteQuery(query, false);
                        if (dtGetInformation != null && dtGetInformation.Rows.Count > 0)
                        {
                            // The table is freshly loaded and its default view is unsorted, so row
                            // 0's index is 0 and this is the first row's view.
                            DataRowView dr = dtGetInformation.DefaultView[dtGetInformation.Rows.IndexOf(dtGetInformation.Rows[0])];

                            // Uses the same "Batch" column path as a manual pick from the picker.
                            this.SetLovValue(dr, "Batch");
                        }

                    }
                }
            }
        }
    }
}
