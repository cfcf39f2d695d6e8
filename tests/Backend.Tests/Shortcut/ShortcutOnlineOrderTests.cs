using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Backend.Tests.ObsaRen;
using Backend.Tests.Tools;
using Calleria.Shortcut;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Shortcut
{
    /// <summary>The online-order dashboard, fed by the ServerIIS site's background collector (/OOS, /OODB).</summary>
    [Collection("ServerIIS site")]
    public class ShortcutOnlineOrderTests
    {
        private readonly ServerIISSite site;

        public ShortcutOnlineOrderTests(ServerIISSite site)
        {
            this.site = site;
        }

        [Fact]
        public void DashboardCountsTheOrdersOfAChannelAndItsDoubleClickShowsThem()
        {
            site.Execute("insert into api_3Party_setting (a3s_id, a3s_name, a3s_active) values (6, 'Market API', 1)");
            site.Execute("insert into customer_master (cus_code, cus_name) values (601, 'Asha Stores')");
            site.Execute("insert into salesorder_header (soh_seqno, soh_companyid, soh_tranyear, soh_billmode, soh_billdate, soh_billno, soh_customercode, soh_webapiid, soh_weborderno) values " +
                "(601, 1, '2024', 0, getdate(), 1, 601, 6, 'M-601'), (602, 1, '2024', 0, getdate(), 2, 601, 6, 'M-602')");
            site.Execute("insert into salesorder_adjdtl (soa_orderseqno, soa_ordertranyear, soa_ordercmpid, soa_billseqno, soa_billcmpid, soa_billtranyear) values (601, '2024', 1, 9, 1, '2024')");
            // until the site's collector has published a pass with the channel
            for (int i = 0; i < 40 && !new global::ObsaRen.ServerIISRequest().OnlineOrderDashboardData().Contains("\\\"apiid\\\":6"); i++)
            {
                Thread.Sleep(1000);
            }

            // The Shortcut's install folder: the site's SQL Server (the report runs on it).
            string install = Path.Combine(Path.GetTempPath(), "shortcut-oodb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(install);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.WriteAllText(Path.Combine(install, "Config.ini"), File.ReadAllText(Path.Combine(bin, "Config.ini"))
                .Replace("SqlPort=1433", "SqlPort=" + new SqlConnectionStringBuilder(site.ConnectionString).DataSource.Split(',')[1]));
            File.Copy(Path.Combine(bin, "SetupConfig.ini"), Path.Combine(install, "SetupConfig.ini"));
            GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
            GlobalVariables.SubApplicationInstallationPath = install;
            GlobalVariables.ConnectionString = "";
            GlobalVariables.ReadINI();
            using (Shartcut launcher = new Shartcut())
            {
                launcher.Show();
                launcher.Controls[0].Controls.Cast<Button>().Single(b => b.Text == "Online Order Dashboard").PerformClick();
                OnlineOrderDashboard dashboard = (OnlineOrderDashboard)ToolsDatabase.Field(launcher, "oodd");
                try
                {
                    DataGridView channel = ((List<DataGridView>)ToolsDatabase.Field(dashboard, "lstDGV")).Single(g => (string)g.Tag == "6");
                    DataGridViewRow today = channel.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["scriptid"].Value == "1");
                    Assert.Equal("Today Order Status For Billed/Recived", today.HeaderCell.Value);
                    Assert.Equal("1/2", today.Cells["datacount"].Value);
                    // on screen: the count's cell lies inside its channel's grid
                    System.Drawing.Rectangle count = channel.GetCellDisplayRectangle(today.Cells["datacount"].ColumnIndex, today.Index, false);
                    Assert.True(count.Width > 0 && count.Right <= channel.Width, count + " in a grid " + channel.Width + " wide");

                    // The double-click runs the row's report for the channel in a detail window.
                    string[] orders = null;
                    System.Windows.Forms.Timer reader = new System.Windows.Forms.Timer() { Interval = 200 };
                    reader.Tick += (s, e) =>
                    {
                        OnlineOrderDashboardDetailReport report = Application.OpenForms.OfType<OnlineOrderDashboardDetailReport>().FirstOrDefault();
                        if (report != null)
                        {
                            reader.Stop();
                            orders = ((DataTable)((DataGridView)ToolsDatabase.Field(report, "dgv_DetailReport")).DataSource).Rows.Cast<DataRow>()
                                .Select(r => r["Online Order Number"] + " " + r["Customer Name"]).OrderBy(o => o).ToArray();
                            report.Close();
                        }
                    };
                    reader.Start();
                    channel.CurrentCell = today.Cells["datacount"];
                    ToolsDatabase.Call(dashboard, "dataGridView_CellDoubleClick", channel, new DataGridViewCellEventArgs(0, today.Index));
                    reader.Dispose();
                    Assert.Equal("", ((TextBox)ToolsDatabase.Field(dashboard, "txt_Log")).Text);
                    Assert.Equal(new[] { "M-601 Asha Stores", "M-602 Asha Stores" }, orders);
                }
                finally
                {
                    dashboard.Dispose();
                    GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.None;
                    GlobalVariables.SubApplicationInstallationPath = "";
                    GlobalVariables.ReadINI();
                    Directory.Delete(install, true);
                }
            }
        }

        [Fact]
        public void DetailReportSearchFiltersANumberColumn()
        {
            DataTable orders = new DataTable();
            orders.Columns.Add("Bill No", typeof(int));
            orders.Columns.Add("Customer Name", typeof(string));
            orders.Rows.Add(601, "Asha Stores");
            orders.Rows.Add(702, "Asha Stores");
            using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
            using (OnlineOrderDashboardDetailReport report = new OnlineOrderDashboardDetailReport(orders))
            {
                report.Show();
                ((TextBox)ToolsDatabase.Field(report, "txt_Search")).Text = "60";
                Application.DoEvents();
                Assert.Empty(closer.Seen);
                Assert.Equal(new[] { 601 }, orders.DefaultView.Cast<DataRowView>().Select(r => (int)r["Bill No"]));
            }
        }
    }
}
