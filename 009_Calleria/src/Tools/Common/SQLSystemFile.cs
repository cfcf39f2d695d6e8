/*
 * Copies the SQL Server system database files to a folder while the service is stopped. It reads
 * their physical paths from sys.master_files, stops the instance's Windows service and polls until
 * it reports stopped, copies the current backup folder's files into an Old subfolder, then copies
 * the live files in. A service start is requested in finally whatever the outcome.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;

namespace Calleria.Tools.Common
{
    public static class SQLSystemFile
    {
        public static void Backup(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string backupSaveLocation, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection sqlCon = null;
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder();
            // The default instance maps to MSSQLSERVER, and a named instance such as SQL2019 maps
            // to MSSQL$SQL2019.
            string serviceName = sqlInstance.Trim().Length > 0 ? "MSSQL$" + sqlInstance.Trim() : "MSSQLSERVER";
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

                sqlCon = SQLConnection.Open(connectionBuilder.ConnectionString);
                // These logical names cover the master, tempdb, model and msdb data and log files;
                // CommandTimeout 0 removes the time limit.
                SqlCommand sqlCmd = new SqlCommand("select physical_name from sys.master_files where name in('master','mastlog','tempdev','templog','modeldev','modellog','msdbdata','msdblog') order by database_id", sqlCon);
                sqlCmd.CommandTimeout = 0;
                DataTable dt = new DataTable();
                dt.Load(sqlCmd.ExecuteReader());

                sqlCmd.Dispose();
                // The query must finish and its connection close before the service is stopped
                // underneath it.
                SQLConnection.Close(sqlCon);
                // If no files are found, the service is not stopped, but the start in finally is
                // still requested.
                if (dt.Rows.Count > 0)
                {
                    systemAPI.WindowsService(serviceName, systemAPI.serviceAction.stop);
                    bool serviceStoped = systemAPI.SQLServiceIsStoped(serviceName);
                    int checkCount = 0;
                    // Each retry re-sends stop and waits 5 s; checkCount must exceed 20 before
                    // giving up, so about 21 waits, roughly 105 s, pass before the exception
                    // below.
                    while (!serviceStoped)
                    {
                        checkCount++;
                        systemAPI.WindowsService(serviceName, systemAPI.serviceAction.stop);

                        Thread.Sleep(5000);

                        serviceStoped = systemAPI.SQLServiceIsStoped(serviceName);
                        if (!serviceStoped && checkCount > 20)
                        {
                            break;
                        }
                    }
                    if (!serviceStoped)
                    {
                        throw new Exception("Exceeded the service checking count. Please SQL service stop manually. ");
                    }

                    // The paths returned by systemAPI.folderCreate are used as the target
                    // directories for the current and Old copies.
                    string backupSaveToPath = systemAPI.folderCreate(backupSaveLocation + "\\*.*");
                    string backupOldSaveToPath = systemAPI.folderCreate(backupSaveLocation + "\\Old\\*.*");

                    var dinfo = new DirectoryInfo(backupSaveToPath);
                    // Only top-level files are copied, and each overwrites a same-named file in
                    // Old; sorting by name fixes only the copy order.
                    FileInfo[] Files = dinfo.GetFiles().OrderBy(p => p.Name).ToArray();
                    foreach (FileInfo fileinf in Files)
                    {
                        File.Copy(fileinf.FullName, backupOldSaveToPath + "\\" + fileinf.Name, true);
                    }

                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each live file overwrites its previous copy, keeping its original file
                        // name.
                        FileInfo fileinf = new FileInfo(dr["physical_name"].ToString());
                        File.Copy(fileinf.FullName, backupSaveToPath + "\\" + fileinf.Name, true);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The start runs even after a failed stop or a failed copy, so the instance is
                // asked to come back up whenever this method ends.
                systemAPI.WindowsService(serviceName, systemAPI.serviceAction.start);
                connectionBuilder.Clear();
                SQLConnection.Close(sqlCon);
            }
        }
    }
}
