using System.Data;
using System.IO;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.ServicePack;
using Xunit;

namespace Backend.Tests.ServicePack
{
    [Collection("Service pack install")]
    public class ServicePackTests
    {
        [Fact]
        public void PatchProcess_RunsTheNewerVersionScriptsAndRecordsTheVersion()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                Pack(install, "create table sp_new (id int)\nGO\ninsert into sp_new (id) values (60)\nGO\n");
                bool enableApply;

                bool completed = Start(install, false, out enableApply);

                string log = File.ReadAllText(install.Path_("ServicePackLog", "ServicePackLog3001.60.log"));
                Assert.True(completed, log);
                Assert.Contains("Service Pack Applied Successfully.", log);
                Assert.Equal(60, install.Query("select id from sp_new").Rows[0]["id"]);
                Assert.Equal(0, install.Query("select count(*) from sys.tables where name='sp_old'").Rows[0][0]);
                Assert.Equal("3001.60", install.Query("select rm_version from registration_master").Rows[0]["rm_version"]);
            }
        }

        [Fact]
        public void PatchProcess_AFailedScriptRevertsTheDatabaseToItsBackup()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                Pack(install, "create table sp_new (id int)\nGO\ninsert into sp_missing (id) values (60)\nGO\n");
                bool enableApply;

                bool completed = Start(install, false, out enableApply);
                // the form's second call after a failed pass
                bool reverted = Start(install, true, out enableApply);

                Assert.False(completed);
                Assert.False(enableApply);
                Assert.True(reverted);
                Assert.Equal(0, install.Query("select count(*) from sys.tables where name='sp_new'").Rows[0][0]);
                Assert.Equal("3001.50", install.Query("select rm_version from registration_master").Rows[0]["rm_version"]);
            }
        }

        [Fact]
        public void ServicePackSetting_SavesTheTickedOptionsAsYesNoInPatchConfig()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                string patchConfig = install.Write("[AppSettings]\nVersion=3001.60\n[DATABASE_HEALTH_CHECK]\nStatus=No\nDBLIST=calleria\n[IIS_SERVICE]\nStatus=Yes\n", "ServicePack", "PATCHCONFIG.INI");
                using (Calleria.ServicePack.ServicePack form = new Calleria.ServicePack.ServicePack(Calleria.ServicePack.ServicePack.runType.innosp, Calleria.ServicePack.ServicePack.runType.innosp, false, ""))
                {
                    Backend.Tests.Tools.ToolsDatabase.SetField(form, "patchConfigFileWithPath", patchConfig);
                    Backend.Tests.Tools.ToolsDatabase.Call(form, "but_Setting_Click", form, System.EventArgs.Empty);
                    DataGridView settings = (DataGridView)Backend.Tests.Tools.ToolsDatabase.Field(form, "dgv_SPConfigSetting");
                    Assert.Equal("Check Database Health", settings.Rows[0].HeaderCell.Value);
                    settings.Rows[0].Cells["Value"].Value = true;
                    Backend.Tests.Tools.ToolsDatabase.Call(form, "but_SaveSPConfigSetting_Click", form, System.EventArgs.Empty);
                }

                GarreDor.Common.IniParser saved = new GarreDor.Common.IniParser(patchConfig);
                Assert.Equal("Yes", saved.GetSetting("DATABASE_HEALTH_CHECK", "Status"));
                Assert.Equal("calleria", saved.GetSetting("DATABASE_HEALTH_CHECK", "DBLIST"));
                Assert.Equal("Yes", saved.GetSetting("IIS_SERVICE", "Status"));
                // an option the file did not have is written as No
                Assert.Equal("No", saved.GetSetting("DATABASE_DBCC", "Status"));
            }
        }

        /// <summary>A service pack 3001.60 in the install's ServicePack folder over a database at 3001.50.</summary>
        private static void Pack(ServicePackInstall install, string newScript)
        {
            install.Execute("insert into registration_master (rm_customerid, rm_version) values (0, '3001.50')");
            install.Write("[AppSettings]\nVersion=3001.60\nMinimumVersion=0\n[IIS_SERVICE]\nStatus=No\n[DATABASE_SHRINK]\nStatus=No\n"
                + "[DATABASE_COMPATIBILITY_LEVEL_CHECK]\nStatus=No\nDBLIST=\n[SCRIPT]\n3001.40=old.sql\n3001.60=new.sql\n", "ServicePack", "PATCHCONFIG.INI");
            install.Write("create table sp_old (id int)\nGO\n", "ServicePack", "Scripts", "old.sql");
            install.Write(newScript, "ServicePack", "Scripts", "new.sql");
            // the pack's own installer (copies the program files; nothing to copy in this pack)
            ServicePackInstall.Executable(install.Write("#!/bin/sh\nexit 0\n", "ServicePack", "CalleriaServicePack.exe"));
        }

        /// <summary>patchProcess.start as the ServicePack form calls it.</summary>
        private static bool Start(ServicePackInstall install, bool revert, out bool enableApply)
        {
            DataTable dtFileCopy = new DataTable();
            dtFileCopy.Columns.Add("Old", typeof(string));
            dtFileCopy.Columns.Add("New", typeof(string));
            return patchProcess.start(new PatchLog(install.Path_("ServicePackLog"), new RichTextBox()), install.InstallPath, install.Path_("ServicePack"),
                3001.50m, 3001.60m, Calleria.ServicePack.ServicePack.runType.innosp, new RichTextBox(), install.Path_("ServicePack", "PATCHCONFIG.INI"), new ProgressBar(),
                revert, false, out enableApply, false, ref dtFileCopy, "VSTSSP", "revert_", new objActivationResponce());
        }

        [Fact]
        public void UploadServicePack_StoresThePackFolderZippedForTheClients()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                install.Write("[AppSettings]\nVersion=3001.60\n", "ServicePack", "PATCHCONFIG.INI");
                install.Write("program", "ServicePack", "Bin", "Calleria.ServicePack.exe");
                install.Write("create table x (id int)", "ServicePack", "Scripts", "new.sql");

                UploadServicePack.Upload(new PatchLog(install.Path_("ServicePackLog"), null), install.InstallPath, 3001.50m, 3001.60m, null, null, false, install.Server.ConnectionString(), "");

                DataTable dt = install.Query("select aspf_version, aspf_files from auto_service_pack_files");
                Assert.Equal(1, dt.Rows.Count);
                Assert.Equal(3001.60, (double)dt.Rows[0]["aspf_version"], 2);
                File.WriteAllBytes(install.Path_("stored.zip"), (byte[])dt.Rows[0]["aspf_files"]);
                Assert.Contains("Bin/Calleria.ServicePack.exe", Run("7z", "l \"" + install.Path_("stored.zip") + "\""));
                // the server's scripts stay out of the clients' pack
                Assert.False(Directory.Exists(install.Path_("ServicePack", "Scripts")));
            }
        }

        [Fact]
        public void ApplyDownloadServicePack_AutospAppliesThePackStoredInTheDatabase()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                // the program in the install folder (where it finds Config.ini)
                string bin = Path.GetDirectoryName(new System.Uri(typeof(Calleria.ApplyDownloadServicePack.AutoServicePackDownloadFromDB).Assembly.CodeBase).LocalPath);
                foreach (string file in new[] { "Calleria.ApplyDownloadServicePack.exe", "Calleria.Common.dll", "GarreDor.Common.dll", "Newtonsoft.Json.dll" })
                {
                    File.Copy(Path.Combine(bin, file), install.Path_(file));
                }
                // the pack: its service pack program here records how it was started and reports success
                ServicePackInstall.Executable(install.Write("#!/bin/sh\nhere=\"$(dirname \"$0\")/../..\"\necho \"$@\" > \"$here/started.txt\"\ntouch \"$here/ServicePackLog/ServicePack.suc\"\n", "pack", "Bin", "Calleria.ServicePack.exe"));
                install.Write("[AppSettings]\nVersion=3001.60\n", "pack", "PATCHCONFIG.INI");
                Run("7z", "a -tzip \"" + install.Path_("pack.zip") + "\" -r \"" + install.Path_("pack") + "/*\"");
                using (System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(install.Server.ConnectionString()))
                {
                    con.Open();
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("insert into auto_service_pack_files (aspf_version, aspf_files) values (3001.60, @files)", con);
                    cmd.Parameters.AddWithValue("@files", File.ReadAllBytes(install.Path_("pack.zip")));
                    cmd.ExecuteNonQuery();
                }

                Run("mono", "\"" + install.Path_("Calleria.ApplyDownloadServicePack.exe") + "\" autosp 3001.60 3001.50");

                Assert.Equal("autosp", File.ReadAllText(install.Path_("started.txt")).Trim());
                Assert.True(File.Exists(install.Path_("autopatch", "PATCHCONFIG.INI")));
                Assert.Contains("ServicePack.suc file deleted", File.ReadAllText(install.Path_("ServicePackLog", "CalleriaApplyDownloadServicePackLog.txt")));
            }
        }

        [Fact]
        public void MVerticalSetup_RestoresTheVerticalDatabaseAndWritesItsConfiguration()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                string backup = install.Path_("FreshDB", "3001.60.bak");
                Directory.CreateDirectory(Path.GetDirectoryName(backup));
                install.Execute("insert into registration_master (rm_customerid, rm_version) values (0, '3001.60')");
                install.Execute("BACKUP DATABASE calleria TO DISK = N'" + backup + "'");
                Calleria.mVerticalSetup.mVerticalSetup wizard;
                // the wizard's lists come from the CRM licence server, which refuses: its message is closed
                using (new Backend.Tests.Tools.ToolsDatabase.DialogCloser(null))
                {
                    wizard = new Calleria.mVerticalSetup.mVerticalSetup(1, "support", "", 4);
                }
                Calleria.mVerticalSetup.LocalVariable.DatabaseName = "calleria_V5";
                Calleria.mVerticalSetup.LocalVariable.DatabaseMDFName = "calleria_V5.mdf";
                Calleria.mVerticalSetup.LocalVariable.DatabaseLDFName = "calleria_V5_log.ldf";
                Calleria.mVerticalSetup.LocalVariable.InstallPath = install.Path_("mVertical", "V5");
                Directory.CreateDirectory(Calleria.mVerticalSetup.LocalVariable.InstallPath);

                Backend.Tests.Tools.ToolsDatabase.Call(wizard, "RestoreDatabase", backup);
                Backend.Tests.Tools.ToolsDatabase.Call(wizard, "WriteIniFiles");

                Assert.Equal("3001.60", install.Query("select rm_version from calleria_V5.dbo.registration_master").Rows[0]["rm_version"]);
                GarreDor.Common.IniParser config = new GarreDor.Common.IniParser(install.Path_("mVertical", "V5", "Config.ini"));
                Assert.Equal("calleria_V5", config.GetSetting("Config", "SqlDatabaseName"));
                Assert.Equal("127.0.0.1," + install.Server.Port, config.GetSetting("Config", "ServerName"));
                wizard.Dispose();
            }
        }

        private static string Run(string program, string arguments)
        {
            using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000), program + " did not end");
                return output;
            }
        }

    }
}
