using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using Backend.Tests.SqlServer;
using GarreDor.Common;

namespace Backend.Tests.ServicePack
{
    /// <summary>
    /// An install folder of the service pack programs for a test: a SQL Server stand-in of its own that Config.ini
    /// names as "127.0.0.1,port" (so the connections built with and without the port setting all reach it), the
    /// shipped SetupConfig.ini and Zip\7z.exe. GlobalVariables reads this folder (as a sub-application install).
    /// </summary>
    public sealed class ServicePackInstall : IDisposable
    {
        public readonly StandInServer Server = new StandInServer();
        public readonly string InstallPath;
        public readonly string Root;

        public ServicePackInstall()
        {
            Root = StandInServer.Root;
            InstallPath = Path.Combine(Path.GetTempPath(), "servicepack-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(InstallPath, "Zip"));
            File.WriteAllText(Path.Combine(InstallPath, "Config.ini"), File.ReadAllText(Path.Combine(Root, "config", "Config.ini"))
                .Replace("ServerName=127.0.0.1", "ServerName=127.0.0.1," + Server.Port)
                .Replace("SqlPort=1433", "SqlPort="));
            File.Copy(Path.Combine(Root, "config", "SetupConfig.ini"), Path.Combine(InstallPath, "SetupConfig.ini"));
            File.Copy(Path.Combine(Root, "stubs", "SevenZip", "7z.exe"), Path.Combine(InstallPath, "Zip", "7z.exe"));
            Executable(Path.Combine(InstallPath, "Zip", "7z.exe"));
            GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
            GlobalVariables.SubApplicationInstallationPath = InstallPath;
            GlobalVariables.ReadINI();
        }

        /// <summary>A file of the folder, made from the path's parts.</summary>
        public string Path_(params string[] parts)
        {
            return Path.Combine(InstallPath, Path.Combine(parts));
        }

        /// <summary>Writes a file of the folder (its folders made).</summary>
        public string Write(string text, params string[] parts)
        {
            string path = Path_(parts);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text.Replace("\r\n", "\n"));
            return path;
        }

        public static void Executable(string path)
        {
            using (Process chmod = Process.Start("chmod", "+x \"" + path + "\""))
            {
                chmod.WaitForExit();
            }
        }

        public void Execute(string sql)
        {
            using (SqlConnection con = new SqlConnection(Server.ConnectionString()))
            {
                con.Open();
                new SqlCommand(sql, con).ExecuteNonQuery();
            }
        }

        public DataTable Query(string sql)
        {
            using (SqlConnection con = new SqlConnection(Server.ConnectionString()))
            {
                con.Open();
                DataTable dt = new DataTable();
                dt.Load(new SqlCommand(sql, con).ExecuteReader());
                return dt;
            }
        }

        public void Dispose()
        {
            GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.None;
            GlobalVariables.SubApplicationInstallationPath = "";
            // patchProcess leaves this pack's connection here (printProfileImport); later tests must not use it
            GlobalVariables.ConnectionString = "";
            Server.Dispose();
            try { Directory.Delete(InstallPath, true); } catch { }
        }
    }
}
