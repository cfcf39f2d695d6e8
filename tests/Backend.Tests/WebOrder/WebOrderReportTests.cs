using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Xunit;

namespace Backend.Tests.WebOrder
{
    /// <summary>
    /// The web order site's reports (orders, invoices and their download, outstanding) and its admin panel.
    /// </summary>
    [Collection("WebOrder site")]
    public class WebOrderReportTests
    {
        private readonly WebOrderSite site;

        public WebOrderReportTests(WebOrderSite site)
        {
            this.site = site;
        }

        [Fact]
        public void Order_report_lists_the_orders_of_the_period_with_their_status()
        {
            site.Execute("insert into salesorder_header (soh_seqno, soh_companyid, soh_tranyear, soh_billno, soh_billdate, soh_billmode, soh_customercode, soh_userid, soh_generatedby, soh_weborderno, soh_amount) "
                + "values (900, 1, '2026-2027', 900, convert(date, getdate()), 0, 102, 1, 'R', 'RPT-900', 250)");
            Browser browser = site.NewBrowser();
            browser.LogIn("1", "rep1", "reppass");

            browser.Get("orderreport.aspx");

            Assert.Contains("RPT-900", browser.Page);
            Assert.Contains("Pending", browser.Page);
        }

        [Fact]
        public void Invoice_page_lists_the_bill_and_downloads_it_as_excel()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");

            browser.Get("InvoiceBill.aspx?tag=cbs");
            Assert.Contains(">501<", browser.Page);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + site.Port + "/downloadhandler.ashx?invoice=1|1|2026-2027&filetype=excel");
            request.CookieContainer = browser.Cookies;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (MemoryStream file = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(file);
                Assert.Equal("application/vnd.ms-excel", response.ContentType);
                Assert.Contains("INV501-", response.Headers["content-disposition"]);
                byte[] bytes = file.ToArray();
                // an .xls workbook is an OLE compound document
                Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
            }
        }

        [Fact]
        public void Outstanding_page_lists_the_open_bills_of_the_customer()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");

            browser.Get("Outstand.aspx?tag=outstanding");

            Assert.Contains(">B/1<", browser.Page);
            Assert.Contains(">1200.0000<", browser.Page);
        }

        [Fact]
        public void Admin_adds_a_web_user_with_an_encrypted_password()
        {
            Browser browser = site.NewBrowser();
            browser.Get("login.aspx");
            browser.Submit("login.aspx", new Dictionary<string, string> { { "hfheading", "Admin" }, { "txtadminpanelusername", "admin" }, { "txtadminpanelpassword", "adminpass" }, { "btnadminlogin", "Login" } });
            browser.Get("frmadminuser.aspx");
            browser.Submit("frmadminuser.aspx", new Dictionary<string, string> { { "__EVENTTARGET", "ctl00$ContentPlaceHolder1$lnkaddnew" } });

            browser.Submit("frmadminuser.aspx", new Dictionary<string, string> {
                { "__EVENTTARGET", "ctl00$ContentPlaceHolder1$lnksave" },
                { "ctl00$ContentPlaceHolder1$txtwebusername", "clerk" },
                { "ctl00$ContentPlaceHolder1$txtwebuserpassword", "clerkpass" },
                { "ctl00$ContentPlaceHolder1$chkwebuseractive", "on" } });

            Assert.Equal(GarreDor.Utilities.CryptoGraphy.EncryptText("clerkpass"), site.Scalar("select wa_password from weborder_users where wa_user = 'clerk'"));
        }
    
        [Fact]
        public void Todays_order_summary_shows_the_customers_orders_of_today()
        {
            site.Execute("insert into salesorder_header (soh_seqno, soh_companyid, soh_tranyear, soh_billno, soh_billdate, soh_billmode, soh_customercode, soh_userid, soh_generatedby, soh_weborderno, soh_amount) "
                + "values (901, 1, '2026-2027', 901, convert(date, getdate()), 0, 101, 101, 'C', 'TODAY-901', 99)");
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");

            browser.Get("Today.aspx?tag=TD");

            Assert.Contains("TODAY-901", browser.Page);
        }
    
        [Fact]
        public void Admin_maintenance_mode_sends_the_pages_to_the_maintenance_screen()
        {
            Browser admin = site.NewBrowser();
            admin.Get("login.aspx");
            admin.Submit("login.aspx", new Dictionary<string, string> { { "hfheading", "Admin" }, { "txtadminpanelusername", "admin" }, { "txtadminpanelpassword", "adminpass" }, { "btnadminlogin", "Login" } });
            Browser customer = site.NewBrowser();
            customer.LogIn("0", "cust1", "custpass");
            Dictionary<string, string> settings = new Dictionary<string, string> {
                { "ctl00$ContentPlaceHolder1$txtContentHead", "Stock taking" }, { "ctl00$ContentPlaceHolder1$txtContentDtl", "Back at noon" },
                { "ctl00$ContentPlaceHolder1$txtContentFooter", "" }, { "ctl00$ContentPlaceHolder1$btnSubmit", "Save" } };
            try
            {
                admin.Get("serverconfiguration.aspx");
                admin.Submit("serverconfiguration.aspx", new Dictionary<string, string>(settings) { { "ctl00$ContentPlaceHolder1$chkAcInAc", "on" } });

                customer.Get("Homepage.aspx");

                Assert.Equal("Maintenance.aspx", customer.Url);
                Assert.Equal("Stock taking", customer.Text("lblHeading"));
            }
            finally
            {
                admin.Get("serverconfiguration.aspx");
                admin.Submit("serverconfiguration.aspx", settings);
            }
            customer.Get("Homepage.aspx");
            Assert.Equal("Homepage.aspx", customer.Url);
        }
    }
}
