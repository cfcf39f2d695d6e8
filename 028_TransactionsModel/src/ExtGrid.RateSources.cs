/*
 * Works out a suggested rate, discount or offer for one transaction grid row from many
 * configurable sources: the billing basis of the product category, customer and category price
 * levels, increase-rate percentages, quotations, sales orders, recent sales, customer grades and
 * quantity ranges. Most sources are a Set*Rate method that first checks its own configuration
 * switch and returns 0 when that switch is off or the database gives nothing usable, so a zero
 * result means no rate came from that source. On success most of these methods record a readable
 * source text in the static StrRateFrom. Some also write a discount into the static Rateanddis or
 * change fields of the row itself, such as PTR, DntallowCashDisc, RateType or IncreaseRatePerc.
 * Because both shared values are static, every ExtGrid sees the same values, and each keeps
 * whatever was last written to it. NetRateRevert takes back out the tax that the NetRate category
 * basis adds, and SqlText escapes product codes placed into inline SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;

using GarreDor.Common;

namespace TransactionsModel
{
    public partial class ExtGrid : UserControl,INotifyPropertyChanged
    {
        private void LoadOfferMaster(TransactionData selectedRow, Int32 Batchid=0)
        {
           

                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
                {
                    if (TransactionId == 2 || TransactionId == 12)
                    {
                        // Cleared before the lookup, so it stays false whether or not an offer is
                        // found.
                        QtyBaseOfferapply = false;
                        List<KeyValuePair> Parameter = new List<KeyValuePair>();
                        Parameter.Add(new KeyValuePair("@off_prodCode", selectedRow.ProductCode));
                        Parameter.Add(new KeyValuePair("@OffBatchID", Batchid));
                        DatabaseUtil objutil = new DatabaseUtil();
                        


                        DataSet ds = objutil.ExecuteDataSetProcedure("GetImportOfferMaster", Parameter, false);

                        // Only the first returned row is used; with no rows the row gets offer
                        // code 0 and the name None.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            selectedRow.OfferCode = CommonUtil.ConvertToInt(ds.Tables[0].Rows[0]["Bat_OfferID"].ToString());
                            selectedRow.OfferName = ds.Tables[0].Rows[0]["OffMasH_Name"].ToString();
                        }
                        else
                        {
                            selectedRow.OfferCode = 0;
                            selectedRow.OfferName = "None";
                        }
                    }
                }
            
        }

        /// <summary>
        /// Strips the combined tax back out of a tax-inclusive rate as Rate / (TaxPercentage +
        /// CGSTPercentage + 100) * 100, rounded to 2 places, for example 236 at 9% + 9% gives 236 /
        /// 118 * 100 = 200. It reads the control's own BillingOn and TransactionId, and does
        /// nothing when RowMode is 2 or 3 or the transaction id is not 1, 7, 8 or 18.
        /// </summary>
        private void NetRateRevert(TransactionData selectedRow)
        {
            if (BillingOn.Equals("NetRate"))
            {
                if (RowMode != 2 && RowMode != 3)
                {
                    if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8)
                    {
                        // With both percentages at 0 the divisor is 100, so the rate comes back
                        // unchanged apart from rounding to 2 places.
                        selectedRow.Rate = Math.Round(selectedRow.Rate / (selectedRow.TaxPercentage + selectedRow.CGSTPercentage + 100) * 100,2);

                    }
                }

            }
        }
        /// <summary>
        /// Returns a per-base-unit rate chosen by the BillingOn basis passed in; the TransactionId
        /// and BillingOn parameters hide the control members of the same names that NetRateRevert
        /// reads. A null or unrecognised basis returns 0.
        /// </summary>
        private Decimal SetCategoryRate(TransactionData selectedRow, TransactionHeaderData HeaderData,
            Int32 TransactionId,string BillingOn, Int32 BillingMRPDeductPer)
        {
            Decimal rate = 0;
            // A BaseUnit of 0 or less is treated as 1, so the divisions below never divide by
            // zero; with BaseUnit 10 an MRP of 120 becomes 12 per unit.
            Int32 Basqty = selectedRow.BaseUnit > 0 ? selectedRow.BaseUnit : 1;
            if (BillingOn != null)
            {
                if (BillingOn.Equals("MRP"))
                {
                    if (selectedRow.MRPRate > 0)
                    {
                        // The deduction is a percentage off the per-unit MRP: MRP 120, BaseUnit 10
                        // and deduct 20 give 12 - 2.4 = 9.6.
                        if (BillingMRPDeductPer > 0)
                        {
                            Decimal mprate = selectedRow.MRPRate / Basqty;
                            Decimal mrpdeductrate = (mprate) * BillingMRPDeductPer / 100;
                            rate = mprate - mrpdeductrate;
                        }
                        else
                        {
                            // This path writes the row's Rate directly and leaves rate at 0, so
                            // the method returns 0 and StrRateFrom is not changed even though a
                            // rate was applied to the row.
                            selectedRow.Rate = selectedRow.MRPRate / Basqty;
                        }
                    }
                }
                else if (BillingOn.Equals("PTR"))
                {
                    if (selectedRow.PTR > 0) 
                    {
                        Decimal ptrrate = selectedRow.PTR / Basqty;
                        StrRateFrom = "Rate Taken from Category(PTR)";
                        rate = ptrrate; 
                    }
                    else
                    {
                        // A zero or negative PTR only shows an alert and the method returns 0; the
                        // PTS and NetRate branches behave the same way for their own values.
                        AppMessages.DisplayAlertMessage("PTR is Zero.");
                    }
                }
                else if (BillingOn.Equals("NetRate"))
                {
                    // The test and the computation both use SRate. The result is SRate plus
                    // tax rounded to 2 places, for example SRate 100 at 9% + 9% gives 118.
                    if (selectedRow.SRate > 0)
                    {
                        Decimal taxamount = Math.Round(selectedRow.SRate * (selectedRow.TaxPercentage + selectedRow.CGSTPercentage) / 100, 2);
                        StrRateFrom = "Rate Taken from Category(NetRate)";
                        rate = selectedRow.SRate + taxamount;
                    }
                    else
                    {
                        AppMessages.DisplayAlertMessage("SRate is Zero.");
                    }
                }
                else if (BillingOn.Equals("PTS"))
                {
                    if (selectedRow.PTS > 0)
                    {
                        Decimal ptsrate = selectedRow.PTS / Basqty;
                        StrRateFrom = "Rate Taken from Category(PTS)";
                        rate = ptsrate;
                    }
                    else
                    {
                        AppMessages.DisplayAlertMessage("PTS is Zero.");
                    }
                }
                else if (BillingOn.Equals("Purchase Rate"))
                {
                    // There is no positivity check here: a zero PRate returns 0 without an alert,
                    // and StrRateFrom is not set.
                    rate = selectedRow.PRate / Basqty;
                }
            }
            return rate;
        }
        /// <summary>
        /// Looks up a rate through the GetProductRate procedure when RateFromPriceLevel is 1,
        /// trying the customer price level, then the category price level, then an optional
        /// fallback lookup. Each lookup that returns a row sets rate from pld_salrate, overwrites
        /// the row's PTR only with a positive pld_ptr, fills DntallowCashDisc only if it is still
        /// 0, and sets Rateanddis from pld_discpercent only when the row has no Discount.
        /// </summary>
        private Decimal SetPriceLevelRate(TransactionData selectedRow, TransactionHeaderData HeaderData,
            Int32 TransactionId)
        {
            Decimal rate = 0;
            if (GlobalVariables.GetConfiguration("RateFromPriceLevel").Equals("1"))
            {
                if (HeaderData.pricelevelID != 0)// Default Price level choose
                {
                    if (RowMode != 2)
                    {
                        List<KeyValuePair> Parameter = new List<KeyValuePair>();
                        Parameter.Add(new KeyValuePair("@productcode", selectedRow.ProductCode));
                        // @mrp is sent as 0 when SkipMRPonRatefrompricelevel is 1 or the row has
                        // no positive MRP; otherwise the row's MRP is sent.
                        if (GlobalVariables.GetConfiguration("SkipMRPonRatefrompricelevel").Equals("1"))
                        {
                            Parameter.Add(new KeyValuePair("@mrp", "0"));
                        }
                        else if (selectedRow.MRPRate > 0)
                        {
                            Parameter.Add(new KeyValuePair("@mrp", selectedRow.MRPRate));
                        }
                        else
                        {
                            Parameter.Add(new KeyValuePair("@mrp", "0"));
                        }
                        Parameter.Add(new KeyValuePair("@billdate", CommonUtil.GetDate(HeaderData.BillDate)));
                        Parameter.Add(new KeyValuePair("@seqno", HeaderData.pricelevelID));
                        Parameter.Add(new KeyValuePair("@CompanyCode", selectedRow.CompanyCode));
                        DatabaseUtil objutil = new DatabaseUtil();
                        DataSet pricelvlds = objutil.ExecuteDataSetProcedure("GetProductRate",
                            Parameter, false);
                        DataTable dtprice = pricelvlds.Tables[0];

                        // StrRateFrom is set whenever a row comes back, even when pld_salrate
                        // converts to 0; in that case rate stays 0 and the
                        // AlwaysRateFromPriceLevel lookup below can still run.
                        if (dtprice.Rows.Count > 0)
                        {
                            StrRateFrom = "Rate Taken from PriceLevel(Customer)";
                            rate = CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_salrate"].ToString());
                            if (CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_ptr"].ToString( )) > 0)
                            {
                                selectedRow.PTR = CommonUtil.ConvertToDecimal( dtprice.Rows[0]["pld_ptr"].ToString());
                            }
                            if (selectedRow.DntallowCashDisc == 0)
                            {
                                selectedRow.DntallowCashDisc = CommonUtil.ConvertToInt( dtprice.Rows[0]["pld_dntCDis"].ToString());
                            }
                            if (selectedRow.Discount == 0)
                            {
                                // Rateanddis is static; when the row already has a Discount or no
                                // row is found, it keeps its earlier value.
                                Rateanddis = CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_discpercent"].ToString());
                            }
                        }
                    }
                }
                if (HeaderData.CatpricelevelID != 0)//Category Level
                {
                    // This block needs pricelevelID to be 0 and the block above needs it to be
                    // non-zero, so at most one of the customer and category lookups runs per call.
                    if (HeaderData.pricelevelID == 0 && RowMode != 2)
                    {
                        List<KeyValuePair> Parameter = new List<KeyValuePair>();
                        Parameter.Add(new KeyValuePair("@productcode", selectedRow.ProductCode));
                        if (GlobalVariables.GetConfiguration("SkipMRPonRatefrompricelevel").Equals("1"))
                        {
                            Parameter.Add(new KeyValuePair("@mrp", "0"));
                        }
                        else if (selectedRow.MRPRate > 0)
                        {
                            Parameter.Add(new KeyValuePair("@mrp", selectedRow.MRPRate));
                        }
                        else
                        {
                            Parameter.Add(new KeyValuePair("@mrp", "0"));
                        }

                        Parameter.Add(new KeyValuePair("@billdate", CommonUtil.GetDate(HeaderData.BillDate)));
                        Parameter.Add(new KeyValuePair("@seqno", HeaderData.CatpricelevelID));
                        Parameter.Add(new KeyValuePair("@CompanyCode", selectedRow.CompanyCode));
                        DatabaseUtil objutil = new DatabaseUtil();
                        DataSet pricelvlds = objutil.ExecuteDataSetProcedure("GetProductRate",
                            Parameter, false);
                        DataTable dtprice = pricelvlds.Tables[0];

                        if (dtprice.Rows.Count > 0)
                        {
                            StrRateFrom = "Rate Taken from PriceLevel(Category)";
                            rate = CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_salrate"].ToString());
                            if (CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_ptr"].ToString()) > 0)
                            {
                                selectedRow.PTR = CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_ptr"].ToString());
                            }
                            if (selectedRow.DntallowCashDisc == 0)
                            {
                                selectedRow.DntallowCashDisc = CommonUtil.ConvertToInt(dtprice.Rows[0]["pld_dntCDis"].ToString());
                            }
                            if (selectedRow.Discount == 0)
                            {
                                Rateanddis = CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_discpercent"].ToString());
                            }
                        }
                    }
                }
                // Runs only when rate is still 0 after the lookups above, and unlike them it does
                // not check RowMode.
                if (GlobalVariables.GetConfiguration("AlwaysRateFromPriceLevel").Equals("1"))
                {
                    if (rate == 0)
                    {
                        List<KeyValuePair> Parameter = new List<KeyValuePair>();
                        Parameter.Add(new KeyValuePair("@productcode", selectedRow.ProductCode));
                        if (GlobalVariables.GetConfiguration("SkipMRPonRatefrompricelevel").Equals("1"))
                        {
                            Parameter.Add(new KeyValuePair("@mrp", "0"));
                        }
                        else
                        {
                            // Unlike the first two lookups, a zero or negative MRP is passed
                            // through as it is rather than replaced by 0.
                            Parameter.Add(new KeyValuePair("@mrp", selectedRow.MRPRate));
                        }
                        Parameter.Add(new KeyValuePair("@billdate", CommonUtil.GetDate(HeaderData.BillDate)));
                        // Picks the customer level if positive, else the category level if
                        // positive, else 0; for example pricelevelID 0 and CatpricelevelID 5 send
                        // @seqno 5.
                        if (HeaderData.pricelevelID > 0)
                        {
                            Parameter.Add(new KeyValuePair("@seqno", HeaderData.pricelevelID));
                        }
                        else if (HeaderData.CatpricelevelID > 0)
                        {
                            Parameter.Add(new KeyValuePair("@seqno", HeaderData.CatpricelevelID));
                        }
                        else
                        {
                            Parameter.Add(new KeyValuePair("@seqno", "0"));
                        }
                        
                        Parameter.Add(new KeyValuePair("@CompanyCode", selectedRow.CompanyCode));
                        DatabaseUtil objutil = new DatabaseUtil();
                        DataSet pricelvlds = objutil.ExecuteDataSetProcedure("GetProductRate",
                            Parameter, false);
                        DataTable dtprice = pricelvlds.Tables[0];
                        if (dtprice.Rows.Count > 0)
                        {
                            StrRateFrom = "Rate Taken from PriceLevel(Always)";
                            rate = CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_salrate"].ToString());
                            if (CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_ptr"].ToString()) > 0)
                            {
                                selectedRow.PTR = CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_ptr"].ToString());
                            }
                            if (selectedRow.DntallowCashDisc == 0)
                            {
                                selectedRow.DntallowCashDisc = CommonUtil.ConvertToInt(dtprice.Rows[0]["pld_dntCDis"].ToString());
                            }
                            if (selectedRow.Discount == 0)
                            {
                                Rateanddis = CommonUtil.ConvertToDecimal(dtprice.Rows[0]["pld_discpercent"].ToString());
                            }
                        }
                    }
                }
            }
            return rate;
        }
        /// <summary>
        /// Static, so the last source text written by any rate method is shared by every ExtGrid
        /// instance.
        /// </summary>
        public static string StrRateFrom
        {
            get { return _StrRateFrom; }
            set { _StrRateFrom = value; }
        }
        
        /// <summary>
        /// Static discount percentage set by the price-level and quantity-range lookups; it is
        /// shared across instances, and those methods do not reset it when they find nothing.
        /// </summary>
        public static decimal Rateanddis
        {
            get { return _Rateanddis; }
            set { _Rateanddis = value; }
        }
        
        
        
        /// <summary>
        /// Builds a rate by applying a percentage to a chosen base value. It does this only when
        /// the product's category has pcat_allowrateincrease equal to 1 and TransactionId is 7 or
        /// 8; otherwise it returns 0. The basis (RateType) and the percentage are each taken from
        /// the first non-empty of several sources.
        /// </summary>
        private Decimal SetIncreaseRate(TransactionData selectedRow, TransactionHeaderData HeaderData, Int32 TransactionId)
        {
            Decimal rate = 0;
            string allowInc = "";
            // The product code goes through SqlText so a quote in it is doubled inside the
            // literal; the result is compared as text against "1".
            string strsql = "Select  pcat_allowrateincrease from prod_category where PCat_Code in (Select Prod_Catcode from product_master  where Prod_code='" + SqlText(selectedRow.ProductCode) + "')";
            string allowincdisp = new DatabaseUtil().GetValue(strsql, "").ToString();
            if (allowincdisp == "1")
            {
                if (TransactionId == 7 || TransactionId == 8)
                {
                    decimal IncperValue = 0;
                    // RateType is read after this call, so any value the row holds at this point
                    // takes priority over the customer category below.
                    MFRRateSetting(selectedRow, "IncreaseRate");
                    allowInc = selectedRow.RateType;
                    if (string.IsNullOrEmpty(allowInc))
                    {
                        // Only when RateType is still empty is the customer category from
                        // FN_CustomerCat used as the basis; it is also stored on the row.
                        string custgrd = new DatabaseUtil().GetValue("Select dbo.FN_CustomerCat(" + HeaderData.Code + ")  ", "").ToString();
                        if (!string.IsNullOrEmpty(custgrd))
                        {
                            allowInc = custgrd;
                            selectedRow.RateType = allowInc;
                        }
                    }
                    Decimal ratePerc = selectedRow.IncreaseRatePerc;
                    Decimal prodIncRatePerc = (decimal.Parse(new DatabaseUtil().GetValue(" Select  prod_IncreaseRatePerc from product_master where   Prod_code='" + SqlText(selectedRow.ProductCode) + "'", "0").ToString()));

                    // Percentage priority: the row's own IncreaseRatePerc, then the product's
                    // prod_IncreaseRatePerc, then the header's IncRateper, then the customer's
                    // cus_IncreaseRatePerc. Only the first two are written back to the row, and
                    // only when AutoScreen is set.
                    if (ratePerc != 0)
                    {
                        IncperValue = ratePerc;
                        if (AutoScreen)
                        {
                            selectedRow.IncreaseRatePerc = IncperValue;
                        }
                    }
                    else if (prodIncRatePerc != 0)
                    {
                        IncperValue = prodIncRatePerc;
                        if (AutoScreen)
                        {
                            selectedRow.IncreaseRatePerc = IncperValue;
                        }
                    }
                    else if (HeaderData.IncRateper != 0)
                    {
                        IncperValue = HeaderData.IncRateper;
                    }
                    else if (HeaderData.IncRateper == 0)
                    {
                        IncperValue = (decimal.Parse(new DatabaseUtil().GetValue(" Select  cus_IncreaseRatePerc from customer_master where   cus_code='" + HeaderData.Code + "'", "0").ToString()));
                    }
                    // Basis priority continues with the header's PurBillarea and then the
                    // IncRatePercDefault setting; the final choice is stored in RateType below.
                    if (string.IsNullOrEmpty(allowInc))
                    {
                        allowInc = HeaderData.PurBillarea;
                    }

                    if (string.IsNullOrEmpty(allowInc))
                    {
                        allowInc = GlobalVariables.GetConfiguration("IncRatePercDefault");
                    }

                    bool increatevalidate = false;

                    selectedRow.RateType = allowInc;

                    // A zero percentage skips the rate unless dntSkipIncreaseRate is 1, in which
                    // case the base value itself is returned unchanged.
                    if (IncperValue != 0)
                    {
                        increatevalidate = true;
                    }

                    if (GlobalVariables.GetConfiguration("dntSkipIncreaseRate").Equals("1"))
                    {
                        if (increatevalidate == false)
                        {
                            increatevalidate = true;
                        }
                    }
                    if (increatevalidate)
                    {

                        // The text shows the percentage before the MRP branch below makes it
                        // negative, so an MRP basis reads as a positive increase.
                        StrRateFrom = "IncreaseRate For " + allowInc + " " + IncperValue.ToString() + " % ";
                        Decimal perValue = 0;
                        Int32 Basqty = selectedRow.BaseUnit > 0 ? selectedRow.BaseUnit : 1;
                        // Each base value is per base unit; an unknown basis uses SRate.
                        if (allowInc.Equals("COST"))
                        {
                            perValue = selectedRow.CostRate / Basqty;
                        }
                        else if(allowInc.Equals("PUR"))
                        {
                            perValue = selectedRow.PRate / Basqty;
                        }
                        else if (allowInc.Equals("PTR"))
                        {
                            perValue = selectedRow.PTR / Basqty;
                        }
                        else if (allowInc.Equals("PTS"))
                        {
                            perValue = selectedRow.PTS / Basqty;
                        }
                        else if (allowInc.Equals("MRP"))
                        {
                            if (selectedRow.MRPRate > 0)
                            {
                                perValue = selectedRow.MRPRate / Basqty;
                                // On an MRP basis a positive percentage is negated and becomes a
                                // markdown: MRP 100 at 10% gives 100 - 10 = 90.
                                if (IncperValue > 0)
                                {
                                    IncperValue = IncperValue * -1;
                                }
                            }
                            else
                            {
                                perValue = selectedRow.SRate / Basqty;
                            }
                        }
                        else
                        {
                            perValue = selectedRow.SRate / Basqty;
                        }

                        // Any basis whose value works out to 0 falls back to SRate per base unit.
                        if (perValue == 0)
                        {
                            perValue = selectedRow.SRate / Basqty;
                        }
                        // Only the increase is formatted with IncRateDecimalPlace and converted
                        // back, so rounding applies to the added amount and not to the base: PTR
                        // 50 at 10% adds 5 and gives 55.
                        Decimal ratepercValue = perValue * (IncperValue / 100);
                        rate = perValue + CommonUtil.ConvertToDecimal(ratepercValue.ToString(IncRateDecimalPlace));
                    }
                }
            }
            
            return rate;
        }

        /// <summary>
        /// When SRateFrmQuotation is 1, returns the rate from the newest quotation (by qd_billdate)
        /// for this customer and product at exactly the row's MRP. A missing or zero quotation rate
        /// returns 0.
        /// </summary>
        private Decimal SetQuotationRate(TransactionData selectedRow, TransactionHeaderData HeaderData,
            Int32 TransactionId)
        {
            Decimal rate = 0;
            if (GlobalVariables.GetConfiguration("SRateFrmQuotation").Equals("1"))
            {
                decimal quotationRate = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Select top 1 qd_Rate from quotation_detail D inner join quotation_header H on H.qh_seqno=D.qd_seqno where  h.qh_Customercode='" + HeaderData.Code + "' and D.qd_product_code='" + SqlText(selectedRow.ProductCode) + "' and D.qd_mrp='" + selectedRow.MRPRate + "' Order by qd_billdate desc ", "0").ToString());
                if (quotationRate != 0)
                {
                    StrRateFrom = "Rate Taken from Quotation";
                   rate = quotationRate;
                }
            }
            return rate;
        }
        /// <summary>
        /// When SRateFrmSalOrder is 1 and the row has a positive OrderSeqno, returns the ordered
        /// rate from the row's sales order line. The lookup is limited to the current company and
        /// transaction year.
        /// </summary>
        private Decimal SetOrderRate(TransactionData selectedRow, TransactionHeaderData HeaderData,
            Int32 TransactionId)
        {
            Decimal rate = 0;
            if (GlobalVariables.GetConfiguration("SRateFrmSalOrder").Equals("1"))
            {
                if (selectedRow.OrderSeqno > 0)
                {
                    string SalorderRate = new DatabaseUtil().GetValue("Select isnull(Sod_Rate,0) From Salesorder_detail Where  sod_product_code='" + SqlText(selectedRow.ProductCode) + "' and sod_seqno='" + selectedRow.OrderSeqno + "'  and sod_CompanyID='" + GlobalVariables.companyCode + "' and sod_tranyear='" + GlobalVariables.TranYear + "'", "0").ToString();
                    // isnull turns a null rate into 0, and only a positive rate is taken.
                    if (CommonUtil.ConvertToDecimal(SalorderRate) > 0)
                    {
                        StrRateFrom = "Rate Taken from Sales Order";
                        rate = CommonUtil.ConvertToDecimal(SalorderRate);
                    }
                }
            }
            return rate;
        }
        
        

       

        /// <summary>
        /// When GetrecentsalesRate is 1 and TransactionId is 7, 8 or 18, returns the rate of this
        /// customer's latest sale of the product. Ties on bill date go to the higher sd_seqno, and
        /// any non-zero rate, including a negative one, is used.
        /// </summary>
        private Decimal SetRecentRate(TransactionData selectedRow, TransactionHeaderData HeaderData,
            Int32 TransactionId)
        {
            Decimal rate = 0;
            if (GlobalVariables.GetConfiguration("GetrecentsalesRate").Equals("1"))
            {
                if (TransactionId == 7 || TransactionId == 8 || TransactionId == 18)
                {//Sales
                    decimal recentSalesRate = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Select top 1 sd_Rate from Sales_detail D Where  sd_custcode='" + HeaderData.Code + "' and sd_product_code='" + SqlText(selectedRow.ProductCode) + "' Order by sd_billdate desc,sd_seqno desc", "0").ToString());
                    if (recentSalesRate != 0)
                    {
                        rate = recentSalesRate;
                        StrRateFrom = "Rate Taken from Recent Sales";
                    }
                }
            }
            return rate;
        }
        /// <summary>
        /// When RateFromGrade is 1, returns the product's PGrd_SRate for the customer grade through
        /// GetGradeRate.
        /// </summary>
        private Decimal SetGradeRate(TransactionData selectedRow, TransactionHeaderData HeaderData,
            Int32 TransactionId)
        {
            Decimal rate = 0;
            if (GlobalVariables.GetConfiguration("RateFromGrade").Equals("1"))
            {
                // A grade read from the customer master is stored on HeaderData, so later calls
                // for the same header skip this query as long as the grade stays non-zero.
                if (HeaderData.CusGrade == 0)
                {
                    HeaderData.CusGrade = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select  Cus_Grade from customer_master where   cus_code='" + HeaderData.Code + "'", "0").ToString());
                }
                if (TransactionId == 1)
                {
                    // For TransactionId 1 with no customer code and no grade, the default retail
                    // grade for this company or for company 0 is used.
                    if (HeaderData.Code == 0 && HeaderData.CusGrade == 0)
                    {
                        HeaderData.CusGrade = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select CGrd_Code from Cust_Grade where CGrd_DefaultRetail=1 and CGrd_CompanyId in (0," + GlobalVariables.companyCode + ")", "0").ToString());
                    }
                }
                if (HeaderData.CusGrade > 0)
                {
                    List<KeyValuePair> Parameter = new List<KeyValuePair>();
                    Parameter.Add(new KeyValuePair("@productcode", selectedRow.ProductCode));
                    Parameter.Add(new KeyValuePair("@GradeCode", HeaderData.CusGrade));
                    Parameter.Add(new KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
                    DatabaseUtil objutil = new DatabaseUtil();
                    DataSet pricelvlds = objutil.ExecuteDataSetProcedure("GetGradeRate",
                        Parameter, false);
                    DataTable dtprice = pricelvlds.Tables[0];
                    // StrRateFrom is set whenever a row is returned, even if PGrd_SRate converts
                    // to 0.
                    if (dtprice.Rows.Count > 0)
                    {
                        rate = CommonUtil.ConvertToDecimal(dtprice.Rows[0]["PGrd_SRate"].ToString());
                        StrRateFrom = "Rate Taken from Customer Grade";
                    }
                }

            }
            return rate;
        }
        /// <summary>
        /// When RateFromQtyRange is 1 and the quantity is positive, returns QRR_Rate from
        /// GetQtyRaneRate for the row's product, quantity, company and customer.
        /// </summary>
        private Decimal SetQtyRateRate(TransactionData selectedRow, TransactionHeaderData HeaderData,
            Int32 TransactionId)
        {
            Decimal rate = 0;
            if (GlobalVariables.GetConfiguration("RateFromQtyRange").Equals("1"))
            {
                // Qty goes through ConvertToDecimal before the check, and a zero or negative
                // quantity returns 0 without a database call.
                if (CommonUtil.ConvertToDecimal(selectedRow.Qty) > 0)
                {
                    List<KeyValuePair> Parameter = new List<KeyValuePair>();
                    
                        Parameter.Add(new KeyValuePair("@productcode", selectedRow.ProductCode));
                        Parameter.Add(new KeyValuePair("@Qty", selectedRow.Qty));
                        Parameter.Add(new KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
                        Parameter.Add(new KeyValuePair("@CustCode", HeaderData.Code));
                        DatabaseUtil objutil = new DatabaseUtil();
                        DataSet ds = objutil.ExecuteDataSetProcedure("GetQtyRaneRate",
                            Parameter, false);
                        DataTable dt = ds.Tables[0];
                        if (dt.Rows.Count > 0)
                        {
                            rate = CommonUtil.ConvertToDecimal(dt.Rows[0]["QRR_Rate"].ToString());
                            // The range's discount is copied to the static Rateanddis only when
                            // the row has no Discount of its own.
                            if (selectedRow.Discount == 0)
                            {
                                Rateanddis = CommonUtil.ConvertToDecimal(dt.Rows[0]["QRR_DisPre"].ToString());
                            }
                            StrRateFrom = "Rate Taken from Qty Range";
                        }

                }
            }
            return rate;
        }
        
        /// <summary>
        /// When MarginwiseDiscount is 1, the quantity is positive and the row has no Discount yet,
        /// returns Rd_Discount from GetMarginDiscount for the row's product and batch, as decimal
        /// text. Every other case returns an empty string, so a caller must tell "" (nothing looked
        /// up) apart from "0" (a zero discount found).
        /// </summary>
        private string SetMarginwiseDiscount(TransactionData selectedRow, TransactionHeaderData HeaderData,
            Int32 TransactionId)
        {
            string margindiscount = "";
            if (GlobalVariables.GetConfiguration("MarginwiseDiscount").Equals("1"))
            {
                if (CommonUtil.ConvertToDecimal(selectedRow.Qty) > 0)
                {
                    if (selectedRow.Discount == 0)
                    {
                        List<KeyValuePair> Parameter = new List<KeyValuePair>();
                        Parameter.Add(new KeyValuePair("@productcode", selectedRow.ProductCode));
                        Parameter.Add(new KeyValuePair("@BatchID", selectedRow.BatchCode));
                        Parameter.Add(new KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
                        Parameter.Add(new KeyValuePair("@CustCode", HeaderData.Code));
                        DatabaseUtil objutil = new DatabaseUtil();
                        DataSet ds = objutil.ExecuteDataSetProcedure("GetMarginDiscount",
                            Parameter, false);
                        DataTable dt = ds.Tables[0];
                        if (dt.Rows.Count > 0)
                        {
                            margindiscount = CommonUtil.ConvertToDecimal(dt.Rows[0]["Rd_Discount"].ToString()).ToString();
                        }
                    }
                }
            }
            return margindiscount;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a SQL string literal, for example
        /// AB'C becomes AB''C; a null value gives an empty string through Convert.ToString.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
