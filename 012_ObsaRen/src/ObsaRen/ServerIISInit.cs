/*
 * Creates the IIS site VServerIIS over the ServerIIS folder under the install path, on the port
 * read from the InstallSettings section of the setup ini. create either returns true or throws; it
 * never returns false.
 */
using Calleria.Tools.Common;
using Calleria.IISConfig_FolderShare;

namespace ObsaRen
{
    public static class ServerIISInit
    {
        static common pv_Common = new common();
        public static bool create()
        {
            bool bvalue = false;
            try
            {
                systemAPI.IISServiceIsInstalled();
                systemAPI.IISServiceIsRunning();
                string port = SetupConfigIni.read("ServerIISPort", "InstallSettings");
                int ntport = 0;
                int.TryParse(port, out ntport);
                // TryParse leaves 0 when it fails, so a missing, blank, non-numeric or 0 setting
                // uses 9293, while "8080" gives 8080.
                if (ntport.Equals(0)) { ntport = 9293; }
                IISConfig.siteCreate("VServerIIS", pv_Common.getInstallPath() + @"\ServerIIS", ntport, true);
                bvalue = true;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return bvalue;
        }
    }
}
