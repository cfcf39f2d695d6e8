using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Backend.Tests.ObsaRen;
using Backend.Tests.Tools;
using Calleria.Shortcut;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Shortcut
{
    /// <summary>The Shortcut's windows fed by the suite's own web service (ServerIIS).</summary>
    [Collection("ServerIIS site")]
    public class ShortcutServerIISTests
    {
        private readonly ServerIISSite site;

        public ShortcutServerIISTests(ServerIISSite site)
        {
            this.site = site;
        }

        [Fact]
        public void DatabaseAndSystemInformationShowsWhatTheServerReports()
        {
            // The Shortcut's install folder: the site's SQL Server and ServerIIS port.
            string install = Path.Combine(Path.GetTempPath(), "shortcut-iis-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(install);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.WriteAllText(Path.Combine(install, "Config.ini"), File.ReadAllText(Path.Combine(bin, "Config.ini"))
                .Replace("SqlPort=1433", "SqlPort=" + new SqlConnectionStringBuilder(site.ConnectionString).DataSource.Split(',')[1]));
            File.Copy(Path.Combine(bin, "SetupConfig.ini"), Path.Combine(install, "SetupConfig.ini"));
            GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
            GlobalVariables.SubApplicationInstallationPath = install;
            GlobalVariables.ConnectionString = "";
            GlobalVariables.ReadINI();
            // the window shows what the site's background collector has published: wait for its first pass
            for (int i = 0; i < 40 && global::ObsaRen.ServerIISDataContract.json_To_objServerInformation(new global::ObsaRen.ServerIISRequest().ServerInformationDetail()).Version == 0; i++)
            {
                System.Threading.Thread.Sleep(1000);
            }
            try
            {
                using (Shartcut launcher = new Shartcut())
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(launcher))
                {
                    launcher.Show();
                    launcher.Controls[0].Controls.Cast<Button>().Single(b => b.Text == "Database and System Information").PerformClick();
                    Assert.Empty(closer.Seen);
                    using (DatabaseAndSystemInformation form = Application.OpenForms.OfType<DatabaseAndSystemInformation>().Single())
                    {
                        DataGridViewRow[] rows = ((DataGridView)ToolsDatabase.Field(form, "dgv_SystemInfo")).Rows.Cast<DataGridViewRow>().ToArray();
                        Assert.Equal("SQL Server Version", rows[0].HeaderCell.Value);
                        global::ObsaRen.objServerInformation reported = global::ObsaRen.ServerIISDataContract.json_To_objServerInformation(new global::ObsaRen.ServerIISRequest().ServerInformationDetail());
                        Assert.Equal(reported.Version.ToString(), rows[0].Cells["value"].Value.ToString());
                        Assert.Equal(site.InstallPath, rows[2].Cells["value"].Value.ToString());
                        Assert.StartsWith("SQL service started date ", rows.Last().Cells["value"].Value.ToString());
                    }
                }
            }
            finally
            {
                GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.None;
                GlobalVariables.SubApplicationInstallationPath = "";
                GlobalVariables.ReadINI();
                Directory.Delete(install, true);
            }
        }
    }
}
