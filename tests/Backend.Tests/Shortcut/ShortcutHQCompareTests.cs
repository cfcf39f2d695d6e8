using System.Data;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Backend.Tests.Services;
using Backend.Tests.Tools;
using Calleria.Shortcut;
using Xunit;

namespace Backend.Tests.Shortcut
{
    public class ShortcutHQCompareTests
    {
        [Fact]
        public void HQvsOSDataCompareShowsTheHQAndOutletCountsOfEachSyncTable()
        {
            using (ServicesInstall install = new ServicesInstall())
            {
                install.Execute("insert into hq_outlet_datasync_setting (hods_id, hods_crm_customer_id, hods_base_url, hods_active) values (1, 500, '" + install.Url(install.HQPort) + "', 1)");
                install.Execute("insert into registration_master (rm_customerid, rm_version) values (77, '3002.25')");
                install.Execute("insert into company_master (cmp_id, cmp_name) values (1, 'Outlet one')");
                install.Execute("create table outlet_items (id int); insert into outlet_items values (1), (2), (3)");
                install.Execute("insert into hq_outlet_datasync_header (hodh_id, hodh_name, hodh_uri, hodh_uri_method, hodh_table_name, hodh_last_recived_timestamp_value) values (1, 'Items', 'items', 'GET', 'outlet_items', 2)");
                // The HQ holds two item rows of this outlet (posted by it).
                using (WebClient web = new WebClient())
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/json";
                    web.UploadString(install.Url(install.HQPort) + "/HQSService.svc/items/77", "{\"Data\":\"[{\\\"id\\\":1},{\\\"id\\\":2}]\"}");
                }

                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                using (HQvsOSDataCompareSummary form = new HQvsOSDataCompareSummary())
                {
                    form.Show();
                    Application.DoEvents();
                    Assert.Empty(closer.Seen);
                    DataRow items = ((DataTable)((DataGridView)ToolsDatabase.Field(form, "dgv_HQvsOS")).DataSource).Rows.Cast<DataRow>().Single();
                    Assert.Equal("items", items["Caption"]);
                    Assert.Equal("2", items["HQ Count"].ToString());
                    Assert.Equal(3, items["Outlet Count"]);
                    Assert.Equal("2", items["HQ Value"].ToString());
                    Assert.Equal("2", items["Outlet Value"]);
                }
            }
        }
    }
}
