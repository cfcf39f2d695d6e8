/*
 * Runs a Windows service that, on a server machine whose local SQL Server service is running and
 * whose stored activation data allows it, sets up recurring data synchronisation on timers.
 * OnStart resets all state and starts a one-second startup timer. That timer checks the machine
 * role, the SQL service and the decrypted license, then runs the 30-second configuration check
 * once and schedules it. Each configuration check re-reads database settings and creates or drops
 * four worker timers: outbound and inbound table sync, third-party API requests, and remote
 * dashboard uploads. Every handler stops its own timer on entry and re-arms it on exit. Table and
 * API work runs on new threads, and each one is gated by a Status row kept in in-memory lists.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.ServiceProcess;
using Calleria.Tools.Common;
using System.Diagnostics;
using Calleria.DataSync;
using System.Threading;
using Calleria.Activation;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.Timers;

namespace Calleria.DataSyncService
{
    /// <summary>
    /// Holds every timer and all the shared state that the handlers read and write. All timers are
    /// System.Timers.Timer without a synchronizing object, so each Elapsed handler runs on a
    /// thread-pool thread. A handler can therefore run while OnStop or another handler changes the
    /// same fields.
    /// </summary>
    public class Service : ServiceBase
    {
        /// <summary>
        /// Startup retry timer. OnStart gives it a 1000 ms interval, and timerServiceStart_Tick
        /// rearms it after each pass until startup reaches a final outcome.
        /// </summary>
        private System.Timers.Timer timerServiceStart = null;
        /// <summary>
        /// Shared logger used by every handler. variableReset replaces it with a new instance on
        /// each start.
        /// </summary>
        Log pvlog = new Log();
        /// <summary>
        /// Holds one single-row DataTable per DataSync_Table_List id, named "T" plus the id. Its
        /// Status column decides whether a new inbound or outbound thread may start for that table.
        /// getStatusInDTStatusEntry fills the list lazily.
        /// </summary>
        List<DataTable> ldtStatusEntry = new List<DataTable>();
        /// <summary>
        /// Status tables for third-party API heads, keyed "T{a3s_id}_{a3sph_id}".
        /// getStatusIn3rdPartyStatusEntry fills the list lazily and hands the same rows to the post
        /// and get threads.
        /// </summary>
        List<DataTable> ldt3rdPartyStatusEntry = new List<DataTable>();
        /// <summary>
        /// Created only after a successful startup and fired every 30000 ms. Its handler is the
        /// only place that builds, keeps or drops the four worker timers declared below.
        /// </summary>
        private System.Timers.Timer timerConfigCheck = null;
        /// <summary>
        /// The outbound and inbound timers are built by dataSyncConfigCheck only while their field
        /// is null, with intervals from WebOrder_Server_Setting. nullTimer stops them and sets them
        /// back to null, so the next config check builds them again.
        /// </summary>
        private System.Timers.Timer timerDataSyncOutBound = null;
        private System.Timers.Timer timerDataSyncInBound = null;
        /// <summary>
        /// Built by biznsnowConfigCheck when absent and dropped by nullTimerBiznsNow. Its tick
        /// uploads settings, master data and dashboard results.
        /// </summary>
        private System.Timers.Timer timerBiznsNow = null;
        /// <summary>
        /// Interval in milliseconds parsed from bsn_interval, or 0 when the text does not parse. It
        /// is static so that the running tick's finally block picks up a value changed by the last
        /// config check.
        /// </summary>
        private static double BiznsNowSettingInterval = 0;
        /// <summary>
        /// bsn_url_id, bsn_url, bsn_active and bsn_interval are overwritten from the first
        /// biznsnow_setting row on every config pass and passed with each HTTP request by
        /// timerBiznsNow_Tick. bsn_active is compared with "True", which is how a bit column value
        /// renders through ToString.
        /// </summary>
        private static string bsn_url_id = "";
        private static string bsn_url = "";
        private static string bsn_active = "";
        private static string bsn_interval = "0";
        /// <summary>
        /// Built by thirdrdPartyConfigCheck, which rebuilds it when the configured interval or the
        /// number of active settings changes. nullTimer3rdParty drops it.
        /// </summary>
        private System.Timers.Timer timer3rdPartyRequest = null;
        /// <summary>
        /// Local server connection string, set by the startup tick before the config timer exists.
        /// Every local settings query in the handlers below uses it.
        /// </summary>
        string ls_SQLCon = "";
        /// <summary>
        /// Connection string for the remote web-order server. It is filled the first time an active
        /// WebOrder_Server_Setting row is seen and then kept for the rest of the run. The inbound
        /// tick uses it to probe the remote views.
        /// </summary>
        string rs_SQLCon = "";
        /// <summary>
        /// Batch size taken from woss_ob_reccount, where "0" is replaced by 1000. Both task types
        /// read it through the service reference when their thread runs, so the value in force at
        /// run time is used.
        /// </summary>
        int everySyncOutBoundGetRecordCount = 0;
        /// <summary>
        /// Database lock helper created during startup. Its start() result is kept in sqlConID, and
        /// OnStop passes that id back to stop().
        /// </summary>
        Calleria.Tools.Common.DataBaseLock dbl = null;
        /// <summary>
        /// Set by OnStop. It makes every later startup tick re-arm and return without doing any
        /// work.
        /// </summary>
        private static bool serviceStopProceed = false;
        /// <summary>
        /// Set once startup reaches a final outcome: started, or stopped because of a database
        /// lock, a system id mismatch or a non-server machine. After that, each startup tick only
        /// logs timer status and re-arms.
        /// </summary>
        private static bool startedSuccess = false;
        /// <summary>
        /// 0 means no lock id has been taken yet. timerConfigCheck_Tick calls dbl.start() only
        /// while the value is 0, so one id is held per run.
        /// </summary>
        Int16 sqlConID = 0;
        /// <summary>
        /// rm_vertical_id from registration_master, spliced into the third-party settings query. It
        /// stays empty until setVerticalId succeeds.
        /// </summary>
        string verticalId = "";
        /// <summary>
        /// Dashboard query list, loaded from usp_get_biznsnow_dashboard_query on the first upload.
        /// It is then reused until the next OnStart resets it.
        /// </summary>
        DataTable dtBiznsNowQuery = null;
        /// <summary>
        /// Reusable payload table with one row per dashboard query. Its schema is built once and it
        /// is cleared before each upload.
        /// </summary>
        DataTable dtBiznsNowDashboardQuery = null;
        /// <summary>
        /// Never assigned here, so Dispose finds it null and only calls the base class.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The constructor only sets ServiceName, through InitializeComponent.
        /// </summary>
        public Service() { InitializeComponent(); }

        /// <summary>
        /// Static fields survive a stop and restart inside the same process, so variableReset must
        /// run first. ReadINI then loads the server name, SQL credentials and role flag that the
        /// first tick reads.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            variableReset();
            GarreDor.Common.GlobalVariables.ReadINI();

            timerServiceStart = new System.Timers.Timer();
            // The -= has no effect on a freshly created timer, and the += attaches the startup
            // handler exactly once.
            timerServiceStart.Elapsed -= new ElapsedEventHandler(timerServiceStart_Tick);
            timerServiceStart.Elapsed += new ElapsedEventHandler(timerServiceStart_Tick);
            // The first attempt runs synchronously, before Interval and Enabled are set. Enabled
            // is set to true afterwards whatever that attempt did, so the timer fires every 1000
            // ms from then on. Once startedSuccess is true, those later ticks only write the timer
            // status log and re-arm.
            timerServiceStart_Tick(timerServiceStart, null);
            timerServiceStart.Interval = 1000;
            timerServiceStart.Enabled = true;
            base.OnStart(args);
        }

        /// <summary>
        /// Returns every field, including the static ones, to its declared starting value. Without
        /// this, a startedSuccess of true left over from an earlier run in the same process would
        /// make every startup tick skip all work. A cached dashboard query list would also outlive
        /// the restart.
        /// </summary>
        private void variableReset()
        {
            bsn_url_id = "";
            bsn_url = "";
            bsn_active = "";
            bsn_interval = "0";
            serviceStopProceed = false;
            startedSuccess = false;
            timerServiceStart = null;
            pvlog = new Log();
            ldtStatusEntry = new List<DataTable>();
            ldt3rdPartyStatusEntry = new List<DataTable>();
            timerConfigCheck = null;
            timerDataSyncOutBound = null;
            timerDataSyncInBound = null;
            timerBiznsNow = null;
            dt_API_3Party_setting = null;
            timer3rdPartyRequest = null;
            ls_SQLCon = "";
            rs_SQLCon = "";
            everySyncOutBoundGetRecordCount = 0;
            dbl = null;
            sqlConID = 0;
            verticalId = "";
            dtBiznsNowQuery = null;
            dtBiznsNowDashboardQuery = null;
        }

        /// <summary>
        /// Sets Enabled and then calls Start or Stop to match. Any exception is swallowed,
        /// including the NullReferenceException raised when the passed field is already null.
        /// Handlers can therefore call it on timers that OnStop or a nullTimer method may have
        /// cleared.
        /// </summary>
        private void timeStartStop(ref System.Timers.Timer timer, Boolean startstopstatus)
        {
            try
            {
                timer.Enabled = startstopstatus;
                if (startstopstatus) { timer.Start(); } else { timer.Stop(); }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drives startup. Each pass stops its own timer, logs every timer's state, and then takes
        /// one of three paths. It re-arms and returns when startup is already finished, the service
        /// is stopping, or SQL is not running yet. It stops the service on a database lock, a
        /// system id mismatch or a non-server machine. Otherwise it builds the config-check timer
        /// and marks startup done. On a server, any exception re-arms the timer for another try one
        /// second later.
        /// </summary>
        private void timerServiceStart_Tick(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The first status entry is written while this timer may still be enabled. The
                // second entry, written after the stop, lists all six timers, and a null field
                // stands for a timer that does not exist yet.
                List<Tuple<string, System.Timers.Timer>> lsnt = new List<Tuple<string, System.Timers.Timer>>();
                lsnt.Add(new Tuple<string, System.Timers.Timer>("timerServiceStart", this.timerServiceStart));
                Log plog = new Log();
                plog.TimerStatusLog(lsnt, "IxreVia_TimerStatus");
                // Stopping first keeps another tick from entering while this one waits on service,
                // SQL or license calls that can take longer than the 1000 ms interval.
                timeStartStop(ref this.timerServiceStart, false);

                lsnt = new List<Tuple<string, System.Timers.Timer>>();
                lsnt.Add(new Tuple<string, System.Timers.Timer>("timerServiceStart", this.timerServiceStart));
                lsnt.Add(new Tuple<string, System.Timers.Timer>("timerConfigCheck", this.timerConfigCheck));
                lsnt.Add(new Tuple<string, System.Timers.Timer>("timerDataSyncOutBound", this.timerDataSyncOutBound));
                lsnt.Add(new Tuple<string, System.Timers.Timer>("timerDataSyncInBound", this.timerDataSyncInBound));
                lsnt.Add(new Tuple<string, System.Timers.Timer>("timerBiznsNow", this.timerBiznsNow));
                lsnt.Add(new Tuple<string, System.Timers.Timer>("timer3rdPartyRequest", this.timer3rdPartyRequest));
                plog.TimerStatusLog(lsnt, "IxreVia_TimerStatus");

                // After a final outcome, every later tick lands here and only re-arms. Since the
                // status logs above run before this check, they keep being written each second.
                if (startedSuccess)
                {
                    timeStartStop(ref this.timerServiceStart, true);
                    return;
                }

                // A stop is in progress. The timer is re-armed here, but OnStop stops it and sets
                // the field to null.
                if (serviceStopProceed)
                {
                    timeStartStop(ref this.timerServiceStart, true);
                    return;
                }

                // Only a server machine runs the sync. Any other machine takes the else branch
                // below and stops the service.
                if (GarreDor.Common.GlobalVariables.IsServer)
                {
                    // Reads the Windows service of the named SQL Server instance. While it is not
                    // Running, the tick logs, re-arms and tries again a second later, with
                    // startedSuccess still false.
                    ServiceController sqlStatusCheck = new ServiceController("mssql$vstpl");
                    sqlStatusCheck.Refresh();
                    if (sqlStatusCheck.Status != ServiceControllerStatus.Running)
                    {
                        pvlog.WriteDataSyncLog("ServiceStartError", new Exception("SQL Service Not Running"));
                        timeStartStop(ref this.timerServiceStart, true);
                        return;
                    }

                    // Clearing sqlConID makes the first config check take a fresh lock id through
                    // dbl.start().
                    sqlConID = 0;
                    dbl = new Calleria.Tools.Common.DataBaseLock(GarreDor.Common.GlobalVariables.ServerName + @"\" + GarreDor.Common.GlobalVariables.SqlInstanceName, GarreDor.Common.GlobalVariables.SqlUserId, GarreDor.Common.GlobalVariables.SqlPassword, "DataSyncService");
                    // The local connection string must be set before the config check below,
                    // because every settings query there opens ls_SQLCon.
                    ls_SQLCon = Calleria.Tools.Common.SQLConnection.getServerConnection(500, "");

                    // registration_master holds the encrypted activation data. A null result is
                    // turned into an empty string so the length test below works.
                    string tmp_crm_data = Calleria.Tools.Common.SQLCMD.getFieldValue("select rm_data from registration_master", ls_SQLCon, 500);
                    if (tmp_crm_data == null) { tmp_crm_data = ""; }
                    // With empty rm_data nothing inside this block runs. startedSuccess stays
                    // false, and this method does not re-arm the startup timer on that path.
                    if (tmp_crm_data.ToString().Length > 0)
                    {
                        // The decrypted text is JSON for objActivationResponce. Its DatabaseLock
                        // flag and SecureId decide which branch follows.
                        string licencedata = Calleria.Tools.Common.CryptoEngineForLicense.Decrypt(tmp_crm_data.ToString());
                        objActivationResponce tmp_objActivationResponce = CRMDataContract.json_To_objActivationResponce(licencedata);
                        // A locked database ends startup for good. startedSuccess is set before
                        // Stop() so that any tick still firing returns early. A null, empty or
                        // whitespace lock message is replaced by "Database locked" for the log.
                        if (tmp_objActivationResponce.DatabaseLock)
                        {
                            startedSuccess = true;
                            string lockmsg = tmp_objActivationResponce.DatabaseLockMessage;
                            if (lockmsg == null) { lockmsg = ""; }
                            lockmsg = lockmsg.Trim();
                            if (lockmsg.Equals("")) { lockmsg = "Database locked"; }
                            pvlog.WriteDataSyncInformationLog("DataSyncService", "Service Stoped due to " + lockmsg + ". log write from timerServiceStart_Tick", false);
                            pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                            Stop();
                            return;
                        }
                        else
                        {
                            try
                            {
                                // CheckPrimaryServerSystemID reports a mismatch by throwing. The
                                // catch treats any exception from it as a mismatch and stops the
                                // service the same way as a database lock.
                                LicenseVerification.CheckPrimaryServerSystemID(tmp_objActivationResponce.SecureId);
                            }
                            catch (Exception err)
                            {
                                startedSuccess = true;
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "Service Stopped due to System ID mismatch. log write from timerServiceStart_Tick", false);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                                Stop();
                                return;
                            }
                        }

                        // Loaded before the first config check so that thirdrdPartyConfigCheck can
                        // build its vertical filter right away.
                        setVerticalId();

                        // Clearing these fields makes the first dataSyncConfigCheck build both
                        // web-order timers from scratch.
                        this.timerDataSyncOutBound = null;
                        this.timerDataSyncInBound = null;

                        this.timerConfigCheck = new System.Timers.Timer();
                        this.timerConfigCheck.Elapsed -= new ElapsedEventHandler(timerConfigCheck_Tick);
                        this.timerConfigCheck.Elapsed += new ElapsedEventHandler(timerConfigCheck_Tick);
                        // The first config check runs synchronously so that the worker timers
                        // exist as soon as startup completes. Its re-arm at exit enables the timer
                        // with the default interval for a moment, before the 30000 ms interval and
                        // Enabled are applied here.
                        timerConfigCheck_Tick(timerConfigCheck, null);
                        timerConfigCheck.Interval = 30000;
                        timerConfigCheck.Enabled = true;
                        // Set only after the config timer is running. If anything above throws,
                        // the catch still treats the start as unfinished.
                        startedSuccess = true;
                        pvlog.WriteDataSyncInformationLog("DataSyncService", "Service Started. log write from timerServiceStart_Tick", false);
                        pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                    }
                }
                else
                {
                    // On a non-server machine the outcome is final: startedSuccess is set, both
                    // logs are written, and the service stops itself.
                    startedSuccess = true;
                    pvlog.WriteDataSyncInformationLog("DataSyncService", "Service Stopped. Due to client system not support. log write from timerServiceStart_Tick", false);
                    pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                    pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "Service Stopped. Due to client system not support. log write from timerServiceStart_Tick", false, false);
                    pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "", false, true);
                    Stop();
                }

            }
            catch (Exception ex)
            {
                // On a server, any failure above is retried: startedSuccess goes back to false and
                // the timer is re-armed. On other machines the timer stays stopped.
                pvlog.WriteDataSyncLog("ServiceStartError", ex);
                if (GarreDor.Common.GlobalVariables.IsServer)
                {
                    startedSuccess = false;
                    timeStartStop(ref this.timerServiceStart, true);
                }
            }
        }

        /// <summary>
        /// Reads rm_vertical_id through a freshly built connection string. On failure it writes to
        /// both logs and leaves verticalId as it was, so thirdrdPartyConfigCheck tries again
        /// whenever the value is still empty.
        /// </summary>
        private void setVerticalId()
        {
            try
            {
                this.verticalId = Calleria.Tools.Common.SQLCMD.getFieldValue("select rm_vertical_id from registration_master ", Calleria.Tools.Common.SQLConnection.getServerConnection(500, ""), 500);
            }
            catch (Exception ex)
            {
                pvlog.WriteDataSyncLog("DataSyncService", ex);
                pvlog.Write3rdPartyAPISyncLog("3rdParty_DataSyncService", "Common", ex);
            }
        }

        /// <summary>
        /// Sets the stop flag first so that a startup tick running now returns early. It then stops
        /// and clears every timer and releases the database lock id. It does not wait for a handler
        /// or worker thread that is already running.
        /// </summary>
        protected override void OnStop()
        {
            serviceStopProceed = true;
            pvlog.WriteDataSyncLog("DataSyncService", new Exception("Service Stop. Log write from OnStop"));
            if (timerServiceStart != null)
            {
                timeStartStop(ref this.timerServiceStart, false);
                timerServiceStart = null;
            }

            if (timerConfigCheck != null)
            {
                timeStartStop(ref this.timerConfigCheck, false);
                timerConfigCheck = null;
            }

            nullTimer();
            nullTimerBiznsNow();
            nullTimer3rdParty();

            // dbl is null when startup never reached the lock setup. The empty catch absorbs that
            // NullReferenceException and any failure of stop() itself.
            try { dbl.stop(sqlConID); }
            catch { }
        }

        /// <summary>
        /// Stops and clears both web-order timers. dataSyncConfigCheck builds a timer only when its
        /// field is null, so calling this is how changed intervals from WebOrder_Server_Setting
        /// take effect.
        /// </summary>
        private void nullTimer()
        {
            if (timerDataSyncOutBound != null)
            {
                timeStartStop(ref this.timerDataSyncOutBound, false);
                timerDataSyncOutBound = null;
                pvlog.WriteDataSyncInformationLog("DataSyncService", "timerDataSyncOutBound Timer Stoped", false);
                pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
            }

            if (timerDataSyncInBound != null)
            {
                timeStartStop(ref this.timerDataSyncInBound, false);
                timerDataSyncInBound = null;
                pvlog.WriteDataSyncInformationLog("DataSyncService", "timerDataSyncInBound Timer Stoped", false);
                pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
            }
        }

        /// <summary>
        /// Runs every 30 s. If the SQL service is running and no maintenance lock is reported, it
        /// makes sure this service holds a lock id, then refreshes the web-order, third-party and
        /// dashboard timers in that order. If the SQL service is not running, all worker timers are
        /// dropped and the state is logged to all three logs.
        /// </summary>
        private void timerConfigCheck_Tick(object sender, ElapsedEventArgs e)
        {
            // Stopping first keeps the next 30 s tick from overlapping a slow pass through the
            // three refresh methods.
            timeStartStop(ref this.timerConfigCheck, false);

            try
            {
                // A new controller is built on each pass, so the Status read below reflects the
                // service's current state.
                ServiceController sqlStatusCheck = new ServiceController("MSSQL$VSTPL");
                if (sqlStatusCheck.Status == ServiceControllerStatus.Running)
                {
                    // An empty reply is the only case that lets the refresh go ahead. Any other
                    // text skips all three refreshes for this pass, but the worker timers keep
                    // running.
                    string resp = SQLDB.checkDBLock(GarreDor.Common.GlobalVariables.ServerName, GarreDor.Common.GlobalVariables.SqlInstanceName, GarreDor.Common.GlobalVariables.SqlPort, GarreDor.Common.GlobalVariables.SqlUserId, GarreDor.Common.GlobalVariables.SqlPassword, "DBMaintainOpen");
                    if (resp.Equals(""))
                    {
                        // A lock id is taken only once per run. If WorkstationID reports the
                        // manual data sync process, every worker timer is stopped and the method
                        // returns from inside the try. The re-arm at the end of this method is
                        // therefore not reached on this path.
                        if (sqlConID.Equals(0))
                        {
                            if (dbl.WorkstationID("DataSyncManual"))
                            {
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "Due to Connection Locked in DataSync Manual Process. Please Close The Screen And Try Again", false);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                                pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "Due to Connection Locked in DataSync Manual Process. Please Close The Screen And Try Again", false, false);
                                pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "", false, true);
                                nullTimer();
                                nullTimerBiznsNow();
                                nullTimer3rdParty();
                                return;
                            }
                            else
                            {
                                sqlConID = dbl.start();
                            }
                        }

                        // Each refresh method catches its own exceptions, so a failure in one
                        // still lets the next one run.
                        dataSyncConfigCheck();
                        thirdrdPartyConfigCheck();

                        biznsnowConfigCheck();
                    }
                    else
                    {
                        pvlog.WriteDataSyncInformationLog("DataSyncService", "Datasync process skipped due to database lock [timerConfigCheck_Tick]", false);
                        pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                    }
                }
                else
                {
                    // With SQL down, the worker timers are dropped rather than paused. The next
                    // pass that finds SQL running builds them again.
                    nullTimer();
                    nullTimerBiznsNow();
                    nullTimer3rdParty();
                    pvlog.WriteDataSyncInformationLog("DataSyncService", "SQL VSTPL Service Status Is " + sqlStatusCheck.Status.ToString(), false);
                    pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                    pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "SQL VSTPL Service Status Is " + sqlStatusCheck.Status.ToString(), false, false);
                    pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "", false, true);
                    pvlog.WriteInformationLog(Log.LogFileName.BiznsNowDataSync, "SQL VSTPL Service Status Is " + sqlStatusCheck.Status.ToString());
                }
            }
            catch (Exception ex)
            {
                pvlog.WriteDataSyncLog("DataSyncService", ex);
            }
            // The re-arm sits after the try/catch, so an exception still leads to another check 30
            // s later.
            timeStartStop(ref this.timerConfigCheck, true);
        }

        /// <summary>
        /// Copies the first biznsnow_setting row into the static bsn_* fields on every config pass,
        /// validates it, and builds timerBiznsNow if it does not exist. Any failed check throws
        /// into the outer catch, which drops the timer. An existing timer is kept, and its own tick
        /// applies a changed interval.
        /// </summary>
        private void biznsnowConfigCheck()
        {
            try
            {
                pvlog.WriteInformationLog(Log.LogFileName.BiznsNowDataSync, "biznsnowConfigCheck Process in time " + DateTime.Now.ToString());
                DataTable tmp_biznsnow_setting = Calleria.Tools.Common.SQLDT.dataTable("select * from biznsnow_setting", Calleria.Tools.Common.SQLConnection.getServerConnection(500, ""), 500);
                // No row means no settings. The throw drops the timer through the outer catch.
                if (tmp_biznsnow_setting.Rows.Count.Equals(0)) { throw new Exception("BiznsNow setting data empty"); }
                bsn_url_id = tmp_biznsnow_setting.Rows[0]["bsn_url_id"].ToString();
                bsn_url = tmp_biznsnow_setting.Rows[0]["bsn_url"].ToString();
                bsn_active = tmp_biznsnow_setting.Rows[0]["bsn_active"].ToString();
                bsn_interval = tmp_biznsnow_setting.Rows[0]["bsn_interval"].ToString();
                // TryParse leaves 0 when bsn_interval does not parse. Assigning 0 to
                // Timer.Interval below then throws ArgumentException, and the inner catch drops
                // the timer. For example, "60000" gives a tick every 60 s.
                Double.TryParse(bsn_interval, out BiznsNowSettingInterval);

                if (!bsn_active.Equals("True")) { throw new Exception("Not activate."); }
                // The id must appear inside the text "1,2". For example, "1" and "2" pass, while
                // "3" throws "Invalid URL ID.".
                if (!"1,2".Contains(bsn_url_id)) { throw new Exception("Invalid URL ID."); }
                if (bsn_url.Trim().Equals("")) { throw new Exception("Invalid URL."); }

                // A failed license validation throws and, like the checks above, ends in
                // nullTimerBiznsNow.
                LicenseVerification.BiznsNowLicenseValidate(false);
                try
                {
                    if (timerBiznsNow == null)
                    {
                        // Unlike the other timers, this one is enabled before its first
                        // synchronous tick. The tick stops it on entry and re-arms it on exit, so
                        // ticks do not overlap.
                        timerBiznsNow = new System.Timers.Timer();
                        timerBiznsNow.Elapsed -= new ElapsedEventHandler(timerBiznsNow_Tick);
                        timerBiznsNow.Elapsed += new ElapsedEventHandler(timerBiznsNow_Tick);
                        timerBiznsNow.Interval = BiznsNowSettingInterval;
                        timerBiznsNow.Enabled = true;
                        timerBiznsNow_Tick(timerBiznsNow, null);
                    }
                }
                catch (Exception ex)
                {
                    nullTimerBiznsNow();
                    pvlog.WriteErrorLog(Log.LogFileName.BiznsNowDataSync, ExceptionTrace.Trace(ex));
                }
                pvlog.WriteInformationLog(Log.LogFileName.BiznsNowDataSync, "biznsnowConfigCheck Process end time " + DateTime.Now.ToString());
            }
            catch (Exception ex)
            {
                nullTimerBiznsNow();
                pvlog.WriteErrorLog(Log.LogFileName.BiznsNowDataSync, "biznsnowConfigCheck : " + ExceptionTrace.Trace(ex));
            }
        }

        /// <summary>
        /// Checks the web-order add-on, then walks WebOrder_Server_Setting. For an active row it
        /// prepares the remote connection, converts the text intervals to milliseconds, and builds
        /// whichever of the outbound and inbound timers is missing. An inactive row, an empty
        /// table, or any exception drops both timers.
        /// </summary>
        private void dataSyncConfigCheck()
        {
            try
            {
                // checkWOAddonActivated reports a missing add-on by throwing. Its message is
                // logged and both timers are dropped before any settings are read.
                woLicense.checkWOAddonActivated();
            }
            catch (Exception ex)
            {
                pvlog.WriteDataSyncInformationLog("dataSyncConfigCheck", ex.Message, false);
                pvlog.WriteDataSyncInformationLog("dataSyncConfigCheck", "", true);
                nullTimer();
                return;
            }

            SqlConnection newCon = null;
            try
            {
                newCon = SQLConnection.Open(ls_SQLCon);
                // with(nolock) reads the settings without waiting on locks held by writers.
                SqlCommand sqlCom = new SqlCommand("select woss_id, woss_local, woss_name, woss_server, woss_instance, woss_port, woss_user, woss_password, woss_databasename, woss_datasync_ob_interval, woss_datasync_ib_interval, woss_ob_reccount, woss_active from WebOrder_Server_Setting with(nolock)", newCon);
                sqlCom.CommandType = CommandType.Text;
                DataTable dtWOServerSetting = new DataTable();
                dtWOServerSetting.Load(sqlCom.ExecuteReader());
                sqlCom.Dispose(); sqlCom = null;

                SQLConnection.Close(newCon);
                // Every row overwrites everySyncOutBoundGetRecordCount and can build or drop the
                // same pair of timers. With several rows, the later rows decide the final state.
                if (dtWOServerSetting.Rows.Count > 0)
                {
                    foreach (DataRow drWOServerSetting in dtWOServerSetting.Rows)
                    {
                        // All conversions run before the active check. A value that cannot be
                        // converted in any column throws into the outer catch and drops both
                        // timers.
                        int woss_ID = Convert.ToInt32(drWOServerSetting["woss_id"].ToString());
                        bool woss_local = Convert.ToBoolean(drWOServerSetting["woss_local"].ToString());
                        string woss_name = drWOServerSetting["woss_name"].ToString();
                        string woss_server = drWOServerSetting["woss_server"].ToString();
                        string woss_instance = drWOServerSetting["woss_instance"].ToString();
                        int woss_port = Convert.ToInt32(drWOServerSetting["woss_port"].ToString());
                        string woss_user = drWOServerSetting["woss_user"].ToString();
                        string woss_password = drWOServerSetting["woss_password"].ToString();
                        string woss_databasename = drWOServerSetting["woss_databasename"].ToString();
                        string woss_datasync_OB_interval = drWOServerSetting["woss_datasync_OB_interval"].ToString();
                        string woss_datasync_IB_interval = drWOServerSetting["woss_datasync_IB_interval"].ToString();
                        string ls_woss_ob_reccount = drWOServerSetting["woss_ob_reccount"].ToString();
                        if (ls_woss_ob_reccount == null) { ls_woss_ob_reccount = "0"; }
                        // A stored 0 means the default: "0" becomes 1000 rows per outbound batch.
                        if (ls_woss_ob_reccount.Equals("0")) { ls_woss_ob_reccount = "1000"; }
                        everySyncOutBoundGetRecordCount = Convert.ToInt32(ls_woss_ob_reccount);
                        bool woss_active = Convert.ToBoolean(drWOServerSetting["woss_active"].ToString());
                        if (woss_active)
                        {
                            // Filled only once per run. A later change to the remote server
                            // settings needs a restart to be used.
                            if (rs_SQLCon.Equals("")) { rs_SQLCon = SQLConnection.getWOServerConnection(500, ""); }

                            // Any exception from the version check goes to the outer catch and
                            // drops both timers.
                            woVersion.Check();

                            double v_woss_datasync_OB_interval = 0;
                            double v_woss_datasync_IB_interval = 0;

                            // The interval text is a number followed by Minute or Seconds, with
                            // Minute tested first. For example, "5 Minute" becomes "5 ", which
                            // Convert.ToInt32 accepts, giving 5 × 60 × 1000 = 300000 ms. "30
                            // Seconds" gives 30000 ms. Text containing neither word leaves 0.
                            if (woss_datasync_OB_interval.Trim().Contains("Minute"))
                            {
                                woss_datasync_OB_interval = woss_datasync_OB_interval.Trim().Replace("Minute", "");
                                v_woss_datasync_OB_interval = Convert.ToInt32(woss_datasync_OB_interval) * 60 * 1000;
                            }
                            else if (woss_datasync_OB_interval.Trim().Contains("Seconds"))
                            {
                                woss_datasync_OB_interval = woss_datasync_OB_interval.Trim().Replace("Seconds", "");
                                v_woss_datasync_OB_interval = Convert.ToInt32(woss_datasync_OB_interval) * 1000;
                            }

                            // Same conversion for the inbound interval. For example, "2 Minute"
                            // gives 120000 ms.
                            if (woss_datasync_IB_interval.Trim().Contains("Minute"))
                            {
                                woss_datasync_IB_interval = woss_datasync_IB_interval.Trim().Replace("Minute", "");
                                v_woss_datasync_IB_interval = Convert.ToInt32(woss_datasync_IB_interval) * 60 * 1000;
                            }
                            else if (woss_datasync_IB_interval.Trim().Contains("Seconds"))
                            {
                                woss_datasync_IB_interval = woss_datasync_IB_interval.Trim().Replace("Seconds", "");
                                v_woss_datasync_IB_interval = Convert.ToInt32(woss_datasync_IB_interval) * 1000;
                            }

                            // A timer is built only when its field is null, so changing the
                            // interval in the table does not affect a running timer. The first
                            // tick runs synchronously before the interval is set. An interval of 0
                            // then throws on assignment, and the catch drops both timers.
                            if (timerDataSyncOutBound == null)
                            {
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "Object timerDataSyncOutBound is null.", false);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                                SQLConnection.Close(newCon);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "Outbound Interval :: " + v_woss_datasync_OB_interval, false);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "", false);

                                timerDataSyncOutBound = new System.Timers.Timer();
                                timerDataSyncOutBound.Elapsed -= new ElapsedEventHandler(timerDataSyncOutBound_Tick);
                                timerDataSyncOutBound.Elapsed += new ElapsedEventHandler(timerDataSyncOutBound_Tick);
                                // The tick re-arms itself on exit with the default interval, which
                                // the real interval assigned on the next line replaces.
                                timerDataSyncOutBound_Tick(timerDataSyncOutBound, null);
                                timerDataSyncOutBound.Interval = v_woss_datasync_OB_interval;
                                timerDataSyncOutBound.Enabled = true;
                            }
                            else
                            {
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "Object timerDataSyncOutBound is not null.", false);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                            }

                            // Same pattern for the inbound timer: the first pull happens
                            // immediately, then on the configured interval.
                            if (timerDataSyncInBound == null)
                            {
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "Object timerDataSyncInBound is null.", false);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                                SQLConnection.Close(newCon);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "Inbound Interval :: " + v_woss_datasync_IB_interval, false);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);


                                timerDataSyncInBound = new System.Timers.Timer();
                                timerDataSyncInBound.Elapsed -= new ElapsedEventHandler(timerDataSyncInBound_Tick);
                                timerDataSyncInBound.Elapsed += new ElapsedEventHandler(timerDataSyncInBound_Tick);
                                timerDataSyncInBound_Tick(timerDataSyncInBound, null);
                                timerDataSyncInBound.Interval = v_woss_datasync_IB_interval;
                                timerDataSyncInBound.Enabled = true;
                            }
                            else
                            {
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "Object timerDataSyncInBound is not null.", false);
                                pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                            }

                        }
                        else
                        {
                            // An inactive row stops both timers, even if an earlier row in the
                            // loop built them.
                            pvlog.WriteDataSyncInformationLog("DataSyncService", "Weborder not active in weborder server setting.", false);
                            pvlog.WriteDataSyncInformationLog("DataSyncService", "", true);
                            nullTimer();
                        }
                    }
                }
                else
                {
                    // An empty settings table means no web-order sync, so both timers are dropped.
                    nullTimer();
                }
            }
            catch (Exception ex)
            {
                nullTimer();
                pvlog.WriteDataSyncLog("dataSyncConfigCheck", ex);
            }
            finally
            {
                // The finally closes the connection on every path, including exceptions thrown
                // before the explicit Close calls above.
                SQLConnection.Close(newCon);
            }
        }

        /// <summary>
        /// Lists the active outbound tables for server types All and WO in Dstl_Order. For each
        /// table whose status row reads False, it starts a new thread that runs dataSync for that
        /// table. The tick does not wait for those threads and re-arms as soon as dispatch ends.
        /// The status row shared with each thread is what decides, on later ticks, whether that
        /// table gets another thread.
        /// </summary>
        private void timerDataSyncOutBound_Tick(object sender, ElapsedEventArgs e)
        {
            // Stopping first means the interval counts from the end of dispatch, not from the
            // start of the previous tick.
            timeStartStop(ref this.timerDataSyncOutBound, false);
            pvlog.WriteDataSyncInformationLog("DataSyncService", "Outbound Process DataCheck Started", false);
            SqlConnection newCon = null;
            try
            {
                newCon = SQLConnection.Open(ls_SQLCon);
                string selectCommand = "select Dstl_Description, Dstl_SyncBound, Dstl_Last_DataSync_Date, Dstl_Id, Dstl_Destination_Tablename, Dstl_Both_Timestamp_Fieldname, Dstl_Both_UniqueValue_Fieldname, Dstl_Order, Dstl_Source_Query_ViewName, Dstl_Server_Type, isnull(Dstl_LastTSValue,0) as Dstl_LastTSValue, Dstl_AfterSync_RowDelete_RemoteServer, Dstl_Sync_NewRecords_Only, Dstl_Sync_DeleteAndInsert, Dstl_IB_Found_MaxValue_Setting, Dstl_IB_Found_Child_Table, dstl_source_query_view_where, dstl_duplicate_key_validation, dstl_source_sql_type from DataSync_Table_List where Dstl_Server_Type in('All','WO') and Dstl_Active=1 and Dstl_SyncBound='out' order by Dstl_Order";
                SqlCommand sqlCom = new SqlCommand(selectCommand, newCon);
                sqlCom.CommandTimeout = 500;
                sqlCom.CommandType = CommandType.Text;
                DataTable dtDataSyncTableList = new DataTable();
                dtDataSyncTableList.Load(sqlCom.ExecuteReader());
                sqlCom.Dispose(); sqlCom = null;

                // DataTable.Load can mark columns read-only based on the reader schema. Clearing
                // the flag keeps these rows editable.
                foreach (DataColumn dc in dtDataSyncTableList.Columns) { dc.ReadOnly = false; }
                foreach (DataRow drr in dtDataSyncTableList.Rows)
                {
                    ThreadStart threadStart = null;
                    // If a value in any of these conversions fails, the exception goes to the
                    // catch and ends the loop. Tables later in Dstl_Order are then not dispatched
                    // on this tick.
                    long Dstl_Id = Convert.ToInt64(drr["Dstl_Id"].ToString());

                    string Dstl_Destination_Tablename = drr["Dstl_Destination_Tablename"].ToString();
                    string Dstl_Both_Timestamp_Fieldname = drr["Dstl_Both_Timestamp_Fieldname"].ToString();//timestamp field
                    string Dstl_Both_UniqueValue_Fieldname = drr["Dstl_Both_UniqueValue_Fieldname"].ToString();//unique key field
                    int Dstl_Order = Convert.ToInt32(drr["Dstl_Order"].ToString());
                    string Dstl_Source_Query_ViewName = drr["Dstl_Source_Query_ViewName"].ToString();
                    string Dstl_source_query_view_where = drr["dstl_source_query_view_where"].ToString();
                    string Dstl_SyncBound = drr["Dstl_SyncBound"].ToString();
                    string Dstl_Server_Type = drr["Dstl_Server_Type"].ToString();
                    long Dstl_LastTSValue = Convert.ToInt64(drr["Dstl_LastTSValue"].ToString());
                    string Dstl_AfterSync_RowDelete_RemoteServer = drr["Dstl_AfterSync_RowDelete_RemoteServer"].ToString();
                    bool Dstl_Sync_NewRecords_Only = Convert.ToBoolean(drr["Dstl_Sync_NewRecords_Only"].ToString());
                    bool Dstl_Sync_DeleteAndInsert = Convert.ToBoolean(drr["Dstl_Sync_DeleteAndInsert"].ToString());
                    string Dstl_Description = drr["Dstl_Description"].ToString();
                    bool Dstl_IB_Found_MaxValue_Setting = Convert.ToBoolean(drr["Dstl_IB_Found_MaxValue_Setting"].ToString());
                    bool Dstl_IB_Found_Child_Table = Convert.ToBoolean(drr["Dstl_IB_Found_Child_Table"].ToString());
                    string dstl_source_sql_type = drr["dstl_source_sql_type"].ToString();

                    // Each thread gets its own task object holding the id, the live status row and
                    // the service. The thread reads the batch size through service when it runs.
                    OutBoundSyncTask outBoundTask = new OutBoundSyncTask();
                    outBoundTask.service = this;
                    outBoundTask.Dstl_Id = Dstl_Id;
                    outBoundTask.dr = getStatusInDTStatusEntry(outBoundTask.Dstl_Id);
                    // The lookup creates a row when none exists, so the null branch only writes a
                    // log entry.
                    if (outBoundTask.dr != null)
                    {
                        if (!Convert.ToBoolean(outBoundTask.dr["Status"].ToString()))
                        {
                            if (threadStart == null) threadStart = new ThreadStart(outBoundTask.Run);
                            // new Thread creates a foreground thread, at most one per eligible
                            // table on each tick.
                            Thread thr = new Thread(threadStart);
                            thr.Start();
                        }
                    }
                    else { pvlog.WriteDataSyncLog("timerDataSyncOutBound_Tick", new Exception("getStatusInDTStatusEntry(" + outBoundTask.Dstl_Id.ToString() + ") return value is null.")); }

                }
            }
            catch (Exception ex)
            {
                string v_Error = ex.Message;
                pvlog.WriteDataSyncLog("DataSyncService", ex);
            }
            finally
            {
                SQLConnection.Close(newCon);
            }

            pvlog.WriteDataSyncInformationLog("DataSyncService", "Outbound Process DataCheck End", true);
            // The re-arm runs after the finally, so even a failed listing leads to another check
            // one interval later.
            timeStartStop(ref this.timerDataSyncOutBound, true);
        }

        /// <summary>
        /// Same listing as the outbound tick, for inbound tables. A thread is started only when the
        /// remote view has at least one row newer than the stored Dstl_LastTSValue. Tables with
        /// nothing new are skipped without touching their status row.
        /// </summary>
        private void timerDataSyncInBound_Tick(object sender, ElapsedEventArgs e)
        {
            timeStartStop(ref this.timerDataSyncInBound, false);
            pvlog.WriteDataSyncInformationLog("DataSyncService", "Inbound Process DataCheck Started", false);
            SqlConnection newCon = null;
            try
            {
                newCon = SQLConnection.Open(ls_SQLCon);
                string selectCommand = "select Dstl_Description, Dstl_SyncBound, Dstl_Last_DataSync_Date, Dstl_Id, Dstl_Destination_Tablename, Dstl_Both_Timestamp_Fieldname, Dstl_Both_UniqueValue_Fieldname, Dstl_Order, Dstl_Source_Query_ViewName, Dstl_Server_Type, isnull(Dstl_LastTSValue,0) as Dstl_LastTSValue, Dstl_AfterSync_RowDelete_RemoteServer, Dstl_Sync_NewRecords_Only, Dstl_Sync_DeleteAndInsert, Dstl_IB_Found_MaxValue_Setting, Dstl_IB_Found_Child_Table, dstl_source_query_view_where, dstl_duplicate_key_validation,  dstl_source_sql_type from DataSync_Table_List where Dstl_Server_Type in('All','WO') and Dstl_Active=1 and Dstl_SyncBound='in' order by Dstl_Order";

                SqlCommand sqlCom = new SqlCommand(selectCommand, newCon);
                sqlCom.CommandTimeout = 500;
                sqlCom.CommandType = CommandType.Text;
                DataTable dtDataSyncTableList = new DataTable();
                dtDataSyncTableList.Load(sqlCom.ExecuteReader());
                sqlCom.Dispose(); sqlCom = null;

                foreach (DataColumn dc in dtDataSyncTableList.Columns) { dc.ReadOnly = false; }
                foreach (DataRow drr in dtDataSyncTableList.Rows)
                {
                    long Dstl_Id = Convert.ToInt64(drr["Dstl_Id"].ToString());

                    string Dstl_Destination_Tablename = drr["Dstl_Destination_Tablename"].ToString();
                    string Dstl_Both_Timestamp_Fieldname = drr["Dstl_Both_Timestamp_Fieldname"].ToString();//timestamp field
                    string Dstl_Both_UniqueValue_Fieldname = drr["Dstl_Both_UniqueValue_Fieldname"].ToString();//unique key field
                    int Dstl_Order = Convert.ToInt32(drr["Dstl_Order"].ToString());
                    string Dstl_Source_Query_ViewName = drr["Dstl_Source_Query_ViewName"].ToString();
                    string Dstl_source_query_view_where = drr["dstl_source_query_view_where"].ToString();
                    string Dstl_SyncBound = drr["Dstl_SyncBound"].ToString();
                    string Dstl_Server_Type = drr["Dstl_Server_Type"].ToString();
                    long Dstl_LastTSValue = Convert.ToInt64(drr["Dstl_LastTSValue"].ToString());
                    string Dstl_AfterSync_RowDelete_RemoteServer = drr["Dstl_AfterSync_RowDelete_RemoteServer"].ToString();
                    bool Dstl_Sync_NewRecords_Only = Convert.ToBoolean(drr["Dstl_Sync_NewRecords_Only"].ToString());
                    bool Dstl_Sync_DeleteAndInsert = Convert.ToBoolean(drr["Dstl_Sync_DeleteAndInsert"].ToString());
                    string Dstl_Description = drr["Dstl_Description"].ToString();
                    bool Dstl_IB_Found_MaxValue_Setting = Convert.ToBoolean(drr["Dstl_IB_Found_MaxValue_Setting"].ToString());
                    bool Dstl_IB_Found_Child_Table = Convert.ToBoolean(drr["Dstl_IB_Found_Child_Table"].ToString());

                    #region remote server value verification
                    // For example, timestamp field ts, view v, last value 1500 and extra filter
                    // x=1 give: select top 1 ts+0 as timestampvalue from v where (ts+0) >1500 and
                    // x=1 order by (ts+0). The names and the filter are spliced in exactly as
                    // stored in DataSync_Table_List.
                    selectCommand = "select top 1 " + Dstl_Both_Timestamp_Fieldname + "+0 as timestampvalue from " + Dstl_Source_Query_ViewName + " where (" + Dstl_Both_Timestamp_Fieldname + "+0) >" + Dstl_LastTSValue;
                    if (Dstl_source_query_view_where.Trim().Length > 0) { selectCommand += " and " + Dstl_source_query_view_where; }
                    selectCommand += " order by (" + Dstl_Both_Timestamp_Fieldname + "+0)";

                    // The probe runs on the remote server through rs_SQLCon, so
                    // dataSyncConfigCheck must have filled that string first. A connection is
                    // opened for each table and closed right after its probe.
                    SqlConnection newConChkWO = SQLConnection.Open(rs_SQLCon);
                    SqlCommand sqlComChkWO = new SqlCommand(selectCommand, newConChkWO);
                    sqlComChkWO.CommandTimeout = 500;
                    sqlComChkWO.CommandType = CommandType.Text;
                    DataTable dtcMax = new DataTable();
                    dtcMax.Load(sqlComChkWO.ExecuteReader());
                    sqlComChkWO.Dispose(); sqlComChkWO = null;
                    SQLConnection.Close(newConChkWO);
                    #endregion

                    // An empty probe means there is nothing to pull, so no thread starts and no
                    // status row is created for this table.
                    if (dtcMax.Rows.Count > 0)
                    {
                        ThreadStart threadStart = null;
                        InBoundSyncTask inBoundTask = new InBoundSyncTask();
                        // The id is wrapped in SyncTableKey, and Run reads it back from there on
                        // the worker thread.
                        inBoundTask.key = new SyncTableKey();
                        inBoundTask.key.Dstl_Id = Dstl_Id;
                        inBoundTask.service = this;
                        inBoundTask.dr = getStatusInDTStatusEntry(inBoundTask.key.Dstl_Id);
                        if (inBoundTask.dr != null)
                        {
                            if (!Convert.ToBoolean(inBoundTask.dr["Status"].ToString()))
                            {
                                if (threadStart == null) threadStart = new ThreadStart(inBoundTask.Run);
                                Thread thr = new Thread(threadStart);
                                thr.Start();
                            }
                        }
                        else { pvlog.WriteDataSyncLog("timerDataSyncInBound_Tick", new Exception("getStatusInDTStatusEntry(" + inBoundTask.key.Dstl_Id.ToString() + ") return value is null.")); }
                    }

                }
            }
            catch (Exception ex)
            {
                string v_Error = ex.Message;
                pvlog.WriteDataSyncLog("DataSyncService", ex);
            }
            finally
            {
                SQLConnection.Close(newCon);
            }

            pvlog.WriteDataSyncInformationLog("DataSyncService", "Inbound Process DataCheck End", true);
            timeStartStop(ref this.timerDataSyncInBound, true);
        }
        #region Status Entry

        /// <summary>
        /// Finds or creates the status row for a table id by a linear search of ldtStatusEntry for
        /// a table named "T" plus the id; for example, id 42 gives "T42". A found table with no
        /// rows gets a new False row. A missing table is created with SyncTableId and Status
        /// columns and one False row. The live row is returned, so changes made through it are seen
        /// by later ticks.
        /// </summary>
        private DataRow getStatusInDTStatusEntry(long DataSyncTableId)
        {
            DataRow drStatus = null;

            foreach (DataTable st in ldtStatusEntry)
            {
                if (st.TableName.Equals("T" + DataSyncTableId))
                {
                    if (st.Rows.Count.Equals(0))
                    {
                        DataRow dr = st.NewRow();
                        dr["SyncTableId"] = DataSyncTableId;
                        dr["Status"] = false;
                        st.Rows.Add(dr);
                        // AcceptChanges leaves the new row Unchanged, so later edits to Status are
                        // the only pending changes on it.
                        st.AcceptChanges();
                        drStatus = dr;
                    }
                    else
                    {
                        drStatus = st.Rows[0];
                    }
                    // Table names are unique per id, so the search stops at the first match.
                    break;
                }
            }

            // No table found for this id: a new one is created, named the same way, and added to
            // the list for later lookups.
            if (drStatus == null)
            {
                DataTable st = new DataTable();
                st.Columns.Add("SyncTableId", typeof(System.Int64));
                st.Columns.Add("Status", typeof(System.Boolean));

                DataRow dr = st.NewRow();
                dr["SyncTableId"] = DataSyncTableId;
                dr["Status"] = false;
                st.Rows.Add(dr);
                st.TableName = "T" + DataSyncTableId;
                st.AcceptChanges();

                ldtStatusEntry.Add(st);
                drStatus = dr;
            }

            return drStatus;
        }

        #endregion

        #region Bizns Now

        /// <summary>
        /// Uploads to the remote endpoint in four stages. Settings, registration master and company
        /// master are each sent only when their current timestamp differs from the value saved in
        /// the INI store after the last success. Dashboard query results are then sent on every
        /// tick. A failed stage throws into the inner catch, which records the run as ended with an
        /// error and skips the later stages.
        /// </summary>
        private void timerBiznsNow_Tick(object sender, ElapsedEventArgs e)
        {
            string v_reqPassDataContractJsonValue = "";
            try
            {
                // The stop sits inside the try, so a failure here is logged instead of leaving the
                // handler.
                timeStartStop(ref this.timerBiznsNow, false);
                pvlog.WriteInformationLog(Log.LogFileName.BiznsNowDataSync, "Process in time " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                // SettingValidate throws on invalid settings. The outer catch only logs that, and
                // the timer is still re-armed at the end.
                BiznsNowData.SettingValidate(bsn_active, bsn_url_id, bsn_url);
                try
                {
                    BiznsNowDatasyncIni.write(BisnsNowIniSectionName.SyncDataDateTime, "IntervalTime", timerBiznsNow.Interval.ToString() + " Milliseconds");
                    BiznsNowDatasyncIni.write(BisnsNowIniSectionName.SyncDataDateTime, "Start", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                    // A saved value that is missing or not numeric parses to 0.
                    long timeStampValue = 0;
                    string v_DatasyncTimeStampValue = BiznsNowDatasyncIni.read(BisnsNowIniSectionName.BiznsNowSetting, "TimeStampValue");
                    Int64.TryParse(v_DatasyncTimeStampValue, out timeStampValue);
                    long maxTimeStampValue = 0;
                    DataTable dtbsnS = SQLDT.dataTable("usp_sql_script_execute 'select rm_customerid, bsn_interval, (bsn_timestamp+0) as bsn_timestampvalue from biznsnow_setting inner join registration_master as rm on rm.rm_id=rm.rm_id'", SQLConnection.getServerConnection(500, ""), 500);
                    // For example, a saved 0 and a current 12345 differ, so the settings are
                    // posted and 12345 is saved on success; the next tick compares equal and skips
                    // this stage. An empty table gives 0, which matches a saved 0 and also skips.
                    maxTimeStampValue = dtbsnS.Rows.Count.Equals(0) ? 0 : Convert.ToInt64(dtbsnS.Rows[0]["bsn_timestampvalue"].ToString());

                    if (!maxTimeStampValue.Equals(timeStampValue))
                    {
                        objBiznsNowSetting tmp_objBiznsNowSetting = new objBiznsNowSetting();
                        tmp_objBiznsNowSetting.PassKey = ArgumentSecureKeys.Keys.Item1;
                        tmp_objBiznsNowSetting.EntryKey = ArgumentSecureKeys.Keys.Item2;
                        tmp_objBiznsNowSetting.rm_crm_code = Convert.ToInt64(dtbsnS.Rows[0]["rm_customerid"].ToString());
                        tmp_objBiznsNowSetting.bsn_interval = Convert.ToInt64(dtbsnS.Rows[0]["bsn_interval"].ToString());
                        tmp_objBiznsNowSetting.exception = null;
                        tmp_objBiznsNowSetting.Message = "";
                        v_reqPassDataContractJsonValue = BiznsDataContract.objBiznsNowSetting_To_JSON(tmp_objBiznsNowSetting);
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.BiznsNowSetting, "Start", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                        // The reply replaces the request text in the same variable. It is written
                        // to the INI store as received and then parsed into the same contract
                        // type.
                        v_reqPassDataContractJsonValue = BiznsNowData.HttpRequest(bsn_active, bsn_url_id, bsn_url, BiznsNowAPIServiceURI.BiznsNowSetting, v_reqPassDataContractJsonValue);
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.BiznsNowSetting, "JsonData", v_reqPassDataContractJsonValue);
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.BiznsNowSetting, "End", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                        tmp_objBiznsNowSetting = BiznsDataContract.json_To_objBiznsNowSetting(v_reqPassDataContractJsonValue);
                        // The timestamp is saved only when the reply carries no exception.
                        // Otherwise the error text is stored and the exception is rethrown, so
                        // this stage is sent again on the next tick.
                        if (tmp_objBiznsNowSetting.exception == null) { BiznsNowDatasyncIni.write(BisnsNowIniSectionName.BiznsNowSetting, "TimeStampValue", maxTimeStampValue.ToString()); }
                        else
                        {
                            try
                            {
                                BiznsNowDatasyncIni.write(BisnsNowIniSectionName.BiznsNowSetting, "ResponceError", tmp_objBiznsNowSetting.exception.ToString());
                            }
                            catch { }
                            throw tmp_objBiznsNowSetting.exception;
                        }
                    }

                    timeStampValue = 0;
                    v_DatasyncTimeStampValue = BiznsNowDatasyncIni.read(BisnsNowIniSectionName.RegistrationMaster, "TimeStampValue");
                    Int64.TryParse(v_DatasyncTimeStampValue, out timeStampValue);
                    maxTimeStampValue = 0;
                    DataTable dtbsnR = SQLDT.dataTable("usp_sql_script_execute 'select rm_customerid, rm_data, (rm_timestamp+0) as rm_timestampvalue from registration_master'", SQLConnection.getServerConnection(500, ""), 500);
                    maxTimeStampValue = dtbsnR.Rows.Count.Equals(0) ? 0 : Convert.ToInt64(dtbsnR.Rows[0]["rm_timestampvalue"].ToString());
                    // Same change test for registration_master: rm_data and the customer id are
                    // sent when rm_timestampvalue differs from the saved value.
                    if (!maxTimeStampValue.Equals(timeStampValue))
                    {
                        objBiznsNowRegistrationMaster tmp_objBiznsRegistrationMaster = new objBiznsNowRegistrationMaster();
                        tmp_objBiznsRegistrationMaster.PassKey = ArgumentSecureKeys.Keys.Item1;
                        tmp_objBiznsRegistrationMaster.EntryKey = ArgumentSecureKeys.Keys.Item2;
                        tmp_objBiznsRegistrationMaster.rm_crm_code = Convert.ToInt64(dtbsnR.Rows[0]["rm_customerid"].ToString());
                        tmp_objBiznsRegistrationMaster.rm_data = dtbsnR.Rows[0]["rm_data"].ToString();
                        tmp_objBiznsRegistrationMaster.exception = null;
                        tmp_objBiznsRegistrationMaster.Message = "";

                        v_reqPassDataContractJsonValue = BiznsDataContract.objBiznsNowRegistrationMaster_To_JSON(tmp_objBiznsRegistrationMaster);
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.RegistrationMaster, "Start", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                        v_reqPassDataContractJsonValue = BiznsNowData.HttpRequest(bsn_active, bsn_url_id, bsn_url, BiznsNowAPIServiceURI.Registration, v_reqPassDataContractJsonValue);
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.RegistrationMaster, "JsonData", v_reqPassDataContractJsonValue);
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.RegistrationMaster, "End", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                        tmp_objBiznsRegistrationMaster = BiznsDataContract.json_To_objBiznsRegistrationMaster(v_reqPassDataContractJsonValue);
                        // Only on success does the new timestamp replace the saved one. A rethrown
                        // reply exception skips the company and dashboard stages.
                        if (tmp_objBiznsRegistrationMaster.exception == null) { BiznsNowDatasyncIni.write(BisnsNowIniSectionName.RegistrationMaster, "TimeStampValue", maxTimeStampValue.ToString()); }
                        else
                        {
                            try
                            {
                                BiznsNowDatasyncIni.write(BisnsNowIniSectionName.RegistrationMaster, "ResponceError", tmp_objBiznsRegistrationMaster.exception.ToString());
                            }
                            catch { }
                            throw tmp_objBiznsRegistrationMaster.exception;
                        }
                    }

                    timeStampValue = 0;
                    v_DatasyncTimeStampValue = BiznsNowDatasyncIni.read(BisnsNowIniSectionName.CompanyMaster, "TimeStampValue");
                    Int64.TryParse(v_DatasyncTimeStampValue, out timeStampValue);
                    maxTimeStampValue = 0;
                    DataTable dtbsnC = SQLDT.dataTable("usp_sql_script_execute 'select (convert(varchar,rm_customerid) + convert(varchar,cmp_id)) as CRMIDCompanyID, rm_customerid, cmp_id, cmp_name, cmp_street, cmp_place, cmp_city, (cmp_timestamp+0) as cmp_timestampvalue from company_master inner join registration_master as rm on rm.rm_id=rm.rm_id'", SQLConnection.getServerConnection(500, ""), 500);
                    // The company stage compares against the largest cmp_timestampvalue over all
                    // rows. Any changed company therefore resends the whole table as one JSON
                    // payload. The customer id comes from the first row.
                    maxTimeStampValue = dtbsnC.Rows.Count.Equals(0) ? 0 : Convert.ToInt64(dtbsnC.Compute("max(cmp_timestampvalue)", string.Empty).ToString());
                    if (!maxTimeStampValue.Equals(timeStampValue))
                    {
                        // Every table conversion in this method passes the same two-entry
                        // replacement list to DataTableToJsonWithJsonNet.
                        string v_JsonData = Convertion.DataTableToJsonWithJsonNet(dtbsnC, new List<string>() { "[,(", "],)" });
                        objBiznsNowCompanyMaster tmp_objBiznsNowCompanyMaster = new objBiznsNowCompanyMaster();
                        tmp_objBiznsNowCompanyMaster.PassKey = ArgumentSecureKeys.Keys.Item1;
                        tmp_objBiznsNowCompanyMaster.EntryKey = ArgumentSecureKeys.Keys.Item2;
                        tmp_objBiznsNowCompanyMaster.cm_crm_code = Convert.ToInt64(dtbsnC.Rows[0]["rm_customerid"].ToString());
                        tmp_objBiznsNowCompanyMaster.JsonData = v_JsonData;
                        tmp_objBiznsNowCompanyMaster.exception = null;
                        tmp_objBiznsNowCompanyMaster.Message = "";

                        v_reqPassDataContractJsonValue = BiznsDataContract.objBiznsNowCompanyMaster_To_JSON(tmp_objBiznsNowCompanyMaster);
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.CompanyMaster, "Start", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                        v_reqPassDataContractJsonValue = BiznsNowData.HttpRequest(bsn_active, bsn_url_id, bsn_url, BiznsNowAPIServiceURI.CompanyMaster, v_reqPassDataContractJsonValue);
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.CompanyMaster, "JsonData", v_reqPassDataContractJsonValue);
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.CompanyMaster, "End", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                        tmp_objBiznsNowCompanyMaster = BiznsDataContract.json_To_objBiznsNowCompanyMaster(v_reqPassDataContractJsonValue);
                        if (tmp_objBiznsNowCompanyMaster.exception == null) { BiznsNowDatasyncIni.write(BisnsNowIniSectionName.CompanyMaster, "TimeStampValue", maxTimeStampValue.ToString()); }
                        else
                        {
                            try
                            {
                                BiznsNowDatasyncIni.write(BisnsNowIniSectionName.CompanyMaster, "ResponceError", tmp_objBiznsNowCompanyMaster.exception.ToString());
                            }
                            catch { }
                            throw tmp_objBiznsNowCompanyMaster.exception;
                        }
                    }
                    // Written after the three change tests, even when none of them posted
                    // anything.
                    BiznsNowDatasyncIni.write(BisnsNowIniSectionName.CompanyMaster, "DataSyncDateTime", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));

                    // The license is validated again before the dashboard stage. A failure throws
                    // into the inner catch and skips the upload.
                    LicenseVerification.BiznsNowLicenseValidate(true);

                    // The payload schema is built once and kept. Later ticks only clear its rows.
                    if (dtBiznsNowDashboardQuery == null)
                    {
                        dtBiznsNowDashboardQuery = new DataTable();
                        dtBiznsNowDashboardQuery.Columns.Add("dbq_crm_code", typeof(string));
                        dtBiznsNowDashboardQuery.Columns.Add("dbq_id", typeof(string));
                        dtBiznsNowDashboardQuery.Columns.Add("dbq_company_id", typeof(string));
                        dtBiznsNowDashboardQuery.Columns.Add("dbq_crm_id_company_id", typeof(string));
                        dtBiznsNowDashboardQuery.Columns.Add("dbq_query", typeof(string));
                        dtBiznsNowDashboardQuery.Columns.Add("dbq_tablename", typeof(string));
                    }

                    //if dtBiznsNowQuery null then call from server
                    if (dtBiznsNowQuery == null)
                    {
                        // The list is loaded once per run and reused on later ticks. Changes to
                        // the procedure's output are only seen after the next OnStart.
                        dtBiznsNowQuery = SQLDT.dataTable("usp_get_biznsnow_dashboard_query", SQLConnection.getServerConnection(500, ""), 500);
                        dtBiznsNowQuery.Columns["dbq_query"].ReadOnly = false;
                    }

                    if (dtBiznsNowQuery != null)
                    {
                        // tmp_dbq_crm_code ends up holding the last query row's code, or 0 when
                        // the list is empty, and that value goes into the request.
                        dtBiznsNowDashboardQuery.Clear();
                        long tmp_dbq_crm_code = 0;
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.DashboardData, "LoopStart", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                        foreach (DataRow dr in dtBiznsNowQuery.Rows)
                        {

                            string unqid = dr["unqid"].ToString();
                            tmp_dbq_crm_code = Convert.ToInt64(dr["dbq_crm_code"].ToString());
                            int dbq_id = Convert.ToInt32(dr["dbq_id"].ToString());
                            int dbq_company_id = Convert.ToInt32(dr["dbq_company_id"].ToString());
                            long dbq_crm_id_company_id = Convert.ToInt64(dr["dbq_crm_id_company_id"].ToString());
                            string dbq_tranyear = dr["dbq_tranyear"].ToString();
                            string dbq_query = dr["dbq_query"].ToString();
                            string dbq_tablename = dr["dbq_tablename"].ToString();
                            DateTime dbq_syncdatetime = DateTime.Now;

                            // Each stored query text runs as-is on the local server. A failing
                            // query throws into the inner catch and cancels the whole dashboard
                            // upload.
                            DataTable dtT = Calleria.Tools.Common.SQLDT.dataTable(dbq_query, Calleria.Tools.Common.SQLConnection.getServerConnection(500, ""), 500);
                            // Every result row is stamped with the same sync time, taken once per
                            // query before execution.
                            dtT.Columns.Add("SyncDate", typeof(DateTime));
                            foreach (DataRow ddr in dtT.Rows) { ddr["SyncDate"] = dbq_syncdatetime; }
                            dtT.AcceptChanges();

                            //try convert nullable
                            if (dtT.Rows.Count.Equals(0))
                            {
                                // An empty result gets one row holding only SyncDate, with every
                                // other column allowed to be null. The payload then still carries
                                // an entry with the sync time for this table.
                                foreach (DataColumn dc in dtT.Columns) { dc.AllowDBNull = true; }
                                DataRow ddr = dtT.NewRow();
                                ddr["SyncDate"] = dbq_syncdatetime;
                                dtT.Rows.Add(ddr);
                                dtT.AcceptChanges();
                            }

                            DataRow dr1 = dtBiznsNowDashboardQuery.NewRow();
                            dr1["dbq_crm_code"] = tmp_dbq_crm_code;
                            dr1["dbq_id"] = dbq_id;
                            dr1["dbq_company_id"] = dbq_company_id;
                            dr1["dbq_crm_id_company_id"] = dbq_crm_id_company_id;
                            // Each query result is stored as JSON text inside the dbq_query column
                            // of its summary row, and also written to the INI store under the
                            // table name.
                            string v_JsonData = Convertion.DataTableToJsonWithJsonNet(dtT, new List<string>() { "[,(", "],)" });
                            dr1["dbq_query"] = v_JsonData;
                            dr1["dbq_tablename"] = dbq_tablename;
                            dtBiznsNowDashboardQuery.Rows.Add(dr1);
                            dtBiznsNowDashboardQuery.AcceptChanges();
                            BiznsNowDatasyncIni.write(BisnsNowIniSectionName.DashboardData, dbq_tablename, v_JsonData);
                        }
                        BiznsNowDatasyncIni.write(BisnsNowIniSectionName.DashboardData, "LoopEnd", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));

                        // The summary table, whose dbq_query cells already hold JSON text, is
                        // serialised again as the request payload.
                        v_reqPassDataContractJsonValue = Convertion.DataTableToJsonWithJsonNet(dtBiznsNowDashboardQuery, new List<string>() { "[,(", "],)" });

                        objBiznsNowDashboardData tmp_objBiznsNowDashboardData = new objBiznsNowDashboardData();
                        tmp_objBiznsNowDashboardData.PassKey = ArgumentSecureKeys.Keys.Item1;
                        tmp_objBiznsNowDashboardData.EntryKey = ArgumentSecureKeys.Keys.Item2;
                        tmp_objBiznsNowDashboardData.dbq_crm_code = tmp_dbq_crm_code;
                        tmp_objBiznsNowDashboardData.exception = null;
                        tmp_objBiznsNowDashboardData.Message = "";
                        tmp_objBiznsNowDashboardData.JsonData = v_reqPassDataContractJsonValue;
                        v_reqPassDataContractJsonValue = BiznsDataContract.objBiznsNowDashboardData_To_JSON(tmp_objBiznsNowDashboardData);
                        v_reqPassDataContractJsonValue = BiznsNowData.HttpRequest(bsn_active, bsn_url_id, bsn_url, BiznsNowAPIServiceURI.DashboardData, v_reqPassDataContractJsonValue);
                        tmp_objBiznsNowDashboardData = BiznsDataContract.json_To_objBiznsNowDashboardData(v_reqPassDataContractJsonValue);
                        // The SyncDataDateTime end time is written only when the dashboard reply
                        // carries no exception. On an error, the inner catch writes an end marker
                        // that notes the failure.
                        if (tmp_objBiznsNowDashboardData.exception == null) { BiznsNowDatasyncIni.write(BisnsNowIniSectionName.SyncDataDateTime, "End", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")); }
                        else
                        {
                            try
                            {
                                BiznsNowDatasyncIni.write(BisnsNowIniSectionName.DashboardData, "ResponceError", tmp_objBiznsNowDashboardData.exception.ToString());
                            }
                            catch { }
                            throw tmp_objBiznsNowDashboardData.exception;
                        }
                    }
                }
                catch (Exception ex)
                {
                    pvlog.WriteErrorLog(Log.LogFileName.BiznsNowDataSync, ExceptionTrace.Trace(ex));

                    BiznsNowDatasyncIni.write(BisnsNowIniSectionName.SyncDataDateTime, "End", "With Error : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                }
            }
            catch (Exception ex)
            {
                pvlog.WriteErrorLog(Log.LogFileName.BiznsNowDataSync, ExceptionTrace.Trace(ex));
            }
            finally
            {
                pvlog.WriteInformationLog(Log.LogFileName.BiznsNowDataSync, "Process end time " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));
                // Applies a BiznsNowSettingInterval changed by the last config check, so a new
                // bsn_interval takes effect without rebuilding the timer.
                if (!timerBiznsNow.Interval.Equals(BiznsNowSettingInterval)) { timerBiznsNow.Interval = BiznsNowSettingInterval; }
            }

            // The re-arm sits after the finally, so every path that gets through the finally leads
            // to another upload one interval later.
            timeStartStop(ref this.timerBiznsNow, true);
        }

        #endregion

        #region Third Party

        /// <summary>
        /// Active third-party settings for the current vertical. thirdrdPartyConfigCheck refreshes
        /// it, and every timer3rdPartyRequest_Tick walks it.
        /// </summary>
        DataTable dt_API_3Party_setting = null;


        /// <summary>
        /// Reads the request interval and the active settings for vertical 0 and the current
        /// vertical. It stores the settings for the tick and builds, rebuilds or drops
        /// timer3rdPartyRequest to match. Missing interval rows, a missing vertical id, or an empty
        /// settings result drop the timer.
        /// </summary>
        private void thirdrdPartyConfigCheck()
        {
            SqlConnection newCon = null;
            try
            {
                newCon = SQLConnection.Open(ls_SQLCon);
                SqlCommand sqlCom = new SqlCommand("select a3is_request_interval from api_3Party_interval_setting with(nolock)", newCon);
                sqlCom.CommandType = CommandType.Text;
                DataTable drWOServerSetting = new DataTable();
                drWOServerSetting.Load(sqlCom.ExecuteReader());
                sqlCom.Dispose(); sqlCom = null;

                if (drWOServerSetting.Rows.Count > 0)
                {
                    // Only the first interval row is used, even when the table holds more.
                    string a3is_request_interval = drWOServerSetting.Rows[0]["a3is_request_interval"].ToString();
                    double v_a3is_request_interval = 0;

                    // Same text format as the web-order intervals. For example, "10 Seconds" gives
                    // 10000 ms, and text without Minute or Seconds leaves 0.
                    if (a3is_request_interval.Trim().Contains("Minute"))
                    {
                        a3is_request_interval = a3is_request_interval.Trim().Replace("Minute", "");
                        v_a3is_request_interval = Convert.ToInt32(a3is_request_interval) * 60 * 1000;
                    }
                    else if (a3is_request_interval.Trim().Contains("Seconds"))
                    {
                        a3is_request_interval = a3is_request_interval.Trim().Replace("Seconds", "");
                        v_a3is_request_interval = Convert.ToInt32(a3is_request_interval) * 1000;
                    }

                    // The vertical id is loaded lazily, in case it was still unavailable when
                    // startup ran.
                    if (verticalId.Equals("")) { setVerticalId(); }

                    if (verticalId.Length > 0)
                    {
                        // For example, verticalId "3" selects active rows with a3s_verticalid
                        // in(0,3), which covers settings shared by all verticals plus this
                        // vertical's own.
                        DataTable tmpdt_API_3Party_setting = SQLDT.dataTable("select * from api_3Party_setting where a3s_active=1 and a3s_verticalid in(0," + verticalId + ")", ls_SQLCon, 500);
                        // No active settings clears the cache and drops the timer. The tick would
                        // otherwise walk a stale list.
                        if (tmpdt_API_3Party_setting.Rows.Count.Equals(0))
                        {
                            dt_API_3Party_setting = null;
                            nullTimer3rdParty();
                        }
                        else
                        {
                            // A change in the number of active settings drops the timer. The block
                            // below then builds a new one and runs a first tick right away.
                            if (dt_API_3Party_setting != null) { if (!dt_API_3Party_setting.Rows.Count.Equals(tmpdt_API_3Party_setting.Rows.Count)) { nullTimer3rdParty(); } }
                            dt_API_3Party_setting = tmpdt_API_3Party_setting;
                            // The timer is built when there is none or when its interval differs
                            // from the configured one. The first tick runs synchronously, and the
                            // interval is applied afterwards. An interval that parsed to 0 throws
                            // on assignment, and the catch only logs it.
                            if (timer3rdPartyRequest == null || timer3rdPartyRequest.Interval != v_a3is_request_interval)
                            {
                                SQLConnection.Close(newCon);
                                pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "Inbound Interval :: " + v_a3is_request_interval, false, false);
                                pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "", false, true);

                                timer3rdPartyRequest = new System.Timers.Timer();
                                timer3rdPartyRequest.Elapsed -= new ElapsedEventHandler(timer3rdPartyRequest_Tick);
                                timer3rdPartyRequest.Elapsed += new ElapsedEventHandler(timer3rdPartyRequest_Tick);
                                timer3rdPartyRequest_Tick(timer3rdPartyRequest, null);
                                timer3rdPartyRequest.Interval = v_a3is_request_interval;
                                timer3rdPartyRequest.Enabled = true;
                            }
                            else if (!timer3rdPartyRequest.Interval.Equals(v_a3is_request_interval))
                            {
                                timer3rdPartyRequest.Interval = v_a3is_request_interval;
                            }
                        }
                    }
                    else
                    {
                        // Without a vertical id the settings cannot be filtered, so third-party
                        // requests stop until setVerticalId succeeds.
                        pvlog.Write3rdPartyAPISyncLog("3rdParty_DataSyncService", "Common", "Vertical Id Not Found", "");
                        nullTimer3rdParty();
                    }
                }
                else
                {
                    // No interval row means no schedule, so the timer is dropped.
                    pvlog.Write3rdPartyAPISyncLog("3rdParty_DataSyncService", "Common", "Time Interval Not Set", "");
                    nullTimer3rdParty();
                }
            }
            catch (Exception ex)
            {
                pvlog.Write3rdPartyAPISyncLog("3rdParty_DataSyncService", "Common", ex);
            }
            finally
            {
                // The finally closes the connection on every path, including the early Close
                // before timer creation and any exception.
                SQLConnection.Close(newCon);
            }
        }

        /// <summary>
        /// When no maintenance lock is reported, walks each cached setting and its active head rows
        /// that are hidden from the UI. For each head it checks the license, builds the request
        /// parameters, and starts a post or get thread if its status row reads False. Errors are
        /// caught per head row and per setting, so one bad entry does not stop the others. The
        /// timer is re-armed at the end on every path.
        /// </summary>
        private void timer3rdPartyRequest_Tick(object sender, ElapsedEventArgs e)
        {
            timeStartStop(ref this.timer3rdPartyRequest, false);
            try
            {
                string resp = SQLDB.checkDBLock(GarreDor.Common.GlobalVariables.ServerName, GarreDor.Common.GlobalVariables.SqlInstanceName, GarreDor.Common.GlobalVariables.SqlPort, GarreDor.Common.GlobalVariables.SqlUserId, GarreDor.Common.GlobalVariables.SqlPassword, "DBMaintainOpen");
                // Any reply from the lock check skips this pass entirely, but the timer is still
                // re-armed below.
                if (resp.Equals(""))
                {
                    pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "PostProcess", "Post Process DataCheck Started", false, false);
                    try
                    {
                        foreach (DataRow drSetting in dt_API_3Party_setting.Rows)
                        {
                            try
                            {
                                // Head rows are read per setting, joined to their parent setting,
                                // with the a3s_id spliced into the query text.
                                string selectCommand = "select a3sph_caption, a3sph_a3s_id, a3sph_id, a3sph_url, a3sph_process_type, a3sph_content_type, a3sph_description, a3sph_visible_in_ui_screen, a3sph_every_request_reregister, a3sph_success_response_data, a3sph_source_viewname, a3sph_source_where_condition, a3sph_source_timestamp_fieldname, a3sph_last_timestamp_value, a3sph_save_process, a3sph_save_responce_data_unique_keyname, a3sph_request_rowbyrow, a3sph_periodically_full_process, a3sph_success_response_data_separator, a3sph_isdatacontract, a3s_name, a3s_isfile_save, a3s_inbound_path, a3s_outbound_path, a3s_outbound_periodically_path, a3sph_periodically_url, a3sph_request_with_post_data, a3sph_getdata_after_tag_name, a3sph_active, a3sph_unique_fieldname, a3sph_bsp_unique_fieldvalue, a3sph_whole_data_tag_name, a3sph_save_process_name, a3sph_source_sql_type, a3s_max_record_count_to_post, a3s_dorrezo_skew, a3s_remove_spl_char_in_data, a3sph_source_usp_usf_argument from api_3Party_setting_properties_head as a3sph with(nolock) inner join api_3Party_setting as a3s with(nolock) on a3s.a3s_id=a3sph.a3sph_a3s_id where a3sph_active=1 and a3sph_visible_in_ui_screen=0 and a3sph_a3s_id=" + drSetting["a3s_id"].ToString();
                                DataTable drSyncPostAPIList = SQLDT.dataTable(selectCommand, ls_SQLCon, 500);
                                foreach (DataRow drPm in drSyncPostAPIList.Rows)
                                {
                                    // pm.selectCommand starts empty so that the error handler can
                                    // tell whether a query had been built before the failure.
                                    Parameter pm = new Parameter();
                                    pm.selectCommand = "";
                                    try
                                    {
                                        prop_3rdParty p = new prop_3rdParty();
                                        string v_dorrezo_skew = "";
                                        // LicenseCheck3rdParty returns false with a message in its
                                        // out value. The throw sends that message to the per-row
                                        // catch and skips only this head.
                                        if (!LicenseVerification.LicenseCheck3rdParty(drPm["a3s_dorrezo_skew"].ToString(), out v_dorrezo_skew))
                                        {
                                            throw new Exception("LicenseCheck3rdParty :: " + v_dorrezo_skew);
                                        }
                                        p.a3sph_a3s_id = Convert.ToInt32(drPm["a3sph_a3s_id"].ToString());
                                        p.a3sph_id = Convert.ToInt32(drPm["a3sph_id"].ToString());
                                        p.a3s_remove_spl_char_in_data = drPm["a3s_remove_spl_char_in_data"].ToString();
                                        p.a3s_isfile_save = Convert.ToBoolean(drPm["a3s_isfile_save"].ToString());
                                        p.a3s_inbound_path = drPm["a3s_inbound_path"].ToString();
                                        string a3s_outbound_path = drPm["a3s_outbound_path"].ToString();
                                        p.a3s_outbound_periodically_path = drPm["a3s_outbound_periodically_path"].ToString();
                                        p.a3sph_caption = drPm["a3sph_caption"].ToString();
                                        p.a3sph_url = drPm["a3sph_url"].ToString();
                                        p.a3sph_periodically_url = drPm["a3sph_periodically_url"].ToString();
                                        string a3sph_process_type = drPm["a3sph_process_type"].ToString();
                                        p.a3sph_content_type = drPm["a3sph_content_type"].ToString();
                                        string a3sph_description = drPm["a3sph_description"].ToString();
                                        bool a3sph_visible_in_ui_screen = Convert.ToBoolean(drPm["a3sph_visible_in_ui_screen"].ToString());
                                        p.a3sph_every_request_reregister = Convert.ToBoolean(drPm["a3sph_every_request_reregister"].ToString());
                                        p.a3sph_success_response_data = drPm["a3sph_success_response_data"].ToString();
                                        // The separator column must hold exactly one character,
                                        // otherwise Convert.ToChar throws and this head is
                                        // skipped.
                                        p.a3sph_success_response_data_separator = Convert.ToChar(drPm["a3sph_success_response_data_separator"].ToString());
                                        p.a3sph_source_viewname = drPm["a3sph_source_viewname"].ToString();
                                        string a3sph_source_where_condition = drPm["a3sph_source_where_condition"].ToString().Trim();
                                        string a3sph_source_timestamp_fieldname = drPm["a3sph_source_timestamp_fieldname"].ToString();
                                        p.a3sph_save_process = Convert.ToBoolean(drPm["a3sph_save_process"].ToString());
                                        p.a3sph_save_responce_data_unique_keyname = drPm["a3sph_save_responce_data_unique_keyname"].ToString();
                                        p.a3sph_request_rowbyrow = Convert.ToBoolean(drPm["a3sph_request_rowbyrow"].ToString());
                                        p.a3sph_periodically_full_process = Convert.ToBoolean(drPm["a3sph_periodically_full_process"].ToString());
                                        // Heads with a value that does not convert here are
                                        // skipped through the per-row catch before any thread
                                        // starts.
                                        long a3sph_last_timestamp_value = Convert.ToInt64(drPm["a3sph_last_timestamp_value"].ToString());
                                        p.a3s_max_record_count_to_post = Convert.ToInt32(drPm["a3s_max_record_count_to_post"].ToString());
                                        p.a3s_name = drPm["a3s_name"].ToString();
                                        p.a3sph_getdata_after_tag_name = drPm["a3sph_getdata_after_tag_name"].ToString();
                                        bool a3sph_request_with_post_data = Convert.ToBoolean(drPm["a3sph_request_with_post_data"].ToString());
                                        p.a3sph_whole_data_tag_name = drPm["a3sph_whole_data_tag_name"].ToString();
                                        p.a3sph_save_process_name = drPm["a3sph_save_process_name"].ToString();
                                        p.a3sph_source_sql_type = drPm["a3sph_source_sql_type"].ToString();
                                        p.a3sph_isdatacontract = Convert.ToBoolean(drPm["a3sph_isdatacontract"].ToString());
                                        string a3sph_source_usp_usf_argument = drPm["a3sph_source_usp_usf_argument"].ToString();
                                        // The process type is compared lower-cased and trimmed.
                                        // Types other than post and get start nothing.
                                        if (a3sph_process_type.ToLower().Trim().Equals("post"))
                                        {
                                            ThreadStart threadStart = null;
                                            PostSyncTask postTask = new PostSyncTask();
                                            postTask.prop = p;
                                            postTask.param = pm;
                                            // A periodic full run is kept only when
                                            // checkPeriodicallySchedule says today is due.
                                            // Otherwise this pass is incremental from the stored
                                            // timestamp.
                                            if (p.a3sph_periodically_full_process)
                                            {
                                                if (!checkPeriodicallySchedule(p.a3sph_a3s_id, p.a3sph_id, p.a3s_name, p.a3sph_caption))
                                                {
                                                    p.a3sph_periodically_full_process = false;
                                                }
                                            }
                                            string a3sph_source_where_conditionQuery = "";
                                            string v_fieldCollection = ThirdPartyAPISync.getFieldCollection(p.a3sph_a3s_id, p.a3sph_id);
                                            // For a procedure source (type P), the stored argument
                                            // text has its two placeholders replaced and is
                                            // appended to the procedure name. For example,
                                            // "#a3sph_last_timestamp_value,#everySyncOutBoundGetRecordCount"
                                            // with last value 900 and a maximum of 50 becomes
                                            // "900,50". A full run uses 0 instead of 900.
                                            if (p.a3sph_source_sql_type.ToUpper().Equals("P"))
                                            {
                                                a3sph_source_where_conditionQuery = a3sph_source_usp_usf_argument.Replace("#a3sph_last_timestamp_value", p.a3sph_periodically_full_process ? "0" : a3sph_last_timestamp_value.ToString());
                                                a3sph_source_where_conditionQuery = a3sph_source_where_conditionQuery.Replace("#everySyncOutBoundGetRecordCount", p.a3s_max_record_count_to_post.ToString());
                                                p.a3sph_source_viewname = p.a3sph_source_viewname + " " + a3sph_source_where_conditionQuery;

                                                // For procedures, selectCommand holds only the field
                                                // list and the timestamp alias. The source itself
                                                // travels in a3sph_source_viewname.
                                                pm.selectCommand = v_fieldCollection + "," + a3sph_source_timestamp_fieldname + " as timestampvalue ";
                                            }
                                            else
                                            {
                                                // For view or function sources a full select is
                                                // built. For example, fields a,b, timestamp ts, view
                                                // v, condition x=1 and last value 900 give: a,b,ts+0
                                                // as timestampvalue from v where x=1 and (ts+0) >
                                                // 900 order by (ts+0). Type F turns the name into
                                                // dbo.v(900), or dbo.v(0) on a full run.
                                                if (a3sph_source_where_condition.Length > 0) { a3sph_source_where_conditionQuery = a3sph_source_where_condition + (!p.a3sph_periodically_full_process ? " and " : ""); }
                                                p.a3sph_source_viewname = p.a3sph_source_sql_type.Trim().ToUpper().Equals("F") ? "dbo." + p.a3sph_source_viewname + "(" + (p.a3sph_periodically_full_process ? 0 : a3sph_last_timestamp_value) + ")" : p.a3sph_source_viewname;
                                                pm.selectCommand = v_fieldCollection + "," + a3sph_source_timestamp_fieldname + "+0 as timestampvalue from " + p.a3sph_source_viewname;
                                                pm.selectCommand += " where " + a3sph_source_where_conditionQuery + "(" + a3sph_source_timestamp_fieldname + "+0) > " + (p.a3sph_periodically_full_process ? 0 : a3sph_last_timestamp_value) + " order by (" + a3sph_source_timestamp_fieldname + "+0)";
                                            }
                                            // The custom request data is built on the tick thread
                                            // and handed to the post thread with the other
                                            // settings.
                                            postTask._getRequestDataWithCustomValue = ThirdPartyAPISync.getRequestDataWithCustomValue(p.a3sph_a3s_id, p.a3sph_id, true);
                                            postTask.dr = null;
                                            postTask.dr = getStatusIn3rdPartyStatusEntry(p.a3sph_a3s_id, p.a3sph_id, p.a3s_name, p.a3sph_caption);
                                            // The status row is shared with the thread, and a row
                                            // reading True means this head gets no new thread on
                                            // this tick.
                                            if (postTask.dr != null)
                                            {
                                                if (!Convert.ToBoolean(postTask.dr["Status"].ToString()))
                                                {
                                                    if (threadStart == null) threadStart = new ThreadStart(postTask.Run);
                                                    Thread thr = new Thread(threadStart);
                                                    thr.Start();
                                                }
                                            }
                                        }
                                        else if (a3sph_process_type.ToLower().Trim().Equals("get"))
                                        {
                                            // Get requests need no select text. The head's
                                            // settings and status row are all the thread receives.
                                            ThreadStart threadStart = null;
                                            GetSyncTask getTask = new GetSyncTask();
                                            getTask.prop = p;
                                            getTask.param = pm;
                                            getTask.dr = getStatusIn3rdPartyStatusEntry(p.a3sph_a3s_id, p.a3sph_id, p.a3s_name, p.a3sph_caption);
                                            if (getTask.dr != null)
                                            {
                                                if (!Convert.ToBoolean(getTask.dr["Status"].ToString()))
                                                {
                                                    if (threadStart == null) threadStart = new ThreadStart(getTask.Run);
                                                    Thread thr = new Thread(threadStart);
                                                    thr.Start();
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception exInLoop)
                                    {
                                        // When a query had been built before the failure, it is
                                        // added to the logged trace to show what was about to run.
                                        string Error = ExceptionTrace.Trace(exInLoop);
                                        if (!pm.selectCommand.Equals("")) { Error = Error + Environment.NewLine + "Select Query :: " + pm.selectCommand; }
                                        pvlog.Write3rdPartyAPISyncLog("3rdParty_DataSyncService", "Common", Error, "For Loop drSyncPostAPIList");
                                    }
                                }
                            }
                            catch (Exception exInLoop)
                            {
                                // A failure reading one setting's head rows is logged, and the
                                // loop moves on to the next setting.
                                string Error = exInLoop.Message;
                                pvlog.Write3rdPartyAPISyncLog("3rdParty_DataSyncService", "Common", ExceptionTrace.Trace(exInLoop), "For Loop dt_API_3Party_setting");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string Error = ex.Message;
                        pvlog.Write3rdPartyAPISyncLog("3rdParty_DataSyncService", "PostProcess", ex);
                    }

                    pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "PostProcess", "Post Process DataCheck End", false, true);
                }
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                pvlog.Write3rdPartyAPISyncLog("3rdParty_DataSyncService", "PostProcess", ex);
            }
            // The re-arm sits outside the try, so every path, including a skipped pass or an
            // exception, leads to another tick.
            timeStartStop(ref this.timer3rdPartyRequest, true);
        }

        /// <summary>
        /// Stops and clears the upload timer. biznsnowConfigCheck builds a new one on its next
        /// successful pass.
        /// </summary>
        private void nullTimerBiznsNow()
        {
            if (timerBiznsNow != null)
            {
                timeStartStop(ref this.timerBiznsNow, false);
                timerBiznsNow = null;
                pvlog.WriteInformationLog(Log.LogFileName.BiznsNowDataSync, "timerBiznsNow Timer Stoped");
            }
        }

        /// <summary>
        /// Stops and clears the third-party timer. thirdrdPartyConfigCheck builds a new one on its
        /// next pass that finds settings and an interval.
        /// </summary>
        private void nullTimer3rdParty()
        {
            if (timer3rdPartyRequest != null)
            {
                timeStartStop(ref this.timer3rdPartyRequest, false);
                timer3rdPartyRequest = null;
                pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "timer3rdPartyRequest Timer Stoped", false, false);
                pvlog.Write3rdPartyAPISyncInformationLog("3rdParty_DataSyncService", "Common", "", false, true);
            }
        }

        /// <summary>
        /// Decides whether a periodic full run is due today for one head. It reads the active
        /// schedules of the head's setting, joined to that head's last process date, which is
        /// 1900-01-01 when none exists. It returns true if the head was never processed, if a
        /// weekly schedule names today and the last run was on another weekday, or if a monthly
        /// schedule lists today's day number, or "Last Day" on the month's last day, and the last
        /// run was on another day of the month. Any error is logged and gives false.
        /// </summary>
        private bool checkPeriodicallySchedule(int a3s_id, int a3sph_id, string a3s_name, string a3sph_caption)
        {
            bool returnvalue = false;
            try
            {
                DataTable dtPS = SQLDT.dataTable("select a3ps_id, a3ps_a3s_id, a3ps_process_type, a3ps_process_schedule, a3ps_active, isnull(a3ppd_id,0) as a3ppd_id, isnull(a3ppd_a3s_id,0) as a3ppd_a3s_id, isnull(a3ppd_a3sph_id,0) as a3ppd_a3sph_id, convert(varchar(10), isnull(a3ppd_last_process_date,'1900-01-01'),103) as a3ppd_last_process_date,datename(dw,isnull(a3ppd_last_process_date,'1900-01-01')) as lastprocessdayofweekname,  datename(month,isnull(a3ppd_last_process_date,'1900-01-01')) as lastprocessmonthname, day(isnull(a3ppd_last_process_date,'1900-01-01')) as lastprocessday, month(isnull(a3ppd_last_process_date,'1900-01-01')) as lastprocessmonth, year(isnull(a3ppd_last_process_date,'1900-01-01')) as lastprocessyear from api_3Party_periodically_setting as a3ps left join api_3Party_periodically_process_datetime as a3ppd on a3ppd.a3ppd_a3s_id=a3ps.a3ps_a3s_id and a3ppd.a3ppd_a3sph_id=" + a3sph_id + " where a3ps_active = 1 and a3ps_a3s_id=" + a3s_id, ls_SQLCon, 500);
                foreach (DataRow dr in dtPS.Rows)
                {
                    string a3ps_process_type = dr["a3ps_process_type"].ToString();
                    string a3ps_process_schedule = dr["a3ps_process_schedule"].ToString();
                    string lastprocessdayofweekname = dr["lastprocessdayofweekname"].ToString();
                    string lastprocessmonthname = dr["lastprocessmonthname"].ToString();
                    int lastprocessday = int.Parse(dr["lastprocessday"].ToString());
                    int lastprocessmonth = int.Parse(dr["lastprocessmonth"].ToString());
                    int lastprocessyear = int.Parse(dr["lastprocessyear"].ToString());
                    // Number of days in the current month. For example, 30 for a 30-day month, so
                    // "Last Day" matches only on the 30th.
                    int presentmonthdaystotal = DateTime.DaysInMonth((DateTime.Today.Year), (DateTime.Today.Month));

                    // A last-run year of 1900 comes from the isnull default and means no run was
                    // recorded, so a full run is due.
                    if (lastprocessyear.Equals(1900))
                    {
                        returnvalue = true;
                    }
                    else if (a3ps_process_type.Equals("W") && a3ps_process_schedule.Equals(DateTime.Today.DayOfWeek.ToString()) && !lastprocessdayofweekname.Equals(DateTime.Today.DayOfWeek.ToString()))
                    {
                        returnvalue = true;
                    }
                    else if (a3ps_process_type.Equals("M"))
                    {
                        // For example, "1,15,Last Day" on the 15th with a last run on day 1 is
                        // due. Only day numbers are compared, so a last run on the 15th of an
                        // earlier month is not due. Empty entries are skipped. Any other entry
                        // that is not a number makes int.Parse throw, and the method returns
                        // false.
                        string[] a3ps_process_schedules = a3ps_process_schedule.Split(',');
                        int presentmonthdayvalue = (DateTime.Today.Day);
                        for (int i = 0; i < a3ps_process_schedules.Length; i++)
                        {
                            if (a3ps_process_schedules[i].Trim().Length > 0)
                            {
                                if (a3ps_process_schedules[i].Equals("Last Day"))
                                {
                                    if (presentmonthdaystotal.Equals(presentmonthdayvalue) && (!lastprocessday.Equals(presentmonthdayvalue)))
                                    {
                                        returnvalue = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    int s = int.Parse(a3ps_process_schedules[i]);
                                    if ((s.Equals(presentmonthdayvalue)) && (!lastprocessday.Equals(presentmonthdayvalue)))
                                    {
                                        returnvalue = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The first schedule row that matches decides the result, and the remaining
                    // rows are not checked.
                    if (returnvalue) { break; }
                }
            }
            catch (Exception ex)
            {
                pvlog.Write3rdPartyAPISyncLog(a3s_name, a3sph_caption, ex);
            }
            return returnvalue;
        }

        /// <summary>
        /// Finds or creates the status row for one head by a linear search of
        /// ldt3rdPartyStatusEntry; for example, ids 2 and 7 give the table name "T2_7". New rows
        /// start with Status False and the current time in falsedatetime, and are passed to
        /// Log_3rdPartyStatusEntry. Every call also writes a log entry with the number of status
        /// tables held.
        /// </summary>
        private DataRow getStatusIn3rdPartyStatusEntry(int a3s_id, int a3sph_id, string a3s_name, string a3sph_caption)
        {
            DataRow drStatus = null;
            string tableNames = "";
            foreach (DataTable st in ldt3rdPartyStatusEntry)
            {
                if (st.TableName.Equals("T" + a3s_id.ToString() + "_" + a3sph_id))
                {
                    // A table with no rows gets a fresh False row, logged the same way as a new
                    // table's row.
                    if (st.Rows.Count.Equals(0))
                    {
                        DataRow dr = st.NewRow();
                        dr["a3s_id"] = a3s_id;
                        dr["a3sph_id"] = a3sph_id;
                        dr["a3s_name"] = a3s_name;
                        dr["a3sph_caption"] = a3sph_caption;
                        dr["Status"] = false;
                        dr["falsedatetime"] = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff");
                        dr["truedatetime"] = "";
                        dr["changesin"] = "Afer [DataRow dr = dt.NewRow();]";
                        st.Rows.Add(dr);
                        st.AcceptChanges();
                        ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref dr);
                        drStatus = dr;
                    }
                    else
                    {
                        // An existing row is returned as-is, so the Status value set by an earlier
                        // thread is what the tick reads.
                        drStatus = st.Rows[0];
                    }
                    break;
                }

            }

            // Written on every lookup, whether or not a row was found, with a millisecond
            // timestamp.
            pvlog.Write3rdPartyAPISyncInformationLog(a3s_name, a3sph_caption + "_getStatusIn3rdPartyStatusEntry", "Log Write " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff") + Environment.NewLine + "List Array Table Count : " + ldt3rdPartyStatusEntry.Count + Environment.NewLine + "DtTableNames : " + (tableNames.Trim().Length.Equals(0) ? " No Table List" : tableNames) + Environment.NewLine + "*****************************************************" + Environment.NewLine, true, false);
            // No table matched, so one is created with all eight columns and added to the list for
            // later lookups.
            if (drStatus == null)
            {
                DataTable dt3rdPartyStatusEntry = new DataTable();
                dt3rdPartyStatusEntry.Columns.Add("a3s_id", typeof(System.Int64));
                dt3rdPartyStatusEntry.Columns.Add("a3sph_id", typeof(System.Int64));
                dt3rdPartyStatusEntry.Columns.Add("a3s_name", typeof(System.String));
                dt3rdPartyStatusEntry.Columns.Add("a3sph_caption", typeof(System.String));
                dt3rdPartyStatusEntry.Columns.Add("Status", typeof(System.Boolean));
                dt3rdPartyStatusEntry.Columns.Add("falsedatetime", typeof(System.String));
                dt3rdPartyStatusEntry.Columns.Add("truedatetime", typeof(System.String));
                dt3rdPartyStatusEntry.Columns.Add("changesin", typeof(System.String));

                DataRow dr = dt3rdPartyStatusEntry.NewRow();
                dr["a3s_id"] = a3s_id;
                dr["a3sph_id"] = a3sph_id;
                dr["a3s_name"] = a3s_name;
                dr["a3sph_caption"] = a3sph_caption;
                dr["Status"] = false;
                dr["falsedatetime"] = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff");
                dr["truedatetime"] = "";
                dr["changesin"] = "Afer [DataTable dt3rdPartyStatusEntry = new DataTable();]";
                dt3rdPartyStatusEntry.Rows.Add(dr);
                dt3rdPartyStatusEntry.TableName = "T" + a3s_id.ToString() + "_" + a3sph_id;
                dt3rdPartyStatusEntry.AcceptChanges();

                ldt3rdPartyStatusEntry.Add(dt3rdPartyStatusEntry);
                ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref dr);
                drStatus = dr;
            }

            return drStatus;
        }

        #endregion

        /// <summary>
        /// components is never assigned, so in practice only the base Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the service name reported to the service control manager. Nothing else is
        /// initialised.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "IxreVia";
        }

        /// <summary>
        /// Carries one table's id and status row into a worker thread. Run only constructs dataSync
        /// for an outbound web-order pass, and that constructor call is all the thread does.
        /// </summary>
        private sealed class OutBoundSyncTask
        {
            public long Dstl_Id;
            public DataRow dr;
            public Service service;

            public void Run()
            {
                // The batch size is read through service when Run starts, so a change made by the
                // config check after dispatch is still used.
                new dataSync(dr, Dstl_Id, dataSync.InOutBound.outBound, dataSync.DataSyncProcess.webOrder, null, null, service.everySyncOutBoundGetRecordCount, false);
            }
        }

        /// <summary>
        /// Wraps the inbound table id passed to InBoundSyncTask.
        /// </summary>
        private sealed class SyncTableKey
        {
            public long Dstl_Id;
        }

        /// <summary>
        /// Inbound counterpart of OutBoundSyncTask. Run passes the same
        /// everySyncOutBoundGetRecordCount as the outbound task.
        /// </summary>
        private sealed class InBoundSyncTask
        {
            public SyncTableKey key;
            public DataRow dr;
            public Service service;

            public void Run()
            {
                new dataSync(dr, key.Dstl_Id, dataSync.InOutBound.inBound, dataSync.DataSyncProcess.webOrder, null, null, service.everySyncOutBoundGetRecordCount, false);
            }
        }

        /// <summary>
        /// Holds the select text built on the tick thread. The post thread reads it, and the tick's
        /// error handler reads it when building failed.
        /// </summary>
        private sealed class Parameter
        {
            public string selectCommand;
        }

        /// <summary>
        /// Snapshot of one head row's settings for a worker thread. a3sph_source_viewname may
        /// already carry procedure arguments or a function call built by the tick.
        /// </summary>
        private sealed class prop_3rdParty
        {
            public int a3sph_a3s_id;
            public int a3sph_id;
            public string a3s_remove_spl_char_in_data;
            public bool a3s_isfile_save;
            public string a3s_inbound_path;
            public string a3s_outbound_periodically_path;
            public string a3sph_caption;
            public string a3sph_url;
            public string a3sph_periodically_url;
            public string a3sph_content_type;
            public bool a3sph_every_request_reregister;
            public string a3sph_success_response_data;
            public char a3sph_success_response_data_separator;
            public string a3sph_source_viewname;
            public bool a3sph_save_process;
            public string a3sph_save_responce_data_unique_keyname;
            public bool a3sph_request_rowbyrow;
            public bool a3sph_periodically_full_process;
            public int a3s_max_record_count_to_post;
            public string a3s_name;
            public string a3sph_getdata_after_tag_name;
            public string a3sph_whole_data_tag_name;
            public string a3sph_save_process_name;
            public string a3sph_source_sql_type;
            public bool a3sph_isdatacontract;
        }

        /// <summary>
        /// Post worker: Run uses a3sph_periodically_url when the full-run flag survived the
        /// schedule check, and a3sph_url otherwise. It passes the status row by ref.
        /// </summary>
        private sealed class PostSyncTask
        {
            public prop_3rdParty prop;
            public Parameter param;
            public string _getRequestDataWithCustomValue;
            public DataRow dr;

            public void Run()
            {
                new ThirdPartyAPISync().PostMethodSync(ref dr, prop.a3sph_a3s_id, prop.a3sph_id, prop.a3s_name, prop.a3sph_caption, prop.a3s_isfile_save, prop.a3s_outbound_periodically_path, prop.a3sph_periodically_full_process ? prop.a3sph_periodically_url : prop.a3sph_url, param.selectCommand, _getRequestDataWithCustomValue, prop.a3sph_isdatacontract, prop.a3s_remove_spl_char_in_data, prop.a3s_max_record_count_to_post, prop.a3sph_periodically_full_process, prop.a3sph_every_request_reregister, prop.a3sph_success_response_data, prop.a3sph_success_response_data_separator, prop.a3sph_request_rowbyrow, prop.a3sph_whole_data_tag_name, null, null, false, prop.a3sph_source_sql_type, prop.a3sph_source_viewname);
            }
        }

        /// <summary>
        /// Get worker: Run passes the head's content type, paths and save settings to
        /// GetMethodSync, together with the status row by ref.
        /// </summary>
        private sealed class GetSyncTask
        {
            public prop_3rdParty prop;
            public Parameter param;
            public DataRow dr;

            public void Run()
            {
                new ThirdPartyAPISync().GetMethodSync(prop.a3sph_content_type, ref dr, prop.a3sph_a3s_id, prop.a3sph_id, prop.a3s_name, prop.a3s_remove_spl_char_in_data, prop.a3sph_caption, prop.a3s_isfile_save, prop.a3s_inbound_path, prop.a3sph_url, prop.a3sph_every_request_reregister, prop.a3sph_save_process, prop.a3sph_save_responce_data_unique_keyname, prop.a3sph_getdata_after_tag_name, prop.a3sph_save_process_name, prop.a3sph_isdatacontract, false, false, "");
            }
        }
    }
}
