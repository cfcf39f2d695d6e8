/*
 * Runs SQL Server DBCC CHECKDB or CHECKTABLE against one database, with an optional repair option,
 * and returns the findings as a DataTable. The four public entry points differ only in two ways:
 * whether they first call SQLDatabaseStatus.check, and whether they reset the database into
 * emergency mode. All of them pass their work to DBCCProcess. DBCCProcess connects to master,
 * confirms the database exists, calls the kill helpers, and switches to single user when a repair
 * option is given. It then runs the check and, in its finally block, restores multi-user access.
 * Names placed into statement text go through QuoteName or EscapeLiteral.
 */
using System;
using System.Linq;
using GarreDor.Utilities;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace Calleria.Tools.Common
{
    public static class SQLDBCC
    {
        #region [checktable]
        /// <summary>
        /// Refuses to run when SQLDatabaseStatus.check returns a row, which it does for a database
        /// whose state is not online. A name that matches no database returns no row and passes the
        /// guard, and DBCCProcess then returns an empty table. The table is addressed as
        /// database.dbo.table, so only tables in the dbo schema can be checked.
        /// </summary>
        public static DataTable CheckTable(
            string sqlServerName,
            string sqlInstance,
            string sqlPort,
            string sqlUser,
            string sqlPassword,
            string checkDatabaseName,
            string checkTableName,
            SQLDBCCArgument.Type DBCCArgument,
            bool dontRetrunEmptyRow,
            string WorkstationID="VSTDBMaintain-")
        {
            DataTable _dtStatus = SQLDatabaseStatus.check(
                sqlServerName,
                sqlInstance,
                sqlPort,
                sqlUser,
                sqlPassword,
                checkDatabaseName,
                "VSTDBMaintain-"
                );
            if(_dtStatus.Rows.Count>0)
            {
                // Status holds state_desc from sys.databases, so the message names the actual
                // state, e.g. "Database status is SUSPECT. unable to continue check table
                // process."
                throw new Exception("Database status is " + _dtStatus.Rows[0]["Status"].ToString() + ". unable to continue check table process.");
            }
            return DBCCProcess(
                sqlServerName, 
                sqlInstance, 
                sqlPort,
                sqlUser, 
                sqlPassword, 
                checkDatabaseName, 
                checkTableName, 
                DBCCArgument, 
                false,
                dontRetrunEmptyRow,
                WorkstationID);
        }
        #endregion [checktable]

        #region [checkdb ...,,false,]
        /// <summary>
        /// Same guard as CheckTable. The empty table name passed to DBCCProcess makes it issue
        /// CHECKDB for the whole database instead of CHECKTABLE.
        /// </summary>
        public static DataTable CheckDB(
            string sqlServerName,
            string sqlInstance,
            string sqlPort,
            string sqlUser,
            string sqlPassword,
            string checkDatabaseName,
            SQLDBCCArgument.Type DBCCArgument,
            bool dontRetrunEmptyRow,
            string WorkstationID="VSTDBMaintain-")
        {
            DataTable _dtStatus = SQLDatabaseStatus.check(
                sqlServerName,
                sqlInstance,
                sqlPort,
                sqlUser,
                sqlPassword,
                checkDatabaseName,
                "VSTDBMaintain-"
                );
            if (_dtStatus.Rows.Count > 0)
            {
                throw new Exception("Database status is " + _dtStatus.Rows[0]["Status"].ToString() + ". unable to continue checkdb process.");
            }
            return DBCCProcess(
                sqlServerName, 
                sqlInstance, 
                sqlPort,
                sqlUser, 
                sqlPassword,
                checkDatabaseName, 
                "", 
                DBCCArgument, 
                false,
                dontRetrunEmptyRow,
                WorkstationID);
        }
        #endregion [checkdb ...,,false,]

        #region [checkdb ...,,false,]
        /// <summary>
        /// Skips the online-state guard, so CHECKDB can run on a database that is not online.
        /// Unlike SuspectRecovery, this path does not reset the status or set EMERGENCY.
        /// </summary>
        public static DataTable RecoveryEmergency(
            string sqlServerName,
            string sqlInstance,
            string sqlPort,
            string sqlUser,
            string sqlPassword,
            string emergencyDatabaseName,
            SQLDBCCArgument.Type CheckDBArgument,
            bool dontRetrunEmptyRow,
            string WorkstationID="VSTDBMaintain-")
        {
            return DBCCProcess(
                sqlServerName, 
                sqlInstance,
                sqlPort,
                sqlUser, 
                sqlPassword,
                emergencyDatabaseName, 
                "", 
                CheckDBArgument, 
                false,
                dontRetrunEmptyRow,
                WorkstationID);
        }
        #endregion [checkdb ...,,false,]

        #region [checkdb ...,,true,]
        /// <summary>
        /// Also skips the state guard. It passes true for suspectRecoveryProcess, so sp_resetstatus
        /// and SET EMERGENCY run before the check. With any argument other than NONE, a successful
        /// run ends with SET MULTI_USER and SET ONLINE.
        /// </summary>
        public static DataTable SuspectRecovery(
            string sqlServerName,
            string sqlInstance,
            string sqlPort,
            string sqlUser,
            string sqlPassword,
            string recoveryDatabaseName,
            SQLDBCCArgument.Type CheckDBArgument,
            bool dontRetrunEmptyRow,
            string WorkstationID = "VSTDBMaintain-")
        {
            return DBCCProcess(
                sqlServerName,
                sqlInstance,
                sqlPort,
                sqlUser,
                sqlPassword,
                recoveryDatabaseName,
                "",
                CheckDBArgument,
                true,
                dontRetrunEmptyRow,
                WorkstationID);
        }
        #endregion [checkdb ...,,true,]
        #region [generic dbcc process]
        /// <summary>
        /// There are three possible results. A database that is not found gives an empty table with
        /// no columns. When rows with Error 8990 exist, the result is those rows joined to database
        /// and table details. Otherwise it is every DBCC row or an empty copy of the DBCC schema,
        /// depending on dontRetrunEmptyRow. Any failure is rethrown as a new Exception carrying the
        /// message, the trace and the running statement.
        /// </summary>
        private static DataTable DBCCProcess(
            string sqlServerName,
            string sqlInstance,
            string sqlPort,
            string sqlUser,
            string sqlPassword,
            string checkDatabaseName,
            string checkTableName,
            SQLDBCCArgument.Type DBCCArgument,
            Boolean suspectRecoveryProcess,
            bool dontRetrunEmptyRow,
            string WorkstationID)
        {
            string _message = "";
            // Set only when this call itself switched the database to single user, so the finally
            // block restores MULTI_USER. A database already in single user is left as found.
            bool _lockConnection = false;
            SqlConnection _newOpenConnection = null;
            DataTable _dt = new DataTable();
            SqlConnectionStringBuilder _SQLCS = new SqlConnectionStringBuilder();
            string _sql = "";
            try
            {
                string _sqlDataSource=SQLDB.SetSQLServerDataSource(sqlServerName,sqlInstance,sqlPort);
                _SQLCS.DataSource = _sqlDataSource;
                _SQLCS.UserID = sqlUser;
                _SQLCS.Password = sqlPassword;
                _SQLCS.PersistSecurityInfo = true;
                // The connection targets master and names the database in each statement, so the
                // connection itself does not depend on the target database opening.
                _SQLCS.InitialCatalog = "master";
                // The default value gets the machine name appended: "VSTDBMaintain-" on host HOST1
                // becomes "VSTDBMaintain-HOST1". Any other value is used unchanged.
                _SQLCS.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                _SQLCS.ApplicationName = SQLConnection.getConnectionApplicationName();
                // A timeout of 0 means no limit. Every command below also uses CommandTimeout 0,
                // so long DBCC runs are not cut off.
                _SQLCS.ConnectTimeout = 0;
                _newOpenConnection = SQLConnection.Open(_SQLCS.ConnectionString);

                //sysdatabases
                _sql = "select name as sysdbname, user_access_desc as sysdbdec, database_id as sysdbid, state_desc as dbstatus  from sys.databases db where db.name=@databaseName and db.source_database_id is null and db.is_read_only = 0";
                // The query excludes snapshots (source_database_id set) and read-only databases. A
                // null name is sent as an empty string, which matches nothing. Because names are
                // unique in sys.databases, at most one row returns, and Rows[0] below is that row.
                SqlCommand _SQLCmd = new SqlCommand();
                _SQLCmd.CommandType = CommandType.Text;
                _SQLCmd.CommandText = _sql;
                _SQLCmd.CommandTimeout = 0;
                _SQLCmd.Connection = _newOpenConnection;
                _SQLCmd.Parameters.AddWithValue("@databaseName", checkDatabaseName ?? "");
                DataTable _dtSYSDB = new DataTable();
                _dtSYSDB.Load(_SQLCmd.ExecuteReader());
                _SQLCmd.Dispose();

                // No row means the database is missing, a snapshot or read-only. Nothing is
                // changed and the column-less _dt is returned.
                if (_dtSYSDB.Rows.Count > 0)
                {
                    // Both kill helpers are called for every found database, whichever entry point
                    // was used, before any setting is changed.
                    SQLDB.KillAllSPID(sqlServerName,sqlInstance,sqlPort, sqlUser, sqlPassword, checkDatabaseName, 0);
                    killAllDBConnectionServices.kill();
                    if (suspectRecoveryProcess)
                    {
                        // A second connection is opened from the same builder and replaces the
                        // reference. Every later statement and the finally block use this new
                        // connection.
                        _newOpenConnection = SQLConnection.Open(_SQLCS.ConnectionString);
                        // The name goes inside an N'' literal, so quotes are doubled: Sales'01
                        // becomes N'Sales''01'.
                        _sql = "EXEC sp_resetstatus N'" + EscapeLiteral(checkDatabaseName) + "'";
                        _SQLCmd = new SqlCommand(_sql, _newOpenConnection);
                        _SQLCmd.CommandTimeout = 0;
                        _SQLCmd.CommandType = CommandType.Text;
                        _SQLCmd.ExecuteNonQuery();
                        _SQLCmd.Dispose();

                        _sql = "ALTER DATABASE " + QuoteName(checkDatabaseName) + " SET EMERGENCY";
                        _SQLCmd = new SqlCommand(_sql, _newOpenConnection);
                        _SQLCmd.CommandTimeout = 0;
                        _SQLCmd.CommandType = CommandType.Text;
                        _SQLCmd.ExecuteNonQuery();
                        _SQLCmd.Dispose();
                    }
                    // Uses a three-part name to read the target database's sys.tables over the
                    // master connection. Only tables listed here can survive the join below.
                    _sql = "select name as tableName, object_id as tableId from " + QuoteName(checkDatabaseName) + ".sys.tables";
                    _SQLCmd = new SqlCommand(_sql, _newOpenConnection);
                    _SQLCmd.CommandTimeout = 0;
                    _SQLCmd.CommandType = CommandType.Text;
                    DataTable _dtSYSTables = new DataTable();
                    _dtSYSTables.Load(_SQLCmd.ExecuteReader());
                    _SQLCmd.Dispose();

                    // Single user with ROLLBACK IMMEDIATE applies only when the argument is not
                    // NONE and access is not already SINGLE_USER. A plain NONE check leaves user
                    // access alone.
                    if (!_dtSYSDB.Rows[0]["sysdbdec"].ToString().Equals("SINGLE_USER") && !DBCCArgument.Equals(SQLDBCCArgument.Type.NONE))
                    {
                        _sql = "ALTER DATABASE " + QuoteName(checkDatabaseName) + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE";
                        _SQLCmd = new SqlCommand(_sql, _newOpenConnection);
                        _SQLCmd.CommandTimeout = 0;
                        _SQLCmd.CommandType = CommandType.Text;
                        _SQLCmd.ExecuteNonQuery();
                        _SQLCmd.Dispose();
                        _lockConnection = true;
                    }

                    // At most one of the three branches matches; NONE or any other value adds
                    // nothing. For example, REPAIR_REBUILD on table Orders in Sales gives: dbcc
                    // checktable('Sales.dbo.Orders', REPAIR_REBUILD) with tableresults.
                    string _DBCCArrgument = "";
                    if (DBCCArgument.Equals(SQLDBCCArgument.Type.REPAIR_FAST))
                    {
                        _DBCCArrgument = ", REPAIR_FAST";
                    }
                    if (DBCCArgument.Equals(SQLDBCCArgument.Type.REPAIR_REBUILD))
                    {
                        _DBCCArrgument = ", REPAIR_REBUILD";
                    }
                    if (DBCCArgument.Equals(SQLDBCCArgument.Type.REPAIR_ALLOW_DATA_LOSS))
                    {
                        _DBCCArrgument = ", REPAIR_ALLOW_DATA_LOSS";
                    }
                    //checkdb process
                    if (checkTableName.Equals(""))
                    {
                        // WITH TABLERESULTS makes DBCC return its messages as a result set, which
                        // is what _dtDBCC.Load reads.
                        _sql = "dbcc checkdb('" + EscapeLiteral(checkDatabaseName) + "'" + _DBCCArrgument + ") with tableresults";
                    }
                    else
                    {
                        _sql = "dbcc checktable('" + EscapeLiteral(checkDatabaseName + ".dbo." + checkTableName) + "'" + _DBCCArrgument + ") with tableresults";
                    }
                    _SQLCmd = new SqlCommand(_sql, _newOpenConnection);
                    _SQLCmd.CommandTimeout = 0;
                    _SQLCmd.CommandType = CommandType.Text;
                    DataTable _dtDBCC = new DataTable();
                    _dtDBCC.Load(_SQLCmd.ExecuteReader());
                    _SQLCmd.Dispose();

                    //clear results
                    _sql = "";
                    // Starts as an empty copy of the DBCC schema and is replaced only when some
                    // row has Error 8990, because CopyToDataTable throws on an empty sequence.
                    // Since _sql was just emptied, failures from here on report no statement text.
                    DataTable _dtTempDBCC = _dtDBCC.Clone();
                    DataRow[] _filteredDBCCRow = _dtDBCC.Select("[Error]=8990");
                    if (_filteredDBCCRow.Length > 0)
                    {
                        _dtTempDBCC = _filteredDBCCRow.CopyToDataTable();
                    }

                    if (_dtTempDBCC.Rows.Count > 0)
                    {
                        // Two inner joins: DBCC rows to the database row on sysdbid = dbid, then
                        // to sys.tables on objectid = tableid. "dbid" and "tableid" differ in case
                        // from DbId and tableId and resolve through DataTable's case-insensitive
                        // column lookup. Rows whose object is not in sys.tables are dropped, so
                        // the result can be empty even when 8990 rows exist.
                        var result = from systb in (from sysdb in _dtSYSDB.AsEnumerable()
                                                    join dbcc in _dtTempDBCC.AsEnumerable()
                                                    on sysdb.Field<int>("sysdbid") equals dbcc.Field<int>("dbid")
                                                    select new { _dtSYSDB = sysdb, _dtDBCC = dbcc })
                                     join systable in _dtSYSTables.AsEnumerable()
                                     on systb._dtDBCC.Field<int>("objectid") equals systable.Field<int>("tableid")
                                     select new
                                     {
                                         // Every value becomes a string, so numeric columns such
                                         // as Error and Page come back as text. DBNull becomes an
                                         // empty string.
                                         sysdbname = systb._dtSYSDB["sysdbname"].ToString(),
                                         sysdbdec = systb._dtSYSDB["sysdbdec"].ToString(),
                                         sysdbid = systb._dtSYSDB["sysdbid"].ToString(),
                                         tableName = systable["tableName"].ToString(),
                                         tableId = systable["tableId"].ToString(),
                                         Error = systb._dtDBCC["Error"].ToString(),
                                         Level = systb._dtDBCC["Level"].ToString(),
                                         State = systb._dtDBCC["State"].ToString(),
                                         MessageText = systb._dtDBCC["MessageText"].ToString(),
                                         RepairLevel = systb._dtDBCC["RepairLevel"].ToString(),
                                         Status = systb._dtDBCC["Status"].ToString(),
                                         DbId=systb._dtDBCC["DbId"].ToString(),
                                         ObjectId = systb._dtDBCC["ObjectId"].ToString(),
                                         IndexId = systb._dtDBCC["IndexId"].ToString(),
                                         PartitionId = systb._dtDBCC["PartitionId"].ToString(),
                                         AllocUnitId = systb._dtDBCC["AllocUnitId"].ToString(),
                                         File = systb._dtDBCC["File"].ToString(),
                                         Page = systb._dtDBCC["Page"].ToString(),
                                         Slot = systb._dtDBCC["Slot"].ToString(),
                                         RefFile = systb._dtDBCC["RefFile"].ToString(),
                                         RefPage = systb._dtDBCC["RefPage"].ToString(),
                                         RefSlot = systb._dtDBCC["RefSlot"].ToString(),
                                         Allocation = systb._dtDBCC["Allocation"].ToString()
                                     };
                        _dt = result.ToList().convertToDataTable();
                    }
                    else
                    {
                        // With no 8990 rows, true returns every DBCC row unfiltered. False returns
                        // the empty schema copy.
                        if (dontRetrunEmptyRow)
                        {
                            _dt = _dtDBCC;
                        }
                        else
                        {
                            _dt = _dtTempDBCC;
                        }
                    }
                }
            }
            catch (Exception _ex)
            {
                // Only the message text of the original exception survives, with its trace and,
                // when set, the statement. The finally block still runs first.
                _message = _ex.Message + Environment.NewLine + ExceptionTrace.Trace(_ex);
                if (_sql.Length > 0)
                {
                    _message += Environment.NewLine + _sql;
                }
                throw new Exception(_message);
            }
            finally
            {
                if (_newOpenConnection != null)
                {
                    try
                    {
                        if (_newOpenConnection.State == ConnectionState.Open)
                        {
                            SqlCommand _SQLCmd = null;
                            // The restore runs only if this call set single user. SET MULTI_USER
                            // always follows. SET ONLINE is added only when no error message was
                            // recorded, that is, when the try block finished.
                            if (_lockConnection)
                            {
                                _sql = "ALTER DATABASE " + QuoteName(checkDatabaseName) + " SET MULTI_USER";
                                _SQLCmd = new SqlCommand(_sql, _newOpenConnection);
                                _SQLCmd.CommandTimeout = 0;
                                _SQLCmd.CommandType = CommandType.Text;
                                _SQLCmd.ExecuteNonQuery();
                                _SQLCmd.Dispose();
                                if (_message.Length.Equals(0))
                                {
                                    _sql = "ALTER DATABASE " + QuoteName(checkDatabaseName) + " SET ONLINE";
                                    _SQLCmd = new SqlCommand(_sql, _newOpenConnection);
                                    _SQLCmd.CommandTimeout = 0;
                                    _SQLCmd.CommandType = CommandType.Text;
                                    _SQLCmd.ExecuteNonQuery();
                                    _SQLCmd.Dispose();
                                }
                            }
                        }
                    }
                    catch (Exception _ex)
                    {
                        // An exception thrown here replaces one already leaving the catch above,
                        // and its message describes only this failure.
                        _message = _ex.Message + Environment.NewLine + ExceptionTrace.Trace(_ex);
                        if (_sql.Length > 0)
                        {
                            _message += Environment.NewLine + _sql;
                        }
                        throw new Exception(_message);
                    }
                }
            }
            _lockConnection = false;
            // Reached only when neither catch rethrew; it closes the connection after any restore
            // statements.
            SQLConnection.Close(_newOpenConnection);
            return _dt;
        }
        #endregion [generic dbcc process]

        /// <summary>
        /// Brackets a name for statement text and doubles any closing bracket, so a]b becomes
        /// [a]]b]. A null name throws.
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Doubles single quotes for use inside a '...' literal, so it's becomes it''s.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value.Replace("'", "''");
        }
    }
}
