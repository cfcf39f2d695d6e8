/*
 * Holds process-wide static state for the server-side code, and copies the SQL connection settings
 * read from the ini file into ProjectGlobalVariable.
 */
using Calleria.Tools.Common;
using GarreDor.Common;

namespace ObsaRen
{
    public static class ServerIISGlobal
    {
        /// <summary>
        /// These statics are shared by every caller in the process. BackupProcessStarted and
        /// BackupProcessMessage describe a backup run.
        /// </summary>
        public static bool BackupProcessStarted = false;
        public static string BackupProcessMessage = "";
        public static objDownloadBackupFileResponce objDBFR = null;
        public static objRegistrationMasterData objRMD = new objRegistrationMasterData();
        public static objOnlineOrderDashboard objOODB = new objOnlineOrderDashboard();
        public static objOnlineOrderSetting objOOS = new objOnlineOrderSetting();
        public static objServerInformation objSI = new objServerInformation();
        public static int ServerIISBGPStopped = 0;

        /// <summary>
        /// Rereads the ini through GlobalVariables.ReadINI before copying, so the values reflect
        /// the file at call time. The connection timeout and workstation id are fixed here rather
        /// than taken from the ini.
        /// </summary>
        public static void setProjectGlobalVariable()
        {
            GlobalVariables.ReadINI();
            ProjectGlobalVariable.SQLServerName = GlobalVariables.ServerName;
            ProjectGlobalVariable.SQLInstanceName = GlobalVariables.SqlInstanceName;
            ProjectGlobalVariable.SQLPort = GlobalVariables.SqlPort;
            ProjectGlobalVariable.SQLDatabaseName = GlobalVariables.SqlDatabaseName;
            ProjectGlobalVariable.SQLUserId = GlobalVariables.SqlUserId;
            ProjectGlobalVariable.SQLPassword = GlobalVariables.SqlPassword;
            ProjectGlobalVariable.SQLConnectionTimeout = "50000";
            ProjectGlobalVariable.SQLWorkstationID = "ServerIIS";
            ProjectGlobalVariable.ApplicationPath = GlobalVariables.installpath;
            ProjectGlobalVariable.isServer = GlobalVariables.IsServer;
        }
    }
}
