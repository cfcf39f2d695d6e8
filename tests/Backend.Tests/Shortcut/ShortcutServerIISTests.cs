using System.Linq;
using System.Windows.Forms;
using Backend.Tests.ObsaRen;
using Backend.Tests.Tools;
using Calleria.Shortcut;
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
            using (Shartcut launcher = new Shartcut())
            {
                launcher.Show();
                launcher.Controls[0].Controls.Cast<Button>().Single(b => b.Text == "Database and System Information").PerformClick();
                DatabaseAndSystemInformation form = Application.OpenForms.OfType<DatabaseAndSystemInformation>().Single();
                try
                {
                    DataGridView info = (DataGridView)ToolsDatabase.Field(form, "dgv_SystemInfo");
                    DataGridViewRow[] rows = info.Rows.Cast<DataGridViewRow>().ToArray();
                    Assert.Equal("SQL Server Version", rows[0].HeaderCell.Value);
                    Assert.NotEqual("", rows[0].Cells["value"].Value.ToString());
                    Assert.Contains(rows, r => r.HeaderCell.Value.ToString() == "Server SQL Service Running Days Count" && r.Cells["value"].Value.ToString().StartsWith("SQL service started date "));
                    Assert.True(((DataGridView)ToolsDatabase.Field(form, "dgv_Database")).Rows.Count > 0);
                }
                finally
                {
                    form.Dispose();
                }
            }
        }
    }
}
