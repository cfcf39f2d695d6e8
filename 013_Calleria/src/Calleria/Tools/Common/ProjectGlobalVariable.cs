namespace Calleria.Tools.Common
{
    /// <summary>
    /// This is the project GlobalVariabls 
    /// if any variable need do the project intenally, then declare here
    /// This is for project variabls.
    /// </summary>
    public static class ProjectGlobalVariable
    {
        /// <summary>
        /// Connection settings shared across the project; they all start as empty strings and are
        /// meant to be filled in at startup before use.
        /// </summary>
        public static string SQLServerName = "";
        public static string SQLInstanceName = "";
        public static string SQLPort = "";
        public static string SQLDatabaseName = "";
        public static string SQLUserId = "";
        public static string SQLPassword = "";
        public static string SQLConnectionTimeout = "";
        public static string SQLWorkstationID = "";
        public static string ApplicationPath = "";
        /// <summary>
        /// Starts false and only becomes true when the program sets it.
        /// </summary>
        public static bool isServer = false;
    }
}
