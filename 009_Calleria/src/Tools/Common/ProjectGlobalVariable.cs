/*
 * Process-wide mutable settings for the SQL connection, the application path and whether this
 * machine acts as the server; every field starts empty or false and is shared by all code that
 * reads it.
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
