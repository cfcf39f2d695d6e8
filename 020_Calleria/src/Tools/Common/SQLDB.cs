/*
 * Carries out SQL Server maintenance for the application: it reads and writes an instance's
 * network protocol settings in the local registry, starts, stops and polls Windows services,
 * manages logins, permissions and node_master rows, and backs up, restores, attaches, detaches,
 * renames and drops databases. Most methods build their own SqlConnectionStringBuilder from
 * SetSQLServerDataSource, usually against master, and set a WorkstationID, which the server then
 * shows as the session's host name in sysprocesses and sp_who2. Those host names link the methods:
 * LockDB leaves an open session that checkDBLock finds by prefix and unLockDB kills, and the kill
 * helpers leave out their own vstkillspid sessions. Most destructive paths end other sessions
 * first and put the database in single user before changing it, and each restore first copies the
 * backup into a BackupTemp folder. SQL text is built by concatenation, with escapeSQLString for
 * quoted literals and quoteSQLName for bracketed names.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.IO;
using System.Text;
using System;
using System.Windows.Forms;
using Calleria.Activation;
using Microsoft.Win32;
using System.Threading;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Holds no fields, so the methods share nothing in memory. They coordinate only through server
    /// state: session host names, whether a database exists, registry values and files on disk.
    /// Callers must follow the orders described on each method, because one method's result is
    /// often another's input.
    /// </summary>
    public static class SQLDB
    {
        /// <summary>
        /// Prepares a value for use inside a single-quoted T-SQL literal by doubling each single
        /// quote. For example, it's becomes it''s. A null value becomes the empty string. The
        /// surrounding quotes are not added, so every caller writes them itself. The same doubling
        /// also suits DataTable.Select filters, which is why replaceNodeSystemId and
        /// accessedInClientSystem reuse it there.
        /// </summary>
        private static string escapeSQLString(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Wraps a name in brackets for use as a T-SQL identifier and doubles each closing bracket,
        /// so a]b becomes [a]]b] and null becomes []. The result is always a single name, so a
        /// value such as dbo.t becomes the one identifier [dbo.t] rather than a schema and a table.
        /// </summary>
        private static string quoteSQLName(string value)
        {
            return "[" + (value ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Replays the permission grants stored in users_securable_setting of sqlDatabaseName. Each
        /// row's user, object and grant type are passed through CryptoEngineForLicense.Decrypt and
        /// spliced into a GRANT as they are. For example, EXECUTE, dbo.p and vstcustomer give GRANT
        /// EXECUTE ON dbo.p TO vstcustomer;. Rows run one at a time with no transaction, so a
        /// failure stops the loop with the earlier grants already applied.
        /// </summary>
        public static void setUsers_Securable_Setting(string sqlServerName, string sqlInstance, string sqlUserID, string sqlPassword, string sqlDatabaseName)
        {
            try
            {
                // No port is passed here, so the data source is only server or server\instance.
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = sqlUserID;
                sqlCon.Password = sqlPassword;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = sqlDatabaseName;
                // The server shows this value as the session's host name, for example
                // VSTDBMaintain-PC01. The kill and lock helpers select sessions by host name, so
                // this tag decides how those helpers treat this session.
                sqlCon.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();


                // An empty table means there are no grants, and the method returns after this one
                // read.
                DataTable dtUserProtected = SQLDT.dataTable("select uss_user, uss_object, uss_grant_type from users_securable_setting", sqlCon.ConnectionString, 500);
                string s_uss_user, s_uss_object, s_uss_grant_type, query;

                // Rows are applied in the order the table returns them. The same object can appear
                // in several rows and is then granted once per row.
                foreach (DataRow dr in dtUserProtected.Rows)
                {
                    s_uss_user = CryptoEngineForLicense.Decrypt(dr["uss_user"].ToString());
                    s_uss_object = CryptoEngineForLicense.Decrypt(dr["uss_object"].ToString());
                    s_uss_grant_type = CryptoEngineForLicense.Decrypt(dr["uss_grant_type"].ToString());

                    // The GRANT runs only inside this guard, which needs a database user of type S
                    // (a SQL-login user) named vstcustomer. The guard always checks vstcustomer,
                    // even when the decrypted row names a different grantee.
                    query = @"if exists (select * from sys.database_principals where type='S' and name=N'vstcustomer')" + System.Environment.NewLine;
                    query += "begin" + System.Environment.NewLine;
                    query += @"GRANT " + s_uss_grant_type + " ON " + s_uss_object + " TO " + s_uss_user + ";" + System.Environment.NewLine;
                    query += "end";

                    // Each row runs as its own call, so a failing GRANT does not undo earlier
                    // ones.
                    SQLCMD.executeNonQuery(query, sqlCon.ConnectionString, 500);
                }
            }
            catch (System.Exception exp)
            {
                // The wrap replaces the original exception type. Callers see a plain Exception
                // whose message is the ExceptionTrace.Trace text.
                throw new System.Exception(ExceptionTrace.Trace(exp));
            }
        }

        /// <summary>
        /// Writes protocol settings to the GARBEVAN instance's registry keys, makes SQL Browser start
        /// automatically and restarts both services.
        /// </summary>
        public static void setSQLConfiguration(object SharedMemory, object NamedPipes, object TCPIP, object TcpDynamicPorts, bool affectTcpDynamicPort)
        {
            // The protocol flags arrive as object and are cast to bool when written, so each must
            // be a boxed bool. Any other type throws InvalidCastException, which the handler
            // around that write wraps.
            object version = null;
            RegistryKey objKey = null;
            try
            {
                // The instance name GARBEVAN is looked up under Instance Names\SQL. Its value is the
                // registry folder name of that instance, and every protocol key below is built
                // from it.
                objKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", true);
                // version is null when the GARBEVAN value is missing, and then every protocol
                // write below is skipped, leaving only the browser and service steps. A missing
                // Instance Names\SQL key makes OpenSubKey return null, so GetValue throws and the
                // error is rethrown wrapped.
                version = objKey.GetValue("GARBEVAN");
            }
            catch (System.Exception exp)
            {
                throw new System.Exception(ExceptionTrace.Trace(exp));
            }

            if (version != null)
            {
                // The registry folder must start with MSSQL. A value such as MSSQL14.GARBEVAN is
                // used as it is, while 14.GARBEVAN becomes MSSQL14.GARBEVAN.
                string sqlVersion = (version.ToString().Contains("MSSQL") ? "" : "MSSQL") + version;

                try
                {
                    // This block writes Enabled under the Sm key from the SharedMemory argument.
                    // The next block writes Enabled under the Np key from the NamedPipes argument.
                    objKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlVersion + @"\MSSQLServer\SuperSocketNetLib\Sm", true);

                    // The flag is written as the int 1 or 0, which RegistryKey stores as a DWORD.
                    // For example, true gives Enabled = 1.
                    objKey.SetValue("Enabled", (bool)SharedMemory ? 1 : 0);
                }
                catch (System.Exception exp)
                {
                    throw new System.Exception(ExceptionTrace.Trace(exp));
                }

                try
                {
                    objKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlVersion + @"\MSSQLServer\SuperSocketNetLib\Np", true);
                    objKey.SetValue("Enabled", (bool)NamedPipes ? 1 : 0);
                }
                catch (System.Exception exp)
                {
                    throw new System.Exception(ExceptionTrace.Trace(exp));
                }

                try
                {
                    objKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlVersion + @"\MSSQLServer\SuperSocketNetLib\Tcp", true);
                    objKey.SetValue("Enabled", (bool)TCPIP ? 1 : 0);
                }
                catch (System.Exception exp)
                {
                    throw new System.Exception(ExceptionTrace.Trace(exp));
                }

                try
                {
                    objKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sqlVersion + @"\MSSQLServer\SuperSocketNetLib\Tcp\IPAll", true);
                    // The current TcpDynamicPorts under IPAll is read first, so an existing 1433
                    // or 6263 can survive. Any other current value, including a missing one, is
                    // replaced by the argument.
                    object tcpip_dynamicports = objKey.GetValue("TcpDynamicPorts");
                    // object.Equals compares type as well as value, so only a boxed int 1433 or
                    // 6263 counts as a match, and a stored string "1433" does not. For example, a
                    // current int 6263 with the argument "0" keeps 6263, while a current "5000"
                    // takes the argument.
                    tcpip_dynamicports = Equals(tcpip_dynamicports, 1433) ? tcpip_dynamicports : Equals(tcpip_dynamicports, 6263) ? tcpip_dynamicports : TcpDynamicPorts;

                    // When affectTcpDynamicPort is false, the key is opened and read but nothing
                    // is written. When it is true, the value is stored as text through ToString.
                    if (affectTcpDynamicPort)
                    {
                        objKey.SetValue("TcpDynamicPorts", tcpip_dynamicports.ToString());
                    }
                }
                catch (System.Exception exp)
                {
                    throw new System.Exception(ExceptionTrace.Trace(exp));
                }
            }

            // This step runs even when version was null. OpenSubKey returns null when the
            // SQLBrowser service key is absent, and the GetValue call that follows then throws
            // without the ExceptionTrace wrapping used above.
            objKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\services\SQLBrowser", true);
            object SQL_Browser_Status = objKey.GetValue("Start");
            // A missing Start value leaves the browser setting alone here and also skips the
            // browser restart at the end.
            if (SQL_Browser_Status != null)
            {
                // Equals compares the boxed DWORD with the int 2. Any other start mode, such as 4,
                // is switched to automatic.
                if (!SQL_Browser_Status.Equals(2))
                {
                    //SQL Browser Start          2
                    //SQL Browser Stop                 4
                    objKey.SetValue("Start", 2);
                }
            }

            string err = "";
            // The instance service is restarted because the server reads its protocol settings
            // when it starts. Failure is reported as text in err, and non-empty text is thrown
            // just below.
            systemAPI.RestartWindowsService("mssql$garbevan", out err);

            if (err.Trim().Length > 0)
            {
                throw new System.Exception(err);
            }

            if (SQL_Browser_Status != null)
            {
                err = "";
                // The browser is restarted only when its Start value existed. An error here comes
                // after the instance restart has succeeded, and its message asks the user to
                // restart the system.
                systemAPI.RestartWindowsService("SQLBrowser", out err);
                if (err.Trim().Length > 0)
                {
                    throw new System.Exception("You must restart the system after check." + System.Environment.NewLine + err);
                }
            }
        }

        /// <summary>
        /// Reads back the values that setSQLConfiguration writes, but finds the instance's registry
        /// folder from the live server version instead of from Instance Names. It returns the raw
        /// registry values in the order Sm Enabled, Np Enabled, Tcp Enabled, IPAll TcpDynamicPorts
        /// and SQLBrowser Start. Any of these may be null when its value name is absent.
        /// </summary>
        public static Tuple<object, object, object, object, object> getSQLConfiguration(string sqlServerName, string sqlInstance, string sqlUserID, string sqlPassword)
        {
            string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
            System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
            sqlCon.UserID = sqlUserID;
            sqlCon.Password = sqlPassword;
            sqlCon.DataSource = sqlConnectionString;
            sqlCon.InitialCatalog = "master";
            sqlCon.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
            sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

            // The registry read below uses this machine's registry, so the result matches only
            // when sqlServerName is this machine. The connection is used only for ServerVersion.
            System.Data.SqlClient.SqlConnection sqlcon = SQLConnection.Open(sqlCon.ConnectionString);
            string svnName = sqlcon.ServerVersion;
            string[] svnNameSp = svnName.Split(new string[] { "." }, StringSplitOptions.None);
            string ss_version = svnNameSp[0];
            // The minor part is kept only when it is not zero. For example, 14.00.1000 with
            // instance INST gives 14.INST and so the key MSSQL14.INST, while 10.50.1600 gives
            // MSSQL10_50.INST.
            ss_version += (svnNameSp.Length > 1 ? (int.Parse(svnNameSp[1]) > 0 ? "_" + svnNameSp[1] : "") : "");
            string sqlDBVersion = ss_version + "." + sqlInstance;

            // Each key is opened with writable set to true, so the caller needs write access to
            // HKLM even for these reads. A missing key returns null, and the GetValue after it
            // then throws NullReferenceException.
            RegistryKey objKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL" + sqlDBVersion + @"\MSSQLServer\SuperSocketNetLib\Sm", true);
            object SharedMemory_Status = objKey.GetValue("Enabled");

            objKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL" + sqlDBVersion + @"\MSSQLServer\SuperSocketNetLib\Np", true);
            object NamedPipes_Status = objKey.GetValue("Enabled");

            objKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL" + sqlDBVersion + @"\MSSQLServer\SuperSocketNetLib\Tcp", true);
            object TCPIP_Status = objKey.GetValue("Enabled");

            objKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL" + sqlDBVersion + @"\MSSQLServer\SuperSocketNetLib\Tcp\IPAll", true);
            object TcpDynamicPorts_Status = objKey.GetValue("TcpDynamicPorts");

            objKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\services\SQLBrowser", true);
            object SQLBrowser_Status = objKey.GetValue("Start");

            Tuple<object, object, object, object, object> t = new Tuple<object, object, object, object, object>(SharedMemory_Status, NamedPipes_Status, TCPIP_Status, TcpDynamicPorts_Status, SQLBrowser_Status);

            return t;
        }

        /// <summary>
        /// Blocks until the named service reports running, sending a start and polling every 5
        /// seconds. The counter rises before each try, and the loop breaks once it passes 20, which
        /// allows at most 21 start attempts and about 105 seconds of sleep before the exception.
        /// All waits block the calling thread.
        /// </summary>
        public static void checkSQlServiceRunning(string ServiceName, ref RichTextBox information)
        {
            try
            {
                // A service that is already running skips the loop, so nothing is written to the
                // box.
                bool IsSqlServiceRunning = systemAPI.SQLServiceIsRunning(ServiceName);
                int SQLServicecheckingCount = 0;
                while (!IsSqlServiceRunning)
                {
                    SQLServicecheckingCount++;
                    information.AppendText("SQL Service not running waiting for running status. Checking count is " + SQLServicecheckingCount);

                    information.AppendText("Checking Started SQL Service Start Process");
                    systemAPI.WindowsService(ServiceName, systemAPI.serviceAction.start);
                    information.AppendText("Checking Completed SQL Service Start Process");
                    Thread.Sleep(5000);
                    information.AppendText("Checking SQL Service Status");
                    IsSqlServiceRunning = systemAPI.SQLServiceIsRunning(ServiceName);

                    if (!IsSqlServiceRunning)
                    {
                        information.AppendText("Checking SQL Service Status Not Running. Retry again.");

                        // 21 is the first count above 20. Tries 1 to 20 loop again, and try 21
                        // breaks out with the service still down.
                        if (SQLServicecheckingCount > 20)
                        {
                            break;
                        }
                    }
                    else
                    {
                        information.AppendText("SQL Service Checking Status Running.");
                    }

                }

                // Reached after the break. A service that comes up on the last try ends the loop
                // normally and does not throw.
                if (!IsSqlServiceRunning)
                {
                    throw new System.Exception("Exceeded the service checking count. Please SQL service start manually then retry again.");
                }
            }
            catch (System.Exception exp)
            {
                throw exp;
            }

        }

        /// <summary>
        /// Runs the same start-and-poll loop as the overload above, but keeps the log in a
        /// StringBuilder. The log only shows up, as the exception message, when the service is
        /// still down after 21 attempts. On success it is discarded. DetachDatabase uses this
        /// overload right after restarting an instance.
        /// </summary>
        public static void checkSQlServiceRunning(string ServiceName)
        {
            StringBuilder r = new StringBuilder();
            try
            {
                bool IsSqlServiceRunning = systemAPI.SQLServiceIsRunning(ServiceName);
                int SQLServicecheckingCount = 0;
                while (!IsSqlServiceRunning)
                {
                    SQLServicecheckingCount++;

                    r.AppendLine("Checking Started SQL Service Start Process");
                    systemAPI.WindowsService(ServiceName, systemAPI.serviceAction.start);
                    r.AppendLine("Checking Completed SQL Service Start Process");
                    Thread.Sleep(5000);
                    r.AppendLine("Checking SQL Service Status");
                    IsSqlServiceRunning = systemAPI.SQLServiceIsRunning(ServiceName);

                    if (!IsSqlServiceRunning)
                    {
                        r.AppendLine("Checking SQL Service Status Not Running. Retry again.");

                        if (SQLServicecheckingCount > 20)
                        {
                            break;
                        }
                    }
                    else
                    {
                        r.AppendLine("SQL Service Checking Status Running.");
                    }

                }

                if (!IsSqlServiceRunning)
                {
                    r.AppendLine("Exceeded the service checking count. Please SQL service start manually then retry again.");
                    // The message is the whole log, one line per step, ending with the exceeded
                    // text.
                    throw new System.Exception(r.ToString());
                }
            }
            catch (System.Exception exp)
            {
                throw exp;
            }

        }

        /// <summary>
        /// Counterpart of checkSQlServiceRunning for stopping: it sends stop, waits 5 seconds and
        /// checks again, and throws after the 21st failed attempt. A service that is already
        /// stopped returns at once without writing to the box.
        /// </summary>
        public static void checkSQlServiceStopped(string ServiceName, ref RichTextBox information)
        {
            try
            {
                bool IsSqlServiceStoped = systemAPI.SQLServiceIsStoped(ServiceName);
                int SQLServicecheckingCount = 0;
                while (!IsSqlServiceStoped)
                {
                    SQLServicecheckingCount++;
                    information.AppendText("SQL Service not running waiting for running status. Checking count is " + SQLServicecheckingCount);

                    information.AppendText("Checking Started SQL Service Stop Process");
                    systemAPI.WindowsService(ServiceName, systemAPI.serviceAction.stop);
                    information.AppendText("Checking Completed SQL Service Stop Process");
                    Thread.Sleep(5000);
                    information.AppendText("Checking SQL Service Status");
                    IsSqlServiceStoped = systemAPI.SQLServiceIsStoped(ServiceName);

                    if (!IsSqlServiceStoped)
                    {
                        information.AppendText("Checking SQL Service Status Not Stopped. Retry again.");

                        if (SQLServicecheckingCount > 20)
                        {
                            break;
                        }
                    }
                    else
                    {
                        information.AppendText("SQL Service Checking Status Stopped.");
                    }
                }

                if (!IsSqlServiceStoped)
                {
                    throw new System.Exception("Exceeded the service checking count. Please SQL service stop manually then retry again.");
                }
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Stop-side counterpart of the StringBuilder overload. The collected log becomes the
        /// exception text when the service does not stop.
        /// </summary>
        public static void checkSQlServiceStopped(string ServiceName)
        {
            StringBuilder r = new StringBuilder();
            try
            {
                bool IsSqlServiceStoped = systemAPI.SQLServiceIsStoped(ServiceName);
                int SQLServicecheckingCount = 0;
                while (!IsSqlServiceStoped)
                {
                    SQLServicecheckingCount++;

                    r.AppendLine("Checking Started SQL Service Stop Process");
                    systemAPI.WindowsService(ServiceName, systemAPI.serviceAction.stop);
                    r.AppendLine("Checking Completed SQL Service Stop Process");
                    Thread.Sleep(5000);
                    r.AppendLine("Checking SQL Service Status");
                    IsSqlServiceStoped = systemAPI.SQLServiceIsStoped(ServiceName);

                    if (!IsSqlServiceStoped)
                    {
                        r.AppendLine("Checking SQL Service Status Not Stopped. Retry again.");

                        if (SQLServicecheckingCount > 20)
                        {
                            break;
                        }
                    }
                    else
                    {
                        r.AppendLine("SQL Service Checking Status Stopped.");
                    }
                }

                if (!IsSqlServiceStoped)
                {
                    r.AppendLine("Exceeded the service checking count. Please SQL service stop manually then try again.");
                    throw new System.Exception(r.ToString());
                }
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Result of getBackupFileDetailProperties. It holds the logical names of the first two
        /// files in a backup, header data from its first backup set, and two version numbers on the
        /// same year scale, so the backup's server version can be compared with the reading
        /// server's version.
        /// </summary>
        public class BackupFileDetailProperties
        {
            /// <summary>
            /// Logical names from file list rows 0 and 1. RestoreDatabase uses them as MOVE
            /// sources.
            /// </summary>
            public string MDFFileName_LogicalName = string.Empty;
            public string LDFFileName_LogicalName = string.Empty;

            /// <summary>
            /// Year mapped from the header's CompatibilityLevel, or 0 when the level is not one of
            /// the mapped values.
            /// </summary>
            public long BackupSQLVersion = 0;
            public DateTime BackupDatabaseCreationDate;
            public DateTime BackupStartDate;
            public DateTime BackupFinishDate;
            public long BackupSize = 0;
            /// <summary>
            /// Raw CompatibilityLevel value from RESTORE HEADERONLY.
            /// </summary>
            public int BackupCompatibilityLevel;

            /// <summary>
            /// The version column of getSQLVersionInfo for the server that read the backup, for
            /// example 2019.
            /// </summary>
            public long CurrentSQLVersion = 0;
        }

        /// <summary>
        /// Builds a master connection string from the server parts, honoring sqlPort, and delegates
        /// to the overload below. The object created at the top is replaced by the delegate's
        /// result.
        /// </summary>
        public static BackupFileDetailProperties getBackupFileDetailProperties(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string backupFileNameWithLocation)
        {
            BackupFileDetailProperties backupProperties = new BackupFileDetailProperties();

            string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

            System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
            sqlCon.UserID = userId;
            sqlCon.Password = password;
            sqlCon.DataSource = sqlConnectionString;
            sqlCon.InitialCatalog = "master";
            sqlCon.ConnectTimeout = 500000;
            sqlCon.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
            sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

            backupProperties = getBackupFileDetailProperties(sqlCon.ConnectionString, backupFileNameWithLocation);

            return backupProperties;
        }

        /// <summary>
        /// The server reads the backup file, so backupFileNameWithLocation must be a path the
        /// server can see, not only this process. The method makes three round trips: the file
        /// list, the header, and then the server version.
        /// </summary>
        public static BackupFileDetailProperties getBackupFileDetailProperties(string ConnectionString, string backupFileNameWithLocation)
        {
            BackupFileDetailProperties backupProperties = new BackupFileDetailProperties();

            // RESTORE FILELISTONLY returns one row per file in the backup. Row 0 is taken as the
            // data file and row 1 as the log. A backup with only one file throws
            // IndexOutOfRangeException, and any extra files are ignored.
            DataTable dt = SQLDT.dataTable(@"restore filelistonly from disk='" + escapeSQLString(backupFileNameWithLocation) + "'", ConnectionString, 500);
            backupProperties.MDFFileName_LogicalName = dt.Rows[0]["LogicalName"].ToString();
            backupProperties.LDFFileName_LogicalName = dt.Rows[1]["LogicalName"].ToString();

            // RESTORE HEADERONLY returns one row per backup set. Only row 0, the first set, is
            // read, which matches FILE = 1 in the restore methods.
            DataTable dt1 = SQLDT.dataTable(@"restore headeronly from disk='" + escapeSQLString(backupFileNameWithLocation) + "'", ConnectionString, 500);
            // Header values go through ToString and are parsed back with Convert, which uses the
            // current culture for the DateTime fields below. This round trip stays consistent
            // within one culture.
            backupProperties.BackupSize = Convert.ToInt64(dt1.Rows[0]["BackupSize"].ToString());

            backupProperties.BackupDatabaseCreationDate = Convert.ToDateTime(dt1.Rows[0]["DatabaseCreationDate"].ToString());
            backupProperties.BackupStartDate = Convert.ToDateTime(dt1.Rows[0]["BackupStartDate"].ToString());
            backupProperties.BackupFinishDate = Convert.ToDateTime(dt1.Rows[0]["BackupFinishDate"].ToString());

            backupProperties.BackupCompatibilityLevel = Convert.ToInt32(dt1.Rows[0]["CompatibilityLevel"].ToString());

            // Maps a level to a year, for example 11 to 2012 and 16 to 2022. Any other value gives
            // 0.
            switch (backupProperties.BackupCompatibilityLevel)
            {
                case 8://sql-server-2000
                    backupProperties.BackupSQLVersion = 2000;
                    break;
                case 9://sql-server-2005
                    backupProperties.BackupSQLVersion = 2005;
                    break;
                case 10://sql-server-2008
                    backupProperties.BackupSQLVersion = 2008;
                    break;
                case 11://sql-server-2012
                    backupProperties.BackupSQLVersion = 2012;
                    break;
                case 12://sql-server-2014
                    backupProperties.BackupSQLVersion = 2014;
                    break;
                case 13://sql-server-2016
                    backupProperties.BackupSQLVersion = 2016;
                    break;
                case 14://sql-server-2017
                    backupProperties.BackupSQLVersion = 2017;
                    break;
                case 15://sql-server-2019
                    backupProperties.BackupSQLVersion = 2019;
                    break;
                case 16://sql-server-2022
                    backupProperties.BackupSQLVersion = 2022;
                    break;
                default:
                    backupProperties.BackupSQLVersion = 0;
                    break;
            }

            // The version query must succeed. getSQLVersionInfo returns an empty table on error,
            // and Rows[0] then throws.
            DataTable dtSQLVersionInfo = getSQLVersionInfo(ConnectionString);

            backupProperties.CurrentSQLVersion = Convert.ToInt64(dtSQLVersionInfo.Rows[0]["version"].ToString());

            return backupProperties;

        }

        /// <summary>
        /// Lists logical and physical file names for calleria, calleria_arch% and calleria_v%
        /// databases, excluding the system databases (database_id 1 to 4). Sorting is by file_id
        /// only, so files of several databases are interleaved.
        /// </summary>
        public static List<Tuple<string, string>> getLogical_PhysicalFileNames(string sqlServerName, string sqlInstance, string userId, string password, string databaseName, string WorkstationID = "VSTDBMaintain-")
        {
            List<Tuple<string, string>> LogicalPhysicalFileNames = new List<Tuple<string, string>>();

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userId;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.ConnectTimeout = 50000;
                // The default prefix gets the machine name appended, for example
                // VSTDBMaintain-PC01. Any other value passed in is used verbatim as the session's
                // host name. The same rule is repeated in most methods below.
                sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                System.Data.SqlClient.SqlConnection currentDBSqlCon = SQLConnection.Open(sqlCon.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                System.Data.DataTable dt = new System.Data.DataTable();

                // CommandTimeout 0 means no client-side limit, so a slow catalog query waits
                // instead of timing out.
                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // In LIKE, the underscore is itself a one-character wildcard, so these patterns
                // also match names that have any character in that position.
                sqlCmd.CommandText = @"select name, physical_name from sys.master_files where database_id in(select database_id from sys.databases where database_id>4 and (name ='calleria' or name like 'calleria_arch%' or name like 'calleria_v%')) order by file_id";
                sqlCmd.Connection = currentDBSqlCon;
                // DataTable.Load reads the whole result before the command is disposed and the
                // connection is closed.
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                currentDBSqlCon.Close();

                foreach (DataRow dr in dt.Rows)
                {
                    // Each tuple is (logical name, physical path), in the query's order.
                    LogicalPhysicalFileNames.Add(new Tuple<string, string>(dr["name"].ToString(), dr["physical_name"].ToString()));
                }
            }
            catch (System.Exception Exc)
            {
                throw Exc;
            }

            return LogicalPhysicalFileNames;
        }

        /// <summary>
        /// Uses the same name filter as getLogical_PhysicalFileNames but returns a table that
        /// includes the database name. Rows are sorted by database and then by file, so each
        /// database's files stay together. The name filter alone already leaves out the system
        /// databases.
        /// </summary>
        public static DataTable getDTLogical_PhysicalFileNames(string sqlServerName, string sqlInstance, string userId, string password, string databaseName, string WorkstationID = "VSTDBMaintain-")
        {
            DataTable fileLogicalPhysicalFilePath = new DataTable();

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");
                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userId;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.ConnectTimeout = 50000;
                sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                System.Data.SqlClient.SqlConnection currentDBSqlCon = SQLConnection.Open(sqlCon.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                System.Data.DataTable dt = new System.Data.DataTable();

                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // The columns returned are databasename, logicalname and physical_name.
                sqlCmd.CommandText = @"select sysdbs.name as databasename,  sysmasfiles.name as logicalname, sysmasfiles.physical_name from sys.databases as sysdbs inner join sys.master_files as sysmasfiles on sysmasfiles.database_id=sysdbs.database_id where (sysdbs.name ='calleria' or sysdbs.name like 'calleria_arch%' or sysdbs.name like 'calleria_v%') order by sysmasfiles.database_id,sysmasfiles.file_id";
                sqlCmd.Connection = currentDBSqlCon;
                fileLogicalPhysicalFilePath.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                currentDBSqlCon.Close();
            }
            catch (System.Exception Exc)
            {
                throw Exc;
            }


            return fileLogicalPhysicalFilePath;
        }

        /// <summary>
        /// Returns the folder of the database's primary data file (file_id 1). For example,
        /// D:\Data\x.mdf gives D:\Data. An unknown database yields an empty string, which
        /// createSQLBackupTempFolder treats as a request to use the backup's drive root.
        /// </summary>
        public static string getPhysicalFolderName(string sqlServerName, string sqlInstance, string userId, string password, string databaseName, string WorkstationID = "VSTDBMaintain-")
        {
            string physicalPath = "";

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userId;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.ConnectTimeout = 50000;
                sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                System.Data.SqlClient.SqlConnection currentDBSqlCon = SQLConnection.Open(sqlCon.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                System.Data.DataTable dt = new System.Data.DataTable();

                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // The name match is exact under the server's collation. At most one database has
                // that name, so the loop below sets the path at most once.
                sqlCmd.CommandText = "select physical_name from sys.master_files where file_id = 1 and database_id in(select database_id from sys.databases where name='" + escapeSQLString(databaseName) + "') order by file_id";
                sqlCmd.Connection = currentDBSqlCon;
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                currentDBSqlCon.Close();

                foreach (DataRow dr in dt.Rows)
                {
                    physicalPath = dr["physical_name"].ToString();
                    System.IO.FileInfo MDFFileInfo = new System.IO.FileInfo(physicalPath);
                    physicalPath = MDFFileInfo.DirectoryName;
                }
            }
            catch (System.Exception Exc)
            {
                throw Exc;
            }

            return physicalPath;
        }

        /// <summary>
        /// Builds an INSERT for node_master but does not run it. The new node starts with an empty
        /// nm_old_secureid, nm_crm_register 0 and the server's getdate() as rm_last_login_date.
        /// systemId is escaped by a direct Replace, so unlike the two name strings it must not be
        /// null. For example, true, server, server, id and 0 give
        /// values('server','server','id','',0,0,1,getdate()).
        /// </summary>
        public static string getInsertQueryNodeRegister(bool isServer, string nodeName, string systemName, string systemId, int InstallationByEmpId)
        {
            return "insert into node_master(nm_name, nm_system_name, nm_secureid, nm_old_secureid, nm_crm_register, nm_installedby_code, nm_isserver,rm_last_login_date) values('" + escapeSQLString(nodeName) + "','" + escapeSQLString(systemName) + "','" + systemId.Replace("'", "''") + "','',0," + InstallationByEmpId + "," + (isServer ? 1 : 0) + ",getdate())";
        }

        /// <summary>
        /// Brings node_master in line with this machine's current system id. It tries each id from
        /// systemID.getSystemIdVersionCollection in list order, stops at the first row whose
        /// nm_secureid matches, and rewrites that row to NewVersionSystemID.get(). For a server it
        /// also inserts a server row when none is marked and clears nm_isserver on the others when
        /// more than one is marked. Any exception returns false, and steps done before the failure
        /// stay in place.
        /// </summary>
        public static bool replaceNodeSystemId(bool isServer, string sqlconnection)
        {
            bool nsflag = false;

            try
            {
                // Stays 0 for a non-server, so both server-only branches below are skipped.
                int sqlServerCount = 0;

                DataTable dtNode = SQLDT.dataTable("select nm_name, nm_system_name, nm_secureid, nm_old_secureid, nm_isserver from node_master", sqlconnection, 500);

                DataRow[] dr;

                if (isServer)
                {
                    // Counted before any change. The later branches use this snapshot, not the
                    // state after the insert or update.
                    dr = dtNode.Select("nm_isserver=1");
                    sqlServerCount = dr.Length;
                }

                DataRow drNode = null;

                List<string> systMasterID = Calleria.Activation.systemID.getSystemIdVersionCollection();

                foreach (string sstID in systMasterID)
                {
                    drNode = null;

                    // DataTable.Select string literals also escape a quote by doubling it, so
                    // escapeSQLString fits this filter.
                    dr = dtNode.Select("nm_secureid='" + escapeSQLString(sstID) + "'");

                    if (dr.Length > 0)
                    {
                        drNode = dr[0];
                        break;
                    }
                }

                // No row is marked as server yet, so a new row named server is inserted with the
                // new id and installer code 0.
                if (sqlServerCount.Equals(0))
                {
                    if (isServer)
                    {
                        string storageQueryString = SQLDB.getInsertQueryNodeRegister(true, "server", "server", NewVersionSystemID.get(), 0);
                        SQLCMD.executeNonQuery(storageQueryString, sqlconnection, 50);
                    }
                }

                if (drNode != null)
                {
                    // nm_old_secureid is written back with its own value, so only the secure id
                    // and the server flag change. The WHERE clause matches the row's id, name and
                    // system name together, so every row that shares all three values is updated.
                    SQLCMD.executeNonQuery("update node_master set nm_secureid='" + escapeSQLString(NewVersionSystemID.get()) + "', nm_old_secureid='" + escapeSQLString(drNode["nm_old_secureid"].ToString()) + "', nm_isserver=" + (isServer ? 1 : 0) + " where nm_secureid='" + escapeSQLString(drNode["nm_secureid"].ToString()) + "' and nm_name='" + escapeSQLString(drNode["nm_name"].ToString()) + "' and nm_system_name='" + escapeSQLString(drNode["nm_system_name"].ToString()) + "'", sqlconnection, 50);
                }

                // Runs after the update, so the row that just took the new id keeps its flag. For
                // example, with rows A and B both marked as servers and A matched, A takes the new
                // id and B is set to 0.
                if (sqlServerCount > 1 && isServer)
                {
                    SQLCMD.executeNonQuery("update node_master set nm_isserver=0 where nm_secureid<>'" + escapeSQLString(NewVersionSystemID.get()) + "'", sqlconnection, 50);
                }

                nsflag = true;
            }
            catch
            {
            }
            
            return nsflag;
        }

        /// <summary>
        /// Adds a database_backup_system_registry row for systemId, with this machine's name, when
        /// no row for that id exists. An existing row is left as it is, even if its name differs.
        /// Returns true when the check and any insert run without an exception, and false
        /// otherwise.
        /// </summary>
        public static bool RegisterBackupDatabaseSystem(string systemId, string sqlconnection)
        {
            bool nsflag = false;

            try
            {
                DataTable dtSys = SQLDT.dataTable(@"select dbsr_system_id from database_backup_system_registry where dbsr_system_id='" + escapeSQLString(systemId) + "'", sqlconnection, 500);

                if (dtSys.Rows.Count.Equals(0))
                {
                    SQLCMD.executeNonQuery(@"insert into database_backup_system_registry (dbsr_system_id, dbsr_system_name) values('" + escapeSQLString(systemId) + "','" + System.Environment.MachineName + "')", sqlconnection, 500);
                }
                nsflag = true;
            }
            catch
            {
            }

            return nsflag;
        }

        /// <summary>
        /// Fills bs_system_id on each backup_setting row whose bs_system equals this machine's name
        /// and whose id is blank. Rows that already carry an id keep it. Errors are swallowed, so
        /// callers cannot tell whether anything was written.
        /// </summary>
        public static void UpdateBackupDatabaseSystemID(string systemId, string sqlconnection)
        {
            try
            {
                // isnull turns a null id into '', so the blank test below covers both null and
                // whitespace.
                DataTable dtBS = SQLDT.dataTable(@"select bs_id, isnull(bs_system_id,'') as bs_system_id from backup_setting as bs with(nolock) where bs_system='" + System.Environment.MachineName + "'", sqlconnection, 500);

                int bs_id = 0;
                string s_bs_system_id;
                foreach (DataRow drBS in dtBS.Rows)
                {
                    bs_id = Convert.ToInt32(drBS["bs_id"].ToString());
                    s_bs_system_id = drBS["bs_system_id"].ToString();

                    if (s_bs_system_id.Trim().Length.Equals(0))
                    {
                        SQLCMD.executeNonQuery("update backup_setting set bs_system_id='" + escapeSQLString(systemId) + "' where bs_id='" + bs_id + "'", sqlconnection, 500);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lists which registered nodes currently have a session on DatabaseName. It runs sp_who2,
        /// keeps one row per host, keeps hosts named VSTC-... that use that database, and matches
        /// each one to node_master through 'VSTC-' + nm_system_name. The result has AliasName
        /// (nm_name) and SystemName columns. Hosts without a node_master row are left out.
        /// </summary>
        public static DataTable accessedInClientSystem(string sqlServerName, string sqlInstance, string sqlPort, string sqlUserID, string sqlPassword, string DatabaseName, string WorkstationID = "VSTDBMaintain-")
        {
            string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
            System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
            sqlCon.DataSource = sqlConnectionString;
            sqlCon.UserID = sqlUserID;
            sqlCon.Password = sqlPassword;
            sqlCon.InitialCatalog = "master";
            sqlCon.ConnectTimeout = 50000;
            sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-") ? WorkstationID + System.Environment.MachineName : WorkstationID);
            sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

            System.Data.SqlClient.SqlConnection currentDBSqlCon = new System.Data.SqlClient.SqlConnection(sqlCon.ConnectionString);
            System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
            System.Data.DataTable dt = new System.Data.DataTable();
         
            currentDBSqlCon.Open();
            sqlCmd.CommandTimeout = 0;
            sqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
            sqlCmd.CommandText = "sp_who2";
            sqlCmd.Connection = currentDBSqlCon;
            dt.Load(sqlCmd.ExecuteReader());
            sqlCmd.Dispose();
            currentDBSqlCon.Close();

            // Grouping comes before the filter, so only the first sp_who2 row of each host is
            // tested. A host whose first row shows another database is not reported, even if it
            // also uses DatabaseName.
            DataTable dtHostname = (from row in dt.AsEnumerable()
                                    group row by row.Field<string>("hostname")
                                        into grp
                                        select grp.First()).CopyToDataTable();

            DataRow[] dr = dtHostname.Select("hostname like 'VSTC-%' and dbname ='" + escapeSQLString(DatabaseName) + "'");
            // CopyToDataTable throws on an empty row array, so the empty case falls back to Clone,
            // which keeps the columns and has no rows.
            DataTable dtAccessedHostName = dr.Length > 0 ? dr.CopyToDataTable() : dtHostname.Clone();

            DataTable dtAccessSystem = new DataTable();
            DataColumn dc = new DataColumn();
            dc.ColumnName = "AliasName";
            dc.DataType = typeof(string);
            dtAccessSystem.Columns.Add(dc);

            dc = new DataColumn();
            dc.ColumnName = "SystemName";
            dc.DataType = typeof(string);
            dtAccessSystem.Columns.Add(dc);

            // The node table is read only when some host matched.
            if (dtAccessedHostName.Rows.Count>0)
            {
                currentDBSqlCon = new System.Data.SqlClient.SqlConnection(sqlCon.ConnectionString);
                sqlCmd = new System.Data.SqlClient.SqlCommand();
                dt = new System.Data.DataTable();

                currentDBSqlCon.Open();
                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // Reads node_master of DatabaseName over the master connection by three-part
                // naming. joincolumn rebuilds the host name a node would show, so PC01 becomes
                // VSTC-PC01.
                sqlCmd.CommandText = "select *, ('VSTC-' + nm_system_name) as joincolumn from " + quoteSQLName(DatabaseName) + ".dbo.node_master with(nolock)";
                sqlCmd.Connection = currentDBSqlCon;
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();
                currentDBSqlCon.Close();

                foreach(DataRow dr1 in dtAccessedHostName.Rows)
                {
                    // When several node rows share a system name, the first one found supplies the
                    // alias.
                    dr = dt.Select("joincolumn='" + escapeSQLString(dr1["hostname"].ToString()) + "'");
                    if (dr.Length>0)
                    {
                        DataRow drNew = dtAccessSystem.NewRow();
                        drNew["AliasName"] = dr[0]["nm_name"].ToString();
                        drNew["SystemName"] = dr[0]["nm_system_name"].ToString();
                        dtAccessSystem.Rows.Add(drNew);
                    }
                }
            }
            return dtAccessSystem;
        }

        /// <summary>
        /// Deletes the SqlStudio.bin file for the tool version that matches the SqlVersion read
        /// from the INI settings, under the current user's roaming application data folder.
        /// Versions 2017, 2016, 2014, 2012 and 2008 each map to a folder, and any other value does
        /// nothing. A missing file or a failed delete is ignored.
        /// </summary>
        public static void removeSQLRememberedLoginPassword()
        {
            GarreDor.Common.GlobalVariables.ReadINI();
            string SQLVersion = GarreDor.Common.GlobalVariables.SqlVersion;

            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Microsoft\";

            string sqlLocation = "";
            if (SQLVersion.Equals("2017"))
            {
                sqlLocation = path + "\\SQL Server Management Studio\\14.0\\";
            }
            else if (SQLVersion.Equals("2016"))
            {
                sqlLocation = path + "\\SQL Server Management Studio\\13.0\\";
            }
            else if (SQLVersion.Equals("2014"))
            {
                sqlLocation = path + "\\SQL Server Management Studio\\12.0\\";
            }
            else if (SQLVersion.Equals("2012"))
            {
                sqlLocation = path + "\\SQL Server Management Studio\\11.0\\";
            }
            else if (SQLVersion.Equals("2008"))
            {
                sqlLocation = path + @"\Microsoft SQL Server\100\Tools\Shell\";
            }

            if (!sqlLocation.Equals(""))
            {
                try
                {
                    if (System.IO.File.Exists(sqlLocation + "SqlStudio.bin"))
                    {
                        System.IO.File.Delete(sqlLocation + "SqlStudio.bin");
                    }
                }
                catch
                {
                }
            }
        }

        public static bool blockWindowsAuthendication(string sqlServerName, string sqlInstance, string userId, string password)
        {
            bool chk = false;

            try
            {
                common cmMethods = new common();

                // The local test uses Contains on one comma-joined string, so any fragment of an
                // entry also passes. For example, localhost and PC01 match, and so do host and PC.
                // Case is ignored because both sides are lowered.
                string s_local_host_names = "localhost,.,local," + System.Environment.MachineName + "," + cmMethods.getCurrentSystemPraimaryIP().ToString();

                if (!s_local_host_names.ToLower().Contains(sqlServerName.ToLower()))
                {
                    throw new System.Exception("Allow current system only");
                }

                string currentSystemLogIn = System.Environment.MachineName + @"\" + System.Environment.UserName;

                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userId;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.ConnectTimeout = 50000;
                sqlCon.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                DataTable dt = SQLDT.dataTable("select is_disabled from sys.server_principals where name='" + escapeSQLString(currentSystemLogIn) + "'", sqlCon.ConnectionString, 500);

                if (dt.Rows.Count > 0)
                {
                    // is_disabled is a bit column, which ToString renders as True or False.
                    if (dt.Rows[0]["is_disabled"].ToString().Equals("False"))
                    {
                        SQLCMD.executeNonQuery(@"ALTER LOGIN " + quoteSQLName(currentSystemLogIn) + " disable", sqlCon.ConnectionString, 5000);
                        chk = true;
                    }
                    else
                    {
                        throw new System.Exception("Already windows authendication disabled.");
                    }
                }
                
            }
            catch (System.Exception exp)
            {
                throw exp;
            }

            return chk;
        }

        /// <summary>
        /// Recreates accessUserName from scratch as a SQL login with a read-only user in
        /// userAccessDatabase. One batch kills that login's sessions, drops the database user and
        /// the login if they exist, creates both again, adds db_datareader and sets the default
        /// database. Any earlier password, permissions or role memberships of that user are gone
        /// afterwards. Returns true, or rethrows the error.
        /// </summary>
        public static bool createUser(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string accessUserName, string accessUserPassword, string userAccessDefaultDatabase, string userAccessDatabase)
        {
            bool chk = false;
            string WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userId;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.ConnectTimeout = 50000;
                sqlCon.WorkstationID = WorkstationID;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                StringBuilder queryString = new StringBuilder();

                queryString.AppendLine(@"use master;");
                queryString.AppendLine(@"declare @kill varchar(max)='';");
                // Builds one kill statement per session of that login, for example kill 57;kill
                // 63;. With no sessions, @kill stays empty and exec runs nothing.
                queryString.AppendLine(@"select @kill = @kill + 'kill ' + convert(varchar(5), spid) + ';' from sysprocesses where loginame='" + escapeSQLString(accessUserName) + "';");
                queryString.AppendLine(@"exec (@kill);");

                queryString.AppendLine(@"use " + quoteSQLName(userAccessDatabase) + ";");
                // The database user is dropped only when it exists in userAccessDatabase. Users
                // of that name in other databases stay.
                queryString.AppendLine(@"if exists(select name from sys.database_principals WHERE TYPE = 'S' and name='" + escapeSQLString(accessUserName) + "')");
                queryString.AppendLine(@"begin");
                queryString.AppendLine(@" drop user " + quoteSQLName(accessUserName) + ";");
                queryString.AppendLine(@"end");

                // The login is dropped after its database user, so no orphaned user is left in
                // userAccessDatabase.
                queryString.AppendLine(@"use master;");
                queryString.AppendLine(@"if exists(select name from sys.server_principals WHERE TYPE = 'S' and name='" + escapeSQLString(accessUserName) + "')");
                queryString.AppendLine(@"begin");
                queryString.AppendLine(@" drop login " + quoteSQLName(accessUserName) + ";");
                queryString.AppendLine(@"end");

                // With CHECK_POLICY=OFF at creation, the password is not tested against the
                // Windows password policy. The final ALTER turns the policy on for later changes.
                // The DEFAULT_DATABASE named here must exist, even though the final ALTER replaces
                // it with userAccessDatabase.
                queryString.AppendLine(@"CREATE LOGIN " + quoteSQLName(accessUserName) + " WITH PASSWORD=N'" + escapeSQLString(accessUserPassword) + "', DEFAULT_DATABASE=" + quoteSQLName(userAccessDefaultDatabase) + ", DEFAULT_LANGUAGE=[us_english], CHECK_EXPIRATION=OFF, CHECK_POLICY=OFF;");
                queryString.AppendLine(@"use " + quoteSQLName(userAccessDatabase) + ";");
                queryString.AppendLine(@"CREATE USER " + quoteSQLName(accessUserName) + " FOR LOGIN " + quoteSQLName(accessUserName) + ";");
                queryString.AppendLine(@"ALTER USER " + quoteSQLName(accessUserName) + " WITH DEFAULT_SCHEMA=[dbo];");
                // sp_addrolemember takes the name as a string, so it is escaped as a literal
                // rather than bracketed.
                queryString.AppendLine(@"EXEC sp_addrolemember N'db_datareader', N'" + escapeSQLString(accessUserName) + "';");
                queryString.AppendLine(@"ALTER LOGIN " + quoteSQLName(accessUserName) + " WITH DEFAULT_DATABASE=" + quoteSQLName(userAccessDatabase) + ", DEFAULT_LANGUAGE=[us_english], CHECK_EXPIRATION=OFF, CHECK_POLICY=ON;");

                // The batch holds its own use statements, so InitialCatalog master only decides
                // where the batch starts.
                SQLCMD.executeNonQuery(queryString.ToString(), sqlCon.ConnectionString, 5000);
                queryString.Clear();

                chk = true;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }

            return chk;
        }

        /// <summary>
        /// Changes a SQL login's password with OLD_PASSWORD, so the server checks the old password.
        /// The connecting login in userId may differ from chagePasswordUserId. One server message,
        /// about the login not existing or lacking permission, is reported as Existing password
        /// Invalid. Any other error is rethrown unchanged. Returns true on success.
        /// </summary>
        public static bool userPasswordChange(string sqlServerName, string sqlInstance, string userId, string password, string chagePasswordUserId, string oldPassword, string newPassword)
        {
            string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

            System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
            sqlCon.UserID = userId;
            sqlCon.Password = password;
            sqlCon.DataSource = sqlConnectionString;
            sqlCon.InitialCatalog = "master";
            sqlCon.ConnectTimeout = 50000;
            sqlCon.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
            sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

            try
            {
                string queryString = "ALTER LOGIN " + quoteSQLName(chagePasswordUserId) + " WITH PASSWORD = '" + escapeSQLString(newPassword) + "' OLD_PASSWORD = '" + escapeSQLString(oldPassword) + "'";
                SQLCMD.executeNonQuery(queryString, sqlCon.ConnectionString, 50);
                return true;
            }
            catch (System.Exception exp)
            {
                if (exp.Message.Contains(@"Cannot alter the login ") && exp.Message.Contains(@"because it does not exist or you do not have permission."))
                {
                    throw new System.Exception("Existing password Invalid");
                }
                else
                {
                    throw exp;
                }
            }
        }

        /// <summary>
        /// Removes a SQL login and the database user of the same name in the login's default
        /// database. If no SQL login matches, nothing is dropped and the method still returns true.
        /// Users of that name in other databases are left in place.
        /// </summary>
        public static bool dropUser(string sqlServerName, string sqlInstance, string userId, string password, string dropUserId)
        {
            string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

            System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
            sqlCon.UserID = userId;
            sqlCon.Password = password;
            sqlCon.DataSource = sqlConnectionString;
            sqlCon.InitialCatalog = "master";
            sqlCon.ConnectTimeout = 50000;
            sqlCon.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
            sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

            bool isDBUserExist = false;

            // TYPE = 'S' limits the search to SQL logins, so a Windows login of the same name is
            // not found and is not dropped.
            DataTable dt = SQLDT.dataTable(@"SELECT name, default_database_name FROM sys.server_principals WHERE TYPE = 'S'and name='" + escapeSQLString(dropUserId) + "'", sqlCon.ConnectionString, 500);

            foreach (DataRow dr in dt.Rows)
            {
                // Switching InitialCatalog makes the DROP USER run in the default database. If
                // that database has no such user, the drop throws and the login stays.
                sqlCon.InitialCatalog = dr["default_database_name"].ToString();
                SQLCMD.executeNonQuery("drop user " + quoteSQLName(dropUserId), sqlCon.ConnectionString, 50);
                isDBUserExist = true;
            }

            if (isDBUserExist)
            {
                sqlCon.InitialCatalog = "master";
                // The login is dropped last, from master, after its user.
                SQLCMD.executeNonQuery("DROP LOGIN " + quoteSQLName(dropUserId), sqlCon.ConnectionString, 50);
            }

            return true;
        }

        /// <summary>
        /// Permission sets that tableAccess grants in addition to SELECT. Each value names the
        /// verbs it grants.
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
        /// Grants SELECT plus the chosen verbs to accessUserId on the whole of databaseName,
        /// because the GRANT has no ON clause. For example, InsertDelete gives GRANT SELECT,
        /// INSERT, DELETE TO [user]. Returns true, or lets a failure propagate.
        /// </summary>
        public static bool tableAccess(string sqlServerName, string sqlInstance, string userId, string password, string accessUserId, string databaseName, userTableAccess uta)
        {
            string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

            SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
            sqlCon.UserID = userId;
            sqlCon.Password = password;
            sqlCon.DataSource = sqlConnectionString;
            sqlCon.InitialCatalog = databaseName;
            sqlCon.ConnectTimeout = 50000;
            sqlCon.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
            sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

            string accessType = "";

            if (uta == userTableAccess.Insert)
            {
                accessType = "INSERT";
            }
            else if (uta == userTableAccess.Update)
            {
                accessType = "UPDATE";
            }
            else if (uta == userTableAccess.Delete)
            {
                accessType = "DELETE";
            }
            else if (uta == userTableAccess.InsertUpdate)
            {
                accessType = "INSERT, UPDATE";
            }
            else if (uta == userTableAccess.InsertDelete)
            {
                accessType = "INSERT, DELETE";
            }
            else if (uta == userTableAccess.UpdateDelete)
            {
                accessType = "UPDATE, DELETE";
            }
            else if (uta == userTableAccess.InsertUpdateDelete)
            {
                accessType = "INSERT, UPDATE, DELETE";
            }

            // The statement runs in databaseName because InitialCatalog points there, so the grant
            // applies to that database only.
            SQLCMD.executeNonQuery("GRANT SELECT, " + accessType + " TO " + quoteSQLName(accessUserId), sqlCon.ConnectionString, 50);

            return true;
        }

        /// <summary>
        /// Builds the Data Source text that every method here starts from when it builds its own
        /// connection string: the server, then \instance when the instance is not blank, then ,port
        /// when the port is not blank. For example, srv, INST and 1433 give srv\INST,1433, and srv
        /// with a blank instance and port gives srv. A null port counts as blank, but a null
        /// instance throws on Trim.
        /// </summary>
        public static string SetSQLServerDataSource(string sqlServerName, string sqlInstance, string sqlPort)
        {
            if (sqlPort == null)
            {
                sqlPort = "";
            }

            string sqlConnectionString = sqlServerName + (sqlInstance.Trim().Equals("") ? "" : "\\" + sqlInstance);
            // The port is also left off when the text so far already contains it anywhere. For
            // example, server db1433 with port 1433 stays db1433, and a server given as srv,1433
            // does not get the port a second time.
            sqlConnectionString += (sqlPort.Trim().Equals("") ? "" : (sqlConnectionString.Trim().Contains(sqlPort) ? "" : "," + sqlPort));

            return sqlConnectionString;
        }

        /// <summary>
        /// Opens and returns a master connection whose host name is WorkstationID, used verbatim.
        /// The open session is the lock marker that checkDBLock finds in sp_who2. The caller owns
        /// the connection and releases the marker through unLockDB.
        /// </summary>
        public static System.Data.SqlClient.SqlConnection LockDB(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string WorkstationID = "DBMaintainOpen")
        {
            string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

            System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
            sqlCon.UserID = userId;
            sqlCon.Password = password;
            sqlCon.DataSource = sqlConnectionString;
            sqlCon.InitialCatalog = "master";
            sqlCon.ConnectTimeout = 5000;
            sqlCon.WorkstationID = WorkstationID;
            sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

            // The returned connection must stay open for the marker to exist, because closing it
            // ends the session.
            System.Data.SqlClient.SqlConnection connectSQLCon = SQLConnection.Open(sqlCon.ConnectionString);

            return connectSQLCon;
        }

        /// <summary>
        /// Releases a LockDB marker by killing its session from a second connection tagged
        /// VSTDBKill, then closes both connections. Returns without doing anything when the
        /// connection is null, not open, or its spid cannot be read.
        /// </summary>
        public static void unLockDB(System.Data.SqlClient.SqlConnection connectSQLCon, string sqlServerName, string sqlInstance, string sqlPort, string userId, string password)
        {
            string conncetionPID;

            if (connectSQLCon == null)
            {
                return;
            }

            if (!(connectSQLCon.State == System.Data.ConnectionState.Open))
            {
                return;
            }

            conncetionPID = "";

            System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
            // @@spid is this connection's own session id, which the second connection needs in
            // order to target it.
            sqlCmd.CommandText = "select @@spid";
            sqlCmd.CommandType = System.Data.CommandType.Text;
            sqlCmd.Connection = connectSQLCon;

            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Load(sqlCmd.ExecuteReader());
            sqlCmd.Dispose();

            if (dt.Rows.Count > 0)
            {
                conncetionPID = dt.Rows[0][0].ToString();
            }

            dt.Dispose();

            if (conncetionPID.Equals(""))
            {
                return;
            }

            string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

            System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
            sqlCon.UserID = userId;
            sqlCon.Password = password;
            sqlCon.DataSource = sqlConnectionString;
            sqlCon.InitialCatalog = "master";
            sqlCon.ConnectTimeout = 5000;
            sqlCon.WorkstationID = "VSTDBKill";
            sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

            // The killing connection uses its own host tag, so checkDBLock does not read it as a
            // lock.
            System.Data.SqlClient.SqlConnection dbUnlockKeepConnection = SQLConnection.Open(sqlCon.ConnectionString);

            sqlCmd = new System.Data.SqlClient.SqlCommand();
            // A session cannot kill itself, so the kill runs on the separate connection.
            sqlCmd.CommandText = "kill " + conncetionPID.ToString();
            sqlCmd.CommandType = System.Data.CommandType.Text;
            sqlCmd.Connection = dbUnlockKeepConnection;
            sqlCmd.ExecuteNonQuery();
            sqlCmd.Dispose();

            // Closes the killing connection first, then the locked one, whose server session is
            // already gone.
            SQLConnection.Close(dbUnlockKeepConnection);
            SQLConnection.Close(connectSQLCon);

        }

        /// <summary>
        /// Reports who holds the lock marker. It runs sp_who2 and takes the host name of the first
        /// session that starts with WorkstationID, removes that prefix and trims the rest. For
        /// example, marker host DBMaintainOpenPC01 gives PC01. Returns empty when nothing matches
        /// or on any error. Its own session is tagged CHKDBM, so it does not match the default
        /// prefix.
        /// </summary>
        public static string checkDBLock(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string WorkstationID = "DBMaintainOpen")
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            string response = "";
            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder();
                sqlConnection.UserID = userId;
                sqlConnection.Password = password;
                sqlConnection.DataSource = sqlConnectionString;
                sqlConnection.InitialCatalog = "master";
                sqlConnection.ConnectTimeout = 5000;
                sqlConnection.WorkstationID = "CHKDBM";
                sqlConnection.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                System.Data.DataTable dt = new System.Data.DataTable();

                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.StoredProcedure;
                sqlCmd.CommandText = "sp_who2";
                sqlCmd.Connection = sqlCon;
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                // In DataTable filters, a % or * inside WorkstationID acts as a wildcard too.
                DataRow[] dr = dt.Select("hostname like('" + escapeSQLString(WorkstationID) + "%')");
                
                if (dr.Length>0)
                {
                    // Replace removes every occurrence of WorkstationID in the host name, not only
                    // the prefix.
                    response = dr[0]["hostname"].ToString().Replace(WorkstationID, "");
                }

            }
            catch
            {
                // none
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }

            return response.Trim();
        }

        /// <summary>
        /// Throws when an Express Edition server would exceed its size limit. Other editions pass
        /// without any check. If the backup file exists, its size decides. Otherwise the current
        /// data file size of DatabaseNameForSizeCheck decides. The limit is the ExpressEditionGB
        /// column from getSQLVersionInfo, for example 10.
        /// </summary>
        public static void checkDatabaseFileSizeVsEdition(string sqlServerName, string sqlInstance, string userid, string password, string DatabaseBackupFileLocation, string DatabaseNameForSizeCheck)
        {
            try
            {
                DataTable dtSQLVer = SQLDB.getSQLVersionInfo(sqlServerName, sqlInstance, userid, password);

                DataRow drSQLVer = dtSQLVer.Rows[0];
                long sqlExpressAllowedGB = Convert.ToInt64(drSQLVer["ExpressEditionGB"].ToString());
                string SQLEdition = drSQLVer["edition"].ToString();
                // The edition text must equal Express Edition exactly after trimming. Any other
                // text skips the check.
                if (SQLEdition.Trim().Equals("Express Edition"))
                {
                    double fileSize = 0;

                    // A missing file leaves fileSize at 0, which switches to the database-size
                    // path below.
                    FileInfo f = System.IO.File.Exists(DatabaseBackupFileLocation) ? new System.IO.FileInfo(DatabaseBackupFileLocation) : null;

                    if (f != null)
                    {
                        fileSize = f.Length;
                    }

                    double sqlGBUsed = 0;
                    string SQLEditionMSG = "";
                    if (fileSize.Equals(0))
                    {
                        if (DatabaseNameForSizeCheck.Trim().Equals(""))
                        {
                            throw new System.Exception("Database name empty.");
                        }

                        DataTable dtDatabaseSize = SQLDB.getSQLDatabaseSizeInfo(sqlServerName, sqlInstance, userid, password);

                        // Takes the first Data File row of that database. If the database has no
                        // such row, [0] throws IndexOutOfRangeException.
                        DataRow[] dtDatadetailRow = dtDatabaseSize.Select("FileType='Data File' and DatabaseName='" + escapeSQLString(DatabaseNameForSizeCheck) + "'", "");
                        fileSize = Convert.ToDouble(dtDatadetailRow[0]["SizeMB"].ToString());
                        // The SizeMB value, rounded up, is the number compared with the GB limit
                        // below.
                        sqlGBUsed = System.Math.Ceiling(fileSize);
                        SQLEditionMSG = SQLEdition + " is maximum " + sqlExpressAllowedGB + " GB allowed. Your database size is " + sqlGBUsed + " GB. Please upgrade sql edtion. Otherwise you have faced performance issue and unable to apply calleria service pack.";
                    }
                    else
                    {
                        // Converts bytes to GB and rounds up. For example, 11,000,000,000 bytes
                        // gives 10.24 and then 11, which exceeds a limit of 10 and throws.
                        sqlGBUsed = System.Math.Ceiling((fileSize / 1024 / 1024 / 1024));
                        SQLEditionMSG = SQLEdition + " is maximum " + sqlExpressAllowedGB + " GB allowed. Your backup file size is " + sqlGBUsed + " GB. Please upgrade sql edtion. Otherwise unable to restore the database.";
                    }


                    if (sqlExpressAllowedGB < sqlGBUsed)
                    {
                        throw new System.Exception(SQLEditionMSG);
                    }
                }
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Lists every file of every database with its on-disk size from
        /// sys.dm_io_virtual_file_stats, labelling ROWS files as Data File and LOG files as Log
        /// File. Errors are swallowed, so a failure returns an empty or partly loaded table and
        /// callers see no exception.
        /// </summary>
        public static System.Data.DataTable getSQLDatabaseSizeInfo(string sqlServerName, string sqlInstance, string userid, string password)
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            System.Data.DataTable dt_result = new System.Data.DataTable();

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

                System.Data.SqlClient.SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder();
                sqlConnection.UserID = userid;
                sqlConnection.Password = password;
                sqlConnection.DataSource = sqlConnectionString;
                sqlConnection.InitialCatalog = "master";
                sqlConnection.ConnectTimeout = 50000;
                sqlConnection.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
                sqlConnection.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();

                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // Sizes use integer division, so each unit is truncated. For example, 1,572,864
                // bytes gives SizeKB 1536, SizeMB 1 and SizeGB 0.
                sqlCmd.CommandText = @"select
 
DB_NAME(mf.database_id) AS DatabaseName,
name AS LogicalName,
CASE WHEN type_desc = 'LOG' THEN 'Log File'
WHEN type_desc = 'ROWS' THEN 'Data File'
ELSE type_desc END as FileType,
mf.physical_name AS PhysicalName,
(size_on_disk_bytes/ 1024) AS SizeKB,
(size_on_disk_bytes/ 1024 / 1024) AS SizeMB,
(size_on_disk_bytes/ 1024 / 1024 / 1024) AS SizeGB
from
sys.dm_io_virtual_file_stats(NULL, NULL) AS divfs JOIN
sys.master_files AS mf ON
mf.database_id = divfs.database_id AND
mf.file_id = divfs.file_id
ORDER BY DB_NAME(mf.database_id)";
                sqlCmd.Connection = sqlCon;
                dt_result.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                // The finally block still closes the connection on this early return.
                return dt_result;
            }
            catch
            {
                // None
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }

            return dt_result;
        }

        /// <summary>
        /// Builds a master connection from the server parts and delegates. A failure here gives a
        /// table with no columns and no rows, so callers that read Rows[0] throw.
        /// </summary>
        public static System.Data.DataTable getSQLVersionInfo(string sqlServerName, string sqlInstance, string userid, string password)
        {
            System.Data.DataTable dt_result = new System.Data.DataTable();

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

                System.Data.SqlClient.SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder();
                sqlConnection.UserID = userid;
                sqlConnection.Password = password;
                sqlConnection.DataSource = sqlConnectionString;
                sqlConnection.InitialCatalog = "master";
                sqlConnection.ConnectTimeout = 50000;
                sqlConnection.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
                sqlConnection.ApplicationName = SQLConnection.getConnectionApplicationName();

                dt_result = SQLDB.getSQLVersionInfo(sqlConnection.ConnectionString);
            }
            catch
            {
                // none
            }

            return dt_result;
        }

        /// <summary>
        /// Returns one row that describes the connected server: productversion, level and edition
        /// from serverproperty, plus the derived baseversion, version (a year), compatibilitylevel,
        /// ExpressEditionGB and the path of the matching configuration-manager console file. Errors
        /// are swallowed, so the table may come back empty or only partly filled.
        /// </summary>
        public static System.Data.DataTable getSQLVersionInfo(string ConnectionString)
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            System.Data.DataTable dt_result = new System.Data.DataTable();

            try
            {
                sqlCon = SQLConnection.Open(ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();

                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                sqlCmd.CommandText = "select serverproperty('productversion') as buildversion, serverproperty('productlevel') as level, serverproperty('edition') as edition";
                sqlCmd.Connection = sqlCon;
                dt_result.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                // Columns loaded from a reader can come back read-only. Clearing the flag lets the
                // rows be edited along with the new columns.
                foreach (DataColumn dc in dt_result.Columns)
                {
                    dc.ReadOnly = false;
                }

                DataColumn dc1 = new DataColumn();
                dc1.ColumnName = "baseversion";
                dc1.DataType = typeof(int);
                dt_result.Columns.Add(dc1);

                dc1 = new DataColumn();
                dc1.ColumnName = "version";
                dc1.DataType = typeof(int);
                dt_result.Columns.Add(dc1);

                dc1 = new DataColumn();
                dc1.ColumnName = "compatibilitylevel";
                dc1.DataType = typeof(int);
                dt_result.Columns.Add(dc1);

                dc1 = new DataColumn();
                dc1.ColumnName = "ExpressEditionGB";
                dc1.DataType = typeof(int);
                dt_result.Columns.Add(dc1);

                dc1 = new DataColumn();
                dc1.ColumnName = "sqlconfigurationmanagerfile";
                dc1.DataType = typeof(string);
                dt_result.Columns.Add(dc1);

                foreach (DataRow dr1 in dt_result.Rows)
                {
                    string buildversion = dr1["buildversion"].ToString();
                    // baseversion is the text before the first dot. For example, 15.0.2000.5 gives
                    // 15, so compatibilitylevel is 150, version is 2019, ExpressEditionGB is 10,
                    // and the file is the system directory plus \SQLServerManager15.msc.
                    int baseversion = Convert.ToInt32(buildversion.Substring(0, buildversion.IndexOf(".", 0, buildversion.Length)));
                    int compatibilitylevel = baseversion * 10;

                    dr1["baseversion"] = baseversion;
                    dr1["compatibilitylevel"] = compatibilitylevel;
                    
                    int sqlexpreddtionGB = 0;
                    int versionNumber = 0;
                    // This is the base path. Levels 80 and 90, and unmatched levels, keep it with
                    // no suffix.
                    string sqlconfigurationmanagerfile=systemAPI.GetSystemDirectory()+ "\\SQLServerManager";
                    // Levels 80 and 90 map to limits of 2 and 4 GB. Levels 100 through 160 map to
                    // 10 GB. An unmatched level leaves version and ExpressEditionGB at 0.
                    if (compatibilitylevel.Equals(80))//sql-server-2000
                    {
                        versionNumber = 2000;
                        sqlexpreddtionGB = 2;
                        sqlconfigurationmanagerfile = sqlconfigurationmanagerfile+"";
                    }
                    else if (compatibilitylevel.Equals(90))//sql-server-2005
                    {
                        versionNumber = 2005;
                        sqlexpreddtionGB = 4;
                        sqlconfigurationmanagerfile = sqlconfigurationmanagerfile + "";
                    }
                    else if (compatibilitylevel.Equals(100))//sql-server-2008
                    {
                        versionNumber = 2008;
                        sqlexpreddtionGB = 10;
                        sqlconfigurationmanagerfile = sqlconfigurationmanagerfile + "10.msc";
                    }
                    else if (compatibilitylevel.Equals(110))//sql-server-2012
                    {
                        versionNumber = 2012;
                        sqlexpreddtionGB = 10;
                        sqlconfigurationmanagerfile = sqlconfigurationmanagerfile + "11.msc";
                    }
                    else if (compatibilitylevel.Equals(120))//sql-server-2014
                    {
                        versionNumber = 2014;
                        sqlexpreddtionGB = 10;
                        sqlconfigurationmanagerfile = sqlconfigurationmanagerfile + "12.msc";
                    }
                    else if (compatibilitylevel.Equals(130))//sql-server-2016
                    {
                        versionNumber = 2016;
                        sqlexpreddtionGB = 10;
                        sqlconfigurationmanagerfile = sqlconfigurationmanagerfile + "13.msc";
                    }
                    else if (compatibilitylevel.Equals(140))//sql-server-2017
                    {
                        versionNumber = 2017;
                        sqlexpreddtionGB = 10;
                        sqlconfigurationmanagerfile = sqlconfigurationmanagerfile + "14.msc";
                    }
                    else if (compatibilitylevel.Equals(150))//sql-server-2019
                    {
                        versionNumber = 2019;
                        sqlexpreddtionGB = 10;
                        sqlconfigurationmanagerfile = sqlconfigurationmanagerfile + "15.msc";
                    }
                    else if (compatibilitylevel.Equals(160))//sql-server-2022
                    {
                        versionNumber = 2022;
                        sqlexpreddtionGB = 10;
                        sqlconfigurationmanagerfile = sqlconfigurationmanagerfile + "16.msc";
                    }

                    dr1["version"] = versionNumber;
                    dr1["ExpressEditionGB"] = sqlexpreddtionGB;
                    dr1["sqlconfigurationmanagerfile"] = sqlconfigurationmanagerfile;

                }

                // AcceptChanges marks the computed rows as unchanged.
                dt_result.AcceptChanges();
            }
            catch
            {
                // None
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }

            return dt_result;
        }

        /// <summary>
        /// Returns the connected server's version as a year, taken from the major part of
        /// ServerVersion: 8 gives 2000, and so on up to 15, which gives 2019. Any other major
        /// number comes back unchanged, so 16.00.1000 gives 16. Callers therefore get either a year
        /// or a raw major number. NormalTakeBackup puts this value into backup file names.
        /// </summary>
        public static int Version(string sqlServerName, string sqlInstance, string sqlPort, string sqlUserID, string sqlPassword, string WorkstationID = "VSTDBMaintain-")
        {
            System.Data.SqlClient.SqlConnection sqlcon = null;
            int versionNumber = 0;
            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = sqlUserID;
                sqlCon.Password = sqlPassword;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlcon = SQLConnection.Open(sqlCon.ConnectionString);
                string svnName = sqlcon.ServerVersion;
                string[] svnNameSp = svnName.Split(new string[] { "." }, StringSplitOptions.None);
                int ss_version = int.Parse(svnNameSp[0]);

                switch (ss_version)
                {
                    case 8://sql-server-2000
                        versionNumber = 2000;
                        break;
                    case 9://sql-server-2005
                        versionNumber = 2005;
                        break;
                    case 10://sql-server-2008
                        versionNumber = 2008;
                        break;
                    case 11://sql-server-2012
                        versionNumber = 2012;
                        break;
                    case 12://sql-server-2014
                        versionNumber = 2014;
                        break;
                    case 13://sql-server-2016
                        versionNumber = 2016;
                        break;
                    case 14://sql-server-2017
                        versionNumber = 2017;
                        break;
                    case 15://sql-server-2019
                        versionNumber = 2019;
                        break;
                    default:
                        versionNumber = ss_version;
                        break;

                }

                return versionNumber;
            }
            catch (System.Exception rc)
            {
                throw rc;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }

        /// <summary>
        /// Copies an .mdf and .ldf into WithMoveLocation and attaches them there as
        /// AttachDatabaseName. Any files already at the target names are deleted first, and the
        /// source files stay where they were. The copy happens while the MSSQL$ service of the
        /// instance is stopped, so the instance is briefly unavailable.
        /// </summary>
        public static void AttacheDatabaseWithMove(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string AttachDatabaseName, string AttachMDFFileName, string AttachLDFFileName, string WithMoveLocation, string WorkstationID = "VSTDBMaintain-")
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                if (!System.IO.Directory.Exists(WithMoveLocation))
                {
                    System.IO.Directory.CreateDirectory(WithMoveLocation);
                }

                // Targets keep the source file names. For example, C:\src\a.mdf with
                // WithMoveLocation D:\db gives D:\db\a.mdf.
                string MDFFileWithMovePath = WithMoveLocation + "\\" + new System.IO.FileInfo(AttachMDFFileName).Name;
                string LDFFileWithMovePath = WithMoveLocation + "\\" + new System.IO.FileInfo(AttachLDFFileName).Name;

                // The copy runs while this service is stopped, and the service is started again
                // before the attach connects.
                SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.stop);

                if (System.IO.File.Exists(MDFFileWithMovePath))
                {
                    System.IO.File.Delete(MDFFileWithMovePath);
                }

                if (System.IO.File.Exists(LDFFileWithMovePath))
                {
                    System.IO.File.Delete(LDFFileWithMovePath);
                }

                System.IO.File.Copy(AttachMDFFileName, MDFFileWithMovePath, true);
                System.IO.File.Copy(AttachLDFFileName, LDFFileWithMovePath, true);

                // The instance must be running again before the attach connection opens below.
                SYSBatFileExecute.WindowsService("MSSQL$" + sqlInstance, systemAPI.serviceAction.start);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon1 = new SqlConnectionStringBuilder();
                sqlCon1.UserID = userId;
                sqlCon1.Password = password;
                sqlCon1.DataSource = sqlConnectionString;
                sqlCon1.InitialCatalog = "master";
                sqlCon1.ConnectTimeout = 50000;
                sqlCon1.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon1.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlCon1.ConnectionString);

                // FOR ATTACH uses the copied files, not the originals.
                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand("create database " + quoteSQLName(AttachDatabaseName) + " on ( filename = N'" + escapeSQLString(MDFFileWithMovePath) + "'), ( filename = N'" + escapeSQLString(LDFFileWithMovePath) + "') for attach", sqlCon);
                sqlCmd.CommandTimeout = 0;
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                SQLConnection.Close(sqlCon);

                sqlCon1.Clear();
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Attaches the given .mdf and .ldf as AttachDatabaseName at their current paths. If a
        /// database of that name already exists, its sessions are killed and it is detached first.
        /// Its files stay on disk, but it no longer appears on the server.
        /// </summary>
        public static void AttacheDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string AttachDatabaseName, string AttachMDFFileName, string AttachLDFFileName, string WorkstationID = "VSTDBMaintain-")
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon1 = new SqlConnectionStringBuilder();
                sqlCon1.UserID = userId;
                sqlCon1.Password = password;
                sqlCon1.DataSource = sqlConnectionString;
                sqlCon1.InitialCatalog = "master";
                sqlCon1.ConnectTimeout = 50000;
                sqlCon1.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon1.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlCon1.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand("select name from sys.databases where name='" + escapeSQLString(AttachDatabaseName) + "'", sqlCon);
                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();
                SQLConnection.Close(sqlCon);

                // Runs whether or not the database exists. With no such database, there are no
                // sessions to kill.
                SQLDB.KillDatabaseConnection(sqlServerName, sqlInstance, sqlPort, userId, password, AttachDatabaseName);

                if (dt.Rows.Count > 0)
                {
                    sqlCon = SQLConnection.Open(sqlCon1.ConnectionString);
                    sqlCmd = new System.Data.SqlClient.SqlCommand();
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandText = "EXEC sp_detach_db @dbname = N'" + escapeSQLString(AttachDatabaseName) + "'";
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();
                    SQLConnection.Close(sqlCon);
                }

                dt.Dispose();

                sqlCon = SQLConnection.Open(sqlCon1.ConnectionString);
                // The attach uses the caller's file paths as they are, so the server must be able
                // to reach them.
                sqlCmd = new System.Data.SqlClient.SqlCommand("create database " + quoteSQLName(AttachDatabaseName) + " on ( filename = N'" + escapeSQLString(AttachMDFFileName) + "'), ( filename = N'" + escapeSQLString(AttachLDFFileName) + "') for attach", sqlCon);
                sqlCmd.CommandTimeout = 0;
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                SQLConnection.Close(sqlCon);

                sqlCon1.Clear();
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Restarts the instance, waits until it runs, and then removes DetachDatabaseName from the
        /// server. Depending on the rows from SQLDatabaseStatus.check, it either drops the
        /// database, which deletes its files, or detaches it, which keeps them. A database that
        /// does not exist needs nothing after the restart.
        /// </summary>
        public static void DetachDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string DetachDatabaseName, string WorkstationID = "VSTDBMaintain-")
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                string bestError = "";
                // The restart's error text is not checked here. checkSQlServiceRunning then starts
                // the service if needed and throws after 21 failed attempts.
                systemAPI.RestartWindowsService("mssql$" + sqlInstance, out bestError);
                SQLDB.checkSQlServiceRunning("MSSQL$" + sqlInstance);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon1 = new SqlConnectionStringBuilder();
                sqlCon1.UserID = userId;
                sqlCon1.Password = password;
                sqlCon1.DataSource = sqlConnectionString;
                sqlCon1.InitialCatalog = "master";
                sqlCon1.ConnectTimeout = 50000;
                sqlCon1.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon1.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlCon1.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand("select name from sys.databases where name='" + escapeSQLString(DetachDatabaseName) + "'", sqlCon);
                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                SQLConnection.Close(sqlCon);

                if (dt.Rows.Count > 0)
                {
                    // Any row in the status table selects DROP DATABASE. An empty table selects
                    // sp_detach_db.
                    System.Data.DataTable dtDatabaseStatus = SQLDatabaseStatus.check(sqlServerName, sqlInstance, "", userId, password, DetachDatabaseName, WorkstationID);

                    int isDatabaseFilesStoredLocation_MDF_LDFExist = dtDatabaseStatus.Rows.Count;

                    // Sessions are killed just before reconnecting, so the drop or detach does not
                    // wait on them. The port is passed empty here and in the status check.
                    SQLDB.KillDatabaseConnection(sqlServerName, sqlInstance, "", userId, password, DetachDatabaseName);

                    sqlCon = SQLConnection.Open(sqlCon1.ConnectionString);
                    sqlCmd = new System.Data.SqlClient.SqlCommand();
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.CommandType = System.Data.CommandType.Text;

                    if (isDatabaseFilesStoredLocation_MDF_LDFExist > 0)
                    {
                        sqlCmd.CommandText = @"drop database " + quoteSQLName(DetachDatabaseName);
                    }
                    else
                    {
                        sqlCmd.CommandText = "EXEC sp_detach_db @dbname = N'" + escapeSQLString(DetachDatabaseName) + "'";
                    }

                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();

                    SQLConnection.Close(sqlCon);
                }

                dt.Dispose();

            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }

        }

        /// <summary>
        /// Restores a backup over databaseName with REPLACE and keeps the file locations stored in
        /// the backup. The backup is first copied into a BackupTemp folder beside the database's
        /// current data file, or at the backup's drive root when the database does not exist yet.
        /// If the database exists, the restore is wrapped in a switch to single user with ROLLBACK
        /// IMMEDIATE and a switch back to multi user.
        /// </summary>
        public static void RestoreDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string databaseName, string backupFileNameWithLocation, string WorkstationID = "VSTDBMaintain-")
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(backupFileNameWithLocation);

                // Empty when the database does not exist, which makes createSQLBackupTempFolder
                // fall back to the backup file's drive root.
                string selectedDatabasePhysicalFileFolder = SQLDB.getPhysicalFolderName(sqlServerName, sqlInstance, userId, password, databaseName, WorkstationID);

                // From here on, the restore reads the temp copy. createSQLBackupTempFolder empties
                // BackupTemp before it copies.
                backupFileNameWithLocation = SQLDB.createSQLBackupTempFolder(backupFileNameWithLocation, selectedDatabasePhysicalFileFolder);

                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                // Existing sessions are killed before the single-user switch, and ROLLBACK
                // IMMEDIATE ends any that remain.
                SQLDB.KillDatabaseConnection(sqlServerName, sqlInstance, sqlPort, userId, password, databaseName);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon1 = new SqlConnectionStringBuilder();
                sqlCon1.UserID = userId;
                sqlCon1.Password = password;
                sqlCon1.DataSource = sqlConnectionString;
                sqlCon1.InitialCatalog = "master";
                sqlCon1.ConnectTimeout = 50000;
                sqlCon1.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon1.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlCon1.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand("select name from sys.databases where name='" + escapeSQLString(databaseName) + "'", sqlCon);
                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                SQLConnection.Close(sqlCon);

                // ROLLBACK IMMEDIATE rolls back other sessions' open transactions, so the switch
                // does not wait on them.
                string databaseSetSingleMode = "ALTER DATABASE " + quoteSQLName(databaseName) + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE" + System.Environment.NewLine;
                string databaseSetMultiMode = "ALTER DATABASE " + quoteSQLName(databaseName) + " SET MULTI_USER";

                // A new database has no mode to switch, so both statements are left out and the
                // batch holds the RESTORE alone.
                if (dt.Rows.Count.Equals(0))
                {
                    databaseSetSingleMode = "";
                    databaseSetMultiMode = "";
                }

                string restoreQueryString = databaseSetSingleMode.Equals("") ? "" : (databaseSetSingleMode + System.Environment.NewLine);

                // FILE = 1 restores the first backup set in the file. REPLACE lets the restore
                // overwrite an existing database of that name. STATS = 5 reports progress every 5
                // percent.
                restoreQueryString += "RESTORE DATABASE " + quoteSQLName(databaseName) + " FROM DISK = N'" + escapeSQLString(backupFileNameWithLocation) + @"' WITH  FILE = 1,  NOUNLOAD,  REPLACE,  STATS = 5" + System.Environment.NewLine;

                restoreQueryString += databaseSetMultiMode.Equals("") ? "" : (databaseSetMultiMode + System.Environment.NewLine);

                sqlCon = SQLConnection.Open(sqlCon1.ConnectionString);
                // The batch runs on a fresh connection with CommandTimeout 0, so the client does
                // not cut off a long restore.
                sqlCmd = new System.Data.SqlClient.SqlCommand(restoreQueryString, sqlCon);
                sqlCmd.CommandTimeout = 0;
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                SQLConnection.Close(sqlCon);

                sqlCon1.Clear();
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Swaps a database's data and log files on disk for the given source files while the SQL
        /// service is stopped. The current files are first copied into a PFRBackupDB folder beside
        /// the data file, which is emptied on each run, so only the latest previous pair is kept
        /// there. The database keeps its name and paths, and only the file contents change.
        /// </summary>
        public static void DatabasePhysicalFileReplace(string sqlServerName, string sqlInstance, string userId, string password, string databaseName, string sourceMDFNameWithPath, string sourceLDFNameWithPath, string sqlServiceName, string WorkstationID = "VSTDBMaintain-")
        {
            try
            {
                if (!System.IO.File.Exists(sourceMDFNameWithPath))
                {
                    throw new System.Exception("File not found " + sourceMDFNameWithPath);
                }

                if (!System.IO.File.Exists(sourceLDFNameWithPath))
                {
                    throw new System.Exception("File not found " + sourceLDFNameWithPath);
                }

                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userId;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = databaseName;
                sqlCon.ConnectTimeout = 50000;
                sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                // The query runs inside databaseName, so sys.database_files lists that database's
                // own files. Row 0 is used as the data file and row 1 as the log, and any further
                // files are left alone.
                DataView dtFileList = SQLDV.DataView("select name, physical_name from sys.database_files", sqlCon.ConnectionString, 5000);

                string currentdbMDFFileNameWithPath = dtFileList[0]["physical_name"].ToString();
                string currentdbLDFFileNameWithPath = dtFileList[1]["physical_name"].ToString();

                // The service is stopped only after the paths are read, because that read needs a
                // running server.
                systemAPI.WindowsService(sqlServiceName, systemAPI.serviceAction.stop);

                // For example, a data file in D:\Data gives D:\Data\PFRBackupDB.
                string backupfolder = (new System.IO.FileInfo(currentdbMDFFileNameWithPath).DirectoryName) + "\\PFRBackupDB";

                if (!System.IO.Directory.Exists(backupfolder))
                {
                    System.IO.Directory.CreateDirectory(backupfolder);
                }

                // Leftover files from an earlier run are deleted here. The first file that cannot
                // be deleted ends this cleanup without an error.
                try
                {
                    //remove previous files
                    System.IO.DirectoryInfo bdi = new System.IO.DirectoryInfo(backupfolder);
                    System.IO.FileInfo[] bfi = bdi.GetFiles();

                    foreach (System.IO.FileInfo fi in bfi)
                    {
                        fi.Delete();
                    }
                }
                catch
                {

                }

                // The backup copies keep the original file names and overwrite any file of the
                // same name.
                string backupMDFFileNameWithPath = backupfolder + "\\" + new System.IO.FileInfo(currentdbMDFFileNameWithPath).Name;
                System.IO.File.Copy(currentdbMDFFileNameWithPath, backupMDFFileNameWithPath, true);

                string backupLDFFileNameWithPath = backupfolder + "\\" + new System.IO.FileInfo(currentdbLDFFileNameWithPath).Name;
                System.IO.File.Copy(currentdbLDFFileNameWithPath, backupLDFFileNameWithPath, true);

                // The overwrite happens only after both backup copies succeed. An exception before
                // the start call below leaves the service stopped.
                System.IO.File.Copy(sourceMDFNameWithPath, currentdbMDFFileNameWithPath, true);
                System.IO.File.Copy(sourceLDFNameWithPath, currentdbLDFFileNameWithPath, true);

                systemAPI.WindowsService(sqlServiceName , systemAPI.serviceAction.start);

                sqlCon.Clear();
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Copies the backup into DatabaseFolderName\BackupTemp, or into the drive root's
        /// BackupTemp when the folder name is blank, and returns the new path. Every file already
        /// in BackupTemp is deleted first, so the folder holds only the latest copy. For example,
        /// E:\bk\a.bak with D:\Data gives D:\Data\BackupTemp\a.bak. Failures are rethrown with both
        /// the message and the trace.
        /// </summary>
        public static string createSQLBackupTempFolder(string backupFileNameWithLocation, string DatabaseFolderName)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(backupFileNameWithLocation);
            // With a blank folder name, E:\bk\a.bak uses the root of drive E plus \BackupTemp.
            string sqlTempLocation = (DatabaseFolderName.Trim().Length > 0 ? DatabaseFolderName : System.IO.Path.GetPathRoot(backupFileNameWithLocation)) + "\\BackupTemp";

            try
            {
                if (!System.IO.Directory.Exists(sqlTempLocation))
                {
                    System.IO.Directory.CreateDirectory(sqlTempLocation);
                }

                System.IO.DirectoryInfo bdi = new System.IO.DirectoryInfo(sqlTempLocation);
                System.IO.FileInfo[] bfi = bdi.GetFiles();

                foreach (System.IO.FileInfo delfi in bfi)
                {
                    delfi.Delete();
                }

                sqlTempLocation = sqlTempLocation + "\\" + fi.Name;
                // The copy overwrites. The returned path is what RESTORE reads, so the server must
                // be able to read it too.
                System.IO.File.Copy(backupFileNameWithLocation, sqlTempLocation, true);
            }
            catch (System.Exception exp)
            {
                throw new System.Exception(exp.Message + System.Environment.NewLine + ExceptionTrace.Trace(exp));
            }

            return sqlTempLocation;
        }

        /// <summary>
        /// Restores a backup as databaseName with its data and log moved into MDFLDFSaveLocation
        /// under the given file names, then sets the database to the compatibility level of master.
        /// The logical names for MOVE come from the backup's own file list and are read before
        /// anything else, so a bad backup path fails before any session is killed.
        /// </summary>
        public static void RestoreDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string databaseName, string backupFileNameWithLocation, string MDFLDFSaveLocation, string MDFFileName, string LDFFileName, string WorkstationID = "VSTDBMaintain-")
        {
            SQLDB.BackupFileDetailProperties b_FileProperties = new SQLDB.BackupFileDetailProperties();

            b_FileProperties = SQLDB.getBackupFileDetailProperties(sqlServerName, sqlInstance, sqlPort, userId, password, backupFileNameWithLocation);

            string MDF_WithMove = b_FileProperties.MDFFileName_LogicalName;
            string LDF_WithMove = b_FileProperties.LDFFileName_LogicalName;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SQLDB.KillDatabaseConnection(sqlServerName, sqlInstance, sqlPort, userId, password, databaseName);

                // The folder is created on this machine. With a remote server, the same path must
                // also exist on the server's side.
                if (!Directory.Exists(MDFLDFSaveLocation))
                {
                    Directory.CreateDirectory(MDFLDFSaveLocation);
                }

                backupFileNameWithLocation = SQLDB.createSQLBackupTempFolder(backupFileNameWithLocation, MDFLDFSaveLocation);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new System.Data.SqlClient.SqlConnectionStringBuilder();
                sqlCon.UserID = userId;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.ConnectTimeout = 500000;
                sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                string restoreQueryString = "restore database " + quoteSQLName(databaseName) + " from disk = N'" + escapeSQLString(backupFileNameWithLocation) + "' with file = 1, move N'" + escapeSQLString(MDF_WithMove) + "' to N'" + escapeSQLString(MDFLDFSaveLocation + "\\" + MDFFileName) + "',  move N'" + escapeSQLString(LDF_WithMove) + "' to N'" + escapeSQLString(MDFLDFSaveLocation + "\\" + LDFFileName) + @"', nounload,  replace, stats = 5";

                // MOVE needs the logical names from the backup. MDFLDFSaveLocation\MDFFileName is
                // where the data file lands, for example D:\db\x.mdf.
                SQLCMD.executeNonQuery(restoreQueryString, sqlCon.ConnectionString, 5000);

                // The level of master is taken as the target level, and the restored database is
                // set to it.
                string compatibilityLevel = SQLDB.getCompatibilityLevelCurrently(sqlServerName, sqlInstance, sqlPort, userId, password, "master", WorkstationID);

                // The level is changed in single user, and the database then goes back to multi
                // user.
                System.Threading.Thread.Sleep(1000);
                SQLCMD.executeNonQuery("ALTER DATABASE " + quoteSQLName(databaseName) + " SET SINGLE_USER", sqlCon.ConnectionString, 50000);
                SQLCMD.executeNonQuery("ALTER DATABASE " + quoteSQLName(databaseName) + " SET COMPATIBILITY_LEVEL = " + compatibilityLevel, sqlCon.ConnectionString, 50000);
                SQLCMD.executeNonQuery("ALTER DATABASE " + quoteSQLName(databaseName) + " SET MULTI_USER", sqlCon.ConnectionString, 50000);
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Drops any existing databaseName together with the files at the target names, then
        /// restores the backup with the caller's logical names moved into MDFLDFSaveLocation.
        /// Afterwards the level from getCompatibilityLevel is applied. All errors are rethrown with
        /// trace text.
        /// </summary>
        public static void RestoreDatabaseWithMove(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string databaseName, string backupFileNameWithLocation, string WithMoveMDFName, string MDFFileName, string WithMoveLDFName, string LDFFileName, string MDFLDFSaveLocation, string WorkstationID = "VSTDBMaintain-")
        {
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(backupFileNameWithLocation);
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                if (!System.IO.Directory.Exists(MDFLDFSaveLocation))
                {
                    System.IO.Directory.CreateDirectory(MDFLDFSaveLocation);
                }

                backupFileNameWithLocation = SQLDB.createSQLBackupTempFolder(backupFileNameWithLocation, MDFLDFSaveLocation);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new System.Data.SqlClient.SqlConnectionStringBuilder();
                sqlCon.UserID = userId;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.ConnectTimeout = 50000;
                sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                System.Data.SqlClient.SqlConnection sqlcon = SQLConnection.Open(sqlCon.ConnectionString);

                // dropDatabase deletes MDFLDFSaveLocation\MDFFileName and LDFFileName even when no
                // database of that name existed, so the restore writes fresh files.
                dropDatabase(sqlServerName, sqlInstance, sqlPort, userId, password, databaseName, MDFLDFSaveLocation, MDFFileName, LDFFileName, WorkstationID);

                // getCompatibilityLevel reads the first row of sys.databases with no ORDER BY, so
                // the value comes from whichever row the server lists first.
                string compatibilityLevel = SQLDB.getCompatibilityLevel(sqlServerName, sqlInstance, userId, password, WorkstationID);

                string restoreQuery = "RESTORE DATABASE " + quoteSQLName(databaseName) + " FROM  DISK = N'" + escapeSQLString(backupFileNameWithLocation) + @"' WITH  FILE = 1,  MOVE N'" + escapeSQLString(WithMoveMDFName) + @"' TO N'" + escapeSQLString(MDFLDFSaveLocation + "\\" + MDFFileName) + "',  MOVE N'" + escapeSQLString(WithMoveLDFName) + @"' TO N'" + escapeSQLString(MDFLDFSaveLocation + "\\" + LDFFileName) + "',  NOUNLOAD, REPLACE, STATS = 5";
                SQLCMD.executeNonQuery(restoreQuery, sqlCon.ConnectionString, 50000);

                System.Threading.Thread.Sleep(1000);
                SQLCMD.executeNonQuery("ALTER DATABASE " + quoteSQLName(databaseName) + " SET SINGLE_USER", sqlCon.ConnectionString, 50000);
                SQLCMD.executeNonQuery("ALTER DATABASE " + quoteSQLName(databaseName) + " SET COMPATIBILITY_LEVEL = " + compatibilityLevel, sqlCon.ConnectionString, 50000);
                SQLCMD.executeNonQuery("ALTER DATABASE " + quoteSQLName(databaseName) + " SET MULTI_USER", sqlCon.ConnectionString, 50000);

                sqlCon.Clear();
            }
            catch (System.Exception exp)
            {
                throw new System.Exception(exp.Message + System.Environment.NewLine + ExceptionTrace.Trace(exp));
            }
        }

        /// <summary>
        /// Takes a full or differential backup of backupDatabaseName into backupSaveLocation and
        /// returns the file path. The name is lowercased, .bak is removed, and the server version
        /// from Version is appended. For example, Daily.BAK on version 2019 becomes
        /// backupSaveLocation\daily_2019.bak. The database must exist and report ONLINE.
        /// </summary>
        public static string NormalTakeBackup(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string backupDatabaseName, string backupSaveLocation, string backpFileNameWithoutExtension, bool IncrementalBackup, string WorkstationID = "VSTDBMaintain-")
        {
            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                if (backupSaveLocation.Trim().Length.Equals(0))
                {
                    throw new System.Exception("Save Backup Location Is Empty.");
                }

                if (backpFileNameWithoutExtension.Trim().Length.Equals(0))
                {
                    throw new System.Exception("Backup File Name Is Empty.");
                }

                // Replace removes .bak anywhere in the name, not only at the end.
                backpFileNameWithoutExtension = backpFileNameWithoutExtension.Trim().ToLower().Replace(".bak", "");

                // The folder is created on this machine, but the server writes the file, so both
                // must see the same path.
                if (!System.IO.Directory.Exists(backupSaveLocation))
                {
                    System.IO.Directory.CreateDirectory(backupSaveLocation);
                }

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userId;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.ConnectTimeout = 50000;
                sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                System.Data.SqlClient.SqlConnection sqlcon = SQLConnection.Open(sqlCon.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                sqlCmd.CommandType = System.Data.CommandType.Text;
                sqlCmd.CommandText = "select name from sys.databases where name='" + escapeSQLString(backupDatabaseName) + "'";
                sqlCmd.Connection = sqlcon;

                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                // Version connects on its own, so this opens a second connection to the server, under the
                // caller's workstation id (the archive's kill loop leaves that one alone).
                int DORREZOVersion = Version(sqlServerName, sqlInstance, sqlPort, userId, password, WorkstationID);

                if (dt.Rows.Count > 0)
                {
                    try
                    {
                        // The result and any error of this probe are discarded. Only the status
                        // read next decides whether to go on.
                        SQLCMD.executeNonQuery("select * from " + quoteSQLName(backupDatabaseName) + ".sys.tables", sqlCon.ConnectionString, 50);
                    }
                    catch
                    {

                    }

                    // databasepropertyex returns NULL for an unknown name, and otherwise a status
                    // word such as ONLINE, OFFLINE or RESTORING.
                    object databasestatus_databasepropertyex = SQLCMD.executeScalar("select databasepropertyex('" + escapeSQLString(backupDatabaseName) + "', 'Status')databasestatus_databasepropertyex", sqlCon.ConnectionString, 500);

                    if (databasestatus_databasepropertyex == null)
                    {
                        throw new System.Exception("Database " + backupDatabaseName + " not found.");
                    }

                    // Equals compares against the string ONLINE, so the scalar must come back as a
                    // string to pass.
                    if (!databasestatus_databasepropertyex.Equals("ONLINE"))
                    {
                        throw new System.Exception("Database " + backupDatabaseName + " status is " + databasestatus_databasepropertyex + ". Unable to continue backup process.");
                    }

                    string backupFileNameAndLocation = backupSaveLocation + "\\" + backpFileNameWithoutExtension + "_" + DORREZOVersion + @".bak";

                    // Deleting the file first means NOINIT appends to a new file. The file then
                    // holds exactly this backup set, which the restores read as FILE = 1.
                    if (System.IO.File.Exists(backupFileNameAndLocation))
                    {
                        System.IO.File.Delete(backupFileNameAndLocation);
                    }

                    string backupQueryString = @"BACKUP DATABASE " + quoteSQLName(backupDatabaseName) + " TO  DISK = N'" + escapeSQLString(backupFileNameAndLocation) + @"' WITH  NOFORMAT, NOINIT,  NAME = N'" + escapeSQLString(backupDatabaseName) + @"-Full Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10";

                    if (IncrementalBackup)
                    {
                        // A differential backup holds the changes since the last full backup of
                        // this database, so restoring it also needs that full backup.
                        backupQueryString = @"BACKUP DATABASE " + quoteSQLName(backupDatabaseName) + " TO  DISK = N'" + escapeSQLString(backupFileNameAndLocation) + @"' WITH DIFFERENTIAL, NOFORMAT, NOINIT,  NAME = N'" + escapeSQLString(backupDatabaseName) + @"-Differential Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10";
                    }

                    // If the destination path does not exist, SQL Server does not create it and the backup fails. 
                    SQLCMD.executeNonQuery(backupQueryString, sqlCon.ConnectionString, 5000);

                    return backupFileNameAndLocation;
                }
                else
                {
                    throw new System.Exception("Database Name Not Found in Sys.Databases.");
                }
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Passes straight through to NormalTakeBackup with the same arguments and result.
        /// </summary>
        public static string Backup(string sqlServerName, string sqlInstance, string sqlPort, string userId, string password, string backupDatabaseName, string backupSaveLocation, string backpFileNameWithoutExtension, bool IncrementalBackup, string WorkstationID = "VSTDBMaintain-")
        {
            try
            {
                return SQLDB.NormalTakeBackup(sqlServerName, sqlInstance, sqlPort, userId, password, backupDatabaseName, backupSaveLocation, backpFileNameWithoutExtension, IncrementalBackup, WorkstationID);
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Deletes a data file and a log file. When backupLocaltion is not blank and both files
        /// exist, both are first copied there. If only one exists, no copy is made, but that file
        /// is still deleted. dropDatabase calls this with a blank location, so there it only
        /// deletes.
        /// </summary>
        private static void PhysicalFileCopyAndDelete(string deleteMDFFileWithLocation, string deleteLDFFileWithLocation, string backupLocaltion)
        {
            bool MDFDeleteExist = System.IO.File.Exists(deleteMDFFileWithLocation);
            bool LDFDeleteExist = System.IO.File.Exists(deleteLDFFileWithLocation);

            if (backupLocaltion.Trim().Length > 0)
            {
                if (!System.IO.Directory.Exists(backupLocaltion))
                {
                    System.IO.Directory.CreateDirectory(backupLocaltion);
                }
            }

            // LDFDeleteExist != false is the same as LDFDeleteExist.
            if (MDFDeleteExist && LDFDeleteExist != false && backupLocaltion.Trim().Length > 0)
            {
                System.IO.File.Copy(deleteMDFFileWithLocation, backupLocaltion + "\\" + new System.IO.FileInfo(deleteMDFFileWithLocation).Name, true);
                System.IO.File.Copy(deleteLDFFileWithLocation, backupLocaltion + "\\" + new System.IO.FileInfo(deleteLDFFileWithLocation).Name, true);
            }

            if (MDFDeleteExist)
            {
                System.IO.File.Delete(deleteMDFFileWithLocation);
            }

            if (LDFDeleteExist)
            {
                System.IO.File.Delete(deleteLDFFileWithLocation);
            }

        }

        /// <summary>
        /// Backs up and then drops the database and deletes its files. A failed backup is thrown to
        /// the caller and nothing is dropped.
        /// </summary>
        public static void dropDatabaseBeforeBackupSave(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string dropDatabaseName, string deleteMDFLDFLoaction, string deleteMDFFileName, string deleteLDFFileName, string SaveBackupLocation, string BackpFileNameWithoutExtension, bool IncrementalBackup)
        {
            try
            {
                SQLDB.Backup(sqlServerName, sqlInstance, sqlPort, userid, password, dropDatabaseName, SaveBackupLocation, BackpFileNameWithoutExtension, IncrementalBackup, "VSTDBMaintain-");
            }
            catch (System.Exception exp)
            {
                // No drop without a backup.
                throw exp;
            }

            // Runs only after Backup has returned. The drop also deletes the named files in
            // deleteMDFLDFLoaction and uses the default workstation prefix.
            SQLDB.dropDatabase(sqlServerName, sqlInstance, sqlPort, userid, password, dropDatabaseName, deleteMDFLDFLoaction, deleteMDFFileName, deleteLDFFileName, "VSTDBMaintain-");
        }

        /// <summary>
        /// Removes backup and restore history rows for the database from msdb, working through the
        /// connection-string and connection overloads below.
        /// </summary>
        public static void clearBackupHistory(string sqlServerName, string sqlInstance, string userid, string password, string HistoryClearDatabaseName, string WorkstationID = "VSTDBMaintain-")
        {
            string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

            System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
            sqlCon.UserID = userid;
            sqlCon.Password = password;
            sqlCon.DataSource = sqlConnectionString;
            sqlCon.InitialCatalog = "master";
            sqlCon.ConnectTimeout = 50000;
            sqlCon.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
            sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

            SQLDB.clearBackupHistory(sqlCon.ConnectionString, HistoryClearDatabaseName);

            sqlCon.Clear();
        }

        /// <summary>
        /// Opens its own connection and closes it in finally, including on failure.
        /// </summary>
        public static void clearBackupHistory(string SqlConnctionString, string HistoryClearDatabaseName)
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                sqlCon = SQLConnection.Open(SqlConnctionString);
                SQLDB.clearBackupHistory(sqlCon, HistoryClearDatabaseName);
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Runs on a connection that the caller opened and still owns, and does not close it. The
        /// dropDatabase overloads call it before the drop, so msdb keeps no history for the removed
        /// database.
        /// </summary>
        public static void clearBackupHistory(System.Data.SqlClient.SqlConnection sqlcon, string HistoryClearDatabaseName)
        {
            System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
            sqlCmd.CommandType = System.Data.CommandType.Text;
            sqlCmd.CommandText = @"exec msdb.dbo.sp_delete_database_backuphistory @database_name = N'" + escapeSQLString(HistoryClearDatabaseName) + "'"; ;
            sqlCmd.Connection = sqlcon;
            sqlCmd.ExecuteNonQuery();
            sqlCmd.Dispose();

        }

        /// <summary>
        /// Ends user sessions on the database, clears its msdb history, tries single user, drops
        /// it, and then deletes deleteMDFFileName and deleteLDFFileName in deleteMDFLDFLoaction.
        /// The file deletion runs whenever the folder exists, whether or not the database was
        /// found. Errors are rethrown with trace text.
        /// </summary>
        public static void dropDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string dropDatabaseName, string deleteMDFLDFLoaction, string deleteMDFFileName, string deleteLDFFileName, string WorkstationID = "VSTDBMaintain-")
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                // skipKillSPId 0 matches no session, so every session above spid 50 on this
                // database is killed, except those tagged vstkillspid.
                KillAllSPID(sqlServerName, sqlInstance, sqlPort, userid, password, dropDatabaseName, 0);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder();
                sqlConnection.UserID = userid;
                sqlConnection.Password = password;
                sqlConnection.DataSource = sqlConnectionString;
                sqlConnection.InitialCatalog = "master";
                sqlConnection.ConnectTimeout = 50000;
                sqlConnection.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlConnection.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                sqlCmd.CommandType = System.Data.CommandType.Text;
                sqlCmd.CommandText = "select name from sys.databases where name='" + escapeSQLString(dropDatabaseName) + "'";
                sqlCmd.Connection = sqlCon;

                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                // History is cleared and the drop runs only when the database exists. The file
                // step below runs either way.
                if (dt.Rows.Count > 0)
                {
                    clearBackupHistory(sqlCon, dropDatabaseName);

                    // A failed single_user switch is ignored, and the drop is tried anyway.
                    try
                    {
                        sqlCmd = new System.Data.SqlClient.SqlCommand();
                        sqlCmd.CommandType = System.Data.CommandType.Text;
                        sqlCmd.CommandText = "alter database " + quoteSQLName(dropDatabaseName) + " set single_user";
                        sqlCmd.Connection = sqlCon;
                        sqlCmd.ExecuteNonQuery();
                        sqlCmd.Dispose();
                    }
                    catch
                    {

                    }

                    sqlCmd = new System.Data.SqlClient.SqlCommand();
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandText = "drop database " + quoteSQLName(dropDatabaseName);
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();
                }

                SQLConnection.Close(sqlCon);

                sqlConnection.Clear();

                // DROP DATABASE already removes the files of an attached database. This delete
                // covers files left behind when the database was missing or detached.
                if (System.IO.Directory.Exists(deleteMDFLDFLoaction))
                {
                    PhysicalFileCopyAndDelete(deleteMDFLDFLoaction + "\\" + deleteMDFFileName, deleteMDFLDFLoaction + "\\" + deleteLDFFileName, "");
                }

            }
            catch (System.Exception exp)
            {
                throw new System.Exception(exp.Message + System.Environment.NewLine + ExceptionTrace.Trace(exp));
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Drops the database after killing every session in it, and touches no files beyond what
        /// DROP DATABASE removes. Unlike the overload above, it uses KillDatabaseConnection, which
        /// has no spid or host filter.
        /// </summary>
        public static void dropDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string dropDatabaseName, string WorkstationID = "VSTDBMaintain-")
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);
                SQLDB.KillDatabaseConnection(sqlServerName, sqlInstance, sqlPort, userid, password, dropDatabaseName);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder();
                sqlConnection.UserID = userid;
                sqlConnection.Password = password;
                sqlConnection.DataSource = sqlConnectionString;
                sqlConnection.InitialCatalog = "master";
                sqlConnection.ConnectTimeout = 50000;
                sqlConnection.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;
                sqlConnection.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                sqlCmd.CommandType = System.Data.CommandType.Text;
                sqlCmd.CommandText = "select * from sys.databases where name='" + escapeSQLString(dropDatabaseName) + "'";
                sqlCmd.Connection = sqlCon;

                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                if (dt.Rows.Count > 0)
                {
                    clearBackupHistory(sqlCon, dropDatabaseName);

                    try
                    {
                        sqlCmd = new System.Data.SqlClient.SqlCommand();
                        sqlCmd.CommandType = System.Data.CommandType.Text;
                        sqlCmd.CommandText = "alter database " + quoteSQLName(dropDatabaseName) + " set single_user";
                        sqlCmd.Connection = sqlCon;
                        sqlCmd.ExecuteNonQuery();
                        sqlCmd.Dispose();
                    }
                    catch
                    {

                    }

                    // If the failed single_user attempt left the connection closed, a fresh one is
                    // opened before the drop.
                    if (sqlCon.State.Equals(System.Data.ConnectionState.Closed))
                    {
                        sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);
                    }

                    sqlCmd = new System.Data.SqlClient.SqlCommand();
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandText = "drop database " + quoteSQLName(dropDatabaseName);
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();
                }

                SQLConnection.Close(sqlCon);

                sqlConnection.Clear();
            }
            catch (System.Exception exp)
            {
                throw new System.Exception(exp.Message + System.Environment.NewLine + ExceptionTrace.Trace(exp));
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Returns the compatibility_level of the first row that sys.databases returns, as text, or
        /// an empty string when there is none. A blank WorkstationID falls back to the default
        /// prefix plus the machine name.
        /// </summary>
        public static string getCompatibilityLevel(string sqlServerName, string sqlInstance, string userid, string password, string WorkstationID)
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            string compatibilityLevel = "";

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

                System.Data.SqlClient.SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder();
                sqlConnection.UserID = userid;
                sqlConnection.Password = password;
                sqlConnection.DataSource = sqlConnectionString;
                sqlConnection.InitialCatalog = "master";
                sqlConnection.ConnectTimeout = 50000;

                WorkstationID = WorkstationID.Trim().Equals("") ? "VSTDBMaintain-" : WorkstationID;
                sqlConnection.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;

                sqlConnection.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                sqlCmd.CommandType = System.Data.CommandType.Text;
                sqlCmd.CommandText = "select compatibility_level from sys.databases;";
                sqlCmd.Connection = sqlCon;
                object o = sqlCmd.ExecuteScalar();
                sqlCmd.Dispose();

                o = o == null ? "" : o;

                compatibilityLevel = o.ToString();

                SQLConnection.Close(sqlCon);

                sqlConnection.Clear();

                return compatibilityLevel;

            }
            catch (System.Exception exp)
            {
                throw new System.Exception(exp.Message + System.Environment.NewLine + ExceptionTrace.Trace(exp));
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Derives a level from a version string by appending 0 to the major part. For example,
        /// 15.00.2000 gives 150, and 10.50.1600 gives 100.
        /// </summary>
        public static string getCompatibilityLevel(string serverVersion)
        {
            string[] serverVersionSplit = serverVersion.Split(new string[] { "." }, StringSplitOptions.None);

            return serverVersionSplit[0].ToString() + "0";
        }

        /// <summary>
        /// Brings each listed database to the connected server's level, which is the major version
        /// times ten. If any listed database differs, it restarts the MSSQL$VSTPL service whatever
        /// sqlInstance was given, takes each such database through single user, the new level and
        /// multi user, and then restarts the service again. Nothing restarts when all levels
        /// already match.
        /// </summary>
        public static void setCompatibilityLevel(string sqlServerName, string sqlInstance, string userid, string password, string levelCheckDatabaseNames, string WorkstationID)
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, "");

                System.Data.SqlClient.SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder();
                sqlConnection.UserID = userid;
                sqlConnection.Password = password;
                sqlConnection.DataSource = sqlConnectionString;
                sqlConnection.InitialCatalog = "master";
                // ConnectTimeout 0 waits without limit on each open.
                sqlConnection.ConnectTimeout = 0;

                WorkstationID = WorkstationID.Equals("") ? "VSTDBMaintain-" : WorkstationID;
                sqlConnection.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;

                sqlConnection.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);

                // For example, ServerVersion 15.00.2000 gives the target level 150.
                string latestDBCompatibilityLevel = SQLDB.getCompatibilityLevel(sqlCon.ServerVersion.ToString());

                // levelCheckDatabaseNames is placed inside IN (...) as written. The caller must
                // pass it already quoted and comma separated, for example
                // 'calleria','calleria_arch1'.
                string queryString = "select name as [Name] from sys.databases where name in (" + levelCheckDatabaseNames + ") and compatibility_level<>" + latestDBCompatibilityLevel;

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand(queryString, sqlCon);
                sqlCmd.CommandType = System.Data.CommandType.Text;
                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                try
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Closed before the restart, because stopping the service ends its session
                        // anyway.
                        sqlCon.Close();

                        //Database Name check for update
                        SYSBatFileExecute.WindowsService("MSSQL$VSTPL", systemAPI.serviceAction.stop);
                        SYSBatFileExecute.WindowsService("MSSQL$VSTPL", systemAPI.serviceAction.start);

                        // A transport-level error, such as one after the restart, retries the
                        // whole loop from the first database. The count starts at 1 and retries
                        // continue while it is below 6, so there are at most 6 tries. Any other
                        // error, or a sixth failure, is thrown.
                        int closeSQLCommandRetryCount = 1;
                        while (true) //SQL Exception Error retry
                        {
                            try
                            {
                                sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);
                                foreach (DataRow dr in dt.Rows)
                                {
                                    // A retry sets again the databases that were already changed.
                                    // Repeating the three statements gives the same end state.
                                    sqlCmd = new System.Data.SqlClient.SqlCommand("ALTER DATABASE " + quoteSQLName(dr["Name"].ToString()) + " SET SINGLE_USER", sqlCon);
                                    sqlCmd.CommandTimeout = 0;
                                    sqlCmd.CommandType = System.Data.CommandType.Text;
                                    sqlCmd.ExecuteNonQuery();
                                    sqlCmd.Dispose();

                                    sqlCmd = new System.Data.SqlClient.SqlCommand("ALTER DATABASE " + quoteSQLName(dr["Name"].ToString()) + " SET COMPATIBILITY_LEVEL=" + latestDBCompatibilityLevel, sqlCon);
                                    sqlCmd.CommandTimeout = 0;
                                    sqlCmd.CommandType = System.Data.CommandType.Text;
                                    sqlCmd.ExecuteNonQuery();
                                    sqlCmd.Dispose();

                                    sqlCmd = new System.Data.SqlClient.SqlCommand("ALTER DATABASE " + quoteSQLName(dr["Name"].ToString()) + " SET MULTI_USER", sqlCon);
                                    sqlCmd.CommandTimeout = 0;
                                    sqlCmd.CommandType = System.Data.CommandType.Text;
                                    sqlCmd.ExecuteNonQuery();
                                    sqlCmd.Dispose();
                                }
                                break;
                            }
                            catch (System.Exception ERx)
                            {
                                if (ERx.Message.ToLower().Contains("a transport-level error has occurred when sending the request to the server.") && closeSQLCommandRetryCount < 6)
                                {
                                    closeSQLCommandRetryCount++;
                                    SQLConnection.Close(sqlCon);
                                    continue;
                                }

                                throw ERx;
                            }
                        }

                        // A second restart follows the changes, so any call that changes something
                        // restarts the instance twice.
                        SYSBatFileExecute.WindowsService("MSSQL$VSTPL", systemAPI.serviceAction.stop);
                        SYSBatFileExecute.WindowsService("MSSQL$VSTPL", systemAPI.serviceAction.start);
                    }
                }
                catch (System.Exception er)
                {
                    try
                    {
                        // Cleanup errors are ignored, so the error that is thrown is the original
                        // one.
                        sqlCmd.Dispose();
                        sqlCon.Close();
                        sqlCon.Dispose();
                        sqlConnection.Clear();
                    }
                    catch
                    {
                        // None
                    }

                    throw er;
                }

                sqlCmd.Dispose();
                SQLConnection.Close(sqlCon);

                sqlConnection.Clear();

            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Returns the compatibility_level of one named database as text, or empty when it does not
        /// exist. RestoreDatabase passes master to get the server's own level.
        /// </summary>
        public static string getCompatibilityLevelCurrently(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string levelCheckDatabaseName, string WorkstationID)
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                string CompatibilityLevel = "";

                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder();
                sqlConnection.UserID = userid;
                sqlConnection.Password = password;
                sqlConnection.DataSource = sqlConnectionString;
                sqlConnection.InitialCatalog = "master";

                WorkstationID = WorkstationID.Equals("") ? "VSTDBMaintain-" : WorkstationID;
                sqlConnection.WorkstationID = (WorkstationID.Equals("VSTDBMaintain-")) ? WorkstationID + System.Environment.MachineName : WorkstationID;

                sqlConnection.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                sqlCmd.CommandType = System.Data.CommandType.Text;
                sqlCmd.CommandText = "select compatibility_level from sys.databases where name='" + escapeSQLString(levelCheckDatabaseName) + "'";
                sqlCmd.Connection = sqlCon;
                object o = sqlCmd.ExecuteScalar();
                sqlCmd.Dispose();

                if (o != null)
                {
                    CompatibilityLevel = o.ToString();
                }

                SQLConnection.Close(sqlCon);

                sqlConnection.Clear();

                return CompatibilityLevel.ToString();
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Produces a CREATE TABLE script for TableName from INFORMATION_SCHEMA. It writes one line
        /// per column with type, length, identity seed and step, nullability and default, followed
        /// by a PRIMARY KEY list when the table has one. The server builds the lines into a table
        /// variable in order, and this method joins them with newlines.
        /// </summary>
        public static string getTableScript(string TableName, string ConnectionString)
        {
            string tableScript = "";

            // Every column line ends with a comma. After the last insert, the row whose id equals
            // @@identity, the newest one, loses its final character. With a primary key, that row
            // is the last key column, so '   [id],' becomes '   [id]'. Without one, it is the last
            // column line. For example, a non-nullable identity int column id gives '  [id] int
            // IDENTITY(1,1) NOT NULL ,'.
            string queryString = "declare @table varchar(100)" + System.Environment.NewLine +
            "set @table = '" + escapeSQLString(TableName) + "' " + System.Environment.NewLine +
            "declare @sql table(s varchar(1000), id int identity)" + System.Environment.NewLine +

            "insert into  @sql(s) values ('create table [' + @table + '] (')" + System.Environment.NewLine +

            "insert into @sql(s)" + System.Environment.NewLine +
            "select " + System.Environment.NewLine +
	        "    '  ['+column_name+'] ' + " + System.Environment.NewLine +
	        "    data_type + coalesce('('+cast(character_maximum_length as varchar)+')','') + ' ' +" + System.Environment.NewLine +
	        "    case when exists ( " + System.Environment.NewLine +
			"        select id from syscolumns" + System.Environment.NewLine +
			"        where object_name(id)=@table" + System.Environment.NewLine +
			"        and name=column_name" + System.Environment.NewLine +
			"        and columnproperty(id,name,'IsIdentity') = 1 " + System.Environment.NewLine +
		    "    ) then" + System.Environment.NewLine +
			"        'IDENTITY(' + " + System.Environment.NewLine +
			"        cast(ident_seed(@table) as varchar) + ',' + " + System.Environment.NewLine +
			"        cast(ident_incr(@table) as varchar) + ')'" + System.Environment.NewLine +
		    "    else ''" + System.Environment.NewLine +
	        "   end + ' ' +" + System.Environment.NewLine +
	        "    ( case when IS_NULLABLE = 'No' then 'NOT ' else '' end ) + 'NULL ' + " + System.Environment.NewLine +
	        "    coalesce('DEFAULT '+COLUMN_DEFAULT,'') + ','" + System.Environment.NewLine +

            " from information_schema.columns where table_name = @table" + System.Environment.NewLine +
            " order by ordinal_position" + System.Environment.NewLine +

            " declare @pkname varchar(100)" + System.Environment.NewLine +
            " select @pkname = constraint_name from information_schema.table_constraints" + System.Environment.NewLine +
            " where table_name = @table and constraint_type='PRIMARY KEY'" + System.Environment.NewLine +

            " if ( @pkname is not null ) begin" + System.Environment.NewLine +
                " insert into @sql(s) values('  PRIMARY KEY (')" + System.Environment.NewLine +
                " insert into @sql(s)" + System.Environment.NewLine +
                    " select '   ['+COLUMN_NAME+'],' from information_schema.key_column_usage" + System.Environment.NewLine +
                    " where constraint_name = @pkname" + System.Environment.NewLine +
                    " order by ordinal_position" + System.Environment.NewLine +
    
                " update @sql set s=left(s,len(s)-1) where id=@@identity" + System.Environment.NewLine +
                " insert into @sql(s) values ('  )')" + System.Environment.NewLine +
            "end" + System.Environment.NewLine +
            "else begin" + System.Environment.NewLine +
                "update @sql set s=left(s,len(s)-1) where id=@@identity" + System.Environment.NewLine +
            "end" + System.Environment.NewLine +

            " -- closing bracket" + System.Environment.NewLine +
            " insert into @sql(s) values( ')' )" + System.Environment.NewLine +

            " select s from @sql order by id";

            // The rows come back ordered by id, which is the order they were inserted.
            System.Data.DataTable dt_result = SQLDT.dataTable(queryString, ConnectionString, 500);

            foreach (System.Data.DataRow dr in dt_result.Rows)
            {
                tableScript += dr[0].ToString() + System.Environment.NewLine;
            }

            return tableScript;
        }

        /// <summary>
        /// Returns the name of TableName's identity column, found through COLUMNPROPERTY
        /// IsIdentity. OBJECT_ID on the bare table name resolves through the connecting user's
        /// default schema.
        /// </summary>
        public static string getIdentityColumn(string TableName, string ConnectionString)
        {
            string identityColmun = "";

            string queryString =
            @" SELECT " + System.Environment.NewLine +
            @"c.COLUMN_NAME " + System.Environment.NewLine +
            @"FROM " + System.Environment.NewLine +
            @"INFORMATION_SCHEMA.COLUMNS AS c JOIN " + System.Environment.NewLine +
            @"INFORMATION_SCHEMA.TABLES AS t " + System.Environment.NewLine +
            @"ON t.TABLE_NAME = c.TABLE_NAME " + System.Environment.NewLine +
            @"WHERE " + System.Environment.NewLine +
            @"COLUMNPROPERTY(OBJECT_ID(c.TABLE_NAME),c.COLUMN_NAME,'IsIdentity') = 1 AND t.TABLE_NAME='" + escapeSQLString(TableName) + "'";

            identityColmun = SQLCMD.executeScalar(queryString, ConnectionString, 500).ToString();

            return identityColmun;
        }

        /// <summary>
        /// Returns a procedure's text from sp_helptext, which gives one row per line, with a
        /// newline added after each row.
        /// </summary>
        public static string getSPScript(string SPName, string ConnectionString)
        {
            string spScript = "";

            string queryString = @"sp_helptext '" + escapeSQLString(SPName) + "'";

            System.Data.DataTable dt_result = SQLDT.dataTable(queryString, ConnectionString, 500);

            foreach (System.Data.DataRow dr in dt_result.Rows)
            {
                spScript += dr[0].ToString() + System.Environment.NewLine;
            }

            return spScript;
        }

        /// <summary>
        /// Renames a database and makes its file names follow. Sessions are killed, sp_renamedb
        /// changes the name, and the logical names become newDatabaseName and newDatabaseName_log.
        /// The database is then detached, its files are copied to the new names, the originals are
        /// deleted and the copies are attached. For example, Sales with D:\Data\Sales.mdf and
        /// E:\Log\Sales_log.ldf becomes Sales2 with D:\Data\Sales2.mdf and D:\Data\Sales2_log.ldf.
        /// </summary>
        public static void renameDatabase(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string oldDatabaseName, string newDatabaseName)
        {
            System.Data.SqlClient.SqlConnection sqlCon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlConnection = new SqlConnectionStringBuilder();
                sqlConnection.UserID = userid;
                sqlConnection.Password = password;
                sqlConnection.DataSource = sqlConnectionString;
                sqlConnection.InitialCatalog = oldDatabaseName;
                sqlConnection.WorkstationID = "VSTDBMaintain-" + System.Environment.MachineName;
                sqlConnection.ApplicationName = SQLConnection.getConnectionApplicationName();
                sqlConnection.ConnectTimeout = 9999;

                // Read while connected to the old database itself. Row 0 is taken as the data file
                // and row 1 as the log, and any further file is neither renamed nor moved.
                DataTable dtFileList = SQLDT.dataTable("select name, physical_name from sys.database_files", sqlConnection.ConnectionString, 500);

                string currentdbMDFLogicalFileName = dtFileList.Rows[0]["name"].ToString();
                string currentdbLDFLogicalFileName = dtFileList.Rows[1]["name"].ToString();

                string currentdbMDFFileNameWithPath = dtFileList.Rows[0]["physical_name"].ToString();
                string currentdbLDFFileNameWithPath = dtFileList.Rows[1]["physical_name"].ToString();

                // The new logical names depend only on the new name, for example Sales2 and
                // Sales2_log, whatever the old logical names were.
                string newDBMDFLogicalFileName = newDatabaseName;
                string newDBLDFLogicalFileName = newDatabaseName + "_log";

                string newDBMDFFileNameWithPath = (new System.IO.FileInfo(currentdbMDFFileNameWithPath).DirectoryName) + "\\" + newDatabaseName + ".mdf";
                // The log's new path uses the data file's folder, so a log kept elsewhere moves
                // next to the data file.
                string newDBLDFFileNameWithPath = (new System.IO.FileInfo(currentdbMDFFileNameWithPath).DirectoryName) + "\\" + newDatabaseName + "_log.ldf";

                // Sessions on the old database are ended before single user. The master connection
                // opened next is not in that database and is not affected.
                SQLDB.KillAllSPID(sqlServerName, sqlInstance, sqlPort, userid, password, oldDatabaseName, 0);

                sqlConnection.InitialCatalog = "master";
                sqlCon = SQLConnection.Open(sqlConnection.ConnectionString);
                // This call opens its own connection from the connection string. History is
                // cleared under both names, before and after the rename.
                clearBackupHistory(sqlConnection.ConnectionString, oldDatabaseName);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();//old and new file logical name same
                sqlCmd.Connection = sqlCon;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                sqlCmd.CommandTimeout = 9999;
                // The old database goes into single user before sp_renamedb, so no other session
                // is in it during the rename.
                sqlCmd.CommandText = @"ALTER DATABASE " + quoteSQLName(oldDatabaseName) + " SET SINGLE_USER";
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                sqlCmd = new System.Data.SqlClient.SqlCommand();//old and new file logical name same
                sqlCmd.Connection = sqlCon;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                sqlCmd.CommandTimeout = 9999;
                // sp_renamedb changes only the database name. The logical and physical file names
                // are handled in the steps that follow.
                sqlCmd.CommandText = @"exec sp_renamedb '" + escapeSQLString(oldDatabaseName) + "','" + escapeSQLString(newDatabaseName) + "'";
                sqlCmd.Connection = sqlCon;
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                sqlCmd = new System.Data.SqlClient.SqlCommand();//old and new file logical name same
                sqlCmd.Connection = sqlCon;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                sqlCmd.CommandTimeout = 9999;
                sqlCmd.CommandText = @"ALTER DATABASE " + quoteSQLName(newDatabaseName) + " SET MULTI_USER";
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                clearBackupHistory(sqlConnection.ConnectionString, newDatabaseName);

                    sqlCmd = new System.Data.SqlClient.SqlCommand();//new physical file name for old and new file logical name change
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandTimeout = 9999;
                    sqlCmd.CommandText = @"ALTER DATABASE " + quoteSQLName(newDatabaseName) + " SET SINGLE_USER";
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();

                    sqlCmd = new System.Data.SqlClient.SqlCommand();//new physical file name for old and new file logical name change
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandTimeout = 9999;
                    // The logical names change in place, and the physical paths stay the same
                    // until the detach and copy.
                    sqlCmd.CommandText = @"ALTER DATABASE " + quoteSQLName(newDatabaseName) + " MODIFY FILE (NAME=N'" + escapeSQLString(currentdbMDFLogicalFileName) + "', NEWNAME=N'" + escapeSQLString(newDBMDFLogicalFileName) + "')";
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();

                    sqlCmd = new System.Data.SqlClient.SqlCommand();//new physical file name for old and new file logical name change
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandTimeout = 9999;
                    sqlCmd.CommandText = @"ALTER DATABASE " + quoteSQLName(newDatabaseName) + " MODIFY FILE (NAME=N'" + escapeSQLString(currentdbLDFLogicalFileName) + "', NEWNAME=N'" + escapeSQLString(newDBLDFLogicalFileName) + "')";
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();

                    sqlCmd = new System.Data.SqlClient.SqlCommand();//detach and copy to new file
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandTimeout = 9999;
                    sqlCmd.CommandText = @"ALTER DATABASE " + quoteSQLName(newDatabaseName) + " SET MULTI_USER";
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();

                    sqlCmd = new System.Data.SqlClient.SqlCommand();//detach and copy to new file
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandTimeout = 9999;
                    // The detach releases the files, so they can be copied and deleted at the
                    // file-system level.
                    sqlCmd.CommandText = @"EXEC sp_detach_db @dbname = N'" + escapeSQLString(newDatabaseName) + "'";
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();

                    // The copies come before the deletes, so a failed copy leaves the originals in
                    // place, though the database is already detached at that point.
                    System.IO.File.Copy(currentdbMDFFileNameWithPath, newDBMDFFileNameWithPath, true);
                    System.IO.File.Copy(currentdbLDFFileNameWithPath, newDBLDFFileNameWithPath, true);

                    System.IO.File.Delete(currentdbMDFFileNameWithPath);
                    System.IO.File.Delete(currentdbLDFFileNameWithPath);

                    sqlCmd = new System.Data.SqlClient.SqlCommand();//detach and copy to new file
                    sqlCmd.Connection = sqlCon;
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandTimeout = 9999;
                    // Attaching from the new paths brings the database back under newDatabaseName.
                    sqlCmd.CommandText = @"CREATE DATABASE " + quoteSQLName(newDatabaseName) + " ON ( FILENAME = N'" + escapeSQLString(newDBMDFFileNameWithPath) + "' ),( FILENAME = N'" + escapeSQLString(newDBLDFFileNameWithPath) + "' ) FOR ATTACH";
                    sqlCmd.ExecuteNonQuery();
                    sqlCmd.Dispose();

                SQLConnection.Close(sqlCon);

                sqlConnection.Clear();
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlCon);
            }
        }

        /// <summary>
        /// Kills every session whose current database is killDatabaseName, with no spid or host
        /// filter. Its own session stays in master, so it is not in the list. Any kill that fails,
        /// for example because the session has already ended, is ignored.
        /// </summary>
        public static void KillDatabaseConnection(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string killDatabaseName)
        {
            System.Data.SqlClient.SqlConnection sqlcon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userid;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.WorkstationID = "vstkillspid";
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlcon = new System.Data.SqlClient.SqlConnection(sqlCon.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                System.Data.DataTable dt = new System.Data.DataTable();

                sqlcon.Open();
                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // sysprocesses.dbid is each session's current database, so a session connected to
                // another database is not listed, even if it uses this one through three-part
                // names.
                sqlCmd.CommandText = "select sysd.name, sysp.hostname, sysp.spid from sysprocesses as sysp inner join sys.databases as sysd on sysd.database_id=sysp.dbid where sysd.name='" + escapeSQLString(killDatabaseName) + "'";
                sqlCmd.Connection = sqlcon;
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        sqlCmd = new System.Data.SqlClient.SqlCommand();
                        // spid comes back from the server as a number, so the text is kill
                        // followed by that number.
                        sqlCmd.CommandText = "kill " + dr["spid"].ToString();
                        sqlCmd.CommandType = System.Data.CommandType.Text;
                        sqlCmd.Connection = sqlcon;
                        sqlCmd.ExecuteNonQuery();
                        sqlCmd.Dispose();
                    }
                    catch
                    {
                        // none
                    }
                }

                SQLConnection.Close(sqlcon);
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }

        /// <summary>
        /// Kills user sessions on killDatabaseName whose spid is above 50, whose host is not
        /// vstkillspid and whose spid is not skipKillSPId. The vstkillspid tag on its own
        /// connection keeps this class's kill sessions out of the list. A skipKillSPId of 0
        /// excludes nothing.
        /// </summary>
        public static void KillAllSPID(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string killDatabaseName, int skipKillSPId)
        {
            System.Data.SqlClient.SqlConnection sqlcon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userid;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.WorkstationID = "vstkillspid";
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlcon = new System.Data.SqlClient.SqlConnection(sqlCon.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                System.Data.DataTable dt = new System.Data.DataTable();

                sqlcon.Open();
                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // For example, database X with skip 57 kills sessions 52 and 60 in X, but not 57
                // and not system sessions numbered 50 or below.
                sqlCmd.CommandText = "select sysd.name, sysp.hostname, sysp.spid from sysprocesses as sysp inner join sys.databases as sysd on sysd.database_id=sysp.dbid where sysp.hostname<>'vstkillspid' and sysp.spid>50 and sysd.name='" + escapeSQLString(killDatabaseName) + "' and sysp.spid<>"+ skipKillSPId;
                sqlCmd.Connection = sqlcon;
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        sqlCmd = new System.Data.SqlClient.SqlCommand();
                        sqlCmd.CommandText = "kill " + dr["spid"].ToString();
                        sqlCmd.CommandType = System.Data.CommandType.Text;
                        sqlCmd.Connection = sqlcon;
                        sqlCmd.ExecuteNonQuery();
                        sqlCmd.Dispose();
                    }
                    catch
                    {
                        // none
                    }
                }

                SQLConnection.Close(sqlcon);
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }

        /// <summary>
        /// Kills user sessions on every database of the server, sparing only the hosts vstkillspid,
        /// blank hosts and the hosts in excludeWorkstationID. That argument is pasted into NOT IN
        /// (...) as it is written, so it must be a quoted, comma-separated list. An empty string
        /// becomes ''.
        /// </summary>
        public static void KillAllSPID(string sqlServerName, string sqlInstance, string sqlPort, string userid, string password, string excludeWorkstationID)
        {
            System.Data.SqlClient.SqlConnection sqlcon = null;

            try
            {
                string sqlConnectionString = SQLDB.SetSQLServerDataSource(sqlServerName, sqlInstance, sqlPort);

                System.Data.SqlClient.SqlConnectionStringBuilder sqlCon = new SqlConnectionStringBuilder();
                sqlCon.UserID = userid;
                sqlCon.Password = password;
                sqlCon.DataSource = sqlConnectionString;
                sqlCon.InitialCatalog = "master";
                sqlCon.WorkstationID = "vstkillspid";
                sqlCon.ApplicationName = SQLConnection.getConnectionApplicationName();

                sqlcon = new System.Data.SqlClient.SqlConnection(sqlCon.ConnectionString);

                System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
                System.Data.DataTable dt = new System.Data.DataTable();

                sqlcon.Open();
                sqlCmd.CommandTimeout = 0;
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // For example, 'VSTDBMaintain-PC01', with the quotes, gives hostname not
                // in('vstkillspid','','VSTDBMaintain-PC01'). Sessions tagged that way on PC01 then
                // survive.
                sqlCmd.CommandText = "select sysd.name, sysp.hostname, sysp.spid from sysprocesses as sysp inner join sys.databases as sysd on sysd.database_id=sysp.dbid where sysp.spid>50 and sysp.hostname not in('vstkillspid','',"+(excludeWorkstationID.Length>0?excludeWorkstationID:"''")+")";
                sqlCmd.Connection = sqlcon;
                dt.Load(sqlCmd.ExecuteReader());
                sqlCmd.Dispose();

                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        sqlCmd = new System.Data.SqlClient.SqlCommand();
                        sqlCmd.CommandText = "kill " + dr["spid"].ToString();
                        sqlCmd.CommandType = System.Data.CommandType.Text;
                        sqlCmd.Connection = sqlcon;
                        sqlCmd.ExecuteNonQuery();
                        sqlCmd.Dispose();
                    }
                    catch
                    {
                        // none
                    }
                }

                SQLConnection.Close(sqlcon);
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                SQLConnection.Close(sqlcon);
            }
        }
    }
}
