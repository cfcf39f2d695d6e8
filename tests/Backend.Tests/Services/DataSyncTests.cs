using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Calleria.DataSync;
using Calleria.Tools.Common;
using Xunit;

namespace Backend.Tests.Services
{
    /// <summary>
    /// The DataSync service's (IxreVia, 018) timer jobs, through the classes its timers call. The service starts them
    /// only on a licensed server (registration_master.rm_data, the web-order add-on licence, BiznsNowLicenseValidate),
    /// which these tests do not have: they call the sync classes as the timers do.
    /// </summary>
    [Collection("Services install")]
    public class DataSyncTests
    {
        private readonly ServicesInstall install;

        public DataSyncTests(ServicesInstall install)
        {
            this.install = install;
            install.Execute("if db_id('weborder_sync') is null create database weborder_sync");
            install.Execute("delete from WebOrder_Server_Setting; insert into WebOrder_Server_Setting (woss_local, woss_name, woss_server, woss_instance, woss_port, woss_user, woss_password, woss_databasename, woss_datasync_ob_interval, woss_datasync_ib_interval, woss_active) " +
                "values (0, 'Web order', '127.0.0.1', 'VSTPL', '" + install.Server.Port + "', 'sa', 'sa', 'weborder_sync', '30 Seconds', '30 Seconds', 1)");
        }

        private void TableToSync(int id, string bound, string source, string destination, string key, params string[] fields)
        {
            install.Execute("delete from DataSync_Table_List where Dstl_Id=" + id + "; delete from DataSync_Field_List where Dsfl_dstl_id=" + id + "; " +
                "insert into DataSync_Table_List (Dstl_Id, Dstl_Description, Dstl_Destination_Tablename, Dstl_Both_Timestamp_Fieldname, Dstl_Both_UniqueValue_Fieldname, Dstl_Order, Dstl_Source_Query_ViewName, Dstl_SyncBound, Dstl_Server_Type, Dstl_LastTSValue, dstl_source_sql_type) " +
                "values (" + id + ", '" + source + "', '" + destination + "', 'ts', '" + key + "', 1, '" + source + "', '" + bound + "', 'WO', 0, 'T')");
            foreach (string field in fields)
            {
                install.Execute("insert into DataSync_Field_List (Dsfl_table_prefix, Dsfl_dstl_id, Dsfl_source_fieldname, Dsfl_destination_fieldname) values ('dstl', " + id + ", '" + field + "', '" + field + "')");
            }
        }

        /// <summary>
        /// The service started by the README's command where the machine has no display, as a service host: its
        /// web-order sync builds WinForms controls (dataSync's log box), which need one, so the start gives it one.
        /// </summary>
        [Fact]
        public void ReadmeStartGivesTheServiceADisplay()
        {
            string command = File.ReadAllLines(Path.Combine(Backend.Tests.SqlServer.StandInServer.Root, "README.md"))
                .Single(l => l.StartsWith("| DataSync service IxreVia |")).Split('`')[1];
            // the program's folder (the command's -d:) with this install's settings, and a lock file of its own
            string program = Regex.Match(command, "-d:(\\S+)").Groups[1].Value.Replace("bin/Debug", Path.Combine("bin", Environment.GetEnvironmentVariable("BUILD_SLOT") ?? "", "Debug"));
            string folder = Path.Combine(install.InstallPath, "DataSyncService");
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(Path.Combine(Backend.Tests.SqlServer.StandInServer.Root, program)))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            File.Copy(Path.Combine(install.InstallPath, "Config.ini"), Path.Combine(folder, "Config.ini"), true);
            File.Copy(Path.Combine(install.InstallPath, "SetupConfig.ini"), Path.Combine(folder, "SetupConfig.ini"), true);
            command = Regex.Replace(command, "-d:\\S+", "-d:" + folder);
            command = Regex.Replace(command, "-l:\\S+", "-l:" + Path.Combine(folder, "ixrevia.lock"));

