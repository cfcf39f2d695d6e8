/*
 * Uses an open SQL Server session on the master database, tagged with a workstation name, as a
 * marker that other processes can see. start opens that session, keeps it in a field and returns
 * its session id. stop closes the session and, when given a positive id, kills that id from a
 * second connection. WorkstationID lists the server's sessions through sp_who2 and reports whether
 * any session from a matching host is on master. stop relies on the field set by start, so start
 * must be called first.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Calleria.Tools.Common
{
    class DataBaseLock
    {
        /// <summary>
        /// Holds the marker session from start until stop, and is then replaced by stop's second
        /// connection.
        /// </summary>
        SqlConnection sqlServerDBLockCon = null;
        string _DataSource;
        string _UserID;
        string _Password;
        string _WorkstationID;
        public DataBaseLock(string DataSource, string UserID, string Password, string WorkstationID)
        {
            _DataSource = DataSource;
            _UserID = UserID;
            _Password = Password;
            _WorkstationID = WorkstationID;
        }

        public short start()
        {
            // Stays 0 if anything fails before the query returns, so callers get 0 as the failure
            // value.
            short spid = 0;
            try
            {
                SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
                sb.DataSource = _DataSource;
                sb.UserID = _UserID;
                sb.Password = _Password;
                sb.PersistSecurityInfo = true;
                sb.InitialCatalog = "master";
                sb.WorkstationID = _WorkstationID;
                sb.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlServerDBLockCon = new SqlConnection(sb.ConnectionString);
                sqlServerDBLockCon.Open();
                using (SqlCommand mSqlCommandtemp = new SqlCommand("SELECT @@SPID", sqlServerDBLockCon))
                {
                    // @@SPID is a smallint, so the boxed result is an Int16 and can be unboxed
                    // straight to short.
                    spid = (short)mSqlCommandtemp.ExecuteScalar();
                    mSqlCommandtemp.Dispose();
                }
                sb.Clear();
            }
            catch
            {
            }
            return spid;
        }

        public void stop(short spid)
        {
            try
            {
                SQLConnection.Close(sqlServerDBLockCon);
                // A spid of 0, which is what start returns on failure, skips the kill step.
                if (spid > 0)
                {
                    SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();

                    sb.DataSource = _DataSource;
                    sb.UserID = _UserID;
                    sb.Password = _Password;
                    sb.PersistSecurityInfo = true;
                    sb.InitialCatalog = "master";
                    // This connection uses the local machine name rather than the stored
                    // workstation id, so sp_who2 lists it under that host.
                    sb.WorkstationID = Environment.MachineName;
                    sb.ApplicationName = SQLConnection.getConnectionApplicationName();
                    sqlServerDBLockCon = new SqlConnection(sb.ConnectionString);
                    sqlServerDBLockCon.Open();
                    // The spid is a short, so the built text is always "kill " followed by an
                    // integer.
                    using (SqlCommand mSqlCommand = new SqlCommand("kill " + spid, sqlServerDBLockCon))
                    {
                        mSqlCommand.ExecuteNonQuery();
                        mSqlCommand.Dispose();
                    }
                    SQLConnection.Close(sqlServerDBLockCon);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs after success or failure. When a kill was attempted, the field now refers
                // to the second connection.
                SQLConnection.Close(sqlServerDBLockCon);
            }
        }
        public bool WorkstationID(string WorkstationID)
        {
            try
            {
                SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
                sb.DataSource = _DataSource;
                sb.UserID = _UserID;
                sb.Password = _Password;
                sb.PersistSecurityInfo = true;
                sb.InitialCatalog = "master";
                sb.WorkstationID = Environment.MachineName;
                sb.ApplicationName = SQLConnection.getConnectionApplicationName();
                SqlConnection sqlSQLServerCon = new SqlConnection(sb.ConnectionString);
                SqlCommand cmdsqlServerDBLog = new SqlCommand();
                DataTable dtsqlServerDBLog = new DataTable();
                sqlSQLServerCon.Open();
                cmdsqlServerDBLog.CommandType = CommandType.StoredProcedure;
                cmdsqlServerDBLog.CommandText = "sp_who2";
                cmdsqlServerDBLog.Connection = sqlSQLServerCon;
                dtsqlServerDBLog.Load(cmdsqlServerDBLog.ExecuteReader());
                cmdsqlServerDBLog.Dispose();
                sqlSQLServerCon.Close();

                // Quotes are doubled for the filter syntax, so AB'C becomes AB''C. A null id
                // concatenates as empty and matches only empty host names.
                string escapedWorkstationID = WorkstationID == null ? null : WorkstationID.Replace("'", "''");
                DataRow[] foundRows;
                // The filter applies LIKE, so any wildcard characters in the id widen the match.
                foundRows = dtsqlServerDBLog.Select("hostname like '" + escapedWorkstationID + "' and dbname='master'");
                if (foundRows.Length > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                // Any failure, including a failed connection, is reported as no session found.
                return false;
            }
        }
    }
}
