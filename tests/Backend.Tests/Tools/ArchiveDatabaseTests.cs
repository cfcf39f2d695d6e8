using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Calleria.ArchiveDatabase;
using Xunit;

namespace Backend.Tests.Tools
{
    // The tools' forms and GlobalVariables are process-wide: these tests run one after another.
    [Collection("Tools forms")]
    public class ArchiveDatabaseTests
    {
        /// <summary>
        /// Four financial years (the last the default), a voucher in each, and the archive list's voucher table; the
        /// archive's "please wait" window in the install's Bin, as the tool's build lays it out.
        /// </summary>
        private static void AddYearsAndVouchers(ToolsDatabase db)
        {
            ToolsDatabase.CopyProgramFile(db.InstallPath, "002_CalleriaArchiveDatabase/src", "Bin/Calleria.ProcessWindow.exe");
            string[] years = { "2020-21", "2021-22", "2022-23", "2023-24" };
            db.Execute("create table tools_voucher (tv_tranyear varchar(10), tv_amount int)");
            for (int i = 0; i < years.Length; i++)
            {
                db.Execute("insert into financialyear_details (fyd_companyid, fyd_tranyear, fyd_startdate, fyd_enddate, fyd_isdefault) values (1, '" + years[i] + "', '" + (2020 + i) + "-04-01', '" + (2021 + i) + "-03-31', " + (i == 3 ? 1 : 0) + ")");
                db.Execute("insert into tools_voucher values ('" + years[i] + "', " + (100 + i) + ")");
            }
            db.Execute("insert into Archive_Table_list (atl_id, atl_process_name, atl_parent_id, atl_process_order) values (1, 'Vouchers', 0, 1)");
            db.Execute("insert into Archive_Table_list (atl_id, atl_process_name, atl_live_db_script, atl_archive_db_script, atl_parent_id, atl_process_order) values (2, 'tools_voucher', 'delete from tools_voucher where tv_tranyear not in (@tranyear)', 'delete from tools_voucher where tv_tranyear not in (@tranyear)', 1, 1)");
        }

        /// <summary>
        /// Ticks the oldest year, agrees (the agree box asks for the CRM support login, which refuses here: the tests
        /// are behind it), unticks the year again when asked, archives, and returns the form's log.
        /// </summary>
        private static string ArchiveFirstYear(ArchiveDatabase form, bool untickAfterAgreeing = false)
        {
            ListView list = (ListView)ToolsDatabase.Field(form, "lstvFinancialYear");
            list.Items[0].Checked = true;
            ToolsDatabase.SetField(form, "LoginCRMSuccess", true);
            ((CheckBox)ToolsDatabase.Field(form, "chk_IAgree")).Checked = true;
            if (untickAfterAgreeing) { list.Items[0].Checked = false; }
            ToolsDatabase.Call(form, "butArchive_Click", null, null);
            return ((RichTextBox)ToolsDatabase.Field(form, "rtb_Log")).Text;
        }

        [Fact]
        public void ArchiveMovesTheTickedYearIntoItsOwnDatabase()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                AddYearsAndVouchers(db);

