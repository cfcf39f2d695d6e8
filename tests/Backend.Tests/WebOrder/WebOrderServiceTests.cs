using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests.WebOrder
{
    /// <summary>
    /// OrderService.svc, the REST service of the mobile app (JSON over webHttpBinding).
    /// </summary>
    [Collection("WebOrder site")]
    public class WebOrderServiceTests
    {
        private readonly WebOrderSite site;

        public WebOrderServiceTests(WebOrderSite site)
        {
            this.site = site;
        }

        private const string Order = "{\"ListOrderContract\":[{\"OrderDate\":\"2026-12-13 10:30:00\",\"OrderRemark\":\"from the app\",\"ProductMRP\":55,\"ProductSaleRate\":42,"
            + "\"BillNo\":1,\"CustomerCode\":102,\"OrderCount\":6,\"OrderNo\":0,\"UniqueOrderNo\":\"APP-0001\",\"ProductCode\":1002,\"SyncStatus\":\"0\",\"UserId\":1,"
            + "\"Visittype\":\"VD\",\"prodcompanyid\":1,\"Custcompanyid\":1,\"GeneratedBy\":\"M\",\"longitude\":\"80.2\",\"latitude\":\"13.0\",\"longitude_latitude_Address\":\"Chennai\"}]}";

        [Fact]
        public void Mobile_app_order_is_saved_once()
        {
            Browser app = site.NewBrowser();

            JObject saved = (JObject)JArray.Parse(app.PostJson("OrderService.svc/SavePlaceOrder", Order))[0];
            JObject again = (JObject)JArray.Parse(app.PostJson("OrderService.svc/SavePlaceOrder", Order))[0];

            Assert.Equal("APP-0001", (string)saved["Saved_OrderNumber"]);
            Assert.Equal("APP-0001", (string)again["Duplicate_OrderNumber"]);
            Assert.Equal(1L, System.Convert.ToInt64(site.Scalar("select count(*) from salesorder_header where soh_weborderno = 'APP-0001'")));
        }

        [Fact]
        public void Mobile_app_syncs_the_customers_with_their_status()
        {
            JArray customers = JArray.Parse(site.NewBrowser().Get("OrderService.svc/GetCustomerDetails/0/1"));

            JObject customer = (JObject)customers.First(c => (int)c["Cus_Code"] == 101);
            Assert.Equal(1, (int)customer["CStatus"]);
            Assert.Equal(1200.0, (double)customer["Outstanding"]);

            // the next sync, asked with the last timestamp, brings the customer changed since (and not the others)
            int last = customers.Max(c => (int)c["Custimestamp"]);
            site.Execute("update customer_master set cus_officephone1 = '044-200200' where cus_code = 102");
            JArray changed = JArray.Parse(site.NewBrowser().Get("OrderService.svc/GetCustomerDetails/" + last + "/1"));
            JObject care = (JObject)changed.Single(c => (int)c["Cus_Code"] == 102);
            Assert.Equal("044-200200", (string)care["Cus_OfficePhone1"]);
            Assert.True((int)care["Custimestamp"] > last);
            Assert.DoesNotContain(changed, c => (int)c["Cus_Code"] == 101);

            // a WebConfig.ini without DataSyncMaxRows syncs with the default of 2000 rows
            string ini = System.IO.Path.Combine(site.SitePath, "..", "WebConfig.ini"), text = System.IO.File.ReadAllText(ini);
            System.IO.File.WriteAllText(ini, text.Replace("DataSyncMaxRows=500\r\n", ""));
            try
            {
                Assert.Contains(JArray.Parse(site.NewBrowser().Get("OrderService.svc/GetCustomerDetails/0/1")), c => (int)c["Cus_Code"] == 101);
            }
            finally
            {
                System.IO.File.WriteAllText(ini, text);
            }
        }

        [Fact]
        public void Mobile_app_lists_the_lines_of_its_order()
        {
            Browser app = site.NewBrowser();
            string line = Order.Substring(22, Order.Length - 24).Replace("APP-0001", "APP-0002");
            string line2 = line.Replace("\"ProductMRP\":55,\"ProductSaleRate\":42", "\"ProductMRP\":15,\"ProductSaleRate\":10.5")
                .Replace("\"OrderCount\":6", "\"OrderCount\":3").Replace("\"ProductCode\":1002", "\"ProductCode\":1001");
            app.PostJson("OrderService.svc/SavePlaceOrder", "{\"ListOrderContract\":[" + line + "," + line2 + "]}");
            object seqno = site.Scalar("select soh_seqno from salesorder_header where soh_weborderno = 'APP-0002'");

            JArray lines = JArray.Parse(app.Get("OrderService.svc/GetOrderItemList/" + seqno + "/1/2026-2027"));

            Assert.Equal(new[] { 252.0, 31.5 }, lines.Select(l => (double)l["total"]).ToArray());
        }

        [Fact]
        public void Mobile_app_syncs_scroll_messages_stock_and_sync_settings_changed_since_its_last_sync()
        {
            site.Execute("insert into web_scroll_setting (wss_id, wss_title, wss_message, wss_from_date, wss_to_date, wss_order, wss_active) values (1, 'Offer', 'Ten percent off', '2026-05-13', '2027-03-31', 1, 1)");
            // company-wise stock is synced where products are common to the companies (company 0)
            site.Execute("insert into product_master (prod_code, prod_name, prod_companyid, prod_activemode) values (1009, 'COMMON ITEM', 0, 0)");
            Browser app = site.NewBrowser();

            JObject message = (JObject)JArray.Parse(app.Get("OrderService.svc/GetScrollMessage/0")).Single();
            JArray stock = JArray.Parse(app.Get("OrderService.svc/GetCompanyWiseTotalStock/0"));
            JArray settings = JArray.Parse(app.Get("OrderService.svc/MobileOfflineDataSyncSettings/0"));

            Assert.Equal("2026-05-13", (string)message["wss_from_date"]);
            Assert.Equal(500.0, (double)stock.Single(p => (int)p["cwts_product_code"] == 1001)["cwts_total_stock"]);
            Assert.Equal(new[] { "GetCustomerDetails", "GetProductDetails" }, settings.Select(r => (string)r["mdsas_api_url_name"]).ToArray());
            Assert.Empty(JArray.Parse(app.Get("OrderService.svc/GetScrollMessage/" + message["wss_timestamp_value"])));
        }

        [Fact]
        public void Mobile_app_syncs_the_outstanding_changed_since_its_last_sync()
        {
            Browser app = site.NewBrowser();

            JObject balance = (JObject)JArray.Parse(app.Get("OrderService.svc/GetOutstandingSummary/0/1/0")).Single();

            Assert.Equal(101, (int)balance["Os_Code"]);
            Assert.Equal(1200.0, (double)balance["Outstanding"]);
            Assert.Empty(JArray.Parse(app.Get("OrderService.svc/GetOutstandingSummary/" + ((int)balance["osdTS"] + 1) + "/1/0")));
            // the balance written again (the desktop's outstanding update) is synced again
            site.Execute("update outstanding_detail set osd_balance = 1200 where osd_cus_code = 101");
            Assert.Equal(101, (int)JArray.Parse(app.Get("OrderService.svc/GetOutstandingSummary/" + ((int)balance["osdTS"] + 1) + "/1/0")).Single()["Os_Code"]);
        }

        [Fact]
        public void Mobile_app_syncs_the_areas_changed_since_its_last_sync()
        {
            site.Execute("insert into area_master (area_code, area_name, area_pincode, area_companyid, area_cityid, area_districtid, area_stateid, area_countryid, area_type) values (11, 'Anna Nagar', '600040', 1, 2, 3, 4, 91, 1)");
            Browser app = site.NewBrowser();

            JObject area = (JObject)JArray.Parse(app.Get("OrderService.svc/GetAreaDetails/0")).Single(a => (int)a["area_code"] == 11);

            Assert.Equal("600040", (string)area["area_pincode"]);
            Assert.Equal(91, (int)area["area_countryid"]);
            Assert.Empty(JArray.Parse(app.Get("OrderService.svc/GetAreaDetails/" + area["area_timestampvalue"])));
        }

        [Fact]
        public void Mobile_app_syncs_the_customers_transaction_history()
        {
            site.Execute("insert into customer_top_transaction_history (ctth_customercode, ctth_customername, ctth_trantype, ctth_trannumber, ctth_trandate, ctth_tranamount, ctth_companyid, ctth_timestamp) "
                + "values (101, 'City Medicals', 'Sales', 'B/1', '2026-11-01', 1500, 1, 7)");
            Browser app = site.NewBrowser();

            JObject line = (JObject)JArray.Parse(app.Get("OrderService.svc/GetCustomerTransactionHistory/0")).Single();

            Assert.Equal("01/11/2026", (string)line["ctth_trandate"]);
            Assert.Equal(1500.0, (double)line["ctth_tranamount"]);
            Assert.Empty(JArray.Parse(app.Get("OrderService.svc/GetCustomerTransactionHistory/7")));
        }

        [Fact]
        public void Mobile_app_shows_a_mapped_only_rep_the_orders_of_his_customers()
        {
            site.Execute("insert into rep_master (rep_code, rep_name, rep_pwd, rep_activemode, rep_mapcustonly) values (7, 'rep7', 'rep7pass', 1, 1)");
            site.Execute("insert into customer_master (cus_code, cus_name, cus_repcode, cus_companyid, cus_activemode) values (170, 'Hill Chemists', 7, 1, 1)");
            site.AddOrderOfToday(940, 0, 170, 170, "C", "MAP-940", 80m);
            site.AddOrderOfToday(941, 0, 101, 1, "R", "MAP-941", 90m);

            JArray orders = JArray.Parse(site.NewBrowser().Get("OrderService.svc/GetOrderList/R/7/2000-01-01/2099-12-31"));

            Assert.Equal(new[] { 170 }, orders.Select(o => (int)o["soh_customercode"]).Distinct().ToArray());
        }
    }
}
