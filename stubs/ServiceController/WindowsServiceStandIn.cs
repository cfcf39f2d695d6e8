// Stand-in for the Windows service manager (System.ServiceProcess.ServiceController) where it does not exist
// (Mono on Linux throws NotImplementedException). The services the suite asks about are answered from what runs
// here: a SQL Server service (MSSQL$<instance>, mssql$...) is Running when the SQL Server named in Config.ini
// (GlobalVariables, normally the stand-in on 127.0.0.1) accepts a connection on its port; any other service is
// Running when a process of that name runs. A SQL Server service that is stopped here only reads as Stopped until it
// is started again (the stand-in itself keeps running: there is nothing to stop); started, it is Running when the
// stand-in answers. SQLBrowser is the stand-in's SQL Browser answer on UDP 1434 (Running when it answers), stopped and
// started the same way. W3SVC (IIS) is Running while the IIS stand-in (stubs/IISHost) answers on 127.0.0.1 at the
// ServerIISPort of SetupConfig.ini (the ServerIIS site). A service of this suite run here by mono-service
// (mono-service ... <Name>.exe) is Running while that process runs; stopped, the process is ended (SIGTERM:
// mono-service calls the service's OnStop); started again, the command line it ran with is run again. Other services
// cannot be started or stopped here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using GarreDor.Common;

