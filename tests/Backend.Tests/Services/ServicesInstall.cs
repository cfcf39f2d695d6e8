using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Backend.Tests.SqlServer;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Services
{
    /// <summary>
    /// The services' install folder for the tests: a SQL Server stand-in of their own, the outside servers' stand-ins
    /// (stubs/SyncServers: HQ, BiznsNow, third-party orders; stubs/CRMServer) on free ports, the shipped Config.ini and
    /// SetupConfig.ini pointing at them, and Zip\7z.exe.
    /// </summary>
    public sealed class ServicesInstall : IDisposable
    {
        public readonly StandInServer Server = new StandInServer();
        public readonly string InstallPath;
        public readonly int HQPort = StandInServer.FreePort(), BiznsNowPort = StandInServer.FreePort(), OrdersPort = StandInServer.FreePort(), CrmPort = StandInServer.FreePort();
        private readonly Process syncServers, crmServer;

        public ServicesInstall()
        {
            string root = StandInServer.Root;
            InstallPath = Path.Combine(Path.GetTempPath(), "services-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(InstallPath, "Zip"));
            File.WriteAllText(Path.Combine(InstallPath, "Config.ini"), File.ReadAllText(Path.Combine(root, "config", "Config.ini")).Replace("SqlPort=1433", "SqlPort=" + Server.Port));
            File.WriteAllText(Path.Combine(InstallPath, "SetupConfig.ini"), File.ReadAllText(Path.Combine(root, "config", "SetupConfig.ini"))
                .Replace("CrmUrl=127.0.0.1:8290", "CrmUrl=127.0.0.1:" + CrmPort).Replace("BiznsNowPort=9294", "BiznsNowPort=" + BiznsNowPort)
                .Replace("ServerIISPort=9293", "ServerIISPort=" + StandInServer.FreePort()));
            string sevenZip = Path.Combine(InstallPath, "Zip", "7z.exe");
            File.Copy(Path.Combine(root, "stubs", "SevenZip", "7z.exe"), sevenZip);
            Process.Start("chmod", "+x \"" + sevenZip + "\"").WaitForExit();
            syncServers = Start("SyncServers", "SyncServersStandIn.dll", "--hq " + HQPort + " --biznsnow " + BiznsNowPort + " --orders " + OrdersPort, 3);
            crmServer = Start("CRMServer", "CRMServerStandIn.dll", "--port " + CrmPort, 1);
            GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
            GlobalVariables.SubApplicationInstallationPath = InstallPath;
            GlobalVariables.ReadINI();
        }

        private static Process Start(string folder, string dll, string arguments, int listeners)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + StandInServer.BuildStub(folder, "services-tests", dll) + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process server = Process.Start(info);
            for (int seen = 0; seen < listeners;)
            {
                string line = server.StandardOutput.ReadLine();
                if (line == null) { break; }
                if (line.Contains("listening")) { seen++; }
            }
            new Thread(() => server.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
            return server;
        }

        public string Url(int port)
        {
            return "http://127.0.0.1:" + port;
        }

        public void Execute(string sql, string database = "calleria")
        {
            using (SqlConnection con = new SqlConnection(Server.ConnectionString(database)))
            {
                con.Open();
                new SqlCommand(sql, con).ExecuteNonQuery();
            }
        }

        public DataTable Query(string sql, string database = "calleria")
        {
            using (SqlConnection con = new SqlConnection(Server.ConnectionString(database)))
            {
                con.Open();
                DataTable dt = new DataTable();
                dt.Load(new SqlCommand(sql, con).ExecuteReader());
                return dt;
            }
        }

        /// <summary>The services' log files (for a failing test's message).</summary>
        public string Logs()
        {
            string folder = Path.Combine(InstallPath, "log");
            return Directory.Exists(folder) ? string.Join("\n", Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => f + ":\n" + File.ReadAllText(f))) : "";
        }

        public void Dispose()
        {
            GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.None;
            GlobalVariables.SubApplicationInstallationPath = "";
            foreach (Process p in new[] { syncServers, crmServer })
            {
                try { if (!p.HasExited) { p.Kill(); p.WaitForExit(5000); } } catch (InvalidOperationException) { }
            }
            Server.Dispose();
            try { Directory.Delete(InstallPath, true); } catch { }
        }
    }

    [CollectionDefinition("Services install")]
    public class ServicesInstallCollection : ICollectionFixture<ServicesInstall>
    {
    }
}
