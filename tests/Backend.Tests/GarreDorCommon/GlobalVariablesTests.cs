using System;
using Backend.Tests.SqlServer;
using System.Data.SqlClient;
using System.IO;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.GarreDorCommon
{
    public class GlobalVariablesTests
    {
        [Fact]
        public void ReadINI_BuildsTheConnectionStringFromTheShippedConfigIni()
        {
            string configFolder = Path.Combine(StandInServer.Root, "config");
            GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
            GlobalVariables.SubApplicationInstallationPath = configFolder;
            try
            {
                GlobalVariables.ReadINI();

                Assert.Equal(configFolder, GlobalVariables.installpath);
                Assert.True(GlobalVariables.IsServer);
                SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder(GlobalVariables.SqlConnectionString);
                Assert.Equal("127.0.0.1,1433", scsb.DataSource);
                Assert.Equal("calleria", scsb.InitialCatalog);
                Assert.Equal("sa", scsb.UserID);
                Assert.Equal("<sql-password>", scsb.Password);
            }
            finally
            {
                GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.None;
                GlobalVariables.SubApplicationInstallationPath = "";
            }
        }

        [Fact]
        public void IniParser_EnumSectionKeepsTheFileOrderOfTheKeys()
        {
            string path = Path.Combine(Path.GetTempPath(), "gdcore-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllText(path, "[TASKKILL]\r\n2=Second.exe\r\n1=First.exe\r\n\r\n[OTHER]\r\n3=Other.exe\r\n");
            try
            {
                IniParser parser = new IniParser(path);

                Assert.Equal(new[] { "2", "1" }, parser.EnumSection("TASKKILL"));
                Assert.Equal("First.exe", parser.GetSetting("taskkill", "1"));
                Assert.Null(parser.GetSetting("TASKKILL", "3"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
