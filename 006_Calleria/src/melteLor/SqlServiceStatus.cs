/*
 * Reports the state of a SQL Server instance's Windows service, named MSSQL$ followed by the
 * trimmed instance name, and can start it when stopped. checkSQLService returns the status text
 * through its out parameter; an empty string means the service could not be queried at all.
 */
using System;
using System.Management;
using System.ServiceProcess;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;

namespace melteLor
{
    class SqlServiceStatus
    {
        Calleria.Tools.Common.common pv_common = new Calleria.Tools.Common.common();
        public void checkSQLService(string instanceName, bool serviceFourceStart,out string serviceStatus)
        { 
            // A new instance is created for each call, and the out value is exactly the text
            // getSqlServiceStatus returns.
            SqlServiceStatus stus = new SqlServiceStatus();
            string sqlservicestatus = stus.getSqlServiceStatus(instanceName, serviceFourceStart);
                serviceStatus = sqlservicestatus;
        }

        private string getSqlServiceStatus(string serviceName,bool serviceFourceStart)
        {
            Calleria.Tools.Common.Log log = new Calleria.Tools.Common.Log();
            string instanceName = serviceName;
            string StatuS ="" ;
            try
            {
                
                ServiceController sc = new ServiceController("MSSQL$" + instanceName.Trim());

                StatuS = sc.Status.ToString();

                // Only a Stopped service is acted on, and only when serviceFourceStart is true;
                // any other state is returned as read.
                if (sc.Status.Equals(ServiceControllerStatus.Stopped))
                {
                    try
                    {
                        if(serviceFourceStart==true)
                         {
                              log.WriteInformationLog("Starting the SQL service...");

                string serviceArgument = "MSSQL$" + instanceName.Trim();
                // The name goes into a command line, so only letters, digits, underscore and
                // dollar are allowed. Instance SQLEXPRESS gives MSSQL$SQLEXPRESS and passes, while
                // a name with a space or quote throws, and the catch returns Stopped.
                if (serviceArgument.Any(ch => !(char.IsLetterOrDigit(ch) || ch == '_' || ch == '$')))
                {
                    throw new ArgumentException("Invalid SQL instance name: " + instanceName);
                }

                string str;
                pv_common.excuteRunProcessAsAdministrator("CMD.exe","/C NET START \"" + serviceArgument + "\"",out str);

                // This call waits a bounded time for Running; on timeout the inner catch returns the stopped status.
                sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));

                log.WriteInformationLog("The SQL service is now " + sc.Status.ToString());

                // A new controller is created so the reported status is read again after the start
                // attempt.
                sc = new ServiceController("MSSQL$" + instanceName.Trim());
                StatuS =  sc.Status.ToString();
                        }

                
                
                    }
                    catch (Exception ex)
                    {
                        log.WriteErrorLog(ex);
                        return StatuS;
                    }

                }
                return StatuS;
            }
            catch (Exception ex)
            {
                log.WriteErrorLog(ex);
                return StatuS;
            }
        }
    }
}