            ProcessStartInfo start = new ProcessStartInfo("/bin/sh", "-c '" + command + "'") { UseShellExecute = false };
            start.EnvironmentVariables.Remove("DISPLAY");
            Process.Start(start).Dispose();
            int service = 0;
            try
            {
                for (int i = 0; i < 120 && service == 0; i++)
                {
                    System.Threading.Thread.Sleep(500);
                    foreach (string dir in Directory.GetDirectories("/proc"))
                    {
                        string commandLine = "";
                        try { commandLine = File.ReadAllText(Path.Combine(dir, "cmdline")); } catch (Exception) { }
                        if (commandLine.Contains("mono-service.exe") && commandLine.Contains(folder)) { service = int.Parse(Path.GetFileName(dir)); }
                    }
                }
                Assert.NotEqual(0, service);
                Assert.Contains(File.ReadAllText("/proc/" + service + "/environ").Split('\0'), v => v.StartsWith("DISPLAY="));
            }
            finally
            {
                // ended as a mono-service service is (SIGTERM); xvfb-run ends with it
                if (service != 0) { Process.Start("kill", service.ToString()).WaitForExit(); }
            }
        }

        /// <summary>The outbound pass (timerDataSyncOutBound): changed product rows go to the web-order database.</summary>
        [Fact]
        public void OutboundPassMovesChangedRowsToTheWebOrderDatabase()
        {
            install.Execute("if object_id('wo_product') is null create table wo_product (prod_code int primary key, prod_name varchar(100), ts timestamp)");
            install.Execute("if object_id('wo_product') is null create table wo_product (prod_code int primary key, prod_name varchar(100))", "weborder_sync");
            install.Execute("delete from wo_product; insert into wo_product (prod_code, prod_name, ts) values (1, 'Paracetamol 500', 11); insert into wo_product (prod_code, prod_name, ts) values (2, 'Cough syrup', 12)");
            install.Execute("delete from wo_product; insert into wo_product (prod_code, prod_name) values (1, 'Old name')", "weborder_sync");
            TableToSync(1, "out", "wo_product", "wo_product", "prod_code", "prod_code", "prod_name");

            new dataSync(null, 1, dataSync.InOutBound.outBound, dataSync.DataSyncProcess.webOrder, null, null, 1000, false);

            DataTable moved = install.Query("select prod_code, prod_name from wo_product order by prod_code", "weborder_sync");
            Assert.True(moved.Rows.Count == 2, install.Logs());
            Assert.Equal("Paracetamol 500", moved.Rows[0]["prod_name"]);
            Assert.Equal(12L, Convert.ToInt64(install.Query("select Dstl_LastTSValue from DataSync_Table_List where Dstl_Id=1").Rows[0][0]));
        }

