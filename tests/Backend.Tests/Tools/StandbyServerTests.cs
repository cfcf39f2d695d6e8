using System.IO;
using System.Windows.Forms;
using Calleria.Activation;
using Xunit;

namespace Backend.Tests.Tools
{
    // The tools' forms and GlobalVariables are process-wide: these tests run one after another.
    [Collection("Tools forms")]
    public class StandbyServerTests
    {
        [Fact]
        public void TakeDatabaseWritesTheStandbyBackupOfCalleria()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                ToolsDatabase.CopyProgramFile(db.InstallPath, "022_CalleriaStandbyServer/src", "Bin/Calleria.ProcessWindow.exe");
                db.Execute("insert into company_master (cmp_id, cmp_name) values (1, 'Ravi Pharma')");
                // View mode: the backup does not lock the database through the licence.
                Calleria.StandbyServer.StandbyServer form = new Calleria.StandbyServer.StandbyServer(true);
                using (new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    // The licence of this system as the CRM licence server would have sent it (the stand-in
                    // refuses): the test is behind the licence and add-on checks.
                    ToolsDatabase.SetField(form, "crm_oar", new objActivationResponce() { SecureId = systemID.getSystemIdVersionCollection()[0] });
                    ((Label)ToolsDatabase.Field(form, "lbl_PresentSystemName")).Text = "SERVER1";
                    ((Label)ToolsDatabase.Field(form, "lbl_PresentSystemIdentificationName")).Text = "Server";

                    ToolsDatabase.Call(form, "but_TakeDB_Click", null, null);
                }

                // NormalTakeBackup keeps the name in lower case and adds the SQL Server version.
                string[] backups = Directory.GetFiles(Path.Combine(db.InstallPath, "VSTSSDB_Backup"), "vstss_calleria~server1~server~*.bak");
                Assert.Single(backups);
                Assert.True(new FileInfo(backups[0]).Length > 0);
            }
        }

        [Fact]
        public void RestoreDatabaseRestoresTheStandbyBackupAsSBScalleria()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                ToolsDatabase.CopyProgramFile(db.InstallPath, "022_CalleriaStandbyServer/src", "Bin/Calleria.ProcessWindow.exe");
                db.Execute("insert into company_master (cmp_id, cmp_name) values (1, 'Ravi Pharma')");
                string backup = Path.Combine(db.InstallPath, "vstss_calleria~server1~server~20240101~1200.bak");
                db.Execute("backup database calleria to disk = N'" + backup + "'", "master");
                db.Execute("delete from company_master");

                Calleria.StandbyServer.StandbyServer form = new Calleria.StandbyServer.StandbyServer(false);
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    // Behind the licence and add-on checks, as in the backup test.
                    ToolsDatabase.SetField(form, "crm_oar", new objActivationResponce() { SecureId = systemID.getSystemIdVersionCollection()[0] });
                    // The file the open dialog returns.
                    closer.OpenFileName = backup;

                    // (The restore waits 50 s after stopping the application services, as the tool does.)
                    ToolsDatabase.Call(form, "but_RestoreDB_Click", null, null);
                }

                Assert.Equal("Ravi Pharma", db.Query("select cmp_name from company_master", "SBScalleria").Rows[0][0]);
                // The copy's licence data (rm_data) is read next; without it calleria's files are not replaced.
                Assert.Equal(0, db.Query("select cmp_name from company_master").Rows.Count);
            }
        }
    }
}
