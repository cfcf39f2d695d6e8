/*
 * Builds SQL Server connection strings and opens and closes connections for the rest of the
 * program. The main database settings come from CalleriaSoft.Common.GlobalVariables after ReadINI
 * is called. The web order database settings come from the first row of WebOrder_Server_Setting,
 * read through that main connection. The strings built from those two sources use the machine name
 * as workstation when none is given. Connections returned by Open belong to the caller and are
 * released through Close, which ignores null and repeated calls.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Holds the main database settings, copied from GlobalVariables when constructed. Later
    /// changes to GlobalVariables do not reach an existing instance, and setting a property here
    /// does not change GlobalVariables.
    /// </summary>
    public class getSQLConnectionSetting
    {
        private string _ServerName;
        private string _InstanceName;
        private string _Port;
        private string _UserID;
        private string _Password;
        private string _DatabaseName;

        public getSQLConnectionSetting()
        {
            // ReadINI runs first so the copied values reflect what it loads.
            CalleriaSoft.Common.GlobalVariables.ReadINI();
            this.ServerName = CalleriaSoft.Common.GlobalVariables.ServerName;
            this.InstanceName = CalleriaSoft.Common.GlobalVariables.SqlInstanceName;
            this.UserID = CalleriaSoft.Common.GlobalVariables.SqlUserId;
            this.Password = CalleriaSoft.Common.GlobalVariables.SqlPassword;
            this.DatabaseName = CalleriaSoft.Common.GlobalVariables.SqlDatabaseName;
            this.Port = CalleriaSoft.Common.GlobalVariables.SqlPort;
        }

        public string ServerName
        {
            get { return _ServerName; }
            set { _ServerName = value; }
        }
       
        public string InstanceName
        {
            get { return _InstanceName; }
            set { _InstanceName = value; }
        }
       
        public string Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        public string UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        public string DatabaseName
        {
            get { return _DatabaseName; }
            set { _DatabaseName = value; }
        }

    }

    public static class SQLConnection
    {
        public static string getConnectionApplicationName()
        {
            // Fallback name kept when the entry assembly cannot be read; e.g. GetEntryAssembly
            // returning null makes GetName throw, and the catch leaves this value.
            string ApplicationName = "SETUP_CLIENT";
            try
            {
               ApplicationName = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
            }
            catch (Exception ex)
            {
                // The failure is only logged, so callers still get a usable name.
                new Log().WriteErrorLog(Log.LogFileName.SQLMonitor, ex.Message);
            }
            return ApplicationName;
        }

        /// <summary>
        /// Builds the main database connection string from the INI-backed globals.
        /// connectionTimeOut is in seconds, so the default waits up to 500 seconds to connect.
        /// </summary>
        public static string getServerConnection(int connectionTimeOut=500, string workstationid= "")
        {
            CalleriaSoft.Common.GlobalVariables.ReadINI();
            System.Data.SqlClient.SqlConnectionStringBuilder scsb =
                new System.Data.SqlClient.SqlConnectionStringBuilder();
            scsb.DataSource = CalleriaSoft.Common.GlobalVariables.SQLServerDataSource;
            scsb.UserID = CalleriaSoft.Common.GlobalVariables.SqlUserId;
            scsb.Password = CalleriaSoft.Common.GlobalVariables.SqlPassword;
            scsb.InitialCatalog = CalleriaSoft.Common.GlobalVariables.SqlDatabaseName;
            // PersistSecurityInfo keeps the password in ConnectionString after a connection opens
            // with it.
            scsb.PersistSecurityInfo = true;
            scsb.ConnectTimeout = connectionTimeOut;
            // An empty or all-space workstationid falls back to Environment.MachineName; e.g. ""
            // or "  " gives the local computer name.
            scsb.WorkstationID = (workstationid.Trim().Equals("")) ? Environment.MachineName : workstationid;
            scsb.ApplicationName = getConnectionApplicationName();
            return scsb.ConnectionString;
        }

        /// <summary>
        /// Uses the same settings as the string overload, but assigns a new builder to the caller's
        /// variable, so any builder passed in is replaced rather than modified.
        /// </summary>
        public static void getServerConnection(ref System.Data.SqlClient.SqlConnectionStringBuilder scsb, int connectionTimeOut = 500, string workstationid = "")
        {
            scsb = new System.Data.SqlClient.SqlConnectionStringBuilder();
            CalleriaSoft.Common.GlobalVariables.ReadINI();
            scsb.DataSource = CalleriaSoft.Common.GlobalVariables.SQLServerDataSource;
            scsb.UserID = CalleriaSoft.Common.GlobalVariables.SqlUserId;
            scsb.Password = CalleriaSoft.Common.GlobalVariables.SqlPassword;
            scsb.InitialCatalog = CalleriaSoft.Common.GlobalVariables.SqlDatabaseName;
            scsb.PersistSecurityInfo = true;
            scsb.ConnectTimeout = connectionTimeOut;
            scsb.WorkstationID = (workstationid.Trim().Equals("")) ? Environment.MachineName : workstationid;
            scsb.ApplicationName = getConnectionApplicationName();
        }
        /// <summary>
        /// Connects to the main database, reads the web order server settings and returns a
        /// connection string for the web order database, using only the first settings row. Before
        /// returning, it checks through master that the named database exists. It throws if the
        /// settings table has no rows or the database is missing.
        /// </summary>
        public static string getWOServerConnection(int connectionTimeOut=500, string workstationid= "")
        {
            string sqlcon = getServerConnection(connectionTimeOut, workstationid);
             DataTable dt = SQLDT.dataTable("select "
                           + "woss_id, woss_local, woss_name, woss_server, woss_instance, woss_port, woss_user, "
                           + "woss_password, woss_databasename, woss_datasync_ob_interval, woss_datasync_ib_interval, woss_active "
                           + "from WebOrder_Server_Setting", sqlcon);
            if(dt.Rows.Count > 0)
            {
                System.Data.SqlClient.SqlConnectionStringBuilder scsb =
                       new System.Data.SqlClient.SqlConnectionStringBuilder();
                // woss_local is parsed from its text form, so the column must read as "True" or
                // "False".
                bool IS_WO_LOCAL = Convert.ToBoolean(dt.Rows[0]["woss_local"].ToString());
                string WO_server = dt.Rows[0]["woss_server"].ToString();
                string WO_instance = dt.Rows[0]["woss_instance"].ToString();
                string WO_port = dt.Rows[0]["woss_port"].ToString();

                scsb = new System.Data.SqlClient.SqlConnectionStringBuilder();
                scsb.DataSource = WO_server;
                // A blank port is set to "0", which the data source logic below treats as no port.
                if(WO_port.Trim().Equals(""))
                {
                    WO_port = "0";
                }
                if (IS_WO_LOCAL) //localserver, port maynot be there.
                {
                    WO_port = "0";
                }
                if(WO_instance.Trim().Length > 0 && !WO_port.Trim().Equals("0"))
                {
                    // Example: server "S", instance "I", port "1433" gives "S\I,1433". With no
                    // instance the else branch gives "S,1433", or "S" when the port is 0.
                    scsb.DataSource = WO_server + "\\" + WO_instance + "," + WO_port;
                }
                else
                    scsb.DataSource = WO_server + (WO_instance.Trim().Length > 0 ? "\\" + WO_instance : "") + (WO_port.Trim().Equals("0") ? "" : "," + WO_port);
                
                scsb.ApplicationName = getConnectionApplicationName();
                string WO_databaseName = dt.Rows[0]["woss_databasename"].ToString();
                scsb.InitialCatalog = WO_databaseName;
                scsb.UserID = dt.Rows[0]["woss_user"].ToString();
                scsb.Password = dt.Rows[0]["woss_password"].ToString();
                scsb.PersistSecurityInfo = true;
                scsb.ConnectTimeout = connectionTimeOut;
                scsb.WorkstationID = (workstationid.Trim().Equals("")) ? Environment.MachineName : workstationid;
                // The existence check runs against master, so it can connect even when the target
                // database is missing.
                scsb.InitialCatalog = "master";
                // The name is embedded as a literal with each single quote doubled, e.g. a'b
                // becomes a''b.
                DataView dv = SQLDV.DataView("select name from sys.databases where name='" + dt.Rows[0]["woss_databasename"].ToString().Replace("'", "''") + "'",
                    scsb.ConnectionString, 500);
                if(dv.Count < 1)
                {
                    throw new Exception("Web Order Database Not Found.");
                }
                // InitialCatalog is switched back to the web order database for the returned
                // string.
                scsb.InitialCatalog = WO_databaseName;
                return scsb.ConnectionString;
            }
            else
            {
                throw new Exception("Web Order Server Setting Not Found.");
            }
        }
        /// <summary>
        /// Opens and returns the connection; the caller owns it and should release it through
        /// Close.
        /// </summary>
        public static SqlConnection Open(string sqlCon)
        {
            SqlConnection sqlcon=new SqlConnection(sqlCon); //  'Connection
             sqlcon.Open(); // 'Open the connection
             return sqlcon;
        }
        /// <summary>
        /// Opens a connection from explicit values. workstationId is used as given, with no machine
        /// name fallback, and PersistSecurityInfo stays at its default.
        /// </summary>
        public static SqlConnection Open(String server, string database,
                string user, string password,
                int connectionTimeOut = 500,
                string workstationId = "")
        {
            SqlConnectionStringBuilder scs = new SqlConnectionStringBuilder();
            scs.DataSource = server;
            scs.InitialCatalog = database;
            scs.UserID = user;
            scs.Password = password;
            scs.ConnectTimeout = connectionTimeOut;
            scs.WorkstationID = workstationId;
            scs.ApplicationName = getConnectionApplicationName();
            SqlConnection sqlcon = new SqlConnection(scs.ConnectionString);
            sqlcon.Open();
            // Clearing the builder does not affect the open connection, which was created from the
            // string taken before.
            scs.Clear();
            return sqlcon;
        }

        /// <summary>
        /// Returns the builder without opening anything, so callers can adjust it or read
        /// ConnectionString.
        /// </summary>
        public static SqlConnectionStringBuilder GenerateSQLConnection(String server, string database,
                string user, string password,
                int connectionTimeOut = 500,
                string workstationId = "")
        {
            SqlConnectionStringBuilder scs = new SqlConnectionStringBuilder();
            scs.DataSource = server;
            scs.InitialCatalog = database;
            scs.UserID = user;
            scs.Password = password;
            scs.ConnectTimeout = connectionTimeOut;
            scs.WorkstationID = workstationId;
            scs.ApplicationName = getConnectionApplicationName();
            SqlConnection sqlcon = new SqlConnection(scs.ConnectionString);
            return scs;
        }
        public static SqlConnectionStringBuilder GenerateSQLConnection(string serverName, string instanceName, string port, string database,
                string user, string password,
                int connectionTimeOut = 500,
                string workstationId = "")
        {
            SqlConnectionStringBuilder scs = new SqlConnectionStringBuilder();
            // DataSource is composed from the server, instance and port parts by
            // SQLDB.SetSQLServerDataSource.
            scs.DataSource = SQLDB.SetSQLServerDataSource(serverName, instanceName, port);
            scs.InitialCatalog = database;
            scs.UserID = user;
            scs.Password = password;
            scs.ConnectTimeout = connectionTimeOut;
            scs.WorkstationID = workstationId;
            scs.ApplicationName = getConnectionApplicationName();
            SqlConnection sqlcon = new SqlConnection(scs.ConnectionString);
            return scs;
        }
        /// <summary>
        /// Closes and disposes only a connection in the Open state. Null is ignored, and a second
        /// call on the same connection does nothing because its state is then Closed, which lets
        /// callers close in both try and finally.
        /// </summary>
        public static void Close(SqlConnection sqlcon)
        {
            if (sqlcon != null)
            {
                if (sqlcon.State == System.Data.ConnectionState.Open)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                }
            }
        }
    }
}
