namespace Calleria.IISConfig_FolderShare
{
    /// <summary>The service pack's part of IISConfig: recreating the web order site and its application.</summary>
    public static partial class IISConfig
    {
        /// <summary>Creates the site on the folder with an http binding on the port; recreate deletes it first when it is there.</summary>
        public static void siteCreate(string siteName, string physicalPath, int port, bool recreate)
        {
            if (recreate)
            {
                try
                {
                    runAppcmd("delete site /site.name:\"" + siteName + "\"");
                }
                catch
                {
                    // not there yet
                }
            }
            runAppcmd("add site /name:\"" + siteName + "\" /physicalPath:\"" + physicalPath + "\" /bindings:http/*:" + port + ":");
        }

        /// <summary>Adds the application /applicationName on the folder under the site.</summary>
        public static void applicationCreate(string siteName, string applicationName, string physicalPath)
        {
            runAppcmd("add app /site.name:\"" + siteName + "\" /path:/" + applicationName + " /physicalPath:\"" + physicalPath + "\"");
        }
    }
}
