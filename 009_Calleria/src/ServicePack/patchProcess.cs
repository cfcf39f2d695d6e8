/*
 * Applies a service pack to the installed application, or rolls one back, through the single entry
 * point start. Every other method is a private helper. start copies its arguments into static
 * fields, and the helpers read those fields: the patch INI parser, the paths, the from and to
 * versions, the run type and the log. Each helper reads one INI section. Most helpers turn each
 * entry into an action: killing processes, stopping services, running SQL script files, copying or
 * deleting files, registering DLLs, or launching executables. On a server the run backs up and
 * locks the database, runs the scripts on the main database and then on each archive database, and
 * copies in the new files. A client run only replaces files, re-registers components and records
 * the new version.
 */
using Microsoft.Build.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.DataSync;
using Calleria.IISConfig_FolderShare;
using Calleria.Tools.Common;
using GarreDor.Common;
using GarreDor.Utilities;
using static Calleria.ServicePack.ServicePack;

namespace Calleria.ServicePack
{
    class patchProcess
    {
        #region Variables... 

        /// <summary>
        /// Install folder of the application. The APPPATH token in INI entries resolves to it.
        /// BackupToRevert, the SetupConfig settings and the web config INI all live under it. start
        /// assigns it before any helper runs.
        /// </summary>
        private static string _ApplicationPath;
        /// <summary>
        /// Folder holding the unpacked service pack. Script files are read from its Scripts
        /// subfolder, copy sources are resolved against it, and the SPACK token in delete entries
        /// resolves to it.
        /// </summary>
        private static string _servicePackPath;
        /// <summary>
        /// Version being upgraded from. Version-keyed INI sections only run keys that are strictly
        /// greater than this value. It also decides whether old plain-text passwords get encrypted.
        /// </summary>
        private static decimal _currentVersion;
        /// <summary>
        /// Target version. It is written to SetupConfig and to registration_master, and it is the
        /// inclusive upper bound for record updates in UpdateRecordAndMethodCall.
        /// </summary>
        private static decimal _patchVersion;
        /// <summary>
        /// Log text box on the form. The revert path turns its text red. WOServerPatch receives it
        /// by ref, and its whole text is copied into the patch log after that call.
        /// </summary>
        private static RichTextBox _logText;
        /// <summary>
        /// Parser over the patch configuration INI passed to start. Nearly every helper enumerates
        /// a section of it, so it must be assigned before any helper is called.
        /// </summary>
        private static IniParser _parser;
        /// <summary>
        /// Shared progress bar. Each helper that loops over files or script batches resets Minimum,
        /// Maximum and Value before it starts, so only the most recent loop is shown.
        /// </summary>
        private static ProgressBar _ProgressBar;
        /// <summary>
        /// Patch log that receives every progress line and error in this class. The finally block
        /// of start renames it after a successful run or after any revert run.
        /// </summary>
        private static PatchLog _PatchLog;
        /// <summary>
        /// Kind of run (for example hqsp, silentsp, downloadsp, hotsp, mverticalsp). It chooses
        /// which script sections run, whether open programs are killed or reported, and whether
        /// upload prompts appear.
        /// </summary>
        private static runType _runType;
        /// <summary>
        /// Prefix put in front of backup file names. The restore helpers build names with the same
        /// prefix, so a revert must pass the prefix that the apply run used.
        /// </summary>
        private static string _PrefixBackupName = string.Empty;
        /// <summary>
        /// Archive database names taken from FinancialYear_details. Both paths of start fill it
        /// before the backup, restore or archive script helpers read it. Those helpers only handle
        /// rows whose name also appears in dtSysObjectDB.
        /// </summary>
        private static DataTable dtArchiveDatabaseList = new DataTable();
        /// <summary>
        /// Names from sys.databases that match the archive naming pattern. An archive listed in
        /// dtArchiveDatabaseList but missing here is silently skipped by every archive helper.
        /// </summary>
        private static DataTable dtSysObjectDB = new DataTable();
        /// <summary>
        /// Web order flags, read from weborder_server_setting in the apply path. Together they
        /// decide whether the web order service-pack executable runs and whether the IIS site is
        /// rebuilt. These static flags are only reset in the apply path, so a revert sees whatever
        /// the last apply left, which is false on first use.
        /// </summary>
        private static bool WebOrderActivated = false;
        private static bool WebOrderIsLocal = false;
        /// <summary>
        /// Set when the web config INI has a complete report connection. It gates the web report
        /// service-pack executable in fileExecuteStartProcess.
        /// </summary>
        private static bool WebReportInstalled = false;
        /// <summary>
        /// Set when the sync INI has URL equal to "1". It gates the matching add-on service-pack
        /// executable in fileExecuteStartProcess.
        /// </summary>
        private static bool BiznsNowInstalled = false;
        /// <summary>
        /// For downloadsp runs, decides whether the applied pack is uploaded afterwards. Every
        /// other run type except downloadsp uploads whenever replaceFilesOnly is false.
        /// </summary>
        private static bool _downloadSPUploadAutoPatch = false;
        /// <summary>
        /// Turns true just before the first SQL script runs. A failure after that point leaves the
        /// apply button disabled, because the database may already be partly changed.
        /// </summary>
        private static bool _NewScriptExecutionStarted = false;
        /// <summary>
        /// Caller's file-copy table, received by ref. newVersionFileCopy writes the target path of
        /// every copied file into its "new" column, so the caller sees those rows after start
        /// returns.
        /// </summary>
        private static DataTable _dtFileCopy;
        /// <summary>
        /// One-second timer that calls KillSPID.process while the database is being changed. The
        /// finally block of start stops its work by setting stopKillSPID.
        /// </summary>
        private static System.Threading.Timer timer;
        /// <summary>
        /// Activation response from the caller. In an mverticalsp run, a VerticalID above zero
        /// makes start create a desktop shortcut named after Vertical.
        /// </summary>
        private static objActivationResponce _oar_Patch = new objActivationResponce();
        /// <summary>
        /// SQL Workstation ID that this run uses. It is passed to the database lock, and it is
        /// added to the KillSPID exclusion list so the timer leaves this run's own sessions alone.
        /// </summary>
        private static string _SqlWorkstationID_ServicePack = "";

        #endregion

        #region Calling Control...

