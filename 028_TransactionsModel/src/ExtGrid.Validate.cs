/*
 * Fills in the rate and tax code of one transaction grid row and checks its billing quantities
 * before the row is accepted. Each method reads shared ExtGrid state (TransactionId, HeaderData,
 * RowMode, TranData, TransDetailData, AutoScreen) and configuration keys from
 * GlobalVariables.GetConfiguration, writes its results straight into the TransactionData row, and
 * returns false, usually with an alert, when a rule fails. SetRate chooses the rate source by
 * transaction id and settings, and the tax methods look up tax_master rows from the row's HSN code
 * or current tax code. SetIGSTTax and the IGST branch of SetCstTax map from the row's existing
 * TaxCode, so that code must already be set, for example by SetTaxHSNCode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GarreDor.Common;

namespace TransactionsModel
{
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        #region Validate
        /// <summary>
        /// Sets selectedRow.Rate by transaction id. For ids 1, 7, 18 and 8 it tries, in order, an
        /// increase-percent rate (auto batch, ids 7 and 8), the MRP-in-retail rate, the helpers
        /// listed in DtSalesRateSetting, and finally the price-level rate in edit mode, and then
        /// the marginwise discount. Ids 11, 36 and 26 take the rate from a configured source
        /// column. Returns false only when the final rate is not positive; the batch is then
        /// cleared.
        /// </summary>
        private Boolean SetRate(TransactionData selectedRow)
        {
            // Starts as true and becomes false only when the zero-rate check near the end fails.
            Boolean bRes = true;
            // StrRateFrom and Rateanddis are cleared here, so any label text or discount read
            // after a helper call comes from this row's lookups and not from an earlier row.
            StrRateFrom = "";
            Rateanddis = 0;
            // Set only when the rate came from SetPriceLevelRate; it triggers the multi-unit
            // scaling at the end of the method.
            Boolean PtsRateFromGradeMatrix = false;
            // Once set, this flag blocks every later rate source, so an increase-percent rate is
            // never overwritten.
            Boolean RateFromIncreasePerc = false;

            if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8)
            {
                // The increase-percent rate applies only to auto batches, and only for ids 7 and
                // 8.
                if (CheckIsAutoBatch())
                {
                    if (TransactionId == 7 || TransactionId == 8)
                    {
                        decimal incperc = selectedRow.IncreaseRatePerc;
                        // A zero or negative percentage skips this path, and the rate falls to the
                        // other sources below.
                        if (incperc > 0)
                        {
                            decimal IncPerc = incperc;
                            string RateRef = selectedRow.RateType;
                            // Keeps the rate in oldRate before it is overwritten.
                            selectedRow.oldRate = selectedRow.Rate;
                            // The reference column comes from the row's RateType, then from the
                            // header's PurBillarea, then from the IncRatePercDefault setting.
                            if (String.IsNullOrEmpty(RateRef))
                                RateRef = HeaderData.PurBillarea;
                            if (String.IsNullOrEmpty(RateRef))
                                RateRef = GlobalVariables.GetConfiguration("IncRatePercDefault");
                            decimal BRate = 0;
                            // A BaseUnit of zero or less is treated as 1, so the divisions below
                            // never divide by zero. Example: PRate 120 with BaseUnit 10 gives
                            // BRate 12 per base unit.
                            int BaseUnit = selectedRow.BaseUnit > 0 ? selectedRow.BaseUnit : 1;
                            if (RateRef.Equals("COST"))
                            { BRate = (selectedRow.CostRate) / BaseUnit; }
                            else if (RateRef.Equals("PUR"))
                            {
                                BRate = (selectedRow.PRate) / BaseUnit;
                            }
                            else if (RateRef.Equals("PTR"))
                            {
                                BRate = (selectedRow.PTR) / BaseUnit;
                            }
                            else if (RateRef.Equals("PTS"))
                            {
                                BRate = (selectedRow.PTS) / BaseUnit;
                            }
                            else
                            {
                                // Any reference other than COST, PUR, PTR, PTS or MRP uses the
                                // sales rate.
                                if (RateRef.Equals("MRP"))
                                {
                                    if (selectedRow.MRPRate > 0)
                                    {
                                        BRate = (selectedRow.MRPRate) / BaseUnit;
                                        // With MRP as the reference the percentage is negated and
                                        // becomes a decrease. Example: MRP 100, BaseUnit 1,
                                        // IncPerc 10 gives IncRate -10 and Rate 90. When MRPRate
                                        // is zero the sales rate is used and the percentage stays
                                        // positive.
                                        if (IncPerc > 0)
                                            IncPerc = IncPerc * -1;
                                    }
                                    else
                                    {
                                        BRate = (selectedRow.SRate) / BaseUnit;
                                    }
                                }
                                else
                                {
                                    BRate = (selectedRow.SRate) / BaseUnit;
                                }
                            }
                            // Any reference column that held zero falls back to the sales rate.
                            if (BRate == 0)
                                BRate = (selectedRow.SRate) / BaseUnit;

                            // Example: BRate 12 and IncPerc 5 give IncRate 0.6.
                            decimal IncRate = (BRate) * (IncPerc / 100);

                            // Only the increment is formatted with IncRateDecimalPlace and parsed
                            // back, so it is rounded as that format dictates while BRate keeps its
                            // full precision.
                            selectedRow.Rate = BRate + CommonUtil.ConvertToDecimal(IncRate.ToString(IncRateDecimalPlace));

                            RateFromIncreasePerc = true;
                        }
                    
                    }
                }

                // Used only for transaction 1 when SalesMRPInRetails is 1. The rate is MRP with
                // tax taken out, rounded to two places and reduced by 0.01. Example: MRP 112 with
                // TaxPercentage 6 and CGSTPercentage 6 gives 112 / 112 * 100 = 100.00, less 0.01 =
                // 99.99.
                if (!RateFromIncreasePerc && GlobalVariables.GetConfiguration("SalesMRPInRetails").Equals("1")&&TransactionId== 1)
                    {
                    selectedRow.Rate = System.Math.Round((selectedRow.MRPRate / (100 + selectedRow.TaxPercentage + selectedRow.CGSTPercentage) * 100),2)- (CommonUtil.ConvertToDecimal("0.01"));
                    selectedRow.oldRate = selectedRow.Rate;
                    decimal intRate = 0;
                    // A positive grade rate replaces the MRP-based rate and has tax taken out the
                    // same way.
                    intRate = SetGradeRate(selectedRow, HeaderData, TransactionId);
                    if (GlobalVariables.GetConfiguration("SalesMRPInRetails").Equals("1")&&intRate > 0)
                    {
                        // The label is only written on an interactive screen and only when a
                        // helper supplied text.
                        if (StrRateFrom != "" && AutoScreen == false)
                            LabRateFrom.Text = StrRateFrom;
                        selectedRow.Rate = System.Math.Round((intRate / (100 + selectedRow.TaxPercentage + selectedRow.CGSTPercentage) * 100),2) - (CommonUtil.ConvertToDecimal("0.01"));
                        selectedRow.oldRate = selectedRow.Rate;
                    }
                }
                else if (!RateFromIncreasePerc && DtSalesRateSetting != null && DtSalesRateSetting.Rows.Count > 0)
                {
                    // Rows are tried in table order and the first helper that returns a positive
                    // rate wins, so row order sets the priority.
                    foreach (DataRow dr in DtSalesRateSetting.Rows)
                    {
                        // Each setting row has its own try, so a helper that throws, or one whose
                        // parameters do not match the arguments below, is logged and the loop
                        // moves on to the next row.
                        try
                        {
                            // In edit mode (RowMode 2), rows whose SRS_EditModeApply is "0" are
                            // skipped.
                            if (RowMode == 2 && dr["SRS_EditModeApply"].ToString().Equals("0"))
                                continue;
                            Type t = this.GetType();
                            // The helper name comes from the SRS_Function column. With these
                            // binding flags only non-public instance methods are found; a name
                            // that matches none gives null and the row is skipped without error.
                            MethodInfo MyMethodName = t.GetMethod(dr["SRS_Function"].ToString(), BindingFlags.NonPublic | BindingFlags.Instance);
                            if (MyMethodName != null)
                            {
                                string rate = "0";
                                // SetCategoryRate is the only helper called with five arguments;
                                // every other helper gets the row, the header and the transaction
                                // id.
                                if (dr["SRS_Function"].ToString() == "SetCategoryRate")
                                    rate = MyMethodName.Invoke(this, new object[] { selectedRow, HeaderData, TransactionId, BillingOn, BillingMRPDeductPer }).ToString();
                                else
                                    rate = MyMethodName.Invoke(this, new object[] { selectedRow, HeaderData, TransactionId }).ToString();

                                // A result that converts to zero or less means this helper had no
                                // rate, so the next setting row is tried.
                                if (CommonUtil.ConvertToDecimal(rate) > 0)
                                {
                                    if (StrRateFrom != "" && AutoScreen == false)
                                        LabRateFrom.Text = StrRateFrom;
                                    if (dr["SRS_Function"].ToString() == "SetPriceLevelRate")
                                    {
                                        PtsRateFromGradeMatrix = true;
                                    }
                                   
                                    selectedRow.Rate = CommonUtil.ConvertToDecimal(rate);

                                    // The helper's discount in Rateanddis is used only when the
                                    // row has no discount of its own.
                                    if (selectedRow.Discount == 0 && Rateanddis != 0)
                                        selectedRow.Discount = Rateanddis;

                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        { CommonUtil.WriteErrorLog("SetRate Setting", ex.ToString()); }

                    }
                }
                else if (!RateFromIncreasePerc && RowMode == 2 && GlobalVariables.GetConfiguration("AlwaysRateFromPriceLevel").Equals("1"))
                {
                    // Reached only in edit mode with AlwaysRateFromPriceLevel set, when no
                    // increase-percent rate applies and the MRP-in-retail path and the sales rate
                    // settings table were not used.
                    decimal rate = 0;
                    rate = SetPriceLevelRate(selectedRow, HeaderData, TransactionId);
                    if (rate > 0)
                    {
                        PtsRateFromGradeMatrix = true;
                        selectedRow.Rate = rate;
                        if (AutoScreen == false)
                            LabRateFrom.Text = StrRateFrom;
                    }
                }

                // Runs after whichever rate path applied, and fills the discount only when the row
                // has none. An empty result leaves the discount at zero.
                if (GlobalVariables.GetConfiguration("MarginwiseDiscount").Equals("1"))
                {
                    if (selectedRow.Discount == 0)
                    {
                        string DiscountPer = "";
                        DiscountPer = SetMarginwiseDiscount(selectedRow, HeaderData, TransactionId);
                        if (!String.IsNullOrEmpty(DiscountPer))
                            selectedRow.Discount = CommonUtil.ConvertToDecimal(DiscountPer);
                    }
                }
            }
            else if (TransactionId == 11)
            {
                // Transaction 11 takes CostRate for COST and PRate for PUR. Any other value, or no
                // value, leaves the rate unchanged.
                string strSTORate = GlobalVariables.GetConfiguration("STORate");
                if (!String.IsNullOrEmpty(strSTORate) && strSTORate.Equals("COST"))
                { selectedRow.Rate = selectedRow.CostRate; }
                else if (!String.IsNullOrEmpty(strSTORate) && strSTORate.Equals("PUR"))
                {
                    selectedRow.Rate = selectedRow.PRate;
                }
            }
            else if (TransactionId == 36)
            {
                // Transaction 36 uses the SampleRate setting: COST, PUR or SAL. Any other value
                // leaves the rate as it is.
                string strSTORate = GlobalVariables.GetConfiguration("SampleRate");
                if (!String.IsNullOrEmpty(strSTORate) && strSTORate.Equals("COST"))
                { selectedRow.Rate = selectedRow.CostRate; }
                else if (!String.IsNullOrEmpty(strSTORate) && strSTORate.Equals("PUR"))
                {
                    selectedRow.Rate = selectedRow.PRate;
                }
                else if (!String.IsNullOrEmpty(strSTORate) && strSTORate.Equals("SAL"))
                {
                    selectedRow.Rate = selectedRow.SRate;
                }
            }
            else if (TransactionId == 26)
            {
                // Transaction 26 uses the GodownBatchRate setting. Only the MRP choice also
                // changes the tax code.
                string GODownRate = GlobalVariables.GetConfiguration("GodownBatchRate");
                if (!String.IsNullOrEmpty(GODownRate) && GODownRate.Equals("PUR"))
                { selectedRow.Rate = selectedRow.PRate; }
                else if (!String.IsNullOrEmpty(GODownRate) && GODownRate.Equals("SAL"))
                {
                    selectedRow.Rate = selectedRow.SRate;
                }
                else if (!String.IsNullOrEmpty(GODownRate) && GODownRate.Equals("MRP"))
                {
                    // When MRPRate is zero, the sales rate is used instead.
                    if (selectedRow.MRPRate > 0)
                    {
                        selectedRow.Rate = selectedRow.MRPRate;
                    }
                    else
                    {
                        selectedRow.Rate = selectedRow.SRate;
                    }
                    // In the MRP case the row gets the first zero-tax purchase code for the
                    // header's CST flag. If none is returned, the tax fields keep their values.
                    DataTable dt = CommonUtil.GetZeroTax("P", HeaderData.IsCstCustomer);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        selectedRow.TaxCode = int.Parse(dt.Rows[0]["tax_code"].ToString());
                        selectedRow.Tax = dt.Rows[0]["tax_description"].ToString();
                        selectedRow.Taxtype = int.Parse(dt.Rows[0]["tax_type"].ToString());
                    }
                }
            }

            // The check covers every transaction id, including ids with no rate branch above; only
            // rows with Producttype 3 are exempt. Clearing BatchCode and Batch undoes the batch
            // choice so the user must pick again.
            if (selectedRow.Rate <= 0 && selectedRow.Producttype != 3)
            {
                AppMessages.DisplayAlertMessage(null, "Can't Bill this Batch, Rate Should be Greater than Zero", EnumMessageType.Info);
                selectedRow.BatchCode = 0;
                selectedRow.Batch = "";
                bRes = false;
            }

            // Runs after the zero check, so this scaling never affects that result.
            if (PtsRateFromGradeMatrix)
            {
                if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8)
                {
                    // A price-level rate is per base unit, so with AllowMultiUnit on it is
                    // multiplied up to the selling unit unless it already equals SRate. Example:
                    // rate 5 with UnitBaseUnit 10 gives 50.
                    if (GlobalVariables.GetConfiguration("AllowMultiUnit").Equals("1") && selectedRow.UnitBaseUnit != 0 && selectedRow.Rate != selectedRow.SRate)
                    {
                        selectedRow.Rate = selectedRow.Rate * selectedRow.UnitBaseUnit;
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// Sets the row to a fixed sales tax code for ids 7, 18, 8, 9 and 20 when
        /// TaxTakenBasedOnHSNCode is 1: code 102 for most customers and 134 for CST customers. For
        /// any other id or setting it returns true and leaves the tax unchanged.
        /// </summary>
        public Boolean SetGSTExempted(TransactionData selectedRow)
        {
            Boolean bRes = true;
            if (TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 9 || TransactionId == 20)
            {
                if (GlobalVariables.GetConfiguration("TaxTakenBasedOnHSNCode").Equals("1"))
                {
                    string TaxCode = "102";
                    if (HeaderData.IsCstCustomer)
                    {
                        TaxCode = "134";
                    }
                    // The first matching tax_master row is used. If none is found, the tax fields
                    // are cleared and false is returned.
                    DataTable dtTaxCode = new DatabaseUtil().ExecuteQuery("Select * from tax_master  where  tax_Code='" + TaxCode + "' and tax_taxfor='S'", false);
                    if (dtTaxCode != null && dtTaxCode.Rows.Count > 0)
                    {
                        selectedRow.TaxCode = int.Parse(dtTaxCode.Rows[0]["tax_code"].ToString());
                        selectedRow.Tax = dtTaxCode.Rows[0]["tax_description"].ToString();
                        selectedRow.Taxtype = int.Parse(dtTaxCode.Rows[0]["tax_type"].ToString());
                    }
                    else
                    {
                        selectedRow.TaxCode = 0;
                        selectedRow.Tax = "";
                        selectedRow.Taxtype = 0;
                        AppMessages.DisplayAlertMessage(null, "GST Exempted Tax Not Available in Tax Master.", EnumMessageType.Info);
                        bRes = false;
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// Takes the row's tax code from its HSN code through Vatcommodity_master and fills the tax
        /// code, description, type, VAT and CGST percentages. The early checks return false with an
        /// alert when the HSN code is missing or has no mapped tax.
        /// </summary>
        public Boolean SetTaxHSNCode(TransactionData selectedRow)
        {
            Boolean bRes = true;
            // With two or more grid rows, the lookup runs only when the header tax type (in edit
            // mode) or the first row's Taxtype is 3 or 4; otherwise the method returns true and
            // changes nothing. Example: three rows with the first row's Taxtype 2 returns true at
            // once. With zero or one row the lookup always runs.
            if (TranData.Count != 1 && TranData.Count != 0)
            {
                if(RowMode==2)
                {
                    if (HeaderData.TaxType != 3 && HeaderData.TaxType != 4)
                        return true;
                }
                else
                {
                    if (TranData[0].Taxtype != 3 && TranData[0].Taxtype != 4)
                        return true;
                }
            }
            // Only "0" and empty text are rejected here. A null HSN code gets past this check and
            // is treated as empty text in the next step.
            if (selectedRow.HSNCode == "0" || selectedRow.HSNCode == "")
            {
                AppMessages.DisplayAlertMessage(null, "HSN Code Not Available in Product Master \n" + selectedRow.ProductName, EnumMessageType.Info);
                return false;
            }

            // Single quotes are doubled so the code can sit inside the quoted SQL literals below.
            string HSNCodeText = (selectedRow.HSNCode ?? "").Replace("'", "''");
            // A missing mapping returns the default "0". In that case the alert shows the
            // commodity's Vcm_Code, or "0" if there is no commodity row either.
            int TaxCode = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select Vcm_taxCode From Vatcommodity_master where VCM_ID='" + HSNCodeText + "'", "0", false).ToString());
            if (TaxCode == 0)
            {
                string HSNCode = new DatabaseUtil().GetValue("Select Vcm_Code From Vatcommodity_master where VCM_ID='" + HSNCodeText + "'", "0", false).ToString();
                AppMessages.DisplayAlertMessage(null, "" + HSNCode + " HSN Code Tax Not Mapped...", EnumMessageType.Info);
                return false;
            }

            // For ids outside this list, the method returns true once the HSN checks pass, without
            // changing the row's tax.
            if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 9 || TransactionId == 5 || TransactionId == 2 || TransactionId == 20 || TransactionId == 23 || TransactionId == 11 || TransactionId == 12 || TransactionId == 6 || TransactionId == 13 || TransactionId == 14 || TransactionId == 22 || TransactionId == 26 || TransactionId == 29 || TransactionId == 28 || TransactionId == 30 || TransactionId == 31 || TransactionId == 3)
            {
                // The listed ids look up purchase ("P") tax rows and all others look up sales
                // ("S") rows. Ids 20 and 22 switch on PurImportNo: 0 gives S and 1 gives P. Any
                // other PurImportNo value keeps the default, which is S.
                string Taxfor = (TransactionId == 5 || TransactionId == 2 || TransactionId == 23 || TransactionId == 12 || TransactionId == 6 || TransactionId == 26 || TransactionId == 29 || TransactionId == 31 || TransactionId == 3) ? "P" : "S";
                if ((TransactionId == 20 && HeaderData.PurImportNo == 0) || (TransactionId == 22 && HeaderData.PurImportNo == 0))
                {
                    Taxfor = "S";
                }
                else if ((TransactionId == 20 && HeaderData.PurImportNo == 1) || (TransactionId == 22 && HeaderData.PurImportNo == 1))
                {
                    Taxfor = "P";
                }
                DataTable dtTaxCode;
                // For purchases, any tax_type 3 purchase row matches whose VAT + CGST + cess total
                // equals that of the HSN's mapped code. Example: a mapped code totalling 18
                // matches any purchase row totalling 18. For sales, the mapped code itself must be
                // a sales row. Code 102 is excluded either way.
                if (Taxfor == "P")
                {
                    dtTaxCode = new DatabaseUtil().ExecuteQuery("Select * from tax_master where tax_type=3 and (tax_vat+tax_CGST+tax_cess) in (Select (tax_vat+tax_CGST+tax_cess) from tax_master where tax_type=3   and  tax_code in (Select Vcm_taxCode From Vatcommodity_master   where VCM_ID='" + HSNCodeText + "')) and tax_taxfor='" + Taxfor + "' and tax_code<>102", false);
                }
                else
                {
                    dtTaxCode = new DatabaseUtil().ExecuteQuery("Select * from tax_master where tax_type=3 and tax_Code in (Select Vcm_taxCode From Vatcommodity_master where VCM_ID='" + HSNCodeText + "') and tax_taxfor='" + Taxfor + "' and tax_code<>102", false);
                }

                // Only the first row returned is used. With no match the row keeps its previous
                // tax values and the method still returns true.
                if (dtTaxCode != null && dtTaxCode.Rows.Count > 0)
                {
                    selectedRow.TaxCode = int.Parse(dtTaxCode.Rows[0]["tax_code"].ToString());
                    selectedRow.Tax = dtTaxCode.Rows[0]["tax_description"].ToString();
                    selectedRow.Taxtype = int.Parse(dtTaxCode.Rows[0]["tax_type"].ToString());
                    selectedRow.TaxPercentage = Convert.ToDecimal(dtTaxCode.Rows[0]["tax_vat"].ToString());
                    selectedRow.CGSTPercentage = Convert.ToDecimal(dtTaxCode.Rows[0]["tax_cgst"].ToString());
                }

                // For these purchase-side ids, the sales tax code and description mapped to the
                // same HSN are also stored in STaxCode and STax.
                if (TransactionId == 2 || TransactionId == 23 || TransactionId == 12 || TransactionId == 26 || TransactionId == 3)
                {
                    DataTable dtSalesTaxCode = new DatabaseUtil().ExecuteQuery("Select * from tax_master where tax_type=3 and tax_Code in (Select Vcm_taxCode From Vatcommodity_master where VCM_ID='" + HSNCodeText + "') and tax_taxfor='S' and tax_code<>102", false);
                    if (dtSalesTaxCode != null && dtSalesTaxCode.Rows.Count > 0)
                    {
                        selectedRow.STaxCode = int.Parse(dtSalesTaxCode.Rows[0]["tax_code"].ToString());
                        selectedRow.STax = dtSalesTaxCode.Rows[0]["tax_description"].ToString();
                    }
                }

            }
            // Every failure returns early, so this point is only reached with true.
            return bRes;
        }

        /// <summary>
        /// Replaces the row's tax code with its tax_type 4 counterpart, which the alert text calls
        /// IGST. The purchase or sales side is chosen as in SetTaxHSNCode, but with a shorter list
        /// of purchase ids. This method applies no transaction id filter of its own.
        /// </summary>
        public Boolean SetIGSTTax(TransactionData selectedRow)
        {
            string Taxfor = (TransactionId == 5 || TransactionId == 2 || TransactionId == 23 || TransactionId == 12 || TransactionId == 6 || TransactionId == 29 || TransactionId == 31) ? "P" : "S";
            if ((TransactionId == 20 && HeaderData.PurImportNo == 0) || (TransactionId == 22 && HeaderData.PurImportNo == 0))
            {
                Taxfor = "S";
            }
            else if ((TransactionId == 20 && HeaderData.PurImportNo == 1) || (TransactionId == 22 && HeaderData.PurImportNo == 1))
            {
                Taxfor = "P";
            }
            Boolean bRes = true;
            // The target row must have tax_vat equal to the current code's VAT + CGST and the same
            // cess. Example: a code with VAT 9, CGST 9 and cess 0 maps to a tax_type 4 row with
            // VAT 18 and cess 0. The current TaxCode must therefore be a tax_type 3 code on the
            // same side.
            DataTable dtTaxCode = new DatabaseUtil().ExecuteQuery("Select * from tax_master  where tax_vat in (Select tax_vat+tax_CGST from tax_master where tax_type=3   and  tax_code='" + selectedRow.TaxCode + "' and tax_taxfor='" + Taxfor + "' ) and   tax_cess in (Select tax_cess from tax_master where tax_type=3   and  tax_code='" + selectedRow.TaxCode + "' and tax_taxfor='" + Taxfor + "' ) and tax_type=4 and tax_taxfor='" + Taxfor + "' ", false);
            if (dtTaxCode != null && dtTaxCode.Rows.Count > 0)
            {
                selectedRow.TaxCode = int.Parse(dtTaxCode.Rows[0]["tax_code"].ToString());
                selectedRow.Tax = dtTaxCode.Rows[0]["tax_description"].ToString();
                selectedRow.Taxtype = int.Parse(dtTaxCode.Rows[0]["tax_type"].ToString());
            }
            else
            {
                // With no match the tax fields are cleared, so the row has no tax until another
                // lookup succeeds.
                selectedRow.TaxCode = 0;
                selectedRow.Tax = "";
                selectedRow.Taxtype = 0;
                AppMessages.DisplayAlertMessage(null, "IGST Tax Not Available in Tax Master.", EnumMessageType.Info);
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// For the listed ids, sets either a tax_type 2 code found from the header's CstTaxPercent
        /// or, like SetIGSTTax, the tax_type 4 counterpart of the current code. Other ids return
        /// true with no change.
        /// </summary>
        public Boolean SetCstTax(TransactionData selectedRow)
        {
            Boolean bRes = true;
            if (TransactionId == 7 || TransactionId == 1 || TransactionId == 18 || TransactionId == 8 || TransactionId == 9 || TransactionId == 5 || TransactionId == 2 || TransactionId == 20 || TransactionId == 23 || TransactionId == 11 || TransactionId == 12 || TransactionId == 6 || TransactionId == 13 || TransactionId == 29 || TransactionId == 28 || TransactionId == 30 || TransactionId == 31 || TransactionId == 14)
            {
                string Taxfor = (TransactionId == 5 || TransactionId == 2 || TransactionId == 23 || TransactionId == 12 || TransactionId == 6 || TransactionId == 29 || TransactionId == 31) ? "P" : "S";
                if ((TransactionId == 20 && HeaderData.PurImportNo == 0) || (TransactionId == 22 && HeaderData.PurImportNo == 0))
                {
                    Taxfor = "S";
                }
                else if ((TransactionId == 20 && HeaderData.PurImportNo == 1) || (TransactionId == 22 && HeaderData.PurImportNo == 1))
                {
                    Taxfor = "P";
                }

                // GstApplicable starts from the TaxTakenBasedOnHSNCode setting. A value other than
                // 1 is never overridden, so it always leads to the tax_type 2 lookup when it is 0.
                int GstApplicable = CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("TaxTakenBasedOnHSNCode").ToString());
                if (GstApplicable == 1)
                {
                    // Because && binds tighter than ||, this holds in edit mode or when there are
                    // two or more grid rows. The header tax type (edit mode) or the first row's
                    // Taxtype then decides: 2 selects the tax_type 2 path and any other value the
                    // IGST path.
                    if (TranData.Count != 1 && TranData.Count != 0 || RowMode == 2)
                    {
                        if (RowMode == 2)
                            GstApplicable = HeaderData.TaxType == 2 ? 0 : 1;
                        else
                            GstApplicable = TranData[0].Taxtype == 2 ? 0 : 1;
                    }
                }
                if (GstApplicable.Equals(0))
                {
                    // Matches a tax_type 2 row whose VAT equals the header's CstTaxPercent on the
                    // chosen side, and uses the first row returned.
                    DataTable dtTaxCode = new DatabaseUtil().ExecuteQuery("select tax_code,tax_description,tax_type from tax_master where tax_vat=" + HeaderData.CstTaxPercent + " and tax_taxfor='" + Taxfor + "' and tax_type=2", false);
                    if (dtTaxCode != null && dtTaxCode.Rows.Count > 0)
                    {
                        selectedRow.TaxCode = int.Parse(dtTaxCode.Rows[0]["tax_code"].ToString());
                        selectedRow.Tax = dtTaxCode.Rows[0]["tax_description"].ToString();
                        selectedRow.Taxtype = int.Parse(dtTaxCode.Rows[0]["tax_type"].ToString());
                    }
                    else
                    {
                        selectedRow.TaxCode = 0;
                        selectedRow.Tax = "";
                        selectedRow.Taxtype = 0;
                        AppMessages.DisplayAlertMessage(null, "Cst Tax Not Available in Tax Master.", EnumMessageType.Info);
                        bRes = false;
                    }
                }
                else
                {
                    // The same VAT + CGST and cess matching as in SetIGSTTax, so it also needs the
                    // current TaxCode to be a tax_type 3 code.
                    DataTable dtTaxCode = new DatabaseUtil().ExecuteQuery("Select * from tax_master  where tax_vat in (Select tax_vat+tax_CGST from tax_master where tax_type=3   and  tax_code='" + selectedRow.TaxCode + "' and tax_taxfor='" + Taxfor + "' ) and   tax_cess in (Select tax_cess from tax_master where tax_type=3   and  tax_code='" + selectedRow.TaxCode + "' and tax_taxfor='" + Taxfor + "' ) and tax_type=4 and tax_taxfor='" + Taxfor + "' ", false);
                    if (dtTaxCode != null && dtTaxCode.Rows.Count > 0)
                    {
                        selectedRow.TaxCode = int.Parse(dtTaxCode.Rows[0]["tax_code"].ToString());
                        selectedRow.Tax = dtTaxCode.Rows[0]["tax_description"].ToString();
                        selectedRow.Taxtype = int.Parse(dtTaxCode.Rows[0]["tax_type"].ToString());
                    }
                    else
                    {
                        selectedRow.TaxCode = 0;
                        selectedRow.Tax = "";
                        selectedRow.Taxtype = 0;
                        AppMessages.DisplayAlertMessage(null, "IGST Tax Not Available in Tax Master.", EnumMessageType.Info);
                        bRes = false;
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// The TransactionId parameter hides the field, so the caller's value decides. It applies
        /// only to ids 2 and 23, and only with PurAutoCalcRate set, both margins positive and not
        /// in edit mode. An exception is logged and swallowed, which can leave SRate updated while
        /// Rate is not.
        /// </summary>
        public void AutoRateCalc(TransactionData selectedRow,int TransactionId)
        {
            try
            {
                if (TransactionId == 2 || TransactionId == 23)
                {
                    if (GlobalVariables.GetConfiguration("PurAutoCalcRate").Equals("1") && (selectedRow.RetailMargin > 0 && selectedRow.WholeSaleMargin > 0) && RowMode != 2)
                    {
                        // SRate is MRP with tax taken out, less the retail margin, rounded to two
                        // places. Example: MRP 118 with tax 9 + 9 gives 100, and RetailMargin 20
                        // gives SRate 80.
                        selectedRow.SRate = System.Math.Round((selectedRow.MRPRate - ((selectedRow.MRPRate * (selectedRow.TaxPercentage + selectedRow.CGSTPercentage) / (100 + (selectedRow.TaxPercentage + selectedRow.CGSTPercentage))))) * (100 - selectedRow.RetailMargin) / 100, 2);

                        // Rate also takes off the wholesale margin. Continuing the example,
                        // WholeSaleMargin 10 gives 80 * 0.9 = 72.
                        selectedRow.Rate = System.Math.Round((selectedRow.MRPRate - ((selectedRow.MRPRate * (selectedRow.TaxPercentage + selectedRow.CGSTPercentage) / (100 + (selectedRow.TaxPercentage + selectedRow.CGSTPercentage))))) * (100 - selectedRow.RetailMargin) / 100 * (100 - selectedRow.WholeSaleMargin) / 100, 2);

                        // PTR and PTS copy the two computed rates.
                        selectedRow.PTR = selectedRow.SRate;
                        selectedRow.PTS = selectedRow.Rate;
                    }
                }
            }
            catch (Exception ex)
            { CommonUtil.WriteErrorLog(ex); }
        }

        /// <summary>
        /// For ids 1, 7, 8 and 18 with ValidateMAXQty set and a positive MaxBillingQty, fails when
        /// this row's Qty + Free, plus quantity already billed, plus the same product on other grid
        /// rows, exceeds the maximum. As a side effect it stores the billed quantity in BilledQty.
        /// </summary>
        public Boolean CustomerMaxQtyValidate(TransactionData selectedRow)
        {
            Boolean bRes = true;

            if (bRes)
            {
                if ((TransactionId == 1 || TransactionId == 7 || TransactionId == 8 || TransactionId == 18) && GlobalVariables.GetConfiguration("ValidateMAXQty").Equals("1"))
                {
                    if (CommonUtil.ConvertToDecimal(selectedRow.MaxBillingQty) > 0)
                    {
                        // Transaction 18 takes the sequence number from the BillInformation entry
                        // whose Name matches the row's CompanyCode, when one exists. Otherwise the
                        // header's number is used.
                        String seqno = HeaderData.Seqno.ToString();
                        if (TransactionId == 18)
                        {
                            if (BillInformation.Exists(x => x.Name.Equals(selectedRow.CompanyCode.ToString())))
                            {
                                TransactionHeaderData SalesHeaderData = BillInformation.FirstOrDefault(x => x.Name.Equals(selectedRow.CompanyCode.ToString())).Value as TransactionHeaderData;
                                if (SalesHeaderData != null)
                                {
                                    seqno = SalesHeaderData.Seqno.ToString();
                                }
                            }
                        }
                        List<KeyValuePair> Param = new List<KeyValuePair>();
                        Param.Add(new KeyValuePair("@ProductCode", selectedRow.ProductCode));
                        Param.Add(new KeyValuePair("@customerCode", HeaderData.Code));
                        Param.Add(new KeyValuePair("@BillDate", CommonUtil.GetDate(HeaderData.BillDate)));
                        Param.Add(new KeyValuePair("@Seqno", seqno));
                        Param.Add(new KeyValuePair("@TranYear", HeaderData.TranYear));
                        Param.Add(new KeyValuePair("@companycode", HeaderData.CompanyCode));
                        Param.Add(new KeyValuePair("@Tranid", TransactionId));
                        Param.Add(new KeyValuePair("@RepCode", "0"));

                        // The stored procedure returns the billed quantity through the @SalQty
                        // output parameter. If nothing comes back, BilledQty keeps its previous
                        // value.
                        object SalQty = new DatabaseUtil().ExecuteNonQueryProcedure("dbo.GetMonthSalesQty", Param, null, "@SalQty");
                        if(SalQty !=null && SalQty!="")
                        {
                            selectedRow.BilledQty = CommonUtil.ConvertToDecimal(SalQty.ToString());
                        }
                        decimal IPQty = 0;
                        try
                        {
                            // Counts Qty + Free on the other grid rows with the same product,
                            // leaving out this row by Sno. Any error leaves IPQty at zero.
                            IPQty = TransDetailData.Where(x => x.ProductCode == selectedRow.ProductCode && x.Sno != selectedRow.Sno).Sum(y => CommonUtil.ConvertToDecimal(y.Qty) + CommonUtil.ConvertToDecimal(y.Free));
                        }
                        catch { }
                        // Example: maximum 10, BilledQty 4, IPQty 3, Qty 2 and Free 1 total 10,
                        // which passes. Qty 3 would total 11 and fail, and the message would show
                        // 10 - 4 - 3 = 3 allowed.
                        if ((CommonUtil.ConvertToDecimal(selectedRow.Qty) + CommonUtil.ConvertToDecimal(selectedRow.Free) + selectedRow.BilledQty + IPQty) > CommonUtil.ConvertToDecimal(selectedRow.MaxBillingQty))
                        {
                            bRes = false;
                            // The alert appears only on an interactive screen, but false is
                            // returned either way.
                            if (AutoScreen == false)
                            {
                                string LastBilledQtyInfo = "";
                                // The SalesMaxQty setting only chooses the wording: "Mon" or
                                // "Day". Any other value gives no period line.
                                if (GlobalVariables.GetConfiguration("SalesMaxQty").Equals("Mon"))
                                {
                                    LastBilledQtyInfo = "\nBefore Sales On this Month " + (selectedRow.BilledQty + IPQty);
                                }
                                else if (GlobalVariables.GetConfiguration("SalesMaxQty").Equals("Day"))
                                {
                                    LastBilledQtyInfo = "\nBefore Sales On Day " + (selectedRow.BilledQty + IPQty);
                                }
                                AppMessages.DisplayAlertMessage(null, "Maximum Billing Qty " + selectedRow.MaxBillingQty + LastBilledQtyInfo + "\n Allowed Qty " + (CommonUtil.ConvertToDecimal(selectedRow.MaxBillingQty) - selectedRow.BilledQty - IPQty), EnumMessageType.Error);
                            }
                        }
                    }
                }

            }
            return bRes;
        }

        /// <summary>
        /// Runs the single-row salesman check on each grid row in order when RepWiseMaxQtyValidate
        /// is 1, and stops at the first row that fails. An empty grid returns true.
        /// </summary>
        public Boolean SalesManMaxQtyValidate()
        {
            Boolean bRes = true;
            if (GlobalVariables.GetConfiguration("RepWiseMaxQtyValidate").Equals("1"))
            {
                foreach (TransactionData row in TransDetailData)
                {
                    bRes = SalesManMaxQtyValidate(row);
                    if (!bRes)
                        return bRes;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Strip validation applies only to transaction 1 when the header allows strip quantities.
        /// It checks the rows in order and returns false at the first one that fails.
        /// </summary>
        public Boolean SalesMinQtyStripValidate()//Validation QTY
        {
            Boolean bRes = true;
            if (HeaderData.AllowStripQty && TransactionId == 1)
            {
                foreach (TransactionData row in TransDetailData)
                {
                    bRes = SalesMinQtyStripValidate(row);
                    if (!bRes)
                        return bRes;
                }
            }
            return bRes;
        }

        /// <summary>
        /// For a row whose BaseUnit is above 1, Qty + Free must be a whole multiple of BaseUnit.
        /// Example: BaseUnit 10 accepts 15 + 5 but rejects 15 + 0. A BaseUnit of 0 or 1 is skipped,
        /// which also avoids a modulo by zero.
        /// </summary>
        private Boolean SalesMinQtyStripValidate(TransactionData selectedRow)
        {
            Boolean bRes = true;
            if (bRes && HeaderData.AllowStripQty && TransactionId == 1)
            {
                if (selectedRow.BaseUnit > 1)
                {
                    Boolean StripOk = (CommonUtil.ConvertToDecimal(selectedRow.Qty) + CommonUtil.ConvertToDecimal(selectedRow.Free)) % CommonUtil.ConvertToDecimal(selectedRow.BaseUnit.ToString()) == 0;
                    if (!StripOk)
                    {
                        string QtyErrorinfo = "";
                        if (!StripOk)
                        {
                            QtyErrorinfo = " Please Check Qty/Free...";
                        }
                        bRes = false;
                        if (AutoScreen == false)
                        { AppMessages.DisplayAlertMessage(null, selectedRow.ProductName + "\n Allow Only  Multiple of Strip " + QtyErrorinfo, EnumMessageType.Error); }
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// For ids 1, 7, 8 and 18 with SALMinQtyMultiOnly set and MinBillingQty above 1, Qty + Free
        /// must be a multiple of MinBillingQty. Example: a minimum of 6 accepts 12 and rejects 10.
        /// The alert appears only on an interactive screen, but the result is false either way.
        /// </summary>
        private Boolean SalesMinQtyMultiValidate(TransactionData selectedRow)
        {
            Boolean bRes = true;
            if (bRes)
            {
                if (TransactionId == 1 || TransactionId == 7 || TransactionId == 8 || TransactionId == 18)
                {
                    if (GlobalVariables.GetConfiguration("SALMinQtyMultiOnly").Equals("1") && CommonUtil.ConvertToDecimal(selectedRow.MinBillingQty) > 1)
                    {
                        Boolean QtyOk = (CommonUtil.ConvertToDecimal(selectedRow.Qty) + CommonUtil.ConvertToDecimal(selectedRow.Free)) % CommonUtil.ConvertToDecimal(selectedRow.MinBillingQty) == 0;
                        if (!QtyOk)
                        {
                            string QtyErrorinfo = "";
                            if (!QtyOk)
                            {
                                QtyErrorinfo = " Please Check Qty/Free...";
                            }
                            bRes = false;
                            if (AutoScreen == false)
                            { AppMessages.DisplayAlertMessage(null, selectedRow.ProductName + "\n Allow Only Multiple of " + selectedRow.MinBillingQty + QtyErrorinfo, EnumMessageType.Error); }
                        }
                    }
                }
            }
            return bRes;
        }
        #endregion
    }
}
