using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Backend.Tests.WebOrder
{
    /// <summary>
    /// Placing orders on the web order site: the order page, the stock order page and the product pick list of
    /// AutoCompleteService.asmx their scripts call. Orders land in salesorder_header/_detail.
    /// </summary>
    [Collection("WebOrder site")]
    public class WebOrderOrderTests
    {
        private readonly WebOrderSite site;

        public WebOrderOrderTests(WebOrderSite site)
        {
            this.site = site;
        }

        /// <summary>The product string the order page's pick list puts in txtProductCode (fields joined by the phi sign).</summary>
        internal static string PickedProduct(string listRow)
        {
            string[] f = listRow.Split('\u03c6');
            return string.Join("\u03c6", f[0], f[2], f[4], f[5], f[13], f[7], f[8], f[9], f[10], f[11], f[12], f[3], f[15]);
        }

        [Fact]
        public void Product_pick_list_finds_products_by_name_with_rate_and_stock()
        {
            Browser browser = site.NewBrowser();

            JArray rows = (JArray)JObject.Parse(browser.PostJson("AutoCompleteService.asmx/GetAutoCompleteData",
                "{\"username\":\"AMOX\",\"userType\":\"C\",\"customerCode\":\"101\",\"companyid\":\"\",\"mfrcode\":\"\",\"showstockonly\":\"0\"}"))["d"];

            string[] fields = ((string)Assert.Single(rows)).Split('\u03c6');
            Assert.Equal("1002", fields[0]);
            Assert.Equal("AMOXICILLIN 250MG CAP", fields[2]);
            Assert.Equal("42.00", fields[4]);
            Assert.Equal("120", fields[13]);
            // the product search web method gives the names of the products found
            Assert.Equal("AMOXICILLIN 250MG CAP", (string)Assert.Single((JArray)JObject.Parse(browser.PostJson("AutoCompleteService.asmx/GetProducts", "{\"keyword\":\"AMOX\"}"))["d"]));
        }

        [Fact]
        public void Customer_places_an_order_on_the_order_page()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust2", "custpass2");
            browser.Get("OrderPage.aspx");
            JArray rows = (JArray)JObject.Parse(browser.PostJson("AutoCompleteService.asmx/GetAutoCompleteData",
                "{\"username\":\"CETI\",\"userType\":\"C\",\"customerCode\":\"102\",\"companyid\":\"\",\"mfrcode\":\"\",\"showstockonly\":\"0\"}"))["d"];
            Dictionary<string, string> customer = new Dictionary<string, string> { { "Customer", "Care Pharmacy" }, { "txtCustomerCode", "102" } };

            browser.Submit("OrderPage.aspx", new Dictionary<string, string>(customer) { { "Product", "CETIRIZINE 10MG TAB" }, { "txtProductCode", PickedProduct((string)rows[0]) }, { "txtQuantity", "1" }, { "btnAdd", "Add" } });
            browser.Submit("OrderPage.aspx", new Dictionary<string, string>(customer) { { "btnPlaceOrder", "Place order" } });

            // only this test orders product 1003
            Assert.Equal(102L, Convert.ToInt64(site.Scalar("select h.soh_customercode from salesorder_detail as d inner join salesorder_header as h on h.soh_seqno = d.sod_seqno and h.soh_companyid = d.sod_companyid where d.sod_product_code = 1003 and h.soh_billmode = 0")));
            // the order report shows the order under the number the order page tells ("Your Order Number is <billno>")
            object number = site.Scalar("select h.soh_billno from salesorder_detail as d inner join salesorder_header as h on h.soh_seqno = d.sod_seqno and h.soh_companyid = d.sod_companyid where d.sod_product_code = 1003");
            Browser rep = site.NewBrowser();
            rep.LogIn("1", "rep1", "reppass");
            rep.Get("orderreport.aspx");
            Assert.Contains("<td>" + number + "</td><td>" + DateTime.Today.ToString("dd-MM-yyyy") + "</td><td>Care Pharmacy</td>", rep.Page);
        }

        [Fact]
        public void Order_page_opens_with_only_one_of_its_qty_column_settings_active()
        {
            site.Execute("update wo_user_configuration set wuc_active = 0 where wuc_id = 17");
            // and only one of the two stock settings in configuration
            site.Execute("delete from configuration where conf_name = 'WODonotAllowZeroStock'");
            try
            {
                Browser browser = site.NewBrowser();
                browser.LogIn("0", "cust1", "custpass");

                browser.Get("OrderPage.aspx");

                Assert.Contains("id=\"btnPlaceOrder\"", browser.Page);
            }
            finally
            {
                site.Execute("update wo_user_configuration set wuc_active = 1 where wuc_id = 17");
                site.Execute("insert into configuration (conf_name, Conf_value) values ('WODonotAllowZeroStock', '0')");
            }
        }

        [Fact]
        public void Order_page_follows_each_logins_own_settings()
        {
            // cust1 (101) has his cart saved directly, so the order page disables its save cart button; cust2 keeps the default
            site.Execute("insert into wo_user_configuration_detail (wucd_wuc_id, wucd_user_id, wucd_type, wucd_value) values (42, 101, 'C', '1')");
            try
            {
                Browser first = site.NewBrowser(), second = site.NewBrowser();
                first.LogIn("0", "cust1", "custpass");
                second.LogIn("0", "cust2", "custpass2");

                first.Get("OrderPage.aspx");
                second.Get("OrderPage.aspx");

                Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(first.Page, "<input[^>]*\"btncart\"[^>]*>").Value);
                Assert.DoesNotContain("disabled", System.Text.RegularExpressions.Regex.Match(second.Page, "<input[^>]*\"btncart\"[^>]*>").Value);
            }
            finally
            {
                site.Execute("delete from wo_user_configuration_detail where wucd_wuc_id = 42 and wucd_user_id = 101");
            }
        }

        [Fact]
        public void Stock_order_places_the_cart_kept_in_the_cookie()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");
            browser.Get("Stockorder.aspx");
            JArray cart = (JArray)JObject.Parse(browser.PostJson("AutoCompleteService.asmx/CookiesSave",
                "{\"productcode\":\"1001\",\"qty\":\"4\",\"customername\":\"\",\"cookiesvalues\":\"[{\\\"C\\\":\\\"1001\\\",\\\"Q\\\":\\\"2\\\"},{\\\"C\\\":\\\"1001\\\",\\\"Q\\\":\\\"4\\\"}]\"}"))["d"];
            Assert.Equal("1", (string)cart[1]);
            browser.ScriptCookie = "DORREZO4711=" + (string)cart[0];

            browser.Submit("Stockorder.aspx", new Dictionary<string, string> { { "txtcustomername", "" }, { "btnsave", "Place order" } });

            Assert.Equal(4m, Convert.ToDecimal(site.Scalar("select sod_qty from salesorder_detail as d inner join salesorder_header as h on h.soh_seqno = d.sod_seqno and h.soh_companyid = d.sod_companyid where h.soh_customercode = 101 and d.sod_product_code = 1001")));
        }
    
        [Fact]
        public void Mobile_web_view_searches_fills_the_cart_and_saves_the_order()
        {
            Browser browser = site.NewBrowser();
            browser.Get("MobileOrderPage.aspx?mview=1&utype=C&code=102&name=Care%20Pharmacy&cmpid=1&acd=0&acdmsg=");
            string rows = (string)JObject.Parse(browser.PostJson("AutoCompleteService.asmx/MobileOrderProductSearch", "{\"searchtext\":\"AMOX\"}"))["d"][0];
            string product = System.Text.RegularExpressions.Regex.Match(WebUtility.HtmlDecode(rows), @"mpshow\((\[.*?\]),").Groups[1].Value;

            browser.PostJson("AutoCompleteService.asmx/MobileOrderCookiesSave", new JObject(new JProperty("products", product), new JProperty("Quantity", 9)).ToString());
            JArray saved = (JArray)JObject.Parse(browser.PostJson("AutoCompleteService.asmx/MobileOrderSave", "{\"remarks\":\"web view order\"}"))["d"];

            Assert.Equal("success", (string)saved[1]);
            Assert.Equal(9m, Convert.ToDecimal(site.Scalar("select sod_qty from salesorder_detail as d inner join salesorder_header as h on h.soh_seqno = d.sod_seqno and h.soh_companyid = d.sod_companyid where h.soh_remarks = 'web view order'")));
        }

        [Fact]
        public void Mobile_web_view_customer_details_are_never_those_of_an_earlier_caller()
        {
            Browser first = site.NewBrowser();
            first.Get("MobileOrderPage.aspx?mview=1&utype=C&code=101&name=City%20Medicals&cmpid=1&acd=0&acdmsg=");
            Assert.Contains("5 Lake Road", first.PostJson("AutoCompleteService.asmx/GetCustomerInformation", "{}"));

            // the next caller holds a session cookie the site cannot open (one of the site's earlier, unsealed form)
            Browser next = site.NewBrowser();
            next.Cookies.Add(new Cookie("SessionValue", "102~C~1~1~Care~0~", "/", "127.0.0.1"));
            Assert.DoesNotContain("5 Lake Road", next.PostJson("AutoCompleteService.asmx/GetCustomerInformation", "{}"));
        }
    
        [Fact]
        public void Expiry_entry_is_saved_with_its_items()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");
            JArray rows = new JArray(new JObject(new JProperty("weh_custcode", "101"), new JProperty("weh_companyid", "1"), new JProperty("wemd_rowno", "1"),
                new JProperty("wemd_product_code", "1002"), new JProperty("wemd_batchno", "B7"), new JProperty("wemd_expiry", "10/26"), new JProperty("wemd_qty", "4"),
                new JProperty("wemd_mrp", "55"), new JProperty("wemd_reason", "expired"), new JProperty("customername", "City Medicals"), new JProperty("utype", "C"), new JProperty("screentag", "WE")));

            JObject result = (JObject)JObject.Parse(browser.PostJson("ExpiryManagement.aspx/ExpirySave", new JObject(new JProperty("headerdata", rows.ToString())).ToString()))["d"][0];

            Assert.Equal("", (string)result["errormessage"]);
            Assert.Equal(4m, Convert.ToDecimal(site.Scalar("select wemd_qty from weborder_expiry_detail where wemd_product_code = 1002 and wemd_batchno = 'B7'")));
        }
    
        [Fact]
        public void Order_file_columns_and_products_are_mapped_and_its_lines_go_to_the_order_page()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust2", "custpass2");
            browser.Get("testexcel.aspx");

            browser.SubmitFile("testexcel.aspx", new Dictionary<string, string> { { "btnMapping", "btnMapping" } }, "fuUploadExcel", "order.csv", "Product Code,Product Name,Qty\r\nP-77,Paracetamol tabs,10\r\n");
            Assert.Equal("File Uploaded Sucessfully", browser.Text("lblMsg"));
            browser.Submit("testexcel.aspx", new Dictionary<string, string> { { "ddlProdCode", "Product Code" }, { "ddlProdName", "Product Name" }, { "ddlQty", "Qty" }, { "btnSave", "btnSave" } });
            // the line's product picked from the page's search, as its script does (the text box posts back on change)
            string picked = (string)JObject.Parse(browser.PostJson("testexcel.aspx/SearchProduct", "{\"prefixText\":\"PARA\",\"count\":10}"))["d"][0];
            Dictionary<string, string> line = new Dictionary<string, string> { { "gvDetails$ctl02$txtPName", picked }, { "GetProdID", picked.Split('|')[2] }, { "GetQty", picked.Split('|')[1] } };
            browser.Submit("testexcel.aspx", new Dictionary<string, string>(line) { { "__EVENTTARGET", "gvDetails$ctl02$txtPName" } });
            browser.Submit("testexcel.aspx", new Dictionary<string, string>(line) { { "btnSaveProduct", "btnSaveProduct" } });
            browser.Submit("testexcel.aspx", new Dictionary<string, string>(line) { { "btnPlaceOrder", "btnPlaceOrder" } });

            Assert.Equal("Product Code~Product Name~Qty", site.Scalar("select oicm_columns from order_import_column_mapped where oicm_cust_code = 102"));
            Assert.Equal(1001, Convert.ToInt32(site.Scalar("select oipm_prod_code from order_import_product_mapped where oipm_cust_code = 102 and oipm_imp_prod_code = 'P-77'")));
            Assert.Equal("OrderPage.aspx", browser.Url);
            Assert.Equal("PARACETAMOL 500MG TAB", browser.Text("gvProducts_ctl02_lblProductName_0"));
            Assert.Matches("value=\"10\"[^>]*name=\"gvProducts\\$ctl02\\$txtquantity\"", browser.Page);
        }

        [Fact]
        public void Excel_order_file_lines_show_the_products_mapped_before()
        {
            site.Execute("insert into order_import_column_mapped (oicm_cust_code, oicm_columns) values (101, 'Item Code~Item Name~Order Qty')");
            site.Execute("insert into order_import_product_mapped (oipm_cust_code, oipm_imp_prod_code, oipm_imp_prod_name, oipm_prod_code) values (101, '77', 'Amoxy caps', 1002)");
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet1");
            IRow header = sheet.CreateRow(0), row = sheet.CreateRow(1);
            header.CreateCell(0).SetCellValue("Item Code");
            header.CreateCell(1).SetCellValue("Item Name");
            header.CreateCell(2).SetCellValue("Order Qty");
            row.CreateCell(0).SetCellValue(77);
            row.CreateCell(1).SetCellValue("Amoxy caps");
            row.CreateCell(2).SetCellValue(6);
            MemoryStream xls = new MemoryStream();
            book.Write(xls);
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");
            browser.Get("testexcel.aspx");

            browser.SubmitFile("testexcel.aspx", new Dictionary<string, string> { { "btnImport", "btnImport" } }, "fuUploadExcel", "order.xls", xls.ToArray());

            Assert.Contains("<td>77</td><td>Amoxy caps</td><td>6</td>", browser.Page);
            Assert.Equal("1002", browser.Text("gvDetails_ctl02_lblPCode_0"));
        }
    }
}
