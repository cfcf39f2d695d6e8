/*
 * Builds SQL Server connection strings and opens and closes connections for the data helpers.
 * Settings come from the INI-backed GlobalVariables, or, for the web order server, from the first
 * row of WebOrder_Server_Setting read over the main connection. Each connection string built here
 * is tagged with an application name taken from the entry assembly. Open hands the caller a new
 * open connection that the caller owns and should release through Close, usually from a finally
 * block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using GarreDor.Common;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Name/value pair that the stored procedure helpers turn into a SqlParameter; both parts are
    /// strings, so every value reaches SQL Server as text.
    /// </summary>
    public class SQLAddParameter
    {
        /// <summary>
        /// Is used to pass the parameter name in string to variable.
        /// </summary>
        private string parmName;

        /// <summary>
        /// Is used to pass the parameter name in string to varable.
        /// </summary>
        public string parameterName
        {
            get { return parmName; }
            set { parmName = value; }
        }

        /// <summary>
        /// Is used to pass the parameter value in string to variable.
        /// </summary>
        private string parmValue;

        /// <summary>
        /// Is used to pass the parameter value in string to variable.
        /// </summary>
        public string parameterValue
        {
            get { return parmValue; }
            set { parmValue = value; }
        }

        public SQLAddParameter(string name, string value)
        {
            parameterName = name;
            parameterValue = value;
        }

    }
    /// <summary>
    /// Copy of the SQL connection settings, taken once when the object is constructed.
    /// </summary>
    public class getSQLConnectionSetting
    {
        public getSQLConnectionSetting()
        {
            // ReadINI runs before the copy so the properties reflect the globals as they stand
            // after it. Later changes to GlobalVariables do not reach an existing instance.
            GlobalVariables.ReadINI();
            ServerName = GlobalVariables.ServerName;
            InstanceName = GlobalVariables.SqlInstanceName;
            UserID = GlobalVariables.SqlUserId;
            Password = GlobalVariables.SqlPassword;
            DatabaseName = GlobalVariables.SqlDatabaseName;
            Port = GlobalVariables.SqlPort;
        }
        private string _ServerName;
        /// <summary>
        /// SQL Server Name
        /// </summary>
        public string ServerName
        {
            get { return _ServerName; }
            set { this._ServerName = value; }
        }
        private string _InstanceName;
        /// <summary>
        /// SQL Instance Name
        /// </summary>
        public string InstanceName
        {
            get { return _InstanceName; }
            set { this._InstanceName = value; }
        }
        private string _Port;
        /// <summary>
        /// Sql server service port
        /// </summary>
        public string Port
        {
            get { return _Port; }
            set { this._Port = value; }
        }
        private string _UserID;
        /// <summary>
        /// Connection sql login user id
        /// </summary>
        public string UserID
        {
            get { return _UserID; }
            set { this._UserID = value; }
        }
        private string _Password;
        /// <summary>
        /// Connection sql login password
        /// </summary>
        public string Password
        {
            get { return _Password; }
            set { this._Password = value; }
        }
        private string _DatabaseName;
        /// <summary>
        /// Sql server database name
        /// </summary>
        public string DatabaseName
        {
            get { return _DatabaseName; }
            set { this._DatabaseName = value; }
        }
    }
    /// <summary>
    /// open and close the sql connection
    /// </summary>
    public static class SQLConnection
    {
        /// <summary>
        /// Used for the ApplicationName of every connection string built in this class, so
        /// server-side session listings show the running program.
        /// </summary>
        public static string getConnectionApplicationName()
        {
            string ApplicationName = "GARBEVAN_EIGCAN";
            try
            {
                // GetEntryAssembly returns null when there is no managed entry point, and the
                // resulting exception is logged here. The method then returns the preset fallback
                // name instead of failing the connection build.
                ApplicationName = Assembly.GetEntryAssembly().GetName().Name;//execution assembly name
            }
            catch (Exception ex)
            {
                new Log().WriteErrorLog(Log.LogFileName.GetApplicationName, ex.Message);
            }
            return ApplicationName;
        }

        /// <summary>
        /// Returns the Server connection detail.
        /// </summary>
        /// <param name="connectionTimeOut">Connection TimeOut For Sql, Default Value 500</param> 
        /// <param name="workstationid">System.Environment.MachineName, Default Value ""</param> 
        /// <returns></returns>
        public static string getServerConnection(int connectionTimeOut = 500, string workstationid = "")
        {
            // Settings are reloaded on every call, so each call builds its string from the current
            // INI values. For example, workstationid "" or "  " becomes Environment.MachineName,
            // and connectionTimeOut 500 means ConnectTimeout=500 seconds.
            GlobalVariables.ReadINI();
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder()
            {
                DataSource = GlobalVariables.SQLServerDataSource,
                UserID = GlobalVariables.SqlUserId,
                Password = GlobalVariables.SqlPassword,
                InitialCatalog = GlobalVariables.SqlDatabaseName,
                PersistSecurityInfo = true,
                ConnectTimeout = connectionTimeOut,
                WorkstationID = (workstationid.Trim().Equals("")) ? Environment.MachineName : workstationid,
                ApplicationName = SQLConnection.getConnectionApplicationName()
            };
            return scsb.ConnectionString;
        }

        /// <summary>
        /// Returns the Server connection detail.
        /// </summary>
        /// <param name="scsb">connection string builder to fill</param> 
        /// <param name="connectionTimeOut">Connection TimeOut For Sql, Default Value 500</param> 
        /// <param name="workstationid">System.Environment.MachineName, Default Value ""</param> 
        public static void getServerConnection(ref SqlConnectionStringBuilder scsb, int connectionTimeOut = 500, string workstationid = "")
        {
            // The caller's builder is replaced, not filled, so anything set on the passed instance
            // before the call is discarded.
            scsb = new SqlConnectionStringBuilder();
            GlobalVariables.ReadINI();
            scsb.DataSource = GlobalVariables.SQLServerDataSource;
            scsb.UserID = GlobalVariables.SqlUserId;
            scsb.Password = GlobalVariables.SqlPassword;
            scsb.InitialCatalog = GlobalVariables.SqlDatabaseName;
            scsb.PersistSecurityInfo = true;
            scsb.ConnectTimeout = connectionTimeOut;
            scsb.WorkstationID = (workstationid.Trim().Equals("")) ? Environment.MachineName : workstationid;
            scsb.ApplicationName = getConnectionApplicationName();

        }


        /// <summary>
        /// Returns the Web Order Server connection detail.
        /// </summary>
        /// <returns></returns>
        public static string getWOServerConnection(int connectionTimeOut = 500, string workstationid = "")
        {
            // The web order settings live in the main database, so that connection is built first
            // with the same timeout and workstation.
            string sqlConnection = getServerConnection(connectionTimeOut, workstationid);

            DataTable dt = SQLDT.dataTable("select woss_id, woss_local, woss_name, woss_server, woss_instance, woss_port"
                                          + ", woss_user, woss_password, woss_databasename, woss_datasync_ob_interval, woss_datasync_ib_interval, woss_active "
                                          + "from WebOrder_Server_Setting", sqlConnection);
            // Only the first row is used; an empty table ends in the exception below rather than a
            // default connection.
            if (dt.Rows.Count > 0)
            {
                SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder();
                // A bit column reads back as "True" or "False", which Convert.ToBoolean accepts.
                // Other text, or an empty DBNull value, throws here.
                bool localsetting = Convert.ToBoolean(dt.Rows[0]["woss_local"].ToString());
                string server = dt.Rows[0]["woss_server"].ToString();
                string instance = dt.Rows[0]["woss_instance"].ToString();
                string port = dt.Rows[0]["woss_port"].ToString();
                scsb = new SqlConnectionStringBuilder();
                scsb.DataSource = server;
                if (port.Trim().Equals(""))
                {
                    port = "0";
                }
                // A local server setting drops the port, even when one is stored, so the data
                // source carries no ",port" suffix.
                if (localsetting)
                {
                    port = "0";
                }
                // Example: server "srv", instance "sql1", port "1433" gives "srv\sql1,1433"; port
                // 0 gives "srv\sql1". An empty instance gives "srv,1433", or "srv" when the port
                // is 0.
                if (instance.Trim().Length > 0 && !port.Trim().Equals("0"))
                {
                    scsb.DataSource = server + "\\" + instance + "," + port;
                }
                else
                {
                    scsb.DataSource = server + (instance.Trim().Length > 0 ? "\\" + instance : "") + (port.Trim().Equals("0") ? "" : "," + port);
                }
                // From here on the builder is filled from the settings row, using the same timeout
                // and workstation rules as getServerConnection.
                scsb.ApplicationName = getConnectionApplicationName();
                string databasename = dt.Rows[0]["woss_databasename"].ToString();
                scsb.InitialCatalog = databasename;
                scsb.UserID = dt.Rows[0]["woss_user"].ToString();
                scsb.Password = dt.Rows[0]["woss_password"].ToString();
                scsb.PersistSecurityInfo = true;
                scsb.ConnectTimeout = connectionTimeOut;
                scsb.WorkstationID = (workstationid.Trim().Equals("")) ? Environment.MachineName : workstationid;
                // The existence check connects to master because logging in with a missing
                // database as the initial catalog would fail at login. The missing database would
                // then be reported as a connection error instead of the message below.
                scsb.InitialCatalog = "master";
                DataView dv = SQLDV.DataView("select name from sys.databases where name='" + dt.Rows[0]["woss_databasename"].ToString().Replace("'", "''") + "'", scsb.ConnectionString);
                if (dv.Count < 1)
                {
                    throw new Exception("Web Order Database Not Found.");
                }
                // The real database is restored only after the check passes, so the returned
                // string points at it and not at master.
                scsb.InitialCatalog = databasename;
                return scsb.ConnectionString;
            }
            else
            {
                // No settings row at all is reported separately from a missing database, so
                // callers can tell the two cases apart.
                throw new Exception("Web Order Server Setting Not Found.");
            }
        }

        /// <summary>
        /// To Establish the sql connection
        /// </summary>
        /// <param name="sqlCon"></param>
        /// <returns></returns>
        public static SqlConnection Open(string sqlCon)
        {
            // Open failures propagate to the caller unchanged. On success the returned connection
            // is already open and must be passed to Close by the caller.
            SqlConnection sqlConns = new SqlConnection(sqlCon);
            sqlConns.Open();
            return sqlConns;
        }

        /// <summary>
        /// To Establish the sql connection
        /// </summary>
        /// <returns></returns>
        public static SqlConnection Open(string server, string database, string user, string password, int connectionTimeOut = 500, string workstationId = "")
        {
            // Unlike getServerConnection, this builder does not set PersistSecurityInfo and passes
            // workstationId through as given. An empty value is left empty rather than replaced
            // with the machine name.
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder()
            {
                DataSource = server,
                InitialCatalog = database,
                UserID = user,
                Password = password,
                ConnectTimeout = connectionTimeOut,
                WorkstationID = workstationId,
                ApplicationName = getConnectionApplicationName()
            };

            SqlConnection sqlConns = new SqlConnection(scsb.ConnectionString);
            sqlConns.Open();
            // The connection keeps its own copy of the connection string, so clearing the local
            // builder leaves the returned connection unaffected.
            scsb.Clear();
            return sqlConns;
        }

        /// <summary>
        /// To build the sql connection string
        /// </summary>
        /// <returns></returns>
        public static SqlConnectionStringBuilder GenerateSQLConnection(string server, string database, string user, string password, int connectionTimeOut = 500, string workstationId = "")
        {
            // Builds the same settings as the Open overload above but returns the builder
            // unopened, so callers can still adjust it before use.
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder()
            {
                DataSource = server,
                InitialCatalog = database,
                UserID = user,
                Password = password,
                ConnectTimeout = connectionTimeOut,
                WorkstationID = workstationId,
                ApplicationName = getConnectionApplicationName()
            };

            SqlConnection sqlConns = new SqlConnection(scsb.ConnectionString);

            return scsb;
        }

        /// <summary>
        /// To build the sql connection string
        /// </summary>
        /// <returns></returns>
        public static SqlConnectionStringBuilder GenerateSQLConnection(string serverName, string instanceName, string port, string database, string user, string password,
            int connectionTimeOut = 500, string workstationId = "")
        {
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder()
            {
                DataSource = SQLDB.SetSQLServerDataSource(serverName, instanceName, port),
                InitialCatalog = database,
                UserID = user,
                Password = password,
                ConnectTimeout = connectionTimeOut,
                WorkstationID = workstationId,
                ApplicationName = getConnectionApplicationName()
            };

            SqlConnection sqlConns = new SqlConnection(scsb.ConnectionString);

            return scsb;
        }

        /// <summary>
        /// To Close the sql connection
        /// </summary>
        /// <param name="sqlcon"></param>
        public static void Close(SqlConnection sqlcon)
        {
            // A null connection is ignored, so finally blocks can call this even when Open threw.
            // Only a connection in the Open state is closed and disposed, and calling it a second
            // time does nothing because the state is then Closed.
            if (sqlcon != null)
            {
                if (sqlcon.State == ConnectionState.Open)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                }
            }
        }
    }
}
