using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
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
            string zip = Path.Combine(site.SitePath, "backupdb", "backupbrief", "systemwisebackup.zip");

            new ServerIISRequest().TakeBackup();
            objBackupFileAction offered = new ServerIISRequest().RequestBackupFileAction("");
            long zipSize = new FileInfo(zip).Length;
            // the client downloads it from the site's backupdb folder (BackupNotify)
            byte[] downloaded = new WebClient().DownloadData(new ServerIISRequest().getServerIISUrl(ServerIISURLType.backupdb) + offered.BackupURL);
            objBackupFileAction saved = new ServerIISRequest().RequestBackupFileAction(offered.BackupFileNameWithPath);

            Assert.Equal("backupbrief/systemwisebackup.zip", offered.BackupURL);
            Assert.Equal(zipSize, offered.FileSize);
            Assert.Equal(zipSize, downloaded.Length);
            Assert.False(saved.Error);
            Assert.False(File.Exists(zip));
        }

        [Fact]
        public void Backup_pass_records_its_time_for_each_client_system()
        {
            site.Execute("insert into database_backup_system_registry (dbsr_system_id, dbsr_system_name) values ('CLIENT-2', 'Counter 2')");

            new ServerIISRequest().TakeBackup();

            Assert.Equal(DateTime.Today, Convert.ToDateTime(site.Scalar("select dbsr_backup_ts from database_backup_system_registry where dbsr_system_id = 'CLIENT-2'")).Date);
        }

        [Fact]
        public void Backup_asked_for_again_while_a_pass_runs_leaves_that_pass_marked_running()
        {
            // the refused call logs to the site's database, as the site does
            GarreDor.Common.GlobalVariables.SubApplicationName = GarreDor.Common.GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
            GarreDor.Common.GlobalVariables.SubApplicationInstallationPath = site.InstallPath;
            ServerIISGlobal.BackupProcessStarted = true;
            ServerIISGlobal.BackupProcessMessage = "Database backup going on.....";
            try
            {
                new DatabaseBackupProcess().start();

                Assert.True(ServerIISGlobal.BackupProcessStarted);
                Assert.Equal("Database backup going on.....", ServerIISGlobal.BackupProcessMessage);
            }
            finally
            {
                ServerIISGlobal.BackupProcessStarted = false;
                ServerIISGlobal.BackupProcessMessage = "";
                GarreDor.Common.GlobalVariables.SubApplicationName = GarreDor.Common.GlobalVariables.SubApplicationPropertiesName.None;
                GarreDor.Common.GlobalVariables.SubApplicationInstallationPath = "";
                GarreDor.Common.GlobalVariables.ReadINI();
            }
        }

        [Fact]
        public void Alert_without_an_active_setting_is_refused_and_queued_as_pending()
        {
            string message = new ServerIISRequest().Alert(77, "1");

            Assert.Equal("SMS/Email not active.", message);
            Assert.Equal(1, Convert.ToInt32(site.Scalar("select count(*) from alert_request_pending_data where arpd_ash_id=77")));
        }

        [Fact]
        public void Alert_mail_reaches_the_customer_of_the_script_row_and_the_alerts_own_address()
        {
            site.Execute("insert into mailconfig (mail_id, mail_smtp, mail_port, mail_fromemail, mail_password, mail_default) values (1, '127.0.0.1', @port, 'alerts@shop.example', 'secret', 1)", new SqlParameter("@port", site.SmtpPort));
            site.Execute("insert into alert_setting_head (ash_id, ash_name, ash_mail_config_id, ash_mail_to, ash_mail_subject, ash_mail_content, ash_sqlscript) values (21, 'Bill saved', 1, 'owner@shop.example', 'Your bill', "
                + "'Bill «Bill No» for Rs. «Amount»', 'select sh_billno, sh_billamount, sh_custname + ''@customer.example'' as cus_email from sales_header where sh_seqno = @arg1')");
            site.Execute("insert into alert_field_list (afl_ash_id, afl_field_name, afl_display_name) values (21, 'sh_billno', 'Bill No')");
            site.Execute("insert into alert_field_list (afl_ash_id, afl_field_name, afl_display_name) values (21, 'sh_billamount', 'Amount')");
            site.Execute("insert into alert_to_with_who_category (atwwc_id, atwwc_category, atwwc_lov_sqlscript) values (3, 'Customer', 'select cus_code from customer_master')");
            site.Execute("insert into alert_setting_detail (asd_id, asd_ash_id, asd_atwwc_id, asd_mail, asd_ash_sqlscript_mail_field_name) values (1, 21, 3, 1, 'cus_email')");
            site.Execute("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billno, sh_custname, sh_billamount) values (88, 1, '2024', 4512, 'ravi', 1250.5)");

            string message = new ServerIISRequest().Alert(21, "88");

            string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(site.MailFolder)));
            Assert.Equal("", message);
            Assert.Contains("x-receiver: ravi@customer.example", mail);
            Assert.Contains("x-receiver: owner@shop.example", mail);
            Assert.Contains("Bill 4512 for Rs. 1250.50", mail);
            Assert.Equal(1, Convert.ToInt32(site.Scalar("select asl_status from alert_send_log where asl_ash_id = 21")));
        }

        [Fact]
        public void Alert_mail_whose_cc_addresses_are_all_invalid_still_reaches_its_to_address()
        {
            site.Execute("insert into mailconfig (mail_id, mail_smtp, mail_port, mail_fromemail, mail_password) values (2, '127.0.0.1', @port, 'alerts@shop.example', 'secret')", new SqlParameter("@port", site.SmtpPort));
            site.Execute("insert into alert_setting_head (ash_id, ash_name, ash_mail_config_id, ash_mail_cc, ash_mail_subject, ash_mail_content, ash_sqlscript) values (23, 'Order packed', 2, 'not-an-address', 'Order packed', 'Order packed', 'select ''packer@shop.example'' as mail')");
            site.Execute("insert into alert_to_with_who_category (atwwc_id, atwwc_category, atwwc_lov_sqlscript) values (5, 'Staff', 'select 1 as id')");
            site.Execute("insert into alert_setting_detail (asd_id, asd_ash_id, asd_atwwc_id, asd_mail, asd_ash_sqlscript_mail_field_name) values (3, 23, 5, 1, 'mail')");

            new ServerIISRequest().Alert(23, "");

            string[] mails = Directory.GetFiles(site.MailFolder).Where(f => File.ReadAllText(f).Contains("x-receiver: packer@shop.example")).ToArray();
            Array.ForEach(mails, File.Delete);
            Assert.Single(mails);
        }

        [Fact]
        public void Alert_with_configured_recipients_that_match_no_row_falls_back_to_the_script_row()
        {
            site.Execute("insert into alert_setting_head (ash_id, ash_name, ash_sms_api_id, ash_sms_content, ash_sqlscript) values (25, 'Bill saved', 0, 'Bill saved', 'select ''9840012345'' as mobile')");
            site.Execute("insert into alert_to_with_who_category (atwwc_id, atwwc_category, atwwc_lov_sqlscript, atwwc_lov_sqlscript_pk_field_name, atwwc_lov_sqlscript_mobile_field_name) values (7, 'Customer', 'select cus_code, cus_mobile from customer_master', 'cus_code', 'cus_mobile')");
            site.Execute("insert into alert_setting_detail (asd_id, asd_ash_id, asd_atwwc_id, asd_sms, asd_lov_sqlscript_pk_field_value, asd_ash_sqlscript_mobile_field_name) values (5, 25, 7, 1, '999999', 'mobile')");

            Assert.StartsWith("SMS API not configured.", new ServerIISRequest().Alert(25, ""));
        }

        [Fact]
        public void Alert_finds_the_recipient_whose_text_key_the_script_row_names()
        {
            site.Execute("insert into customer_master (cus_code, cus_name, cus_mobile) values (24, 'meena', '9840054321')");
            site.Execute("insert into alert_setting_head (ash_id, ash_name, ash_sms_api_id, ash_sms_content, ash_sqlscript) values (24, 'Bill saved', 0, 'Bill saved', 'select ''meena'' as cus_ref')");
            site.Execute("insert into alert_to_with_who_category (atwwc_id, atwwc_category, atwwc_lov_sqlscript, atwwc_lov_sqlscript_pk_field_name, atwwc_lov_sqlscript_mobile_field_name) values (6, 'Customer', 'select cus_name, cus_mobile from customer_master', 'cus_name', 'cus_mobile')");
            site.Execute("insert into alert_setting_detail (asd_id, asd_ash_id, asd_atwwc_id, asd_sms, asd_ash_sqlscript_ref_field_name_for_lov_filter) values (4, 24, 6, 1, 'cus_ref')");

            Assert.StartsWith("SMS API not configured.", new ServerIISRequest().Alert(24, ""));
        }

        [Fact]
        public void Sms_only_alert_reports_its_missing_gateway()
        {
            site.Execute("insert into alert_setting_head (ash_id, ash_name, ash_sms_api_id, ash_sms_content, ash_sqlscript) values (22, 'Bill saved', 0, 'Bill saved', 'select ''9840012345'' as mobile')");
            site.Execute("insert into alert_to_with_who_category (atwwc_id, atwwc_category, atwwc_lov_sqlscript) values (4, 'Customer', 'select 1 as id')");
            site.Execute("insert into alert_setting_detail (asd_id, asd_ash_id, asd_atwwc_id, asd_sms, asd_ash_sqlscript_mobile_field_name) values (2, 22, 4, 1, 'mobile')");

            Assert.StartsWith("SMS API not configured.", new ServerIISRequest().Alert(22, ""));
        }

        [Fact]
        public void Consumer_app_lists_a_companys_counter_users_and_checks_the_password()
        {
            site.Execute("insert into company_master (cmp_id, cmp_name, cmp_activemode) values (7, 'Branch Store', 1)");
            site.Execute("insert into user_master (um_id, um_name, um_password, um_roleid) values (71, 'Selvi', @pwd, 4)", new SqlParameter("@pwd", GarreDor.Utilities.CryptoGraphy.EncryptText("s3lvi")));
            site.Execute("insert into counter_master (ctr_id, ctr_name, ctr_companyid) values (71, 'Counter 1', 7)");
            site.Execute("insert into counter_user_mapping (cum_ctr_id, cum_um_id, cum_module_id) values (71, 71, 1)");

            JArray companies = JArray.Parse(site.Post("ServerIIS.svc/CompanyList", "{}"));
            JToken user = Assert.Single(JArray.Parse(site.Post("ServerIIS.svc/ApplicationCounterLoginUsers", "{\"companyid\":7,\"tag\":1}")));
            JObject login = JObject.Parse(site.Post("ServerIIS.svc/ApplicationLoginUsers", "{\"UserName\":\"Selvi\",\"Password\":\"s3lvi\"}"));
            JObject wrong = JObject.Parse(site.Post("ServerIIS.svc/PasswordVerification", new JObject(new JProperty("EcryptedPasswrod", (string)user["um_password"]), new JProperty("Password", "selvi")).ToString()));
            JObject right = JObject.Parse(site.Post("ServerIIS.svc/PasswordVerification", new JObject(new JProperty("EcryptedPasswrod", (string)user["um_password"]), new JProperty("Password", "s3lvi")).ToString()));

            Assert.Contains(companies, c => (string)c["cmp_name"] == "Branch Store");
            Assert.Equal("Selvi", (string)user["um_name"]);
            Assert.Equal(4, (int)user["RoleId"]);
            Assert.False((bool)login["Error"]);
            Assert.Equal(7, (int)login["CompanyId"]);
            Assert.Equal("Password does not match.", (string)wrong["ErrorMessage"]);
            Assert.Equal("", (string)right["ErrorMessage"]);
        }

        [Fact]
        public void Tablet_registers_and_reads_its_racks_per_company()
        {
            site.Execute("insert into company_master (cmp_id, cmp_name, cmp_activemode) values (8, 'Rack Store', 1)");
            site.Execute("insert into Rack_Master (rack_id, Rack_Name, Rack_Companyid, rack_order) values (81, 'R1', 8, 1)");
            site.Execute("insert into Rack_Master (rack_id, Rack_Name, Rack_Companyid, rack_order) values (82, 'R2', 8, 2)");

            JObject registered = JObject.Parse(site.Post("ServerIIS.svc/RegisterDevice", "{\"DeviceId\":\"TAB-8\",\"DeviceName\":\"Packing tablet\",\"CompanyID\":8,\"RackIds\":\"82\"}"));
            JToken company = JArray.Parse(site.Post("ServerIIS.svc/CompanyRackList", "{\"DeviceId\":\"TAB-8\"}")).Single(c => (int)c["cmp_id"] == 8);
            JArray racks = JArray.Parse(new WebClient().DownloadString("http://127.0.0.1:" + site.Port + "/ServerIIS.svc/RackListWithDeviceMappedStatus/8/TAB-8"));

            Assert.True((bool)registered["Registered"]);
            Assert.Equal(new[] { "R1", "R2" }, company["RackList"].Select(r => (string)r["rack_name"]));
            Assert.Equal(new[] { false, true }, racks.Select(r => (bool)r["device_mapped"]));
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

            Assert.Equal(site.InstallPath, osi.InstallPath);
            Assert.True(osi.InstallPathDiskTotalSize > 0);
        }
    }
}
