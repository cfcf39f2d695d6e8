using System;
using Backend.Tests.SqlServer;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Backend.Tests.Tools;
using Calleria.Activation;
using Calleria.Shortcut;
using Calleria.Tools.Common;
using Calleria.Tools.Config.UI;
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
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                using (WhoAccessMe form = new WhoAccessMe())
                {
                    Assert.Empty(closer.Seen);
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
                ToolsDatabase.CopyProgramFile(db.InstallPath, "013_Calleria/src/Calleria/Shortcut", "Zip/7z.exe");
                string systemId = NewVersionSystemID.get();
                db.Execute("insert into backup_setting (Bs_isServer, bs_system_id, bs_manual_backup_default_location) values (1, '" + systemId + "', '" + folder + "')");
                db.Execute("insert into database_backup_system_registry (dbsr_system_id) values ('" + systemId + "')");
                db.Execute("create table backup_probe (id int); insert into backup_probe values (42)");

                using (ToolsDatabase.Opener opener = new ToolsDatabase.Opener())
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                using (TakeManualBackup form = new TakeManualBackup())
                {
                    form.Show();
                    ((Button)ToolsDatabase.Field(form, "but_BackupSaveToDefaultLocation")).PerformClick();
                    DateTime until = DateTime.Now.AddSeconds(60);
                    while (form.Visible && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                    Assert.False(form.Visible);
                    // The saved backup's folder is opened, with no error after it.
                    Assert.Equal(new[] { folder }, opener.Opened());
                    Assert.Empty(closer.Seen);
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
                // The first window the launcher opens in its process: nothing has read the settings yet.
                GlobalVariables.installpath = "";
                using (Shartcut launcher = new Shartcut())
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(launcher))
                {
                    launcher.Show();
                    ShortcutLauncherTests.Entry(launcher, "Tools Configuration Setting").PerformClick();
                    using (ToolsConfigurationSetting form = Application.OpenForms.OfType<ToolsConfigurationSetting>().Single())
                    {
                        DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_Setting");
                        Assert.Equal("Server", Setting(dgv, "InstallType").Value);
                        Setting(dgv, "ServerIISBGinterval").Value = "5";
                        ((Button)ToolsDatabase.Field(form, "but_Save")).PerformClick();
                        Application.DoEvents();
                        Assert.Contains(closer.Seen, s => s.Contains("Minimum value 10000 to 90000 allowed."));
                        Assert.True(form.Visible);

                        // Nothing changed (the checkboxes untouched): saved without the CRM sign-in of protected rows.
                        Setting(dgv, "ServerIISBGinterval").Value = "10000";
                        ((Button)ToolsDatabase.Field(form, "but_Save")).PerformClick();
                        Assert.False(form.Visible);
                        Assert.DoesNotContain(closer.Seen, s => s.StartsWith("CRM Login"));
                    }
                }

                // A client's disk-space popup flag needs no CRM sign-in; ticked as a user does, it is ticked when the window opens again.
                File.WriteAllText(setup, File.ReadAllText(setup).Replace("InstallType=Server", "InstallType=Client"));
                using (ToolsConfigurationSetting form = new ToolsConfigurationSetting())
                {
                    form.Show();
                    DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_Setting");
                    DataGridViewCell popup = Setting(dgv, "DiskFreeSpacePopupStopped");
                    dgv.CurrentCell = popup;
                    ToolsDatabase.Call(popup, "OnContentClick", new DataGridViewCellEventArgs(popup.ColumnIndex, popup.RowIndex));
                    dgv.EndEdit();
                    ((Button)ToolsDatabase.Field(form, "but_Save")).PerformClick();
                    Assert.False(form.Visible);
                }
                Assert.Equal("1", SetupConfigIni.read("DiskFreeSpacePopupStopped", "InstallSettings"));
                using (ToolsConfigurationSetting form = new ToolsConfigurationSetting())
                {
                    Assert.Equal(true, Setting((DataGridView)ToolsDatabase.Field(form, "dgv_Setting"), "DiskFreeSpacePopupStopped").Value);
                }
            }
        }

        private static DataGridViewCell Setting(DataGridView dgv, string key)
        {
            return dgv.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["keyname"].Value.ToString() == key).Cells["value"];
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

                // a second View shows only the new JSON
                input.Text = "[{\"code\":8,\"name\":\"Milk\"}]";
                view.PerformClick();
                Assert.Equal(new[] { "Parent" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                System.Data.DataTable parent = (System.Data.DataTable)((DataGridView)tabs.TabPages[0].Controls[0]).DataSource;
                Assert.Equal("Milk", parent.Rows[0]["name"].ToString());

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
                    Assert.Equal("1", db.Query("select value from vstplconfig where id = 1").Rows[0][0]);

                    // ticked back after that save: a change again
                    dgv.Rows[0].Cells["value"].Value = false;
                    save.PerformClick();
                    Assert.Contains("Configuration Saved.", closer.Seen.Last());
                }
                Assert.Equal("0", db.Query("select value from vstplconfig where id = 1").Rows[0][0]);
            }
        }

            [Fact]
        public void HierarchicalLovSavesTheOrderAndRefusesADuplicateOrder()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into Hierarchal_LOV_Setting_Head (hlsh_lovid, hlsh_caption, hlsh_status) values (1, 'Product', 0)");
                db.Execute("insert into Hierarchal_LOV_Setting_Detail (hlsd_hlsh_id, hlsd_caption, hlsd_fieldname, hlsd_order, hlsd_status, hlsd_fielddatatype) values " +
                    "(1, 'Category', 'cat_name', 1, 1, 'varchar'), (1, 'Brand', 'brand_name', 2, 1, 'varchar')");
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                using (SettingScreen form = new SettingScreen(SettingScreen.screenSettingFor.HierarchalLOVSetting, true))
                {
                    form.Show();
                    DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_Setting");
                    Assert.Equal(new[] { "Category", "Brand" }, dgv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value.ToString()));
                    Button save = (Button)ToolsDatabase.Field(form, "but_Save");
                    // Edited as a user does: a row's edit is committed when another row becomes current.
                    dgv.CurrentCell = dgv.Rows[1].Cells["Order"];
                    dgv.Rows[1].Cells["Order"].Value = 1;
                    dgv.CurrentCell = dgv.Rows[0].Cells["Order"];
                    save.PerformClick();
                    Assert.Contains("Duplicate Order Number Not Allowed", closer.Seen.Last());

                    dgv.Rows[0].Cells["Order"].Value = 2;
                    dgv.CurrentCell = dgv.Rows[1].Cells["Order"];
                    ((CheckBox)ToolsDatabase.Field(form, "chb_Status")).Checked = true;
                    save.PerformClick();
                    Assert.Contains("Setting updated.", closer.Seen.Last());
                }
                Assert.Equal(new[] { "Brand", "Category" }, db.Query("select hlsd_caption from Hierarchal_LOV_Setting_Detail order by hlsd_order").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()));
                Assert.Equal(true, db.Query("select hlsh_status from Hierarchal_LOV_Setting_Head").Rows[0][0]);
            }
        }
        [Fact]
        public void HierarchicalLovOpensWithNoSettingHead()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
            using (SettingScreen form = new SettingScreen(SettingScreen.screenSettingFor.HierarchalLOVSetting, true))
            {
                form.Show();
                Assert.Empty(closer.Seen);
                Assert.Equal(0, ((DataGridView)ToolsDatabase.Field(form, "dgv_Setting")).Rows.Count);
            }
        }

            [Fact]
        public void HQOutletDatasyncListCountsLocalRowsResetsATimestampAndSyncStopsAtTheLicence()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into company_master (cmp_id, cmp_name, cmp_outlet_registered_id) values (1, 'Outlet one', 77), (2, 'Outlet two', 0)");
                db.Execute("insert into hq_outlet_datasync_header (hodh_id, hodh_name, hodh_process_order, hodh_uri, hodh_uri_method, hodh_table_name, hodh_last_recived_timestamp_value) values " +
                    "(1, 'Companies', 1, 'company', 'GET', 'company_master', 900)");
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                using (HQOutletDatasyncList form = new HQOutletDatasyncList())
                {
                    form.Show();
                    DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_DatasyncList");
                    DateTime until = DateTime.Now.AddSeconds(30);
                    while (!dgv.Enabled && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                    Assert.Equal("2", dgv.Rows[0].Cells["Record_Count_In_Local"].Value.ToString());

                    ToolsDatabase.Call(form, "dgv_DatasyncList_CellClick", dgv, new DataGridViewCellEventArgs(dgv.Columns["ResetTimestampValue"].Index, 0));
                    Assert.Equal(0L, Convert.ToInt64(db.Query("select hodh_last_recived_timestamp_value from hq_outlet_datasync_header").Rows[0][0]));

                    // No local HQ setting: the sync asks the CRM licence server first, which refuses.
                    ToolsDatabase.Call(form, "dgv_DatasyncList_CellClick", dgv, new DataGridViewCellEventArgs(dgv.Columns["DataSyncManual"].Index, 0));
                    Assert.Contains("in CRM server.", ((RichTextBox)ToolsDatabase.Field(form, "rtb_Log")).Text);
                }
            }
        }
            [Fact]
        public void WeighingScaleSettingAsksForAPortAndRefusesTheDummyPort()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
            using (SettingScreen form = new SettingScreen(SettingScreen.screenSettingFor.WeighingScale, true))
            {
                form.Show();
                DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_WeighingScaleSetting");
                Button save = (Button)ToolsDatabase.Field(form, "but_Save");
                save.PerformClick();
                Assert.Contains("Please select the Port Name", closer.Seen.Last());

                // COM0 is the dummy the list offers when the machine has no serial port.
                dgv.Rows[0].Cells["value"].Value = "COM0";
                save.PerformClick();
                Assert.Contains("Port Name COM0 is dummy port. It will not supported.", closer.Seen.Last());
                Assert.False(File.Exists(Path.Combine(db.InstallPath, "DeviceSetting", "WeighingScale.ini")));
            }
        }

        [Fact]
        public void GiltDownloadOfAFileTheCrmHostRefusesEndsInTheDownloadFailedMessage()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                // The language tools come from the CRM host's download folder (/gilt/): the CRM stand-in refuses the file.
                int port = StandInServer.FreePort();
                string setup = Path.Combine(db.InstallPath, "SetupConfig.ini");
                File.WriteAllText(setup, File.ReadAllText(setup).Replace("CrmUrl=127.0.0.1:8290", "CrmUrl=127.0.0.1:" + port));
                Process crm = StandInServer.Start("dotnet", "\"" + StandInServer.BuildStub("CRMServer", "tools-tests", "CRMServerStandIn.dll") + "\" --port " + port, "listening");
                try
                {
                    using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                    using (GILTDownloads form = new GILTDownloads())
                    {
                        form.Show();
                        DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_GILTDownloads");
                        ToolsDatabase.Call(form, "dgv_GILTDownloads_CellDoubleClick", dgv, new DataGridViewCellEventArgs(0, 0));
                        DateTime until = DateTime.Now.AddSeconds(30);
                        while (closer.Seen.Count == 0 && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                        Assert.Contains("Download file size is zero. In relevant URL or File size zero found.", closer.Seen.Single());
                        Assert.True(dgv.Enabled);
                        Assert.True(form.Visible);
                    }
                }
                finally
                {
                    crm.Kill();
                    crm.WaitForExit(5000);
                }
            }
        }

        [Fact]
        public void GiltDownloadThatBreaksOffPartWayIsNotRun()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (ToolsDatabase.Opener opener = new ToolsDatabase.Opener())
            {
                TcpListener host = HostThatBreaksOff();
                string setup = Path.Combine(db.InstallPath, "SetupConfig.ini");
                File.WriteAllText(setup, File.ReadAllText(setup).Replace("CrmUrl=127.0.0.1:8290", "CrmUrl=127.0.0.1:" + ((IPEndPoint)host.LocalEndpoint).Port));
                try
                {
                    using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                    using (GILTDownloads form = new GILTDownloads())
                    {
                        form.Show();
                        DataGridView dgv = (DataGridView)ToolsDatabase.Field(form, "dgv_GILTDownloads");
                        ToolsDatabase.Call(form, "dgv_GILTDownloads_CellDoubleClick", dgv, new DataGridViewCellEventArgs(0, 0));
                        DateTime until = DateTime.Now.AddSeconds(30);
                        while (closer.Seen.Count == 0 && form.Visible && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                        Assert.Contains("Download file size is zero. In relevant URL or File size zero found.", closer.Seen.Single());
                        Assert.True(form.Visible);
                    }
                    Assert.Empty(opener.Opened());
                }
                finally
                {
                    host.Stop();
                }
            }
        }

        [Fact]
        public void DownloadProcessWindowDropsADownloadThatBreaksOffPartWay()
        {
            TcpListener host = HostThatBreaksOff();
            string save = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".exe");
            try
            {
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                using (DownloadProcessWindow form = new DownloadProcessWindow("http://127.0.0.1:" + ((IPEndPoint)host.LocalEndpoint).Port + "/gilt/GILTTamil.exe", "GILTTamil.exe", save))
                {
                    form.Show();
                    DateTime until = DateTime.Now.AddSeconds(30);
                    while (form.Visible && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                    Assert.Contains("Download file size is zero. In relevant URL or File size zero found.", closer.Seen.Single());
                }
                Assert.False(File.Exists(save));
            }
            finally
            {
                host.Stop();
                File.Delete(save);
            }
        }

        /// <summary>
        /// A download host that announces a chunk of 100000 bytes, sends a few and closes: the download ends in an error and
        /// the partial file stays behind (chunked, since Mono's WebClient reports a body cut short of its Content-Length as complete).
        /// </summary>
        internal static TcpListener HostThatBreaksOff()
        {
            TcpListener host = new TcpListener(IPAddress.Loopback, 0);
            host.Start();
            host.AcceptTcpClientAsync().ContinueWith(t =>
            {
                using (TcpClient c = t.Result)
                using (StreamReader r = new StreamReader(c.GetStream()))
                {
                    while (!string.IsNullOrEmpty(r.ReadLine())) { }
                    byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n186a0\r\nMZ partial");
                    c.GetStream().Write(reply, 0, reply.Length);
                }
            });
            return host;
        }

        [Fact]
        public void DownloadFileOfAFileTheHostRefusesShowsTheErrorAndSavesNothing()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                int port = StandInServer.FreePort();
                Process crm = StandInServer.Start("dotnet", "\"" + StandInServer.BuildStub("CRMServer", "tools-tests", "CRMServerStandIn.dll") + "\" --port " + port, "listening");
                string temp = Environment.GetEnvironmentVariable("TEMP");
                string save = Path.Combine(db.InstallPath, "Save");
                Directory.CreateDirectory(save);
                try
                {
                    Environment.SetEnvironmentVariable("TEMP", Path.Combine(db.InstallPath, "Temp"));
                    using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                    using (Form form = (Form)Activator.CreateInstance(typeof(Shartcut).Assembly.GetType("Calleria.Shortcut.DownloadFile"), "http://127.0.0.1:" + port + "/gilt/", "GILTHindi.exe", "GILTHindi.exe", save, false, "", save, "Select the file", "exe", new[] { "Select file (GILTHindi.exe)|GILTHindi.exe" }, false, false))
                    {
                        form.Show();
                        ((Button)ToolsDatabase.Field(form, "but_Download")).PerformClick();
                        DateTime until = DateTime.Now.AddSeconds(30);
                        while (closer.Seen.Count == 0 && form.Visible && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                        Assert.Contains("The remote server returned an error", closer.Seen.Single());
                        Assert.True(form.Visible);
                        Assert.True(((Button)ToolsDatabase.Field(form, "but_Download")).Enabled);
                    }
                    Assert.False(File.Exists(Path.Combine(save, "GILTHindi.exe")));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("TEMP", temp);
                    crm.Kill();
                    crm.WaitForExit(5000);
                }
            }
        }
    }
}
