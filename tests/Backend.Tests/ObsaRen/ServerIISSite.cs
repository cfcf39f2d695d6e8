using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using Backend.Tests.SqlServer;
using Calleria.Tools.Common;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.ObsaRen
{
    /// <summary>
    /// The ServerIIS site as the setup lays it out (&lt;install&gt;\ServerIIS): a copy of 012_ObsaRen/src/ObsaRen's markup with the built
    /// dlls in bin/ and Zip\\7z.exe, served by the IIS stand-in (stubs/IISHost) on a free 127.0.0.1 port, its Config.ini pointing
    /// at a SQL Server stand-in of these tests' own. This process's SetupConfig.ini gets that ServerIISPort, so
    /// ServerIISRequest finds the site as the client systems do.
    /// </summary>
    public sealed class ServerIISSite : IDisposable
    {
        private readonly StandInServer sqlServer = new StandInServer();
        private readonly Process iisHost;
        private readonly string installPath;
        public readonly string SitePath;
        public readonly int Port;
        public readonly string ConnectionString;

        public ServerIISSite()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string root = StandInServer.Root;

            int sqlPort = sqlServer.Port;
            ConnectionString = sqlServer.ConnectionString();

            installPath = Path.Combine(Path.GetTempPath(), "obsaren-install-" + Guid.NewGuid().ToString("N"));
            SitePath = Path.Combine(installPath, "ServerIIS");
            string source = Path.Combine(root, "012_ObsaRen", "src", "ObsaRen");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(source.Length + 1);
                string extension = Path.GetExtension(file).ToLower();
                if (relative.StartsWith("bin") || relative.StartsWith("obj") || Array.IndexOf(new[] { ".aspx", ".asmx", ".svc", ".asax", ".config", ".js" }, extension) < 0)
                {
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(SitePath, relative)));
                File.Copy(file, Path.Combine(SitePath, relative));
            }
            Directory.CreateDirectory(Path.Combine(SitePath, "bin"));
            foreach (string dll in Directory.GetFiles(bin, "*.dll"))
            {
                File.Copy(dll, Path.Combine(SitePath, "bin", Path.GetFileName(dll)));
            }
            Directory.CreateDirectory(Path.Combine(SitePath, "Zip"));
            File.Copy(Path.Combine(root, "stubs", "SevenZip", "7z.exe"), Path.Combine(SitePath, "Zip", "7z.exe"));
            File.WriteAllText(Path.Combine(SitePath, "Config.ini"), "[Config]\nServerName=127.0.0.1\nIsServer=1\nInstance=\nSqlPort=" + sqlPort
                + "\nSqlVersion=15\nSqlDatabaseName=calleria\nSqlUserId=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nSqlPassword=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\n");
            // the web pages' own connection (QueryExecuteObject), in the install folder as the server's licence check writes it
            File.WriteAllText(Path.Combine(installPath, "WebConfig.ini"), "[Connection]\nServer=127.0.0.1\nInstance=\nPort=" + sqlPort + "\nDatabase=calleria\nSAUserId=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nSAPassword=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nUserId="
                + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nPassword=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nDatabaseCreated=Yes\nInstallProcess=" + GarreDor.Utilities.CryptoGraphy.EncryptText("Completed") + "\n");

            Port = StandInServer.FreePort();
            GlobalVariables.ReadINI();
            SetupConfigIni.write("ServerIISPort", Port.ToString(), "InstallSettings");
            iisHost = StandInServer.Start("mono", "\"" + Path.Combine(bin, "IISHost.exe") + "\" \"" + SitePath + "\" " + Port, "IISHost: serving");
        }

        public void Execute(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                cmd.Parameters.AddRange(parameters);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public object Scalar(string sql)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                con.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>Posts JSON to a site URL the way the pages' scripts do and returns the response body.</summary>
        public string Post(string path, string json)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                client.Encoding = Encoding.UTF8;
                return client.UploadString("http://127.0.0.1:" + Port + "/" + path, json);
            }
        }

        public void Dispose()
        {
            try
            {
                if (!iisHost.HasExited)
                {
                    iisHost.Kill();
                    iisHost.WaitForExit(5000);
                }
            }
            catch (Exception)
            {
            }
            try { Directory.Delete(installPath, true); } catch (Exception) { }
            sqlServer.Dispose();
        }
    }

    [CollectionDefinition("ServerIIS site")]
    public class ServerIISSiteCollection : ICollectionFixture<ServerIISSite>
    {
    }
}
