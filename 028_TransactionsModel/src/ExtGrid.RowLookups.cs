/*
 * Fills in and checks values on a single transaction row of the grid control, mostly by reading
 * configuration and database tables. Each method works on the current TransactionId, and several
 * also read HeaderData or RowMode, so callers must set those before calling. The results are
 * written straight onto the TransactionData row passed in, such as offer details, the default
 * godown, unit-scaled rates and tax codes. Sales-return entry either opens a bill picker dialog or
 * takes a supplied table, and both paths go through SalesToSR. Where a check fails, an alert is
 * shown and false is returned rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using GarreDor.Common;
using System.Windows.Controls.Primitives;
using System.Data.SqlClient;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ExtGrid.xaml
    /// </summary>
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        public void ShowAddtionalData(TransactionData TranData)
        {
            try
            {
                // The whole lookup is turned off by the ShowAddtionDetail flag, which leaves the
                // row's offer fields as they are.
                if (ShowAddtionDetail == false) { return; }
                DataSet Getdata = new DataSet();
                // The row is packed into a table and passed as the @detailinfo procedure
                // parameter.
                DataTable Dtdetailinfo = TranData.CreateDataTable(TransactionId);
                {
                    List<KeyValuePair> profilterEq = new List<KeyValuePair>();
                    profilterEq.Add(new KeyValuePair("@detailinfo", Dtdetailinfo));
                    // Only transaction ids 1, 7, 8 and 18 use the sales procedure, and only 2 uses
                    // the purchase one. For any other id Getdata stays an empty DataSet with no
                    // tables, so the check below skips it.
                    if (TransactionId == 1 || TransactionId == 8 || TransactionId == 7 || TransactionId ==18)
                    {
                        Getdata = new DatabaseUtil().ExecuteRtnProcedure("GetSalesBatchAddData", null, profilterEq); ;
                    }
                    else if (TransactionId == 2)
                    {

                        Getdata = new DatabaseUtil().ExecuteRtnProcedure("GetPurcahseBatchAddData", null, profilterEq); ;
                    }
                    //Display and set Addation Info
                    if (Getdata != null && Getdata.Tables.Count == 1 && Getdata.Tables[0].Rows.Count > 0)
                    {
                        // Only the first result row is read. The test above requires exactly one
                        // result table with at least one row.
                        TranData.PurOfferName = Getdata.Tables[0].Rows[0]["PurOfferName"].ToString();
                        TranData.OfferNetRate = Getdata.Tables[0].Rows[0]["OfferNetRate"].ToString();
                        // OfferName is read only when the procedure returns that column, so its
                        // result may leave it out.
                        if (Getdata.Tables[0].Columns.Contains("OfferName") == true)
                        {
                            TranData.OfferName = Getdata.Tables[0].Rows[0]["OfferName"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors become a warning message and a log entry, so the caller always continues.
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }
        }
        public void SetPurcahsegodown(TransactionData TranData)
        {
            try
            {
                // With user-wise godowns switched on, a user who has a godown assigned keeps it,
                // and the purchase default is not applied.
                if (GlobalVariables.GetConfiguration("UserwiseGodown").Equals("1") && GlobalVariables.UserGodownID > 0) { return; }
                // Only row modes 0 and 1 get the default. Other modes keep the godown already on
                // the row.
                if (RowMode == 1 || RowMode == 0)
                {
                    if (TransactionId == 2 || TransactionId == 23 || TransactionId == 12)
                    {
                        // Godowns with company id 0 count as well as the current company's. If
                        // more than one is marked as the default purchase godown, the first row
                        // returned wins.
                        DataTable Dt = new DatabaseUtil().ExecuteQuery("Select Godown_Code,Godown_Name from godown_master where Godown_CompanyID in (0,"
                                      + GlobalVariables.companyCode + ")   and  Godown_IsDefaultPur=1", false);
                        if (Dt != null && Dt.Rows.Count > 0)
                        {
                            TranData.GodownCode = CommonUtil.ConvertToInt(Dt.Rows[0]["Godown_Code"].ToString());
                            TranData.Godown = Dt.Rows[0]["Godown_Name"].ToString();

                        }
                    }


                }
            }
            catch (Exception ex)
            {
                AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
                CommonUtil.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Nothing is caught in this method, so database errors reach the caller.
        /// </summary>
        public void SetMultiUnitRate(TransactionData TranData)
        {
            if (GlobalVariables.GetConfiguration("AllowMultiUnit").Equals("1"))
            {
                // A UnitBaseUnit of 0 leaves the row's rates untouched, because every rate below
                // would be multiplied by it.
                if (TranData.UnitBaseUnit != 0)
                {
                    List<KeyValuePair> profilterEq = new List<KeyValuePair>();
                    // Transaction 18 and any multi-company transaction pass the multi-company code
                    // list. All others pass the single current company code.
                    if (TransactionId == 18)
                    {
                        profilterEq.Add(new KeyValuePair("@companyCode", GlobalVariables.MulticompanyCodes));
                    }
                    else if (MultiCompTransactionId > 0)
                    {
                        profilterEq.Add(new KeyValuePair("@companyCode", GlobalVariables.MulticompanyCodes));
                    }
                    else
                    {
                        profilterEq.Add(new KeyValuePair("@companyCode", GlobalVariables.companyCode));
                    }
                    profilterEq.Add(new KeyValuePair("@ProductCode", TranData.ProductCode));
                    profilterEq.Add(new KeyValuePair("@Batchid", TranData.BatchCode));

                    DataTable Dt = new DatabaseUtil().ExecuteDataSetProcedure("GetCurrentBaseUnitRate", profilterEq, false).Tables[0];
                    if (Dt.Rows.Count > 0)
                    {
                        // Sales-type ids (1, 7, 8, 9, 18) take the row Rate from SRate. For
                        // example, SRate 10 with UnitBaseUnit 12 gives Rate, SRate and PRate
                        // scaled to 120 and whatever PRate is times 12.
                        if (TransactionId == 1 || TransactionId == 8 || TransactionId == 7 ||TransactionId==18 ||TransactionId==9)
                        {

                            TranData.Rate = (CommonUtil.ConvertToDecimal(Dt.Rows[0]["SRate"].ToString())) * TranData.UnitBaseUnit;
                            TranData.SRate = (CommonUtil.ConvertToDecimal(Dt.Rows[0]["SRate"].ToString())) * TranData.UnitBaseUnit;
                            TranData.PRate = (CommonUtil.ConvertToDecimal(Dt.Rows[0]["PRate"].ToString())) * TranData.UnitBaseUnit;
                            TranData.CostRate = (CommonUtil.ConvertToDecimal(Dt.Rows[0]["CostRate"].ToString())) * TranData.UnitBaseUnit;
                            // ActualCostRate is copied only when the procedure returns that
                            // column.
                            if (Dt.Columns.Contains("ActualCostRate"))
                            {
                                TranData.ActualCostRate = (CommonUtil.ConvertToDecimal(Dt.Rows[0]["ActualCostRate"].ToString())) * TranData.UnitBaseUnit;
                            }
                        }
                        else if (TransactionId == 2 || TransactionId == 23 || TransactionId == 5 || TransactionId == 12 || TransactionId == 11 || TransactionId == 3)
                        {
                            TranData.Rate = CommonUtil.ConvertToDecimal(Dt.Rows[0]["PRate"].ToString()) * TranData.UnitBaseUnit;
                            TranData.SRate = CommonUtil.ConvertToDecimal(Dt.Rows[0]["SRate"].ToString()) * TranData.UnitBaseUnit;
                            TranData.PRate = CommonUtil.ConvertToDecimal(Dt.Rows[0]["PRate"].ToString()) * TranData.UnitBaseUnit;
                        }
                        // MRP, PTR and PTS are scaled for every transaction id once a rate row
                        // exists.
                        TranData.MRPRate = CommonUtil.ConvertToDecimal(Dt.Rows[0]["MRPRate"].ToString()) * TranData.UnitBaseUnit;
                        TranData.PTR = CommonUtil.ConvertToDecimal(Dt.Rows[0]["PTR"].ToString()) * TranData.UnitBaseUnit;
                        TranData.PTS = CommonUtil.ConvertToDecimal(Dt.Rows[0]["PTS"].ToString()) * TranData.UnitBaseUnit;

                        // For transaction 9, ActRate is the MRP when it is positive, and falls
                        // back to the sales rate otherwise.
                        if (TransactionId == 9)
                        {
                            if (TranData.MRPRate > 0)
                            { TranData.ActRate = TranData.MRPRate; }
                            else { TranData.ActRate = TranData.SRate; }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true except in one case: transaction 9 with a configured month window that the
        /// invoice month falls outside, for a bill not in the current year.
        /// </summary>
        public bool ValidateSRInvDateValidate(string BillDate)
        {
            {
                bool chk = true;

                if (TransactionId == 9)
                {
                    // The SRLastyearlock setting is expected as "from-to" months. An empty value,
                    // "0", or a value without exactly one dash turns the check off.
                    if (String.IsNullOrEmpty(GlobalVariables.GetConfiguration("SRLastyearlock").ToString()) == false)
                    {
                        if (GlobalVariables.GetConfiguration("SRLastyearlock").ToString() != "0")
                        {
                            string[] DuratonFrom = GlobalVariables.GetConfiguration("SRLastyearlock").ToString().Split('-');
                            if (DuratonFrom.Length == 2)
                            {
                                // The month comes from HeaderData.BillDate, while the current-year
                                // test below uses the BillDate argument. With a setting of "4-9",
                                // an invoice in month 11 is outside the window, and the year test
                                // then decides.
                                DateTime InvDate = CommonUtil.ParseDate(HeaderData.BillDate);
                                if (InvDate.Month < CommonUtil.ConvertToInt(DuratonFrom[0].ToString()) || InvDate.Month > CommonUtil.ConvertToInt(DuratonFrom[1].ToString()))
                                {
                                    if (CommonUtil.CheckDataIseCurrentYear(BillDate) == false)
                                    {
                                        AppMessages.DisplayAlertMessage(null, "Last year Sales Date Not allow to Return After September.Please Use Purchase From Customer Screen.", 2);
                                        chk = false;
                                    }
                                }
                            }
                        }
                    }
                }
                return chk;
            }

        }
        /// <summary>
        /// Picks the tax row for the row's commodity, looked up by BatchCode as the VCM_ID. Packing
        /// is set to the tax_taxfor letter used, which the second lookup below reuses.
        /// </summary>
        public bool SetTaxSACCode(TransactionData selectedRow)
        {
            {
                bool blnexec = true;
                DataTable Dt = null;
                string SACType = new DatabaseUtil().GetValue("Select vcm_type From Vatcommodity_master where VCM_ID='" + EscapeSqlText(selectedRow.BatchCode) + "'", "0", false).ToString();

                // A commodity whose vcm_type is 3 gets the "E" tax mapped to its own tax code,
                // whatever the transaction id.
                if (CommonUtil.ConvertToInt(SACType) == 3)
                {
                    // reverse charge
                    Dt = new DatabaseUtil().ExecuteQuery("Select * from tax_master where tax_type=3 and tax_Code in (Select Vcm_taxCode From  Vatcommodity_master where VCM_ID='" + EscapeSqlText(selectedRow.BatchCode) + "') and tax_taxfor='E' and tax_code<>102", false);
                    selectedRow.Packing = "E";
                }
                else
                    if (TransactionId == 25 || TransactionId == 27)
                    {
                        // For transactions 25 and 27, any "E" tax row of type 3 with the same
                        // combined vat+CGST+cess total as the commodity's tax qualifies, not just
                        // its own code.
                        Dt = new DatabaseUtil().ExecuteQuery("Select * from tax_master where tax_type=3 and (tax_vat+tax_CGST+tax_cess) in (Select (tax_vat+tax_CGST+tax_cess) from tax_master where tax_type=3   and  tax_code in (Select Vcm_taxCode From Vatcommodity_master   where VCM_ID='" + EscapeSqlText(selectedRow.BatchCode) + "')) and tax_taxfor='E' and tax_code<>102", false);
                        selectedRow.Packing = "E";
                    }
                    else if (TransactionId == 15 || TransactionId == 16)
                    {
                        // For transactions 15 and 16, bill type 0 uses the commodity's own "S" tax
                        // code. Any other bill type matches a "P" tax by combined rate.
                        if (HeaderData.PurBilltypeCode == 0)
                        {
                            Dt = new DatabaseUtil().ExecuteQuery("Select * from tax_master where tax_type=3 and tax_Code in (Select Vcm_taxCode From  Vatcommodity_master where VCM_ID='" + EscapeSqlText(selectedRow.BatchCode) + "') and tax_taxfor='S' and tax_code<>102", false);
                            selectedRow.Packing = "S";
                        }
                        else
                        {
                            Dt = new DatabaseUtil().ExecuteQuery("Select * from tax_master where tax_type=3 and (tax_vat+tax_CGST+tax_cess) in (Select (tax_vat+tax_CGST+tax_cess) from tax_master where tax_type=3   and  tax_code in (Select Vcm_taxCode From Vatcommodity_master   where VCM_ID='" + EscapeSqlText(selectedRow.BatchCode) + "')) and tax_taxfor='P' and tax_code<>102", false);
                            selectedRow.Packing = "P";
                        }
                    }
                // Dt stays null for commodities not of type 3 under any other transaction id, so
                // those also end in the not-mapped alert and return false.
                if (Dt != null && Dt.Rows.Count > 0)
                {
                    selectedRow.TaxCode = int.Parse(Dt.Rows[0]["tax_code"].ToString());
                    selectedRow.Tax = Dt.Rows[0]["tax_description"].ToString();
                    selectedRow.Taxtype = int.Parse(Dt.Rows[0]["tax_type"].ToString());

                    // A CST customer on 25/27, or base unit 3 on 15/16, switches to a type 4 tax.
                    // For example, a type 3 tax of vat 9, CGST 9 and cess 0 looks for a type 4 row
                    // with vat 18, cess 0 and the same taxfor.
                    if (((TransactionId == 25 || TransactionId == 27) && HeaderData.IsCstCustomer == true)
                        || ((TransactionId == 15 || TransactionId == 16) && selectedRow.BaseUnit == 3))
                    {
                        Dt = new DatabaseUtil().ExecuteQuery("Select * from tax_master  where tax_vat in (Select tax_vat+tax_CGST from tax_master where tax_type=3   and  tax_code='" + selectedRow.TaxCode + "' and tax_taxfor='" + selectedRow.Packing + "' ) and   tax_cess in (Select tax_cess from tax_master where tax_type=3   and  tax_code='" + selectedRow.TaxCode + "' and tax_taxfor='" + selectedRow.Packing + "' ) and tax_type=4 and tax_taxfor='" + selectedRow.Packing + "' ", false);
                        // If no type 4 match exists, the type 3 tax chosen above stays on the row
                        // and the method still returns true.
                        if (Dt != null && Dt.Rows.Count > 0)
                        {
                            selectedRow.TaxCode = int.Parse(Dt.Rows[0]["tax_code"].ToString());
                            selectedRow.Tax = Dt.Rows[0]["tax_description"].ToString();
                            selectedRow.Taxtype = int.Parse(Dt.Rows[0]["tax_type"].ToString());
                        }
                    }
                }
                else
                {

                    AppMessages.DisplayAlertMessage(null, selectedRow.SACCode + " SAC/HAN Code Tax Not  Mapped", 2);
                    blnexec = false;

                }
                return blnexec;
            }

        }
        /// <summary>
        /// Converts a whole sales table into return rows, with no transaction-id or column checks.
        /// </summary>
        public void GetSRFrmFullSales(DataTable DtSales)
        {
            SalesToSR(DtSales);
        }
        public void GetSRFrmSales()
        {
            // The bill picker opens only for ids 9, 29 and 30, and only while the cursor is in
            // column index 2.
            if (TransactionId == 9 || TransactionId == 29 || TransactionId == 30)
            {
                if (CurrentColumnIndex.Equals(2))
                {
                    // ShowDialog blocks until the picker closes. Its Rtndata holds the chosen
                    // sales rows.
                    SRAdjustBill ItemList = new SRAdjustBill(HeaderData.Code, HeaderData);
                    ItemList.ShowDialog();
                    if (ItemList.Rtndata != null && ItemList.Rtndata.Rows.Count > 0)
                    {
                        SalesToSR(ItemList.Rtndata);
                    }

                    else
                    {
                        // When nothing is picked, focus goes back to the current cell in edit
                        // mode, so entry continues in the same cell.
                        System.Windows.Controls.DataGridCell dgCell = DataGridUtil.GetCell(myGrid.CurrentCell);
                        if (dgCell != null)
                        {
                            SetFocusEdit(dgCell);
                        }

                    }
                    ItemList = null;
                }
            }
        }
    }
}
