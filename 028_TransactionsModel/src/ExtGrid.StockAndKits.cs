/*
 * Prepares grid rows for stock-affecting transactions. It picks a sale batch for a product or a
 * bulk item, builds the component list of an assembled product, and recomputes the increase-rate
 * percentage on purchase lines. Each batch lookup first fetches an SQL template from the
 * getLovQuery procedure. It then replaces the product and company placeholders, appends a
 * bat_allowsales filter and an ordering that puts the batch with the largest quantity plus free
 * quantity first, and usually takes the first row. The kit methods list components through
 * GetProductkitforSales and append Productkit entries to data.Productkit, which later code reads.
 * MovetoNextRowEdit moves editing to a new row.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Generic;
using GarreDor.Common;
using LOVFiltering;
using System.ComponentModel;


namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ExtGrid.xaml
    /// </summary>
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts editing a new row. Only when DoEditDelete(F5, true) returns true does it choose a
        /// start column by transaction type, move the edit cell there, focus it, and show or hide
        /// the delete button. Any exception is logged and the grid stays as DoEditDelete left it.
        /// </summary>
        public void MovetoNextRowEdit()
        {
            try
            {
                // RowMode keeps the value 2 even when DoEditDelete returns false, since nothing
                // below resets it.
                RowMode = 2;
                if (DoEditDelete(System.Windows.Input.Key.F5, true))
                {
                    int iColumn = 0;
                    // SaleExchange and transaction ids 27, 16 and 15 start on AccountName. The
                    // branches are tested in order, so the first match wins, and any type not
                    // listed falls to ProductName.
                    if (TransactionId == (int)TransactionType.SaleExchange || TransactionId == 27 || TransactionId == 16 || TransactionId == 15)
                    {
                        iColumn = DataProperty.CurrentProperty("AccountName").ColumnPosition;
                    }
                    else if (TransactionId == (int)TransactionType.prodrt || TransactionId == (int)TransactionType.PRNorm || TransactionId == (int)TransactionType.Product_Assemble)
                    {
                        iColumn = DataProperty.CurrentProperty("Qty").ColumnPosition;
                    }
                    else if (TransactionId == (int)TransactionType.Conversion || TransactionId == (int)TransactionType.Barcode_Conversion)
                    {
                        iColumn = DataProperty.CurrentProperty("MFR").ColumnPosition;
                    }
                    else { iColumn = DataProperty.CurrentProperty("ProductName").ColumnPosition; }
                    // The column found above is passed with the current row index and
                    // DataProperty, so the edit cell search starts from that column in the current
                    // row.
                    Microsoft.Windows.Controls.DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, iColumn, DataProperty, false);
                    SetFocusEdit();
                    // The delete button is shown only when the row's Removable is 1; any other
                    // value hides it. If the item is not a TransactionData, the cast yields null,
                    // the exception goes to the catch, and the button is left as it was.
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
            catch (Exception ex) { CommonUtil.WriteErrorLog(ex); }
        }

        /// <summary>
        /// Returns true only when a batch was found and SetLovValue left a nonzero BatchCode on the
        /// line. Nothing is looked up unless negative stock is allowed by configuration, by product
        /// type 3 or by the line's own flag. Otherwise it returns false without a message.
        /// </summary>
        public bool NegativeStock(TransactionData data)
        { bool bRet = false;
            try
            {
                // The same three-way permission test appears in BulkItemBatchGet and
                // GetProductKit. A change here usually belongs there too.
                if (GlobalVariables.GetConfiguration("AllowNegativeStock").Equals("1") || data.Producttype == 3 || data.AllowNegativeStock)
                {
                    List<KeyValuePair> parameters = new List<KeyValuePair>();
                    parameters.Add(new KeyValuePair("@lovid", "batch"));
                    DataTable dtLOV = new DatabaseUtil().ExecuteDataSetProcedure("getLovQuery", parameters, false).Tables[0];
                    if ((dtLOV != null) && (dtLOV.Rows.Count > 0))
                    {
                        // The template gets the line's product code, and only sale-allowed batches
                        // are kept. Ordering by bat_qty+bat_Fqty descending, then batch id
                        // descending, makes row 0 the fullest batch. For example, batch 3 holding
                        // 10+0 comes before batch 7 holding 5+1, and on a tie the higher batch id
                        // wins.
                        string strQuery = "Select " + dtLOV.Rows[0]["Query"].ToString().Replace("<<PRODUCTCODE>>", data.ProductCode.ToString()) + " and bat_allowsales=1 Order by bat_qty+bat_Fqty desc,bat_batchid desc ";
                        int comCode = data.CompanyCode;
                        // A line without its own company code (0) uses the global company code.
                        if (comCode == 0)
                        { comCode = GlobalVariables.companyCode; }
                        strQuery = strQuery.Replace("<<COMPANYCODE>>", comCode.ToString());
                        // The default-condition placeholder is removed, so the template's optional
                        // extra filter adds nothing here.
                        strQuery = strQuery.Replace("<<defaultcondition>>", "");
                        DataTable dtTable1 = new DatabaseUtil().ExecuteQuery(strQuery, false);
                        if ((dtTable1 != null) && (dtTable1.Rows.Count > 0))
                        {
                            // The line's rate is captured before SetLovValue fills the line from
                            // the batch row, so it can be restored below.
                            decimal rate = data.Rate;
                            // IndexOf(Rows[0]) is 0, so this wraps the first, fullest row as a
                            // DataRowView, which is the form SetLovValue takes.
                            DataRowView drpItemRelToEnq = dtTable1.DefaultView[dtTable1.Rows.IndexOf(dtTable1.Rows[0])];
                            SetLovValue(drpItemRelToEnq, "Batch", data);
                            // The rate saved above is put back only when the screen is not
                            // automatic and AllowRatechangeinnewline is "1". Otherwise the line
                            // keeps whatever rate SetLovValue assigned.
                            if (!AutoScreen && GlobalVariables.GetConfiguration("AllowRatechangeinnewline").Equals("1"))
                            {
                                data.Rate = rate;
                            }
                            // A batch row that leaves BatchCode at 0 counts as not found. The
                            // method shows an alert and returns false.
                            if (data.BatchCode == 0)
                            {
                                AppMessages.DisplayAlertMessage("Stock Details Not Found (Batch id zero Data Not Found).");
                            }
                            else
                            { bRet = true; }
                            
                        }
                    }
                    else
                    {
                        // This alert fires only when the template itself is missing. An empty
                        // batch result falls through silently with false.
                        AppMessages.DisplayAlertMessage("Stock Details Not Found (Batch Data Not Found).");
                    }
                }
            }
            catch (Exception ex) { CommonUtil.WriteErrorLog(ex); }
            return bRet;
        }

        /// <summary>
        /// Chooses a batch for the line's bulk item and stores its id in Bulkbatchid. It returns
        /// true only for a nonzero id. A BulkItemCode of 0 or less does nothing and returns false.
        /// </summary>
        public bool BulkItemBatchGet(TransactionData data)
        { bool bRet = false;
            try
            {
                if (data.BulkItemCode > 0)
                {
                    List<KeyValuePair> parameters = new List<KeyValuePair>();
                    // When negative stock is permitted, the broader "batch" template is used;
                    // otherwise the "StockonlyBatch" template is used. This is the only difference
                    // from the lookup in NegativeStock.
                    if (GlobalVariables.GetConfiguration("AllowNegativeStock").Equals("1") || data.Producttype == 3 || data.AllowNegativeStock)
                    {
                        parameters.Add(new KeyValuePair("@lovid", "batch"));
                    }
                    else
                    {
                        parameters.Add(new KeyValuePair("@lovid", "StockonlyBatch"));
                    }
                    DataTable dtLOV = new DatabaseUtil().ExecuteDataSetProcedure("getLovQuery", parameters, false).Tables[0];
                    if ((dtLOV != null) && (dtLOV.Rows.Count > 0))
                    {
                        string strQuery = "Select " + dtLOV.Rows[0]["Query"].ToString().Replace("<<PRODUCTCODE>>", data.BulkItemCode.ToString()) + " and bat_allowsales=1 Order by bat_qty+bat_Fqty desc,bat_batchid desc ";
                        // Unlike NegativeStock, the bulk lookup always uses the global company
                        // code and ignores the line's CompanyCode.
                        strQuery = strQuery.Replace("<<COMPANYCODE>>", GlobalVariables.companyCode.ToString());
                        strQuery = strQuery.Replace("<<defaultcondition>>", "");
                        DataTable dtTable1 = new DatabaseUtil().ExecuteQuery(strQuery, false);
                        if ((dtTable1 != null) && (dtTable1.Rows.Count > 0))
                        {
                            DataRowView drpItemRelToEnq = dtTable1.DefaultView[dtTable1.Rows.IndexOf(dtTable1.Rows[0])];
                            // int.Parse throws on a null or non-numeric bat_batchid. The catch
                            // logs the exception and the method returns false.
                            data.Bulkbatchid = int.Parse(drpItemRelToEnq["bat_batchid"].ToString());
                            if (data.Bulkbatchid == 0)
                            {
                                AppMessages.DisplayAlertMessage("Stock Details Not Found (Batch id zero Data Not Found).");
                            }
                            else
                            { bRet = true; }
                        }
                    }
                    else
                    {
                        AppMessages.DisplayAlertMessage("Stock Details Not Found (Batch Data Not Found).");
                    }
                }
            }
            catch (Exception ex) { CommonUtil.WriteErrorLog(ex); }
            return bRet;
        }

        /// <summary>
        /// Builds kit entries for an assembled product (IsassembleProd 1) without checking stock,
        /// using the "batch" template. It returns true when the product is not assembled or has no
        /// components. New entries are appended to whatever data.Productkit already holds, and the
        /// method returns false on the first stock-affecting component that has no batch.
        /// </summary>
        public bool GetProdRtnKit(TransactionData data)
        {
            bool bRet = true;
            string strLOVQuery = "";
            // strbatchids stays empty here, so the batch query matches GetProductKit's query with
            // no previous batches added back.
            string strbatchids = "";
            try
            {
                if (data.IsassembleProd == 1)
                {
                    List<KeyValuePair> parameters = new List<KeyValuePair>();
                    parameters.Add(new KeyValuePair("@lovid", "batch"));
                    DataTable dtLOV = new DatabaseUtil().ExecuteDataSetProcedure("getLovQuery", parameters, false).Tables[0];
                    if ((dtLOV != null) && (dtLOV.Rows.Count > 0))
                    {
                        strLOVQuery = dtLOV.Rows[0]["Query"].ToString(); ;
                    }
                    List<KeyValuePair> parameters1 = new List<KeyValuePair>();
                    parameters1.Add(new KeyValuePair("@Prodcode", data.ProductCode));
                    DataTable dtTableKit = new DatabaseUtil().ExecuteDataSetProcedure("GetProductkitforSales", parameters1, false).Tables[0];
                    if ((dtTableKit != null) && (dtTableKit.Rows.Count > 0))
                    {

                        foreach (DataRow drItem in dtTableKit.Rows)
                        {
                            // Only components whose ReasonCode is "1" move stock and need a batch.
                            // All others become placeholder entries with StkAffect 0, zero
                            // quantities and batch 0.
                            if (drItem["ReasonCode"].ToString() == "1")
                            {
                                string strQuery = "Select isnull(bat_qty,0) StkQty,isnull(bat_fqty,0) StkFree, " + strLOVQuery.Replace("<<PRODUCTCODE>>", drItem["ProductCode"].ToString()) + " and bat_allowsales=1 " + strbatchids + " Order by bat_qty+bat_fqty desc,bat_batchid desc ";
                                strQuery = strQuery.Replace("<<COMPANYCODE>>", GlobalVariables.companyCode.ToString());
                                strQuery = strQuery.Replace("<<defaultcondition>>", "");
                                DataTable dtTable1 = new DatabaseUtil().ExecuteQuery(strQuery, false);
                                if ((dtTable1 != null) && (dtTable1.Rows.Count > 0))
                                {

                                    Productkit objproductkit = new Productkit();
                                    objproductkit.CompanyCode = GlobalVariables.companyCode;
                                    objproductkit.TranYear = GlobalVariables.TranYear;
                                    objproductkit.ProductCode = data.ProductCode;
                                    objproductkit.Seqno = data.Seqno;
                                    objproductkit.Sno = data.Sno;
                                    objproductkit.StkAffect = 1;
                                    objproductkit.KitCode = CommonUtil.ConvertToInt(drItem["ProductCode"].ToString());
                                    // Component quantities scale with the line: the component's
                                    // Qty times the line's Qty, and the same times Free. For
                                    // example, component Qty 2 with line Qty 3 and Free 1 gives
                                    // kitQty "6" and kitFree "2".
                                    objproductkit.kitQty = ((CommonUtil.ConvertToDecimal(drItem["Qty"].ToString())) * (CommonUtil.ConvertToDecimal(data.Qty))).ToString();
                                    objproductkit.kitFree = ((CommonUtil.ConvertToDecimal(drItem["Qty"].ToString())) * (CommonUtil.ConvertToDecimal(data.Free))).ToString();
                                    // A component flagged Iskit "1" draws from its own fullest
                                    // batch. Any other component reuses the line's BatchCode, so
                                    // the batch query then serves only as an existence check.
                                    if (drItem["Iskit"].ToString() == "1")
                                    {
                                        objproductkit.kitBatchid = CommonUtil.ConvertToInt(dtTable1.Rows[0]["bat_batchid"].ToString());
                                    }
                                    else
                                    {
                                        objproductkit.kitBatchid = data.BatchCode;
                                    }
                                    data.Productkit.Add(objproductkit);
                                }
                                else
                                {
                                    AppMessages.DisplayAlertMessage("Stock Details Not Found (Batch Data Not Found).");
                                    // Returning here keeps the entries already appended for
                                    // earlier components in data.Productkit.
                                    return false;
                                }
                            }
                            else
                            {
                                Productkit objproductkit = new Productkit();
                                objproductkit.CompanyCode = GlobalVariables.companyCode;
                                objproductkit.TranYear = GlobalVariables.TranYear;
                                objproductkit.ProductCode = data.ProductCode;
                                objproductkit.Seqno = data.Seqno;
                                objproductkit.Sno = data.Sno;
                                objproductkit.StkAffect = 0;
                                objproductkit.KitCode = CommonUtil.ConvertToInt(drItem["ProductCode"].ToString());
                                objproductkit.kitQty = "0";
                                objproductkit.kitFree = "0";
                                objproductkit.kitBatchid = 0;
                                data.Productkit.Add(objproductkit);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged twice around the warning dialog. Entries appended before
                // the failure remain in data.Productkit.
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
                return false;
            }
            return bRet;
        }

        /// <summary>
        /// Rebuilds data.Productkit for an assembled product, and unlike GetProdRtnKit it checks
        /// stock. Quantities held by the previous list are credited back to their batches first, so
        /// a line being edited can reuse its own stock. Kit components are then spread over batches
        /// from fullest to emptiest.
        /// </summary>
        public bool GetProductKit(TransactionData data)
        {
            bool bRet = true;
            string strLOVQuery = "";
            string strbatchids = "";
            try
            {
                if (data.IsassembleProd == 1)
                {
                    List<KeyValuePair> parameters = new List<KeyValuePair>();
                    // The template choice follows the same permission rule as BulkItemBatchGet.
                    // "StockonlyBatch" applies only when negative stock is not allowed.
                    if (GlobalVariables.GetConfiguration("AllowNegativeStock").Equals("1") || data.Producttype == 3 || data.AllowNegativeStock)
                    {
                        parameters.Add(new KeyValuePair("@lovid", "batch"));
                    }
                    else
                    {
                        parameters.Add(new KeyValuePair("@lovid", "StockonlyBatch"));
                    }
                    DataTable dtLOV = new DatabaseUtil().ExecuteDataSetProcedure("getLovQuery", parameters, false).Tables[0];
                    if ((dtLOV != null) && (dtLOV.Rows.Count > 0))
                    {
                        strLOVQuery = dtLOV.Rows[0]["Query"].ToString(); ;
                    }
                    List<Productkit> lstColled = new List<Productkit>();
                    // The old list is kept in lstColled and data.Productkit is replaced by an
                    // empty list. Every exit below leaves data.Productkit holding only what this
                    // call has built so far.
                    lstColled = data.Productkit;
                    data.Productkit = new List<Productkit>();
                    List<KeyValuePair> parameters1 = new List<KeyValuePair>();
                    parameters1.Add(new KeyValuePair("@Prodcode", data.ProductCode));
                    DataTable dtTableKit = new DatabaseUtil().ExecuteDataSetProcedure("GetProductkitforSales", parameters1, false).Tables[0];
                    if ((dtTableKit != null) && (dtTableKit.Rows.Count > 0))
                    {

                        foreach (DataRow drItem in dtTableKit.Rows)
                        {
                            if (drItem["ReasonCode"].ToString() == "1")
                            {
                                strbatchids = "";
                                string sexqty = "";
                                // The batch ids the previous list used for this component are
                                // gathered, newest first. For example, earlier entries on batches
                                // 12 then 15 give "15,12,", which is trimmed to "15,12".
                                if (lstColled.Count > 0)
                                {
                                    foreach (var pr in lstColled)
                                    {
                                        if (pr.KitCode.ToString() == drItem["ProductCode"].ToString())
                                        {
                                            sexqty = pr.kitBatchid + "," + sexqty;
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(sexqty))
                                    {
                                        // The appended OR clause widens the template's conditions,
                                        // so batches already booked by this line come back even
                                        // when the template would otherwise leave them out.
                                        strbatchids = " or  (Bat_BatchId  in (" + sexqty.TrimEnd(',') + "))";
                                    }
                                }
                                string strQuery = "Select isnull(bat_qty,0) StkQty,isnull(bat_fqty,0) StkFree, " + strLOVQuery.Replace("<<PRODUCTCODE>>", drItem["ProductCode"].ToString()) + " and bat_allowsales=1 " + strbatchids + " Order by bat_qty+bat_fqty desc,bat_batchid desc ";
                                strQuery = strQuery.Replace("<<COMPANYCODE>>", GlobalVariables.companyCode.ToString());
                                strQuery = strQuery.Replace("<<defaultcondition>>", "");
                                DataTable dtTable1 = new DatabaseUtil().ExecuteQuery(strQuery, false);
                                // Each previous entry for this component adds its kitQty and
                                // kitFree onto the matching batch row, but only in this in-memory
                                // table. For example, batch 12 showing StkQty 4 with a previous
                                // kitQty 6 becomes 10 before allocation.
                                if (lstColled.Count > 0)
                                {
                                    foreach (Productkit objkit in lstColled)
                                    {
                                        if (objkit.KitCode.ToString() == drItem["ProductCode"].ToString())
                                        {
                                            DataRow[] drows = dtTable1.Select("bat_batchid= '" + objkit.kitBatchid.ToString() + "'");
                                            drows[0]["StkQty"] = CommonUtil.ConvertToDecimal(drows[0]["StkQty"].ToString()) + CommonUtil.ConvertToDecimal(objkit.kitQty);
                                            drows[0]["StkFree"] = CommonUtil.ConvertToDecimal(drows[0]["StkFree"].ToString()) + CommonUtil.ConvertToDecimal(objkit.kitFree);
                                        }
                                    }
                                }
                                if ((dtTable1 != null) && (dtTable1.Rows.Count > 0))
                                {
                                    // When negative stock is permitted, one entry per component is
                                    // built exactly as in GetProdRtnKit, with no stock comparison.
                                    if (GlobalVariables.GetConfiguration("AllowNegativeStock").Equals("1") || data.Producttype == 3 || data.AllowNegativeStock)
                                    {
                                        Productkit objproductkit = new Productkit();
                                        objproductkit.CompanyCode = GlobalVariables.companyCode;
                                        objproductkit.TranYear = GlobalVariables.TranYear;
                                        objproductkit.ProductCode = data.ProductCode;
                                        objproductkit.Seqno = data.Seqno;
                                        objproductkit.Sno = data.Sno;
                                        objproductkit.StkAffect = 1;
                                        objproductkit.KitCode = CommonUtil.ConvertToInt(drItem["ProductCode"].ToString());
                                        objproductkit.kitQty = ((CommonUtil.ConvertToDecimal(drItem["Qty"].ToString())) * (CommonUtil.ConvertToDecimal(data.Qty))).ToString();
                                        objproductkit.kitFree = ((CommonUtil.ConvertToDecimal(drItem["Qty"].ToString())) * (CommonUtil.ConvertToDecimal(data.Free))).ToString();
                                        if (drItem["Iskit"].ToString() == "1")
                                        {
                                            objproductkit.kitBatchid = CommonUtil.ConvertToInt(dtTable1.Rows[0]["bat_batchid"].ToString());
                                        }
                                        else
                                        {
                                            objproductkit.kitBatchid = data.BatchCode;
                                        }
                                        data.Productkit.Add(objproductkit);
                                    }
                                    else
                                    {
                                        // Only Iskit "1" components are split across batches.
                                        // Other components take the line's batch unchecked, in the
                                        // else branch below.
                                        if (drItem["Iskit"].ToString() == "1")
                                        {
                                            decimal ItemQty, ItemFree, netItemQty;

                                            ItemQty = ((CommonUtil.ConvertToDecimal(drItem["Qty"].ToString())) * (CommonUtil.ConvertToDecimal(data.Qty)));
                                            ItemFree = ((CommonUtil.ConvertToDecimal(drItem["Qty"].ToString())) * (CommonUtil.ConvertToDecimal(data.Free)));
                                            netItemQty = ItemQty + ItemFree;
                                            // Compute sums StkQty and StkFree over every returned
                                            // row, credits included. A null result converts
                                            // through ConvertToDecimal.
                                            decimal totStock = CommonUtil.ConvertToDecimal(dtTable1.Compute("Sum([StkQty])", "").ToString());
                                            decimal totfree = CommonUtil.ConvertToDecimal(dtTable1.Compute("Sum([StkFree])", "").ToString());
                                            // Paid and free stock are pooled against paid plus
                                            // free demand. A shortfall returns false, and the
                                            // alert is suppressed on automatic screens.
                                            if (totStock + totfree < (ItemQty + ItemFree))
                                            {
                                                if (!AutoScreen)
                                                {
                                                    AppMessages.DisplayAlertMessage("Stock Not Available");
                                                }
                                                return false;
                                            }
                                            else
                                            {
                                                // Walks the batches fullest first, filling the free
                                                // quantity before the paid one. For example, with
                                                // need 6 paid and 2 free and batches of 5 and 4, the
                                                // first batch books 2 free and 3 paid. The second
                                                // batch is larger than the remaining 3, so it books
                                                // 3 paid and 0 free.
                                                foreach (DataRow dr in dtTable1.Rows)
                                                {
                                                    // The loop stops once the need reaches zero, so no
                                                    // empty entry is added for leftover batches.
                                                    if (netItemQty == 0)
                                                        break;
                                                    Productkit objproductkit = new Productkit();
                                                    objproductkit.CompanyCode = GlobalVariables.companyCode;
                                                    objproductkit.TranYear = GlobalVariables.TranYear;
                                                    objproductkit.ProductCode = data.ProductCode;
                                                    objproductkit.Seqno = data.Seqno;
                                                    objproductkit.Sno = data.Sno;
                                                    objproductkit.StkAffect = 1;
                                                    objproductkit.KitCode = CommonUtil.ConvertToInt(drItem["ProductCode"].ToString());
                                                    // A batch that fits within the remaining need is
                                                    // used whole. If it also fits within the remaining
                                                    // free quantity, all of it is booked as free.
                                                    if (CommonUtil.ConvertToDecimal(dr["StkQty"].ToString()) + CommonUtil.ConvertToDecimal(dr["StkFree"].ToString()) <= ((netItemQty)))
                                                    {
                                                        if (CommonUtil.ConvertToDecimal(dr["StkQty"].ToString()) + CommonUtil.ConvertToDecimal(dr["StkFree"].ToString()) <= ItemFree)
                                                        {
                                                            // Quantities are formatted with at most four
                                                            // decimals and no trailing zeros. For example,
                                                            // 2.5000 becomes "2.5".
                                                            objproductkit.kitFree = (CommonUtil.ConvertToDecimal(dr["StkQty"].ToString()) + CommonUtil.ConvertToDecimal(dr["StkFree"].ToString())).ToString("0.####"); ;
                                                            objproductkit.kitQty = "0";
                                                            netItemQty = netItemQty - (CommonUtil.ConvertToDecimal(dr["StkQty"].ToString()) + CommonUtil.ConvertToDecimal(dr["StkFree"].ToString()));
                                                            ItemFree = ItemFree - (CommonUtil.ConvertToDecimal(dr["StkQty"].ToString()) + CommonUtil.ConvertToDecimal(dr["StkFree"].ToString()));

                                                        }
                                                        else
                                                        {
                                                            // This batch covers the rest of the free quantity,
                                                            // so the remainder of the batch is booked as paid
                                                            // and the free need drops to zero.
                                                            objproductkit.kitFree = ItemFree.ToString("0.####");
                                                            objproductkit.kitQty = ((CommonUtil.ConvertToDecimal(dr["StkQty"].ToString()) + CommonUtil.ConvertToDecimal(dr["StkFree"].ToString())) - ItemFree).ToString("0.####");
                                                            netItemQty = netItemQty - (CommonUtil.ConvertToDecimal(dr["StkQty"].ToString()) + CommonUtil.ConvertToDecimal(dr["StkFree"].ToString()));
                                                            ItemFree = 0;
                                                        }
                                                    }
                                                    else if (CommonUtil.ConvertToDecimal(dr["StkQty"].ToString()) + CommonUtil.ConvertToDecimal(dr["StkFree"].ToString()) > ((netItemQty)))
                                                    {
                                                        // A batch larger than the remaining need supplies
                                                        // exactly that need, split into its paid and free
                                                        // parts, and every counter is zeroed so the next
                                                        // pass breaks.
                                                        objproductkit.kitQty = (netItemQty - ItemFree).ToString("0.####");
                                                        objproductkit.kitFree = ItemFree.ToString("0.####");
                                                        netItemQty = 0;
                                                        ItemFree = 0;
                                                        ItemQty = 0;
                                                    }

                                                    // Each entry records the batch it drew from, which
                                                    // the next rebuild reads back through lstColled to
                                                    // restore stock.
                                                    objproductkit.kitBatchid = CommonUtil.ConvertToInt(dr["bat_batchid"].ToString());

                                                    data.Productkit.Add(objproductkit);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Components not flagged Iskit "1" take the full
                                            // scaled quantities on the line's own batch, with no
                                            // stock comparison.
                                            Productkit objproductkit = new Productkit();
                                            objproductkit.CompanyCode = GlobalVariables.companyCode;
                                            objproductkit.TranYear = GlobalVariables.TranYear;
                                            objproductkit.ProductCode = data.ProductCode;
                                            objproductkit.Seqno = data.Seqno;
                                            objproductkit.Sno = data.Sno;
                                            objproductkit.StkAffect = 1;
                                            objproductkit.KitCode = CommonUtil.ConvertToInt(drItem["ProductCode"].ToString());
                                            objproductkit.kitQty = ((CommonUtil.ConvertToDecimal(drItem["Qty"].ToString())) * (CommonUtil.ConvertToDecimal(data.Qty))).ToString();
                                            objproductkit.kitFree = ((CommonUtil.ConvertToDecimal(drItem["Qty"].ToString())) * (CommonUtil.ConvertToDecimal(data.Free))).ToString();
                                            objproductkit.kitBatchid = data.BatchCode;
                                            data.Productkit.Add(objproductkit);
                                        }
                                    }
                                }
                                else
                                {
                                    // No sale-allowed batch for a stock-affecting component aborts
                                    // the rebuild. The previous list is not restored.
                                    AppMessages.DisplayAlertMessage("Stock Details Not Found (Batch Data Not Found).");
                                    return false;
                                }
                            }
                            else
                            {
                                // Components whose ReasonCode is not "1" get a zero, stock-neutral
                                // placeholder, as in GetProdRtnKit.
                                Productkit objproductkit = new Productkit();
                                objproductkit.CompanyCode = GlobalVariables.companyCode;
                                objproductkit.TranYear = GlobalVariables.TranYear;
                                objproductkit.ProductCode = data.ProductCode;
                                objproductkit.Seqno = data.Seqno;
                                objproductkit.Sno = data.Sno;
                                objproductkit.StkAffect = 0;
                                objproductkit.KitCode = CommonUtil.ConvertToInt(drItem["ProductCode"].ToString());
                                objproductkit.kitQty = "0";
                                objproductkit.kitFree = "0";
                                objproductkit.kitBatchid = 0;
                                data.Productkit.Add(objproductkit);
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // The exception is logged twice around the warning dialog. data.Productkit holds
                // only the entries built before the failure.
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
                return false;
            }
            return bRet;
        }

        /// <summary>
        /// Recomputes IncreaseRatePerc on purchase and purchase-return lines. It needs a
        /// non-automatic screen, the ReCalcincRatePerc setting "1", and an IncreaseRatePerc column
        /// that exists with a nonzero width. Any exception, such as a RateType that is still null,
        /// is swallowed and leaves the percentage unchanged.
        /// </summary>
        private void IncreaseRateRecalc(TransactionData data)
        {
            try
            {
                if (TransactionId == (int)TransactionType.Purchase || TransactionId == (int)TransactionType.PurchaseReturn)
                {
                    if (!AutoScreen && GlobalVariables.GetConfiguration("ReCalcincRatePerc").Equals("1"))
                    {
                        if ((DataProperty.CurrentProperty("IncreaseRatePerc")) != null && (DataProperty.CurrentProperty("IncreaseRatePerc").ColumnWidth != 0))
                        {
                            // The rate basis comes from the line's RateType first, then the
                            // header's PurBillarea, then the IncRatePercDefault setting. The first
                            // non-empty one is used.
                            string RateType = data.RateType;
                            if (string.IsNullOrEmpty(RateType))
                            {
                                RateType = HeaderData.PurBillarea;
                            }
                            if (string.IsNullOrEmpty(RateType))
                            {
                                RateType = GlobalVariables.GetConfiguration("IncRatePercDefault");
                            }
                            // The base rate is taken per base unit, and a BaseUnit of 0 or less
                            // counts as 1. For example, "PUR" with PRate 120 and BaseUnit 12 gives
                            // CostRate 10.
                            int BaseUnit = data.BaseUnit > 0 ? data.BaseUnit : 1;
                            decimal CostRate;
                            if (RateType.Equals("COST")) { CostRate = data.CostRate / BaseUnit; }
                            else if (RateType.Equals("PUR")) { CostRate = data.PRate / BaseUnit; }
                            else if (RateType.Equals("MRP"))
                            {
                                // "MRP" falls back to the sale rate when MRPRate is not positive.
                                // Any unrecognised basis also uses SRate.
                                if (data.MRPRate > 0) { CostRate = data.MRPRate / BaseUnit; }
                                else { CostRate = data.SRate / BaseUnit; }
                            }
                            else { CostRate = data.SRate / BaseUnit; }
                            decimal taxrate = data.Rate;
                            // With AutoFreeRateCalc "1" and a positive free quantity, the line
                            // rate is replaced by GetFormultoValue(data, 13) before the
                            // comparison.
                            if (GlobalVariables.GetConfiguration("AutoFreeRateCalc").Equals("1") && CommonUtil.ConvertToDecimal(data.Free) > 0)
                            {
                                if (TransactionId == (int)TransactionType.Purchase || TransactionId == (int)TransactionType.PurchaseReturn || TransactionId == (int)TransactionType.Expenses)
                                {
                                    taxrate = CommonUtil.ConvertToDecimal(CommonUtil.GetFormultoValue(data, 13));
                                }
                            }
                            // The percentage comes from the database function
                            // Fn_GetSaleRatetoIncPer, called with the chosen rate and the per-unit
                            // base rate. Both values are formatted straight into the SQL text.
                            decimal incPerc = CommonUtil.ConvertToDecimal((new DatabaseUtil().GetValue("Select dbo.Fn_GetSaleRatetoIncPer(" + taxrate + "," + CostRate + ")", "-2", false)).ToString());
                            // A negative result leaves IncreaseRatePerc unchanged.
                            if (incPerc >= 0)
                            {
                                // The value is rounded to four decimals through formatting. For
                                // example, 12.345678 is stored as 12.3457.
                                data.IncreaseRatePerc = CommonUtil.ConvertToDecimal(incPerc.ToString("0.0000"));
                            }
                        }
                    }
                }
            }
            catch { }
        }
    }
}
