/*
 * Runs as a Windows service that, on a server install not marked as a web host, drives periodic
 * database work from four timers held in fields. OnStart loads global settings, baseSetting
 * creates the timers, and the backup check then runs once straight away on the thread pool. Each
 * working tick handler disables its own timer on entry so runs do not overlap: auto-backup checks
 * every 30 seconds, license refresh plus a CRM post every 30 seconds, and a backup request at a
 * database-set interval with a local fallback. PostToCRMServer sends at most one pending row per
 * call.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;

using System.Windows.Forms;
using System.Management;

using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Timers;
using Calleria.Tools.Common;

using System.Data.Odbc;
using Microsoft.Win32;
using System.Security.Principal;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;

namespace melteLor
{
    public partial class Service : ServiceBase
    {
        /// <summary>
        /// Shared logger for every handler; the timers raise their ticks on pool threads, so it may
        /// be called from several threads at once.
        /// </summary>
        Log pv_Log = new Log();
        common pv_Common = new common();
        /// <summary>
        /// Created lazily by addSchedulerProcessed and never cleared; it keeps one row per
        /// scheduler id, process time and day already handled for the life of the process.
        /// </summary>
        DataTable schedulerProcessed = null;
        private bool YesterdayBackupToSafty = false;

        public Service()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null until baseSetting creates them, which happens only on a server install not marked
        /// as web host; OnStop tests each for null before stopping it.
        /// </summary>
        System.Timers.Timer pv_AutoBackupCheckTimer = null;
        System.Timers.Timer pv_NormalBackupTakenCheckTimer = null;
        System.Timers.Timer pv_AlertSchedulerCheckTimer = null;
        System.Timers.Timer pv_LicenseUpdateCheckTimer = null;

        static ThreadStart ms;
        protected override void OnStart(string[] args)
        {
            try
            {
                // Settings must be loaded first, because baseSetting and the tick handlers read
                // IsServer and the SQL connection values from these globals.
                GarreDor.Common.GlobalVariables.ReadINI();
                pv_Log.WriteInformationLog("melteLor started");

                #region Timer is set to null...

                // baseSetting only creates a timer whose field is null, so clearing these three
                // makes each start build fresh ones; pv_AutoBackupCheckTimer is not cleared, and
                // an existing instance is kept as it is.
                pv_AlertSchedulerCheckTimer = null;
                pv_LicenseUpdateCheckTimer = null;
                pv_NormalBackupTakenCheckTimer = null;


                #endregion

                baseSetting();
                base.OnStart(args);

                #region pv_NormalBackupTakenCheckTimer_Tick ...
                // The field is non-null only when baseSetting created it. The check runs once now
                // on a pool thread so the first backup request does not wait the initial 30
                // minutes, and its errors are logged rather than failing startup.
                if (pv_NormalBackupTakenCheckTimer != null)
                {
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        try
                        {
                            pv_NormalBackupTakenCheckTimer_Tick(pv_NormalBackupTakenCheckTimer, null);
                        }
                        catch (Exception ex)
                        {
                            pv_Log.WriteErrorLog(ex);
                        }
                    });
                }
                #endregion
            }
            catch (Exception ex)
            {
                pv_Log.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Creates the timers only when IsServer is true and the WebHostServer install setting is
        /// not "1"; otherwise it logs and calls Stop(). Each timer is set up in its own try block
        /// so one failure does not stop the others from being created.
        /// </summary>
        private void baseSetting()
        {
            try
            {
                if (GarreDor.Common.GlobalVariables.IsServer)
                {
                    string webhostserver = Calleria.Tools.Common.SetupConfigIni.read("WebHostServer", "InstallSettings");

                    if (webhostserver.Equals("1") == false)
                    {
                        #region pv_AutoBackupCheckTimer
                        try
                        {
                            if (pv_AutoBackupCheckTimer == null)
                            {
                                pv_AutoBackupCheckTimer = new System.Timers.Timer();
                                pv_AutoBackupCheckTimer.AutoReset = true;
                                // Removing before adding keeps a single subscription even if this
                                // block runs again on the same instance; removing a handler that
                                // was never added does nothing.
                                pv_AutoBackupCheckTimer.Elapsed -= new ElapsedEventHandler(pv_AutoBackupCheckTimer_Tick);
                                pv_AutoBackupCheckTimer.Elapsed += new ElapsedEventHandler(pv_AutoBackupCheckTimer_Tick);
                                // AutoReset is true, but the tick sets Enabled to false on entry,
                                // so the 30 second period only matters while the timer is enabled.
                                pv_AutoBackupCheckTimer.Interval = 30000; // 30 Secend
                                pv_AutoBackupCheckTimer.Enabled = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            pv_Log.WriteErrorLog(ex);
                        }
                        #endregion

                        #region pv_AlertSchedulerCheckTimer
                        try
                        {
                            if (pv_AlertSchedulerCheckTimer == null)
                            {
                                pv_AlertSchedulerCheckTimer = new System.Timers.Timer();
                                // With AutoReset false and an empty tick handler, this timer
                                // elapses once, 30 seconds after start, and nothing enables it
                                // again.
                                pv_AlertSchedulerCheckTimer.AutoReset = false;
                                pv_AlertSchedulerCheckTimer.Interval = 30000; // 30 Secend;
                                pv_AlertSchedulerCheckTimer.Elapsed -= new ElapsedEventHandler(pv_AlertSchedulerCheckTimer_Tick);
                                pv_AlertSchedulerCheckTimer.Elapsed += new ElapsedEventHandler(pv_AlertSchedulerCheckTimer_Tick);
                                pv_AlertSchedulerCheckTimer.Enabled = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            pv_Log.WriteErrorLog(ex);
                        }
                        #endregion
                       
                        #region pv_NormalBackupTakenCheckTimer
                        try
                        {
                            if (pv_NormalBackupTakenCheckTimer == null)
                            {
                                pv_NormalBackupTakenCheckTimer = new System.Timers.Timer();
                                pv_NormalBackupTakenCheckTimer.AutoReset = false;
                                pv_NormalBackupTakenCheckTimer.Elapsed -= new ElapsedEventHandler(pv_NormalBackupTakenCheckTimer_Tick);
                                pv_NormalBackupTakenCheckTimer.Elapsed += new ElapsedEventHandler(pv_NormalBackupTakenCheckTimer_Tick);
                                // Starts at 30 minutes (1,800,000 ms); each tick replaces this
                                // with the interval from the backup settings.
                                pv_NormalBackupTakenCheckTimer.Interval = 1800000;//30 min
                                pv_NormalBackupTakenCheckTimer.Enabled = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            pv_Log.WriteErrorLog(ex);
                        }
                        #endregion

                        #region pv_LicenseUpdateCheckTimer
                        try
                        {
                            if (pv_LicenseUpdateCheckTimer == null)
                            {
                                pv_LicenseUpdateCheckTimer = new System.Timers.Timer();
                                pv_LicenseUpdateCheckTimer.AutoReset = false;
                                pv_LicenseUpdateCheckTimer.Elapsed -= new ElapsedEventHandler(pv_LicenseUpdateCheckTimer_Tick);
                                pv_LicenseUpdateCheckTimer.Elapsed += new ElapsedEventHandler(pv_LicenseUpdateCheckTimer_Tick);
                                // The first license check runs synchronously here during startup,
                                // before the 30 second interval is set. The tick enables the timer
                                // at its end, and the next two lines then set the interval and
                                // enable it.
                                pv_LicenseUpdateCheckTimer_Tick(pv_LicenseUpdateCheckTimer, null);
                                pv_LicenseUpdateCheckTimer.Interval = 30000;
                                pv_LicenseUpdateCheckTimer.Enabled = true;
                            }
                        }
                        catch (Exception e)
                        {
                            pv_Log.WriteErrorLog(e);
                        }
                        #endregion
                         
                        
                    }
                    else
                    {
                        pv_Log.WriteErrorLog(new Exception("MelteLor Service Stopped. Due to host server not support. log write from baseSetting"));
                        // Stop() runs the service's stop path, including OnStop, which only
                        // touches timers that already exist.
                        Stop();
                    }
                }
                else
                {
                    pv_Log.WriteErrorLog(new Exception("MelteLor Service Stopped. Due to client system not support. log write from baseSetting"));
                    Stop();
                }
            }
            catch (Exception ex)
            {
                pv_Log.WriteErrorLog(ex);
            }
            pv_Log.WriteBackupTakenErrorLog("pv_AutoBackupCheckTimer [Interval : " + pv_AutoBackupCheckTimer.Interval + "], Enabled : " + pv_AutoBackupCheckTimer.Enabled + "]");
            pv_Log.WriteBackupTakenErrorLog("pv_NormalBackupTakenCheckTimer [Interval : " + pv_NormalBackupTakenCheckTimer.Interval + ", Enabled : " + pv_NormalBackupTakenCheckTimer.Enabled + "]");

        }

        /// <summary>
        /// Stops and disables every timer that exists, then clears three of the fields so the next
        /// OnStart recreates them; pv_AutoBackupCheckTimer keeps its stopped instance. Errors are
        /// logged, not rethrown.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
               
                if (pv_AlertSchedulerCheckTimer != null)
                {
                    pv_AlertSchedulerCheckTimer.Stop();
                    pv_AlertSchedulerCheckTimer.Enabled = false;
                }
               
                if (pv_AutoBackupCheckTimer != null)
                {
                    pv_AutoBackupCheckTimer.Stop();
                    pv_AutoBackupCheckTimer.Enabled = false;
                }
                
                if (pv_LicenseUpdateCheckTimer != null)
                {
                    pv_LicenseUpdateCheckTimer.Stop();
                    pv_LicenseUpdateCheckTimer.Enabled = false;
                }
                if (pv_NormalBackupTakenCheckTimer != null)
                {
                    pv_NormalBackupTakenCheckTimer.Stop();
                    pv_NormalBackupTakenCheckTimer.Enabled = false;
                }

                pv_AlertSchedulerCheckTimer = null;

                pv_LicenseUpdateCheckTimer = null;
                
                pv_NormalBackupTakenCheckTimer = null;

                pv_Log.WriteInformationLog("melteLor stopped");
                base.OnStop();
            }
            catch (Exception ex)
            {
                pv_Log.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Disables itself first. It starts a check only when WebHostServer is not "1" and the
        /// DBMaintainOpen lock check returns an empty string. On a non-empty answer or any
        /// exception it re-enables the timer to try again in 30 seconds. If the setting reads "1",
        /// nothing here re-enables the timer.
        /// </summary>
        private void pv_AutoBackupCheckTimer_Tick(object sender, ElapsedEventArgs e)
        {
            pv_AutoBackupCheckTimer.Enabled = false;
            try
            {

                string webhostserver = SetupConfigIni.read("WebHostServer", "InstallSettings");

                if (webhostserver.Equals("1") == false)
                {
                    try
                    {
                        string DBMaintainlockRespose = SQLDB.checkDBLock(GarreDor.Common.GlobalVariables.ServerName, GarreDor.Common.GlobalVariables.SqlInstanceName, GarreDor.Common.GlobalVariables.SqlPort, GarreDor.Common.GlobalVariables.SqlUserId, GarreDor.Common.GlobalVariables.SqlPassword, "DBMaintainOpen");
                        // Only an empty response starts a backup check; any other text skips this
                        // run and re-enables the timer.
                        if (DBMaintainlockRespose.Equals(""))
                        {
                            try
                            {

                                // On this path the handler leaves the timer disabled and passes it
                                // to checkAutoBackupProcess along with the work.
                                Thread thr = new Thread(new ThreadStart(() => new AutoBackupProcess().checkAutoBackupProcess(pv_AutoBackupCheckTimer)));
                                thr.Start();
                            }
                            catch (Exception ex)
                            {
                                pv_AutoBackupCheckTimer.Enabled = true;
                                pv_Log.WriteErrorLog(ex);
                            }
                        }
                        else
                        {
                            pv_AutoBackupCheckTimer.Enabled = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        pv_AutoBackupCheckTimer.Enabled = true;
                    }
                }
            }

            catch (Exception ex)
            {
                pv_AutoBackupCheckTimer.Enabled = true;
            }

        }

        /// <summary>
        /// Disables itself on entry and re-enables at the end; each step inside has its own try
        /// block, so failures do not block the re-enable. On a server it asks the IIS-side service
        /// for a license update and, only if that throws, falls back to local license updates. It
        /// then starts a thread to post one pending CRM row.
        /// </summary>
        private void pv_LicenseUpdateCheckTimer_Tick(object sender, ElapsedEventArgs e)
        {
            pv_LicenseUpdateCheckTimer.Enabled = false;

            if (GarreDor.Common.GlobalVariables.IsServer)
            {
                #region Update License...
                bool issuccess = true;
                try
                {
                    ObsaRen.ServerIISRequest ss = new ObsaRen.ServerIISRequest();
                    ss.LicenseUpdate();
                }
                catch (Exception ex)
                {
                    issuccess = false;
                    pv_Log.WriteErrorLog(ex);
                }

                if (issuccess == false)
                {
                    try
                    {
                        Calleria.Activation.License.Update(GarreDor.Common.GlobalVariables.IsServer, GarreDor.Common.GlobalVariables.SqlConnectionString);
                        // If License.Update succeeds, woLicense.Update runs here and again in the
                        // next block; if License.Update throws, the next block still runs
                        // woLicense.Update once.
                        Calleria.DataSync.woLicense.Update();
                    }
                    catch (Exception ex)
                    {
                        pv_Log.WriteErrorLog(ex);
                    }

                    try
                    {
                        Calleria.DataSync.woLicense.Update();
                    }
                    catch (Exception ex)
                    {
                        pv_Log.WriteErrorLog(ex);
                    }
                }
                #endregion

                #region Post To CRM Refer Not Responses
                try
                {
                    // A new thread starts on every tick, about every 30 seconds, and the tick does
                    // not wait for it; since each Post handles at most one row, a backlog drains
                    // one row per tick.
                    Thread thr = new Thread(new ThreadStart(() => PostToCRMServer.Post()));
                    thr.Start();
                }
                catch (Exception ex)
                {
                    pv_Log.WriteErrorLog(ex);
                }
                #endregion
            }
            pv_LicenseUpdateCheckTimer.Enabled = true;
        }

        /// <summary>
        /// Recomputes the timer interval from the server's backup setting row and asks the IIS-side
        /// service to take a backup. Only when that request throws does it take a local backup into
        /// a dated or weekday folder. The timer is disabled on entry and restarted at the end with
        /// any new interval, even after a failure.
        /// </summary>
        private void pv_NormalBackupTakenCheckTimer_Tick(object sender, ElapsedEventArgs e)
        {
            pv_NormalBackupTakenCheckTimer.Enabled = false;
            try
            {
                pv_Log.WriteBackupTakenErrorLog("pv_NormalBackupTakenCheckTimer_Tick IN Interval value " + pv_NormalBackupTakenCheckTimer.Interval);
                bool iiscompleted = true;
                bool backup_date_wise_create = false;
                string backup_path = "";
                #region Backup Interval Find

                try
                {
                    DataView dt = new databaseConSetting().getDatabaseBackupSetting(true);
                    if (dt != null)
                    {
                        // Picks the server row for this system id; if none exists, a default row
                        // is inserted and the settings are read again with the same filter.
                        dt.RowFilter = "Bs_isServer=1 and bs_system_id='" + Calleria.Activation.NewVersionSystemID.get() + "'";
                        if (dt.Count.Equals(0))
                        {
                            new databaseConSetting().insertDatabaseBackupSetting(Calleria.Activation.NewVersionSystemID.get());

                            dt = new databaseConSetting().getDatabaseBackupSetting(true);
                            dt.RowFilter = "Bs_isServer=1 and bs_system_id='" + Calleria.Activation.NewVersionSystemID.get() + "'";
                        }

                        double defaultInterval = (30 * 60000);
                        double interval = defaultInterval;
                        if (dt.Count > 0)
                        {
                            backup_date_wise_create = Convert.ToBoolean(dt[0]["bs_backup_date_wise_create"].ToString());
                            backup_path = dt[0]["bs_backup_location"].ToString();

                            double hours = Convert.ToDouble(dt[0]["bs_system_wise_backup_interval"]);
                            // Values below 1 use their fractional digits times 100 as minutes: 0.5
                            // gives z = 50, so 50 minutes or 3,000,000 ms, and 0 gives z = 0,
                            // which falls back to 30 minutes. Values of 1 or more are hours: 2
                            // gives 120 minutes or 7,200,000 ms.
                            if (hours < 1)
                            {
                                int y = 100;                               
                                int z = (int)((hours - (int)hours) * y);
                                interval = (1000 * 60) * (z.Equals(0) ? 30 : z);
                            }
                            else
                            {
                                interval = (1000 * 60) * (hours * 60);
                            }
                        }
                        // A negative setting is caught here: -0.2 gives z = -20 and an interval of
                        // -1,200,000 ms, which is replaced by the 30 minute default.
                        if (interval <= 0)
                        {
                            interval = defaultInterval;
                        }
                        // The timer is disabled at this point, so a new interval takes effect when
                        // Start() is called at the end of the tick.
                        if (pv_NormalBackupTakenCheckTimer.Interval.Equals(interval) == false)
                        {
                            pv_NormalBackupTakenCheckTimer.Interval = interval;
                        }
                    }
                }
                catch (Exception ex)
                {
                    pv_Log.WriteBackupTakenErrorLog(ex.Message);
                }

                #endregion

                try
                {
                    pv_Log.WriteBackupTakenInformationLog("Backup Taken Request Start :");
                    // If this request returns without throwing, iiscompleted stays true and no
                    // local backup is taken.
                    ObsaRen.ServerIISRequest req = new ObsaRen.ServerIISRequest();
                    req.TakeBackup();
                    pv_Log.WriteBackupTakenInformationLog("Backup Taken Request Completed :");
                }
                catch (Exception ex)
                {
                    iiscompleted = false;
                    // This one connection-closed message is not logged, but it still counts as a
                    // failure and leads to the local backup below.
                    if (ex.Message.Equals("The underlying connection was closed: An unexpected error occurred on a receive.") == false)
                    {
                        pv_Log.WriteBackupTakenInformationLog("Backup Taken Request Error Please Check In BackupTakenErrorLog File");
                        pv_Log.WriteBackupTakenErrorLog(ex.Message);
                    }

                }


                if (iiscompleted == false)
                {
                    // A null, empty or whitespace location falls back to a Backup folder under
                    // installpath, and the folder is created if missing.
                    backup_path = (backup_path == null) ? "" : backup_path;
                    backup_path = backup_path.Trim().Equals("") ? GarreDor.Common.GlobalVariables.installpath + "\\Backup" : backup_path;
                    if (!Directory.Exists(backup_path))
                    {
                        Directory.CreateDirectory(backup_path);
                    }

                    string dirpath = "";
                    if (backup_date_wise_create)
                    {
                        // Date-wise folders are named day, month and year with zero padding: day 5
                        // of month 3 gives 0503 followed by the four-digit year. Otherwise the
                        // weekday enum name is used, which gives at most seven folders.
                        dirpath = backup_path + "\\" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") + DateTime.Now.Year.ToString("0###");
                    }
                    else
                    {
                        dirpath = backup_path + "\\" + DateTime.Now.DayOfWeek;
                    }

                    if (!Directory.Exists(dirpath))
                    {
                        Directory.CreateDirectory(dirpath);
                    }

                    pv_Log.WriteBackupTakenErrorLog("iisbackuptakenworkingnow is : " + iiscompleted);
                    // The text returned by the local backup call is written to the backup-taken
                    // log.
                    pv_Log.WriteBackupTakenErrorLog(Calleria.Tools.Common.ApplicationCommon.melteLorDBBackupTaken(dirpath, Calleria.Activation.NewVersionSystemID.get()));
                }
                pv_Log.WriteBackupTakenErrorLog("pv_NormalBackupTakenCheckTimer_Tick OUT Interval value " + pv_NormalBackupTakenCheckTimer.Interval);
            }
            catch (Exception ex)
            {
                pv_Log.WriteBackupTakenErrorLog(ex.Message);
            }
            // Restarts the timer with its current interval whether or not the steps above failed.
            pv_NormalBackupTakenCheckTimer.Start();
        }

        private void pv_AlertSchedulerCheckTimer_Tick(object sender, ElapsedEventArgs e)
        {
           
        }

        /// <summary>
        /// Returns true and adds a row the first time a scheduler id and process time is recorded
        /// for today. It returns false for a repeat on the same day, or if anything throws, for
        /// example when a single quote in either value breaks the Select filter.
        /// </summary>
        private bool addSchedulerProcessed(string schedulerId, string schedulerProcessTime)
        {
            try
            {
                if (schedulerProcessed == null)
                {
                    schedulerProcessed = new DataTable();
                    schedulerProcessed.Columns.Add("SchedulerId", typeof(string));
                    schedulerProcessed.Columns.Add("SchedulerProcessTime", typeof(string));
                    schedulerProcessed.Columns.Add("SchedulerProcessDate", typeof(DateTime));
                }

                // Rows are matched on all three columns; rows from earlier days stay in the table
                // but no longer match DateTime.Today.
                DataRow[] dr = schedulerProcessed.Select("SchedulerId='" + schedulerId + "' and SchedulerProcessTime='" + schedulerProcessTime + "' and SchedulerProcessDate='" + DateTime.Today + "'");

                if (dr.Length.Equals(0))
                {
                    DataRow newValue = schedulerProcessed.NewRow();
                    newValue["SchedulerId"] = schedulerId;
                    newValue["SchedulerProcessTime"] = schedulerProcessTime;
                    newValue["SchedulerProcessDate"] = DateTime.Today;
                    schedulerProcessed.Rows.Add(newValue);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }


    /// <summary>
    /// Sends pending CRM posts stored in post_to_crm_server, one row per call. Rows with status P
    /// are read, the first is sent, and that row becomes C or E with the reply message. An
    /// exception after the row was picked sets it to E with the exception text.
    /// </summary>
    public static class PostToCRMServer
    {
        private static Calleria.Tools.Common.Log pv_Log = new Calleria.Tools.Common.Log();
        public static void Post()
        {
            SqlConnection conn = null;
            // Stays 0 until a row is picked; the catch block only writes an error status when it
            // is above 0.
            long ptcs_id = 0;
            try
            {
                // Without internet access the call does nothing and every row stays pending.
                if (Calleria.Tools.Common.InternetCommon.IsInternetAvailable())
                {
                    // Reloads the global settings that supply the connection string used below.
                    GarreDor.Common.GlobalVariables.ReadINI();
                    conn = new SqlConnection(GarreDor.Common.GlobalVariables.SqlConnectionString);
                    SqlCommand sqlCmd = new SqlCommand();
                    DataTable dt = new DataTable();

                    conn.Open();
                    sqlCmd.CommandType = CommandType.Text;
                    sqlCmd.CommandText = "select * from post_to_crm_server with(nolock) where ptcs_satus='P'";
                    sqlCmd.Connection = conn;
                    // All pending rows are loaded, but only Rows[0] is processed; the rest wait
                    // for later calls.
                    dt.Load(sqlCmd.ExecuteReader());
                    sqlCmd.Dispose();
                    conn.Close();
                    if (dt.Rows.Count > 0)
                    {
                        ptcs_id = Convert.ToInt64(dt.Rows[0]["ptcs_id"].ToString());
                        string ptcs_satus = dt.Rows[0]["ptcs_satus"].ToString();
                        string ptcs_data = dt.Rows[0]["ptcs_data"].ToString();
                        string ptcs_crm_error = dt.Rows[0]["ptcs_crm_error"].ToString();
                        string responses = Calleria.Activation.CRMServerRequest.crmRFCRData(ptcs_data, true);
                        // An empty reply leaves the row at P, so it is sent again on a later call.
                        if (responses.Length > 0)
                        {
                            Calleria.Activation.objCRM_RFCRData msg = Calleria.Activation.CRMDataContract.json_To_objCRM_RFCRData(responses);
                           
                            ptcs_crm_error = msg.Message;
                            if (msg.PostId > 0)
                            {
                            }
                            conn = new SqlConnection(GarreDor.Common.GlobalVariables.SqlConnectionString);
                            conn.Open();

                            sqlCmd = new SqlCommand("update post_to_crm_server set ptcs_satus = @ptcs_satus, ptcs_crm_error = @ptcs_crm_error where ptcs_id = @ptcs_id", conn);
                            sqlCmd.CommandType = CommandType.Text;
                            sqlCmd.Parameters.Add("@ptcs_id", SqlDbType.Int);
                            sqlCmd.Parameters["@ptcs_id"].Value = ptcs_id;
                            // The reply's Error flag decides the status, E on error and C
                            // otherwise; its Message is stored in both cases.
                            if (msg.Error)
                            {
                                sqlCmd.Parameters.Add("@ptcs_satus", SqlDbType.VarChar, 5).Value = "E";
                            }
                            else
                            {
                                sqlCmd.Parameters.Add("@ptcs_satus", SqlDbType.VarChar, 5).Value = "C";
                            }


                            // The parameter size equals the message length, so the whole text is
                            // sent.
                            sqlCmd.Parameters.Add("@ptcs_crm_error", SqlDbType.VarChar, ptcs_crm_error.Length).Value = ptcs_crm_error;

                            sqlCmd.ExecuteNonQuery();
                            sqlCmd.Dispose();
                            conn.Close();
                            conn.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msgerr = ex.Message;
                pv_Log.WriteErrorLog(ex);
                #region Post To CRM Error
                try
                {
                    if (ptcs_id > 0)
                    {
                        conn = new SqlConnection(GarreDor.Common.GlobalVariables.SqlConnectionString);
                        conn.Open();

                        SqlCommand sqlCmd = new SqlCommand("update post_to_crm_server set ptcs_satus = @ptcs_satus, ptcs_crm_error = @ptcs_crm_error where ptcs_id = @ptcs_id", conn);
                        sqlCmd.CommandType = CommandType.Text;
                        sqlCmd.Parameters.Add("@ptcs_id", SqlDbType.Int);
                        sqlCmd.Parameters["@ptcs_id"].Value = ptcs_id;
                        sqlCmd.Parameters.Add("@ptcs_satus", SqlDbType.VarChar, 5).Value = "E";
                        sqlCmd.Parameters.Add("@ptcs_crm_error", SqlDbType.VarChar, msgerr.Length).Value = msgerr;

                        sqlCmd.ExecuteNonQuery();
                        sqlCmd.Dispose();
                        conn.Close();
                        conn.Dispose();
                    }
                }
                catch (Exception exc)
                {
                    pv_Log.WriteErrorLog(exc);
                }
                #endregion
            }
        }       
    }
}
