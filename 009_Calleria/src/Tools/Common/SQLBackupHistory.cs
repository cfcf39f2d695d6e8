/*
 * Lists the full-database backups recorded in msdb for one database, newest first, with one row
 * per backup media file. Connection settings are built from server, instance and SQL login against
 * master, and the query text is run through SQLDT.dataTable, whose table is returned. The builder
 * is cleared in finally whether or not the query succeeds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;


namespace Calleria.Tools.Common
{
    public static class SQLBackupHistory
    {
        public static DataTable GetDetails(string sqlServerName, string sqlInstance, string sqlUser, string sqlPassword, string databaseName, string WorkstationID = "VSTDBMaintain-")
        {
            DataTable dt = null;
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder();
            try
            {
                // The data source is "server\instance" when an instance is given, e.g. "SRV" and
                // "SQL2019" give "SRV\SQL2019"; an empty or whitespace-only instance uses the
                // server name alone, and a null instance throws at Trim.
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
                // ConnectTimeout is in seconds.
                connectionBuilder.ConnectTimeout = 5000;
                // Only the exact default value gets the machine name appended, e.g.
                // "VSTDBMaintain-PC01" on PC01; any other value is used as given.
                connectionBuilder.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                connectionBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();

                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT [Database Name] = bs.database_name");
                sqlQuery.AppendLine(", [Backup Start Date] = bs.backup_start_date");
                sqlQuery.AppendLine(", [Backup Finish Date] = bs.backup_finish_date");
                sqlQuery.AppendLine(", [Compressed Backup Size] = bs.compressed_backup_size");
                sqlQuery.AppendLine(", [Expiration Date] = bs.expiration_date");
                sqlQuery.AppendLine(", [BackupSet Name] = bs.name");
                sqlQuery.AppendLine(", [Recovery Model] = bs.recovery_model");
                sqlQuery.AppendLine(", [Server Name] = bs.server_name");
                // Since the WHERE clause keeps only type 'D', every returned row reads 'Database'.
                sqlQuery.AppendLine(", [Backup Type] = CASE bs.type");
                sqlQuery.AppendLine("        WHEN 'D' THEN 'Database'");
                sqlQuery.AppendLine("        WHEN 'L' THEN 'Log'");
                sqlQuery.AppendLine("        ELSE '[unknown]' END");
                sqlQuery.AppendLine("    , [Logical Device Name] = bmf.logical_device_name");
                sqlQuery.AppendLine("    , [Physical Device Name] = bmf.physical_device_name");
                sqlQuery.AppendLine("FROM msdb.dbo.backupset bs");
                // backupset rows join to backupmediafamily on media_set_id, so a backup striped
                // across several files yields one row per file.
                sqlQuery.AppendLine("    INNER JOIN msdb.dbo.backupmediafamily bmf ");
                sqlQuery.AppendLine("        ON [bs].[media_set_id] = [bmf].[media_set_id]");
                // The name is embedded as a literal with single quotes doubled, so O'Brien becomes
                // 'O''Brien'; a null name matches only a database named with an empty string.
                sqlQuery.AppendLine("WHERE (bs.database_name = '" + (databaseName ?? "").Replace("'", "''") + "')");
                sqlQuery.AppendLine("    AND bs.type = 'D'");
                sqlQuery.AppendLine("ORDER BY bs.backup_start_date DESC;");

                dt = SQLDT.dataTable(sqlQuery.ToString(), connectionBuilder.ConnectionString, 500);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Clearing in finally drops the password from the builder on both success and
                // failure paths.
                connectionBuilder.Clear();
            }
            return dt;
        }
    }
}
