using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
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
        public void Server_backup_is_offered_to_each_client_system_until_it_reports_the_file_saved()
        {
            string systemID = Calleria.Activation.NewVersionSystemID.get();
            site.Execute("insert into database_backup_system_registry (dbsr_system_id, dbsr_system_name) values (@id, 'Counter 1')", new SqlParameter("@id", systemID));
            string zip = Path.Combine(site.SitePath, "ServerIIS", "backupdb", "backupbrief", "systemwisebackup.zip");

            new ServerIISRequest().TakeBackup();
            objBackupFileAction offered = new ServerIISRequest().RequestBackupFileAction("");
            long zipSize = new FileInfo(zip).Length;
            objBackupFileAction saved = new ServerIISRequest().RequestBackupFileAction(offered.BackupFileNameWithPath);

            Assert.Equal("backupbrief/systemwisebackup.zip", offered.BackupURL);
            Assert.Equal(zipSize, offered.FileSize);
            Assert.False(saved.Error);
            Assert.False(File.Exists(zip));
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
            site.Execute("insert into api_3Party_setting (a3s_id, a3s_name, a3s_active) values (5, 'Shop API', 1)");
            site.Execute("insert into salesorder_header (soh_seqno, soh_companyid, soh_tranyear, soh_billmode, soh_billdate, soh_webapiid, soh_weborderno) values (71, 1, '2024', 0, getdate(), 5, 'W-71')");
            site.Execute("insert into salesorder_header (soh_seqno, soh_companyid, soh_tranyear, soh_billmode, soh_billdate, soh_webapiid, soh_weborderno) values (72, 1, '2024', 0, getdate(), 5, 'W-72')");
            site.Execute("insert into salesorder_adjdtl (soa_orderseqno, soa_ordertranyear, soa_ordercmpid, soa_billseqno, soa_billcmpid, soa_billtranyear) values (71, '2024', 1, 9, 1, '2024')");

            // Read as plain JSON: Mono's DataContractJsonSerializer cannot read the ExceptionObj member back.
            // until a pass published after the inserts has the API (a pass from before, e.g. of another channel, may be there already)
            JArray counts = new JArray();
            for (int i = 0; i < 40 && counts.Count(x => (int?)x["apiid"] == 5 && (string)x["datacount"] == "1/2") < 2; i++)
            {
                Thread.Sleep(1000);
                JObject oodb = JObject.Parse(new ServerIISRequest().OnlineOrderDashboardData());
                counts = oodb["OODBData"].Type == JTokenType.Null || !((string)oodb["OODBData"]).Contains("scriptid") ? new JArray() : JArray.Parse((string)oodb["OODBData"]);
            }

            // today's orders of the API, billed / received (script 1) and the same for the month (script 2)
            Assert.Equal("1/2", (string)counts.First(x => (int)x["scriptid"] == 1 && (int?)x["apiid"] == 5)["datacount"]);
            Assert.Equal("1/2", (string)counts.First(x => (int)x["scriptid"] == 2 && (int?)x["apiid"] == 5)["datacount"]);
        }

        [Fact]
        public void SQL_service_of_the_server_reads_as_running()
        {
            Assert.True(new ServerIISRequest().CheckSQLServiceStatus("MSSQL$SQLEXPRESS"));
        }

        [Fact]
        public void Server_information_of_the_collector_reads_back_on_the_client()
        {
            objServerInformation osi = null;
            for (int i = 0; i < 40 && (osi == null || osi.Version == 0); i++)
            {
                Thread.Sleep(1000);
                osi = ServerIISDataContract.json_To_objServerInformation(new ServerIISRequest().ServerInformationDetail());
            }

            Assert.Equal(site.SitePath, osi.InstallPath);
            Assert.True(osi.InstallPathDiskTotalSize > 0);
        }
    }
}
