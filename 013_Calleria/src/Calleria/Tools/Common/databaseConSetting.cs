/*
 * Builds SQL Server connections from settings loaded through GlobalVariables.ReadINI, and manages
 * backup_setting rows and the folders that database backups go into. getConnectionString and
 * getConnection supply the connections the other query methods use. getDatabaseBackupSetting loads
 * backup_setting joined to database_backup_system_registry and cleans up duplicate system ids.
 * insertDatabaseBackupSetting, GetDatabaseBackupSavePath and getDatabaseBackupZipFileName filter
 * that view by system id to decide what to write or where to save. The two path methods create the
 * chosen folder and delete the files already in it, so they belong before a new backup is written
 * there. Several methods rethrow SQL errors as plain Exceptions whose message is only the stack
 * trace.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using GarreDor.Common;

namespace Calleria.Tools.Common
{
    public class databaseConSetting
    {
        //--------------------------------------------------------------
        //	Public (Global) varibales
        //--------------------------------------------------------------
        /// <summary>
        /// Create common class instance
        /// </summary>
        common pv_common = new common();

        /// <summary>
        /// Create log class instance
        /// </summary>
        Log pv_log = new Log();

        //--------------------------------------------------------------
        //	Public (Global) varibales - Database Network Setting
        //--------------------------------------------------------------

        /// <summary>
        /// Database Name for Current Shop
        /// </summary>
        public string databaseName;

        /// <summary>
        /// Backup Database Name
        /// </summary>
        public string backupDatabaseName;

        /// <summary>
        /// Database Login User
        /// </summary>
        public string userName;

        /// <summary>
        /// Database Login Password
        /// </summary>
        public string password;

        /// <summary>
        /// Database Location
        /// </summary>
        public string databaseServer;

        /// <summary>
        /// the current system name
        /// </summary>
        public string currentSystemName;

        /// <summary>
        /// the installation path
        /// </summary>
        public string installationPath;

        /// <summary>
        /// used to get/set SqlServer Server Name
        /// </summary>
        public string ServerName;

        /// <summary>
        /// used to get/set SqlServer Default Instance Name
        /// </summary>
        public string InstanceName;

        /// <summary>
        /// used to get/set Sqlserve Port Number
        /// </summary>
        public string Port;


        //--------------------------------------------------------------
        //	Constructor and Destructor
        //-------------------------------------------------------------- 

        public databaseConSetting()
        {
            // The fields are copied once here from GlobalVariables, after ReadINI.
            // getConnectionString does not use these fields and calls ReadINI again itself, so
            // later settings changes reach new connections but not these fields.
            GlobalVariables.ReadINI();
            installationPath = pv_common.getInstallPath();
            databaseServer = GlobalVariables.SQLServerDataSource;
            databaseName = GlobalVariables.SqlDatabaseName;
            userName = GlobalVariables.SqlUserId;
            password = GlobalVariables.SqlPassword;
            // Fixed value, not read from the settings.
            backupDatabaseName = "calleria";

            ServerName = GlobalVariables.ServerName;
            InstanceName = GlobalVariables.SqlInstanceName;
            Port = GlobalVariables.SqlPort;
            currentSystemName = pv_common.getCurrentSystemName();
        }

        //--------------------------------------------------------------
        //	Public Functions Functions
        //--------------------------------------------------------------

        #region Functions

        public string getConnectionString(bool connectMasterDatabase)
        {
            // Settings are reread on every call, so each connection string reflects the settings
            // GlobalVariables holds at that moment.
            GlobalVariables.ReadINI();
            SqlConnectionStringBuilder sqlConStrBuilder = new SqlConnectionStringBuilder();
            sqlConStrBuilder.DataSource = GlobalVariables.SQLServerDataSource;
            sqlConStrBuilder.UserID = GlobalVariables.SqlUserId;
            sqlConStrBuilder.Password = GlobalVariables.SqlPassword;
            sqlConStrBuilder.PersistSecurityInfo = true;
            // true targets master; false targets the configured database name.
            if (connectMasterDatabase)
            {
                sqlConStrBuilder.InitialCatalog = "master";
            }
            else
            {
                sqlConStrBuilder.InitialCatalog = GlobalVariables.SqlDatabaseName;
            }
            sqlConStrBuilder.WorkstationID = System.Environment.MachineName;
            // Uses the default time limit of a fresh builder for opening the connection.
            sqlConStrBuilder.ConnectTimeout = new SqlConnectionStringBuilder().ConnectTimeout;
            sqlConStrBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();
            // The string is taken before Clear so that clearing the builder cannot affect the
            // returned value.
            string ReturnString = sqlConStrBuilder.ConnectionString;
            sqlConStrBuilder.Clear();
            return ReturnString;
        }

        /// <summary>
        /// Returns a connection that is already open, and the caller must close it. A failed open
        /// becomes a plain Exception, so callers that catch only SqlException will not catch it.
        /// </summary>
        public SqlConnection getConnection(bool connectMasterDatabase)
        {
            SqlConnection dbCon = new SqlConnection(getConnectionString(connectMasterDatabase));
            try
            {
                dbCon.Open();
                return dbCon;
            }
            catch (SqlException ex)
            {
                // The two-cause hint is added only when both the error code and this exact English
                // message match. A localized message or any other error text falls through to the
                // bare stack trace below.
                if (ex.ErrorCode.Equals(-2146232060) && ex.Message.Equals("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible. Verify that the instance name is correct and that SQL Server is configured to allow remote connections. (provider: Shared Memory Provider, error: 40 - Could not open a connection to SQL Server)"))
                {
                    System.Text.StringBuilder stbldr = new System.Text.StringBuilder();
                    stbldr.Append("Problem occur for below the reason");
                    stbldr.Append(System.Environment.NewLine);
                    stbldr.Append("1. SQL Service Not Running.");
                    stbldr.Append(System.Environment.NewLine);
                    stbldr.Append("2. LAN Network disconnect.");
                    stbldr.Append(System.Environment.NewLine);
                    stbldr.Append(ex.StackTrace);
                    throw new Exception(stbldr.ToString());
                }
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns bsdnl_id and bsdnl_dbname for active rows of backup_setting_db_name_list, as a
        /// view over the filled table.
        /// </summary>
        public DataView getDatabaseList()
        {

            try
            {
                //--------------------------------------------------------------
                //	local variables
                //--------------------------------------------------------------
                DataView dtView = new DataView();
                SqlCommand cmd;
                SqlDataAdapter dapt = new SqlDataAdapter();
                DataSet ds = new DataSet();
                // Failures from getConnection are already plain Exceptions, so the SqlException
                // catch below does not see them and they pass through unchanged.
                SqlConnection dbCon = getConnection(false);
                //--------------------------------------------------------------
                cmd = new SqlCommand("select bsdnl_id,bsdnl_dbname from backup_setting_db_name_list with(nolock) where bsdnl_active =1", dbCon);
                dapt.SelectCommand = cmd;
                dapt.Fill(ds, "Create DataView");
                dapt.Dispose();
                cmd.Dispose();
                dbCon.Close();
                dtView = ds.Tables[0].DefaultView;
                ds.Dispose();
                return dtView;
            }
            catch (SqlException SqlExcep)
            {
                throw new Exception(SqlExcep.StackTrace);
            }
        }

        public DataTable getDatabaseListFromSysDatabases(string systemID)
        {
            try
            {
                SqlConnection dbCon = getConnection(false);
                SqlCommand cmd = new SqlCommand("usp_get_database_name_list @systemID", dbCon);
                cmd.CommandType = CommandType.Text;
                // The command may run for up to 500 seconds before it times out.
                cmd.CommandTimeout = 500;
                // A null systemID is sent as an empty string.
                cmd.Parameters.AddWithValue("@systemID", systemID ?? "");
                DataTable dtDBList = new DataTable();
                dtDBList.Load(cmd.ExecuteReader());
                cmd.Dispose();
                SQLConnection.Close(dbCon);
                return dtDBList;
            }
            catch (SqlException SqlExcep)
            {
                throw new Exception(SqlExcep.StackTrace);
            }
        }

        /// <summary>
        /// Adds or takes over a backup_setting row for systemId, but only when the active,
        /// registry-joined view has no row with that id. If the view is null because loading
        /// failed, nothing happens. Any exception ends the method without being reported to the
        /// caller.
        /// </summary>
        public void insertDatabaseBackupSetting(string systemId)
        {
            try
            {
                DataView dtView = getDatabaseBackupSetting(false);
                if (dtView != null)
                {
                    // Count 0 means this system has no active setting row yet. Otherwise the
                    // method changes nothing.
                    dtView.RowFilter = "bs_system_id='" + systemId + "'";
                    if (dtView.Count.Equals(0))
                    {
                        bool isServer = false;
                        SqlConnection dbCon = getConnection(false);

                        if (GlobalVariables.IsServer)
                        {
                            // This filter replaces the system-id filter. dtView[0] below is
                            // therefore the server row with the newest bs_TimeStamp, because of
                            // the query's ordering.
                            dtView.RowFilter = "Bs_isServer=1";

                            if (dtView.Count > 0)
                            {
                                isServer = true;
                            }
                        }

                        String strQry = "";
                        string backupLocation = "";
                        string autoBackupLocation = "";
                        if (isServer)
                        {
                            backupLocation = dtView[0]["Bs_backup_location"].ToString();
                            autoBackupLocation = dtView[0]["bs_autobackup_location"].ToString();

                            // A stored folder that does not exist on this machine is replaced with
                            // an empty value instead of being kept.
                            if (!Directory.Exists(backupLocation))
                            {
                                backupLocation = "";
                            }

                            if (!Directory.Exists(autoBackupLocation))
                            {
                                autoBackupLocation = "";
                            }

                            // This updates every row with Bs_isServer=1, moving it to this system
                            // name and id.
                            strQry = "update backup_setting set Bs_system=@systemName, bs_system_id=@systemId, Bs_backup_location=@backupLocation, bs_autobackup_location=@autoBackupLocation where Bs_isServer=1";
                        }
                        else
                        {
                            // Bs_isServer is written inline. In this branch it is 1 only when
                            // IsServer is set but no active server row was found. The new row gets
                            // manual backup on, a reminder of 2 days and an interval of 0.30.
                            strQry = "insert into backup_setting (Bs_isServer, Bs_system, bs_system_id, bs_manual_backup, bs_manual_backup_remainder_days, bs_system_wise_backup_interval,bs_manual_backup_ts) values(" + (GlobalVariables.IsServer ? "1" : "0") + ",@systemName,@systemId, 1, 2, 0.30,getdate())";
                        }
                        SqlCommand cmd = new SqlCommand(strQry, dbCon);
                        cmd.Parameters.AddWithValue("@systemName", pv_common.getCurrentSystemName() ?? "");
                        cmd.Parameters.AddWithValue("@systemId", systemId ?? "");
                        // Both location parameters are bound in either branch. The insert text
                        // does not refer to them, and they stay empty there.
                        cmd.Parameters.AddWithValue("@backupLocation", backupLocation);
                        cmd.Parameters.AddWithValue("@autoBackupLocation", autoBackupLocation);
                        cmd.ExecuteNonQuery();
                        dbCon.Close();
                    }
                }
            }
            catch (Exception E)
            {
            }
        }

        /// <summary>
        /// Picks the folder for today's backup for systemId, creates it, deletes its files and
        /// returns it. The default is the install path plus Backup and the weekday name, for
        /// example ...\Backup\Monday. When an active setting row has a non-blank
        /// bs_backup_location, that location is used instead, followed by either ddMMyyyy (day 5 of
        /// month 3 gives 0503 and then the four-digit year) when date-wise creation is on, or the
        /// weekday name when it is off.
        /// </summary>
        public string GetDatabaseBackupSavePath(string systemId, string sqlVersion, out string validationMessage)
        {
            string save_path = "";
            validationMessage = "";
            string backup_location;
            bool date_Wise_Create;

            try
            {
                // DayOfWeek turns into its enum name, such as Monday, whatever the current culture
                // is.
                save_path = GlobalVariables.installpath + "\\Backup\\" + DateTime.Now.DayOfWeek;
                DataView dtView = getDatabaseBackupSetting(true);
                if (dtView != null)
                {
                    dtView.RowFilter = "bs_active = 1 and bs_system_id='" + systemId + "'";
                    if (dtView.Count > 0)
                    {
                        // Both flags are read through their string form, which for a bit column is
                        // True or False. A NULL gives an empty string, which makes
                        // Convert.ToBoolean throw, and that exception reaches the caller.
                        bool backupExcluded = Convert.ToBoolean(dtView[0]["dbsc_backup_excluded"].ToString());
                        date_Wise_Create = Convert.ToBoolean(dtView[0]["bs_backup_date_wise_create"].ToString());
                        backup_location = dtView[0]["bs_backup_location"].ToString();

                        if (backup_location.Trim().Length > 0)
                        {
                            if (date_Wise_Create)
                            {
                                save_path = backup_location + "\\" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") + DateTime.Now.Year.ToString("0###");
                            }
                            else
                            {
                                save_path = backup_location + "\\" + DateTime.Now.DayOfWeek;
                            }
                        }
                        if (backupExcluded)
                        {
                            validationMessage = "Database backup excluded this system.";
                        }
                    }
                }

                // An excluded system gets its message, and its folder is returned without being
                // created or emptied.
                if (validationMessage.Trim().Equals(""))
                {
                    if (!Directory.Exists(save_path))
                    {
                        Directory.CreateDirectory(save_path);
                    }

                    string[] files = Directory.GetFiles(save_path);
                    foreach (string file in files)
                    {
                        // Only files directly in the folder are deleted; subfolders and their
                        // contents stay.
                        File.Delete(file);
                    }
                }
            }
            catch (Exception E)
            {
                throw E;
            }
            return save_path;
        }

        /// <summary>
        /// Same folder rule as GetDatabaseBackupSavePath, then returns the full path of
        /// calleria_&lt;sqlVersion&gt;.zip inside it; returns an empty string when the system is
        /// excluded.
        /// </summary>
        public string getDatabaseBackupZipFileName(string systemId, string sqlVersion, out string validationMessage)
        {
            validationMessage = "";
            string save_path = "";

            try
            {
                // Fallback folder, used when the chosen location cannot be created.
                string save_path_default = GlobalVariables.installpath + "\\Backup\\" + DateTime.Now.DayOfWeek;
                String file_name = save_path_default;
                String zipFileName = "calleria_" + sqlVersion + ".zip";

                DataView dtView = getDatabaseBackupSetting(true);
                if (dtView != null)
                {
                    dtView.RowFilter = "bs_active = 1 and bs_system_id='" + systemId + "'";
                    if (dtView.Count > 0)
                    {
                        bool backupExcluded = Convert.ToBoolean(dtView[0]["dbsc_backup_excluded"].ToString());
                        bool date_Wise_Create = Convert.ToBoolean(dtView[0]["bs_backup_date_wise_create"].ToString());
                        string backup_location = dtView[0]["bs_backup_location"].ToString();

                        if (backup_location.Trim().Length > 0)
                        {
                            if (date_Wise_Create)
                            {
                                file_name = backup_location + "\\" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") + DateTime.Now.Year.ToString("0###");
                            }
                            else
                            {
                                file_name = backup_location + "\\" + DateTime.Now.DayOfWeek;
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
                    bool check_backup_location = true;
                    // If creating the chosen folder throws, the default folder under the install
                    // path is created and used, instead of the method failing.
                    try
                    {
                        if (!Directory.Exists(file_name))
                        {
                            Directory.CreateDirectory(file_name);
                        }
                    }
                    catch (Exception e1)
                    {
                        check_backup_location = false;
                    }

                    if (!check_backup_location)
                    {
                        if (!Directory.Exists(save_path_default))
                        {
                            Directory.CreateDirectory(save_path_default);
                        }
                        file_name = save_path_default;
                    }

                    // The returned path names the zip file inside the folder. If a directory
                    // already has that name, it is emptied and removed so the name is free for the
                    // file.
                    save_path = file_name + "\\" + zipFileName;
                    if (Directory.Exists(save_path))
                    {
                        string[] files = Directory.GetFiles(save_path);
                        foreach (string file in files)
                        {
                            File.Delete(file);
                        }
                        Directory.Delete(save_path);
                    }

                    if (!Directory.Exists(file_name))
                    {
                        Directory.CreateDirectory(file_name);
                    }

                    // Every file directly in the folder is deleted before the path is returned,
                    // including any existing zip of the same name.
                    string[] dfiles = Directory.GetFiles(file_name);
                    foreach (string file in dfiles)
                    {
                        File.Delete(file);
                    }
                }
            }
            catch (Exception E)
            {
                throw E;
            }
            return save_path;
        }

        /// <summary>
        /// Returns each registry row with how long ago its backup was downloaded, split by DATEDIFF
        /// and modulo into Year, Month, Week, Day, Hour, Minute and Second columns. DATEDIFF counts
        /// boundaries crossed, so 23:59 to 00:01 the next day gives Day 1, Hour 1, Minute 2. Only
        /// Second is forced to 0 for the literal timestamp in the CASE; the other columns still
        /// count from it. Rows are ordered by backup time ascending, then download time descending.
        /// This method uses the connection string passed in, not one built by getConnectionString.
        /// </summary>
        public DataTable GetSystemWiseBackupData(String sqlconnectionstring)
        {
            return SQLDT.dataTable("select dbsr_system_name, dbsr_backup_ts, dbsr_backup_download_ts, DATEDIFF(year, dbsr_backup_download_ts, getdate()) as [Year], DATEDIFF(month, dbsr_backup_download_ts, getdate()) % 12  as [Month], DATEDIFF(week, dbsr_backup_download_ts, getdate()) % 4 as [Week], DATEDIFF(day, dbsr_backup_download_ts, getdate()) % 7  as [Day], DATEDIFF(Hour, dbsr_backup_download_ts, getdate()) % 24 as [Hour], DATEDIFF(minute, dbsr_backup_download_ts, getdate()) % 60 as [Minute], case when dbsr_backup_download_ts='1900-01-01 00:00:00.000' then 0 else DATEDIFF(second, dbsr_backup_download_ts, getdate()) % 60 end as [Second], dbsr_backup_file_in_server_location, dbsr_backup_download_location, dbsr_backup_log, dbsr_backup_download_log, dbsr_system_id, dbsc_backup_excluded, dbsc_backup_notify_dnd from database_backup_system_registry with(nolock) order by dbsr_backup_ts,dbsr_backup_download_ts desc", sqlconnectionstring, 500);
        }

        /// <summary>
        /// Loads backup_setting rows joined to their registry entries, newest bs_TimeStamp first,
        /// and only active rows unless fetchAllrecord is true. A row with no registry entry is left
        /// out by the inner join. Returns null on a SqlException, and callers check for that null.
        /// </summary>
        public DataView getDatabaseBackupSetting(bool fetchAllrecord)
        {
            try
            {
                DataTable dt = null;
                bool cleanupDone = false;
                // Reloads once after a cleanup when a bs_system_id appears twice in the loaded rows.
                while (true)
                {
                    DataView dtView = new DataView();
                    SqlDataAdapter dapt = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    SqlConnection dbCon = getConnection(false);


                    string dbNameFilter = "select Bs_isServer, bs_system_wise_backup_interval, Bs_backup_date_wise_create, Bs_system, Bs_backup_location, Bs_autobackup, bs_autobackup_intervel, Bs_incremental_backup, Bs_incremental_backup_interval, bs_autobackup_location, bs_active, bs_createdDate, bs_modifyDate, (bs_TimeStamp + 0) as bs_TimeStamp, bs_system_id, bs_manual_backup, bs_manual_backup_ts, bs_manual_backup_remainder_days, bs_manual_backup_save_location, bs_manual_backup_default_location, bs_manual_backup_log_ts, bs_manual_backup_log, bs_app_exit_backup_date_time, bs_app_exit_backup_location, bs_app_exit_backup_log_ts, bs_app_exit_backup_log, dbsr_system_id, dbsc_backup_excluded, bs_app_exist_interval from backup_setting as bs with(nolock) inner join database_backup_system_registry as dbsr with(nolock) on dbsr.dbsr_system_id = bs.bs_system_id";

                    if (!fetchAllrecord) { dbNameFilter += " where bs_active = 1"; }

                    dbNameFilter += " order by bs_TimeStamp desc";

                    SqlCommand cmd = new SqlCommand(dbNameFilter, dbCon);

                    dapt.SelectCommand = cmd;
                    dapt.Fill(ds, "Create DataView");
                    dapt.Dispose();
                    cmd.Dispose();
                    dbCon.Close();
                    dt = ds.Tables[0];
                    ds.Dispose();


                    // Field<string> needs bs_system_id to be a string column. NULL ids group under
                    // one key, so two NULLs count as a duplicate.
                    List<string> duplicateIds = dt.AsEnumerable()
                             .Select(dr => dr.Field<string>("bs_system_id"))
                             .GroupBy(x => x)
                             .Where(g => g.Count() > 1)
                             .Select(g => g.Key)
                             .ToList();
                    // The loop stops when there are no duplicates or after one cleanup, so the
                    // query runs at most twice. If the delete fails, the duplicated result is
                    // returned as loaded.
                    if (duplicateIds.Count <= 0 || cleanupDone)
                    {
                        break;
                    }
                    else
                    {
                        try
                        {
                            // Keeps only the row with the highest bs_id for each bs_system_id
                            // across the whole table, active or not. For example, ids 4 and 9 for
                            // one system leave only 9.
                            SQLCMD.executeNonQuery("delete from backup_setting where bs_id not in (select max(bs_id) from backup_setting group by bs_system_id)", getConnectionString(false), 500);
                            cleanupDone = true;
                        }
                        catch
                        {
                            break;
                        }
                    }
                }
                // The view is over the table from the last load, with no row filter set. Callers
                // set RowFilter on it themselves.
                DataView view = dt.DefaultView;


                return view;


            }
            catch (SqlException SqlExcep)
            {
                return null;
            }
        }
        #endregion

        //--------------------------------------------------------------
        //	SQL Server functions
        //--------------------------------------------------------------

        #region Sql Server functions

        // ----------------------------------------------------------------------
        // Function Type: Public
        // Function Name: sqlAvailableInstance
        // Parameters passed 
        // required by the function
        // ----------------------------------------------------------------------		
        // --------- NIL ----------------------------------------------------------
        // ----------------------------------------------------------------------

        //------------------------------------------------------------------
        // What this function does with the passed parameters
        // and what does it return.
        //------------------------------------------------------------------
        // Collects the list of available sql server instaces in client machine
        // Returns DataView object
        // ----------------------------------------------------------------------

        /// <summary>
        /// Collects the list of available sql server instaces in client machine
        /// </summary>
        /// <returns>Returns DataView object</returns>		
        public DataView sqlAvailableInstance()
        {
            try
            {
                //--------------------------------------------------------------
                //	local varaibles
                //--------------------------------------------------------------
                System.Data.Sql.SqlDataSourceEnumerator instance = System.Data.Sql.SqlDataSourceEnumerator.Instance;
                // GetDataSources lists instances visible on the network, not only on this machine,
                // and returns the columns ServerName, InstanceName, IsClustered and Version.
                DataTable dtSources = instance.GetDataSources();
                //--------------------------------------------------------------

                return dtSources.DefaultView;
            }
            catch (Exception SqlExcep)
            {
                // Any failure, including one from the enumerator, becomes a plain Exception
                // carrying only the stack trace.
                throw new Exception(SqlExcep.StackTrace);
            }
        }
        #endregion
    }
}
