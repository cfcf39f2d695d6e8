using System;
using System.Net;
using Backend.Tests.Services;
using Calleria.HQOutletDataSyncService;
using Xunit;

namespace Backend.Tests.SqlServer
{
    /// <summary>
    /// The HQ-outlet sync's Post pass (020) finds changed rows by their timestamp (rowversion) column, which the server
    /// stamps on insert and on update: a row written without a value and a row changed after a pass are both sent.
    /// </summary>
    [Collection("Services install")]
    public class RowversionSyncTests
    {
        private readonly ServicesInstall install;

        public RowversionSyncTests(ServicesInstall install)
        {
            this.install = install;
        }

        [Fact]
        public void PostPassSendsRowsTheServerStampedOnInsertAndUpdate()
        {
            install.Execute("if object_id('outlet_stock') is null create table outlet_stock (item_code int primary key, qty int, ts timestamp)");
            install.Execute("delete from outlet_stock; delete from hq_outlet_datasync_header where hodh_id=3; delete from hq_outlet_datasync_url_argument where hodua_hodh_id=3; " +
                "insert into outlet_stock (item_code, qty) values (1, 1234); " +
                "insert into hq_outlet_datasync_header (hodh_id, hodh_name, hodh_process_order, hodh_uri, hodh_uri_method, hodh_table_name, hodh_last_recived_timestamp_value) values (3, 'Stock', 1, 'OutletStock', 'Post', 'outlet_stock', 0); " +
                "insert into hq_outlet_datasync_url_argument (hodua_hodh_id, hodua_script, hodua_order) values (3, '$outletcrmcustomercode', 1)");
            BaseSetting bs = new BaseSetting();
            bs.HQServer_CRMCustomerId = 900;
            bs.RegistrationMaster_CRMCustomerId = 42;
            bs.CompanyMaster_CompanyId = 1;
            bs.hods_base_url = install.Url(install.HQPort);
            bs.hods_datasync_max_records_count = 1000;
            bs.hodh_uri_method = "Post";
            long count;

            new HQOutletDataSyncProcess(ref bs, false, out count);
            install.Execute("update outlet_stock set qty = 4321 where item_code = 1");
            new HQOutletDataSyncProcess(ref bs, false, out count);

            string atHQ;
            using (WebClient client = new WebClient())
            {
                atHQ = client.DownloadString(install.Url(install.HQPort) + "/HQSService.svc/OutletStock/42/0");
            }
            Assert.Contains("1234", atHQ);
            Assert.Contains("4321", atHQ);
        }
    }
}
