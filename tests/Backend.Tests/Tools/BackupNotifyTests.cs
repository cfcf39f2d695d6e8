extern alias backupnotify;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Backend.Tests.ObsaRen;
using Backend.Tests.SqlServer;
using GarreDor.Common;
using ObsaRen;
using Xunit;
using BackupNotifyForm = backupnotify::Calleria.BackupNotify.BackupNotify;

namespace Backend.Tests.Tools
{
    // The tools' forms and GlobalVariables are process-wide: these tests run one after another.
    [Collection("Tools forms")]
    public class BackupNotifyTests
    {
        /// <summary>ServerIIS (the ObsaRen site) on the install's ServerIISPort, answering each request path with answer(path).</summary>
        private static HttpListener ServerIIS(ToolsDatabase db, Func<string, string> answer)
        {
            int port = StandInServer.FreePort();
            File.WriteAllText(Path.Combine(db.InstallPath, "SetupConfig.ini"), File.ReadAllText(Path.Combine(db.InstallPath, "SetupConfig.ini")).Replace("ServerIISPort=9293", "ServerIISPort=" + port));
            HttpListener serverIIS = new HttpListener();
            serverIIS.Prefixes.Add("http://127.0.0.1:" + port + "/");
            serverIIS.Start();
            new Thread(() =>
            {
                while (serverIIS.IsListening)
                {
                    HttpListenerContext context;
                    try { context = serverIIS.GetContext(); } catch { return; }
                    byte[] body = Encoding.UTF8.GetBytes(answer(context.Request.Url.AbsolutePath));
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return serverIIS;
        }

        [Fact]
        public void ServerShowsTheDiskSpacePopupEvenWhenStoppedForAllClients()
        {
            using (ToolsDatabase db = new ToolsDatabase(isServer: true))
            // the disk-space check: low space, popup stopped for all clients
            using (ServerIIS(db, path => path.EndsWith("/ServerDiskFreeSpaceCheck")
                ? "{\"MinimumDiskFreeSpace\":10,\"DiskFreeSpacePopupStoppedForAllClient\":true,\"PopupMessage\":\"Only 2 GB free on drive C.\",\"Error\":false,\"Message\":\"\"}"
                : "{}"))
            using (BackupNotifyForm form = new BackupNotifyForm())
            using (new ToolsDatabase.DialogCloser(form))
            {
                ToolsDatabase.Call(form, "timer1_Tick", null, EventArgs.Empty);

                Assert.True((bool)ToolsDatabase.Field(form, "ThisIsDiskFreeSpaceCheckPopup"));
                Assert.Equal("Server Alert Information...", form.Text);
            }
        }

        [Fact]
        public void ServerFindsIISRunningWhileItsSiteAnswers()
        {
            using (ToolsDatabase db = new ToolsDatabase(isServer: true))
            {
                // no disk-space popup, no backup reminder: the tick goes on to its IIS (W3SVC) check
                using (ServerIIS(db, path => "{}"))
                using (BackupNotifyForm form = new BackupNotifyForm())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    ToolsDatabase.Call(form, "timer1_Tick", null, EventArgs.Empty);
                }
                string[] logs = Directory.GetFiles(db.InstallPath, "BackupDownloadLog.txt", SearchOption.AllDirectories);
                Assert.NotEmpty(logs);
                Assert.DoesNotContain(logs, log => File.ReadAllText(log).Contains("Windows IIS service"));
            }
        }

        [Fact]
        public void ServerManualBackupZipsTheDatabaseIntoItsFolder()
        {
            using (ToolsDatabase db = new ToolsDatabase(isServer: true))
            {
                ToolsDatabase.CopyProgramFile(db.InstallPath, "024_Calleria/src/Calleria/BackupNotify", "Zip/7z.exe");
                string folder = Path.Combine(db.InstallPath, "Backup");
                Directory.CreateDirectory(folder);
                string systemId = Calleria.Activation.NewVersionSystemID.get();
                db.Execute("insert into backup_setting (Bs_isServer, bs_system_id, bs_manual_backup_default_location) values (1, '" + systemId + "', '" + folder + "')");
                db.Execute("insert into database_backup_system_registry (dbsr_system_id) values ('" + systemId + "')");

                using (ToolsDatabase.Opener opener = new ToolsDatabase.Opener())
                using (BackupNotifyForm form = new BackupNotifyForm())
                using (ToolsDatabase.DialogCloser closer = new ToolsDatabase.DialogCloser(form))
                {
                    // The reminder's button on the server: the folder dialog (left at the default folder), then the backup runs on.
                    ToolsDatabase.Call(form, "butLatter_Click", null, EventArgs.Empty);
                    // The backup runs on the form's worker to its end (a message it shows later would outlive the test).
                    System.ComponentModel.BackgroundWorker worker = (System.ComponentModel.BackgroundWorker)ToolsDatabase.Field(form, "bgw_BackupTaken");
                    Stopwatch wait = Stopwatch.StartNew();
                    while ((worker.IsBusy || !folder.Equals(db.Query("select bs_manual_backup_save_location from backup_setting").Rows[0][0])) && wait.Elapsed.TotalSeconds < 120)
                    {
                        Application.DoEvents();
                        Thread.Sleep(200);
                    }
                    // The saved backup's folder is opened, with no error after it (only the folder dialog was shown).
                    Assert.Equal(new[] { folder }, opener.Opened());
                    Assert.All(closer.Seen, s => Assert.StartsWith("Browse For Folder", s));
                }
                Assert.Single(Directory.GetFiles(folder, "mnu_calleria_*.zip"));
            }
        }

        [Fact]
        public void ClientRemindLaterHidesTheManualBackupReminderOnAMonthFirstCulture()
        {
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (ToolsDatabase db = new ToolsDatabase(isServer: false))
                using (ServerIIS(db, path => path.EndsWith("/ManualBackupRemainder")
                    ? "{\"TotalDaysPending\":3,\"RemainderMessage\":\"Manual backup is not taken for the last 3 days.\",\"Error\":false,\"Message\":\"\"}"
                    : "{}"))
                using (BackupNotifyForm form = new BackupNotifyForm())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    ToolsDatabase.Call(form, "timer1_Tick", null, EventArgs.Empty);
                    Assert.True((bool)ToolsDatabase.Field(form, "ThisIsManualBackupRemainder"));

                    ToolsDatabase.Call(form, "butLatter_Click", null, EventArgs.Empty);
                    ToolsDatabase.Call(form, "timer1_Tick", null, EventArgs.Empty);

                    Assert.False((bool)ToolsDatabase.Field(form, "ThisIsManualBackupRemainder"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// The date-changed alert compares the dates the main program recorded with the server's date
        /// (ApplicationCommon.GetServerDateTime); the alert itself needs the main program running.
        /// </summary>
        [Fact]
        public void ServerDateForTheDateChangedAlertIsTheServersToday()
        {
            using (new ToolsDatabase())
            {
                string today = Calleria.Tools.Common.ApplicationCommon.GetServerDateTime(Calleria.Tools.Common.ApplicationCommon.ServerDateTimeFormat.ymd);

                Assert.Equal(DateTime.Today, DateTime.Parse(today, System.Globalization.CultureInfo.InvariantCulture).Date);
            }
        }

        [Fact]
        public void ClientKeepsPollingWhenTheBackupDownloadCannotStart()
        {
            using (ToolsDatabase db = new ToolsDatabase(isServer: false))
            // A backup is ready, but its URL is longer than a URI may be: the download cannot start.
            using (ServerIIS(db, path => path.EndsWith("/BackupFileAction")
                ? "{\"BackupURL\":\"" + new string('a', 70000) + "\",\"BackupProcessStarted\":false,\"Error\":false,\"Message\":\"\"}"
                : path.EndsWith("/objDownloadBackupFileResponce") ? "{\"AllowDownload\":true,\"Error\":false,\"Message\":\"\"}" : "{}"))
            using (BackupNotifyForm form = new BackupNotifyForm())
            using (new ToolsDatabase.DialogCloser(form))
            {
                ToolsDatabase.Call(form, "timer1_Tick", null, EventArgs.Empty);

                Assert.Equal("", ToolsDatabase.Field(form, "DownloadSaveLocation"));
                Assert.True(((System.Windows.Forms.Timer)ToolsDatabase.Field(form, "timer1")).Enabled);
            }
        }

        [Fact]
        public void ClientDownloadsTheServerBackupAndReportsItSaved()
        {
            using (ToolsDatabase db = new ToolsDatabase(isServer: false))
            using (ServerIISSite site = new ServerIISSite())
            {
                // The client system works on the server's database, and finds the site through its SetupConfig.ini.
                string config = Path.Combine(db.InstallPath, "Config.ini");
                File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "ServerName=.*", "ServerName=" + new SqlConnectionStringBuilder(site.ConnectionString).DataSource));
                GlobalVariables.ReadINI();
                string backupdb = Path.Combine(site.SitePath, "backupdb");
                // The site's background collector (online orders, disk space) is not part of this job: it stays paused.
                string setup = Path.Combine(site.InstallPath, "SetupConfig.ini");
                File.WriteAllText(setup, File.ReadAllText(setup).Replace("ServerIISBGStopped=0", "ServerIISBGStopped=1"));

                using (BackupNotifyForm form = new BackupNotifyForm())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    // The first tick registers this system for the server backup.
                    ToolsDatabase.Call(form, "timer1_Tick", null, EventArgs.Empty);
                    new ServerIISRequest().TakeBackup();
                    string zip = Path.Combine(backupdb, "backupbrief", "systemwisebackup.zip");
                    long size = new FileInfo(zip).Length;

                    ToolsDatabase.Call(form, "timer1_Tick", null, EventArgs.Empty);
                    // The download runs on: its Completed handler reports the saved file back and clears the download state last.
                    Stopwatch wait = Stopwatch.StartNew();
                    while (!((string)ToolsDatabase.Field(form, "DownloadServerBackupURL")).Equals("") && wait.Elapsed.TotalSeconds < 60)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }

                    string saved = Path.Combine(db.InstallPath, "Backup", DateTime.Now.DayOfWeek.ToString(), "calleria_" + GlobalVariables.SqlVersion + ".zip");
                    Assert.Equal(size, new FileInfo(saved).Length);
                    Assert.False(File.Exists(zip));
                }
            }
        }
    }
}
