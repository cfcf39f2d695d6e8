/*
 * Runs a service pack from one fixed-size window. The constructor resolves the install folder from
 * the run type and sub-application. ServicePatch_Shown checks the config files, licence
 * registration, versions and database lock, then either waits for Apply or calls apply itself.
 * apply runs the pre-checks (archive databases, SQL service, connected clients, licence, disk
 * space, database health and consistency), hands the work to patchProcess.start, posts the result
 * to CRM, restarts the product and exits. State set in Shown (versions, paths, sizes, the log) is
 * shared through instance fields, while the licence response, file-copy table and GlobalVariables
 * are static and outlive the form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using GarreDor.Common;
using GarreDor.Utilities;
using Calleria.Tools.Common;
using Calleria.Tools.Config.UI;
using Calleria.Activation;

namespace Calleria.ServicePack
{
    public partial class ServicePack : Form
    {
        /// <summary>
        /// Log writer created at the start of ServicePatch_Shown under AppPath\ServicePackLog and
        /// bound to txt_ScriptLog. Every method that logs relies on Shown having created it first.
        /// </summary>
        PatchLog _PatchLog;

        /// <summary>
        /// Version read from the rm_version column of registration_master in Shown. It stays 0 when
        /// setup has not completed, and it feeds both the version gates and the CRM post.
        /// </summary>
        decimal CurrentVersion;
        /// <summary>
        /// Version read from AppSettings/Version in PATCHCONFIG.INI of the selected patch folder.
        /// It names the renamed log file, so 3010 gives ServicePackLog3010.
        /// </summary>
        decimal PatchVersion;
        /// <summary>
        /// Lowest database version this pack accepts, read from AppSettings/MinimumVersion. A value
        /// of 0 switches the minimum-version gate off.
        /// </summary>
        decimal MinimumVersion;
        /// <summary>
        /// Set only when the registry InstallProcess value, after decryption, reads Completed or
        /// Activated. Without it Shown refuses to patch.
        /// </summary>
        bool AppInstalled;
        /// <summary>
        /// The string "0" stands for no customer id. It is replaced only for database versions
        /// above 3001, and while it is "0" apply skips posting to CRM.
        /// </summary>
        string CustomerId = "0";
        /// <summary>
        /// Total size of the database files in kilobytes, from sys.master_files. checkDiskFreeSpace
        /// doubles it to get the space a server needs.
        /// </summary>
        long DBSize;
        /// <summary>
        /// Free space on the install drive in kilobytes. CalculateSize refreshes it before each
        /// check.
        /// </summary>
        long FreeSpace;
        DatabaseUtil dbUtil;
        /// <summary>
        /// Reader for PATCHCONFIG.INI, created in Shown. fourceKillProcess reads its TASKKILL
        /// section; the other methods open their own local readers on the same file.
        /// </summary>
        IniParser parser;
        /// <summary>
        /// Install folder chosen in the constructor. The patch folder, the log, the status file and
        /// the executables restarted after the patch are all located under it.
        /// </summary>
        string AppPath = "";
        string BackupDBName = string.Empty;
        /// <summary>
        /// Full path of PATCHCONFIG.INI. Shown sets it before any check, the settings grid or the
        /// save handler reads it.
        /// </summary>
        string patchConfigFileWithPath = "";
        /// <summary>
        /// Patch folder under AppPath: ServicePack by default, autopatch for autosp and hotpatch
        /// for hotsp. It also holds ReleaseNote.html.
        /// </summary>
        string servicePackPath = "";
        /// <summary>
        /// Passed to both patchProcess.start calls as the prefix it uses for backup names.
        /// </summary>
        private static readonly string PrefixBackupName = "revert_";
        /// <summary>
        /// Licence response shared across the run. Shown replaces it with decrypted registration
        /// data, apply may replace it from the offline CRM refresh, and it is then handed to
        /// patchProcess.start.
        /// </summary>
        private static objActivationResponce oar_Patch = new objActivationResponce() { Error = false , Message = ""} ;
        /// <summary>
        /// File-copy table with Old and New string columns. Shown builds it before any apply call
        /// and it is passed by reference to patchProcess.start.
        /// </summary>
        private static DataTable dtFileCopy = null;
        /// <summary>
        /// Connection argument handed to SQLDB.unLockDB, both on exit and after a completed patch.
        /// </summary>
        private static SqlConnection lockSQLCon = null;
        /// <summary>
        /// Workstation id passed to patchProcess.start. A client run also passes it to
        /// ServicePackRunningInServer and stops if that reports a server run.
        /// </summary>
        private static readonly string SqlWorkstationID_ServicePack = "VSTSSP";

        /// <summary>
        /// Lets a downloadsp run still post to CRM and restart the product after success. It is
        /// also forwarded to patchProcess.start.
        /// </summary>
        bool _downloadSPUploadAutoPatch;

        /// <summary>
        /// Run modes as this form uses them. autosp and hotsp choose the autopatch and hotpatch
        /// folders; silentsp suppresses message boxes and the client-access check; downloadsp makes
        /// the CRM post and restart depend on the upload flag; mserversp and mverticalsp select a
        /// sub-application install; hqsp is switched to when an HQ client accepts the script
        /// update.
        /// </summary>
        public enum runType { 
            innosp,
            autosp,
            hotsp,
            silentsp,
            downloadsp, mserversp, hqsp, mverticalsp
        }
        /// <summary>
        /// Active mode. Shown may change it to hqsp after the HQ client prompt, and later checks
        /// read the changed value.
        /// </summary>
        runType _runType;
        /// <summary>
        /// Only the constructor consults it, to pick the sub-application together with _runType.
        /// </summary>
        runType _runTypeSubApp;

        /// <summary>
        /// Builds the controls, docks the overlay panels and resolves AppPath. The sub-application
        /// path supplied by the caller is used only for hotsp or autosp paired with mserversp or
        /// mverticalsp, or when both run types are that same value; every other combination reads
        /// InstallPath from the registry. Setting GlobalVariables here affects code that runs later
        /// in the process.
        /// </summary>
        public ServicePack(runType RunType
            , runType RunTypeSubApp
            , bool downloadSPUploadAutoPatch
            , string ServicePackSubApplicationInstallPath) {
            InitializeComponent();

            // The designer places these overlays at arbitrary spots. Filling the parent panel
            // makes them cover the script log exactly when they are shown.
            spc_DatabaseStatus_Title_Message.Dock = DockStyle.Fill;
            spc_SPConfigSetting_Buttons.Dock = DockStyle.Fill;
            
            // The log fills the same panel and starts on top, so each overlay must be made visible
            // and brought to front explicitly.
            txt_ScriptLog.Dock = DockStyle.Fill;
            txt_ScriptLog.BringToFront();

           
            // Applies the fixed window size and splitter positions before the first display.
            ServicePatch_Resize(this, new EventArgs());

            lbl_SupportNumber.Text = "Our Support Number " + aboutCalleria.companySupportNumber;

            _runType = RunType;
            _runTypeSubApp = RunTypeSubApp;
            // For hotsp this only changes the title. The hotpatch folder itself is chosen in
            // Shown.
            if (_runType == runType.hotsp)
            {
                this.Text = "CalleriaSoft Hot Service Patch";
            }


            // Example: (hotsp, mserversp, path P) selects the server sub-application and sets
            // AppPath to P, while (hotsp, innosp) reads InstallPath from the registry. The autosp
            // branch below follows the same rules.
            if (_runType == runType.hotsp)
            {
                if (_runTypeSubApp == runType.mserversp)
                {
                    GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
                    GlobalVariables.SubApplicationInstallationPath = ServicePackSubApplicationInstallPath;
                    AppPath = GlobalVariables.SubApplicationInstallationPath;
                }
                else if (_runTypeSubApp == runType.mverticalsp)
                {
                    GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_HQ;
                    GlobalVariables.SubApplicationInstallationPath = ServicePackSubApplicationInstallPath;
                    AppPath = GlobalVariables.SubApplicationInstallationPath;
                }
                else
                {
                    AppPath = new RegistryClass().Read("InstallPath");
                }
            }
            else if (_runType == runType.autosp)
            {
                if (_runTypeSubApp == runType.mserversp)
                {
                    GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
                    GlobalVariables.SubApplicationInstallationPath = ServicePackSubApplicationInstallPath;
                    AppPath = GlobalVariables.SubApplicationInstallationPath;
                }
                else if (_runTypeSubApp == runType.mverticalsp)
                {
                    GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_HQ;
                    GlobalVariables.SubApplicationInstallationPath = ServicePackSubApplicationInstallPath;
                    AppPath = GlobalVariables.SubApplicationInstallationPath;
                }
                else
                {
                    AppPath = new RegistryClass().Read("InstallPath");
                }
            }
            else if (_runType == _runTypeSubApp)
            {
                if (_runType == runType.mserversp && _runTypeSubApp == runType.mserversp)
                {
                    GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
                    GlobalVariables.SubApplicationInstallationPath = ServicePackSubApplicationInstallPath;
                    AppPath = GlobalVariables.SubApplicationInstallationPath;
                }
                else if (_runType == runType.mverticalsp && _runTypeSubApp == runType.mverticalsp)
                {
                    GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_HQ;
                    GlobalVariables.SubApplicationInstallationPath = ServicePackSubApplicationInstallPath;
                    AppPath = GlobalVariables.SubApplicationInstallationPath;
                }
                else
                {
                    AppPath = new RegistryClass().Read("InstallPath");
                }
            }
            else
            {
                // Any run type other than hotsp or autosp that differs from the sub-application
                // type, such as (innosp, mserversp), uses the registry install path.
                AppPath = new RegistryClass().Read("InstallPath");
            }
            _downloadSPUploadAutoPatch = downloadSPUploadAutoPatch;
        }

        /// <summary>
        /// Resets Width and Height to 467 by 433 on every resize, so the window keeps one size. The
        /// settings splitter goes 36 pixels above the bottom to leave room for Save Setting; a
        /// 300-pixel-high overlay puts it at 264.
        /// </summary>
        private void ServicePatch_Resize(object sender, EventArgs e) {
            this.Width = 467;
            this.Height = 433;

            spc_SPConfigSetting_Buttons.SplitterDistance = spc_SPConfigSetting_Buttons.Height - 36;
            spc_ScriptLog_Buttons.SplitterDistance = 273;
            spc_Buttons_SupportNumber.SplitterDistance = 36;
            // Stretches the progress bar from the left edge up to the release-note button, which
            // is docked beside it.
            progressBar1.Width = but_ReleaseNote.Left;
        }

        /// <summary>
        /// Releases the DBMaintainOpen lock that Shown takes, then ends the application.
        /// FormClosing cancels ordinary close requests, so the form is meant to be left through
        /// this handler's Application calls. apply also calls it after a completed patch.
        /// </summary>
        private void butClose_Click(object sender, EventArgs e)
        {
            SQLDB.unLockDB(lockSQLCon, GlobalVariables.ServerName, GlobalVariables.SqlInstanceName,
                GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword);
            Application.Exit();
            Application.ExitThread();
        }

        /// <summary>
        /// Blocks until the named SQL Server service reports running. Each failed check starts the
        /// service and sleeps 5 seconds. After the 21st failed attempt (count above 20), about 105
        /// seconds of waiting, the loop stops and the method throws, so the caller's handler shows
        /// the message.
        /// </summary>
        void checkSQlServiceRunning() {
            try
            {
                _PatchLog.write("Check SQL Service Status", false, false);
                bool serviceRunStatus = systemAPI.SQLServiceIsRunning("MSSQL$VSTPL");
                _PatchLog.write("Completed SQL Service Status", true, false);

                int sqlServiceStartedCheckingCount = 0;
                while (!serviceRunStatus) {
                    sqlServiceStartedCheckingCount = sqlServiceStartedCheckingCount + 1;

                    _PatchLog.write("SQL Service not running waiting for running status. Checking count is " + sqlServiceStartedCheckingCount, false, false);
                    _PatchLog.write("Started SQL Service Start Process", false, false);
                    systemAPI.WindowsService("MSSQL$VSTPL", systemAPI.serviceAction.start);
                    _PatchLog.write("Completed SQL Service Start Process", true, false);
                    System.Threading.Thread.Sleep(5000);

                    _PatchLog.write("Checking SQL Service Status", false, false);
                    serviceRunStatus = systemAPI.SQLServiceIsRunning("MSSQL$VSTPL");
                    if (!serviceRunStatus) {
                        _PatchLog.write("Checking SQL Service Status Not Running. Retry again.", true, false);
                        // The count is raised before the check, so the break happens on the 21st
                        // failed attempt.
                        if (sqlServiceStartedCheckingCount > 20) {
                            break;
                        }
                    }
                    else {
                        _PatchLog.write("SQL Service Checking Status Running.", true, false);
                    }
                }
                // Reached with a false status only after the break, so the exception means every
                // retry failed.
                if (!serviceRunStatus) {
                    throw new Exception("Exceeded the service checking count. Please SQL service start manually then retry apply the patch.");
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Returns false only when SQLDatabaseStatus.check returns rows for at least one database
        /// under DATABASE_HEALTH_CHECK/DBLIST. A disabled Status, an empty list, or any exception
        /// thrown during the checks is only logged and leaves the result true, so the patch goes
        /// on.
        /// </summary>
        bool DatabaseHealthCheck()
        {
            bool isHealthy = true;
            try
            {
                IniParser parser = new IniParser(patchConfigFileWithPath);
                _PatchLog.write("Started Database Status Process", false, false);
                bool DB_HealthCheck = false;
                string optValue = parser.GetSetting("DATABASE_HEALTH_CHECK", "Status");
                // The Status value matches "yes" in any letter case.
                if (optValue.ToLower().Equals("yes"))
                {
                    DB_HealthCheck = true;
                }
                if (DB_HealthCheck)
                {
                    optValue = parser.GetSetting("DATABASE_HEALTH_CHECK", "DBLIST");
                    if (optValue.Trim().Length > 0)
                    {
                        // Names are split on commas and passed as written, without trimming.
                        string[] dbList = optValue.Split(',');
                        for (int i = 0; i < dbList.Length; i++)
                        {
                            DataTable dt = SQLDatabaseStatus.check(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, dbList[i], "VSTDBMaintain-");
                            // Each database that returns rows rebinds the grid, so the grid shows
                            // the last failing one. The loop still checks the rest.
                            if (dt.Rows.Count > 0)
                            {
                                lbl_DatabaseStatusTitle.Text = "Database Status";
                                lbl_DatabaseStatusMessage.Text = "Unable to continue patch apply. Problem due to database status not available in online mode.";
                                _PatchLog.write(lbl_DatabaseStatusMessage.Text, true, false);
                                dgv_DatabaseStatusDetails.DataSource = dt;
                                foreach (DataGridViewColumn column in dgv_DatabaseStatusDetails.Columns)
                                {
                                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                                }
                                // Collapsing the button strip and raising the overlay puts the
                                // status grid in place of the log. but_HideDatabaseStatus_Click
                                // reverses these steps.
                                spc_ScriptLog_Buttons.Panel2Collapsed = true;
                                spc_DatabaseStatus_Title_Message.Visible = true;
                                spc_DatabaseStatus_Title_Message.BringToFront();
                                isHealthy = false;
                            }
                        }
                        _PatchLog.write("Completed Database Status Process. Database is Healthy.", true, false);
                    }
                    else
                    {
                        throw new Exception("Database Name Not Mention. Database Status Process Skiped.");
                    }
                }
                else
                {
                    throw new Exception("Database Status Process Configuration is Disabled.");
                }
            }
            catch (Exception exp)
            {
                _PatchLog.write("Error In Database Status Process. Error Message Is " + ExceptionTrace.Trace(exp), true, false);
            }
            return isHealthy;
        }

        /// <summary>
        /// Runs CheckDB with no extra argument type for each database under DATABASE_DBCC/DBLIST.
        /// Result rows set the result false and the loop goes on. An exception from CheckDB or from
        /// shaping the grid also sets it false, and the rethrow ends the loop in the outer catch,
        /// which only logs. A disabled setting or an empty list is logged and returns true.
        /// </summary>
        bool DatabaseConsistencyCheck()
        {
            bool NoConsistency = true;
            try
            {
                IniParser parser = new IniParser(patchConfigFileWithPath);
                _PatchLog.write("Started Database Consistency Process", false, false);
                bool DB_DBCC = false;
                string optValue = parser.GetSetting("DATABASE_DBCC", "Status");
                // The Status value matches "yes" in any letter case, as in the health check.
                if (optValue.ToLower().Equals("yes"))
                {
                    DB_DBCC = true;
                }
                if (DB_DBCC)
                {
                    optValue = parser.GetSetting("DATABASE_DBCC", "DBLIST");
                    if (optValue.Trim().Length > 0)
                    {
                        string[] dbList = optValue.Split(',');
                        Calleria.Tools.Common.SQLDBCCArgument.Type argtype = Calleria.Tools.Common.SQLDBCCArgument.Type.NONE;
                        for (int i = 0; i < dbList.Length; i++)
                        {
                            try
                            {
                                DataTable dt = Calleria.Tools.Common.SQLDBCC.CheckDB(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName
                                    , GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, dbList[i], argtype, false, "");
                                if (dt.Rows.Count > 0)
                                {
                                    try
                                    {
                                        NoConsistency = false;
                                        lbl_DatabaseStatusTitle.Text = "Database Consistency";
                                        lbl_DatabaseStatusMessage.Text = "Unable to continue patch apply. Problem due to database consistency error found.";
                                        _PatchLog.write(lbl_DatabaseStatusMessage.Text, true, false);
                                        dgv_DatabaseStatusDetails.DataSource = dt;
                                        // 80-pixel rows with wrapping give room for the long
                                        // messages CheckDB returns.
                                        dgv_DatabaseStatusDetails.RowTemplate.Height = 80;
                                        foreach (DataGridViewColumn column in dgv_DatabaseStatusDetails.Columns)
                                        {
                                            column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                                            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                                        }
                                        // These two column names must exist in CheckDB's table. If
                                        // one is missing the lookup throws, and the method then
                                        // returns false.
                                        dgv_DatabaseStatusDetails.Columns["Table Id"].Visible = false;
                                        dgv_DatabaseStatusDetails.Columns["Error Number"].Visible = false;
                                        dgv_DatabaseStatusDetails.Refresh();
                                        spc_ScriptLog_Buttons.Panel2Collapsed = true;
                                        spc_DatabaseStatus_Title_Message.Visible = true;
                                        spc_DatabaseStatus_Title_Message.BringToFront();
                                    }
                                    catch (Exception exp)
                                    {
                                        // Both nested catches mark the result false before
                                        // rethrowing, so the outer catch, which only logs, still
                                        // returns false.
                                        NoConsistency = false;
                                        throw exp;
                                    }
                                }
                            }
                            catch (Exception exp)
                            {
                                // Marks the result false before rethrowing, for the same reason as
                                // the inner catch.
                                NoConsistency = false;
                                throw exp;
                            }
                        }
                        _PatchLog.write("Completed Database Consistency Process. No Consistency", true, false);
                    }
                    else
                    {
                        throw new Exception("Database Name Not Mention. Database Consistency Process Skiped.");
                    }
                }
                else
                {
                    throw new Exception("Database Consistency Process Configuration is Disabled.");
                }
            }
            catch (Exception exp)
            {
                _PatchLog.write("Error In Database Consistency Process. " + ExceptionTrace.Trace(exp), true, false);
            }
            return NoConsistency;
        }

        /// <summary>
        /// On a server, reads weborder_server_setting; the last row's woss_active and woss_local
        /// win, and no rows leave both false. A web-order server that is active but not local needs
        /// a Yes to go on, with No as the default. The handler then runs a full patch, not a file
        /// replace.
        /// </summary>
        private void but_Apply_Click(object sender, EventArgs e)
        {
            if (GlobalVariables.IsServer)
            {
                bool isWebOrderServer = false;
                bool isWebOrderLocalServer = false;
                _PatchLog.write("Confirmation checking for Web order is active?", false, false);
                DataTable dt = Calleria.Tools.Common.SQLDT.dataTable("select woss_active, woss_local from weborder_server_setting", ServerPatch.getDatabaseConnection(false, "VSTSP"), 500);
                foreach (DataRow dr in dt.Rows)
                {
                    // Convert.ToBoolean accepts the "True"/"False" text that a bit column gives.
                    // Any other text throws out of this handler.
                    isWebOrderServer = Convert.ToBoolean(dr["woss_active"].ToString());
                    isWebOrderLocalServer = Convert.ToBoolean(dr["woss_local"].ToString());
                }
                _PatchLog.write("Completed confirmation checking for Web order is active?", true, false);
                if(isWebOrderServer && !isWebOrderLocalServer)
                {
                    // The TopMost owner keeps the prompt above this window, which is itself
                    // TopMost.
                    if (MessageBox.Show(new Form { TopMost = true }, 
                            "You have a web order used. Please inform the Calleria support centre. Are they ready to proceed to a web order service pack?",
                            "Confirm the patch is applied.",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }
                
            }
            apply(false);
            
        }

        /// <summary>
        /// Only servers need room: free space must exceed twice the database size, both in
        /// kilobytes, and clients always pass. For example, DBSize 10,485,760 KB (10 GB) needs more
        /// than 20,971,520 KB free, and the message then reports 20480 MB. A silentsp run returns
        /// false without the dialog.
        /// </summary>
        bool checkDiskFreeSpace(long DBSize, long FreeSpace)
        {
            _PatchLog.write("Started Drive Space Availability", false, false);
            bool IsDiskSpaceGreater = (GlobalVariables.IsServer ? (FreeSpace > (DBSize * 2) ? true : false) : true);
            if (!IsDiskSpaceGreater && _runType != runType.silentsp)
            {
                MessageBox.Show("Required Disc Space(" + (DBSize * 2)/1024 + " MB) not available", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            _PatchLog.write("Completed Drive Space Availability", true, false);
            return IsDiskSpaceGreater;
        }

        /// <summary>
        /// Kills every running process named by a value in the TASKKILL section of PATCHCONFIG.INI,
        /// all instances of each. ".EXE" and ".exe" are stripped because GetProcessesByName takes
        /// the bare name, so "App.exe" becomes "App". Other casings such as ".Exe" are kept. It
        /// needs parser, which Shown sets.
        /// </summary>
        void fourceKillProcess() {
            _PatchLog.write("Started Kill Process For Running Application", false, false);

            string processProp = string.Empty;
            string[] parserKeysEnum = parser.EnumSection("TASKKILL");
            for (int i = 0; i < parserKeysEnum.Length; i++)
            {
                processProp = parser.GetSetting("TASKKILL", parserKeysEnum[i]);
                processProp = processProp.Replace(".EXE", "");
                processProp = processProp.Replace(".exe", "");
                bool processRunning = systemAPI.IsProcessOpen(processProp);
                if (processRunning)
                {
                    System.Diagnostics.Process[] processesToKill;
                    processesToKill = System.Diagnostics.Process.GetProcessesByName(processProp);
                    foreach (var processRun in processesToKill)
                    {
                        // An exception from Kill propagates into apply's catch and stops the
                        // patch.
                        processRun.Kill();
                    }
                }
            }
            _PatchLog.write("Completed Kill Process For Running Application", true, false);
        }

        /// <summary>
        /// Runs the pre-checks and then the patch. replaceFile is true only when Shown detects
        /// files older than the database; filereplace is also set by a Yes at the already-applied
        /// prompt. filereplace skips the archive, client, licence, disk and database checks and the
        /// CRM post. Every failure lands in the final catch; an exception with an empty message
        /// aborts without a dialog.
        /// </summary>
        void apply(bool replaceFile)
        {
            bool filereplace = false;
            try
            {
                // Refreshes the disk figures so checkDiskFreeSpace compares current free space.
                CalculateSize();
                if (GlobalVariables.IsServer)
                {
                    // Hides any database-status overlay left over from an earlier attempt before
                    // the checks run again.
                    txt_ScriptLog.Cursor = Cursors.WaitCursor;
                    spc_DatabaseStatus_Title_Message.Visible = false;
                    spc_DatabaseStatus_Title_Message.SendToBack();
                }
                string isWebHost = "0";
                // isWebHost stays "0" on clients and for file replaces, so those runs are treated
                // as not web-hosted.
                if (GlobalVariables.IsServer && !replaceFile)
                {
                    isWebHost = SetupConfigIni.read(GlobalVariables.installpath, "WebHostServer", "InstallSettings");
                }
                // A server already at the patch version can only continue as a file replace.
                if (GlobalVariables.IsServer && CurrentVersion.Equals(PatchVersion)) {
                    if (replaceFile)
                    {
                        _PatchLog.write("File Replace Process", true, false);
                        filereplace = true;
                    }
                    else
                    {
                        _PatchLog.write("Service Pack Already Applied", true, false);
                        // Only the installer-style run types ask. The other types stop silently
                        // through the empty-message exception below.
                        if (_runType == runType.innosp || _runType == runType.mserversp || _runType == runType.mverticalsp)
                        {
                            DialogResult dResult = MessageBox.Show("Service Pack Already Applied." + Environment.NewLine + "Do you wish replace files", "Calleria Soft", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            if (dResult == DialogResult.Yes)
                            {
                                filereplace = true;
                            }
                            else
                            {
                                throw new Exception("Service pack already applied. File replace process canceled.");
                            }
                        }
                        else
                        {
                            // The empty message makes the final catch skip the log entry and the
                            // dialog.
                            throw new Exception("");
                        }
                    }
                }
                // The checks below run only for a full patch.
                if(!filereplace){

                    if (GlobalVariables.IsServer)
                    {
                        if (_runType != runType.hqsp)
                        {
                            // Check Archive Database Available
                            DataTable archdtb = SQLDT.dataTable("select fyd_archive_database from FinancialYear_details where isnull(fyd_archive_database,'')<>'' group by fyd_archive_database", Calleria.Tools.Common.SQLConnection.getServerConnection(5000, "VSTSP"), 5000);
                            // Every archive database named in the financial year rows must be
                            // attached under a name like Calleria_Arch_%. One missing archive
                            // stops the patch.
                            if(archdtb.Rows.Count>0){
                                DataTable dttdb = SQLDT.dataTable("select name from sys.databases where name like 'Calleria_Arch_%'", Calleria.Tools.Common.SQLConnection.getServerConnection(5000, "VSTSP"), 5000);
                                foreach(DataRow dr in archdtb.Rows){
                                    string archivedbname = dr["fyd_archive_database"].ToString();
                                    // Apostrophes are doubled because DataTable.Select parses the
                                    // filter as an expression with quoted string literals.
                                    DataRow[] dtrow = dttdb.Select("name ='" + archivedbname.Replace("'", "''") + "'");
                                    if(dtrow.Length.Equals(0)){
                                            throw new Exception("Archive database " + archivedbname + " not attached. Unable to continue service pack.");
                                    }
                                }
                            }
                        }
                    }

                    if (GlobalVariables.IsServer)
                    {
                        // Web-hosted and hqsp runs skip the SQL service check at this point.
                        if (!isWebHost.Equals("1") && _runType != runType.hqsp)
                        {
                            checkSQlServiceRunning();
                        }
                        // Other systems still using the database are listed in a dialog, and the
                        // patch stops silently. silentsp runs skip this check.
                        if(_runType != runType.silentsp)
                        {
                            DataTable dt = SQLDB.accessedInClientSystem(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName,
                                GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, GlobalVariables.SqlDatabaseName, "VSTDBMaintain-");
                            if (dt.Rows.Count > 0)
                            {
                                DBAccessClientList dbACList = new DBAccessClientList(dt, "Calleria is running in client System. Please find above the system list. Need to close the Calleria Software. Retry the service pack apply.");
                                dbACList.ShowDialog();
                                throw new Exception("");
                            }
                        }
                        // For offline-registered licences, only the first returned row is read. If
                        // its rm_data parses without Error, it replaces oar_Patch; any failure is
                        // swallowed and the old response is kept.
                        if (oar_Patch.OfflineRegistered)
                        {
                            try
                            {
                                DataTable dt = offlineCRMRegister.RegisterForOfflineToCRM(oar_Patch);
                                if (dt != null)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        string crmdata = dr["rm_data"].ToString();
                                        if (crmdata == null) { crmdata = ""; }
                                        if (crmdata.Length > 0)
                                        {
                                            objActivationResponce oarc = CRMDataContract.json_To_objActivationResponce(crmdata);
                                            if (!oarc.Error)
                                            {
                                                oar_Patch = oarc;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    else if (!GlobalVariables.IsServer && ServerPatch.ServicePackRunningInServer(SqlWorkstationID_ServicePack))
                    {
                        // A client stops while ServicePackRunningInServer reports a run on the
                        // server.
                        throw new Exception("Service Pack Running in Server.");
                    }
                }


                // hqsp runs skip the licence, disk and database checks in this block.
                if (_runType != runType.hqsp)
                {
                    Color updateColor = Color.PaleGoldenrod;
                    // The licence check covers only full patches on servers whose licence is not
                    // offline-registered.
                    if (!filereplace && GlobalVariables.IsServer && !oar_Patch.OfflineRegistered)
                    {
                        _PatchLog.write("ASA Checking Process", false, false);
                        Calleria.Activation.LicenseVerification.ASAInformation asaVaidation = Calleria.Activation.LicenseVerification.ASALicenseValidate(true, false);
                        // A locked application, or an expired licence without temporary approval,
                        // stops the patch. An expired licence with temporary approval shows a
                        // reminder window and continues.
                        if (asaVaidation.ApplicationLocked)
                        {
                            throw new Exception("ASA Checking Completed." + Environment.NewLine + asaVaidation.DispalyMessage);
                        }
                        if (asaVaidation.Expiry && !asaVaidation.TemprollyApproval)
                        {
                            throw new Exception("ASA Checking Completed. Service pack not apply due to " + Environment.NewLine + asaVaidation.DispalyMessage);
                        }
                        else if (asaVaidation.Expiry && asaVaidation.TemprollyApproval)
                        {
                            _PatchLog.write("ASA Checking Completed. " + Environment.NewLine + asaVaidation.WarningMessage, false, false);
                            ASAMessageWindow messageReminder = new ASAMessageWindow(asaVaidation.DispalyMessage, updateColor);
                            (messageReminder as Form).ShowDialog();
                        }
                        else
                        {
                            _PatchLog.write("ASA Checking Completed", false, false);
                        }
                    }

                    // Runs in this order: disk space, killing processes, health, consistency, SQL
                    // login settings, then the SQL service again. A failed check aborts silently,
                    // because its own message box or overlay has already informed the user.
                    if (!filereplace && GlobalVariables.IsServer && !isWebHost.Equals("1"))
                    {
                        if (!checkDiskFreeSpace(DBSize, FreeSpace))
                        {
                            throw new Exception("");
                        }
                        fourceKillProcess();
                        // Lets the user dismiss the status overlay that the checks may raise.
                        but_HideDatabaseStatus.Enabled = true;
                        if (!DatabaseHealthCheck())
                        {
                            throw new Exception("");
                        }
                        if (!DatabaseConsistencyCheck())
                        {
                            throw new Exception("");
                        }
                        try
                        {
                            // The user creation and authentication changes are best effort; their
                            // failures are only logged.
                            SQLDB.createUser(LicenceSQL.Server, LicenceSQL.Instance, LicenceSQL.Port, LicenceSQL.UserID, LicenceSQL.Password, "vstcustomer", "vstcust", "calleria", "calleria");
                        }
                        catch (Exception exp)
                        {
                            _PatchLog.write(exp.Message, false, false);
                        }
                        try
                        {
                            SQLDB.blockWindowsAuthendication(LicenceSQL.Server, LicenceSQL.Instance, LicenceSQL.UserID, LicenceSQL.Password);
                        }
                        catch (Exception exp)
                        {
                            _PatchLog.write(exp.Message, false, false);
                        }
                        SQLDB.removeSQLRememberedLoginPassword();
                        checkSQlServiceRunning();
                    }
                }
                // Buttons stay disabled during the run. They are restored below unless the patch
                // completes and the application exits.
                but_Apply.Enabled = false;
                but_ReleaseNote.Enabled = false;
                butClose.Enabled = false;
                but_Setting.Enabled = false;
                bool isError = false;
                bool patchCompleted = false;
                // patchProcess.start does the actual patching, writing to the log box and the
                // progress bar. A true result with isError false counts as completed and writes
                // the status file.
                if (patchProcess.start(_PatchLog, AppPath, servicePackPath, CurrentVersion,
                    PatchVersion, _runType, txt_ScriptLog, patchConfigFileWithPath,
                    progressBar1, false, _downloadSPUploadAutoPatch, out isError, filereplace
                    , ref dtFileCopy
                    , SqlWorkstationID_ServicePack, PrefixBackupName,oar_Patch	
                    ))
                {
                    if (!isError)
                    {
                        patchCompleted = true;
                        ServicePackStatusFile.createServiceStatusFile(AppPath);
                    }
                }
                else
                {
                    // On a false result, a second call is made with that argument set to true. Its
                    // return value is not used and patchCompleted stays false, so the window stays
                    // open.
                    isError = false;
                    patchCompleted = false;
                    patchProcess.start(_PatchLog, AppPath, servicePackPath, CurrentVersion,
                        PatchVersion, _runType, txt_ScriptLog, patchConfigFileWithPath,
                        progressBar1, true, _downloadSPUploadAutoPatch, out isError, filereplace
                        , ref dtFileCopy
                        , SqlWorkstationID_ServicePack,PrefixBackupName, oar_Patch);
                }

                
                // Full patches without errors post the versions and outcome to CRM unless the
                // customer id is "0". A downloadsp run posts only when the upload flag is set.
                if (!isError && !filereplace)
                {
                    if(CustomerId.Equals("0"))
                    {
                        _PatchLog.write("Customer Id zero skipped for Post to CRM.", true, false);
                    }
                    if (!CustomerId.Equals("0"))
                    {
                        if (_runType == runType.downloadsp && _downloadSPUploadAutoPatch)
                        {
                            postToCRMServerTable.recordInsert(AppPath, CurrentVersion, PatchVersion, CustomerId, patchCompleted);
                        }
                        else if (_runType != runType.downloadsp)
                        {
                            postToCRMServerTable.recordInsert(AppPath, CurrentVersion, PatchVersion, CustomerId, patchCompleted);
                        }
                    }
                }
                // After completion: unlock, restart the product, then exit through the close
                // handler. File replaces always restart; downloadsp restarts only with the upload
                // flag.
                if (patchCompleted)
                {
                    SQLDB.unLockDB(lockSQLCon, GlobalVariables.ServerName, GlobalVariables.SqlInstanceName,
                        GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword);
                    if(filereplace){
                        runProductExe();
                    }
                    else if (_runType == runType.downloadsp && _downloadSPUploadAutoPatch)
                    {
                        runProductExe();
                    }
                    else if (_runType != runType.downloadsp)
                    {
                        runProductExe();
                    }
                    butClose_Click(butClose, new EventArgs());
                }
                else
                {
                    but_ReleaseNote.Enabled = true;
                    butClose.Enabled = true;
                    but_Setting.Enabled = true;
                    // Apply is offered again only when the patch reported an error.
                    but_Apply.Enabled = isError;
                }
            }
            catch (Exception exp)
            {
                // Deletes the status file that only a completed run writes. Shown also clears it
                // at start.
                ServicePackStatusFile.DeleteServiceStatusFile(AppPath);
                txt_ScriptLog.Cursor = Cursors.Default;
                // Exceptions with empty messages skip logging and the dialog; this is how the
                // checks above abort without a second message.
                if(exp.Message.Trim().Length>0 && exp.Message.Trim().Length > 0){
                    _PatchLog.write(ExceptionTrace.Trace(exp), true, false);
                    if (_runType != runType.silentsp) {
                        MessageBox.Show(exp.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    // Once the patch version is known, the log is renamed with it, so 3010 gives
                    // ServicePackLog3010.
                    if(PatchVersion > 0)
                    {
                        _PatchLog.reNameServicePackLog("ServicePackLog" + PatchVersion.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Starts the product executable from AppPath\Bin. The runas verb asks for elevation on
        /// every system that osInfo does not report as XP. For the mserversp and mverticalsp run
        /// types it also starts the executable and the shortcut program of the primary
        /// installation. A Process.Start failure propagates to apply's catch.
        /// </summary>
        void runProductExe()
        {
            ProcessStartInfo processInfoCalleriaSoft = new ProcessStartInfo();
            processInfoCalleriaSoft.UseShellExecute = true;
            processInfoCalleriaSoft.WorkingDirectory = AppPath + "\\Bin";
            processInfoCalleriaSoft.FileName = AppPath + "\\Bin\\CalleriaSoft.exe";
            if (!osInfo.isXPSystem())
            {
                processInfoCalleriaSoft.Verb = "runas";
            }
            processInfoCalleriaSoft.Arguments = "";
            processInfoCalleriaSoft.ErrorDialog = false;
            processInfoCalleriaSoft.CreateNoWindow = false;
            processInfoCalleriaSoft.WindowStyle = ProcessWindowStyle.Hidden;
            Process.Start(processInfoCalleriaSoft);

            // The check uses _runType only, so a sub-application selected through autosp or hotsp
            // does not restart the primary installation.
            if (_runType == runType.mserversp || _runType == runType.mverticalsp)
            {
                processInfoCalleriaSoft = new ProcessStartInfo();
                processInfoCalleriaSoft.UseShellExecute = true;
                processInfoCalleriaSoft.WorkingDirectory = GlobalVariables.PrimaryInstallationPath + "\\Bin";
                processInfoCalleriaSoft.FileName = GlobalVariables.PrimaryInstallationPath + "\\Bin\\CalleriaSoft.exe";
                if (!osInfo.isXPSystem())
                {
                    processInfoCalleriaSoft.Verb = "runas";
                }
                processInfoCalleriaSoft.Arguments = "";
                processInfoCalleriaSoft.ErrorDialog = false;
                processInfoCalleriaSoft.CreateNoWindow = false;
                processInfoCalleriaSoft.WindowStyle = ProcessWindowStyle.Hidden;
                Process.Start(processInfoCalleriaSoft);

                processInfoCalleriaSoft = new ProcessStartInfo();
                processInfoCalleriaSoft.UseShellExecute = true;
                processInfoCalleriaSoft.WorkingDirectory = GlobalVariables.PrimaryInstallationPath + "\\Bin";
                processInfoCalleriaSoft.FileName = GlobalVariables.PrimaryInstallationPath + "\\Bin\\Calleria.Shortcut.exe";
                // Mono runs the program by the path as given: through '\' its folder, with the dlls beside it, is not found
                if (Path.DirectorySeparatorChar == '/') { processInfoCalleriaSoft.FileName = processInfoCalleriaSoft.FileName.Replace('\\', '/'); }
                if (!osInfo.isXPSystem())
                {
                    processInfoCalleriaSoft.Verb = "runas";
                }
                processInfoCalleriaSoft.Arguments = "";
                processInfoCalleriaSoft.ErrorDialog = false;
                processInfoCalleriaSoft.CreateNoWindow = false;
                processInfoCalleriaSoft.WindowStyle = ProcessWindowStyle.Hidden;
                Process.Start(processInfoCalleriaSoft);
            }
        }

        /// <summary>
        /// Moves the window to the top-left corner and does all preparation. The inner catch
        /// handles check failures: it disables Apply, logs, shows the message unless silentsp, and
        /// renames the log. The outer catch, reached when creating the log, reading the INI or the
        /// inner catch itself fails, only shows the setup-incomplete message.
        /// </summary>
        private void ServicePatch_Shown(object sender, EventArgs e) {
            this.Left = 0;
            this.Top = 0;
            try
            {
                _PatchLog = new PatchLog(AppPath + @"\ServicePackLog", txt_ScriptLog);
                // Clears the status file left by an earlier completed run.
                ServicePackStatusFile.DeleteServiceStatusFile(AppPath);
                GlobalVariables.ReadINI();

                try
                {
                    // Both Config.ini and SetupConfig.ini must exist in installpath before
                    // anything else is read.
                    if(!File.Exists(GlobalVariables.installpath + @"\" + "Config.ini"))
                    {
                        throw new Exception("Config file Missing in " + GlobalVariables.installpath 
                            + Environment.NewLine + "Unable to continue service patch process. Please contact support team.");
                    }
                    if (!File.Exists(GlobalVariables.installpath + @"\" + "SetupConfig.ini"))
                    {
                        throw new Exception("Setup Config file Missing in " + GlobalVariables.installpath
                            + Environment.NewLine + "Unable to continue service patch process. Please contact support team.");
                    }
                    string crmurl = SetupConfigIni.read(GlobalVariables.installpath, "CrmUrl", "InstallSettings");
                    // When CrmUrl equals one specific host, compared in any letter case,
                    // SetupConfig.ini gets a different host name in its place.
                    if (crmurl.ToLower().Equals("calleriasoft.in"))
                    {
                        SetupConfigIni.write(GlobalVariables.installpath, "CrmUrl", "crmlicense.calleriasoft.in", "InstallSettings");
                    }
                    txt_ScriptLog.Clear();
                    // With AppPath C:\App and autosp, for example, the config path becomes
                    // C:\App\autopatch\PATCHCONFIG.INI.
                    servicePackPath = Path.Combine(AppPath, "ServicePack");
                    if (_runType == runType.autosp)
                    {
                        servicePackPath = Path.Combine(AppPath, "autopatch");
                    }
                    if (_runType == runType.hotsp)
                    {
                        servicePackPath = Path.Combine(AppPath, "hotpatch");
                    }
                    patchConfigFileWithPath = servicePackPath + @"\PATCHCONFIG.INI";
                    FileInfo fInfo = new FileInfo(patchConfigFileWithPath);
                    if (!File.Exists(patchConfigFileWithPath))
                    {
                        throw new Exception("Patch Config file Missing in " + fInfo.Directory 
                            + Environment.NewLine + "Unable to continue service patch process. Please contact support team.");
                    }
                    string isWebHost = SetupConfigIni.read(AppPath, "WebHostServer", "InstallSettings");
                    // Web-hosted installs disable the settings button and skip the SQL service,
                    // multi-user and lock checks.
                    if (isWebHost.Equals("1"))
                    {
                        but_Setting.Enabled = false;
                    }
                    else
                    {
                        if (GlobalVariables.IsServer)
                        {
                            checkSQlServiceRunning();
                            try
                            {
                                SQLUserAccess.setMultiUser(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword);
                            }
                            catch (Exception exp)
                            {
                                throw new Exception("Error in set database User Access. Error Message :: " + ExceptionTrace.Trace(exp));
                            }
                        }
                        // A non-empty lock status means maintenance already holds the
                        // DBMaintainOpen lock, so the patch must not start.
                        string lockStatus = Calleria.Tools.Common.SQLDB.checkDBLock(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, "DBMaintainOpen");
                        if (!lockStatus.Equals(""))
                        {
                            throw new Exception("Database Maintenance Going on." + fInfo.Directory);
                        }
                    }

                    // Any value other than empty or "Started" is stored encrypted and is decrypted
                    // before the comparison.
                    string sInstallProcess = new RegistryClass().Read("InstallProcess");
                    if (!string.IsNullOrEmpty(sInstallProcess) && !sInstallProcess.Equals("Started"))
                    {
                        sInstallProcess = GarreDor.Utilities.CryptoGraphy.DecryptText(sInstallProcess);
                    }
                    if (!string.IsNullOrEmpty(sInstallProcess) && (sInstallProcess.Equals("Completed") || sInstallProcess.Equals("Activated")))
                    {
                        AppInstalled = true;
                        GlobalVariables.ReadINI();
                        dbUtil = new DatabaseUtil();
                        string fromversion = Calleria.Tools.Common.SQLCMD.executeScalar("select rm_version from registration_master", Calleria.Tools.Common.SQLConnection.getServerConnection(500, "")
                            , 500).ToString();
                        if(fromversion == null)
                        {
                            fromversion="0";
                        }

                        // The text version becomes the decimal CurrentVersion used by every later
                        // gate.
                        CurrentVersion = Converted.convertStringToDecimal(fromversion.ToString());
                        but_FromVersion.Text = "DB Ver: " + CurrentVersion;
                        dbUtil = new DatabaseUtil();
                        // The customer id is read only when the version exceeds 3001; a version of
                        // exactly 3001 keeps "0".
                        if ((double)CurrentVersion > 3001)
                        {
                            object customerid_fromDataObject = Calleria.Tools.Common.SQLCMD.executeScalar("select rm_customerid from registration_master", Calleria.Tools.Common.SQLConnection.getServerConnection(500, "")
                                                                                                    , 500).ToString();
                            if(customerid_fromDataObject == null)
                            {
                                customerid_fromDataObject = "0";
                            }
                            if (customerid_fromDataObject.ToString().Equals(""))
                            {
                                customerid_fromDataObject = "0";
                            }
                            CustomerId = customerid_fromDataObject.ToString();
                        }
                        but_CustomerCode.Text = "ID: " + CustomerId;
                        rtb_CustomerDetail.Clear();
                        // A non-empty upgradeErrorMessage marks a cancelled or incomplete
                        // surrender and is rethrown with its plain message. Other errors are
                        // wrapped with the trace.
                        string upgradeErrorMessage = "";
                        try
                        {
                            _PatchLog.write("Registration checking process", true, false);
                            dbUtil = new DatabaseUtil();
                            object iregistrationdataObj = Calleria.Tools.Common.SQLCMD.executeScalar("select rm_data from registration_master", Calleria.Tools.Common.SQLConnection.getServerConnection(500, "")
                                                                                                        , 500).ToString();
                            if(iregistrationdataObj == null)
                            {
                                iregistrationdataObj = "";
                            }
                            string iregistrationdata = iregistrationdataObj.ToString();
                            if (iregistrationdata.ToString().Length > 0)
                            {
                                // rm_data is decrypted and parsed as JSON into the licence
                                // response that fills the customer panel.
                                string jsonData = CryptoEngineForLicense.Decrypt(iregistrationdata.ToString());
                                oar_Patch = Calleria.Activation.CRMDataContract.json_To_objActivationResponce(jsonData);
                                string SecureId = oar_Patch.SecureId;
                                rtb_CustomerDetail.AppendText("Company: " + oar_Patch.CompanyName);
                                rtb_CustomerDetail.AppendText(Environment.NewLine);
                                rtb_CustomerDetail.AppendText("Name   : " + oar_Patch.OwnerName);
                                rtb_CustomerDetail.AppendText(Environment.NewLine);
                                rtb_CustomerDetail.AppendText("Mobile : " + oar_Patch.Mobile);
                                if (GlobalVariables.IsServer)
                                {
                                    if (!isWebHost.Equals("1"))
                                    {
                                        try
                                        {
                                            // Failures of the CRM licence refresh are logged and
                                            // ignored.
                                            LicenseVerification.updateCRMLinceseData(ServerPatch.getDatabaseConnection(false, "VSTSP"));
                                        }
                                        catch(Exception exp) {
                                            _PatchLog.write("Unable to get license data from CRM " + exp.Message, true, false);
                                        }
                                    }
                                    try
                                    {
                                        // On a mismatch, CRM category 1 asks before surrendering,
                                        // with No as the default, and No aborts. Other categories
                                        // go straight to the surrender window. A surrender that
                                        // does not complete aborts Shown.
                                        LicenseVerification.CheckSystemID(SecureId, oar_Patch.StandbyServerDetails);
                                    }
                                    catch (Exception exp)
                                    {
                                        try
                                        {
                                            if (oar_Patch.CRMCategoryID.Equals(1))
                                            {
                                                DialogResult messResult = MessageBox.Show("System ID mismatch. Do you wish surrender license. If you yes? OTP send to registered mobile number."
                                                    , "Calleria Soft", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                                                if (messResult == DialogResult.Yes)
                                                {
                                                    _PatchLog.write("Surrender request process started", true, false);
                                                    SurrenderRequestWindow surrenderWindows = new SurrenderRequestWindow(true, oar_Patch.CustomerId.ToString(), false, oar_Patch.CRMCategoryID, 0);
                                                    surrenderWindows.ShowDialog();
                                                    if (!surrenderWindows.activationStatus)
                                                    {
                                                        upgradeErrorMessage = "Surrender process not completed.";
                                                        throw new Exception(upgradeErrorMessage);
                                                    }
                                                    _PatchLog.write("Surrender request process completed", true, false);
                                                }
                                                else
                                                {
                                                    upgradeErrorMessage = "Surrender process canceled.";
                                                    throw new Exception(upgradeErrorMessage);
                                                }
                                            }
                                            else
                                            {
                                                _PatchLog.write("Surrender request process started", true, false);
                                                SurrenderRequestWindow surrenderWindows = new SurrenderRequestWindow(true, oar_Patch.CustomerId.ToString(), false, oar_Patch.CRMCategoryID, 0);
                                                surrenderWindows.ShowDialog();
                                                if (!surrenderWindows.activationStatus)
                                                {
                                                    upgradeErrorMessage = "Surrender process not completed.";
                                                    throw new Exception(upgradeErrorMessage);
                                                }
                                                _PatchLog.write("Surrender request process completed", true, false);
                                            }
                                        }
                                        catch (Exception exp_message)
                                        {
                                            throw exp_message;
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // Registration without data aborts the run as a wrapped
                                // registration error.
                                throw new Exception("License information not available. " );
                            }
                        }
                        catch (Exception sysIdException)
                        {
                            if(upgradeErrorMessage.Length>0)
                            {
                                throw new Exception(sysIdException.Message);
                            }
                            throw new Exception("Registration checking process error " + Environment.NewLine + ExceptionTrace.Trace(sysIdException));
                        }

                        // size counts 8 KB pages, so size*8 gives kilobytes. The database name is
                        // quoted with its apostrophes doubled.
                        string Size = Calleria.Tools.Common.SQLCMD.executeScalar("SELECT  sum(size*8) Size FROM sys.master_files WHERE DB_NAME(database_id) = '" + GlobalVariables.SqlDatabaseName.Replace("'", "''") + "'", Calleria.Tools.Common.SQLConnection.getServerConnection(500, "")
                                                                                    , 500).ToString();
                        if(Size == null)
                        {
                            Size="0";
                        }

                        DBSize = Converted.convertStringToLong(Size.ToString());
                    }
                    // The reader stays in the field because fourceKillProcess uses it later.
                    parser = new IniParser(patchConfigFileWithPath);
                    string patchVersion = parser.GetSetting("AppSettings", "Version");
                    PatchVersion = Converted.convertStringToDecimal(patchVersion);
                    but_ToVersion.Text = "Patch Ver: " + PatchVersion;
                    patchVersion = parser.GetSetting("AppSettings", "MinimumVersion");
                    MinimumVersion = Converted.convertStringToDecimal(patchVersion);
                    but_System.Text = "Is Server";
                    // Client HQ detection. With HQCompanyId 5, cmp_Type "HQ" and the database
                    // behind the patch, the user is asked; a Yes followed by an accepted captcha
                    // switches the run to hqsp.
                    if (!GlobalVariables.IsServer)
                    {
                        objActivationResponce oar = Calleria.Activation.RegistrationLicenseData.getData(Calleria.Tools.Common.SQLConnection.getServerConnection(500, ""));
                        if (oar.HQCompanyId > 0)
                        {
                            object objhqsystem = Calleria.Tools.Common.SQLCMD.executeScalar("select cmp_Type from company_master where cmp_id=" + oar.HQCompanyId
                                                                            , Calleria.Tools.Common.SQLConnection.getServerConnection(500, "")
                                                                            , 500);
                            if(objhqsystem == null)
                            {
                                objhqsystem = "";
                            }
                            if (objhqsystem.ToString().ToUpper().Equals("HQ")
                                && CurrentVersion < PatchVersion
                                )
                            {
                                DialogResult hqClientWithScriptUpdate = MessageBox.Show("This is HQ client system. Do you wish update the script?", "Calleria Soft", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                                if (hqClientWithScriptUpdate == DialogResult.Yes)
                                {
                                    HQServicePackCaptcha _HQServicePackCaptcha = new HQServicePackCaptcha();
                                    _HQServicePackCaptcha.ShowDialog();
                                    if (_HQServicePackCaptcha.ApplyTheScript)
                                    {
                                        // From here on, hqsp makes the version gates apply as on a
                                        // server, and apply skips its server-only checks.
                                        _runType = runType.hqsp;
                                        but_System.Text = "Is HQ Client (SQL Script)";
                                    }
                                    else
                                    {
                                        throw new Exception("HQ SQL Script Process Cancel.");
                                    }
                                }
                            }
                            else
                            {
                                but_System.Text = "Is HQ Client";
                            }
                        }
                        else
                        {
                            but_System.Text = "Is Client";
                        }
                    }
                    CalculateSize();
                    _PatchLog.write("Sub Application Name " + GlobalVariables.SubApplicationName + ", Install path " + AppPath, true, false);
                    if (AppInstalled)
                    {
                        // Folder permissions are set best effort, and their failures are ignored.
                        try
                        {
                            Calleria.IISConfig_FolderShare.folderShare.createFolderGroupSecurity(Calleria.IISConfig_FolderShare.folderShare.shareAccountGroup.AUTHENTICATED_USERS, AppPath);
                        }
                        catch (Exception exp)
                        { }
                        try
                        {
                            Calleria.IISConfig_FolderShare.folderShare.createFolderGroupSecurity(Calleria.IISConfig_FolderShare.folderShare.shareAccountGroup.NETWORK_SERVICE, AppPath);
                        }
                        catch (Exception exp)
                        { }
                        _PatchLog.write("Welcome to CalleriaSoft Service Pack " + PatchVersion, true, false);
                        // A client not in hqsp mode and behind the patch must be patched on the
                        // server first.
                        if (!GlobalVariables.IsServer && _runType != runType.hqsp && CurrentVersion < PatchVersion)
                        {
                            throw new Exception("Please apply the service pack in server.");
                        }
                        if (GlobalVariables.IsServer || _runType == runType.hqsp)
                        {
                            if (PatchVersion < CurrentVersion)
                            {
                                throw new Exception("Service Patch Already Applied for Higher Version.");
                            }
                        }
                        // Example: Current 3005, Patch 3010, Minimum 3008 on a server fails with
                        // "Please Apply The Minimum Version 3008".
                        if (MinimumVersion > 0)
                        {
                            if (GlobalVariables.IsServer || _runType == runType.hqsp)
                            {
                                if (CurrentVersion < MinimumVersion)
                                {
                                    throw new Exception("Please Apply The Minimum Version " + MinimumVersion + " Then Try Again");
                                }
                            }
                        }
                        // The database lock is taken in every case except a client in hqsp mode.
                        if (GlobalVariables.IsServer || _runType != runType.hqsp)
                        {
                            SQLDB.LockDB(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, "DBMaintainOpen");
                        }

                        dtFileCopy = new DataTable();
                        DataColumn col = new DataColumn();
                        col.ColumnName = "Old";
                        col.DataType = typeof(string);
                        dtFileCopy.Columns.Add(col);

                        col = new DataColumn();
                        col.ColumnName = "New";
                        col.DataType = typeof(string);
                        dtFileCopy.Columns.Add(col);

                        object sprsAvailObj = Calleria.Tools.Common.SQLCMD.executeScalar("select optid from options where optname='SPRS'", Calleria.Tools.Common.SQLConnection.getServerConnection(500, "")
                                                                                        , 500);
                        if(sprsAvailObj == null)
                        {
                            sprsAvailObj = 0;
                        }
                        // Equals(1) on the boxed scalar is true only for an Int32 holding 1; a
                        // missing row is replaced by 0 and passes.
                        if (sprsAvailObj.Equals(1))
                        {
                            throw new Exception("The previous service pack revert backup was not restored properly. Please call us our support " + aboutCalleria.companySupportNumber);
                        }
                        // Installer-style runs start a file replace only when the database is at
                        // the patch version, SetupConfig Version is positive and AppVersion
                        // differs. Otherwise they wait for Apply. Example: Current 3010, Patch
                        // 3010, Version 3010, AppVersion 3009 gives apply(true). Unparsable values
                        // become 0.
                        if (_runType == runType.innosp || _runType == runType.mserversp || _runType == runType.mverticalsp)
                        {
                            string serverversion = SetupConfigIni.read(AppPath, "Version", "InstallSettings");
                            decimal serverul;
                            decimal.TryParse(serverversion, out serverul);

                            string appversion = SetupConfigIni.read(AppPath, "AppVersion", "InstallSettings");
                            decimal appul;
                            decimal.TryParse(appversion, out appul);

                            if (CurrentVersion.Equals(PatchVersion) && serverul > 0 && !appul.Equals(PatchVersion))
                            {
                                apply(true);
                            }
                        }
                        else
                        {
                            // Every other run type starts the full patch at once, without waiting
                            // for Apply.
                            apply(false);

                        }
                    }
                    else
                    {
                        throw new Exception("Please Complete the Setup Process then proceed to Apply Service Pack");
                    }
                }
                catch (Exception exp)
                {
                    // Apply stays disabled after a failed preparation, so the user can only close,
                    // read the release note or change settings.
                    but_Apply.Enabled = false;
                    _PatchLog.write(ExceptionTrace.Trace(exp), true, false);
                    if (_runType != runType.silentsp) {
                        MessageBox.Show(exp.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    if (PatchVersion > 0)
                    {
                        _PatchLog.reNameServicePackLog("ServicePackLog" + PatchVersion.ToString());
                    }
                }
            }
            catch (Exception exp)
            {
                // Failures outside the inner try, such as creating the log or reading the INI, end
                // up here and show only the setup message.
                if (_runType != runType.silentsp)
                {
                    MessageBox.Show("Please Complete the Setup Process then proceed to Apply Service Pack", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Stores the install drive's free space in kilobytes and shows both figures in megabytes.
        /// 53,687,091,200 free bytes, for example, become 52,428,800 KB and show as 51200 MB.
        /// Errors appear in a plain message box whatever the run type.
        /// </summary>
        void CalculateSize()
        {
            try
            {
                string drive = Path.GetPathRoot(AppPath);
                DriveInfo dinfo = new DriveInfo(drive);
                long FreeSpace = dinfo.TotalFreeSpace / 1024;
                this.FreeSpace = FreeSpace;
                but_DiskSize.Text = "Disk Free: " + Convert.ToInt64(FreeSpace / 1024) + " MB";
                but_DatabaseSize.Text = "DB Size: " + Convert.ToInt64(DBSize / 1024) + " MB";
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Moves the caret to the end and scrolls, so the newest log line stays visible; errors are
        /// ignored.
        /// </summary>
        private void txt_ScriptLog_TextChanged(object sender, EventArgs e)
        {
            try
            {
                txt_ScriptLog.SelectionStart = txt_ScriptLog.Text.Length;
                txt_ScriptLog.ScrollToCaret();
            }
            catch
            {

            }
        }

        private void but_ReleaseNote_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the release note from the patch folder; a missing file or any other
                // failure is swallowed.
                PrjPrinter.ShellOpen.Start(servicePackPath + @"\ReleaseNote.html");
            }
            catch { }
        }

        /// <summary>
        /// Builds the settings grid over the log. A server gets six rows (health, consistency,
        /// compatibility level, SQL restart, shrink, IIS) and a client two (SQL restart, client SQL
        /// restart). Hidden columns carry each row's INI section and key, and the row header shows
        /// its label.
        /// </summary>
        private void but_Setting_Click(object sender, EventArgs e)
        {
            spc_ScriptLog_Buttons.Panel2Collapsed = true;
            spc_SPConfigSetting_Buttons.Visible = true;
            spc_SPConfigSetting_Buttons.BringToFront();

            dgv_SPConfigSetting.DataSource = null;
            dgv_SPConfigSetting.Rows.Clear();
            dgv_SPConfigSetting.Columns.Clear();

            dgv_SPConfigSetting.RowHeadersVisible = true;
            dgv_SPConfigSetting.ColumnHeadersVisible = false;

            DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn();
            checkBoxColumn.Name = "Value";
            checkBoxColumn.Visible = true;
            dgv_SPConfigSetting.Columns.Add(checkBoxColumn);

            DataGridViewTextBoxColumn textBoxColumn = new DataGridViewTextBoxColumn();
            textBoxColumn.Name = "OldValue";
            textBoxColumn.Visible = false;
            dgv_SPConfigSetting.Columns.Add(textBoxColumn);

            textBoxColumn = new DataGridViewTextBoxColumn();
            textBoxColumn.Name = "IniSectionName";
            textBoxColumn.Visible = false;
            dgv_SPConfigSetting.Columns.Add(textBoxColumn);


            textBoxColumn = new DataGridViewTextBoxColumn();
            textBoxColumn.Name = "IniKeyName";
            textBoxColumn.Visible = false;
            dgv_SPConfigSetting.Columns.Add(textBoxColumn);

            dgv_SPConfigSetting.RowHeadersWidth = 200;
            dgv_SPConfigSetting.RowTemplate.MinimumHeight = 40;

            dgv_SPConfigSetting.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            int x = 0;

            if (GlobalVariables.IsServer) {
                x = dgv_SPConfigSetting.Rows.Add();
                dgv_SPConfigSetting.Rows[x].HeaderCell.Value = "Check Database Health";
                dgv_SPConfigSetting.Rows[x].Cells["Value"].Value = false;
                dgv_SPConfigSetting.Rows[x].Cells["OldValue"].Value = "";
                dgv_SPConfigSetting.Rows[x].Cells["IniSectionName"].Value = "DATABASE_HEALTH_CHECK";
                dgv_SPConfigSetting.Rows[x].Cells["IniKeyName"].Value = "Status";

                x = dgv_SPConfigSetting.Rows.Add();
                dgv_SPConfigSetting.Rows[x].HeaderCell.Value = "Check Database Consistency";
                dgv_SPConfigSetting.Rows[x].Cells["Value"].Value = false;
                dgv_SPConfigSetting.Rows[x].Cells["OldValue"].Value = "";
                dgv_SPConfigSetting.Rows[x].Cells["IniSectionName"].Value = "DATABASE_DBCC";
                dgv_SPConfigSetting.Rows[x].Cells["IniKeyName"].Value = "Status";

                x = dgv_SPConfigSetting.Rows.Add();
                dgv_SPConfigSetting.Rows[x].HeaderCell.Value = "Check Database Compatibility Level Check";
                dgv_SPConfigSetting.Rows[x].Cells["Value"].Value = false;
                dgv_SPConfigSetting.Rows[x].Cells["OldValue"].Value = "";
                dgv_SPConfigSetting.Rows[x].Cells["IniSectionName"].Value = "DATABASE_COMPATIBILITY_LEVEL_CHECK";
                dgv_SPConfigSetting.Rows[x].Cells["IniKeyName"].Value = "Status";
            }

            x = dgv_SPConfigSetting.Rows.Add();
            dgv_SPConfigSetting.Rows[x].HeaderCell.Value = "SQL Service Restart";
            dgv_SPConfigSetting.Rows[x].Cells["Value"].Value = false;
            dgv_SPConfigSetting.Rows[x].Cells["OldValue"].Value = "";
            dgv_SPConfigSetting.Rows[x].Cells["IniSectionName"].Value = "RESTART_SQLSERVICE";
            dgv_SPConfigSetting.Rows[x].Cells["IniKeyName"].Value = "Status";

            if (!GlobalVariables.IsServer)
            {
                x = dgv_SPConfigSetting.Rows.Add();
                dgv_SPConfigSetting.Rows[x].HeaderCell.Value = "Client SQL Service Restart";
                dgv_SPConfigSetting.Rows[x].Cells["Value"].Value = false;
                dgv_SPConfigSetting.Rows[x].Cells["OldValue"].Value = "";
                dgv_SPConfigSetting.Rows[x].Cells["IniSectionName"].Value = "RESTART_SQLSERVICE";
                dgv_SPConfigSetting.Rows[x].Cells["IniKeyName"].Value = "NeedClientSystem";
            }

            if (GlobalVariables.IsServer) {
                x = dgv_SPConfigSetting.Rows.Add();
                dgv_SPConfigSetting.Rows[x].HeaderCell.Value = "Database Shrink";
                dgv_SPConfigSetting.Rows[x].Cells["Value"].Value = false;
                dgv_SPConfigSetting.Rows[x].Cells["OldValue"].Value = "";
                dgv_SPConfigSetting.Rows[x].Cells["IniSectionName"].Value = "DATABASE_SHRINK";
                dgv_SPConfigSetting.Rows[x].Cells["IniKeyName"].Value = "Status";

                x = dgv_SPConfigSetting.Rows.Add();
                dgv_SPConfigSetting.Rows[x].HeaderCell.Value = "IIS Service";
                dgv_SPConfigSetting.Rows[x].Cells["Value"].Value = false;
                dgv_SPConfigSetting.Rows[x].Cells["OldValue"].Value = "";
                dgv_SPConfigSetting.Rows[x].Cells["IniSectionName"].Value = "IIS_SERVICE";
                dgv_SPConfigSetting.Rows[x].Cells["IniKeyName"].Value = "Status";
            }

            IniParser parser = new IniParser(patchConfigFileWithPath);
            foreach (DataGridViewRow drow in dgv_SPConfigSetting.Rows)
            {
                string stitle = drow.Cells["IniSectionName"].Value.ToString();
                string skey = drow.Cells["IniKeyName"].Value.ToString();
                string skeyValue = parser.GetSetting(stitle, skey);
                // Only the exact text "Yes" ticks the box, while the checks themselves accept
                // "yes" in any letter case.
                drow.Cells["Value"].Value = (skeyValue == "Yes" ? true : false);
                drow.Cells["OldValue"].Value = skeyValue;
            }
            // Row 0 always exists because the SQL Service Restart row is added for servers and
            // clients alike.
            dgv_SPConfigSetting.CurrentCell = dgv_SPConfigSetting.Rows[0].Cells[0];
            dgv_SPConfigSetting.Focus();
        }

        /// <summary>
        /// Writes Yes or No for every row back to PATCHCONFIG.INI, changed or not, then hides the
        /// overlay and restores the button strip. apply reads these values through its own readers
        /// on the next run.
        /// </summary>
        private void but_SaveSPConfigSetting_Click(object sender, EventArgs e)
        {
            IniParser parser = new IniParser(patchConfigFileWithPath);
            foreach (DataGridViewRow drow in dgv_SPConfigSetting.Rows)
            {
                string stitle = drow.Cells["IniSectionName"].Value.ToString();
                string skey = drow.Cells["IniKeyName"].Value.ToString();
                // The checkbox cells hold bools, whose text "True"/"False" Convert.ToBoolean
                // accepts.
                bool sValue = Convert.ToBoolean(drow.Cells["Value"].Value.ToString());
                parser.AddSetting(stitle, skey, (sValue ? "Yes" : "No"));
            }
            parser.SaveSettings();
            spc_SPConfigSetting_Buttons.Visible = false;
            spc_SPConfigSetting_Buttons.SendToBack();
            spc_ScriptLog_Buttons.Panel2Collapsed = false;
        }

        /// <summary>
        /// Reverses what the database checks do when they show the status overlay.
        /// </summary>
        private void but_HideDatabaseStatus_Click(object sender, EventArgs e)
        {
            spc_DatabaseStatus_Title_Message.Visible = false;
            spc_DatabaseStatus_Title_Message.SendToBack();
            spc_ScriptLog_Buttons.Panel2Collapsed = false;
        }

        /// <summary>
        /// Closes the settings overlay without saving; the INI file stays as it was.
        /// </summary>
        private void but_HideDatabasePatchConfigSetting_Click(object sender, EventArgs e)
        {
            spc_SPConfigSetting_Buttons.Visible = false;
            spc_SPConfigSetting_Buttons.SendToBack();
            spc_ScriptLog_Buttons.Panel2Collapsed = false;
        }

        /// <summary>
        /// Cancels every close request, so the title-bar close and Alt+F4 do nothing, and the form
        /// is left through butClose_Click's Application calls.
        /// </summary>
        private void ServicePack_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
        }
    }
}
