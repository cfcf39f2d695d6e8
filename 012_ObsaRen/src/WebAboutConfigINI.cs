/*
 * Reads version, build and release details for one product section of Bin\WebAppAbout.ini, plus
 * the shared CRM URL, into an AboutProperties object. The file is parsed again on every call.
 */
using System;
using System.Web;

public static class WebAboutConfigINI
{

    public static AboutProperties About(AboutSectionName aboutSectionName)
    {
        string sectionName = "";
        // Each enum value maps to the section of the same name through ToString, so INI section
        // names must match member names exactly. A value cast from an int outside the enum throws.
        if (aboutSectionName == AboutSectionName.WebOrder)
        {
            sectionName = AboutSectionName.WebOrder.ToString();
        }
        else if (aboutSectionName == AboutSectionName.WebReport)
        {
            sectionName = AboutSectionName.WebReport.ToString();
        }
        else if (aboutSectionName == AboutSectionName.ECom)
        {
            sectionName = AboutSectionName.ECom.ToString();
        }
        else if (aboutSectionName == AboutSectionName.BiznsNow)
        {
            sectionName = AboutSectionName.BiznsNow.ToString();
        }
        else if (aboutSectionName == AboutSectionName.PDFtoExcel)
        {
            sectionName = AboutSectionName.PDFtoExcel.ToString();
        }
        else if (aboutSectionName == AboutSectionName.HQServer)
        {
            sectionName = AboutSectionName.HQServer.ToString();
        }
        else
        {
            throw new Exception("Invalid About Section");
        }
        string filepath = webcommon.getApplicationPhysicalPath() + "\\Bin\\WebAppAbout.ini";
        GarreDor.Common.IniParser ini = new GarreDor.Common.IniParser(filepath);

        // CrmUrl always comes from CRMSeetting, whichever section was asked for.
        return new AboutProperties()
        {
            ApplicationVersion = ini.GetSetting(sectionName, "ApplicationVersion"),
            DatabaseVersion = ini.GetSetting(sectionName, "DatabaseVersion"),
            BuildDate = ini.GetSetting(sectionName, "BuildDate"),
            ReleaseDate = ini.GetSetting(sectionName, "ReleaseDate"),
            CrmUrl = ini.GetSetting("CRMSeetting", "CrmUrl")
        };
    }

    public enum AboutSectionName
    {
        WebOrder,
        WebReport,
        ECom,
        BiznsNow,
        PDFtoExcel,
        HQServer
    }

    /// <summary>
    /// Fields start as empty strings, so an instance built without About reads as blank.
    /// </summary>
    public class AboutProperties
    {
        public string ApplicationVersion = "";
        public string DatabaseVersion = "";
        public string BuildDate = "";
        public string ReleaseDate = "";
        public string CrmUrl = "";
    }
}
