using System;
using System.Linq;
using System.Windows.Forms;
using Backend.Tests.Tools;
using Calleria.Shortcut;
using Calleria.Tools.Config.UI;
using Xunit;

namespace Backend.Tests.Shortcut
{
    public class ShortcutLauncherTests
    {
        internal static Button Entry(Shartcut launcher, string caption)
        {
            return launcher.Controls[0].Controls.Cast<Button>().Single(b => b.Text == caption);
        }

        [Fact]
        public void EachEntryOpensItsWindow()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (Shartcut launcher = new Shartcut())
            {
                db.Execute("insert into Hierarchal_LOV_Setting_Head (hlsh_caption) values ('Product')");
                Form[] before = Application.OpenForms.Cast<Form>().ToArray();
                launcher.Show();
                string[] captions =
                {
                    "Tools Configuration Setting", "Google Input Language Tools Downloads", "HQ Outlet Datasync List",
                    "HQ vs OS Data Compare Summary", "Json Formatter", "Multi Company Configuration", "Port Listener", "Manual Backup",
                    "Hierarchical LOV", "Weighing Scale Setting", "Online Order Dashboard", "Database and System Information"
                };
                using (new ToolsDatabase.DialogCloser(launcher))
                {
                    foreach (string caption in captions)
                    {
                        Entry(launcher, caption).PerformClick();
                        Application.DoEvents();
                    }
                }

                Form[] opened = Application.OpenForms.Cast<Form>().Where(f => f != launcher && !before.Contains(f)).ToArray();
                try
                {
                    Type[] expected =
                    {
                        typeof(ToolsConfigurationSetting), typeof(GILTDownloads), typeof(HQOutletDatasyncList),
                        typeof(HQvsOSDataCompareSummary), typeof(JsonFormatterGUI), typeof(MultiCompanyConfiguration), typeof(PortListener),
                        typeof(TakeManualBackup), typeof(SettingScreen), typeof(SettingScreen), typeof(OnlineOrderDashboard), typeof(DatabaseAndSystemInformation)
                    };
                    Assert.Equal(expected.Select(t => t.Name), opened.Select(f => f.GetType().Name));
                    Assert.True(opened.All(f => f.Visible));
                }
                finally
                {
                    foreach (Form f in opened) { f.Dispose(); }
                }
            }
        }

        [Fact]
        public void MServerEntryOpensNothingWithoutCrmLogin()
        {
            using (Shartcut launcher = new Shartcut())
            {
                launcher.Show();
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(launcher))
                {
                    Entry(launcher, "mServer Installation").PerformClick();
                    Assert.Single(closer.Seen);
                }
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is MServerSetting);
            }
        }
    }
}
