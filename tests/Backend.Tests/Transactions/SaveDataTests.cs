using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Transactions
{
    /// <summary>
    /// Saves made the way the web order (033 WebPlaceOrder) and the cashier tender (012 saveTender)
    /// make them, read back from the tables their lists and reports read.
    /// </summary>
    [Collection("Transactions database")]
    public class SaveDataTests
    {
        /// <summary>
        /// Lines saved one by one keep the order "being entered" (billmode 1) under a new seqno; the
        /// save gives it its number, totals and billmode 0.
        /// </summary>
        [Fact]
        public void WebOrderIsSavedLineByLineThenNumbered()
        {
            var h = new TransactionHeaderData();
            var lines = new ObservableCollection<TransactionData>();
            var save = new SaveData(1);
            h.ClearData();
            h.BillDate = "02/05/2024";
            h.TranYear = TransactionsDatabase.TranYear;
            h.CompanyCode = TransactionsDatabase.CompanyCode;
            h.Code = 7;
            h.Remarks = "urgent";
            h.DrName = "VD";
            h.UserCode = 3;
            h.GeneratedBy = "C";
            int sno = 0;
            foreach (var item in new[] { new { Product = 11, Qty = 10, Rate = 100m }, new { Product = 12, Qty = 2, Rate = 50m } })
            {
                sno++;
                var row = new TransactionData { ProductCode = item.Product, Qty = item.Qty.ToString(), Free = "0", Rate = item.Rate, SRate = item.Rate, MRPRate = item.Rate * 1.2m, BaseUnit = 1, TaxCode = 5, Sno = sno, RowSerial = sno };
                lines.Add(row);
                save.SaveCurrentRow((short)SaveData.CurrentModule.SalesOrder, h, row, true, true);
            }
            long seqno = h.Seqno;
            var db = new DatabaseUtil();
            Assert.True(seqno > 0);
            Assert.Equal(1, db.GetValue("select soh_billmode from salesorder_header where soh_seqno=" + seqno + " and soh_companyid=1 and soh_tranyear='2024'"));

            save.CalculateTotal((short)SaveData.CurrentModule.SalesOrder, h, lines, true, true, false);
            Assert.True(save.SaveTransaction((short)SaveData.CurrentModule.SalesOrder, h, lines, true));

            DataTable order = db.ExecuteQuery("select soh_billno, soh_billmode, soh_customercode, soh_visittype, soh_amount, soh_taxamount, convert(varchar(10), soh_billdate, 103) as billdate from salesorder_header where soh_seqno=" + seqno + " and soh_companyid=1 and soh_tranyear='2024'");
            Assert.Equal(h.Billno, System.Convert.ToInt64(order.Rows[0]["soh_billno"]));
            Assert.True(h.Billno > 0);
            Assert.Equal(0, System.Convert.ToInt32(order.Rows[0]["soh_billmode"]));
            Assert.Equal(7, System.Convert.ToInt32(order.Rows[0]["soh_customercode"]));
            Assert.Equal("VD", order.Rows[0]["soh_visittype"]);
            Assert.Equal("02/05/2024", order.Rows[0]["billdate"]);
            // (1000 + 100) plus 12 % tax from tax code 5
            Assert.Equal(132m, System.Convert.ToDecimal(order.Rows[0]["soh_taxamount"]));
            Assert.Equal(1232m, System.Convert.ToDecimal(order.Rows[0]["soh_amount"]));
            DataTable items = db.ExecuteQuery("select sod_product_code, sod_qty, sod_billno from salesorder_detail where sod_seqno=" + seqno + " and sod_companyid=1 and sod_tranyear='2024' order by sod_sno");
            Assert.Equal(2, items.Rows.Count);
            Assert.Equal(h.Billno, System.Convert.ToInt64(items.Rows[1]["sod_billno"]));
        }

        /// <summary>
        /// A third-party order (018's exchange) saved with its API id and order number is what the
        /// exchange's own look-up finds the next time the same order comes in.
        /// </summary>
        [Fact]
        public void ThirdPartyOrderIsFoundByItsOnlineOrderNumber()
        {
            var header = new TransactionHeaderData { Code = 8, BillDate = "04/05/2024", Weborderno = "AMZ-1001", WeborderAPIId = 2, webOrderDate = new System.DateTime(2024, 5, 4), CompanyCode = 1, TranYear = "2024" };
            var oc = new ObservableCollection<TransactionData>();
            var saveData = new SaveData(1);
            var dataTransaction = new TransactionData { ProductCode = 31, Qty = "5", Rate = 10, Sno = 1, RowSerial = 1 };
            oc.Add(dataTransaction);
            saveData.SaveCurrentRow(13, header, dataTransaction, true, true);
            saveData.CalculateTotal(13, header, oc, true, true, false);
            saveData.SaveTransaction(13, header, oc, true);

            DataTable dt = new DatabaseUtil().ExecuteQuery("select isnull(soh_seqno,0) as soh_seqno, isnull(soh_weborderno,'') as soh_weborderno from salesorder_header with(nolock) where soh_weborderno='AMZ-1001' and soh_webapiid=2 and soh_companyid='1' and soh_tranyear='2024'");
            Assert.Equal(header.Seqno, System.Convert.ToInt64(dt.Rows[0]["soh_seqno"]));
            Assert.Equal(1, new DatabaseUtil().GetValue("select count(*) from salesorder_header where soh_billmode=0 and soh_webapiid=2 and soh_weborderno='AMZ-1001'"));
        }

        /// <summary>
        /// The tender loads a saved bill through GetSalesDetails, adds the tender amounts and saves it
        /// again: the bill keeps its number and lines, takes the amounts, and once the caller marks it
        /// tendered its lines may no longer be edited.
        /// </summary>
        [Fact]
        public void TenderSavesAmountsIntoTheSavedBill()
        {
            var bill = new TransactionHeaderData { BillDate = "03/05/2024", Code = 9, Name = "Ravi Stores" };
            var billLines = new ObservableCollection<TransactionData>
            {
                new TransactionData { ProductCode = 21, ProductName = "Cough Syrup", Batch = "B7", Qty = "4", Rate = 25, TaxCode = 5, Sno = 1, RowSerial = 1 }
            };
            new SaveData(1).SaveTransaction((int)SaveData.CurrentModule.Sales, bill, billLines, true);

            var parameters = new List<KeyValuePair>
            {
                new KeyValuePair("@BillSerial", ""), new KeyValuePair("@billno", "0"), new KeyValuePair("@seqno", bill.Seqno.ToString()),
                new KeyValuePair("@companycode", "1"), new KeyValuePair("@tranyear", "2024")
            };
            DataSet ds = new DatabaseUtil().ExecuteDataSetProcedure("GetSalesDetails", parameters, false);
            var headerdata = new TransactionHeaderData();
            var datahelper = new ObservableCollection<TransactionData>();
            DataClass.SetDataToObject(ds.Tables[0], ds.Tables[1], headerdata, datahelper);
            headerdata.CashAmount = "100";
            headerdata.CreditCardAmount = "12";
            headerdata.ReturnTenderAmt = 0;
            headerdata.BillDate = headerdata.BillDate.Replace('-', GlobalVariables.DateSeperator);
            new SaveData(2).SaveTransaction(1, headerdata, datahelper, true);
            new DatabaseUtil().ExecuteStatement("update sales_header set sh_cashierid=4 where sh_seqno=" + bill.Seqno + " and sh_companyid=1 and sh_tranyear='2024'");

            DataTable saved = new DatabaseUtil().ExecuteQuery("select sh_billno, sh_billamount, sh_cashamount, sh_cardamount, sh_balanceamount, sh_custname from sales_header where sh_seqno=" + bill.Seqno + " and sh_companyid=1 and sh_tranyear='2024'");
            Assert.Equal(bill.Billno, System.Convert.ToInt64(saved.Rows[0]["sh_billno"]));
            Assert.Equal(112m, System.Convert.ToDecimal(saved.Rows[0]["sh_billamount"]));
            Assert.Equal(100m, System.Convert.ToDecimal(saved.Rows[0]["sh_cashamount"]));
            Assert.Equal(12m, System.Convert.ToDecimal(saved.Rows[0]["sh_cardamount"]));
            Assert.Equal(0m, System.Convert.ToDecimal(saved.Rows[0]["sh_balanceamount"]));
            Assert.Equal("Ravi Stores", saved.Rows[0]["sh_custname"]);
            Assert.Equal("Cough Syrup", new DatabaseUtil().GetValue("select sd_product_name from sales_detail where sd_seqno=" + bill.Seqno + " and sd_sno=1"));
            Assert.Contains("\"Failed\"", new SaveData(2).ValidateEditRow(1, datahelper[0]));
        }
    
        /// <summary>
        /// The grid deletes a saved line as ExtGrid.DeleteItem does (SaveData in row mode 3): the line
        /// leaves the bill, the other stays, and the bill's cancelled serial is what the grid's next
        /// line number skips (dbo.FN_GetMaxCancelSNo). Stock follows the saved lines: a purchase of 22
        /// (saved line by line, then as a whole) shows 22 in getProductData and the stock-only batch
        /// list, a sale of 5 leaves 17, its deleted line gives them back, and a deleted purchase line
        /// takes its stock and serial numbers with it.
        /// </summary>
        [Fact]
        public void DeletedLineLeavesTheBillAndItsSerialStaysCancelled()
        {
            var db = new DatabaseUtil();
            db.ExecuteStatement("insert into product_master (prod_code, prod_name) values (41, 'Phone')");
            var serials = new DataTable();
            serials.Columns.Add("Bts_Serial");
            serials.Rows.Add("IMEI-1001");
            serials.Rows.Add("IMEI-1002");
            var purchase = new TransactionHeaderData { BillDate = "06/05/2024", Code = 4 };
            var bought = new TransactionData { ProductCode = 41, Batch = "PH1", Expiry = "05/27", Qty = "22", Free = "0", Rate = 8, Sno = 1, RowSerial = 1, DtSerialCode = serials };
            new SaveData(1).SaveCurrentRow(2, purchase, bought, false, false);
            new SaveData(1).SaveTransaction(2, purchase, new ObservableCollection<TransactionData> { bought }, false);
            System.Func<decimal> stock = () => System.Convert.ToDecimal(db.ExecuteDataSetProcedure("getProductData",
                new List<KeyValuePair> { new KeyValuePair("@ProductCode", "41"), new KeyValuePair("@companyCode", 1) }).Tables[0].Rows[0]["Currentstock"]);
            Assert.Equal(22m, stock());
            string query = db.ExecuteDataSetProcedure("getLovQuery", new List<KeyValuePair> { new KeyValuePair("@lovid", "StockonlyBatch") }, false).Tables[0].Rows[0]["Query"].ToString();
            Assert.Equal("PH1", db.ExecuteQuery("Select " + query.Replace("<<PRODUCTCODE>>", "41").Replace("<<COMPANYCODE>>", "1").Replace("<<defaultcondition>>", "")).Rows[0]["bat_batchno"]);

            var header = new TransactionHeaderData { BillDate = "06/05/2024", Code = 9 };
            var first = new TransactionData { ProductCode = 41, BatchCode = bought.BatchCode, Qty = "5", Rate = 10, Sno = 1, RowSerial = 1 };
            var second = new TransactionData { ProductCode = 42, Qty = "3", Rate = 20, Sno = 2, RowSerial = 2 };
            new SaveData(1).SaveCurrentRow(1, header, first, false, false);
            new SaveData(1).SaveCurrentRow(1, header, second, false, false);
            Assert.Equal(17m, stock());

            Assert.True(new SaveData(3).SaveCurrentRow(1, header, first, false, false));

            Assert.Equal(42, db.GetValue("select sd_product_code from sales_detail where sd_seqno=" + header.Seqno + " and sd_companyid=1 and sd_tranyear='2024'"));
            Assert.Equal(1, db.GetValue("select count(*) from sales_detail where sd_seqno=" + header.Seqno + " and sd_companyid=1 and sd_tranyear='2024'"));
            Assert.Equal(1, db.GetValue("select dbo.FN_GetMaxCancelSNo('1','2024','" + header.Seqno + "','1')"));
            Assert.Equal(22m, stock());

            Assert.Equal(2, db.GetValue("select count(*) from batch_serial where bts_batchid=" + bought.BatchCode));
            Assert.True(new SaveData(3).SaveCurrentRow(2, purchase, bought, false, false));
            Assert.Equal(0, db.GetValue("select count(*) from batch_serial where bts_batchid=" + bought.BatchCode));
            Assert.Equal(0m, stock());
        }

        /// <summary>
        /// The sales grid's batch window (transaction 100): a new batch number becomes a batch holding
        /// the entered stock; saved again for that batch, the stock is set to what was entered.
        /// </summary>
        [Fact]
        public void BatchWindowMakesTheBatchAndSetsItsStock()
        {
            var line = new TransactionData { ProductCode = 51, Batch = "NB1", Expiry = "2027-03-01", Qty = "50", Free = "0", BaseUnit = 10, Rate = 8, SRate = 8, PRate = 6, MRPRate = 10, Reason = "NBFS" };
            Assert.True(new SaveData(1).SaveCurrentRow(100, new TransactionHeaderData { BillDate = "06/05/2024" }, line, false, false));

            var db = new DatabaseUtil();
            DataTable batch = db.ExecuteQuery("select bat_batchid, bat_qty, bat_mrp, convert(varchar(10), bat_expiry, 103) as expiry from batch_master where bat_prodcode=51 and bat_batchno='NB1'");
            Assert.Equal(50m, System.Convert.ToDecimal(batch.Rows[0]["bat_qty"]));
            Assert.Equal("01/03/2027", batch.Rows[0]["expiry"]);
            Assert.Equal(line.BatchCode, System.Convert.ToInt32(batch.Rows[0]["bat_batchid"]));
            Assert.Equal("NBFS", db.GetValue("select sad_reason from stockadj_detail where sad_batchid=" + line.BatchCode));

            var adjust = new TransactionData { ProductCode = 51, Batch = "NB1", BatchCode = line.BatchCode, Expiry = "2027-03-01", Qty = "30", Free = "0", BaseUnit = 10, Rate = 8, Reason = "SAFS" };
            new SaveData(1).SaveCurrentRow(100, new TransactionHeaderData { BillDate = "06/05/2024" }, adjust, false, false);
            Assert.Equal(30m, System.Convert.ToDecimal(db.GetValue("select bat_qty from batch_master where bat_batchid=" + line.BatchCode)));
        }

        /// <summary>
        /// The new-batch panel saves opening stock (transaction 3): the batch gets the stock and the
        /// purchase grid sees it as stock still pending a purchase (QryTempPurDetail); the line deleted, its
        /// stock goes from the batch.
        /// </summary>
        [Fact]
        public void NewBatchPanelSavesOpeningStockPendingAPurchase()
        {
            var header = new TransactionHeaderData { BillDate = "06/05/2024" };
            var line = new TransactionData { ProductCode = 52, Batch = "OP1", Expiry = "04/27", Qty = "12", Free = "0", Rate = 5, SRate = 5, PRate = 4, MRPRate = 6, CurrentStock = 12 };
            Assert.True(new SaveData(1).SaveCurrentRow(3, header, line, false, false));

            var db = new DatabaseUtil();
            Assert.Equal(12m, System.Convert.ToDecimal(db.GetValue("select bat_qty from batch_master where bat_batchid=" + line.BatchCode)));
            Assert.Equal(12m, System.Convert.ToDecimal(db.GetValue("select sum(osd_qty) From QryTempPurDetail Where isnull(osd_adjStatus,'')='' and osd_product_code='52'")));

            Assert.True(new SaveData(3).SaveCurrentRow(3, header, line, false, false));
            Assert.Equal(0, db.GetValue("select count(*) from openingstock_detail where osd_product_code=52"));
            Assert.Equal(0m, System.Convert.ToDecimal(db.GetValue("select bat_qty from batch_master where bat_batchid=" + line.BatchCode)));
        }

        /// <summary>
        /// A purchase line keeps the due quantity entered with it; in the grid's view mode F4 saves a new
        /// one at once (SaveDueQty) without saving the bill again.
        /// </summary>
        [Fact]
        public void PurchaseKeepsItsDueQuantityAndTakesANewOne()
        {
            var header = new TransactionHeaderData { BillDate = "06/05/2024", Code = 4 };
            var line = new TransactionData { ProductCode = 53, Batch = "P1", Expiry = "05/27", Qty = "10", Free = "2", DueQty = "12", Rate = 7, Sno = 1, RowSerial = 1 };
            new SaveData(1).SaveTransaction(2, header, new ObservableCollection<TransactionData> { line }, false);
            var db = new DatabaseUtil();
            string where = " from pur_detail where pd_seqno=" + header.Seqno + " and pd_sno=1 and pd_companyid=1 and pd_tranyear='2024'";
            Assert.Equal(12m, System.Convert.ToDecimal(db.GetValue("select pd_dueqty" + where)));

            line.DueQty = "5";
            new SaveData(4).SaveDueQty(line, header);

            Assert.Equal(5m, System.Convert.ToDecimal(db.GetValue("select pd_dueqty" + where)));
            Assert.Equal(4, db.GetValue("select ph_supplierCode from pur_header where ph_seqno=" + header.Seqno + " and ph_companyid=1"));
        }

        /// <summary>
        /// The stock adjustment window saves the batches it changed (SaveStockAdjustments) into
        /// batch_master, read back the way the window loads them (getProductDataForStockUpdate).
        /// </summary>
        [Fact]
        public void StockAdjustmentWindowSavesTheEditedBatch()
        {
            var db = new DatabaseUtil();
            db.ExecuteStatement("insert into product_master (prod_code, prod_name) values (54, 'Gauze')");
            db.ExecuteStatement("insert into batch_master (bat_batchid, bat_prodcode, bat_companyid, bat_batchno, bat_qty, bat_mrp, bat_salerate, bat_purrate) values (9054, 54, 1, 'G1', 3, 10, 9, 7)");
            var parameters = new List<KeyValuePair> { new KeyValuePair("@ProductCode", 54), new KeyValuePair("@companyid", 1) };
            var rows = new ObservableCollection<TransactionData>();
            DataClass.SetDataToObject(db.ExecuteProcedure("getProductDataForStockUpdate", parameters), rows);
            rows[0].Qty = "8";
            rows[0].Expiry = "06/28";
            rows[0].MRPRate = 12;

            Assert.True(new SaveData(1).SaveStockAdjustments(rows));

            DataTable saved = db.ExecuteProcedure("getProductDataForStockUpdate", parameters);
            // cast(bat_qty AS varchar(20)) of a decimal(18, 3), as SQL Server writes it
            Assert.Equal("8.000", saved.Rows[0]["Qty"]);
            Assert.Equal("06/2028", saved.Rows[0]["Expiry"]);
            Assert.Equal(12m, System.Convert.ToDecimal(saved.Rows[0]["MRPRate"]));
        }

        /// <summary>
        /// The wanted-qty prompt: the shop's wanted quantity of a day adds up; a customer's required
        /// quantity on a bill is replaced; each is read back by the function the prompt shows it with.
        /// </summary>
        [Fact]
        public void WantedQuantitiesAddUpAndCustomerQuantityIsReplaced()
        {
            var save = new SaveData(1);
            save.UpdateWantedQty(1, 55, 4, "06/05/2024", 1, 1, 0, 0);
            save.UpdateWantedQty(1, 55, 6, "06/05/2024", 1, 1, 0, 0);
            save.UpdateWantedQty(1, 55, 3, "06/05/2024", 3, 2, 9, 77);
            save.UpdateWantedQty(1, 55, 2, "06/05/2024", 3, 2, 9, 77);

            var db = new DatabaseUtil();
            Assert.Equal(10m, System.Convert.ToDecimal(db.GetValue("select dbo.GetWantedQty(1,55,'2024-05-06')")));
            Assert.Equal(2m, System.Convert.ToDecimal(db.GetValue("select dbo.GetCusWantedQty(1,55,9,'77','2024-05-06')")));
        }

        /// <summary>
        /// The grid asks whether the product it loaded (getProductData) may be used: a product not
        /// allowed for sale is refused in sales, a purchase takes it.
        /// </summary>
        [Fact]
        public void ProductNotForSaleIsRefusedInSalesOnly()
        {
            var db = new DatabaseUtil();
            db.ExecuteStatement("insert into product_master (prod_code, prod_name, prod_allowsales, prod_allowpur) values (56, 'Sample pack', 0, 1)");
            var parameters = new List<KeyValuePair> { new KeyValuePair("@ProductCode", "56"), new KeyValuePair("@companyCode", 1) };
            DataRow product = db.ExecuteDataSetProcedure("getProductData", parameters).Tables[0].Rows[0];

            Assert.False(new SaveData(1).ValidateProductAllowedToTransaction(1, product));
            Assert.True(new SaveData(1).ValidateProductAllowedToTransaction(2, product));
        }

        /// <summary>
        /// An enquiry line is edited only while nothing is adjusted against its bill (by its bill
        /// prefix); its credit notes are taken back first.
        /// </summary>
        [Fact]
        public void AdjustedBillIsNotEditedAndCreditNotesAreTakenBack()
        {
            var db = new DatabaseUtil();
            db.ExecuteStatement("insert into vouchertype_master (vtm_prefix, vtm_name, vtm_tranid) values ('SEQ', 'Sales enquiry', 1003)");
            db.ExecuteStatement("insert into creditnote_detail (cnd_companyid, cnd_tranyear, cnd_tranid, cnd_seqno, cnd_sno, cnd_amount) values (1, '2024', 1003, 61, 1, 15)");
            var accounts = new SaveAccountsData(1003);
            string prefix = accounts.getBillPrefix(1003);
            Assert.Equal("SEQ", prefix);
            Assert.True(accounts.CheckAccountAdjustStatus(1, "2024", 61, 0, prefix, 100, 1, 0, 0));
            Assert.True(new SaveData(2).RevertCreditNoteRowDetail(1003, new TransactionHeaderData { Seqno = 61, CompanyCode = 1, TranYear = "2024" }, new TransactionData { Seqno = 61, Sno = 1 }));
            Assert.Equal(0, db.GetValue("select count(*) from creditnote_detail where cnd_seqno=61"));

            db.ExecuteStatement("insert into bill_adjust_detail (bad_companyid, bad_tranyear, bad_billprefix, bad_billseqno, bad_amount) values (1, '2024', 'SEQ', 61, 40)");
            Assert.False(accounts.CheckAccountAdjustStatus(1, "2024", 61, 0, prefix, 100, 1, 0, 0));
        }
    }
}
