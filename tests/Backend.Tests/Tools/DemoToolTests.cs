using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.DemoTool;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Tools
{
    // The tools' forms and GlobalVariables are process-wide: these tests run one after another.
    [Collection("Tools forms")]
    public class DemoToolTests
    {
        [Fact]
        public void SwitchWritesTheChosenVerticalDatabaseToConfigIni()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into vertical_master (vm_id, vm_name) values (5, 'Pharma')");
                db.Execute("insert into edition_master (em_id, em_name) values (2, 'Standard')");
                db.Execute("insert into registration_master (rm_customerid, rm_version, rm_vertical_id, rm_edition) values (1042, '3001', 5, 2)");
                db.Execute("create database vstpldtv5", "master");
                db.Execute("create table vertical_master (vm_id int, vm_name varchar(200)); create table edition_master (em_id int, em_name varchar(200)); create table registration_master (rm_version varchar(50), rm_vertical_id int, rm_edition int)", "vstpldtv5");
                db.Execute("insert into vertical_master values (5, 'Pharma'); insert into edition_master values (2, 'Standard'); insert into registration_master values ('3001', 5, 2)", "vstpldtv5");

                using (VerticalSwitch form = new VerticalSwitch())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    // The tool's own SQL Server (a fixed local instance) is the stand-in here; the demo-tool
                    // licence approval (VerticalSwitch_Shown) is passed over: the test starts behind it.
                    ToolsDatabase.SetField(form, "sqlCSB", new SqlConnectionStringBuilder(db.Server.ConnectionString("master")));
                    form.Show();
                    ToolsDatabase.Call(form, "LoadVerticalDatabase");
                    DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_Vetical");
                    Assert.Equal(2, dgv.Rows.Count);
                    DataGridViewRow row = dgv.Rows[1];
                    Assert.Equal("vstpldtv5", row.Cells["Database Name"].Value);
                    Assert.Equal(false, row.Cells["Currently Accessed"].Value);

                    dgv.CurrentCell = row.Cells["Switch"];
                    ToolsDatabase.Call(form, "dgv_Vetical_CellClick", dgv, new DataGridViewCellEventArgs(row.Cells["Switch"].ColumnIndex, row.Index));

                    Assert.Equal("vstpldtv5", ConfigIni.ConfigIniFileKeyValue(GlobalVariables.installpath, "SqlDatabaseName"));
                    Assert.Equal(true, dgv.Rows[1].Cells["Currently Accessed"].Value);
                }
            }
        }

        [Fact]
        public void RestoreDemoBackupRestoresItAsTheStagingDatabase()
        {
            // The tool's fixed instance (localhost\garbevan) is found through the stand-in's SQL Browser.
            using (ToolsDatabase db = new ToolsDatabase(true, 1434))
            {
                // A demo database backup: version and install type pass, its licence data is not there.
                db.Execute("insert into registration_master (rm_customerid, rm_version, rm_installtype, rm_vertical_id) values (1042, '3001', 'SERVER', 5)");
                db.Execute("insert into company_master (cmp_id, cmp_name) values (1, 'Demo Pharma')");
                string backup = Path.Combine(db.InstallPath, "demo.bak");
                db.Execute("backup database calleria to disk = N'" + backup + "'", "master");

                // The DataSync service (IxreVia) the restore restarts, run as mono-service runs it.
                string testBin = AppDomain.CurrentDomain.BaseDirectory;
                string lockFile = Path.Combine(db.InstallPath, "IxreVia.lock");
                Process.Start(new ProcessStartInfo("mono-service", "-l:\"" + lockFile + "\" -d:\"" + testBin + "\" IxreVia.exe") { UseShellExecute = false }).WaitForExit();
                try
                {
                    using (VerticalSwitch form = new VerticalSwitch())
                    using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(form))
                    {
                        // Behind the demo-tool licence approval, as above.
                        ToolsDatabase.SetField(form, "sqlCSB", new SqlConnectionStringBuilder(db.Server.ConnectionString("master")));
                        form.Show();
                        closer.OpenFileName = backup;

                        ToolsDatabase.Call(form, "butRestoreDatabase_Click", null, null);

                        // The rename to the vertical's name needs the backup's licence data (rm_data).
                        Assert.Contains(closer.Seen, m => m.Contains("License information not available for restore database"));
                    }
                    Assert.Equal("Demo Pharma", db.Query("select cmp_name from company_master", "vstdemotooldb").Rows[0][0]);
                }
                finally
                {
                    // The service as restarted (its new process id is in the lock file once it runs).
                    for (int i = 0; i < 50 && !File.Exists(lockFile); i++)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                    Process.GetProcessById(int.Parse(File.ReadAllText(lockFile).Trim())).Kill();
                }
            }
        }
    }
}
