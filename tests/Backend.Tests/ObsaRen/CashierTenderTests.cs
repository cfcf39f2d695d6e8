using System;
using System.Linq;
using System.Net;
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
        public void Cashier_logs_in_and_sees_the_untendered_bills_of_the_counter()
        {
            site.Execute("insert into user_master (um_id, um_name, um_password, um_roleid) values (41, 'Meena', @pwd, 3)", new System.Data.SqlClient.SqlParameter("@pwd", GarreDor.Utilities.CryptoGraphy.EncryptText("m33na")));
            site.Execute("insert into user_master (um_id, um_name, um_password, um_roleid) values (42, 'Arun', '', 2)");
            site.Execute("insert into user_master (um_id, um_name, um_password, um_roleid) values (43, 'Kavi', '', 2)");
            site.Execute("insert into counter_master (ctr_id, ctr_name, ctr_companyid) values (5, 'Counter A', 1)");
            site.Execute("insert into counter_master (ctr_id, ctr_name, ctr_companyid) values (6, 'Counter B', 1)");
            site.Execute("insert into counter_user_mapping (cum_ctr_id, cum_um_id, cum_module_id) values (5, 41, 1)");
            site.Execute("insert into counter_user_mapping (cum_ctr_id, cum_um_id, cum_module_id) values (5, 42, 0)");
            site.Execute("insert into counter_user_mapping (cum_ctr_id, cum_um_id, cum_module_id) values (6, 43, 0)");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_billdate, sh_userid, sh_billamount, sh_billts) values (51, 1, '2024', 'A', 901, '2024-04-05', 42, 310.5, '2024-04-05 10:42')");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_billdate, sh_userid, sh_billamount, sh_cashierid) values (52, 1, '2024', 'A', 902, '2024-04-05', 42, 99, 41)");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_billdate, sh_userid, sh_billamount) values (53, 1, '2024', 'B', 903, '2024-04-05', 43, 75)");
            site.Execute("insert into Tender_Hdr (TNH_ID, TNH_Caption, TNH_Isdefault, TNH_Order) values (2, 'Paytm', 0, 1)");
            site.Execute("insert into Tender_Hdr (TNH_ID, TNH_Caption, TNH_Isdefault, TNH_Order) values (1, 'GPay', 1, 2)");
            site.Execute("insert into screen_control_setting (SCS_RoleId, SCS_ScreenId, SCS_ControlName, SCS_ControlID, SCS_Show) values (3, 201, 'ChequeAmount', 'ChequeAmount', 0)");
            CookieContainer browser = new CookieContainer();

            // login.aspx: the cashiers of the company's counters, then the password check that opens the session
            string[] cashier = JArray.Parse((string)JObject.Parse(site.Post("CashierModule/CashierModule.asmx/GetCounterlist", "{\"cmpid\":1,\"moduleid\":1}", browser))["d"])
                .Single(u => (string)u["label"] == "Meena")["value"].ToString().Split('\u03c6');
            // the list carries no password: the site checks the typed one against the user's own
            Func<string, bool> login = password => (bool)JObject.Parse(site.Post("CashierModule/CashierModule.asmx/PasswordMatch", new JObject(new JProperty("password", password),
                new JProperty("roleid", cashier[1]), new JProperty("companyid", "1"), new JProperty("userid", cashier[0]), new JProperty("username", "Meena")).ToString(), browser))["d"];
            bool wrongPassword = login("meena");
            bool loggedIn = login("m33na");
            // CashierPage.aspx: its controls, tender types and bills
            JArray controls = JArray.Parse((string)JObject.Parse(site.Post("CashierModule/CashierModule.asmx/BindTenderDetails", "{}", browser))["d"]);
            JArray upi = (JArray)JObject.Parse(site.Post("CashierModule/CashierModule.asmx/GetUPIList", "{}", browser))["d"];
            string bills = (string)JObject.Parse(site.Post("CashierModule/CashierModule.asmx/GetUserBillList", "{\"userid\":" + cashier[0] + "}", browser))["d"];

            Assert.Equal(new[] { "41", "3" }, cashier);
            Assert.False(wrongPassword);
            Assert.True(loggedIn);
            Assert.False((bool)Assert.Single(controls)["SCS_Show"]);
            Assert.Equal(new[] { "GPay", "Paytm" }, upi.Select(t => (string)t["TNH_Caption"]));
            Assert.Contains(">A901<", bills);
            Assert.Contains("10:42", bills);
            Assert.Contains("310.50", bills);
            Assert.DoesNotContain("A902", bills);
            Assert.DoesNotContain("B903", bills);
        }

        [Fact]
        public void Cashier_session_is_opened_by_the_login_alone_with_the_role_stored_for_the_user()
        {
            site.Execute("insert into user_master (um_id, um_name, um_password, um_roleid) values (44, 'Divya', @pwd, 7)", new System.Data.SqlClient.SqlParameter("@pwd", GarreDor.Utilities.CryptoGraphy.EncryptText("d1vya")));
            site.Execute("insert into counter_master (ctr_id, ctr_name, ctr_companyid) values (7, 'Counter C', 1)");
            site.Execute("insert into counter_user_mapping (cum_ctr_id, cum_um_id, cum_module_id) values (7, 44, 1)");
            site.Execute("insert into screen_control_setting (SCS_RoleId, SCS_ScreenId, SCS_ControlName, SCS_ControlID, SCS_Show) values (7, 201, 'CouponAmount', 'CouponAmount', 0)");
            site.Execute("insert into screen_control_setting (SCS_RoleId, SCS_ScreenId, SCS_ControlName, SCS_ControlID, SCS_Show) values (8, 201, 'CreditAmount', 'CreditAmount', 0)");
            Func<CookieContainer, string> controls = browser => (string)JObject.Parse(site.Post("CashierModule/CashierModule.asmx/BindTenderDetails", "{}", browser))["d"];
            Func<string, CookieContainer, bool> login = (companyid, browser) => (bool)JObject.Parse(site.Post("CashierModule/CashierModule.asmx/PasswordMatch", new JObject(new JProperty("password", "d1vya"),
                new JProperty("roleid", "8"), new JProperty("companyid", companyid), new JProperty("userid", "44"), new JProperty("username", "Divya")).ToString(), browser))["d"];
            string sessionSave = new JObject(new JProperty("_object", "{\"roleid\":8,\"companyid\":1,\"userid\":44,\"username\":\"Divya\"}")).ToString();

            // SessionSave without a login opens no session
            CookieContainer stranger = new CookieContainer();
            site.Post("CashierModule/CashierModule.asmx/SessionSave", sessionSave, stranger);
            // the login takes the user's own role and a company of the user's counters, and SessionSave changes neither
            CookieContainer cashier = new CookieContainer();
            bool otherCompany = login("2", new CookieContainer());
            bool loggedIn = login("1", cashier);
            site.Post("CashierModule/CashierModule.asmx/SessionSave", sessionSave, cashier);

            Assert.Equal("", controls(stranger));
            Assert.False(otherCompany);
            Assert.True(loggedIn);
            Assert.Equal("CouponAmount", (string)Assert.Single(JArray.Parse(controls(cashier)))["SCS_ControlName"]);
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
