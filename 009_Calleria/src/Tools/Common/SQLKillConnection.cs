/*
 * Ends every user session attached to one database. It lists matching session ids from
 * sys.sysprocesses on a master connection, then issues KILL for each on that same connection. A
 * failed KILL is ignored, so the remaining sessions are still attempted.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;


namespace Calleria.Tools.Common
{
    public static class SQLKillConnection
    {
        public static void Kill(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string databaseName, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection sqlCon = null;
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder();
            try
            {
                if (sqlInstance.Trim().Length > 0)
                {
                    connectionBuilder.DataSource = sqlServerName + "\\" + sqlInstance;
                }
                else
                {
                    connectionBuilder.DataSource = sqlServerName;
                }
                connectionBuilder.UserID = sqlUser;
                connectionBuilder.Password = sqlPassword;
                connectionBuilder.PersistSecurityInfo = true;
                connectionBuilder.InitialCatalog = "master";
                connectionBuilder.ConnectTimeout = 5000;
                connectionBuilder.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                connectionBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();

                // spid > 50 skips system sessions. The outer apply keeps every process row even
                // when no SQL text is found, and ordering by cpu kills the busiest sessions first.
                string query = @"select spid, db_name(sysprocesses.dbid) as dbname from sys.sysprocesses outer apply fn_get_sql(sql_handle) where spid > 50 and db_name(sysprocesses.dbid)=@databaseName order by cpu desc";

                sqlCon = SQLConnection.Open(connectionBuilder.ConnectionString);
                SqlCommand sqlCmd = new SqlCommand(query, sqlCon);
                // Bound as a parameter; null becomes an empty string, which matches no database.
                sqlCmd.Parameters.AddWithValue("@databaseName", databaseName ?? "");
                sqlCmd.CommandType = CommandType.Text;

                DataTable dt = new DataTable();
                dt.Load(sqlCmd.ExecuteReader());

                sqlCmd.Dispose();
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        // sysprocesses has a row per execution context, so a parallel session can
                        // be listed twice; the second KILL fails and is skipped. Targeting master
                        // would also list this connection's own spid, and killing it fails the
                        // same way.
                        sqlCmd = new SqlCommand("kill " + dr["spid"].ToString(), sqlCon);
                        sqlCmd.CommandType = CommandType.Text;
                        sqlCmd.ExecuteNonQuery();
                        sqlCmd.Dispose();
                    }
                    catch
                    {
                    }
                }

                sqlCmd.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                connectionBuilder.Clear();
                SQLConnection.Close(sqlCon);
            }
        }
    }
}
