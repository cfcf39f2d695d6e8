using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Calleria.Activation;
using Xunit;

namespace Backend.Tests.Services
{
    /// <summary>melteLor's timer jobs (006), run through the service's own classes on the stand-ins.</summary>
    [Collection("Services install")]
    public class MelteLorTests
    {
        private readonly ServicesInstall install;

        public MelteLorTests(ServicesInstall install)
        {
            this.install = install;
        }

        /// <summary>
        /// The automatic full backup (AutoBackupProcess -> AutoBackup.TakeBackup): every listed database is backed up
        /// into the weekday folder and the .bak files are zipped with 7z, leaving Full_&lt;db&gt;_&lt;version&gt;.zip.
        /// </summary>
        [Fact]
        public void AutoBackupLeavesAZippedFullBackup()
        {
            string location = Path.Combine(install.InstallPath, "AutoBackupTest");
            install.Execute("delete from backup_setting; delete from backup_setting_db_name_list; delete from database_backup_system_registry; " +
                "insert into database_backup_system_registry (dbsr_system_id) values ('" + NewVersionSystemID.get() + "'), ('" + NewVersionSystemID.get() + "'); " +
                "insert into backup_setting (Bs_isServer, bs_system_id, Bs_autobackup, bs_autobackup_location) values (1, '" + NewVersionSystemID.get() + "', 1, '" + location + "'); " +
                "insert into backup_setting_db_name_list (bsdnl_dbname) values ('calleria')");
            var timer = new System.Timers.Timer(30000) { AutoReset = true };

            // two registry rows of this system repeat its settings row in the join: the settings are read all the same
            Assert.True(System.Threading.Tasks.Task.Run(() => new melteLor.AutoBackupProcess().checkAutoBackupProcess(timer)).Wait(120000), "the backup settings were never read");

            string folder = Path.Combine(location, DateTime.Now.DayOfWeek.ToString());
            for (int i = 0; i < 100 && !timer.Enabled; i++) { System.Threading.Thread.Sleep(200); }
            timer.Stop();
            Assert.True(Directory.GetFiles(folder, "Full_calleria_*.zip").Length == 1, install.Logs());
            string zip = Directory.GetFiles(folder, "Full_calleria_*.zip").Single();
            Process list = Process.Start(new ProcessStartInfo("7z", "l \"" + zip + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string listing = list.StandardOutput.ReadToEnd();
            list.WaitForExit();
            Assert.Contains("Full_calleria_", listing);
            Assert.Contains(".bak", listing);
            Assert.Empty(Directory.GetFiles(folder, "*.bak"));
        }

        /// <summary>
        /// The server-backup timer's local fallback (ServerIIS not answering: ApplicationCommon.melteLorDBBackupTaken)
        /// backs the live database up into the folder, zips it and keeps only the zip.
        /// </summary>
        [Fact]
        public void ServerBackupFallbackLeavesTheZippedLocalBackup()
        {
            string folder = Path.Combine(install.InstallPath, "Backup", "Fallback");
            Directory.CreateDirectory(folder);

            Calleria.Tools.Common.ApplicationCommon.melteLorDBBackupTaken(folder, NewVersionSystemID.get());

            Assert.True(Directory.GetFiles(folder).Length == 1 && Directory.GetFiles(folder, "vstsvc_*.zip").Length == 1, install.Logs());
        }

        /// <summary>
        /// CRM posting (PostToCRMServer.Post, the licence timer's second job): the oldest pending row is sent to the
        /// CRM server; the CRM stand-in refuses it (no post id), so the row stays pending for a later tick.
        /// </summary>
        [Fact]
        public void CrmPostingThatTheCrmRefusesStaysPending()
        {
            install.Execute("delete from post_to_crm_server; insert into post_to_crm_server (ptcs_satus, ptcs_data) values ('P', '{\"Category\":\"ServicePack\"}')");

            melteLor.PostToCRMServer.Post();

            Assert.Equal("P", install.Query("select ptcs_satus from post_to_crm_server").Rows[0][0]);
        }
    }
}
