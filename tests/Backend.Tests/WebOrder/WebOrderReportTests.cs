using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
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
            site.AddOrderOfToday(900, 0, 102, 1, "R", "RPT-900", 250m);
            Browser browser = site.NewBrowser();
            browser.LogIn("1", "rep1", "reppass");

            browser.Get("orderreport.aspx");

            Assert.Contains("RPT-900", browser.Page);
            Assert.Contains("Pending", browser.Page);
        }

        [Fact]
        public void Order_report_row_shows_the_order_lines_and_downloads_them_as_excel()
        {
            site.AddOrderOfToday(910, 0, 101, 1, "R", "RPT-910", 283.50m, "VP");
            site.Execute("insert into salesorder_detail (sod_seqno, sod_companyid, sod_tranyear, sod_sno, sod_billno, sod_product_code, sod_qty, sod_rate) "
                + "values (910, 1, '2026-2027', 1, 910, 1002, 6, 42), (910, 1, '2026-2027', 2, 910, 1001, 3, 10.5)");
            Browser browser = site.NewBrowser();
            browser.LogIn("1", "rep1", "reppass");
            browser.Get("orderreport.aspx");
            // the visit type counts: VP orders made by customers and by reps
            Assert.Contains("<td>VP</td><td>1</td><td>0</td>", browser.Page);
            string row = Regex.Match(browser.Page, "<tr>(?:(?!</tr>).)*RPT-910.*?</tr>", RegexOptions.Singleline).Value;
            string[] buttons = Regex.Matches(row, "<input type=\"image\" name=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

            browser.Submit("orderreport.aspx", new Dictionary<string, string> { { buttons[0] + ".x", "4" }, { buttons[0] + ".y", "4" } });
            Assert.Contains("AMOXICILLIN 250MG CAP", browser.Page);
            Assert.Contains("PARACETAMOL 500MG TAB", browser.Page);
            Assert.Contains("Outstanding: <font color='red'><b>1200.00</b>", WebUtility.HtmlDecode(browser.Page));

            browser.Submit("orderreport.aspx", new Dictionary<string, string> { { buttons[1] + ".x", "4" }, { buttons[1] + ".y", "4" } });
            Assert.Equal("application/vnd.ms-excel", browser.Headers["Content-Type"]);
            Assert.Contains("filename=INV910-", browser.Headers["content-disposition"]);
            Assert.Contains("AMOXICILLIN 250MG CAP", browser.Page);
            Assert.Contains("Amount", browser.Page);
        }

        [Fact]
        public void Invoice_page_lists_the_bill_and_downloads_it_as_excel()
        {
            // a second line on bill 501: the download lists both (ufn_xml_sales_invoice_detail builds them up row by row)
            site.Execute("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_billno, sd_custcode, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) "
                + "values (1, 1, '2026-2027', 2, 501, 101, 1003, 'CETIRIZINE 10MG TAB', 1, 23.52, 23.52)");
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
                string text = System.Text.Encoding.GetEncoding(28591).GetString(bytes);
                Assert.Contains("AMOXICILLIN 250MG CAP", text);
                Assert.Contains("CETIRIZINE 10MG TAB", text);
            }
            // the CSV download writes the quantities and rates as SQL Server gives them as text, with their columns' scale
            request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + site.Port + "/downloadhandler.ashx?invoice=1|1|2026-2027&filetype=csv");
            request.CookieContainer = browser.Cookies;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader csv = new StreamReader(response.GetResponseStream()))
            {
                string text = csv.ReadToEnd();
                Assert.StartsWith("S.No,Code,Product,Qty,Free,Rate,Amount", text);
                Assert.Contains("1,1002,AMOXICILLIN 250MG CAP,2.000,0.000,42.0000,94.08", text);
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

            // another customer who posts this customer's code with the view button sees his own (no) bills
            Browser other = site.NewBrowser();
            other.LogIn("0", "cust2", "custpass2");
            other.Get("Outstand.aspx?tag=outstanding");
            other.Submit("Outstand.aspx?tag=outstanding", new Dictionary<string, string> { { "txtCustomerCode", "101" }, { "btnViewData", "btnViewData" } });
            Assert.Contains("Records not Found", other.Page);
            Assert.DoesNotContain(">B/1<", other.Page);
        }

        [Fact]
        public void Outstanding_of_a_customer_code_in_the_address_is_shown_to_the_rep_not_to_another_customer()
        {
            // the rep's credit-days list links to Outstand.aspx?tag=<customer code>
            Browser rep = site.NewBrowser();
            rep.LogIn("1", "rep1", "reppass");
            rep.Get("Outstand.aspx?tag=101");
            Assert.Contains(">B/1<", rep.Page);

            Browser other = site.NewBrowser();
            other.LogIn("0", "cust2", "custpass2");
            other.Get("Outstand.aspx?tag=101");
            Assert.DoesNotContain(">B/1<", other.Page);

            Browser nobody = site.NewBrowser();
            nobody.Get("Outstand.aspx?tag=101");
            Assert.DoesNotContain(">B/1<", nobody.Page);
        }

        [Fact]
        public void Unsaved_orders_page_lists_only_the_customers_own_orders()
        {
            site.AddOrderOfToday(950, 1, 101, 101, "C", "UNSAVED-950", 42m);
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");
            browser.Get("unsaved.aspx");
            Assert.Contains("UNSAVED-950", browser.Page);

            Browser other = site.NewBrowser();
            other.LogIn("0", "cust2", "custpass2");
            other.Get("unsaved.aspx");
            other.Submit("unsaved.aspx", new Dictionary<string, string> { { "txtCustomerCode", "101" }, { "btnViewData", "btnViewData" } });
            Assert.DoesNotContain("UNSAVED-950", other.Page);
        }

        [Fact]
        public void Rep_bill_summary_counts_the_bills_of_his_customers()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("1", "rep1", "reppass");

            browser.Get("InvoiceBill.aspx?tag=rbs");
            Assert.Contains("<td>101</td><td>City Medicals</td>", browser.Page);

            // the customer's "Bills", posted with the dates as the page rendered them
            Dictionary<string, string> form = TextBoxes(browser.Page);
            form["__EVENTTARGET"] = Regex.Match(browser.Page, @"__doPostBack\((?:&#39;|')([^&']+\$lnkview)").Groups[1].Value;
            browser.Submit("InvoiceBill.aspx?tag=rbs", form);
            Assert.Contains("<td>501</td><td>" + DateTime.Today.ToString("dd-MM-yyyy") + "</td><td>City Medicals</td>", browser.Page);
        }

        /// <summary>The text boxes of a page (inputs of type text or of none) with the values it rendered in them, as a browser
        /// posts them back.</summary>
        private static Dictionary<string, string> TextBoxes(string page)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(page, "<input [^>]*>"))
            {
                string name = Regex.Match(input.Value, " name=\"([^\"]+)\"").Groups[1].Value;
                if (name.Length > 0 && (!input.Value.Contains(" type=\"") || input.Value.Contains(" type=\"text\"")))
                {
                    form[name] = WebUtility.HtmlDecode(Regex.Match(input.Value, " value=\"([^\"]*)\"").Groups[1].Value);
                }
            }
            return form;
        }

        [Fact]
        public void Outstanding_summary_lists_the_balances_of_the_reps_customers()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("1", "rep1", "reppass");

            browser.Get("Outstand.aspx?tag=outstandingsummary");

            Assert.Contains("<td>101</td><td>1</td><td>Test Pharma Distributors</td>", browser.Page);
        }

        [Fact]
        public void Admin_adds_a_web_user_with_an_encrypted_password()
        {
            Browser browser = site.NewBrowser();
            browser.AdminLogIn();
            browser.Get("frmadminuser.aspx");
            browser.Submit("frmadminuser.aspx", new Dictionary<string, string> { { "__EVENTTARGET", "ctl00$ContentPlaceHolder1$lnkaddnew" } });

            browser.Submit("frmadminuser.aspx", new Dictionary<string, string> {
                { "__EVENTTARGET", "ctl00$ContentPlaceHolder1$lnksave" },
                { "ctl00$ContentPlaceHolder1$txtwebusername", "clerk" },
                { "ctl00$ContentPlaceHolder1$txtwebuserpassword", "clerkpass" },
                { "ctl00$ContentPlaceHolder1$chkwebuseractive", "on" } });

            Assert.Equal(GarreDor.Utilities.CryptoGraphy.EncryptText("clerkpass"), site.Scalar("select wa_password from weborder_users where wa_user = 'clerk'"));

            // the edit box leaves the password out of the page, and a save with the box left empty keeps it
            string row = Regex.Match(browser.Page, "<tr>(?:(?!</tr>).)*clerk.*?</tr>", RegexOptions.Singleline).Value;
            browser.Submit("frmadminuser.aspx", new Dictionary<string, string> { { "__EVENTTARGET", Regex.Match(row, @"__doPostBack\((?:&#39;|')([^&']+\$lnkEdit)").Groups[1].Value } });
            Assert.Equal("clerk", TextBoxes(browser.Page)["ctl00$ContentPlaceHolder1$txtwebusername"]);
            Assert.DoesNotContain("clerkpass", browser.Page);
            browser.Submit("frmadminuser.aspx", new Dictionary<string, string> {
                { "__EVENTTARGET", "ctl00$ContentPlaceHolder1$lnksave" },
                { "ctl00$ContentPlaceHolder1$txtwebusername", "clerk" },
                { "ctl00$ContentPlaceHolder1$txtwebuserpassword", "" } });
            Assert.Equal(GarreDor.Utilities.CryptoGraphy.EncryptText("clerkpass"), site.Scalar("select wa_password from weborder_users where wa_user = 'clerk'"));
            Assert.False((bool)site.Scalar("select wa_active from weborder_users where wa_user = 'clerk'"));
        }
    
        [Fact]
        public void Todays_order_summary_shows_the_customers_orders_of_today()
        {
            site.AddOrderOfToday(901, 0, 101, 101, "C", "TODAY-901", 99m);
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");

            browser.Get("Today.aspx?tag=TD");

            Assert.Contains("TODAY-901", browser.Page);
        }

        [Fact]
        public void Todays_order_row_shows_its_lines_and_reorders_the_billed_order()
        {
            site.AddOrderOfToday(920, 0, 101, 101, "C", "TODAY-920", 252m);
            site.Execute("insert into salesorder_detail (sod_seqno, sod_companyid, sod_tranyear, sod_sno, sod_billno, sod_product_code, sod_qty, sod_rate) values (920, 1, '2026-2027', 1, 920, 1002, 6, 42)");
            site.Execute("insert into salesorder_billed_detail (sobd_seqno, sobd_companyid, sobd_tranyear, sobd_sno, sobd_product_code, sobd_order_qty, sobd_billed_qty) values ('920', 1, '2026-2027', 1, 1002, 6, 6)");
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");
            browser.Get("Today.aspx?tag=TD");
            string row = Regex.Match(browser.Page, "<tr>(?:(?!</tr>).)*TODAY-920.*?</tr>", RegexOptions.Singleline).Value;
            string button = Regex.Match(row, "<input type=\"image\" name=\"([^\"]+)\"").Groups[1].Value;

            browser.Submit("Today.aspx?tag=TD", new Dictionary<string, string> { { button + ".x", "4" }, { button + ".y", "4" } });
            Assert.Contains("AMOXICILLIN 250MG CAP", browser.Page);
            Assert.Equal("Order Details Info (OrderNo: 920)", browser.Text("lblgv2Heading"));

            browser.Submit("Today.aspx?tag=TD", new Dictionary<string, string> { { "btndetailReorder", "btndetailReorder" } });
            Assert.Equal("OrderPage.aspx", browser.Url);
            JObject cart = (JObject)JArray.Parse(browser.JsonCookies["DORREZO4711"]).Single();
            Assert.Equal(1002, (int)cart["C"]);
            Assert.Equal(6.0, (double)cart["Q"]);
        }

        [Fact]
        public void Order_report_shows_a_partly_billed_mobile_order_in_its_colour()
        {
            site.AddOrderOfToday(930, 0, 101, 1, "M", "APP-930", 283.50m, "VD");
            site.Execute("insert into salesorder_detail (sod_seqno, sod_companyid, sod_tranyear, sod_sno, sod_billno, sod_product_code, sod_qty, sod_rate) "
                + "values (930, 1, '2026-2027', 1, 930, 1002, 6, 42), (930, 1, '2026-2027', 2, 930, 1001, 3, 10.5)");
            // the bill took the first line; a mobile order's bill lines carry its web order number
            site.Execute("insert into salesorder_billed_detail (sobd_seqno, sobd_companyid, sobd_tranyear, sobd_sno, sobd_product_code, sobd_order_qty, sobd_billed_qty) values ('APP-930', 1, '2026-2027', 1, 1002, 6, 6)");
            Browser browser = site.NewBrowser();
            browser.LogIn("1", "rep1", "reppass");

            browser.Get("orderreport.aspx");

            string row = Regex.Match(browser.Page, "<tr>(?:(?!</tr>).)*APP-930.*?</tr>", RegexOptions.Singleline).Value;
            Assert.Contains("<td style=\"color:Orange;\">Partial Billed</td>", row);
        }
    
        [Fact]
        public void Admin_edits_a_scroll_message_and_keeps_its_dates()
        {
            site.Execute("insert into web_scroll_setting (wss_id, wss_title, wss_message, wss_from_date, wss_to_date, wss_order, wss_active) values (2, 'Holiday', 'Closed on Friday', '2026-12-20', '2026-12-26', 2, 1)");
            try
            {
                Browser browser = site.NewBrowser();
                browser.AdminLogIn();
                browser.Get("frmscroll.aspx");
                string row = Regex.Match(browser.Page, "<tr>(?:(?!</tr>).)*Holiday.*?</tr>", RegexOptions.Singleline).Value;
                browser.Submit("frmscroll.aspx", new Dictionary<string, string> { { "__EVENTTARGET", Regex.Match(row, @"__doPostBack\((?:&#39;|')([^&']+\$lnkEdit)").Groups[1].Value } });
                Dictionary<string, string> form = TextBoxes(browser.Page);
                Assert.Equal("2026-12-20", form["ctl00$ContentPlaceHolder1$txtfromdate"]);

                form["ctl00$ContentPlaceHolder1$txttitle"] = "Holidays";
                form["ctl00$ContentPlaceHolder1$txtmessage"] = "Closed on Friday";
                form["ctl00$ContentPlaceHolder1$chkwebscrollactive"] = "on";
                form["__EVENTTARGET"] = "ctl00$ContentPlaceHolder1$lnksave";
                browser.Submit("frmscroll.aspx", form);

                Assert.Equal("Holidays", site.Scalar("select wss_title from web_scroll_setting where wss_id = 2"));
                Assert.Equal(new DateTime(2026, 12, 26), site.Scalar("select wss_to_date from web_scroll_setting where wss_id = 2"));
            }
            finally
            {
                // the mobile sync test counts the scroll messages
                site.Execute("delete from web_scroll_setting where wss_id = 2");
            }
        }

        [Fact]
        public void Settings_pages_list_the_rows_of_db_and_a_changed_menu_row_keeps_the_main_menu()
        {
            Browser admin = site.NewBrowser();
            admin.AdminLogIn();
            admin.Get("frmadminmenusettings.aspx?tag=adminmenu");
            Assert.Contains("name=\"ctl00$ContentPlaceHolder1$chkWeb users\" checked=\"checked\"", admin.Page);
            Browser customer = site.NewBrowser();
            customer.LogIn("0", "cust1", "custpass");
            customer.Get("frmusersettings.aspx");
            Assert.Contains("name=\"ctl00$ContentPlaceHolder1$chkDirect Save Cart\"", customer.Page);

            // the menu as the page shows it, with the Expiry item for customers only
            admin.Get("frmadminmenusettings.aspx?tag=menu");
            Dictionary<string, string> menu = Regex.Matches(admin.Page, "<select name=\"([^\"]+)\"[^>]*>(?:(?!</select>).)*?selected=\"selected\" value=\"([^\"]*)\"", RegexOptions.Singleline)
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            Assert.Equal("B", menu["ctl00$ContentPlaceHolder1$ddlExpiry"]);
            menu["ctl00$ContentPlaceHolder1$ddlExpiry"] = "C";
            menu["ctl00$ContentPlaceHolder1$save"] = "save";
            admin.Submit("frmadminmenusettings.aspx?tag=menu", menu);

            Browser rep = site.NewBrowser();
            rep.LogIn("1", "rep1", "reppass");
            Assert.Contains("id=\"orderreport\"", rep.Page);
            Assert.DoesNotContain("id=\"expiry\"", rep.Page);
        }

        [Fact]
        public void Lov_settings_switch_off_the_order_page_price_and_box_columns()
        {
            Browser admin = site.NewBrowser();
            admin.AdminLogIn();
            admin.Get("frmadminmenusettings.aspx?tag=lov");
            // the base columns (Code, Product) are not for switching
            Assert.Contains("name=\"ctl00$ContentPlaceHolder1$chkPrice\" checked=\"checked\"", admin.Page);
            Assert.Contains("name=\"ctl00$ContentPlaceHolder1$chkBox\" checked=\"checked\"", admin.Page);
            Assert.DoesNotContain("chkCode", admin.Page);
            try
            {
                admin.Submit("frmadminmenusettings.aspx?tag=lov", new Dictionary<string, string> { { "ctl00$ContentPlaceHolder1$save", "save" } });
                Assert.False((bool)site.Scalar("select wlfd_active from web_lov_framework_detail where wlfd_id = 4"));

                Browser browser = site.NewBrowser();
                browser.LogIn("0", "cust1", "custpass");
                browser.Get("OrderPage.aspx");
                JArray rows = (JArray)JObject.Parse(browser.PostJson("AutoCompleteService.asmx/GetAutoCompleteData",
                    "{\"username\":\"PARA\",\"userType\":\"C\",\"customerCode\":\"101\",\"companyid\":\"\",\"mfrcode\":\"\",\"showstockonly\":\"0\"}"))["d"];
                browser.Submit("OrderPage.aspx", new Dictionary<string, string> { { "Customer", "City Medicals" }, { "txtCustomerCode", "101" }, { "Product", "PARACETAMOL 500MG TAB" },
                    { "txtProductCode", WebOrderOrderTests.PickedProduct((string)rows[0]) }, { "txtQuantity", "1" }, { "btnAdd", "Add" } });

                Assert.Contains("<th scope=\"col\">MRP</th>", browser.Page);
                Assert.DoesNotContain("<th scope=\"col\">Box</th>", browser.Page);
                Assert.DoesNotContain("<th scope=\"col\">Rate</th>", browser.Page);
            }
            finally
            {
                site.Execute("update web_lov_framework_detail set wlfd_active = 1");
                site.Execute("delete from cookies_data");
            }
        }

        [Fact]
        public void Admin_maintenance_mode_sends_the_pages_to_the_maintenance_screen()
        {
            Browser admin = site.NewBrowser();
            admin.AdminLogIn();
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
