/*
 * Validates one transaction grid row before it is accepted, by applying rules chosen by
 * TransactionId, RowMode, OperationMode and configuration flags read through
 * GlobalVariables.GetConfiguration. FinalValidate checks the row against the grid's other rows in
 * TranData or TransDetailData, against totals in HeaderData and against tax rates read from the
 * database. Most failed rules only clear the result and let later rules run, so one call can show
 * several alerts. CallFunction calls a parameterless method on the hosting window, named by a
 * column's ValidateFunction property. The CallLov overloads fill in default arguments and pass the
 * call on to the four-argument CallLov.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataGridHelper = Microsoft.Windows.Controls.DataGridHelper;
using System.Data;
using GarreDor.Common;
using System.ComponentModel;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Controls;

namespace TransactionsModel
{
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Doubles every single quote so the text can be placed inside a quoted SQL literal in the
        /// query strings built below; for example A'B becomes A''B. A null value becomes an empty
        /// string through Convert.ToString.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Returns true when the row passes every rule that applies to it. The first section runs
        /// only for RowMode 0, 1 or 2. The sections for TransactionId 9, 10, 40, 39 and 41 run
        /// whatever the RowMode is. A failure usually sets ReturnValue and carries on, so the user
        /// can see more than one alert. A tax mismatch from the HSN checks returns false at once
        /// and skips everything after it. Several alerts are shown even when AutoScreen is true.
        /// </summary>
        private bool FinalValidate(TransactionData Tdata = null)
        {
            bool ReturnValue = true;
            Decimal NetRate = 0;
            TransactionData selectedRow = null;
            if (Tdata == null)
            {
                // With no row passed in, the row under validation is the grid item at
                // CurrentRowIndex.
                selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
            }
            else
            {
                selectedRow = Tdata;
            }
            Calculations varCalc = new Calculations(selectedRow, TransactionId);
            // Any other RowMode, such as 3, skips the rate, credit, margin, godown and HSN rules
            // and goes straight to the per-transaction checks further down.
            if (RowMode == 1 || RowMode == 0 || RowMode == 2)
            {
                // NetRate is worked out only for a positive quantity, which avoids dividing by
                // zero. Otherwise it stays 0, and the NetRate-against-MRP rule below never fires
                // because that rule needs NetRate > 0.
                if (CommonUtil.ConvertToDecimal(selectedRow.Qty) > 0)
                {
                    NetRate = selectedRow.Amount / CommonUtil.ConvertToDecimal(selectedRow.Qty);
                    if (NetRate > 0 && selectedRow.TCSAmt > 0)
                    {
                        // TCS is taken out of the per-unit rate. Example: Amount 1100, Qty 10 and
                        // TCSAmt 10 give 110 - 1 = 109.
                        NetRate = NetRate - selectedRow.TCSAmt / CommonUtil.ConvertToDecimal(selectedRow.Qty);
                    }
                }
                if (TransactionId == 7 || TransactionId == 8 || TransactionId == 18)
                {
                    // The rules in this chain are else-if, so only the first one that fails is
                    // reported. A rate below both the sales rate and the purchase rate shows only
                    // the sales-rate alert. A flag value of "0" means the comparison is enforced.
                    if (GlobalVariables.GetConfiguration("AllowBelowSrate").Equals("0") && CommonUtil.ConvertToDecimal(selectedRow.Rate.ToString()) < selectedRow.SRate)
                    {
                        ReturnValue = false;
                        if (!AutoScreen)
                        {
                            AppMessages.DisplayAlertMessage("Rate Should be greater than Sales Rate");
                        }
                    }
                    else if (GlobalVariables.GetConfiguration("AllowBelowpurrate").Equals("0") && CommonUtil.ConvertToDecimal(selectedRow.Rate.ToString()) < selectedRow.PRate)
                    {
                        ReturnValue = false;
                        if (!AutoScreen)
                        {
                            AppMessages.DisplayAlertMessage("Rate Should be greater than Purchase Rate");
                        }
                    }
                    else if (GlobalVariables.GetConfiguration("AllowBelowCrate").Equals("0") && CommonUtil.ConvertToDecimal(selectedRow.Rate.ToString()) < selectedRow.CostRate)
                    {
                        ReturnValue = false;
                        if (!AutoScreen)
                        {
                            AppMessages.DisplayAlertMessage("Rate Should be greater than Cost Rate");
                        }
                    }
                    else if (GlobalVariables.GetConfiguration("Allowratemorethanmrp").Equals("0") && CommonUtil.ConvertToDecimal(selectedRow.Rate.ToString()) > selectedRow.MRPRate && selectedRow.MRPRate > 0)
                    {
                        ReturnValue = false;
                        if (!AutoScreen)
                        {
                            AppMessages.DisplayAlertMessage("Rate Should be less than MRP");
                        }
                    }
                    else if (GlobalVariables.GetConfiguration("Allowratemorethanmrp").Equals("0") && NetRate > 0 && (NetRate > selectedRow.MRPRate && selectedRow.MRPRate > 0))
                    {
                        ReturnValue = false;
                        if (!AutoScreen)
                        {
                            AppMessages.DisplayAlertMessage("Net Rate (" + NetRate.ToString() + ")Should be less than MRP");
                        }
                    }
                    else if (selectedRow.MinMargin > 0 && CommonUtil.ConvertToDecimal(selectedRow.Qty) > 0)
                    {
                        // ProfitPercent is recalculated from the row's current values before it is
                        // compared, so a rate or discount edit made just before is taken into
                        // account.
                        selectedRow.CalculateProfit();
                        if (selectedRow.MinMargin > selectedRow.ProfitPercent)
                        {
                            ReturnValue = false;
                            if (!AutoScreen)
                            {
                                AppMessages.DisplayAlertMessage("Min Margin (" + selectedRow.MinMargin.ToString() + ") Please Check Rate,Discount Values..");
                            }
                        }
                    }
                    else if (TranData.Count != 1 || TranData[0].ProductCode != 0)
                    {
                        if (selectedRow.Taxtype != TranData[0].Taxtype)
                        {
                            ReturnValue = false;
                            if (!AutoScreen)
                            {
                                AppMessages.DisplayAlertMessage("Different Tax Type Not allowed for single transaction....!");
                            }
                        }
                    }
                    if (TransactionId == 7)
                    {
                        // Totals are recomputed from TranData into HeaderData before
                        // HeaderData.NetAmount is read, so the credit and daily-limit checks below
                        // include this row's current values.
                        SaveData varSave = new SaveData(1);
                        new Calculations(selectedRow, TransactionId);
                        varSave.CalculateTotal(TransactionId, HeaderData, TranData,false);
                        // Credit limit validation for Selling rate update
                        if (OperationMode == 2)
                        {
                            // In OperationMode 2, OldBillAmount is taken out of Outstanding, so
                            // the bill is counted only by its new NetAmount. Example: limit 50000,
                            // Outstanding 45000, OldBillAmount 8000 and NetAmount 10000 give 10000
                            // + 37000 = 47000, which passes. Without the subtraction the total
                            // would be 55000 and would fail.
                            if (HeaderData.CreditLimit > 0 && HeaderData.PurBilltypeCode == 1 && (HeaderData.NetAmount + (HeaderData.Outstanding - OldBillAmount)) > HeaderData.CreditLimit)
                            {
                                if (AutoScreen == false)
                                {
                                    // When AutoScreen is false the alert always appears. It blocks
                                    // the row only when SkipCreditSA is "0" and CrUnlocked is 0 or
                                    // 2, so any other CrUnlocked value lets the row through after
                                    // the warning.
                                    AppMessages.DisplayAlertMessage(null, "Credit Limit Exceeds (Limit : " + HeaderData.CreditLimit.ToString() + ")", 1);
                                    if (GlobalVariables.GetConfiguration("SkipCreditSA").Equals("0") && (HeaderData.CrUnlocked == 0 || HeaderData.CrUnlocked == 2))
                                    {
                                        ReturnValue = false;
                                    }
                                }
                                else
                                {
                                    // When AutoScreen is true nothing is shown. The row is blocked
                                    // only if AutoCRValidation is "1" and CrUnlocked is 0 or 2.
                                    // This edit-mode branch does not look at SkipCreditSA, while
                                    // the new-bill branch below does.
                                    if (GlobalVariables.GetConfiguration("AutoCRValidation").Equals("1"))
                                    {
                                        if (HeaderData.CrUnlocked == 0 || HeaderData.CrUnlocked == 2)
                                        {
                                            ReturnValue = false;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside OperationMode 2, the whole Outstanding is added to
                            // NetAmount, with no OldBillAmount adjustment.
                            if (HeaderData.CreditLimit > 0 && HeaderData.PurBilltypeCode == 1 && (HeaderData.NetAmount + HeaderData.Outstanding) > HeaderData.CreditLimit)
                            {
                                if (AutoScreen == false)
                                {
                                    AppMessages.DisplayAlertMessage(null, "Credit Limit Exceeds (Limit : " + HeaderData.CreditLimit.ToString() + ")", 1);
                                    if (GlobalVariables.GetConfiguration("SkipCreditSA").Equals("0") && (HeaderData.CrUnlocked == 0 || HeaderData.CrUnlocked == 2))
                                    {
                                        ReturnValue = false;
                                    }
                                }
                                else
                                {
                                    if (GlobalVariables.GetConfiguration("AutoCRValidation").Equals("1"))
                                    {
                                        if (GlobalVariables.GetConfiguration("SkipCreditSA").Equals("0"))
                                        {
                                            if (HeaderData.CrUnlocked == 0 || HeaderData.CrUnlocked == 2)
                                            {
                                                ReturnValue = false;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        // Check max bill done or not
                        if (GlobalVariables.GetConfiguration("SALMaxBillfrmCusMaster").Equals("1") && HeaderData.MaxBillAmtPerDay > 0 && (HeaderData.NetAmount + HeaderData.TodayBillAmt) > HeaderData.MaxBillAmtPerDay)
                        {
                            // The daily cap compares this bill plus TodayBillAmt with
                            // MaxBillAmtPerDay. It applies only when SALMaxBillfrmCusMaster is "1"
                            // and the cap is positive.
                            if (OperationMode == 2)
                            {
                                // An edit that raises the bill by no more than 1 over
                                // OldBillAmount is let through even above the cap. Example:
                                // OldBillAmount 5000 and NetAmount 5000.50 give a difference of
                                // 0.5, so the edit passes.
                                if (HeaderData.NetAmount - OldBillAmount > 1)
                                {
                                    if (AutoScreen == false)
                                    {
                                        AppMessages.DisplayAlertMessage(null, "Bill Value Limit For Per Day " + HeaderData.MaxBillAmtPerDay, 1);
                                    }
                                    ReturnValue = false;
                                }
                            }
                            else
                            {
                                if (AutoScreen == false)
                                {
                                    AppMessages.DisplayAlertMessage(null, "Bill Value Limit For Per Day " + HeaderData.MaxBillAmtPerDay, 1);
                                }
                                ReturnValue = false;
                            }
                        }
                    }
                }
                //validate pdisc == maxpdisc
                if (MFRRateSetting(selectedRow, "MaxPDisc") == false)
                {
                    ReturnValue = false;
                }
                // Sales Rate Mrp Validation
                if (TransactionId == 1 || TransactionId == 36)
                {
                    if (GlobalVariables.GetConfiguration("Allowratemorethanmrp").Equals("0"))
                    {
                        // For TransactionId 1 and 36, the rate is compared with the per-base-unit
                        // price, and both sides are rounded to two decimals first. Example:
                        // MRPRate 120 and BaseUnit 12 give 10.00. A Rate of 10.004 rounds to
                        // 10.00, is not greater, and passes.
                        if (CommonUtil.ConvertToDecimal(selectedRow.Rate.ToString("0.00")) > CommonUtil.ConvertToDecimal((selectedRow.MRPRate / selectedRow.BaseUnit).ToString("0.00")) && selectedRow.MRPRate > 0)
                        {
                            ReturnValue = false;
                            if (!AutoScreen)
                            {
                                AppMessages.DisplayAlertMessage("Net Rate (" + NetRate.ToString() + ")Should be less than MRP");
                            }
                        }
                    }
                    // This chain stands apart from the MRP rule above, so one row can get both an
                    // MRP alert and one of these rate alerts. Within the chain only the first
                    // failing comparison is reported.
                    if (GlobalVariables.GetConfiguration("AllowBelowSrate").Equals("0") && CommonUtil.ConvertToDecimal(selectedRow.Rate.ToString("0.00")) < CommonUtil.ConvertToDecimal((selectedRow.SRate / selectedRow.BaseUnit).ToString("0.00")))
                    {
                        ReturnValue = false;
                        if (!AutoScreen)
                        {
                            AppMessages.DisplayAlertMessage("Rate Should be greater than Sales Rate");
                        }
                    }
                    else if (GlobalVariables.GetConfiguration("AllowBelowpurrate").Equals("0") && CommonUtil.ConvertToDecimal(selectedRow.Rate.ToString("0.00")) < CommonUtil.ConvertToDecimal((selectedRow.PRate / selectedRow.BaseUnit).ToString("0.00")))
                    {
                        ReturnValue = false;
                        if (!AutoScreen)
                        {
                            AppMessages.DisplayAlertMessage("Rate Should be greater than Purchase Rate");
                        }
                    }
                    else if (GlobalVariables.GetConfiguration("AllowBelowCrate").Equals("0") && CommonUtil.ConvertToDecimal(selectedRow.Rate.ToString("0.00")) < CommonUtil.ConvertToDecimal((selectedRow.CostRate /selectedRow.BaseUnit).ToString("0.00")))
                    {
                        ReturnValue = false;
                        if (!AutoScreen)
                        {
                            AppMessages.DisplayAlertMessage("Rate Should be greater than Cost Rate");
                        }
                    }
                    // The minimum-margin rule here is limited to TransactionId 1. TransactionId 36
                    // is not checked.
                    if (TransactionId == 1 && selectedRow.MinMargin > 0 && CommonUtil.ConvertToDecimal(selectedRow.Qty) > 0)
                    {
                        selectedRow.CalculateProfit();
                        if (selectedRow.MinMargin > selectedRow.ProfitPercent)
                        {
                            ReturnValue = false;
                            if (!AutoScreen)
                            {
                                AppMessages.DisplayAlertMessage("Min Margin (" + selectedRow.MinMargin.ToString() + ") Please Check Rate,Discount Values..");
                            }
                        }
                    }
                }
                if (TransactionId == 26)
                {
                    // For TransactionId 26, with GodownOneFrom set to "1", every row must use the
                    // first row's godown. The same single-blank-row exception as the tax-type rule
                    // applies.
                    if (TranData.Count != 1 || TranData[0].ProductCode != 0)
                    {
                        if (selectedRow.GodownCode != TranData[0].GodownCode)
                        {
                            if (GlobalVariables.GetConfiguration("GodownOneFrom").Equals("1"))
                            {
                                ReturnValue = false;
                                if (!AutoScreen)
                                {
                                    AppMessages.DisplayAlertMessage("Different Godown Not allowed for single transaction....!");
                                }
                            }
                        }
                    }
                }
                if (TransactionId == 18)
                {
                    if (GlobalVariables.GetConfiguration("CompanywiseCrDaysamount").Equals("1"))
                    {
                        // Company-wise limits come from the DataTable row whose CusBt_Companyid
                        // equals the row's CompanyCode. Only the first match is used, and a
                        // company with no match is not checked.
                        if (HeaderData.MultiCompanyCustomerdetail != null && HeaderData.MultiCompanyCustomerdetail.Rows.Count > 0)
                        {
                            DataRow[] row = HeaderData.MultiCompanyCustomerdetail.Select("CusBt_Companyid=" + selectedRow.CompanyCode);
                            // A DisplayMsg of "0" means the warning for that company has not yet
                            // been accepted. Once a row is allowed past a warning, DisplayMsg is
                            // set to "1", so later rows for the same company skip all three
                            // checks.
                            if (row != null && row.Length > 0 && row[0]["DisplayMsg"].ToString() == "0")
                            {
                                // Credit limit is checked first, then credit days, then the count
                                // of due bills. Only the first rule that is exceeded is reported.
                                // A limit of 0 turns off that rule.
                                if (CommonUtil.ConvertToDecimal(row[0]["CusBt_CrLimit"].ToString()) > 0 && CommonUtil.ConvertToDecimal(row[0]["Outstanding"].ToString()) > CommonUtil.ConvertToDecimal(row[0]["CusBt_CrLimit"].ToString()))
                                {
                                    AppMessages.DisplayAlertMessage("Credit Limit Exceeded(Limit : " + row[0]["CusBt_CrLimit"].ToString() + ").Sorry.. on " + row[0]["cmp_name"].ToString());
                                    // These alerts show even when AutoScreen is true. The row is
                                    // blocked only when SkipCreditSA is "0" and CrUnlocked is 0 or
                                    // 2. In any other case the warning is marked as shown.
                                    if (GlobalVariables.GetConfiguration("SkipCreditSA").Equals("0") && (HeaderData.CrUnlocked == 0 || HeaderData.CrUnlocked == 2))
                                    {
                                        ReturnValue = false;
                                    }
                                    else
                                    {
                                        row[0]["DisplayMsg"] = "1";
                                    }
                                }
                                else if (CommonUtil.ConvertToDecimal(row[0]["CusBt_CrDays"].ToString()) > 0 && CommonUtil.ConvertToDecimal(row[0]["CrDays"].ToString()) > CommonUtil.ConvertToDecimal(row[0]["CusBt_CrDays"].ToString()))
                                {
                                    AppMessages.DisplayAlertMessage("Credit Days Exceeded(Limit : " + row[0]["CusBt_CrDays"].ToString() + ").Sorry.. on " + row[0]["cmp_name"].ToString());
                                    if (GlobalVariables.GetConfiguration("SkipCreditSA").Equals("0") && (HeaderData.CrUnlocked == 0 || HeaderData.CrUnlocked == 2))
                                    {
                                        ReturnValue = false;
                                    }
                                    else
                                    {
                                        row[0]["DisplayMsg"] = "1";
                                    }
                                }
                                else if (RowMode != 2 && CommonUtil.ConvertToDecimal(row[0]["CusBt_DueBillsAllowed"].ToString()) > 0 && CommonUtil.ConvertToDecimal(row[0]["PendingBills"].ToString()) > CommonUtil.ConvertToDecimal(row[0]["CusBt_DueBillsAllowed"].ToString()))
                                {
                                    AppMessages.DisplayAlertMessage("Due Bills Count Exceeded.Sorry.. on " + row[0]["cmp_name"].ToString());
                                    if (GlobalVariables.GetConfiguration("SkipCreditSA").Equals("0") && (HeaderData.CrUnlocked == 0 || HeaderData.CrUnlocked == 2))
                                    {
                                        ReturnValue = false;
                                    }
                                    else
                                    {
                                        row[0]["DisplayMsg"] = "1";
                                    }
                                }
                            }

                        }
                    }
                }
                //HSN code based Tax Validation
                if (TransactionId == 2 || TransactionId == 23 || TransactionId == 3)
                {
                    // The HSN rules depend on the first row's tax type, which must be 3 or 4, not
                    // on the row under validation.
                    if (TranData[0].Taxtype == 3 || TranData[0].Taxtype == 4)
                    {
                        if (TransactionId == 2 || TransactionId == 23)
                        {

                            // When PurMRPGreaterRate is "1" and the product has MustMRP set, MRP
                            // may not be below the purchase Rate or the SRate. These two rules are
                            // separate, so both alerts can appear. Each one moves the selection to
                            // the MRP column so the user can correct it.
                            if (GlobalVariables.GetConfiguration("PurMRPGreaterRate").Equals("1") && selectedRow.MustMRP == true)
                            {
                                if (selectedRow.MRPRate < selectedRow.Rate)
                                {
                                    ReturnValue = false;
                                    AppMessages.DisplayAlertMessage("MRP must greater or equal to Purchase Rate is " + selectedRow.Rate);
                                    // A ColumnPosition of 0 or less means no MRP cell is selected.
                                    int i = DataProperty.CurrentProperty("MRPRate").ColumnPosition;
                                    if (i > 0)
                                    {
                                        System.Windows.Controls.DataGridCell _cell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, i, DataProperty, true);
                                        if (_cell != null)
                                        {
                                            _cell.IsSelected = true;
                                        }
                                    }
                                }
                                if (selectedRow.MRPRate < selectedRow.SRate)
                                {
                                    ReturnValue = false;
                                    AppMessages.DisplayAlertMessage("MRP must greater or equal to Sales Rate is " + selectedRow.SRate);
                                    int i = DataProperty.CurrentProperty("MRPRate").ColumnPosition;
                                    if (i > 0)
                                    {
                                        System.Windows.Controls.DataGridCell _cell = DataGridHelper.GetNextEditCell(myGrid, CurrentRowIndex, i, DataProperty, true);
                                        if (_cell != null)
                                        {
                                            _cell.IsSelected = true;
                                        }
                                    }
                                }
                            }

                        }
                        if (GlobalVariables.GetConfiguration("TaxTakenBasedOnHSNCode").Equals("1"))
                        {
                            // The tax rate is the sum tax_vat + tax_CGST. The HSN side always uses
                            // tax_type 3, found through the commodity's tax code. The row side
                            // uses tax_type 4 for an IsCstCustomer header and 3 otherwise.
                            // Example: HSN 18 against row 12 is a mismatch. Any difference returns
                            // false at once, so no later rule runs.
                            Decimal TaxAmt = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Select (tax_vat+tax_CGST) from tax_master where tax_type=3   and  tax_code in (Select Vcm_taxCode From Vatcommodity_master   where VCM_ID='" + SqlLiteral(selectedRow.HSNCode) + "')", "0").ToString());
                            Decimal TaxAmt1 = 0;
                            if (HeaderData.IsCstCustomer)
                            {
                                TaxAmt1 = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Select (tax_vat+tax_CGST) from tax_master where tax_type=4   and  tax_code ='" + SqlLiteral(selectedRow.TaxCode) + "'", "0").ToString());
                            }
                            else
                            {
                                TaxAmt1 = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Select (tax_vat+tax_CGST) from tax_master where tax_type=3   and  tax_code ='" + SqlLiteral(selectedRow.TaxCode) + "'", "0").ToString());
                            }
                            if (TaxAmt1 != TaxAmt)
                            {
                                ReturnValue = false;
                                AppMessages.DisplayAlertMessage(null, "Purchase tax and HSN Code Tax are Differnt....\n Pur Tax : " + TaxAmt1 + "\n HSN (" + selectedRow.StrHSN + ") Tax :" + TaxAmt, 2);
                                return false;
                            }
                        }
                    }
                }
                //HSN code based Tax Validation
                if (TransactionId == 25 || TransactionId == 27 || TransactionId == 16 || TransactionId == 15)
                {
                    if (GlobalVariables.GetConfiguration("TaxTakenBasedOnHSNCode").Equals("1"))
                    {
                        // For these transactions the commodity is looked up by BatchCode and
                        // limited to VCM_Type 2 or 3. The row's tax uses tax_type 4 when
                        // TransactionId 25 or 27 has a CST customer, or when TransactionId 15 or
                        // 16 has BaseUnit 3. Because && binds tighter than ||, these are two
                        // separate conditions.
                        Decimal TaxAmt = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Select (tax_vat+tax_CGST) from tax_master where tax_type=3   and  tax_code in (Select Vcm_taxCode From Vatcommodity_master Where VCM_Type in (2,3) and VCM_ID='" + SqlLiteral(selectedRow.BatchCode) + "')  ", "0").ToString());
                        Decimal TaxAmt1 = 0;
                        if ((TransactionId == 25 || TransactionId == 27) && HeaderData.IsCstCustomer || ((TransactionId == 15 || TransactionId == 16) && selectedRow.BaseUnit == 3))
                        {
                            TaxAmt1 = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Select (tax_vat+tax_CGST) from tax_master where tax_type=4   and  tax_code ='" + SqlLiteral(selectedRow.TaxCode) + "'", "0").ToString());
                        }
                        else
                        {
                            TaxAmt1 = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Select (tax_vat+tax_CGST) from tax_master where tax_type=3   and  tax_code ='" + SqlLiteral(selectedRow.TaxCode) + "'", "0").ToString());
                        }
                        if (TaxAmt1 != TaxAmt)
                        {
                            ReturnValue = false;
                            AppMessages.DisplayAlertMessage(null, "Expenses tax and SAC or HSN Code Tax are Differnt....\n Tax : " + TaxAmt1 + "\n SAC (" + selectedRow.StrHSN + ") Tax :" + TaxAmt, 2);
                            return false;
                        }
                    }
                }
            }

            if (TransactionId == 9)
            {
                // When an existing bill (Billno not 0) is edited with SRSplitSaveINV set to "1",
                // each row in RowMode 0 or 1 must carry the first row's invoice number in OrderNo.
                if (GlobalVariables.GetConfiguration("SRSplitSaveINV").Equals("1") && OperationMode == 2 && HeaderData.Billno != 0)
                {
                    if (RowMode == 1 || RowMode == 0)
                    {
                        if (string.IsNullOrEmpty(selectedRow.OrderNo))
                        {
                            ReturnValue = false;
                            AppMessages.DisplayAlertMessage("Empty Invoice number Not allowed....!");
                        }
                        else if (selectedRow.OrderNo != TranData[0].OrderNo)
                        {
                            ReturnValue = false;
                            // OrderNo and MFRDate are cleared on a mismatch, so the user has to
                            // enter them again before the row can pass.
                            selectedRow.OrderNo = "";
                            selectedRow.MFRDate = "";
                            AppMessages.DisplayAlertMessage("Different Invoice number Not allowed....!");
                        }
                    }

                }
                // CreditLimit is compared here with the percentage returned by GetSRpercentage.
                // That procedure is given the customer, company, year, the recomputed NetAmount
                // and TransactionId. Totals are recalculated first so that NetAmount includes this
                // row. RowMode 3 is skipped.
                if (GlobalVariables.GetConfiguration("SkipSRPrecValid").Equals("0") && HeaderData.CreditLimit > 0 && RowMode != 3)
                {
                    SaveData varSave = new SaveData(1);
                    new Calculations(selectedRow, TransactionId);
                    varSave.CalculateTotal(TransactionId, HeaderData, TranData,false);
                    Decimal PreSRperc = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetValue("Exec GetSRpercentage @CustomerCode='" + SqlLiteral(HeaderData.Code) + "',@companycode='" + SqlLiteral(GlobalVariables.companyCode) + "',@Tranyear='" + SqlLiteral(GlobalVariables.TranYear) + "',@CurrentRtnValue='" + HeaderData.NetAmount + "',@TranID='" + TransactionId + "'", "0").ToString());
                    if (HeaderData.CreditLimit < PreSRperc)
                    {
                        AppMessages.DisplayAlertMessage("Sales Return Limit Exceeded(Limit : " + HeaderData.CreditLimit.ToString() + ").Sorry ....");
                        if (GlobalVariables.GetConfiguration("SkipSRPrecValid").Equals("0"))
                        {
                            ReturnValue = false;

                        }
                    }
                }
            }
            if (TransactionId == 10)
            {
                TransactionData existingRow = null;
                // A row counts as a duplicate when another row, with a different Sno, has the same
                // ProductCode. When SkipMRPonRatefrompricelevel is not "1", the MRPRate must match
                // as well, so the same product may be entered again at a different MRP.
                if (GlobalVariables.GetConfiguration("SkipMRPonRatefrompricelevel").Equals("1"))
                {
                    existingRow = TransDetailData.FirstOrDefault(x => x.ProductCode == selectedRow.ProductCode && x.Sno != selectedRow.Sno);
                }
                else
                {
                    existingRow = TransDetailData.FirstOrDefault(x => x.ProductCode == selectedRow.ProductCode && x.Sno != selectedRow.Sno && x.MRPRate == selectedRow.MRPRate);

                }
                if (existingRow != null)
                {
                    ReturnValue = false;
                    // The alert names the serial and rate of the first matching row that
                    // FirstOrDefault finds.
                    AppMessages.DisplayAlertMessage("This Product Already Entered in Row " + existingRow.RowSerial + "\n Rate " + existingRow.Rate);
                }
            }
            //Product Discount Validation
            if (TransactionId == 40)
            {
                // For TransactionId 40, MRPRate acts as the ceiling for Discount, and the rule
                // applies only when both are positive. Example: MRPRate 10 with Discount 15 fails.
                if (selectedRow.MRPRate > 0 && selectedRow.Discount > 0 && selectedRow.MRPRate < selectedRow.Discount)
                {
                    ReturnValue = false;
                    AppMessages.DisplayAlertMessage("Max Discount Less then Discount");
                }
            }
            //Scheme Logic
            if (TransactionId == 39)
            {
                // For schemes, Qty and Free hold the from and to quantities, and both must be
                // non-zero. Only zero is rejected, so reversed or negative values still pass this
                // rule.
                if (CommonUtil.ConvertToDecimal(selectedRow.Qty) == 0 || CommonUtil.ConvertToDecimal(selectedRow.Free) == 0)
                {
                    ReturnValue = false;
                    AppMessages.DisplayAlertMessage("Enter Vaild From/To Qty....!");
                }
                // Among DueQty, SchDiscount and ManualCostRate, this rule requires at least one
                // non-zero value. The pairwise checks below forbid any two being non-zero.
                // Together they demand exactly one. Example: DueQty 2 with SchDiscount 5 sets msg.
                if (CommonUtil.ConvertToDecimal(selectedRow.DueQty) == 0 && selectedRow.SchDiscount == 0 && selectedRow.ManualCostRate == 0)
                {
                    ReturnValue = false;
                    AppMessages.DisplayAlertMessage("Enter valid Offer Qty/Scheme Discount % /Discount Amount");
                }
                bool msg = false;
                Decimal DisAmount = selectedRow.ManualCostRate;
                Decimal Qty = CommonUtil.ConvertToDecimal(selectedRow.DueQty);
                Decimal DisPer = selectedRow.SchDiscount;

                if (Qty != 0 && DisPer != 0)
                {
                    msg = true;
                }
                if (DisAmount != 0 && DisPer != 0)
                {
                    msg = true;
                }
                if (DisAmount != 0 && Qty != 0)
                {
                    msg = true;
                }
                if (msg)
                {
                    ReturnValue = false;
                    AppMessages.DisplayAlertMessage("Please Enter any one Free/Dis % / Dis Amount");
                }
            }

            //Sales Commission
            if (TransactionId == 41)
            {
                // For commissions, Qty and Free hold the from and to age and must both be
                // non-zero. ManualCostRate holds the commission percentage and must not be 0.
                if (CommonUtil.ConvertToDecimal(selectedRow.Qty) == 0 || CommonUtil.ConvertToDecimal(selectedRow.Free) == 0)
                {
                    ReturnValue = false;
                    AppMessages.DisplayAlertMessage("Enter Vaild From/To Age....!");
                }
                if (selectedRow.ManualCostRate == 0)
                {
                    ReturnValue = false;
                    AppMessages.DisplayAlertMessage("Please Enter Commission %");
                }
            }

            return ReturnValue;
        }
        #region CallLov

        private void CallFunction(string ColName)
        {
            try
            {
                // The name of the method to call comes from the column's ValidateFunction
                // property. An empty name does nothing.
                string FunName = DataProperty.CurrentProperty(ColName).ValidateFunction;
                if (!string.IsNullOrEmpty(FunName) && FunName.Length > 0)
                {
                    // The method is looked up on the runtime type of the hosting window, covering
                    // public and non-public instance methods. It is invoked with no arguments, so
                    // the named method must take no parameters. Any exception, including one with
                    // no hosting window or a parameter mismatch, is shown in a message box and is
                    // not rethrown.
                    if (Window.GetWindow(this).GetType().GetMethod(FunName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) != null)
                    {
                        Window.GetWindow(this).GetType().GetMethod(FunName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Window.GetWindow(this), null);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }

        private bool CallLov()
        {
            // Opens the list of values with no default search text and no parameters.
            return CallLov("", null);
        }

        private bool CallLov(string defaultsearch)
        {
            // Passes only the search text. The parameters are null and the last two arguments are
            // null and an empty string.
            return CallLov(defaultsearch, null);
        }

        private bool CallLov(string defaultsearch, Dictionary<string, string> param)
        {
            // All shorter overloads end here and pass null and an empty string for the two extra
            // arguments of the four-argument CallLov.
            return CallLov(defaultsearch, param, null, "");
        }


        #endregion CallLov

    }
}
