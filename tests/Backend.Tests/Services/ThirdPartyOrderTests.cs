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

        [Fact]
        public void ThirdPartyOrderIsSavedAsASalesOrder()
        {
            try { install.Execute("alter table product_master add prod_baseunit int"); } catch (System.Data.SqlClient.SqlException) { }
            install.Execute("delete from company_master; insert into company_master (cmp_id, cmp_name, cmp_activemode) values (1, 'Main store', 1); " +
                "delete from financialyear_details; insert into financialyear_details (fyd_companyid, fyd_tranyear, fyd_startdate, fyd_enddate, fyd_isdefault) values (1, '2024', '2024-04-01', '2025-03-31', 1); " +
                "delete from customer_master where cus_code=7; insert into customer_master (cus_code, cus_name) values (7, 'Ravi'); " +
                "delete from product_master where prod_code=11; insert into product_master (prod_code, prod_name, prod_baseunit) values (11, 'Paracetamol 500', 1); " +
                "delete from tax_master where tax_code=5; insert into tax_master (tax_code, tax_description, tax_type, tax_vat, tax_cgst) values (5, 'GST 12%', 3, 6, 6); " +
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
    }
}
