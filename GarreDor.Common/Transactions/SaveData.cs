using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace GarreDor.Common
{
    /// <summary>
    /// The save engine: works out a transaction's totals and writes its header and lines to the
    /// database (tables in db/transactions.sql). Lines may be saved one by one while they are
    /// entered (SaveCurrentRow: the header is kept with billmode 1, "being entered"); SaveTransaction
    /// then writes the whole transaction in one SQL transaction, gives it its number (Billno) and
    /// marks it saved (billmode 0). The header's Seqno and Billno are set for the caller to read.
    /// Stock lines (purchase, opening stock, stock adjustment) with a batch number but no batch
    /// get their batch in batch_master; opening stock and stock adjustment set its stock, purchase and
    /// sales return lines add to it and sales lines take from it (an edited or deleted line first
    /// takes back what it moved).
    /// </summary>
    public partial class SaveData
    {
        /// <summary>The transaction ids the engine saves.</summary>
        public enum CurrentModule
        {
            Sales = 1,
            Purchase = 2,
            OpeningStock = 3,
            SalesReturn = 9,
            SalesOrder = 13,
            StockAdjustment = 100,
            Receipt = 103
        }

        /// <summary>1 = a new transaction, 2 = an existing one being edited (its Seqno is kept), 3 = a line being deleted.</summary>
        private readonly int Mode;

        public SaveData(int mode)
        {
            Mode = mode;
        }

        #region Totals

        /// <summary>
        /// Works out every line (Calculations) and puts the totals in the header: NetAmount,
        /// DiscountAmount, TotFQty, ProfitValue, and RemainingBalance (net less what is tendered).
        /// The flags are the callers' screen options; they do not change the arithmetic.
        /// </summary>
        public void CalculateTotal(int transactionId, TransactionHeaderData header, ObservableCollection<TransactionData> lines, bool blnService = false, bool blnSkipRowCheck = false, bool blnRoundOff = false)
        {
            decimal net = 0, discount = 0, free = 0, profit = 0;
            if (lines != null)
            {
                foreach (TransactionData line in lines.Where(IsFilled))
                {
                    new Calculations(line, transactionId);
                    net += line.Amount;
                    discount += line.DiscountAmount + line.SchDiscountAmount + line.CashDiscAmt;
                    free += CommonUtil.ConvertToDecimal(line.Free);
                    profit += line.ProfitValue;
                }
            }
            header.NetAmount = Math.Round(net, header.DecimalPlace);
            header.DiscountAmount = Math.Round(discount, header.DecimalPlace);
            header.TotFQty = free;
            header.ProfitValue = profit;
            header.RemainingBalance = header.NetAmount - TenderedAmount(header);
        }

        /// <summary>
        /// Multi-company bill: each company in <paramref name="billInformation"/> (Name = company code,
        /// Value = its header) gets the totals of its own lines.
        /// </summary>
        public void CalculateCompanyWiseSummary(int transactionId, ObservableCollection<TransactionData> lines, bool blnService, List<KeyValuePair> billInformation)
        {
            if (billInformation == null)
            {
                return;
            }
            foreach (KeyValuePair company in billInformation)
            {
                TransactionHeaderData header = company.Value as TransactionHeaderData;
                if (header == null)
                {
                    continue;
                }
                var companyLines = new ObservableCollection<TransactionData>(lines.Where(x => x.CompanyCode.ToString() == company.Name));
                CalculateTotal(transactionId, header, companyLines, blnService);
            }
        }

        private static decimal TenderedAmount(TransactionHeaderData header)
        {
            return CommonUtil.ConvertToDecimal(header.CashAmount) + CommonUtil.ConvertToDecimal(header.CreditCardAmount)
                + CommonUtil.ConvertToDecimal(header.ChequeAmount) + CommonUtil.ConvertToDecimal(header.CouponAmount)
                + CommonUtil.ConvertToDecimal(header.OthTenderAmount) + CommonUtil.ConvertToDecimal(header.LoyaltyAmount)
                + CommonUtil.ConvertToDecimal(header.CreditAmount);
        }

        private static bool IsFilled(TransactionData line)
        {
            return line != null && line.ProductCode > 0;
        }

        #endregion

        #region Saving

        /// <summary>
        /// Saves one line as it is entered. A header without a Seqno gets the next one and is kept
        /// with billmode 1 (being entered) until SaveTransaction. In mode 3 the line is deleted
        /// instead and kept among the transaction's cancelled lines (tran_cancel_dtl).
        /// </summary>
        public bool SaveCurrentRow(int transactionId, TransactionHeaderData header, TransactionData row, bool blnService, bool blnSkipRowCheck)
        {
            if (!IsFilled(row))
            {
                return false;
            }
            if (Mode == 3)
            {
                if (header.Seqno != 0 && TableOf(transactionId).Detail != null)
                {
                    Execute(transactionId, header, (table, command) => DeleteLine(table, command, transactionId, header, row));
                }
                return true;
            }
            Execute(transactionId, header, (table, command) =>
            {
                FillTax(command, row);
                new Calculations(row, transactionId);
                EnsureHeader(table, command, header);
                SaveLine(table, command, header, row);
            });
            return true;
        }

        public bool SaveCurrentRow(int transactionId, TransactionHeaderData header, TransactionData row)
        {
            return SaveCurrentRow(transactionId, header, row, false, false);
        }

        /// <summary>Multi-company line: saved under the header of its own company when there is one.</summary>
        public bool SaveCurrentRow(int transactionId, TransactionHeaderData header, TransactionData row, List<KeyValuePair> billInformation, bool blnService = false, bool blnSkipRowCheck = false)
        {
            return SaveCurrentRow(transactionId, CompanyHeader(header, row, billInformation), row, blnService, blnSkipRowCheck);
        }

        /// <summary>
        /// Saves the whole transaction in one SQL transaction: the header with its totals, all its
        /// lines (lines no longer in <paramref name="lines"/> are removed), its number (Billno, the
        /// next one of the company and year when it has none) and billmode 0 (saved). A receipt
        /// (103) has no lines. On an error nothing is kept and the error is thrown.
        /// </summary>
        public bool SaveTransaction(int transactionId, TransactionHeaderData header, ObservableCollection<TransactionData> lines, bool blnService)
        {
            Table table = TableOf(transactionId);
            if (table.Detail != null && (lines == null || !lines.Any(IsFilled)))
            {
                return false;
            }
            Execute(transactionId, header, (t, command) =>
            {
                if (t.Detail != null)
                {
                    foreach (TransactionData line in lines.Where(IsFilled))
                    {
                        FillTax(command, line);
                    }
                    CalculateTotal(transactionId, header, lines, blnService);
                }
                EnsureHeader(t, command, header);
                if (header.Billno == 0)
                {
                    header.Billno = NextNumber(command, t.Header, t.HeaderPrefix + "billno", header);
                }
                if (t.Detail != null)
                {
                    RemoveOtherLines(t, command, header, lines.Where(IsFilled));
                    foreach (TransactionData line in lines.Where(IsFilled))
                    {
                        SaveLine(t, command, header, line);
                    }
                }
                UpdateHeader(t, command, header, lines);
            });
            return true;
        }

        private void Execute(int transactionId, TransactionHeaderData header, Action<Table, SqlCommand> work)
        {
            Table table = TableOf(transactionId);
            if (header.CompanyCode == 0)
            {
                header.CompanyCode = GlobalVariables.companyCode;
            }
            if (string.IsNullOrEmpty(header.TranYear))
            {
                header.TranYear = GlobalVariables.TranYear;
            }
            long seqno = header.Seqno;
            long billno = header.Billno;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    try
                    {
                        work(table, command);
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        header.Seqno = seqno;
                        header.Billno = billno;
                        throw;
                    }
                }
            }
        }

        /// <summary>Gives the header its Seqno (the next of the company and year) and its row when it has none.</summary>
        private void EnsureHeader(Table table, SqlCommand command, TransactionHeaderData header)
        {
            if (header.Seqno == 0)
            {
                header.Seqno = NextNumber(command, table.Header, table.HeaderPrefix + "seqno", header);
            }
            string h = table.HeaderPrefix;
            object found = Scalar(command, "select count(*) from " + table.Header + " where " + h + "seqno=@seqno and " + h + "companyid=@companyid and " + h + "tranyear=@tranyear",
                P("@seqno", header.Seqno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear));
            if (Convert.ToInt32(found) == 0)
            {
                Run(command, "insert into " + table.Header + " (" + h + "seqno, " + h + "companyid, " + h + "tranyear, " + h + "billno, " + h + "billdate, " + h + "billmode, " + table.CustomerColumn + ") values (@seqno, @companyid, @tranyear, 0, @billdate, 1, @custcode)",
                    P("@seqno", header.Seqno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear), P("@billdate", ParseDate(header.BillDate) ?? DateTime.Now.Date), P("@custcode", header.Code));
            }
        }

        private long NextNumber(SqlCommand command, string tableName, string column, TransactionHeaderData header)
        {
            string prefix = column.Substring(0, column.IndexOf('_') + 1);
            object max = Scalar(command, "select max(" + column + ") from " + tableName + " where " + prefix + "companyid=@companyid and " + prefix + "tranyear=@tranyear",
                P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear));
            return (max == null || max == DBNull.Value ? 0 : Convert.ToInt64(max)) + 1;
        }

        /// <summary>Writes one line: updates it when the transaction has it (other columns stay), else adds it.</summary>
        private void SaveLine(Table table, SqlCommand command, TransactionHeaderData header, TransactionData row)
        {
            string d = table.DetailPrefix;
            if (table.StockIn && row.BatchCode == 0 && !string.IsNullOrEmpty(row.Batch))
            {
                row.BatchCode = NewBatch(command, header, row);
            }
            MoveStock(table, command, header, row.Sno, -table.Stock);
            var calc = new Calculations(row, 0, false);
            decimal qty = CommonUtil.ConvertToDecimal(row.Qty);
            decimal free = CommonUtil.ConvertToDecimal(row.Free);
            var columns = new List<KeyValuePair>
            {
                new KeyValuePair("billno", header.Billno), new KeyValuePair("billdate", ParseDate(header.BillDate) ?? DateTime.Now.Date), new KeyValuePair("custcode", header.Code),
                new KeyValuePair("product_code", row.ProductCode), new KeyValuePair("batchid", row.BatchCode), new KeyValuePair("qty", qty), new KeyValuePair("free", free),
                new KeyValuePair("rate", row.Rate), new KeyValuePair("srate", row.SRate), new KeyValuePair("prate", row.PRate), new KeyValuePair("mrp", row.MRPRate),
                new KeyValuePair("baseunit", row.BaseUnit), new KeyValuePair("taxcode", row.TaxCode), new KeyValuePair("taxperc", row.TaxPercentage),
                new KeyValuePair("cgstperc", row.CGSTPercentage), new KeyValuePair("taxamount", calc.TaxAmount), new KeyValuePair("discountperc", row.Discount),
                new KeyValuePair("discamount", row.DiscountAmount), new KeyValuePair("schdisperc", row.SchDiscount), new KeyValuePair("schdisamount", row.SchDiscountAmount),
                new KeyValuePair("tcsamount", row.TCSAmt), new KeyValuePair("amount", row.Amount), new KeyValuePair("godownid", row.GodownCode)
            };
            if (table.Detail == "sales_detail")
            {
                columns.Add(new KeyValuePair("product_name", row.ProductName));
                columns.Add(new KeyValuePair("bat_batchno", row.Batch));
                columns.Add(new KeyValuePair("bat_expiry", row.Expiry));
                columns.Add(new KeyValuePair("bat_mrp", row.MRPRate));
                columns.Add(new KeyValuePair("totalqty", qty + free));
                columns.Add(new KeyValuePair("increaseRatePerc", row.IncreaseRatePerc));
            }
            if (table.StockIn)
            {
                columns.Add(new KeyValuePair("bat_batchno", row.Batch));
                columns.Add(new KeyValuePair("bat_expiry", ExpiryDate(row.Expiry)));
                columns.Add(new KeyValuePair("reason", row.Reason));
            }
            if (table.Detail == "pur_detail")
            {
                columns.Add(new KeyValuePair("dueqty", CommonUtil.ConvertToDecimal(row.DueQty)));
                columns.Add(new KeyValuePair("cdiscperc", row.CashDiscPerc));
            }
            var parameters = new List<SqlParameter> { P("@seqno", header.Seqno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear), P("@sno", row.Sno) };
            parameters.AddRange(columns.Select(x => P("@" + x.Name, x.Value)));
            string key = " where " + d + "seqno=@seqno and " + d + "companyid=@companyid and " + d + "tranyear=@tranyear and " + d + "sno=@sno";
            object found = Scalar(command, "select count(*) from " + table.Detail + key, parameters.Take(4).ToArray());
            if (Convert.ToInt32(found) > 0)
            {
                Run(command, "update " + table.Detail + " set " + string.Join(", ", columns.Select(x => d + x.Name + "=@" + x.Name)) + key, parameters.ToArray());
            }
            else
            {
                Run(command, "insert into " + table.Detail + " (" + d + "seqno, " + d + "companyid, " + d + "tranyear, " + d + "sno, " + string.Join(", ", columns.Select(x => d + x.Name))
                    + ") values (@seqno, @companyid, @tranyear, @sno, " + string.Join(", ", columns.Select(x => "@" + x.Name)) + ")", parameters.ToArray());
            }
            if (table.SetsStock && row.BatchCode != 0)
            {
                Run(command, "update batch_master set bat_qty=@qty, bat_fqty=@free where bat_batchid=@batchid", P("@qty", qty), P("@free", free), P("@batchid", row.BatchCode));
            }
            MoveStock(table, command, header, row.Sno, table.Stock);
            if (table.SerialType != null && row.DtSerialCode != null && row.DtSerialCode.Rows.Count > 0)
            {
                SaveSerials(command, table.SerialType, header, row);
            }
        }

        /// <summary>The serial numbers entered for a stock line (its DtSerialCode: Bts_Serial) replace the ones it had in batch_serial.</summary>
        private static void SaveSerials(SqlCommand command, string serialType, TransactionHeaderData header, TransactionData row)
        {
            string key = " bts_trantype=@trantype and bts_seqno=@seqno and bts_sno=@sno and bts_companyid=@companyid and bts_tranyear=@tranyear";
            Func<SqlParameter[]> keys = () => new[] { P("@trantype", serialType), P("@seqno", header.Seqno), P("@sno", row.Sno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear) };
            Run(command, "delete from batch_serial where" + key, keys());
            foreach (DataRow serial in row.DtSerialCode.Rows)
            {
                Run(command, "insert into batch_serial (bts_batchid, bts_prodcode, bts_serial, bts_trantype, bts_seqno, bts_sno, bts_companyid, bts_tranyear) values (@batchid, @prodcode, @serial, @trantype, @seqno, @sno, @companyid, @tranyear)",
                    keys().Concat(new[] { P("@batchid", row.BatchCode), P("@prodcode", row.ProductCode), P("@serial", serial["Bts_Serial"].ToString()) }).ToArray());
            }
        }

        /// <summary>
        /// The batch of a stock line that names a batch number the product has no batch of yet: the
        /// product's batch of that number when there is one, else a new batch with the line's
        /// expiry, rates and taxes (bat_batchid: the next number).
        /// </summary>
        private static int NewBatch(SqlCommand command, TransactionHeaderData header, TransactionData row)
        {
            object found = Scalar(command, "select bat_batchid from batch_master where bat_prodcode=@prodcode and bat_batchno=@batchno", P("@prodcode", row.ProductCode), P("@batchno", row.Batch));
            if (found != null && found != DBNull.Value)
            {
                return Convert.ToInt32(found);
            }
            object max = Scalar(command, "select max(bat_batchid) from batch_master");
            int batchId = (max == null || max == DBNull.Value ? 0 : Convert.ToInt32(max)) + 1;
            Run(command, "insert into batch_master (bat_batchid, bat_prodcode, bat_companyid, bat_batchno, bat_expiry, bat_mrp, bat_salerate, bat_purrate, bat_ptr, bat_pts, bat_baseunit,"
                + " bat_purtax, bat_saltax, bat_godownid, bat_mfrcode, bat_marketcode, bat_eancode, bat_allowsales) values (@batchid, @prodcode, @companyid, @batchno, @expiry, @mrp, @srate,"
                + " @prate, @ptr, @pts, @baseunit, @purtax, @saltax, @godownid, @mfrcode, @marketcode, @eancode, 1)",
                P("@batchid", batchId), P("@prodcode", row.ProductCode), P("@companyid", header.CompanyCode), P("@batchno", row.Batch), P("@expiry", ExpiryDate(row.Expiry)),
                P("@mrp", row.MRPRate), P("@srate", row.SRate), P("@prate", row.PRate), P("@ptr", row.PTR), P("@pts", row.PTS), P("@baseunit", row.BaseUnit),
                P("@purtax", row.TaxCode), P("@saltax", row.STaxCode), P("@godownid", row.GodownCode), P("@mfrcode", row.MfrCode), P("@marketcode", row.MarketCode), P("@eancode", row.EANCODE));
            return batchId;
        }

        /// <summary>Deletes a saved line and keeps it among the cancelled lines of the transaction (dbo.FN_GetMaxCancelSNo reads them).</summary>
        private static void DeleteLine(Table table, SqlCommand command, int transactionId, TransactionHeaderData header, TransactionData row)
        {
            string d = table.DetailPrefix;
            var key = new[] { P("@seqno", header.Seqno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear), P("@sno", row.Sno) };
            string where = " where " + d + "seqno=@seqno and " + d + "companyid=@companyid and " + d + "tranyear=@tranyear and " + d + "sno=@sno";
            if (Convert.ToInt32(Scalar(command, "select count(*) from " + table.Detail + where, key)) == 0)
            {
                return;
            }
            Run(command, "insert into tran_cancel_dtl (tcd_tranid, tcd_seqno, tcd_companyid, tcd_tranyear, tcd_sno, tcd_product_code, tcd_batchid, tcd_qty, tcd_free, tcd_amount, tcd_userid)"
                + " select @tranid, " + d + "seqno, " + d + "companyid, " + d + "tranyear, " + d + "sno, " + d + "product_code, " + d + "batchid, " + d + "qty, " + d + "free, " + d + "amount, @userid from " + table.Detail + where,
                key.Select(x => P(x.ParameterName, x.Value)).Concat(new[] { P("@tranid", transactionId), P("@userid", GlobalVariables.UserId) }).ToArray());
            DropLine(table, command, header, row.Sno);
            Run(command, "delete from " + table.Detail + where, key.Select(x => P(x.ParameterName, x.Value)).ToArray());
        }

        /// <summary>
        /// What a saved line leaves as it goes: its stock moves back (a line that set its batch's stock, such as
        /// opening stock, takes that stock out) and its serial numbers go from batch_serial.
        /// </summary>
        private static void DropLine(Table table, SqlCommand command, TransactionHeaderData header, int sno)
        {
            MoveStock(table, command, header, sno, table.SetsStock ? -1 : -table.Stock);
            if (table.SerialType != null)
            {
                Run(command, "delete from batch_serial where bts_trantype=@trantype and bts_seqno=@seqno and bts_sno=@sno and bts_companyid=@companyid and bts_tranyear=@tranyear",
                    P("@trantype", table.SerialType), P("@seqno", header.Seqno), P("@sno", sno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear));
            }
        }

        /// <summary>
        /// Moves saved line <paramref name="sno"/>'s qty and free into its batch's stock (move 1) or out of it
        /// (-1); a line not saved, or a move of 0, moves nothing.
        /// </summary>
        private static void MoveStock(Table table, SqlCommand command, TransactionHeaderData header, int sno, int move)
        {
            if (move == 0)
            {
                return;
            }
            string d = table.DetailPrefix;
            string line = " from " + table.Detail + " where " + d + "seqno=@seqno and " + d + "companyid=@companyid and " + d + "tranyear=@tranyear and " + d + "sno=@sno)";
            Run(command, "update batch_master set bat_qty=bat_qty+@sign*(select " + d + "qty" + line + ", bat_fqty=bat_fqty+@sign*(select " + d + "free" + line
                + " where bat_batchid=(select " + d + "batchid" + line,
                P("@sign", move), P("@seqno", header.Seqno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear), P("@sno", sno));
        }

        /// <summary>Removes the saved lines of the transaction that are no longer among <paramref name="lines"/>.</summary>
        private void RemoveOtherLines(Table table, SqlCommand command, TransactionHeaderData header, IEnumerable<TransactionData> lines)
        {
            string d = table.DetailPrefix;
            string key = " where " + d + "seqno=@seqno and " + d + "companyid=@companyid and " + d + "tranyear=@tranyear";
            var snos = new List<int>();
            command.CommandText = "select " + d + "sno from " + table.Detail + key;
            command.Parameters.Clear();
            command.Parameters.AddRange(new[] { P("@seqno", header.Seqno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear) });
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    snos.Add(Convert.ToInt32(reader.GetValue(0)));
                }
            }
            foreach (int sno in snos.Except(lines.Select(x => x.Sno)))
            {
                DropLine(table, command, header, sno);
                Run(command, "delete from " + table.Detail + key + " and " + d + "sno=@sno",
                    P("@seqno", header.Seqno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear), P("@sno", sno));
            }
        }

        private void UpdateHeader(Table table, SqlCommand command, TransactionHeaderData header, ObservableCollection<TransactionData> lines)
        {
            decimal gross = 0, tax = 0, cgst = 0, qty = 0;
            if (lines != null)
            {
                foreach (TransactionData line in lines.Where(IsFilled))
                {
                    var calc = new Calculations(line, 0, false);
                    gross += calc.GrossAmount;
                    tax += calc.TaxAmount;
                    cgst += calc.CGSTAmount;
                    qty += CommonUtil.ConvertToDecimal(line.Qty);
                }
            }
            string h = table.HeaderPrefix;
            var values = new List<SqlParameter>
            {
                P("@seqno", header.Seqno), P("@companyid", header.CompanyCode), P("@tranyear", header.TranYear), P("@billno", header.Billno),
                P("@billdate", ParseDate(header.BillDate) ?? DateTime.Now.Date), P("@custcode", header.Code), P("@custname", header.Name), P("@remarks", header.Remarks),
                P("@userid", header.UserCode != 0 ? header.UserCode : header.ModifyUserid)
            };
            string set = h + "billno=@billno, " + h + "billdate=@billdate, " + h + "billmode=0, " + table.CustomerColumn + "=@custcode, " + h + "custname=@custname, " + h + "remarks=@remarks, " + h + "userid=@userid";
            if (table.Detail != null)
            {
                set += ", " + h + "grossamount=@gross, " + h + "discamount=@disc, " + h + "taxamount=@tax, " + table.AmountColumn + "=@net, " + h + "totqty=@qty, " + h + "totfree=@free";
                values.AddRange(new[] { P("@gross", gross), P("@disc", header.DiscountAmount), P("@tax", tax), P("@net", header.NetAmount), P("@qty", qty), P("@free", header.TotFQty), P("@drname", header.DrName), P("@drcode", header.DrCode) });
            }
            if (table.Header == "salesorder_header" || table.Header == "sales_header")
            {
                set += ", " + h + "drname=@drname, " + h + "drcode=@drcode";
            }
            if (table.Header == "salesorder_header")
            {
                set += ", soh_visittype=@drname, soh_generatedby=@generatedby, soh_weborderno=@weborderno, soh_weborderdate=@weborderdate, soh_webapiid=@webapiid, soh_latitude=@latitude, soh_longitude=@longitude, soh_orderlocation=@location";
                values.AddRange(new[] { P("@generatedby", header.GeneratedBy), P("@weborderno", header.Weborderno), P("@weborderdate", header.webOrderDate == DateTime.MinValue ? (object)null : header.webOrderDate),
                    P("@webapiid", header.WeborderAPIId), P("@latitude", header.StrLatitude), P("@longitude", header.StrLongitude), P("@location", header.StrOrderLocation) });
            }
            else if (table.Header == "sales_header")
            {
                set += ", sh_cgstamt=@cgst, sh_billtype=@billtype, sh_repcode=@repcode, sh_cashamount=@cash, sh_cardamount=@card, sh_cardno=@cardno, sh_cardnetamount=@cardnet, sh_ccservicetaxperc=@ccperc, sh_ccservicetaxamt=@ccamt,"
                    + " sh_creditamount=@credit, sh_chequeamount=@cheque, sh_chequeno=@chequeno, sh_chequedate=@chequedate, sh_bankname=@bank, sh_couponamount=@coupon, sh_othtendercode=@othcode,"
                    + " sh_othtenderamount=@othamount, sh_loyaltyamount=@loyalty, sh_returntenderamt=@returnamt, sh_balanceamount=@balance, sh_orderno=@orderno, sh_orderdate=@orderdate, sh_duedate=@duedate";
                values.AddRange(new[] { P("@cgst", cgst), P("@billtype", header.PurBilltypeCode), P("@repcode", header.RepCode), P("@cash", CommonUtil.ConvertToDecimal(header.CashAmount)), P("@card", CommonUtil.ConvertToDecimal(header.CreditCardAmount)),
                    P("@cardno", header.CardNo), P("@cardnet", header.CreditCardNetAmount), P("@ccperc", header.CCServiceTaxPerc), P("@ccamt", header.CCServiceTaxAmt),
                    P("@credit", CommonUtil.ConvertToDecimal(header.CreditAmount)), P("@cheque", CommonUtil.ConvertToDecimal(header.ChequeAmount)), P("@chequeno", header.ChequeNo),
                    P("@chequedate", ParseDate(header.ChequeDate)), P("@bank", header.BankName), P("@coupon", CommonUtil.ConvertToDecimal(header.CouponAmount)), P("@othcode", header.OthTenderCode),
                    P("@othamount", CommonUtil.ConvertToDecimal(header.OthTenderAmount)), P("@loyalty", CommonUtil.ConvertToDecimal(header.LoyaltyAmount)), P("@returnamt", header.ReturnTenderAmt),
                    P("@balance", header.RemainingBalance), P("@orderno", header.OrderNo), P("@orderdate", ParseDate(header.OrderDate)), P("@duedate", ParseDate(header.DueDate)) });
            }
            else if (table.Header == "receipt_header")
            {
                set += ", " + table.AmountColumn + "=@amount, rh_paytype=@paytype, rh_chequeno=@chequeno, rh_chequedate=@chequedate, rh_bankname=@bank, rh_refno=@refno, rh_source=@source";
                values.AddRange(new[] { P("@amount", CommonUtil.ConvertToDecimal(header.CashAmount)), P("@paytype", header.PurBilltypeCode), P("@chequeno", header.ChequeNo),
                    P("@chequedate", ParseDate(header.ChequeDate)), P("@bank", header.BankName), P("@refno", header.InvNo), P("@source", header.OrderNo) });
            }
            Run(command, "update " + table.Header + " set " + set + " where " + h + "seqno=@seqno and " + h + "companyid=@companyid and " + h + "tranyear=@tranyear", values.ToArray());
        }

        /// <summary>A line that has a tax code but no tax percentages takes them from tax_master.</summary>
        private static void FillTax(SqlCommand command, TransactionData row)
        {
            if (row.TaxCode == 0 || row.TaxPercentage != 0 || row.CGSTPercentage != 0)
            {
                return;
            }
            command.CommandText = "select tax_vat, tax_cgst, tax_type, tax_description from tax_master where tax_code=@taxcode";
            command.Parameters.Clear();
            command.Parameters.Add(P("@taxcode", row.TaxCode));
            using (SqlDataReader reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    row.TaxPercentage = reader.IsDBNull(0) ? 0 : Convert.ToDecimal(reader.GetValue(0));
                    row.CGSTPercentage = reader.IsDBNull(1) ? 0 : Convert.ToDecimal(reader.GetValue(1));
                    row.Taxtype = reader.IsDBNull(2) ? 0 : Convert.ToInt32(reader.GetValue(2));
                    row.Tax = reader.IsDBNull(3) ? "" : reader.GetValue(3).ToString();
                }
            }
        }

        private static TransactionHeaderData CompanyHeader(TransactionHeaderData header, TransactionData row, List<KeyValuePair> billInformation)
        {
            if (billInformation != null)
            {
                KeyValuePair company = billInformation.FirstOrDefault(x => x.Name == row.CompanyCode.ToString());
                if (company != null && company.Value is TransactionHeaderData)
                {
                    return (TransactionHeaderData)company.Value;
                }
            }
            return header;
        }

        #endregion

        #region Checks

        /// <summary>
        /// True when a new bill (mode 1) that is being entered has meanwhile been saved (billmode 0):
        /// the screen then starts again instead of adding lines to it.
        /// </summary>
        public bool ChkBillMode(long seqno, int transactionId, List<KeyValuePair> billInformation = null)
        {
            if (Mode != 1 || seqno == 0 || !IsSaved(transactionId))
            {
                return false;
            }
            Table table = TableOf(transactionId);
            string h = table.HeaderPrefix;
            object billmode = QueryScalar("select " + h + "billmode from " + table.Header + " where " + h + "seqno=@seqno and " + h + "companyid=@companyid and " + h + "tranyear=@tranyear",
                P("@seqno", seqno), P("@companyid", GlobalVariables.companyCode), P("@tranyear", GlobalVariables.TranYear));
            return billmode != null && billmode != DBNull.Value && Convert.ToInt32(billmode) == 0;
        }

        /// <summary>
        /// Whether a saved line may still be edited, as JSON {"result": "Success"|"Failed", "Message"}:
        /// a sales bill that is tendered (sh_cashierid set) and an order line already billed are not.
        /// </summary>
        public string ValidateEditRow(int transactionId, TransactionData row)
        {
            string message = EditRefusal(transactionId, row);
            return "{\"result\":\"" + (message == "" ? "Success" : "Failed") + "\",\"Message\":\"" + message + "\"}";
        }

        /// <summary>Whether a saved line may be deleted; same rules and reply as ValidateEditRow.</summary>
        public string ValidateDeleteRow(int transactionId, TransactionData row)
        {
            return ValidateEditRow(transactionId, row);
        }

        private string EditRefusal(int transactionId, TransactionData row)
        {
            if (row == null || row.Seqno == 0)
            {
                return "";
            }
            if (transactionId == (int)CurrentModule.Sales)
            {
                object cashier = QueryScalar("select sh_cashierid from sales_header where sh_seqno=@seqno and sh_companyid=@companyid and sh_tranyear=@tranyear",
                    P("@seqno", row.Seqno), P("@companyid", row.CompanyCode != 0 ? row.CompanyCode : GlobalVariables.companyCode), P("@tranyear", GlobalVariables.TranYear));
                if (cashier != null && cashier != DBNull.Value && Convert.ToInt32(cashier) > 0)
                {
                    return "Bill is already tendered.";
                }
            }
            else if (transactionId == (int)CurrentModule.SalesOrder)
            {
                object billed = QueryScalar("select count(*) from salesorder_billed_detail where sobd_seqno=@seqno and sobd_sno=@sno and sobd_companyid=@companyid and sobd_tranyear=@tranyear",
                    P("@seqno", row.Seqno.ToString()), P("@sno", row.Sno), P("@companyid", row.CompanyCode != 0 ? row.CompanyCode : GlobalVariables.companyCode), P("@tranyear", GlobalVariables.TranYear));
                if (Convert.ToInt32(billed) > 0)
                {
                    return "Order item is already billed.";
                }
            }
            return "";
        }

        #endregion

        #region Database

        /// <summary>Header and line tables of a transaction id (db/transactions.sql).</summary>
        private class Table
        {
            public string Header;
            public string HeaderPrefix;
            public string Detail;
            public string DetailPrefix;
            public string AmountColumn;
            public string CustomerColumn;
            /// <summary>Lines bring stock in: a batch number without a batch gets its batch (NewBatch).</summary>
            public bool StockIn;
            /// <summary>The line's qty and free become its batch's stock.</summary>
            public bool SetsStock;
            /// <summary>The line's qty and free go into (1) or out of (-1) its batch's stock.</summary>
            public int Stock;
            /// <summary>The kind under which the line's serial numbers are kept (batch_serial.bts_trantype).</summary>
            public string SerialType;
        }

        private static bool IsSaved(int transactionId)
        {
            return Enum.IsDefined(typeof(CurrentModule), transactionId);
        }

        private static Table TableOf(int transactionId)
        {
            switch (transactionId)
            {
                case (int)CurrentModule.Sales:
                    return new Table { Header = "sales_header", HeaderPrefix = "sh_", Detail = "sales_detail", DetailPrefix = "sd_", AmountColumn = "sh_billamount", CustomerColumn = "sh_custcode", Stock = -1 };
                case (int)CurrentModule.SalesOrder:
                    return new Table { Header = "salesorder_header", HeaderPrefix = "soh_", Detail = "salesorder_detail", DetailPrefix = "sod_", AmountColumn = "soh_amount", CustomerColumn = "soh_customercode" };
                case (int)CurrentModule.Receipt:
                    return new Table { Header = "receipt_header", HeaderPrefix = "rh_", AmountColumn = "rh_amount", CustomerColumn = "rh_custcode" };
                case (int)CurrentModule.Purchase:
                    return new Table { Header = "pur_header", HeaderPrefix = "ph_", Detail = "pur_detail", DetailPrefix = "pd_", AmountColumn = "ph_billamount", CustomerColumn = "ph_supplierCode", StockIn = true, Stock = 1, SerialType = "PUR" };
                case (int)CurrentModule.OpeningStock:
                    return new Table { Header = "openingstock_header", HeaderPrefix = "osh_", Detail = "openingstock_detail", DetailPrefix = "osd_", AmountColumn = "osh_amount", CustomerColumn = "osh_suppliercode", StockIn = true, SetsStock = true, SerialType = "OPEN" };
                case (int)CurrentModule.SalesReturn:
                    return new Table { Header = "salesreturn_header", HeaderPrefix = "srh_", Detail = "salesreturn_detail", DetailPrefix = "srd_", AmountColumn = "srh_amount", CustomerColumn = "srh_custcode", Stock = 1 };
                case (int)CurrentModule.StockAdjustment:
                    return new Table { Header = "stockadj_header", HeaderPrefix = "sah_", Detail = "stockadj_detail", DetailPrefix = "sad_", AmountColumn = "sah_amount", CustomerColumn = "sah_suppliercode", StockIn = true, SetsStock = true };
            }
            throw new NotSupportedException("Transaction id " + transactionId + " has no tables in db/transactions.sql.");
        }

        /// <summary>The web applications' connection when set, else the desktop one from Config.ini (as DatabaseUtil).</summary>
        private static string ConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(GlobalVariables.ConnectionString) && string.IsNullOrEmpty(GlobalVariables.SqlConnectionString))
                {
                    GlobalVariables.ReadINI();
                }
                return string.IsNullOrEmpty(GlobalVariables.ConnectionString) ? GlobalVariables.SqlConnectionString : GlobalVariables.ConnectionString;
            }
        }

        private static SqlParameter P(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }

        private static void Run(SqlCommand command, string sql, params SqlParameter[] parameters)
        {
            command.CommandText = sql;
            command.Parameters.Clear();
            command.Parameters.AddRange(parameters);
            command.ExecuteNonQuery();
        }

        private static object Scalar(SqlCommand command, string sql, params SqlParameter[] parameters)
        {
            command.CommandText = sql;
            command.Parameters.Clear();
            command.Parameters.AddRange(parameters);
            return command.ExecuteScalar();
        }

        private static object QueryScalar(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = connection.CreateCommand())
            {
                connection.Open();
                return Scalar(command, sql, parameters);
            }
        }

        /// <summary>A batch expiry as the grids give it (MM/yy, MM/yyyy: the month's last day; or a date); null when none.</summary>
        private static DateTime? ExpiryDate(string expiry)
        {
            string date = new ValidateFuncions().ChangeDateFormat(expiry);
            return date == "" ? (DateTime?)null : DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>A date the callers give as text (GlobalVariables.DateFormat, or a form the culture reads); null when empty or not a date.</summary>
        private static DateTime? ParseDate(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            try
            {
                return CommonUtil.ParseDate(text);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        #endregion
    }
}
