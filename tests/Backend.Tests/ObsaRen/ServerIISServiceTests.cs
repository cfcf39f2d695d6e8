using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using ObsaRen;
using Xunit;

namespace Backend.Tests.ObsaRen
{
    /// <summary>
    /// ServerIIS.svc routes asked the way the client systems ask them: through ServerIISRequest.
    /// </summary>
    [Collection("ServerIIS site")]
    public class ServerIISServiceTests
    {
        private readonly ServerIISSite site;

        public ServerIISServiceTests(ServerIISSite site)
        {
            this.site = site;
        }

        [Fact]
        public void ManualBackupRemainder_reports_the_days_since_the_servers_last_manual_backup()
        {
            site.Execute("insert into backup_setting (Bs_isServer, bs_system_id, bs_manual_backup, bs_manual_backup_ts, bs_manual_backup_remainder_days) values (1, 'SRV', 1, @ts, 2)",
                new SqlParameter("@ts", DateTime.Now.AddDays(-5)));

            Tuple<string, int> reminder = new ServerIISRequest().RequestManualBackupRemainder();

            Assert.Equal(5, reminder.Item2);
            Assert.Contains("5 days", reminder.Item1);
        }

        [Fact]
        public void Backup_file_action_offers_the_server_backup_until_the_system_reports_it_saved()
        {
            string systemID = Calleria.Activation.NewVersionSystemID.get();
            site.Execute("insert into database_backup_system_registry (dbsr_system_id, dbsr_system_name) values (@id, 'Counter 1')", new SqlParameter("@id", systemID));
            string brief = Path.Combine(site.SitePath, "ServerIIS", "backupdb", "backupbrief");
            Directory.CreateDirectory(brief);
            File.WriteAllBytes(Path.Combine(brief, "systemwisebackup.zip"), new byte[] { 80, 75, 5, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
            File.WriteAllText(Path.Combine(brief, "clientsystem.txt"), "[System]\n" + systemID + "_Name=Counter 1\n" + systemID + "_Downloaded=No\n" + systemID + "_Excluded=No\n");

            objBackupFileAction offered = new ServerIISRequest().RequestBackupFileAction("");
            objBackupFileAction saved = new ServerIISRequest().RequestBackupFileAction(offered.BackupFileNameWithPath);

            Assert.Equal("backupbrief/systemwisebackup.zip", offered.BackupURL);
            Assert.Equal(22, offered.FileSize);
            Assert.False(saved.Error);
            Assert.False(File.Exists(Path.Combine(brief, "systemwisebackup.zip")));
        }

        [Fact]
        public void Alert_without_an_active_setting_is_refused_and_queued_as_pending()
        {
            string message = new ServerIISRequest().Alert(77, "1");

            Assert.Equal("SMS/Email not active.", message);
            Assert.Equal(1, Convert.ToInt32(site.Scalar("select count(*) from alert_request_pending_data where arpd_ash_id=77")));
        }

        [Fact]
        public void Background_collector_publishes_the_online_order_dashboard()
        {
            // Read as plain JSON: Mono's DataContractJsonSerializer cannot read the ExceptionObj member back.
            JObject oodb = null;
            for (int i = 0; i < 40 && (oodb == null || oodb["ExceptionObj"].Type == JTokenType.Null); i++)
            {
                Thread.Sleep(1000);
                oodb = JObject.Parse(new ServerIISRequest().OnlineOrderDashboardData());
            }

            Assert.Contains("Online order not activate.", (string)oodb["ExceptionObj"]["Message"]);
        }
    }
}
