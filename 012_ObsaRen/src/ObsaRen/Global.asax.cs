using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Data;
using System.ComponentModel;
using Calleria.Activation;
using GarreDor.Common;
using Calleria.DataSync;
using System.Web.UI;
using System.Text;
using System.Management;
using System.Windows.Forms;
using System.ServiceProcess;
using Calleria.Tools.Common;
using System.DirectoryServices;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObsaRen
{
    public partial class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Runs one collection pass at a time; the timer is stopped before RunWorkerAsync and
        /// restarted only in RunWorkerCompleted, so passes never overlap.
        /// </summary>
        private BackgroundWorker bgw = new BackgroundWorker();
        /// <summary>
        /// SQL for the order summary, built once in Application_Start and reused by every pass.
        /// Each row has scriptid, apiid, datacount and previousedatacount; scriptid 4 is appended
        /// later from the web order database.
        /// </summary>
        StringBuilder sb = new StringBuilder();

        private objServerInformation bgw_OSI;
        private string bgw_InternetFound_Log = "";
        private string bgw_oodb_doWrokLog = "";
        private bool bgw_onlineOrderActivated;
        private System.Data.DataTable dt_bgw_oodb_Data = new System.Data.DataTable();
        private string bgw_oos_doWrokLog = "";
        private System.Data.DataTable dt_bgw_oos_Data = new System.Data.DataTable();
        private string bgw_oar_doWrokLog = "";
        private objActivationResponce bgw_oar = new objActivationResponce();
        private System.Timers.Timer timer_bgw;
        private bool bgw_InternetFound;
        private bool bgw_CalleriaWODBConnected;
        private bool bgw_CalleriaWO_Activated;
        protected void Application_Start(object sender, EventArgs e)
        {
            // Script 1: per API id, today's sales orders with billmode 0. datacount reads
            // "adjusted/total", e.g. "3/5" means five orders were received today and three of them
            // have a row in salesorder_adjdtl.
            sb.AppendLine("select 1 as scriptid, soh.soh_webapiid as apiid, cast(count(soa.soh_webapiid) as varchar) + '/' + cast(COUNT(soh.soh_webapiid) as varchar) as datacount, '' as previousedatacount ");
            sb.AppendLine("from salesorder_header as soh ");
            sb.AppendLine("left join (select soa_orderseqno, soa_ordertranyear, soa_ordercmpid, soh_webapiid from  salesorder_adjdtl as _soa with(nolock) ");
            sb.AppendLine("inner join salesorder_header as _soh with(nolock) on _soh.soh_seqno=_soa.soa_orderseqno and ");
            sb.AppendLine("_soh.soh_companyid=_soa.soa_ordercmpid and _soh.soh_tranyear = _soa.soa_ordertranyear and ");
            sb.AppendLine("convert(varchar(10), _soh.soh_billdate,20)=convert(varchar(10), getdate(),20)) as soa on ");
            sb.AppendLine("soa.soa_orderseqno=soh.soh_seqno and soa.soa_ordertranyear=soh.soh_tranyear and soa.soa_ordercmpid=soh.soh_companyid and soa.soh_webapiid=soh.soh_webapiid ");
            sb.AppendLine("where soh.soh_billmode=0 and convert(varchar(10), soh.soh_billdate,20)=convert(varchar(10), getdate(),20)");
            sb.AppendLine("group by soh.soh_webapiid ");

            // Script 2 matches script 1 but compares style 112 yyyyMM strings, so it covers the
            // current calendar month.
            sb.AppendLine("union all (select 2 as scriptid, soh.soh_webapiid as apiid, cast(count(soa.soh_webapiid) as varchar) + '/' + cast(COUNT(soh.soh_webapiid) as varchar) as datacount, '' as previousedatacount ");
            sb.AppendLine("from salesorder_header  as soh ");
            sb.AppendLine("left join (select soa_orderseqno, soa_ordertranyear, soa_ordercmpid, soh_webapiid from  salesorder_adjdtl as _soa with(nolock) ");
            sb.AppendLine("inner join salesorder_header as _soh with(nolock) on _soh.soh_seqno=_soa.soa_orderseqno and ");
            sb.AppendLine("_soh.soh_companyid=_soa.soa_ordercmpid and _soh.soh_tranyear = _soa.soa_ordertranyear and ");
            sb.AppendLine("convert(varchar(6), _soh.soh_billdate,112)=convert(varchar(6), getdate(),112)) as soa on ");
            sb.AppendLine("soa.soa_orderseqno=soh.soh_seqno and soa.soa_ordertranyear=soh.soh_tranyear and soa.soa_ordercmpid=soh.soh_companyid and soa.soh_webapiid=soh.soh_webapiid ");
            sb.AppendLine("where soh.soh_billmode=0 and convert(varchar(6), soh.soh_billdate,112)=convert(varchar(6), getdate(),112) ");
            sb.AppendLine("group by soh.soh_webapiid)");

            // Script 3: per API id, save-log rows modified today whose "apiid-orderno" key has no
            // sales order billed today. This is the count of today's receive errors.
            sb.AppendLine("union all (select 3 as scriptid, oosl_api_id as apiid, cast(count(*) as varchar) as datacount, '' as previousedatacount ");
            sb.AppendLine("from online_order_save_log where (cast(oosl_api_id as varchar) + '-' + oosl_order_no) not in (select (cast(soh_webapiid as varchar) + '-' + soh_weborderno) from salesorder_header where convert(varchar(10), soh_billdate,20)=convert(varchar(10), getdate(),20)) and convert(varchar(10), oosl_modified_date,20)= convert(varchar(10), getdate(),20) group by oosl_api_id)");

            // The -= before += keeps a handler from being attached twice if this code runs again
            // on the same instance.
            bgw.DoWork -= bgw_DoWork;
            bgw.DoWork += bgw_DoWork;
            bgw.WorkerReportsProgress = false;
            bgw.WorkerSupportsCancellation = true;
            bgw.RunWorkerCompleted -= bgw_RunWorkerCompleted;
            bgw.RunWorkerCompleted += bgw_RunWorkerCompleted;

            // The 10000 ms interval and the stopped state matter to the first tick. Unless the INI
            // value is missing or zero, it will differ from 10000, so the first tick only applies
            // the configured interval and restarts the timer.
            timer_bgw = new System.Timers.Timer();
            timer_bgw.Elapsed -= timer_bgw_Tick;
            timer_bgw.Elapsed += timer_bgw_Tick;
            timer_bgw.Interval = 10000;
            timer_bgw.Enabled = false;
            timer_bgw.Stop();
            // The first tick is called directly, on the startup thread, instead of waiting for the
            // timer to fire.
            timer_bgw_Tick(timer_bgw, new EventArgs());
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each tick stops the timer while it decides. If the interval from the INI differs from
        /// the current one, the tick only applies it and restarts the timer. The worker runs only
        /// when the interval already matches and ServerIISBGStopped is 0; otherwise the timer
        /// restarts without a pass.
        /// </summary>
        private void timer_bgw_Tick(object sender, EventArgs e)
        {
            timer_bgw.Stop();
            timer_bgw.Enabled = false;

            double bg_interval = 0;
            int ServerIISBGPStopped = 0;

            try
            {
                // If the value fails to parse, bg_interval stays 0 and falls back to 10000 ms
                // below.
                double.TryParse(SetupConfigIni.read("ServerIISBGinterval", "InstallSettings"), out bg_interval);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ServerIISBGTimer, ex.Message);
            }

            // Zero is replaced so the timer always gets a positive interval.
            bg_interval = bg_interval.Equals(0) ? 10000 : bg_interval;

            try
            {
                // Any value other than 0 pauses collection; the timer keeps ticking so the pause
                // can be lifted by editing the INI.
                int.TryParse(SetupConfigIni.read("ServerIISBGStopped", "InstallSettings"), out ServerIISBGPStopped);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ServerIISBGTimer, ex.Message);
            }

            new Log().WriteInformationLog(Log.LogFileName.ServerIISBGTimer, "ServerIISBGStopped : " + ServerIISBGPStopped);
            new Log().WriteInformationLog(Log.LogFileName.ServerIISBGTimer, "ServerIISBGinterval : " + bg_interval + ", Timer Interval : " + timer_bgw.Interval);

            if (timer_bgw.Interval.Equals(bg_interval))
            {
                ServerIISGlobal.ServerIISBGPStopped = ServerIISBGPStopped;
                if (ServerIISBGPStopped.Equals(0))
                {
                    GlobalVariables.ReadINI();
                    // Throws InvalidOperationException if the worker is still busy. The timer is
                    // stopped until completion, so that does not happen from the timer.
                    bgw.RunWorkerAsync();
                }
                else
                {
                    timer_bgw.Start();
                    timer_bgw.Enabled = true;
                }
            }
            else
            {
                timer_bgw.Interval = bg_interval;
                timer_bgw.Start();
                timer_bgw.Enabled = true;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and only fills instance fields. RunWorkerCompleted copies
        /// them to ServerIISGlobal, so readers never see a half-built pass. Each section catches
        /// its own errors into a log string, so one failing step does not stop the others.
        /// </summary>
        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Starts with fresh defaults each pass, so a failure leaves empty values instead of
            // the previous pass's data. DatabaseSizeEachGBRequiredSize 2 is the multiplier used
            // for the required-space figure below.
            bgw_OSI = new objServerInformation
            {
                DatabaseInformation = null,
                ExceptionObj = null,
                ServerDriveInfo = null,
                InstallPath = "",
                InstallPathDrive = "",
                DatabaseSizeEachGBRequiredSize = 2,
                InstallPathDiskTotalAvailableSize = 0,
                InstallPathDiskTotalSize = 0,
                InstallPathDiskTotalUsedSize = 0,
                InstallPathDiskTotalRequierdSize = 0,
                ShutdownTime = "",
                Version = 0
            };

            try
            {
                bgw_OSI.InstallPath = new common().getInstallPath();

                GlobalVariables.ReadINI();

                bgw_OSI.Version = SQLDB.Version(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword);

                // Counts only files under <InstallPath>\Database\. size is in pages; the
                // multiplier is 8096 as written. Quotes in the path are doubled so the LIKE
                // literal stays intact.
                DataTable dtDataBases = SQLDT.dataTable("select sd.name as [Name], round((cast(sum(smf.size) as float) * 8096),2) as [Bytes], round((cast(sum(smf.size) as float) * 8096) / (1024),2) as [KB], round((cast(sum(smf.size) as float) * 8096) / (1024 * 1024),2) as [MB], round((cast(sum(smf.size) as float) * 8096) / (1024 * 1024 * 1024),2) as [GB] from sys.databases sd inner join sys.master_files smf on sd.database_id = smf.database_id and  smf.type_desc in('rows','log') and smf.physical_name like ('" + (bgw_OSI.InstallPath ?? "").Replace("'", "''") + @"\Database\%') group by sd.name order by [GB] desc", SQLConnection.getServerConnection(500));
                bgw_OSI.DatabaseInformation = Convertion.DataTableToJsonWithJsonNet(dtDataBases, new List<string>() { "[,(", "],)" });

                // Path.GetPathRoot returns, for example, "C:\", which matches DriveInfo.Name for
                // local drives.
                bgw_OSI.InstallPathDrive = Path.GetPathRoot(bgw_OSI.InstallPath);
                // The drives are only looked through here: ServerDriveInfo stays null, as Mono's JSON
                // serializer cannot write DriveInfo values (no client reads them).
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.Name.Equals(bgw_OSI.InstallPathDrive))
                    {
                        // If the drive is not ready the sizes stay 0, because TotalSize would
                        // throw.
                        if (!drive.IsReady)
                        {
                            break;
                        }

                        // Integer division by 2^30 gives whole GB, rounded down. For example,
                        // 500,107,862,016 bytes gives 465.
                        bgw_OSI.InstallPathDiskTotalSize = (drive.TotalSize / 1073741824);
                        bgw_OSI.InstallPathDiskTotalAvailableSize = (drive.TotalFreeSpace / 1073741824);
                        bgw_OSI.InstallPathDiskTotalUsedSize = (bgw_OSI.InstallPathDiskTotalSize - bgw_OSI.InstallPathDiskTotalAvailableSize);

                        double dbSumGB = 0;
                        // Compute returns DBNull when there are no rows, so TryParse fails and
                        // dbSumGB stays 0.
                        double.TryParse(dtDataBases.Compute("sum(gb)", "").ToString(), out dbSumGB);

                        // Required = 2 x database GB - free GB, floored at 0. For example, with
                        // 120 GB of databases and 200 GB free: 240 - 200 = 40.
                        bgw_OSI.InstallPathDiskTotalRequierdSize = ((bgw_OSI.DatabaseSizeEachGBRequiredSize * dbSumGB) - bgw_OSI.InstallPathDiskTotalAvailableSize);
                        bgw_OSI.InstallPathDiskTotalRequierdSize = bgw_OSI.InstallPathDiskTotalRequierdSize < 0 ? 0 : bgw_OSI.InstallPathDiskTotalRequierdSize;

                        break;
                    }
                }

                try
                {
                    // Best effort; if it fails, ShutdownTime stays "".
                    bgw_OSI.ShutdownTime = new Calleria.Tools.Common.systemCommon().GetLastSystemShutdown().ToString();
                }
                catch (Exception)
                { }
            }
            catch (Exception ex)
            {
                bgw_OSI.ExceptionObj = ex;
            }

            try
            {
                bgw_InternetFound_Log = "";
                // If this throws, bgw_InternetFound keeps the previous pass's value. It is not
                // reset here.
                bgw_InternetFound = InternetCommon.IsInternetAvailable();
            }
            catch (Exception ex)
            {
                bgw_InternetFound_Log = ExceptionTrace.Trace(ex);
            }

            bgw_oar_doWrokLog = "";
            try
            {
                #region "Registration Masters"
                // On failure bgw_oar keeps the previous pass's object, or the initial empty one.
                bgw_oar = RegistrationLicenseData.getData("");
                #endregion
            }
            catch (Exception ex)
            {
                bgw_oar_doWrokLog += (bgw_oar_doWrokLog.Trim().Length > 0 ? Environment.NewLine : "") + ExceptionTrace.Trace(ex);
            }

            #region "Online Order Settings"
            bgw_oos_doWrokLog = "";
            try
            {
                // Row id 0 is the built-in web order server; third-party APIs with id 9000 or
                // above are left out.
                dt_bgw_oos_Data = SQLDT.dataTable("select 'Calleria Web Order' as name, 0 as id, woss_active as active from WebOrder_Server_Setting union all(select a3s_name as name, a3s_id as id, a3s_active as active from api_3Party_setting where a3s_id<9000)", SQLConnection.getServerConnection(500));
                DataRow[] dr = dt_bgw_oos_Data.Select("active=1");
                // If the query fails, both flags keep the previous pass's values.
                bgw_onlineOrderActivated = dr.Length > 0 ? true : false;

                dr = dt_bgw_oos_Data.Select("active=1 and id=0");
                bgw_CalleriaWO_Activated = dr.Length > 0 ? true : false;
            }
            catch (Exception ex)
            {
                bgw_oos_doWrokLog += (bgw_oos_doWrokLog.Trim().Length > 0 ? Environment.NewLine : "") + ExceptionTrace.Trace(ex);
            }
            #endregion

            bgw_oodb_doWrokLog = "";
            // When no channel is active, the pass ends here. The dashboard gets null order data,
            // and no save-log cleanup or counting is done.
            if (!bgw_onlineOrderActivated)
            {
                dt_bgw_oodb_Data = null;
                bgw_oodb_doWrokLog += (bgw_oodb_doWrokLog.Trim().Length > 0 ? Environment.NewLine : " ") + "Online order not activate.";
                return;
            }

            #region "Set Recived Order Log Rights"
            try
            {
                // Save-log rows for orders that now exist in salesorder_header, on any date, are
                // deleted. Script 3 then counts only orders that were never saved.
                SQLCMD.executeNonQuery("delete from online_order_save_log where (cast(oosl_api_id as varchar) + '-' + oosl_order_no) in (select  (cast(soh_webapiid as varchar) + '-' + soh_weborderno) from salesorder_header)", SQLConnection.getServerConnection(500));
            }
            catch (Exception ex)
            {
                bgw_oodb_doWrokLog += (bgw_oodb_doWrokLog.Trim().Length > 0 ? Environment.NewLine : " ") + "Success Order Number Record Delete In online_order_save_log Table Exception is " + ExceptionTrace.Trace(ex);
            }
            #endregion

            // Set to null first so a failed query leaves null instead of the previous pass's
            // table. The scriptid 4 append below then throws and is logged.
            dt_bgw_oodb_Data = null;
            #region "Get Local Order Data"
            try
            {
                dt_bgw_oodb_Data = SQLDT.dataTable(sb.ToString(), SQLConnection.getServerConnection(500));
            }
            catch (Exception ex)
            {
                bgw_oodb_doWrokLog += (bgw_oodb_doWrokLog.Trim().Length > 0 ? Environment.NewLine : " ") + " Get Order Recived Status Data Exception is " + ExceptionTrace.Trace(ex);
            }
            #endregion

            string __connectionString = "";
            #region "Get Online Order Surmary From WebOrder"
            // The remote count is only tried when the internet check passed and the built-in web
            // order channel is active.
            if (bgw_InternetFound && bgw_CalleriaWO_Activated)
            {
                try
                {
                    __connectionString = SQLConnection.getWOServerConnection(500, "CalleriaIISServer");
                    // Opens and closes a connection only to prove the database is reachable before
                    // querying it.
                    SQLConnection.Close(SQLConnection.Open(__connectionString));
                    // This flag is never reset to false in the shown code, so once set it stays
                    // true for the life of the application.
                    bgw_CalleriaWODBConnected = true;
                }
                catch (Exception ex)
                {
                    bgw_oos_doWrokLog += (bgw_oos_doWrokLog.Trim().Length > 0 ? Environment.NewLine : " ") + "Connection Checking to Weborder Database Exception is " + ExceptionTrace.Trace(ex);
                }

                if (bgw_CalleriaWODBConnected)
                {
                    try
                    {
                        // Today's billmode 0 order count on the web order server, shaped like the
                        // local rows so it can be appended as scriptid 4.
                        DataTable dtOrder_Status_Count = SQLDT.dataTable("select 4 as scriptid, 0 as apiid, cast(count(*) as varchar) as datacount, '' as previousedatacount from salesorder_header with(nolock) where soh_billmode=0 and convert(varchar(10), soh_billdate,20)=convert(varchar(10), getdate(),20)", __connectionString, 500);

                        DataRow _dr = dt_bgw_oodb_Data.NewRow();
                        _dr["scriptid"] = dtOrder_Status_Count.Rows[0]["scriptid"].ToString();
                        _dr["apiid"] = dtOrder_Status_Count.Rows[0]["apiid"].ToString();
                        _dr["datacount"] = dtOrder_Status_Count.Rows[0]["datacount"].ToString();
                        _dr["previousedatacount"] = dtOrder_Status_Count.Rows[0]["previousedatacount"].ToString();
                        dt_bgw_oodb_Data.Rows.Add(_dr);
                    }
                    catch (Exception ex)
                    {
                        bgw_oos_doWrokLog += (bgw_oos_doWrokLog.Trim().Length > 0 ? Environment.NewLine : " ") + "Geting Today Order Count Exception is " + ExceptionTrace.Trace(ex);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Runs after DoWork ends, even if DoWork threw. It publishes the gathered fields to
        /// ServerIISGlobal, then restarts the timer for the next pass.
        /// </summary>
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            #region "Server Details"
            try
            {
                ServerIISGlobal.objSI = bgw_OSI;
            }
            catch (Exception ex)
            {
                new Log().WriteErrorLog(Log.LogFileName.LicenseData, ExceptionTrace.Trace(ex));
            }
            #endregion

            #region "Registerd User Details"
            try
            {
                // ExceptionObj is always set, even when both logs are empty; the other objects use
                // null when there is no error.
                ServerIISGlobal.objRMD = new objRegistrationMasterData
                {
                    ExceptionObj = new Exception(bgw_oar_doWrokLog + (bgw_InternetFound_Log.Trim().Length > 0 ? ", Internet check log :" + bgw_InternetFound_Log : "")),
                    Internet = bgw_InternetFound,
                    OAR = bgw_oar,
                };
            }
            catch (Exception ex)
            {
                new Log().WriteErrorLog(Log.LogFileName.LicenseData, ExceptionTrace.Trace(ex));
            }
            #endregion

            #region "Dashboard Calleria Online Order File"
            try
            {
                ServerIISGlobal.objOODB = new objOnlineOrderDashboard
                {
                    CRMCustomerID = bgw_oar.CustomerId,
                    Internet = bgw_InternetFound,
                    OODBData = Convertion.DataTableToJsonWithJsonNet(dt_bgw_oodb_Data, new List<string>() { "[,(", "],)" }),
                    ExceptionObj = bgw_oodb_doWrokLog.Trim().Length > 0 ? new Exception(bgw_oodb_doWrokLog + (bgw_InternetFound_Log.Trim().Length > 0 ? ", Internet check log :" + bgw_InternetFound_Log : "")) : null
                };
            }
            catch (Exception ex)
            {
                new Log().WriteErrorLog(Log.LogFileName.OnlineOrderDashboard, ExceptionTrace.Trace(ex));
            }
            #endregion

            #region "Dashboard Calleria Online Order Setting"
            try
            {
                // $#...#$ wraps the column captions. Single quotes are embedded in the outer SQL
                // literal as-is, so this text must not contain any.
                string __reportScriptHead = @"select soh.soh_generatedby as $#Order By#$, cm.cus_code as $#Customer Code#$, cm.cus_name as $#Customer Name#$, convert(varchar(10),soh_weborderdate,103) as $#Online Date#$, soh_weborderno as $#Online Order Number#$, convert(varchar(10),soh_billdate,103) as $#Order Recived Date#$, soh_billno as $#Local Order Number#$, convert(varchar(10), sh.sh_billdate ,103) as $#Bill Date#$, (sh.sh_billserial + cast(sh.sh_billno as varchar)) as $#Bill Number#$ "
                + "from salesorder_header as soh inner join customer_master as cm with(nolock) on cm.cus_code=soh.soh_customercode left join salesorder_adjdtl as soa with(nolock) "
                + "on soa.soa_orderseqno=soh.soh_seqno and soa.soa_ordercmpid=soh.soh_companyid and soa.soa_ordertranyear=soh.soh_tranyear "
                + "left join sales_header as sh with(nolock) on sh.sh_seqno=soa.soa_billseqno and sh.sh_companyid=soa.soa_billcmpid and sh.sh_tranyear=soa.soa_billtranyear";

                string __reportScriptError = "select oosl_order_no as $#Online Order Number#$, oosl_created_date as $#Create Date#$, oosl_write_count as $#Recived Count#$, oosl_modified_date as $#Updated Date#$, oosl_order_json as $#Recived Data#$, oosl_exception_json as $#Exception Data#$ from online_order_save_log";

                // One row of metadata per scriptid 1 to 4. @apiid in wherecondition is left for
                // the reader of the dashboard to supply. bgw_oar.CustomerId is concatenated
                // unquoted, so it must be numeric for this SQL to parse.
                DataTable otherData = SQLDT.dataTable(
                @"select 'Today Order Status For Billed/Recived' as caption, 1 as scriptid, '' as supportapiids, '" + __reportScriptHead + @"' as reportscript, "
                + "'where soh.soh_webapiid=@apiid and soh.soh_billmode=0 and convert(varchar(10), soh.soh_billdate,20)=convert(varchar(10), getdate(),20)' as wherecondition, " + bgw_oar.CustomerId + @" as crmcustomerid "
                + "union all(select 'Current Month Order Status For Billed/Recived' as caption, 2 as scriptid, '' as supportapiids, '" + __reportScriptHead + @"' as reportscript, "
                + "'where soh.soh_webapiid=@apiid and soh.soh_billmode=0 and convert(varchar(6), soh.soh_billdate,112)=convert(varchar(6), getdate(),112)' as wherecondition, " + bgw_oar.CustomerId + @" as crmcustomerid) "
                + "union all(select 'Today Error For Reciving Order' as caption, 3 as scriptid, '' as supportapiids, '" + __reportScriptError + @"' as reportscript, "
                + "'where oosl_api_id=@apiid and convert(varchar(10), oosl_modified_date,20)=convert(varchar(10), getdate(),20)' as wherecondition, " + bgw_oar.CustomerId + @" as crmcustomerid) "
                + "union all(select 'Calleria Host Server Today Order Count' as caption, 4 as scriptid, '0' as supportapiids, '' as reportscript, '' as wherecondition, " + bgw_oar.CustomerId + " as crmcustomerid)"
                , SQLConnection.getServerConnection(500));

                ServerIISGlobal.objOOS = new objOnlineOrderSetting
                {
                    CRMCustomerID = bgw_oar.CustomerId,
                    Internet = bgw_InternetFound,
                    OnlineOrderActivated = bgw_onlineOrderActivated,
                    CalleriaWOActivated = bgw_CalleriaWO_Activated,
                    CalleriaWODBConnected = bgw_CalleriaWODBConnected,
                    DashboardDetail = Convertion.DataTableToJsonWithJsonNet(otherData, new List<string>() { "[,(", "],)" }),
                    SettingData = Convertion.DataTableToJsonWithJsonNet(dt_bgw_oos_Data, new List<string>() { "[,(", "],)" }),
                    ExceptionObj = bgw_oos_doWrokLog.Trim().Length > 0 ? new Exception(bgw_oos_doWrokLog + (bgw_InternetFound_Log.Trim().Length > 0 ? ", Internet check log :" + bgw_InternetFound_Log : "")) : null
                };
            }
            catch (Exception ex)
            {
                new Log().WriteErrorLog(Log.LogFileName.OnlineOrderDashboard, ExceptionTrace.Trace(ex));
            }
            #endregion

            // Runs whether or not the pass succeeded, so collection continues on the next
            // interval.
            timer_bgw.Enabled = true;
            timer_bgw.Start();
        }
    }

#if OLD_SERVERIIS_GLOBAL_COPIES // older copies, out of the build: ServerIISGlobal.cs and ServerIISDataContract.cs hold the ones used
    #region "Variables And Objects"
    /// <summary>
    /// Holds the latest pass results for the rest of the application. Each object is replaced whole
    /// on every pass and is null until the first pass completes.
    /// </summary>
    public static class ServerIISGlobal
    {
        public static objServerInformation objSI { get; set; }
        public static objOnlineOrderDashboard objOODB { get; set; }
        public static objOnlineOrderSetting objOOS { get; set; }
        public static objRegistrationMasterData objRMD { get; set; }
        public static int ServerIISBGPStopped { get; set; }
    }

    public class objServerInformation
    {
        public string InstallPath { get; set; }
        public string ShutdownTime { get; set; }
        public string InstallPathDrive { get; set; }
        public double InstallPathDiskTotalSize { get; set; }
        public double InstallPathDiskTotalAvailableSize { get; set; }
        public double InstallPathDiskTotalUsedSize { get; set; }
        public double InstallPathDiskTotalRequierdSize { get; set; }
        /// <summary>
        /// Multiplier applied to total database GB when computing InstallPathDiskTotalRequierdSize.
        /// </summary>
        public double DatabaseSizeEachGBRequiredSize { get; set; }
        public int Version { get; set; }
        public Exception ExceptionObj { get; set; }
        public DriveInfo[] ServerDriveInfo { get; set; }
        public string DatabaseInformation { get; set; }
    }
    public class objOnlineOrderDashboard
    {
        public string CRMCustomerID { get; set; }
        public bool Internet { get; set; }
        public string OODBData { get; set; }
        public Exception ExceptionObj { get; set; }
    }
    public class objOnlineOrderSetting
    {
        public string CRMCustomerID { get; set; }
        public bool Internet { get; set; }
        public bool OnlineOrderActivated { get; set; }
        public bool CalleriaWOActivated { get; set; }
        public bool CalleriaWODBConnected { get; set; }
        public string DashboardDetail { get; set; }
        public string SettingData { get; set; }
        public Exception ExceptionObj { get; set; }
    }
    public class objRegistrationMasterData
    {
        public Exception ExceptionObj { get; set; }
        public bool Internet { get; set; }
        public objActivationResponce OAR { get; set; }
    }

    #endregion
#endif
}
