/*
 * Static helpers that administer a local SQL Server instance and the application's databases:
 * backups and restores, attach, detach, drop and rename, logins and permissions, ending sessions,
 * and the instance's network protocol settings in the registry. Most connecting methods build a
 * new SqlConnectionStringBuilder against master from server, instance and optional port joined by
 * SetSQLServerDataSource. They set a WorkstationID, which the server shows as the session's host
 * name, and run T-SQL built from strings passed through escapeSQLText or escapeSQLName. Those
 * host-name tags link methods: LockDB holds a tagged session that checkDBLock looks for and
 * unLockDB ends, and the KillAllSPID overloads leave sessions tagged 'vstkillspid' alone.
 * Destructive steps end sessions on the database first through a kill helper, and the SMO-based
 * Backup and RestoreDatabase fall back to plain T-SQL overloads when SMO fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using Calleria.Activation;

using CalleriaSoft.Common;
using CalleriaSoft.Utilities;

using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Holds no fields: every public method takes server, instance, optional port and credentials
    /// on each call and opens its own connections. The exceptions are
    /// clearBackupHistory(SqlConnection) and unLockDB, which work on a connection the caller
    /// supplies and owns. PhysicalFileCopyAndDelete and the two escape helpers are the only private
    /// members, so everything else is called directly by the rest of the program.
    /// </summary>
    public static class SQLDB
    {
        /// <summary>
        /// Each member names the write permissions that tableAccess grants on top of SELECT. For
        /// example, UpdateDelete produces "GRANT SELECT, UPDATE, DELETE TO [user]", and
        /// InsertUpdateDelete adds all three write permissions.
        /// </summary>
        public enum userTableAccess
        {
            Insert,
            Update,
            Delete,
            InsertUpdate,
            InsertDelete,
            UpdateDelete,
            InsertUpdateDelete
        }
        /// <summary>
        /// Reads every row of users_securable_setting from the named database, decrypts the
        /// principal, securable and permission text with CryptoEngineForLicense.Decrypt, and issues
        /// one GRANT per row. Each GRANT is wrapped in an IF EXISTS test for one fixed
        /// SQL-authenticated database principal (type 'S'), so on a database without that principal
        /// every row runs but grants nothing. The first failure, including a decrypt failure, stops
        /// the loop and is rethrown wrapped with ExceptionTrace.Trace; grants issued for earlier
        /// rows stay in place.
        /// </summary>
        public static void setUsers_Securable_Setting(string sqlServerName,string sqlInstance,string sqlUserID,string sqlPassword,string sqlDatabaseName)
        {
            try
            {
                // An empty port yields a data source of just server or server\instance.
                string sqlDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
                sqlbuild.UserID = sqlUserID;
                sqlbuild.Password = sqlPassword;
                sqlbuild.DataSource = sqlDataSource;
                sqlbuild.InitialCatalog = sqlDatabaseName;
                // WorkstationID becomes the host name the server reports for this session, which
                // is how sp_who2 and sysprocesses queries elsewhere in the class tell these
                // sessions apart.
                sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
                sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                DataTable dt= SQLDT.dataTable("select uss_user, uss_object, uss_grant_type from users_securable_setting", sqlbuild.ConnectionString, 500);
                string uss_user, uss_object, uss_grant_type;
                string sqlCMDText;
                foreach (DataRow dtr in dt.Rows)
                {
                    uss_user = CryptoEngineForLicense.Decrypt(dtr["uss_user"].ToString());
                    uss_object = CryptoEngineForLicense.Decrypt(dtr["uss_object"].ToString());
                    uss_grant_type = CryptoEngineForLicense.Decrypt(dtr["uss_grant_type"].ToString());
                    // The decrypted values go into the statement as raw T-SQL text, so each stored
                    // value must already be a valid permission list, securable name and principal
                    // name respectively.
                    sqlCMDText = "if exists (select * from sys.database_principals where type='S' and name=N'vstcustomer')" + Environment.NewLine;
                    sqlCMDText += "begin" + Environment.NewLine;
                    sqlCMDText += "GRANT " + uss_grant_type + " ON " + uss_object + " TO " + uss_user + ";" + Environment.NewLine;
                    sqlCMDText += "end";
                    SQLCMD.executeNonQuery(sqlCMDText, sqlbuild.ConnectionString, 500);
                }
            }
            catch(Exception ex)
            {
                throw new Exception(ExceptionTrace.Trace(ex));
            }
        }
        /// <summary>
        /// Writes the protocol switches of one fixed named instance straight into the registry,
        /// sets the SQL Browser service to start automatically, then restarts the instance service
        /// and, when the Browser key has a Start value, the Browser service. SharedMemory,
        /// NamedPipes and TCPIP are typed object but unboxed with (bool), so callers must pass
        /// boxed bool values; TcpDynamicPorts is written through ToString. Writing under
        /// HKEY_LOCAL_MACHINE needs administrative rights. Registry failures in the protocol steps
        /// are rethrown wrapped with ExceptionTrace.Trace, and a failed restart throws its error
        /// text.
        /// </summary>
        public static void setSQLConfiguration(object SharedMemory, object NamedPipes, object TCPIP, object TcpDynamicPorts,bool affectTcpDynamicPort)
        {
            object sqlInstanceName = null;
            RegistryKey registry = null;
            try
            {
                // The "Instance Names\SQL" key maps an instance name to the instance ID that names
                // the folder of that instance's settings. If the key is absent, OpenSubKey returns
                // null and GetValue throws; the exception is rethrown wrapped.
                registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", true);
                sqlInstanceName = registry.GetValue("GARBEVAN");
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTrace.Trace(ex));
            }
            // With no mapping, every protocol write below is skipped, but the Browser start type
            // and the service restarts still run.
            if (sqlInstanceName!=null)
            {
                // Instance IDs normally begin with "MSSQL". A bare value gets that prefix: "14.X"
                // becomes "MSSQL14.X", while "MSSQL14.X" is used unchanged.
                string sqlInstanceNameFullString = (sqlInstanceName.ToString().Contains("MSSQL") ? "" : "MSSQL") + sqlInstanceName;
                try
                {
                    //SharedMemory
                    registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlInstanceNameFullString + @"\MSSQLServer\SuperSocketNetLib\Sm", true);
                    // Enabled is stored as 1 or 0. A SharedMemory argument that is not a boxed
                    // bool makes the cast throw, and that exception is wrapped like any registry
                    // error.
                    registry.SetValue("Enabled", (bool)SharedMemory ? 1 : 0);
                }
                catch(Exception ex)
                {
                    throw new Exception(ExceptionTrace.Trace(ex));
                }
                try
                {
                    //NamedPipes
                    registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlInstanceNameFullString + @"\MSSQLServer\SuperSocketNetLib\Np", true);
                    registry.SetValue("Enabled", (bool)NamedPipes ? 1 : 0);
                }
                catch (Exception ex)
                {
                    throw new Exception(ExceptionTrace.Trace(ex));
                }
                try
                {
                    //TCPIP
                    registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlInstanceNameFullString + @"\MSSQLServer\SuperSocketNetLib\Tcp", true);
                    registry.SetValue("Enabled", (bool)TCPIP ? 1 : 0);
                }
                catch(Exception ex)
                {
                    throw new Exception(ExceptionTrace.Trace(ex));
                }
                try
                {
                    //TcpDynamicPorts
                    registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlInstanceNameFullString + @"\MSSQLServer\SuperSocketNetLib\Tcp\IPAll", true);
                    // Reads the current dynamic-ports value first so that it can be kept in some
                    // cases.
                    object oldTcpDynamicPorts = registry.GetValue("TcpDynamicPorts");
                    // The current value is kept when it equals either of two fixed port numbers;
                    // otherwise the caller's TcpDynamicPorts replaces it. The test uses object
                    // Equals, so type and value must both match.
                    oldTcpDynamicPorts = Equals(oldTcpDynamicPorts, 1433) ? oldTcpDynamicPorts : (Equals(oldTcpDynamicPorts, 6263) ? oldTcpDynamicPorts : TcpDynamicPorts);
                    // When affectTcpDynamicPort is false, the value chosen above is discarded and
                    // the registry value is left unchanged.
                    if (affectTcpDynamicPort)
                    {
                        registry.SetValue("TcpDynamicPorts", oldTcpDynamicPorts.ToString());
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(ExceptionTrace.Trace(ex));
                }
            }
            //SQL Browser service
            registry = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\services\SQLBrowser", true);
            object sqlBrowserService = registry.GetValue("Start");
            // A Start value of 2 is the Windows code for automatic start. It is written only when
            // the value differs. A null Start leaves the service alone and also skips its restart
            // further down.
            if (sqlBrowserService != null)
            {
                if(!sqlBrowserService.Equals(2))
                {
                    registry.SetValue("Start", 2);
                }
            }
            string errorString = "";
            // Protocol settings written above take effect only after the instance restarts. The
            // restart helper reports failure through the out string, so any non-blank text is
            // raised here as an exception.
            systemAPI.RestartWindowsService("mssql$garbevan",out errorString);
            if (errorString.Trim().Length>0)
            {
                throw new Exception(errorString);
            }
            if (sqlBrowserService!=null)
            {
                errorString = "";
                // The Browser restart runs after the instance restart. Its failure message tells
                // the user to restart the machine.
                systemAPI.RestartWindowsService("SQLBrowser", out errorString);
                if (errorString.Trim().Length > 0)
                {
                    throw new Exception("You must restart the system after check." + Environment.NewLine + errorString);
                }
            }
        }
        /// <summary>
        /// Reads back the registry values that setSQLConfiguration writes, for the instance named
        /// by sqlInstance. It returns the Sm, Np and Tcp Enabled flags, the IPAll TcpDynamicPorts
        /// and the SQLBrowser Start type, in that order. Each item is the stored registry object,
        /// or null where the value is absent; a missing key makes GetValue throw
        /// NullReferenceException. Keys are opened writable, so even this read needs write access
        /// to HKEY_LOCAL_MACHINE.
        /// </summary>
        public static Tuple<object,object,object,object,object> getSQLConfiguration(string sqlServerName, string sqlInstance, string sqlUserID, string sqlPassword)
        {
            string sqlDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
            SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
            sqlbuild.UserID = sqlUserID;
            sqlbuild.Password = sqlPassword;
            sqlbuild.DataSource = sqlDataSource;
            sqlbuild.InitialCatalog = "master";
            sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
            sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
            // The connection serves only to learn the server's version. The registry reads that
            // follow are on the local machine, so sqlServerName must refer to this computer for
            // the values to match the server.
            SqlConnection sqlcon = SQLConnection.Open(sqlbuild.ConnectionString);
            string versionFull = sqlcon.ServerVersion;
            string[] versionFullArray = versionFull.Split(new string[] { "." }, System.StringSplitOptions.None);
            string version = versionFullArray[0];
            // The folder suffix comes from the major number plus the minor number when it is
            // nonzero. "14.00.1000" gives "14" and folder "MSSQL14.INST"; "10.50.6000" gives
            // "10_50" and "MSSQL10_50.INST". A non-numeric second part makes int.Parse throw.
            version += versionFullArray.Length>1 ? (int.Parse(versionFullArray[1])>0 ? "_" + versionFullArray[1] : "" ) : "";
            string versionWIthInstance = version + "." + sqlInstance;
            RegistryKey registry;
            registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL" + versionWIthInstance + @"\MSSQLServer\SuperSocketNetLib\Sm", true);
            object SharedMemory = registry.GetValue("Enabled");
            registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL" + versionWIthInstance + @"\MSSQLServer\SuperSocketNetLib\Np", true);
            object NamedPipes = registry.GetValue("Enabled");
            registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL" + versionWIthInstance + @"\MSSQLServer\SuperSocketNetLib\Tcp", true);
            object TCPIP = registry.GetValue("Enabled");
            registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL" + versionWIthInstance + @"\MSSQLServer\SuperSocketNetLib\Tcp\IPAll", true);
            object TcpDynamicPorts = registry.GetValue("TcpDynamicPorts");
            //SQL Browser service
            registry = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\services\SQLBrowser", true);
            object sqlBrowserService = registry.GetValue("Start");

            return new Tuple<object, object, object, object, object > (SharedMemory,NamedPipes,TCPIP,TcpDynamicPorts, sqlBrowserService);
        }
        /// <summary>
        /// Polls until the service reports running. Each round sends a start request, sleeps 5
        /// seconds and checks again. Rounds 1 to 20 continue; the 21st failed check breaks out,
        /// after about 105 seconds of sleeping, and the method throws. Progress text is appended to
        /// the passed RichTextBox. Because the sleeps run on the calling thread, a UI caller stays
        /// blocked for the whole wait. If the service is already running, the method returns at
        /// once without writing anything.
        /// </summary>
        public static void checkSQlServiceRunning(string ServiceName, ref RichTextBox information)
        {
            try
            {
                bool SQLServiceIsRunning = systemAPI.SQLServiceIsRunning(ServiceName);
                int CheckingCount = 0;
                while (!SQLServiceIsRunning)
                {
                    CheckingCount += 1;
                    information.AppendText("SQL Service not running waiting for running status. Checking count is " + CheckingCount);
                    information.AppendText("Checking Started SQL Service Start Process");
                    systemAPI.WindowsService(ServiceName, systemAPI.serviceAction.start);
                    information.AppendText("Checking Completed SQL Service Start Process");
                    System.Threading.Thread.Sleep(5000);
                    information.AppendText("Checking SQL Service Status");
                    SQLServiceIsRunning = systemAPI.SQLServiceIsRunning(ServiceName);
                    if (!SQLServiceIsRunning)
                    {
                        information.AppendText("Checking SQL Service Status Not Running. Retry again.");
                        // The continue only returns to the while test, which is still true. The
                        // else branch is what ends the loop after the 21st unsuccessful round.
                        if (CheckingCount <= 20)
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        information.AppendText("SQL Service Checking Status Running.");
                    }
                }
                // Reached after the break: the service still is not running after 21 start
                // requests.
                if (!SQLServiceIsRunning)
                {
                    throw new Exception("Exceeded the service checking count. Please SQL service start manually then retry again.");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs the same 21-round start-and-poll loop, but collects progress lines in a
        /// StringBuilder. The log surfaces only as the message of the exception thrown when the
        /// service never reaches running; on success it is discarded. DetachDatabase uses this
        /// overload after restarting the instance service.
        /// </summary>
        public static void checkSQlServiceRunning(string ServiceName)
        {
            StringBuilder informationBd = new StringBuilder();
            try
            {
                bool SQLServiceIsRunning = systemAPI.SQLServiceIsRunning(ServiceName);
                int CheckingCount = 0;
                while (!SQLServiceIsRunning)
                {
                    CheckingCount += 1;
                    informationBd.AppendLine("Checking Started SQL Service Start Process");
                    systemAPI.WindowsService(ServiceName, systemAPI.serviceAction.start);
                    informationBd.AppendLine("Checking Completed SQL Service Start Process");
                    System.Threading.Thread.Sleep(5000);
                    informationBd.AppendLine("Checking SQL Service Status");
                    SQLServiceIsRunning = systemAPI.SQLServiceIsRunning(ServiceName);
                    if (!SQLServiceIsRunning)
                    {
                        informationBd.AppendLine("Checking SQL Service Status Not Running. Retry again.");
                        if (CheckingCount <= 20)
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        informationBd.AppendLine("SQL Service Checking Status Running.");
                    }
                }
                if (!SQLServiceIsRunning)
                {
                    informationBd.AppendLine("Exceeded the service checking count. Please SQL service start manually then retry again.");
                    throw new Exception(informationBd.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Mirrors the running check for stopping: each round sends a stop request, sleeps 5
        /// seconds and re-reads SQLServiceIsStoped. After the 21st failed check it throws. Progress
        /// text goes to the passed box, and the method returns immediately if the service is
        /// already stopped.
        /// </summary>
        public static void checkSQlServiceStopped(string ServiceName, ref RichTextBox information)
        {
            try
            {
                bool SQLServiceIsStopped = systemAPI.SQLServiceIsStoped(ServiceName);
                int CheckingCount = 0;
                while (!SQLServiceIsStopped)
                {
                    CheckingCount += 1;
                    information.AppendText("SQL Service not running waiting for running status. Checking count is " + CheckingCount);
                    information.AppendText("Checking Started SQL Service Stop Process");
                    systemAPI.WindowsService(ServiceName, systemAPI.serviceAction.stop);
                    information.AppendText("Checking Completed SQL Service Stop Process");
                    System.Threading.Thread.Sleep(5000);
                    information.AppendText("Checking SQL Service Status");
                    SQLServiceIsStopped = systemAPI.SQLServiceIsStoped(ServiceName);
                    if (!SQLServiceIsStopped)
                    {
                        information.AppendText("Checking SQL Service Status Not Stopped. Retry again.");
                        if (CheckingCount <= 20)
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        information.AppendText("SQL Service Checking Status Stopped.");
                    }
                }
                if (!SQLServiceIsStopped)
                {
                    throw new Exception("Exceeded the service checking count. Please SQL service stop manually then retry again.");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs the stop-and-poll loop without a UI box. The collected log becomes the message of
        /// the exception thrown after 21 unsuccessful rounds and is discarded on success.
        /// </summary>
        public static void checkSQlServiceStopped(string ServiceName)
        {
            StringBuilder informationBd = new StringBuilder();
            try
            {
                bool SQLServiceIsStopped = systemAPI.SQLServiceIsStoped(ServiceName);
                int CheckingCount = 0;
                while (!SQLServiceIsStopped)
                {
                    CheckingCount += 1;
                    informationBd.AppendLine("Checking Started SQL Service Stop Process");
                    systemAPI.WindowsService(ServiceName, systemAPI.serviceAction.stop);
                    informationBd.AppendLine("Checking Completed SQL Service Stop Process");
                    System.Threading.Thread.Sleep(5000);
                    informationBd.AppendLine("Checking SQL Service Status");
                    SQLServiceIsStopped = systemAPI.SQLServiceIsStoped(ServiceName);
                    if (!SQLServiceIsStopped)
                    {
                        informationBd.AppendLine("Checking SQL Service Status Not Stopped. Retry again.");
                        if (CheckingCount <= 20)
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        informationBd.AppendLine("SQL Service Checking Status Stopped.");
                    }
                }
                if (!SQLServiceIsStopped)
                {
                    informationBd.AppendLine("Exceeded the service checking count. Please SQL service stop manually then try again.");
                    throw new Exception(informationBd.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Uses SMO to read the logical names of the first two files recorded in a backup; callers
        /// treat them as the data file and the log file. The method never throws. Every failure,
        /// such as a bad login, an unreadable file or a backup listing fewer than two files, is
        /// returned in smoException, and the out names then stay empty. With an empty path it only
        /// connects and reads the server version. Backup relies on that to test whether SMO works
        /// before choosing between its SMO and T-SQL paths.
        /// </summary>
        public static void getBackupLogicalName(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string backupFileNameWithLocation, out string MDFFileName_LogicalName, out string LDFFileName_LogicalName, out Exception smoException)
        {
            MDFFileName_LogicalName = "";
            LDFFileName_LogicalName = "";
            smoException = null;
            try
            {
                ServerConnection smoCon = null;
                Microsoft.SqlServer.Management.Smo.Server smoServer = null;
                try
                {
                    string dataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                    smoCon = new ServerConnection(dataSource, userId, password);
                    // SMO timeouts are in seconds, so 500000 leaves slow servers and large backup
                    // files practically unbounded.
                    smoCon.ConnectTimeout = 500000;
                    smoCon.StatementTimeout = 500000;
                    smoServer = new Microsoft.SqlServer.Management.Smo.Server(smoCon);

                    // The result is discarded. Reading smoServer.Version makes SMO contact the
                    // server, so a wrong server name or login fails here and ends up in
                    // smoException.
                    getCompatibilityLevel(smoServer.Version.ToString());

                    Microsoft.SqlServer.Management.Smo.Restore smoRestroe = new Microsoft.SqlServer.Management.Smo.Restore();
                    if (!backupFileNameWithLocation.Trim().Equals(""))
                    {
                        // Registering the file as a device lets ReadFileList read the file list
                        // from its header without restoring anything.
                        smoRestroe.Devices.AddDevice(backupFileNameWithLocation, Microsoft.SqlServer.Management.Smo.DeviceType.File);
                        DataTable backupLogicalName = smoRestroe.ReadFileList(smoServer);
                        // ReadFileList returns one row per file in the backup. Only rows 0 and 1
                        // are read, so a backup of a database with more files contributes only its
                        // first two names.
                        MDFFileName_LogicalName = backupLogicalName.Rows[0]["logicalname"].ToString();
                        LDFFileName_LogicalName = backupLogicalName.Rows[1]["logicalname"].ToString();
                    }
                }
                catch(Exception ex)
                {
                    smoException = ex;
                }
                finally
                {
                    // Disconnect only if the ServerConnection was created; a failure in
                    // SetSQLServerDataSource leaves it null.
                    if (smoCon!=null)
                    {
                        smoCon.Disconnect();
                    }
                    smoCon = null;
                    smoServer = null;
                }
            }
            catch (Exception ex)
            {
                smoException = ex;
            }
        }
        /// <summary>
        /// Returns (logical name, physical path) pairs for the files of databases that match a
        /// fixed base name, or that base followed by the _arch or _v patterns. Database ids 1 to 4,
        /// the system databases, are excluded. Results are ordered by file_id alone, so with
        /// several matching databases all primary data files (file_id 1) come before all log files
        /// (file_id 2). Errors propagate to the caller.
        /// </summary>
        public static List<Tuple<string,string>> getLogical_PhysicalFileNames(string sqlServerName, string sqlInstance, string userId, string password, string databaseName, string WorkstationID = "VSTDBMaintain-")
        {
            List<Tuple<string, string>> names = new List<Tuple<string, string>>();
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
                sqlbuild.UserID = userId;
                sqlbuild.Password = password;
                sqlbuild.DataSource = sqlServerDataSource;
                sqlbuild.InitialCatalog = "master";
                sqlbuild.ConnectTimeout = 50000;
                // Only the exact default tag gets the machine name appended: on machine PC01 the
                // default gives "VSTDBMaintain-PC01", while any other value, such as "Setup", is
                // used as is.
                sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                SqlConnection sqlcon = SQLConnection.Open(sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                DataTable dt2 = new DataTable();
                // A CommandTimeout of 0 lets the query run without a time limit.
                sqlCMd.CommandTimeout = 0;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select name, physical_name from sys.master_files where database_id in(select database_id from sys.databases where database_id>4 and (name ='calleria' or name like 'calleria_arch%' or name like 'calleria_v%')) order by file_id";
                sqlCMd.Connection = sqlcon;
                dt2.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                sqlcon.Close();
                foreach (DataRow dr in dt2.Rows)
                {
                    names.Add(new Tuple<string, string>(dr["name"].ToString(), dr["physical_name"].ToString()));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return names;
        }
        /// <summary>
        /// Returns a DataTable with databasename, logicalname and physical_name for the same name
        /// patterns, ordered by database and then file. Unlike the list variant it has no
        /// database_id filter, and it returns the table exactly as loaded from the reader.
        /// </summary>
        public static DataTable getDTLogical_PhysicalFileNames(string sqlServerName, string sqlInstance, string userId, string password, string databaseName, string WorkstationID = "VSTDBMaintain-")
        {
            DataTable names = new DataTable();
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
                sqlbuild.UserID = userId;
                sqlbuild.Password = password;
                sqlbuild.DataSource = sqlServerDataSource;
                sqlbuild.InitialCatalog = "master";
                sqlbuild.ConnectTimeout = 50000;
                sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                SqlConnection sqlcon = SQLConnection.Open(sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                DataTable dt2 = new DataTable();
                sqlCMd.CommandTimeout = 0;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandText = "select sysdbs.name as databasename,  sysmasfiles.name as logicalname, sysmasfiles.physical_name from sys.databases as sysdbs inner join sys.master_files as sysmasfiles on sysmasfiles.database_id=sysdbs.database_id where (sysdbs.name ='calleria' or sysdbs.name like 'calleria_arch%' or sysdbs.name like 'calleria_v%') order by sysmasfiles.database_id,sysmasfiles.file_id";
                names.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                sqlcon.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return names;
        }
        /// <summary>
        /// Returns the directory that holds the named database's primary data file (file_id 1). If
        /// no such database exists, the loop never runs and "" is returned, which
        /// createSQLBackupTempFolder treats as "use the backup file's drive root". Example:
        /// physical_name "D:\Data\db.mdf" yields "D:\Data".
        /// </summary>
        public static string getPhysicalFolderName(string sqlServerName, string sqlInstance, string userId, string password, string databaseName, string WorkstationID = "VSTDBMaintain-")
        {
            string folderName = "";
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
                sqlbuild.UserID = userId;
                sqlbuild.Password = password;
                sqlbuild.DataSource = sqlServerDataSource;
                sqlbuild.InitialCatalog = "master";
                sqlbuild.ConnectTimeout = 50000;
                sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                SqlConnection sqlcon = SQLConnection.Open(sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                DataTable dt2 = new DataTable();
                sqlCMd.CommandTimeout = 0;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select physical_name from sys.master_files where file_id = 1 and database_id in(select database_id from sys.databases where name='" + escapeSQLText(databaseName) + "') order by file_id";
                sqlCMd.Connection = sqlcon;
                dt2.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                sqlcon.Close();
                foreach (DataRow dr in dt2.Rows)
                {
                    // At most one row is expected; if several arrive, the last one decides the
                    // result.
                    folderName = dr["physical_name"].ToString();
                    FileInfo f = new FileInfo(folderName);
                    folderName = f.DirectoryName;
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            return folderName;
        }
        /// <summary>
        /// Builds, but does not run, an INSERT into node_master. Text values are quote-doubled.
        /// nm_old_secureid starts empty and nm_crm_register at 0, InstallationByEmpId goes in as a
        /// number, isServer becomes 1 or 0, and the last-login column gets the server time from
        /// getdate(). replaceNodeSystemId calls it with "server" for both names and 0 as the
        /// installer.
        /// </summary>
        public static string getInsertQueryNodeRegister(bool isServer,string nodeName,string systemName,string systemId,int InstallationByEmpId)
        {
            return "insert into node_master(nm_name, nm_system_name, nm_secureid, nm_old_secureid, nm_crm_register, nm_installedby_code, nm_isserver,rm_last_login_date) values('" + escapeSQLText(nodeName) + "','" + escapeSQLText(systemName) + "','" + systemId.Replace("'", "''") + "','',0," + InstallationByEmpId + "," + (isServer ? 1 : 0) + ",getdate())";
        }
        /// <summary>
        /// Brings this machine's node_master row up to the current system ID. It loads every row
        /// and, when isServer is true, counts the rows flagged as server. It then walks
        /// systemID.getSystemIdVersionCollection() and takes the first row whose nm_secureid equals
        /// an ID from it, so IDs earlier in the collection win. Three independent steps follow, and
        /// more than one can run in a single call: insert a server row, update the matched row, and
        /// demote extra server rows. Any exception is swallowed and reported as false.
        /// </summary>
        public static bool replaceNodeSystemId(bool isServer,string sqlconnection)
        {
            bool done = false;
            try
            {
                int serverCount = 0;
                DataTable dtButtons = SQLDT.dataTable("select nm_name, nm_system_name, nm_secureid, nm_old_secureid, nm_isserver from node_master", sqlconnection, 500);
                // With isServer false, serverCount stays 0 and the insert and demotion steps below
                // cannot run; only the update of a matched row can.
                if (isServer)
                {
                    DataRow[] serverRow = dtButtons.Select("nm_isserver=1");
                    serverCount = serverRow.Length;
                }
                DataRow existNodeMaster = null;
                List<string> AllSystemId = systemID.getSystemIdVersionCollection();
                foreach (string sID in AllSystemId)
                {
                    existNodeMaster = null;
                    // DataTable.Select escapes a quote inside a literal by doubling it, the same
                    // rule as T-SQL, so escapeSQLText works for this filter too.
                    DataRow[] currentNodeRow = dtButtons.Select("nm_secureid='" + escapeSQLText(sID) + "'");
                    if (currentNodeRow.Length > 0)
                    {
                        existNodeMaster = currentNodeRow[0];
                        break;
                    }
                }
                string sql;
                //New Insert
                if (serverCount.Equals(0))
                {
                    if (isServer)
                    {
                        // The new row carries the current ID from NewVersionSystemID.get(), the
                        // same value the update and demotion steps use.
                        sql = SQLDB.getInsertQueryNodeRegister(true, "server", "server", Calleria.Activation.NewVersionSystemID.get(), 0);
                        SQLCMD.executeNonQuery(sql, sqlconnection, 50);
                    }
                }
                //Update
                if (existNodeMaster != null)
                {
                    // nm_old_secureid is written back with its current value, so only the ID and
                    // the server flag change. The WHERE clause matches the row on its old ID, name
                    // and system name together.
                    SQLCMD.executeNonQuery("update node_master set nm_secureid='" + escapeSQLText(Calleria.Activation.NewVersionSystemID.get()) + "', nm_old_secureid='" + escapeSQLText(existNodeMaster["nm_old_secureid"].ToString()) + "', nm_isserver=" + (isServer ? 1 : 0) + " where nm_secureid='" + escapeSQLText(existNodeMaster["nm_secureid"].ToString()) + "' and nm_name='" + escapeSQLText(existNodeMaster["nm_name"].ToString()) + "' and nm_system_name='" + escapeSQLText(existNodeMaster["nm_system_name"].ToString()) + "'", sqlconnection, 50);
                }
                // serverCount was taken before any insert in this call. With exactly one flagged
                // row, nothing is demoted.
                if (serverCount>1)
                {
                    //set server
                    if (isServer)
                    {
                        // Every row whose ID differs from the current ID loses the server flag,
                        // leaving server status with rows that carry this machine's new ID.
                        SQLCMD.executeNonQuery("update node_master set nm_isserver=0 where nm_secureid<>'" + escapeSQLText(Calleria.Activation.NewVersionSystemID.get()) + "'", sqlconnection, 50);
                    }
                }
                done = true;
            }
            catch { }
            return done;
        }
        /// <summary>
        /// Adds systemId and the local machine name to database_backup_system_registry only when
        /// that ID is not already present, so repeated calls add no duplicates. Any failure,
        /// including a failed lookup, is swallowed and reported as false.
        /// </summary>
        public static bool RegisterBackupDatabaseSystem(string systemId, string sqlconnection)
        {
            bool done = false;
            try
            {
                DataTable dtButtons = SQLDT.dataTable("select dbsr_system_id from database_backup_system_registry where dbsr_system_id='" + escapeSQLText(systemId) + "'", sqlconnection, 500);
                if (dtButtons.Rows.Count.Equals(0))
                {
                    SQLCMD.executeNonQuery("insert into database_backup_system_registry (dbsr_system_id, dbsr_system_name) values('" + escapeSQLText(systemId) + "','" + Environment.MachineName + "')", sqlconnection, 500);
                }
                done = true;
            }
            catch {}
            return done;
        }
        /// <summary>
        /// For every backup_setting row whose bs_system equals this machine's name, fills in
        /// bs_system_id with systemId when the column is NULL or blank; rows that already hold an
        /// ID keep it. Errors are swallowed, so a failure partway through leaves the rows processed
        /// before it updated.
        /// </summary>
        public static void UpdateBackupDatabaseSystemID(string systemId, string sqlconnection)
        {
            try
            {
                //Backup Setting Update with System ID
                DataTable dtRestore = SQLDT.dataTable("select bs_id, isnull(bs_system_id,'') as bs_system_id from backup_setting as bs with(nolock) where bs_system='" + Environment.MachineName + "'", sqlconnection, 500);
                int bs_id;
                string bs_system_id;
                foreach (DataRow dr in dtRestore.Rows)
                {
                    bs_id = Convert.ToInt32(dr["bs_id"].ToString());
                    bs_system_id = dr["bs_system_id"].ToString();
                    if (bs_system_id.Trim().Length.Equals(0))
                    {
                        SQLCMD.executeNonQuery("update backup_setting set bs_system_id='" + escapeSQLText(systemId) + "' where bs_id='" + bs_id + "'", sqlconnection, 500);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Returns the alias and system name of each registered node that currently has a session
        /// on DatabaseName. It runs sp_who2 on master and keeps one row per host name, the first
        /// seen. It keeps hosts whose names start with "VSTC-" and whose kept row is in
        /// DatabaseName, then matches each one to the node_master row whose "VSTC-" +
        /// nm_system_name equals that host name. Example: host "VSTC-PC01" matches nm_system_name
        /// "PC01". The two-column result is empty when no host qualifies.
        /// </summary>
        public static DataTable accessedInClientSystem(string sqlServerName, string sqlInstance, string sqlPort, string sqlUserID, string sqlPassword, string DatabaseName, string WorkstationID="VSTDBMaintain-")
        {
            string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

            SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
            sqlbuild.DataSource = sqlServerDataSource;
            sqlbuild.UserID = sqlUserID;
            sqlbuild.Password = sqlPassword;
            sqlbuild.InitialCatalog = "master";
            sqlbuild.ConnectTimeout = 50000;
            sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
            sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
            SqlConnection sqlcon = new SqlConnection(sqlbuild.ConnectionString);
            SqlCommand sqlCMd = new SqlCommand();
            DataTable dt = new DataTable();
            sqlcon.Open();
            sqlCMd.CommandTimeout = 0;
            sqlCMd.CommandType = CommandType.StoredProcedure;
            sqlCMd.CommandText = "sp_who2";
            sqlCMd.Connection = sqlcon;
            dt.Load(sqlCMd.ExecuteReader());
            sqlCMd.Dispose();
            sqlcon.Close();
            // Only the first session row per host survives the grouping. A host whose first
            // sp_who2 row is in another database is therefore filtered out below, even if it also
            // has a session in DatabaseName.
            DataTable dtSys = dt.AsEnumerable().GroupBy(row => row.Field<string>("hostname")).Select(group => group.First()).CopyToDataTable();
            DataRow[] existHostName = dtSys.Select("hostname like 'VSTC-%' and dbname ='"+ escapeSQLText(DatabaseName) + "'");
            // CopyToDataTable throws on an empty row set, so no match falls back to Clone, which
            // is an empty table with the same columns.
            DataTable dtSysFilter = existHostName.Length > 0 ? existHostName.CopyToDataTable() : dtSys.Clone();
            DataTable dtReturn = new DataTable();
            DataColumn dtc = new DataColumn();
            dtc.ColumnName = "AliasName";
            dtc.DataType = typeof(string);
            dtReturn.Columns.Add(dtc);
            dtc = new DataColumn();
            dtc.ColumnName = "SystemName";
            dtc.DataType = typeof(string);
            dtReturn.Columns.Add(dtc);
            // Returning here skips the node_master query altogether when no client host is
            // connected.
            if (dtSysFilter.Rows.Count.Equals(0))
            {
                return dtReturn;
            }

            sqlcon = new SqlConnection(sqlbuild.ConnectionString);
            sqlCMd = new SqlCommand();
            dt = new DataTable();
            sqlcon.Open();
            sqlCMd.CommandTimeout = 0;
            sqlCMd.CommandType = CommandType.Text;
            // joincolumn is computed on the server, so matching a host name below is a plain
            // string equality inside the DataTable.
            sqlCMd.CommandText = "select *, ('VSTC-' + nm_system_name) as joincolumn from [" + escapeSQLName(DatabaseName) + "].dbo.node_master with(nolock)";
            sqlCMd.Connection = sqlcon;
            dt.Load(sqlCMd.ExecuteReader());
            sqlCMd.Dispose();
            sqlcon.Close();
            DataRow[] selectedRow;
            foreach (DataRow drN in dtSysFilter.Rows)
            {
                // Only the first node row that matches is used for each host.
                selectedRow = dt.Select("joincolumn='" + drN["hostname"] + "'");
                if (selectedRow.Length > 0)
                {
                    DataRow dr = dtReturn.NewRow();
                    dr["AliasName"] = selectedRow[0]["nm_name"].ToString();
                    dr["SystemName"] = selectedRow[0]["nm_system_name"].ToString();
                    dtReturn.Rows.Add(dr);
                }
            }
            return dtReturn;
        }
        /// <summary>
        /// Deletes the SqlStudio.bin file of SQL Server Management Studio under the current user's
        /// roaming application data. The folder is chosen from GlobalVariables.SqlVersion after
        /// ReadINI refreshes it. Only the values "2008" through "2017" are mapped; any other value
        /// leaves sourceFile empty and nothing happens. A missing file, or a failure to delete it,
        /// is ignored.
        /// </summary>
        public static void removeSQLRememberedLoginPassword()
        {
            GlobalVariables.ReadINI();
            string ver = GlobalVariables.SqlVersion;
            string sp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Microsoft\\";

            string sourceFile="";
            // Each release year maps to its own Management Studio folder number, e.g. 2017 to 14.0
            // and 2012 to 11.0; 2008 uses the older Tools\Shell location instead.
            if (ver.Equals("2017"))
            {
                sourceFile = sp + "\\SQL Server Management Studio\\14.0\\";
            }
            else if (ver.Equals("2016"))
            {
                sourceFile = sp + "\\SQL Server Management Studio\\13.0\\";
            }
            else if (ver.Equals("2014"))
            {
                sourceFile = sp + "\\SQL Server Management Studio\\12.0\\";
            }
            else if (ver.Equals("2012"))
            {
                sourceFile = sp + "\\SQL Server Management Studio\\11.0\\";
            }
            else if (ver.Equals("2008"))
            {
                sourceFile = sp + "\\Microsoft SQL Server\\100\\Tools\\Shell\\";
            }
            if (!sourceFile.Equals(""))
            {
                try
                {
                    if (File.Exists(sourceFile + "SqlStudio.bin"))
                    {
                        File.Delete(sourceFile + "SqlStudio.bin");
                    }
                }
                catch { }
            }
        }
        public static bool blockWindowsAuthendication(string sqlServerName, string sqlInstance, string userId, string password)
        {
            bool allow = false;
            try
            {
                common vthCommon = new common();
                string allowCurrentSystemNames = "localhost,.,local," + Environment.MachineName + "," + vthCommon.getCurrentSystemPraimaryIP().ToString();
                if (!allowCurrentSystemNames.ToLower().Contains(sqlServerName.ToLower()))
                {
                    throw new Exception("Allow current system only");
                }
                // The login name is built from this process's machine and user, e.g. "PC01\admin",
                // which is the form Windows logins take in sys.server_principals.
                string WindowsAuthendicationUserName = Environment.MachineName + @"\" + Environment.UserName;
                string sqlDataSorce = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
                sqlbuild.UserID = userId;
                sqlbuild.Password = password;
                sqlbuild.DataSource = sqlDataSorce;
                sqlbuild.InitialCatalog = "master";
                sqlbuild.ConnectTimeout = 50000;
                sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
                sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                DataTable dt=SQLDT.dataTable("select is_disabled from sys.server_principals where name='" + escapeSQLText(WindowsAuthendicationUserName) + "'", sqlbuild.ConnectionString, 500);
                if (dt.Rows.Count>0)
                {
                    // is_disabled is a bit column, and its value renders through ToString as
                    // "False" for an enabled login.
                    if (dt.Rows[0]["is_disabled"].ToString().Equals("False"))
                    {
                        SQLCMD.executeNonQuery("ALTER LOGIN [" + escapeSQLName(WindowsAuthendicationUserName) + "] disable", sqlbuild.ConnectionString, 5000);
                        allow = true;
                    }
                    else
                    {
                        throw new Exception("Already windows authendication disabled.");
                    }
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            return allow;
        }
        /// <summary>
        /// Recreates a SQL login and a matching database user in one batch. It ends the login's
        /// sessions, drops the user in userAccessDatabase and then the login if they exist, and
        /// creates the login with password policy off. It then creates the user with default schema
        /// dbo, adds it to db_datareader, and finally sets the login's default database to
        /// userAccessDatabase with policy on. Sessions end first because DROP LOGIN fails while the
        /// login is connected. The user is dropped before the login so no orphaned user is left.
        /// Returns true; errors propagate.
        /// </summary>
        public static bool createUser(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string accessUserName, string accessUserPassword, string userAccessDefaultDatabase, string userAccessDatabase)
        {
            bool allow = false;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
                sqlbuild.UserID = userId;
                sqlbuild.Password = password;
                sqlbuild.DataSource = sqlServerDataSource;
                sqlbuild.InitialCatalog = "master";
                sqlbuild.ConnectTimeout = 50000;
                sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
                sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                StringBuilder cmd = new StringBuilder();
                //Kill exiting connections
                cmd.AppendLine("use master;");
                cmd.AppendLine("declare @kill varchar(max)='';");
                // Concatenates a "kill N;" for each session of the login into one string, e.g.
                // sessions 55 and 61 give "kill 55;kill 61;", and runs it with EXEC. With no
                // sessions, the empty string executes nothing. varchar(5) holds session ids up to
                // 99999.
                cmd.AppendLine("select @kill = @kill + 'kill ' + convert(varchar(5), spid) + ';' from sysprocesses where loginame='"+escapeSQLText(accessUserName)+"';");
                cmd.AppendLine("exec (@kill);");
                //change database
                cmd.AppendLine("use [" + escapeSQLName(userAccessDatabase) + "];");
                //call drop user
                cmd.AppendLine("if exists(select name from sys.database_principals WHERE TYPE = 'S' and name='" + escapeSQLText(accessUserName) + "')");
                cmd.AppendLine("begin");
                cmd.AppendLine(" drop user [" + escapeSQLName(accessUserName) + "];");
                cmd.AppendLine("end");
                //change database
                cmd.AppendLine("use master;");
                //call drop login
                cmd.AppendLine("if exists(select name from sys.server_principals WHERE TYPE = 'S' and name='" + escapeSQLText(accessUserName)+ "')");
                cmd.AppendLine("begin");
                cmd.AppendLine(" drop login [" + escapeSQLName(accessUserName) + "];");
                cmd.AppendLine("end");
                // CHECK_POLICY=OFF at creation lets a password be set even if it fails the Windows
                // password policy; the last statement of the batch switches the policy on
                // afterwards.
                cmd.AppendLine("CREATE LOGIN [" + escapeSQLName(accessUserName) + "] WITH PASSWORD=N'" + escapeSQLText(accessUserPassword) + "', DEFAULT_DATABASE=[" + escapeSQLName(userAccessDefaultDatabase) + "], DEFAULT_LANGUAGE=[us_english], CHECK_EXPIRATION=OFF, CHECK_POLICY=OFF;");
                //change database
                cmd.AppendLine("use [" + escapeSQLName(userAccessDatabase) + "];");
                cmd.AppendLine("CREATE USER [" + escapeSQLName(accessUserName) + "] FOR LOGIN [" + escapeSQLName(accessUserName) + "];");
                cmd.AppendLine("ALTER USER [" + escapeSQLName(accessUserName) + "] WITH DEFAULT_SCHEMA=[dbo];");
                cmd.AppendLine("EXEC sp_addrolemember N'db_datareader', N'" + escapeSQLText(accessUserName) + "';");
                // This replaces the default database given at creation, so
                // userAccessDefaultDatabase only has to exist at the moment CREATE LOGIN runs.
                cmd.AppendLine("ALTER LOGIN [" + escapeSQLName(accessUserName) + "] WITH DEFAULT_DATABASE=[" + escapeSQLName(userAccessDatabase) + "], DEFAULT_LANGUAGE=[us_english], CHECK_EXPIRATION=OFF, CHECK_POLICY=ON;");
                SQLCMD.executeNonQuery(cmd.ToString(), sqlbuild.ConnectionString, 5000);
                cmd.Clear();
                allow = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return allow;
        }
        /// <summary>
        /// Changes a SQL login's password with ALTER LOGIN ... OLD_PASSWORD, so the server checks
        /// the old password as well. The server's "Cannot alter the login ... does not exist or you
        /// do not have permission." message becomes "Existing password Invalid", and every other
        /// error is rethrown unchanged. Returns true on success.
        /// </summary>
        public static bool userPasswordChange(string sqlServerName, string sqlInstance, string userId, string password, string chagePasswordUserId, string oldPassword, string newPassword)
        {
            string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
            SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
            d_sqlbuild.UserID = userId;
            d_sqlbuild.Password = password;
            d_sqlbuild.DataSource = sqlServerDataSource;
            d_sqlbuild.InitialCatalog = "master";
            d_sqlbuild.ConnectTimeout = 50000;
            d_sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
            d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
            try
            {
                SQLCMD.executeNonQuery("ALTER LOGIN [" + escapeSQLName(chagePasswordUserId) + "] WITH PASSWORD = '" + escapeSQLText(newPassword) + "' OLD_PASSWORD = '" + escapeSQLText(oldPassword) + "'", d_sqlbuild.ConnectionString, 50);
                return true;
            }
            catch(Exception ex)
            {
                if (ex.Message.Contains("Cannot alter the login ") && ex.Message.Contains("because it does not exist or you do not have permission."))
                {
                    throw new Exception("Existing password Invalid");
                }
                else
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Looks up a SQL login (type 'S') by name, drops the user of the same name in that login's
        /// default database, then drops the login from master. Users of that name in other
        /// databases are not touched. When the login does not exist nothing runs, yet true is still
        /// returned; errors propagate.
        /// </summary>
        public static bool dropUser(string sqlServerName, string sqlInstance, string userId, string password, string dropUserId)
        {
            string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
            SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
            d_sqlbuild.UserID = userId;
            d_sqlbuild.Password = password;
            d_sqlbuild.DataSource = sqlServerDataSource;
            d_sqlbuild.InitialCatalog = "master";
            d_sqlbuild.ConnectTimeout = 50000;
            d_sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
            d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
            bool done = false;
            DataTable dt=SQLDT.dataTable("SELECT name, default_database_name FROM sys.server_principals WHERE TYPE = 'S'and name='"+escapeSQLText(dropUserId)+"'", d_sqlbuild.ConnectionString, 500);
            foreach(DataRow dr in dt.Rows)
            {
                // The DROP USER has to run inside the database that holds the user, so the catalog
                // is switched to the login's default database.
                d_sqlbuild.InitialCatalog = dr["default_database_name"].ToString();
                SQLCMD.executeNonQuery("drop user [" + escapeSQLName(dropUserId) + "]", d_sqlbuild.ConnectionString, 50);
                done = true;
            }
            if (done)
            {
                // DROP LOGIN is a server-level statement, so the builder goes back to master, and
                // it runs only when a login row was found.
                d_sqlbuild.InitialCatalog = "master";
                SQLCMD.executeNonQuery("DROP LOGIN [" + escapeSQLName(dropUserId) + "]", d_sqlbuild.ConnectionString, 50);
            }
            return true;
        }
        /// <summary>
        /// Grants SELECT plus the write permissions chosen by uta to accessUserId. The statement
        /// has no ON clause, so inside databaseName it is a database-level GRANT that covers every
        /// table there. Example: InsertUpdate produces "GRANT SELECT, INSERT, UPDATE TO [user]".
        /// Returns true; errors propagate.
        /// </summary>
        public static bool tableAccess(string sqlServerName, string sqlInstance, string userId, string password, string accessUserId, string databaseName,  userTableAccess uta)
        {
            string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
            SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
            d_sqlbuild.UserID = userId;
            d_sqlbuild.Password = password;
            d_sqlbuild.DataSource = sqlServerDataSource;
            d_sqlbuild.InitialCatalog = databaseName;
            d_sqlbuild.ConnectTimeout = 50000;
            d_sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
            d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
            string grantType = "";
            if (uta == userTableAccess.Insert)
            {
                grantType = "INSERT";
            }
            else if(uta == userTableAccess.Update)
            {
                grantType = "UPDATE";
            }
            else if (uta == userTableAccess.Delete)
            {
                grantType = "DELETE";
            }
            else if (uta == userTableAccess.InsertUpdate)
            {
                grantType = "INSERT, UPDATE";
            }
            else if (uta == userTableAccess.InsertDelete)
            {
                grantType = "INSERT, DELETE";
            }
            else if (uta == userTableAccess.UpdateDelete)
            {
                grantType = "UPDATE, DELETE";
            }
            else if (uta == userTableAccess.InsertUpdateDelete)
            {
                grantType = "INSERT, UPDATE, DELETE";
            }
            SQLCMD.executeNonQuery("GRANT SELECT, " + grantType + " TO [" + escapeSQLName(accessUserId) + "]", d_sqlbuild.ConnectionString, 50);
            return true;
        }
        /// <summary>
        /// Builds the Data Source text "server[\instance][,port]". A null port counts as empty, and
        /// a port is appended only when the text built so far does not already contain it.
        /// Examples: ("SRV","INST","1500") gives "SRV\INST,1500"; ("SRV,1500","","1500") stays
        /// "SRV,1500"; ("SRV","","") gives "SRV". A null sqlInstance throws on Trim.
        /// </summary>
        public static string SetSQLServerDataSource(string sqlServerName, string sqlInstance, string sqlPort)
        {
            if (sqlPort==null)
            {
                sqlPort = "";
            }
            string sqlDataSorce = sqlServerName + (sqlInstance.Trim().Equals("") ? "" : @"\" + sqlInstance);
            // The Contains test is a plain substring check, so a server name that merely contains
            // the port digits, such as "HOST1500" with port "1500", also keeps the port from being
            // appended.
            sqlDataSorce += sqlPort.Trim().Equals("") ? "" : (sqlDataSorce.Trim().Contains(sqlPort) ? "" : "," + sqlPort);
            return sqlDataSorce;
        }
        /// <summary>
        /// Opens and returns a master connection tagged with the given WorkstationID, so the
        /// session appears in sp_who2 under that host name. Holding the connection open is the
        /// lock: checkDBLock finds it by the tag prefix, and unLockDB ends it. The caller owns the
        /// connection and hands it to unLockDB. Any text after the default "DBMaintainOpen" prefix
        /// in the tag is what checkDBLock reports back.
        /// </summary>
        public static SqlConnection LockDB(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password,string WorkstationID = "DBMaintainOpen")
        {
            string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
            SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
            d_sqlbuild.UserID = userId;
            d_sqlbuild.Password = password;
            d_sqlbuild.DataSource = sqlServerDataSource;
            d_sqlbuild.InitialCatalog = "master";
            d_sqlbuild.ConnectTimeout = 5000;
            d_sqlbuild.WorkstationID = WorkstationID;
            d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
            SqlConnection sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
            return sqlcon;
        }
        public static void unLockDB(SqlConnection connectSQLCon, string sqlServerName, string sqlInstance, string sqlPort, string userId, string password)
        {
            if (connectSQLCon == null)
            {
                return;
            }
            if (connectSQLCon.State != ConnectionState.Open)
            {
                return;
            }
            string spid = "";
            SqlCommand sqlCMdConnect = new SqlCommand();
            sqlCMdConnect.CommandText = "select @@spid";
            sqlCMdConnect.CommandType = CommandType.Text;
            sqlCMdConnect.Connection = connectSQLCon;
            DataTable dt = new DataTable();
            dt.Load(sqlCMdConnect.ExecuteReader());
            sqlCMdConnect.Dispose();
            if (dt.Rows.Count > 0)
            {
                spid = dt.Rows[0][0].ToString();
            }
            dt.Dispose();
            if (spid.Equals(""))
            {
                return;
            }
            // A session cannot KILL itself, so the kill is issued from a separate connection.
            string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
            SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
            d_sqlbuild.UserID = userId;
            d_sqlbuild.Password = password;
            d_sqlbuild.DataSource = sqlServerDataSource;
            d_sqlbuild.InitialCatalog = "master";
            d_sqlbuild.ConnectTimeout = 5000;
            d_sqlbuild.WorkstationID = "VSTDBKill";
            d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
            SqlConnection sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
            sqlCMdConnect = new SqlCommand();
            sqlCMdConnect.CommandText = "kill " + spid.ToString();
            sqlCMdConnect.CommandType = CommandType.Text;
            sqlCMdConnect.Connection = sqlcon;
            sqlCMdConnect.ExecuteNonQuery();
            sqlCMdConnect.Dispose();
            SQLConnection.Close(sqlcon);
            SQLConnection.Close(connectSQLCon);
        }
        /// <summary>
        /// Reports who holds the lock. It runs sp_who2, takes the first session whose host name
        /// starts with WorkstationID, and returns that host name with the tag removed and trimmed.
        /// Example: tag "DBMaintainOpen" and host "DBMaintainOpenPC01" yield "PC01". Returns ""
        /// when no session matches or when anything fails, so "" can mean either free or unknown.
        /// Its own session is tagged "CHKDBM", which does not start with the default tag.
        /// </summary>
        public static string checkDBLock(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string WorkstationID = "DBMaintainOpen")
        {
            SqlConnection sqlcon = null;
            string workstationDetail = "";
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 5000;
                d_sqlbuild.WorkstationID = "CHKDBM";
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                DataTable dt = new DataTable();
                sqlCMd.CommandTimeout = 0;
                sqlCMd.CommandType = CommandType.StoredProcedure;
                sqlCMd.CommandText = "sp_who2";
                sqlCMd.Connection = sqlcon;
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                // This filter runs in DataTable.Select syntax on the client. Doubling single
                // quotes is also how that syntax escapes a quote inside a literal.
                DataRow[] selectRow = dt.Select("hostname like('" + escapeSQLText(WorkstationID) + "%')");
                if (selectRow.Length > 0)
                {
                    workstationDetail = selectRow[0]["hostname"].ToString().Replace(WorkstationID, "");
                }
            }
            catch { }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
            return workstationDetail.Trim();
        }
        /// <summary>
        /// Throws when an Express edition server cannot hold the data. It compares the version's
        /// size limit from getSQLVersionInfo with the backup file's size or, when no backup file
        /// exists or it is empty, with the current data file size of DatabaseNameForSizeCheck. Both
        /// sizes are rounded up to whole GB, and only a size strictly above the limit fails.
        /// Editions other than the exact text "Express Edition" pass without any check.
        /// </summary>
        public static void checkDatabaseFileSizeVsEdition(string sqlServerName , string sqlInstance, string userid, string password, string DatabaseBackupFileLocation, string DatabaseNameForSizeCheck)
        {
            try
            {
                DataTable dtSqlVersionInfo = getSQLVersionInfo(sqlServerName, sqlInstance, userid, password);
                // getSQLVersionInfo swallows its own errors and can return a table with no rows,
                // in which case Rows[0] throws here.
                DataRow drSqlVersionInfo = dtSqlVersionInfo.Rows[0];
                long qlVersionInfoExpressEditionGB = Convert.ToInt64(drSqlVersionInfo["ExpressEditionGB"].ToString());
                string qlVersionInfoEdition = drSqlVersionInfo["edition"].ToString();
                if (qlVersionInfoEdition.Trim().Equals("Express Edition"))
                {
                    //Check Backup File Size
                    double backupFileSize = 0;
                    FileInfo backupFileInfo = File.Exists(DatabaseBackupFileLocation) ? new FileInfo(DatabaseBackupFileLocation) : null;
                    if (backupFileInfo!=null)
                    {
                        backupFileSize = backupFileInfo.Length;
                    }
                    double fileSizeGB = 0;
                    string errorMessage = "";
                    // A zero length covers both a missing backup file and an empty one, and either
                    // case switches to measuring the live database.
                    if (backupFileSize.Equals(0))
                    {
                        //get database file size
                        if (DatabaseNameForSizeCheck.Trim().Equals(""))
                        {
                            throw new Exception("Database name empty.");
                        }
                        DataTable dt = getSQLDatabaseSizeInfo(sqlServerName,sqlInstance,userid,password);
                        DataRow[] selectRows = dt.Select("FileType='Data File' and DatabaseName='" + escapeSQLText(DatabaseNameForSizeCheck) + "'", "");
                        // Only the first data-file row of the database is measured. A name with no
                        // data-file row, such as a misspelt one, makes selectRows[0] throw.
                        backupFileSize = Convert.ToDouble(selectRows[0]["SizeMB"].ToString());
                        // SizeMB to GB, rounded up: 10500 MB gives ceil(10.25) = 11 GB, which
                        // exceeds a limit of 10 and throws below.
                        fileSizeGB = Math.Ceiling(backupFileSize / 1024);
                        errorMessage = qlVersionInfoEdition + " is maximum " + qlVersionInfoExpressEditionGB + " GB allowed. Your database size is " + fileSizeGB + " GB. Please upgrade sql edtion. Otherwise you have faced performance issue and unable to apply calleria service pack.";
                    }
                    else
                    {
                        // Bytes to GB, rounded up: 5368709120 bytes is exactly 5 GB, while one
                        // byte more becomes 6.
                        fileSizeGB = Math.Ceiling(backupFileSize / 1024 / 1024 / 1024);
                        errorMessage = qlVersionInfoEdition + " is maximum " + qlVersionInfoExpressEditionGB + " GB allowed. Your backup file size is " + fileSizeGB + " GB. Please upgrade sql edtion. Otherwise unable to restore the database.";
                    }

                    // A size equal to the limit is allowed, e.g. 10 GB against 10. An unmapped
                    // server version leaves the limit at 0, so any nonzero size fails.
                    if (qlVersionInfoExpressEditionGB < fileSizeGB)
                    {
                        throw new Exception(errorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Lists every file of every database on the server, with its type relabelled 'Data File'
        /// or 'Log File' and its on-disk size in KB, MB and GB. The server computes the sizes with
        /// integer division, so they are truncated: 1610612736 bytes gives SizeMB 1536 and SizeGB
        /// 1. Errors are swallowed, and the table is then returned empty or as far as it was
        /// loaded.
        /// </summary>
        public static DataTable getSQLDatabaseSizeInfo(string sqlServerName, string sqlInstance, string userid, string password)
        {
            SqlConnection sqlcon = null;
            DataTable dt = new DataTable();
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
                sqlbuild.UserID = userid;
                sqlbuild.Password = password;
                sqlbuild.DataSource = sqlServerDataSource;
                sqlbuild.InitialCatalog = "master";
                sqlbuild.ConnectTimeout = 50000;
                sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
                sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                sqlCMd.CommandTimeout = 0;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = @"select 
                                        DB_NAME(mf.database_id) AS DatabaseName,
                                        name AS LogicalName,
                                        CASE WHEN type_desc = 'LOG' THEN 'Log File' WHEN type_desc = 'ROWS' THEN 'Data File' ELSE type_desc END as FileType, 
                                        mf.physical_name AS PhysicalName,
                                        (size_on_disk_bytes/ 1024) AS SizeKB,
                                        (size_on_disk_bytes/ 1024 / 1024) AS SizeMB,
                                        (size_on_disk_bytes/ 1024 / 1024 / 1024) AS SizeGB
                                        from sys.dm_io_virtual_file_stats(NULL, NULL) AS divfs
                                        JOIN sys.master_files AS mf ON mf.database_id = divfs.database_id AND mf.file_id = divfs.file_id
                                        ORDER BY DB_NAME(mf.database_id)";
                sqlCMd.Connection = sqlcon;
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
            }
            catch { }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
            return dt;
        }
        /// <summary>
        /// Returns one row with build version, product level and edition from SERVERPROPERTY, plus
        /// derived columns: baseversion (major number), compatibilitylevel (major × 10), version
        /// (release year), ExpressEditionGB and sqlconfigurationmanagerfile. Example: build
        /// "14.0.1000.169" gives 14, 140, 2017, 10 and "&lt;system dir&gt;\SQLServerManager14.msc".
        /// Levels 80 and 90 get no file suffix. Unmapped levels leave version and ExpressEditionGB
        /// at 0 and the bare file name. Errors are swallowed, so callers may receive an empty or
        /// partly filled table.
        /// </summary>
        public static DataTable getSQLVersionInfo(string sqlServerName, string sqlInstance, string userid, string password)
        {
            SqlConnection sqlcon = null;
            DataTable dt = new DataTable();
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder sqlbuild = new SqlConnectionStringBuilder();
                sqlbuild.UserID = userid;
                sqlbuild.Password = password;
                sqlbuild.DataSource = sqlServerDataSource;
                sqlbuild.InitialCatalog = "master";
                sqlbuild.ConnectTimeout = 50000;
                sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
                sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                sqlCMd.CommandTimeout = 0;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select serverproperty('productversion') as buildversion, serverproperty('productlevel') as level, serverproperty('edition') as edition";
                sqlCMd.Connection = sqlcon;
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                // Columns loaded from a reader can arrive marked read-only from its schema; this
                // leaves every loaded column writable for later edits of the row.
                foreach (DataColumn dc in dt.Columns)
                {
                    dc.ReadOnly = false;
                }
                DataColumn dcOther = new DataColumn();
                dcOther.ColumnName = "baseversion";
                dcOther.DataType = typeof(int);
                dt.Columns.Add(dcOther);
                dcOther = new DataColumn();
                dcOther.ColumnName = "version";
                dcOther.DataType = typeof(int);
                dt.Columns.Add(dcOther);
                dcOther = new DataColumn();
                dcOther.ColumnName = "compatibilitylevel";
                dcOther.DataType = typeof(int);
                dt.Columns.Add(dcOther);
                dcOther = new DataColumn();
                dcOther.ColumnName = "ExpressEditionGB";
                dcOther.DataType = typeof(int);
                dt.Columns.Add(dcOther);
                dcOther = new DataColumn();
                dcOther.ColumnName = "sqlconfigurationmanagerfile";
                dcOther.DataType = typeof(string);
                dt.Columns.Add(dcOther);
                foreach (DataRow dr in dt.Rows)
                {
                    string buildversion = dr["buildversion"].ToString();
                    // The text before the first dot is the major number. A build string without a
                    // dot makes IndexOf return -1 and Substring throw, which the outer catch
                    // swallows.
                    int baseversion = Convert.ToInt32(buildversion.Substring(0, buildversion.IndexOf(".", 0, buildversion.Length)));
                    int compatibilitylevel = baseversion * 10;
                    dr["baseversion"] = baseversion;
                    dr["compatibilitylevel"] = compatibilitylevel;
                    int ExpressEditionGB = 0;
                    int version = 0;
                    string sqlconfigurationmanagerfile = systemAPI.GetSystemDirectory() + @"\SQLServerManager";
                    if (compatibilitylevel.Equals(80))
                    {
                        version = 2000;
                        ExpressEditionGB = 2;
                        sqlconfigurationmanagerfile += "";
                    }
                    else if (compatibilitylevel.Equals(90))
                    {
                        version = 2005;
                        ExpressEditionGB = 4;
                        sqlconfigurationmanagerfile += "";
                    }
                    else if (compatibilitylevel.Equals(100))
                    {
                        version = 2008;
                        ExpressEditionGB = 10;
                        sqlconfigurationmanagerfile += "10.msc";
                    }
                    else if (compatibilitylevel.Equals(110))
                    {
                        version = 2012;
                        ExpressEditionGB = 10;
                        sqlconfigurationmanagerfile += "11.msc";
                    }
                    else if (compatibilitylevel.Equals(120))
                    {
                        version = 2014;
                        ExpressEditionGB = 10;
                        sqlconfigurationmanagerfile += "12.msc";
                    }
                    else if (compatibilitylevel.Equals(130))
                    {
                        version = 2016;
                        ExpressEditionGB = 10;
                        sqlconfigurationmanagerfile += "13.msc";
                    }
                    else if (compatibilitylevel.Equals(140))
                    {
                        version = 2017;
                        ExpressEditionGB = 10;
                        sqlconfigurationmanagerfile += "14.msc";
                    }
                    dr["version"] = version;
                    dr["ExpressEditionGB"] = ExpressEditionGB;
                    dr["sqlconfigurationmanagerfile"] = sqlconfigurationmanagerfile;
                }
                // AcceptChanges marks the derived values as committed, so the row reports no
                // pending edits.
                dt.AcceptChanges();
            }
            catch { }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
            return dt;
        }
        /// <summary>
        /// Maps the connected server's major version to a release year; Backup and NormalTakeBackup
        /// put that number into their file names. Majors 8 to 15 map to 2000 through 2019, and any
        /// other major number is returned unchanged, e.g. 16 returns 16. This table reaches one
        /// release further than the one in getSQLVersionInfo. Connection errors propagate, and the
        /// connection is closed in finally.
        /// </summary>
        public static int Version(string sqlServerName, string sqlInstance, string sqlPort, string sqlUserID, string sqlPassword)
        {
            //default sql version number
            int version = 0;
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = sqlUserID;
                d_sqlbuild.Password = sqlPassword;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                string ver = sqlcon.ServerVersion;
                string[] versionArray = ver.Split(new string[] { "." }, System.StringSplitOptions.None);
                int majorVersion = int.Parse(versionArray[0]);
                switch (majorVersion)
                {
                    case 8:
                        version = 2000;
                        break;
                    case 9:
                        version = 2005;
                        break;
                    case 10:
                        version = 2008;
                        break;
                    case 11:
                        version = 2012;
                        break;
                    case 12:
                        version = 2014;
                        break;
                    case 13:
                        version = 2016;
                        break;
                    case 14:
                        version = 2017;
                        break;
                    case 15:
                        version = 2019;
                        break;
                    default:
                        version = majorVersion;
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
            return version;
        }
        /// <summary>
        /// Copies an MDF/LDF pair into WithMoveLocation and attaches the copies as
        /// AttachDatabaseName. The service MSSQL$&lt;sqlInstance&gt; is stopped during the copy, so
        /// files the instance has open are released, and started again before CREATE DATABASE ...
        /// FOR ATTACH. Existing files at the target paths are deleted first. The service name
        /// follows the named-instance pattern: instance "INST" stops and starts "MSSQL$INST".
        /// </summary>
        public static void AttacheDatabaseWithMove(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string AttachDatabaseName, string AttachMDFFileName, string AttachLDFFileName, string WithMoveLocation, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                if (!System.IO.Directory.Exists(WithMoveLocation))
                {
                    System.IO.Directory.CreateDirectory(WithMoveLocation);
                }
                // The copies keep their original file names; only the folder changes, e.g.
                // "C:\old\db.mdf" becomes "<WithMoveLocation>\db.mdf".
                string MoveMDFFileName = WithMoveLocation + "\\" + new FileInfo(AttachMDFFileName).Name;
                string MoveLDFFileName = WithMoveLocation + "\\" + new FileInfo(AttachLDFFileName).Name;
                SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.stop);
                if (File.Exists(MoveMDFFileName))
                {
                    File.Delete(MoveMDFFileName);
                }
                if (File.Exists(MoveLDFFileName))
                {
                    File.Delete(MoveLDFFileName);
                }
                File.Copy(AttachMDFFileName, MoveMDFFileName, true);
                File.Copy(AttachLDFFileName, MoveLDFFileName, true);
                SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.start);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand("create database [" + escapeSQLName(AttachDatabaseName) + "] on ( filename = N'" + escapeSQLText(MoveMDFFileName) + "'), ( filename = N'" + escapeSQLText(MoveLDFFileName) + "') for attach", sqlcon);
                sqlCMd.CommandTimeout = 0;
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                SQLConnection.Close(sqlcon);
                d_sqlbuild.Clear();
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Attaches a given MDF/LDF pair as AttachDatabaseName, first detaching any database that
        /// already uses that name. Sessions on the name are ended before the detach, because
        /// sp_detach_db fails while other sessions use the database. The existence check, the
        /// detach and the attach each run on a fresh connection.
        /// </summary>
        public static void AttacheDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string AttachDatabaseName, string AttachMDFFileName, string AttachLDFFileName, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand("select name from sys.databases where name='" + escapeSQLText(AttachDatabaseName) + "'", sqlcon);
                DataTable dt = new DataTable();
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                SQLConnection.Close(sqlcon);
                // Runs whether or not the database exists; with no sessions on it, nothing is
                // killed.
                KillDatabaseConnection(sqlServerName, sqlInstance, sqlPort, userId, password, AttachDatabaseName);
                if (dt.Rows.Count > 0)
                {
                    sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                    sqlCMd = new SqlCommand();
                    sqlCMd.Connection = sqlcon;
                    sqlCMd.CommandType = CommandType.Text;
                    sqlCMd.CommandText = "EXEC sp_detach_db @dbname = N'" + escapeSQLText(AttachDatabaseName) + "'";
                    sqlCMd.ExecuteNonQuery();
                    sqlCMd.Dispose();
                    SQLConnection.Close(sqlcon);
                }
                dt.Dispose();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                sqlCMd = new SqlCommand("create database [" + escapeSQLName(AttachDatabaseName) + "] on ( filename = N'" + escapeSQLText(AttachMDFFileName) + "'), ( filename = N'" + escapeSQLText(AttachLDFFileName) + "') for attach", sqlcon);
                sqlCMd.CommandTimeout = 0;
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                SQLConnection.Close(sqlcon);
                d_sqlbuild.Clear();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Restarts the instance service, waits until it runs, then removes the database if it
        /// exists, after ending its sessions. When SQLDatabaseStatus.check returns any row, the
        /// database is dropped, which for an online database also deletes its files. Otherwise
        /// sp_detach_db detaches it and leaves the files on disk. A database that does not exist
        /// leaves only the restart behind.
        /// </summary>
        public static void DetachDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string DetachDatabaseName, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                //Check SQl Service running
                string restartSQLServiceError = "";
                // The out error text is not inspected; checkSQlServiceRunning decides whether the
                // service came back, and throws after its 21 rounds.
                systemAPI.RestartWindowsService("mssql$" + sqlInstance, out restartSQLServiceError);
                checkSQlServiceRunning("MSSQL$" + sqlInstance);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand("select name from sys.databases where name='" + escapeSQLText(DetachDatabaseName) + "'", sqlcon);
                DataTable dt = new DataTable();
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                SQLConnection.Close(sqlcon);
                if (dt.Rows.Count > 0)
                {
                    DataTable multiuserdt = SQLDatabaseStatus.check(sqlServerName, sqlInstance, "", userId, password, DetachDatabaseName, WorkstationID);
                    int multiua = multiuserdt.Rows.Count;
                    KillDatabaseConnection(sqlServerName, sqlInstance, "", userId, password, DetachDatabaseName);
                    sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                    sqlCMd = new SqlCommand();
                    sqlCMd.Connection = sqlcon;
                    sqlCMd.CommandType = CommandType.Text;
                    if (multiua > 0)
                    {
                        sqlCMd.CommandText = "drop database [" + escapeSQLName(DetachDatabaseName) + "]";
                    }
                    else
                    {
                        sqlCMd.CommandText = "EXEC sp_detach_db @dbname = N'" + escapeSQLText(DetachDatabaseName) + "'";
                    }
                    sqlCMd.ExecuteNonQuery();
                    sqlCMd.Dispose();
                    SQLConnection.Close(sqlcon);
                }
                dt.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Restores a backup over databaseName with plain T-SQL, keeping the file paths recorded in
        /// the backup, since no MOVE is given. The backup is first copied into a BackupTemp folder
        /// beside the database's current data file, or under the backup's drive root when the
        /// database does not exist, and the restore reads that copy. REPLACE allows overwriting an
        /// existing database, and FILE = 1 takes the first backup set in the file.
        /// </summary>
        public static void RestoreDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string databaseName, string backupFileNameWithLocation, string WorkstationID = "VSTDBMaintain-")
        {
            bool sqlConnectedError = false;
            SqlConnection sqlcon = null;
            try
            {
                FileInfo f = new FileInfo(backupFileNameWithLocation);
                string physicalFolderName = SQLDB.getPhysicalFolderName(sqlServerName, sqlInstance, userId, password, databaseName, WorkstationID);
                // From here on, backupFileNameWithLocation refers to the copy in BackupTemp, not
                // the caller's original file.
                backupFileNameWithLocation = createSQLBackupTempFolder(backupFileNameWithLocation, physicalFolderName);
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                KillDatabaseConnection(sqlServerName, sqlInstance, sqlPort, userId, password, databaseName);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                sqlConnectedError = true;
                SqlCommand sqlCMd;
                DataTable dt = new DataTable();
                sqlCMd = new SqlCommand("select name from sys.databases where name='" + escapeSQLText(databaseName) + "'", sqlcon);
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                SQLConnection.Close(sqlcon);
                // For an existing database, the batch wraps the restore in SINGLE_USER WITH
                // ROLLBACK IMMEDIATE and MULTI_USER, so open transactions of other sessions are
                // rolled back instead of waited for. A new database needs neither, hence the empty
                // strings below.
                string restoreBeforeAlter = "ALTER DATABASE [" + escapeSQLName(databaseName) + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE" + Environment.NewLine;
                string restoreAfterAlter = "ALTER DATABASE [" + escapeSQLName(databaseName) + "] SET MULTI_USER";
                int rowCount = dt.Rows.Count;
                if (rowCount.Equals(0))
                {
                    restoreBeforeAlter = "";
                    restoreAfterAlter = "";
                }
                string sql = restoreBeforeAlter.Equals("") ? "" : restoreBeforeAlter + Environment.NewLine;
                sql += "RESTORE DATABASE [" + escapeSQLName(databaseName) + "] FROM DISK = N'" + escapeSQLText(backupFileNameWithLocation) + "' WITH  FILE = 1,  NOUNLOAD,  REPLACE,  STATS = 5" + Environment.NewLine;
                sql += restoreAfterAlter.Equals("") ? "" : restoreAfterAlter + Environment.NewLine;
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                sqlCMd = new SqlCommand(sql, sqlcon);
                sqlCMd.CommandTimeout = 0;
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                SQLConnection.Close(sqlcon);
                d_sqlbuild.Clear();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Swaps a database's files on disk. It reads the current data and log paths from
        /// sys.database_files (rows 0 and 1), stops sqlServiceName, saves the current files into a
        /// PFRBackupDB folder beside the data file, copies the sources over the originals, and
        /// starts the service again. The service must be stopped during the copy because the
        /// instance holds the files open. Missing source files throw before anything is touched.
        /// </summary>
        public static void DatabasePhysicalFileReplace(string sqlServerName, string sqlInstance, string userId, string password, string databaseName, string sourceMDFNameWithPath, string sourceLDFNameWithPath, string sqlServiceName, string WorkstationID = "VSTDBMaintain-")
        {
            try
            {
                if (!File.Exists(sourceMDFNameWithPath))
                {
                    throw new Exception("File not found " + sourceMDFNameWithPath);
                }
                if (!File.Exists(sourceLDFNameWithPath))
                {
                    throw new Exception("File not found " + sourceLDFNameWithPath);
                }
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = databaseName;
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                // This query connects to databaseName itself, so it has to run before the service
                // is stopped.
                DataView DatabaseFileDV = SQLDV.DataView("select name, physical_name from sys.database_files", d_sqlbuild.ConnectionString, 5000);
                string systemMDFFileLocation = DatabaseFileDV[0]["physical_name"].ToString();
                string systemLDFFileLocation = DatabaseFileDV[1]["physical_name"].ToString();
                systemAPI.WindowsService(sqlServiceName, systemAPI.serviceAction.stop);
                string sysMDFLocaOne = new FileInfo(systemMDFFileLocation).DirectoryName;
                string sysMDFLocaTwo = sysMDFLocaOne + "\\" + "PFRBackupDB";
                if (!Directory.Exists(sysMDFLocaTwo))
                {
                    Directory.CreateDirectory(sysMDFLocaTwo);
                }
                // Emptying PFRBackupDB leaves only the pair saved below. Failures while emptying
                // it are ignored, and the copies below overwrite same-named files anyway.
                try
                {
                    //previous files 
                    DirectoryInfo firi = new DirectoryInfo(sysMDFLocaTwo);
                    foreach (FileInfo file in firi.GetFiles())
                    {
                        file.Delete();
                    }
                }
                catch { }
                string backupSystemMDFFileName = sysMDFLocaTwo + "\\" + new FileInfo(systemMDFFileLocation).Name;
                File.Copy(systemMDFFileLocation, backupSystemMDFFileName, true);
                string backupSystemLDFFileName = sysMDFLocaTwo + "\\" + new FileInfo(systemLDFFileLocation).Name;
                File.Copy(systemLDFFileLocation, backupSystemLDFFileName, true);
                File.Copy(sourceMDFNameWithPath, systemMDFFileLocation, true);
                File.Copy(sourceLDFNameWithPath, systemLDFFileLocation, true);
                systemAPI.WindowsService(sqlServiceName, systemAPI.serviceAction.start);
                d_sqlbuild.Clear();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Copies a backup file into "&lt;folder&gt;\BackupTemp" and returns the copy's path. The
        /// folder is DatabaseFolderName, or the root of the backup file's path when that is blank.
        /// Every file already in BackupTemp is deleted first, so the folder holds only the latest
        /// copy. Example: "E:\bk\db.bak" with folder "D:\Data" returns "D:\Data\BackupTemp\db.bak".
        /// Errors are rethrown with message and trace.
        /// </summary>
        public static string createSQLBackupTempFolder(string backupFileNameWithLocation, string DatabaseFolderName)
        {
            FileInfo f = new FileInfo(backupFileNameWithLocation);
            string DriveRoot = (DatabaseFolderName.Trim().Length > 0 ? DatabaseFolderName : Path.GetPathRoot(backupFileNameWithLocation))+"\\" + "BackupTemp";            
            try
            {
                if (!Directory.Exists(DriveRoot))
                {
                    Directory.CreateDirectory(DriveRoot);
                }
                DirectoryInfo driveDI = new DirectoryInfo(DriveRoot);
                foreach (FileInfo file in driveDI.GetFiles())
                {
                    file.Delete();
                }
                DriveRoot = DriveRoot + "\\" + f.Name;
                File.Copy(backupFileNameWithLocation, DriveRoot, true);
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + ExceptionTrace.Trace(ex));
            }
            return DriveRoot;
        }
        /// <summary>
        /// Restores a backup with SMO, moving its first two files to MDFLDFSaveLocation under
        /// MDFFileName and LDFFileName. If SMO cannot read the backup's logical names, it falls
        /// back to the plain T-SQL overload, which restores to the paths recorded in the backup and
        /// ignores the relocation arguments. The existing database, and its files at the save
        /// location, are dropped before SqlRestore runs, so a failed restore leaves no database
        /// under that name. After SqlVerify succeeds, the compatibility level is set to the one
        /// matching the server's major version.
        /// </summary>
        public static void RestoreDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string databaseName, string backupFileNameWithLocation, string MDFLDFSaveLocation, string MDFFileName, string LDFFileName, string WorkstationID = "VSTDBMaintain-")
        {
            string MDFFileName_LogicalName = "";
            string LDFFileName_LogicalName = "";
            Exception smoException = null;
            // getBackupLogicalName never throws; a non-null smoException is its only failure
            // signal.
            SQLDB.getBackupLogicalName(sqlServerName, sqlInstance, sqlPort, userId, password, backupFileNameWithLocation, out MDFFileName_LogicalName, out LDFFileName_LogicalName, out smoException);
            if(smoException!=null)
            {
                RestoreDatabase(sqlServerName, sqlInstance, sqlPort, userId, password, databaseName, backupFileNameWithLocation, WorkstationID);
                return;
            }
            try
            {
                //Core Config
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                KillDatabaseConnection(sqlServerName, sqlInstance, sqlPort, userId, password, databaseName);
                if (!Directory.Exists(MDFLDFSaveLocation))
                {
                    Directory.CreateDirectory(MDFLDFSaveLocation);
                }
                // The copy lands in MDFLDFSaveLocation\BackupTemp, next to where the restored
                // files will live.
                backupFileNameWithLocation = createSQLBackupTempFolder(backupFileNameWithLocation, MDFLDFSaveLocation);

                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 500000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                SqlConnection sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);

                ServerConnection smoCon = new ServerConnection(sqlServerDataSource, userId, password);
                smoCon.ConnectTimeout = 500000;
                smoCon.StatementTimeout = 50000;
                Microsoft.SqlServer.Management.Smo.Server smoServer = new Microsoft.SqlServer.Management.Smo.Server(smoCon);

                // Holds the level matching the server's major version: version "14.0.3456" gives
                // "140". A database restored from an older backup is raised to that level below.
                string oldCompatibilityLevel=getCompatibilityLevel(smoServer.Version.ToString());
                Microsoft.SqlServer.Management.Smo.Restore smoRestroe = new Microsoft.SqlServer.Management.Smo.Restore();
                smoRestroe.Database = databaseName;
                smoRestroe.Action = Microsoft.SqlServer.Management.Smo.RestoreActionType.Database;
                smoRestroe.Devices.AddDevice(backupFileNameWithLocation, Microsoft.SqlServer.Management.Smo.DeviceType.File);
                // RelocateFile maps a logical name from the backup to a new physical path, the SMO
                // form of RESTORE ... MOVE.
                smoRestroe.RelocateFiles.Add(new Microsoft.SqlServer.Management.Smo.RelocateFile(MDFFileName_LogicalName, MDFLDFSaveLocation + "\\" + MDFFileName));
                smoRestroe.RelocateFiles.Add(new Microsoft.SqlServer.Management.Smo.RelocateFile(LDFFileName_LogicalName, MDFLDFSaveLocation + "\\" + LDFFileName));
                // dropDatabase ends sessions, clears backup history, drops the database and
                // deletes leftover files with the target names in the save location, so the
                // relocated files do not collide with them.
                SQLDB.dropDatabase(sqlServerName, sqlInstance, sqlPort, userId, password, databaseName, MDFLDFSaveLocation, MDFFileName, LDFFileName);
                smoRestroe.SqlRestore(smoServer);
                // SqlVerify checks the backup media without restoring again; a false result throws
                // below after the builder is cleared.
                bool returnResult = smoRestroe.SqlVerify(smoServer);
                smoCon.Disconnect();
                if (returnResult)
                {
                    Thread.Sleep(1000);
                    // Switching to single-user around the compatibility change keeps other
                    // sessions out while the level changes; MULTI_USER reopens the database
                    // afterwards.
                    SQLCMD.executeNonQuery("ALTER DATABASE [" + escapeSQLName(databaseName) + "] SET SINGLE_USER", d_sqlbuild.ConnectionString, 50000);
                    SQLCMD.executeNonQuery("ALTER DATABASE [" + escapeSQLName(databaseName) + "] SET COMPATIBILITY_LEVEL = " + oldCompatibilityLevel, d_sqlbuild.ConnectionString, 50000);
                    SQLCMD.executeNonQuery("ALTER DATABASE [" + escapeSQLName(databaseName) + "] SET MULTI_USER", d_sqlbuild.ConnectionString, 50000);
                    d_sqlbuild.Clear();
                }
                else
                {
                    d_sqlbuild.Clear();
                    throw new Exception("Restore Database Failed. Return SqlVerify is False");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The T-SQL counterpart of the SMO restore. It copies the backup to
        /// MDFLDFSaveLocation\BackupTemp, drops the existing database and its files there, and
        /// restores with MOVE of the caller-supplied logical names WithMoveMDFName and
        /// WithMoveLDFName to the save location. It then sets the compatibility level. The level
        /// comes from getCompatibilityLevel(server, ...), which reads compatibility_level from the
        /// first row sys.databases returns, not from the server version. Errors are rethrown with
        /// message and trace.
        /// </summary>
        public static void RestoreDatabaseWithMove(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string databaseName, string backupFileNameWithLocation, string WithMoveMDFName, string MDFFileName, string WithMoveLDFName, string LDFFileName, string MDFLDFSaveLocation, string WorkstationID = "VSTDBMaintain-")
        {
            try
            {
                FileInfo f = new FileInfo(backupFileNameWithLocation);
                //Core Config
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                if (!Directory.Exists(MDFLDFSaveLocation))
                {
                    Directory.CreateDirectory(MDFLDFSaveLocation);
                }
                backupFileNameWithLocation = createSQLBackupTempFolder(backupFileNameWithLocation, MDFLDFSaveLocation);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                SqlConnection sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                //Drop Database
                SQLDB.dropDatabase(sqlServerName, sqlInstance, sqlPort, userId, password, databaseName, MDFLDFSaveLocation, MDFFileName, LDFFileName, WorkstationID);
                //Restore
                string oldCompatibilityLevel = getCompatibilityLevel(sqlServerName, sqlInstance, userId, password, WorkstationID);
                // REPLACE lets the restore write over any existing database of that name. STATS =
                // 5 asks the server to report progress every five percent.
                string sqlCMdText = "RESTORE DATABASE [" + escapeSQLName(databaseName) + "] FROM  DISK = N'" + escapeSQLText(backupFileNameWithLocation) + "' WITH  FILE = 1,  MOVE N'" + escapeSQLText(WithMoveMDFName) + "' TO N'" + escapeSQLText(MDFLDFSaveLocation + "\\" + MDFFileName) + "',  MOVE N'" + escapeSQLText(WithMoveLDFName) + "' TO N'" + escapeSQLText(MDFLDFSaveLocation + "\\" + LDFFileName) + "',  NOUNLOAD, REPLACE, STATS = 5";
                SQLCMD.executeNonQuery(sqlCMdText, d_sqlbuild.ConnectionString, 50000);
                Thread.Sleep(1000);
                SQLCMD.executeNonQuery("ALTER DATABASE [" + escapeSQLName(databaseName) + "] SET SINGLE_USER", d_sqlbuild.ConnectionString, 50000);
                SQLCMD.executeNonQuery("ALTER DATABASE [" + escapeSQLName(databaseName) + "] SET COMPATIBILITY_LEVEL = " + oldCompatibilityLevel, d_sqlbuild.ConnectionString, 50000);
                SQLCMD.executeNonQuery("ALTER DATABASE [" + escapeSQLName(databaseName) + "] SET MULTI_USER", d_sqlbuild.ConnectionString, 50000);
                d_sqlbuild.Clear();
            }
            catch (Exception ex)
            {
                throw  new Exception(ex.Message + Environment.NewLine + ExceptionTrace.Trace(ex));
            }
        }
        /// <summary>
        /// The plain T-SQL backup used when SMO is unavailable. It validates its inputs, checks
        /// that the database exists and that DATABASEPROPERTYEX reports ONLINE, then writes
        /// "&lt;location&gt;\&lt;name&gt;_&lt;year&gt;.bak", deleting any older file of that name
        /// first, and returns the path. Example: name "Daily.BAK" on a 2017 server gives
        /// "&lt;location&gt;\daily_2017.bak". IncrementalBackup switches to WITH DIFFERENTIAL,
        /// which needs an earlier full backup of the database.
        /// </summary>
        public static string NormalTakeBackup(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string backupDatabaseName, string backupSaveLocation, string backpFileNameWithoutExtension, bool IncrementalBackup, string WorkstationID = "VSTDBMaintain-")
        {
            try
            {
                //Backup Starting
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                if (backupSaveLocation.Trim().Length.Equals(0))
                {
                    throw new Exception("Save Backup Location Is Empty.");
                }
                if (backpFileNameWithoutExtension.Trim().Length.Equals(0))
                {
                    throw new Exception("Backup File Name Is Empty.");
                }
                // The name is lowercased before ".bak" is removed, so any casing of the extension
                // is stripped; a ".bak" inside the name is removed too.
                backpFileNameWithoutExtension = backpFileNameWithoutExtension.Trim().ToLower().Replace(".bak", "");
                if (!System.IO.Directory.Exists(backupSaveLocation))
                {
                    System.IO.Directory.CreateDirectory(backupSaveLocation);
                }
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                SqlConnection sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select name from sys.databases where name='" + escapeSQLText(backupDatabaseName) + "'";
                sqlCMd.Connection = sqlcon;
                DataTable dt = new DataTable();
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                int sqlVersion = SQLDB.Version(sqlServerName, sqlInstance, sqlPort, userId, password);
                if (dt.Rows.Count > 0)
                {
                    //Check database open able
                    try
                    {
                        // The outcome of this query is ignored; only the status read next decides
                        // whether the backup goes ahead.
                        SQLCMD.executeNonQuery("select * from [" + escapeSQLName(backupDatabaseName) + "].sys.tables", d_sqlbuild.ConnectionString, 50);
                    }
                    catch { }
                    // Null means the server does not know the name. Any status other than
                    // "ONLINE", such as RESTORING or SUSPECT, stops the backup with that status in
                    // the message.
                    object databasestatus_databasepropertyex = SQLCMD.executeScalar("select databasepropertyex('" + escapeSQLText(backupDatabaseName) + "', 'Status')databasestatus_databasepropertyex", d_sqlbuild.ConnectionString, 500);
                    if (databasestatus_databasepropertyex == null)
                    {
                        throw new Exception("Database " + backupDatabaseName + " not found.");
                    }
                    if(!databasestatus_databasepropertyex.Equals("ONLINE"))
                    {
                        throw new Exception("Database " + backupDatabaseName + " status is " + databasestatus_databasepropertyex + ". Unable to continue backup process.");
                    }
                    string FinalLocation = backupSaveLocation + "\\" + backpFileNameWithoutExtension + "_" + sqlVersion.ToString() + ".bak";
                    if (File.Exists(FinalLocation))
                    {
                        File.Delete(FinalLocation);
                    }
                    // NOINIT would append to an existing file, but the file was deleted just
                    // above, so it ends up holding only this backup set.
                    string s = "BACKUP DATABASE [" + escapeSQLName(backupDatabaseName) + " ] TO  DISK = N'" + escapeSQLText(FinalLocation) + "' WITH  NOFORMAT, NOINIT,  NAME = N'"+ escapeSQLText(backupDatabaseName)+"-Full Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10";
                    if (IncrementalBackup)
                    {
                        s = "BACKUP DATABASE [" + escapeSQLName(backupDatabaseName) + " ] TO  DISK = N'" + escapeSQLText(FinalLocation) + "' WITH DIFFERENTIAL, NOFORMAT, NOINIT,  NAME = N'" + escapeSQLText(backupDatabaseName) + "-Differential Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10";
                    }
                    SQLCMD.executeNonQuery(s, d_sqlbuild.ConnectionString,5000);
                    return FinalLocation;
                }
                else
                {
                    throw new Exception("Database Name Not Found in Sys.Databases.");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The main backup entry point. It probes SMO by calling getBackupLogicalName with an empty
        /// path and, on any failure, hands the whole job to NormalTakeBackup. Otherwise it runs the
        /// same validation and ONLINE check and writes the same "&lt;name&gt;_&lt;year&gt;.bak"
        /// path through an SMO Backup, with checksums, media overwrite and a one-hour statement
        /// timeout. Returns the written path.
        /// </summary>
        public static string Backup(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string backupDatabaseName, string backupSaveLocation, string backpFileNameWithoutExtension, bool IncrementalBackup, string WorkstationID = "VSTDBMaintain-")
        {
            try
            {
                //Check SMO is work or not
                string MDFFileName_LogicalName = "";
                string LDFFileName_LogicalName = "";
                Exception smoException = null;
                try
                {
                    // An empty path only connects and reads the server version, so this tests SMO
                    // without touching any backup file.
                    SQLDB.getBackupLogicalName(sqlServerName, sqlInstance, sqlPort, userId, password, "", out MDFFileName_LogicalName, out LDFFileName_LogicalName, out smoException);
                }
                catch(Exception ex)
                {
                    smoException = ex;
                }
                if (smoException!=null)
                {
                    return NormalTakeBackup(sqlServerName, sqlInstance, sqlPort, userId, password, backupDatabaseName, backupSaveLocation, backpFileNameWithoutExtension, IncrementalBackup, WorkstationID);
                }
                //Backup Starting
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                if (backupSaveLocation.Trim().Length.Equals(0))
                {
                    throw new Exception("Save Backup Location Is Empty.");
                }
                if (backpFileNameWithoutExtension.Trim().Length.Equals(0))
                {
                    throw new Exception("Backup File Name Is Empty.");
                }
                backpFileNameWithoutExtension = backpFileNameWithoutExtension.Trim().ToLower().Replace(".bak", "");
                if (!System.IO.Directory.Exists(backupSaveLocation))
                {
                    System.IO.Directory.CreateDirectory(backupSaveLocation);
                }
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userId;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                SqlConnection sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select name from sys.databases where name='" + escapeSQLText(backupDatabaseName) + "'";
                sqlCMd.Connection = sqlcon;
                DataTable dt = new DataTable();
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                int sqlVersion = SQLDB.Version(sqlServerName, sqlInstance, sqlPort, userId, password);
                if (dt.Rows.Count > 0)
                {
                    //Check database open able
                    try
                    {
                        SQLCMD.executeNonQuery("select * from [" + escapeSQLName(backupDatabaseName) + "].sys.tables", d_sqlbuild.ConnectionString, 50);
                    }
                    catch { }
                    object databasestatus_databasepropertyex = SQLCMD.executeScalar("select databasepropertyex('" + escapeSQLText(backupDatabaseName) + "', 'Status')databasestatus_databasepropertyex", d_sqlbuild.ConnectionString, 500);
                    if (databasestatus_databasepropertyex == null)
                    {
                        throw new Exception("Database " + backupDatabaseName + " not found.");
                    }
                    if (!databasestatus_databasepropertyex.Equals("ONLINE"))
                    {
                        throw new Exception("Database " + backupDatabaseName + " status is " + databasestatus_databasepropertyex + ". Unable to continue backup process.");
                    }
                    backpFileNameWithoutExtension = backpFileNameWithoutExtension + "_" + sqlVersion.ToString() + ".bak";
                    string FinalLocation = backupSaveLocation + "\\" + backpFileNameWithoutExtension;
                    if (File.Exists(FinalLocation))
                    {
                        File.Delete(FinalLocation);
                    }

                    ServerConnection smoCon = new ServerConnection(sqlServerDataSource, userId, password);
                    smoCon.ConnectTimeout = 0;
                    smoCon.WorkstationId = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                    Microsoft.SqlServer.Management.Smo.Server smoServer = new Microsoft.SqlServer.Management.Smo.Server(smoCon);

                    // 60 * 60 = 3600 seconds, so the backup statement may run for up to one hour.
                    smoServer.ConnectionContext.StatementTimeout = 60 * 60;

                    Microsoft.SqlServer.Management.Smo.Backup bk = new Microsoft.SqlServer.Management.Smo.Backup();
                    bk.Action = Microsoft.SqlServer.Management.Smo.BackupActionType.Database;
                    bk.BackupSetDescription = "BackUp of:" + backupDatabaseName + "on" + DateTime.Now.ToShortDateString();
                    bk.BackupSetName = "FullBackUp";
                    bk.Database = backupDatabaseName;
                    Microsoft.SqlServer.Management.Smo.BackupDeviceItem bkpDevice = new Microsoft.SqlServer.Management.Smo.BackupDeviceItem(FinalLocation, Microsoft.SqlServer.Management.Smo.DeviceType.File);
                    // Initialize overwrites any backup sets already on the device; the file was
                    // also deleted above.
                    bk.Initialize = true;
                    bk.Checksum = true;
                    // ContinueAfterError keeps the backup going past checksum errors instead of
                    // stopping at the first one.
                    bk.ContinueAfterError = true;
                    bk.Devices.Add(bkpDevice);
                    // Incremental true makes this a differential backup, matching the T-SQL path's
                    // WITH DIFFERENTIAL.
                    bk.Incremental = IncrementalBackup;
                    bk.ExpirationDate = DateTime.Now.AddDays(3);
                    bk.LogTruncation = Microsoft.SqlServer.Management.Smo.BackupTruncateLogType.Truncate;
                    bk.FormatMedia = false;
                    bk.SqlBackup(smoServer);
                    bk.Devices.Remove(bkpDevice);
                    smoCon.Disconnect();
                    d_sqlbuild.Clear();
                    return FinalLocation;
                }
                else
                {
                    throw new Exception("Database Name Not Found in Sys.Databases.");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Deletes an MDF/LDF pair, optionally keeping copies first. Copies are made only when both
        /// files exist and backupLocaltion is not blank; then each file that exists is deleted.
        /// dropDatabase passes "", so from there it only deletes.
        /// </summary>
        private static void PhysicalFileCopyAndDelete(string deleteMDFFileWithLocation, string deleteLDFFileWithLocation, string backupLocaltion)
        {
            bool mdfFileExist = System.IO.File.Exists(deleteMDFFileWithLocation);
            bool ldfFileExist = System.IO.File.Exists(deleteLDFFileWithLocation);            
            if (backupLocaltion.Trim().Length > 0)
            {
                if (!System.IO.Directory.Exists(backupLocaltion))
                {
                    System.IO.Directory.CreateDirectory(backupLocaltion);
                }
            }
            if (mdfFileExist)
            {
                if (ldfFileExist)
                {
                    if (backupLocaltion.Trim().Length > 0)
                    {
                        System.IO.File.Copy(deleteMDFFileWithLocation, backupLocaltion + "\\" + new FileInfo(deleteMDFFileWithLocation).Name, true);
                        System.IO.File.Copy(deleteLDFFileWithLocation, backupLocaltion + "\\" + new FileInfo(deleteLDFFileWithLocation).Name, true);
                    }
                }
            }
            if (mdfFileExist)
            {
                System.IO.File.Delete(deleteMDFFileWithLocation);
            }
            if (ldfFileExist)
            {
                System.IO.File.Delete(deleteLDFFileWithLocation);
            }
        }
        /// <summary>
        /// Runs Backup to SaveBackupLocation and, only after it returns, dropDatabase with the file
        /// arguments, so a backup failure propagates before anything is dropped.
        /// </summary>
        public static void dropDatabaseBeforeBackupSave(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string dropDatabaseName, string deleteMDFLDFLoaction, string deleteMDFFileName, string deleteLDFFileName, string SaveBackupLocation, string BackpFileNameWithoutExtension, bool IncrementalBackup)
        {
            try
            {
                SQLDB.Backup(sqlServerName, sqlInstance, sqlPort, userid,  password, dropDatabaseName, SaveBackupLocation, BackpFileNameWithoutExtension, IncrementalBackup);
            }
            catch (Exception exp)
            {
                // No drop without a backup.
                throw exp;
            }
            dropDatabase(sqlServerName, sqlInstance, sqlPort, userid, password, dropDatabaseName, deleteMDFLDFLoaction, deleteMDFFileName, deleteLDFFileName);
        }
        /// <summary>
        /// Builds a master connection string and forwards it to the string overload, which opens,
        /// uses and closes its own connection.
        /// </summary>
        public static void clearBackupHistory(string sqlServerName, string sqlInstance, string userid, string password, string HistoryClearDatabaseName, string WorkstationID = "VSTDBMaintain-")
        {
            string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
            SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
            d_sqlbuild.UserID = userid;
            d_sqlbuild.Password = password;
            d_sqlbuild.DataSource = sqlServerDataSource;
            d_sqlbuild.InitialCatalog = "master";
            d_sqlbuild.ConnectTimeout = 50000;
            d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
            d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
            clearBackupHistory(d_sqlbuild.ConnectionString,   HistoryClearDatabaseName);
            d_sqlbuild.Clear();
        }
        /// <summary>
        /// Opens a connection from the given string, clears the history through the connection
        /// overload, and closes the connection in finally even when that fails.
        /// </summary>
        public static void clearBackupHistory(string SqlConnctionString,string HistoryClearDatabaseName)
        {
            SqlConnection sqlcon = null;
            try
            {
                sqlcon = SQLConnection.Open(SqlConnctionString);
                clearBackupHistory(sqlcon,HistoryClearDatabaseName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Runs msdb.dbo.sp_delete_database_backuphistory for one database, removing its backup and
        /// restore history rows from msdb. The caller owns the connection, which stays open
        /// afterwards.
        /// </summary>
        public static void clearBackupHistory(SqlConnection sqlcon, string HistoryClearDatabaseName)
        {
            SqlCommand sqlCMd = new SqlCommand();
            sqlCMd.CommandType = CommandType.Text;
            sqlCMd.CommandText = "exec msdb.dbo.sp_delete_database_backuphistory @database_name = N'" + escapeSQLText(HistoryClearDatabaseName) + "'";
            sqlCMd.Connection = sqlcon;
            sqlCMd.ExecuteNonQuery();
            sqlCMd.Dispose();
        }
        /// <summary>
        /// Ends user sessions on the database through KillAllSPID, with no session skipped. If the
        /// database exists, it clears its msdb backup history, tries to set it single-user and
        /// drops it. Then it deletes MDF and LDF files at deleteMDFLDFLoaction if that folder
        /// exists. Dropping an online database already deletes its files, so the file step covers
        /// leftovers, for example of a database that was detached. For a missing database only the
        /// file step runs.
        /// </summary>
        public static void dropDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string dropDatabaseName, string deleteMDFLDFLoaction, string deleteMDFFileName, string deleteLDFFileName, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                // Passing 0 skips nobody, because the query only considers session ids above 50.
                KillAllSPID(sqlServerName, sqlInstance, sqlPort, userid, password, dropDatabaseName,0);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userid;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select name from sys.databases where name='" + escapeSQLText(dropDatabaseName) + "'";
                sqlCMd.Connection = sqlcon;
                DataTable dt = new DataTable();
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                if (dt.Rows.Count > 0)
                {
                    //Clear Backup History
                    SQLDB.clearBackupHistory(sqlcon,dropDatabaseName);
                    sqlCMd = new SqlCommand();
                    sqlCMd.CommandType = CommandType.Text;
                    try
                    {
                        // Without a termination clause, SINGLE_USER waits for other sessions to
                        // leave. A failure here is ignored because the drop is attempted anyway.
                        sqlCMd.CommandText = "alter database [" + escapeSQLName(dropDatabaseName) + "] set single_user";
                        sqlCMd.Connection = sqlcon;
                        sqlCMd.ExecuteNonQuery();
                        sqlCMd.Dispose();
                    }
                    catch { }
                    sqlCMd = new SqlCommand();
                    sqlCMd.CommandType = CommandType.Text;
                    sqlCMd.CommandText = "drop database [" + escapeSQLName(dropDatabaseName) + "]";
                    sqlCMd.Connection = sqlcon;
                    sqlCMd.ExecuteNonQuery();
                    sqlCMd.Dispose();
                }
                SQLConnection.Close(sqlcon);
                d_sqlbuild.Clear();
                if (System.IO.Directory.Exists(deleteMDFLDFLoaction))
                {
                    PhysicalFileCopyAndDelete(deleteMDFLDFLoaction + "\\" + deleteMDFFileName, deleteMDFLDFLoaction + "\\" + deleteLDFFileName, "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + ExceptionTrace.Trace(ex));
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Runs the same drop sequence but ends sessions with KillDatabaseConnection, which has no
        /// filter on session id or host. It reopens the connection if the single-user attempt left
        /// it closed. Files are removed only by the DROP itself.
        /// </summary>
        public static void dropDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string dropDatabaseName, string WorkstationID = "VSTDBMaintain-")
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                KillDatabaseConnection(sqlServerName, sqlInstance, sqlPort, userid, password, dropDatabaseName);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userid;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select * from sys.databases where name='" + escapeSQLText(dropDatabaseName) + "'";
                sqlCMd.Connection = sqlcon;
                DataTable dt = new DataTable();
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                if (dt.Rows.Count > 0)
                {
                    //Clear Backup History
                    SQLDB.clearBackupHistory(sqlcon,dropDatabaseName);
                    sqlCMd = new SqlCommand();
                    sqlCMd.CommandType = CommandType.Text;
                    try
                    {
                        sqlCMd.CommandText = "alter database [" + escapeSQLName(dropDatabaseName) + "] set single_user";
                        sqlCMd.Connection = sqlcon;
                        sqlCMd.ExecuteNonQuery();
                        sqlCMd.Dispose();
                    }
                    catch { }
                    //if connection closed reopen
                    if (sqlcon.State.Equals(ConnectionState.Closed))
                    {
                        sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                    }
                    sqlCMd = new SqlCommand();
                    sqlCMd.CommandType = CommandType.Text;
                    sqlCMd.CommandText = "drop database [" + escapeSQLName(dropDatabaseName) + "]";
                    sqlCMd.Connection = sqlcon;
                    sqlCMd.ExecuteNonQuery();
                    sqlCMd.Dispose();
                }
                SQLConnection.Close(sqlcon);
                d_sqlbuild.Clear();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + ExceptionTrace.Trace(ex));
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Returns, as text, compatibility_level from the first row sys.databases yields, with no
        /// filter on database name, or "" when there are no rows. A blank WorkstationID is replaced
        /// by the default tag before the machine-name rule applies. Errors are rethrown with
        /// message and trace.
        /// </summary>
        public static string getCompatibilityLevel(string sqlServerName, string sqlInstance, string userid, string password, string WorkstationID)
        {
            SqlConnection sqlcon = null;
            string compatibilitylevel = "";
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userid;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.ConnectTimeout = 50000;
                WorkstationID = WorkstationID.Trim().Equals("") ? "VSTDBMaintain-" : WorkstationID;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select compatibility_level from sys.databases;";
                sqlCMd.Connection = sqlcon;
                object returnLevel = sqlCMd.ExecuteScalar();
                sqlCMd.Dispose();
                returnLevel = returnLevel == null ? "" : returnLevel;
                compatibilitylevel = returnLevel.ToString();
                SQLConnection.Close(sqlcon);
                d_sqlbuild.Clear();
                return compatibilitylevel;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + ExceptionTrace.Trace(ex));
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Derives a server's native compatibility level from its version text by appending "0" to
        /// the major part: "14.0.1000" gives "140", and "10.50.6000" gives "100" because the minor
        /// part is dropped. Makes no server call.
        /// </summary>
        public static string getCompatibilityLevel(string serverVersion)
        {
            string[] versionArray = serverVersion.Split(new string[] { "." }, System.StringSplitOptions.None);
            return versionArray[0].ToString()+"0";
        }
        /// <summary>
        /// Brings the listed databases to the level matching the server's major version.
        /// levelCheckDatabaseNames goes into IN (...) as raw text, so it must already be a comma
        /// list of quoted names such as "'db1','db2'". If any listed database differs, the fixed
        /// service MSSQL$GARBEVAN is stopped and started, each database gets SINGLE_USER, the new
        /// level and MULTI_USER, and the service is restarted again. The restarts use that fixed
        /// service name whatever sqlInstance is.
        /// </summary>
        public static void setCompatibilityLevel(string sqlServerName, string sqlInstance, string userid, string password, string levelCheckDatabaseNames, string WorkstationID)
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userid;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                // A ConnectTimeout of 0 makes the client wait without limit for a connection.
                d_sqlbuild.ConnectTimeout = 0;
                WorkstationID = WorkstationID.Equals("") ? "VSTDBMaintain-" : WorkstationID;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                string compatibilityleve = getCompatibilityLevel(sqlcon.ServerVersion.ToString());
                string sqlCMdText = "select name as [Name] from sys.databases where name in (" + levelCheckDatabaseNames + ") and compatibility_level<>" + compatibilityleve;
                SqlCommand sqlCMd = new SqlCommand(sqlCMdText, sqlcon);
                sqlCMd.CommandType = CommandType.Text;
                DataTable dt = new DataTable();
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                try
                {
                    if (dt.Rows.Count > 0)
                    {
                        // The connection is closed before the restart because the restart breaks
                        // any session that is open.
                        sqlcon.Close();
                        SYSBatFileExecute.WindowsService("MSSQL$GARBEVAN", systemAPI.serviceAction.stop);
                        SYSBatFileExecute.WindowsService("MSSQL$GARBEVAN", systemAPI.serviceAction.start);
                        // After a service restart, pooled connections opened before it fail on
                        // first use with a transport-level error. Up to five such failures are
                        // retried, while the counter runs from 1 to 5, closing the broken
                        // connection each time. Any other error, or a sixth failure, is rethrown.
                        int connectionErrorIndicatorCount = 1;
                        while (true)
                        {
                            try
                            {
                                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                                foreach (DataRow dr in dt.Rows)
                                {
                                    sqlCMd = new SqlCommand("ALTER DATABASE [" + escapeSQLName(dr["Name"].ToString()) + "] SET SINGLE_USER", sqlcon);
                                    sqlCMd.CommandTimeout = 0;
                                    sqlCMd.CommandType = CommandType.Text;
                                    sqlCMd.ExecuteNonQuery();
                                    sqlCMd.Dispose();
                                    sqlCMd = new SqlCommand("ALTER DATABASE [" + escapeSQLName(dr["Name"].ToString()) + "] SET COMPATIBILITY_LEVEL=" + compatibilityleve, sqlcon);
                                    sqlCMd.CommandTimeout = 0;
                                    sqlCMd.CommandType = CommandType.Text;
                                    sqlCMd.ExecuteNonQuery();
                                    sqlCMd.Dispose();
                                    sqlCMd = new SqlCommand("ALTER DATABASE [" + escapeSQLName(dr["Name"].ToString()) + "] SET MULTI_USER", sqlcon);
                                    sqlCMd.CommandTimeout = 0;
                                    sqlCMd.CommandType = CommandType.Text;
                                    sqlCMd.ExecuteNonQuery();
                                    sqlCMd.Dispose();
                                }
                                // break leaves the retry loop only after every database is
                                // processed. A retry starts again from the first database,
                                // repeating ALTERs that already took effect.
                                break;
                            }
                            catch (Exception ex)
                            {
                                if (ex.Message.ToLower().Contains("a transport-level error has occurred when sending the request to the server.") && connectionErrorIndicatorCount < 6)
                                {
                                    connectionErrorIndicatorCount = connectionErrorIndicatorCount + 1;
                                    SQLConnection.Close(sqlcon);
                                    continue;
                                }
                                throw ex;
                            }
                        }
                        SYSBatFileExecute.WindowsService("MSSQL$GARBEVAN", systemAPI.serviceAction.stop);
                        SYSBatFileExecute.WindowsService("MSSQL$GARBEVAN", systemAPI.serviceAction.start);
                    }
                }
                catch (Exception ex)
                {
                    // Cleanup failures are ignored so that the original exception is the one
                    // rethrown.
                    try
                    {
                        sqlCMd.Dispose();
                        sqlcon.Close();
                        sqlcon.Dispose();
                        d_sqlbuild.Clear();
                    }
                    catch { }
                    throw ex;
                }
                sqlCMd.Dispose();
                SQLConnection.Close(sqlcon);
                d_sqlbuild.Clear();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }

        }
        /// <summary>
        /// Returns the named database's compatibility level as text, or "" when no database has
        /// that name. Unlike getCompatibilityLevel, it honours sqlPort and filters by name.
        /// </summary>
        public static string getCompatibilityLevelCurrently(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string levelCheckDatabaseName, string WorkstationID)
        {
            SqlConnection sqlcon = null;
            try
            {
                string compatibilitylevel = "";
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userid;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                WorkstationID = WorkstationID.Equals("") ? "VSTDBMaintain-" : WorkstationID;
                d_sqlbuild.WorkstationID = WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + Environment.MachineName : WorkstationID;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                string sqlCMdText = "select compatibility_level from sys.databases where name='" + escapeSQLText(levelCheckDatabaseName) + "'";
                SqlCommand sqlCMd = new SqlCommand();
                sqlCMd.CommandText = sqlCMdText;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.Connection = sqlcon;
                object returnLevel = sqlCMd.ExecuteScalar();
                if (returnLevel != null)
                {
                    compatibilitylevel = returnLevel.ToString();
                }
                SQLConnection.Close(sqlcon);
                d_sqlbuild.Clear();
                return compatibilitylevel.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Returns a CREATE TABLE script for TableName, generated on the server and joined here
        /// with Environment.NewLine. Each column line carries type, length,
        /// IDENTITY(seed,increment), NULL or NOT NULL and any DEFAULT, followed by a PRIMARY KEY
        /// clause when one exists. Example column line: "  [id] int IDENTITY(1,1) NOT NULL ,".
        /// Foreign keys and indexes other than the primary key are not scripted.
        /// </summary>
        public static string getTableScript(string TableName, string ConnectionString)
        {
            string scriptstring = "";
            // Lines go into a table variable with an identity id, so @@identity afterwards names
            // the last line inserted; trimming one character from that line removes the trailing
            // comma from the last column or key entry. Tables are matched by name only, and @table
            // holds at most 100 characters.
            string sql = @"declare @table varchar(100)
set @table = '" + escapeSQLText(TableName) + @"' 
declare @sql table(s varchar(1000), id int identity)
 
insert into  @sql(s) values ('create table [' + @table + '] (')
 
insert into @sql(s)
select 
    '  ['+column_name+'] ' + 
    data_type + coalesce('('+cast(character_maximum_length as varchar)+')','') + ' ' +
    case when exists ( 
        select id from syscolumns
        where object_name(id)=@table
        and name=column_name
        and columnproperty(id,name,'IsIdentity') = 1 
    ) then
        'IDENTITY(' + 
        cast(ident_seed(@table) as varchar) + ',' + 
        cast(ident_incr(@table) as varchar) + ')'
    else ''
   end + ' ' +
    ( case when IS_NULLABLE = 'No' then 'NOT ' else '' end ) + 'NULL ' + 
    coalesce('DEFAULT '+COLUMN_DEFAULT,'') + ','
 
 from information_schema.columns where table_name = @table
 order by ordinal_position
 
declare @pkname varchar(100)
select @pkname = constraint_name from information_schema.table_constraints
where table_name = @table and constraint_type='PRIMARY KEY'
 
if ( @pkname is not null ) begin
    insert into @sql(s) values('  PRIMARY KEY (')
    insert into @sql(s)
        select '   ['+COLUMN_NAME+'],' from information_schema.key_column_usage
        where constraint_name = @pkname
        order by ordinal_position
    update @sql set s=left(s,len(s)-1) where id=@@identity
    insert into @sql(s) values ('  )')
end
else begin
    update @sql set s=left(s,len(s)-1) where id=@@identity
end
 
-- closing bracket
insert into @sql(s) values( ')' )
 
select s from @sql order by id";
            DataTable dt = SQLDT.dataTable(sql, ConnectionString, 500);
            foreach (DataRow dr in dt.Rows)
            {
                scriptstring = scriptstring + dr[0].ToString() + Environment.NewLine;
            }
            return scriptstring;
        }
        /// <summary>
        /// Returns the name of TableName's identity column, found through COLUMNPROPERTY
        /// IsIdentity, so it should only be called for tables that have one. If the table has none
        /// and the scalar helper returns null, ToString throws.
        /// </summary>
        public static string getIdentityColumn(string TableName, string ConnectionString)
        {
            string scriptstring = "";
            string sql = @" SELECT " + Environment.NewLine +
"c.COLUMN_NAME " + Environment.NewLine +
"FROM " + Environment.NewLine +
"INFORMATION_SCHEMA.COLUMNS AS c JOIN " + Environment.NewLine +
"INFORMATION_SCHEMA.TABLES AS t " + Environment.NewLine +
"ON t.TABLE_NAME = c.TABLE_NAME " + Environment.NewLine +
"WHERE " + Environment.NewLine +
"COLUMNPROPERTY(OBJECT_ID(c.TABLE_NAME),c.COLUMN_NAME," +
"'IsIdentity') = 1 AND t.TABLE_NAME='" + escapeSQLText(TableName) + "'";
            scriptstring = SQLCMD.executeScalar(sql, ConnectionString, 500).ToString();
            return scriptstring;
        }
        /// <summary>
        /// Returns SPName's definition as sp_helptext returns it, one result row per text line,
        /// with Environment.NewLine appended after each row.
        /// </summary>
        public static string getSPScript(string SPName, string ConnectionString)
        {
            string scriptstring = "";
            string sql = "sp_helptext '" + escapeSQLText(SPName) + "'";
            DataTable dt = SQLDT.dataTable(sql, ConnectionString, 500);
            foreach (DataRow dr in dt.Rows)
            {
                scriptstring = scriptstring + dr[0].ToString() + Environment.NewLine;
            }
            return scriptstring;
        }
        /// <summary>
        /// Renames a database together with its logical file names and physical files. It reads the
        /// old database's first two files and ends its sessions. It then renames the database with
        /// sp_renamedb under SINGLE_USER and renames the logical files to newName and newName_log.
        /// Finally it detaches, copies the files to new paths, deletes the old ones and attaches
        /// again. Example: "Sales" to "Sales2" yields "&lt;dir&gt;\Sales2.mdf" and
        /// "&lt;dir&gt;\Sales2_log.ldf", where dir is the old data file's folder for both.
        /// </summary>
        public static void renameDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string oldDatabaseName, string newDatabaseName)
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userid;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = oldDatabaseName;
                d_sqlbuild.WorkstationID = "VSTDBMaintain-" + Environment.MachineName;
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                d_sqlbuild.ConnectTimeout = 9999;
                // Connecting with the old database as catalog reads its own sys.database_files;
                // row 0 is taken as the data file and row 1 as the log.
                DataTable dataConnectiont = SQLDT.dataTable("select name, physical_name from sys.database_files", d_sqlbuild.ConnectionString, 500);
                string dbmdfNameOld = dataConnectiont.Rows[0]["name"].ToString();
                string dblogNameOld = dataConnectiont.Rows[1]["name"].ToString();
                string mdfPathOld = dataConnectiont.Rows[0]["physical_name"].ToString();
                string ldfPathOld = dataConnectiont.Rows[1]["physical_name"].ToString();
                //NEW
                string dbmdfNameNew = newDatabaseName;
                string dblogNameNew = newDatabaseName + "_log";
                string mdfPathNew = new FileInfo(mdfPathOld).DirectoryName + "\\" + newDatabaseName + ".mdf";
                // Both new paths use the data file's folder, so a log kept in another folder ends
                // up next to the data file.
                string ldfPathNew = new FileInfo(mdfPathOld).DirectoryName + "\\" + newDatabaseName + "_log.ldf";
                // Sessions end before SINGLE_USER below, which would otherwise wait for them.
                KillAllSPID(sqlServerName, sqlInstance, sqlPort, userid, password, oldDatabaseName, 0);
                d_sqlbuild.InitialCatalog = "master";
                sqlcon = SQLConnection.Open(d_sqlbuild.ConnectionString);
                // clearBackupHistory opens its own connection from the string, so the history of
                // the old name goes before the rename.
                SQLDB.clearBackupHistory(d_sqlbuild.ConnectionString, oldDatabaseName);
                SqlCommand sqlCMd = new SqlCommand();
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandTimeout = 9999;
                sqlCMd.CommandText = "ALTER DATABASE [" + escapeSQLName(oldDatabaseName) + "] SET SINGLE_USER";
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                sqlCMd = new SqlCommand();
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandTimeout = 9999;
                // The rename runs while the database is single-user and this session is the one
                // allowed in.
                sqlCMd.CommandText = "exec sp_renamedb '" + escapeSQLText(oldDatabaseName) + "','" + escapeSQLText(newDatabaseName) + "'";
                sqlCMd.Connection = sqlcon;
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                sqlCMd = new SqlCommand();
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandTimeout = 9999;
                sqlCMd.CommandText = "ALTER DATABASE [" + escapeSQLName(newDatabaseName) + "] SET MULTI_USER";
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                // History recorded under the new name is cleared as well before the files are
                // moved.
                SQLDB.clearBackupHistory(d_sqlbuild.ConnectionString,newDatabaseName);
                sqlCMd = new SqlCommand();
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandTimeout = 9999;
                sqlCMd.CommandText = "ALTER DATABASE [" + escapeSQLName(newDatabaseName) + "] SET SINGLE_USER";
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                sqlCMd = new SqlCommand();
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandTimeout = 9999;
                // MODIFY FILE renames only the logical name here; the physical paths change
                // through the detach, copy and attach below.
                sqlCMd.CommandText = "ALTER DATABASE [" + escapeSQLName(newDatabaseName) + "] MODIFY FILE (NAME=N'" + escapeSQLText(dbmdfNameOld) + "', NEWNAME=N'" + escapeSQLText(dbmdfNameNew) + "')";
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                sqlCMd = new SqlCommand();
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandTimeout = 9999;
                sqlCMd.CommandText = "ALTER DATABASE [" + escapeSQLName(newDatabaseName) + "] MODIFY FILE (NAME=N'" + escapeSQLText(dblogNameOld) + "', NEWNAME=N'" + escapeSQLText(dblogNameNew) + "')";
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                sqlCMd = new SqlCommand();
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandTimeout = 9999;
                sqlCMd.CommandText = "ALTER DATABASE [" + escapeSQLName(newDatabaseName) + "] SET MULTI_USER";
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                sqlCMd = new SqlCommand();
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandTimeout = 9999;
                // Detaching releases the files so they can be copied and deleted; the database is
                // unavailable until the attach at the end.
                sqlCMd.CommandText = "EXEC sp_detach_db @dbname = N'" + escapeSQLText(newDatabaseName) + "'";
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                System.IO.File.Copy(mdfPathOld, mdfPathNew, true);
                System.IO.File.Copy(ldfPathOld, ldfPathNew, true);
                // Old files are deleted only after both copies succeed. If a copy throws, the
                // database stays detached and its original files remain in place.
                System.IO.File.Delete(mdfPathOld);
                System.IO.File.Delete(ldfPathOld);
                sqlCMd = new SqlCommand();
                sqlCMd.Connection = sqlcon;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandTimeout = 9999;
                // The attach registers the database under its new name with the new paths,
                // completing the rename.
                sqlCMd.CommandText = "CREATE DATABASE [" + escapeSQLName(newDatabaseName) + "] ON ( FILENAME = N'" + escapeSQLText(mdfPathNew) + "' ),( FILENAME = N'" + escapeSQLText(ldfPathNew) + "' ) FOR ATTACH";
                sqlCMd.ExecuteNonQuery();
                sqlCMd.Dispose();
                SQLConnection.Close(sqlcon);
                d_sqlbuild.Clear();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Ends every session whose current database is killDatabaseName, as listed in
        /// sysprocesses. A failed kill, for example of a session that already ended, is ignored.
        /// Unlike KillAllSPID it applies no filter on session id or host name. Its own session sits
        /// in master, so it is not a target unless master itself is named.
        /// </summary>
        public static void KillDatabaseConnection(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string killDatabaseName)
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userid;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.WorkstationID = "vstkillspid";
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = new SqlConnection(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                DataTable dt = new DataTable();
                sqlcon.Open();
                sqlCMd.CommandTimeout = 0;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select sysd.name, sysp.hostname, sysp.spid from sysprocesses as sysp inner join sys.databases as sysd on sysd.database_id=sysp.dbid where sysd.name='" + escapeSQLText(killDatabaseName) + "'";
                sqlCMd.Connection = sqlcon;
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        sqlCMd = new SqlCommand();
                        sqlCMd.CommandText = "kill " + dr["spid"].ToString();
                        sqlCMd.CommandType = CommandType.Text;
                        sqlCMd.Connection = sqlcon;
                        sqlCMd.ExecuteNonQuery();
                        sqlCMd.Dispose();
                    }
                    catch { }
                }
                sqlcon.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Ends sessions on killDatabaseName with ids above 50. It skips session skipKillSPId and
        /// any session tagged 'vstkillspid', which includes the kill helpers' own connections. Ids
        /// up to 50 are left alone as the range conventionally reserved for system sessions. Pass 0
        /// to skip none. Individual kill failures are ignored.
        /// </summary>
        public static void KillAllSPID(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string killDatabaseName, int skipKillSPId)
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userid;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.WorkstationID = "vstkillspid";
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = new SqlConnection(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                DataTable dt = new DataTable();
                sqlcon.Open();
                sqlCMd.CommandTimeout = 0;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = "select sysd.name, sysp.hostname, sysp.spid from sysprocesses as sysp inner join sys.databases as sysd on sysd.database_id=sysp.dbid where sysp.hostname<>'vstkillspid' and sysp.spid>50 and sysd.name='" + escapeSQLText(killDatabaseName) + "' and sysp.spid<>" + skipKillSPId;
                sqlCMd.Connection = sqlcon;
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        sqlCMd = new SqlCommand();
                        sqlCMd.CommandText = "kill " + dr["spid"].ToString();
                        sqlCMd.CommandType = CommandType.Text;
                        sqlCMd.Connection = sqlcon;
                        sqlCMd.ExecuteNonQuery();
                        sqlCMd.Dispose();
                    }
                    catch { }
                }
                sqlcon.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Ends user sessions (ids above 50) on every database of the server. It spares sessions
        /// with a blank host name, those tagged 'vstkillspid' and hosts listed in
        /// excludeWorkstationID. That argument goes into the IN list as raw text, so it must be
        /// quoted and comma-separated, e.g. "'HOSTA','HOSTB'"; an empty string spares nothing more.
        /// Callers select this overload over the per-database one by passing six arguments.
        /// </summary>
        public static void KillAllSPID(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string excludeWorkstationID)
        {
            SqlConnection sqlcon = null;
            try
            {
                string sqlServerDataSource = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SqlConnectionStringBuilder d_sqlbuild = new SqlConnectionStringBuilder();
                d_sqlbuild.UserID = userid;
                d_sqlbuild.Password = password;
                d_sqlbuild.DataSource = sqlServerDataSource;
                d_sqlbuild.InitialCatalog = "master";
                d_sqlbuild.WorkstationID = "vstkillspid";
                d_sqlbuild.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlcon = new SqlConnection(d_sqlbuild.ConnectionString);
                SqlCommand sqlCMd = new SqlCommand();
                DataTable dt = new DataTable();
                sqlcon.Open();
                sqlCMd.CommandTimeout = 0;
                sqlCMd.CommandType = CommandType.Text;
                sqlCMd.CommandText = @"select sysd.name, sysp.hostname, sysp.spid from sysprocesses as sysp inner join sys.databases as sysd on sysd.database_id=sysp.dbid where sysp.spid>50 and sysp.hostname not in('vstkillspid','',"+ (excludeWorkstationID.Length>0 ? excludeWorkstationID : "''")+")";
                sqlCMd.Connection = sqlcon;
                dt.Load(sqlCMd.ExecuteReader());
                sqlCMd.Dispose();
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        sqlCMd = new SqlCommand();
                        sqlCMd.CommandText = "kill " + dr["spid"].ToString();
                        sqlCMd.CommandType = CommandType.Text;
                        sqlCMd.Connection = sqlcon;
                        sqlCMd.ExecuteNonQuery();
                        sqlCMd.Dispose();
                    }
                    catch { }
                }
                sqlcon.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
        /// <summary>
        /// Prepares a value for a single-quoted T-SQL literal by doubling quotes: "it's" becomes
        /// "it''s". Null becomes "".
        /// </summary>
        private static string escapeSQLText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        /// <summary>
        /// Prepares a value for use inside [ ] by doubling the closing bracket: "a]b" becomes
        /// "a]]b". Null becomes "". An opening bracket needs no escaping inside brackets.
        /// </summary>
        private static string escapeSQLName(string value)
        {
            return value == null ? "" : value.Replace("]", "]]");
        }
    }
}
