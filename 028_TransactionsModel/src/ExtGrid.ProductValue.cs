/*
 * Fills one transaction grid row from the product master when a product code is entered, and
 * decides whether that product may be used on the current transaction. SetProductValue runs the
 * getProductData stored procedure once. It then runs a chain of checks on the first returned row;
 * the early checks show an alert, set the row's ProductCode to 0 and return false at once. A
 * product that passes has its rates, units, packing, HSN, tax, discount and godown fields filled,
 * in branches chosen by TransactionId, RowMode, AutoScreen and configuration flags read through
 * GlobalVariables.GetConfiguration. Grid columns located through DataProperty are made editable or
 * read-only along the way. Near the end, the helpers MFRRateSetting, SetTaxHSNCode,
 * SetMultiUnitRate, SetCstTax and SetGSTExempted run in a fixed order, and the zero-tax blocks
 * replace tax fields set earlier in the method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using GarreDor.Common;
using System.Windows.Interop;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for ExtGrid.xaml
    /// </summary>
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true when the product is accepted into the row. Returns false when it is
        /// rejected, or when a matrix dialog takes over the row. The row is changed in place even
        /// on rejection: fields written before the failing check keep their new values, and only
        /// ProductCode (sometimes with ProductName) is cleared. int.Parse(productcode) runs before
        /// any check, so a code that is not an integer throws FormatException instead of returning
        /// false.
        /// </summary>
        public bool SetProductValue(TransactionData selectedRow, string productcode)
        {
            // Early checks return straight away. The later checks (HSN tax, CST, GST exemption,
            // duplicate rows, matrix) only set this to false and let the rest of the method run,
            // so the row can end up filled while the result is false.
            bool retvalue=true;

            // Picking a different product clears the batch, quantities and rate left by the
            // previous product so they are not carried over. Picking the same code again keeps
            // them. In RowMode 2 the change is also recorded in BlnproductChanged.
            if (int.Parse(productcode) != selectedRow.ProductCode)
            {
                selectedRow.BatchCode = 0;
                selectedRow.Batch = "";
                selectedRow.Qty ="0";
                selectedRow.Free = "0";
                selectedRow.Rate = 0;
                if(RowMode==2)
                    BlnproductChanged=true;
            }
            // The new code is stored before validation because later queries read it from the row,
            // such as the banned-product count, the weight-unit lookups and the pending temp stock
            // query. Each rejection path resets it to 0.
            selectedRow.ProductCode = int.Parse(productcode);

            // Builds the getProductData parameters. For ids 18 and 10, or when
            // MultiCompTransactionId is positive, the company filter is the multi-company code
            // list. Otherwise it is the row's own company when that is positive, and the global
            // company code when it is not.
            List<KeyValuePair> QueryKeyValue = new List<KeyValuePair>();
            QueryKeyValue.Add(new KeyValuePair("@ProductCode", productcode));
            if (TransactionId == 18 || TransactionId == 10) //OFFINV =IN Inventory=10
                QueryKeyValue.Add(new KeyValuePair("@companyCode", GlobalVariables.MulticompanyCodes));
            else if (MultiCompTransactionId > 0)
                QueryKeyValue.Add(new KeyValuePair("@companyCode", GlobalVariables.MulticompanyCodes));
            else
            {
                if (selectedRow.CompanyCode > 0)
                    QueryKeyValue.Add(new KeyValuePair("@companyCode", selectedRow.CompanyCode));
                else
                    QueryKeyValue.Add(new KeyValuePair("@companyCode", GlobalVariables.companyCode));
            }
            // Only the first table and its first row are used. When the procedure returns no rows,
            // none of the checks or assignments below run, and the method returns true with only
            // ProductCode and the cleared batch, quantity and rate fields changed.
            DataTable dt = (new DatabaseUtil().ExecuteDataSetProcedure("getProductData", QueryKeyValue)).Tables[0];
            if (dt.Rows.Count > 0)
            {
                // The SaveData check decides, from the product row, whether the product is allowed
                // on this TransactionId. The alert names the screen through
                // TransactionScreen.ScreenCaption.
                if (!new SaveData(1).ValidateProductAllowedToTransaction(TransactionId, dt.Rows[0]))
                {
                    AppMessages.DisplayAlertMessage("Product Not Allowed to do " + TransactionScreen.ScreenCaption[TransactionId]);
                    selectedRow.ProductCode = 0;
                    retvalue = false;
                    return retvalue;
                }

                // Casting a column straight to bool, as here and in later checks, throws
                // InvalidCastException when the column holds DBNull. These flag columns therefore
                // need a value for every product that getProductData returns.
                if (TransactionId == 20 && (bool)dt.Rows[0]["Mfr_AllowExpiryRtn"] == false)
                {
                    AppMessages.DisplayAlertMessage("MFR Product Not Allowed to do Expiry Management..");
                    selectedRow.ProductCode = 0;
                    retvalue = false;
                    return retvalue;
                }

                // For ids 7, 1 and 18, both the manufacturer flag and the rack flag must allow
                // billing. Either one being false rejects the product.
                if (TransactionId == 7 || TransactionId == 1 || TransactionId == 18) //Invoice,Purchase Return
                {
                    if ((bool)dt.Rows[0]["Mfr_AllowBill"]==false)
                    {
                        AppMessages.DisplayAlertMessage("MFR Product Not Allowed to do Sales..");
                        selectedRow.ProductCode = 0;
                        retvalue = false;
                        return retvalue;
                    }

                    if ((bool)dt.Rows[0]["Rack_AllowBill"] == false)
                    {
                        AppMessages.DisplayAlertMessage("Rack Product Not Allowed to do Sales..");
                        selectedRow.ProductCode = 0;
                        retvalue = false;
                        return retvalue;
                    }
                }

                if (TransactionId == 7 || TransactionId == 1 || TransactionId == 18) //Invoice,Purchase Return
                {
                    // ProductCondition is an SQL fragment naming the manufacturer codes that are
                    // excluded for this header.
                    if (!string.IsNullOrEmpty(HeaderData.ProductCondition))
                    {
                        // Replacing the fragment's prefix and its closing bracket with commas
                        // turns it into a comma-wrapped list, so one Contains call can test a
                        // whole code. For example, "  and Prod_mfrcode not in (12,45)  " becomes
                        // ",12,45,". Manufacturer 45 matches ",45," while manufacturer 4 does not.
                        // The replacements match the exact spacing and case of the fragment.
                        string Condition = HeaderData.ProductCondition.Replace(@"  and Prod_mfrcode not in (", ",").Replace(@")  ", ",");
                        if (Condition.Contains("," + dt.Rows[0]["prod_mfrcode"].ToString() + ","))
                        {
                            AppMessages.DisplayAlertMessage("MFR Product Not Allowed to do Sales Check Profile are Mapped Customer only Allowed..");
                            selectedRow.ProductCode = 0;
                            retvalue = false;
                            return retvalue;
                        }
                    }
                }

                // Both manufacturer fields are set before MFRRateSetting receives the row. A false
                // result from its "AllowSales" check rejects the product.
                selectedRow.MfrCode = int.Parse(dt.Rows[0]["prod_mfrcode"].ToString());
                selectedRow.ProdMfrCode = int.Parse(dt.Rows[0]["prod_mfrcode"].ToString());
                if (!MFRRateSetting(selectedRow, "AllowSales"))
                {
                    selectedRow.ProductCode = 0;
                    retvalue = false;
                    return retvalue;
                }

                // When the CustomerBannedProduct setting is "1", ids 1, 7, 18 and 8 count the
                // active ban entries for this customer, company and product. Any count above zero
                // rejects the product. The query's fallback value is "0".
                if (GlobalVariables.GetConfiguration("CustomerBannedProduct").Equals("1"))
                {
                    if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8)
                    {
                        int BannedProd = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(" Select Count(0) from Cust_BannedProduct where CBP_CustCode="
                            + HeaderData.Code + " and CBP_Companyid=" + HeaderData.CompanyCode + " and CBP_prodCode=" + selectedRow.ProductCode + " and CBP_Flag=1", "0").ToString());
                        if (BannedProd > 0)
                        {
                            AppMessages.DisplayAlertMessage("Product Banned For this Customer " + HeaderData.Name);
                            selectedRow.ProductCode = 0;
                            retvalue = false;
                            return retvalue;
                        }
                    }
                }

                if ((TransactionId == 1 || TransactionId == 7 || TransactionId == 18))
                {
                    // With HSNCodeValidateinsales set to "1", a product whose HSN code converts to
                    // 0 is rejected on ids 1, 7 and 18.
                    if (GlobalVariables.GetConfiguration("HSNCodeValidateinsales").Equals("1") && CommonUtil.ConvertToInt(dt.Rows[0]["Prod_HSNCode"].ToString()) == 0)
                    {
                        AppMessages.DisplayAlertMessage("HSN Code Not Available in Product Master \nProduct Not Allowed to do " + TransactionScreen.ScreenCaption[TransactionId]);
                        selectedRow.ProductCode = 0;
                        retvalue = false;
                        return retvalue;
                    }
                    // The due, blocked and inactive-batch figures only trigger alerts and never
                    // reject the product. Each alert appears only when its column exists in the
                    // result, its value is above 0, and the screen is not AutoScreen.
                    if (dt.Columns.Contains("DueQty"))
                        if (CommonUtil.ConvertToDecimal(dt.Rows[0]["DueQty"].ToString()) > 0 && !AutoScreen)
                            AppMessages.DisplayAlertMessage("Due Qty :" + dt.Rows[0]["DueQty"].ToString());
                    if (dt.Columns.Contains("blockedQty"))
                        if (CommonUtil.ConvertToDecimal(dt.Rows[0]["blockedQty"].ToString()) > 0&& !AutoScreen)
                            AppMessages.DisplayAlertMessage("Blocked Qty :" + dt.Rows[0]["blockedQty"].ToString());

                    if (dt.Columns.Contains("BlockedBatch"))
                        if (CommonUtil.ConvertToDecimal(dt.Rows[0]["BlockedBatch"].ToString()) > 0&&!AutoScreen)
                            AppMessages.DisplayAlertMessage("Inactive Batch Count :" + dt.Rows[0]["BlockedBatch"].ToString());

                }

                // Producttype 3 is turned away unless BlnAllowService is set. The same column is
                // read again near the end of the method, so both reads give the same value.
                selectedRow.Producttype = CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_Type"].ToString());
                selectedRow.ServiceLedgercode = CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_ServiceLedgerCode"].ToString());
                if (selectedRow.Producttype == 3 && !BlnAllowService)
                {
                    AppMessages.DisplayAlertMessage("Service Not Allowed to do " + TransactionScreen.ScreenCaption[TransactionId]);
                    selectedRow.ProductCode = 0;
                    retvalue = false;
                    return retvalue;
                }

                if (TransactionId == 8 || TransactionId == 7)
                {
                    // An FSSAI-flagged product on ids 8 and 7, with SALFSSAIValidate set to "1",
                    // needs a customer FSSAI number of at least 5 characters. For example, "1234"
                    // is rejected, and so are null and empty values.
                    if (((bool)dt.Rows[0]["Prod_IsFssai"]) && GlobalVariables.GetConfiguration("SALFSSAIValidate").Equals("1"))
                    {
                        if (string.IsNullOrEmpty(HeaderData.FssaiNo) || HeaderData.FssaiNo.Length < 5)
                        {
                            AppMessages.DisplayAlertMessage("Fssai License Number not Available in Customer \n Fssai Product Not Allowed to do " + TransactionScreen.ScreenCaption[TransactionId]);
                            selectedRow.ProductCode = 0;
                            retvalue = false;
                            return retvalue;
                        }
                    }
                }


                // Ids 8, 7, 18 and 9 get the plain product name and the product's own company
                // code. Every other id gets the name with "\nRack :" and the rack number on a
                // second line. Int32.Parse throws if Prod_CompanyID is empty.
                if (TransactionId == 8 || TransactionId == 7 || TransactionId == 18 || TransactionId == 9) //Invoice,Purchase Return,Offline Inv
                {
                    selectedRow.ProductName = dt.Rows[0]["prod_name"].ToString();
                    selectedRow.CompanyCode = Int32.Parse(dt.Rows[0]["Prod_CompanyID"].ToString());
                    // Only id 18 looks up the company short name. A company not found in
                    // GetCompanyInfo leaves the previous short name on the row.
                    if (TransactionId == 18) //Out Inventory and SR
                    {
                        DataRow CompRow = GlobalVariables.GetCompanyInfo(selectedRow.CompanyCode);
                        if (CompRow != null)
                            selectedRow.CompanyShortName = CompRow["cmp_shortname"].ToString();
                    }
                }
                else
                    selectedRow.ProductName = dt.Rows[0]["prod_name"].ToString() + "\nRack :" + dt.Rows[0]["prod_rackno"].ToString();
                // This runs after the block above, so for any id with a positive
                // MultiCompTransactionId it replaces a rack-suffixed name with the plain name and
                // resets the company fields from the product.
                if (MultiCompTransactionId > 0) //Pur Return only
                {
                    selectedRow.ProductName = dt.Rows[0]["prod_name"].ToString();
                    selectedRow.CompanyCode = Int32.Parse(dt.Rows[0]["Prod_CompanyID"].ToString());
                    DataRow CompRow = GlobalVariables.GetCompanyInfo(selectedRow.CompanyCode);
                    if (CompRow != null)
                        selectedRow.CompanyShortName = CompRow["cmp_shortname"].ToString();
                }
                                        
                // DntallowCashDisc is reset here. For the sales ids it is reloaded from
                // prdd_dncashdis further down, and it can still be forced to 1 by the mapped MFR
                // profile or by the MFRRateSetting "DntallowCashDisc" check.
                selectedRow.DntallowCashDisc = 0;
                selectedRow.AllowReclaim = (bool)dt.Rows[0]["Mfr_AllowReclaim"];
                selectedRow.ProdUOM = dt.Rows[0]["Prod_UOM"].ToString();
                selectedRow.ProdWeight = dt.Rows[0]["Prod_WeightPerUnit"].ToString();
                selectedRow.AllowNegativeStock = (bool)dt.Rows[0]["Prod_AllowNegativeStock"];

                // The bulk and assembly fields are zeroed so a previous product's values do not
                // stay on the row. Only ids 7, 18, 9 and 1 load them again.
                selectedRow.StkAffBulkItem = 0;
                selectedRow.BulkItemCode = 0;
                selectedRow.IsassembleProd = 0;

                if (TransactionId == 7 || TransactionId == 18 || TransactionId==9 || TransactionId == 1) //Invoice and SR,offline inv
                {
                    selectedRow.IsassembleProd =CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_Isassemble"].ToString());
                    selectedRow.StkAffBulkItem = CommonUtil.ConvertToInt(dt.Rows[0]["Prod_BulkStkAff"].ToString());
                    // A product whose stock counts against a bulk item needs weight units for both
                    // itself and the bulk item from dbo.GetProductWeightUnit. ProdWeight is
                    // replaced by the function's result instead of the master column. If either
                    // weight converts to 0, the product is rejected.
                    if (selectedRow.StkAffBulkItem == 1)
                    {
                        selectedRow.BulkItemCode = CommonUtil.ConvertToInt(dt.Rows[0]["Prod_BulkItemCode"].ToString());
                        selectedRow.BulkWeightunit = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Select dbo.GetProductWeightUnit('" + selectedRow.BulkItemCode + "',0)", "0").ToString());
                        selectedRow.ProdWeight = new DatabaseUtil().GetValue("Select dbo.GetProductWeightUnit('" + selectedRow.ProductCode + "',0)", "0").ToString();

                        if (selectedRow.BulkWeightunit==0 || CommonUtil.ConvertToDecimal(selectedRow.ProdWeight)==0)
                        {
                            AppMessages.DisplayAlertMessage("Weight Unit Not Found Please  Check it..");
                            selectedRow.ProductCode = 0;
                            retvalue = false;
                            return retvalue;
                        }
                    }
                }

                // UnitBaseUnit defaults to 1. With AllowMultiUnit set to "1", ids 2, 23, 3, 12, 11
                // and 5 take the purchase-unit columns and ids 7, 18, 9, 1 and 8 take the
                // sales-unit columns. Any other id keeps a base of 1 and leaves UnitCode and
                // UnitName as they were.
                selectedRow.UnitBaseUnit = 1;
                if (GlobalVariables.GetConfiguration("AllowMultiUnit").Equals("1"))
                {
                    if (TransactionId == 2 || TransactionId == 23 || TransactionId == 3 || TransactionId == 12 || TransactionId == 11 || TransactionId == 5)
                    {
                        selectedRow.UnitCode = CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_PurchaseUnit"].ToString());
                        selectedRow.UnitName = dt.Rows[0]["PurchaseUnit"].ToString();
                        selectedRow.UnitBaseUnit = CommonUtil.ConvertToDecimal(dt.Rows[0]["PurchaseUnitBase"].ToString());
                    }
                    else if (TransactionId == 7 || TransactionId == 18 || TransactionId == 9 || TransactionId == 1 || TransactionId == 8)
                    {
                        selectedRow.UnitCode = CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_SalesUnit"].ToString());
                        selectedRow.UnitName = dt.Rows[0]["SalesUnit"].ToString();
                        selectedRow.UnitBaseUnit = CommonUtil.ConvertToDecimal(dt.Rows[0]["SalesUnitBase"].ToString());
                    }
                }
                else
                    selectedRow.UnitBaseUnit = 1;


                selectedRow.Packing = dt.Rows[0]["prod_pack"].ToString();
                selectedRow.EANCODE = dt.Rows[0]["Prod_EANCODE"].ToString();

                // With AllowMultiplePacking set to "1", the packing text from prod_pack is
                // replaced by the packing column, and the packing code is stored as well.
                if (GlobalVariables.GetConfiguration("AllowMultiplePacking").Equals("1"))
                {
                    selectedRow.PackingCode = int.Parse(dt.Rows[0]["packingcode"].ToString());
                    selectedRow.Packing = dt.Rows[0]["packing"].ToString();
                }

                selectedRow.BoxPacking = dt.Rows[0]["prod_boxpack"].ToString();
                // prod_baseunit and Prod_BoxUnit are parsed with int.Parse, which throws on an
                // empty value. A BoxUnit of 0 is stored as 1, so the row never receives a zero box
                // unit from this method.
                selectedRow.BaseUnit = int.Parse(dt.Rows[0]["prod_baseunit"].ToString());
                selectedRow.BoxUnit = int.Parse(dt.Rows[0]["Prod_BoxUnit"].ToString());
                if (selectedRow.BoxUnit == 0)
                    selectedRow.BoxUnit = 1;

                    // HSNCode and HSNid come from the same integer conversion, one kept as text
                    // and one as a number. StrHSN keeps the vcm_Code text from the same result
                    // row.
                    selectedRow.HSNCode = CommonUtil.ConvertToInt(dt.Rows[0]["Prod_HSNCode"].ToString()).ToString();
                    selectedRow.HSNid = CommonUtil.ConvertToInt(dt.Rows[0]["Prod_HSNCode"].ToString());
                    selectedRow.StrHSN = dt.Rows[0]["vcm_Code"].ToString();
                // For these flags only the text "1" counts as true. Any other value gives false.
                selectedRow.MustMRP = dt.Rows[0]["Prod_MustMRP"].ToString() == "1" ? true : false;
                selectedRow.MustExpiry = dt.Rows[0]["Prod_MustExpiry"].ToString() == "1" ? true : false;
                selectedRow.MinMargin = CommonUtil.ConvertToDecimal(dt.Rows[0]["Prdd_MinMargin"].ToString());
                selectedRow.AllowExpiryDays = CommonUtil.ConvertToInt(dt.Rows[0]["Pcat_AllowExpiryDays"].ToString());

                // Unlike the CommonUtil conversions, decimal.Parse throws FormatException on an
                // empty string, which is what a DBNull column gives through ToString. Currentstock
                // and the recent-rate columns parsed this way must therefore hold a value.
                selectedRow.CurrentFreeStock = decimal.Parse(dt.Rows[0]["Currentstock"].ToString());
                
                // On ids 2 and 23, DontAllowDiscount is true unless Prod_AllowPurDisc is "1". The
                // retail and wholesale margins are loaded only with PurAutoCalcRate set to "1".
                // Every other id copies prod_allowanydisc into DontAllowDiscount as it stands.
                if (TransactionId == 2 || TransactionId == 23) //Purchase and Consign Purchase
                {
                    selectedRow.DontAllowDiscount = dt.Rows[0]["Prod_AllowPurDisc"].ToString() == "1" ? false : true;
                    if (GlobalVariables.GetConfiguration("PurAutoCalcRate").Equals("1"))
                    {
                        selectedRow.RetailMargin = CommonUtil.ConvertToDecimal(dt.Rows[0]["Prdd_Retail_Margin"].ToString());
                        selectedRow.WholeSaleMargin = CommonUtil.ConvertToDecimal(dt.Rows[0]["Prdd_WholeSale_Margin"].ToString());
                    }
                }
                else
                {
                   selectedRow.DontAllowDiscount = (bool)dt.Rows[0]["prod_allowanydisc"];
                }

                selectedRow.IsScheduleDrug = int.Parse(dt.Rows[0]["IsSchduled"].ToString());
                
                selectedRow.IsNRXDrug = (bool)dt.Rows[0]["Prod_IsNRX"];
                // An NRX product is refused on ids 7, 18 and 8 when the header does not allow NRX
                // products and the screen is not AutoScreen. The name is cleared too. On other ids
                // the flag is only recorded.
                if (selectedRow.IsNRXDrug && !HeaderData.AllowNRXproduct && !AutoScreen)
                {
                    if (TransactionId == 7 || TransactionId == 18 || TransactionId == 8) //Invoice,Purchase Return,Quotation Invoice
                    {
                        AppMessages.DisplayAlertMessage("NRX(Narcotic drugs) product Not Allow to Sales this Customer");
                        selectedRow.ProductCode = 0;
                        selectedRow.ProductName = "";
                        retvalue = false;
                        return retvalue;
                    }
                }

                // The default rate is the recent sales rate per base unit, with a base unit of 0
                // or less treated as 1. For example, a sales rate of 120 with base unit 12 gives a
                // rate of 10, and base unit 0 gives 120. Purchase-side ids replace this rate
                // further down.
                int Baseunit = selectedRow.BaseUnit > 0 ? selectedRow.BaseUnit : 1;
                selectedRow.Rate = decimal.Parse(dt.Rows[0]["PROD_Recent_salrate"].ToString()) / (decimal)Baseunit;
                selectedRow.MRPRate = decimal.Parse(dt.Rows[0]["prod_recent_MRP"].ToString());
                selectedRow.CostRate = decimal.Parse(dt.Rows[0]["Prod_Recent_CostRate"].ToString());
                selectedRow.MinBillingQty = dt.Rows[0]["Prod_MinBillQty"].ToString();
                selectedRow.MaxBillingQty = dt.Rows[0]["Prod_MaxBillQty"].ToString();
                selectedRow.allowDpcoDisc = CommonUtil.ConvertToInt(dt.Rows[0]["Prod_Dpco"].ToString());
                // Id 19 keeps the row's existing PTR and PTS. Its delivery-challan ratio below is
                // computed from those kept values.
                if (TransactionId != 19)
                {
                    selectedRow.PTR = CommonUtil.ConvertToDecimal(dt.Rows[0]["Prod_Recent_PTR"].ToString());
                    selectedRow.PTS = CommonUtil.ConvertToDecimal(dt.Rows[0]["Prod_recent_PTS"].ToString());
                }

                if (TransactionId == 7 || TransactionId == 8) //Invoice,Quotation Invoice
                {
                    // On ids 7 and 8 outside AutoScreen, the increase percentage starts from the
                    // product master. With GetrecentsalesIncPer set to "1", it is replaced by the
                    // customer's most recent percentage from getRecentIncRatePerc, and the label
                    // changes to show where it came from.
                    if (!AutoScreen)
                    {
                        if (DataProperty.CurrentProperty("IncreaseRatePerc") != null || DataProperty.CurrentProperty("IncreaseRatePerc").ColumnWidth != 0)
                        {
                            selectedRow.IncreaseRatePerc = CommonUtil.ConvertToDecimal(dt.Rows[0]["prod_IncreaseRatePerc"].ToString());
                            if (GlobalVariables.GetConfiguration("GetrecentsalesIncPer").Equals("1"))
                            {
                                List<KeyValuePair> QueryKeyValue1 = new List<KeyValuePair>();
                                QueryKeyValue1.Add(new KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
                                QueryKeyValue1.Add(new KeyValuePair("@Tranyear", GlobalVariables.TranYear));
                                QueryKeyValue1.Add(new KeyValuePair("@CustCode", HeaderData.Code));
                                QueryKeyValue1.Add(new KeyValuePair("@productcode", selectedRow.ProductCode));
                                DataTable IncreaseRegisterdt = (new DatabaseUtil().ExecuteDataSetProcedure("getRecentIncRatePerc", QueryKeyValue1)).Tables[0];
                                if (IncreaseRegisterdt != null && IncreaseRegisterdt.Rows.Count > 0)
                                {
                                    decimal IncreaseRatePerc = CommonUtil.ConvertToDecimal(IncreaseRegisterdt.Rows[0]["sd_IncreaseRatePerc"].ToString());
                                    selectedRow.IncreaseRatePerc = IncreaseRatePerc;
                                    if (!AutoScreen)
                                        LabRateFrom.Text = "Recent IncreaseRate %";
                                }
                            }
                            // With CusIncRateapplylineByline set to "1", a percentage that is
                            // still 0 falls back to the header's IncRateper, and RateType comes
                            // from PurBillarea in both cases. For example, a master value of 0
                            // with no recent entry and a header value of 5 gives 5.
                            if (selectedRow.IncreaseRatePerc == 0 && GlobalVariables.GetConfiguration("CusIncRateapplylineByline").Equals("1"))
                            {
                                selectedRow.IncreaseRatePerc = HeaderData.IncRateper;
                                selectedRow.RateType = HeaderData.PurBillarea;
                            }
                            else if (GlobalVariables.GetConfiguration("CusIncRateapplylineByline").Equals("1"))
                                selectedRow.RateType = HeaderData.PurBillarea;

                            // Under the same setting, a non-empty customer category from
                            // FN_CustomerCat then replaces the RateType set just above.
                            if (GlobalVariables.GetConfiguration("CusIncRateapplylineByline").Equals("1"))
                            {
                                string CatTypeName = new DatabaseUtil().GetValue("Select dbo.FN_CustomerCat(" + HeaderData.Code + ")  ", "").ToString();
                                if (!string.IsNullOrEmpty(CatTypeName))
                                    selectedRow.RateType = CatTypeName;
                            }
                        }
                        // Expenses receives the Prdd_NewItem value as an integer, only on ids 7
                        // and 8 outside AutoScreen.
                        selectedRow.Expenses = CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_NewItem"].ToString());
                    }
                }
                if (TransactionId == 1)
                    selectedRow.DrugName = dt.Rows[0]["prod_drugname"].ToString();

                selectedRow.Caseunit = CommonUtil.ConvertToInt(dt.Rows[0]["Prod_Caseunit"].ToString());
                selectedRow.AllowRateEdit = (bool)dt.Rows[0]["Prdd_AllowRateEdit"];
                selectedRow.SerialProduct = dt.Rows[0]["Prod_Serial"].ToString() == "1" ? true : false;
                selectedRow.Weighingscales = dt.Rows[0]["Prod_Weighingscales"].ToString() == "1" ? true : false;

                if (TransactionId == 1 || TransactionId == 7 || TransactionId == 8 || TransactionId == 9)   //Invoice,Offline Inv
                {
                    // With BatchwiseSerial set to "1", the BatchSerial column is editable for
                    // serial products and read-only for all other products. The column is found
                    // through its configured ColumnPosition.
                    if (GlobalVariables.GetConfiguration("BatchwiseSerial").Equals("1") && !AutoScreen)
                    {
                        if (selectedRow.SerialProduct == true)
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("BatchSerial").ColumnPosition].IsReadOnly = false;
                        }
                        else
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("BatchSerial").ColumnPosition].IsReadOnly = true;
                        }
                    }
                }

                if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18)   //Invoice,Purchase Return
                {
                    if (!AutoScreen)
                    {
                        // The Rate column's read-only state is decided in steps, and later steps
                        // override earlier ones. AllowRatechangeinnewline sets the default,
                        // SALItemWiseRateEdit then applies the product's AllowRateEdit flag, and a
                        // service product always ends up editable. For example, with the default
                        // set to read-only, item-wise editing on and AllowRateEdit true, the
                        // column ends up editable.
                        if (GlobalVariables.GetConfiguration("AllowRatechangeinnewline").Equals("0"))
                            myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = true;
                        else
                            myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false;
                        // A SkipColumn of 1 on the Free column comes from the SkipFreeChange
                        // setting. Any other setting value gives 0.
                        if (GlobalVariables.GetConfiguration("SkipFreeChange").Equals("1"))
                            DataProperty.CurrentProperty("Free").SkipColumn=1;
                        else
                            DataProperty.CurrentProperty("Free").SkipColumn = 0;

                        if (GlobalVariables.GetConfiguration("SALItemWiseRateEdit").Equals("1"))
                        {
                            if (selectedRow.AllowRateEdit == true)
                            {
                                myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false;
                            }
                            else
                                myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = true;
                        }

                        if (selectedRow.Producttype == 3)     //service
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("Rate").ColumnPosition].IsReadOnly = false;
                        }
                    }
                }

                // When RowMode is 0 or 1, on ids 7, 2 and 8 outside AutoScreen, the
                // IncreaseRatePerc column is made editable. With DntallowChagneIncRate set to "1",
                // it is switched back to read-only.
                if (RowMode == 1 || RowMode == 0)
                {
                    if (TransactionId == 7 || TransactionId == 2 || TransactionId == 8)   //Invoice,Purchase,Qtn Bill
                    {
                        if (!AutoScreen)
                        {
                            myGrid.Columns[DataProperty.CurrentProperty("IncreaseRatePerc").ColumnPosition].IsReadOnly = false;
                            if (GlobalVariables.GetConfiguration("DntallowChagneIncRate").Equals("1"))
                                myGrid.Columns[DataProperty.CurrentProperty("IncreaseRatePerc").ColumnPosition].IsReadOnly = true;
                        }
                    }
                }

                if (TransactionId == 20 || TransactionId == 9 || TransactionId == 5 || TransactionId == 29 || TransactionId == 28  //expiry mangaemnt offline inv
                    || TransactionId == 30 || TransactionId == 31) //Location when virtual godown need StkIn,StkOut,UnPackOut,UnpackIn,Expty-transfer
                {
                    // These ids set a deduction percentage from configuration, with id 9 using its
                    // own setting. ActRate is the MRP when that is above 0, and otherwise the
                    // rate. RetailMargin receives the rate value on these ids.
                    selectedRow.DedutPerc = CommonUtil.ConvertToDecimal(GlobalVariables.GetConfiguration("Ratededutperpercentage").ToString());
                    if (TransactionId == 9)
                        selectedRow.DedutPerc = CommonUtil.ConvertToDecimal(GlobalVariables.GetConfiguration("SRRatededutperpercentage").ToString());
                    if (selectedRow.MRPRate > 0)
                        selectedRow.ActRate = selectedRow.MRPRate;
                    else
                        selectedRow.ActRate = selectedRow.Rate;
                    selectedRow.RetailMargin = selectedRow.Rate; 
                    // Ids 5, 28 and 31 use no deduction and fall back to the recent purchase rate.
                    // For example, MRP 0 with purchase rate 80 gives ActRate 80 and RetailMargin
                    // 80.
                    if (TransactionId == 5 || TransactionId == 28 || TransactionId == 31) //Stock Out and Stock transfer and unpack out
                    {
                        selectedRow.DedutPerc = 0;
                        if (selectedRow.MRPRate > 0)
                            selectedRow.ActRate = selectedRow.MRPRate;
                        else
                            selectedRow.ActRate = CommonUtil.ConvertToDecimal(dt.Rows[0]["PROD_Recent_purrate"].ToString());
                        selectedRow.RetailMargin = CommonUtil.ConvertToDecimal(dt.Rows[0]["PROD_Recent_purrate"].ToString());
                    }
                }

                if (TransactionId == 9 || TransactionId == 29 || TransactionId == 30)  //located in Excirypt offline further update Location in detail
                {
                    // A product without its own godown takes the default godown from
                    // Godown_Master. If none is marked default, only an alert is shown and the
                    // product is not rejected. With UserwiseGodown set to "1", a positive user
                    // godown overrides both, and the godown name is then looked up by the final
                    // code.
                    if (CommonUtil.ConvertToInt(dt.Rows[0]["Godownid"].ToString()) == 0)
                    {
                        selectedRow.GodownCode = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(" Select Godown_code from Godown_Master where Godown_isdefault=1", "").ToString());
                        if (selectedRow.GodownCode == 0)
                        {
                            AppMessages.DisplayAlertMessage("Please Set Default Godown in Godown Master...!");
                        }
                    }
                    else
                        selectedRow.GodownCode = CommonUtil.ConvertToInt(dt.Rows[0]["Godownid"].ToString());
                    if (GlobalVariables.GetConfiguration("UserwiseGodown").Equals("1") && GlobalVariables.UserGodownID > 0)
                    {
                        selectedRow.GodownCode = GlobalVariables.UserGodownID;
                    }
                    selectedRow.Godown = new DatabaseUtil().GetValue("Select Godown_Name from godown_master where godown_code=" + selectedRow.GodownCode, "").ToString();
                }

                if (TransactionId == 2 || TransactionId == 23 || TransactionId == 6 || TransactionId == 3 || TransactionId == 12 || TransactionId == 19 ||
                    ((TransactionId == 22) && HeaderData.PurImportNo == 1))
                {
                    // On purchase-side ids, and on id 22 when PurImportNo is 1, Rate is replaced
                    // by the undivided recent purchase rate. The sales, MRP and cost rates, the
                    // purchase and sales tax, and the manufacturer fields are reloaded from the
                    // same product row.
                    selectedRow.Rate = decimal.Parse(dt.Rows[0]["PROD_Recent_purrate"].ToString());
                    
                    selectedRow.PRate = decimal.Parse(dt.Rows[0]["PROD_Recent_purrate"].ToString());
                    selectedRow.SRate = decimal.Parse(dt.Rows[0]["PROD_Recent_salrate"].ToString());
                    selectedRow.MRPRate = decimal.Parse(dt.Rows[0]["prod_recent_MRP"].ToString());
                    selectedRow.CostRate = decimal.Parse(dt.Rows[0]["Prod_Recent_CostRate"].ToString());
                    
                    selectedRow.TaxCode = int.Parse(dt.Rows[0]["Prod_recent_PurTax"].ToString());
                    selectedRow.Taxtype = int.Parse(dt.Rows[0]["Ptaxtype"].ToString());
                    selectedRow.Tax = dt.Rows[0]["tax_description"].ToString();
                    selectedRow.ProdCatCode= CommonUtil.ConvertToInt(dt.Rows[0]["prod_catcode"].ToString());

                    selectedRow.STaxCode = int.Parse(dt.Rows[0]["Prod_recent_SalTax"].ToString());
                    selectedRow.STax = dt.Rows[0]["SalTax"].ToString();

                    // MFR and Marketby both receive the manufacturer short name, and MfrCode and
                    // MarketCode both receive the manufacturer code.
                    selectedRow.MFR = dt.Rows[0]["Prod_MfrShortName"].ToString();
                    selectedRow.MfrCode = int.Parse(dt.Rows[0]["prod_mfrcode"].ToString());

                    selectedRow.Marketby= dt.Rows[0]["Prod_MfrShortName"].ToString();
                    selectedRow.MarketCode= int.Parse(dt.Rows[0]["prod_mfrcode"].ToString());

                    // The godown is resolved the same way as in the earlier godown block.
                    if (CommonUtil.ConvertToInt(dt.Rows[0]["Godownid"].ToString()) == 0)
                    {
                        selectedRow.GodownCode = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(" Select Godown_code from Godown_Master where Godown_isdefault=1", "").ToString());
                        if (selectedRow.GodownCode == 0)
                        {
                            AppMessages.DisplayAlertMessage("Please Set Default Godown in Godown Master...!");
                        }
                    }
                    else
                        selectedRow.GodownCode = CommonUtil.ConvertToInt(dt.Rows[0]["Godownid"].ToString());
                    if (GlobalVariables.GetConfiguration("UserwiseGodown").Equals("1") && GlobalVariables.UserGodownID > 0)
                    {
                        selectedRow.GodownCode = GlobalVariables.UserGodownID;
                    }
                    selectedRow.Godown = new DatabaseUtil().GetValue("Select Godown_Name from godown_master where godown_code=" + selectedRow.GodownCode, "").ToString();
                    // SetPurcahsegodown is called only after the godown code and name are
                    // resolved, so it receives the row with its final godown.
                    SetPurcahsegodown(selectedRow);

                    // Opening entries fix the reason to "OPEN" and reuse the product's rack id as
                    // Barcode and its rack number as RefNo.
                    if (TransactionId == 3)     //opening
                    {
                        selectedRow.Reason = "OPEN";
                        selectedRow.Barcode = dt.Rows[0]["Prod_RackID"].ToString();
                        selectedRow.RefNo = dt.Rows[0]["Prod_RackNo"].ToString();

                    }

                    // In a delivery challan the row's ReasonCode holds another product code. Any
                    // rate or tax still 0 is filled from that product. The rates are divided by
                    // PTS/PTR, or left undivided when PTS or PTR is 0. For
                    // example, a sales rate of 100 with PTS 2 and PTR 1 gives 50.
                    if (TransactionId == 19)     //dc
                    {
                        List<KeyValuePair> QueryKeyValue1 = new List<KeyValuePair>();
                        QueryKeyValue1.Add(new KeyValuePair("@ProductCode", selectedRow.ReasonCode));
                        if (TransactionId == 18) //OFFINV =IN Inventory=10
                            QueryKeyValue1.Add(new KeyValuePair("@companyCode", GlobalVariables.MulticompanyCodes));
                        else
                            QueryKeyValue1.Add(new KeyValuePair("@companyCode", GlobalVariables.companyCode));
                        DataTable DCProddt = (new DatabaseUtil().ExecuteDataSetProcedure("getProductData", QueryKeyValue1)).Tables[0];
                        if (DCProddt.Rows.Count > 0)
                        {
                            decimal DcRatio = (selectedRow.PTS != 0 && selectedRow.PTR != 0) ? selectedRow.PTS / selectedRow.PTR : 1;
                            // Only values still 0 after the row's own product was loaded are taken
                            // from the other product, so the row's own master values take
                            // precedence. SRate follows a filled Rate.
                            if (selectedRow.Rate == 0)
                            {
                                selectedRow.Rate = decimal.Parse(DCProddt.Rows[0]["PROD_Recent_salrate"].ToString()) / DcRatio;
                                selectedRow.SRate = selectedRow.Rate;

                            }

                            if (selectedRow.PRate == 0)
                                selectedRow.PRate = decimal.Parse(DCProddt.Rows[0]["PROD_Recent_purrate"].ToString()) / DcRatio;
                            if (selectedRow.MRPRate == 0)
                                selectedRow.MRPRate = decimal.Parse(DCProddt.Rows[0]["prod_recent_MRP"].ToString()) / DcRatio;

                            if (selectedRow.STaxCode == 0)
                                selectedRow.STaxCode = int.Parse(DCProddt.Rows[0]["Prod_recent_SalTax"].ToString());
                            // Taxtype is copied only together with TaxCode, so a TaxCode that is
                            // already set keeps its own type.
                            if (selectedRow.TaxCode == 0)
                            {
                                selectedRow.TaxCode = int.Parse(DCProddt.Rows[0]["Prod_recent_PurTax"].ToString());
                                selectedRow.Taxtype = int.Parse(DCProddt.Rows[0]["Ptaxtype"].ToString());
                            }
                            // The query takes the other product's most recent batch by highest
                            // batch id. Style 103 formats the expiry as dd/mm/yyyy, characters 4
                            // to 6 give "mm/", and the last two digits of the year are appended,
                            // so Expiry reads as mm/yy.
                            DataTable ds = new DatabaseUtil().ExecuteQuery("select Top 1 *,substring(convert(varchar(10),Bat_Expiry,103),4,3)+substring(convert(varchar,year(Bat_Expiry)),3,2)  prodexpr from FN_BatchMaster(0) where Bat_prodcode=" + selectedRow.ReasonCode+ " Order by bat_batchid desc");
                            if (ds.Rows.Count > 0)
                            {
                                selectedRow.Expiry = ds.Rows[0]["prodexpr"].ToString();
                                // The batch id and batch number are filled in automatically only
                                // when the corresponding grid columns are hidden, because the user
                                // cannot enter them in that case. The row's product takes the source
                                // batch's number, and its own batch of that number (0 when none).
                                if (myGrid.Columns[DataProperty.CurrentProperty("RefNo").ColumnOrder].Visibility == System.Windows.Visibility.Collapsed)
                                    selectedRow.IsDcItem = CommonUtil.ConvertToInt(ds.Rows[0]["Bat_BatchId"].ToString());
                                if (myGrid.Columns[DataProperty.CurrentProperty("Batch").ColumnOrder].Visibility == System.Windows.Visibility.Collapsed)
                                {
                                    selectedRow.Batch = ds.Rows[0]["bat_batchno"].ToString();
                                    selectedRow.BatchCode = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("select isnull(max(bat_batchid),0) from FN_BatchMaster(0) where bat_prodcode=" + selectedRow.ProductCode + " and bat_batchno='" + SqlLiteral(selectedRow.Batch) + "'").ToString());
                                }
                            }
                        }
                    }
                }
                else if (TransactionId == 10)   //inventory
                {
                    // Id 10 takes the undivided recent sales rate. The purchase, sales and cost
                    // rates are fixed at 1, and the MRP is taken from the master.
                    selectedRow.Rate = decimal.Parse(dt.Rows[0]["PROD_Recent_salrate"].ToString());

                    selectedRow.PRate = 1;
                    selectedRow.SRate = 1;
                    selectedRow.MRPRate = CommonUtil.ConvertToDecimal(dt.Rows[0]["prod_recent_MRP"].ToString());
                    selectedRow.CostRate = 1;
                    
                }
                else if (TransactionId == 4)    //batch number change
                    selectedRow.Batch = dt.Rows[0]["Prod_MfrShortName"].ToString();
                else if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 24) //Invoice and Purchase Return,Quotion Invoice,StkJournal
                {
                    // The discount is chosen in order: the product's sales discount, then the
                    // category discount when the product's is 0, then the header's cash discount
                    // when CashDiscAsProdDisc is "1" and that value is positive. For example, a
                    // product discount of 0 with a category discount of 2 gives 2.
                    selectedRow.Discount = decimal.Parse(dt.Rows[0]["Prod_SalesDisc"].ToString());
                    selectedRow.DntallowCashDisc = CommonUtil.ConvertToInt(dt.Rows[0]["prdd_dncashdis"].ToString());
                    if (selectedRow.Discount == 0)
                        selectedRow.Discount = CommonUtil.ConvertToDecimal(dt.Rows[0]["PCat_Discount"].ToString());

                    if (selectedRow.Discount == 0 && GlobalVariables.GetConfiguration("CashDiscAsProdDisc").Equals("1")
                        && CommonUtil.ConvertToDecimal(HeaderData.ProdCashDisc) > 0)
                        selectedRow.Discount = CommonUtil.ConvertToDecimal(HeaderData.ProdCashDisc);


                    // With AutoLoadMinimumQty set to "1", a minimum billing quantity above 0 is
                    // put into Qty as the starting quantity.
                    if (GlobalVariables.GetConfiguration("AutoLoadMinimumQty").Equals("1") && CommonUtil.ConvertToDecimal(selectedRow.MinBillingQty) > 0)
                    {
                        selectedRow.Qty = selectedRow.MinBillingQty;
                    }

                    // In MFR billing mode, a manufacturer mapped in the header's profile sets the
                    // discount on ids 7 and 18, replacing whatever the steps above chose, even
                    // when the mapped discount is 0. A CMD_dntCDis of 1 also blocks the cash
                    // discount.
                    if (GlobalVariables.GetConfiguration("BillingMode").Equals("MFR"))
                    {
                        selectedRow.MFR = dt.Rows[0]["Prod_MfrShortName"].ToString();
                        selectedRow.MfrCode = int.Parse(dt.Rows[0]["prod_mfrcode"].ToString());
                        selectedRow.ProdMfrCode= int.Parse(dt.Rows[0]["prod_mfrcode"].ToString());
                        if ((TransactionId == 7 || TransactionId == 18) && (HeaderData.MFRMappedProfile != null && HeaderData.MFRMappedProfile.Rows.Count > 0)) //Invoice and Purchase Return
                        {
                            // DataTable.Select filters on the manufacturer code, such as
                            // "MfrCode=45", and only the first matching row is used.
                            DataRow[] MappedRow = HeaderData.MFRMappedProfile.Select("MfrCode=" + dt.Rows[0]["prod_mfrcode"].ToString());
                            if (MappedRow != null && MappedRow.Length > 0)
                            {
                                selectedRow.Discount = CommonUtil.ConvertToDecimal(MappedRow[0]["Discount"].ToString());
                                if (CommonUtil.ConvertToInt(MappedRow[0]["CMD_dntCDis"].ToString()) == 1)
                                    selectedRow.DntallowCashDisc = 1;
                            }
                        }
                    }
                    else if (GlobalVariables.GetConfiguration("BillingMode").Equals("Godown"))
                    {
                        // In Godown billing mode the product's godown id is stored with int.Parse,
                        // which throws if the column is empty.
                        selectedRow.ProdGodownID = int.Parse(dt.Rows[0]["Godownid"].ToString());
                    }
                }
                else if (TransactionId == 13)    //sales quotation
                {
                    // Ids 13 and 22 (when PurImportNo is 0) take the sales tax code, its type and
                    // its description.
                    selectedRow.TaxCode = int.Parse(dt.Rows[0]["Prod_recent_SalTax"].ToString());
                    selectedRow.Taxtype = int.Parse(dt.Rows[0]["staxtype"].ToString());
                    selectedRow.Tax = dt.Rows[0]["SalTax"].ToString();
                }
                else if (TransactionId == 22 && HeaderData.PurImportNo == 0)    //bill print
                {
                    selectedRow.TaxCode = int.Parse(dt.Rows[0]["Prod_recent_SalTax"].ToString());
                    selectedRow.Taxtype = int.Parse(dt.Rows[0]["staxtype"].ToString());
                    selectedRow.Tax = dt.Rows[0]["SalTax"].ToString();
                }

                if (TransactionId == 2) //only uplaod warn msg
                {
                    // On id 2 the product's unadjusted temporary purchase quantity is summed. Any
                    // result other than "0" or empty is shown as a message only.
                    string Pursql = "select sum(osd_qty) From QryTempPurDetail Where isnull(osd_adjStatus,'')='' and osd_product_code='" + selectedRow.ProductCode + "'";
                    string Pendingstock = new DatabaseUtil().GetValue(Pursql, "0").ToString();
                    if (Pendingstock != "0" && !String.IsNullOrEmpty(Pendingstock))
                    {
                        ShowMessage("Pending temp Stock : " + Pendingstock);
                    }

                }

                // A false result from the "DntallowCashDisc" check forces cash discount off. The
                // return values of the other three MFRRateSetting calls are not used here.
                if(!MFRRateSetting(selectedRow,"DntallowCashDisc"))
                    selectedRow.DntallowCashDisc = 1;
                MFRRateSetting(selectedRow, "IncreaseRate");
                MFRRateSetting(selectedRow, "RateType");
                MFRRateSetting(selectedRow, "PDiscount");

                if (GlobalVariables.GetConfiguration("TaxTakenBasedOnHSNCode").Equals("1"))
                {
                    // With TaxTakenBasedOnHSNCode set to "1", a failed HSN tax lookup rejects the
                    // product on every id except 2 and 23, where retvalue is set back to true. The
                    // method does not return here, so the steps below still run on the cleared
                    // row.
                    retvalue = SetTaxHSNCode(selectedRow);

                    if (!retvalue)
                    {
                        if (TransactionId != 2 && TransactionId != 23)
                        {
                            selectedRow.ProductCode = 0;
                            selectedRow.ProductName = "";
                            retvalue = false;
                        }
                        else
                        {
                            retvalue = true;
                        }
                    }
                }

                // These zero-tax blocks run after the HSN tax step and replace any tax set
                // earlier. Id 11 asks for the "S" zero tax and id 12 for "P", both passing whether
                // the header's customer is a CST customer. If GetZeroTax returns no rows, the
                // earlier tax stays.
                if (TransactionId == 11 && GlobalVariables.GetConfiguration("STKOUTDTaxZero").Equals("1")) //stock out dc
                {
                    DataTable TaxDt = CommonUtil.GetZeroTax("S",HeaderData.IsCstCustomer);
                    if (TaxDt != null && TaxDt.Rows.Count > 0)
                    {
                        selectedRow.TaxCode = int.Parse(TaxDt.Rows[0]["tax_code"].ToString());
                        selectedRow.Tax = TaxDt.Rows[0]["tax_description"].ToString();
                        selectedRow.Taxtype = int.Parse(TaxDt.Rows[0]["tax_type"].ToString());
                    }
                }

                if (TransactionId == 12 && GlobalVariables.GetConfiguration("STKINDTaxZero").Equals("1")) //stock in dc
                {
                    DataTable TaxDt = CommonUtil.GetZeroTax("P", HeaderData.IsCstCustomer);
                    if (TaxDt != null && TaxDt.Rows.Count > 0)
                    {
                        selectedRow.TaxCode = int.Parse(TaxDt.Rows[0]["tax_code"].ToString());
                        selectedRow.Tax = TaxDt.Rows[0]["tax_description"].ToString();
                        selectedRow.Taxtype = int.Parse(TaxDt.Rows[0]["tax_type"].ToString());
                    }
                }


                // When OfferBasedOn is "Master", offers are loaded for ids 2 and 12 only.
                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
                {
                    if (TransactionId == 2 || TransactionId == 12)
                        LoadOfferMaster(selectedRow,0);
                }

                if (GlobalVariables.GetConfiguration("SalesMRPInRetails").Equals("1") && TransactionId == 1)
                {
                    // The MRP is turned into a pre-tax rate using the tax percentages the row
                    // holds at this point, rounded to 2 places and then lowered by 0.01. For
                    // example, MRP 118 with TaxPercentage 9 and CGSTPercentage 9 gives 118 / 118 *
                    // 100 = 100.00, so the rate is 99.99. oldRate keeps the same value.
                    selectedRow.Rate = Math.Round(selectedRow.MRPRate / (100 + selectedRow.TaxPercentage + selectedRow.CGSTPercentage) * 100, 2) - CommonUtil.ConvertToDecimal("0.01");
                    selectedRow.oldRate = selectedRow.Rate;
                }

                // SetMultiUnitRate runs after every rate assignment above, so it receives the
                // row's final Rate.
                SetMultiUnitRate(selectedRow);

                // A CST customer or a GST-exempt header whose helper returns false clears the
                // product, but the method continues to the duplicate and matrix steps.
                if (HeaderData.IsCstCustomer && !SetCstTax(selectedRow))
                {
                    selectedRow.ProductCode = 0;
                    selectedRow.ProductName = "";
                    retvalue = false;
                }

                if (HeaderData.IsGSTExempted && !SetGSTExempted(selectedRow))
                {
                    selectedRow.ProductCode = 0;
                    selectedRow.ProductName = "";
                    retvalue = false;
                }

                if (TransactionId == 33 || TransactionId == 1 ||TransactionId==7 ||TransactionId==18 || TransactionId == 2 || TransactionId == 23 || TransactionId == 32)
                {
                    // For these ids outside AutoScreen, another row (by Sno) holding the same
                    // product code triggers an alert showing its row serial and quantity. Only id
                    // 33 treats this as a rejection; the other ids keep the product.
                    if (TransDetailData != null && TransDetailData.Count > 0 && !AutoScreen)
                    {
                        TransactionData dtRow = TransDetailData.FirstOrDefault(x => x.ProductCode == (int.Parse(productcode)) && x.Sno != selectedRow.Sno);
                        if (dtRow != null)
                        {
                            AppMessages.DisplayAlertMessage("This Product Already Entered in Row " + dtRow.RowSerial.ToString() + "\n Billed Quantity " + dtRow.Qty);
                            if (TransactionId == 33)                                
                            {
                                selectedRow.ProductCode = 0;
                                selectedRow.ProductName = "";
                                retvalue = false;
                            }
                        }

                        // On id 33, any row whose ProductCode equals HeaderData.Code, including
                        // this one, also causes a rejection.
                        if (TransactionId == 33)
                        {
                            TransactionData dtbaseRow = TransDetailData.FirstOrDefault(x => x.ProductCode == HeaderData.Code);
                            if (dtbaseRow != null)
                            {
                                AppMessages.DisplayAlertMessage("Based Product  Not allowed...");
                                selectedRow.ProductCode = 0;
                                selectedRow.ProductName = "";
                                retvalue = false;
                            }
                        }
                    }
                }

                // Producttype is read again from the same column. A positive matrix group resets
                // the name to the plain product name, dropping any rack suffix added earlier.
                selectedRow.Producttype = CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_Type"].ToString());
                selectedRow.MatrixGroup = CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_MatrixCode"].ToString());
                if (selectedRow.MatrixGroup > 0)
                {
                    selectedRow.ProductName = dt.Rows[0]["prod_name"].ToString();
                }

                // IsMatrixopen is set while the modal MatrixProduct dialog is open. A
                // SetProductValue call made during that time skips this block instead of opening a
                // second dialog.
                if (!IsMatrixopen)
                {
                    if (TransactionId == 2 || TransactionId == 3 || TransactionId == 12)
                    {
                        // On ids 2, 3 and 12, a product of type 2 with a positive matrix code
                        // opens the matrix dialog. If the dialog reports success, the row
                        // operation is marked finished, RowMode becomes 1 and focus is reset. The
                        // method still returns false in that case, and a cancelled dialog clears
                        // the row.
                        if (CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_Type"].ToString()) == 2 && CommonUtil.ConvertToInt(dt.Rows[0]["Prdd_MatrixCode"].ToString()) > 0)
                        {
                            IsMatrixopen = true;
                            MatrixProduct objMetrix = new MatrixProduct(selectedRow, HeaderData, TransactionId, this);
                            objMetrix.ShowDialog();
                            IsMatrixopen = false;
                            if (objMetrix.RtnValue)
                            {
                                RowNavaigationActivated = false;
                                RowOperationFinished = true;
                                RowMode = 1;
                                SetIntialFocus();
                                retvalue = false;
                            }
                            else
                            {
                                selectedRow.ProductCode = 0;
                                selectedRow.ProductName = "";
                                retvalue = false;
                            }
                        }
                    }
                }

            }
            // Reached both when the product is accepted and after the later checks that only set
            // retvalue to false, so a false result here may come with a row whose other fields are
            // already filled.
            return retvalue;
        }        
    }
}
