/*
 * Reads and writes keys in SetupConfig.ini through IniFile, either in the folder returned by
 * common.getInstallPath or in a folder the caller names. Reads return an empty string instead of
 * null.
 */
using CalleriaSoft.Utilities;

namespace Calleria.Tools.Common
{
    public static class SetupConfigIni
    {
        /// <summary>
        /// The two-argument read uses the install folder from common; the three-argument overload
        /// takes the folder first, so a misplaced argument reads from a different file.
        /// </summary>
        public static string read(string keyName, string sectionName)
        {
            common _Common = new common();
            string ConfigFile = _Common.getInstallPath() + "\\SetupConfig.ini";

            IniFile MyIni = new IniFile(ConfigFile);
            string loaclImportFilePath = MyIni.Read(keyName, sectionName);

            // A missing key comes back as an empty string, so callers never receive null.
            if (loaclImportFilePath == null) { loaclImportFilePath = ""; }

            return loaclImportFilePath;
        }


        public static void write(string keyName, string keyValue, string sectionName)
        {

            common _Common = new common();
            string ConfigFile = _Common.getInstallPath() + "\\SetupConfig.ini";

            IniFile MyIni = new IniFile(ConfigFile);
            MyIni.Write(keyName, keyValue, sectionName);
        }

        public static string read(string installpath, string keyName, string sectionName)
        {
            string ConfigFile = installpath + "\\SetupConfig.ini";

            IniFile MyIni = new IniFile(ConfigFile);
            string loaclImportFilePath = MyIni.Read(keyName, sectionName);

            if (loaclImportFilePath == null) { loaclImportFilePath = ""; }

            return loaclImportFilePath;
        }


        /// <summary>
        /// Only the argument count separates this from the three-argument write, whose first
        /// argument is the key name rather than a folder.
        /// </summary>
        public static void write(string installpath, string keyName, string keyValue, string sectionName)
        {

            string ConfigFile = installpath + "\\SetupConfig.ini";

            IniFile MyIni = new IniFile(ConfigFile);
            MyIni.Write(keyName, keyValue, sectionName);
        }
    }
}
