/*
 * Reads WebConfig.ini from the folder one level above the web application's root. Its Connection
 * section becomes SQL Server connection settings, and its MaintenanceConfig section becomes
 * maintenance and splash-page options. Both settings classes parse the file in their constructors
 * and store any failure in an exception field instead of throwing. SetupInitialChecking and
 * checkWebConfigINI build a DatabaseConnetionProperties and judge from it whether installation has
 * finished and whether the database can be reached. WriteWebConfigInI instead saves one value to a
 * WebConfig.ini found through webcommon.getEnvironmentPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using GarreDor.Common;

public static class WebConfigINI
{
    private static string _path = "";
    /// <summary>
    /// _path is never set in this class, so the getter always falls back to the parent of the
    /// application folder. For example, C:\sites\app\ is trimmed to C:\sites\app and yields
    /// C:\sites; without the trim, GetDirectoryName would return the application folder itself.
    /// Outside a hosted application, ApplicationPhysicalPath is null and this throws.
    /// </summary>
    public static string path
    {
        get
        {
            string configpath = _path;
            if (configpath.Trim().Equals(""))
            {
                string phypath = HostingEnvironment.ApplicationPhysicalPath;
                configpath = Path.GetDirectoryName(phypath.TrimEnd('\\', '/'));
            }
            return configpath;
        }
    }

    /// <summary>
    /// Loads the file, passes the value to AddSetting and saves it. The GetSetting results are
    /// discarded, and settingValue is not changed although it is passed by ref.
    /// </summary>
    public static void WriteWebConfigInI(string sectinoName, string settingName, ref string settingValue)
    {
        IniParser ini = new IniParser(webcommon.getEnvironmentPath() + "\\WebConfig.ini");
        ini.GetSetting(sectinoName, settingName);
        ini.AddSetting(sectinoName, settingName, settingValue);
        ini.GetSetting(sectinoName, settingName);
        ini.SaveSettings();
    }

    /// <summary>
    /// True only when CustomerID parses to a positive number, DatabaseCreated is exactly "Yes" and
    /// the decrypted InstallProcess is exactly "Completed". Each &amp;&amp; stops at the first
    /// failed check, so later fields are not compared once one fails.
    /// </summary>
    public static bool SetupInitialChecking()
    {
        bool result = false;
        DatabaseConnetionProperties db = new DatabaseConnetionProperties();
        long cusId = 0;
        long.TryParse(db.CustomerID, out cusId);
        result = cusId > 0;
        result = result && db.DatabaseCreated.Equals("Yes");
        result = result && db.InstallProcess.Equals("Completed");
        return result;
    }

    public static bool checkWebConfigINI(out string Title, out string Content,out bool ConnectionError)
    {
        bool returnValue = true;
        Title = "";
        Content = "";
        ConnectionError = false;
        try
        {
            // A missing file is reported with a title and a message.
            if (!File.Exists(path + "\\WebConfig.ini"))
            {
                Title = "Database Connection Checking";
                Content = "Config File Missing.";
                returnValue = false;
            }
            else
            {
                DatabaseConnetionProperties db = new DatabaseConnetionProperties();
                string SqlCon = db.sqlConnectionStringBuilder.ConnectionString;
                // A blank connection string, as left when the constructor failed before building
                // it, returns false with Title and Content still empty.
                if (SqlCon.Trim().Equals(""))
                {
                    returnValue = false;
                }
                else
                {
                    // ConnectionError is raised before opening and lowered only after closing, so
                    // if open or close throws it stays true and the catch fills in Title and
                    // Content.
                    ConnectionError = true;
                    System.Data.SqlClient.SqlConnection con = WEBSQLConnection.open();
                    WEBSQLConnection.close(con);
                    ConnectionError = false;
                }
            }
        }
        catch (Exception exp)
        {
            Title = "Database Connection Error";
            Content = exp.Message;
            returnValue = false;
        }
        return returnValue;
    }

    /// <summary>
    /// Every field is filled in the constructor from the Connection section. On failure, the
    /// remaining fields keep their defaults and the error is kept in exception.
    /// </summary>
    public class DatabaseConnetionProperties
    {
        public string ServerInstancePort;
        public string Server;
        public string Instance;
        public string Port;
        public string Database;
        public string SAUserId;
        public string SAPassword;
        public string UserId;
        public string Password;
        public int ConnectionTimeOut;
        public Exception exception;
        public string InstallProcess;
        public string CustomerID;
        public string DatabaseCreated;
        public System.Data.SqlClient.SqlConnectionStringBuilder sqlConnectionStringBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder();
        public DatabaseConnetionProperties()
        {
            try
            {
                string sectionName = "Connection";
                IniParser ini = new IniParser(WebConfigINI.path + "\\WebConfig.ini");
                Server = ini.GetSetting(sectionName, "Server");
                Server = Server == null ? String.Empty : Server;
                Instance = ini.GetSetting(sectionName, "Instance");
                Instance = Instance == null ? String.Empty : Instance;
                Port = ini.GetSetting(sectionName, "Port");
                Port = Port == null ? "" : Port;
                // A port of "0" counts as no port.
                Port = Port.Equals("0") ? String.Empty : Port;
                Database = ini.GetSetting(sectionName, "Database");
                Database = Database == null ? String.Empty : Database;
                SAUserId = ini.GetSetting(sectionName, "SAUserId");
                // The user IDs and passwords of both logins are stored encrypted and pass through
                // CryptoGraphy.DecryptText before the null check.
                SAUserId = CryptoGraphy.DecryptText(SAUserId);
                SAUserId = SAUserId == null ? String.Empty : SAUserId;
                SAPassword = ini.GetSetting(sectionName, "SAPassword");
                SAPassword = CryptoGraphy.DecryptText(SAPassword);
                SAPassword = SAPassword == null ? String.Empty : SAPassword;
                this.UserId = ini.GetSetting(sectionName, "UserId");
                this.UserId = CryptoGraphy.DecryptText(this.UserId);
                this.UserId = this.UserId == null ? String.Empty : this.UserId;
                this.Password = ini.GetSetting(sectionName, "Password");
                this.Password = CryptoGraphy.DecryptText(this.Password);
                this.Password = this.Password == null ? String.Empty : this.Password;
                this.CustomerID = ini.GetSetting(sectionName, "CustomerID");
                this.DatabaseCreated = ini.GetSetting(sectionName, "DatabaseCreated");
                // A missing DatabaseCreated counts as "No".
                this.DatabaseCreated = this.DatabaseCreated == null ? "No" : this.DatabaseCreated;
                this.InstallProcess = ini.GetSetting(sectionName, "InstallProcess");
                this.InstallProcess = this.InstallProcess == null ? String.Empty : this.InstallProcess;
                // An empty InstallProcess is replaced by a fixed encrypted default before
                // decryption, so the decrypted value comes from that constant whenever the key is
                // absent.
                this.InstallProcess = this.InstallProcess.Equals(string.Empty)?"WyMEpT+yw7v0/C7qZCnBBg==": this.InstallProcess;
                this.InstallProcess = CryptoGraphy.DecryptText(this.InstallProcess);
                this.InstallProcess = this.InstallProcess == null ? String.Empty : this.InstallProcess;
                int timeOut = 0;
                string strTimeout = ini.GetSetting(sectionName, "ConnectionTimeOut");
                int.TryParse(strTimeout, out timeOut);
                // A missing, unparsable or zero ConnectionTimeOut becomes 50000. That one number
                // is used both as MaxPoolSize and as ConnectTimeout in seconds.
                timeOut = timeOut.Equals(0) ? 50000 : timeOut;
                // Builds the data source as server, an optional \instance and an optional ,port.
                // Server db1, Instance SQL and Port 1433 give db1\SQL,1433, while Port 0 gives
                // db1\SQL.
                ServerInstancePort = Server + (Instance.Trim().Equals("") ? String.Empty : "\\" + Instance) + (Port.Trim().Equals("") ? String.Empty : "," + Port);
                sqlConnectionStringBuilder.DataSource = ServerInstancePort;
                sqlConnectionStringBuilder.InitialCatalog = Database;
                sqlConnectionStringBuilder.UserID = UserId;
                sqlConnectionStringBuilder.Password = Password;
                sqlConnectionStringBuilder.MaxPoolSize = timeOut;
                sqlConnectionStringBuilder.Pooling = true;
                // ApplicationName comes out as CalleriaConnection.
                sqlConnectionStringBuilder.ApplicationName = "Calleria" + sectionName;
                if (timeOut > 0)
                {
                    sqlConnectionStringBuilder.ConnectTimeout = (Int32)timeOut;
                }
                // MARS lets one connection keep several result sets open at once.
                sqlConnectionStringBuilder.MultipleActiveResultSets = true;
            }
            catch (Exception exp)
            {
                exception = exp;
            }
        }
    }

    /// <summary>
    /// Reads the MaintenanceConfig section the same way, turning missing values into empty strings
    /// and keeping any failure in exception.
    /// </summary>
    public class MaintenanceProperties
    {
        public string Maintenance;
        public string MaintenanceTitle;
        public string MaintenanceContent;
        public string MaintenanceFooter;
        public string WriteLogDataCollection;
        public long DataSyncMaxRows = 0;
        public string SplashPage;
        public string SplashHeading;
        public string SplashButtonName;
        public Exception exception;

        public MaintenanceProperties()
        {
            try
            {
                string sectionName = "MaintenanceConfig";
                IniParser ini = new IniParser(WebConfigINI.path + "\\WebConfig.ini");
                Maintenance = ini.GetSetting(sectionName, "Maintenance");
                Maintenance = Maintenance == null ? "" : Maintenance;
                MaintenanceContent = ini.GetSetting(sectionName, "MaintenanceContent");
                MaintenanceContent = MaintenanceContent == null ? "" : MaintenanceContent;
                MaintenanceTitle = ini.GetSetting(sectionName, "MaintenanceTitle");
                MaintenanceTitle = MaintenanceTitle == null ? "" : MaintenanceTitle;

                MaintenanceFooter = ini.GetSetting(sectionName, "MaintenanceFooter");
                MaintenanceFooter = MaintenanceFooter == null ? "" : MaintenanceFooter;

                WriteLogDataCollection = ini.GetSetting(sectionName, "WriteLogDataCollection");
                WriteLogDataCollection = WriteLogDataCollection == null ? "" : WriteLogDataCollection;

                string strDataSyncMaxRows = ini.GetSetting(sectionName, "DataSyncMaxRows");
                strDataSyncMaxRows = strDataSyncMaxRows == null ? "" : strDataSyncMaxRows;
                // A missing, unparsable or zero DataSyncMaxRows becomes 2000, and TryParse writes
                // straight into the field.
                long.TryParse(strDataSyncMaxRows, out DataSyncMaxRows);
                DataSyncMaxRows = DataSyncMaxRows.Equals(0) ? 2000 : DataSyncMaxRows;

                SplashPage = ini.GetSetting(sectionName, "SplashPage");
                // A missing SplashPage defaults to "0".
                SplashPage = SplashPage == null ? "0" : SplashPage;
                SplashHeading = ini.GetSetting(sectionName, "SplashHeading");
                SplashHeading = SplashHeading == null ? "" : SplashHeading;
                SplashButtonName = ini.GetSetting(sectionName, "SplashButtonName");
                SplashButtonName = SplashButtonName == null ? "" : SplashButtonName;
            }
            catch (Exception exp)
            {
                exception = exp;
            }
        }
    }


}
