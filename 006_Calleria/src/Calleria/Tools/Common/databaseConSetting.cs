/*
 * Builds SQL Server connections from the INI-backed GlobalVariables settings and uses them to read
 * and maintain the backup configuration tables. getDatabaseBackupSetting is the central read. It
 * joins backup_setting with database_backup_system_registry, cleans up duplicate system ids, and
 * feeds insertDatabaseBackupSetting and both backup-path methods. The path methods choose a
 * system's backup folder, create it and empty it before a backup is written.
 * GlobalVariables.ReadINI runs in the constructor and again in getConnectionString, so every new
 * connection uses the INI values current at that moment. Methods open their own connection through
 * getConnection and close it themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calleria.Tools.Common;
using System.Data.SqlClient;
using GarreDor.Common;
using System.Data;
using System.IO;
using System.Text;

namespace Calleria.Tools.Common
{
    public class databaseConSetting
    {
        private common pv_common = new common();
        private Log pv_log = new Log();
        public string databaseName;
        public string backupDatabaseName;
        public string userName;
        public string password;
        public string databaseServer;
        public string currentSystemName;
        public string installationPath;
        public string ServerName;
        public string InstanceName;
        public string Port;

        /// <summary>
        /// The public fields are a snapshot taken at construction and are never refreshed.
        /// Connections do not read them; getConnectionString rereads GlobalVariables on each call.
        /// </summary>
        public databaseConSetting()
        {
            GlobalVariables.ReadINI();
            installationPath = pv_common.getInstallPath();
            databaseServer = GlobalVariables.SQLServerDataSource;
            databaseName = GlobalVariables.SqlDatabaseName;
            userName = GlobalVariables.SqlUserId;
            password = GlobalVariables.SqlPassword;
            backupDatabaseName = "calleria";
            ServerName = GlobalVariables.ServerName;
            InstanceName = GlobalVariables.SqlInstanceName;
            Port = GlobalVariables.SqlPort;
            currentSystemName = pv_common.getCurrentSystemName();
        }
        /// <summary>
        /// Pass true for server-level work against master, or false for the configured application
        /// database. Only the connection text is returned; no connection is opened.
        /// </summary>
        public string getConnectionString(bool connectMasterDatabase)
        {
            GlobalVariables.ReadINI();
            SqlConnectionStringBuilder conStr = new SqlConnectionStringBuilder();
            conStr.DataSource = GlobalVariables.SQLServerDataSource;
            conStr.UserID = GlobalVariables.SqlUserId;
            conStr.Password = GlobalVariables.SqlPassword;
            conStr.PersistSecurityInfo = true;
            if (connectMasterDatabase)
            {
                conStr.InitialCatalog = "master";
            }
            else
            {
                conStr.InitialCatalog = GlobalVariables.SqlDatabaseName;
            }
            conStr.WorkstationID = System.Environment.MachineName;
            // Uses the provider's default connect timeout, so an unreachable server makes Open
            // fail instead of blocking the caller.
            conStr.ConnectTimeout = new SqlConnectionStringBuilder().ConnectTimeout;
            conStr.ApplicationName = SQLConnection.getConnectionApplicationName();
            string retvalue = conStr.ConnectionString;
            // retvalue already holds the copied string, so clearing the builder does not change
            // what is returned.
            conStr.Clear();
            return retvalue;
        }
        /// <summary>
        /// Returns an open connection that the caller must close. If Open fails, the SqlException
        /// is replaced by a plain Exception whose message is the stack trace. For one exact error,
        /// a short list of likely causes comes first. The original message and error number are
        /// lost.
        /// </summary>
        public SqlConnection getConnection(bool connectMasterDatabase)
        {
            SqlConnection sqlcon = new SqlConnection(getConnectionString(connectMasterDatabase));
            try
            {
                sqlcon.Open();
                return sqlcon;
            }
            catch (SqlException SQLExe)
            {
                // Both the error code and the full message text must match exactly, including the
                // Shared Memory provider part. The same failure reported through another provider
                // therefore falls through to the generic throw below.
                if (SQLExe.ErrorCode.Equals(-2146232060) && SQLExe.Message.Equals("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible. Verify that the instance name is correct and that SQL Server is configured to allow remote connections. (provider: Shared Memory Provider, error: 40 - Could not open a connection to SQL Server)"))
                {
                    StringBuilder error = new StringBuilder();
                    error.Append("Problem occur for below the reason");
                    error.Append(Environment.NewLine);
                    error.Append("1. SQL Service Not Running.");
                    error.Append(Environment.NewLine);
                    error.Append("2. LAN Network disconnect.");
                    error.Append(Environment.NewLine);
                    error.Append(SQLExe.StackTrace);
                    throw new Exception(error.ToString());
                }
                throw new Exception(SQLExe.StackTrace);
            }
        }
        /// <summary>
        /// Returns id and name for every row of backup_setting_db_name_list whose bsdnl_active is
        /// 1, read from the application database rather than master.
        /// </summary>
        public DataView getDatabaseList()
        {

            try
            {
                DataView dvdatabase = new DataView();

                SqlCommand sqlcmd;
                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlConnection sqlcon = this.getConnection(false);
                sqlcmd = new SqlCommand("select bsdnl_id,bsdnl_dbname from backup_setting_db_name_list with(nolock) where bsdnl_active =1", sqlcon);
                sqlda.SelectCommand = sqlcmd;
                // The table is named "Create DataView", but it is read back by position as
                // Tables[0].
                sqlda.Fill(ds, "Create DataView");
                sqlda.Dispose();
                sqlcmd.Dispose();
                sqlcon.Close();

                dvdatabase = ds.Tables[0].DefaultView;
                ds.Dispose();

                return dvdatabase;
            }
            catch (SqlException SQLExe)
            {
                throw new Exception(SQLExe.StackTrace);
            }
        }
        /// <summary>
        /// Runs usp_get_database_name_list as a text batch with a named parameter. A null systemID
        /// is sent as an empty string, and any SqlException comes back as a plain Exception
        /// carrying only the stack trace.
        /// </summary>
        public DataTable getDatabaseListFromSysDatabases(string systemID)
        {
            try
            {
                SqlConnection sqlcon = this.getConnection(false);
                SqlCommand sqlcmd = new SqlCommand("usp_get_database_name_list @systemID", sqlcon);
                sqlcmd.Parameters.AddWithValue("@systemID", systemID ?? "");
                sqlcmd.CommandType = CommandType.Text;
                // 500 seconds replaces the 30-second default command timeout.
                sqlcmd.CommandTimeout = 500;
                DataTable dt = new DataTable();
                dt.Load(sqlcmd.ExecuteReader());
                sqlcmd.Dispose();
                SQLConnection.Close(sqlcon);
                return dt;
            }
            catch (SqlException SQLExe)
            {
                throw new Exception(SQLExe.StackTrace);
            }
        }
        /// <summary>
        /// Creates backup settings for a system id that has no active row.
        /// getDatabaseBackupSetting(false) returns only active rows, so an inactive row for the
        /// same id does not count. All errors, including a null read, end silently.
        /// </summary>
        public void insertDatabaseBackupSetting(string systemId)
        {
            try
            {
                DataView dvDBBS = this.getDatabaseBackupSetting(false);
                if (dvDBBS != null)
                {
                    dvDBBS.RowFilter = "bs_system_id='" + systemId + "'";
                    if (dvDBBS.Count.Equals(0))
                    {
                        bool isServer = false;
                        SqlConnection sqlcon = this.getConnection(false);
                        if (GlobalVariables.IsServer)
                        {
                            // Setting RowFilter replaces the system id filter. Rows are ordered by
                            // bs_TimeStamp descending, so dvDBBS[0] below is the newest active
                            // server row.
                            dvDBBS.RowFilter = "Bs_isServer=1";
                            if (dvDBBS.Count > 0)
                            {
                                isServer = true;
                            }
                        }
                        string updateQry = "";
                        SqlCommand sqlcmd = new SqlCommand();
                        sqlcmd.Connection = sqlcon;
                        if (isServer)
                        {
                            // A location that is not an existing folder on this machine is stored
                            // as an empty string, so the row never points at a folder missing
                            // here.
                            string backupPath = dvDBBS[0]["Bs_backup_location"].ToString();
                            string autoBackuppath = dvDBBS[0]["bs_autobackup_location"].ToString();
                            if (!System.IO.Directory.Exists(backupPath))
                            {
                                backupPath = "";
                            }
                            if (!System.IO.Directory.Exists(autoBackuppath))
                            {
                                autoBackuppath = "";
                            }

                            // The WHERE clause matches every row with Bs_isServer=1, not only the
                            // row read into dvDBBS[0].
                            updateQry = "update backup_setting set Bs_system=@system, bs_system_id=@systemId, Bs_backup_location=@backupLocation, bs_autobackup_location=@autoBackupLocation where Bs_isServer=1";
                            sqlcmd.Parameters.AddWithValue("@backupLocation", backupPath);
                            sqlcmd.Parameters.AddWithValue("@autoBackupLocation", autoBackuppath);
                        }
                        else
                        {
                            // Backup Interval set as 0.30
                            updateQry = "insert into backup_setting (Bs_isServer, Bs_system, bs_system_id, bs_manual_backup, bs_manual_backup_remainder_days, bs_system_wise_backup_interval,bs_manual_backup_ts) values(" + (GlobalVariables.IsServer ? "1" : "0") + ",@system,@systemId, 1, 2, 0.30,getdate())";
                        }
                        // Both query texts use @system and @systemId, so these two parameters are
                        // added after the branch. In the insert, Bs_isServer comes from
                        // GlobalVariables.IsServer, so a server with no existing server row
                        // inserts one marked as server.
                        sqlcmd.CommandText = updateQry;
                        sqlcmd.Parameters.AddWithValue("@system", pv_common.getCurrentSystemName() ?? "");
                        sqlcmd.Parameters.AddWithValue("@systemId", systemId ?? "");
                        sqlcmd.ExecuteNonQuery();
                        sqlcon.Close();
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The default folder is install\Backup\&lt;weekday&gt;. An active row for the system with
        /// a non-blank bs_backup_location replaces that base, keeping either a date folder or a
        /// weekday folder. If the system is excluded, only the message is set, and the folder is
        /// neither created nor emptied.
        /// </summary>
        public string GetDatabaseBackupSavePath(string systemId, string sqlVersion, out string validationMessage)
        {
            string phyPath = "";
            validationMessage = "";
            try
            {
                phyPath = GlobalVariables.installpath + "\\Backup\\" + DateTime.Now.DayOfWeek;
                // true fetches all rows, including inactive ones. The bs_active = 1 condition is
                // applied in the row filter instead.
                DataView dvDBBS = this.getDatabaseBackupSetting(true);
                if (dvDBBS != null)
                {
                    dvDBBS.RowFilter = "bs_active = 1 and bs_system_id='" + systemId + "'";
                    if (dvDBBS.Count > 0)
                    {
                        // The column is converted through its string form. "True" and "False"
                        // parse, but a DBNull gives an empty string, and Convert.ToBoolean throws
                        // FormatException on it; that exception reaches the caller.
                        bool backupExcluded = Convert.ToBoolean(dvDBBS[0]["dbsc_backup_excluded"].ToString());
                        bool autoBackupDateFolder = Convert.ToBoolean(dvDBBS[0]["bs_backup_date_wise_create"].ToString());
                        string backupSavePath = dvDBBS[0]["bs_backup_location"].ToString();
                        if (backupSavePath.Trim().Length > 0)
                        {
                            if (autoBackupDateFolder)
                            {
                                // The folder name is day and month padded to two digits, then the
                                // four-digit year. Day 5 of month 3 therefore starts the name with
                                // 0503, followed by the year, and each calendar day gets its own
                                // folder.
                                phyPath = backupSavePath + "\\" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") + DateTime.Now.Year.ToString("0###");
                            }
                            else
                            {
                                // DayOfWeek gives names such as Monday, so only seven folders
                                // rotate. Because each one is emptied when it is reused, a folder
                                // holds only that weekday's latest backup.
                                phyPath = backupSavePath + "\\" + DateTime.Now.DayOfWeek;
                            }
                        }

                        if (backupExcluded)
                        {
                            validationMessage = "Database backup excluded this system.";
                        }
                    }
                }
                if (validationMessage.Trim().Equals(""))
                {
                    if (!Directory.Exists(phyPath))
                    {
                        Directory.CreateDirectory(phyPath);
                    }
                    // Only files directly inside the folder are deleted. Subfolders and their
                    // contents are kept.
                    string[] Files = System.IO.Directory.GetFiles(phyPath);
                    foreach (string file_loop in Files)
                    {
                        File.Delete(file_loop);
                    }
                }
            }
            catch (Exception exe)
            {
                throw exe;
            }
            return phyPath;
        }
        /// <summary>
        /// Same folder choice as GetDatabaseBackupSavePath, but returns the path of
        /// calleria_&lt;sqlVersion&gt;.zip. It falls back to the default folder when the chosen one
        /// cannot be created, for example on an unavailable mapped drive.
        /// </summary>
        public string getDatabaseBackupZipFileName(string systemId, string sqlVersion, out string validationMessage)
        {
            validationMessage = "";
            string zipPath = "";
            try
            {
                string defaultPath = GlobalVariables.installpath + "\\Backup\\" + DateTime.Now.DayOfWeek;
                string phyPath = defaultPath;
                string backupFileName = "calleria_" + sqlVersion + ".zip";
                DataView dvDBBS = this.getDatabaseBackupSetting(true);
                if (dvDBBS != null)
                {
                    dvDBBS.RowFilter = "bs_active = 1 and bs_system_id='" + systemId + "'";
                    if (dvDBBS.Count > 0)
                    {
                        bool backupExcluded = Convert.ToBoolean(dvDBBS[0]["dbsc_backup_excluded"].ToString());
                        bool autoBackupDateFolder = Convert.ToBoolean(dvDBBS[0]["bs_backup_date_wise_create"].ToString());
                        string backupSavePath = dvDBBS[0]["bs_backup_location"].ToString();

                        if (backupSavePath.Trim().Length > 0)
                        {
                            if (autoBackupDateFolder)
                            {
                                phyPath = backupSavePath + "\\" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") + DateTime.Now.Year.ToString("0###");
                            }
                            else
                            {
                                phyPath = backupSavePath + "\\" + DateTime.Now.DayOfWeek;
                            }
                        }
                        if (backupExcluded)
                        {
                            validationMessage = "Database backup excluded this system.";
                        }
                    }
                }
                if (validationMessage.Trim().Equals(""))
                {
                    bool mapDriveExist = true;
                    try
                    {
                        if (!Directory.Exists(phyPath))
                        {
                            Directory.CreateDirectory(phyPath);
                        }
                    }
                    catch (Exception) { mapDriveExist = false; }
                    if (!mapDriveExist)
                    {
                        if (!Directory.Exists(defaultPath))
                        {
                            Directory.CreateDirectory(defaultPath);
                        }
                        phyPath = defaultPath;
                    }
                    zipPath = phyPath + "\\" + backupFileName;

                    // The check is for a directory named like the zip file. If one exists, its
                    // files and the folder itself are removed so the zip can later be written at
                    // that path. Directory.Delete without recursion throws if that folder still
                    // has subfolders.
                    if (Directory.Exists(zipPath))
                    {
                        string[] Files = System.IO.Directory.GetFiles(zipPath);
                        foreach (string file_loop in Files)
                        {
                            File.Delete(file_loop);
                        }
                        Directory.Delete(zipPath);
                    }
                    if (!Directory.Exists(phyPath))
                    {
                        Directory.CreateDirectory(phyPath);
                    }
                    // This also removes any earlier zip with the same name. The method returns
                    // only the path; it creates no zip.
                    string[] Files1 = System.IO.Directory.GetFiles(phyPath);
                    foreach (string file_loop in Files1)
                    {
                        File.Delete(file_loop);
                    }
                }
            }
            catch (Exception exe)
            {
                throw exe;
            }
            return zipPath;
        }
        /// <summary>
        /// DATEDIFF counts unit boundaries crossed, not whole units, and each column keeps only the
        /// remainder. A 10-second gap that spans a minute boundary shows Minute 1, and 26 hours
        /// shows Hour 2. Second is forced to 0 when the download time equals the fixed timestamp in
        /// the CASE. Sorting is by backup time ascending, then download time descending.
        /// </summary>
        public DataTable GetSystemWiseBackupData(string sqlconnectionstring)
        {
            return SQLDT.dataTable("select dbsr_system_name, dbsr_backup_ts, dbsr_backup_download_ts, DATEDIFF(year, dbsr_backup_download_ts, getdate()) as [Year], DATEDIFF(month, dbsr_backup_download_ts, getdate()) % 12  as [Month], DATEDIFF(week, dbsr_backup_download_ts, getdate()) % 4 as [Week], DATEDIFF(day, dbsr_backup_download_ts, getdate()) % 7  as [Day], DATEDIFF(Hour, dbsr_backup_download_ts, getdate()) % 24 as [Hour], DATEDIFF(minute, dbsr_backup_download_ts, getdate()) % 60 as [Minute], case when dbsr_backup_download_ts='1900-01-01 00:00:00.000' then 0 else DATEDIFF(second, dbsr_backup_download_ts, getdate()) % 60 end as [Second], dbsr_backup_file_in_server_location, dbsr_backup_download_location, dbsr_backup_log, dbsr_backup_download_log, dbsr_system_id, dbsc_backup_excluded, dbsc_backup_notify_dnd from database_backup_system_registry with(nolock) order by dbsr_backup_ts,dbsr_backup_download_ts desc", sqlconnectionstring, 500);
        }
        /// <summary>
        /// Runs the read again once after a duplicate cleanup. If the delete fails, or duplicates
        /// still appear after it, the loop stops and the duplicated rows are returned. Returns null on
        /// SqlException.
        /// </summary>
        public DataView getDatabaseBackupSetting(bool fetchAllrecord)
        {
            DataView dvstatus = new DataView();
            DataTable dt_res;
            bool duplicatesDeleted = false;
            try
            {
                // The loop makes at most two reads. If the first read finds duplicates, the delete
                // runs and the data is read again. The duplicatesDeleted flag makes the second
                // pass break even if duplicates remain.
                while (true)
                {
                    SqlDataAdapter sqlda = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    SqlConnection sqlcon = this.getConnection(false);
                    // With the inner join, a backup_setting row with no matching registry row is
                    // left out of the result.
                    string readQry = "select Bs_isServer, bs_system_wise_backup_interval, Bs_backup_date_wise_create, Bs_system, Bs_backup_location, Bs_autobackup, bs_autobackup_intervel, Bs_incremental_backup, Bs_incremental_backup_interval, bs_autobackup_location, bs_active, bs_createdDate, bs_modifyDate, (bs_TimeStamp + 0) as bs_TimeStamp, bs_system_id, bs_manual_backup, bs_manual_backup_ts, bs_manual_backup_remainder_days, bs_manual_backup_save_location, bs_manual_backup_default_location, bs_manual_backup_log_ts, bs_manual_backup_log, bs_app_exit_backup_date_time, bs_app_exit_backup_location, bs_app_exit_backup_log_ts, bs_app_exit_backup_log, dbsr_system_id, dbsc_backup_excluded, bs_app_exist_interval from backup_setting as bs with(nolock) inner join database_backup_system_registry as dbsr with(nolock) on dbsr.dbsr_system_id = bs.bs_system_id";
                    if (!fetchAllrecord)
                    {
                        readQry += " where bs_active = 1";
                    }
                    // Newest first, so callers that filter the view and take row 0 get the newest
                    // matching row.
                    readQry += " order by bs_TimeStamp desc";
                    SqlCommand sqlcmd = new SqlCommand(readQry, sqlcon);
                    sqlda.SelectCommand = sqlcmd;
                    sqlda.Fill(ds, "Create DataView");
                    sqlda.Dispose();
                    sqlcmd.Dispose();
                    sqlcon.Close();

                    dt_res = ds.Tables[0];
                    ds.Dispose();

                    #region | remove duplicate system id from backup setting |
                    // Lists every bs_system_id that occurs more than once in this read. A null id
                    // is grouped like any other value.
                    List<string> dt_sysid_list = dt_res.AsEnumerable().Select(dr => dr.Field<string>("bs_system_id")).GroupBy(x => x).Where(g => g.Count() > 1).Select(g => g.Key).ToList();

                    if (dt_sysid_list.Count > 0 && !duplicatesDeleted)
                    {
                        try
                        {
                            // The delete keeps the highest bs_id for each bs_system_id across the
                            // whole table. That includes inactive rows and rows hidden by the
                            // join, not only the rows seen in this read.
                            SQLCMD.executeNonQuery("delete from backup_setting where bs_id not in (select max(bs_id) from backup_setting group by bs_system_id)", getConnectionString(false), 500);
                            duplicatesDeleted = true;
                        }
                        catch
                        {
                            // When the delete fails, dt_res still holds the rows with duplicates,
                            // and those are returned.
                            break;
                        }
                    }
                    else
                        break;
                    #endregion
                }

                // Only SqlException is turned into null. Other exceptions reach the caller.
                return dvstatus = dt_res.DefaultView;
            }
            catch (SqlException)
            {
                return null;
            }
        }
        /// <summary>
        /// SqlDataSourceEnumerator.GetDataSources returns a table with ServerName, InstanceName,
        /// IsClustered and Version columns for the instances that answer. Any failure comes back as
        /// a plain Exception carrying only the stack trace.
        /// </summary>
        public DataView sqlAvailableInstance()
        {
            try
            {
                System.Data.Sql.SqlDataSourceEnumerator sqlSources = System.Data.Sql.SqlDataSourceEnumerator.Instance;

                DataTable sqlInstances = sqlSources.GetDataSources();
                return sqlInstances.DefaultView;
            }
            catch (Exception exe)
            {
                throw new Exception(exe.StackTrace);
            }
        }
    }
}
