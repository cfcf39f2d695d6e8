using Microsoft.Win32;

namespace GarreDor.Utilities
{
    /// <summary>
    /// Reads the values the installer records under HKEY_LOCAL_MACHINE\SOFTWARE\CalleriaSoft
    /// (InstallPath, InstallProcess ...). Under Mono the registry is Mono's file store.
    /// </summary>
    public partial class RegistryClass
    {
        private const string SubKey = @"SOFTWARE\CalleriaSoft";

        /// <summary>The value as text, "" when the key or value is not there.</summary>
        public string Read(string KeyName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SubKey))
            {
                if (key == null)
                {
                    return "";
                }
                object value = key.GetValue(KeyName);
                return value == null ? "" : value.ToString();
            }
        }
    }
}
