using System.Data;
using System.IO;
using System.Linq;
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
                // the grants of users_securable_setting are applied after the scripts
                Assert.Contains("Securable Setting Process Check End", log);
                Assert.Equal(60, install.Query("select id from sp_new").Rows[0]["id"]);
                Assert.Equal(0, install.Query("select count(*) from sys.tables where name='sp_old'").Rows[0][0]);
                Assert.Equal("3001.60", install.Query("select rm_version from registration_master").Rows[0]["rm_version"]);
            }
        }

        [Fact]
        public void PatchProcess_RunsTheStatementsAfterTheLastGoOfAScript()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                Pack(install, "create table sp_new (id int)\nGO\ninsert into sp_new (id) values (60)\n");
                bool enableApply;

                bool completed = Start(install, false, out enableApply);

                Assert.True(completed, File.ReadAllText(install.Path_("ServicePackLog", "ServicePackLog3001.60.log")));
                Assert.Equal(1, install.Query("select id from sp_new").Rows.Count);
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

        [Fact]
        public void ServicePack_ReleaseNoteOfThePackIsHandedToTheOpener()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            using (Backend.Tests.Tools.ToolsDatabase.Opener opener = new Backend.Tests.Tools.ToolsDatabase.Opener())
            using (Calleria.ServicePack.ServicePack form = new Calleria.ServicePack.ServicePack(Calleria.ServicePack.ServicePack.runType.innosp, Calleria.ServicePack.ServicePack.runType.innosp, false, ""))
            {
                string note = install.Write("<html><body>3001.60</body></html>", "ServicePack", "ReleaseNote.html");
                Backend.Tests.Tools.ToolsDatabase.SetField(form, "servicePackPath", install.Path_("ServicePack"));
                Backend.Tests.Tools.ToolsDatabase.Call(form, "but_ReleaseNote_Click", form, System.EventArgs.Empty);
                Assert.Equal(new[] { note }, opener.Opened());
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
        public void ApplyDownloadServicePack_AutospStartsTheServicePackProgramOfThePackStoredInTheDatabase()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                // the pack: its own service pack program in its Bin
                CopyProgram(install, "Calleria.ServicePack.exe", "pack", "Bin");
                install.Write("[AppSettings]\nVersion=3001.60\n", "pack", "PATCHCONFIG.INI");
                Run("7z", "a -tzip \"" + install.Path_("pack.zip") + "\" -r \"" + install.Path_("pack") + "/*\"");
                using (System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(install.Server.ConnectionString()))
                {
                    con.Open();
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("insert into auto_service_pack_files (aspf_version, aspf_files) values (3001.60, @files)", con);
                    cmd.Parameters.AddWithValue("@files", File.ReadAllBytes(install.Path_("pack.zip")));
                    cmd.ExecuteNonQuery();
                }

                // the program ended without its success mark: the pack counts as failed
                ApplyUntilTheServicePackStopsAtItsSetupCheck(install, "autosp 3001.60 3001.50", "autopatch", "Service Pack Status Is Failed.");
            }
        }

        [Fact]
        public void ApplyDownloadServicePack_DownloadspStartsTheServicePackProgramTheDownloadedPackInstalled()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                // the downloaded pack's installer (Inno Setup, /VERYSILENT) has put the pack into the install's ServicePack folder
                ServicePackInstall.Executable(install.Write("#!/bin/sh\nexit 0\n", "DownloadServicePack", "3001.60.exe"));
                CopyProgram(install, "Calleria.ServicePack.exe", "ServicePack", "Bin");
                install.Write("[AppSettings]\nVersion=3001.60\n", "ServicePack", "PATCHCONFIG.INI");

                // (the pack's failure is a message of ApplyDownloadServicePack's, which keeps no log)
                ApplyUntilTheServicePackStopsAtItsSetupCheck(install, "downloadsp", "ServicePack", null);
            }
        }

        /// <summary>
        /// The desktop start's version check on a client whose programs are older than the database (behind the licence
        /// check) starts the real Calleria.ApplyDownloadServicePack.exe of &lt;install&gt;\Bin with autosp, which reads its
        /// settings beside it (no InstallPath in this registry) and finds no pack stored in the database.
        /// </summary>
        [Fact]
        public void VersionCheck_AClientOlderThanTheDatabaseStartsTheAutoServicePackProgram()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                CopyProgram(install, "Calleria.ApplyDownloadServicePack.exe", "Bin");
                File.Copy(install.Path_("Config.ini"), install.Path_("Bin", "Config.ini"));
                string log = install.Path_("Bin", "ServicePackLog", "CalleriaApplyDownloadServicePackLog.txt");
                try
                {
                    Assert.False(LicenseVerification.versionCheck("3001.60", "3001.50", false));
                    Assert.True(WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("Auto Servicepack files not found in the table.")));
                }
                finally
                {
                    Kill(Running(install.Path_("Bin", "Calleria.ApplyDownloadServicePack.exe"), null));
                }
            }
        }

        /// <summary>
        /// A completed mServer service pack (behind the licence check) starts the programs again: the desktop program
        /// (not in the tree; a script here) and the real Calleria.Shortcut.exe of the primary install's Bin, which runs
        /// with the libraries beside it.
        /// </summary>
        [Fact]
        public void ServicePack_ACompletedMServerPackStartsTheShortcutOfThePrimaryInstall()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                ServicePackInstall.Executable(install.Write("#!/bin/sh\nexit 0\n", "Bin", "CalleriaSoft.exe"));
                CopyProgram(install, "Calleria.Shortcut.exe", "Bin");
                string shortcut = install.Path_("Bin", "Calleria.Shortcut.exe");
                try
                {
                    using (Calleria.ServicePack.ServicePack form = new Calleria.ServicePack.ServicePack(Calleria.ServicePack.ServicePack.runType.mserversp, Calleria.ServicePack.ServicePack.runType.mserversp, false, install.InstallPath))
                    {
                        // the primary install, as the form's ReadINI finds it in the registry
                        GarreDor.Common.GlobalVariables.PrimaryInstallationPath = install.InstallPath;
                        Backend.Tests.Tools.ToolsDatabase.Call(form, "runProductExe");
                    }
                    Assert.True(WaitFor(() => Running(shortcut, install.Path_("Bin", "GarreDor.Common.dll")).Length > 0));
                }
                finally
                {
                    Kill(Running(shortcut, null));
                }
            }
        }

        /// <summary>The processes running the program (its path on their command line), with the file loaded when one is given.</summary>
        private static int[] Running(string program, string loaded)
        {
            System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                int id;
                try
                {
                    if (int.TryParse(Path.GetFileName(dir), out id) && File.ReadAllText(Path.Combine(dir, "cmdline")).Contains(program)
                        && (loaded == null || File.ReadAllText(Path.Combine(dir, "maps")).Contains(loaded)))
                    {
                        ids.Add(id);
                    }
                }
                catch (IOException) { } catch (System.UnauthorizedAccessException) { }
            }
            return ids.ToArray();
        }

        private static void Kill(int[] ids)
        {
            foreach (int id in ids)
            {
                try { System.Diagnostics.Process.GetProcessById(id).Kill(); } catch (System.ArgumentException) { }
            }
        }

        /// <summary>A program of the test's bin with the libraries it loads, copied into a folder of the install.</summary>
        private static void CopyProgram(ServicePackInstall install, string program, params string[] folder)
        {
            string bin = Path.GetDirectoryName(new System.Uri(typeof(Calleria.ApplyDownloadServicePack.AutoServicePackDownloadFromDB).Assembly.CodeBase).LocalPath);
            Directory.CreateDirectory(install.Path_(folder));
            foreach (string file in new[] { program, "Calleria.Common.dll", "GarreDor.Common.dll", "Newtonsoft.Json.dll", "System.Resources.Extensions.dll",
                "System.Memory.dll", "System.Buffers.dll", "System.Numerics.Vectors.dll", "System.Runtime.CompilerServices.Unsafe.dll" })
            {
                File.Copy(Path.Combine(bin, file), Path.Combine(install.Path_(folder), file));
            }
        }

        /// <summary>
        /// Runs Calleria.ApplyDownloadServicePack.exe (in the install folder, which the setup's registry value InstallPath names)
        /// with the arguments until the real Calleria.ServicePack.exe it starts from &lt;install&gt;\&lt;packFolder&gt;\Bin has run up to
        /// its setup and licence check (this install's setup is not completed), whose message waits for the user; the user
        /// closes it, the program ends, and ApplyDownloadServicePack's log shows thenLogged (when given).
        /// </summary>
        private static void ApplyUntilTheServicePackStopsAtItsSetupCheck(ServicePackInstall install, string arguments, string packFolder, string thenLogged)
        {
            CopyProgram(install, "Calleria.ApplyDownloadServicePack.exe");
            // Mono's file registry, one of the test's own
            install.Write("<values>\n<value name=\"InstallPath\"\ntype=\"string\">" + install.InstallPath + "</value>\n</values>\n", "registry", "LocalMachine", "software", "calleriasoft", "values.xml");
            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + install.Path_("Calleria.ApplyDownloadServicePack.exe") + "\" " + arguments) { UseShellExecute = false };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = install.Path_("registry");
            string servicePackLog = install.Path_("ServicePackLog", "ServicePack.log"), applyLog = install.Path_("ServicePackLog", "CalleriaApplyDownloadServicePackLog.txt");
            System.Func<string> logs = () => File.Exists(applyLog) ? File.ReadAllText(applyLog) : "";
            using (System.Diagnostics.Process apply = System.Diagnostics.Process.Start(start))
            {
                try
                {
                    Assert.True(WaitFor(() => File.Exists(servicePackLog) && File.ReadAllText(servicePackLog).Contains("Please Complete the Setup Process")), logs());
                    foreach (string dir in Directory.GetDirectories("/proc"))
                    {
                        string commandLine = "";
                        try { commandLine = File.ReadAllText(Path.Combine(dir, "cmdline")); } catch (IOException) { } catch (System.UnauthorizedAccessException) { }
                        if (commandLine.Contains(install.Path_(packFolder, "Bin", "Calleria.ServicePack.exe")))
                        {
                            System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill();
                        }
                    }
                    Assert.True(thenLogged == null || WaitFor(() => logs().Contains(thenLogged)), logs());
                }
                finally
                {
                    apply.Kill();
                }
            }
        }

        private static bool WaitFor(System.Func<bool> done)
        {
            System.Diagnostics.Stopwatch wait = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && wait.Elapsed.TotalSeconds < 180)
            {
                System.Threading.Thread.Sleep(500);
            }
            return done();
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
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                using (new Backend.Tests.Tools.ToolsDatabase.DialogCloser(null))
                {
                    // a month-first culture (US English): the financial year still starts on 1 April
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                    try { wizard = new Calleria.mVerticalSetup.mVerticalSetup(1, "support", "", 4); }
                    finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
                }
                System.DateTime start = ((DateTimePicker)Backend.Tests.Tools.ToolsDatabase.Field(wizard, "dtp_FinancialYear")).Value;
                Assert.Equal(new System.DateTime(System.DateTime.Now.Month < 4 ? System.DateTime.Now.Year - 1 : System.DateTime.Now.Year, 4, 1), start.Date);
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

        [Fact]
        public void MVerticalSetup_ARefusedCrmLoginLeavesTheLoginOpenForAnotherTry()
        {
            using (ServicePackInstall install = new ServicePackInstall())
            {
                int crmPort = Backend.Tests.SqlServer.StandInServer.FreePort();
                System.Diagnostics.Process crm = Backend.Tests.SqlServer.StandInServer.Start("dotnet", "\"" + Backend.Tests.SqlServer.StandInServer.BuildStub("CRMServer", "servicepack-tests", "CRMServerStandIn.dll") + "\" --port " + crmPort, "listening");
                try
                {
                    File.WriteAllText(install.Path_("SetupConfig.ini"), File.ReadAllText(install.Path_("SetupConfig.ini")).Replace("CrmUrl=127.0.0.1:8290", "CrmUrl=127.0.0.1:" + crmPort));
                    // the user: signs in once (the CRM server refuses), closes the refusal, then gives up on the login window
                    System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
                    using (Timer user = new Timer() { Interval = 200 })
                    {
                        user.Tick += (s, e) =>
                        {
                            Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !(f is CRMLogin));
                            CRMLogin login = Application.OpenForms.OfType<CRMLogin>().FirstOrDefault();
                            if (message != null) { seen.Add("refused"); message.Close(); }
                            // clicked from the message loop, as the user's click comes (Mono's timer does not tick inside its own tick)
                            else if (login != null && seen.Count == 0) { seen.Add("sign in"); login.BeginInvoke((System.Action)((Button)login.AcceptButton).PerformClick); }
                            else if (login != null && seen.Count == 2) { seen.Add("still open"); login.Close(); }
                        };
                        user.Start();
                        // as the program's start asks for it
                        Assert.False(LoginCRM.LoginScreen(LoginCRM.loginType.Setup, "4", false));
                    }
                    Assert.Equal(new[] { "sign in", "refused", "still open" }, seen);
                }
                finally
                {
                    crm.Kill();
                }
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
