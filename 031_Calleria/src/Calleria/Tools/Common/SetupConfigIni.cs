/*
 * Reads and writes single keys of SetupConfig.ini, either in the folder from
 * common().getInstallPath() or in a folder the caller passes. Reads turn a null result from
 * IniFile.Read into an empty string, so callers never receive null.
 */
namespace Calleria.Tools.Common
{
    public static class SetupConfigIni
    {
        public static string read(string keyName, string sectionName)
        {
            string iniPath = new common().getInstallPath() + "\\SetupConfig.ini";
            IniFile iniFile = new IniFile(iniPath);
            string text = iniFile.Read(keyName, sectionName);
            if (text == null)
                text = "";
            return text;
        }

        /// <summary>
        /// Opens a new IniFile on every call, so nothing is cached between reads and writes.
        /// </summary>
        public static void write(string keyName, string keyValue, string sectionName)
        {
            string iniPath = new common().getInstallPath() + "\\SetupConfig.ini";
            IniFile iniFile = new IniFile(iniPath);
            iniFile.Write(keyName, keyValue, sectionName);
        }

        /// <summary>
        /// Behaves the same as the two-argument read, but against the folder the caller gives
        /// instead of the install path.
        /// </summary>
        public static string read(string installpath, string keyName, string sectionName)
        {
            string iniPath = installpath + "\\SetupConfig.ini";
            IniFile iniFile = new IniFile(iniPath);
            string text = iniFile.Read(keyName, sectionName);
            if (text == null)
                text = "";
            return text;
        }

        public static void write(string installpath, string keyName, string keyValue, string sectionName)
        {
            string iniPath = installpath + "\\SetupConfig.ini";
            IniFile iniFile = new IniFile(iniPath);
            iniFile.Write(keyName, keyValue, sectionName);
        }
    }
}
