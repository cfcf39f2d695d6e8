/*
 * Shrinks the first data file and the log file of one database. It connects with that database as
 * initial catalog, reads the logical names of file 1 and file 2, then runs DBCC SHRINKFILE with
 * TRUNCATEONLY on each, opening a separate connection for every command. Both shrinks share one
 * try, so a failure on the data file skips the log file and is otherwise ignored.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Calleria.Tools.Common
{
    public static class SQLSHRINKFILE
    {
        public static void shrink(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string databaseName, string WorkstationID = "VSTDBMaintain-")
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
                // FILE_NAME and DBCC SHRINKFILE act on the current database, so the target must be
                // the initial catalog.
                connectionBuilder.InitialCatalog = databaseName;
                connectionBuilder.ConnectTimeout = 100000;
                connectionBuilder.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                connectionBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();
                // A SELECT without FROM always returns exactly one row; a missing file id yields
                // NULL, which becomes an empty name.
                string query = @"select file_name(1) as logical_Name , file_name(2) as logical_logname";

                sqlCon = SQLConnection.Open(connectionBuilder.ConnectionString);
                SqlCommand sqlCmd = new SqlCommand(query, sqlCon);
                sqlCmd.CommandTimeout = 100000;
                sqlCmd.CommandType = CommandType.Text;

                DataTable dt = new DataTable();
                dt.Load(sqlCmd.ExecuteReader());

                sqlCmd.Dispose();
                SQLConnection.Close(sqlCon);
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        // TRUNCATEONLY releases only the free space at the end of the file without
                        // moving pages, and the target size of 0 is ignored with that option.
                        query = @"DBCC SHRINKFILE(N'" + dr["logical_Name"].ToString().Replace("'", "''") + "', 0, TRUNCATEONLY)";
                        sqlCon = SQLConnection.Open(connectionBuilder.ConnectionString);
                        sqlCmd = new SqlCommand(query, sqlCon);
                        sqlCmd.CommandTimeout = 100000;
                        sqlCmd.CommandType = CommandType.Text;
                        sqlCmd.ExecuteNonQuery();

                        sqlCmd.Dispose();
                        SQLConnection.Close(sqlCon);

                        // This step is reached only if the data-file shrink above succeeded.
                        query = @"DBCC SHRINKFILE(N'" + dr["logical_logname"].ToString().Replace("'", "''") + "', 0, TRUNCATEONLY)";
                        sqlCon = SQLConnection.Open(connectionBuilder.ConnectionString);
                        sqlCmd = new SqlCommand(query, sqlCon);
                        sqlCmd.CommandTimeout = 100000;
                        sqlCmd.CommandType = CommandType.Text;
                        sqlCmd.ExecuteNonQuery();
                        sqlCmd.Dispose();

                        SQLConnection.Close(sqlCon);
                    }
                    catch
                    {
                        SQLConnection.Close(sqlCon);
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
