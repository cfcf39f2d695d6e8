public static class WebAboutCRMSetting
{
    public static CRMSettingProperties Setting()
    {
        string filepath = webcommon.getApplicationPhysicalPath() + "\\Bin\\WebAppAbout.ini";
        WebIniParser ini = new WebIniParser(filepath, false);
        return new CRMSettingProperties() { CrmUrl = ini.GetSetting("CRMSeetting", "CrmUrl") };
    }

    public class CRMSettingProperties
    {
        public string CrmUrl = "";
    }
}
