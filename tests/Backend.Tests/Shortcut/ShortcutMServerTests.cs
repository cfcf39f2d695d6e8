using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Backend.Tests.Tools;
using Calleria.Shortcut;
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
    }
}
