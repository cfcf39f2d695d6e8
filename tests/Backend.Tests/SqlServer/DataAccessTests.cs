using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Calleria.Tools.Common;
using Xunit;

namespace Backend.Tests.SqlServer
{
    /// <summary>The project's data-access code (Calleria.Tools.Common) against the SQL Server stand-in.</summary>
    public class DataAccessTests : IClassFixture<StandInServer>
    {
        private readonly StandInServer sql;

        public DataAccessTests(StandInServer sql)
        {
            this.sql = sql;
        }

        [Fact]
        public void DataTableReadsWhatExecuteNonQueryWrote()
        {
            SQLCMD.executeNonQuery("insert into company_master (cmp_id, cmp_name, cmp_activemode) values (7, N'Main Branch', 1)", sql.ConnectionString());
            DataTable dt = SQLDT.dataTable("select cmp_id, cmp_name from company_master with(nolock) where isnull(cmp_activemode,0)=1 and cmp_id=7", sql.ConnectionString());
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal(7, dt.Rows[0]["cmp_id"]);
            Assert.Equal("Main Branch", dt.Rows[0]["cmp_name"]);
        }

        [Fact]
        public void StoreProcedureBindsInputsByOrderAndReadsTheJsonOutput()
        {
            SQLCMD.executeNonQuery("create procedure usp_test_sum @a int, @b int, @json varchar(max) output as begin set @json = '{\"Result\":\"' + cast(@a + @b as varchar(10)) + '\",\"ErrorMessage\":\"\"}' end", sql.ConnectionString());
            object result = SQLCMD.StoreProcedure("usp_test_sum", new List<object> { 2, 40 }, sql.ConnectionString());
            Assert.Equal("42", result);
        }

        [Fact]
        public void StoreProcedureRaisesTheProceduresErrorMessage()
        {
            SQLCMD.executeNonQuery("create procedure usp_test_fail @a int, @json varchar(max) output as set @json = '{\"Result\":\"\",\"ErrorMessage\":\"Stock is short\"}'", sql.ConnectionString());
            Exception ex = Assert.ThrowsAny<Exception>(() => SQLCMD.StoreProcedure("usp_test_fail", new List<object> { 1 }, sql.ConnectionString()));
            Assert.Contains("Stock is short", ex.Message);
        }

        [Fact]
        public void BeginCommitRollsBackEveryStatementWhenOneFails()
        {
            List<string> queries = new List<string>
            {
                "insert into company_master (cmp_id, cmp_name) values (20, 'kept only with the rest')",
                "insert into no_such_table (x) values (1)",
            };
            Exception ex = Assert.ThrowsAny<Exception>(() => SQLCMD.executeQueryBeginCommit(queries, sql.ConnectionString()));
            Assert.Contains("Invalid object name 'no_such_table'", ex.Message);
            Assert.Contains("Query ::insert into no_such_table", ex.Message);
            Assert.Equal(0, Convert.ToInt32(SQLCMD.executeScalar("select count(*) from company_master where cmp_id = 20", sql.ConnectionString())));
        }

        /// <summary>
        /// SQLDT.DataTableRowAffectToSQLTable (a settings grid's save, on the server Config.ini names): a row edited in a
        /// table with a primary key reaches the database.
        /// </summary>
        [Fact]
        public void DataTableRowAffectToSQLTableWritesTheEditedRow()
        {
            WithServerConfig(() =>
            {
                SQLCMD.executeNonQuery("create table save_test (id int primary key, name varchar(20)); insert into save_test (id, name) values (1, 'old'); insert into save_test (id, name) values (2, 'kept')", sql.ConnectionString());
                DataTable dt = SQLDT.dataTable("select id, name from save_test", sql.ConnectionString());
                dt.PrimaryKey = new[] { dt.Columns["id"] };
                dt.Rows.Find(1)["name"] = "new";
                SQLDT.DataTableRowAffectToSQLTable("select id, name from save_test", ref dt);
                Assert.Equal("new", SQLCMD.getFieldValue("select name from save_test where id = 1", sql.ConnectionString()));
                Assert.Equal("kept", SQLCMD.getFieldValue("select name from save_test where id = 2", sql.ConnectionString()));
            });
        }

