using System;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests.ObsaRen
{
    /// <summary>
    /// The ServerIIS site's web services and page methods, called as the pages' scripts call them (JSON POST).
    /// </summary>
    [Collection("ServerIIS site")]
    public class WebModuleTests
    {
        private readonly ServerIISSite site;

        public WebModuleTests(ServerIISSite site)
        {
            this.site = site;
        }

        private static JToken D(string response)
        {
            return JObject.Parse(response)["d"];
        }

        private static string Header(object value)
        {
            return new JArray(JObject.FromObject(value)).ToString(Newtonsoft.Json.Formatting.None);
        }

        [Fact]
        public void Cashier_login_lists_the_active_companies_with_their_default_year()
        {
            site.Execute("insert into company_master (cmp_id, cmp_name, cmp_activemode) values (1, 'Main Store', 1)");
            site.Execute("insert into company_master (cmp_id, cmp_name, cmp_activemode) values (2, 'Closed Store', 0)");
            site.Execute("insert into financialyear_details (fyd_companyid, fyd_tranyear, fyd_isdefault) values (1, '2024', 1)");

            JArray companies = (JArray)D(site.Post("CashierModule/CashierModule.asmx/GetCompanyList", "{}"));

            JToken company = Assert.Single(companies);
            Assert.Equal("Main Store", (string)company["companyname"]);
            Assert.Equal("2024", (string)company["tranyear"]);
        }

        [Fact]
        public void Item_picking_rack_list_marks_the_racks_mapped_to_the_tablet()
        {
            site.Execute("insert into Rack_Master (rack_id, Rack_Name, Rack_Companyid, rack_order) values (1, 'A1', 0, 1)");
            site.Execute("insert into Rack_Master (rack_id, Rack_Name, Rack_Companyid, rack_order) values (2, 'A2', 0, 2)");
            site.Execute("insert into mobile_tablet_register (mtr_id, mtr_name, mtr_companyid, mtr_rackids) values ('TAB-1', 'Tablet', 1, '2')");

            JArray racks = (JArray)D(site.Post("ItemPicking/itempicking.asmx/GetRackList", new JObject(new JProperty("headerdata", Header(new { mtr_id = "TAB-1" }))).ToString()));

            Assert.Equal(2, racks.Count);
            Assert.False((bool)racks[0]["device_mapped"]);
            Assert.True((bool)racks[1]["device_mapped"]);
        }

        [Fact]
        public void Prescription_images_saved_for_a_bill_load_back()
        {
            string folder = "Main\u03c62024\u03c6B-17\u03c6Ravi\u03c69999\u03c610.00";
            string png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";
            JArray images = new JArray(new JObject(new JProperty("Base64String", "data:image/png;base64," + png), new JProperty("Foldername", folder)));

            JToken saved = D(site.Post("ItemPicking/itempicking.asmx/SavePrescriptionImage", new JObject(new JProperty("headerdata", images.ToString(Newtonsoft.Json.Formatting.None))).ToString()));
            JArray loaded = (JArray)D(site.Post("ItemPicking/itempicking.asmx/LoadImage", new JObject(new JProperty("headerdata", Header(new { Foldername = folder }))).ToString()));

            Assert.Equal("", (string)saved[0]["errormessage"]);
            Assert.Equal("data:image/png;base64," + png, (string)Assert.Single(loaded)["Base64String"]);
        }

        [Fact]
        public void Stock_taking_status_shows_the_users_open_transaction()
        {
            site.Execute("insert into web_stock_taking_header (wsth_userid, wsth_companyid, wsth_status) values (3, 1, 'O')");

            JArray status = (JArray)D(site.Post("StockTracking/Web_StockTaking.asmx/GetStockStatus", new JObject(new JProperty("headerdata", Header(new { userid = "3", cmpid = "1", tag = "s" }))).ToString()));

            JToken open = Assert.Single(status);
            Assert.NotEqual("0", (string)open["transid"]);
            Assert.Equal("O", (string)open["transtatus"]);
        }

        [Fact]
        public void Bill_status_dashboard_renders_its_query_as_an_html_table()
        {
            site.Execute("insert into DashBoard_Query (dbq_id, dbq_query) values (41, 'select ''B-1'' as billno, 125.5 as amount where <<COMPANYCODE>> = 1')");
            site.Execute("insert into DashBoard_column (dbc_dtlid, DBC_ColumnName, DBC_FieldName, DBC_Order) values (41, 'Bill #', 'billno', 1)");
            site.Execute("insert into DashBoard_column (dbc_dtlid, DBC_ColumnName, DBC_FieldName, rd_column_format, DBC_Order) values (41, 'Amount', 'amount', 'money', 2)");

            JArray status = (JArray)D(site.Post("BillStatus/BillStatusService.asmx/GetBillStatus", new JObject(new JProperty("headerdata",
                Header(new { dashboardid = "41", tranyear = "2024", cmpid = "1", fromdate = "2024-04-01", todate = "2024-04-30", tablename = "tblbills", defaultcondition = "" }))).ToString()));

            string table = (string)Assert.Single(status)["tblstring"];
            Assert.Contains("id='tblbills'", table);
            Assert.Contains("Bill #", table);
            Assert.Contains("B-1", table);
            Assert.Contains("125.50", table);
        }

        [Fact]
        public void Lookup_list_shows_the_rows_starting_with_the_typed_text()
        {
            site.Execute("insert into lov_hdr (lh_id, lh_title, lh_query, lh_orderby) values ('customer', 'Customers', 'cust_id, cust_name from (select 1 as cust_id, ''Mani'' as cust_name union all select 2, ''Kala'') c where 1 = 1 <<defaultcondition>>', 'cust_name')");
            site.Execute("insert into lov_dtl (ld_id, ld_column_name, ld_column_caption, ld_column_order, ld_isvisible) values ('customer', 'cust_name', 'Name', 1, 1)");
            site.Execute("insert into lov_dtl (ld_id, ld_column_name, ld_column_caption, ld_column_order, ld_isvisible, ld_showheader) values ('customer', 'cust_id', 'Id', 2, 0, 0)");

            JArray lov = (JArray)D(site.Post("LOVCommonService.asmx/BindLov", new JObject(new JProperty("headerdata", Header(new { lhid = "customer", searchparam = "Ma", paramfiltercolumn = "",
                multicheckbox = "false", headervisible = "0", filtervalue = "cust_name~cust_id", queryreplace = "", cmpid = "" }))).ToString()));

            JToken list = Assert.Single(lov);
            // the list's query runs in lower case (GetLov lowers it to replace its placeholders)
            Assert.Equal("Customers", (string)list["lovtitle"]);
            Assert.Equal("cust_name", (string)list["lovfiltercolumn"]);
            Assert.Contains("mani", (string)list["lovbody"]);
            Assert.DoesNotContain("kala", (string)list["lovbody"]);
        }

        [Fact]
        public void Product_download_keeps_the_fetched_json_in_a_file_and_reads_it_back()
        {
            string type = Header(new { type = "mfr", filename = "7" });

            JToken saved = D(site.Post("ProductDownload/ProductDownload.aspx/SaveJsonFile", new JObject(new JProperty("headerdata", "{\"mfr_id\":1}"), new JProperty("type", type)).ToString()));
            string read = (string)D(site.Post("ProductDownload/ProductDownload.aspx/ReadJsonFile", new JObject(new JProperty("headerdata", type)).ToString()));

            Assert.True((bool)saved);
            Assert.Equal("[{\"mfr_id\":1}]", read.Trim());
        }
    }
}
