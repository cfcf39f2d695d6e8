using System;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Stops the suite's Windows services that keep connections to the database open (backup/alert service,
    /// data sync, HQ-outlet sync), so a DBCC repair can take the database single-user. A service that is not
    /// installed or already stopped is passed over.
    /// </summary>
    public static class killAllDBConnectionServices
    {
        static readonly string[] serviceNames = { "melteLor", "IxreVia", "VSTHQOutletDataSyncService" };

        public static void kill()
        {
            foreach (string serviceName in serviceNames)
            {
                try
                {
                    systemAPI.WindowsService(serviceName, systemAPI.serviceAction.stop);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
