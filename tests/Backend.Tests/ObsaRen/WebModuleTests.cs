using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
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

        /// <summary>The "headerdata" argument the pages post: one object in a JSON array.</summary>
        private static string Args(object value)
        {
            return new JObject(new JProperty("headerdata", Header(value))).ToString();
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

            JToken company = Assert.Single(companies, c => (int)c["companyid"] <= 2);
            Assert.Equal("Main Store", (string)company["companyname"]);
            Assert.Equal("2024", (string)company["tranyear"]);
        }

        [Fact]
        public void Item_picking_rack_list_marks_the_racks_mapped_to_the_tablet()
        {
            site.Execute("insert into Rack_Master (rack_id, Rack_Name, Rack_Companyid, rack_order) values (1, 'A1', 0, 1)");
            site.Execute("insert into Rack_Master (rack_id, Rack_Name, Rack_Companyid, rack_order) values (2, 'A2', 0, 2)");
            site.Execute("insert into mobile_tablet_register (mtr_id, mtr_name, mtr_companyid, mtr_rackids) values ('TAB-1', 'Tablet', 1, '2')");

            JToken[] racks = ((JArray)D(site.Post("ItemPicking/itempicking.asmx/GetRackList", new JObject(new JProperty("headerdata", Header(new { mtr_id = "TAB-1" }))).ToString())))
                .Where(r => (int)r["rack_id"] <= 2).ToArray();

            Assert.Equal(2, racks.Length);
            Assert.False((bool)racks[0]["device_mapped"]);
            Assert.True((bool)racks[1]["device_mapped"]);
        }

        [Fact]
        public void Tablet_picks_a_bill_into_a_tray_and_saves_the_picked_lines()
        {
            site.Execute("insert into mobile_tablet_register (mtr_id, mtr_name, mtr_companyid) values ('TAB-P', 'Picker', 1)");
            site.Execute("insert into BillDistribution_Master (bdm_id, bdm_desc, bdm_processorder, bdm_execute_usp_name) values (11, 'Picking', 1, 'usp_picking_bill_list #QS_deviceid, #QS_isascending')");
            site.Execute("insert into BillDistribution_Master (bdm_id, bdm_desc, bdm_processorder, bdm_execute_usp_name) values (12, 'Checking', 2, 'usp_picking_tray_list #QS_deviceid')");
            site.Execute("insert into picking_sales_item_discrepancy_status (psids_id, psids_name) values (1, 'Short')");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_billdate, sh_custname) values (61, 1, '2024', 'P', 61, '2024-04-06', 'Kumar')");
            site.Execute("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_batchid, sd_bat_batchno, sd_bat_expiry, sd_bat_mrp, sd_totalqty, sd_rack_id) values (61, 1, '2024', 1, 501, 'Tablet', 7, 'B7', '2026-05-01', 12, 2, '3')");
            site.Execute("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_batchid, sd_bat_batchno, sd_bat_expiry, sd_bat_mrp, sd_totalqty, sd_rack_id) values (61, 1, '2024', 2, 502, 'Syrup', 8, 'B8', '2026-06-01', 40, 5, '4')");
            string picking = "itempicking.asmx/";

            JArray menu = (JArray)D(site.Post("ItemPicking/" + picking + "GetItemPickingMenu", Args(new { screenid = "0", deviceid = "TAB-P", userid = "9" })));
            JToken bill = ((JArray)D(site.Post("ItemPicking/" + picking + "GetBillDetails", Args(new { screenid = "11", deviceid = "TAB-P", userid = "9", filterid = "0", filtervalues = "", isascending = "1" }))))
                .Single(b => (string)b["sh_seqno"] == "61");
            JArray lines = (JArray)D(site.Post("ItemPicking/" + picking + "GetProductDetails", Args(new { screenid = "11", deviceid = "TAB-P", seqno = "61", companyid = "1", tranyear = "2024" })));
            JToken tray = D(site.Post("ItemPicking/" + picking + "TrayAssign", Args(new { mtr_id = "TAB-P", siph_sh_seqno = "61", siph_sh_companyid = "1", siph_sh_tranyear = "2024",
                siph_sh_billserial_billno = (string)bill["sh_billno"], siph_barcode = "T-01", siph_bdm_id = "11", sipl_user_id = "9", sipl_start_date = "2024-04-06 10:00:00" })))[0];
            JArray picked = new JArray(lines.Select(l => new JObject(new JProperty("seqno", "61"), new JProperty("companyid", "1"), new JProperty("tranyear", "2024"), new JProperty("sno", (string)l["sd_sno"]),
                new JProperty("product_code", (string)l["sd_product_code"]), new JProperty("batchid", (string)l["sd_batchid"]), new JProperty("qty", (string)l["sd_sno"] == "2" ? "4" : "2"),
                new JProperty("psids_id", (string)l["sd_sno"] == "2" ? "1" : "0"), new JProperty("bdm_id", "11"), new JProperty("userid", "9"), new JProperty("hold", "0"))));
            JToken saved = D(site.Post("ItemPicking/" + picking + "SavePickerItems", new JObject(new JProperty("headerdata", picked.ToString(Newtonsoft.Json.Formatting.None))).ToString()))[0];
            JArray after = (JArray)D(site.Post("ItemPicking/" + picking + "GetProductDetails", Args(new { screenid = "11", deviceid = "TAB-P", seqno = "61", companyid = "1", tranyear = "2024" })));
            JArray billsAfter = (JArray)D(site.Post("ItemPicking/" + picking + "GetBillDetails", Args(new { screenid = "11", deviceid = "TAB-P", userid = "9", filterid = "0", filtervalues = "", isascending = "1" })));
            JArray trays = (JArray)D(site.Post("ItemPicking/" + picking + "GetTrayDetails", Args(new { screenid = "12", deviceid = "TAB-P" })));

            Assert.Equal("Picking", (string)menu.Single(m => (int)m["bdm_id"] == 11)["bdm_desc"]);
            Assert.Equal("P61", (string)bill["sh_billno"]);
            Assert.Equal("2", (string)bill["itemcount"]);
            Assert.Equal(new[] { "05/26", "06/26" }, lines.Select(l => (string)l["sd_bat_expiry"]));
            Assert.Equal("", (string)tray["errormessage"]);
            Assert.Equal("", (string)saved["errormessage"]);
            Assert.Equal("4.00", (string)after[1]["sd_modified_qty"]);
            Assert.Equal("Short", (string)after[1]["psids_name"]);
            Assert.DoesNotContain(billsAfter, b => (string)b["sh_seqno"] == "61");
            Assert.Equal("1", (string)trays.Single(t => (string)t["siph_barcode"] == "T-01")["siph_discrepancy_count"]);
        }

        [Fact]
        public void Tray_in_use_for_another_bill_is_refused()
        {
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billno) values (62, 1, '2024', 62)");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billno) values (63, 1, '2024', 63)");

            JToken first = D(site.Post("ItemPicking/itempicking.asmx/TrayAssign", Args(new { mtr_id = "TAB-Q", siph_sh_seqno = "62", siph_sh_companyid = "1", siph_sh_tranyear = "2024",
                siph_sh_billserial_billno = "62", siph_barcode = "T-02", siph_bdm_id = "11", sipl_user_id = "9", sipl_start_date = "2024-04-06 10:00:00" })))[0];
            JToken second = D(site.Post("ItemPicking/itempicking.asmx/TrayAssign", Args(new { mtr_id = "TAB-Q", siph_sh_seqno = "63", siph_sh_companyid = "1", siph_sh_tranyear = "2024",
                siph_sh_billserial_billno = "63", siph_barcode = "T-02", siph_bdm_id = "11", sipl_user_id = "9", sipl_start_date = "2024-04-06 10:05:00" })))[0];

            Assert.Equal("", (string)first["errormessage"]);
            Assert.Equal("Tray T-02 is in use for bill # 62.", (string)second["errormessage"]);
        }

        [Fact]
        public void Tablet_lists_only_the_bill_lines_of_the_racks_it_works_on()
        {
            site.Execute("insert into mobile_tablet_register (mtr_id, mtr_name, mtr_companyid, mtr_rackids) values ('TAB-R', 'Rack tablet', 1, '3,4')");
            site.Execute("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_bat_expiry, sd_rack_id) values (64, 1, '2024', 1, 501, '2026-05-01', '3')");
            site.Execute("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_bat_expiry, sd_rack_id) values (64, 1, '2024', 2, 502, '2026-05-01', '4')");

            JToken racksSaved = D(site.Post("ItemPicking/itempicking.asmx/SaveTempRackIDS", Args(new { deviceid = "TAB-R", rackids = "4", ispackerscreen = "0" })))[0];
            JArray lines = (JArray)D(site.Post("ItemPicking/itempicking.asmx/GetProductDetails", Args(new { screenid = "11", deviceid = "TAB-R", seqno = "64", companyid = "1", tranyear = "2024" })));

            Assert.Equal("Racks saved.", (string)racksSaved["successmessage"]);
            Assert.Equal("502", (string)Assert.Single(lines)["sd_product_code"]);
        }

        [Fact]
        public void Prescription_images_saved_for_a_bill_load_back()
        {
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_custname, sh_billamount) values (71, 1, '2024', 'RX', 1701, 'Ravi', 10)");
            JToken bill = Assert.Single(JArray.Parse((string)D(site.Post("ItemPicking/itempicking.asmx/GetPrescriptionBillList", "{\"searchterm\":\"RX17\"}"))));
            string folder = (string)bill["value"];
            string png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";
            JArray images = new JArray(new JObject(new JProperty("Base64String", "data:image/png;base64," + png), new JProperty("Foldername", folder)));

            JToken saved = D(site.Post("ItemPicking/itempicking.asmx/SavePrescriptionImage", new JObject(new JProperty("headerdata", images.ToString(Newtonsoft.Json.Formatting.None))).ToString()));
            JArray loaded = (JArray)D(site.Post("ItemPicking/itempicking.asmx/LoadImage", new JObject(new JProperty("headerdata", Header(new { Foldername = folder }))).ToString()));

            Assert.Equal("RX1701", (string)bill["label"]);
            Assert.Equal("", (string)saved[0]["errormessage"]);
            Assert.Equal("data:image/png;base64," + png, (string)Assert.Single(loaded)["Base64String"]);
        }

        [Fact]
        public void Prescription_image_that_cannot_be_read_is_reported_as_not_saved()
        {
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_custname, sh_billamount) values (72, 1, '2024', 'RZ', 1702, 'Siva', 10)");
            string folder = (string)Assert.Single(JArray.Parse((string)D(site.Post("ItemPicking/itempicking.asmx/GetPrescriptionBillList", "{\"searchterm\":\"RZ17\"}"))))["value"];
            // a photo cut off in transfer: its base64 text stops short
            JArray images = new JArray(new JObject(new JProperty("Base64String", "data:image/png;base64,iVBORw0KGgo"), new JProperty("Foldername", folder)));

            JToken saved = D(site.Post("ItemPicking/itempicking.asmx/SavePrescriptionImage", new JObject(new JProperty("headerdata", images.ToString(Newtonsoft.Json.Formatting.None))).ToString()));

            Assert.NotEqual("", (string)saved[0]["errormessage"]);
            Assert.Equal("", (string)saved[0]["successmessage"]);
        }

        [Fact]
        public void Stock_taker_counts_a_batch_found_by_name_and_reports_the_count()
        {
            site.Execute("insert into user_master (um_id, um_name, um_password) values (81, 'Latha', @pwd)", new System.Data.SqlClient.SqlParameter("@pwd", GarreDor.Utilities.CryptoGraphy.EncryptText("l4tha")));
            site.Execute("insert into counter_master (ctr_id, ctr_name, ctr_companyid) values (81, 'Store room', 1)");
            site.Execute("insert into counter_user_mapping (cum_ctr_id, cum_um_id, cum_module_id) values (81, 81, 2)");
            site.Execute("insert into mfr_master (mfr_code, mfr_name, mfr_companyid, mfr_activemode) values (81, 'Sun Labs', 1, 1)");
            site.Execute("insert into product_master (prod_code, prod_name, prod_pack, prod_mfrcode, prod_mfrshortname) values (8101, 'Zincovit', '15s', 81, 'SUN')");
            site.Execute("insert into product_master (prod_code, prod_name, prod_pack, prod_mfrcode) values (8102, 'Zinc oxide', '50g', 82)");
            site.Execute("insert into godown_master (godown_code, godown_name) values (1, 'Main')");
            site.Execute("insert into batch_master (bat_batchid, bat_companyid, bat_prodcode, bat_batchno, bat_expiry, bat_mrp, bat_salerate, bat_qty, bat_godownid) values (8111, 1, 8101, 'ZV11', '2026-03-31', 105, 95, 40, 1)");
            string st = "StockTracking/Web_StockTaking.asmx/";

            // login.aspx: the company's stock takers, their password
            string[] user = JArray.Parse((string)D(site.Post("CashierModule/CashierModule.asmx/GetCounterlist", "{\"cmpid\":1,\"moduleid\":2}")))
                .Single(u => (string)u["label"] == "Latha")["value"].ToString().Split('\u03c6');
            bool loggedIn = (bool)D(site.Post("CashierModule/CashierModule.asmx/CommonPasswordMatch", new JObject(new JProperty("userid", user[0]), new JProperty("username", "Latha"), new JProperty("password", "l4tha")).ToString()));
            // Newstocktaking.aspx
            JArray mfrs = (JArray)D(site.Post(st + "GetFilterRecords", Args(new { cmpid = "1", type = "mfr" })));
            JToken product = Assert.Single((JArray)D(site.Post(st + "GetProductList", Args(new { searchtext = "Zinc", companyid = "1", mfrid = "81", rackid = "", pcatid = "" }))));
            JToken batch = Assert.Single((JArray)D(site.Post(st + "GetBatchList", Args(new { productcode = (string)product["prod_code"], batchid = "", userid = user[0] }))));
            JToken saved = Assert.Single((JArray)D(site.Post(st + "SaveOrder", Args(new { transid = "0", userid = user[0], companyid = "1", productcode = (string)product["prod_code"], batchid = (string)batch["bat_batchid"], qty = "38" }))));
            // a quantity that is no number: SQL Server refuses the row (8114), the page gets no answer and the count keeps its 38
            JArray refused = (JArray)D(site.Post(st + "SaveOrder", Args(new { transid = (string)saved["stroutput"], userid = user[0], companyid = "1", productcode = (string)product["prod_code"], batchid = (string)batch["bat_batchid"], qty = "abc" })));
            JToken counted = Assert.Single((JArray)D(site.Post(st + "GetBatchList", Args(new { productcode = "8101", batchid = "", userid = user[0] }))));
            JToken report = Assert.Single((JArray)D(site.Post(st + "GetReportHeader", Args(new { userid = user[0] }))));
            JToken row = Assert.Single((JArray)D(site.Post(st + "GetReportDetails", Args(new { transid = (string)report["wsth_id"] }))));

            Assert.True(loggedIn);
            Assert.Contains(mfrs, m => (string)m["FilterName"] == "Sun Labs");
            Assert.Equal("Zincovit 15s", (string)product["prod_name"]);
            Assert.Equal("03/2026", (string)batch["bat_expiry"]);
            Assert.Equal((string)report["wsth_id"], (string)saved["stroutput"]);
            Assert.Empty(refused);
            Assert.Equal("38.00", (string)counted["taking_qty"]);
            Assert.Equal("Latha", (string)report["wsth_uname"]);
            Assert.Equal("1", (string)report["totalrows"]);
            Assert.Equal("ZV11", (string)row["bat_batchno"]);
            Assert.Equal("38.00", (string)row["bat_qty"]);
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
            // the page's dates come into the query as 'yyyy/MM/dd' literals
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billno, sh_billdate, sh_billamount) values (41, 7, '2024', 4101, '2024-04-15', 125.5)");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billno, sh_billdate, sh_billamount) values (42, 7, '2024', 4102, '2024-05-02', 80)");
            site.Execute("insert into DashBoard_Query (dbq_id, dbq_query) values (41, 'select ''B-'' + cast(sh_billno as varchar(10)) as billno, sh_billamount as amount from sales_header where sh_companyid = <<COMPANYCODE>> and sh_billdate between ''<<FromDate>>'' and ''<<ToDate>>''')");
            site.Execute("insert into DashBoard_column (dbc_dtlid, DBC_ColumnName, DBC_FieldName, DBC_Order) values (41, 'Bill #', 'billno', 1)");
            site.Execute("insert into DashBoard_column (dbc_dtlid, DBC_ColumnName, DBC_FieldName, rd_column_format, DBC_Order) values (41, 'Amount', 'amount', 'money', 2)");

            JArray status = (JArray)D(site.Post("BillStatus/BillStatusService.asmx/GetBillStatus", new JObject(new JProperty("headerdata",
                Header(new { dashboardid = "41", tranyear = "2024", cmpid = "7", fromdate = "2024-04-01", todate = "2024-04-30", tablename = "tblbills", defaultcondition = "" }))).ToString()));

            string table = (string)Assert.Single(status)["tblstring"];
            Assert.Contains("id='tblbills'", table);
            Assert.Contains("Bill #", table);
            Assert.Contains("B-4101", table);
            Assert.Contains("125.50", table);
            Assert.DoesNotContain("B-4102", table);
        }

        [Fact]
        public void Live_bill_status_shows_the_step_each_bill_of_the_reps_customers_is_at()
        {
            site.Execute("insert into area_master (area_code, area_name) values (92, 'North')");
            site.Execute("insert into customer_master (cus_code, cus_name, cus_repcode, cus_areacode) values (92, 'Anand', 5, 92)");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_billdate, sh_custcode, sh_billamount, sh_billts) values (92, 1, '2024', 'L', 92, '2024-04-07', 92, 500, '2024-04-07 09:30')");
            site.Execute("insert into BillDistribution_Master (bdm_id, bdm_desc, bdm_processorder) values (21, 'Checking', 2)");
            site.Execute("insert into sales_item_picking_head (siph_sh_seqno, siph_sh_companyid, siph_sh_tranyear, siph_sh_billserial_billno, siph_barcode, siph_bdm_id, siph_itemcount) values (92, 1, '2024', 'L92', 'T-92', 21, 3)");
            site.Execute("insert into sales_item_picking_log (sipl_siph_id, sipl_bdm_id, sipl_start_date, sipl_end_date) select siph_id, 21, '2024-04-07 10:00', '2024-04-07 10:06' from sales_item_picking_head where siph_barcode = 'T-92'");

            JToken bill = Assert.Single((JArray)D(site.Post("BillStatus/BillStatusService.asmx/GetLiveBillStatus", Args(new { fromdate = "2024-04-01", todate = "2024-04-30", repcode = "5" }))));

            Assert.Equal("L92", (string)bill["siph_sh_billserial_billno"]);
            Assert.Equal("North", (string)bill["area_name"]);
            Assert.Equal("Checking", (string)bill["bdm_desc"]);
            Assert.Equal("Checking 10:00-10:06", (string)bill["detail_data"]);
            Assert.Equal("3", (string)bill["salestotalitem"]);
        }

        [Fact]
        public void Live_bill_status_gives_an_afternoon_bill_its_24_hour_time()
        {
            site.Execute("insert into customer_master (cus_code, cus_name, cus_repcode) values (93, 'Bala', 6)");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_billdate, sh_custcode, sh_billamount, sh_billts) values (93, 1, '2024', 'L', 93, '2024-04-08', 93, 200, '2024-04-08 15:20')");
            site.Execute("insert into sales_item_picking_head (siph_sh_seqno, siph_sh_companyid, siph_sh_tranyear, siph_sh_billserial_billno, siph_barcode, siph_itemcount) values (93, 1, '2024', 'L93', 'T-93', 1)");

            JToken bill = Assert.Single((JArray)D(site.Post("BillStatus/BillStatusService.asmx/GetLiveBillStatus", Args(new { fromdate = "2024-04-01", todate = "2024-04-30", repcode = "6" }))));

            Assert.Equal("2024-04-08 15:20:00", (string)bill["sh_billts"]);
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
        public void Lookup_list_of_a_field_without_display_and_value_members_lists_its_rows()
        {
            site.Execute("insert into lov_hdr (lh_id, lh_title, lh_query, lh_orderby) values ('plaincustomer', 'Customers', 'cust_id, cust_name from (select 1 as cust_id, ''Mani'' as cust_name) c where 1 = 1 <<defaultcondition>>', 'cust_name')");
            site.Execute("insert into lov_dtl (ld_id, ld_column_name, ld_column_caption, ld_column_order, ld_isvisible) values ('plaincustomer', 'cust_name', 'Name', 1, 1)");

            JArray lov = (JArray)D(site.Post("LOVCommonService.asmx/BindLov", new JObject(new JProperty("headerdata", Header(new { lhid = "plaincustomer", searchparam = "", paramfiltercolumn = "",
                multicheckbox = "false", headervisible = "0", filtervalue = "", queryreplace = "", cmpid = "" }))).ToString()));

            Assert.Contains("mani", (string)Assert.Single(lov)["lovbody"]);
        }

        [Fact]
        public void Lookup_list_runs_only_the_query_replace_the_site_wrote_for_the_field()
        {
            site.Execute("insert into lov_hdr (lh_id, lh_title, lh_query, lh_orderby) values ('pickcustomer', 'Customers', 'cust_id, cust_name from (select 1 as cust_id, ''Mani'' as cust_name union all select 2, ''Kala'') c where cust_id = <<pick>> <<defaultcondition>>', 'cust_name')");
            site.Execute("insert into lov_dtl (ld_id, ld_column_name, ld_column_caption, ld_column_order, ld_isvisible) values ('pickcustomer', 'cust_name', 'Name', 1, 1)");
            Func<string, JArray> lov = queryreplace => (JArray)D(site.Post("LOVCommonService.asmx/BindLov", new JObject(new JProperty("headerdata", Header(new { lhid = "pickcustomer", searchparam = "",
                paramfiltercolumn = "", multicheckbox = "false", headervisible = "0", filtervalue = "cust_name~cust_id", queryreplace = queryreplace, cmpid = "" }))).ToString()));

            // the field's text as the page got it (data-lovqueryreplace), and the same text sent by hand
            JArray written = lov(InSite("QueryReplaceProbe", "Calleria.Sales.clsLOVCommon.ProtectQueryReplace(arg)", "<<pick>>\u03c6select 2"));
            JArray sent = lov("<<pick>>\u03c6select 2");

            Assert.Contains("kala", (string)Assert.Single(written)["lovbody"]);
            Assert.Empty(sent);
        }

        [Fact]
        public void Mobile_lookup_list_takes_the_company_and_the_typed_text_as_values()
        {
            site.Execute("insert into lov_hdr (lh_id, lh_query, lh_orderby) values ('mobilemfr', 'mfr_code, mfr_name from mfr_master where mfr_companyid in (0, <<COMPANYCODE>>) <<defaultcondition>>', 'mfr_name')");
            site.Execute("insert into mfr_master (mfr_code, mfr_name, mfr_companyid) values (97, 'Lupin', 11)");
            site.Execute("insert into mfr_master (mfr_code, mfr_name, mfr_companyid) values (98, 'O''Neil', 11)");
            site.Execute("insert into mfr_master (mfr_code, mfr_name, mfr_companyid) values (99, 'Mankind', 12)");
            Func<string, string, string> lov = (companyid, filtertext) => InSite("MobileLovProbe", "MobileLOVCommon.ExecuteLovQuery(arg)", Header(new { lovid = "mobilemfr", companyid = companyid,
                defaultcondition = "", columns = "mfr_name", top = "0", filtertext = filtertext, searchbycolumns = " and mfr_name like filter@", @params = "" }));

            Assert.Equal("[{\"mfr_name\":\"Lupin\"}]", lov("11", "Lu"));
            Assert.Equal("[{\"mfr_name\":\"O'Neil\"}]", lov("11", "O'N"));
            Assert.DoesNotContain("Mankind", lov("11, 12", ""));
        }

        /// <summary>
        /// Site code that no page of the site calls, run inside the site by a handler put in its folder: returns the
        /// string expression (of the posted text, arg).
        /// </summary>
        private string InSite(string name, string expression, string arg)
        {
            File.WriteAllText(Path.Combine(site.SitePath, name + ".ashx"), "<%@ WebHandler Language=\"C#\" Class=\"" + name + "\" %>\npublic class " + name + " : System.Web.IHttpHandler {\n"
                + "  public bool IsReusable { get { return false; } }\n  public void ProcessRequest(System.Web.HttpContext context) {\n"
                + "    string arg = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();\n    context.Response.Write(" + expression + ");\n  }\n}\n");
            return site.Post(name + ".ashx", arg);
        }

        [Fact]
        public void Product_download_asks_the_crm_and_saves_the_products_kept_from_it()
        {
            site.Execute("if not exists (select 1 from registration_master) insert into registration_master (rm_dateformat) values ('dd/MM/yyyy')");
            string page = "ProductDownload/ProductDownload.aspx/";

            string types = (string)D(site.Post(page + "VProductType", "{}"));
            string products = (string)D(site.Post(page + "VProductAndCategoryMasterList", new JObject(new JProperty("objdata", "{\"vpt_id\":3,\"vpmm_code\":0,\"ProductLikeString\":\"\"}")).ToString()));
            // the lists as the CRM sends them (its data contracts), kept as the page keeps them: rows in a file per list
            Keep(page, "product", new List<objVerticalProductMasterList> { new objVerticalProductMasterList { vpm_code = 90001, vpm_name = "Dolo 650", vpm_pack = "15s", vpm_mfrcode = 77, vpm_mfrname = "Micro Labs", vpm_hsncode = 3004, vpm_drugid = "5" } });
            Keep(page, "drug", new List<objVerticalProductDrugList> { new objVerticalProductDrugList { vpdm_id = 5, vpdm_name = "Paracetamol" } });
            Keep(page, "hsn", new List<objVerticalProductHSNList> { new objVerticalProductHSNList { vphm_id = 3004, vphm_code = "3004", vphm_desc = "Medicaments", vphm_taxrate = 12 } });
            string saved = (string)D(site.Post(page + "ProductSave", new JObject(new JProperty("productjsondata", Read(page, "product")), new JProperty("drugjsondata", Read(page, "drug")),
                new JProperty("hsnjsondata", Read(page, "hsn"))).ToString()));

            // the CRM refuses (403): the page logs it and answers nothing
            Assert.Equal("", types);
            Assert.Equal("", products);
            Assert.Equal("", saved);
            Assert.Equal("Micro Labs", site.Scalar("select vpm_mfrname from vertical_product_master where vpm_code = 90001"));
            Assert.Equal("Paracetamol", site.Scalar("select vpdm_name from vertical_product_drug_master where vpdm_id = 5"));
            Assert.Equal(12.0, Convert.ToDouble(site.Scalar("select vphm_taxrate from vertical_product_hsn_master where vphm_id = 3004")));
        }

        [Fact]
        public void Product_import_saves_the_products_when_the_crm_sends_no_drugs()
        {
            string page = "ProductDownload/ProductDownload.aspx/";
            Keep(page, "product", new List<objVerticalProductMasterList> { new objVerticalProductMasterList { vpm_code = 90002, vpm_name = "Cough syrup", vpm_pack = "100ml", vpm_mfrcode = 77, vpm_mfrname = "Micro Labs", vpm_hsncode = 3004, vpm_drugid = "" } });
            Keep(page, "drug", new List<objVerticalProductDrugList>());
            Keep(page, "hsn", new List<objVerticalProductHSNList> { new objVerticalProductHSNList { vphm_id = 3004, vphm_code = "3004", vphm_desc = "Medicaments", vphm_taxrate = 12 } });

            string saved = (string)D(site.Post(page + "ProductSave", new JObject(new JProperty("productjsondata", Read(page, "product")), new JProperty("drugjsondata", Read(page, "drug")),
                new JProperty("hsnjsondata", Read(page, "hsn"))).ToString()));

            Assert.Equal("", saved);
            Assert.Equal("Cough syrup", site.Scalar("select vpm_name from vertical_product_master where vpm_code = 90002"));
        }

        [Fact]
        public void Product_import_lists_the_companys_rows_of_a_master_for_its_mappings()
        {
            site.Execute("insert into lov_hdr (lh_id, lh_query, lh_orderby) values ('importmfr', 'mfr_code, mfr_name from mfr_master where mfr_companyid in (0, <<COMPANYCODE>>)', 'mfr_name')");
            site.Execute("insert into mfr_master (mfr_code, mfr_name, mfr_companyid) values (95, 'Cipla', 9)");
            site.Execute("insert into mfr_master (mfr_code, mfr_name, mfr_companyid) values (96, 'Abbott', 10)");

            string list = (string)D(site.Post("ProductDownload/ProductDownload.aspx/Get_MasterTable_LovDetails", Args(new { lovid = "importmfr", cmpid = "9" })));

            Assert.Equal("[{\"mfr_code\":95,\"mfr_name\":\"Cipla\"}]", list);
        }

        private void Keep<T>(string page, string type, List<T> list)
        {
            MemoryStream json = new MemoryStream();
            new DataContractJsonSerializer(typeof(List<T>)).WriteObject(json, list);
            string rows = Encoding.UTF8.GetString(json.ToArray()).Trim('[', ']');
            string file = Header(new { type = type, filename = "3" });
            site.Post(page + "EmptySaveJsonFile", new JObject(new JProperty("headerdata", ""), new JProperty("type", file)).ToString());
            Assert.True((bool)D(site.Post(page + "SaveJsonFile", new JObject(new JProperty("headerdata", rows), new JProperty("type", file)).ToString())));
        }

        private string Read(string page, string type)
        {
            return (string)D(site.Post(page + "ReadJsonFile", new JObject(new JProperty("headerdata", Header(new { type = type, filename = "3" }))).ToString()));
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
