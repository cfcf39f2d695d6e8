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
    }
}
