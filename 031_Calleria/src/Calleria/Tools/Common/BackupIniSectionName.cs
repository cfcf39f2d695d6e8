namespace Calleria.Tools.Common
{
    /// <summary>
    /// Defining backup INI Section Name
    /// </summary>
    public enum BackupIniSectionName
    {
        /// <summary>
        /// Explicit values fix each member's number, whatever the order.
        /// </summary>
        Auto = 0,
        AppExit = 1,
        IISServer = 2,
        Manual = 3,
        MelteLor = 4,
        Download = 5,
        Safty = 6
    }
}
