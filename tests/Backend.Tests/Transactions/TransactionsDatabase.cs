using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Transactions
{
    /// <summary>
    /// A SQL Server stand-in of the transaction tests' own (stubs/SqlServer on a free port, fresh data
    /// folder, schema from db/) with a tax code; GlobalVariables points the save engine at it.
    /// </summary>
    public sealed class TransactionsDatabase : IDisposable
    {
        private readonly Process server;
        private readonly string dataFolder;
        public const int CompanyCode = 1;
        public const string TranYear = "2024";

        public TransactionsDatabase()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (root != null && !File.Exists(Path.Combine(root, "Backend.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
            }
            string project = Path.Combine(root, "stubs", "SqlServer");
            ProcessStartInfo build = new ProcessStartInfo("dotnet", "build \"" + project + "\" -v q -nologo");
            build.UseShellExecute = false;
            build.RedirectStandardOutput = true;
            build.EnvironmentVariables["BUILD_SLOT"] = "transactions-tests";
            using (Process p = Process.Start(build))
            {
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            int port = FreePort();
            dataFolder = Path.Combine(Path.GetTempPath(), "transactions-tests-" + Guid.NewGuid().ToString("N"));
            string dll = Path.Combine(project, "bin", "transactions-tests", "Debug", "SqlServerStandIn.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet",
                "\"" + dll + "\" --port " + port + " --browser-port 0 --fresh --data \"" + dataFolder + "\" --schema \"" + Path.Combine(root, "db") + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            server = Process.Start(info);
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
            {
            }
            new Thread(() => server.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
            GlobalVariables.ConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=calleria;User ID=sa;Password=sa;Pooling=false";
            GlobalVariables.companyCode = CompanyCode;
            GlobalVariables.TranYear = TranYear;
            GlobalVariables.DateFormat = "dd/MM/yyyy";
            new DatabaseUtil().ExecuteStatement("insert into tax_master (tax_code, tax_description, tax_type, tax_vat, tax_cgst) values (5, 'GST 12%', 3, 6, 6)");
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            GlobalVariables.ConnectionString = "";
            try
            {
                if (!server.HasExited)
                {
                    server.Kill();
                    server.WaitForExit(5000);
                }
                Directory.Delete(dataFolder, true);
            }
            catch (InvalidOperationException)
            {
            }
            catch (IOException)
            {
            }
        }
    }

    [CollectionDefinition("Transactions database")]
    public class TransactionsDatabaseCollection : ICollectionFixture<TransactionsDatabase>
    {
    }
}