        /// <summary>
        /// Runs one patch or revert from start to finish. It returns true on success, and also when
        /// it stops early because programs are still open or the user declines. On an exception it
        /// returns the value of outEnableApplyButton. Callers must therefore read
        /// outEnableApplyButton, not the return value, to tell whether Apply can be pressed again.
        /// Exceptions from the steps are caught here and written to the log, so none escape.
        /// </summary>
        public static bool start(PatchLog PatchLogObj, string ApplicationPath, string servicePackPath, decimal currentVersion, decimal patchVersion, runType runType, RichTextBox logText, string patchConfigFilePath, ProgressBar progressBar, bool revertProcess, bool downloadSPUploadAutoPatch, out bool outEnableApplyButton, bool replaceFilesOnly, ref DataTable dtFileCopy, string SqlWorkstationID_ServicePack, string PrefixBackupName, objActivationResponce oar_Patch)
        {
            outEnableApplyButton = false;
            bool errOccurs = false;
            try
            {
                // Loads the INI-backed GlobalVariables (server name, instance, credentials,
                // IsServer, SubApplicationName) that the branches and helpers below depend on.
                GlobalVariables.ReadINI();
                _PrefixBackupName = PrefixBackupName;
                _PatchLog = PatchLogObj;
                _ApplicationPath = ApplicationPath;
                _servicePackPath = servicePackPath;
                _currentVersion = currentVersion;
                _patchVersion = patchVersion;
                _runType = runType;
                _parser = new IniParser(patchConfigFilePath);
                _logText = logText;
                _ProgressBar = progressBar;
                _downloadSPUploadAutoPatch = downloadSPUploadAutoPatch;
                // The flag is static, so it is cleared here. Otherwise a failed earlier run would
                // stop this run's errors from re-enabling the Apply button.
                _NewScriptExecutionStarted = false;
                _dtFileCopy = dtFileCopy;
                _SqlWorkstationID_ServicePack = SqlWorkstationID_ServicePack;
                _oar_Patch = oar_Patch;

                // Revert path: restores the databases from BackupToRevert, then re-registers and
                // restarts components. It always returns before the apply path is reached.
                if (revertProcess)
                {
                    // Only a server reverts. On a client the revert path logs nothing and returns
                    // true straight away.
                    if (GlobalVariables.IsServer)
                    {
                        _logText.ForeColor = System.Drawing.Color.Red;
                        _PatchLog.write(" ", true);
                        _PatchLog.write("**************************************************", false);
                        _PatchLog.write("        Service Pack Revert Process Start.        ", false);
                        _PatchLog.write("**************************************************", true);

                        // Running programs are killed both before and after the services and IIS
                        // are stopped, and only then are databases touched.
                        fourceKillProcess();
                        StopStartServiceProcess(false);
                        StopStartIISServiceProcess(false);
                        fourceKillProcess();

                        // When WebHostServer is "1", the steps that act on the local SQL instance
                        // are skipped: the service wait, the session-kill timer, and the backup
                        // restore.
                        var WebHostServer = SetupConfigIni.read(_ApplicationPath, "WebHostServer", "InstallSettings");

                        // With replaceFilesOnly set, the database lock and the restore are
                        // skipped. Only the re-registration and restart sequence below runs.
                        if (replaceFilesOnly == false)
                        {
                            if (WebHostServer.Equals("1") == false && _runType != runType.hqsp)
                            {
                                try
                                {
                                    _PatchLog.write("Check SQL Service Status", false);
                                    bool sqlServiceStatus = systemAPI.SQLServiceIsRunning("MSSQL$" + GlobalVariables.SqlInstanceName);
                                    _PatchLog.write("Completed SQL Service Status", true);

                                    // Wait loop for the SQL service. Each pass issues a start and
                                    // then sleeps 5 seconds. The loop breaks once the count
                                    // reaches 21, so at most 21 start attempts and about 105
                                    // seconds of waiting happen before the exception below.
                                    int SQLServiceCheckCount = 0;
                                    while (sqlServiceStatus == false)
                                    {
                                        SQLServiceCheckCount++;
                                        _PatchLog.write("SQL Service not running waiting for running status. Checking count is " + SQLServiceCheckCount, false);
                                        _PatchLog.write("Started SQL Service Start Process", false);
                                        systemAPI.WindowsService("MSSQL$" + GlobalVariables.SqlInstanceName, systemAPI.serviceAction.start);
                                        _PatchLog.write("Completed SQL Service Start Process", true);
                                        System.Threading.Thread.Sleep(5000);

                                        _PatchLog.write("Checking SQL Service Status", false);
                                        sqlServiceStatus = systemAPI.SQLServiceIsRunning("MSSQL$" + GlobalVariables.SqlInstanceName);

                                        if (sqlServiceStatus == false)
                                        {
                                            _PatchLog.write("Checking SQL Service Status Not Running. Retry again.", true);
                                            if (SQLServiceCheckCount <= 20)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            _PatchLog.write("SQL Service Checking Status Running.", true);
                                        }
                                    }

                                    if (sqlServiceStatus == false)
                                    {
                                        throw new Exception("Exceeded the service checking count. Please SQL service start manually then retry apply the patch.");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }

                                // Starts the session killer before the restore. This exclusion
                                // list covers the maintenance workstation IDs, this machine's
                                // maintenance ID, this run's ID and the VSTSP tag, so those
                                // sessions survive.
                                Activation.KillSPID.stopKillSPID = false;
                                Activation.KillSPID.excludeWorkstationID = "'VSTDBMaintain','VSTDBMaintain-','VSTDBMaintain-" + System.Environment.MachineName + "','" + SqlWorkstationID_ServicePack + "','VSTSP'";
                                timer = new System.Threading.Timer(Activation.KillSPID.process, null, 0, 1000);
                            }

                            // Locks the database for this run's workstation ID. The lock is
                            // released at unlockDatabase only if the restore loop below succeeds;
                            // an exception skips the unlock and goes to the catch.
                            ServerPatch.lockDatabase(SqlWorkstationID_ServicePack);

                            QueryReExecute();//Re Execute Action for Change Number
                            if (WebHostServer.Equals("1") == false && _runType != runType.hqsp)
                            {
                                // The archive lists must be loaded before
                                // backupArchiveDatabaseRestore, because that method reads only
                                // these two static tables.
                                dtArchiveDatabaseList = SQLDT.dataTable("select fyd_archive_database from FinancialYear_details where isnull(fyd_archive_database,'')<>'' group by fyd_archive_database", SQLConnection.getServerConnection(5000, "VSTSP"), 5000);
                                dtSysObjectDB = SQLDT.dataTable("select name from sys.databases where name like 'Calleria_Arch_%'", SQLConnection.getServerConnection(5000, "VSTSP"), 5000);

                                // Restore retry loop. retrycount is incremented before each
                                // attempt and the exception is thrown only when it exceeds 3. So
                                // failures 1, 2 and 3 are logged and retried, and the fourth
                                // failure aborts, giving at most four attempts.
                                bool retry = false;
                                int retrycount = 0;
                                while (!retry)
                                {
                                    try
                                    {
                                        retrycount++;
                                        _PatchLog.write("Started database restore Process", false);
                                        backupDatabaseRestore();
                                        backupArchiveDatabaseRestore();
                                        retry = true;
                                        _PatchLog.write("Completed database restore Process", true);
                                    }
                                    catch (Exception ex)
                                    {
                                        if (retrycount > 3)
                                        {
                                            throw new Exception("Exceeded the database restore retry process. " + ex.Message);
                                        }
                                        else
                                        {
                                            _PatchLog.write("Error in restore database retry again. The error is " + ex.Message, true);
                                        }
                                    }
                                }

                                // Short pause after a successful local restore, before the
                                // database is unlocked.
                                System.Threading.Thread.Sleep(2000);
                            }

                            ServerPatch.unlockDatabase();
                        }

                        // Post-restore sequence. The order is: set run-as-admin flags, re-register
                        // COM and .NET assemblies, start IIS, stop the Windows services, reinstall
                        // them with installUtil, start them again, then launch the post
                        // executables without waiting.
                        SetRunAsAdmin();
                        regSVRStartProcess();
                        regASMStartProcess();
                        StopStartIISServiceProcess(true);
                        StopStartServiceProcess(false);
                        installUtilStartProcess();
                        StopStartServiceProcess(true);
                        fileExecuteStartProcess("POST_EXECUTE_EXE", false);
                        if (GlobalVariables.IsServer)
                        {
                            fileExecuteStartProcess("POST_EXECUTE_EXE_FROM_SERVER", false);
                        }
                        // Access rules on the install folder are removed and then added again
                        // through systemAPI, after all files are back in place.
                        systemAPI.RemoveDirectorySecurity(_ApplicationPath);
                        systemAPI.AddDirectorySecurity(_ApplicationPath);
                        _PatchLog.write("Service Pack Older Version Reverted Successfully.", true);
                    }
                    return true;
                }

                // URL entries are opened before anything else. Failures are swallowed, so a bad
                // entry never stops the patch.
                openURLProcess();

                // Full apply for a server or an HQ run. The else branch is the client path, which
                // only replaces files.
                if (GlobalVariables.IsServer || _runType == runType.hqsp)
                {
                    // If CheckFileisClosed reports open programs, start returns with the button
                    // enabled. Nothing has been stopped or changed yet apart from the URLs opened
                    // above.
                    if (CheckFileisClosed() == false)
                    {
                        outEnableApplyButton = true;
                        return outEnableApplyButton;
                    }

                    // Programs and services are stopped, and PRE_DELETE_FILE entries removed,
                    // before the revert backup folder is created and the database is touched.
                    fourceKillProcess();
                    StopStartServiceProcess(false);
                    StopStartIISServiceProcess(false);
                    fileDeleteStartProcess("PRE_DELETE_FILE");
                    systemAPI.folderCreate(_ApplicationPath + "\\BackupToRevert");
                    var WebHostServer = SetupConfigIni.read(_ApplicationPath, "WebHostServer", "InstallSettings");

                    if (replaceFilesOnly == false)
                    {
                        // The archive lists are loaded for every non-file-only server run,
                        // including web-host and HQ runs. The later archive script passes use them
                        // even when no local backup was taken.
                        dtArchiveDatabaseList = SQLDT.dataTable("select fyd_archive_database from FinancialYear_details where isnull(fyd_archive_database,'')<>'' group by fyd_archive_database", SQLConnection.getServerConnection(5000, "VSTSP"), 5000);
                        dtSysObjectDB = SQLDT.dataTable("select name from sys.databases where name like 'Calleria_Arch_%'", SQLConnection.getServerConnection(5000, "VSTSP"), 5000);
                        // Local SQL only: set the compatibility level, shrink, back up the main
                        // and archive databases, and then start the session killer. The backups
                        // are taken before any script runs.
                        if (WebHostServer.Equals("1") == false && _runType != runType.hqsp)
                        {
                            setCompatibilityLevel();
                            DatabaseShrink();
                            takeDatabaseBackup();
                            takeArchiveDatabaseBackup();
                            Activation.KillSPID.stopKillSPID = false;
                            // The apply-path exclusion list covers only the VSTSP tag and this
                            // run's workstation ID, which is narrower than the revert list.
                            Activation.KillSPID.excludeWorkstationID = "'VSTSP','" + _SqlWorkstationID_ServicePack + "'";
                            timer = new System.Threading.Timer(Activation.KillSPID.process, null, 0, 1000);
                        }

                        // Locks the database for the whole script phase. The matching
                        // unlockDatabase happens near the end of the apply path, after services
                        // restart.
                        ServerPatch.lockDatabase(_SqlWorkstationID_ServicePack);

                        QueryReExecute();//Re Execute Action for Change Number

                        // From this point any failure leaves the database partly patched, so the
                        // catch block keeps Apply disabled.
                        _NewScriptExecutionStarted = true;
                        // Script order is PRE, then version SCRIPT, then POST. Each stage runs the
                        // general section, then the HQ_OUTLET_SERVER section, then the HQ_SERVER
                        // section for hqsp runs only. The empty second argument targets the main
                        // database.
                        pre_postScriptsFileProcess("PRE_SCRIPT", "");
                        pre_postScriptsFileProcess("HQ_OUTLET_SERVER_PRE_SCRIPT", "");
                        if (_runType == runType.hqsp)
                        {
                            pre_postScriptsFileProcess("HQ_SERVER_PRE_SCRIPT", "");
                        }

                        // Only SCRIPT and HQ_OUTLET_SERVER_SCRIPT are filtered by version key.
                        // HQ_SERVER_SCRIPT goes through pre_postScriptsFileProcess, so every one
                        // of its keys runs on every HQ apply.
                        VersionScriptsFileProcess("SCRIPT", "");
                        VersionScriptsFileProcess("HQ_OUTLET_SERVER_SCRIPT", "");
                        if (_runType == runType.hqsp)
                        {
                            pre_postScriptsFileProcess("HQ_SERVER_SCRIPT", "");
                        }

                        pre_postScriptsFileProcess("POST_SCRIPT", "");
                        pre_postScriptsFileProcess("HQ_OUTLET_SERVER_POST_SCRIPT", "");
                        if (_runType == runType.hqsp)
                        {
                            pre_postScriptsFileProcess("HQ_SERVER_POST_SCRIPT", "");

                            _PatchLog.write("Drop Identity Column Process Check Started", false);
                            // HQ runs also call usp_drop_identity_column after their post scripts.
                            // Like the scripts, any error here propagates and aborts the patch.
                            SQLCMD.StoreProcedure("usp_drop_identity_column", null, SQLConnection.getServerConnection(5000, "VSTSP"), 5000);
                            _PatchLog.write("Drop Identity Column Process Check Completed", true);
                        }

                        // LOCAL_NETWORK_POST_SCRIPT is skipped when WebHostServer is "1".
                        if (WebHostServer.Equals("1") == false)
                        {
                            pre_postScriptsFileProcess("LOCAL_NETWORK_POST_SCRIPT", "");
                        }

                        // Record rewrites for the main database, run after every script so the
                        // target tables already have their new shape.
                        UpdateRecordAndMethodCall("UpdateRecordAndMethodCall", "");

                        _PatchLog.write("Securable Setting Process Check Started", false);
                        try
                        {
                            // Securable settings are applied with the INI credentials. A failure
                            // is only logged, so the patch continues.
                            SQLDB.setUsers_Securable_Setting(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, GlobalVariables.SqlDatabaseName);
                            _PatchLog.write("Securable Setting Process Check End", false);
                        }
                        catch (Exception exrf)
                        {
                            _PatchLog.write("Securable Setting Process Check Error " + exrf.Message.ToString(), false);
                        }

                        // Runs the same script sequence on each archive database, except for the
                        // HQ-only sections and the identity-column step.
                        ScriptApplyToArchiveDatabase(WebHostServer);
                    }

                    #region Check BiznsNow Installed

                    // The add-on flags are cleared before they are re-detected, so values from an
                    // earlier run in the same process cannot leak in.
                    WebOrderActivated = false;
                    WebOrderIsLocal = false;
                    WebReportInstalled = false;
                    BiznsNowInstalled = false;

                    if (_runType != runType.hqsp)
                    {
                        _PatchLog.write("Checking BiznsNow Installed and apply the script.", false);
                        if (File.Exists(_ApplicationPath + "\\biznsnowdatasync.ini"))
                        {
                            var ini = new IniParser(_ApplicationPath + "\\biznsnowdatasync.ini");
                            // The add-on counts as installed only when its INI has a URL setting
                            // exactly equal to "1". Its patch failures are logged but do not stop
                            // this run.
                            BiznsNowInstalled = ini.GetSetting("Setting", "URL").Equals("1") ? true : false;

                            if (BiznsNowInstalled)
                            {
                                try
                                {
                                    BiznsNowPatch.start(ref logText, progressBar, _servicePackPath, _servicePackPath + "\\biznsnowscript");
                                }
                                catch (Exception bSexec)
                                {
                                    _PatchLog.write("Checking completed BiznsNow database script not applied. Check the error and apply manully. Goto BiznsNow setting in admin panel." + bSexec.Message, true);
                                }
                            }
                            else
                            {
                                _PatchLog.write("Checking completed BiznsNow service pack skipped due to using calleria server host server.", true);
                            }
                        }
                        else
                        {
                            _PatchLog.write("Checking completed BiznsNow service pack skipped due to not configured.", true);
                        }
                    }

                    #endregion

                    #region Check WEBReport Installed

                    if (_runType != runType.hqsp)
                    {
                        _PatchLog.write("Checking WEB Report Installed.", false);
                        string FullPath = _ApplicationPath + "\\WebApp\\WebConfig.ini";
                        if (File.Exists(FullPath))
                        {
                            var ini = new IniParser(FullPath);
                            string WRServer = ini.GetSetting("WRConnection", "Server");
                            string WRInstace = ini.GetSetting("WRConnection", "Instance");
                            string WRPort = ini.GetSetting("WRConnection", "Port");
                            string WRDatabase = ini.GetSetting("WRConnection", "Database");
                            string WRUserId = ini.GetSetting("WRConnection", "UserId");
                            string WRPassword = ini.GetSetting("WRConnection", "Password");

                            // The report connection counts as complete when server, database, user
                            // and password are all non-blank. Port and instance may be empty.
                            if (WRServer.Trim().Length > 0 && WRDatabase.Trim().Length > 0 && WRUserId.Trim().Length > 0 && WRPassword.Trim().Length > 0)
                            {
                                WebReportInstalled = true;
                                _PatchLog.write("Checking completed WEB Report installed. Allow service pack.", true);
                            }
                            else
                            {
                                _PatchLog.write("Checking completed WEB report not configured server connection. Web report service pack skipped.", true);
                            }
                        }
                        else
                        {
                            _PatchLog.write("Checking completed WEB report webconfig.ini file missing. Web report service pack skipped.", true);
                        }
                    }

                    #endregion

                    #region Check WEBOrder configured

                    try
                    {
                        if (_runType != runType.hqsp)
                        {
                            _PatchLog.write("Checking WEB Order activated.", false);
                            // Every row overwrites both flags, so the last row wins, and an empty
                            // table leaves them false. A conversion or query error is logged, and
                            // the flags keep whatever was set before the error.
                            DataTable dtet = SQLDT.dataTable("select woss_active, woss_local from weborder_server_setting", ServerPatch.getDatabaseConnection(false, "VSTSP"), 500);
                            foreach (DataRow dr in dtet.Rows)
                            {
                                WebOrderActivated = Convert.ToBoolean(dr["woss_active"].ToString());
                                WebOrderIsLocal = Convert.ToBoolean(dr["woss_local"].ToString());
                            }
                            _PatchLog.write("Checking Completed WEB Order Activated.", true);
                        }
                    }
                    catch (Exception exm)
                    {
                        _PatchLog.write("Checking WEB Order Activated Error " + exm.Message, true);
                    }

                    #endregion

                    #region Apply WEB Server Script

                    if (replaceFilesOnly == false)
                    {
                        // The web order server database is patched only when web order is active
                        // and the run is not HQ. A failure is shown in a message box and logged,
                        // but the run continues.
                        if ((WebOrderActivated && (_runType != runType.hqsp)))
                        {
                            _PatchLog.write("Check WEB Server Database For Apply The Script.", false);
                            bool weborderwebserverpatch = WOServerPatch.start(ref _logText, progressBar, patchConfigFilePath, _servicePackPath, _currentVersion, _patchVersion, SqlWorkstationID_ServicePack);
                            if (weborderwebserverpatch)
                            {
                                _PatchLog.write("WEB Server Database Script Applied." + Environment.NewLine + _logText.Text, false);
                            }
                            else
                            {
                                string strMemo = _logText.Text + Environment.NewLine + "WEB Server Database Script Not Applied. Check the error and apply manully script. Goto WebOrder Server setting in admin panel.";
                                _PatchLog.write(strMemo, true, true);
                                System.Windows.Forms.MessageBox.Show(strMemo, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }

                        //final update script
                        updateFinalScript();

                        // Repeats the vertical, version and history updates on each archive
                        // database, on servers only.
                        VersionScriptApplyToArchiveDatabase();

                        // Encrypts any plain-text user passwords, but only when upgrading from
                        // below 3001.00.
                        updatePasswordEncryption();//Encrypt the password if old version  - Updating database inside  this function
                    }

                    #endregion

                    Calleria.Activation.LicenseVerification.updateCRMLinceseData(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                    // Version is written here, before the file copy. AppVersion is written only
                    // after the installer and web config steps succeed.
                    SetupConfigIni.write(_ApplicationPath, "Version", patchVersion.ToString(), "InstallSettings");

                    // Server-only copies run first and shared copies second, so a file listed in
                    // both sections ends up as the shared version.
                    newVersionFileCopy("POST_COPY_FILE_SERVER");
                    newVersionFileCopy("POST_COPY_FILE_BOTH");

                    _PatchLog.write("Started Calleria Application Files Copy Process.", false);
                    // The installer in the service-pack folder runs silently and is waited on.
                    // mverticalsp runs also pass /DIR with the install folder, and afterwards may
                    // add a shortcut named after the vertical.
                    if (_runType == runType.mverticalsp)
                    {
                        Process process = Process.Start(_servicePackPath + "\\CalleriaServicePack.exe", " /silent /DIR=\"" + _ApplicationPath + "\"");
                        process.WaitForExit();
                        try
                        {
                            // Shortcut creation failures are swallowed, so they never stop the
                            // patch.
                            if (_oar_Patch.VerticalID > 0)
                            {
                                DesktopShortcut.Create("CalleriaSoft " + _oar_Patch.Vertical, _ApplicationPath + @"\Bin\CalleriaSoft.exe", _ApplicationPath + "\\Bin", "CalleriaSoft " + _oar_Patch.Vertical, "", "");
                            }
                        }
                        catch (Exception)
                        { }
                    }
                    else
                    {
                        Process process = Process.Start(_servicePackPath + "\\CalleriaServicePack.exe", "/silent");
                        process.WaitForExit();
                    }
                    _PatchLog.write("Completed Calleria Application Files Copy Process.", true);
                    // Other service packs launched from the server section are waited on, unlike
                    // the POST_EXECUTE entries.
                    fileExecuteStartProcess("RUN_OTHER_SERVICE_PACK_FROM_SERVER", true);

                    SetRunAsAdmin();
                    // The web order and web report connection sections of the web config INI are
                    // overwritten with fixed local values, with user ID and password encrypted
                    // through CryptoGraphy. Skipped for HQ runs or when the INI does not exist.
                    if ((_runType != runType.hqsp) && File.Exists(_ApplicationPath + "\\WebApp\\WebConfig.ini"))
                    {
                        _PatchLog.write("Started Set WebConfig Setting Process.", false);
                        var ini = new IniParser(_ApplicationPath + "\\WebApp\\WebConfig.ini");
                        ini.AddSetting("WOConnection", "Server", "localhost");
                        ini.AddSetting("WOConnection", "Instance", "garbevan");
                        ini.AddSetting("WOConnection", "Port", "");
                        ini.AddSetting("WOConnection", "Database", "calleriawo");
                        ini.AddSetting("WOConnection", "UserId", CryptoGraphy.EncryptText("sa"));
                        ini.AddSetting("WOConnection", "Password", CryptoGraphy.EncryptText("<sql-password>"));
                        ini.AddSetting("WRConnection", "Server", "localhost");
                        ini.AddSetting("WRConnection", "Instance", "garbevan");
                        ini.AddSetting("WRConnection", "Port", "");
                        ini.AddSetting("WRConnection", "Database", "calleria");
                        ini.AddSetting("WRConnection", "UserId", CryptoGraphy.EncryptText("sa"));
                        ini.AddSetting("WRConnection", "Password", CryptoGraphy.EncryptText("<sql-password>"));
                        ini.SaveSettings();
                        _PatchLog.write("Completed Set WebConfig Setting Process.", false);
                    }
                    SetupConfigIni.write(_ApplicationPath, "AppVersion", patchVersion.ToString(), "InstallSettings");

                    // Registration runs again after the installer has replaced the files, then
                    // POST_DELETE_FILE entries are removed.
                    regSVRStartProcess();
                    regASMStartProcess();
                    fileDeleteStartProcess("POST_DELETE_FILE");

                    // Database connection string handed to the upload calls below.
                    var packc = ServerPatch.getDatabaseConnection(false, "VSTSP").ToString();

                    if (replaceFilesOnly == false)
                    {
                        // Upload rules for a full apply: downloadsp uploads only when the flag is
                        // set, and every other run type always uploads. Upload failures are
                        // swallowed in every branch.
                        if (_runType == runType.downloadsp && _downloadSPUploadAutoPatch)
                        {
                            try
                            {
                                UploadServicePack.Upload(_PatchLog, _ApplicationPath, _currentVersion, _patchVersion, _logText, _ProgressBar, false, packc, string.Empty);
                            }
                            catch
                            { }
                        }
                        else if (_runType != runType.downloadsp)
                        {
                            try
                            {
                                UploadServicePack.Upload(_PatchLog, _ApplicationPath, _currentVersion, _patchVersion, _logText, _ProgressBar, false, packc, string.Empty);
                            }
                            catch
                            { }
                        }

                        _PatchLog.write("Completed Set WebConfig Setting Process.", false);
                    }
                    else if (replaceFilesOnly == true)
                    {
                        // For file-only runs the operator chooses, through a topmost Yes/No box
                        // with No as the default, whether the pack is uploaded for client systems.
                        if (System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, "This service pack do you wish need to apply all client system.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            try
                            {
                                UploadServicePack.Upload(_PatchLog, _ApplicationPath, _currentVersion, _patchVersion, _logText, _ProgressBar, true, packc, string.Empty);
                            }
                            catch
                            { }
                        }
                    }

                    // Print profiles are copied in every case and imported only when
                    // replaceFilesOnly is false. This always runs with this run's workstation ID.
                    printProfileImport(replaceFilesOnly, _SqlWorkstationID_ServicePack);

                    //SubApplicationName: 1-Backup Service, 2-Insert Service
                    GlobalVariables.ReadINI();
                    // The INI is re-read, then services are reinstalled and restarted, unless the
                    // sub-application is the backup service or the insert-file tool.
                    if (GlobalVariables.SubApplicationName != GlobalVariables.SubApplicationPropertiesName.BackupService && GlobalVariables.SubApplicationName != GlobalVariables.SubApplicationPropertiesName.ApplyInsertFile)
                    {
                        StopStartIISServiceProcess(true);
                        StopStartServiceProcess(false);
                        installUtilStartProcess();
                        StopStartServiceProcess(true);
                        System.Threading.Thread.Sleep(5000);
                        // The web order IIS site and its orderservice application are recreated
                        // only for active, local web order, and only when W3SVC is running. Any
                        // error is logged, not thrown.
                        if (WebOrderActivated && WebOrderIsLocal)
                        {
                            _PatchLog.write("Started Recreate Weborder IIS service", false);
                            try
                            {
                                ServiceController sc = new ServiceController("W3SVC");
                                _PatchLog.write("Checking  IIS service Running", false);
                                //Check the web service current status  
                                if (sc.Status.Equals(ServiceControllerStatus.Running))
                                {
                                    _PatchLog.write("Checking Completed IIS service is Running", true);
                                    var iniFile = new IniFile(_ApplicationPath + "\\SetupConfig.ini");
                                    var webAppPort = iniFile.Read("WebAppPort", "InstallSettings");
                                    var webAppPortID = 0;
                                    int.TryParse(webAppPort, out webAppPortID);
                                    // A missing, non-numeric or zero WebAppPort in SetupConfig
                                    // falls back to 8283.
                                    if (webAppPortID.Equals(0))
                                    {
                                        webAppPortID = 8283;
                                    }
                                    IISConfig.siteCreate("WebApp", _ApplicationPath + "\\WebApp\\WebOrder", webAppPortID, true);
                                    IISConfig.applicationCreate("WebApp", "orderservice", _ApplicationPath + "\\WebApp\\WebOrder");

                                    _PatchLog.write("Completed Recreate Weborder IIS service", true);
                                }
                                else
                                {
                                    _PatchLog.write("In Complete IIS service is Not Running. Please create Manualy", true);
                                }
                            }
                            catch (Exception exw)
                            {
                                _PatchLog.write("Error Recreate Weborder IIS service " + exw.Message, true);
                            }
                        }
                    }

                    //Get Current Database SystemID and update on backup database 
                    SQLDB.UpdateBackupDatabaseSystemID(NewVersionSystemID.get(), ServerPatch.getDatabaseConnection(false, "VSTSP"));
                    // Releases the lock taken before the scripts. File-only runs never locked, so
                    // they skip this.
                    if (replaceFilesOnly == false)
                    {
                        ServerPatch.unlockDatabase();
                    }
                    // Post executables are started without waiting. The server-side download and
                    // setup entries are again skipped for the backup-service and insert-file
                    // sub-applications.
                    fileExecuteStartProcess("POST_EXECUTE_EXE", false);
                    if (GlobalVariables.SubApplicationName != GlobalVariables.SubApplicationPropertiesName.BackupService && GlobalVariables.SubApplicationName != GlobalVariables.SubApplicationPropertiesName.ApplyInsertFile)
                    {
                        URLFileDownload("POST_DOWNLOAD_URL_FROM_SERVER");
                        fileExecuteStartProcess("POST_EXECUTE_EXE_FROM_SERVER", false);
                        fileExecuteStartProcess("POST_EXECUTE_SETUPEXE_FROM_SERVER", false);
                    }

                    // Reads the firewall port table and logs one line per service. Nothing is
                    // changed here, and errors are only logged.
                    if (WebHostServer.Equals("1") == false)
                    {
                        _PatchLog.write("Started Windows Firewall port process", false);
                        try
                        {
                            WindowsFirewall wf = new WindowsFirewall();
                            DataTable dtFF = wf.PortDetail();
                            string ServiceName = string.Empty;
                            string DefaultPort = string.Empty;
                            string AssignPort = string.Empty;
                            bool PortListener = false;
                            string FirewallRuleNameTCP = string.Empty;
                            string FirewallRuleNameUDP = string.Empty;
                            bool FirewallInboundTCP = false;
                            bool FirewallInboundUDP = false;
                            bool FirewallOutboundTCP = false;
                            bool FirewallOutboundUDP = false;
                            string ErrorLog = string.Empty;
                            string message = string.Empty;

                            foreach (DataRow dr in dtFF.Rows)
                            {
                                ServiceName = dr["Service Name"].ToString();
                                DefaultPort = dr["Default Port"].ToString();
                                AssignPort = dr["Assign Port"].ToString();
                                // The flag columns are parsed from their text, so any value other
                                // than "True" or "False" throws and ends the loop through the
                                // catch below.
                                PortListener = Convert.ToBoolean(dr["Port Listener"].ToString());
                                FirewallRuleNameTCP = dr["Firewall Rule Name TCP"].ToString();
                                FirewallRuleNameUDP = dr["Firewall Rule Name UDP"].ToString();
                                FirewallInboundTCP = Convert.ToBoolean(dr["Firewall Inbound TCP"].ToString());
                                FirewallInboundUDP = Convert.ToBoolean(dr["Firewall Inbound UDP"].ToString());
                                FirewallOutboundTCP = Convert.ToBoolean(dr["Firewall Outbound TCP"].ToString());
                                FirewallOutboundUDP = Convert.ToBoolean(dr["Firewall Outbound UDP"].ToString());
                                ErrorLog = dr["ErrorLog"].ToString();
                                message = "Name  : " + ServiceName + ", Default Port :" + DefaultPort + ", Assign Port" + AssignPort + ", Port Listener : " + PortListener + ", Firewall Inbound TCP : " + FirewallInboundTCP + ", UDP : " + FirewallInboundUDP + ", Outbound TCP : " + FirewallOutboundTCP + ", UDP : " + FirewallOutboundUDP + (ErrorLog.Trim().Equals("") == true ? "" : ", Error : " + ErrorLog);
                                _PatchLog.write(message, true);
                            }

                            _PatchLog.write("Completed Windows Firewall port process", true);
                        }
                        catch (Exception wfex)
                        {
                            _PatchLog.write("Error in Windows Firewall port process error message " + wfex.Message, true);
                        }
                    }

                    // SQL system database files are backed up into SQLSystemDB under the install
                    // folder. Only for full, local, non-HQ runs, and a failure is only logged.
                    if (replaceFilesOnly == false && WebHostServer.Equals("1") == false && _runType != runType.hqsp)
                    {
                        _PatchLog.write("Started System File Backup", false);
                        try
                        {

                            SQLSystemFile.Backup(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, _ApplicationPath + "\\SQLSystemDB", "VSTDBMaintain-");
                            _PatchLog.write("System File Backup Completed", false);
                        }
                        catch (Exception sxx)
                        {
                            _PatchLog.write(" ", true);
                            _PatchLog.write("***********************************************************", false);
                            _PatchLog.write("Not Completed System File Backup", false);
                            _PatchLog.write("Error :: " + ExceptionTrace.Trace(sxx), false);
                            _PatchLog.write("***********************************************************", true);
                        }
                    }
                }
                else
                {
                    // Client path. AppVersion is read from SetupConfig, and a missing or
                    // non-numeric value leaves applicationVersion at 0.
                    decimal applicationVersion = new decimal(0);
                    try
                    {
                        string getappversion = SetupConfigIni.read("AppVersion", "InstallSettings");
                        decimal.TryParse(getappversion, out applicationVersion);
                    }
                    catch (Exception exin)
                    {
                    }

                    // Only silentsp runs ask before reapplying the same version. Answering No
                    // returns true with nothing changed.
                    if (applicationVersion.Equals(_patchVersion) && _runType.Equals(runType.silentsp))
                    {
                        if (System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, "The version is same. Do you replace the files?", "Confirm the replacement file.", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            return true;
                        }
                    }

                    if (CheckFileisClosed() == false)
                    {
                        outEnableApplyButton = true;
                        return outEnableApplyButton;
                    }

                    fourceKillProcess();

                    // The backup-service sub-application leaves the Windows services running here.
                    if (GlobalVariables.SubApplicationName != GlobalVariables.SubApplicationPropertiesName.BackupService)
                    {
                        StopStartServiceProcess(false);
                    }

                    fileDeleteStartProcess("PRE_DELETE_FILE");

                    _PatchLog.write("Started Calleria Application Files Copy Process.", false);
                    // The backup-service sub-application passes /DIR so the installer targets the
                    // current install folder.
                    if (GlobalVariables.SubApplicationName == GlobalVariables.SubApplicationPropertiesName.BackupService)
                    {
                        Process process = Process.Start(_servicePackPath + "\\CalleriaServicePack.exe", "/silent /DIR=\"" + _ApplicationPath + "\"");
                        process.WaitForExit();
                    }
                    else
                    {
                        Process process = Process.Start(_servicePackPath + "\\CalleriaServicePack.exe", "/silent");
                        process.WaitForExit();
                    }
                    _PatchLog.write("Completed Calleria Application Files Copy Process.", true);
                    fileExecuteStartProcess("RUN_OTHER_SERVICE_PACK_FROM_CLIENT", true);

                    SetRunAsAdmin();
                    regSVRStartProcess();
                    regASMStartProcess();

                    // Only a plain client (sub-application None) reinstalls and starts services
                    // and runs POST_EXECUTE_EXE.
                    if (GlobalVariables.SubApplicationName == GlobalVariables.SubApplicationPropertiesName.None)
                    {
                        installUtilStartProcess();
                        StopStartServiceProcess(true);
                    }

                    fileDeleteStartProcess("POST_DELETE_FILE");

                    if (GlobalVariables.SubApplicationName == GlobalVariables.SubApplicationPropertiesName.None)
                    {
                        fileExecuteStartProcess("POST_EXECUTE_EXE", false);
                    }
                    SetupConfigIni.write(_ApplicationPath, "Version", patchVersion.ToString(), "InstallSettings");
                    SetupConfigIni.write(_ApplicationPath, "AppVersion", patchVersion.ToString(), "InstallSettings");

                    // A hot pack records the time in SetupConfig and stores one row per system ID.
                    // The old row is deleted before the insert, and single quotes in the ID are
                    // doubled to keep the SQL literal intact.
                    if (_runType == runType.hotsp)
                    {
                        SetupConfigIni.write(_ApplicationPath, "HOTSP", DateTime.Now.ToString(), "InstallSettings");
                        string hotSystemID = (NewVersionSystemID.get() ?? string.Empty).Replace("'", "''");
                        SQLCMD.executeNonQuery("delete from hot_service_pack_applied_system where hspas_systemid='" + hotSystemID + "'; insert into hot_service_pack_applied_system(hspas_systemid, hspas_isserver, hspas_applied, hspas_created_date, hspas_files) values('" + hotSystemID + "',0,1,getdate(),null);", ServerPatch.getDatabaseConnection(false, "VSTSP"), 500);
                    }
                }

                if (_runType == runType.hotsp)
                {
                    _PatchLog.write("Hot Service Pack Applied Successfully.", true);
                }
                else
                {
                    _PatchLog.write("Service Pack Applied Successfully.", true);

                    // After a normal silent client run, the operator may upload the pack as a hot
                    // pack, with the registration SecureId. The same per-system row is then
                    // written.
                    if (GlobalVariables.IsServer == false && _runType == runType.silentsp)
                    {
                        if (System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, "Do you upload hot service pack", "Confirm the upload Hot service pack.", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            var packc = ServerPatch.getDatabaseConnection(false, "VSTSP");
                            var sysinfo = RegistrationLicenseData.getData("");
                            UploadServicePack.Upload(_PatchLog, _ApplicationPath, _currentVersion, _patchVersion, _logText, _ProgressBar, true, packc, sysinfo.SecureId);
                            string hotSystemID = (NewVersionSystemID.get() ?? string.Empty).Replace("'", "''");
                            SQLCMD.executeNonQuery("delete from hot_service_pack_applied_system where hspas_systemid='" + hotSystemID + "'; insert into hot_service_pack_applied_system(hspas_systemid, hspas_isserver, hspas_applied, hspas_created_date, hspas_files) values('" + hotSystemID + "',0,1,getdate(),null);", ServerPatch.getDatabaseConnection(false, "VSTSP"), 500);
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // The service-pack status file is removed, and the error is logged with its trace,
                // failing method, first stack frame line and full stack text.
                errOccurs = true;
                ServicePackStatusFile.DeleteServiceStatusFile(_ApplicationPath);
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(ex, true);
                _PatchLog.write(" ", true);
                _PatchLog.write("**************************************************", false);
                if (revertProcess)
                {
                    _PatchLog.write("              Revert Patch Error              ", false);
                }
                else
                {
                    _PatchLog.write("             Service Patch Error              ", false);
                }
                _PatchLog.write("**************************************************", true);
                _PatchLog.write("Error Message :: " + ExceptionTrace.Trace(ex), true);
                _PatchLog.write("MethodBase: " + ex.TargetSite.Name, false);
                // GetFileLineNumber returns 0 when no debug symbols are available.
                _PatchLog.write("Line: " + st.GetFrame(0).GetFileLineNumber(), false);
                _PatchLog.write(st.ToString(), true);
                _PatchLog.write("Service Pack Terminated.", true);
                // Apply is re-enabled only when a non-revert run failed before any script began.
                if (revertProcess)
                {
                    outEnableApplyButton = false;
                }
                else if (_NewScriptExecutionStarted)
                {
                    outEnableApplyButton = false;
                }
                else
                {
                    outEnableApplyButton = true;
                }

                return outEnableApplyButton;
            }
            finally
            {
                // Stops the session killer on every exit path, including early returns and
                // failures.
                KillSPID.stopKillSPID = true;
                // The log is renamed with the target version after success or after any revert
                // run. A failed apply keeps its current name.
                if (errOccurs == false)
                {
                    _PatchLog.reNameServicePackLog("ServicePackLog" + _patchVersion.ToString());
                }
                else
                {
                    if (revertProcess == true)
                    {
                        _PatchLog.reNameServicePackLog("ServicePackLog" + _patchVersion.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Runs the apply-path script sequence on each archive database that is both recorded in
        /// FinancialYear_details and present on the server. A script error propagates and aborts
        /// the patch, while securable setting errors are only logged.
        /// </summary>
        private static void ScriptApplyToArchiveDatabase(string WebHostServer)
        {
            _PatchLog.write("Started patch script execute for archive database", false);
            //dtArchiveDatabaseList - Archive Database List
            //dtSysObjectDB - Calleria Database List

            _PatchLog.write("Archive database available count " + dtArchiveDatabaseList.Rows.Count, false);
            if (dtArchiveDatabaseList.Rows.Count > 0)
            {
                DataRow[] dr;
                foreach (DataRow dro in dtArchiveDatabaseList.Rows)
                {
                    // Matches by exact name against the sys.databases list. Only the first match
                    // is used.
                    dr = dtSysObjectDB.Select("name='" + dro["fyd_archive_database"].ToString() + "'");
                    if (dr.Length > 0)
                    {
                        string DatabaseName = dr[0]["name"].ToString();
                        _PatchLog.write("Script Apply For Database Name " + DatabaseName, false);
                        pre_postScriptsFileProcess("PRE_SCRIPT", DatabaseName);
                        pre_postScriptsFileProcess("HQ_OUTLET_SERVER_PRE_SCRIPT", DatabaseName);

                        VersionScriptsFileProcess("SCRIPT", DatabaseName);
                        VersionScriptsFileProcess("HQ_OUTLET_SERVER_SCRIPT", DatabaseName);

                        pre_postScriptsFileProcess("POST_SCRIPT", DatabaseName);
                        pre_postScriptsFileProcess("HQ_OUTLET_SERVER_POST_SCRIPT", DatabaseName);

                        if (WebHostServer.Equals("1") == false)
                        {
                            pre_postScriptsFileProcess("LOCAL_NETWORK_POST_SCRIPT", DatabaseName);
                        }

                        UpdateRecordAndMethodCall("UpdateRecordAndMethodCall", DatabaseName);

                        _PatchLog.write("Securable Setting Process Check Started", false);
                        try
                        {
                            SQLDB.setUsers_Securable_Setting(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, DatabaseName);
                            _PatchLog.write("Securable Setting Process Check End", false);
                        }
                        catch (Exception exrf)
                        {
                            _PatchLog.write("Securable Setting Process Check Error " + exrf.Message.ToString(), false);
                        }
                    }
                }
                _PatchLog.write("Completed patch script execute for archive database", true);
            }
            else
            {
                _PatchLog.write("Completed batch script execute skipped due to archive database unavailable.", true);
            }
        }

        /// <summary>
        /// For upgrades from below 3001.00, loads every user row and tries to decrypt each
        /// password. If decryption throws, the password is taken to be plain text, so it is
        /// encrypted and um_created_date is set to today. The changed rows are then written back
        /// through a command-builder adapter. Any error closes the connection and shows a message
        /// box, except in silentsp runs, and is never rethrown.
        /// </summary>
        private static void updatePasswordEncryption()
        {
            SqlConnection conn = null;
            try
            {
                decimal VERS = Converted.convertStringToDecimal("3001.00");
                // Example: upgrading from 3000.50 runs this, while upgrading from 3001.00 or later
                // does nothing.
                if (_currentVersion < VERS)
                {
                    conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                    conn.Open();
                    SqlCommand cmdet = new SqlCommand("select um_id, um_name, um_password, um_status, um_roleid, um_created_date from user_master", conn);
                    cmdet.CommandTimeout = 0;
                    DataTable dtet = new DataTable();
                    dtet.Load(cmdet.ExecuteReader());
                    cmdet.Dispose();
                    conn.Close();
                    string npass;
                    foreach (DataRow dr in dtet.Rows)
                    {
                        try
                        {
                            //Check for encryption
                            CryptoGraphy.DecryptText(dr["um_password"].ToString());
                        }
                        catch (Exception oex)
                        {
                            try
                            {
                                npass = CryptoGraphy.EncryptText(dr["um_password"].ToString());
                                dr["um_password"] = npass;
                                dr["um_created_date"] = System.DateTime.Today.ToString("yyyy-MM-dd");
                            }
                            catch
                            {

                            }
                        }
                    }

                    // GetChanges returns null when no password was converted, and the write-back
                    // is then skipped.
                    DataTable dt = dtet.GetChanges();
                    if (dt != null)
                    {
                        conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                        SqlDataAdapter da = new SqlDataAdapter("select um_id, um_name, um_password, um_status, um_roleid, um_created_date from user_master", conn);
                        using (SqlCommandBuilder cmdbldr = new SqlCommandBuilder(da))
                        {

                            da.Fill(dt);
                            da.Update(dt);
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
                if (_runType != runType.silentsp)
                {
                    System.Windows.Forms.MessageBox.Show(e.Message);
                }
            }
        }

        /// <summary>
        /// Builds a statement from LicenseRelatedTableFieldsCollection on a fresh connection and
        /// executes it. This is done twice, each attempt on its own connection, and every exception
        /// is swallowed, so the caller never sees a failure.
        /// </summary>
        private static void QueryReExecute()
        {
            try
            {
                SqlConnection conne = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                conne.Open();
                SqlCommand cmda = new SqlCommand(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(conne), conne);
                cmda.CommandTimeout = 0;
                cmda.ExecuteNonQuery();
                cmda.Dispose();
                conne.Close();
            }
            catch
            { }
            try
            {
                SqlConnection conne = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                conne.Open();
                SqlCommand cmda = new SqlCommand(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(conne), conne);
                cmda.CommandTimeout = 0;
                cmda.ExecuteNonQuery();
                cmda.Dispose();
                conne.Close();
            }
            catch
            { }
        }

        private static void sqlServiceStopStartProcess(bool start)
        {
            string[] sqlServiceRestart = _parser.EnumSection("RESTART_SQLSERVICE"); string status = "", needclientsystem = "";
            for (int fi = 0; fi < sqlServiceRestart.Length; fi++)
            {
                string iniValue = "";
                if (sqlServiceRestart[fi].ToString().Equals("Status"))
                {

                    iniValue = _parser.GetSetting("RESTART_SQLSERVICE", sqlServiceRestart[fi]);
                    status = iniValue;
                }
                else if (sqlServiceRestart[fi].ToString().Equals("NeedClientSystem"))
                {
                    iniValue = _parser.GetSetting("RESTART_SQLSERVICE", sqlServiceRestart[fi]);
                    needclientsystem = iniValue;
                }
            }

            if (status.ToLower().Equals("yes"))
            {
                bool allow = true;
                if (GlobalVariables.IsServer == false && needclientsystem.ToLower().Equals("no"))
                {
                    allow = false;
                }
                if (allow)
                {
                    if (start)
                    {
                        _PatchLog.write("Started SQL Service Start", false);
                        SYSBatFileExecute.WindowsService("MSSQL$GARBEVAN", systemAPI.serviceAction.start);
                        _PatchLog.write("Completed  SQL Service Start", true);
                        sqlServiceProcessStatus();
                    }
                    else
                    {
                        _PatchLog.write("Started SQL Service Stop", false);
                        SYSBatFileExecute.WindowsService("MSSQL$GARBEVAN", systemAPI.serviceAction.stop);
                        _PatchLog.write("Completed SQL Service Stop", true);
                    }
                }
            }
        }

        private static void sqlServiceProcessStatus()//MSSQL$GARBEVAN
        {
            string[] sqlServiceRestart = _parser.EnumSection("RESTART_SQLSERVICE");
            for (int fi = 0; fi < sqlServiceRestart.Length; fi++)
            {
                string iniValue = "";
                iniValue = _parser.GetSetting("RESTART_SQLSERVICE", sqlServiceRestart[fi]);
                if (iniValue.ToLower().Equals("yes"))
                {
                    ServiceController sc = new ServiceController("MSSQL$GARBEVAN");
                    while (sc.Status.Equals(ServiceControllerStatus.Running) == false)
                    {
                        sc = new ServiceController("MSSQL$GARBEVAN");
                        _PatchLog.write("SQL Service Current Status Is " + sc.Status.ToString(), false);
                    }
                    _PatchLog.write("SQL Service Current Status Is " + sc.Status.ToString(), true);
                }
            }
        }

        /// <summary>
        /// On servers and HQ runs, calls dbo.setverticalconfig and stores the target version in
        /// registration_master. Errors there propagate. Every caller then gets a
        /// service_pack_history row with both versions and this machine's name, and a failure on
        /// that insert is only logged.
        /// </summary>
        private static void updateFinalScript()
        {
            if (GlobalVariables.IsServer || _runType == runType.hqsp)
            {
                _PatchLog.write("Started Vertical Setting", false);
                //Vertical Configuration
                SqlConnection conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                SqlCommand cmd = new SqlCommand("dbo.setverticalconfig", conn);
                cmd.CommandTimeout = 0;
                conn.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                conn.Close();
                _PatchLog.write("Completed Vertical Setting", true);

                _PatchLog.write("Started Update Version", false);
                //Version Update
                conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                cmd = new SqlCommand("update registration_master set rm_version='" + _patchVersion + "'", conn);
                cmd.CommandTimeout = 0;
                conn.Open();
                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                conn.Close();
                _PatchLog.write("Completed Update Version", true);
            }

            try
            {
                _PatchLog.write("Started Update Service Pack History", false);
                SqlConnection conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                // The machine name has its single quotes doubled so the SQL literal stays intact.
                SqlCommand cmd = new SqlCommand("insert into service_pack_history(sph_from_version, sph_to_version, sph_system) values(" + _currentVersion + "," + _patchVersion + ",'" + System.Environment.MachineName.Replace("'", "''") + "')", conn);
                cmd.CommandTimeout = 0;
                conn.Open();
                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                conn.Close();
                _PatchLog.write("Completed Update Service Pack History", false);
            }
            catch (Exception tex)
            {
                _PatchLog.write("Error Update Service Pack History. Error Message " + Environment.NewLine + "Trace :: " + ExceptionTrace.Trace(tex), true);
            }
        }

        /// <summary>
        /// The archive-database counterpart of updateFinalScript, run on servers only. For each
        /// archive that exists on the server, it runs the vertical setting and version update,
        /// which stop the patch on error, and the history insert, which only logs on error.
        /// </summary>
        private static void VersionScriptApplyToArchiveDatabase()
        {
            if (GlobalVariables.IsServer)
            {
                _PatchLog.write("Started patch version script execute for archive database", false);
                //dtArchiveDatabaseList - Archive Database List
                //dtSysObjectDB - Calleria Database List

                _PatchLog.write("Archive database available count " + dtArchiveDatabaseList.Rows.Count, false);
                if (dtArchiveDatabaseList.Rows.Count > 0)
                {
                    DataRow[] dr;
                    foreach (DataRow dro in dtArchiveDatabaseList.Rows)
                    {
                        dr = dtSysObjectDB.Select("name='" + dro["fyd_archive_database"].ToString() + "'");
                        if (dr.Length > 0)
                        {
                            string DatabaseName = dr[0]["name"].ToString();
                            _PatchLog.write("Version Script Apply For Database Name " + DatabaseName, false);
                            _PatchLog.write("Started Vertical Setting", false);

                            // The three-argument connection call targets the archive database by
                            // name instead of the main one.
                            SqlConnection conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, DatabaseName, "VSTSP"));
                            SqlCommand cmd = new SqlCommand("dbo.setverticalconfig", conn);
                            cmd.CommandTimeout = 0;
                            conn.Open();
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Connection = conn;
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                            conn.Close();
                            _PatchLog.write("Completed Vertical Setting", true);

                            _PatchLog.write("Started Update Version", false);
                            //Version Update
                            conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, DatabaseName, "VSTSP"));
                            cmd = new SqlCommand("update registration_master set rm_version='" + _patchVersion + "'", conn);
                            cmd.CommandTimeout = 0;
                            conn.Open();
                            cmd.CommandType = CommandType.Text;
                            cmd.Connection = conn;
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                            conn.Close();
                            _PatchLog.write("Completed Update Version", true);

                            try
                            {
                                _PatchLog.write("Started Update Service Pack History", false);
                                conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, DatabaseName, "VSTSP"));
                                cmd = new SqlCommand("insert into service_pack_history(sph_from_version, sph_to_version, sph_system) values(" + _currentVersion + "," + _patchVersion + ",'" + System.Environment.MachineName.Replace("'", "''") + "')", conn);
                                cmd.CommandTimeout = 0;
                                conn.Open();
                                cmd.CommandType = CommandType.Text;
                                cmd.Connection = conn;
                                cmd.ExecuteNonQuery();
                                cmd.Dispose();
                                conn.Close();
                                _PatchLog.write("Completed Update Service Pack History", false);
                            }
                            catch (Exception tex)
                            {
                                _PatchLog.write("Error Update Service Pack History. Error Message " + Environment.NewLine + "Trace :: " + ExceptionTrace.Trace(tex), true);
                            }
                        }
                    }
                    _PatchLog.write("Completed patch script execute for archive database", true);
                }
                else
                {
                    _PatchLog.write("Completed batch script execute skipped due to archive database unavailable.", true);
                }
            }
        }

        /// <summary>
        /// Checks each CHECK_EXE entry with its extension removed. For downloadsp, autosp and hotsp
        /// runs, matching processes are killed. For other run types their names are collected and
        /// false is returned. The message box appears only for silentsp, while the log gets the
        /// list in every case.
        /// </summary>
        private static bool CheckFileisClosed()
        {
            _PatchLog.write("Started Checking Execution File Running", false);
            bool result = true;
            string apppath = string.Empty;
            string[] tasks = _parser.EnumSection("CHECK_EXE"); string message;
            string exename;
            for (int i = 0; i < tasks.Length; i++)
            {
                exename = _parser.GetSetting("CHECK_EXE", tasks[i]);
                // Process names are looked up without an extension. Only ".EXE" and ".exe" are
                // stripped, so mixed case such as ".Exe" is left in the name.
                exename = exename.Replace(".EXE", "");
                exename = exename.Replace(".exe", "");
                if (systemAPI.IsProcessOpen(exename))
                {
                    if (_runType == runType.downloadsp || _runType == runType.autosp || _runType == runType.hotsp)
                    {
                        Process[] processes = Process.GetProcessesByName(exename);
                        foreach (Process proces in processes)
                        {
                            proces.Kill();
                        }
                    }
                    else
                    {
                        result = false;
                        if (apppath.Length.Equals(0))
                        {
                            apppath = exename;
                        }
                        else
                        {
                            apppath = apppath + Environment.NewLine + exename;
                        }
                    }
                }
            }
            _PatchLog.write("Completed Checking Execution File Running", true);
            if (result == false)
            {
                message = "Following Application still Open, Please Close the Application then proceed" + Environment.NewLine + apppath;
                _PatchLog.write(message, true);
                if (_runType == runType.silentsp)
                {
                    System.Windows.Forms.MessageBox.Show(message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            return result;
        }

        /// <summary>
        /// Kills every running process whose name is listed in TASKKILL, with no prompt and no
        /// check of the run type.
        /// </summary>
        private static void fourceKillProcess()
        {
            _PatchLog.write("Started Kill Process For Running Application", false);
            string apppath = string.Empty;
            string[] tasks = _parser.EnumSection("TASKKILL");
            string exename;
            for (int i = 0; i < tasks.Length; i++)
            {
                exename = _parser.GetSetting("TASKKILL", tasks[i]);
                exename = exename.Replace(".EXE", "");
                exename = exename.Replace(".exe", "");
                if (systemAPI.IsProcessOpen(exename))
                {
                    Process[] processes = Process.GetProcessesByName(exename);
                    foreach (Process proces in processes)
                    {
                        proces.Kill();
                    }
                }
            }
            _PatchLog.write("Completed Kill Process For Running Application", true);
        }

        /// <summary>
        /// Starts or stops each Windows service named in STOP_START_SERVICE, in INI order, through
        /// SYSBatFileExecute. This method adds no waiting or status check of its own.
        /// </summary>
        private static void StopStartServiceProcess(bool serviceIsStart)
        {
            if (serviceIsStart)
            {
                _PatchLog.write("Started Service Start Process", false);
            }
            else
            {
                _PatchLog.write("Started Service Stop Process", false);
            }
            string apppath = string.Empty;
            string[] tasks = _parser.EnumSection("STOP_START_SERVICE");
            for (int i = 0; i < tasks.Length; i++)
            {
                string serviceName = _parser.GetSetting("STOP_START_SERVICE", tasks[i]);
                if (serviceIsStart)
                {
                    SYSBatFileExecute.WindowsService(serviceName, systemAPI.serviceAction.start);
                }
                else
                {
                    SYSBatFileExecute.WindowsService(serviceName, systemAPI.serviceAction.stop);
                }
                if (serviceIsStart)
                {
                    _PatchLog.write(serviceName + " Started", false);
                }
                else
                {
                    _PatchLog.write(serviceName + " Stopped", false);
                }
            }
            if (serviceIsStart)
            {
                _PatchLog.write("Completed Service Start Process", false);
            }
            else
            {
                _PatchLog.write("Completed Service Stop Process", false);
            }
        }

        /// <summary>
        /// Does nothing unless IIS_SERVICE Status is "yes", compared after trimming and ignoring
        /// case. Otherwise it starts or stops IIS through systemAPI.
        /// </summary>
        private static void StopStartIISServiceProcess(bool serviceIsStart)
        {
            var serviceStatus = _parser.GetSetting("IIS_SERVICE", "Status");
            if (serviceStatus.ToLower().Trim().Equals("yes") == false) { return; }
            if (serviceIsStart)
            {
                _PatchLog.write("Started IIS Service Start Process", false);
                systemAPI.IISService(systemAPI.serviceAction.start);
                _PatchLog.write("Completed Service Start Process", false);
            }
            else
            {
                _PatchLog.write("Started IIS Service Stop Process", false);
                systemAPI.IISService(systemAPI.serviceAction.stop);
                _PatchLog.write("Completed Service Stop Process", false);
            }
        }

        /// <summary>
        /// Runs only when DATABASE_SHRINK Status is "yes". The database shrink and the file shrink
        /// both use the same DBLIST. A failure in either is logged and the other still runs, so
        /// this method never throws.
        /// </summary>
        private static void DatabaseShrink()
        {
            _PatchLog.write("Started Database Shrink Process", false);
            bool isrequire = false;
            string dblist = _parser.GetSetting("DATABASE_SHRINK", "Status");
            if (dblist.ToLower().Equals("yes"))
            {
                isrequire = true;
            }

            if (isrequire)
            {
                dblist = _parser.GetSetting("DATABASE_SHRINK", "DBLIST");
                if (dblist.Trim().Length > 0)
                {
                    try
                    {
                        getSQLConnectionSetting setting = new getSQLConnectionSetting();
                        SQLSHRINKDATABASE.shrink(setting.ServerName, setting.InstanceName, setting.UserID, setting.Password, dblist, "VSTDBMaintain-");
                    }
                    catch (Exception tex)
                    {
                        _PatchLog.write("Shrink Database Process Faild. Exception Message " + tex.Message, true);
                    }
                }
                _PatchLog.write("Completed Shrink Database Process", true);

                dblist = _parser.GetSetting("DATABASE_SHRINK", "DBLIST");
                if (dblist.Trim().Length > 0)
                {
                    try
                    {
                        getSQLConnectionSetting setting = new getSQLConnectionSetting();
                        SQLSHRINKFILE.shrink(setting.ServerName, setting.InstanceName, setting.UserID, setting.Password, dblist, "VSTDBMaintain-");
                    }
                    catch (Exception tex)
                    {
                        _PatchLog.write("Database Shrink File Process Faild. Exception Message " + tex.Message, true);
                    }
                }
                _PatchLog.write("Completed Database Shrink File Process", true);
            }
            else
            {
                _PatchLog.write("Database Shrink Configuration Disabled", true);
            }
        }

        /// <summary>
        /// Writes the main database backup into BackupToRevert as prefix + database name + ".bak",
        /// tagged with the maintenance workstation ID.
        /// </summary>
        private static void takeDatabaseBackup()
        {
            getSQLConnectionSetting setting = new getSQLConnectionSetting();
            _PatchLog.write("Started Revert Database Backup Process", false);
            string activedbpath = _ApplicationPath + "\\BackupToRevert";
            systemAPI.folderCreate(activedbpath);
            string ActiveDatabaseBackupname = _PrefixBackupName + GlobalVariables.SqlDatabaseName + ".bak";
            SQLDB.NormalTakeBackup(setting.ServerName, setting.InstanceName, setting.Port, setting.UserID, setting.Password, GlobalVariables.SqlDatabaseName, activedbpath, ActiveDatabaseBackupname, false, "VSTDBMaintain-");
            _PatchLog.write("Completed Revert Database Backup Process", true);
        }

        /// <summary>
        /// Backs up each archive database that exists on the server into BackupToRevert, named
        /// prefix + database name + ".bak". Any failure propagates to start.
        /// </summary>
        private static void takeArchiveDatabaseBackup()
        {
            getSQLConnectionSetting setting = new getSQLConnectionSetting();
            string activedbpath = _ApplicationPath + "\\BackupToRevert";
            systemAPI.folderCreate(activedbpath);
            _PatchLog.write("Started backup for archive database", false);
            //dtArchiveDatabaseList - Archive Database List
            //dtSysObjectDB - Calleria Database List
            _PatchLog.write("Archive database available count " + dtArchiveDatabaseList.Rows.Count, false);
            if (dtArchiveDatabaseList.Rows.Count > 0)
            {
                DataRow[] dr;
                foreach (DataRow dro in dtArchiveDatabaseList.Rows)
                {
                    dr = dtSysObjectDB.Select("name='" + dro["fyd_archive_database"].ToString() + "'");
                    if (dr.Length > 0)
                    {
                        string DatabaseName = dr[0]["name"].ToString();
                        string ArchiveDatabaseBackupname = _PrefixBackupName + DatabaseName + ".bak";
                        _PatchLog.write("Database Name " + DatabaseName, false);
                        SQLDB.Backup(setting.ServerName, setting.InstanceName, setting.Port, setting.UserID, setting.Password, DatabaseName, activedbpath, ArchiveDatabaseBackupname, false, "VSTDBMaintain-");
                    }
                }
                _PatchLog.write("Completed backup for archive database", true);
            }
            else
            {
                _PatchLog.write("Completed backup skipped due to archive database unavailable.", true);
            }
        }

        /// <summary>
        /// Restores the main database from BackupToRevert. The file name also includes the number
        /// returned by SQLDB.Version: with prefix "P_", database "D" and a value of 12, the file
        /// read is "P_D_12.bak". Before the restore, an SPRS row marking the restore start is
        /// rewritten in options.
        /// </summary>
        private static void backupDatabaseRestore()
        {
            getSQLConnectionSetting setting = new getSQLConnectionSetting();
            _PatchLog.write("Started Database Backup Restore Process", false);
            string activedbpath = _ApplicationPath + "\\BackupToRevert";
            systemAPI.folderCreate(activedbpath);
            int packageID = SQLDB.Version(setting.ServerName, setting.InstanceName, setting.Port, setting.UserID, setting.Password);

            string ActiveDatabaseBackupname = _PrefixBackupName + GlobalVariables.SqlDatabaseName + "_" + packageID + ".bak";
            _PatchLog.write("Restore Database Name " + GlobalVariables.SqlDatabaseName, false);
            // The SPRS row is deleted before it is inserted, so at most one marker exists however
            // many retries run.
            SQLCMD.executeNonQuery("delete from options where optname='SPRS'", SQLConnection.getServerConnection(500, "VSTSSP"), 500);
            SQLCMD.executeNonQuery("insert into options(optname,optdesc,optid,IsStockAffect) values('SPRS','SP Restore Start',1,'')", SQLConnection.getServerConnection(500, "VSTSSP"), 500);

            SQLDB.RestoreDatabase(setting.ServerName, setting.InstanceName, setting.Port, setting.UserID, setting.Password, GlobalVariables.SqlDatabaseName, activedbpath + "\\" + ActiveDatabaseBackupname, "VSTDBMaintain-");
            _PatchLog.write("Completed Database Backup Restore Process", true);
        }

        /// <summary>
        /// Restores each archive database present on the server from prefix + name + "_" +
        /// SQLDB.Version number + ".bak". First the SPRS marker row is rewritten inside that
        /// archive database itself. Any failure propagates, so the caller's retry loop repeats both
        /// the main and the archive restores.
        /// </summary>
        private static void backupArchiveDatabaseRestore()
        {
            getSQLConnectionSetting setting = new getSQLConnectionSetting();
            _PatchLog.write("Started archive database backup restore Process", false);
            string activedbpath = _ApplicationPath + "\\BackupToRevert";
            systemAPI.folderCreate(activedbpath);
            int packageID = SQLDB.Version(setting.ServerName, setting.InstanceName, setting.Port, setting.UserID, setting.Password);
            _PatchLog.write("Archive database available count " + dtArchiveDatabaseList.Rows.Count, false);
            if (dtArchiveDatabaseList.Rows.Count > 0)
            {
                DataRow[] dr;
                foreach (DataRow dro in dtArchiveDatabaseList.Rows)
                {
                    dr = dtSysObjectDB.Select("name='" + dro["fyd_archive_database"].ToString() + "'");
                    if (dr.Length > 0)
                    {
                        string DatabaseName = dr[0]["name"].ToString();

                        //Backup Restore check done or not
                        var strQs = new System.Collections.Generic.List<string>();
                        strQs.Add("delete from options where optname='SPRS'");
                        strQs.Add("insert into options(optname,optdesc,optid,IsStockAffect) values('SPRS','SP Restore Start',1,'')");
                        SQLCMD.executeNonQuery(strQs, SQLConnection.GenerateSQLConnection(setting.ServerName, DatabaseName, setting.UserID, setting.Password, 500, "").ToString(), 500);

                        string ArchiveDatabaseBackupname = _PrefixBackupName + DatabaseName + "_" + packageID + ".bak";
                        _PatchLog.write("Restore Database Name " + DatabaseName, false);
                        SQLDB.RestoreDatabase(setting.ServerName, setting.InstanceName, setting.Port, setting.UserID, setting.Password, DatabaseName, activedbpath + "\\" + ArchiveDatabaseBackupname, "VSTDBMaintain-");
                    }
                }
                _PatchLog.write("Completed backup restore for archive database.", true);
            }
            else
            {
                _PatchLog.write("Completed backup restore skipped due to archive database unavailable.", true);
            }
        }

        /// <summary>
        /// Runs every script file listed under every key of the section, with no version filter.
        /// Values are comma-separated file names. Empty entries and dummy.sql (in any case) are
        /// skipped, and names are not trimmed, so a space after a comma becomes part of the file
        /// name. An empty ArchiveDatabaseName targets the main database.
        /// </summary>
        private static void pre_postScriptsFileProcess(string keyName, string ArchiveDatabaseName)
        {
            string[] PostScripts = _parser.EnumSection(keyName);
            for (int i = 0; i < PostScripts.Length; i++)
            {
                string[] fileName = _parser.GetSetting(keyName, PostScripts[i]).Split(',');
                for (int j = 0; j < fileName.Length; j++)
                {
                    if (fileName[j] != null && fileName[j].Length > 0 && fileName[j].ToLower().Equals("dummy.sql") == false)
                    {
                        _PatchLog.write(fileName[j] + " Query Execute.........", false);
                        ExecuteSqlScriptFile(fileName[j], ArchiveDatabaseName);
                        _PatchLog.write(fileName[j] + " Query Completed.", true);
                    }
                }
            }
        }

        /// <summary>
        /// Each key holds JSON rows describing a table rewrite. A row applies only when its Version
        /// is above the current version and at most the patch version. For example, from 3000 to
        /// 3002, rows for 3001 and 3002 run, while rows for 3000 or 3003 do not. Matching rows are
        /// selected, UpdateField is recomputed by calling the named method on MethodArgument, and
        /// the changes are saved.
        /// </summary>
        private static void UpdateRecordAndMethodCall(string keyName, string ArchiveDatabaseName)
        {
            GlobalVariables.ReadINI();
            string[] PostScripts = _parser.EnumSection(keyName);
            for (int i = 0; i < PostScripts.Length; i++)
            {
                string LineCommand = _parser.GetSetting(keyName, PostScripts[i]);
                DataTable dtm = Convertion.nRowsJSONToDataTable(LineCommand);
                foreach (DataRow dr in dtm.Rows)
                {
                    decimal Version = Convert.ToDecimal(dr["Version"].ToString());
                    if (_currentVersion < Version && _patchVersion >= Version)
                    {
                        string Table = dr["Table"].ToString();
                        string PrimaryField = dr["PrimaryField"].ToString();
                        string UpdateField = dr["UpdateField"].ToString();
                        string WhereCondition = dr["WhereCondition"].ToString().Trim();
                        string AssemblyName = dr["AssemblyName"].ToString();
                        string NamespaceName = dr["NamespaceName"].ToString();
                        string TypeName = dr["TypeName"].ToString();
                        string MethodName = dr["MethodName"].ToString();
                        string MethodArgument = dr["MethodArgument"].ToString();
                        // PrimaryField is part of the select so SqlCommandBuilder can build an
                        // UPDATE with a key-based WHERE clause. The argument expression is aliased
                        // MethodArgument so the loop can read it under a fixed name.
                        string sqlQuery = "select " + PrimaryField + "," + UpdateField + "," + MethodArgument + " as MethodArgument from " + Table + (WhereCondition.Equals("") ? "" : " where " + WhereCondition);

                        DataTable dt = SQLDT.dataTable(sqlQuery, ServerPatch.getDatabaseConnection(false, ArchiveDatabaseName, "VSTSP"), 500);

                        foreach (DataRow drm in dt.Rows)
                        {
                            string MethodValue = InvokeStringMethod.call(AssemblyName, NamespaceName, TypeName, MethodName, drm["MethodArgument"].ToString());
                            drm[UpdateField] = MethodValue;
                        }

                        // Only rows whose value actually changed are sent back. Null from
                        // GetChanges means nothing to save.
                        DataTable dtChanges = dt.GetChanges();
                        if (dtChanges != null)
                        {
                            SqlConnection conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, ArchiveDatabaseName, "VSTSP"));
                            conn.Open();
                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = new SqlCommand(sqlQuery, conn);
                            SqlCommandBuilder cmdbldr = new SqlCommandBuilder(da);
                            da.Fill(dtChanges);
                            da.UpdateCommand = cmdbldr.GetUpdateCommand();
                            da.Update(dtChanges);
                            da.Dispose();
                            cmdbldr.Dispose();
                            SQLConnection.Close(conn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like pre_postScriptsFileProcess, except each key must parse as a decimal version and
        /// runs only when it is above the current version. For example, from 3000.05, keys 3000.05
        /// and 3001.00 give only 3001.00. A non-numeric key throws and aborts the patch.
        /// </summary>
        private static void VersionScriptsFileProcess(string sectionName, string ArchiveDatabaseName)
        {
            string[] PostScripts = _parser.EnumSection(sectionName);
            for (int i = 0; i < PostScripts.Length; i++)
            {
                if (decimal.Parse(PostScripts[i]) > _currentVersion)
                {
                    string[] fileName = _parser.GetSetting(sectionName, PostScripts[i]).Split(',');
                    for (int j = 0; j < fileName.Length; j++)
                    {
                        if (fileName[j] != null && fileName[j].Length > 0 && fileName[j].ToLower().Equals("dummy.sql") == false)
                        {
                            _PatchLog.write(fileName[j] + " Query Execute.........", false);
                            ExecuteSqlScriptFile(fileName[j], ArchiveDatabaseName);
                            _PatchLog.write(fileName[j] + " Query Completed.", true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a script from the service pack's Scripts folder, splits it into GO-separated
        /// batches, and runs each batch with no timeout. A missing file or a failing batch is
        /// rethrown with the failing batch text, which is empty when the error came before any
        /// batch ran.
        /// </summary>
        private static void ExecuteSqlScriptFile(string filename, string ArchiveDatabaseName)
        {
            string qry = "";
            try
            {
                string PatcFilePath = _servicePackPath + "\\Scripts";
                if (File.Exists(PatcFilePath + "\\" + filename))
                {
                    System.Collections.Generic.List<string> objList = new System.Collections.Generic.List<string>();
                    string line;
                    System.Text.StringBuilder ScriptText = new System.Text.StringBuilder();
                    System.IO.TextReader tr = new StreamReader(PatcFilePath + "\\" + filename);
                    line = tr.ReadLine();
                    while (line != null)
                    {
                        // Lines are trimmed before they are stored, so leading indentation inside
                        // multi-line string literals is lost.
                        line = line.Trim();
                        if (line != "")
                        {
                            // A batch ends at a line that is exactly GO, in any case and after
                            // trimming. Text after the last GO is run as a final batch, and blank
                            // lines are dropped.
                            if (line.ToUpper().Equals("GO"))
                            {
                                objList.Add(ScriptText.ToString());
                                ScriptText.Clear();
                            }
                            else
                            {
                                ScriptText.AppendLine(line);
                            }
                        }
                        line = tr.ReadLine();
                    }
                    if (ScriptText.Length > 0)
                    {
                        objList.Add(ScriptText.ToString());
                    }
                    tr.Close();
                    tr.Dispose();
                    // The bar goes from 1 to the batch count and is advanced once per batch,
                    // capped at Maximum.
                    _ProgressBar.Maximum = objList.Count;
                    _ProgressBar.Minimum = 1;
                    _ProgressBar.Value = 1;
                    foreach (string obj in objList)
                    {
                        qry = "";
                        if (!string.IsNullOrEmpty(obj) && obj.Length > 0)
                        {
                            qry = obj;
                            // Each batch opens its own connection, so SET options, variables and
                            // local temporary tables do not carry from one batch to the next.
                            SqlConnection conn = new SqlConnection(ServerPatch.getDatabaseConnection(false, ArchiveDatabaseName, "VSTSP"));
                            conn.Open();
                            SqlCommand cmd = new SqlCommand(obj, conn);
                            cmd.CommandTimeout = 0;
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                            conn.Close();
                        }
                        if (_ProgressBar.Value < _ProgressBar.Maximum)
                        {
                            _ProgressBar.Value = _ProgressBar.Value + 1;
                        }
                    }
                }
                else
                {
                    throw new Exception("File not found in " + PatcFilePath + "\\" + filename);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(qry + Environment.NewLine + ex.Message);
            }

        }

        /// <summary>
        /// Collects version-keyed download entries written as {url}{relative save path}, keeping
        /// only keys above the current version. It then shows the download dialog modally if any
        /// were found. An entry without a closing brace has no second part, which throws and aborts
        /// the patch.
        /// </summary>
        private static void URLFileDownload(string sectionName)
        {
            DataTable DownloadURLCollection = new DownloadURLDatatable().Create();

            _PatchLog.write("Started File download From URL", false);
            string[] PostScripts = _parser.EnumSection(sectionName);
            for (int i = 0; i < PostScripts.Length; i++)
            {
                if (decimal.Parse(PostScripts[i]) > _currentVersion)
                {
                    string[] fileName = _parser.GetSetting(sectionName, PostScripts[i]).Split(',');
                    for (int j = 0; j < fileName.Length; j++)
                    {
                        if (fileName[j] != null && fileName[j].Length > 0)
                        {
                            string URL = fileName[j].Trim().Split('}')[0].Replace("{", "");
                            string SaveAs = _ApplicationPath + "\\" + fileName[j].Trim().Split('}')[1].Replace("{", "");
                            // Each version key gets its own backup folder under the install path.
                            string BackupLocation = _ApplicationPath + "\\ServicePackUrlDownloadFiels\\" + PostScripts[i];

                            DataRow dr = DownloadURLCollection.NewRow();
                            dr["FileName"] = "";
                            dr["URL"] = URL;
                            dr["SaveAs"] = SaveAs;
                            dr["BackupLocation"] = BackupLocation;
                            dr["Downloaded"] = "No";
                            DownloadURLCollection.Rows.Add(dr);
                        }
                    }
                }
            }
            if (DownloadURLCollection.Rows.Count > 0)
            {
                WebFileDownload frm = new WebFileDownload(DownloadURLCollection);
                frm.ShowDialog();
            }
            _PatchLog.write("Completed URL File Downloaded ", true);
        }

        /// <summary>
        /// Copies files listed as {source relative to the service pack}{target relative to the
        /// install folder}. The file part of the source may be a wildcard. For
        /// {Bin\*.dll}{Bin\*.dll}, the method searches the pack's Bin folder for *.dll and copies
        /// each match into the install Bin folder, overwriting existing files. A missing source
        /// folder is only logged.
        /// </summary>
        private static void newVersionFileCopy(string SectionName)
        {
            _PatchLog.write("Started Files Copying", false);
            string apppath = string.Empty;
            string[] tasks = _parser.EnumSection(SectionName);
            for (int i = 0; i < tasks.Length; i++)
            {
                string fileName = _parser.GetSetting(SectionName, tasks[i]);
                string[] parts = fileName.Split('}');
                string servicePath = parts[0].Replace("{", "");
                string oldAppPath = parts[1].Replace("{", "");
                string filepath = _servicePackPath + "\\" + servicePath;
                filepath = Path.GetDirectoryName(filepath);
                if (Directory.Exists(filepath))
                {
                    string searchName = _servicePackPath + "\\" + servicePath;
                    // The search pattern is what is left after removing the directory and
                    // backslashes, for example "*.dll".
                    searchName = searchName.Replace(filepath, "").Replace("\\", "");
                    string[] files = Directory.GetFiles(filepath, searchName);
                    string oldFolderPath = systemAPI.folderCreate(_ApplicationPath + "\\" + (oldAppPath.Replace(searchName, "")) + "\\*.*");
                    _ProgressBar.Maximum = 100;
                    if (files.Length > 0)
                    {
                        _ProgressBar.Maximum = files.Length;
                    }
                    _ProgressBar.Minimum = 0;
                    _ProgressBar.Value = 0;

                    foreach (string file in files)
                    {
                        FileInfo finfo = new FileInfo(file);
                        // Each copied target is recorded in the caller's table. An existing row
                        // whose old column matches is updated, otherwise a new row is added with
                        // only new set. AcceptChanges runs after every file.
                        DataRow[] dr = _dtFileCopy.Select("old='" + oldFolderPath + "\\" + finfo.Name + "'", "");
                        if (dr.Length.Equals(0))
                        {
                            DataRow drm = _dtFileCopy.NewRow();
                            drm["new"] = oldFolderPath + "\\" + finfo.Name;
                            _dtFileCopy.Rows.Add(drm);
                        }
                        else
                        {
                            DataRow drm = dr[0];
                            drm["new"] = oldFolderPath + "\\" + finfo.Name;
                        }
                        _dtFileCopy.AcceptChanges();

                        _PatchLog.write(finfo.Name + " Copying....", false);
                        File.Copy(file, oldFolderPath + "\\" + finfo.Name, true);
                        _PatchLog.write(finfo.Name + " Completed", true);
                        if (_ProgressBar.Value < _ProgressBar.Maximum)
                        {
                            _ProgressBar.Value = _ProgressBar.Value + 1;
                        }
                    }
                }
                else
                {
                    _PatchLog.write("Folder Not Available " + filepath, true);
                }
            }
            _PatchLog.write("Completed Files Copying", true);
        }

        /// <summary>
        /// Resolves each REGSVR entry's APPPATH or SYSTEMPATH token, quotes the path, and runs
        /// regsvr32 as administrator: silent unregister first, then silent register. The whole path
        /// is upper-cased, which Windows file paths tolerate.
        /// </summary>
        private static void regSVRStartProcess()
        {
            _PatchLog.write("Started File Registering", false);
            string apppath = string.Empty;
            string[] tasks = _parser.EnumSection("REGSVR");
            for (int i = 0; i < tasks.Length; i++)
            {
                string filepath = _parser.GetSetting("REGSVR", tasks[i]);
                string pathofdll = "";
                if (filepath.ToUpper().IndexOf("APPPATH") > -1)
                {
                    pathofdll = filepath.ToUpper().Replace("APPPATH", _ApplicationPath);
                }
                else if (filepath.ToUpper().IndexOf("SYSTEMPATH") > -1)
                {
                    pathofdll = filepath.ToUpper().Replace("SYSTEMPATH", systemAPI.GetSystemDirectory());
                }
                pathofdll = "\"" + pathofdll + "\"";
                systemAPI.excuteRunProcessAsAdministrator("regsvr32", "/s /u " + pathofdll, false);
                systemAPI.excuteRunProcessAsAdministrator("regsvr32", "/s " + pathofdll, false);
            }
            _PatchLog.write("Completed File Registering", true);
        }

        /// <summary>
        /// Same token handling as regSVRStartProcess, but unregisters and then silently registers
        /// each REGASM entry with RegAsm.exe from the .NET Framework 4 folder.
        /// </summary>
        private static void regASMStartProcess()
        {
            _PatchLog.write("Started Assembly File Registering", false);
            #region Framework Version Checking
            var netframework = "";
            netframework = ToolLocationHelper.GetPathToDotNetFramework(TargetDotNetFrameworkVersion.Version40);
            #endregion
            string apppath = string.Empty;
            string[] tasks = _parser.EnumSection("REGASM");
            for (int i = 0; i < tasks.Length; i++)
            {
                string filepath = _parser.GetSetting("REGASM", tasks[i]);
                string pathofdll = "";
                if (filepath.ToUpper().IndexOf("APPPATH") > -1)
                {
                    pathofdll = filepath.ToUpper().Replace("APPPATH", _ApplicationPath);
                }
                else if (filepath.ToUpper().IndexOf("SYSTEMPATH") > -1)
                {
                    pathofdll = filepath.ToUpper().Replace("SYSTEMPATH", systemAPI.GetSystemDirectory());
                }
                pathofdll = "\"" + pathofdll + "\"";
                systemAPI.excuteRunProcessAsAdministrator(netframework + @"\RegAsm.exe", " /unregister " + pathofdll, false);
                systemAPI.excuteRunProcessAsAdministrator(netframework + @"\RegAsm.exe", " /silent " + pathofdll, false);
            }

            _PatchLog.write("Completed Assembly File Registering", true);
        }

        /// <summary>
        /// Uninstalls and then reinstalls each INSTALLUTIL service assembly through systemAPI,
        /// after resolving the APPPATH or SYSTEMPATH token. The paths are not quoted here.
        /// </summary>
        private static void installUtilStartProcess()
        {
            _PatchLog.write("Started Service File Installing", false);
            #region Framework Version Checking
            var netframework = "";
            netframework = ToolLocationHelper.GetPathToDotNetFramework(TargetDotNetFrameworkVersion.Version40);
            #endregion
            string apppath = string.Empty;
            string[] tasks = _parser.EnumSection("INSTALLUTIL");
            for (int i = 0; i < tasks.Length; i++)
            {
                string filepath = _parser.GetSetting("INSTALLUTIL", tasks[i]);
                string pathofdll = "";
                if (filepath.ToUpper().IndexOf("APPPATH") > -1)
                {
                    pathofdll = filepath.ToUpper().Replace("APPPATH", _ApplicationPath);
                }
                else if (filepath.ToUpper().IndexOf("SYSTEMPATH") > -1)
                {
                    pathofdll = filepath.ToUpper().Replace("SYSTEMPATH", systemAPI.GetSystemDirectory());
                }
                systemAPI.unInstallService(pathofdll);
                systemAPI.installService(pathofdll);
            }

            _PatchLog.write("Completed Service File Installing", true);
        }

        /// <summary>
        /// Opens each OPEN_URL entry with the shell after replacing the path tokens. Any failure
        /// stops the remaining entries and is swallowed.
        /// </summary>
        private static void openURLProcess()
        {
            try
            {
                string[] tasks = _parser.EnumSection("OPEN_URL");
                for (int i = 0; i < tasks.Length; i++)
                {
                    string URLFilePath = _parser.GetSetting("OPEN_URL", tasks[i]);
                    URLFilePath = URLFilePath.Replace("SPPATH", _servicePackPath);
                    URLFilePath = URLFilePath.Replace("APPPATH", _servicePackPath);
                    Process.Start(URLFilePath);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Deletes files matching each entry after resolving the APPPATH, SYSTEMPATH or SPACK
        /// token. The last path segment is the wildcard pattern. A failed delete is logged and the
        /// next file is tried. Any other exception ends the loop and is only logged, so this method
        /// never throws.
        /// </summary>
        private static void fileDeleteStartProcess(string iniSectionName)
        {
            try
            {
                _PatchLog.write("Started File Deleting", false);
                #region Framework Version Checking
                var netframework = "";
                netframework = ToolLocationHelper.GetPathToDotNetFramework(TargetDotNetFrameworkVersion.Version40);
                #endregion
                string apppath = string.Empty;
                string[] tasks = _parser.EnumSection(iniSectionName);
                for (int i = 0; i < tasks.Length; i++)
                {
                    string filepath = _parser.GetSetting(iniSectionName, tasks[i]);
                    string pathofdll = "";
                    if (filepath.ToUpper().IndexOf("APPPATH") > -1)
                    {
                        pathofdll = filepath.ToUpper().Replace("APPPATH", _ApplicationPath);
                    }
                    else if (filepath.ToUpper().IndexOf("SYSTEMPATH") > -1)
                    {
                        pathofdll = filepath.ToUpper().Replace("SYSTEMPATH", systemAPI.GetSystemDirectory());
                    }
                    else if (filepath.ToUpper().IndexOf("SPACK") > -1)
                    {
                        pathofdll = filepath.ToUpper().Replace("SPACK", _servicePackPath);
                    }

                    string filepath1 = Path.GetDirectoryName(pathofdll);

                    if (Directory.Exists(filepath1))
                    {
                        string filename = Path.GetFileName(pathofdll);
                        DirectoryInfo dinfo = new DirectoryInfo(filepath1);
                        foreach (FileInfo file in dinfo.EnumerateFiles(filename))
                        {
                            try
                            {
                                _PatchLog.write(file.Name + " Deleting....", false);
                                file.Delete();
                                _PatchLog.write(file.Name + " Deleted....", false);
                            }
                            catch (Exception ex)
                            {
                                _PatchLog.write("Not Deleted " + file.Name, false);
                                _PatchLog.write("Error :: " + ExceptionTrace.Trace(ex), true);
                            }
                        }
                    }
                }

                _PatchLog.write("Completed File Deleting", true);
            }
            catch (Exception ex)
            {
                _PatchLog.write(" ", true);
                _PatchLog.write("***********************************************************", false);
                _PatchLog.write("Not Completed File Deleting", false);
                _PatchLog.write("Error :: " + ExceptionTrace.Trace(ex), false);
                _PatchLog.write("***********************************************************", true);
            }
        }

        /// <summary>
        /// For each RUN_AS_ADMINISTRATOR entry, writes the resolved executable path as a value set
        /// to RUNASADMIN under the current user's AppCompatFlags Layers key, which makes Windows
        /// run that program elevated for that user. If the key cannot be opened, the loop stops
        /// after logging. Errors are logged, never thrown.
        /// </summary>
        private static void SetRunAsAdmin()
        {
            try
            {
                _PatchLog.write("Started Set Run As Admin Proprites", false);
                #region Framework Version Checking
                var netframework = "";
                netframework = ToolLocationHelper.GetPathToDotNetFramework(TargetDotNetFrameworkVersion.Version40);
                #endregion
                string iniSectionName = "RUN_AS_ADMINISTRATOR";
                string apppath = string.Empty;
                string[] tasks = _parser.EnumSection(iniSectionName);
                for (int i = 0; i < tasks.Length; i++)
                {
                    string filepath = _parser.GetSetting(iniSectionName, tasks[i]);
                    string pathofdll = "";
                    if (filepath.ToUpper().IndexOf("APPPATH") > -1)
                    {
                        pathofdll = filepath.ToUpper().Replace("APPPATH", _ApplicationPath);
                    }
                    else if (filepath.ToUpper().IndexOf("SYSTEMPATH") > -1)
                    {
                        pathofdll = filepath.ToUpper().Replace("SYSTEMPATH", systemAPI.GetSystemDirectory());
                    }
                    // The key is reopened for each entry and disposed by the using block right
                    // after the write.
                    RegistryKey registry = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);
                    if (registry == null)
                    {
                        _PatchLog.write(" ", true);
                        _PatchLog.write("***********************************************************", false);
                        _PatchLog.write("Not Completed  Set Run As Admin Proprites. Cannot open registry key HKCU\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers.", false);
                        _PatchLog.write("***********************************************************", true);
                        break;
                    }
                    using (registry)
                    {
                        registry.SetValue(pathofdll, "RUNASADMIN");
                    }
                }
                _PatchLog.write("Completed  Set Run As Admin Proprites", true);
            }
            catch (Exception ex)
            {
                _PatchLog.write(" ", true);
                _PatchLog.write("***********************************************************", false);
                _PatchLog.write("Not Completed  Set Run As Admin Proprites", false);
                _PatchLog.write("Error :: " + ExceptionTrace.Trace(ex), false);
                _PatchLog.write("***********************************************************", true);
            }
        }

        /// <summary>
        /// Launches each executable in a section, optionally waiting for it to exit. An entry may
        /// add arguments after its path in braces, and errors are logged, never thrown. Only
        /// POST_EXECUTE_SETUPEXE_FROM_SERVER is version-keyed with comma-separated paths. Other
        /// sections run every entry, but three known service-pack executables run only when their
        /// add-on flag is set.
        /// </summary>
        private static void fileExecuteStartProcess(string sectionName, bool processWaitForExit)
        {
            try
            {
                _PatchLog.write("Started Executable File", false);
                #region Framework Version Checking
                var netframework = "";
                netframework = ToolLocationHelper.GetPathToDotNetFramework(TargetDotNetFrameworkVersion.Version40);
                #endregion
                string apppath = string.Empty;
                string[] tasks = _parser.EnumSection(sectionName);
                for (int i = 0; i < tasks.Length; i++)
                {
                    string ProcessStartWithName = string.Empty;
                    string ProcessStartAguments = string.Empty;
                    string ProcessStartWorkingDirectory = string.Empty;
                    ProcessStartInfo startinfo = new ProcessStartInfo();

                    string filepath = _parser.GetSetting(sectionName, tasks[i]);
                    string pathofdll = "";
                    string argument = "";
                    if (sectionName.ToUpper().Equals("POST_EXECUTE_SETUPEXE_FROM_SERVER"))
                    {
                        if (decimal.Parse(tasks[i]) > _currentVersion)
                        {
                            string[] strFile = filepath.Split(',');
                            for (int j = 0; j < strFile.Length; j++)
                            {
                                if (strFile[j].Length > 0)
                                {
                                    argument = "";
                                    if (strFile[j].ToUpper().IndexOf("APPPATH") > -1)
                                    {
                                        pathofdll = strFile[j].ToUpper().Replace("APPPATH", _ApplicationPath);
                                    }
                                    else if (strFile[j].ToUpper().IndexOf("SYSTEMPATH") > -1)
                                    {
                                        pathofdll = strFile[j].ToUpper().Replace("SYSTEMPATH", systemAPI.GetSystemDirectory());
                                    }
                                    // The argument split needs a brace after the first character.
                                    // For APPPATH\Bin\Tool.exe{/q}, the program becomes the quoted
                                    // upper-cased path and the argument becomes "/Q". Arguments
                                    // are upper-cased too.
                                    int ind = pathofdll.ToUpper().IndexOf("{");
                                    if (ind > 0)
                                    {
                                        argument = pathofdll.Substring(ind, pathofdll.Length - ind);
                                        pathofdll = "\"" + pathofdll.Replace(argument, "") + "\"";
                                        argument = argument.ToUpper().Replace("{", "").Replace("}", "");
                                    }
                                    else
                                    {
                                        pathofdll = "\"" + pathofdll + "\"";
                                    }
                                    ProcessStartWithName = Path.GetFileName(pathofdll.Replace("\"", "")).Trim();
                                    ProcessStartWorkingDirectory = Path.GetDirectoryName(pathofdll.Replace("\"", "")).Trim();

                                    bool installSetupEXE = true;
                                    if (installSetupEXE)
                                    {
                                        startinfo.WorkingDirectory = ProcessStartWorkingDirectory;
                                        startinfo.FileName = pathofdll;
                                        startinfo.Arguments = argument;
                                        startinfo.CreateNoWindow = true;
                                        _PatchLog.write("Started " + pathofdll + " Files Execute Process.", false);
                                        if (processWaitForExit)
                                        {
                                            System.Diagnostics.Process.Start(startinfo).WaitForExit();
                                        }
                                        else
                                        {
                                            System.Diagnostics.Process.Start(startinfo);
                                        }
                                        _PatchLog.write("Complted " + pathofdll + " Files Execute Process.", true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (filepath.ToUpper().IndexOf("APPPATH") > -1)
                        {
                            pathofdll = filepath.ToUpper().Replace("APPPATH", _ApplicationPath);
                        }
                        else if (filepath.ToUpper().IndexOf("SYSTEMPATH") > -1)
                        {
                            pathofdll = filepath.ToUpper().Replace("SYSTEMPATH", systemAPI.GetSystemDirectory());
                        }
                        int ind = pathofdll.ToUpper().IndexOf("{");
                        if (ind > 0)
                        {
                            argument = pathofdll.Substring(ind, pathofdll.Length - ind);
                            pathofdll = "\"" + pathofdll.Replace(argument, "") + "\"";
                            argument = argument.ToUpper().Replace("{", "").Replace("}", "");
                        }
                        else
                        {
                            pathofdll = "\"" + pathofdll + "\"";
                        }
                        ProcessStartWithName = Path.GetFileName(pathofdll.Replace("\"", "")).Trim();
                        ProcessStartWorkingDirectory = Path.GetDirectoryName(pathofdll.Replace("\"", "")).Trim();

                        bool installSetupEXE = true;
                        if (ProcessStartWithName.ToLower().Equals("woservicepack.exe"))
                        {
                            // The web order pack runs only when web order is active and local. The
                            // flags come from the apply path of start.
                            installSetupEXE = WebOrderActivated == false ? false : WebOrderIsLocal;
                        }
                        else if (ProcessStartWithName.ToLower().Equals("wrservicepack.exe"))
                        {
                            installSetupEXE = WebReportInstalled;
                        }
                        else if (ProcessStartWithName.ToLower().Equals("biznsnowservicepack.exe"))
                        {
                            installSetupEXE = BiznsNowInstalled;
                        }
                        if (installSetupEXE)
                        {
                            startinfo.WorkingDirectory = ProcessStartWorkingDirectory;
                            startinfo.FileName = pathofdll;
                            startinfo.Arguments = argument;
                            startinfo.CreateNoWindow = true;
                            _PatchLog.write("Started " + pathofdll + " Files Execute Process.", false);
                            if (processWaitForExit)
                            {
                                System.Diagnostics.Process.Start(startinfo).WaitForExit();
                            }
                            else
                            {
                                System.Diagnostics.Process.Start(startinfo);
                            }
                            _PatchLog.write("Completed " + pathofdll + " Files Execute Process.", true);
                        }
                    }
                }
                _PatchLog.write("Completed Executable File", true);
            }
            catch (Exception ex)
            {
                _PatchLog.write(" ", true);
                _PatchLog.write("***********************************************************", false);
                _PatchLog.write("Not Completed Executable File", false);
                _PatchLog.write("Error :: " + ExceptionTrace.Trace(ex), false);
                _PatchLog.write("***********************************************************", true);
            }
        }

        /// <summary>
        /// Rebuilds GlobalVariables.ConnectionString with the given Workstation ID. For each
        /// version-keyed {pack folder}{install folder} entry above the current version, copies
        /// every file across. Unless replaceFilesOnly is set, each file is also imported with the
        /// "DF-" prefix. Per-file import errors are logged and the loop continues, and any other
        /// error ends the method with a log line.
        /// </summary>
        private static void printProfileImport(bool replaceFilesOnly, string workstationid)
        {
            try
            {
                GlobalVariables.ReadINI();
                GlobalVariables.ConnectionString = "Data Source=" + GlobalVariables.ServerName + @"\" + GlobalVariables.SqlInstanceName + ";Initial Catalog=" + GlobalVariables.SqlDatabaseName + ";user id=" + GlobalVariables.SqlUserId + ";password=" + GlobalVariables.SqlPassword + ";Workstation ID=" + workstationid;
                _PatchLog.write("Print Profile Import", false);
                string[] tasks = _parser.EnumSection("POST_PRINT_PROFILE_IMPORT");
                for (int i = 0; i < tasks.Length; i++)
                {
                    if (decimal.Parse(tasks[i]) > _currentVersion)
                    {
                        string fileName = _parser.GetSetting("POST_PRINT_PROFILE_IMPORT", tasks[i]);
                        if (fileName != null && fileName.Trim().Length > 0)
                        {
                            string[] strFile = fileName.ToString().Trim().Split('}');
                            if (strFile.Length >= 2)
                            {
                                string patchName = _servicePackPath + "\\" + strFile[0].Replace("{", "");
                                string oldAppPath = _ApplicationPath + "\\" + strFile[1].Replace("{", "");

                                if (Directory.Exists(patchName))
                                {
                                    string oldFolderPath = systemAPI.folderCreate(oldAppPath + "\\*.*");
                                    string[] files = Directory.GetFiles(patchName);
                                    _ProgressBar.Maximum = 100;
                                    if (files.Length > 0)
                                    {
                                        _ProgressBar.Maximum = files.Length;
                                    }
                                    _ProgressBar.Minimum = 0;
                                    _ProgressBar.Value = 0;
                                    FileInfo fileInfo;
                                    ClsPrintsave printProfile;
                                    foreach (string file in files)
                                    {
                                        fileInfo = new FileInfo(file);
                                        // The copy is skipped when the target folder does not
                                        // exist after folderCreate. The import still runs from the
                                        // pack file.
                                        if (Directory.Exists(oldFolderPath))
                                        {
                                            _PatchLog.write(fileInfo.Name + " Copying....", false);
                                            File.Copy(file, oldFolderPath + "\\" + fileInfo.Name, true);
                                            _PatchLog.write(fileInfo.Name + " Completed", true);
                                        }
                                        if (replaceFilesOnly == false)
                                        {
                                            //import the profile..
                                            printProfile = new ClsPrintsave();
                                            _PatchLog.write(fileInfo.Name + " importing....", false);
                                            try
                                            {
                                                if (printProfile.PrintProfileImport(file, "DF-"))
                                                {
                                                    _PatchLog.write(fileInfo.Name + " Completed", true);
                                                }
                                                else
                                                {
                                                    _PatchLog.write(fileInfo.Name + " not import.", true);
                                                }
                                            }
                                            catch (Exception pex)
                                            {
                                                _PatchLog.write(fileInfo.Name + " not import. Error Is " + ExceptionTrace.Trace(pex), true);
                                            }
                                        }
                                        if (_ProgressBar.Value < _ProgressBar.Maximum)
                                        {
                                            _ProgressBar.Value = _ProgressBar.Value + 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                _PatchLog.write("Completed Print Profile Import", true);
            }
            catch (Exception ex)
            {
                _PatchLog.write("Profile Import Error. The error is " + ExceptionTrace.Trace(ex), true);
            }
        }

        /// <summary>
        /// Sets the compatibility level for DBLIST when DATABASE_COMPATIBILITY_LEVEL_CHECK Status
        /// is "yes". A disabled setting or an empty list is raised as an exception only so it gets
        /// logged in the catch. result is never set to false, so this always returns true.
        /// </summary>
        private static bool setCompatibilityLevel()
        {
            bool result = true;
            try
            {
                _PatchLog.write("Started Set Database Compatibility Level Process", false);
                bool isrequire = false;
                string dblist = _parser.GetSetting("DATABASE_COMPATIBILITY_LEVEL_CHECK", "Status");
                if (dblist.ToLower().Equals("yes"))
                {
                    isrequire = true;
                }

                if (isrequire)
                {
                    dblist = _parser.GetSetting("DATABASE_COMPATIBILITY_LEVEL_CHECK", "DBLIST");
                    if (dblist.Trim().Length > 0)
                    {
                        SQLDB.setCompatibilityLevel(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, dblist, "");
                        _PatchLog.write("Completed Set Database Compatibility Level Process", false);
                    }
                    else
                    {
                        throw new Exception("Database Name Not Mention. Set Database Compatibility Level Process Skiped.");
                    }
                }
                else
                {
                    throw new Exception("Configuration is Disabled.");
                }
            }
            catch (Exception ex)
            {
                _PatchLog.write("Set Database Compatibility Level Process. " + ExceptionTrace.Trace(ex), true);
            }

            return result;
        }

        #endregion
    }
}
