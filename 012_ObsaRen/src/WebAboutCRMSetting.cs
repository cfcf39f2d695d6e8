/// <summary>
/// Reads CrmUrl from the CRMSeetting section of Bin\WebAppAbout.ini under the application's
/// physical path, opening the file again on every call.
/// </summary>
public static class WebAboutCRMSetting
{
    public static CRMSettingProperties Setting()
    {
        string filepath = webcommon.getApplicationPhysicalPath() + "\\Bin\\WebAppAbout.ini";
        GarreDor.Common.IniParser ini = new GarreDor.Common.IniParser(filepath);
        return new CRMSettingProperties() { CrmUrl = ini.GetSetting("CRMSeetting", "CrmUrl") };
    }

    public class CRMSettingProperties
    {
        public string CrmUrl = "";
    }
}
