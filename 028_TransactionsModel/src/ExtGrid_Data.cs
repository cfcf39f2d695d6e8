/*
 * Allocates a grid row's quantity and free quantity across stock batches and saves one transaction
 * row per batch used. BatchAutoSelect loads the product's batches through getProdBatchInfo and
 * decides the free quantity and scheme discount from the offer configuration. ChkOfferMaster,
 * ChkOffer and ChkDiscountOffer check that every batch the quantity would use carries the same
 * offer. BatchAutoSelect then walks the batches in the order returned, fills and saves the current
 * row, and, while quantity remains, adds a new row to TranData and moves on to it. The other
 * members read a weighing scale, show margin and profit messages, decide whether auto batching
 * applies, and restyle column headers.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using GarreDor.Common;

namespace TransactionsModel
{
    public partial class ExtGrid
    {
        #region TransactionData Manipulation

        /// <summary>
        /// Returns true at once, changing nothing, when autobatch is false. Otherwise it returns
        /// false on a zero billed quantity (unless onlyfree), no stock, a stock shortfall it can't
        /// scale down, a failed FinalValidate, a positive ChkBillMode check or a failed save. Rows
        /// saved before such an exit stay saved. It also returns false when a per-row validation or
        /// SetLovValue fails.
        /// </summary>
        public bool BatchAutoSelect(TransactionData data, bool autobatch, bool onlyfree = false, bool AutoUpdate = true, bool OffRelodQty = false)
        {
            // Succ starts true so that the non-autobatch path returns success. blnautoscheme
            // records whether an automatic free-quantity offer ended up applied.
            bool Succ = true, blnautoscheme = false;
            decimal scheme = 0;
            // strQty and strFree are filled by reference from the offer lookups and later give the
            // offer's billed and free sizes for the shortfall scaling. SaveValue counts rows
            // tagged with Reason "Auto".
            string strOffid = "", strQty = "", strFree = ""; int SaveValue = 0;
            if (autobatch == true)
            {
                decimal Qty, fQty;
                Qty = decimal.Parse(data.Qty);
                // fQty keeps the free quantity as entered, so it can be restored further down when
                // every free-offer setting is off.
                fQty = decimal.Parse(data.Free);
                if (data.RefNo == "RPFS")
                    onlyfree = true;
                // Both tests together reduce to Qty == 0, so any row with no billed quantity is
                // refused unless onlyfree is set. The user is alerted and the row is reset; in
                // AutoScreen mode the data is reset silently instead.
                if ((Qty == 0 && fQty != 0) || (Qty == 0 && fQty == 0))
                {
                    if (onlyfree == false)
                    {
                        if (AutoScreen == false)
                        {
                            AppMessages.DisplayAlertMessage("Only Free  Qty Not allowed for autobatch.");
                            ResetCurrentRow(data);
                        }
                        else if (AutoScreen == true)
                            data.ResetCurrentData();
                        return false;
                    }
                }
                // Rate and Discount are captured before any batch is loaded, so they can be put
                // back on each split row in interactive mode.
                var Rate = data.Rate; var Discount = data.Discount;
                var sqlParam = new List<KeyValuePair>();
                sqlParam.Add(new KeyValuePair("@ProdId", data.ProductCode));
                // The row's MFRCode is passed only for transaction ids 7 or 8 with SalesbasedOn 2,
                // a non-empty MFRCode and GodownBasedOnBilling set to "Batch". Otherwise "0" is
                // sent.
                if ((TransactionId == 7 || TransactionId == 8) && (HeaderData.SalesbasedOn == 2 && HeaderData.MFRCode != "" && GlobalVariables.GetConfiguration("GodownBasedOnBilling").Equals("Batch")))
                    sqlParam.Add(new KeyValuePair("@MFRCODE", HeaderData.MFRCode));
                else
                    sqlParam.Add(new KeyValuePair("@MFRCODE", "0"));

                // Picks the company filter: MulticompanyCodes for id 18, else the row's own
                // CompanyCode when non-zero, else the global company code.
                if(TransactionId == 18)
                    sqlParam.Add(new KeyValuePair("@companyid", GlobalVariables.MulticompanyCodes));
                else if(data.CompanyCode != 0)
                    sqlParam.Add(new KeyValuePair("@companyid", data.CompanyCode));
                else
                    sqlParam.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));

                sqlParam.Add(new KeyValuePair("@ConfigCmpId", GlobalVariables.companyCode));
                SetOfferValue(null, data);
                // Every later step reads this table: offer lookups use the bat_batchid of row 0,
                // and the allocation loop uses the rows in the order the procedure returns them.
                DataTable DtBatch = new DatabaseUtil().ExecuteProcedure("getProdBatchInfo", sqlParam);
                // No batches means no stock. The alert appears only outside AutoScreen, and the
                // method returns false without touching the row.
                if (DtBatch == null || DtBatch.Rows.Count <= 0)
                {
                    Succ = false;
                    if (AutoScreen == false)
                        AppMessages.DisplayAlertMessage("Stock Not Available");
                    return Succ;
                }


                bool skipfree = true;
                // When MFRRateSetting(data, "PurchaseOffer") is false, skipfree becomes false and
                // blocks every automatic free and scheme-discount lookup below.
                if (MFRRateSetting(data, "PurchaseOffer") == false)
                    skipfree = false;
                // With onlyfree set, all free-offer logic is skipped and data.Free stays as
                // entered.
                if (onlyfree == false) /// Free Qty Scheme Row will avoid
                {
                    // With OfferBasedOn "Master", free comes from getOfferFromMaster, but only if
                    // ChkOfferMaster confirms that the batches to be used share one offer id. A
                    // failed check forces Free to "0".
                    if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
                    {
                        if (GlobalVariables.GetConfiguration("AutoFree").Equals("1"))
                        {
                            if (skipfree == true)
                            {
                                blnautoscheme = ChkOfferMaster(data.Qty, DtBatch);
                                if (blnautoscheme == true)
                                {
                                    bool minQtyLoad = false;
                                    // minQtyLoad is passed as true only in AutoScreen mode with
                                    // SalOfferMinQtyload set to "1".
                                    if (AutoScreen && GlobalVariables.GetConfiguration("SalOfferMinQtyload").Equals("1"))
                                        minQtyLoad = true;
                                    data.Free = getOfferFromMaster(data, ref strQty, ref strFree, "Free", OffRelodQty, minQtyLoad, CommonUtil.ConvertToInt(DtBatch.Rows[0]["bat_batchid"].ToString())).ToString();
                                    if (CommonUtil.ConvertToDecimal(data.Free) == 0)
                                        blnautoscheme = false;
                                }
                                else
                                    data.Free = "0";
                                // Whatever path was taken, blnautoscheme finally means "automatic
                                // free is positive".
                                if (CommonUtil.ConvertToDecimal(data.Free) > 0)
                                    blnautoscheme = true;
                                else
                                    blnautoscheme = false;
                            }
                        }
                    }
                    else if ((TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 11))
                    {
                        if (GlobalVariables.GetConfiguration("AutoFree").Equals("1") && skipfree != false)
                        {
                            if (DtBatch.Rows.Count > 0)
                            {
                                // With OfferBasedOn "Prod", the consistency check across batches
                                // is skipped and the offer lookup runs directly.
                                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Prod"))
                                    blnautoscheme = true;
                                else
                                    blnautoscheme = ChkOffer(data.Qty, DtBatch, "Free");
                                if (blnautoscheme)
                                {
                                    scheme = GetOfferValue(data.Qty, int.Parse(DtBatch.Rows[0]["bat_batchid"].ToString()), ref strOffid, data.ProductCode, ref strQty, ref strFree);
                                    if (scheme > 0)
                                        data.Free = scheme.ToString();
                                    else
                                        data.Free = "0";
                                }
                                else
                                    data.Free = "0";
                            }
                            // scheme is only set by the lookup above, so blnautoscheme ends true
                            // only when that lookup returned a positive free quantity.
                            if (scheme > 0)
                                blnautoscheme = true;
                            else
                                blnautoscheme = false;

                        }
                        else
                        {
                            // With AutoFree off or skipfree false, the entered free is kept but
                            // compared with the eligible free Tempfq. Example: entered Free 5 and
                            // Tempfq 3 with SALDntAllowFreegreaterOffer "1" shows "Eligible Free
                            // Qty =3" and sets Free to 0.
                            var Tempfq = GetOfferValue(data.Qty, int.Parse(DtBatch.Rows[0]["bat_batchid"].ToString()), ref strOffid, data.ProductCode, ref strQty, ref strFree);
                            scheme = decimal.Parse(data.Free);
                            if (GlobalVariables.GetConfiguration("SALDntAllowFreegreaterOffer").Equals("1"))
                            {
                                if (Tempfq < scheme)
                                {
                                    if (!AutoScreen)
                                        ShowMessage("Eligible Free Qty =" + Tempfq.ToString());
                                    data.Free = "0"; scheme = 0;

                                }
                            }
                            // This check uses the same test under FreeValidation. If the previous
                            // check already zeroed scheme, this one can't fire again, because
                            // Tempfq < 0 would be needed.
                            if (GlobalVariables.GetConfiguration("FreeValidation").Equals("1"))
                            {
                                if (Tempfq < scheme)
                                {
                                    if (!AutoScreen)
                                        AppMessages.DisplayAlertMessage(null, "Eligible Free Qty =" + Tempfq.ToString());
                                    data.Free = "0"; scheme = 0;
                                }
                            }
                            if (scheme > 0)
                                blnautoscheme = true;
                            else
                                blnautoscheme = false;
                        }
                    }
                }
               
                // When FreeValidation, SALDntAllowFreegreaterOffer and AutoFree are all "0" and
                // the free quantity came out zero, the originally typed free quantity is put back.
                if (GlobalVariables.GetConfiguration("FreeValidation").Equals("0") && GlobalVariables.GetConfiguration("SALDntAllowFreegreaterOffer").Equals("0") && GlobalVariables.GetConfiguration("AutoFree").Equals("0") && CommonUtil.ConvertToDecimal(data.Free) == 0)
                    data.Free = fQty.ToString();

                var increaseRate = 0.00m;
                // The increase percentage is captured once and written back to the row before each
                // SetLovValue call, so every split row, including newly created ones, carries the
                // same value.
                increaseRate = data.IncreaseRatePerc;

                var remarks = "";
                // The remarks dialog opens only for ids 7, 8 and 1 with SALShowRemarkswin "1",
                // RowMode other than 3, and an interactive call (AutoUpdate and AutoScreen both
                // false). A null result becomes "", and the text is copied to every split row.
                if (TransactionId == 7 || TransactionId == 8 || TransactionId == 1)
                {
                    if (GlobalVariables.GetConfiguration("SALShowRemarkswin").Equals("1"))
                    {
                        if (RowMode != 3)
                        {
                            if (AutoUpdate == false && AutoScreen == false)
                            {
                                var win = new WinRemarks(data);
                                win.ShowDialog();
                                if (string.IsNullOrEmpty(data.Remarks))
                                    data.Remarks = "";
                                remarks = data.Remarks;
                            }
                        }
                    }
                }

                var BQty = CommonUtil.ConvertToDecimal(data.Qty);
                var TempFqty = CommonUtil.ConvertToDecimal(data.Free);
                // test is the total still to be placed across batches (billed plus free). BQty and
                // TempFqty track the billed and free parts. Example: Qty 10 and Free 2 give test
                // 12.
                var test = CommonUtil.ConvertToDecimal(data.Qty) + CommonUtil.ConvertToDecimal(data.Free);
                // The shortfall rescaling is attempted only when free is positive and stock is
                // short. Without an automatic scheme, nothing changes here and the loop simply
                // places what stock exists.
                if (TempFqty > 0)
                {
                    var totbatQty = CommonUtil.ConvertToDecimal(DtBatch.Compute("Sum([Bat_Qty])", "").ToString());
                    var totbatFqty = CommonUtil.ConvertToDecimal(DtBatch.Compute("Sum([Bat_Fqty])", "").ToString());
                    if (totbatQty + totbatFqty < BQty + TempFqty)
                    {
                        if (blnautoscheme == true)
                        {
                            // Fits whole offers into the available stock. Example: offer 10+2,
                            // stock total 30, request 30+6. offvalue is 30/12 = 2.5, truncated to
                            // 2; minusOff is 2×2 = 4 free; normalQty is 30−4 = 26; test becomes
                            // 30.
                            var tempoffqty = CommonUtil.ConvertToDecimal(strQty) + CommonUtil.ConvertToDecimal(strFree);
                            if (tempoffqty > 0)
                            {
                                var offvalue = (totbatQty + totbatFqty) / tempoffqty;
                                var valIn = offvalue.ToString();
                                // The fractional part is dropped by cutting the decimal's string
                                // form at the first '.', giving a whole number of offers.
                                if (valIn.Contains('.'))
                                    valIn = valIn.Substring(0, valIn.IndexOf('.', 0));
                                var replace = valIn;
                                var minusOff = CommonUtil.ConvertToDecimal(replace) * CommonUtil.ConvertToDecimal(strFree);
                                var normalQty = totbatQty + totbatFqty - minusOff;
                                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
                                {
                                    if (totbatQty + totbatFqty >= normalQty + minusOff)
                                    {
                                        BQty = normalQty;
                                        TempFqty = minusOff;
                                        test = normalQty + minusOff;
                                    }
                                    else
                                    {
                                        if (AutoScreen == false)
                                            AppMessages.DisplayAlertMessage("Stock Not Available");
                                        return false;
                                    }
                                }
                                else if (blnautoscheme == true && minusOff > 0)
                                {
                                    if (totbatQty + totbatFqty >= normalQty + minusOff)
                                    {
                                        BQty = normalQty;
                                        TempFqty = minusOff;
                                        test = normalQty + minusOff;
                                    }
                                    else
                                    {
                                        if (AutoScreen == false)
                                            AppMessages.DisplayAlertMessage("Stock Not Available");
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (AutoScreen == false)
                                        AppMessages.DisplayAlertMessage("Stock Not Available");
                                    return false;
                                }
                            }
                        }
                    }
                }

                // Scheme discounts are looked up only when no automatic free applied, AutoScheme
                // Discount is "1" and skipfree is true. A percentage is tried first, and an amount
                // is tried only if the percentage is zero.
                var strDiscount = 0.00m;
                var strDiscountAmt = 0.00m;
                var schemaOff = false;
                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
                {
                    if (blnautoscheme == false && GlobalVariables.GetConfiguration("AutoSchemeDiscount").Equals("1"))
                    {
                        if (skipfree == true)
                        {
                            schemaOff = ChkOfferMaster(data.Qty, DtBatch);
                            if (schemaOff == true)
                            {
                                // In Master mode, the "DiscAmt" lookup runs only when "Disc"
                                // returned zero. schemaOff is cleared when both return zero, so
                                // rows are not tagged "Auto" for an empty scheme.
                                strDiscount = getOfferFromMaster(data, ref strQty, ref strFree, "Disc", false, false, CommonUtil.ConvertToInt(DtBatch.Rows[0]["bat_batchid"].ToString()));
                                if (strDiscount == 0)
                                {
                                    strDiscountAmt = getOfferFromMaster(data, ref strQty, ref strFree, "DiscAmt", false, false, CommonUtil.ConvertToInt(DtBatch.Rows[0]["bat_batchid"].ToString()));
                                    if (strDiscountAmt == 0)
                                        schemaOff = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (blnautoscheme == false && GlobalVariables.GetConfiguration("AutoSchemeDiscount").Equals("1"))
                    {
                        if (skipfree == true)
                        {
                            var DisOffid = ""; 
                            if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Prod"))
                                schemaOff = true;
                            else
                                schemaOff = ChkOffer(data.Qty, DtBatch, "DisPer");
                            if (schemaOff)
                                strDiscount = GetOfferDiscount(data.Qty, int.Parse(DtBatch.Rows[0]["bat_batchid"].ToString()), ref DisOffid, data.ProductCode);
                            // Falls back to an amount discount whenever no percentage was found.
                            // schemaOff then reflects only the "DisAmt" consistency check.
                            if (strDiscount == 0)
                            {
                                schemaOff = false;
                                schemaOff = ChkOffer(data.Qty, DtBatch, "DisAmt");
                                if (schemaOff)
                                    strDiscountAmt = GetOfferDisAmount(data.Qty, int.Parse(DtBatch.Rows[0]["bat_batchid"].ToString()), ref strOffid, data.ProductCode, ref strQty, ref strFree);
                            }
                        }
                    }
                }

                // Each pass loads one batch into data, assigns it a share of test (free first),
                // validates and saves it, then swaps data for a fresh row if quantity remains.
                foreach (DataRow dRow in DtBatch.Rows)
                {
                    // DefaultView is indexed by the row's position in Rows; the two match only
                    // while the view has no sort or filter.
                    var DRowView = DtBatch.DefaultView[DtBatch.Rows.IndexOf(dRow)];
                    // test reaches 0 once everything has been placed; remaining batches are
                    // ignored.
                    if (test == 0)
                        break;
                    data.IncreaseRatePerc = increaseRate;
                    // A failed batch load marks failure, but the loop goes on to the next batch
                    // without saving. A later success sets Succ back to true.
                    if (SetLovValue(DRowView, "Batch", data) == false)
                    {
                        Succ = false;
                    }
                    else
                    {
                        Succ = true;
                        // In interactive mode (not id 11), the pre-loop Rate is restored under
                        // AllowRatechangeinnewline with BlnAutoBatchRateEdit, or for Producttype
                        // 3. A non-zero Discount is restored under AllowProductDiscount.
                        if (AutoUpdate == false && AutoScreen == false && TransactionId != 11)
                        {
                            if (GlobalVariables.GetConfiguration("AllowRatechangeinnewline").Equals("1") && BlnAutoBatchRateEdit)
                            {
                                data.Rate = Rate;
                            }
                            if (data.Producttype == 3)
                                data.Rate = Rate;
                            if (GlobalVariables.GetConfiguration("AllowProductDiscount").Equals("1") && Discount != 0)
                            {
                                data.Discount = Discount;
                            }                            
                        }
                        data.Remarks = remarks.ToString();

                        // The whole batch fits in what remains, so all of it goes to this row. If
                        // it is no larger than the remaining free, it all becomes free with Qty 0.
                        // Otherwise the remaining free is used up and the rest is billed. Example:
                        // test 12, TempFqty 2, batch 8 gives Free 2, Qty 6, test 4, TempFqty 0.
                        if (CommonUtil.ConvertToDecimal(DRowView["bat_qty"].ToString()) + CommonUtil.ConvertToDecimal(DRowView["bat_fqty"].ToString()) <= test)
                        {
                            if (CommonUtil.ConvertToDecimal(DRowView["bat_qty"].ToString()) + CommonUtil.ConvertToDecimal(DRowView["bat_fqty"].ToString()) <= TempFqty)
                            {
                                data.Free = (CommonUtil.ConvertToDecimal(DRowView["bat_qty"].ToString()) + CommonUtil.ConvertToDecimal(DRowView["bat_fqty"].ToString())).ToString("0.####");
                                data.Qty = "0";
                                test = test - (CommonUtil.ConvertToDecimal(DRowView["bat_qty"].ToString()) + CommonUtil.ConvertToDecimal(DRowView["bat_fqty"].ToString()));
                                TempFqty = TempFqty - (CommonUtil.ConvertToDecimal(DRowView["bat_qty"].ToString()) + CommonUtil.ConvertToDecimal(DRowView["bat_fqty"].ToString()));
                                if (blnautoscheme == true || schemaOff == true)
                                {
                                    data.Reason = "Auto";
                                    SaveValue++;
                                }
                            }
                            else
                            {
                                data.Free = TempFqty.ToString("0.####");
                                data.Qty = ((CommonUtil.ConvertToDecimal(DRowView["bat_qty"].ToString()) + CommonUtil.ConvertToDecimal(DRowView["bat_fqty"].ToString())) - TempFqty).ToString("0.####");
                                test = test - (CommonUtil.ConvertToDecimal(DRowView["bat_qty"].ToString()) + CommonUtil.ConvertToDecimal(DRowView["bat_fqty"].ToString()));
                                TempFqty = 0;
                                if (blnautoscheme == true || schemaOff == true)
                                {
                                    data.Reason = "Auto";
                                    SaveValue++;
                                }
                            }
                        }
                        else if (CommonUtil.ConvertToDecimal(DRowView["bat_qty"].ToString()) + CommonUtil.ConvertToDecimal(DRowView["bat_fqty"].ToString()) > test)
                        {
                            data.Qty = (test - TempFqty).ToString("0.####");
                            data.Free = TempFqty.ToString("0.####");
                            test = 0; TempFqty = 0; BQty = 0;
                            if (blnautoscheme == true || schemaOff == true)
                            {
                                if (SaveValue != 0)
                                {
                                    data.Reason = "Auto";
                                    SaveValue++;
                                }
                            }
                        }

                        // With AllowSchemeDiscount "1" and AutoSchemeDiscount "0", the row keeps
                        // its own SchDiscount; otherwise the looked-up percentage is applied.
                        if (GlobalVariables.GetConfiguration("AllowSchemeDiscount").Equals("1") && GlobalVariables.GetConfiguration("AutoSchemeDiscount").Equals("0"))
                            strDiscount = data.SchDiscount;
                        data.SchDiscount = strDiscount;
                        // An amount discount goes only to the first row that gets one, because
                        // strDiscountAmt is zeroed after use. Its SchDiscount is then derived
                        // through GetFormultoValue(data, 7).
                        if (data.SchDiscount == 0 && strDiscountAmt > 0)
                        {
                            data.SchDiscountAmount = strDiscountAmt;
                            strDiscountAmt = 0;
                            data.SchDiscount = CommonUtil.ConvertToDecimal(CommonUtil.GetFormultoValue(data, 7));
                        }
                        // A failed FinalValidate ends the whole method with false; rows saved in
                        // earlier passes are not undone.
                        if (FinalValidate(data) == false)
                            return false;
                       
                        // A row left with neither quantity nor free is neither validated nor
                        // saved.
                        if (!(CommonUtil.ConvertToDecimal(data.Qty) == 0 && CommonUtil.ConvertToDecimal(data.Free) == 0))
                        {
                            // The validations run in this order, and the first failure sets Succ
                            // false, which stops the loop further down.
                            if (CustomerMaxQtyValidate(data) == false)
                                Succ = false;                           
                            else if (SalesManMaxQtyValidate(data) == false)
                                Succ = false;                           
                            else if (SalesMinQtyMultiValidate(data) == false)
                                Succ = false;                           
                            else if (SalesMinQtyStripValidate(data) == false)
                                Succ = false;
                            else
                            {                           
                                SaveData Sdata = new SaveData(RowMode);
                                if (TransactionId == 18)
                                {
                                    // A positive ChkBillMode result resets the screen and aborts.
                                    // For ids other than 18, the check runs only when the header's
                                    // company is the global company.
                                    if(Sdata.ChkBillMode(HeaderData.Seqno,TransactionId,BillInformation))
                                    {
                                        OnResetScreen();
                                        return false;
                                    }     
                                }
                                else
                                {
                                    if (HeaderData.CompanyCode == GlobalVariables.companyCode)
                                    {
                                        if (Sdata.ChkBillMode(HeaderData.Seqno, TransactionId))
                                        {
                                            OnResetScreen();
                                            return false;
                                        }                          
                                    }
                                }                                                                
                                bool save;
                                // Under NetRate billing, NetRateRevert is applied to the row
                                // before it is saved.
                                if (BillingOn.Equals("NetRate"))
                                    NetRateRevert(data);
                                if (TransactionId == 18)
                                    save = Sdata.SaveCurrentRow(TransactionId, HeaderData, data, BillInformation, false, false);
                                else
                                    save = Sdata.SaveCurrentRow(TransactionId, HeaderData, data, false, false);
                                // After each successful save, totals are recalculated:
                                // company-wise summaries for id 18, ordinary totals otherwise.
                                if (save)
                                {
                                    if (TransactionId == 18)
                                        Sdata.CalculateCompanyWiseSummary(TransactionId, TranData, false, BillInformation);
                                    else
                                        Sdata.CalculateTotal(TransactionId, HeaderData, TranData,false, false, false);
                                    // A follow-on row is created only while quantity remains and
                                    // this is not the last batch. Quantity still left after the
                                    // last batch is not placed on any row.
                                    if ((test > 0) && (DtBatch.Rows.IndexOf(dRow) != DtBatch.Rows.Count - 1))
                                    {
                                        // Sno and RowSerial are one past the current maximum in
                                        // TransDetailData, so the new row sorts after the one just
                                        // saved.
                                        TransactionData newRow = new TransactionData(2)
                                        {
                                            Sno = TransDetailData.Max(m => m.Sno) + 1,
                                            RowSerial = TransDetailData.Max(m => m.RowSerial) + 1
                                        };
                                        // The new row inherits the order link, reference number, a
                                        // positive company code and, for order rows, the order
                                        // discount.
                                        newRow.OrderSeqno = data.OrderSeqno;
                                        newRow.RefNo = data.RefNo;
                                        if (data.CompanyCode > 0)
                                            newRow.CompanyCode = data.CompanyCode;
                                        if (data.OrderDiscount > 0 && newRow.OrderSeqno > 0)
                                        {
                                            newRow.Discount = data.OrderDiscount;
                                            newRow.OrderDiscount = data.OrderDiscount;
                                        }
                                        // The row is appended and made current: CurrentRowIndex
                                        // and RowSerialNo advance, RowMode becomes 1 and the same
                                        // product is loaded. Then data points to it, so the next
                                        // pass fills this row.
                                        TranData.Add(newRow);
                                        CurrentRowIndex++;
                                        if (AutoScreen == false) LabRateFrom.Text = "";
                                        RowSerialNo = TransDetailData.Max(m => m.RowSerial) + 1;
                                        RowMode = 1;
                                        SetProductValue(newRow, data.ProductCode.ToString());
                                        data = newRow;
                                        // The order discount is applied again after
                                        // SetProductValue, which ran after the first assignment.
                                        if (data.OrderDiscount > 0 && data.OrderSeqno > 0)
                                        {
                                            data.Discount = data.OrderDiscount;
                                        }
                                    }
                                }
                                else
                                {
                                    // A failed save ends the loop and the method returns false.
                                    Succ = save;
                                    break;
                                }
                            }
                            if (Succ == false)
                                break;
                        }
                    }
                }
            }
            return Succ;
        }

        /// <summary>
        /// Reads the scale through WeighingScaleGetValue, passing reOpen through, and formats the
        /// value to three decimals. Any exception is alerted and logged, and "0" is returned.
        /// </summary>
        private string Weighingscales(bool reOpen)
        {
            string strWeight = "0";
            try
            {
                strWeight = Calleria.Tools.CommonFunction.WeighingScaleGetValue(reOpen).ToString("0.000");
            }
            catch (Exception ex)
            {
                AppMessages.DisplayAlertMessage(null, "Problem in Weighing scales...");
                CommonUtil.WriteErrorLog(ex);
            }
            return strWeight;
        }
        /// <summary>
        /// Returns true when the batches the quantity would use all carry the same discount offers.
        /// The check runs only if GetOfferDiscount finds a positive discount for the first batch.
        /// </summary>
        private bool ChkDiscountOffer(string Qty, DataTable DtBatch)
        {
            bool blnavail = false;
            string orffer = "", strqty = "", otdisc = "";
            decimal intreturn = GetOfferDiscount(Qty, int.Parse(DtBatch.Rows[0]["bat_batchid"].ToString()), ref otdisc, 0);
            if (intreturn > 0)
            {
                // otdisc holds comma-separated offer slots. Each slot n reads columns
                // off_offer{n}qty and off_offer{n}Dis, giving a per-batch signature such as
                // "10-2/20-5". Empty entries are skipped.
                string[] arroff = otdisc.Split(',');
                decimal enterqty = decimal.Parse(Qty);
                foreach (DataRow row in DtBatch.Rows)
                {
                    strqty = "";
                    foreach (string Strin in arroff)
                    {
                        if (Strin != "")
                        {
                            if (strqty == "")
                                strqty = row["off_offer" + Strin + "qty"].ToString() + "-" + row["off_offer" + Strin + "Dis"].ToString();
                            else
                                strqty = strqty + "/" + row["off_offer" + Strin + "qty"].ToString() + "-" + row["off_offer" + Strin + "Dis"].ToString();
                        }
                    }
                    // This batch covers what remains, so it is compared with the earlier signature
                    // and the scan stops. Example: Qty 15 with batches of 10 and 20: the first
                    // leaves 5, and the second covers it and must match.
                    if (decimal.Parse(row["bat_qty"].ToString()) >= enterqty)
                    {
                        if (orffer == "")
                        {
                            orffer = strqty; blnavail = true;
                        }
                        else
                        {
                            if (orffer != strqty)
                            {
                                blnavail = false;
                                break;
                            }
                            else
                            {
                                blnavail = true;
                                break;
                            }
                        }
                        enterqty = 0;
                        break;
                    }
                    else
                    {
                        // A batch too small to finish records or compares its signature. Unlike
                        // ChkOffer, the first such batch leaves blnavail false until a later batch
                        // matches.
                        if (orffer == "")
                            orffer = strqty;
                        else
                        {
                            if (orffer != strqty)
                            {
                                blnavail = false;
                                break;
                            }
                            else
                                blnavail = true;
                        }
                    }
                    enterqty = enterqty - decimal.Parse(row["bat_qty"].ToString());

                }
            }
            else
                blnavail = false;
            return blnavail;
        }

        /// <summary>
        /// Returns true only when every batch used up to the one covering Qty has the same
        /// Bat_OfferID as the first batch. Any batch with offer id "0" makes the result false.
        /// </summary>
        private bool ChkOfferMaster(string Qty, DataTable DtBatch)
        {
            bool blnavail = false;
            string orffer = DtBatch.Rows[0]["Bat_OfferID"].ToString(); string strseqno = "";
            decimal enterqty = decimal.Parse(Qty);
            foreach (DataRow row in DtBatch.Rows)
            {
                strseqno = row["Bat_OfferID"].ToString();
                if (strseqno == "0")
                {
                    blnavail = false;
                    break;
                }
                // Example: Qty 15 with batches of 10 and 20, both with offer id 4. The first batch
                // sets true and leaves 5; the second covers it, matches and ends the scan with
                // true.
                if (decimal.Parse(row["bat_qty"].ToString()) >= enterqty)
                {
                    if (orffer == strseqno)
                        blnavail = true;
                    else if (orffer != strseqno)
                    {
                        blnavail = false;
                        break;
                    }
                    enterqty = 0;
                    break;
                }
                if (orffer == strseqno)
                    blnavail = true;
                else if (orffer != strseqno)
                {
                    blnavail = false;
                    break;
                }
                enterqty = enterqty - decimal.Parse(row["bat_qty"].ToString());
                orffer = row["Bat_OfferID"].ToString();
            }
            return blnavail;
        }

        /// <summary>
        /// Generalises ChkDiscountOffer. StrColumn selects the lookup and the column suffix: "Free"
        /// uses GetOfferValue with fqty, "DisPer" uses GetOfferDiscount with Dis, and "DisAmt" uses
        /// GetOfferDisAmount with DisAmt. Any other value leaves intreturn 0 and returns false.
        /// </summary>
        private bool ChkOffer(string Qty, DataTable DtBatch, string StrColumn)
        {
            bool blnavail = false;
            string orffer = "", strqty = "", otdisc = "";
            string OtQty = "", Otfree = "";
            string Coloumn = "fqty"; 
            decimal intreturn = 0;
            if (StrColumn == "Free")
            {
                 Coloumn = "fqty";
                 intreturn = GetOfferValue(Qty, int.Parse(DtBatch.Rows[0]["bat_batchid"].ToString()), ref otdisc, 0, ref OtQty, ref Otfree);
            }          
            else if (StrColumn == "DisPer")
            {
                 Coloumn = "Dis";
                 intreturn = GetOfferDiscount(Qty, int.Parse(DtBatch.Rows[0]["bat_batchid"].ToString()), ref otdisc, 0);
            }
            else if (StrColumn == "DisAmt")
            {
                Coloumn = "DisAmt";
                intreturn = GetOfferDisAmount(Qty, int.Parse(DtBatch.Rows[0]["bat_batchid"].ToString()), ref otdisc, 0, ref OtQty, ref Otfree);
            }
            if (intreturn > 0)
            {
                string[] arroff = otdisc.Split(',');
                decimal enterqty = decimal.Parse(Qty);
                foreach (DataRow row in DtBatch.Rows)
                {
                    strqty = "";
                    foreach (string Strin in arroff)
                    {
                        if (Strin != "")
                        {
                            if (strqty == "")
                                strqty = row["off_offer" + Strin + "qty"].ToString() + "-" + row["off_offer" + Strin + Coloumn].ToString();
                            else
                                strqty = strqty + "/" + row["off_offer" + Strin + "qty"].ToString() + "-" + row["off_offer" + Strin + Coloumn].ToString();
                        }
                    }
                    // The batch covering the remaining quantity ends the scan: it is true if it is
                    // the first batch or its signature matches the earlier ones.
                    if (decimal.Parse(row["bat_qty"].ToString()) >= enterqty)
                    {
                        if (orffer == "")
                        {
                            orffer = strqty; blnavail = true;
                        }
                        else
                        {
                            if (orffer != strqty)
                            {
                                blnavail = false;
                                break;
                            }
                            else
                            {
                                blnavail = true;
                                break;
                            }
                        }
                        enterqty = 0;
                        break;
                    }
                    else
                    {
                        // The first batch that can't finish the quantity records its signature and
                        // already counts as a match.
                        if (orffer == "")
                        { orffer = strqty; blnavail = true; }
                        else
                        {
                            if (orffer != strqty)
                            {
                                blnavail = false;
                                break;
                            }
                            else
                                blnavail = true;
                        }
                    }
                    enterqty = enterqty - decimal.Parse(row["bat_qty"].ToString());
                }
            }
            else
                blnavail = false;
            return blnavail;
        }

        /// <summary>
        /// Shows the current margin (formula 4) against the batch's previous margin from
        /// GetProductMargin. The previous margin is read from Bat_Retail_Margin for id 1 and from
        /// Bat_WholeSale_Margin otherwise. Messages appear only with ShowMargininPurchase "1", and
        /// the retail margin (formula 1) is added under PurchaseRetailMargin.
        /// </summary>
        private void ShowMargin(TransactionData CurrentRowData, bool View = false)
        {
            decimal cmargin = 0; decimal pmargin = 0; decimal rmargin = 0;
            cmargin = CommonUtil.ConvertToDecimal(CommonUtil.GetFormultoValue(CurrentRowData, 4));
            var sqlParam = new List<KeyValuePair>();
            sqlParam.Add(new KeyValuePair("@ProductCode", CurrentRowData.ProductCode));
            sqlParam.Add(new KeyValuePair("@BatchId", CurrentRowData.BatchCode));
            // @equal is sent as "1" for a normal call and "0" when View is true.
            if (View == false)
                sqlParam.Add(new KeyValuePair("@equal", "1"));
            else
                sqlParam.Add(new KeyValuePair("@equal", "0"));
            var MargResult = new DatabaseUtil().ExecuteProcedure("GetProductMargin", sqlParam);
            if (MargResult != null && MargResult.Rows.Count > 0)
            {
                if (TransactionId == 1)
                {
                    pmargin = CommonUtil.ConvertToDecimal(MargResult.Rows[0]["Bat_Retail_Margin"].ToString());
                }
                else
                    pmargin = CommonUtil.ConvertToDecimal(MargResult.Rows[0]["Bat_WholeSale_Margin"].ToString());
            }
            if (GlobalVariables.GetConfiguration("ShowMargininPurchase").Equals("1"))
            {
                if (GlobalVariables.GetConfiguration("PurchaseRetailMargin").Equals("1"))
                {
                    rmargin = CommonUtil.ConvertToDecimal(CommonUtil.GetFormultoValue(CurrentRowData, 1));
                    ShowMessage("Previous Margin :" + pmargin.ToString(GlobalVariables.GetDecimal) + "\n" + "Current Margin   :" + cmargin.ToString(GlobalVariables.GetDecimal) + "\n" + "Retail Margin   :" + rmargin.ToString(GlobalVariables.GetDecimal));
                }
                else
                    ShowMessage("Previous Margin :" + pmargin.ToString(GlobalVariables.GetDecimal) + "\n" + "Current Margin   :" + cmargin.ToString(GlobalVariables.GetDecimal));
            }
            // When the current grid column is Amount, the taxable value (formula 9) is shown as a
            // tooltip. Any exception, such as a missing current column, is ignored.
            try
            {
                string CoulmnName = myGrid.CurrentColumn.GetValue(ExDataGridTextColumn.NameProperty).ToString();
                if (CoulmnName == "Amount")
                {
                    decimal amount = CommonUtil.ConvertToDecimal(CommonUtil.GetFormultoValue(CurrentRowData, 9));
                    ShowToolTipMessage("Taxable value :" + amount.ToString(GlobalVariables.GetDecimal));
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Only ids 1, 7 and 18 show profit. The Calculations object is built before
        /// CalculateProfit runs. Failures are ignored, so the message shows whatever ProfitPercent
        /// and ProfitValue then hold.
        /// </summary>
        private void ShowProfit(TransactionData CurrentRowData)
        {
            if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18)
            {
                try
                {
                    var calc = new Calculations(CurrentRowData, TransactionId, false);
                    CurrentRowData.CalculateProfit();
                }
                catch
                { }
                ShowMessage("profit % :" + CurrentRowData.ProfitPercent.ToString(GlobalVariables.GetDecimal) + "\n" + "profit value   :" + CurrentRowData.ProfitValue.ToString(GlobalVariables.GetDecimal));
            }
        }

        /// <summary>
        /// Chooses the setting key by transaction id: 8 uses AllowAutoBatchDC, 11 uses
        /// AllowAutoBatchStockout, and 1, 7 and 18 use AllowAutoBatch. The result is true only when
        /// that key is "1", BlnAutoBatch is false and RowMode is neither 2 nor 3; other ids give
        /// false.
        /// </summary>
        private bool CheckIsAutoBatch()
        {
            bool Autobatch = false; string Billkey = "AllowAutoBatch";
            if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId ==8 || TransactionId ==11)
            {               
                if (TransactionId == 8)
                    Billkey = "AllowAutoBatchDC";
                else if (TransactionId == 11)
                    Billkey = "AllowAutoBatchStockout";
                else
                    Billkey = "AllowAutoBatch";                    
                if (GlobalVariables.GetConfiguration(Billkey).Equals("1") && BlnAutoBatch == false && RowMode != 2 && RowMode != 3)
                    Autobatch = true;
            }
            return Autobatch;
        }

        /// <summary>
        /// With Change true, columns whose names are in NonEditableColumn get tk_ColumnHeaderStyle1
        /// and all others tk_ColumnHeaderStyle; with Change false, every column gets the latter.
        /// Any exception, including a column that is not an ExDataGridTextColumn, is swallowed, and
        /// later columns stay unchanged.
        /// </summary>
        private void ChangeEditableColumnHeaderStyle(bool Change)
        {
            try
            {
                foreach (ExDataGridTextColumn columnHeaderCell in myGrid.Columns)
                {
                    string style = (Change && NonEditableColumn.Contains(columnHeaderCell.GetValue(ExDataGridTextColumn.NameProperty).ToString())) ? "tk_ColumnHeaderStyle1" : "tk_ColumnHeaderStyle";
                    columnHeaderCell.HeaderStyle = (Style)TryFindResource(style);
                }                
            }
            catch
            { }
        }
        #endregion
    }
}