                using (ArchiveDatabase form = new ArchiveDatabase())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    ListView list = (ListView)ToolsDatabase.Field(form, "lstvFinancialYear");
                    Assert.Equal(new[] { "1", "1", "0", "0" }, new[] { 0, 1, 2, 3 }.Select(i => list.Items[i].SubItems["Allow Archive"].Text).ToArray());
                    string log = ArchiveFirstYear(form);
                    Assert.True(db.Query("select name from sys.databases where name='Calleria_Arch_2020_2021'", "master").Rows.Count == 1, log);
                }
                Assert.Equal("2020-21", db.Query("select tv_tranyear from tools_voucher", "Calleria_Arch_2020_2021").Rows[0][0]);
                Assert.Equal(1, db.Query("select tv_tranyear from tools_voucher", "Calleria_Arch_2020_2021").Rows.Count);
                Assert.Equal(3, db.Query("select tv_tranyear from tools_voucher where tv_tranyear<>'2020-21'").Rows.Count);
                Assert.Equal(0, db.Query("select tv_tranyear from tools_voucher where tv_tranyear='2020-21'").Rows.Count);
                Assert.Equal("Calleria_Arch_2020_2021", db.Query("select fyd_archive_database from financialyear_details where fyd_tranyear='2020-21'").Rows[0][0]);
            }
        }

        /// <summary>An archive database of the same years left by an earlier run is dropped (its backup history cleared) and made anew.</summary>
        [Fact]
        public void ArchiveReplacesTheArchiveDatabaseOfAnEarlierRun()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                AddYearsAndVouchers(db);
                db.Execute("create database Calleria_Arch_2020_2021", "master");

                using (ArchiveDatabase form = new ArchiveDatabase())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    string log = ArchiveFirstYear(form);
                    Assert.True(log.Contains("Restore live backup file to Calleria_Arch_2020_2021 completed."), log);
                }
                Assert.Equal(1, db.Query("select tv_tranyear from tools_voucher", "Calleria_Arch_2020_2021").Rows.Count);
            }
        }

        /// <summary>A year ticked for the agree box, then unticked again: Archive stops before any backup or restore.</summary>
        [Fact]
        public void ArchiveWithNoYearTickedLeavesNoArchiveDatabase()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                AddYearsAndVouchers(db);

                using (ArchiveDatabase form = new ArchiveDatabase())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    string log = ArchiveFirstYear(form, true);
                    Assert.True(log.Contains("Please select minimum one financial year."), log);
                }
                Assert.Equal(0, db.Query("select name from sys.databases where name like 'Calleria_Arch%'", "master").Rows.Count);
                Assert.Equal(4, db.Query("select tv_tranyear from tools_voucher").Rows.Count);
            }
        }

        [Fact]
        public void ArchiveStopsBeforeAnyChangeWhenTheConsistencyCheckFindsADamagedTable()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                AddYearsAndVouchers(db);
                // A key of a table changed on disk under the server: the table and its index no longer agree.
                db.Execute("create table tools_damaged (td_code varchar(30)); create index ix_tools_damaged on tools_damaged (td_code); insert into tools_damaged values ('DAMAGED-KEY-0001')");
                string file = Path.Combine(db.Server.DataFolder, "calleria.mdf");
                byte[] bytes = File.ReadAllBytes(file);
                Encoding latin1 = Encoding.GetEncoding(28591);
                latin1.GetBytes("DAMAGED-KEY-9999").CopyTo(bytes, latin1.GetString(bytes).IndexOf("DAMAGED-KEY-0001"));
                File.WriteAllBytes(file, bytes);

                using (ArchiveDatabase form = new ArchiveDatabase())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    string log = ArchiveFirstYear(form);
                    Assert.True(log.Contains("1 consistency errors in table 'tools_damaged'"), log);
                }
                Assert.Equal(0, db.Query("select name from sys.databases where name='Calleria_Arch_2020_2021'", "master").Rows.Count);
                Assert.Equal(4, db.Query("select tv_tranyear from tools_voucher").Rows.Count);
            }
        }

        [Fact]
        public void FailedLiveScriptRestoresTheLiveDatabaseFromItsBackup()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                AddYearsAndVouchers(db);
                // The live pass deletes the archived year, then its second script fails: the live database must come back whole.
                db.Execute("insert into Archive_Table_list (atl_id, atl_process_name, atl_live_db_script, atl_archive_db_script, atl_parent_id, atl_process_order) values (3, 'tools_missing', 'delete from tools_missing where tm_tranyear not in (@tranyear)', '', 1, 2)");

                using (ArchiveDatabase form = new ArchiveDatabase())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    string log = ArchiveFirstYear(form);
                    Assert.True(log.Contains("Live database backup restore process completed."), log);
                }
                Assert.Equal(4, db.Query("select tv_tranyear from tools_voucher").Rows.Count);
                Assert.True(db.Query("select fyd_archive_database from financialyear_details where fyd_tranyear='2020-21'").Rows[0][0] is System.DBNull);
            }
        }
    }
}
