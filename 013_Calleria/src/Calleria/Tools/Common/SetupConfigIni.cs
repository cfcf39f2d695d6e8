/*
 * Reads and writes keys of SetupConfig.ini. The two overload pairs differ only in where the file
 * lives: one takes the folder from common().getInstallPath(), the other from the installpath
 * argument. Each call opens a new IniFile, and read turns a null result from IniFile.Read into "",
 * so callers never receive null.
 */
using Calleria.Tools.Common;
using CalleriaSoft.Common;
using CalleriaSoft.Utilities;

// Reading and Writing with Setup Config Value 

namespace Calleria.Tools.Common
{
    public static class SetupConfigIni
    {
        public static string read(string keyName, string sectionName)
        {
            string tempPath = new common().getInstallPath() + "\\SetupConfig.ini";
            IniFile ini = new IniFile(tempPath);
            string value = ini.Read(keyName, sectionName);
            if (value == null)
                value = "";

            return value;
        }

        public static void write(string keyName, string keyValue, string sectionName)
        {
            string tempPath = new common().getInstallPath() + "\\SetupConfig.ini";
            IniFile ini = new IniFile(tempPath);
            ini.Write(keyName, keyValue, sectionName);
        }

        public static string read(string installpath, string keyName, string sectionName)
        {
            string tempPath = installpath + "\\SetupConfig.ini";
            IniFile ini = new IniFile(tempPath);
            string value = ini.Read(keyName, sectionName);
            if (value == null)
                value = "";

            return value;
        }

        public static void write(string installpath, string keyName, string keyValue, string sectionName)
        {
            string tempPath = installpath + "\\SetupConfig.ini";
            IniFile ini = new IniFile(tempPath);
            ini.Write(keyName, keyValue, sectionName);
        }
    }
}
