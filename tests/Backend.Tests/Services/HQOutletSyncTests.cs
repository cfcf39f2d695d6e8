using System;
using System.Data;
using System.IO;
using System.Net;
using Calleria.HQOutletDataSyncService;
using Xunit;

namespace Backend.Tests.Services
{
    /// <summary>
    /// The HQ-outlet sync service's Post and Get passes (020), through the engine the service's timer runs
    /// (HQOutletDataSyncProcess), against the HQ server stand-in. The service itself syncs only on an outlet-server
    /// licence (LicenseVerification.getLicenseServerType == "OS"), which these tests do not have: they give the engine
    /// the setting the timer's Start reads (hq_outlet_datasync_setting) as it would.
    /// </summary>
    [Collection("Services install")]
    public class HQOutletSyncTests
    {
        private readonly ServicesInstall install;

        public HQOutletSyncTests(ServicesInstall install)
        {
            this.install = install;
        }

        private BaseSetting Setting(string method)
        {
            var bs = new BaseSetting();
            bs.HQServer_CRMCustomerId = 900;
            bs.RegistrationMaster_CRMCustomerId = 42;
            bs.CompanyMaster_CompanyId = 1;
            bs.hods_base_url = install.Url(install.HQPort);
            bs.hods_datasync_max_records_count = 1000;
            bs.hodh_uri_method = method;
            return bs;
        }

