using System;
using System.Data;
using System.Net;
using System.Reflection;
using Xunit;

namespace Backend.Tests.Services
{
    /// <summary>
    /// The DataSync service's third-party order exchange (timer3rdPartyRequest_Tick -> GetSyncTask ->
    /// ThirdPartyAPISync.GetMethodSync), against the order API stand-in: the orders it serves are saved as sales
    /// orders through the transaction model (SaveData). The timer runs a head only when LicenseCheck3rdParty passes,
    /// which it does not here: the test calls what the timer's task calls.
    /// </summary>
    [Collection("Services install")]
    public class ThirdPartyOrderTests
    {
        private readonly ServicesInstall install;

        public ThirdPartyOrderTests(ServicesInstall install)
        {
            this.install = install;
        }

        /// <summary>The store, its year, an item and its tax that the received orders name.</summary>
        private void OrderMasters()
        {
            try { install.Execute("alter table product_master add prod_baseunit int"); } catch (System.Data.SqlClient.SqlException) { }
            install.Execute("delete from company_master; insert into company_master (cmp_id, cmp_name, cmp_activemode) values (1, 'Main store', 1); " +
                "delete from financialyear_details; insert into financialyear_details (fyd_companyid, fyd_tranyear, fyd_startdate, fyd_enddate, fyd_isdefault) values (1, '2024', '2024-04-01', '2025-03-31', 1); " +
                "delete from product_master where prod_code=11; insert into product_master (prod_code, prod_name, prod_baseunit) values (11, 'Paracetamol 500', 1); " +
                "delete from tax_master where tax_code=5; insert into tax_master (tax_code, tax_description, tax_type, tax_vat, tax_cgst) values (5, 'GST 12%', 3, 6, 6)");
        }

        [Fact]
        public void ThirdPartyOrderIsSavedAsASalesOrder()
        {
            OrderMasters();
            install.Execute("delete from customer_master where cus_code=7; insert into customer_master (cus_code, cus_name) values (7, 'Ravi'); " +
                "delete from api_3Party_save_process_field_list where a3spfl_a3s_id=3; " +
                "insert into api_3Party_save_process_field_list (a3spfl_a3s_id, a3spfl_a3sph_id, a3spfl_field_name, a3spfl_responce_data_details_group_tag, a3spfl_responce_data_keyname, a3spfl_save_process_tag) values (3, 1, 'weborderno', 'Header', 'weborderno', 'SalesOrderHdr'); " +
                "insert into api_3Party_save_process_field_list (a3spfl_a3s_id, a3spfl_a3sph_id, a3spfl_field_name, a3spfl_responce_data_details_group_tag, a3spfl_responce_data_keyname, a3spfl_save_process_tag) values (3, 1, 'productcode', 'items', 'productcode', 'SalesOrderDtl')");
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.UploadString(install.Url(install.OrdersPort) + "/api/orders", "{\"weborderno\":\"TP-1001\",\"weborderapiid\":3,\"code\":7,\"companyid\":0,\"billdate\":\"02/05/2024\",\"remarks\":\"door delivery\"," +
                    "\"items\":[{\"productcode\":11,\"qty\":2,\"rate\":100,\"srate\":100,\"mrprate\":120,\"baseunit\":1,\"taxcode\":5,\"companyid\":1}]}");
            }
            object sync = Activator.CreateInstance(typeof(Calleria.DataSync.BiznsNowData).Assembly.GetType("Calleria.DataSync.ThirdPartyAPISync"), true);
            object[] args = { "json", null, 3, 1, "OrderApi", "", "Orders", false, "", install.Url(install.OrdersPort) + "/api/orders", false, true, "weborderno", "orders", "SalesOrder", false, false, false, "" };

            string result = (string)sync.GetType().GetMethod("GetMethodSync").Invoke(sync, args);

            DataTable order = install.Query("select soh_billno, soh_customercode, soh_amount, soh_webapiid from salesorder_header where soh_weborderno='TP-1001'");
            Assert.True(order.Rows.Count == 1, result + install.Logs());
            Assert.Equal(7, Convert.ToInt32(order.Rows[0]["soh_customercode"]));
            Assert.Equal(3, Convert.ToInt32(order.Rows[0]["soh_webapiid"]));
            // 2 x 100 plus 12 % tax from tax code 5
            Assert.Equal(224m, Convert.ToDecimal(order.Rows[0]["soh_amount"]));
        }

        private static string SaveProcessField(int api, string field, string groupTag, string key, string saveProcess)
        {
            return "insert into api_3Party_save_process_field_list (a3spfl_a3s_id, a3spfl_a3sph_id, a3spfl_field_name, a3spfl_responce_data_details_group_tag, a3spfl_responce_data_keyname, a3spfl_save_process_tag) " +
                "values (" + api + ", 1, '" + field + "', '" + groupTag + "', '" + key + "', '" + saveProcess + "'); ";
        }

