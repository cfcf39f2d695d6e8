/*
 * Opens and closes the one SQL Server connection this process keeps for the activation code. logIn
 * builds the connection string from values loaded by GlobalVariables.ReadINI and tags the
 * workstation as server or client. On a client it first checks that the configured server is not
 * this same machine, by name and by primary IP. logIn must run before logOut, since logOut uses
 * the stored connection.
 */
using GarreDor.Common;
using Calleria.Tools.Common;
using System;
using System.Data.SqlClient;
using System.Net.Sockets;


namespace Calleria.Activation
{
    #region clientSystem

    public static class clientSystem
    {
        /// <summary>
        /// Set by logIn and cleared by logOut. A second logIn without logOut replaces it and leaves
        /// the earlier connection open.
        /// </summary>
        static SqlConnection sqlClientCon = null;

        public static void logIn()
        {
            // Settings are reloaded from the INI file on every logIn, so changes made there take
            // effect at the next login.
            GlobalVariables.ReadINI();
            SqlConnectionStringBuilder sqlBuild = new SqlConnectionStringBuilder();

            sqlBuild.DataSource = GlobalVariables.SQLServerDataSource;
            sqlBuild.UserID = GlobalVariables.SqlUserId;
            sqlBuild.Password = GlobalVariables.SqlPassword;
            sqlBuild.PersistSecurityInfo = true;
       
            sqlBuild.InitialCatalog = GlobalVariables.SqlDatabaseName;

            // The workstation ID gets a "VSTS-" prefix on the server and "VSTC-" on clients,
            // followed by the machine name.
            if (GlobalVariables.IsServer)
            {
                sqlBuild.WorkstationID = "VSTS-" + System.Environment.MachineName;
            }
            else
            {
                // This throws before any connection is made when a client's configured server is
                // this same machine.
                validateServerNameIPvsClientNameIP(GlobalVariables.ServerName);
                sqlBuild.WorkstationID = "VSTC-" + System.Environment.MachineName;
            }

            sqlBuild.ApplicationName = SQLConnection.getConnectionApplicationName();
            sqlClientCon = new SqlConnection(sqlBuild.ConnectionString);
            sqlClientCon.Open();

            // Clearing the builder does not affect the open connection, which was already created
            // from the finished string.
            sqlBuild.Clear();
        }

        /// <summary>
        /// Throws when serverNameIP matches this machine's name (case-insensitive) or its primary
        /// IP, either alone or with a trailing backslash. For machine PC1, both "pc1" and "PC1\"
        /// are rejected.
        /// </summary>
        public static void validateServerNameIPvsClientNameIP(string serverNameIP)
        {
            bool isServerNameIPsame = false;
            //Chk server name vs client name if same returns true;
            if (serverNameIP.ToLower().Equals(System.Environment.MachineName.ToLower()))
            {
                isServerNameIPsame = true;
            }
            else if (serverNameIP.ToLower().Equals(System.Environment.MachineName.ToLower()+"\\"))
            {
                isServerNameIPsame = true;
            }

            if (isServerNameIPsame)
            {
                throw new Exception("Server Name and Client Name is same. Please change client system name then try again.");
            }

            //Chk server IP vs client IP if same returns true;
            common cm = new common();
            // The IP check runs only after the name check has passed, since a name match has
            // already thrown.
            string cPRIMARYIP = cm.getCurrentSystemPraimaryIP().ToString();

            if (serverNameIP.Equals(cPRIMARYIP.ToString()))
            {
                isServerNameIPsame = true;
            }
            else if (serverNameIP.ToLower().Equals(cPRIMARYIP.ToString() + "\\"))
            {
                isServerNameIPsame = true;
            }

            if (isServerNameIPsame)
            {
                throw new Exception("Server IP and Client IP is same. Please change client system IP then try again.");
            }
        }

        /// <summary>
        /// Closes and releases the connection and resets the field to null, so calling logOut twice
        /// or before logIn throws NullReferenceException.
        /// </summary>
        public static void logOut()
        {
            sqlClientCon.Close();
            sqlClientCon.Dispose();
            sqlClientCon = null;
        }
    }

    #endregion
}
