using Microsoft.VisualBasic;

namespace GarreDor.Common
{
    /// <summary>Per-user program settings (window positions, chosen printers ...) kept in the registry.</summary>
    public static partial class ClsCommon
    {
        public static string GetSetting(string appName, string section, string key, string defaultValue)
        {
            return Interaction.GetSetting(appName, section, key, defaultValue);
        }

        public static void SaveSetting(string appName, string section, string key, string setting)
        {
            Interaction.SaveSetting(appName, section, key, setting);
        }
    }
}
