/*
 * Builds a SQL Server connection string from the values in ProjectGlobalVariable, then uses it to
 * open and close SqlConnection objects. SQLOpen goes through getSqlConnection, so when its
 * optional database name is empty the configured default database is used.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Calleria.Tools.Common;

namespace ObsaRen
{
    public static class SIISSQLCommon
    {
        public static string getSqlConnection(string databaseName = "")
        {
            // This runs before any ProjectGlobalVariable value below is read. An empty
            // databaseName selects SQLDatabaseName, and a null one throws at Equals.
            ServerIISGlobal.setProjectGlobalVariable();
            SqlConnectionStringBuilder conn = new SqlConnectionStringBuilder
            {
                DataSource = SQLDB.SetSQLServerDataSource(ProjectGlobalVariable.SQLServerName, ProjectGlobalVariable.SQLInstanceName, ProjectGlobalVariable.SQLPort),
                InitialCatalog = databaseName.Equals("") ? ProjectGlobalVariable.SQLDatabaseName : databaseName,
                UserID = ProjectGlobalVariable.SQLUserId,
                Password = ProjectGlobalVariable.SQLPassword,
                ConnectTimeout = Convert.ToInt32(ProjectGlobalVariable.SQLConnectionTimeout),
                WorkstationID = ProjectGlobalVariable.SQLWorkstationID,
                ApplicationName = SQLConnection.getConnectionApplicationName()
            };
            return conn.ConnectionString;
        }
        public static void SQLOpen(ref SqlConnection refSQL, string databaseName = "")
        {
            // The caller's variable is replaced before Open runs, so if Open throws it still holds
            // the new, unopened connection.
            refSQL = new SqlConnection(getSqlConnection(databaseName));
            refSQL.Open();
        }
        public static void SQLClose(ref SqlConnection refSQL)
        {
            try
            {
                // Only an open connection is closed and disposed, and any exception raised while
                // doing so is ignored.
                if (refSQL != null && refSQL.State == ConnectionState.Open)
                {
                    refSQL.Close();
                    refSQL.Dispose();
                }
            }
            catch { }
        }
    }
}
