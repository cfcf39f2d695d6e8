using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Backend.Tests.SqlServer
{
    /// <summary>
    /// A SQL Server stand-in of these tests' own (stubs/SqlServer on a free port, fresh data folder, schema
    /// from db/); the tests give its connection string to the project's data-access code.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly Process server;
        public readonly string DataFolder;
        public readonly int Port;

        /// <summary>xunit's class fixtures need one public constructor without arguments.</summary>
        public StandInServer() : this(0)
        {
        }

        /// <param name="browserPort">where its SQL Browser answers (0: none; 1434 is the one SqlClient asks for an instance)</param>
        internal StandInServer(int browserPort)
        {
            Port = FreePort();
            DataFolder = Path.Combine(Path.GetTempPath(), "sqlserver-tests-" + Guid.NewGuid().ToString("N"));
            string dll = BuildStub("SqlServer", "sqlserver-tests", "SqlServerStandIn.dll");
            server = Start("dotnet", "\"" + dll + "\" --port " + Port + " --browser-port " + browserPort + " --fresh --data \"" + DataFolder
                + "\" --schema \"" + Path.Combine(Root, "db") + "\"", "listening");
        }

        /// <summary>The repository's folder (the one that holds Backend.sln).</summary>
        internal static readonly string Root = FindRoot();

        private static string FindRoot()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Backend.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
            }
            return root;
        }

        /// <summary>
        /// Builds stubs/&lt;folder&gt; into a build slot of these tests (slot + BUILD_SLOT, so that runs side by side don't
        /// build over a stand-in another run serves from) and returns the path of its dll.
        /// </summary>
        internal static string BuildStub(string folder, string slot, string dll)
        {
            string project = Path.Combine(Root, "stubs", folder);
            slot += Environment.GetEnvironmentVariable("BUILD_SLOT");
            ProcessStartInfo build = new ProcessStartInfo("dotnet", "build \"" + project + "\" -v q -nologo");
            build.UseShellExecute = false;
            build.RedirectStandardOutput = true;
            build.EnvironmentVariables["BUILD_SLOT"] = slot;
            using (Process p = Process.Start(build))
            {
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            return Path.Combine(project, "bin", slot, "Debug", dll);
        }

        /// <summary>Starts a program of the tests (a stand-in, the IIS host) and waits for the line it prints when it serves.</summary>
        internal static Process Start(string file, string arguments, string readyLine)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process process = Process.Start(info);
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains(readyLine))
            {
            }
            new Thread(() => process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
            return process;
        }

        public string ConnectionString(string database = "calleria", string workstation = "tests")
        {
            return "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + database + ";User ID=sa;Password=sa;Pooling=false;Workstation ID=" + workstation;
        }

        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            try { server.Kill(); server.WaitForExit(5000); } catch { }
            try { Directory.Delete(DataFolder, true); } catch { }
        }
    }
}
