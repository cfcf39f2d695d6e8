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
                install.Execute("insert into registration_master (rm_customerid, rm_version) values (0, '3001.50')");
                string patchConfig = install.Write("[AppSettings]\nVersion=3001.60\nMinimumVersion=0\n[IIS_SERVICE]\nStatus=No\n[DATABASE_SHRINK]\nStatus=No\n"
                    + "[DATABASE_COMPATIBILITY_LEVEL_CHECK]\nStatus=No\nDBLIST=\n[SCRIPT]\n3001.40=old.sql\n3001.60=new.sql\n", "ServicePack", "PATCHCONFIG.INI");
                install.Write("create table sp_old (id int)\nGO\n", "ServicePack", "Scripts", "old.sql");
                install.Write("create table sp_new (id int)\nGO\ninsert into sp_new (id) values (60)\nGO\n", "ServicePack", "Scripts", "new.sql");
                // the pack's own installer (copies the program files; nothing to copy in this pack)
                ServicePackInstall.Executable(install.Write("#!/bin/sh\nexit 0\n", "ServicePack", "CalleriaServicePack.exe"));
                DataTable dtFileCopy = new DataTable();
                dtFileCopy.Columns.Add("Old", typeof(string));
                dtFileCopy.Columns.Add("New", typeof(string));
                bool enableApply;

                bool completed = patchProcess.start(new PatchLog(install.Path_("ServicePackLog"), new RichTextBox()), install.InstallPath, install.Path_("ServicePack"),
                    3001.50m, 3001.60m, Calleria.ServicePack.ServicePack.runType.innosp, new RichTextBox(), patchConfig, new ProgressBar(), false, false, out enableApply, false,
                    ref dtFileCopy, "VSTSSP", "revert_", new objActivationResponce());

                string log = File.ReadAllText(install.Path_("ServicePackLog", "ServicePack.log"));
                File.WriteAllText("/tmp/spwork/lastlog.txt", log);
                Assert.True(completed, log);
                Assert.Contains("Service Pack Applied Successfully.", log);
                Assert.Equal(60, install.Query("select id from sp_new").Rows[0]["id"]);
                Assert.Equal(0, install.Query("select count(*) from sys.tables where name='sp_old'").Rows[0][0]);
                Assert.Equal("3001.60", install.Query("select rm_version from registration_master").Rows[0]["rm_version"]);
            }
        }
    }
}
