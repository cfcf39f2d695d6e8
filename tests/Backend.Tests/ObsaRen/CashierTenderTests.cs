using System;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests.ObsaRen
{
    /// <summary>
    /// The cashier page's tender: CashierModule.asmx SaveTenderDetails loads the bill (GetSalesDetails), saves it
    /// again through the save engine with the tendered amounts and marks it tendered by the cashier.
    /// </summary>
    [Collection("ServerIIS site")]
    public class CashierTenderTests
    {
        private readonly ServerIISSite site;

        public CashierTenderTests(ServerIISSite site)
        {
            this.site = site;
        }

        [Fact]
        public void Tender_saved_by_the_cashier_lands_on_the_bill()
        {
            site.Execute("if not exists (select 1 from registration_master) insert into registration_master (rm_dateformat) values ('dd/MM/yyyy')");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billno, sh_billdate, sh_billmode, sh_billamount) values (31, 1, '2024', 12, '2024-04-05', 0, 200)");
            site.Execute("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_billno, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) values (31, 1, '2024', 1, 12, 501, 'Tablet', 2, 100, 200)");
            JObject tender = new JObject(new JProperty("seqno", "31"), new JProperty("tranyear", "2024"), new JProperty("companyid", "1"), new JProperty("tenderuserid", "7"),
                new JProperty("CashAmount", "150"), new JProperty("CreditCardAmount", "50"), new JProperty("CreditAmount", "0"), new JProperty("ChequeAmount", "0"), new JProperty("CouponAmount", "0"),
                new JProperty("CCServiceTaxPerc", "0"), new JProperty("CCServiceTaxAmt", "0"), new JProperty("CardNo", "4111"), new JProperty("CreditCardNetAmount", "50"), new JProperty("BankName", ""),
                new JProperty("ChequeNo", ""), new JProperty("ChequeDate", ""), new JProperty("OthTenderCode", "0"), new JProperty("OthTenderAmount", "0"), new JProperty("ReturnTenderAmt", "0"), new JProperty("LoyaltyAmount", "0"));

            JToken saved = JObject.Parse(site.Post("CashierModule/CashierModule.asmx/SaveTenderDetails",
                new JObject(new JProperty("headerdata", new JArray(tender).ToString(Newtonsoft.Json.Formatting.None))).ToString()))["d"];

            Assert.True((bool)saved);
            Assert.Equal(150m, Convert.ToDecimal(site.Scalar("select sh_cashamount from sales_header where sh_seqno = 31 and sh_companyid = 1 and sh_tranyear = '2024'")));
            Assert.Equal(50m, Convert.ToDecimal(site.Scalar("select sh_cardamount from sales_header where sh_seqno = 31 and sh_companyid = 1 and sh_tranyear = '2024'")));
            Assert.Equal(7, Convert.ToInt32(site.Scalar("select sh_cashierid from sales_header where sh_seqno = 31 and sh_companyid = 1 and sh_tranyear = '2024'")));
            Assert.Equal(12, Convert.ToInt32(site.Scalar("select sh_billno from sales_header where sh_seqno = 31 and sh_companyid = 1 and sh_tranyear = '2024'")));
        }
    }
}
