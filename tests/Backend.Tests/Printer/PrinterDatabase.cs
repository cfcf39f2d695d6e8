using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Printer
{
    /// <summary>
    /// A SQL Server stand-in of the printer tests' own (stubs/SqlServer on a free port, fresh data
    /// folder, schema from db/), with a sales bill to print; GlobalVariables points the code at it.
    /// </summary>
    public sealed class PrinterDatabase : IDisposable
    {
        private readonly Process server;
        private readonly string dataFolder;
        public const int CompanyCode = 1;
        public const string TranYear = "2024";
        public const long Seqno = 501;

        public PrinterDatabase()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (root != null && !File.Exists(Path.Combine(root, "Backend.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
            }
            // PRINTER_TESTS_SQLPORT: use a stand-in that is already running there (fresh schema) instead.
            string given = Environment.GetEnvironmentVariable("PRINTER_TESTS_SQLPORT");
            int port = string.IsNullOrEmpty(given) ? FreePort() : int.Parse(given);
            dataFolder = Path.Combine(Path.GetTempPath(), "printer-tests-" + Guid.NewGuid().ToString("N"));
            if (string.IsNullOrEmpty(given))
            {
                server = StartStandIn(root, port, dataFolder);
            }
            GlobalVariables.ConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=calleria;User ID=sa;Password=sa;Pooling=false";
            GlobalVariables.companyCode = CompanyCode;
            GlobalVariables.TranYear = TranYear;

            DatabaseUtil db = new DatabaseUtil();
            db.ExecuteStatement("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_billdate, sh_billmode, sh_custcode, sh_custname, sh_grossamount, sh_billamount) values (" + Seqno + ", 1, '2024', 'A', 77, '2024-05-02', 0, 5, 'Ravi Stores', 250, 250)");
            db.ExecuteStatement("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) values (" + Seqno + ", 1, '2024', 1, 11, 'Paracetamol 500', 10, 15, 150)");
            db.ExecuteStatement("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) values (" + Seqno + ", 1, '2024', 2, 12, 'Cough Syrup', 2, 50, 100)");
        }

        /// <summary>Builds the stand-in into a slot of its own and starts it from its dll, so that it can be stopped.</summary>
        private static Process StartStandIn(string root, int port, string dataFolder)
        {
            string project = Path.Combine(root, "stubs", "SqlServer");
            ProcessStartInfo build = new ProcessStartInfo("dotnet", "build \"" + project + "\" -v q -nologo");
            build.UseShellExecute = false;
            build.RedirectStandardOutput = true;
            build.EnvironmentVariables["BUILD_SLOT"] = "printer-tests";
            using (Process p = Process.Start(build))
            {
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            string dll = Path.Combine(project, "bin", "printer-tests", "Debug", "SqlServerStandIn.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet",
                "\"" + dll + "\" --port " + port + " --browser-port 0 --fresh --data \"" + dataFolder + "\" --schema \"" + Path.Combine(root, "db") + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process server = Process.Start(info);
            // The stand-in says so when it listens.
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
            {
            }
            new Thread(() => server.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
            return server;
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>A laser profile for sales bills (A5-like page) with a header field, a label and two detail fields.</summary>
        public int CreateSalesProfile(string name, int printerType = 0, string printer = "PDF", int isDefault = 0)
        {
            ClsPrintsave save = new ClsPrintsave();
            save.ClearData();
            save.StrPPH_ProfileName = name;
            save.StrPPH_ProfileFor = "S";
            save.DblPPH_PaperHeight = 148;
            save.DblPPH_PaperWidth = 148;
            save.DblPPH_PaperHeader = 40;
            save.DblPPH_PageHeader = 10;
            save.DblPPH_PageDetail = 68;
            save.DblPPH_PageFooter = 10;
            save.DblPPH_PaperFooter = 20;
            save.IntPPH_NoOfCopy = 1;
            save.IntPPH_PrinterType = printerType;
            save.IntPPH_Default = isDefault;
            save.StrPPH_PrinterName = printer;
            save.SavePrintHeaderData();
            AddItem(save, "Field", "FBillno", "", 1, 20, 20);
            AddItem(save, "Label", "Text0", "INVOICE", 1, 250, 20);
            AddItem(save, "Field", "CustName", "", 1, 20, 60);
            AddItem(save, "Field", "Prod_Name", "", 2, 20, 200);
            AddItem(save, "Field", "Amount", "", 2, 350, 200);
            return save.IntPPH_ProfileID;
        }

        private static void AddItem(ClsPrintsave save, string type, string field, string text, int section, float x, float y)
        {
            save.IntPPD_ProfileID = save.IntPPH_ProfileID;
            save.IntPPD_FieldIndex = 0;
            save.StrPPD_FieldType = type;
            save.StrPPD_FieldName = field;
            save.StrPPD_FieldValue = text;
            save.StrPPD_FieldAlaingMent = "";
            save.IntPPD_Section = section;
            save.DblPPD_Xpos = x;
            save.DblPPD_YPos = y;
            save.StrPPD_FontName = "Arial";
            save.DblPPD_FontSize = 10;
            save.StrPPD_SkipPrint = "0";
            save.IntPPD_textlengh = 20;
            save.IntPPD_Textalign = 1;
            save.strPPD_Colorcode = System.Drawing.Color.Black.ToArgb().ToString();
            save.PPD_ImageData = null;
            save.SavePrintDetailsData();
        }

        public void Dispose()
        {
            GlobalVariables.ConnectionString = "";
            try
            {
                if (server != null && !server.HasExited)
                {
                    server.Kill();
                    server.WaitForExit(5000);
                }
                if (Directory.Exists(dataFolder))
                {
                    Directory.Delete(dataFolder, true);
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (IOException)
            {
            }
        }
    }

    [CollectionDefinition("Printer database")]
    public class PrinterDatabaseCollection : ICollectionFixture<PrinterDatabase>
    {
    }
}
