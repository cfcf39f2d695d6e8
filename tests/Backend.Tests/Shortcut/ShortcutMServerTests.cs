using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Backend.Tests.Services;
using Backend.Tests.Tools;
using Calleria.Activation;
using Calleria.Shortcut;
using Calleria.Tools.Common;
using GarreDor.Utilities;
using Xunit;

namespace Backend.Tests.Shortcut
{
    public class ShortcutMServerTests
    {
        [Fact]
        public void MServerInstallReadsTheRemoteServerAndStopsWhereItHasNoRegistration()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                ToolsDatabase.CopyProgramFile(db.InstallPath, "013_Calleria/src/Calleria/Shortcut", "Bin/Calleria.ProcessWindow.exe");
                // The remote server (the stand-in) has its version but no licence registration.
                db.Execute("insert into registration_master (rm_customerid, rm_version) values (77, '3002.25')");
                // As the launcher opens it after the CRM sign-in (the CRM stand-in refuses every sign-in).
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                using (MServerSetting form = new MServerSetting(12, "", false))
                {
                    form.Show();
                    DataGridView setting = (DataGridView)ToolsDatabase.Field(form, "dgv_mServerSetting");
                    DataGridView detail = (DataGridView)ToolsDatabase.Field(form, "dgv_mServerDetail");
                    Action<string, string> set = (row, value) => setting.Rows[(int)ToolsDatabase.Field(form, row)].Cells["value"].Value = value;
                    set("RowIdx_ClientSystemIdentificationName", "Counter 2");
                    set("RowIdx_ServerLocationName", "Branch");
                    set("RowIdx_ServerName", "127.0.0.1");
                    set("RowIdx_Port", db.Server.Port.ToString());
                    set("RowIdx_Password", "sa");
                    Button install = (Button)ToolsDatabase.Field(form, "but_Install");
                    install.PerformClick();
                    Assert.Contains("Server location name minimum 10 character mandatory.", closer.Seen.Single());

                    set("RowIdx_ServerLocationName", "Branch Chennai");
                    install.PerformClick();
                    // The remote server's version is read; its missing registration stops the install before the CRM.
                    Assert.Equal("3002.25", detail.Rows[(int)ToolsDatabase.Field(form, "RowIdx_Version")].Cells["value"].Value);
                    Assert.Equal("2019", detail.Rows[(int)ToolsDatabase.Field(form, "RowIdx_SQLVersion")].Cells["value"].Value.ToString());
                }
                Assert.Equal(0, Convert.ToInt32(db.Query("select count(*) from node_master").Rows[0][0]));
                Assert.False(Directory.Exists(Path.Combine(db.InstallPath, "mServer")));
            }
        }

        [Fact]
        public void MServerReadsASavedLocationBackAndStopsAtTheCrmRefusal()
        {
            using (ServicesInstall install = new ServicesInstall())
            {
                ToolsDatabase.CopyProgramFile(install.InstallPath, "013_Calleria/src/Calleria/Shortcut", "Bin/Calleria.ProcessWindow.exe");
                install.Execute("insert into registration_master (rm_customerid, rm_version) values (77, '3002.25')");
                install.Execute("insert into node_master (nm_secureid, nm_name) values ('" + NewVersionSystemID.get() + "', 'Counter 2')");
                // What an install behind the CRM registration saved for a location (mServer\<customer>\Config.ini, mserver.ini).
                string location = Path.Combine(install.InstallPath, "mServer", "77");
                Directory.CreateDirectory(location);
                ConfigIni.writeConfigIniFile(location, "ServerName", "127.0.0.1", false);
                ConfigIni.writeConfigIniFile(location, "Instance", "", false);
                ConfigIni.writeConfigIniFile(location, "SqlPort", install.Server.Port.ToString(), false);
                ConfigIni.writeConfigIniFile(location, "SqlDatabaseName", "calleria", false);
                ConfigIni.writeConfigIniFile(location, "SqlUserId", CryptoGraphy.EncryptText("sa"), false);
                ConfigIni.writeConfigIniFile(location, "SqlPassword", CryptoGraphy.EncryptText("sa"), false);
                File.WriteAllText(Path.Combine(install.InstallPath, "mserver.ini"), "[ServerLocation]\n77=Branch Chennai~" + location + "\n");

                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                using (MServerSetting form = new MServerSetting(12, "", false))
                {
                    form.Show();
                    ComboBox locations = (ComboBox)ToolsDatabase.Field(form, "cb_ServerLocationName");
                    Assert.Equal(new[] { "<<New>>", "Branch Chennai" }, locations.Items.Cast<mServerIniSetting>().Select(l => l.ServerLocationName));
                    Assert.Equal(location, ((ContextMenuStrip)ToolsDatabase.Field(form, "cms_ServerList")).Items[0].ToolTipText);

                    locations.SelectedIndex = 1;
                    DataGridView setting = (DataGridView)ToolsDatabase.Field(form, "dgv_mServerSetting");
                    Func<string, string> value = row => setting.Rows[(int)ToolsDatabase.Field(form, row)].Cells["value"].Value.ToString();
                    Assert.Equal("Counter 2", value("RowIdx_ClientSystemIdentificationName"));
                    Assert.Equal("Branch Chennai", value("RowIdx_ServerLocationName"));
                    Assert.Equal(install.Server.Port.ToString(), value("RowIdx_Port"));
                    Assert.Equal("sa", value("RowIdx_UserId"));
                    Assert.Equal("sa", value("RowIdx_Password"));
                    // The client must be in the CRM's multi-server list; the CRM stand-in refuses the list.
                    Assert.Contains("Licence server refused MultiServerClientList.", closer.Seen.Single());
                }
            }
        }

        [Fact]
        public void MServerServicePackDownloadThatBreaksOffPartWayIsNotInstalled()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (ToolsDatabase.Opener opener = new ToolsDatabase.Opener())
            {
                System.Net.Sockets.TcpListener host = ShortcutToolsTests.HostThatBreaksOff();
                // What an install behind the CRM registration leaves: the location's SetupConfig.ini and the version to fetch.
                string location = Path.Combine(db.InstallPath, "mServer", "77");
                Directory.CreateDirectory(location);
                File.WriteAllText(Path.Combine(location, "SetupConfig.ini"), "[InstallSettings]\nCrmUrl=127.0.0.1:" + ((System.Net.IPEndPoint)host.LocalEndpoint).Port + "\nAppVersion=\n");
                try
                {
                    using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(null))
                    using (MServerSetting form = new MServerSetting(12, "", false))
                    {
                        form.Show();
                        ((SplitContainer)ToolsDatabase.Field(form, "spc_Buttons")).Panel2.Tag = location;
                        Button download = (Button)ToolsDatabase.Field(form, "but_DownloadSP");
                        download.Tag = "3002.26";
                        ToolsDatabase.Call(form, "but_DownloadSP_Click", download, EventArgs.Empty);
                        DateTime until = DateTime.Now.AddSeconds(30);
                        while (closer.Seen.Count == 0 && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                        Assert.Contains("size is zero. Download file is interrupted or File not found in download URL.", closer.Seen.Single());
                    }
                    Assert.DoesNotContain("AppVersion=3002.26", File.ReadAllText(Path.Combine(location, "SetupConfig.ini")));
                    Assert.Empty(opener.Opened());
                }
                finally
                {
                    host.Stop();
                }
            }
        }
    }
}
