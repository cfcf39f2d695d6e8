/*
 * Runs as a Windows service that waits for the local SQL Server instance service to be running,
 * checks the license server type, and then drives two sync workers on a repeating timer. OnStart
 * reads the settings and starts a one-second start timer. Each start tick retries until it either
 * launches the sync timer or stops the service, which happens on client machines and unsupported
 * license types. Each sync tick calls the Get worker and then the Post worker, and takes up any
 * positive Interval they write back. The flags startedSuccess and serviceStopProceed make later
 * start ticks do nothing but re-arm.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;
using GarreDor.Common;
using Calleria.Activation;
using Calleria.Tools.Common;
using System.Threading;
using System.Runtime.InteropServices;

namespace Calleria.HQOutletDataSyncService
{
    /// <summary>
    /// Windows service host; all real work happens in timer callbacks rather than in OnStart
    /// itself.
    /// </summary>
    public class Service : ServiceBase
    {
        public Service()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set true once startup reaches a final outcome, either syncing launched or the service
        /// stopped, so later start ticks skip every check.
        /// </summary>
        bool startedSuccess = false;
        /// <summary>
        /// Raised by OnStop, so a start tick that still fires only re-arms instead of retrying
        /// startup.
        /// </summary>
        bool serviceStopProceed = false;
        System.Timers.Timer timerServiceStart = null;

        System.Timers.Timer timerHQOutletSetting = null;
        /// <summary>
        /// Shared sync period in milliseconds, written by both workers through ref; zero or less
        /// leaves the sync timer at its 1000 ms start value.
        /// </summary>
        static double Interval = 0;
        /// <summary>
        /// Static and passed by ref so HQODSGet.Start can keep or replace the thread it runs across
        /// ticks; hqthreadpost serves HQODSPost the same way.
        /// </summary>
        static System.Threading.Thread hqthreadget = null;
        static Calleria.HQOutletDataSyncService.HQOutletDataSyncGet HQODSGet = new Calleria.HQOutletDataSyncService.HQOutletDataSyncGet();
        static System.Threading.Thread hqthreadpost = null;
        static Calleria.HQOutletDataSyncService.HQOutletDataSyncPost HQODSPost = new Calleria.HQOutletDataSyncService.HQOutletDataSyncPost();

        private System.ComponentModel.IContainer components = null;

        protected override void OnStart(string[] args)
        {
            serviceStopProceed = false;
            // Settings must be loaded before the first tick, because that tick reads
            // GlobalVariables.IsServer.
            GlobalVariables.ReadINI();

            timerServiceStart = new System.Timers.Timer();
            // Removing before adding keeps the handler attached only once.
            timerServiceStart.Elapsed -= new System.Timers.ElapsedEventHandler(timerServiceStart_Tick);
            timerServiceStart.Elapsed += new System.Timers.ElapsedEventHandler(timerServiceStart_Tick);
            // Runs the first startup attempt synchronously, so a ready server begins syncing
            // without waiting a full second.
            timerServiceStart_Tick(timerServiceStart, null);
            timerServiceStart.Interval = 1000;
            timerServiceStart.Enabled = true;

            base.OnStart(args);
        }

        private void timerServiceStart_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Kept off for the whole tick so a slow check is not re-entered by the next elapsed
            // event; each branch re-arms it as needed.
            timerServiceStart.Enabled = false;
            timerServiceStart.Stop();

            if (startedSuccess == true) //service started successfully;
            {
                timerServiceStart.Enabled = true;
                timerServiceStart.Start();
            }
            else if (serviceStopProceed == true)  //service stopped;
            {
                timerServiceStart.Enabled = true;
                timerServiceStart.Start();
            }
            else
            {
                try
                {
                    if (GlobalVariables.IsServer == true) //service start proceed;
                    {
                        //To check sigma database server started or not
                        System.ServiceProcess.ServiceController serverService = new System.ServiceProcess.ServiceController("mssql$garbevan");
                        serverService.Refresh();
                        // While the database service is not running, retry every second and skip
                        // the license check.
                        if (serverService.Status != System.ServiceProcess.ServiceControllerStatus.Running) //if service not started or stopped;
                        {
                            timerServiceStart.Enabled = true;
                            timerServiceStart.Start();
                            return;
                        }

                        // The license type is read only after the database service is running.
                        string licenseServerType = Calleria.Activation.LicenseVerification.getLicenseServerType(Calleria.Tools.Common.SQLConnection.getServerConnection(500, ""));
                        // Only the "OS" type launches syncing; any other value stops the service.
                        if (licenseServerType.Equals("OS") == true)
                        {
                            startedSuccess = true;

                            timerHQOutletSetting = new System.Timers.Timer();
                            timerHQOutletSetting.Elapsed -= new System.Timers.ElapsedEventHandler(timerHQOutletSetting_Tick);
                            timerHQOutletSetting.Elapsed += new System.Timers.ElapsedEventHandler(timerHQOutletSetting_Tick);
                            // Called directly once so the workers start at once, then again every
                            // Interval.
                            timerHQOutletSetting_Tick(timerHQOutletSetting, null);
                            timerHQOutletSetting.Interval = 1000;
                            timerHQOutletSetting.Enabled = true;
                        }
                        else
                        {
                            // Marked true even though the service is stopping, so a stray start
                            // tick does not retry.
                            startedSuccess = true;
                            new Log().WriteHQOutletDataSyncLog("HQOutletDataSync", "Service Stopped. Due to standalone server not supported. log write from timerServiceStart_Tick", null);
                            this.Stop();
                        }
                    }
                    else //client system;
                    {
                        startedSuccess = true;
                        new Log().WriteHQOutletDataSyncLog("HQOutletDataSync", "Service Stopped. Due to client system not support. log write from timerServiceStart_Tick", null);
                        this.Stop();
                    }
                }
                catch (Exception error)
                {
                    new Log().WriteHQOutletDataSyncLog("HQOutletDataSync", "Log write from timerServiceStart_Tick", error);

                    // Servers retry a second later after a failure; on a client the timer stays
                    // off, so startup ends after one failure.
                    if (GlobalVariables.IsServer == true)
                    {
                        startedSuccess = false;
                        timerServiceStart.Enabled = true;
                        timerServiceStart.Start();
                    }
                }
            }
        }
        
        protected override void OnStop()
        {
            // Set first so a start tick running at the same moment sees the stop.
            serviceStopProceed = true;
            new Log().WriteHQOutletDataSyncLog("HQOutletDataSync", "Service Stop. Log write from OnStop", null);

            if (timerServiceStart != null)
            {
                timerServiceStart.Enabled = false;
                timerServiceStart.Stop();
                timerServiceStart = null;
            }
        }

        private void timerHQOutletSetting_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped while the workers run so ticks never overlap; the finally block always
            // restarts it.
            timerHQOutletSetting.Enabled = false;
            timerHQOutletSetting.Stop();
            try
            {
                new Log().WriteHQOutletDataSyncInformationLog("HQOutletDataSyncTimerLog", "Method timerHQOutletSetting_Tick In", false);
                try
                {
                    // Get runs before Post, and each has its own try, so an exception in one still
                    // lets the other run.
                    HQODSGet.Start(ref hqthreadget, ref Interval);
                }
                catch (Exception error)
                {
                    new Log().WriteHQOutletDataSyncLog("HQOutletDataSync", "Log write from timerHQOutletSetting_Tick error in HQOutletDataSyncGet.Start", error);
                }

                try
                {
                    HQODSPost.Start(ref hqthreadpost, ref Interval);
                }
                catch (Exception error)
                {
                    new Log().WriteHQOutletDataSyncLog("HQOutletDataSync", "Log write from timerHQOutletSetting_Tick error in HQOutletDataSyncPost.Start", error);
                }
            }
            catch (Exception error)
            {
                new Log().WriteHQOutletDataSyncLog("HQOutletDataSync", "Log write from timerHQOutletSetting_Tick", error);
            }
            finally
            {
                // Example: if a worker sets Interval to 30000, the next tick comes 30 s later;
                // with Interval at 0 the timer keeps 1000 ms.
                if (timerHQOutletSetting.Interval != Interval && Interval > 0)
                {
                    timerHQOutletSetting.Interval = Interval;
                }

                timerHQOutletSetting.Enabled = true;
                timerHQOutletSetting.Start();
            }
            new Log().WriteHQOutletDataSyncInformationLog("HQOutletDataSyncTimerLog", "Method timerHQOutletSetting_Tick Out", true);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal runs whether or not designer components exist.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // Service
            // 
            this.ServiceName = "VSTHQOutletDataSyncService";
        }

        #endregion
    }
}
