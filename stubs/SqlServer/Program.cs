// Stand-in for Microsoft SQL Server: a TDS listener on 127.0.0.1 (default port 1433) plus the SQL Browser
// answer on UDP 1434, keeping each database as a SQLite file in a data folder and loading db/*.sql at start.
// Settings (command line or environment): --port/SQLSTANDIN_PORT, --data/SQLSTANDIN_DATA, --schema/SQLSTANDIN_SCHEMA,
// --browser-port/SQLSTANDIN_BROWSER_PORT (0 = no browser), --main/SQLSTANDIN_MAIN_DB (database the db/*.sql files
// without USE go into, default calleria), --keep/SQLSTANDIN_KEEP=1 (keep the data folder of the last run; by
// default each start begins with a new data folder and loads db/*.sql into it; --fresh is accepted too).
// Like SQL Server setup, the start writes the instance's network keys and the SQL Browser service key into Mono's file
// registry (MONO_REGISTRY_PATH, else /etc/mono/registry) when they are absent.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static string Arg(string[] args, string name, string env, string def)
        {
            for (int i = 0; i < args.Length - 1; i++) if (args[i] == name) return args[i + 1];
            var e = Environment.GetEnvironmentVariable(env);
            return string.IsNullOrEmpty(e) ? def : e;
        }

        static int Main(string[] args)
        {
            string root = FindRepoRoot();
            int port = int.Parse(Arg(args, "--port", "SQLSTANDIN_PORT", "1433"));
            int browserPort = int.Parse(Arg(args, "--browser-port", "SQLSTANDIN_BROWSER_PORT", "1434"));
            string data = Path.GetFullPath(Arg(args, "--data", "SQLSTANDIN_DATA", Path.Combine(Path.GetTempPath(), "sqlstandin-data")));
            string schema = Arg(args, "--schema", "SQLSTANDIN_SCHEMA", root == null ? "db" : Path.Combine(root, "db"));
            // a new data folder at each start (db/*.sql loaded into it) unless --keep asks for the last run's databases
            bool fresh = Array.IndexOf(args, "--keep") < 0 && Environment.GetEnvironmentVariable("SQLSTANDIN_KEEP") != "1";

            var server = new Server(data, port) { MainDatabase = Arg(args, "--main", "SQLSTANDIN_MAIN_DB", "calleria") };
            if (fresh && Directory.Exists(data)) Directory.Delete(data, true);
            Directory.CreateDirectory(data);
            server.LoadSchema(schema);
            SetupKeys(port, browserPort);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            if (browserPort > 0) StartBrowser(browserPort, port);
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, data in {data}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var session = new Session(server, client);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// The registry keys SQL Server setup writes for the instance the suite names (GARBEVAN, version 15: shared memory
        /// and TCP on, named pipes off, the TCP port) and for the SQL Browser service (2 automatic, 4 disabled).
        /// </summary>
        static void SetupKeys(int port, int browserPort)
        {
            string machine = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") ?? "/etc/mono/registry", "LocalMachine");
            const string server = "software/microsoft/microsoft sql server/", netLib = server + "mssql15.garbevan/mssqlserver/supersocketnetlib/";
            try
            {
                Key(machine, server + "instance names/sql", ("GARBEVAN", "string", "MSSQL15.GARBEVAN"));
                Key(machine, netLib + "sm", ("Enabled", "int", "1"));
                Key(machine, netLib + "np", ("Enabled", "int", "0"));
                Key(machine, netLib + "tcp", ("Enabled", "int", "1"));
                Key(machine, netLib + "tcp/ipall", ("TcpDynamicPorts", "string", port.ToString()));
                Key(machine, "system/currentcontrolset/services/sqlbrowser", ("Start", "int", browserPort > 0 ? "2" : "4"));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { Console.WriteLine("SQL Server setup keys not written: " + e.Message); }
        }

        /// <summary>A key of Mono's file registry (a folder, its values in values.xml), written when it is absent.</summary>
        static void Key(string hive, string key, params (string name, string type, string value)[] values)
        {
            string file = Path.Combine(hive, key, "values.xml");
            if (File.Exists(file)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "<values>\n" + string.Concat(values.Select(v => $"<value name=\"{v.name}\"\ntype=\"{v.type}\">{v.value}</value>\n")) + "</values>\n");
        }

        static string FindRepoRoot()
        {
            var d = new DirectoryInfo(AppContext.BaseDirectory);
            while (d != null && !File.Exists(Path.Combine(d.FullName, "Backend.sln"))) d = d.Parent;
            return d?.FullName;
        }

        /// <summary>SQL Browser: answers the instance query (CLNT_UCAST_INST 0x04, CLNT_UCAST_EX 0x03) with the TCP port.</summary>
        static void StartBrowser(int browserPort, int tcpPort)
        {
            UdpClient udp;
            try { udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, browserPort)); }
            catch (SocketException e) { Console.WriteLine("SQL Browser not started: " + e.Message); return; }
            new Thread(() =>
            {
                while (true)
                {
                    var ep = new IPEndPoint(IPAddress.Any, 0);
                    byte[] req;
                    try { req = udp.Receive(ref ep); } catch { continue; }
                    if (req.Length == 0 || (req[0] != 0x03 && req[0] != 0x04 && req[0] != 0x02)) continue;
                    string inst = req.Length > 1 && req[0] == 0x04 ? Encoding.ASCII.GetString(req, 1, req.Length - 1).TrimEnd('\0') : "MSSQLSERVER";
                    string text = $"ServerName;{Environment.MachineName};InstanceName;{inst};IsClustered;No;Version;15.0.2000.5;tcp;{tcpPort};;";
                    var body = Encoding.ASCII.GetBytes(text);
                    var resp = new byte[body.Length + 3];
                    resp[0] = 0x05; resp[1] = (byte)body.Length; resp[2] = (byte)(body.Length >> 8);
                    Buffer.BlockCopy(body, 0, resp, 3, body.Length);
                    try { udp.Send(resp, resp.Length, ep); } catch { }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
