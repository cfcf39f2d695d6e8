using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Backend.Tests.Tools;
using Calleria.Activation;
using Calleria.Shortcut;
using Calleria.Tools.Common;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Shortcut
{
    public class ShortcutToolsTests
    {
        [Fact]
        public void WhoAccessMeListsTheOtherSessionsAndKillsOne()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (SqlConnection other = new SqlConnection(db.Server.ConnectionString("calleria", "PC-OTHER")))
            {
                // WhoAccessMe names the server without the port (an instance is found by the SQL Browser on
                // Windows): the test's stand-in is named "host,port" in Config.ini.
                string config = Path.Combine(db.InstallPath, "Config.ini");
                File.WriteAllText(config, File.ReadAllText(config).Replace("ServerName=127.0.0.1", "ServerName=127.0.0.1," + db.Server.Port).Replace("SqlPort=" + db.Server.Port, "SqlPort="));
                other.Open();
                using (WhoAccessMe form = new WhoAccessMe())
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_WhoAccessMe");
                    ComboBox hosts = (ComboBox)ToolsDatabase.Field(form, "cb_SystemName");
                    Assert.Contains("PC-OTHER", dgv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["hostname"].Value.ToString().Trim()));
                    Assert.True(dgv.Columns["spid"].Visible);

                    hosts.SelectedItem = "PC-OTHER";
                    Button kill = (Button)ToolsDatabase.Field(form, "but_KillConnection");
                    Assert.True(kill.Enabled);
                    // The kill waits for the CRM sign-in, which the CRM stand-in refuses: the session stays.
                    kill.PerformClick();
                    Assert.Equal(System.Data.ConnectionState.Open, other.State);
                    Assert.Equal(1, Convert.ToInt32(new SqlCommand("select 1", other).ExecuteScalar()));

                    // Behind the sign-in: the statement the button runs for each session of the host, then the reload.
                    string spid = dgv.Rows.Cast<DataGridViewRow>().First(r => r.Cells["hostname"].Value.ToString().Trim() == "PC-OTHER").Cells["spid"].Value.ToString();
                    SQLCMD.executeNonQuery("kill " + spid.Trim(), GlobalVariables.SqlConnectionString, 50);
                    ((Button)ToolsDatabase.Field(form, "but_Refresh")).PerformClick();
                    Assert.DoesNotContain("PC-OTHER", dgv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["hostname"].Value.ToString().Trim()));
                    Assert.ThrowsAny<Exception>(() => new SqlCommand("select 1", other).ExecuteScalar());
                }
            }
        }

        [Fact]
        public void ManualBackupWritesAZipWhoseBackupRestores()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                string folder = Path.Combine(db.InstallPath, "Backup");
                Directory.CreateDirectory(folder);
                Directory.CreateDirectory(Path.Combine(db.InstallPath, "Zip"));
                string repo = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(repo, "Backend.sln"))) { repo = Path.GetDirectoryName(repo.TrimEnd('/')); }
                File.Copy(Path.Combine(repo, "stubs", "SevenZip", "7z.exe"), Path.Combine(db.InstallPath, "Zip", "7z.exe"));
                Process.Start("chmod", "+x \"" + Path.Combine(db.InstallPath, "Zip", "7z.exe") + "\"").WaitForExit();
                string systemId = NewVersionSystemID.get();
                db.Execute("insert into backup_setting (Bs_isServer, bs_system_id, bs_manual_backup_default_location) values (1, '" + systemId + "', '" + folder + "')");
                db.Execute("insert into database_backup_system_registry (dbsr_system_id) values ('" + systemId + "')");
                db.Execute("create table backup_probe (id int); insert into backup_probe values (42)");

                using (TakeManualBackup form = new TakeManualBackup())
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    ((Button)ToolsDatabase.Field(form, "but_BackupSaveToDefaultLocation")).PerformClick();
                    DateTime until = DateTime.Now.AddSeconds(60);
                    while (form.Visible && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                    Assert.False(form.Visible);
                }

                string zip = Directory.GetFiles(folder, "mnu_calleria_*_15.zip").Single();
                Assert.Empty(Directory.GetFiles(folder, "*.bak"));
                Assert.Equal(folder, db.Query("select bs_manual_backup_save_location from backup_setting").Rows[0][0]);
                Assert.Equal(zip, db.Query("select dbsr_backup_file_in_server_location from database_backup_system_registry").Rows[0][0].ToString().Replace('\\', '/'));

                string unzipped = Path.Combine(db.InstallPath, "Unzipped");
                Process.Start(new ProcessStartInfo("7z", "x -y -o\"" + unzipped + "\" \"" + zip + "\"") { UseShellExecute = false, RedirectStandardOutput = true }).WaitForExit();
                string bak = Directory.GetFiles(unzipped, "mnu_calleria_*.bak").Single();
                db.Execute("restore database restored_calleria from disk = '" + bak + "'", "master");
                Assert.Equal(42, Convert.ToInt32(db.Query("select id from backup_probe", "restored_calleria").Rows[0][0]));
            }
        }

        [Fact]
        public void ToolsConfigurationSavesSetupConfigAndRefusesAValueOutOfRange()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                string setup = Path.Combine(db.InstallPath, "SetupConfig.ini");
                using (ToolsConfigurationSetting form = new ToolsConfigurationSetting())
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_Setting");
                    DataGridViewRow interval = dgv.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["keyname"].Value.ToString() == "ServerIISBGinterval");
                    interval.Cells["value"].Value = "5";
                    ((Button)ToolsDatabase.Field(form, "but_Save")).PerformClick();
                    Application.DoEvents();
                    Assert.Contains(closer.Seen, s => s.Contains("Minimum value 10000 to 90000 allowed."));
                    Assert.True(form.Visible);
                }

                // A client's disk-space popup flag needs no CRM sign-in.
                File.WriteAllText(setup, File.ReadAllText(setup).Replace("InstallType=Server", "InstallType=Client"));
                using (ToolsConfigurationSetting form = new ToolsConfigurationSetting())
                {
                    form.Show();
                    DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_Setting");
                    dgv.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["keyname"].Value.ToString() == "DiskFreeSpacePopupStopped").Cells["value"].Value = "1";
                    ((Button)ToolsDatabase.Field(form, "but_Save")).PerformClick();
                    Assert.False(form.Visible);
                }
                Assert.Equal("1", SetupConfigIni.read("DiskFreeSpacePopupStopped", "InstallSettings"));
            }
        }

        [Fact]
        public void JsonFormatterIndentsAndTabulatesAndShowsTheErrorOfBadJson()
        {
            using (JsonFormatterGUI form = new JsonFormatterGUI())
            {
                form.Show();
                RichTextBox input = (RichTextBox)ToolsDatabase.Field(form, "rtb_JsonData");
                RichTextBox output = (RichTextBox)ToolsDatabase.Field(form, "rtb_JsonFormatter");
                Button view = (Button)ToolsDatabase.Field(form, "but_View");
                input.Text = "[{\"code\":7,\"name\":\"Tea\"}]";
                view.PerformClick();
                Assert.Equal("[\n  {\n    \"code\": 7,\n    \"name\": \"Tea\"\n  }\n]", output.Text.Replace("\r\n", "\n"));
                TabControl tabs = (TabControl)ToolsDatabase.Field(form, "tabctl_dgv");
                Assert.Equal("Parent", tabs.TabPages[0].Text);

                input.Text = "{\"code\":";
                view.PerformClick();
                Assert.Contains("Unexpected end", output.Text);
            }
        }

        [Fact]
        public void MultiCompanyConfigurationSavesTheChangedCheckbox()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into vstplconfig (id, name, caption, value, type, menuid) values (1, 'multicompany', 'Multi company', '0', 'checkbox', 3), (2, 'branchcode', 'Branch code', 'B1', 'text', 3)");
                using (MultiCompanyConfiguration form = new MultiCompanyConfiguration())
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_Config");
                    Assert.Equal(1, dgv.Rows.Count);
                    Button save = (Button)ToolsDatabase.Field(form, "but_Save");
                    save.PerformClick();
                    dgv.Rows[0].Cells["value"].Value = true;
                    save.PerformClick();
                    Assert.Equal(2, closer.Seen.Count);
                    Assert.Contains("You have not any changes now.", closer.Seen[0]);
                    Assert.Contains("Configuration Saved.", closer.Seen[1]);
                }
                Assert.Equal("1", db.Query("select value from vstplconfig where id = 1").Rows[0][0]);
            }
        }
    }
}
