/*
 * Builds and applies quantity-based sales offers for the grid's current row. SetOfferValue runs
 * first and loads offers into one of two shared fields: OfferMasterDetails when the "OfferBasedOn"
 * setting is "Master", otherwise the OfferDetails list (only for certain transaction ids).
 * getOfferFromMaster reads OfferMasterDetails, and the other Get* methods read OfferDetails. Most
 * Get* methods walk the offer tiers from the largest qualifying quantity down, applying each tier
 * as many whole times as the remaining quantity allows. Free quantities, discounts and eligible
 * quantities come back through return values and ref strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GarreDor.Common;
using System.Data;
using System.ComponentModel;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using TextBoxWatermarked;
using System.Windows.Resources;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;



namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ExtGrid.xaml
    /// </summary>
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        #region Offer Calc
        /// <summary>
        /// Resets both shared offer stores and reloads them for row d, also filling d.Offer with a
        /// display text of the offers; a caller-supplied ds is used only in the transaction-id
        /// branch and only when not null.
        /// </summary>
        private void SetOfferValue(DataSet ds, TransactionData d)
        {
            // Cleared on every call, so offers from a previously selected product or batch never
            // carry over, even when neither branch below runs.
            OfferDetails.Clear();
            OfferMasterDetails = new DataTable();
            // In this branch OfferDetails stays empty and only OfferMasterDetails is filled, so
            // GetOfferValue, GetOfferDisAmount and GetOfferDiscount find nothing, and
            // getOfferFromMaster is the path that applies offers.
            if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
            {
                int companyID = d.CompanyCode;
                // A company code of 0 on the row falls back to the logged-in company, so the
                // lookup always has a non-zero company when one is configured.
                if (companyID == 0)
                {
                    companyID = GlobalVariables.companyCode;
                }

                List<KeyValuePair> parameters = new List<KeyValuePair>();
                parameters.Add(new KeyValuePair("@ProductCode", d.ProductCode));
                parameters.Add(new KeyValuePair("@Batchid", d.BatchCode));
                parameters.Add(new KeyValuePair("@Expirycheck", "1"));
                parameters.Add(new KeyValuePair("@companyid", companyID));
                parameters.Add(new KeyValuePair("@RoleID", GlobalVariables.roleId));
                parameters.Add(new KeyValuePair("@ConfigCmpID", GlobalVariables.companyCode));

                // Any ds passed in is discarded here; the master lookup always replaces it.
                ds = new DatabaseUtil().ExecuteDataSetProcedure("GetOfferMaster", parameters);

                // The result is used only when the procedure returns exactly two tables and both
                // have rows; otherwise OfferMasterDetails stays the empty table created above and
                // getOfferFromMaster skips its lookup.
                if (ds != null && ds.Tables.Count == 2 && ds.Tables[0].Rows.Count > 0 && ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    OfferMasterDetails = ds.Tables[1];
                    DataView view = new DataView(OfferMasterDetails);
                    DataTable distinctValues = view.ToTable(true, "OffMasD_OffID");
                    // The verbatim string matches a literal backslash followed by n in the stored
                    // text, turning it into a real line break for display.
                    d.Offer = dr[0].ToString().Replace(@"\n", Environment.NewLine);
                }
            }
            else if (TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 11 || TransactionId == 13)
            {
                // Same company fallback as the master branch.
                int companyID = d.CompanyCode;
                if (companyID == 0)
                {
                    companyID = GlobalVariables.companyCode;
                }

                // A passed-in ds is reused as is; only when none is given is stock info fetched,
                // and then CurrentFreeStock is refreshed from the first row.
                if (ds == null)
                {
                    List<KeyValuePair> parameters = new List<KeyValuePair>();
                    parameters.Add(new KeyValuePair("@ProductCode", d.ProductCode));
                    parameters.Add(new KeyValuePair("@Batchid", d.BatchCode));
                    parameters.Add(new KeyValuePair("@Expirycheck", "1"));
                    parameters.Add(new KeyValuePair("@companyid", companyID));
                    parameters.Add(new KeyValuePair("@RoleID", GlobalVariables.roleId));
                    parameters.Add(new KeyValuePair("@ConfigCmpID", GlobalVariables.companyCode));

                    ds = new DatabaseUtil().ExecuteDataSetProcedure("GetStockInfo", parameters);
                    DataRow tbl0Dr = (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) ? ds.Tables[0].Rows[0] : null;

                    if (tbl0Dr != null)
                    {
                        // Updated only when the first table has a row; otherwise the row keeps its
                        // previous free-stock value.
                        d.CurrentFreeStock = decimal.Parse(tbl0Dr["freestock"].ToString());
                    }
                }

                // Accumulates one text line per distinct offer shape and is written to d.Offer
                // only after the whole loop completes.
                string Offers = "";
                // Table 1 holds one row per offer record; each row can carry up to two offer slots
                // (offer1 and offer2 columns).
                if (ds.Tables[1].Rows.Count > 0)
                {
                    try
                    {
                        // Every row adds zero, one or two OfferInfo entries, so OfferDetails may
                        // hold several tiers per batch and several batches per product.
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            OfferInfo offer = new OfferInfo();
                            // A slot counts only when its qualifying quantity is positive and it
                            // grants something: free quantity, a discount percent, or a discount
                            // amount.
                            if (CommonUtil.ConvertToDecimal(dr["off_offer1qty"].ToString()) > 0)
                            {
                                if (CommonUtil.ConvertToDecimal(dr["off_offer1fqty"].ToString()) > 0 || CommonUtil.ConvertToDecimal(dr["off_offer1Dis"].ToString()) > 0 || CommonUtil.ConvertToDecimal(dr["off_offer1DisAmt"].ToString()) > 0)
                                {
                                    offer.ProdCode = long.Parse(dr["off_prodCode"].ToString());
                                    offer.BatchId = long.Parse(dr["off_batchid"].ToString());
                                    offer.OfferQty = CommonUtil.ConvertToInt(dr["off_offer1qty"].ToString());
                                    offer.OfferFree = CommonUtil.ConvertToInt(dr["off_offer1fqty"].ToString());
                                    offer.OfferDiscount = CommonUtil.ConvertToDecimal(dr["off_offer1Dis"].ToString());
                                    offer.OfferDisAmt = CommonUtil.ConvertToDecimal(dr["off_offer1DisAmt"].ToString());
                                    // OfferID records which slot the tier came from (1 or 2), not
                                    // a database key, so ids repeat across rows.
                                    offer.OfferID = 1;
                                    OfferDetails.Add(offer);
                                }
                            }
                            if (CommonUtil.ConvertToDecimal(dr["off_offer2qty"].ToString()) > 0)
                            {
                                if (CommonUtil.ConvertToDecimal(dr["off_offer2fqty"].ToString()) > 0 || CommonUtil.ConvertToDecimal(dr["off_offer2Dis"].ToString()) > 0 || CommonUtil.ConvertToDecimal(dr["off_offer2DisAmt"].ToString()) > 0)
                                {
                                    // A fresh object is needed here; reusing the first one would
                                    // overwrite the entry already added for slot 1.
                                    offer = new OfferInfo();
                                    offer.ProdCode = long.Parse(dr["off_prodCode"].ToString());
                                    offer.BatchId = long.Parse(dr["off_batchid"].ToString());
                                    offer.OfferQty = CommonUtil.ConvertToInt(dr["off_offer2qty"].ToString());
                                    offer.OfferFree = CommonUtil.ConvertToInt(dr["off_offer2fqty"].ToString());
                                    offer.OfferDiscount = CommonUtil.ConvertToDecimal(dr["off_offer2Dis"].ToString());
                                    offer.OfferDisAmt = CommonUtil.ConvertToDecimal(dr["off_offer2DisAmt"].ToString());
                                    offer.OfferID = 2;
                                    OfferDetails.Add(offer);
                                }
                            }

                        }
                        // Grouping on quantity, free, percent and amount collapses identical tiers
                        // from different rows or batches, so each offer shape is listed once in
                        // the text.
                        foreach (OfferInfo ofr in OfferDetails.GroupBy(p => new { p.OfferQty, p.OfferFree, p.OfferDiscount, p.OfferDisAmt }).Select(g => new OfferInfo { OfferQty = g.Key.OfferQty, OfferFree = g.Key.OfferFree, OfferDiscount = g.Key.OfferDiscount, OfferDisAmt = g.Key.OfferDisAmt }))
                        {
                            string Discount = "";
                            string Free = "";
                            if (ofr.OfferDiscount > 0)
                            {
                                Discount = "[ Disc % " + ofr.OfferDiscount + " ]";
                            }
                            // When a tier has both a percent and an amount, the amount text
                            // replaces the percent text. For example, qty 10, free 2 and amount 5
                            // gives the line "10+2[ Disc Amt. 5 ]".
                            if (ofr.OfferDisAmt > 0)
                            {
                                Discount = "[ Disc Amt. " + ofr.OfferDisAmt + " ]";
                            }
                            if (ofr.OfferFree > 0)
                            {
                                Free = "+" + ofr.OfferFree;
                            }
                            // A tier of qty 10 with free 2 and no discount yields the line "10+2".
                            Offers = Offers + ofr.OfferQty.ToString() + Free + Discount + "\n";
                        }

                        // If any parse above throws, the empty catch leaves d.Offer unchanged, and
                        // OfferDetails keeps whatever entries were added before the failure.
                        d.Offer = Offers;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // With no current offers, this counts batch-based offers for this product,
                    // batch and company whose end date is before today and whose first-slot
                    // quantity is at least the row's quantity. A non-zero count only shows an
                    // alert.
                    int Expiry = CommonUtil.ConvertToInt((new DatabaseUtil().GetValue("Select Count(0) from  offer where  off_batchid='" + d.BatchCode + "'  and off_prodCode='" + d.ProductCode + "'   and off_companyid='" + companyID + "' and Off_Basedon='B' and off_Todt<convert(date,getdate()) and off_offer1qty>='" + CommonUtil.ConvertToDecimal(d.Qty.ToString()) + "'", "0")).ToString());
                    if (Expiry > 0)
                    {
                        AppMessages.DisplayAlertMessage(null, "Batch Offer Expired", 1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one KeyValues per batch row in ProductProp, built from the free total first and
        /// the eligible total second, or null when OfferDetails is empty.
        /// </summary>
        private List<KeyValues> GetValidOffer(string Qty, DataTable ProductProp)
        {
            List<KeyValues> OfferQtyFree = null;
            decimal qty = CommonUtil.ConvertToDecimal(Qty);
            bool isValidfreeQty = true;
            decimal minOfferMultiple = 0;
            decimal OfferElgQty = 0;
            decimal OfferFreeQty = 0;
            // Null or empty OfferDetails returns null rather than an empty list, so callers must
            // check for null.
            if (OfferDetails != null && OfferDetails.Count > 0)
            {
                OfferQtyFree = new List<KeyValues>();
                foreach (OfferInfo ofrDt in OfferDetails.OrderByDescending(x => x.OfferQty))
                {
                    foreach (DataRow dr in ProductProp.Rows)
                    {
                        long BatchID = long.Parse(dr["bat_batchid"].ToString());
                        decimal Quantity = CommonUtil.ConvertToDecimal(dr["bat_qty"].ToString()) - OfferElgQty;
                        decimal FreeQuantity = CommonUtil.ConvertToDecimal(dr["Bat_Fqty"].ToString()) - OfferFreeQty;
                        if (qty >= ofrDt.OfferQty)
                        {
                            minOfferMultiple = Math.Truncate(qty / ofrDt.OfferQty);
                            for (int i = 0; i < minOfferMultiple; i++)
                            {
                                if (OfferElgQty + OfferFreeQty <= Quantity + FreeQuantity)
                                {
                                    OfferFreeQty = OfferFreeQty + ofrDt.OfferFree;
                                    OfferElgQty = OfferElgQty + ofrDt.OfferQty;
                                }
                                if (OfferElgQty + OfferFreeQty > Quantity + FreeQuantity)
                                {
                                    isValidfreeQty = false;
                                    OfferFreeQty = OfferFreeQty - ofrDt.OfferFree;
                                    OfferElgQty = OfferElgQty - ofrDt.OfferQty;
                                    break;
                                }
                            }
                            qty = qty - OfferElgQty;
                        }
                    }


                }
                // The batch loop below starts again from the requested quantity and a fresh
                // validity flag.
                qty = CommonUtil.ConvertToDecimal(Qty);
                isValidfreeQty = true;
                //Scheme
                foreach (DataRow dr in ProductProp.Rows)
                {
                    long BatchID = long.Parse(dr["bat_batchid"].ToString());
                    // A batch's capacity is its stock plus its free stock; an offer block is kept
                    // only while eligible plus free units fit inside that sum.
                    decimal Quantity1 = CommonUtil.ConvertToDecimal(dr["bat_qty"].ToString());
                    decimal FreeQuantity1 = CommonUtil.ConvertToDecimal(dr["Bat_Fqty"].ToString());
                    // Totals restart for each batch, but qty is not reset between batches, so
                    // later batches see what earlier batches left.
                    OfferElgQty = 0;
                    OfferFreeQty = 0;
                    // Tiers are tried largest qualifying quantity first, so larger tiers take
                    // their share before smaller ones.
                    foreach (OfferInfo ofrDt in OfferDetails.OrderByDescending(x => x.OfferQty))
                    {
                        if (qty >= ofrDt.OfferQty)
                        {
                            // For example, qty 25 against a tier of 10 gives two whole blocks; the
                            // remainder 5 can only qualify for a smaller tier.
                            minOfferMultiple = Math.Truncate(qty / ofrDt.OfferQty);
                            // Blocks are added one at a time so the capacity check can stop at the
                            // last block that still fits.
                            for (int i = 0; i < minOfferMultiple; i++)
                            {
                                // For example, with tier 10+2 and capacity 20, the first block
                                // makes 12, which fits; the second makes 24, which is over.
                                if (OfferElgQty + OfferFreeQty <= Quantity1 + FreeQuantity1)
                                {
                                    OfferFreeQty = OfferFreeQty + ofrDt.OfferFree;
                                    OfferElgQty = OfferElgQty + ofrDt.OfferQty;
                                }
                                // The block that overflowed is removed again, so the totals stay
                                // at the last fitting amount (10 eligible, 2 free in the example
                                // above).
                                if (OfferElgQty + OfferFreeQty > Quantity1 + FreeQuantity1)
                                {
                                    isValidfreeQty = false;
                                    OfferFreeQty = OfferFreeQty - ofrDt.OfferFree;
                                    OfferElgQty = OfferElgQty - ofrDt.OfferQty;
                                    break;
                                }
                            }
                            qty = qty - OfferElgQty;
                        }
                        // Once a batch overflows, no smaller tiers are tried. The flag is not
                        // reset per batch, so following batches stop after their first tier.
                        if (!isValidfreeQty)
                        {
                            break;
                        }

                    }
                    // The free total is passed first and the eligible total second, the same order
                    // GetValidOffers uses.
                    OfferQtyFree.Add(new KeyValues(OfferFreeQty.ToString(), OfferElgQty.ToString()));
                }
            }
            // Null when there are no offer details; otherwise holds exactly one entry per row of
            // ProductProp.
            return OfferQtyFree;
        }

        /// <summary>
        /// Computes free and eligible totals for one batch, limited by CurrentStock, or returns
        /// null when OfferDetails is empty.
        /// </summary>
        private KeyValues GetValidOffers(string Qty, int BatchCode, decimal CurrentStock, decimal CurrentFreeStock)
        {
            KeyValues OfferQtyFree = null;
            bool isValidfreeQty = true;
            decimal OfferElgQty = 0;
            decimal OfferFreeQty = 0;
            decimal minOfferMultiple = 0;
            decimal qty = CommonUtil.ConvertToDecimal(Qty);
            if (OfferDetails != null && OfferDetails.Count > 0)
            {
                // Only tiers for the given batch count, tried from the largest qualifying quantity
                // down, as in GetValidOffer.
                foreach (OfferInfo ofrDt in OfferDetails.Where(w => w.BatchId == BatchCode).OrderByDescending(x => x.OfferQty))
                {
                    if (qty >= ofrDt.OfferQty)
                    {
                        minOfferMultiple = Math.Truncate(qty / ofrDt.OfferQty);
                        for (int i = 0; i < minOfferMultiple; i++)
                        {
                            // Unlike GetValidOffer, the cap here is CurrentStock alone, without
                            // adding free stock.
                            if (OfferElgQty + OfferFreeQty <= CurrentStock)
                            {
                                OfferFreeQty = OfferFreeQty + ofrDt.OfferFree;
                                OfferElgQty = OfferElgQty + ofrDt.OfferQty;
                            }
                            // The block that pushed the total over the stock is removed again and
                            // the remaining smaller tiers are skipped. For example, tier 10+2 with
                            // stock 20 and qty 25 ends with 10 eligible and 2 free.
                            if (OfferElgQty + OfferFreeQty > CurrentStock)
                            {
                                isValidfreeQty = false;
                                OfferFreeQty = OfferFreeQty - ofrDt.OfferFree;
                                OfferElgQty = OfferElgQty - ofrDt.OfferQty;
                                break;
                            }
                        }
                        qty = qty - OfferElgQty;
                    }
                    if (!isValidfreeQty)
                    {
                        break;
                    }
                }
                // With the "FreeValidation" setting on, a free total larger than the free stock is
                // dropped to 0 entirely rather than trimmed, while the eligible total is kept.
                if (GlobalVariables.GetConfiguration("FreeValidation").Equals("1"))
                {
                    if (OfferFreeQty > CurrentFreeStock)
                    {
                        OfferFreeQty = 0;
                    }
                }
                // Free first, eligible second. An empty tier match still returns an entry holding
                // "0" and "0".
                OfferQtyFree = new KeyValues(OfferFreeQty.ToString(), OfferElgQty.ToString());
            }
            return OfferQtyFree;
        }
        /// <summary>
        /// Get Offer From Master
        /// </summary>
        private decimal getOfferFromMaster(TransactionData CurData, ref string OfferElgQty, ref string OfferFreeQty, string StrRtn = "Free", bool QtyReload = true, bool AutoReloadQty = false, int Batchid = 0)
        {
            // Returns the free quantity, discount percent or discount amount chosen by StrRtn; it
            // may also change CurData.Qty and the scheme discount fields. Any exception is logged
            // and the value reached so far is returned.
            decimal Result = 0;
            try
            {
                bool isAskConfirm = true;
                // A false result from MFRRateSetting for "PurchaseOffer" turns off master offers
                // for this row.
                if (!MFRRateSetting(CurData, "PurchaseOffer"))
                {
                    return 0;
                }
                // An apply-for value of 3 turns master offers off. In the code below, 0 allows
                // both free quantity and discounts, 1 allows only free quantity, and 2 allows only
                // discounts.
                if (HeaderData.OfferMastApplyFor == 3)
                {
                    return 0;
                }
                // OfferMasterDetails has rows only after SetOfferValue's master branch found
                // offers, so SetOfferValue must run for this product first.
                if (OfferMasterDetails != null && OfferMasterDetails.Rows.Count > 0)
                {
                    // A Batchid of 0 means the caller did not choose a batch, so the row's own
                    // batch is used.
                    if (Batchid == 0)
                    {
                        Batchid = CurData.BatchCode;
                    }
                    List<KeyValuePair> parameters = new List<KeyValuePair>();
                    parameters.Add(new KeyValuePair("@ProductCode", CurData.ProductCode));
                    parameters.Add(new KeyValuePair("@Batchid", Batchid));
                    parameters.Add(new KeyValuePair("@Qty", CurData.Qty));
                    parameters.Add(new KeyValuePair("@companyid", CurData.CompanyCode));
                    parameters.Add(new KeyValuePair("@RoleID", GlobalVariables.roleId));
                    parameters.Add(new KeyValuePair("@ConfigCmpID", GlobalVariables.companyCode));
                    parameters.Add(new KeyValuePair("@SalesRate", CurData.Rate));

                    // The quantity sent is the row's quantity before any billing-quantity change
                    // below, so returned figures are based on the original quantity.
                    DataTable dt = new DatabaseUtil().ExecuteProcedure("GetSalesOfferMaster", parameters);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Nothing is applied unless the offer grants at least one of free
                        // quantity, a discount percent or a discount amount.
                        if (CommonUtil.ConvertToDecimal(dt.Rows[0]["OfferFree"].ToString()) > 0 || CommonUtil.ConvertToDecimal(dt.Rows[0]["SchDiscPer"].ToString()) > 0 || CommonUtil.ConvertToDecimal(dt.Rows[0]["SchAmt"].ToString()) > 0)
                        {
                            // Billing-quantity changes happen only when free quantity is allowed
                            // (apply-for 0 or 1).
                            if (HeaderData.OfferMastApplyFor == 0 || HeaderData.OfferMastApplyFor == 1)
                            {
                                // With QtyReload the user is asked before the quantity is
                                // replaced. Without it, the quantity is replaced silently only
                                // when AutoReloadQty is set.
                                if (QtyReload)
                                {
                                    if (CommonUtil.ConvertToDecimal(dt.Rows[0]["BillingQty"].ToString()) > 0)
                                    {
                                        // For example, a billing quantity of 12 on a row of 5 asks
                                        // whether to use 12 (Yes) or keep 5 (No).
                                        bool Result1 = AppMessages.DisplayConfirmMessage("Confirmation", "", "Min Offer Billing Qty is :" + dt.Rows[0]["BillingQty"].ToString() + "\n Yes = Apply Min Offer Qty(" + dt.Rows[0]["BillingQty"].ToString() + ") \n No = " + CurData.Qty.ToString(), "Yes");
                                        if (Result1)
                                        {
                                            CurData.Qty = dt.Rows[0]["BillingQty"].ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    if (AutoReloadQty)
                                    {
                                        if (CommonUtil.ConvertToDecimal(dt.Rows[0]["BillingQty"].ToString()) > 0)
                                        {
                                            CurData.Qty = dt.Rows[0]["BillingQty"].ToString();
                                        }
                                    }
                                }
                            }
                            // "Disc" and "DiscAmt" return the percent or amount only when
                            // discounts are allowed; with apply-for 1 they fall to the free branch
                            // below, which also allows apply-for 1.
                            if (StrRtn == "Disc" && (HeaderData.OfferMastApplyFor == 0 || HeaderData.OfferMastApplyFor == 2))
                            {
                                Result = CommonUtil.ConvertToDecimal(dt.Rows[0]["SchDiscPer"].ToString());
                            }
                            else if (StrRtn == "DiscAmt" && (HeaderData.OfferMastApplyFor == 0 || HeaderData.OfferMastApplyFor == 2))
                            {
                                Result = CommonUtil.ConvertToDecimal(dt.Rows[0]["SchAmt"].ToString());
                            }
                            else
                            {
                                // Any other StrRtn, including "" and the default "Free", returns
                                // the free quantity and fills the ref eligible and free strings,
                                // but only when free quantity is allowed.
                                if (HeaderData.OfferMastApplyFor == 0 || HeaderData.OfferMastApplyFor == 1)
                                {
                                    Result = CommonUtil.ConvertToDecimal(dt.Rows[0]["OfferFree"].ToString());
                                    OfferElgQty = dt.Rows[0]["OffElgQty"].ToString();
                                    OfferFreeQty = dt.Rows[0]["OffElgFree"].ToString();
                                }
                            }

                            // With StrRtn "" and no free quantity found, the scheme discount can
                            // be written straight onto the row instead of being returned.
                            if (StrRtn == "" && Result == 0)
                            {
                                if (GlobalVariables.GetConfiguration("AutoSchemeDiscount").Equals("1"))
                                {
                                    if (isAskConfirm)
                                    {
                                        if (HeaderData.OfferMastApplyFor == 0 || HeaderData.OfferMastApplyFor == 2)
                                        {
                                            // The percent takes priority; the amount is copied
                                            // only when the percent is 0, so the row never gets
                                            // both from this step.
                                            CurData.SchDiscount = CommonUtil.ConvertToDecimal(dt.Rows[0]["SchDiscPer"].ToString());
                                            if (CurData.SchDiscount == 0)
                                            {
                                                CurData.SchDiscountAmount = CommonUtil.ConvertToDecimal(dt.Rows[0]["SchAmt"].ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the method still returns Result, which is 0 unless a
                // value was chosen before the failure.
                CommonUtil.WriteErrorLog("Error-getOfferFromMaster ", ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// Get Offer Value
        /// </summary>
        private decimal GetOfferValue(string Qty, int BatchCode, ref string Offerid, int ProdCode, ref string OfferElgQty, ref string OfferFreeQty)
        {
            // Returns the total free quantity from greedy tier matching. Through the refs it also
            // returns the last matched tier's eligible and free quantities, with matched OfferIDs
            // prepended to Offerid.
            decimal OfferQty = 0;
            decimal MaxOfferFree = 0;
            decimal qty = 0;
            try
            {
                // With product-based offers the batch is ignored and tiers are filtered by product
                // code. A BatchCode of 0 with a ProdCode of 0 or less falls to the batch filter
                // and matches only tiers whose BatchId is 0.
                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Prod"))
                {
                    BatchCode = 0;
                }
                qty = CommonUtil.ConvertToDecimal(Qty);
                if (OfferDetails != null && OfferDetails.Count > 0)
                {
                    if (BatchCode == 0 && ProdCode > 0)
                    {
                        // Tiers run from the largest quantity down, so larger tiers take their
                        // share before smaller ones.
                        foreach (OfferInfo ofrDt in OfferDetails.Where(w => w.ProdCode == ProdCode).OrderByDescending(x => x.OfferQty))
                        {
                            if (qty >= ofrDt.OfferQty)
                            {
                                // Reaching a qualifying tier that carries any discount stops the
                                // whole search, so free quantity is counted only from tiers larger
                                // than the first discount tier reached.
                                if (ofrDt.OfferDisAmt > 0 || ofrDt.OfferDiscount > 0)
                                {
                                    break;
                                }
                                // Overwritten by each matched tier, so after the loop the refs
                                // describe the smallest tier applied, not the total.
                                OfferElgQty = ofrDt.OfferQty.ToString();
                                // For example, tiers 10+3 (id 1) and 5+1 (id 2) with qty 27: the
                                // 10 tier applies twice for 6 free and leaves 7, then the 5 tier
                                // applies once for 1 more free and leaves 2. The total is 7.
                                MaxOfferFree = Math.Truncate(qty / ofrDt.OfferQty);
                                OfferFreeQty = ofrDt.OfferFree.ToString();
                                OfferQty = OfferQty + (ofrDt.OfferFree * MaxOfferFree);
                                qty = qty - (MaxOfferFree * ofrDt.OfferQty);
                                // Ids are prepended, so the example above turns an empty Offerid
                                // into "2,1,".
                                Offerid = ofrDt.OfferID.ToString() + "," + Offerid;
                            }
                            // Stops once the quantity is used up. Otherwise smaller tiers are
                            // still tried against the remainder.
                            if (qty <= 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Same greedy walk as above, limited to tiers of the given batch.
                        foreach (OfferInfo ofrDt in OfferDetails.Where(w => w.BatchId == BatchCode).OrderByDescending(x => x.OfferQty))
                        {
                            if (qty >= ofrDt.OfferQty)
                            {
                                if (ofrDt.OfferDisAmt > 0 || ofrDt.OfferDiscount > 0)
                                {
                                    break;
                                }
                                OfferElgQty = ofrDt.OfferQty.ToString();
                                MaxOfferFree = Math.Truncate(qty / ofrDt.OfferQty);
                                OfferFreeQty = ofrDt.OfferFree.ToString();
                                OfferQty = OfferQty + (ofrDt.OfferFree * MaxOfferFree);
                                qty = qty - (MaxOfferFree * ofrDt.OfferQty);
                                Offerid = ofrDt.OfferID.ToString() + "," + Offerid;
                            }
                            if (qty <= 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return OfferQty;
        }

        /// <summary>
        /// Get Offer Discount Amount
        /// </summary>
        private decimal GetOfferDisAmount(string Qty, int BatchCode, ref string Offerid, int ProdCode, ref string OfferElgQty, ref string OfferDisAmt)
        {
            // Returns the summed discount amount from greedy tier matching, with the last matched
            // tier's quantity and amount in the refs. Errors are swallowed and the partial total
            // is returned.
            decimal DiscAmt = 0;
            decimal MaxOfferFree = 0;
            decimal qty = 0;
            try
            {
                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Prod"))
                {
                    BatchCode = 0;
                }
                qty = CommonUtil.ConvertToDecimal(Qty);
                if (OfferDetails != null && OfferDetails.Count > 0)
                {
                    if (BatchCode == 0 && ProdCode > 0)
                    {
                        // Unlike GetOfferValue, no tier stops the search, and tiers with a zero
                        // amount still use up quantity while adding nothing.
                        foreach (OfferInfo ofrDt in OfferDetails.Where(w => w.ProdCode == ProdCode).OrderByDescending(x => x.OfferQty))
                        {
                            if (qty >= ofrDt.OfferQty)
                            {
                                OfferElgQty = ofrDt.OfferQty.ToString();
                                MaxOfferFree = Math.Truncate(qty / ofrDt.OfferQty);
                                OfferDisAmt = ofrDt.OfferDisAmt.ToString();
                                // For example, tiers of 10 with amount 50 and 5 with amount 20
                                // against qty 27 give 2 × 50 + 1 × 20 = 120.
                                DiscAmt = DiscAmt + (ofrDt.OfferDisAmt * MaxOfferFree);
                                qty = qty - (MaxOfferFree * ofrDt.OfferQty);
                                Offerid = ofrDt.OfferID.ToString() + "," + Offerid;
                            }
                            if (qty <= 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (OfferInfo ofrDt in OfferDetails.Where(w => w.BatchId == BatchCode).OrderByDescending(x => x.OfferQty))
                        {
                            if (qty >= ofrDt.OfferQty)
                            {
                                OfferElgQty = ofrDt.OfferQty.ToString();
                                MaxOfferFree = Math.Truncate(qty / ofrDt.OfferQty);
                                OfferDisAmt = ofrDt.OfferDisAmt.ToString();
                                DiscAmt = DiscAmt + (ofrDt.OfferDisAmt * MaxOfferFree);
                                qty = qty - (MaxOfferFree * ofrDt.OfferQty);
                                Offerid = ofrDt.OfferID.ToString() + "," + Offerid;
                            }
                            if (qty <= 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return DiscAmt;
        }

        /// <summary>
        /// Get Offer Discount
        /// </summary>
        private decimal GetOfferDiscount(string Qty, int BatchCode, ref string Offerid, int ProdCode = 0)
        {
            // Returns the discount percent of the single largest tier the quantity reaches,
            // prepending that tier's id to Offerid. Percentages are not added across tiers.
            decimal Disc = 0;
            decimal qty = 0;
            try
            {
                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Prod"))
                {
                    BatchCode = 0;
                }

                qty = CommonUtil.ConvertToDecimal(Qty);
                if (OfferDetails != null && OfferDetails.Count > 0)
                {
                    if (BatchCode == 0 && ProdCode > 0)
                    {
                        // Batch handling is the same as in GetOfferValue; ProdCode defaults to 0,
                        // so without it the batch filter is used.
                        foreach (OfferInfo ofrDt in OfferDetails.Where(w => w.ProdCode == ProdCode).OrderByDescending(x => x.OfferQty))
                        {
                            if (qty >= ofrDt.OfferQty)
                            {
                                // The first qualifying tier wins even if its percent is 0. For
                                // example, qty 7 against tiers 10 at 5% and 5 at 2% returns 2.
                                Disc = ofrDt.OfferDiscount;
                                Offerid = ofrDt.OfferID.ToString() + "," + Offerid;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Same single-tier choice, limited to tiers of the given batch.
                        foreach (OfferInfo ofrDt in OfferDetails.Where(w => w.BatchId == BatchCode).OrderByDescending(x => x.OfferQty))
                        {
                            if (qty >= ofrDt.OfferQty)
                            {
                                Disc = ofrDt.OfferDiscount;
                                Offerid = ofrDt.OfferID.ToString() + "," + Offerid;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return Disc;
        }
        #endregion
    }


}