        /// <summary>
        /// SQLConnection.getWOServerConnection (the web-order sync's connection): a web-order server that is a default
        /// instance (no instance name) on a port is reached as "server,port".
        /// </summary>
        [Fact]
        public void WebOrderServerWithoutInstanceIsReachedOnItsPort()
        {
            WithServerConfig(() =>
            {
                SQLCMD.executeNonQuery("delete from WebOrder_Server_Setting; insert into WebOrder_Server_Setting (woss_local, woss_name, woss_server, woss_instance, woss_port, woss_user, woss_password, woss_databasename, woss_active) " +
                    "values (0, 'Web order', '127.0.0.1', '', '" + sql.Port + "', 'sa', 'sa', 'calleria', 1)", sql.ConnectionString());
                string connection = SQLConnection.getWOServerConnection(5, "");
                Assert.Equal("127.0.0.1," + sql.Port, new System.Data.SqlClient.SqlConnectionStringBuilder(connection).DataSource);
            });
        }

        /// <summary>Runs the case with the install's Config.ini naming this stand-in (getServerConnection's server).</summary>
        private void WithServerConfig(Action test)
        {
            string install = Path.Combine(Path.GetTempPath(), "dataaccess-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(install);
            File.WriteAllText(Path.Combine(install, "Config.ini"), File.ReadAllText(Path.Combine(StandInServer.Root, "config", "Config.ini")).Replace("SqlPort=1433", "SqlPort=" + sql.Port));
            GarreDor.Common.GlobalVariables.SubApplicationName = GarreDor.Common.GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
            GarreDor.Common.GlobalVariables.SubApplicationInstallationPath = install;
            try
            {
                test();
            }
            finally
            {
                GarreDor.Common.GlobalVariables.SubApplicationName = GarreDor.Common.GlobalVariables.SubApplicationPropertiesName.None;
                GarreDor.Common.GlobalVariables.SubApplicationInstallationPath = "";
                GarreDor.Common.GlobalVariables.ReadINI();
                Directory.Delete(install, true);
            }
        }

        [Fact]
        public void NormalTakeBackupWritesAFileThatRestoreReadsBack()
        {
            SQLCMD.executeNonQuery("insert into company_master (cmp_id, cmp_name) values (30, 'backed up')", sql.ConnectionString());
            string folder = Path.Combine(sql.DataFolder, "Backup");
            string file = SQLDB.NormalTakeBackup("127.0.0.1", "", sql.Port.ToString(), "sa", "sa", "calleria", folder, "Manual.BAK", false);
            // the code joins folder and name with a backslash, as on Windows
            Assert.True(File.Exists(file.Replace('\\', '/')));
            Assert.StartsWith("manual_", Path.GetFileName(file.Replace('\\', '/')));
            SQLCMD.executeNonQuery("RESTORE DATABASE calleria_restored FROM DISK = N'" + file + "' WITH MOVE 'calleria' TO '" + Path.Combine(sql.DataFolder, "restored.mdf") + "', MOVE 'calleria_log' TO '" + Path.Combine(sql.DataFolder, "restored_log.ldf") + "', REPLACE", sql.ConnectionString("master"));
            Assert.Equal("backed up", SQLCMD.getFieldValue("select cmp_name from company_master where cmp_id = 30", sql.ConnectionString("calleria_restored")));
        }

        [Fact]
        public void DropBeforeBackupKeepsTheDatabaseWhenTheBackupFails()
        {
            SQLCMD.executeNonQuery("create database calleria_old", sql.ConnectionString("master"));
            // the backup folder cannot be made: a file stands where its parent folder should be
            string notAFolder = Path.Combine(sql.DataFolder, "backup-target.txt");
            File.WriteAllText(notAFolder, "");

            Assert.ThrowsAny<Exception>(() => SQLDB.dropDatabaseBeforeBackupSave("127.0.0.1", "", sql.Port.ToString(), "sa", "sa", "calleria_old", sql.DataFolder, "calleria_old.mdf", "calleria_old_log.ldf", Path.Combine(notAFolder, "Backup"), "calleria_old", false));
            Assert.Equal("calleria_old", SQLCMD.getFieldValue("select name from sys.databases where name = 'calleria_old'", sql.ConnectionString("master")));
        }

        [Fact]
        public void SpWho2ListsTheLockSessionAndKillEndsIt()
        {
            System.Data.SqlClient.SqlConnection locked = SQLDB.LockDB("127.0.0.1", "", sql.Port.ToString(), "sa", "sa");
            DataTable who = SQLDT.dataTable("exec sp_who2", sql.ConnectionString("master"));
            DataRow[] rows = who.Select("hostname = 'DBMaintainOpen'");
            Assert.Single(rows);
            SQLCMD.executeNonQuery("kill " + rows[0]["spid"].ToString().Trim(), sql.ConnectionString("master"));
            Assert.ThrowsAny<Exception>(() => new System.Data.SqlClient.SqlCommand("select 1", locked).ExecuteScalar());
            Assert.Empty(SQLDT.dataTable("exec sp_who2", sql.ConnectionString("master")).Select("hostname = 'DBMaintainOpen'"));
        }

        /// <summary>
        /// SQL Server binds a procedure's arguments strictly: a name it does not declare fails (8145), so do too many
        /// values (8144) and a parameter without default left out or sent as null (201); sp_executesql takes its values
        /// by position after @stmt and @params too.
        /// </summary>
        [Fact]
        public void ProcedureArgumentsBindAsSqlServerBindsThem()
        {
            using (System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(sql.ConnectionString()))
            {
                con.Open();
                new System.Data.SqlClient.SqlCommand("create procedure usp_test_args @a int, @b varchar(10) = 'none' as select cast(@a as varchar(10)) + @b", con).ExecuteNonQuery();
                System.Data.SqlClient.SqlCommand call = new System.Data.SqlClient.SqlCommand("usp_test_args", con) { CommandType = CommandType.StoredProcedure };
                call.Parameters.AddWithValue("@a", 1);
                call.Parameters.AddWithValue("@c", "x");
                Assert.Equal(8145, Assert.Throws<System.Data.SqlClient.SqlException>(() => call.ExecuteScalar()).Number);
                call.Parameters.RemoveAt(1);
                call.Parameters[0].Value = null;
                Assert.Equal(201, Assert.Throws<System.Data.SqlClient.SqlException>(() => call.ExecuteScalar()).Number);
                Assert.Equal(8144, Assert.Throws<System.Data.SqlClient.SqlException>(() => new System.Data.SqlClient.SqlCommand("exec usp_test_args 1, 'b', 3", con).ExecuteScalar()).Number);
                Assert.Equal("7x", new System.Data.SqlClient.SqlCommand("exec sp_executesql N'exec usp_test_args @p, @q', N'@p int, @q varchar(10)', 7, 'x'", con).ExecuteScalar());
            }
        }

        /// <summary>
        /// SQL Server's implicit conversions the code leans on: a datetime minus a number of days is a datetime
        /// (getdate()-1 on the web order home page), and 'True'/'False' strings written to or compared with a bit
        /// column are 1/0 (checkbox values concatenated into the SQL, or passed as nvarchar parameters).
        /// </summary>
        [Fact]
        public void DateMinusDaysIsADateAndBitTakesTrueFalseStrings()
        {
            using (System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(sql.ConnectionString()))
            {
                con.Open();
                Assert.Equal(DateTime.Today.AddDays(1), ((DateTime)new System.Data.SqlClient.SqlCommand("select getdate()+1", con).ExecuteScalar()).Date);
                Assert.Equal(DateTime.Today.AddDays(-1).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture), new System.Data.SqlClient.SqlCommand("select convert(varchar(15),getdate()-1,111)", con).ExecuteScalar());
                new System.Data.SqlClient.SqlCommand("create table flag_test (id int, flag bit)", con).ExecuteNonQuery();
                new System.Data.SqlClient.SqlCommand("insert into flag_test (id, flag) values (1, 'True'); insert into flag_test (id, flag) values (2, 'True'); update flag_test set flag = 'False' where id = 2", con).ExecuteNonQuery();
                System.Data.SqlClient.SqlCommand insert = new System.Data.SqlClient.SqlCommand("insert into flag_test (id, flag) values (3, @flag)", con);
                insert.Parameters.AddWithValue("@flag", "True");
                insert.ExecuteNonQuery();
                DataTable flags = new DataTable();
                flags.Load(new System.Data.SqlClient.SqlCommand("select id, flag from flag_test where flag = 1 order by id", con).ExecuteReader());
                Assert.Equal(2, flags.Rows.Count);
                Assert.Equal(3, flags.Rows[1]["id"]);
                Assert.Equal(true, flags.Rows[1]["flag"]);
                Assert.Equal(2, Convert.ToInt32(new System.Data.SqlClient.SqlCommand("select count(*) from flag_test where flag = 'True'", con).ExecuteScalar()));
                Assert.Equal(1, Convert.ToInt32(new System.Data.SqlClient.SqlCommand("select count(*) from flag_test where flag = 'False'", con).ExecuteScalar()));
            }
        }
    }
}
