/*
 * Reads and writes BiznsNow sync values in biznsnowdatasync.ini under the install path, with the
 * section chosen from an enum value by getSectionName. An enum value with no mapped section makes
 * write, deletekey and deletesection do nothing and makes read return "0". getBiznsNowPort reads
 * the service port from SetupConfig.ini and stores a default there when none is set.
 */
using System;
using Calleria.Tools.Common;

namespace Calleria.DataSync
{
    public class BiznsNowDatasyncIni
    {
        /// <summary>
        /// Maps each enum value to a section name with the same text; anything unmatched yields "",
        /// which every caller treats as a signal to skip the file.
        /// </summary>
        static string getSectionName(BisnsNowIniSectionName bnisn)
        {
            string sectionName = "";

            if (bnisn == BisnsNowIniSectionName.RegistrationMaster)
            {
                sectionName = "RegistrationMaster";
            }
            else if (bnisn == BisnsNowIniSectionName.CompanyMaster)
            {
                sectionName = "CompanyMaster";
            }
            else if (bnisn == BisnsNowIniSectionName.DashboardData)
            {
                sectionName = "DashboardData";
            }
            else if (bnisn == BisnsNowIniSectionName.SyncDataDateTime)
            {
                sectionName = "SyncDataDateTime";
            }
            else if (bnisn == BisnsNowIniSectionName.BiznsNowSetting)
            {
                sectionName = "BiznsNowSetting";
            }

            return sectionName;
        }

        public static void write(BisnsNowIniSectionName bnisn, string keyName, string value)
        {
            string getSection = getSectionName(bnisn);
            if (!getSection.Equals(""))
            {
                string basePath = new Calleria.Tools.Common.common().getInstallPath() + "\\biznsnowdatasync.ini";
                IniFile fileWrite = new IniFile(basePath);
                fileWrite.Write(keyName, value, getSection);
            }
        }   
         
        /// <summary>
        /// Missing or empty values come back as "0", so callers always get a non-null string.
        /// </summary>
        public static string read(BisnsNowIniSectionName bnisn, string keyName )
        {
            string readValue ="0";
            string getSection = getSectionName(bnisn);
            if (!getSection.Equals(""))
            {
                string basePath = new Calleria.Tools.Common.common().getInstallPath() + "\\biznsnowdatasync.ini";
                IniFile fileRead = new IniFile(basePath);
                readValue = fileRead.Read(keyName, getSection);
                // A missing key is created with "0" in the file and then read again, so later
                // reads find a stored value.
                if (readValue == null)
                {
                    write(bnisn, keyName, "0");
                }
                readValue = fileRead.Read(keyName, getSection);
            }
            // The second read can still yield null or "", and both are turned into "0".
            readValue = readValue == null ? "0" : readValue;
            return readValue.Equals("") ? "0" :readValue;
        }

		        public static void deletekey(BisnsNowIniSectionName bnisn, string keyName)
        {
            string getSection = getSectionName(bnisn);
            if (!getSection.Equals(""))
            {
                string basePath = new Calleria.Tools.Common.common().getInstallPath() + "\\biznsnowdatasync.ini";
                IniFile fileRead = new IniFile(basePath);
                fileRead.DeleteKey(keyName, getSection);
            }
        }
        
		        public static void deletesection(BisnsNowIniSectionName bnisn)
        {
            string getSection = getSectionName(bnisn);
            if (!getSection.Equals(""))
            {
                string basePath = new Calleria.Tools.Common.common().getInstallPath() + "\\biznsnowdatasync.ini";
                IniFile fileRead = new IniFile(basePath);
                fileRead.DeleteSection(getSection);
            }
        }

        /// <summary>
        /// Any value that does not parse as an integer, or that parses to 0, is replaced by 9294,
        /// which is written back to the InstallSettings section so later calls find it.
        /// </summary>
        public static int getBiznsNowPort()
        {
            IniFile setupFile = new IniFile(new Calleria.Tools.Common.common().getInstallPath() + "\\SetupConfig.ini");
            string setupPort = setupFile.Read("BiznsNowPort", "InstallSettings");
            int port = 0;
            int.TryParse(setupPort, out port);
            if (port.Equals(0))
            {
                port = 9294;
                setupFile.Write("BiznsNowPort", port.ToString(), "InstallSettings");
            }
            return port;
        }
    }
}
