/*
 * Runs a topmost notification window that checks server health and database backup state every 10
 * seconds and shows the results as sliding or fixed popups. BackupNotify_Load reads the colour
 * table, calls timer1_Tick once directly, then starts timer1. Each tick stops timer1 and works
 * through several checks in order: a date-change alert, SQL version and session checks, disk space
 * and manual-backup reminders, IIS checks, and a backup file request. The tick restarts timer1 on
 * its popup paths and in its closing finally block. While DownloadSaveLocation is non-empty an
 * asynchronous backup download is running, and timer1 stays off until Completed clears it.
 * showToolTip picks either a fixed window or a slide-in that the scroll timers move on and off the
 * right edge of the primary screen.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.AccessControl;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.IISConfig_FolderShare;
using Calleria.Tools.Common;
using ObsaRen;
using GarreDor.Common;

namespace Calleria.BackupNotify
{
    /// <summary>
    /// The form's own code never closes it. Showing or hiding a message moves it between a parking
    /// spot to the right of the primary screen and a visible position, and switches its border and
    /// transparency between the slide-in and fixed styles.
    /// </summary>
    public class BackupNotify : Form
    {
        #region desinger
        public BackupNotify()
        {
            InitializeComponent();
            // showToolTip calls ToString on this tag, so it must never be null. An empty tag means
            // no slide-in cycle has run yet; timer_AutoSecondsScroll_Tick sets it to "1" once one
            // starts.
            timer_AutoSecondsScroll.Tag = "";
        }
        #endregion

        #region Declarations
        /// <summary>
        /// Holds the raw scalar from the configuration table until checkServerDateChangedAlert
        /// turns it into a bool. Because it starts as false, Convert.ToBoolean reads false before
        /// the first query runs.
        /// </summary>
        private object DayEndAppRestart = false;
        /// <summary>
        /// butLatter_Click sets this just before TakeManualBackup, and bgw_DoWork reads it on the
        /// worker thread. It must therefore be assigned before RunWorkerAsync.
        /// </summary>
        private string ManualBackupSavePath = "";
        private BackgroundWorker bgw_BackupTaken = new BackgroundWorker();
        int CurrentSQLVersion = 0;
        /// <summary>
        /// Last count of the process named in checkServerDateChangedAlert. The setting is re-read
        /// only when a non-zero count differs from this value. Example: 1 running reads it; when
        /// that process exits the count is 0 and nothing is stored; when it starts again the count
        /// is 1, equal to the stored 1, so no re-read happens.
        /// </summary>
        int ProcessByNameLength = 0;
        /// <summary>
        /// Non-null only while the modal date-change alert is open. checkServerDateChangedAlert
        /// returns at once while it is set.
        /// </summary>
        DateChangedAlertWindow dcalw = null;
        /// <summary>
        /// Set true on the worker thread and by progress reports, and cleared when the worker
        /// completes. While true, a tick that gets a manual-backup reminder leaves the window alone
        /// and returns, and the server's Take Backup button does nothing.
        /// </summary>
        private bool ManualBackupProcessGoingOn;
        /// <summary>
        /// True while the fixed window is on screen. Every scroll timer tick returns without moving
        /// the window while it is set, so a slide cycle cannot drag the fixed popup away.
        /// </summary>
        private bool windowShowNow;
        /// <summary>
        /// Set when the server reports a backup in progress or the first download progress event
        /// arrives. Cleared by Completed or by a backup response with no URL. On a server it makes
        /// showToolTip use the fixed window.
        /// </summary>
        private bool BackupStartAndDownloading;
        /// <summary>
        /// This and the next flag latch. Each SQLDB registration call is repeated on every tick
        /// that reaches it until it returns true, and is then not made again for the life of the
        /// form.
        /// </summary>
        private bool _RegisterBackupDatabaseSystem;
        private bool _NodeReplaceNewSystemId;
        /// <summary>
        /// This and isBackupExcluded come from the backup registry row for this system. Clients
        /// re-read them at most once every 30 minutes, and a value that fails bool.TryParse reads
        /// as false.
        /// </summary>
        private bool isDNDNotifyEnabled;
        private bool isBackupExcluded;
        /// <summary>
        /// When true, most client messages are not shown, and timer_AutoSecondsScroll_Tick starts
        /// no slide-in. Its value comes from the licence data or directly from isDNDNotifyEnabled.
        /// </summary>
        private bool isDNDNotify;
        /// <summary>
        /// This flag and the next are set together by every writer, and no writer sets both true.
        /// Both false selects the IISBACKUP colours and the slide-in style; either one true selects
        /// its own colours and the fixed window.
        /// </summary>
        private bool ThisIsManualBackupRemainder;
        private bool ThisIsDiskFreeSpaceCheckPopup;
        private int crmClientCount;
        private bool isStandbyServer;
        private DataTable dtNotifyColorSetting;
        /// <summary>
        /// Where the fixed window appears. BackupNotify_LocationChanged updates it when the user
        /// drags the fixed window, so the next fixed popup opens where the last one was left.
        /// </summary>
        private Point pointFixedWindowCurrentLocation = new Point(50, 50);
        private objDownloadBackupFileResponce odbfr = new objDownloadBackupFileResponce();
        /// <summary>
        /// Captured once, when the form is constructed. All parking, sliding and clamping positions
        /// are measured against these primary-screen bounds.
        /// </summary>
        private Rectangle resolution = Screen.PrimaryScreen.Bounds;
        /// <summary>
        /// Starts 30 minutes in the past so that the first client tick is already more than 30
        /// minutes later, which forces an immediate registry read.
        /// </summary>
        private DateTime LastRead_DBSR = DateTime.Now.AddMinutes(-30);
        /// <summary>
        /// DownloadSaveLocation, DownloadCurrentDate and DownloadServerBackupURL are filled just
        /// before DownloadFileAsync and read by Completed. A non-empty save location also stops the
        /// tick's finally block from restarting timer1.
        /// </summary>
        private string DownloadSaveLocation = "";
        private string DownloadCurrentDate = "";
        private string DownloadServerBackupURL = "";
        /// <summary>
        /// Backup action response for the download in progress. Completed compares the saved file's
        /// length with its FileSize and then replaces it with a fresh empty object.
        /// </summary>
        private objBackupFileAction obfaDownload = new objBackupFileAction
        {
            Error = false,
            Message = ""
        };
        private DateTime lastCheckinTime = DateTime.Now;
        /// <summary>
        /// Starts at -1, and the licence check turns that into 3 on its first pass. The first tick
        /// therefore clears the 2-minute threshold; later ticks use the real minutes since
        /// lastCheckinTime.
        /// </summary>
        private double totalMinutes = -1;
        /// <summary>
        /// ToString of each name is matched against the nms_tag column of the colour table, so the
        /// names must match the stored tags exactly.
        /// </summary>
        private enum NotifyColorTag
        {
            APPEXIT, IISBACKUP, MBR, SDFSC
        }
        #endregion

        #region Functions

        /// <summary>
        /// Applies the colour-table rows for one tag. Rows are read in nms_row_order: the first row
        /// styles the title label, and every later row restyles the message label, so the last one
        /// wins. nms_fontstyle is read as name, size and then any style words, for example
        /// "Verdana,12,Bold,Italic"; both colour columns are read as red,green,blue. A null table
        /// returns at once. Any parse error ends the method silently, keeping the rows already
        /// applied.
        /// </summary>
        private void setColorSetting(NotifyColorTag Tag)
        {
            try
            {
                if (this.dtNotifyColorSetting == null)
                {
                    return;
                }
                // Any tag other than the three checked below falls back to IISBACKUP. The single
                // quotes are needed by DataTable.Select filter syntax, for example nms_tag='MBR'.
                string Tages = "'" + NotifyColorTag.IISBACKUP.ToString() + "'";
                if (Tag == NotifyColorTag.APPEXIT)
                {
                    Tages = "'" + NotifyColorTag.APPEXIT.ToString() + "'";
                }
                else if (Tag == NotifyColorTag.MBR)
                {
                    Tages = "'" + NotifyColorTag.MBR.ToString() + "'";
                }
                else if (Tag == NotifyColorTag.SDFSC)
                {
                    Tages = "'" + NotifyColorTag.SDFSC.ToString() + "'";
                }
                DataRow[] dr = null;
                dr = dtNotifyColorSetting.Select("nms_tag=" + Tages, "nms_row_order");
                int rowCount = 0;
                foreach (DataRow drow in dr)
                {
                    int rowOrder = Convert.ToInt32(drow["nms_row_order"].ToString());
                    string fontName = "";
                    float fontSize = 10;
                    bool isBold = false;
                    bool isItalic = false;
                    bool isUnderline = false;
                    bool isStrikeout = false;
                    string[] fontSetting = drow["nms_fontstyle"].ToString().Split(',');
                    string[] fontColor = drow["nms_fontcolor"].ToString().Split(',');
                    string[] backColor = drow["nms_backcolor"].ToString().Split(',');
                    fontName = fontSetting[0];
                    // The second element must be the size. A row with only a font name throws here
                    // and the empty catch ends the method.
                    fontSize = Convert.ToSingle(fontSetting[1].ToString());
                    // Every element is scanned, including the name and size, so style words may
                    // come in any order after them. Trim allows spaces after the commas.
                    foreach (string _fs in fontSetting)
                    {
                        if (_fs.Trim().Equals("Bold"))
                        {
                            isBold = true;
                        }
                        if (_fs.Trim().Equals("Italic"))
                        {
                            isItalic = true;
                        }
                        if (_fs.Trim().Equals("Underline"))
                        {
                            isUnderline = true;
                        }
                        if (_fs.Trim().Equals("Strikeout"))
                        {
                            isStrikeout = true;
                        }
                    }
                    // Builds the style step by step: each new Font ORs one more flag onto the
                    // previous Font's style. "Bold,Underline" ends as Bold|Underline.
                    Font _Font = new Font(fontName, fontSize, FontStyle.Regular);
                    if (isBold)
                    {
                        _Font = new Font(fontName, fontSize, _Font.Style | FontStyle.Bold);
                    }
                    if (isItalic)
                    {
                        _Font = new Font(fontName, fontSize, _Font.Style | FontStyle.Italic);
                    }
                    if (isUnderline)
                    {
                        _Font = new Font(fontName, fontSize, _Font.Style | FontStyle.Underline);
                    }
                    if (isStrikeout)
                    {
                        _Font = new Font(fontName, fontSize, _Font.Style | FontStyle.Strikeout);
                    }
                    // Exactly three components are read and alpha is fixed at 255. A value outside
                    // 0–255, or fewer than three parts, throws and the empty catch ends the
                    // method.
                    Color _fontColor = Color.FromArgb(Convert.ToInt32(fontColor[0].ToString()), Convert.ToInt32(fontColor[1].ToString()), Convert.ToInt32(fontColor[2].ToString()));
                    Color _backColor = Color.FromArgb(Convert.ToInt32(backColor[0].ToString()), Convert.ToInt32(backColor[1].ToString()), Convert.ToInt32(backColor[2].ToString()));
                    rowCount++;
                    if (rowCount.Equals(1))
                    {
                        lbl_Title.Font = _Font;
                        lbl_Title.ForeColor = _fontColor;
                        lbl_Title.BackColor = _backColor;
                    }
                    else
                    {
                        lbl_Message.Font = _Font;
                        lbl_Message.ForeColor = _fontColor;
                        lbl_Message.BackColor = _backColor;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows a modal alert for each logged process whose last recorded date differs from the
        /// server's date. It runs only while at least one process with the name in calleria exists
        /// and the DayEndAppRestart setting is "1". Process IDs come from the section names of the
        /// open/close INI. Sections that are not integers are skipped. Failures are logged, not
        /// thrown.
        /// </summary>
        private void checkServerDateChangedAlert()
        {
            try
            {
                if (dcalw != null)
                {
                    return;
                }
                string defaultServerDate = "1900-01-01";
                string calleria = "garredor";
                int curProcLog = System.Diagnostics.Process.GetProcessesByName(calleria).Length;
                if (curProcLog > 0 && !curProcLog.Equals(ProcessByNameLength))
                {
                    ProcessByNameLength = curProcLog;
                    GlobalVariables.ReadINI();
                    DayEndAppRestart = Calleria.Tools.Common.SQLCMD.executeScalar("select conf_value from configuration where conf_name='DayEndAppRestart'", GlobalVariables.SqlConnectionString, 500);
                    // Null becomes an empty string, and only the text "1" becomes true. From here
                    // on the field holds a bool.
                    DayEndAppRestart = DayEndAppRestart == null ? "" : DayEndAppRestart;
                    DayEndAppRestart = DayEndAppRestart.ToString().Equals("1") ? true : false;
                }
                if (curProcLog > 0 && Convert.ToBoolean(DayEndAppRestart))
                {
                    string[] listProcIds = ApplicationOpenCloseINI.GetIniSectionNameList();
                    foreach (string procId in listProcIds)
                    {
                        int procIdInt = 0;
                        if (int.TryParse(procId, out procIdInt))
                        {
                            // GetProcessById throws when no process has that ID. The outer catch
                            // logs this, and the remaining IDs wait for the next tick.
                            System.Diagnostics.Process curProg = System.Diagnostics.Process.GetProcessById(procIdInt);
                            if (curProg.ProcessName.Trim().ToLower().Equals(calleria))
                            {
                                string serverCurrentDate = ApplicationCommon.GetServerDateTime(ApplicationCommon.ServerDateTimeFormat.ymd);
                                DateTime _serverCurrentDate = Convert.ToDateTime(defaultServerDate);
                                // A failed TryParse writes DateTime.MinValue, not the 1900
                                // default, so any unreadable entry still fails the Year > 1900
                                // tests below.
                                DateTime.TryParse(serverCurrentDate, out _serverCurrentDate);
                                string[] procLogInfo = ApplicationOpenCloseINI.ReadINI(procIdInt);
                                // Each INI entry carries a property prefix that Replace strips
                                // before parsing. Entries 0 to 3 are read, so fewer than four
                                // entries throw and are logged.
                                string getDate = procLogInfo[0].Replace(ApplicationOpenCloseINI.IniProperties[0], "");
                                DateTime _getDate = Convert.ToDateTime(defaultServerDate);
                                DateTime.TryParse(getDate, out _getDate);
                                string pcLogOut = procLogInfo[3].Replace(ApplicationOpenCloseINI.IniProperties[3], "");
                                DateTime _pcLogOut = Convert.ToDateTime(defaultServerDate);
                                DateTime.TryParse(pcLogOut, out _pcLogOut);
                                string CheckLog = procLogInfo[1].Replace(ApplicationOpenCloseINI.IniProperties[1], "");
                                DateTime _CheckLog = Convert.ToDateTime(defaultServerDate);
                                DateTime.TryParse(CheckLog, out _CheckLog);
                                string CheckOut = procLogInfo[2].Replace(ApplicationOpenCloseINI.IniProperties[2], "");
                                DateTime _CheckOut = Convert.ToDateTime(defaultServerDate);
                                DateTime.TryParse(CheckOut, out _CheckOut);
                                if (_getDate.Year > 1900)
                                {
                                    if (!_getDate.Date.Equals(_serverCurrentDate.Date))
                                    {
                                        if (!_pcLogOut.Date.Equals(_serverCurrentDate.Date))
                                        {
                                            bool isAlertShow = true;
                                            //checkout check..
                                            if (_CheckOut.Year > 1900)
                                            {
                                                if (_CheckOut.Date.Equals(_serverCurrentDate.Date))
                                                {
                                                    // Suppression works on time of day only. Example: a
                                                    // checkout at 21:30 gives 22:30, so at 22:00 the
                                                    // alert is held back. A checkout at 23:30 gives
                                                    // 00:30, and no later time of day is below that, so
                                                    // the alert shows.
                                                    DateTime backupDateAndTime = _CheckOut.AddHours(1);
                                                    if (_serverCurrentDate.TimeOfDay < backupDateAndTime.TimeOfDay)
                                                    {
                                                        isAlertShow = false;
                                                    }
                                                }
                                            }
                                            //checkout check completed.
                                            if (isAlertShow)
                                            {
                                                dcalw = new DateChangedAlertWindow(procIdInt);
                                                // ShowDialog blocks this tick until the alert
                                                // closes. timer1 is already disabled by then, so no
                                                // new tick starts meanwhile.
                                                dcalw.ShowDialog();
                                                dcalw = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                new Calleria.Tools.Common.Log().WriteErrorLog(Calleria.Tools.Common.Log.LogFileName.ApplicationLogInOutAlert, "checkServerDateChangedAlert : " + excp.Message);
            }
        }

        /// <summary>
        /// The main poll. Each step can show a popup and return early, in this order: date alert,
        /// SQL version sync and session cleanup, disk space, manual-backup reminder, client backup
        /// exclusion, licence-based notification mode, IIS checks and restarts, and the backup file
        /// request with an optional download. Steps are wrapped in their own try blocks so that one
        /// failing check does not stop the later ones.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            string errorMessage = "";
            // Stops the timer first because the checks below block on SQL and HTTP calls. Each
            // exit path then decides whether polling resumes.
            trayIcon.Visible = false;
            this.timer1.Enabled = false;
            checkServerDateChangedAlert();
            // Colours follow the flags as the previous tick left them. Both flags true matches no
            // branch and leaves the colours unchanged.
            if (ThisIsDiskFreeSpaceCheckPopup && !ThisIsManualBackupRemainder)
            {
                setColorSetting(NotifyColorTag.SDFSC);
            }
            else if (!ThisIsDiskFreeSpaceCheckPopup && ThisIsManualBackupRemainder)
            {
                setColorSetting(NotifyColorTag.MBR);
            }
            else if (!ThisIsDiskFreeSpaceCheckPopup && !ThisIsManualBackupRemainder)
            {
                setColorSetting(NotifyColorTag.IISBACKUP);
            }
            try
            {
                new Calleria.Tools.Common.Log().WriteBackupNotifyTimerLog(" Timer Interval : " + this.timer1.Interval);
            }
            catch { }
            try
            {
                GlobalVariables.ReadINI();
                int curSQLVersion = 0;
                int.TryParse(GlobalVariables.SqlVersion, out curSQLVersion);
                // Queries the server only when the INI value differs from the cached one, and
                // writes back only when both are positive. Example: cache 0, INI "12", server 15:
                // the INI is rewritten to 15, and the next tick finds 15 on both sides and skips
                // the query. An unparsable INI value gives 0, so the server is queried on every
                // tick but nothing is written.
                if (!CurrentSQLVersion.Equals(curSQLVersion))
                {
                    CurrentSQLVersion = SQLDB.Version(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword);
                }
                if (CurrentSQLVersion > 0 && curSQLVersion > 0 && !CurrentSQLVersion.Equals(curSQLVersion))
                {
                    Calleria.Activation.ConfigIni.writeConfigIniFile(GlobalVariables.installpath, "SqlVersion", CurrentSQLVersion.ToString(), false);
                }
                try
                {
                    string hostName = string.Empty;
                    // Builds the session host name with a server or client prefix plus the machine
                    // name. The query matches sessions with this exact hostname in user databases;
                    // database IDs above 4 exclude the four system databases.
                    if (GlobalVariables.IsServer)
                    {
                        hostName = "VSTS-" + System.Environment.MachineName;
                    }
                    else
                    {
                        hostName = "VSTC-" + System.Environment.MachineName;
                    }
                    if (!hostName.Equals(string.Empty))
                    {
                        Task task = new Task();
                        // Sessions are killed only while taskList returns false for that name. It
                        // is asked again before each kill, so the loop stops at the first true.
                        if (!task.taskList("GarreDor"))
                        {
                            DataTable dtSPID = SQLDT.dataTable("select sysp.spid from sysprocesses as sysp with(nolock) inner join sys.databases as sysd with(nolock) on sysd.database_id=sysp.dbid and sysd.database_id>4 where sysp.hostname='" + hostName + "'", GlobalVariables.SqlConnectionString, 500);
                            foreach (DataRow dr in dtSPID.Rows)
                            {
                                try
                                {
                                    task = new Task();
                                    if (!task.taskList("GarreDor"))
                                    {
                                        SQLCMD.executeNonQuery("kill " + dr["spid"].ToString(), GlobalVariables.SqlConnectionString, 500);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch { }
            try
            {
                // The disk-space popup is suppressed when the server's all-clients flag is set or
                // the local INI holds "1", but never on the server itself. Example: a client with
                // "1" stays silent, while the server with the same INI still shows the message. A
                // non-empty PopupMessage shows the fixed window and ends the tick with timer1
                // running. An empty one clears both popup flags.
                objServerDiskFreeSpaceCheck objsdfsc = new ServerIISRequest().RequestServerDiskFreeSpaceCheck();
                if (!objsdfsc.Error)
                {
                    string diskFreeSpacePopupStopped = SetupConfigIni.read("DiskFreeSpacePopupStopped", "InstallSettings");
                    // A missing or blank INI value is treated as "0".
                    diskFreeSpacePopupStopped = diskFreeSpacePopupStopped == null ? "0" : diskFreeSpacePopupStopped;
                    diskFreeSpacePopupStopped = diskFreeSpacePopupStopped.Trim().Equals("") ? "0" : diskFreeSpacePopupStopped;
                    bool isdsps = objsdfsc.DiskFreeSpacePopupStoppedForAllClient || diskFreeSpacePopupStopped.Equals("1") ? true : false;
                    isdsps = GlobalVariables.IsServer ? false : isdsps;
                    if (!isdsps)
                    {
                        if (!objsdfsc.PopupMessage.Trim().Equals(""))
                        {
                            // The fixed reminder window is reset before the disk-space message
                            // takes over the same window.
                            if (ThisIsManualBackupRemainder)
                            {
                                FixedPopupWindowHide();
                            }
                            ThisIsManualBackupRemainder = false;
                            ThisIsDiskFreeSpaceCheckPopup = true;
                            setColorSetting(NotifyColorTag.SDFSC);
                            this.AllowTransparency = false;
                            this.Text = "Server Alert Information...";
                            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                            showToolTip("Server system drive space is insufficient.", objsdfsc.PopupMessage, this.ni_Reminder.Icon);
                            this.timer1.Enabled = true;
                            return;
                        }
                        else
                        {
                            ThisIsManualBackupRemainder = false;
                            ThisIsDiskFreeSpaceCheckPopup = false;
                            FixedPopupWindowHide();
                        }
                    }
                }
            }
            catch { }
            #region check for manual backup
            try
            {
                ServerIISRequest sir = new ServerIISRequest();
                int manualTakeBackupDays = 0;
                // Item1 is the reminder text, where empty means no reminder. Item2 is a day count
                // that butLatter_Click reads back from the button tag.
                Tuple<string, int> rmbr = sir.RequestManualBackupRemainder();
                errorMessage = rmbr.Item1;
                manualTakeBackupDays = rmbr.Item2;
                this.butLatter.Tag = manualTakeBackupDays;
                if (!errorMessage.Trim().Equals(""))
                {
                    // While a manual backup runs, the reminder window is left as it is and the
                    // rest of the tick is skipped.
                    if (ManualBackupProcessGoingOn)
                    {
                        this.timer1.Enabled = true;
                        return;
                    }
                    bool show = true;
                    this.pbBackupTaken.Visible = false;
                    // On the server the button starts a backup. On a client it snoozes the
                    // reminder.
                    if (GlobalVariables.IsServer)
                    {
                        this.butLatter.Text = "Take Backup";
                    }
                    else
                    {
                        this.butLatter.Text = "Remind me later";
                        string MBRLater = SetupConfigIni.read("MBRLater", "InstallSettings");
                        if (MBRLater.Trim().Length > 0)
                        {
                            try
                            {
                                MBRLater = CryptoEngineForLicense.Decrypt(MBRLater);
                                // A failed TryParseExact sets _MBRLater to DateTime.MinValue, so the
                                // hours are large and positive and the reminder shows. The stored
                                // "None" always ends up here.
                                DateTime _MBRLater = DateTime.Now;
                                DateTime.TryParseExact(MBRLater, "dd-MM-yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _MBRLater);
                                // Negative hours mean the snooze time has not yet been reached.
                                // Example: snoozed at 10:00, stored as 12:00; at 11:00 the result
                                // is -1 and nothing is shown, while at 12:30 it is 0.5 and the
                                // reminder shows.
                                double _MBRLater_totalHours = (DateTime.Now - _MBRLater).TotalHours;
                                if (_MBRLater_totalHours < 0)
                                {
                                    show = false;
                                }
                            }
                            catch (Exception excp)
                            {
                                new Calleria.Tools.Common.Log().WriteManualBackupErrorLog(excp.Message);
                            }
                        }
                    }
                    if (show)
                    {
                        ThisIsManualBackupRemainder = true;
                        ThisIsDiskFreeSpaceCheckPopup = false;
                        // Un-collapsing Panel2 reveals the button and progress bar under the
                        // message.
                        this.spc_Message.Panel2Collapsed = false;
                        this.AllowTransparency = false;
                        this.Text = "Server Alert Information...";
                        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                        setColorSetting(NotifyColorTag.MBR);
                        new Calleria.Tools.Common.Log().WriteManualBackupErrorLog(errorMessage);
                        showToolTip("Manual Backup", errorMessage, this.ni_Reminder.Icon);
                        this.timer1.Enabled = true;
                        return;
                    }
                }
                // Reached when there is no reminder, or while a client snooze is active. Both
                // popup flags are cleared and any fixed window is put away, so the later steps use
                // the slide-in style.
                this.butLatter.Tag = "0";
                this.spc_Message.Panel2Collapsed = true;
                ThisIsManualBackupRemainder = false;
                ThisIsDiskFreeSpaceCheckPopup = false;
                FixedPopupWindowHide();
            }
            catch (Exception excp)
            {
                new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(excp.Message + Environment.NewLine + Calleria.Tools.Common.ExceptionTrace.Trace(excp));
            }
            #endregion
            #region
            if (!GlobalVariables.IsServer)
            {
                #region Check backup excluded in vserver
                try
                {
                    // The registry row is re-read at most once every 30 minutes, and the flags
                    // keep their last values in between.
                    TimeSpan lastChecked = DateTime.Now - this.LastRead_DBSR;
                    if (lastChecked.TotalMinutes > 30)
                    {
                        DataTable dtDBSR = SQLDT.dataTable("select dbsc_backup_excluded, dbsc_backup_notify_dnd from database_backup_system_registry where dbsr_system_id='" + NewVersionSystemID.get() + "'", GlobalVariables.SqlConnectionString, 500);
                        this.LastRead_DBSR = DateTime.Now;
                        if (dtDBSR.Rows.Count > 0)
                        {
                            bool.TryParse(dtDBSR.Rows[0]["dbsc_backup_notify_dnd"].ToString(), out this.isDNDNotifyEnabled);
                            bool.TryParse(dtDBSR.Rows[0]["dbsc_backup_excluded"].ToString(), out this.isBackupExcluded);
                        }
                    }
                    // The exclusion message is only shown when DND is off. With DND on, an
                    // excluded client continues to the checks below.
                    if (this.isBackupExcluded && !this.isDNDNotifyEnabled)
                    {
                        errorMessage = "Database backup excluded this system. ";
                        new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(errorMessage);
                        updateDownloadLog(NewVersionSystemID.get(), DateTime.Now.ToString(), "", errorMessage);
                        showToolTip("Database Backup", errorMessage, this.ni_Disable.Icon);
                        return;
                    }
                }
                catch { }
                #endregion
            }
            try
            {
                try
                {
                    GlobalVariables.ReadINI();
                    string webHostServer = SetupConfigIni.read("WebHostServer", "InstallSettings");
                    // A web-host server ("1") skips every remaining step. The finally block still
                    // restarts timer1.
                    if (!webHostServer.Equals("1"))
                    {
                        System.Data.SqlClient.SqlConnectionStringBuilder connectionBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder();
                        connectionBuilder.DataSource = SQLDB.SetSQLServerDataSource(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort);
                        connectionBuilder.InitialCatalog = GlobalVariables.SqlDatabaseName;
                        connectionBuilder.UserID = GlobalVariables.SqlUserId;
                        connectionBuilder.Password = GlobalVariables.SqlPassword;
                        connectionBuilder.ConnectTimeout = 50;
                        connectionBuilder.ApplicationName = Calleria.Tools.Common.SQLConnection.getConnectionApplicationName();
                        #region Client connection check ...
                        if (!this.isDNDNotifyEnabled)
                        {
                            TimeSpan ts = DateTime.Now - this.lastCheckinTime;
                            // The licence is re-read only when more than 2 minutes have passed.
                            // Between reads isDNDNotify keeps its previous value.
                            this.totalMinutes = this.totalMinutes.Equals(-1) ? 3 : ts.TotalMinutes;
                            if (totalMinutes > 2)
                            {
                                this.lastCheckinTime = DateTime.Now;
                                try
                                {
                                    DataTable dtsys = SQLDT.dataTable("select rm_data from registration_master with(nolock)", connectionBuilder.ConnectionString, 500);
                                    // An empty registration table throws on Rows[0]. The catch
                                    // logs it and the previous mode is kept.
                                    string rm_data = dtsys.Rows[0]["rm_data"].ToString();
                                    if (rm_data.Trim().Length > 0)
                                    {
                                        rm_data = CryptoEngineForLicense.Decrypt(rm_data);
                                        Calleria.Activation.objActivationResponce jobj = CRMDataContract.json_To_objActivationResponce(rm_data);
                                        this.crmClientCount = jobj.Client;
                                        // The mode is built in stages. No clients means true. With
                                        // clients, category 1 with a "Trial" licence means true,
                                        // and any other category keeps false. ServerType 3 forces
                                        // true, and so does a standby server. Example: Client 3,
                                        // category 1, "Trial" gives true; Client 3, category 2
                                        // gives false unless a later stage forces true.
                                        this.isDNDNotify = jobj.Client > 0 ? false : true;
                                        isDNDNotify = !isDNDNotify ? !jobj.CRMCategoryID.Equals(1) ? isDNDNotify : jobj.License.Equals("Trial") ? true : false : isDNDNotify;
                                        isDNDNotify = jobj.ServerType.Equals(3) ? true : isDNDNotify;
                                        bool revoked = false;
                                        string revokedReason = "";
                                        try
                                        {
                                            isStandbyServer = LicenseVerification.CheckStandbyServerSystemID(jobj.StandbyServerDetails, out revoked, out revokedReason);
                                            isDNDNotify = isDNDNotify ? isDNDNotify : isStandbyServer;
                                        }
                                        catch { }
                                    }
                                }
                                catch (Exception excp)
                                {
                                    errorMessage = "Client Count Check Error Message  Is " + excp.Message;
                                    new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(errorMessage);
                                }
                            }
                        }
                        else
                        {
                            // With DND switched on in the registry, the licence is not read and
                            // notifications are simply suppressed.
                            this.isDNDNotify = this.isDNDNotifyEnabled;
                        }
                        if (!this._RegisterBackupDatabaseSystem)
                        {
                            this._RegisterBackupDatabaseSystem = SQLDB.RegisterBackupDatabaseSystem(NewVersionSystemID.get(), connectionBuilder.ConnectionString);
                        }
                        if (!this._NodeReplaceNewSystemId)
                        {
                            this._NodeReplaceNewSystemId = SQLDB.replaceNodeSystemId(GlobalVariables.IsServer, connectionBuilder.ConnectionString);
                        }
                        #endregion
                        #region Check Windows IIS Service running check
                        // Server-only checks. When a check throws and DND is off, the error is
                        // shown with the stop icon and rethrown, which skips to the outer catch.
                        // When DND is on, the exception is dropped and the site check still runs.
                        if (GlobalVariables.IsServer)
                        {
                            #region check iis service installed and running
                            try
                            {
                                systemAPI.IISServiceIsInstalled();
                            }
                            catch (Exception excp)
                            {
                                if (!isDNDNotify)
                                {
                                    if (!this.trayIcon.Visible)
                                    {
                                        this.trayIcon.Visible = true;
                                    }
                                    errorMessage = "Windows IIS service not installed in server system. Error message is " + excp.Message;
                                    this.trayIcon.Icon = this.ni_Stop.Icon;
                                    new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(errorMessage);
                                    showToolTip("Server IIS", errorMessage, this.ni_Stop.Icon);
                                    throw excp;
                                }
                            }
                            try
                            {
                                systemAPI.IISServiceIsRunning();
                            }
                            catch (Exception excp)
                            {
                                if (!isDNDNotify)
                                {
                                    if (!this.trayIcon.Visible)
                                    {
                                        this.trayIcon.Visible = true;
                                    }
                                    errorMessage = "Windows IIS service not running in server system.";
                                    new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(errorMessage);
                                    this.trayIcon.Icon = this.ni_Stop.Icon;
                                    showToolTip("Server IIS", errorMessage, this.ni_Stop.Icon);
                                    throw excp;
                                }
                            }
                            #endregion
                        }
                        #endregion
                        #region check vserverIIS site and app pool running
                        ServerIISRequest objvserverIIS = new ServerIISRequest();
                        int pool_site_ChangedCount = 0;
                        bool PerformFolderReleased = false;
                        bool isvserverIIS = false;
                        string errmsg = "";
                        // Retry loop for the IIS site. A client checks once and breaks at the end.
                        // A server first restarts the site and pool through IISConfig up to 6
                        // times, checking again after each restart. If a restart throws, the count
                        // returns to 0 and the CMD restarts get up to 6 rounds of their own.
                        // Example: restarts succeed but the site stays down: checks 1 to 6 each
                        // trigger a restart, the seventh failing check reaches the final break.
                        while (true)
                        {
                            isvserverIIS = false;
                            errmsg = "";
                            try
                            {
                                isvserverIIS = objvserverIIS.CheckServerIIS(0);
                            }
                            catch (Exception excp)
                            {
                                errmsg = excp.Message;
                            }
                            if (isvserverIIS)
                            {
                                break;
                            }
                            if (GlobalVariables.IsServer)
                            {
                                if (!PerformFolderReleased)
                                {
                                    try
                                    {
                                        IISConfig.reStartIISSite("VServerIIS");
                                        new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog("Service restarted for IIS site name VServerIIS.");
                                        //restart app pool
                                        try
                                        {
                                            IISConfig.reStartIISApplicationPool("VServerIIS");
                                            new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog("Service restarted for IIS application pool site name VServerIIS.");
                                            // Only restarting the pool successfully leads to a new
                                            // check. When the count reaches 6 the code falls
                                            // through to the final break, because
                                            // PerformFolderReleased is still false.
                                            if (pool_site_ChangedCount < 6)
                                            {
                                                pool_site_ChangedCount++;
                                                continue;
                                            }
                                        }
                                        catch (Exception iisAppPoolEexcep)
                                        {
                                            PerformFolderReleased = true;
                                            new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog("Try service restart for IIS application pool site name VServerIIS the error message is " + iisAppPoolEexcep.Message);
                                            pool_site_ChangedCount = 0;
                                        }
                                        //restart app pool
                                    }
                                    catch (Exception excep)
                                    {
                                        PerformFolderReleased = true;
                                        new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog("Try service restart for IIS site name VServerIIS the error message is " + excep.Message);
                                        pool_site_ChangedCount = 0;
                                    }
                                }
                                // Also entered in the same pass when an IISConfig restart has just
                                // failed, so the CMD route is tried straight away.
                                if (PerformFolderReleased)
                                {
                                    // CMD Performance
                                    try
                                    {
                                        IISConfig.reStartIISSiteCMD("VServerIIS", false);
                                        new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog("Service restarted[CMD] for IIS site name VServerIIS.");
                                        //restart app pool
                                        try
                                        {
                                            IISConfig.reStartIISSiteCMD("VServerIIS", true);
                                            new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog("Service restarted[CMD] for IIS application pool site name VServerIIS.");
                                            if (pool_site_ChangedCount < 6)
                                            {
                                                pool_site_ChangedCount++;
                                                continue;
                                            }
                                        }
                                        catch (Exception iisAppPoolEexcep)
                                        {
                                            PerformFolderReleased = true;
                                            new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog("Try service restart[CMD] for IIS Application Pool site name VServerIIS the error message is " + iisAppPoolEexcep.Message);
                                        }
                                        //restart app pool
                                        break;
                                    }
                                    catch (Exception excep)
                                    {
                                        PerformFolderReleased = true;
                                        new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog("Try service restart[CMD] for IIS site name VServerIIS the error message is " + excep.Message);
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                        #endregion
                        // IIS is still down. The tray icon and log always record it, but the popup
                        // only appears when DND is off. The return runs the finally block, which
                        // restarts timer1.
                        if (!isvserverIIS)
                        {
                            if (!this.trayIcon.Visible)
                            {
                                this.trayIcon.Visible = true;
                            }
                            errorMessage = "ServerIIS service not running in server system. " + ((errmsg.Trim().Length > 0) ? "Error message is " + errmsg : "");
                            new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(errorMessage);
                            if (!isDNDNotify)
                            {
                                this.trayIcon.Icon = this.ni_Stop.Icon;
                                showToolTip("Server IIS", errorMessage, this.ni_Stop.Icon);
                            }
                            return;
                        }
                        else
                        {
                            if (this.trayIcon.Visible)
                            {
                                this.trayIcon.Visible = false;
                            }
                            new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog("Request Backup File Action");
                            ServerIISRequest sir = new ServerIISRequest();
                            // An empty argument is used on the regular poll. Completed passes the
                            // downloaded file's path instead.
                            objBackupFileAction obfa = sir.RequestBackupFileAction("");
                            if (obfa.BackupProcessStarted)
                            {
                                // On the server this switches to the fixed-window style.
                                // showToolTip then keeps the window on screen for the whole backup
                                // unless taskList returns true.
                                if (GlobalVariables.IsServer)
                                {
                                    this.BackupStartAndDownloading = true;
                                    this.AllowTransparency = false;
                                    this.Text = "IISSERVER Backup Process Going On.........";
                                    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                                    errorMessage = obfa.BackupProcessMessage + Environment.NewLine + " Don't turn off the system. If you force kill or system shut down? should you lose backup file.";
                                    showToolTip("Backup Taken", errorMessage, this.ni_Backup.Icon);
                                }
                                else
                                {
                                    this.Tag = "";
                                    errorMessage = obfa.BackupProcessMessage;
                                    new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(errorMessage);
                                    if (!isDNDNotify)
                                    {
                                        showToolTip("Database Backup", errorMessage, this.ni_Backup.Icon);
                                    }
                                }
                            }
                            else
                            {
                                this.Tag = "";
                                if (obfa.BackupURL == null)
                                {
                                    obfa.BackupURL = "";
                                }
                                if (obfa.BackupURL.Trim().Length > 0)
                                {
                                    string sysfileName = "";
                                    // The local zip path is always computed, but the download is
                                    // attempted only when the out file name comes back empty. A
                                    // non-empty one skips the download for this tick.
                                    string downloadBackupLocation = new databaseConSetting().getDatabaseBackupZipFileName(obfa.SystemUniqueID, GlobalVariables.SqlVersion, out sysfileName);
                                    // Builds year-month-day hour:minute:second.millisecond with
                                    // zero padding. updateDownloadLog casts this string to
                                    // datetime in SQL.
                                    string _todate = DateTime.Now.Year.ToString("####") + "-" + DateTime.Now.Month.ToString("0#") + "-" + DateTime.Now.Day.ToString("0#") + " " + DateTime.Now.Hour.ToString("0#") + ":" + DateTime.Now.Minute.ToString("0#") + ":" + DateTime.Now.Second.ToString("0#") + "." + DateTime.Now.Millisecond.ToString("00#");
                                    if (sysfileName.Trim().Equals(""))
                                    {
                                        //backup file download
                                        odbfr = new ServerIISRequest().DownloadBackupFileResponce(obfa.SystemName, obfa.SystemUniqueID, obfa.URL, obfa.BackupURL, false, false);
                                        if (odbfr.Error)
                                        {
                                            string downloadErrorMessage = Environment.NewLine + "**********************************************" + Environment.NewLine + "Date : " + DateTime.Now + Environment.NewLine;
                                            downloadErrorMessage += "Backup URL : " + odbfr.BackupURL + Environment.NewLine;
                                            downloadErrorMessage += "Backup Local Save Location : " + downloadBackupLocation + Environment.NewLine;
                                            downloadErrorMessage += "Message : " + odbfr.Message + Environment.NewLine;
                                            downloadErrorMessage += "**********************************************" + Environment.NewLine + Environment.NewLine;
                                            new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(downloadErrorMessage);
                                        }
                                        else
                                        {
                                            if (odbfr.AllowDownload)
                                            {
                                                odbfr = new ServerIISRequest().DownloadBackupFileResponce(odbfr.SystemName, odbfr.SystemUniqueID, odbfr.URL, odbfr.BackupURL, true, false);
                                                errorMessage = "Backup file downloading goin on. Don't turn off the system.";
                                                if (GlobalVariables.IsServer)
                                                {
                                                    showToolTip("Backup File Downloading....", errorMessage, this.ni_Backup.Icon);
                                                }
                                                else if (!isDNDNotify)
                                                {
                                                    showToolTip("Backup File Downloading....", errorMessage, this.ni_Backup.Icon);
                                                }
                                                string backupDownloadIisUrl = new ServerIISRequest().getServerIISUrl(ServerIISURLType.backupdb);
                                                // The full URL is the backupdb base URL from
                                                // getServerIISUrl followed by the trimmed relative
                                                // BackupURL.
                                                string downloadServerBackupURL = backupDownloadIisUrl + obfa.BackupURL.Trim();
                                                //download start
                                                try
                                                {
                                                    // All state Completed needs is stored before the
                                                    // asynchronous call. WebClient raises its events on
                                                    // the UI thread that started it, so ProgressChanged
                                                    // and Completed use these fields from the same
                                                    // thread.
                                                    this.obfaDownload = obfa;
                                                    this.DownloadCurrentDate = _todate;
                                                    this.DownloadServerBackupURL = downloadServerBackupURL;
                                                    System.Net.WebClient wc = new System.Net.WebClient();
                                                    wc.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(Completed);
                                                    wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);
                                                    this.DownloadSaveLocation = downloadBackupLocation;
                                                    new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog(this.DownloadSaveLocation + ".  Download File Sync Started");
                                                    wc.DownloadFileAsync(new System.Uri(this.DownloadServerBackupURL), this.DownloadSaveLocation);
                                                    // Returning with DownloadSaveLocation set stops the
                                                    // finally block from restarting timer1. Completed
                                                    // restarts it.
                                                    return;
                                                }
                                                catch (Exception excp)
                                                {
                                                    // No download runs: the finally block resumes timer1.
                                                    this.DownloadSaveLocation = "";
                                                    if (odbfr.DownloadStarted)
                                                    {
                                                        odbfr = new ServerIISRequest().DownloadBackupFileResponce(odbfr.SystemName, odbfr.SystemUniqueID, odbfr.URL, odbfr.BackupURL, true, true);
                                                    }
                                                    string downloadErrorMessage = Environment.NewLine + "**********************************************" + Environment.NewLine + "Date : " + DateTime.Now + Environment.NewLine;
                                                    downloadErrorMessage += "Backup URL : " + downloadServerBackupURL + Environment.NewLine;
                                                    downloadErrorMessage += "Backup Local Save Location : " + downloadBackupLocation + Environment.NewLine;
                                                    downloadErrorMessage += "Error Message : " + excp.Message + Environment.NewLine;
                                                    downloadErrorMessage += "StackTrace Message : " + Calleria.Tools.Common.ExceptionTrace.Trace(excp) + Environment.NewLine;
                                                    downloadErrorMessage += "**********************************************" + Environment.NewLine + Environment.NewLine;
                                                    updateDownloadLog(obfa.SystemUniqueID, _todate, downloadBackupLocation, downloadErrorMessage);
                                                    new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(downloadErrorMessage);
                                                }
                                            }
                                            else
                                            {
                                                new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog("AllowDownload is false due to " + odbfr.Message);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // No backup URL means no server backup is pending, so the
                                    // fixed backup window from an earlier tick is taken down.
                                    if (BackupStartAndDownloading)
                                    {
                                        FixedPopupWindowHide();
                                    }
                                    BackupStartAndDownloading = false;
                                }
                            }
                            new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog("Request Backup File Action Responce Completed. [BackupProcessStarted : " + obfa.BackupProcessStarted + ", ");
                            // With nothing to report, the empty message makes showToolTip hide the
                            // popup and the tray icon.
                            if (errorMessage.Trim().Equals(""))
                            {
                                showToolTip("", "", this.ni_Backup.Icon);
                            }
                        }
                    }
                }
                catch (Exception excp)
                {
                    try
                    {
                        // Sends the end marker when the tick failed after the server had recorded
                        // a download start, so the server does not treat it as still running.
                        if (odbfr.DownloadStarted)
                        {
                            odbfr = new ServerIISRequest().DownloadBackupFileResponce(odbfr.SystemName, odbfr.SystemUniqueID, odbfr.URL, odbfr.BackupURL, true, true);
                        }
                    }
                    catch { }
                    try
                    {
                        new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(excp.Message + Environment.NewLine + Calleria.Tools.Common.ExceptionTrace.Trace(excp));
                        this.Tag = "";
                    }
                    catch { }
                }
            }
            finally
            {
                // timer1 restarts unless a download is in progress. Completed or ProgressChanged
                // take over in that case.
                if (this.DownloadSaveLocation.Trim().Equals(""))
                {
                    this.timer1.Enabled = true;
                }
            }
            #endregion
        }

        /// <summary>
        /// Runs on each WebClient progress event. It keeps timer1 off and switches the window to
        /// the fixed backup style. A message is built in the largest unit that rounds above zero,
        /// and a popup update happens only at multiples of 10 percent.
        /// </summary>
        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.timer1.Enabled = false;
            GlobalVariables.ReadINI();
            this.BackupStartAndDownloading = true;
            this.AllowTransparency = false;
            this.Text = "IISSERVER Backup Process Going On.........";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            // The byte counts are long, so each first division by 1024 is integer division before
            // it becomes a double. Example: 314,572,800 bytes gives 307,200 KB and 300 MB;
            // 300/1024 rounds to 0 GB, so the text says "300 MB."
            double fileSize = e.TotalBytesToReceive / 1024;
            fileSize = Math.Round(fileSize);
            double mbsize = fileSize / 1024;
            mbsize = Math.Round(mbsize);
            double gbsize = mbsize / 1024;
            gbsize = Math.Round(gbsize);
            double datarecived = e.BytesReceived / 1024;
            datarecived = Math.Round(datarecived);
            double dbmbsize = datarecived / 1024;
            dbmbsize = Math.Round(dbmbsize);
            double dbgbsize = dbmbsize / 1024;
            dbgbsize = Math.Round(dbgbsize);
            string dataed = dbgbsize > 0 ? dbgbsize.ToString() + " GB of " : dbmbsize > 0 ? dbmbsize.ToString() + " MB of " : datarecived.ToString() + " KB of ";
            string fileSized = gbsize > 0 ? gbsize.ToString() + " GB. " : mbsize > 0 ? mbsize.ToString() + " MB. " : fileSize.ToString() + " KB. ";
            string Message = "File downloaded " + dataed + fileSized + e.ProgressPercentage + " % complete. Don't turn off the system.";
            // The surrounding commas make the match exact: 5 searches for ",5," and fails, and 0
            // does not match inside ",10,".
            string chkprogress = ",10,20,30,40,50,60,70,80,90,100,";
            if (chkprogress.Contains("," + e.ProgressPercentage.ToString() + ","))
            {
                // Passes unless the balloon text holds exactly the percentage digits. Completed
                // clears that text before each new download.
                if (!this.trayIcon.BalloonTipText.Equals(e.ProgressPercentage.ToString()))
                {
                    // The first matching report shows the full popup. Later ones only replace the
                    // message text, so the window is not rebuilt at every 10 percent.
                    if (!this.lbl_Title.Text.Equals("Backup Downloading"))
                    {
                        showToolTip("Backup Downloading", Message, this.ni_Backup.Icon);
                    }
                    else
                    {
                        this.lbl_Message.Text = Message;
                    }
                }
            }
        }
        /// <summary>
        /// Success is judged only by the file on disk: it must exist and its length must equal
        /// obfaDownload.FileSize byte for byte. A size mismatch deletes the file. A match records
        /// its folder, logs the result and reports the path back with RequestBackupFileAction. The
        /// finally block always resets the download state and restarts timer1.
        /// </summary>
        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            // Starts sliding the progress popup out before the result is checked.
            this.PopupWindowHide(true);
            string errorMessage = "";
            this.Tag = "";
            trayIcon.Visible = false;
            this.trayIcon.BalloonTipText = "";
            this.trayIcon.Tag = "";
            try
            {
                try
                {
                    if (odbfr.DownloadStarted)
                    {
                        odbfr = new ServerIISRequest().DownloadBackupFileResponce(odbfr.SystemName, odbfr.SystemUniqueID, odbfr.URL, odbfr.BackupURL, true, true);
                        new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog(this.DownloadSaveLocation + ".  Download File Sync Completed");
                    }
                    // Both outcomes are written to the registry row and the log. Because
                    // updateDownloadLog throws, a failed update goes to the catch below.
                    if (!File.Exists(this.DownloadSaveLocation))
                    {
                        errorMessage = "Downloaded Backup File Not Found In " + this.DownloadSaveLocation + ".";
                        updateDownloadLog(this.obfaDownload.SystemUniqueID, this.DownloadCurrentDate, this.DownloadSaveLocation, errorMessage);
                        new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(errorMessage);
                    }
                    else
                    {
                        FileInfo fi = new FileInfo(this.DownloadSaveLocation);
                        if (!fi.Length.Equals(this.obfaDownload.FileSize))
                        {
                            errorMessage = "Download file size is zero. File is deleted. URL file size " + this.obfaDownload.FileSize + ". Download file size " + fi.Length;
                            updateDownloadLog(this.obfaDownload.SystemUniqueID, this.DownloadCurrentDate, this.DownloadSaveLocation, errorMessage);
                            new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(this.DownloadSaveLocation + ". " + errorMessage);
                            File.Delete(this.DownloadSaveLocation);
                        }
                        else
                        {
                            try
                            {
                                DBBackupFinderIni.write(BackupIniSectionName.Download, fi.DirectoryName);
                            }
                            catch { }
                            errorMessage = "Download completed and saved. ";
                            updateDownloadLog(this.obfaDownload.SystemUniqueID, this.DownloadCurrentDate, this.DownloadSaveLocation, errorMessage);
                            new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog(errorMessage + " In " + this.DownloadSaveLocation);
                            // Cleared here, before the report-back call. If that call throws, the
                            // catch logs an empty save location.
                            this.DownloadSaveLocation = "";
                            this.obfaDownload = new ServerIISRequest().RequestBackupFileAction(this.obfaDownload.BackupFileNameWithPath);
                            if (this.obfaDownload.Error)
                            {
                                new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(this.obfaDownload.Message);
                            }
                        }
                        new Calleria.Tools.Common.Log().WriteBackupDownloadInformationLog("Request Backup File Action Responce Completed");
                    }
                }
                catch (Exception excp)
                {
                    try
                    {
                        if (odbfr.DownloadStarted)
                        {
                            odbfr = new ServerIISRequest().DownloadBackupFileResponce(odbfr.SystemName, odbfr.SystemUniqueID, odbfr.URL, odbfr.BackupURL, true, true);
                        }
                    }
                    catch { }
                    errorMessage = Environment.NewLine + "**********************************************" + Environment.NewLine + "Date : " + DateTime.Now + Environment.NewLine;
                    errorMessage += "Backup URL : " + this.DownloadServerBackupURL + Environment.NewLine;
                    errorMessage += "Backup Local Save Location : " + this.DownloadSaveLocation + Environment.NewLine;
                    errorMessage += "Error Message : " + excp.Message + Environment.NewLine;
                    errorMessage += "StackTrace Message : " + Calleria.Tools.Common.ExceptionTrace.Trace(excp) + Environment.NewLine;
                    errorMessage += "**********************************************" + Environment.NewLine + Environment.NewLine;
                    new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(errorMessage);
                    try
                    {
                        updateDownloadLog(this.obfaDownload.SystemUniqueID, this.DownloadCurrentDate, this.DownloadSaveLocation, errorMessage);
                    }
                    catch (Exception ee)
                    {
                        new Calleria.Tools.Common.Log().WriteBackupDownloadErrorLog(ee.Message);
                    }
                }
            }
            finally
            {
                this.odbfr = new objDownloadBackupFileResponce();
                // An empty message takes the hide branch of showToolTip, so this call hides the
                // popup and tray icon and never displays the title.
                showToolTip("Backup File Download Completed.", "", this.ni_Backup.Icon);
                this.timer1.Enabled = true;
                this.DownloadSaveLocation = "";
                this.DownloadCurrentDate = "";
                this.DownloadServerBackupURL = "";
                this.obfaDownload = new objBackupFileAction
                {
                    Error = false,
                    Message = ""
                };
                if (BackupStartAndDownloading)
                {
                    FixedPopupWindowHide();
                }
                BackupStartAndDownloading = false;
            }
        }

        /// <summary>
        /// Writes the download time, location and log text to the registry row for one system.
        /// Single quotes are doubled in the location, log and ID, while downloadtime is inserted as
        /// given and must be text SQL Server can cast to datetime. A null ID matches the empty
        /// string. On failure it throws a new exception with the SQL text appended to the message.
        /// </summary>
        private void updateDownloadLog(string systemuniqueid, string downloadtime, string downloadlocation, string downloadlog)
        {
            string sqlcmd = "";
            try
            {
                GlobalVariables.ReadINI();
                sqlcmd = "update database_backup_system_registry set dbsr_backup_download_ts= cast('" + downloadtime + "' as datetime), dbsr_backup_download_location ='" + downloadlocation.Replace("'", "''") + "', dbsr_backup_download_log='" + downloadlog.Replace("'", "''") + "' where dbsr_system_id='" + (systemuniqueid ?? "").Replace("'", "''") + "'";
                SQLCMD.executeNonQuery(sqlcmd, GlobalVariables.SqlConnectionString, 500);
            }
            catch (Exception excp)
            {
                throw new Exception(excp.Message + Environment.NewLine + sqlcmd);
            }
        }

        private void BackupNotify_Shown(object sender, EventArgs e)
        {
            this.Tag = "";
        }

        /// <summary>
        /// An empty message hides everything. A non-empty one sets both labels and the tray icon,
        /// then picks a mode. Either popup flag shows the fixed window. A server backup shows the
        /// fixed window unless taskList returns true. Everything else starts a slide-in cycle, but
        /// only if no cycle is marked as running.
        /// </summary>
        private void showToolTip(string title, string toolTipMensage, Icon notifyIcon)
        {
            #region disabling tool tip messages..
            // The else branch below must not have its region directives moved, because they sit
            // between the if block and its else.
            if (toolTipMensage.Trim().Equals(""))
            {
                PopupWindowHide(true);
                trayIcon.Visible = false;
                this.timer_AutoSecondsScroll.Enabled = false;
                if (this.windowShowNow)
                {
                    FixedPopupWindowHide();
                }
            }
            #endregion
            else
            {
                this.lbl_Title.Text = title;
                this.lbl_Message.Text = toolTipMensage;
                this.trayIcon.Icon = notifyIcon;
                this.trayIcon.Visible = true;
                // Repaints the new text before any blocking work. It also lets other queued
                // events, such as clicks and timer ticks, run at this point.
                System.Windows.Forms.Application.DoEvents();
                // A fixed backup window already on screen keeps its place with the updated text.
                // It is only put away, falling through to the slide-in, when taskList returns
                // true.
                if (this.windowShowNow && this.BackupStartAndDownloading && GlobalVariables.IsServer)
                {
                    Task task = new Task();
                    if (task.taskList("GarreDor"))
                    {
                        FixedPopupWindowHide();
                    }
                    else
                    {
                        return;
                    }
                }
                if (ThisIsManualBackupRemainder || ThisIsDiskFreeSpaceCheckPopup)
                {
                    this.but_HideWindow.Visible = false;
                    this.timer_AutoSecondsScroll.Enabled = false;
                    this.Location = this.pointFixedWindowCurrentLocation;
                    this.Show();
                    this.windowShowNow = true;
                }
                else if (this.BackupStartAndDownloading && GlobalVariables.IsServer)
                {
                    Task task = new Task();
                    if (!task.taskList("GarreDor"))
                    {
                        this.but_HideWindow.Visible = false;
                        this.timer_AutoSecondsScroll.Enabled = false;
                        this.Location = this.pointFixedWindowCurrentLocation;
                        this.Show();
                        this.windowShowNow = true;
                    }
                    else
                    {
                        this.but_HideWindow.Visible = true;
                        ThisIsManualBackupRemainder = false;
                        ThisIsDiskFreeSpaceCheckPopup = false;
                        // A "1" tag on a stopped timer is stale, so it is reset and the cycle
                        // restarts now. Example: tag "1" with the timer still enabled means a
                        // cycle is already repeating, so the new text simply appears on the next
                        // slide-in.
                        if (!timer_AutoSecondsScroll.Tag.ToString().Equals("") && !timer_AutoSecondsScroll.Enabled)
                        {
                            timer_AutoSecondsScroll.Tag = "";
                        }
                        if (this.timer_AutoSecondsScroll.Tag.ToString().Equals(""))
                        {
                            this.timer_AutoSecondsScroll.Enabled = true;
                            this.timer_AutoSecondsScroll_Tick(this.timer_AutoSecondsScroll, new EventArgs());
                        }
                    }
                }
                else
                {
                    this.but_HideWindow.Visible = true;
                    ThisIsManualBackupRemainder = false;
                    ThisIsDiskFreeSpaceCheckPopup = false;
                    if (!timer_AutoSecondsScroll.Tag.ToString().Equals("") && !timer_AutoSecondsScroll.Enabled)
                    {
                        timer_AutoSecondsScroll.Tag = "";
                    }
                    if (this.timer_AutoSecondsScroll.Tag.ToString().Equals(""))
                    {
                        this.timer_AutoSecondsScroll.Enabled = true;
                        this.timer_AutoSecondsScroll_Tick(this.timer_AutoSecondsScroll, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Loads the colour table once. nms_interval from its first row becomes the repeat interval
        /// of the slide-in, in milliseconds, and 0 or a failed read gives 30000. The window is
        /// parked off-screen at (screen width + 30, screen height − window height − 50); for
        /// example, on a 1920×1080 screen with a 200-pixel-tall window it is placed at (1950, 830).
        /// The first tick then runs before the form is shown.
        /// </summary>
        private void BackupNotify_Load(object sender, EventArgs e)
        {
            GlobalVariables.ReadINI();
            this.spc_Message.Panel2Collapsed = true;
            int interval = 0;
            try
            {
                this.dtNotifyColorSetting = Calleria.Tools.Common.SQLDT.dataTable("select * from notify_message_setting", GlobalVariables.SqlConnectionString, 500);
                interval = Convert.ToInt32(this.dtNotifyColorSetting.Rows[0]["nms_interval"].ToString());
            }
            catch (Exception)
            {
            }
            if (interval.Equals(0))
            {
                interval = 30000;
            }
            this.timer_AutoSecondsScroll.Interval = interval;
            this.Location = new Point(resolution.Width + 30, resolution.Height - (this.Height + 50));
            this.trayIcon.Visible = false;
            this.trayIcon.Tag = "";
            this.Tag = "";
            this.timer1_Tick(this.timer1, new EventArgs());
            this.timer1.Interval = 10000;
            // timer1 is enabled even if the first tick started a download. ProgressChanged turns
            // it off again on each progress event.
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// Stops the slide-in, hold and slide-out timers and re-applies the colours for the current
        /// flags. With true it starts the slide-out at once. With false it ends the cycle: it parks
        /// the window off-screen and restarts timer1. The false path is how polling resumes after a
        /// slide-out finishes.
        /// </summary>
        private void PopupWindowHide(bool ClickOnPopupWindowCloseButton)
        {
            this.timerOutWindowScroll.Enabled = false;
            this.timerInWindowScroll.Enabled = false;
            this.timerWindowDelayAndOut.Enabled = false;
            if (ThisIsDiskFreeSpaceCheckPopup && !ThisIsManualBackupRemainder)
            {
                setColorSetting(NotifyColorTag.SDFSC);
            }
            else if (!ThisIsDiskFreeSpaceCheckPopup && ThisIsManualBackupRemainder)
            {
                setColorSetting(NotifyColorTag.MBR);
            }
            else if (!ThisIsDiskFreeSpaceCheckPopup && !ThisIsManualBackupRemainder)
            {
                setColorSetting(NotifyColorTag.IISBACKUP);
            }
            if (ClickOnPopupWindowCloseButton)
            {
                this.timerOutWindowScroll.Enabled = true;
                this.timerOutWindowScroll_Tick(this.timerOutWindowScroll, new EventArgs());
            }
            else
            {
                this.timer1.Enabled = true;
                this.Location = new Point(resolution.Width + 30, resolution.Height - (this.Height + 50));
            }
        }

        /// <summary>
        /// Takes down the fixed window. It restores transparency, removes the border and caption,
        /// parks it off-screen and leaves it visible there, and clears windowShowNow so the scroll
        /// timers work again.
        /// </summary>
        private void FixedPopupWindowHide()
        {
            if (ThisIsDiskFreeSpaceCheckPopup && !ThisIsManualBackupRemainder)
            {
                setColorSetting(NotifyColorTag.SDFSC);
            }
            else if (!ThisIsDiskFreeSpaceCheckPopup && ThisIsManualBackupRemainder)
            {
                setColorSetting(NotifyColorTag.MBR);
            }
            else if (!ThisIsDiskFreeSpaceCheckPopup && !ThisIsManualBackupRemainder)
            {
                setColorSetting(NotifyColorTag.IISBACKUP);
            }
            this.Visible = false;
            this.AllowTransparency = true;
            this.Text = "";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new Point(resolution.Width + 30, resolution.Height - (this.Height + 50));
            this.Visible = true;
            this.windowShowNow = false;
        }

        private void but_HideWindow_Click(object sender, EventArgs e)
        {
            PopupWindowHide(true);
        }

        /// <summary>
        /// Moves the window 20 pixels left per tick until its right edge is inside the screen, then
        /// starts the 5-second hold. Example: with a 1920-pixel screen and a 421-pixel window
        /// starting at 1950, 23 moves bring the left edge to 1490.
        /// </summary>
        private void timerInWindowScroll_Tick(object sender, EventArgs e)
        {
            if (this.windowShowNow)
            {
                return;
            }
            this.timerWindowDelayAndOut.Enabled = false;
            int cwidth = resolution.Width;
            int pleft = this.Left + this.Width;
            if (pleft < cwidth)
            {
                this.timerInWindowScroll.Enabled = false;
                this.timerWindowDelayAndOut.Enabled = true;
            }
            else
            {
                this.Location = new Point(this.Left - 20, resolution.Height - (this.Height + 50));
                this.Visible = true;
            }
        }

        /// <summary>
        /// Moves the window 20 pixels right per tick until its left edge is past the screen width,
        /// then hides it and calls PopupWindowHide(false), which restarts timer1. Example: from
        /// 1490, 22 moves reach 1930, and the next tick ends the slide.
        /// </summary>
        private void timerOutWindowScroll_Tick(object sender, EventArgs e)
        {
            if (this.windowShowNow)
            {
                return;
            }
            this.timerInWindowScroll.Enabled = false;
            if (resolution.Width < this.Left)
            {
                this.Visible = false;
                this.timerOutWindowScroll.Enabled = false;
                PopupWindowHide(false);
            }
            else
            {
                this.Location = new Point(this.Left + 20, resolution.Height - (this.Height + 50));
            }
        }

        /// <summary>
        /// Runs once after the hold interval (5000 ms in the designer), then hands over to the
        /// slide-out.
        /// </summary>
        private void timerWindowDelayAndOut_Tick(object sender, EventArgs e)
        {
            if (this.windowShowNow)
            {
                return;
            }
            this.timerWindowDelayAndOut.Enabled = false;
            this.timerOutWindowScroll.Enabled = true;
            this.timerOutWindowScroll_Tick(this.timerOutWindowScroll, new EventArgs());
        }

        /// <summary>
        /// Repeats on its own interval to show the last message again. isDND ends up true only when
        /// isDNDNotify is false and taskList returns false; then it pauses timer1 and slides in.
        /// When taskList returns true the cycle is ended instead. With isDNDNotify true it does
        /// nothing, apart from marking the tag.
        /// </summary>
        private void timer_AutoSecondsScroll_Tick(object sender, EventArgs e)
        {
            if (this.windowShowNow)
            {
                return;
            }
            this.timer_AutoSecondsScroll.Tag = "1";
            bool isDND = this.isDNDNotify ? false : true;
            if (isDND)
            {
                Task task = new Task();
                isDND = task.taskList("GarreDor") ? false : true;
                if (isDND)
                {
                    this.timer1.Enabled = false;
                    this.timerInWindowScroll.Enabled = true;
                    this.timerInWindowScroll_Tick(this.timerInWindowScroll, new EventArgs());
                }
                else
                {
                    PopupWindowHide(false);
                }
            }
        }

        /// <summary>
        /// Clicking the tray icon cancels any hold or slide-out and slides the message in again.
        /// The in-scroll tick ignores this while the fixed window is shown.
        /// </summary>
        private void trayIcon_Click(object sender, EventArgs e)
        {
            this.timerOutWindowScroll.Enabled = false;
            this.timerWindowDelayAndOut.Enabled = false;
            this.timerInWindowScroll.Enabled = true;
            this.timerInWindowScroll_Tick(this.timerInWindowScroll, new EventArgs());
        }

        /// <summary>
        /// Applies only to the fixed window, meaning a fixed border with the hide button hidden. It
        /// keeps the window on the primary screen and remembers where it was left. Each correction
        /// sets Location, which raises this event again, and the nested call finds the window in
        /// bounds and stores it. Example: dragging to x = −10 moves it to x = 50.
        /// </summary>
        private void BackupNotify_LocationChanged(object sender, EventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.FixedSingle && !this.but_HideWindow.Visible)
            {
                bool ispointLocationChanged = false;
                if (this.Location.X <= 0)
                {
                    ispointLocationChanged = true;
                    this.pointFixedWindowCurrentLocation = new Point(50, this.Location.Y);
                    this.Location = this.pointFixedWindowCurrentLocation;
                }
                if (this.Location.Y < 0)
                {
                    ispointLocationChanged = true;
                    this.pointFixedWindowCurrentLocation = new Point(this.Location.X, 0);
                    this.Location = this.pointFixedWindowCurrentLocation;
                }
                if (resolution.Width <= (this.Location.X + this.Width))
                {
                    ispointLocationChanged = true;
                    this.pointFixedWindowCurrentLocation = new Point(resolution.Width - (this.Width + 50), this.Location.Y);
                    this.Location = this.pointFixedWindowCurrentLocation;
                }
                if (resolution.Height <= (this.Location.Y + this.Height))
                {
                    ispointLocationChanged = true;
                    this.pointFixedWindowCurrentLocation = new Point(this.Location.X, resolution.Height - (this.Height + 50));
                    this.Location = this.pointFixedWindowCurrentLocation;
                }
                if (!ispointLocationChanged)
                {
                    this.pointFixedWindowCurrentLocation = this.Location;
                }
            }
        }

        /// <summary>
        /// On the server, picks a save folder by priority: the default manual location, then the
        /// saved manual location, then the backup location plus ManualBackup, and otherwise the
        /// install Backup folder, created if missing, plus ManualBackup. The folder dialog opens on
        /// that choice and the backup starts. On a client it stores an encrypted snooze time.
        /// </summary>
        private void butLatter_Click(object sender, EventArgs e)
        {
            try
            {
                GlobalVariables.ReadINI();
                if (GlobalVariables.IsServer)
                {
                    if (this.ManualBackupProcessGoingOn)
                    {
                        return;
                    }
                    // TOP 1 ordered by bs_id descending returns only the newest server setting
                    // row. With no row, all three locations stay empty and the install-folder
                    // fallback is used.
                    DataTable dtBackuplocation = SQLDT.dataTable("select top 1 * from backup_setting where bs_isserver=1 and bs_system_id='" + NewVersionSystemID.get() + "' order by bs_id desc", Calleria.Tools.Common.SQLConnection.getServerConnection(500, ""), 500);
                    this.ManualBackupSavePath = "";
                    string Bs_backup_location = "";
                    string bs_manual_backup_save_location = "";
                    string bs_manual_backup_default_location = "";
                    foreach (DataRow dr in dtBackuplocation.Rows)
                    {
                        Bs_backup_location = dr["Bs_backup_location"].ToString();
                        bs_manual_backup_save_location = dr["bs_manual_backup_save_location"].ToString();
                        bs_manual_backup_default_location = dr["bs_manual_backup_default_location"].ToString();
                    }
                    if (this.ManualBackupSavePath.Equals("") && bs_manual_backup_default_location.Trim().Length > 0)
                    {
                        this.ManualBackupSavePath = bs_manual_backup_default_location;
                    }
                    else if (this.ManualBackupSavePath.Equals("") && bs_manual_backup_save_location.Trim().Length > 0)
                    {
                        this.ManualBackupSavePath = bs_manual_backup_save_location;
                    }
                    else if (this.ManualBackupSavePath.Equals("") && Bs_backup_location.Trim().Length > 0)
                    {
                        this.ManualBackupSavePath = Bs_backup_location + "\\ManualBackup";
                    }
                    else
                    {
                        this.ManualBackupSavePath = GlobalVariables.installpath + "\\Backup";
                        if (!Directory.Exists(this.ManualBackupSavePath))
                        {
                            Directory.CreateDirectory(this.ManualBackupSavePath);
                        }
                        this.ManualBackupSavePath += "\\ManualBackup";
                    }
                    this.ManualBackupSavePath = systemAPI.OpenFolderBrowserDialog(this.ManualBackupSavePath);
                    TakeManualBackup();
                }
                else
                {
                    //clienr remind me later operation added
                    int mbrDays = 0;
                    // The tag holds the day count from the reminder step, or "0" after a tick
                    // without a reminder. ToString reads both.
                    int.TryParse(this.butLatter.Tag.ToString(), out mbrDays);
                    // More than 4 days stores "None", which the reminder step always treats as
                    // due. Otherwise it stores now plus 2 hours in the same invariant "dd-MM-yyyy
                    // hh:mm:ss tt" format the reminder step parses. Example: 3 days snoozes for 2
                    // hours; 5 days refuses and shows the error box.
                    string mbrExit = mbrDays > 4 ? "None" : DateTime.Now.AddHours(2).ToString("dd-MM-yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);// after 2 hrs
                    SetupConfigIni.write("MBRLater", CryptoEngineForLicense.Encrypt(mbrExit), "InstallSettings");
                    if (mbrDays > 4)
                    {
                        MessageBox.Show("Didn't allow due to already " + mbrDays + " days exceeded.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception excp)
            {
                MessageBox.Show(excp.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removing each handler before adding it keeps exactly one subscription per event however
        /// many backups are started. Removing a handler that is not subscribed does nothing.
        /// </summary>
        private void TakeManualBackup()
        {
            this.pbBackupTaken.Visible = true;
            this.butLatter.Text = "Backup going on.....";
            bgw_BackupTaken.DoWork -= new DoWorkEventHandler(bgw_DoWork);
            bgw_BackupTaken.ProgressChanged -= new ProgressChangedEventHandler(bgw_ProgressChanged);
            bgw_BackupTaken.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            bgw_BackupTaken.DoWork += new DoWorkEventHandler(bgw_DoWork);
            bgw_BackupTaken.ProgressChanged += new ProgressChangedEventHandler(bgw_ProgressChanged);
            bgw_BackupTaken.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            bgw_BackupTaken.WorkerReportsProgress = true;
            bgw_BackupTaken.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on a thread-pool thread. All the work happens in the manualBackup constructor call,
        /// and the instance is not kept. Exceptions are swallowed so that RunWorkerCompleted still
        /// runs and clears the flag.
        /// </summary>
        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.ManualBackupProcessGoingOn = true;
                new manualBackup(this.ManualBackupSavePath, false, "", true, false);
            }
            catch { }
        }
        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            butLatter.Refresh();
            this.ManualBackupProcessGoingOn = true;
            this.pbBackupTaken.Refresh();
        }

        /// <summary>
        /// Only the flag is cleared here. The button keeps its "Backup going on" text until a later
        /// tick with a reminder sets it again.
        /// </summary>
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.ManualBackupProcessGoingOn = false;
        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbl_Message;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// The only icon shown in the tray. ni_Stop, ni_Backup, ni_Disable and ni_Reminder are
        /// never made visible; they only hold icons that are copied onto this one.
        /// </summary>
        private System.Windows.Forms.NotifyIcon trayIcon;
        private System.Windows.Forms.NotifyIcon ni_Stop;
        private System.Windows.Forms.NotifyIcon ni_Backup;
        private System.Windows.Forms.NotifyIcon ni_Disable;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.NotifyIcon ni_Reminder;
        private System.Windows.Forms.Label lbl_Title;
        private System.Windows.Forms.Button but_HideWindow;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Timer timerInWindowScroll;
        private System.Windows.Forms.Timer timerOutWindowScroll;
        private System.Windows.Forms.Timer timerWindowDelayAndOut;
        private System.Windows.Forms.Timer timer_AutoSecondsScroll;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.SplitContainer spc_Message;
        private System.Windows.Forms.Button butLatter;
        private System.Windows.Forms.ProgressBar pbBackupTaken;

        /// <summary>
        /// Disposes the designer container, which owns the timers, notify icons and image list
        /// created with it.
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
        /// Builds the controls. timer1 ticks every 10 s, the hold timer after 5 s and the
        /// auto-repeat timer after 30 s (Load replaces this last value). The two scroll timers keep
        /// the WinForms default of 100 ms. The form is topmost, 80 percent opaque, hidden from the
        /// taskbar and placed manually, and the button panel under the message starts collapsed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupNotify));
            this.lbl_Message = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.ni_Stop = new System.Windows.Forms.NotifyIcon(this.components);
            this.ni_Backup = new System.Windows.Forms.NotifyIcon(this.components);
            this.ni_Disable = new System.Windows.Forms.NotifyIcon(this.components);
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.but_HideWindow = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lbl_Title = new System.Windows.Forms.Label();
            this.spc_Message = new System.Windows.Forms.SplitContainer();
            this.pbBackupTaken = new System.Windows.Forms.ProgressBar();
            this.butLatter = new System.Windows.Forms.Button();
            this.ni_Reminder = new System.Windows.Forms.NotifyIcon(this.components);
            this.timerInWindowScroll = new System.Windows.Forms.Timer(this.components);
            this.timerOutWindowScroll = new System.Windows.Forms.Timer(this.components);
            this.timerWindowDelayAndOut = new System.Windows.Forms.Timer(this.components);
            this.timer_AutoSecondsScroll = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Message)).BeginInit();
            this.spc_Message.Panel1.SuspendLayout();
            this.spc_Message.Panel2.SuspendLayout();
            this.spc_Message.SuspendLayout();
            this.SuspendLayout();
            this.lbl_Message.BackColor = System.Drawing.Color.Turquoise;
            this.lbl_Message.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_Message.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_Message.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Message.ForeColor = System.Drawing.Color.Black;
            this.lbl_Message.Location = new System.Drawing.Point(0, 0);
            this.lbl_Message.Name = "lbl_Message";
            this.lbl_Message.Size = new System.Drawing.Size(421, 128);
            this.lbl_Message.TabIndex = 0;
            this.lbl_Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.trayIcon.Visible = true;
            this.trayIcon.Click += new System.EventHandler(this.trayIcon_Click);
            this.ni_Stop.Icon = ((System.Drawing.Icon)(resources.GetObject("ni_Stop.Icon")));
            this.ni_Backup.Icon = ((System.Drawing.Icon)(resources.GetObject("ni_Backup.Icon")));
            this.ni_Disable.Icon = ((System.Drawing.Icon)(resources.GetObject("ni_Disable.Icon")));
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Main.Panel1.Controls.Add(this.progressBar1);
            this.spc_Main.Panel1.Controls.Add(this.but_HideWindow);
            this.spc_Main.Panel1.Controls.Add(this.lbl_Title);
            this.spc_Main.Panel2.Controls.Add(this.spc_Message);
            this.spc_Main.Size = new System.Drawing.Size(421, 179);
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 3;
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(421, 10);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            this.but_HideWindow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_HideWindow.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.but_HideWindow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.but_HideWindow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.but_HideWindow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_HideWindow.ImageIndex = 0;
            this.but_HideWindow.ImageList = this.imageList1;
            this.but_HideWindow.Location = new System.Drawing.Point(381, 1);
            this.but_HideWindow.Name = "but_HideWindow";
            this.but_HideWindow.Size = new System.Drawing.Size(38, 35);
            this.but_HideWindow.TabIndex = 2;
            this.but_HideWindow.UseVisualStyleBackColor = true;
            this.but_HideWindow.Click += new System.EventHandler(this.but_HideWindow_Click);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "if_close2_1814078.ico");
            this.lbl_Title.BackColor = System.Drawing.Color.PaleTurquoise;
            this.lbl_Title.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_Title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_Title.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_Title.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Title.ForeColor = System.Drawing.Color.Black;
            this.lbl_Title.Location = new System.Drawing.Point(0, 0);
            this.lbl_Title.Name = "lbl_Title";
            this.lbl_Title.Size = new System.Drawing.Size(421, 50);
            this.lbl_Title.TabIndex = 1;
            this.lbl_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.spc_Message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Message.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Message.IsSplitterFixed = true;
            this.spc_Message.Location = new System.Drawing.Point(0, 0);
            this.spc_Message.Name = "spc_Message";
            this.spc_Message.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Message.Panel1.Controls.Add(this.lbl_Message);
            this.spc_Message.Panel2.BackColor = System.Drawing.Color.PaleTurquoise;
            this.spc_Message.Panel2.Controls.Add(this.pbBackupTaken);
            this.spc_Message.Panel2.Controls.Add(this.butLatter);
            this.spc_Message.Panel2Collapsed = true;
            this.spc_Message.Size = new System.Drawing.Size(421, 128);
            this.spc_Message.SplitterDistance = 97;
            this.spc_Message.SplitterWidth = 1;
            this.spc_Message.TabIndex = 1;
            this.pbBackupTaken.BackColor = System.Drawing.Color.Orange;
            this.pbBackupTaken.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbBackupTaken.Location = new System.Drawing.Point(0, 0);
            this.pbBackupTaken.Name = "pbBackupTaken";
            this.pbBackupTaken.Size = new System.Drawing.Size(215, 46);
            this.pbBackupTaken.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbBackupTaken.TabIndex = 2;
            this.pbBackupTaken.Visible = false;
            this.butLatter.BackColor = System.Drawing.Color.Goldenrod;
            this.butLatter.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butLatter.Dock = System.Windows.Forms.DockStyle.Right;
            this.butLatter.ForeColor = System.Drawing.Color.DarkBlue;
            this.butLatter.Location = new System.Drawing.Point(-57, 0);
            this.butLatter.Name = "butLatter";
            this.butLatter.Size = new System.Drawing.Size(207, 46);
            this.butLatter.TabIndex = 0;
            this.butLatter.Tag = "0";
            this.butLatter.Text = "Remind me later";
            this.butLatter.UseVisualStyleBackColor = false;
            this.butLatter.Click += new System.EventHandler(this.butLatter_Click);
            this.ni_Reminder.Icon = ((System.Drawing.Icon)(resources.GetObject("ni_Reminder.Icon")));
            this.timerInWindowScroll.Tick += new System.EventHandler(this.timerInWindowScroll_Tick);
            this.timerOutWindowScroll.Tick += new System.EventHandler(this.timerOutWindowScroll_Tick);
            this.timerWindowDelayAndOut.Interval = 5000;
            this.timerWindowDelayAndOut.Tick += new System.EventHandler(this.timerWindowDelayAndOut_Tick);
            this.timer_AutoSecondsScroll.Interval = 30000;
            this.timer_AutoSecondsScroll.Tick += new System.EventHandler(this.timer_AutoSecondsScroll_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(421, 179);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackupNotify";
            this.Opacity = 0.8D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.BackupNotify_Load);
            this.Shown += new System.EventHandler(this.BackupNotify_Shown);
            this.LocationChanged += new System.EventHandler(this.BackupNotify_LocationChanged);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_Message.Panel1.ResumeLayout(false);
            this.spc_Message.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Message)).EndInit();
            this.spc_Message.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
