using System.Data.SqlClient;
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
    }
}
