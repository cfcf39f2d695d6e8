using System;
using System.Data.SqlClient;
using GarreDor.Common;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// The server connection settings of the install folder's Config.ini (through GlobalVariables.ReadINI), taken
    /// once by setConfigIniSetting for a tool that names its own SQL workstation id (the id its KillAllSPID calls
    /// leave alive).
    /// </summary>
    public static class ConfigIniSetting
    {
        public static string InstallPath = "";
        public static string ServerName = "";
        public static string SqlInstanceName = "";
        public static string SqlPort = "";
        public static string SqlUserId = "";
        public static string SqlPassword = "";
        public static string SqlDatabaseName = "";
        public static string SqlWorkstationId = "";
        public static string SqlConnectionString = "";

        /// <summary>A new builder on the settings each time (the caller changes its database and timeout).</summary>
        public static SqlConnectionStringBuilder SQLConnectionStringBuilder
        {
            get { return new SqlConnectionStringBuilder(SqlConnectionString); }
        }

        /// <summary>
        /// Reads Config.ini; workstationId ("" = this machine's name) goes into the connection string.
        /// </summary>
        public static void setConfigIniSetting(string workstationId)
        {
            GlobalVariables.ReadINI();
            InstallPath = GlobalVariables.installpath;
            ServerName = GlobalVariables.ServerName;
            SqlInstanceName = GlobalVariables.SqlInstanceName;
            SqlPort = GlobalVariables.SqlPort;
            SqlUserId = GlobalVariables.SqlUserId;
            SqlPassword = GlobalVariables.SqlPassword;
            SqlDatabaseName = GlobalVariables.SqlDatabaseName;
            SqlWorkstationId = workstationId.Trim().Equals("") ? Environment.MachineName : workstationId;
            SqlConnectionString = SQLConnection.GenerateSQLConnection(ServerName, SqlInstanceName, SqlPort, SqlDatabaseName, SqlUserId, SqlPassword, 500, SqlWorkstationId).ConnectionString;
        }
    }
}
