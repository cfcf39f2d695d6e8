/*
 * Reads and writes keys in SetupConfig.ini inside an install folder through IniFile. In each
 * overload pair, one method finds the folder with common().getInstallPath() and the other takes it
 * as installpath, and every call opens a new IniFile. Reads turn a null result into an empty
 * string, so a missing key and an empty value look the same to callers.
 */
using CalleriaSoft.Common;
namespace Calleria.Tools.Common
{
    public static class SetupConfigIni
    {
        /// <summary>
        /// Read SetupConfig.INI
        /// </summary>
        public static string read(string keyName, string sectionName)
        {
            string iniFilePath = new common().getInstallPath() + "\\SetupConfig.ini";
            IniFile sql = new IniFile(iniFilePath);
            // The argument order is key then section, both here and in IniFile.Read.
            string returnKeyValue = sql.Read(keyName, sectionName);
            if (returnKeyValue == null)
            {
                returnKeyValue = "";
            }
            return returnKeyValue;
        }

        /// <summary>
        /// Write SetupConfig.INI
        /// </summary>
        public static void write(string keyName, string keyValue, string sectionName)
        {
            string iniFilePath = new common().getInstallPath() + "\\SetupConfig.ini";
            IniFile sql = new IniFile(iniFilePath);
            sql.Write(keyName, keyValue, sectionName);
        }



        /// <summary>
        /// Read SetupConfig.INI
        /// </summary>
        public static string read(string installpath, string keyName, string sectionName)
        {
            string iniFilePath = installpath + "\\SetupConfig.ini";
            IniFile sql = new IniFile(iniFilePath);
            string returnKeyValue = sql.Read(keyName, sectionName);
            if (returnKeyValue == null)
            {
                returnKeyValue = "";
            }
            return returnKeyValue;
        }

        /// <summary>
        ///  Write SetupConfig.INI
        /// </summary>
        public static void write(string installpath, string keyName, string keyValue, string sectionName)
        {
            string iniFilePath = installpath + "\\SetupConfig.ini";
            IniFile sql = new IniFile(iniFilePath);
            sql.Write(keyName, keyValue, sectionName);
        }
    }
}
