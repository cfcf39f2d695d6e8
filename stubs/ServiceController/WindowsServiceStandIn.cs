// Stand-in for the Windows service manager (System.ServiceProcess.ServiceController) where it does not exist
// (Mono on Linux throws NotImplementedException). The services the suite asks about are answered from what runs
// here: a SQL Server service (MSSQL$<instance>, mssql$...) is Running when the SQL Server named in Config.ini
// (GlobalVariables, normally the stand-in on 127.0.0.1) accepts a connection on its port; any other service is
// Running when a process of that name runs. A SQL Server service that is stopped here only reads as Stopped until it
// is started again (the stand-in itself keeps running: there is nothing to stop); started, it is Running when the
// stand-in answers. Other services cannot be started or stopped here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.ServiceProcess;
using GarreDor.Common;

namespace Calleria.Tools.Common
{
    public static class WindowsServiceStandIn
    {
        static readonly HashSet<string> stoppedSqlServices = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>True where the real Windows service manager is there.</summary>
        public static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        public static ServiceControllerStatus Status(string serviceName)
        {
            if (serviceName.StartsWith("mssql", StringComparison.OrdinalIgnoreCase))
            {
                lock (stoppedSqlServices)
                {
                    if (stoppedSqlServices.Contains(serviceName)) { return ServiceControllerStatus.Stopped; }
                }
                return SqlServerAnswers() ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
            return Process.GetProcessesByName(serviceName).Length > 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
        }

        public static void Control(string serviceName, string action)
        {
            if (serviceName.StartsWith("mssql", StringComparison.OrdinalIgnoreCase) && (action == "stop" || action == "start" || action == "restart"))
            {
                lock (stoppedSqlServices)
                {
                    if (action == "stop") { stoppedSqlServices.Add(serviceName); }
                    else { stoppedSqlServices.Remove(serviceName); }
                }
                return;
            }
            throw new InvalidOperationException("Cannot " + action + " service " + serviceName + " on computer '.': no Windows service manager on this system.");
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
