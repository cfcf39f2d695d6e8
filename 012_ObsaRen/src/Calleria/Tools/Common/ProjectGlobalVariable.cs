/*
 * Process-wide mutable settings for a SQL Server connection, the application path and a server
 * flag, all starting empty or false. Port and timeout are stored as strings like the other values.
 */
namespace Calleria.Tools.Common
{
    public static class ProjectGlobalVariable
    {
        public static string SQLServerName = "";
        public static string SQLInstanceName = "";
        public static string SQLPort = "";
        public static string SQLDatabaseName = "";
        public static string SQLUserId = "";
        public static string SQLPassword = "";
        public static string SQLConnectionTimeout = "";
        public static string SQLWorkstationID = "";
        public static string ApplicationPath = "";
        public static bool isServer = false;
    }
}
