extern alias backupnotify;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Backend.Tests.ObsaRen;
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
        [Fact]
        public void ServerShowsTheDiskSpacePopupEvenWhenStoppedForAllClients()
        {
            using (ToolsDatabase db = new ToolsDatabase(isServer: true))
            using (HttpListener serverIIS = new HttpListener())
            {
                // ServerIIS (the ObsaRen site) answers the disk-space check: low space, popup stopped for all clients.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                int port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                File.WriteAllText(Path.Combine(db.InstallPath, "SetupConfig.ini"), File.ReadAllText(Path.Combine(db.InstallPath, "SetupConfig.ini")).Replace("ServerIISPort=9293", "ServerIISPort=" + port));
                serverIIS.Prefixes.Add("http://127.0.0.1:" + port + "/");
                serverIIS.Start();
                new Thread(() =>
                {
                    while (serverIIS.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = serverIIS.GetContext(); } catch { return; }
                        string json = context.Request.Url.AbsolutePath.EndsWith("/ServerDiskFreeSpaceCheck")
                            ? "{\"MinimumDiskFreeSpace\":10,\"DiskFreeSpacePopupStoppedForAllClient\":true,\"PopupMessage\":\"Only 2 GB free on drive C.\",\"Error\":false,\"Message\":\"\"}"
                            : "{}";
                        byte[] body = Encoding.UTF8.GetBytes(json);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();

                using (BackupNotifyForm form = new BackupNotifyForm())
                using (new ToolsDatabase.DialogCloser(form))
                {
                    ToolsDatabase.Call(form, "timer1_Tick", null, EventArgs.Empty);

                    Assert.True((bool)ToolsDatabase.Field(form, "ThisIsDiskFreeSpaceCheckPopup"));
                    Assert.Equal("Server Alert Information...", form.Text);
                }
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
                // The setup's IIS virtual directory "backupdb" of the VServerIIS site (<install>\ServerIIS\backupdb).
                string backupdb = Path.Combine(site.SitePath, "ServerIIS", "backupdb");
                Directory.CreateDirectory(backupdb);
                Process.Start("ln", "-s \"" + backupdb + "\" \"" + Path.Combine(site.SitePath, "backupdb") + "\"").WaitForExit();
                // The site's background collector (online orders, disk space) is not part of this job: it stays paused.
                File.WriteAllText(Path.Combine(site.SitePath, "SetupConfig.ini"), "[InstallSettings]\nServerIISBGStopped=1\n");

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