        /// <summary>
        /// A manual outbound pass in delete-and-insert mode with more changed rows than one batch: each batch replaces
        /// its own rows in the web-order database, and the rows after the last full batch arrive too.
        /// </summary>
        [Fact]
        public void ManualDeleteAndInsertPassReplacesTheRowsBatchByBatch()
        {
            install.Execute("if object_id('wo_price') is null create table wo_price (price_code int primary key, price_rate decimal(18,2), ts timestamp)");
            install.Execute("if object_id('wo_price') is null create table wo_price (price_code int primary key, price_rate decimal(18,2))", "weborder_sync");
            install.Execute("delete from wo_price; insert into wo_price (price_code, price_rate, ts) values (1, 10, 21); insert into wo_price (price_code, price_rate, ts) values (2, 20, 22); " +
                "insert into wo_price (price_code, price_rate, ts) values (3, 30, 23); insert into wo_price (price_code, price_rate, ts) values (4, 40, 24); insert into wo_price (price_code, price_rate, ts) values (5, 50, 25)");
            install.Execute("delete from wo_price; insert into wo_price (price_code, price_rate) values (1, 1); insert into wo_price (price_code, price_rate) values (2, 2); " +
                "insert into wo_price (price_code, price_rate) values (3, 3); insert into wo_price (price_code, price_rate) values (4, 4); insert into wo_price (price_code, price_rate) values (5, 5)", "weborder_sync");
            TableToSync(3, "out", "wo_price", "wo_price", "price_code", "price_code", "price_rate");
            install.Execute("update DataSync_Table_List set Dstl_Sync_DeleteAndInsert=1 where Dstl_Id=3");

            new dataSync(null, 3, dataSync.InOutBound.outBound, dataSync.DataSyncProcess.webOrder, null, null, 2, true);

            DataTable moved = install.Query("select price_code, price_rate from wo_price order by price_code", "weborder_sync");
            Assert.True(moved.Rows.Count == 5, install.Logs());
            Assert.Equal(new[] { 10m, 20m, 30m, 40m, 50m }, moved.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["price_rate"])).ToArray());
        }

        /// <summary>The inbound pass (timerDataSyncInBound): orders placed on the web come into this database.</summary>
        [Fact]
        public void InboundPassMovesWebOrdersIntoThisDatabase()
        {
            install.Execute("if object_id('wo_order') is null create table wo_order (order_no int primary key, customer varchar(100), amount decimal(18,2), ts timestamp)", "weborder_sync");
            install.Execute("if object_id('wo_order') is null create table wo_order (order_no int primary key, customer varchar(100), amount decimal(18,2))");
            install.Execute("delete from wo_order; insert into wo_order (order_no, customer, amount, ts) values (501, 'Ravi', 120.00, 4)", "weborder_sync");
            install.Execute("delete from wo_order");
            TableToSync(2, "in", "wo_order", "wo_order", "order_no", "order_no", "customer", "amount");

            new dataSync(null, 2, dataSync.InOutBound.inBound, dataSync.DataSyncProcess.webOrder, null, null, 1000, false);

            DataTable orders = install.Query("select order_no, customer, amount from wo_order");
            Assert.True(orders.Rows.Count == 1, install.Logs());
            Assert.Equal("Ravi", orders.Rows[0]["customer"]);
        }

        /// <summary>A service pass (no log box) whose web-order database is missing: the error goes to the data-sync log file.</summary>
        [Fact]
        public void ServicePassWritesItsErrorToTheDataSyncLog()
        {
            install.Execute("update WebOrder_Server_Setting set woss_databasename='weborder_gone'");

            new dataSync(null, 1, dataSync.InOutBound.outBound, dataSync.DataSyncProcess.webOrder, null, null, 1000, false);

            Assert.Contains("Web Order Database Not Found.", install.Logs());
        }

        /// <summary>
        /// The BiznsNow push (timerBiznsNow_Tick's company step): the companies go to BiznsNow's CompanyMaster as JSON
        /// and the stand-in answers with no exception.
        /// </summary>
        [Fact]
        public void BiznsNowPushSendsTheCompanies()
        {
            install.Execute("delete from company_master; insert into company_master (cmp_id, cmp_name, cmp_city) values (1, 'Main store', 'Chennai')");
            DataTable companies = SQLDT.dataTable("usp_sql_script_execute 'select cmp_id, cmp_name, cmp_city from company_master'", SQLConnection.getServerConnection(500, ""), 500);
            objBiznsNowCompanyMaster push = new objBiznsNowCompanyMaster();
            push.cm_crm_code = 42;
            push.JsonData = Convertion.DataTableToJsonWithJsonNet(companies, new List<string>() { "[,(", "],)" });

            string reply = BiznsNowData.HttpRequest("True", "1", "127.0.0.1", BiznsNowAPIServiceURI.CompanyMaster, BiznsDataContract.objBiznsNowCompanyMaster_To_JSON(push));

            Assert.Null(BiznsDataContract.json_To_objBiznsNowCompanyMaster(reply).exception);
            Assert.Contains("Main store", new WebClient().DownloadString(install.Url(install.BiznsNowPort) + "/Service.svc/CompanyMaster/42"));
        }
    }
}