        private string HQ(string method, string uriAndArguments, string body = null)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                string url = install.Url(install.HQPort) + "/HQSService.svc/" + uriAndArguments;
                return body == null ? client.DownloadString(url) : client.UploadString(url, method, body);
            }
        }

        /// <summary>
        /// The Post pass sends the outlet rows changed since the last pass to HQ and keeps how far it got; HQ keeps each
        /// outlet's rows apart (a second outlet's pass).
        /// </summary>
        [Fact]
        public void PostPassSendsTheChangedRowsToHQ()
        {
            install.Execute("if object_id('outlet_sales') is null create table outlet_sales (bill_no int primary key, amount decimal(18,2), ts timestamp)");
            install.Execute("delete from outlet_sales; delete from hq_outlet_datasync_header where hodh_id=1; delete from hq_outlet_datasync_url_argument where hodua_hodh_id=1; " +
                // the stand-in does not stamp timestamp columns itself: the rows carry their rowversion values
                "insert into outlet_sales (bill_no, amount, ts) values (101, 250.50, 7); insert into outlet_sales (bill_no, amount, ts) values (102, 99.00, 9); insert into outlet_sales (bill_no, amount, ts) values (100, 10.00, 3); " +
                "insert into hq_outlet_datasync_header (hodh_id, hodh_name, hodh_process_order, hodh_uri, hodh_uri_method, hodh_table_name, hodh_last_recived_timestamp_value) values (1, 'Sales', 1, 'OutletSales', 'Post', 'outlet_sales', 5); " +
                "insert into hq_outlet_datasync_url_argument (hodua_hodh_id, hodua_script, hodua_order) values (1, '$outletcrmcustomercode', 1)");
            BaseSetting bs = Setting("Post");
            long count;

            new HQOutletDataSyncProcess(ref bs, false, out count);
            long sent = Convert.ToInt64(install.Query("select hodh_last_recived_timestamp_value from hq_outlet_datasync_header where hodh_id=1").Rows[0][0]);
            install.Execute("insert into outlet_sales (bill_no, amount, ts) values (103, 5.00, 11)");
            BaseSetting other = Setting("Post");
            other.RegistrationMaster_CRMCustomerId = 43;
            new HQOutletDataSyncProcess(ref other, false, out count);

            string atHQ = HQ("GET", "OutletSales/42/0"), ofOther = HQ("GET", "OutletSales/43/0");
            Assert.Contains("101", atHQ);
            Assert.Contains("102", atHQ);
            Assert.DoesNotContain("100", atHQ);
            Assert.DoesNotContain("103", atHQ);
            Assert.Contains("103", ofOther);
            Assert.DoesNotContain("101", ofOther);
            Assert.Equal(9L, sent);
        }

        /// <summary>
        /// The service's fetch timer (HQOutletDataSyncGet.Start, behind the outlet-licence check) goes on to the HQ setting
        /// only when the outlet's registered id is the one the HQ data-sync database keeps (Options 'hqoutletdb').
        /// </summary>
        [Fact]
        public void GetTimerTakesTheSettingsIntervalWhenTheOutletIdMatchesTheHQDatabase()
        {
            install.Execute("delete from company_master; delete from options where optname = 'hqoutletdb'; delete from hq_outlet_datasync_setting; " +
                "insert into company_master (cmp_id, cmp_name, cmp_outlet_registered_id) values (1, 'Outlet', 900); insert into options (optname, optid) values ('hqoutletdb', 900); " +
                "insert into hq_outlet_datasync_setting (hods_id, hods_crm_customer_id, hods_base_url, hods_interval_minute, hods_active) values (1, 900, '" + install.Url(install.HQPort) + "', 5, 0)");
            System.Threading.Thread thread = null;
            double interval = 0;

            new HQOutletDataSyncGet().Start(ref thread, ref interval);

            Assert.True(interval == 300000, install.Logs());
        }

        /// <summary>The Get pass saves the HQ rows it has not had yet: a known key is updated, a new one inserted.</summary>
        [Fact]
        public void GetPassUpsertsTheRowsFromHQ()
        {
            install.Execute("if object_id('hq_products') is null create table hq_products (prod_code int primary key, prod_name varchar(100), prod_rate decimal(18,2))");
            install.Execute("delete from hq_products; insert into hq_products (prod_code, prod_name, prod_rate) values (1, 'Old name', 5.00); " + GetHeader(2, "Products", "HQProducts", "hq_products"));
            // the rows HQ keeps for the outlet
            HQ("POST", "HQProducts/42", TwoProducts);
            BaseSetting bs = Setting("Get");
            long count;

            new HQOutletDataSyncProcess(ref bs, false, out count);

            DataTable products = install.Query("select prod_code, prod_name, prod_rate from hq_products order by prod_code");
            Assert.Equal(2, products.Rows.Count);
            Assert.Equal("Paracetamol 500", products.Rows[0]["prod_name"]);
            Assert.Equal(80m, Convert.ToDecimal(products.Rows[1]["prod_rate"]));
            Assert.True(Convert.ToInt64(install.Query("select hodh_last_recived_timestamp_value from hq_outlet_datasync_header where hodh_id=2").Rows[0][0]) > 0);
        }

        /// <summary>A null value from HQ is saved as NULL, on an update and on an insert, not as 0.</summary>
        [Fact]
        public void GetPassSavesANullValueAsNull()
        {
            install.Execute("if object_id('hq_rates') is null create table hq_rates (prod_code int primary key, prod_name varchar(100), prod_rate decimal(18,2))");
            install.Execute("delete from hq_rates; insert into hq_rates (prod_code, prod_name, prod_rate) values (1, 'Old name', 5.00); " + GetHeader(4, "Rates", "HQRates", "hq_rates"));
            HQ("POST", "HQRates/42", "{\"Data\":\"[{\\\"prod_code\\\":1,\\\"prod_name\\\":\\\"Paracetamol 500\\\",\\\"prod_rate\\\":null},{\\\"prod_code\\\":2,\\\"prod_name\\\":\\\"Cough syrup\\\",\\\"prod_rate\\\":null}]\"}");
            BaseSetting bs = Setting("Get");
            long count;

            new HQOutletDataSyncProcess(ref bs, false, out count);

            DataTable rates = install.Query("select prod_code, prod_rate from hq_rates order by prod_code");
            Assert.True(rates.Rows.Count == 2, install.Logs());
            Assert.Equal(DBNull.Value, rates.Rows[0]["prod_rate"]);
            Assert.Equal(DBNull.Value, rates.Rows[1]["prod_rate"]);
        }

        /// <summary>Two product rows as HQ posts them (the second new to the outlet).</summary>
        private const string TwoProducts = "{\"Data\":\"[{\\\"prod_code\\\":1,\\\"prod_name\\\":\\\"Paracetamol 500\\\",\\\"prod_rate\\\":12.5},{\\\"prod_code\\\":2,\\\"prod_name\\\":\\\"Cough syrup\\\",\\\"prod_rate\\\":80}]\"}";

        /// <summary>The statements that make header <paramref name="id"/> a Get of the HQ's <paramref name="uri"/> into
        /// <paramref name="table"/>, with the outlet's code and the last timestamp as its arguments.</summary>
        private static string GetHeader(int id, string name, string uri, string table)
        {
            return "delete from hq_outlet_datasync_header where hodh_id=" + id + "; delete from hq_outlet_datasync_url_argument where hodua_hodh_id=" + id + "; " +
                "insert into hq_outlet_datasync_header (hodh_id, hodh_name, hodh_process_order, hodh_uri, hodh_uri_method, hodh_table_name) values (" + id + ", '" + name + "', 1, '" + uri + "', 'Get', '" + table + "'); " +
                "insert into hq_outlet_datasync_url_argument (hodua_hodh_id, hodua_script, hodua_order) values (" + id + ", '$outletcrmcustomercode', 1); " +
                "insert into hq_outlet_datasync_url_argument (hodua_hodh_id, hodua_script, hodua_order) values (" + id + ", '$hodh_last_recived_timestamp_value', 2)";
        }

        /// <summary>
        /// A column excluded for both statements (hq_outlet_data_sync_exclude_column, kind B) keeps the outlet's value on
        /// an update and is left out of an insert.
        /// </summary>
        [Fact]
        public void GetPassLeavesAColumnExcludedForBothStatementsOutOfUpdatesAndInserts()
        {
            install.Execute("if object_id('hq_stock') is null create table hq_stock (prod_code int primary key, prod_name varchar(100), prod_rate decimal(18,2))");
            install.Execute("delete from hq_stock; insert into hq_stock (prod_code, prod_name, prod_rate) values (1, 'Old name', 5.00); " + GetHeader(3, "Stock", "HQStock", "hq_stock") +
                "; delete from hq_outlet_data_sync_exclude_column where hodsec_hodh_id=3; " +
                "insert into hq_outlet_data_sync_exclude_column (hodsec_hodh_id, hodsec_field_name, hodsec_exclude_statement) values (3, 'prod_rate', 'B')");
            HQ("POST", "HQStock/42", TwoProducts);
            BaseSetting bs = Setting("Get");
            long count;

            new HQOutletDataSyncProcess(ref bs, false, out count);

            DataTable stock = install.Query("select prod_code, prod_name, prod_rate from hq_stock order by prod_code");
            Assert.True(stock.Rows.Count == 2, install.Logs());
            Assert.Equal("Paracetamol 500", stock.Rows[0]["prod_name"]);
            Assert.Equal(5m, Convert.ToDecimal(stock.Rows[0]["prod_rate"]));
            Assert.Equal(DBNull.Value, stock.Rows[1]["prod_rate"]);
        }
    }
}