        private void Post(string collection, string order)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.UploadString(install.Url(install.OrdersPort) + "/api/" + collection, order);
            }
        }

        /// <summary>What the timer's GetSyncTask runs for a sales order head of this API reading this collection.</summary>
        private string Receive(int api, string collection)
        {
            object sync = Activator.CreateInstance(typeof(Calleria.DataSync.BiznsNowData).Assembly.GetType("Calleria.DataSync.ThirdPartyAPISync"), true);
            object[] args = { "json", null, api, 1, "Api" + api, "", collection, false, "", install.Url(install.OrdersPort) + "/api/" + collection, false, true, "weborderno", collection, "SalesOrder", false, false, false, "" };
            return (string)sync.GetType().GetMethod("GetMethodSync").Invoke(sync, args);
        }

        /// <summary>
        /// An order with a new customer, its doctor and a delivery address: the doctor (saveDocterDetails), the customer
        /// (usp_save_online_customer) and the address (usp_save_online_delivery_customer_address) are saved with it, each
        /// procedure's parameters read from sys.parameters and bound from the order's fields. Behind LicenseCheck3rdParty.
        /// </summary>
        [Fact]
        public void ThirdPartyOrderSavesItsNewCustomerDoctorAndDeliveryAddress()
        {
            OrderMasters();
            install.Execute("delete from api_3Party_save_process_field_list where a3spfl_a3s_id=5; " + SaveProcessField(5, "weborderno", "Header", "weborderno", "SalesOrderHdr") +
                SaveProcessField(5, "productcode", "items", "productcode", "SalesOrderDtl") + SaveProcessField(5, "mobile", "customer", "phone", "CustomerMaster") +
                SaveProcessField(5, "address", "delivery", "line1", "DeliveryAdd"));
            Post("rxorders", "{\"weborderno\":\"TP-2001\",\"weborderapiid\":5,\"companyid\":0,\"billdate\":\"03/05/2024\",\"doctor_id\":\"D-9\",\"doctor_name\":\"Dr. Mehta\"," +
                "\"customer\":[{\"name\":\"Anita Rao\",\"phone\":\"9000000001\",\"address\":\"12 Lake Road\",\"place\":\"Pune\"}]," +
                "\"delivery\":[{\"name\":\"Anita Rao\",\"line1\":\"Flat 4, Hill View\",\"place\":\"Pune\",\"pin\":\"411002\"}]," +
                "\"items\":[{\"productcode\":11,\"qty\":1,\"rate\":100,\"srate\":100,\"mrprate\":120,\"baseunit\":1,\"taxcode\":5,\"companyid\":1}]}");

            string result = Receive(5, "rxorders");

            DataTable saved = install.Query("select cus_name, cus_mobile, cus_address, dr_name, dr_web_doctor_code, odca_address, odca_pin from salesorder_header " +
                "inner join customer_master on cus_code=soh_customercode inner join doctor_master on dr_code=soh_drcode and cus_drcode=dr_code " +
                "inner join online_delivery_customer_address on odca_soh_seqno=soh_seqno and odca_customercode=cus_code where soh_weborderno='TP-2001'");
            Assert.True(saved.Rows.Count == 1, result + install.Logs());
            Assert.Equal(new object[] { "Anita Rao", "9000000001", "12 Lake Road", "Dr. Mehta", "D-9", "Flat 4, Hill View", "411002" }, saved.Rows[0].ItemArray);
        }

        /// <summary>
        /// An order that cannot be saved (an unknown item) is kept in online_order_save_log with the reason
        /// (usp_online_order_save_log), counted again each time the API sends it.
        /// </summary>
        [Fact]
        public void ThirdPartyOrderThatFailsIsLoggedAndCountedEachTimeItComes()
        {
            OrderMasters();
            install.Execute("delete from api_3Party_save_process_field_list where a3spfl_a3s_id=6; " + SaveProcessField(6, "weborderno", "Header", "weborderno", "SalesOrderHdr") +
                SaveProcessField(6, "productcode", "items", "productcode", "SalesOrderDtl"));
            Post("badorders", "{\"weborderno\":\"TP-3001\",\"weborderapiid\":6,\"companyid\":0,\"billdate\":\"03/05/2024\",\"items\":[{\"productcode\":999,\"qty\":1,\"companyid\":1}]}");

            Receive(6, "badorders");
            string result = Receive(6, "badorders");

            DataTable log = install.Query("select oosl_write_count, oosl_exception_json from online_order_save_log where oosl_api_id=6 and oosl_order_no='TP-3001'");
            Assert.True(log.Rows.Count == 1, result + install.Logs());
            Assert.Equal(2, Convert.ToInt32(log.Rows[0]["oosl_write_count"]));
            Assert.Contains("Invalid item code [ 999 ]", log.Rows[0]["oosl_exception_json"].ToString());
        }

        /// <summary>
        /// A post head (timer3rdPartyRequest -> PostSyncTask -> PostMethodSync): the rows of its source, with the
        /// fields of api_3Party_setting_properties_list and the fixed values of api_3Party_request_data_with_field_mapping,
        /// reach the third-party API. Behind the timer's LicenseCheck3rdParty: the test builds the select as the timer does.
        /// </summary>
        [Fact]
        public void ThirdPartyPostSendsTheMappedFieldsOfTheSourceRows()
        {
            install.Execute("delete from product_master where prod_code=21; insert into product_master (prod_code, prod_name) values (21, 'Cetirizine 10'); " +
                "delete from api_3Party_setting_properties_list where a3spl_a3s_id=4; " +
                "insert into api_3Party_setting_properties_list (a3spl_a3s_id, a3spl_a3sph_id, a3spl_keyname, a3spl_source_fieldname_inview) values (4, 1, 'itemcode', 'prod_code'); " +
                "insert into api_3Party_setting_properties_list (a3spl_a3s_id, a3spl_a3sph_id, a3spl_keyname, a3spl_source_fieldname_inview) values (4, 1, 'itemname', 'prod_name'); " +
                "delete from api_3Party_request_data_with_field_mapping where a3rdwfm_a3s_id=4; " +
                "insert into api_3Party_request_data_with_field_mapping (a3rdwfm_a3s_id, a3rdwfm_a3sph_id, a3rdwfm_keyname, a3rdwfm_value) values (4, 1, 'storeid', 'S-7')");
            Type type = typeof(Calleria.DataSync.BiznsNowData).Assembly.GetType("Calleria.DataSync.ThirdPartyAPISync");
            string fields = (string)type.GetMethod("getFieldCollection").Invoke(null, new object[] { 4, 1 });
            string custom = (string)type.GetMethod("getRequestDataWithCustomValue").Invoke(null, new object[] { 4, 1, true });
            string select = fields + ",prod_code+0 as timestampvalue from product_master where (prod_code+0) > 0 order by (prod_code+0)";
            object[] args = { null, 4, 1, "StockApi", "Stock", false, "", install.Url(install.OrdersPort) + "/api/stock", select, custom, false, "", 0, false, false,
                "success", ',', false, "", null, null, false, "V", "product_master" };

            string result = (string)type.GetMethod("PostMethodSync").Invoke(Activator.CreateInstance(type, true), args);

            string posted = new WebClient().DownloadString(install.Url(install.OrdersPort) + "/api/stock");
            Assert.True(posted.Contains("\"itemname\":\"Cetirizine 10\""), result + posted + install.Logs());
            Assert.Contains("\"storeid\":\"S-7\"", posted);
        }

        /// <summary>A file-save post head sending row by row: each row's JSON is kept in its own file of the outbound folder.</summary>
        [Fact]
        public void ThirdPartyFileSaveRowByRowKeepsEveryRow()
        {
            install.Execute("delete from product_master where prod_code in (31, 32); insert into product_master (prod_code, prod_name) values (31, 'Zinc 50'); insert into product_master (prod_code, prod_name) values (32, 'Iron 100'); " +
                "delete from api_3Party_setting_properties_list where a3spl_a3s_id=7; " +
                "insert into api_3Party_setting_properties_list (a3spl_a3s_id, a3spl_a3sph_id, a3spl_keyname, a3spl_source_fieldname_inview) values (7, 1, 'itemname', 'prod_name')");
            Type type = typeof(Calleria.DataSync.BiznsNowData).Assembly.GetType("Calleria.DataSync.ThirdPartyAPISync");
            string select = (string)type.GetMethod("getFieldCollection").Invoke(null, new object[] { 7, 1 }) + ",prod_code+0 as timestampvalue from product_master where prod_code in (31, 32) order by (prod_code+0)";
            string outbound = System.IO.Path.Combine(install.InstallPath, "outbound7");
            System.IO.Directory.CreateDirectory(outbound);
            object[] args = { null, 7, 1, "FileApi", "Items", true, outbound, "items", select, "", false, "", 0, false, false,
                "success", ',', true, "", null, null, false, "V", "product_master" };

            string result = (string)type.GetMethod("PostMethodSync").Invoke(Activator.CreateInstance(type, true), args);

            string saved = string.Join("\n", System.Linq.Enumerable.Select(System.IO.Directory.GetFiles(outbound, "*items.json"), System.IO.File.ReadAllText));
            Assert.True(saved.Contains("Zinc 50") && saved.Contains("Iron 100"), result + saved + install.Logs());
        }
    }
}
