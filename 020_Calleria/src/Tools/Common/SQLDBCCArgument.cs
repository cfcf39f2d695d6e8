namespace Calleria.Tools.Common
{
    /// <summary>
    /// The option SQLDBCC adds to DBCC CHECKDB / CHECKTABLE (NONE: check only).
    /// </summary>
    public static class SQLDBCCArgument
    {
        public enum Type
        {
            NONE,
            REPAIR_FAST,
            REPAIR_REBUILD,
            REPAIR_ALLOW_DATA_LOSS,
            NO_INFOMSGS
        }
    }
}
