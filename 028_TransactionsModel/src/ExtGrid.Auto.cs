/*
 * Applies a value picked from a lookup list to one row of the transaction grid and reports whether
 * the pick stands. The grid column being edited selects a branch. TransactionId, RowMode, header
 * fields and settings read through GlobalVariables.GetConfiguration then decide which source
 * columns are read and which checks run. Each branch writes into a TransactionData row, either the
 * one passed in or the grid item at CurrentRowIndex. Several branches hand that row on to other
 * ExtGrid methods such as SetProductValue, SetRate, SetTaxHSNCode and SetMultiUnitRate, and some
 * of their results replace the return value. Some branches also change shared state: column
 * read-only flags, RowOperationFinished, BlnBatchChanged, the header's cash discount, or other
 * rows in TransDetailData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GarreDor.Common;

namespace TransactionsModel
{
    public partial class ExtGrid
    {
        /// <summary>
        /// Copies the values of a lookup row the user picked into one grid row, choosing source
        /// columns by ColumnName and TransactionId. Returns false when the pick is rejected; a
        /// rejected pick usually also blanks the fields it would have set. Any exception is shown
        /// as a warning and logged, and the method then returns accepted as it stood, which may
        /// still be true.
        /// </summary>
        public bool SetLovValue(System.Data.DataRowView dr, string ColumnName, TransactionData TData = null)
        {
            // Starts true, so a branch that never assigns it, such as Packing, Tax or BatchSerial,
            // reports the pick as accepted. Branches that reject set it to false and then break
            // out of the switch, so the single return at the end carries the result.
            bool accepted = true;
            // Every parse and lookup below sits inside this try. An int.Parse, decimal.Parse or
            // bool.Parse on an empty or malformed value, a column name missing from the lookup's
            // table, or a null row all land in the catch at the end rather than reaching the
            // caller.
            try
            {
                // A null lookup row means nothing was picked. That case is handled by the second
                // switch at the bottom, which changes no fields.
                if (dr != null)
                {
                    TransactionData selectedRow;
                    // The target row is the caller's TData when one is given, otherwise the grid
                    // item at CurrentRowIndex. The cast uses as, so an item that is not a
                    // TransactionData yields null, and the first member access below throws into
                    // the outer catch.
                    if (TData == null)
                        selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
                    else
                        selectedRow = TData;

                    // The case is chosen by the grid column being edited. Each case reads fixed
                    // column names from the lookup row. Any column read without a Contains check
                    // must exist in the lookup's table for the current TransactionId, or the read
                    // throws.
                    switch (ColumnName)
                    {
                        case "ProductName":
                            {
                                // For TransactionId 19, PTR takes the product's per-unit weight
                                // before SetProductValue runs. The RefNo and Reason cases for the
                                // same id clear PTR again when a later pick is refused.
                                if (TransactionId == 19)
                                    selectedRow.PTR = decimal.Parse(dr["Prod_weightperunit"].ToString());
                                // SetProductValue is given the lookup's prod_code as a string, and
                                // its result decides whether the product is accepted. Nothing
                                // later in this case resets accepted, so the follow-up steps run
                                // whether or not the product was accepted.
                                accepted = SetProductValue(selectedRow, dr["prod_code"].ToString());
                                // For TransactionId 2 or 23, the last batch is loaded straight
                                // after the product when AutoLoadLastBatch is exactly "1". This
                                // also runs when SetProductValue refused the product.
                                if (TransactionId == 2 || TransactionId == 23)
                                {
                                    if (GlobalVariables.GetConfiguration("AutoLoadLastBatch").Equals("1"))
                                    {
                                        LoadLastBatchinPurchase(selectedRow);
                                    }
                                }
                                // When VerticalId is 13, the row is fetched again from the grid at
                                // CurrentRowIndex. A TData passed by the caller is replaced here,
                                // and the ProductCode test below reads the grid row instead.
                                if (GlobalVariables.VerticalId == 13)
                                {
                                    selectedRow = myGrid.Items[CurrentRowIndex] as TransactionData;
                                }
                                // A positive ProductCode clears RowOperationFinished. A row left
                                // with code 0 leaves that flag untouched.
                                if (selectedRow.ProductCode > 0)
                                    RowOperationFinished = false;

                                break;
                            }
                        case "Packing":
                            {
                                // Packing and offer picks copy a code and a name with no checks.
                                // int.Parse throws on an empty code, and the outer catch turns
                                // that into a warning while accepted is still true.
                                selectedRow.PackingCode = int.Parse(dr["packingcode"].ToString());
                                selectedRow.Packing = dr["packingname"].ToString();
                                break;
                            }
                        case "OfferName":
                            {
                                selectedRow.OfferCode = int.Parse(dr["OffMasH_OffID"].ToString());
                                selectedRow.OfferName = dr["OffMash_Name"].ToString();
                                break;
                            }
                        case "UnitName":
                            {
                                // TransactionId 37 reads units from an option list (optid and
                                // optdesc) rather than from the unit master. The chosen unit code
                                // decides whether four dependent columns may be edited.
                                if (TransactionId == 37)
                                {
                                    selectedRow.UnitCode = CommonUtil.ConvertToInt(dr["optid"].ToString());
                                    selectedRow.UnitName = dr["optdesc"].ToString();
                                    // Unit code 1 unlocks Reason, Discount, Godown and Marketby.
                                    // Column indexes come from
                                    // DataProperty.CurrentProperty(...).ColumnPosition, so each of
                                    // those properties must exist in the grid's layout.
                                    if (selectedRow.UnitCode == 1)
                                    {
                                        myGrid.Columns[DataProperty.CurrentProperty("Reason").ColumnPosition].IsReadOnly = false;
                                        myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = false;
                                        myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = false;
                                        myGrid.Columns[DataProperty.CurrentProperty("Marketby").ColumnPosition].IsReadOnly = false;
                                    }
                                    else
                                    {
                                        // Any other code locks the same four columns and resets
                                        // their values to 0 or "No". UnitName and UnitCode are
                                        // reset as well, so after this branch the row holds
                                        // UnitCode 0 and UnitName "No" whatever was picked. For
                                        // example, a pick of optid 3 ends as 0.
                                        myGrid.Columns[DataProperty.CurrentProperty("Reason").ColumnPosition].IsReadOnly = true;
                                        myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = true;
                                        myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = true;
                                        myGrid.Columns[DataProperty.CurrentProperty("Marketby").ColumnPosition].IsReadOnly = true;
                                        selectedRow.Reason = "";
                                        selectedRow.ReasonCode = 0;
                                        selectedRow.Discount = 0;
                                        selectedRow.GodownCode = 0;
                                        selectedRow.Godown = "No";
                                        selectedRow.MarketCode = 0;
                                        selectedRow.Marketby = "No";
                                        selectedRow.UnitName = "No";
                                        selectedRow.UnitCode = 0;
                                    }
                                }
                                else if (TransactionId == 10 || TransactionId == 40)
                                {
                                    // TransactionId 10 and 40 follow the same pattern with six
                                    // columns. Here the reset uses empty strings rather than "No",
                                    // and the picked UnitCode and UnitName are kept.
                                    selectedRow.UnitCode = CommonUtil.ConvertToInt(dr["optid"].ToString());
                                    selectedRow.UnitName = dr["optdesc"].ToString();
                                    if (selectedRow.UnitCode == 1)
                                    {
                                        myGrid.Columns[DataProperty.CurrentProperty("Marketby").ColumnPosition].IsReadOnly = false;
                                        myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = false;
                                        myGrid.Columns[DataProperty.CurrentProperty("Reason").ColumnPosition].IsReadOnly = false;
                                        myGrid.Columns[DataProperty.CurrentProperty("SRate").ColumnPosition].IsReadOnly = false;
                                        myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = false;
                                        myGrid.Columns[DataProperty.CurrentProperty("MRPRate").ColumnPosition].IsReadOnly = false;
                                    }
                                    else
                                    {
                                        myGrid.Columns[DataProperty.CurrentProperty("Marketby").ColumnPosition].IsReadOnly = true;
                                        myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = true;
                                        myGrid.Columns[DataProperty.CurrentProperty("Reason").ColumnPosition].IsReadOnly = true;
                                        myGrid.Columns[DataProperty.CurrentProperty("SRate").ColumnPosition].IsReadOnly = true;
                                        myGrid.Columns[DataProperty.CurrentProperty("Discount").ColumnPosition].IsReadOnly = true;
                                        myGrid.Columns[DataProperty.CurrentProperty("MRPRate").ColumnPosition].IsReadOnly = true;
                                        selectedRow.Discount = 0;
                                        selectedRow.MRPRate = 0;
                                        selectedRow.SRate = 0;
                                        selectedRow.MarketCode = 0;
                                        selectedRow.Marketby = "";
                                        selectedRow.GodownCode = 0;
                                        selectedRow.Godown = "";
                                        selectedRow.Reason = "";
                                        selectedRow.ReasonCode = 0;
                                    }
                                }
                                else
                                {
                                    // All other transactions take the unit from the unit master
                                    // and store its code, name and base unit first.
                                    // SetMultiUnitRate therefore receives the row with the new
                                    // unit already in place.
                                    selectedRow.UnitCode = CommonUtil.ConvertToInt(dr["Um_Code"].ToString());
                                    selectedRow.UnitName = dr["Um_UnitName"].ToString();
                                    selectedRow.UnitBaseUnit = CommonUtil.ConvertToDecimal(dr["Um_BaseUnit"].ToString());
                                    SetMultiUnitRate(selectedRow);
                                }
                                break;
                            }
                        case "OrderNo":
                            {
                                // For TransactionId 9, 29 and 30, the bill date goes into MFRDate
                                // and the bill number into OrderNo, and then
                                // ValidateSRInvDateValidate checks the date. A failed check clears
                                // both fields and rejects the pick.
                                if (TransactionId == 9 || TransactionId == 29 || TransactionId == 30)
                                {
                                    selectedRow.MFRDate = dr["billdate"].ToString();
                                    selectedRow.OrderNo = dr["Billno"].ToString();
                                    if (!ValidateSRInvDateValidate(selectedRow.MFRDate))
                                    {
                                        accepted = false;
                                        selectedRow.OrderNo = "";
                                        selectedRow.MFRDate = "";
                                        break;
                                    }
                                }
                                else if (TransactionId == 5 || TransactionId == 28 || TransactionId == 31)
                                {
                                    // TransactionId 5, 28 and 31 take an invoice number and date
                                    // with no validation. Any other TransactionId leaves the row
                                    // unchanged and still accepts the pick.
                                    selectedRow.MFRDate = dr["invdate"].ToString();
                                    selectedRow.OrderNo = dr["ph_invno"].ToString();
                                }
                                break;
                            }
                        case "Batch":
                            {
                                // BlnBatchChanged is updated only when RowMode is 2; in any other
                                // mode it keeps whatever value it had. The comparison is against
                                // oldBatchCode, which this method reads but never sets.
                                if (RowMode == 2)
                                {
                                    if (oldBatchCode != int.Parse(dr["bat_batchid"].ToString()))
                                        BlnBatchChanged = true;
                                    else
                                        BlnBatchChanged = false;
                                    // For TransactionId 3, changing the batch of a row whose Qty
                                    // or Free is negative is refused with an alert. The method
                                    // returns at once, so the row keeps its previous batch fields,
                                    // unlike the rejections below, which clear them.
                                    if (TransactionId == 3 && BlnBatchChanged)
                                    {
                                        if (CommonUtil.ConvertToDecimal(selectedRow.Qty) < 0 || CommonUtil.ConvertToDecimal(selectedRow.Free) < 0)
                                        {
                                            AppMessages.DisplayAlertMessage(null, "Negative Qty/Free.Also Batch Change Not allowed..");
                                            return false;
                                        }
                                    }
                                }
                                // A lookup table without bat_batchno carries matrix-style batches.
                                // For TransactionId 2 and 3 that shape is handled completely here
                                // and the method returns true, skipping the tax, expiry, rate,
                                // godown and acceptance steps below.
                                if (!dr.Row.Table.Columns.Contains("bat_batchno"))
                                {
                                    if (TransactionId == 2 || TransactionId == 3)
                                    {
                                        // Rates are copied only for a positive batch id. For id 0
                                        // the row keeps its current rates but still takes the
                                        // matrix code, caption, batch id and stock.
                                        if ((int.Parse(dr["bat_batchid"].ToString())) > 0)
                                        {
                                            selectedRow.SRate = CommonUtil.ConvertToDecimal(dr["bat_salerate"].ToString());
                                            selectedRow.PRate = CommonUtil.ConvertToDecimal(dr["bat_Purrate"].ToString());
                                            selectedRow.Rate = CommonUtil.ConvertToDecimal(dr["bat_Purrate"].ToString());
                                            selectedRow.MRPRate = CommonUtil.ConvertToDecimal(dr["bat_mrp"].ToString());
                                        }
                                        selectedRow.Matrixcode = dr["bat_Matrix"].ToString();
                                        // The "\\n" literal is the two characters backslash and n.
                                        // Each such pair in the caption becomes a real line break,
                                        // so the caption shows on several lines in the cell.
                                        selectedRow.Batch = dr["MatrixCaption"].ToString().Replace("\\n", Environment.NewLine);
                                        selectedRow.BatchCode = CommonUtil.ConvertToInt(dr["bat_batchid"].ToString());
                                        selectedRow.CurrentStock = CommonUtil.ConvertToDecimal(dr["Stock"].ToString());
                                        return true;
                                    }
                                }
                                // From here the lookup row is read as an ordinary batch row. The
                                // batch number and id are stored first, and the rejections below
                                // clear exactly these two fields.
                                selectedRow.Batch = dr["bat_batchno"].ToString();
                                selectedRow.BatchCode = int.Parse(dr["bat_batchid"].ToString());
                                // The batch's company fills only a row that has none. A
                                // CompanyCode already set on the row, for example by an earlier
                                // pick, is kept.
                                if (selectedRow.CompanyCode == 0) {
                                    selectedRow.CompanyCode = CommonUtil.ConvertToInt(dr["bat_companyid"].ToString());
                                }
                                // The listed transactions, plus 20 and 22 when
                                // HeaderData.PurImportNo is 0, take the tax from tax_code,
                                // tax_description and tax_type. Every other transaction takes it
                                // from the ptax columns. STaxCode below always comes from
                                // tax_code, so for the second group TaxCode and STaxCode can
                                // differ.
                                if (TransactionId == 1 || TransactionId==28|| TransactionId==36 || TransactionId == 30 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 11 || TransactionId == 14 || TransactionId == 9 || (TransactionId == 20 && HeaderData.PurImportNo == 0) || (TransactionId == 22 && HeaderData.PurImportNo == 0)) {
                                    selectedRow.TaxCode = int.Parse(dr["tax_code"].ToString());
                                    selectedRow.Tax = dr["tax_description"].ToString();
                                    selectedRow.Taxtype = int.Parse(dr["tax_type"].ToString());
                                } else {
                                    selectedRow.TaxCode = int.Parse(dr["ptax"].ToString());
                                    selectedRow.Tax = dr["ptaxdesc"].ToString();
                                    selectedRow.Taxtype = int.Parse(dr["pttaxtype"].ToString());
                                }
                                // decimal.Parse needs a non-empty numeric stock value. A DBNull
                                // stock gives an empty string and throws into the outer catch.
                                selectedRow.CurrentStock = decimal.Parse(dr["bat_qty"].ToString());
                                // bool.Parse accepts only True or False in any letter case, which
                                // is how a boolean column prints. An inactive batch is refused
                                // only for TransactionId 1, 7, 18, 8, 11 and 14; other
                                // transactions accept it without comment.
                                if (!bool.Parse(dr["bat_allowsales"].ToString())) {
                                    if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 11 || TransactionId == 14) {
                                        // AutoScreen suppresses the alert but not the rejection,
                                        // so automated entry is refused without a message.
                                        if (!AutoScreen) {
                                            AppMessages.DisplayAlertMessage(null, "Batch is Inactive , please select another one");
                                        }
                                        // A rejection clears only Batch and BatchCode. The tax,
                                        // stock and company values set above stay on the row from
                                        // the refused batch.
                                        accepted = false;
                                        selectedRow.BatchCode = 0;
                                        selectedRow.Batch = "";
                                        break;
                                    }
                                }
                                if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 11 || TransactionId == 14) {
                                    // The godown check runs only when the lookup supplies
                                    // Godown_allowbilling. Any value other than the text "1",
                                    // including an empty one, is treated as not allowed and
                                    // refuses the batch.
                                    if (dr.Row.Table.Columns.Contains("Godown_allowbilling")) {
                                        if (dr["Godown_allowbilling"].ToString() != "1") {
                                            if (!AutoScreen) {
                                                AppMessages.DisplayAlertMessage(null, "Godown is Inactive, please select another one");
                                            }
                                            accepted = false;
                                            selectedRow.BatchCode = 0;
                                            selectedRow.Batch = "";
                                            break;
                                        }
                                    }
                                }
                                // The EAN code is copied when the column exists and holds text. An
                                // empty value leaves the row's existing EANCODE as it was.
                                if (dr.Row.Table.Columns.Contains("Bat_EANCODE"))
                                {
                                    if (!string.IsNullOrEmpty(dr["Bat_EANCODE"].ToString()) || (dr["Bat_EANCODE"].ToString() == "0"))
                                        selectedRow.EANCODE = dr["Bat_EANCODE"].ToString();
                                }
                                if (dr.Row.Table.Columns.Contains("bat_Matrix"))
                                {
                                    selectedRow.Matrixcode = dr["bat_Matrix"].ToString();
                                }
                                // The matrix caption replaces the batch number only for rows whose
                                // Producttype is 2. Other rows keep bat_batchno as their Batch
                                // even when a caption is present.
                                if (dr.Row.Table.Columns.Contains("MatrixCaption") && selectedRow.Producttype == 2)
                                {
                                    selectedRow.Batch = dr["MatrixCaption"].ToString().Replace("\\n", Environment.NewLine);
                                }
                                // These columns are read without a Contains check, so every batch
                                // lookup that reaches this point must provide them. A missing or
                                // empty one throws into the outer catch, and accepted is still
                                // true at that point, so the pick is reported as accepted with
                                // only the fields above filled.
                                selectedRow.STaxCode = int.Parse(dr["tax_code"].ToString());
                                selectedRow.STax = dr["tax_description"].ToString();
                                selectedRow.MFR = dr["MFR"].ToString();
                                selectedRow.MfrCode = int.Parse(dr["bat_mfrcode"].ToString());
                                selectedRow.Marketby = dr["market"].ToString();
                                selectedRow.MarketCode = int.Parse(dr["Bat_MarketCode"].ToString());
                                selectedRow.BaseUnit = int.Parse(dr["Bat_baseunit"].ToString());
                                selectedRow.Offer = dr["bat_offerinfo"].ToString();

                                // For TransactionId 9 and 29, with BatchFrmSales set to "1" and a
                                // positive SRonlyAllowDays, a batch taken from a bill older than
                                // that many days is refused and cleared.
                                if (TransactionId == 9 || TransactionId == 29)
                                {
                                    if (GlobalVariables.GetConfiguration("BatchFrmSales").Equals("1") && (CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("SRonlyAllowDays"))) > 0) {
                                        try {
                                            // If Billdate is missing or does not parse, the empty
                                            // catch around this block skips the age check, and the
                                            // pick continues.
                                            DateTime InvDate = DateTime.Parse(dr["Billdate"].ToString());
                                            DateTime Todaydate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
                                            // The age is today at midnight minus the bill's
                                            // timestamp, in whole days. With SRonlyAllowDays 30, a
                                            // bill stamped 31 days ago at 10:00 gives 30 days 14
                                            // hours, so Days is 30 and the batch passes. A bill
                                            // stamped 31 days ago at midnight gives 31 and is
                                            // refused.
                                            TimeSpan variation = Todaydate.Subtract(InvDate);
                                            int days = variation.Days;
                                            if (days > CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("SRonlyAllowDays"))) {
                                                AppMessages.DisplayAlertMessage(null, "Sales Date is above " + GlobalVariables.GetConfiguration("SRonlyAllowDays").ToString() + " , Can't Return This Batch");
                                                accepted = false;
                                                selectedRow.BatchCode = 0;
                                                selectedRow.Batch = "";
                                                break;
                                            }
                                        } catch {
                                        }
                                    }
                                }
                                // The raw expiry text is kept in Ed and may be reformatted below.
                                // Whatever Ed holds at the end, reformatted or not, is what Expiry
                                // receives.
                                string Ed = dr["bat_expiry"].ToString();

                                // Expiry is validated only when the grid has an Expiry property
                                // with a nonzero column width. Without one, the else branch only
                                // reformats the date for display.
                                if (DataProperty.CurrentProperty("Expiry") != null && DataProperty.CurrentProperty("Expiry").ColumnWidth != 0)
                                {
                                    if (!string.IsNullOrEmpty(Ed))
                                    {
                                        try
                                        {
                                            bool blnExpAllow = false;
                                            DateTime dtExpDate = DateTime.Parse(Ed);
                                            // ExpiryDateFormat "2" shows day, month and year; any
                                            // other value shows only month and year. The parsed
                                            // DateTime, not the formatted text, drives the first
                                            // expiry comparison below.
                                            if (GlobalVariables.GetConfiguration("ExpiryDateFormat").Equals("2"))
                                            {
                                                Ed = dtExpDate.ToString("dd/MM/yyyy");
                                            }
                                            else
                                            {
                                                Ed = dtExpDate.ToString("MM/yyyy");
                                            }

                                            // The cut-off is the first day of the current month.
                                            // DateTime.Compare gives 0 or less for an expiry on or
                                            // before that day. An expiry on the first of this
                                            // month therefore counts as expired, while one on the
                                            // second day passes this check.
                                            DateTime Dptoday = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

                                            // These expiry rules run only for TransactionId 1, 7,
                                            // 18, 8 and 11, and for 22 when PurImportNo is 0.
                                            // Other transactions get only the reformatted date.
                                            if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 11 || (TransactionId == 22 && HeaderData.PurImportNo == 0))
                                            {
                                                int val = DateTime.Compare(dtExpDate, Dptoday);

                                                if (val <= 0)
                                                {
                                                    // With STKOutExpiryallow set to "1", TransactionId
                                                    // 11 only warns about an expired batch and records
                                                    // that in blnExpAllow, so the later checks do not
                                                    // warn again. Every other case refuses the batch,
                                                    // and the break leaves both the try and the switch.
                                                    if (TransactionId == 11 && (GlobalVariables.GetConfiguration("STKOutExpiryallow").Equals("1")))
                                                    {
                                                        AppMessages.DisplayAlertMessage(null, "Batch is Expired , Please Check it...");
                                                        blnExpAllow = true;
                                                    }
                                                    else
                                                    {
                                                        if (!AutoScreen)
                                                        {
                                                            AppMessages.DisplayAlertMessage(null, "Batch is Expired , Can't Bill This Batch");
                                                        }
                                                        accepted = false;
                                                        selectedRow.BatchCode = 0;
                                                        selectedRow.Batch = "";
                                                        break;
                                                    }
                                                }

                                                // The formatted Ed goes through ChangeDateFormat and
                                                // is then parsed again. Both minimum-days checks
                                                // below compare that parsed value, so they work from
                                                // Ed as formatted above rather than from dtExpDate.
                                                string paDate = new ValidateFuncions().ChangeDateFormat(Ed);
                                                // The minimum remaining shelf life comes from the
                                                // row's AllowExpiryDays. A value of 0 falls back to
                                                // the AllowExpiryDaysSA setting, and a blank setting
                                                // falls back to 0. If int.Parse throws on a
                                                // non-numeric setting, the empty catch skips the
                                                // remaining checks, and Expiry is still stored
                                                // afterwards.
                                                string AllwDays = selectedRow.AllowExpiryDays.ToString();
                                                if (CommonUtil.ConvertToInt(AllwDays) == 0)
                                                {
                                                    AllwDays = GlobalVariables.GetConfiguration("AllowExpiryDaysSA").ToString();
                                                }
                                                if (string.IsNullOrEmpty(AllwDays) || AllwDays.Trim().Length == 0) { AllwDays = "0"; }
                                                int Daysvalid = int.Parse(AllwDays);
                                                // vd2 is today plus the allowed days. With 30
                                                // allowed days, any expiry within the next 30 days
                                                // falls inside the window; with 0 the window ends
                                                // today.
                                                DateTime vd2 = Convert.ToDateTime(DateTime.Today);
                                                long days = Convert.ToInt64(Daysvalid);
                                                vd2 = vd2.AddDays(days);
                                                if ((DateTime.Parse(paDate) <= DateTime.Now) || (DateTime.Parse(paDate) <= vd2))
                                                {
                                                    if (TransactionId == 11 && (GlobalVariables.GetConfiguration("STKOutExpiryallow").Equals("1")))
                                                    {
                                                        if (!blnExpAllow)
                                                            AppMessages.DisplayAlertMessage(null, "Batch is Expired , Please Check it...");
                                                    }
                                                    else
                                                    {
                                                        // The figure shown is the time to expiry truncated
                                                        // to whole days. An expiry 10.5 days away shows 10,
                                                        // and one already past shows 0 or a negative number.
                                                        TimeSpan day = DateTime.Parse(paDate).Subtract(DateTime.Now);
                                                        if (!AutoScreen)
                                                        {
                                                            AppMessages.DisplayAlertMessage(null, "This batch Going to Expired within " + day.Days + " Days" + Environment.NewLine + "Minimum Expiry Day Should be " + Daysvalid.ToString() + " Days");
                                                        }
                                                        // The batch is refused only when SkipExpiryDaysSA is
                                                        // exactly "0". Any other value, including an empty
                                                        // setting, lets the pick continue after the warning.
                                                        if (GlobalVariables.GetConfiguration("SkipExpiryDaysSA").Equals("0"))
                                                        {
                                                            accepted = false;
                                                            selectedRow.BatchCode = 0;
                                                            selectedRow.Batch = "";
                                                            break;
                                                        }
                                                    }
                                                }
                                                // The alert window works the same way using
                                                // AlertExpiryDaysSA, but it only warns and never
                                                // changes accepted or clears the batch. A blank
                                                // setting means a window that ends today.
                                                string Alertdays = GlobalVariables.GetConfiguration("AlertExpiryDaysSA").ToString();
                                                if (string.IsNullOrEmpty(Alertdays) || Alertdays.Trim().Length == 0)
                                                {
                                                    Alertdays = "0";
                                                }
                                                int DelDays = int.Parse(Alertdays);
                                                DateTime vd3 = Convert.ToDateTime(DateTime.Today);
                                                long delay = Convert.ToInt64(DelDays);
                                                vd3 = vd3.AddDays(delay);

                                                if ((DateTime.Parse(paDate) <= DateTime.Now) || (DateTime.Parse(paDate) <= vd3))
                                                {
                                                    if (TransactionId == 11 && (GlobalVariables.GetConfiguration("STKOutExpiryallow").Equals("1")))
                                                    {
                                                        if (!blnExpAllow)
                                                            AppMessages.DisplayAlertMessage(null, "Batch is Expired , Please Check it...");
                                                    }
                                                    else
                                                    {
                                                        if (!AutoScreen)
                                                        {
                                                            // Outside automatic entry both the alert and the
                                                            // tooltip show; with AutoScreen set, neither does.
                                                            AppMessages.DisplayAlertMessage(null, "Minimum Expiry Day Should be " + DelDays.ToString() + " Days");
                                                            ShowToolTipMessage("Minimum Expiry Day Should be " + DelDays.ToString() + " Days");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    // Without a visible Expiry column the date is only
                                    // reformatted. A value that does not parse stays as the raw
                                    // text, because the empty catch leaves Ed unchanged.
                                    if (!string.IsNullOrEmpty(Ed))
                                    {
                                        try
                                        {
                                            DateTime dtExpDate = DateTime.Parse(Ed);
                                            if (GlobalVariables.GetConfiguration("ExpiryDateFormat").Equals("2"))
                                            {
                                                Ed = dtExpDate.ToString("dd/MM/yyyy");
                                            }
                                            else
                                            {
                                                Ed = dtExpDate.ToString("MM/yyyy");
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                // Expiry receives the formatted text when parsing worked,
                                // otherwise the raw lookup text, which may be an empty string.
                                selectedRow.Expiry = Ed;
                                // For these transactions, Rate is the batch sale rate per base
                                // unit. With bat_salerate 120 and BaseUnit 10, Rate becomes 12; a
                                // BaseUnit of 0 or less is treated as 1, so Rate stays 120. The
                                // division is decimal, so no fraction is lost. Other transactions
                                // take the purchase rate undivided.
                                if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 11 || TransactionId == 14 || TransactionId == 9 || TransactionId == 29 || (TransactionId == 20 && HeaderData.PurImportNo == 0) || TransactionId == 24 || TransactionId == 30) {
                                    int divedby = (selectedRow.BaseUnit) > 0 ? (selectedRow.BaseUnit) : 1;
                                    selectedRow.Rate = decimal.Parse(dr["bat_salerate"].ToString()) / divedby;
                                } else {
                                    selectedRow.Rate = decimal.Parse(dr["bat_Purrate"].ToString());
                                }
                                // With ReplCustBasedOnMRP set to "1", TransactionId 22 with
                                // PurImportNo 0 uses the MRP per base unit instead. This applies
                                // only when the batch MRP is positive; otherwise the sale rate
                                // from above stays.
                                if (TransactionId == 22 && HeaderData.PurImportNo == 0) {
                                    if (GlobalVariables.GetConfiguration("ReplCustBasedOnMRP").ToString().Equals("1")) {
                                        if (CommonUtil.ConvertToDecimal(dr["bat_mrp"].ToString()) > 0) {
                                            int divedby = (selectedRow.BaseUnit) > 0 ? (selectedRow.BaseUnit) : 1;
                                            selectedRow.Rate = decimal.Parse(dr["bat_mrp"].ToString()) / divedby;
                                        }
                                    }
                                }
                                // The batch sale discount is stored whenever the column exists. It
                                // becomes the row's Discount only with BatchDiscountApply "1", a
                                // positive value and one of the listed transactions. A row tied to
                                // an order (OrderSeqno above 0) takes it only when OrderDiscount
                                // is 0, so an order discount is not overwritten.
                                if (dr.Row.Table.Columns.Contains("Bat_Saldisc"))
                                {
                                    selectedRow.SalDisPerc = decimal.Parse(dr["Bat_Saldisc"].ToString());
                                    if (GlobalVariables.GetConfiguration("BatchDiscountApply").Equals("1") && selectedRow.SalDisPerc > 0)
                                    {
                                        if (TransactionId == 1 || TransactionId == 7 || TransactionId == 18 || TransactionId == 8 || TransactionId == 24)
                                        {
                                            if (selectedRow.OrderSeqno > 0) {
                                               if (selectedRow.OrderDiscount == 0) {
                                                    selectedRow.Discount = selectedRow.SalDisPerc;
                                                }
                                            }
                                            else {
                                                selectedRow.Discount = selectedRow.SalDisPerc;
                                            }
                                        }
                                    }
                                }
                                // These rates are copied for every transaction after Rate has been
                                // derived, so the batch's own sale, purchase and MRP values
                                // replace any rates already on the row. Bat_CostRate uses
                                // decimal.Parse and must be non-empty, while Bat_ActualCostRate
                                // goes through ConvertToDecimal.
                                selectedRow.SRate = decimal.Parse(dr["bat_salerate"].ToString());
                                selectedRow.PRate = decimal.Parse(dr["bat_Purrate"].ToString());
                                selectedRow.MRPRate = decimal.Parse(dr["bat_mrp"].ToString());
                                selectedRow.CostRate = decimal.Parse(dr["Bat_CostRate"].ToString());
                                selectedRow.ActualCostRate = CommonUtil.ConvertToDecimal(dr["Bat_ActualCostRate"].ToString());
                                // TransactionId 19 keeps the PTR set by its product pick and takes
                                // no PTS or manufacture date from the batch. The inner try lets a
                                // lookup without Bat_MfrDate through and leaves MFRDate as it was.
                                if (TransactionId != 19)
                                {
                                    selectedRow.PTR = decimal.Parse(dr["Bat_PTR"].ToString());
                                    selectedRow.PTS = decimal.Parse(dr["Bat_PTS"].ToString());
                                    try
                                    {
                                        selectedRow.MFRDate = dr["Bat_MfrDate"].ToString();
                                    }
                                    catch
                                    {
                                    }
                                }
                                // For these transactions, DedutPerc comes from
                                // Ratededutperpercentage, or from SRRatededutperpercentage for
                                // TransactionId 9. ActRate is the MRP when it is positive and the
                                // sale rate otherwise, and RetailMargin holds the Rate derived
                                // above.
                                if (TransactionId == 20 || TransactionId == 9 || TransactionId == 5 || TransactionId == 29 || TransactionId == 28 || TransactionId == 30 || TransactionId == 31)
                                {

                                    selectedRow.DedutPerc = CommonUtil.ConvertToDecimal(GlobalVariables.GetConfiguration("Ratededutperpercentage").ToString());
                                    if (TransactionId == 9)
                                        selectedRow.DedutPerc = CommonUtil.ConvertToDecimal(GlobalVariables.GetConfiguration("SRRatededutperpercentage").ToString());

                                    if (selectedRow.MRPRate > 0)
                                        selectedRow.ActRate = selectedRow.MRPRate;
                                    else
                                        selectedRow.ActRate = selectedRow.SRate;
                                    selectedRow.RetailMargin = selectedRow.Rate;
                                    // TransactionId 5, 28 and 31 then override those values:
                                    // DedutPerc becomes 0, RetailMargin is set to the purchase
                                    // rate, and ActRate falls back to the purchase rate. With MRP
                                    // 0 and PRate 40, ActRate becomes 40.
                                    if (TransactionId == 5 || TransactionId == 28 || TransactionId == 31)
                                    {
                                        selectedRow.DedutPerc = 0;
                                        selectedRow.RetailMargin = selectedRow.PRate;
                                        if (selectedRow.MRPRate > 0)
                                            selectedRow.ActRate = selectedRow.MRPRate;
                                        else
                                            selectedRow.ActRate = selectedRow.PRate;
                                    }
                                }

                                // With BatchFrmSales "1", TransactionId 9 and 29 take the invoice
                                // number and bill date from the lookup into OrderNo and MFRDate,
                                // replacing the manufacture date stored above.
                                if (TransactionId == 9 || TransactionId == 29)
                                {
                                    if (GlobalVariables.GetConfiguration("BatchFrmSales").Equals("1"))
                                    {
                                        // The empty catch around this block means that a lookup
                                        // missing InvNo, Billdate or a discount column stops the
                                        // block at that point without rejecting the pick. A
                                        // rejection inside the block still breaks out of the
                                        // switch.
                                        try
                                        {
                                            selectedRow.OrderNo = dr["InvNo"].ToString();
                                            selectedRow.MFRDate = dr["Billdate"].ToString();
                                            // A bill date refused by ValidateSRInvDateValidate
                                            // clears the batch, invoice number and date together.
                                            if (!ValidateSRInvDateValidate(selectedRow.MFRDate))
                                            {
                                                accepted = false;
                                                selectedRow.BatchCode = 0;
                                                selectedRow.OrderNo = "";
                                                selectedRow.Batch = "";
                                                selectedRow.MFRDate = "";
                                                break;
                                            }
                                            // With SRDifferentInvoiceBatch "0", every row must
                                            // carry the invoice number of the first entry in
                                            // TranData. A batch from another invoice is refused,
                                            // and the row's batch and invoice fields are cleared.
                                            if (GlobalVariables.GetConfiguration("SRDifferentInvoiceBatch").Equals("0") && selectedRow.OrderNo != TranData[0].OrderNo)
                                            {
                                                accepted = false;
                                                selectedRow.BatchCode = 0;
                                                selectedRow.OrderNo = "";
                                                selectedRow.Batch = "";
                                                selectedRow.MFRDate = "";
                                                AppMessages.DisplayAlertMessage("Different Invoice Batch Not allowed....!");
                                                break;
                                            }
                                            // SRSalFrmBatDisload "1" copies the bill's line
                                            // discount and scheme discount. The header cash
                                            // discount is taken from the bill only for the row
                                            // with RowSerial 1, only while the header value is
                                            // zero, and only when the bill's value is nonzero, so
                                            // a header value already entered is never replaced.
                                            if (GlobalVariables.GetConfiguration("SRSalFrmBatDisload").Equals("1"))
                                            {
                                                selectedRow.Discount = CommonUtil.ConvertToDecimal(dr["sd_discountperc"].ToString());
                                                selectedRow.SchDiscount = CommonUtil.ConvertToDecimal(dr["sd_SchDisPerc"].ToString());


                                                if (selectedRow.RowSerial == 1 && CommonUtil.ConvertToDecimal(HeaderData.CashDiscountPerc) == 0 && CommonUtil.ConvertToDecimal(dr["CashDisc"].ToString()) != 0) {
                                                    HeaderData.CashDiscountPerc = dr["CashDisc"].ToString();
                                                }

                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                // TransactionId 5, 28 and 31 record the batch's supplier invoice
                                // number and date in OrderNo and MFRDate. Any failure in this
                                // block is caught by the empty catch and leaves the pick accepted.
                                if (TransactionId == 5 || TransactionId == 28 || TransactionId == 31)
                                {
                                    try
                                    {
                                        selectedRow.OrderNo = dr["Bat_SupInvNo"].ToString();
                                        selectedRow.MFRDate = dr["Bat_SupInvDate"].ToString();

                                        // With PRDisloadFrmPur "1", getPurRtnDisc is called with
                                        // the batch number and id, the product, the company and
                                        // mode "0". Its first row supplies the line and scheme
                                        // discounts; a null or empty result leaves them unchanged.
                                        if (GlobalVariables.GetConfiguration("PRDisloadFrmPur").Equals("1"))
                                        {
                                            List<KeyValuePair> mapParams = new List<KeyValuePair>();
                                            mapParams.Add(new KeyValuePair("@BatchNo", selectedRow.Batch));
                                            mapParams.Add(new KeyValuePair("@BatchId", selectedRow.BatchCode));
                                            mapParams.Add(new KeyValuePair("@Prodcode", selectedRow.ProductCode));
                                            mapParams.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
                                            mapParams.Add(new KeyValuePair("@Mode", "0"));
                                            DataTable dt = new DatabaseUtil().ExecuteProcedure("getPurRtnDisc", mapParams);
                                            if (dt != null && dt.Rows.Count > 0)
                                            {
                                                selectedRow.Discount = CommonUtil.ConvertToDecimal(dt.Rows[0]["Pd_discountperc"].ToString());
                                                selectedRow.SchDiscount = CommonUtil.ConvertToDecimal(dt.Rows[0]["pd_SchDisPerc"].ToString());

                                                // As with the sales bill above, the header cash
                                                // discount is filled only from the row with
                                                // RowSerial 1, only while it is still zero, and only
                                                // when the value found is nonzero.
                                                if (selectedRow.RowSerial == 1 && CommonUtil.ConvertToDecimal(HeaderData.CashDiscountPerc) == 0 && CommonUtil.ConvertToDecimal(dt.Rows[0]["Pd_cdiscperc"].ToString()) != 0) {
                                                    HeaderData.CashDiscountPerc = dt.Rows[0]["Pd_cdiscperc"].ToString();
                                                }

                                            }
                                        }
                                    }
                                    catch { }
                                }

                                // TransactionId 26 takes the godown recorded on the batch, with
                                // its name taken from the lookup.
                                if (TransactionId == 26)
                                {
                                    selectedRow.GodownCode = CommonUtil.ConvertToInt(dr["Bat_GodownId"].ToString());
                                    selectedRow.Godown = dr["Godown_Name"].ToString();
                                }
                                // For these transactions, a batch with godown id 0 falls back to
                                // the godown marked Godown_isdefault=1, with an alert when none is
                                // set. When UserwiseGodown is "1", the user's own godown then
                                // overrides either choice. The name is looked up last, so it
                                // matches the final GodownCode.
                                if (TransactionId == 9 || TransactionId == 29 || TransactionId == 2 || TransactionId == 23 || TransactionId == 30 || TransactionId == 3 || TransactionId == 12)
                                {
                                    if (CommonUtil.ConvertToInt(dr["Bat_GodownId"].ToString()) == 0) {
                                        selectedRow.GodownCode = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue(" Select Godown_code from Godown_Master where Godown_isdefault=1").ToString());
                                        if (selectedRow.GodownCode == 0) {
                                            AppMessages.DisplayAlertMessage("Please Set Default Godown in Godown Master...!");
                                        }
                                    } else {
                                        selectedRow.GodownCode = CommonUtil.ConvertToInt(dr["Bat_GodownId"].ToString());
                                    }
                                    if (GlobalVariables.GetConfiguration("UserwiseGodown").Equals("1") && GlobalVariables.UserGodownID > 0) {
                                        selectedRow.GodownCode = GlobalVariables.UserGodownID;
                                    }
                                    selectedRow.Godown = new DatabaseUtil().GetValue(@"Select Godown_Name from godown_master where godown_code=" + selectedRow.GodownCode).ToString();
                                }
                                // SetPurcahsegodown is called for every transaction that reaches
                                // this point, after the godown steps above have run.
                                SetPurcahsegodown(selectedRow);
                                // With OfferBasedOn set to "Master", TransactionId 2 and 12 load
                                // offers for the chosen batch id.
                                if (GlobalVariables.GetConfiguration("OfferBasedOn").Equals("Master"))
                                {
                                    if (TransactionId == 2 || TransactionId == 12)
                                        LoadOfferMaster(selectedRow, selectedRow.BatchCode);
                                }
                                // For TransactionId 24 with no DrCode on the header, a barcode is
                                // built from a query script stored against the product's barcode
                                // setting. With a DrCode set, Reason and Remarks are cleared
                                // instead.
                                if (TransactionId == 24)
                                {
                                    if (HeaderData.DrCode == 0) {
                                        string strQry = @"select Bcs_Script from barcode_setting  where  bcs_id in (Select prod_bcs_id from product_master  where prod_code=" + selectedRow.ProductCode + ")";
                                        strQry = new DatabaseUtil().GetValue(strQry).ToString();
                                        if (strQry != "") {
                                            // The <<BATCHID>> token in the script is replaced by
                                            // the batch id before the query runs. The first result
                                            // row gives barcodevalue for Reason and
                                            // barcodevaluewithbcmd for Remarks. A query that
                                            // returns no rows throws into the outer catch.
                                            strQry = strQry.Replace("<<BATCHID>>", selectedRow.BatchCode.ToString());
                                            DataTable dtGetbatch = new DatabaseUtil().ExecuteQuery(strQry, false);
                                            selectedRow.Reason = dtGetbatch.Rows[0]["barcodevalue"].ToString();
                                            selectedRow.Remarks = dtGetbatch.Rows[0]["barcodevaluewithbcmd"].ToString();
                                            if (selectedRow.Reason == "") {
                                                ShowToolTipMessage("unable to generate barCode");
                                            }
                                        } else {
                                            ShowToolTipMessage("unable to generate barCode (Query is empty)");
                                        }
                                    } else {
                                        selectedRow.Reason = "";
                                        selectedRow.Remarks = "";
                                    }
                                }
                                // Multi-unit and rate setup run after every batch field is in
                                // place. SetRate's result then replaces accepted, so a pick
                                // rejected by SetRate still keeps its batch.
                                SetMultiUnitRate(selectedRow);
                                accepted = SetRate(selectedRow);
                                // When ShowAddtionDetail is set, the additional-details display
                                // receives the row after its batch, rate and godown values are in
                                // place.
                                if (ShowAddtionDetail)
                                {
                                    ShowAddtionalData(selectedRow);
                                }
                                if (GlobalVariables.GetConfiguration("TaxTakenBasedOnHSNCode").Equals("1"))
                                {
                                    // When tax follows the HSN code, SetTaxHSNCode replaces the
                                    // result of SetRate, and a refusal clears only the batch. The
                                    // CST and GST-exempt steps below still run on the same row.
                                    accepted = SetTaxHSNCode(selectedRow);
                                    if (!accepted)
                                    {
                                        selectedRow.BatchCode = 0;
                                        selectedRow.Batch = "";
                                    }
                                }
                                // The CST and GST-exempt overrides each replace accepted again.
                                // The last one run decides the result.
                                if (HeaderData.IsCstCustomer)
                                {
                                    accepted = SetCstTax(selectedRow);
                                }
                                if (HeaderData.IsGSTExempted) {
                                    accepted = SetGSTExempted(selectedRow);
                                }
                                // The zero-tax overrides run after every earlier tax step. When
                                // one applies, its tax code, description and type replace whatever
                                // the batch, SetRate, or the HSN, CST or GST steps chose, without
                                // changing accepted. TransactionId 26 uses the "P" list when
                                // GodownDefaultTaxZero is "1".
                                if (TransactionId == 26 && GlobalVariables.GetConfiguration("GodownDefaultTaxZero").Equals("1"))
                                {
                                    DataTable dt = CommonUtil.GetZeroTax("P", HeaderData.IsCstCustomer);
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        selectedRow.TaxCode = int.Parse(dt.Rows[0]["tax_code"].ToString());
                                        selectedRow.Tax = dt.Rows[0]["tax_description"].ToString();
                                        selectedRow.Taxtype = int.Parse(dt.Rows[0]["tax_type"].ToString());
                                    }
                                }
                                // TransactionId 11 uses the "S" list when STKOUTDTaxZero is "1",
                                // and TransactionId 12 uses the "P" list when STKINDTaxZero is
                                // "1". Each override is skipped when GetZeroTax returns null or no
                                // rows, which leaves the earlier tax.
                                if (TransactionId == 11 && GlobalVariables.GetConfiguration("STKOUTDTaxZero").Equals("1"))
                                {
                                    DataTable dt = CommonUtil.GetZeroTax("S", HeaderData.IsCstCustomer);
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        selectedRow.TaxCode = int.Parse(dt.Rows[0]["tax_code"].ToString());
                                        selectedRow.Tax = dt.Rows[0]["tax_description"].ToString();
                                        selectedRow.Taxtype = int.Parse(dt.Rows[0]["tax_type"].ToString());
                                    }
                                }
                                if (TransactionId == 12 && GlobalVariables.GetConfiguration("STKINDTaxZero").Equals("1"))
                                {
                                    DataTable dt = CommonUtil.GetZeroTax("P",HeaderData.IsCstCustomer);
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        selectedRow.TaxCode = int.Parse(dt.Rows[0]["tax_code"].ToString());
                                        selectedRow.Tax = dt.Rows[0]["tax_description"].ToString();
                                        selectedRow.Taxtype = int.Parse(dt.Rows[0]["tax_type"].ToString());
                                    }
                                }
                                // TransactionId 36 always gets the "S" zero tax; no setting turns
                                // it off.
                                if (TransactionId == 36)
                                {
                                    DataTable dt = CommonUtil.GetZeroTax("S", HeaderData.IsCstCustomer);
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        selectedRow.TaxCode = int.Parse(dt.Rows[0]["tax_code"].ToString());
                                        selectedRow.Tax = dt.Rows[0]["tax_description"].ToString();
                                        selectedRow.Taxtype = int.Parse(dt.Rows[0]["tax_type"].ToString());
                                    }
                                }
                                // For TransactionId 22 the choice follows PurImportNo. A value of
                                // 0 with ReplCusTaxZero "1" uses the "S" list, and 1 with
                                // ReplSupTaxZero "1" uses the "P" list. Any other combination
                                // keeps the tax taken from the batch.
                                if (TransactionId == 22) {
                                    if (GlobalVariables.GetConfiguration("ReplCusTaxZero").Equals("1") && HeaderData.PurImportNo == 0) {
                                        DataTable dt = CommonUtil.GetZeroTax("S", HeaderData.IsCstCustomer);
                                        if (dt != null && dt.Rows.Count > 0) {
                                            selectedRow.TaxCode = int.Parse(dt.Rows[0]["tax_code"].ToString());
                                            selectedRow.Tax = dt.Rows[0]["tax_description"].ToString();
                                            selectedRow.Taxtype = int.Parse(dt.Rows[0]["tax_type"].ToString());
                                        }
                                    } else if (GlobalVariables.GetConfiguration("ReplSupTaxZero").Equals("1") && HeaderData.PurImportNo == 1)
                                    {
                                        DataTable dt = CommonUtil.GetZeroTax("P", HeaderData.IsCstCustomer);
                                        if (dt != null && dt.Rows.Count > 0)
                                        {
                                            selectedRow.TaxCode = int.Parse(dt.Rows[0]["tax_code"].ToString());
                                            selectedRow.Tax = dt.Rows[0]["tax_description"].ToString();
                                            selectedRow.Taxtype = int.Parse(dt.Rows[0]["tax_type"].ToString());
                                        }
                                    }
                                }
                                break;
                            }
                        case "SACCode":
                            {
                                // A SAC pick stores VCM_ID in BatchCode, stores the code in
                                // SACCode and sets Packing to "S". SetTaxSACCode decides
                                // acceptance; a refusal clears the two SAC fields but leaves
                                // Packing as "S".
                                selectedRow.BatchCode = int.Parse(dr["VCM_ID"].ToString());
                                selectedRow.SACCode = dr["VCM_Code"].ToString();
                                selectedRow.Packing = "S";
                                accepted = SetTaxSACCode(selectedRow);
                                if (!accepted)
                                {
                                    selectedRow.BatchCode = 0;
                                    selectedRow.SACCode = "";
                                }
                                break;
                            }
                        case "AccountName":
                            {
                                // A ledger pick reuses product fields: the ledger code goes into
                                // ProductCode, the GST area into BaseUnit and "0" into Qty.
                                // BatchCode starts at 0, so only the branches below attach a SAC.
                                selectedRow.ProductCode = int.Parse(dr["lm_ledgercode"].ToString());
                                selectedRow.Qty = "0";
                                selectedRow.AccountName = dr["lm_ledgername"].ToString();
                                selectedRow.BaseUnit = CommonUtil.ConvertToInt(dr["lm_GSTArea"].ToString());
                                selectedRow.BatchCode = 0;
                                // TransactionId 25 and 27 take the SAC from the lookup row, and 15
                                // and 16 take it from the header's MFRCode and MFRName. Any other
                                // id leaves the row without a SAC and skips the tax call.
                                if (TransactionId == 25 || TransactionId == 27)
                                {
                                    selectedRow.BatchCode = CommonUtil.ConvertToInt(dr["VCM_ID"].ToString());
                                    selectedRow.SACCode = dr["VCM_Code"].ToString();
                                }
                                else if (TransactionId == 15 || TransactionId == 16)
                                {
                                    selectedRow.BatchCode = CommonUtil.ConvertToInt(HeaderData.MFRCode);
                                    selectedRow.SACCode = HeaderData.MFRName;
                                }
                                // A failed SAC tax clears the SAC but keeps the ledger, and
                                // accepted stays unchanged.
                                if (selectedRow.BatchCode > 0 && !SetTaxSACCode(selectedRow))
                                {
                                    selectedRow.BatchCode = 0;
                                    selectedRow.SACCode = "";
                                }
                                // RowOperationFinished is cleared for every ledger pick, including
                                // one whose SAC was dropped.
                                RowOperationFinished = false;
                                break;
                            }
                        case "Tax":
                            {
                                // Tax and STax picks copy the code and description straight from
                                // the tax lookup; only the Tax pick also sets Taxtype.
                                selectedRow.TaxCode = int.Parse(dr["tax_code"].ToString());
                                selectedRow.Tax = dr["tax_description"].ToString();
                                selectedRow.Taxtype = int.Parse(dr["tax_type"].ToString());
                                break;
                            }
                        case "BatchSerial":
                            {
                                // Batch serial picks copy the serial text and its id without
                                // checks.
                                selectedRow.BatchSerial = dr["Bts_Serial"].ToString();
                                selectedRow.BatchSerialID = CommonUtil.ConvertToInt(dr["Bts_serialID"].ToString());
                                break;
                            }
                        case "RefNo":
                            {
                                // For TransactionId 19, RefNo and IsDcItem take the picked batch's
                                // number and id, and PTS, ProfitValue and ProfitPercent take
                                // Bulkweight, BulksalRate and bulkQty. A bulkQty of 0 or less
                                // refuses the pick and clears these fields along with PTR.
                                // Otherwise SetrepackValue runs on the filled row.
                                if (TransactionId == 19)
                                {
                                    selectedRow.RefNo = dr["Bat_BatchNo"].ToString();
                                    selectedRow.IsDcItem = int.Parse(dr["Bat_BatchId"].ToString());
                                    selectedRow.PTS = CommonUtil.ConvertToDecimal(dr["Bulkweight"].ToString());
                                    selectedRow.ProfitValue = CommonUtil.ConvertToDecimal(dr["BulksalRate"].ToString());
                                    selectedRow.ProfitPercent = CommonUtil.ConvertToDecimal(dr["bulkQty"].ToString());
                                    if (selectedRow.ProfitPercent <= 0)
                                    {
                                        AppMessages.DisplayAlertMessage(null, "Stock Not Available  for Bulk Product, Can't repack This Item");
                                        selectedRow.PTR = 0;
                                        selectedRow.RefNo = "";
                                        selectedRow.IsDcItem = 0;
                                        selectedRow.PTS = 0;
                                        selectedRow.ProfitValue = 0;
                                        selectedRow.ProfitPercent = 0;
                                        accepted = false;
                                        break;
                                    }
                                    SetrepackValue(selectedRow);
                                }
                                // TransactionId 3 uses RefNo for a rack: the rack's name goes into
                                // RefNo and its id into Barcode. Any other TransactionId except 19
                                // leaves the row unchanged and accepts the pick.
                                if (TransactionId == 3)
                                {
                                    selectedRow.RefNo = dr["Rack_Name"].ToString();
                                    selectedRow.Barcode = dr["Rack_ID"].ToString();
                                }
                                break;
                            }
                        case "Reason":
                            {
                                // For TransactionId 19, a Reason pick names the bulk product and
                                // reads the same bulk figures as the RefNo pick, with the same
                                // refusal when the quantity is 0 or less.
                                if (TransactionId == 19)
                                {
                                    selectedRow.Reason = dr["Prod_name"].ToString();
                                    selectedRow.ReasonCode = int.Parse(dr["Prod_Code"].ToString());
                                    selectedRow.PTS = CommonUtil.ConvertToDecimal(dr["Bulkweight"].ToString());
                                    selectedRow.ProfitValue = CommonUtil.ConvertToDecimal(dr["BulksalRate"].ToString());
                                    selectedRow.ProfitPercent = CommonUtil.ConvertToDecimal(dr["bulkQty"].ToString());
                                    if (selectedRow.ProfitPercent <= 0)
                                    {
                                        AppMessages.DisplayAlertMessage(null, "Stock Not Available  for Bulk Product, Can't repack This Item");
                                        selectedRow.PTR = 0;
                                        selectedRow.Reason = "";
                                        selectedRow.ReasonCode = 0;
                                        selectedRow.PTS = 0;
                                        selectedRow.ProfitValue = 0;
                                        selectedRow.ProfitPercent = 0;
                                        accepted = false;
                                        break;
                                    }
                                    // SetrepackValue runs here only when the RefNo column is
                                    // collapsed; the RefNo pick above calls it whenever its
                                    // quantity check passes. SetProductValue is then run again for
                                    // the row's own ProductCode, and its result becomes the result
                                    // of this pick.
                                    if (myGrid.Columns[DataProperty.CurrentProperty("RefNo").ColumnOrder].Visibility == System.Windows.Visibility.Collapsed)
                                        SetrepackValue(selectedRow);
                                    accepted = SetProductValue(selectedRow, selectedRow.ProductCode.ToString());
                                }
                                else if (TransactionId == 32)
                                {
                                    // TransactionId 32 allows each rep_Code in only one row. Other
                                    // rows are told apart by Sno, so picking the same executive
                                    // again for the same row is allowed. A match in another row is
                                    // refused, and the alert names that row's serial and quantity.
                                    if (TransDetailData != null && TransDetailData.Count > 0)
                                    {
                                        TransactionData RepExists = TransDetailData.Where(x => x.ReasonCode == int.Parse(dr["rep_Code"].ToString()) && x.Sno != selectedRow.Sno).FirstOrDefault();
                                        if (RepExists != null)
                                        {
                                            AppMessages.DisplayAlertMessage("This Executive Already Entered in Row " + RepExists.RowSerial + "\n Billed Quantity " + RepExists.Qty);
                                            selectedRow.ReasonCode = 0;
                                            selectedRow.Reason = "";
                                            accepted = false;
                                            break;
                                        }
                                    }
                                    selectedRow.ReasonCode = int.Parse(dr["rep_Code"].ToString());
                                    selectedRow.Reason = dr["Rep_Name"].ToString();
                                }
                                else if (TransactionId == 37)
                                {
                                    // TransactionId 37 unlocks Godown on every Reason pick.
                                    // Picking reason code 2 looks for another row with the same
                                    // ProdCatCode and reason 2. If one exists, this row copies its
                                    // godown and the Godown column is locked again. The Godown
                                    // case below keeps such rows in step when one of them changes.
                                    selectedRow.ReasonCode = int.Parse(dr["optid"].ToString());
                                    selectedRow.Reason = dr["optdesc"].ToString();
                                    myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = false;
                                    if (selectedRow.ReasonCode == 2)
                                    {
                                        TransactionData TranExists = TransDetailData.Where(x => x.ProdCatCode == selectedRow.ProdCatCode && x.ReasonCode == 2 && x.Sno != selectedRow.Sno).FirstOrDefault();
                                        if (TranExists != null)
                                        {
                                            selectedRow.GodownCode = TranExists.GodownCode;
                                            selectedRow.Godown = TranExists.Godown;
                                            myGrid.Columns[DataProperty.CurrentProperty("Godown").ColumnPosition].IsReadOnly = true;
                                        }
                                    }
                                }
                                else if (TransactionId == 40)
                                {
                                    selectedRow.ReasonCode = int.Parse(dr["optid"].ToString());
                                    selectedRow.Reason = dr["optdesc"].ToString();
                                }
                                else if (TransactionId == 204)
                                {
                                    // TransactionId 204 reads a unit of measure. Ids not named
                                    // above read optid and optdesc, as 40 does.
                                    selectedRow.Reason = dr["UOM_Desc"].ToString();
                                    selectedRow.ReasonCode = int.Parse(dr["UOM_ID"].ToString());
                                }
                                else
                                {
                                    selectedRow.ReasonCode = int.Parse(dr["optid"].ToString());
                                    selectedRow.Reason = dr["optdesc"].ToString();
                                }
                                break;
                            }
                        case "STax":
                            {
                                selectedRow.STaxCode = int.Parse(dr["tax_code"].ToString());
                                selectedRow.STax = dr["tax_description"].ToString();
                                break;
                            }
                        case "MFR":
                            {
                                // For TransactionId 37 and 40, HeaderData.SalesbasedOn decides
                                // what the MFR column holds. With 2 it holds a godown: a godown
                                // already used in another row is refused, Remarks repeats the
                                // godown name and ProdCatCode takes the company code.
                                if (TransactionId == 37 || TransactionId==40)
                                {
                                    if (HeaderData.SalesbasedOn == 2)
                                    {
                                        if (TransDetailData != null && TransDetailData.Count > 0)
                                        {
                                            TransactionData TranExists = TransDetailData.Where(x => x.MfrCode == int.Parse(dr["Godown_code"].ToString()) && x.Sno != selectedRow.Sno).FirstOrDefault();
                                            if (TranExists != null)
                                            {
                                                AppMessages.DisplayAlertMessage("This Godown Already Entered in Row " + TranExists.RowSerial);
                                                selectedRow.MfrCode = 0;
                                                selectedRow.MFR = "";
                                                accepted = false;
                                                break;
                                            }
                                        }
                                        selectedRow.MfrCode = int.Parse(dr["Godown_code"].ToString());
                                        selectedRow.MFR = dr["Godown_name"].ToString();
                                        selectedRow.Remarks = dr["Godown_name"].ToString();
                                        selectedRow.ProdCatCode = GlobalVariables.companyCode;
                                    }
                                    else
                                    {
                                        // Otherwise it holds a manufacturer: one already used in
                                        // another row is refused, Remarks takes its short name and
                                        // ProdCatCode takes the manufacturer's company id.
                                        if (TransDetailData != null && TransDetailData.Count > 0)
                                        {
                                            TransactionData TranExists = TransDetailData.Where(x => x.MfrCode == int.Parse(dr["Mfr_code"].ToString()) && x.Sno != selectedRow.Sno).FirstOrDefault();
                                            if (TranExists != null)
                                            {
                                                AppMessages.DisplayAlertMessage("This MFR Already Entered in Row " + TranExists.RowSerial);
                                                selectedRow.MfrCode = 0;
                                                selectedRow.MFR = "";
                                                accepted = false;
                                                break;
                                            }
                                        }
                                        selectedRow.MfrCode = int.Parse(dr["Mfr_code"].ToString());
                                        selectedRow.MFR = dr["Mfr_Name"].ToString();
                                        selectedRow.Remarks = dr["Mfr_Shortname"].ToString();
                                        selectedRow.ProdCatCode = CommonUtil.ConvertToInt(dr["Mfr_CompanyID"].ToString());
                                    }
                                }
                                else
                                {
                                    // Other transactions show the manufacturer's short name. For
                                    // TransactionId 2 and 23 with GodownBasedon "MFR", the
                                    // manufacturer's godown is also set, and its name is looked up
                                    // from godown_master.
                                    selectedRow.MfrCode = int.Parse(dr["Mfr_code"].ToString());
                                    selectedRow.MFR = dr["Mfr_Shortname"].ToString();
                                    if ((TransactionId == 2 || TransactionId == 23) && GlobalVariables.GetConfiguration("GodownBasedon").Equals("MFR")) {
                                        selectedRow.GodownCode = CommonUtil.ConvertToInt(dr["Mfr_GodownID"].ToString());
                                        selectedRow.Godown = new DatabaseUtil().GetValue(@"Select Godown_Name from godown_master where godown_code=" + selectedRow.GodownCode).ToString();
                                    }
                                }
                                break;
                            }
                        case "Marketby":
                            {
                                // Market picks for TransactionId 37 and 40 come from an option
                                // list; all others come from the manufacturer lookup.
                                if (TransactionId == 37 || TransactionId == 40)
                                {
                                    selectedRow.MarketCode = CommonUtil.ConvertToInt(dr["optid"].ToString());
                                    selectedRow.Marketby = dr["optdesc"].ToString();
                                }
                                else
                                {
                                    selectedRow.MarketCode = int.Parse(dr["Mfr_code"].ToString());
                                    selectedRow.Marketby = dr["Mfr_Shortname"].ToString();
                                }
                                break;
                            }
                        case "Godown":
                            {
                                // For TransactionId 37 the godown comes from a serial list. When
                                // RowMode is 2 and the row's reason code is 2, the same godown is
                                // written to every other row with that ProdCatCode and reason code
                                // 2, which matches the copy made by the Reason pick.
                                if (TransactionId == 37)
                                {
                                    if (RowMode == 2)
                                    {
                                        selectedRow.GodownCode = CommonUtil.ConvertToInt(dr["serial_id"].ToString());
                                        selectedRow.Godown = dr["serial_name"].ToString();
                                        if (selectedRow.ReasonCode == 2)
                                        {
                                            IEnumerable<TransactionData> trans = (from x in TransDetailData where x.ProdCatCode == selectedRow.ProdCatCode && x.Sno != selectedRow.Sno && x.ReasonCode == 2 select x);
                                            foreach (TransactionData tran in trans)
                                            {
                                                tran.GodownCode = CommonUtil.ConvertToInt(dr["serial_id"].ToString());
                                                tran.Godown = dr["serial_name"].ToString();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        selectedRow.GodownCode = CommonUtil.ConvertToInt(dr["serial_id"].ToString());
                                        selectedRow.Godown = dr["serial_name"].ToString();
                                    }
                                }
                                else if (TransactionId == 40)
                                {
                                    selectedRow.GodownCode = CommonUtil.ConvertToInt(dr["optid"].ToString());
                                    selectedRow.Godown = dr["optdesc"].ToString();
                                }
                                else
                                {
                                    // Ids other than 37 and 40 read the godown master columns, and
                                    // int.Parse needs a non-empty godown code.
                                    selectedRow.GodownCode = int.Parse(dr["Godown_code"].ToString());
                                    selectedRow.Godown = dr["Godown_name"].ToString();
                                }
                                break;
                            }
                        case "StrHSN":
                            {
                                // An HSN pick stores VCM_ID as the number HSNid and as the text
                                // HSNCode, and stores VCM_Code as StrHSN. A refusal resets HSNCode
                                // to the text "0" rather than to an empty string.
                                selectedRow.HSNid = int.Parse(dr["VCM_ID"].ToString());
                                selectedRow.StrHSN = dr["VCM_Code"].ToString();
                                selectedRow.HSNCode = dr["VCM_ID"].ToString();
                                // When tax follows the HSN code, the pick is refused if
                                // SetTaxHSNCode fails or, for a CST customer, if SetCstTax fails;
                                // either refusal clears all three HSN fields. A CST failure
                                // refuses the pick even when the HSN tax succeeded. With the
                                // setting off, the HSN is stored without any tax check.
                                if (GlobalVariables.GetConfiguration("TaxTakenBasedOnHSNCode").Equals("1"))
                                {
                                    accepted = SetTaxHSNCode(selectedRow);
                                    if (!accepted)
                                    {
                                        selectedRow.HSNid = 0;
                                        selectedRow.StrHSN = "";
                                        selectedRow.HSNCode = "0";
                                        accepted = false;
                                    }
                                    if (HeaderData.IsCstCustomer)
                                    {
                                        if (!SetCstTax(selectedRow))
                                        {
                                            selectedRow.HSNid = 0;
                                            selectedRow.StrHSN = "";
                                            selectedRow.HSNCode = "0";
                                            accepted = false;
                                        }
                                    }
                                }
                                break;
                            }
                    }
                }
                else
                {
                    // With no lookup row, clearing OrderNo is accepted except for TransactionId 9
                    // with SRSplitSaveINV "1". Clearing any other column returns false. No row
                    // field is changed in either case.
                    switch (ColumnName)
                    {
                        case "OrderNo":
                            {
                                if (TransactionId == 9 && GlobalVariables.GetConfiguration("SRSplitSaveINV").Equals("1"))
                                {
                                    AppMessages.DisplayAlertMessage("Empty Invoice number Not allowed....!");
                                    accepted = false;
                                }
                                else
                                {
                                    accepted = true;
                                }
                                break;
                            }
                        default:
                            {
                                accepted = false;
                                break;
                            }
                    }
                }
            }
            catch (Exception Ex)
            {
                // The message is shown and the error logged. The method then returns accepted as
                // it stood when the exception occurred.
                AppMessages.DisplayMessage("Warning", "Warning", Ex.Message);
                CommonUtil.WriteErrorLog(Ex);
            }
            // Reached whenever no case returned early. The value is whatever the last step left in
            // accepted, including after an exception.
            return accepted;
        }
    }
}
