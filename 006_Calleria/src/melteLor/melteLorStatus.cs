/*
 * Makes sure a Windows service is running on a given machine. Local aliases become this machine's
 * name, and an IP address is turned into a host name through DNS. A stopped service is then
 * started and the start is logged.
 */
using System;
using System.ServiceProcess;
using System.Net;
using System.DirectoryServices;

namespace melteLor
{
    public class melteLorStatus
    {
        /// <summary>
        /// Returns true in every case; exceptions from any step, including a null serverIPName, are
        /// caught and ignored.
        /// </summary>
        public bool check(string serviceName, string serverIPName)
        {
            try
            {
                IPAddress ip = null;
                // localhost, local, . and the empty string, compared after trimming and
                // lower-casing, all mean this machine.
                if (serverIPName.Trim().ToLower().Equals("localhost"))
                {
                    serverIPName = System.Environment.MachineName;
                }
                else if (serverIPName.Trim().ToLower().Equals("local"))
                {
                    serverIPName = System.Environment.MachineName;
                }
                else if (serverIPName.Trim().ToLower().Equals("."))
                {
                    serverIPName = System.Environment.MachineName;
                }
                else if (serverIPName.Trim().ToLower().Equals(""))
                {
                    serverIPName = System.Environment.MachineName;
                }

                #region check Valid Ip Address

                try
                {
                    // A failed parse leaves ip null, and the name is then used as given.
                    ip = (new Calleria.Tools.Common.common()).checkValidIPAddress(serverIPName);
                }
                catch
                {
                }

                #endregion

                string MachineName = null;

                if (ip != null)
                {
                    // For an address, reverse DNS supplies the host name passed to
                    // ServiceController.
                    MachineName = Dns.GetHostEntry(ip.ToString()).HostName.ToString();
                }
                else
                {
                    MachineName = serverIPName;
                }

                ServiceController service = new ServiceController(serviceName, MachineName);
                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    // Start() only sends the start request; it does not wait for the service to
                    // reach Running before the log line.
                    service.Start();
                    Calleria.Tools.Common.Log logLocal = new Calleria.Tools.Common.Log();
                    logLocal.WriteLoglocal("Server System " + MachineName + " Service Started");
                }
            }
            catch
            {

            }

            return true;
        }
    }
}