namespace Calleria.Tools.Common
{
    public static class WindowsServiceStandIn
    {
        static readonly HashSet<string> stoppedSqlServices = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, string[]> stoppedMonoServices = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>True where the real Windows service manager is there.</summary>
        public static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        public static ServiceControllerStatus Status(string serviceName)
        {
            if (IsSqlService(serviceName))
            {
                lock (stoppedSqlServices)
                {
                    if (stoppedSqlServices.Contains(serviceName)) { return ServiceControllerStatus.Stopped; }
                }
                bool answers = serviceName.Equals("SQLBrowser", StringComparison.OrdinalIgnoreCase) ? BrowserAnswers() : SqlServerAnswers();
                return answers ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
            if (serviceName.Equals("W3SVC", StringComparison.OrdinalIgnoreCase))
            {
                return IISAnswers() ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
            return Process.GetProcessesByName(serviceName).Length > 0 || MonoService(serviceName) != null ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
        }

        public static void Control(string serviceName, string action)
        {
            if (IsSqlService(serviceName) && (action == "stop" || action == "start" || action == "restart"))
            {
                lock (stoppedSqlServices)
                {
                    if (action == "stop") { stoppedSqlServices.Add(serviceName); }
                    else { stoppedSqlServices.Remove(serviceName); }
                }
                return;
            }
            Tuple<int, string[]> running = MonoService(serviceName);
            lock (stoppedMonoServices)
            {
                if ((running != null || stoppedMonoServices.ContainsKey(serviceName)) && (action == "stop" || action == "start" || action == "restart"))
                {
                    if (running != null && action != "start")
                    {
                        Process.Start("kill", running.Item1.ToString()).WaitForExit();
                        for (int i = 0; i < 300 && System.IO.Directory.Exists("/proc/" + running.Item1); i++)
                        {
                            System.Threading.Thread.Sleep(200);
                        }
                        // A service ended before its start was through leaves mono-service's lock file behind.
                        string lockFile = Array.Find(running.Item2, a => a.StartsWith("-l:"));
                        lockFile = lockFile != null ? lockFile.Substring(3) : "/tmp/" + System.IO.Path.GetFileName(Array.Find(running.Item2, a => System.IO.Path.GetFileNameWithoutExtension(a).Equals(serviceName, StringComparison.OrdinalIgnoreCase))) + ".lock";
                        if (System.IO.File.Exists(lockFile))
                        {
                            System.IO.File.Delete(lockFile);
                        }
                        stoppedMonoServices[serviceName] = running.Item2;
                        running = null;
                    }
                    if (running == null && action != "stop")
                    {
                        string[] commandLine = stoppedMonoServices[serviceName];
                        string arguments = "";
                        foreach (string argument in commandLine)
                        {
                            arguments += "\"" + argument + "\" ";
                        }
                        // in the background, as the mono-service script starts it
                        Process.Start(new ProcessStartInfo("/bin/sh", "-c '" + arguments + "</dev/null >/dev/null 2>&1 &'") { UseShellExecute = false }).WaitForExit();
                        stoppedMonoServices.Remove(serviceName);
                    }
                    return;
                }
            }
            throw new InvalidOperationException("Cannot " + action + " service " + serviceName + " on computer '.': no Windows service manager on this system.");
        }

        /// <summary>The SQL Server services (MSSQL$instance, MSSQLSERVER) and SQL Browser: the SQL stand-in answers for them.</summary>
        static bool IsSqlService(string serviceName)
        {
            return serviceName.StartsWith("mssql", StringComparison.OrdinalIgnoreCase) || serviceName.Equals("SQLBrowser", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The process id and command line of the mono-service process that runs &lt;serviceName&gt;.exe, or null.</summary>
        static Tuple<int, string[]> MonoService(string serviceName)
        {
            if (!System.IO.Directory.Exists("/proc"))
            {
                return null;
            }
            foreach (string dir in System.IO.Directory.GetDirectories("/proc"))
            {
                int pid;
                string[] commandLine;
                if (!int.TryParse(System.IO.Path.GetFileName(dir), out pid))
                {
                    continue;
                }
                try
                {
                    commandLine = System.IO.File.ReadAllText(dir + "/cmdline").TrimEnd('\0').Split('\0');
                }
                catch (Exception)
                {
                    continue;
                }
                if (Array.Exists(commandLine, a => a.EndsWith("mono-service.exe"))
                    && Array.Exists(commandLine, a => a.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) && System.IO.Path.GetFileNameWithoutExtension(a).Equals(serviceName, StringComparison.OrdinalIgnoreCase)))
                {
                    return Tuple.Create(pid, commandLine);
                }
            }
            return null;
        }

        /// <summary>True when a SQL Browser on 127.0.0.1:1434 answers the server list request (CLNT_UCAST_EX).</summary>
        static bool BrowserAnswers()
        {
            try
            {
                using (UdpClient udp = new UdpClient())
                {
                    udp.Client.ReceiveTimeout = 1000;
                    udp.Send(new byte[] { 0x03 }, 1, new IPEndPoint(IPAddress.Loopback, 1434));
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] answer = udp.Receive(ref from);
                    return answer.Length > 0 && answer[0] == 0x05;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>True when the IIS stand-in accepts a connection on the ServerIISPort of SetupConfig.ini (default 9293).</summary>
        static bool IISAnswers()
        {
            GlobalVariables.ReadINI();
            int port;
            if (!int.TryParse(SetupConfigIni.read("ServerIISPort", "InstallSettings").Trim(), out port) || port <= 0) { port = 9293; }
            return Answers("127.0.0.1", port);
        }

        static bool SqlServerAnswers()
        {
            GlobalVariables.ReadINI();
            string host = GlobalVariables.ServerName.Split('\\', ',')[0].Trim();
            if (host.Equals("") || host.Equals(".") || host.Equals("(local)", StringComparison.OrdinalIgnoreCase)) { host = "127.0.0.1"; }
            int port;
            // the port of Config.ini, else of a server named "host,port", else the default
            string[] serverPort = GlobalVariables.ServerName.Split(',');
            if ((!int.TryParse(GlobalVariables.SqlPort.Trim(), out port) || port <= 0)
                && (serverPort.Length < 2 || !int.TryParse(serverPort[1].Trim(), out port))) { port = 1433; }
            return Answers(host, port);
        }

        static bool Answers(string host, int port)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult connecting = client.BeginConnect(host, port, null, null);
                    bool connected = connecting.AsyncWaitHandle.WaitOne(3000) && client.Connected;
                    if (connected) { client.EndConnect(connecting); }
                    return connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
