using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Calleria.QueryExecuter;
using Xunit;

namespace Backend.Tests.Tools
{
    // The tools' forms and GlobalVariables are process-wide: these tests run one after another.
    [Collection("Tools forms")]
    public class QueryExecuterTests
    {
        [Fact]
        public void ExecuteRunsEachGoBatchAndShowsTheLastResult()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into Query_Hdr (Qry_Name, Qry_Query) values ('stock', 'select 1')");
                // The command-line start connects at once (as sa, with the password given).
                using (sqlEditer form = new sqlEditer(true, "127.0.0.1," + db.Server.Port, "sa", "sa"))
                using (new ToolsDatabase.DialogCloser(form))
                {
                    // Data-changing statements need the CRM support login (which refuses here): the test is behind it.
                    ToolsDatabase.SetField(form, "_loginAccept", true);
                    form.Show();
                    RichTextBox editor = ((List<RichTextBox>)ToolsDatabase.Field(form, "lvrtb"))[0];
                    editor.Text = "update Query_Hdr set Qry_Name='stock list' where Qry_Name='stock'\ngo\nselect Qry_Name, Qry_Query from Query_Hdr";

                    ToolsDatabase.Call(form, "tsb_Execute_Click", null, null);

                    Assert.Equal("stock list", db.Query("select Qry_Name from Query_Hdr").Rows[0][0]);
                    DataTable shown = (DataTable)((DataGridView)ToolsDatabase.Field(form, "dgv_Result")).DataSource;
                    Assert.Equal(1, shown.Rows.Count);
                    Assert.Equal("stock list", shown.Rows[0]["Qry_Name"]);
                    Assert.Equal("(1 row(s) affected)", ((RichTextBox)ToolsDatabase.Field(form, "rtb_Message")).Text);

                    // a delete shows the rows it deleted
                    db.Execute("insert into Query_Hdr (Qry_Name, Qry_Query) values ('stock list', 'select 2')");
                    editor.Text = "delete from Query_Hdr where Qry_Name='stock list'";

                    ToolsDatabase.Call(form, "tsb_Execute_Click", null, null);

                    Assert.Equal(0, db.Query("select Qry_Name from Query_Hdr").Rows.Count);
                    Assert.Equal("(2 row(s) affected)", ((RichTextBox)ToolsDatabase.Field(form, "rtb_Message")).Text);
                }
            }
        }
    }
}
