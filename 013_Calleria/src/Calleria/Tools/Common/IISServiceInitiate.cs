/*
 * Prepares the IIS sites the application needs under an install path. The server check confirms
 * IIS through systemAPI and creates the "VServerIIS" site when asked to or when checkSiteName
 * reports it absent. It then maps five virtual directories under installPath\ServerIIS. The web
 * report check does the same for the "DORREZOWebReport" site, but only after WebConfig.ini yields
 * complete connection settings. Both methods log failures through WriteServerIISErrorLog and
 * rethrow them to the caller.
 */
using System;

namespace Calleria.Tools.Common
{
    public static class IISServiceInitiate
    {
        /// <summary>
        /// When reCreate is true the site is always created again; when false it is created only if
        /// checkSiteName returns false.
        /// </summary>
        public static void ServerIISInstallationCheck(string installPath, bool reCreate)
        {
            try
            {
                Calleria.Tools.Common.systemAPI.IISServiceIsInstalled();
                Calleria.Tools.Common.systemAPI.IISServiceIsRunning();
                if (reCreate)
                {
                    ObsaRen.ServerIISInit.create();
                }
                else
                    if (!Calleria.IISConfig_FolderShare.IISConfig.checkSiteName("VServerIIS"))
                {
                    ObsaRen.ServerIISInit.create();
                }
                // Each virtual directory has its own try with an empty catch, so a failed mapping
                // is dropped and the others are still attempted. Only the steps before this point
                // reach the outer catch.
                try
                {
                    // Example: an installPath of "D:\App" gives "D:\App\ServerIIS\backupdb",
                    // exposed as "backupdb" under the site root.
                    string dbBackupLocation = installPath + "\\ServerIIS\\backupdb";
                    Calleria.IISConfig_FolderShare.IISConfig.CreateVirtualDirectory("VServerIIS", "", "backupdb", dbBackupLocation);
                }
                catch (Exception) { }
                try
                {
                    string servicepacklocation = installPath + "\\ServerIIS\\ServicePack";
                    Calleria.IISConfig_FolderShare.IISConfig.CreateVirtualDirectory("VServerIIS", "", "servicepack", servicepacklocation);
                }
                catch (Exception) { }
                //Cashier Module Service Pack
                try
                {
                    string CashierModulelocation = installPath + "\\ServerIIS\\CashierModule";
                    Calleria.IISConfig_FolderShare.IISConfig.CreateVirtualDirectory("VServerIIS", "", "CashierModule", CashierModulelocation);
                }
                catch (Exception) { }
                //StockTracking Service Pack
                try
                {
                    string StockTrackinglocation = installPath + "\\ServerIIS\\StockTracking";
                    Calleria.IISConfig_FolderShare.IISConfig.CreateVirtualDirectory("VServerIIS", "", "StockTracking", StockTrackinglocation);
                }
                catch (Exception) { }

                //ItemPicking Service Pack
                try
                {
                    string ItemPickinglocation = installPath + "\\ServerIIS\\ItemPicking";
                    Calleria.IISConfig_FolderShare.IISConfig.CreateVirtualDirectory("VServerIIS", "", "ItemPicking", ItemPickinglocation);
                }
                catch (Exception) { }
            }
            catch (Exception excep)
            {
                Exception e = excep;
                new Log().WriteServerIISErrorLog("CheckServerIIS", e);
                throw e;
            }
        }
        public static void WebReportIISServiceInstallationCheck(string installPath, bool reCreate)
        {
            try
            {
                // When WebConfig.ini is absent, nothing is checked or created and the method
                // returns normally.
                if (System.IO.File.Exists(installPath + "\\WebApp\\" + "WebConfig.ini"))
                {
                    CalleriaSoft.Common.IniParser mySetting = new CalleriaSoft.Common.IniParser(installPath + "\\WebApp\\" + "WebConfig.ini");
                    string wrconnServer = mySetting.GetSetting("WRConnection", "Server");
                    string wrconnInstance = mySetting.GetSetting("WRConnection", "Instance");
                    string wrconnPort = mySetting.GetSetting("WRConnection", "Port");
                    string wrconnDatabase = mySetting.GetSetting("WRConnection", "Database");
                    string wrconnUserid = mySetting.GetSetting("WRConnection", "UserId");
                    string wrconnPassword = mySetting.GetSetting("WRConnection", "Password");
                    // Instance and Port are read but not required. Server, Database, UserId and
                    // Password must each be non-blank after trimming; otherwise the exception
                    // below is raised, then logged and rethrown by the catch.
                    if (wrconnServer.Trim().Length > 0 && wrconnDatabase.Trim().Length > 0 && wrconnUserid.Trim().Length > 0 && wrconnPassword.Trim().Length > 0)
                    {
                        Calleria.Tools.Common.systemAPI.IISServiceIsInstalled();
                        Calleria.Tools.Common.systemAPI.IISServiceIsRunning();
                        // The same rule as for the server site applies: reCreate forces
                        // CreateWebReportIIS, otherwise it runs only when the site name is not
                        // found.
                        if (reCreate)
                        {
                            Calleria.ASP.WebAppCommon.CreateWebReportIIS();
                        }
                        else
                            if (!Calleria.IISConfig_FolderShare.IISConfig.checkSiteName("DORREZOWebReport"))
                        {
                            Calleria.ASP.WebAppCommon.CreateWebReportIIS();
                        }
                    }
                    else
                    {
                        throw new Exception("Database configuration mission.");
                    }
                }
            }
            catch (Exception excep)
            {
                Exception e = excep;
                new Log().WriteServerIISErrorLog("CheckWebReportIISService", e);
                throw e;
            }
        }


    }
}
