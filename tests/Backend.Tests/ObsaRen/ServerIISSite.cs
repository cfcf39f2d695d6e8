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
    /// The ServerIIS site as the setup lays it out: the install folder (the registry's InstallPath, in a Mono registry of
    /// its own) holds Config.ini, SetupConfig.ini, WebConfig.ini and Zip\7z.exe, and the site folder &lt;install&gt;\ServerIIS a copy of
    /// 012_ObsaRen/src/ObsaRen's markup with the built dlls in bin/, served by the IIS stand-in
    /// (stubs/IISHost) on a free 127.0.0.1 port. The settings point at a SQL Server stand-in of these tests' own, the CRM
    /// stand-in and an SMTP stand-in (mail in MailFolder). This process's SetupConfig.ini gets that ServerIISPort, so
    /// ServerIISRequest finds the site as the client systems do.
    /// </summary>
    public sealed class ServerIISSite : IDisposable
    {
        private readonly StandInServer sqlServer = new StandInServer();
        private readonly Process iisHost, crmServer, smtpServer;
        public readonly string InstallPath;
        public readonly string SitePath;
        public readonly string MailFolder;
        public readonly int Port, SmtpPort = StandInServer.FreePort();
        public readonly string ConnectionString;

        public ServerIISSite()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string root = StandInServer.Root;

            int sqlPort = sqlServer.Port;
            ConnectionString = sqlServer.ConnectionString();

            InstallPath = Path.Combine(Path.GetTempPath(), "obsaren-install-" + Guid.NewGuid().ToString("N"));
            SitePath = Path.Combine(InstallPath, "ServerIIS");
            MailFolder = Path.Combine(InstallPath, "mail");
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
            Directory.CreateDirectory(Path.Combine(InstallPath, "Zip"));
            File.Copy(Path.Combine(root, "stubs", "SevenZip", "7z.exe"), Path.Combine(InstallPath, "Zip", "7z.exe"));
            File.WriteAllText(Path.Combine(InstallPath, "Config.ini"), "[Config]\nServerName=127.0.0.1\nIsServer=1\nInstance=\nSqlPort=" + sqlPort
                + "\nSqlVersion=15\nSqlDatabaseName=calleria\nSqlUserId=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nSqlPassword=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\n");
            // the web pages' own connection (QueryExecuteObject), in the install folder as the server's licence check writes it
            File.WriteAllText(Path.Combine(InstallPath, "WebConfig.ini"), "[Connection]\nServer=127.0.0.1\nInstance=\nPort=" + sqlPort + "\nDatabase=calleria\nSAUserId=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nSAPassword=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nUserId="
                + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nPassword=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nDatabaseCreated=Yes\nInstallProcess=" + GarreDor.Utilities.CryptoGraphy.EncryptText("Completed") + "\n");

            Port = StandInServer.FreePort();
            int crmPort = StandInServer.FreePort();
            File.WriteAllText(Path.Combine(InstallPath, "SetupConfig.ini"), File.ReadAllText(Path.Combine(root, "config", "SetupConfig.ini"))
                .Replace("ServerIISPort=9293", "ServerIISPort=" + Port).Replace("CrmUrl=127.0.0.1:8290", "CrmUrl=127.0.0.1:" + crmPort));
            // the setup's registry value InstallPath
            string registry = Path.Combine(InstallPath, "registry");
            Directory.CreateDirectory(Path.Combine(registry, "LocalMachine", "software", "calleriasoft"));
            File.WriteAllText(Path.Combine(registry, "LocalMachine", "software", "calleriasoft", "values.xml"),
                "<values>\n<value name=\"InstallPath\"\ntype=\"string\">" + InstallPath + "</value>\n</values>\n");
            GlobalVariables.ReadINI();
            SetupConfigIni.write("ServerIISPort", Port.ToString(), "InstallSettings");
            crmServer = StandInServer.Start("dotnet", "\"" + StandInServer.BuildStub("CRMServer", "obsaren-tests", "CRMServerStandIn.dll") + "\" --port " + crmPort, "listening");
            smtpServer = StandInServer.Start("dotnet", "\"" + StandInServer.BuildStub("Smtp", "obsaren-tests", "SmtpStandIn.dll") + "\" --port " + SmtpPort + " --folder \"" + MailFolder + "\"", "listening");
            iisHost = StandInServer.Start("env", "MONO_REGISTRY_PATH=\"" + registry + "\" mono \"" + Path.Combine(bin, "IISHost.exe") + "\" \"" + SitePath + "\" " + Port, "IISHost: serving");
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
            return Post(path, json, new CookieContainer());
        }

        /// <summary>The same in a browser session (the ASP.NET session cookie kept in cookies).</summary>
        public string Post(string path, string json, CookieContainer cookies)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + Port + "/" + path);
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            request.CookieContainer = cookies;
            byte[] body = Encoding.UTF8.GetBytes(json);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        public void Dispose()
        {
            foreach (Process p in new[] { iisHost, crmServer, smtpServer })
            {
                try
                {
                    if (!p.HasExited)
                    {
                        p.Kill();
                        p.WaitForExit(5000);
                    }
                }
                catch (Exception)
                {
                }
            }
            try { Directory.Delete(InstallPath, true); } catch (Exception) { }
            sqlServer.Dispose();
        }
    }

    [CollectionDefinition("ServerIIS site")]
    public class ServerIISSiteCollection : ICollectionFixture<ServerIISSite>
    {
    }
}
