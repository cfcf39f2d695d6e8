/*
 * Reads database connection and application settings from a WebConfig.ini file in the folder above
 * the application's physical folder. The path property finds that folder;
 * getDatabaseConnetionMember reads a WOConnection or WRConnection section, decrypts the
 * credentials and builds a SQL Server connection string, which DatabaseConnetion returns or
 * replaces with an empty string on failure. checkWebConfigINI test-opens that connection, and
 * value reads single settings.
 */
using System;
using GarreDor.Common;
using GarreDor.Utilities;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;

public static class WebConfigINI
{
    static string _path = "";

    /// <summary>
    /// Result of reading one connection section: the encrypted credentials, their decrypted forms,
    /// the built connection string and its builder, with IsException true when a required value was
    /// missing.
    /// </summary>
    [DataContract]
    public class SQLConnectionMember
    {
        [DataMember(Name = "Server")]
        public string Server { get; set; }

        [DataMember(Name = "Instance")]
        public string Instance { get; set; }

        [DataMember(Name = "Port")]
        public string Port { get; set; }

        [DataMember(Name = "Database")]
        public string Database { get; set; }

        [DataMember(Name = "EncryptUserId")]
        public string EncryptUserId { get; set; }

        [DataMember(Name = "EncryptPassword")]
        public string EncryptPassword { get; set; }

        [DataMember(Name = "UserId")]
        public string UserId { get; set; }

        [DataMember(Name = "Password")]
        public string Password { get; set; }

        [DataMember(Name = "ConnectionTimeOut")]
        public int ConnectionTimeOut { get; set; }

        [DataMember(Name = "ConnectionStringBuilder")]
        public SqlConnectionStringBuilder ConnectionStringBuilder { get; set; }

        [DataMember(Name = "ConnectionString")]
        public string ConnectionString { get; set; }

        [DataMember(Name = "IsException")]
        public bool IsException { get; set; }
    }

    /// <summary>
    /// Only WebReportConnection, WebReportConfig and GeneralConfig pick their own INI section;
    /// every other value falls back to WOConnection or WOConfig, depending on which method reads
    /// it.
    /// </summary>
    public enum SectionName
    {
        WebOrderConnection = 1,
        WebReportConnection = 2,
        GeneralConfig = 3,
        WebOrderAbout = 4,
        WebReportAbout = 5,
        WebOrderConfig = 6,
        WebReportConfig = 7,
    };

    public enum SettingName
    {
        CrmUrl = 0,
        DBVersion=1,
        AppVersion=2,
        Maintenance=3,
        MaintenanceContent=4,
        MaintenanceTitle=5,
        MaintenanceFooter=6,
        WriteLogDataCollection =7,
        DataSyncMaxRows = 8
    };

    public static string path
    {
        get
        {
            var str = _path;
            if (str.Trim().Equals(""))
            {
                // Example: C:\inetpub\app\ splits into C:, inetpub, app and a trailing empty item;
                // the empty item is dropped, the last folder removed, and the rest joined with
                // backslashes, giving C:\inetpub.
                string root = HostingEnvironment.ApplicationPhysicalPath;
                string[] urlGen = root.Split('\\', '/');
                // Dropping empty items removes the blanks left by leading, trailing or doubled
                // separators, so the Take below removes a real folder name.
                urlGen = urlGen.Where(item => !item.Equals(string.Empty)).ToArray();
                urlGen = urlGen.Take(urlGen.Count() - 1).ToArray();
                foreach (string item in urlGen)
                {
                    if (str.Trim().Length > 0)
                        str += "\\";
                    str += item;
                }
                // an absolute path without a drive letter (Linux) keeps its leading separator
                if (root.StartsWith("/"))
                {
                    str = "/" + str;
                }
            }
            return str;
        }
    }

    /// <summary>
    /// Returns true only when the INI file exists, the section yields a connection string, and a
    /// connection opens and closes; on failure Title and Content describe the problem, except when
    /// the connection string is empty, where both stay empty.
    /// </summary>
    public static bool checkWebConfigINI(SectionName sectionName, out string Title, out string Content, out bool ConnectionError)
    {
        bool flag = true;
        Title = "";
        Content = "";
        ConnectionError = false;
        try
        {
            if (!File.Exists(path + "\\WebConfig.ini"))
            {
                Title = "Database Connection Checking";
                Content = "Config File Missing in "  + path;
                return false;
            }

            var connection = DatabaseConnetion(sectionName);
            // An empty string means a required setting was missing; this returns false with no
            // Title or Content and ConnectionError still false.
            if(connection.Trim().Equals(""))
            { return false; }
            else
            {
                // ConnectionError is raised before opening so that, if open throws, the catch
                // below returns with it still true; it is cleared only after a successful open and
                // close.
                ConnectionError = true;
                SqlConnection conn =SQLConnection.open(connection);
                SQLConnection.close(conn);
                ConnectionError = false;
            }

            if (flag && !ConnectionError)
            {
                try
                {
                    // Each follow-up call has its own empty catch, so a failure in one neither
                    // stops the other nor changes the returned result.
                    WebCommon.UpdateRMDataFromCRM(false);
                }
                catch { }
                try
                {
                    WebCommon.RegisterWebServerSetting();
                }
                catch { }
            }        
        }
        catch (Exception ex)
        {
            Title = "Database Connection Error";
            Content = ex.Message;
            flag = false;
        }
        return flag;
    }

    public static string DatabaseConnetion(SectionName sectionName)
    {
        var member = getDatabaseConnetionMember(sectionName);
        if (member.IsException) return "";
        return member.ConnectionString;
    }

    public static SQLConnectionMember getDatabaseConnetionMember(SectionName sectionName)
    {
        // Starts as a failure result; each required value found missing returns this same object,
        // with only IsException set.
        SQLConnectionMember val = new SQLConnectionMember { IsException =true};
        string sectNameVal = "WOConnection";
        if (sectionName == SectionName.WebReportConnection)
            sectNameVal = "WRConnection";

        IniParser ini = new IniParser(path + "\\WebConfig.ini");

        string Server = ini.GetSetting(sectNameVal, "Server");
        Server = Server == null ? "" : Server;
        if (Server.Trim().Equals(""))
        {
            return val;
        }

        string Instance = ini.GetSetting(sectNameVal, "Instance");
        Instance = Instance == null ? "" : Instance;

        string PortSetting = ini.GetSetting(sectNameVal, "Port");
        PortSetting = PortSetting == null ? "" : PortSetting;
        // A Port of 0 counts as no port, so no comma and port suffix is added to the data source.
        string Port = PortSetting.Equals("0")? "": PortSetting;

        string Database = ini.GetSetting(sectNameVal, "Database");
        Database = Database == null ? "" : Database;
        if (Database.Trim().Equals(""))
        {
            return val;
        }

        // The UserId key holds encrypted text; it is decrypted before the emptiness check, and a
        // null result counts as empty.
        string EncryptUserId = ini.GetSetting(sectNameVal, "UserId");
        string UserId = CryptoGraphy.DecryptText(EncryptUserId);
        UserId = UserId == null ? "" : UserId;
        if (UserId.Trim().Equals(""))
        { return val; }

        string EncryptPassword = ini.GetSetting(sectNameVal, "Password");
        string Password = CryptoGraphy.DecryptText(EncryptPassword);
        Password = Password == null ? "" : Password;
        if (Password.Trim().Equals(""))
        {
            return val;
        }

        // TryParse leaves 0 for a missing or non-numeric value, and only a positive timeout
        // overrides the builder's default.
        int cntTOVal = 0;
        string ConnTO = ini.GetSetting(sectNameVal, "ConnectionTimeOut");
        int.TryParse(ConnTO, out cntTOVal);
        
        SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
        // Example: Server db01, Instance inst1 and Port 1433 give db01\inst1,1433; with Port 0 it
        // is db01\inst1, and with no Instance it is db01,1433.
        sb.DataSource = Server + (Instance.Trim().Equals("") ? "" : "\\"+ Instance) + (Port.Trim().Equals("") ? "" : "," + Port);
        sb.InitialCatalog = Database;
        sb.UserID = UserId;
        sb.Password = Password;
        if (cntTOVal > 0) sb.ConnectTimeout = cntTOVal;
        sb.ApplicationName = "EntityFramework";
        sb.MultipleActiveResultSets = true;

        val = new SQLConnectionMember
        {
            Database = Database,
            EncryptPassword = EncryptPassword,
            EncryptUserId = EncryptUserId,
            Instance = Instance,
            Port = Port,
            Password = Password,
            Server = Server,
            UserId = UserId,
            ConnectionString = sb.ConnectionString,
            ConnectionStringBuilder =sb,
            ConnectionTimeOut =cntTOVal,
            IsException =false,
        };

        return val;
    }

    /// <summary>
    /// Builds the same data source format from explicit values, but treats Port 0 as a real port
    /// and calls Trim on Instance and Port, so neither may be null.
    /// </summary>
    public static string DatabaseConnetion(string Server, string Instance, string Port, string Database, string UserId, string Password, int ConnectionTimeOut)
    {
        SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
        sb.DataSource = Server + (Instance.Trim().Equals("") ? "" : "\\" + Instance) + (Port.Trim().Equals("") ? "" : "," + Port);
        sb.InitialCatalog = Database;
        sb.UserID = UserId;
        sb.Password = Password;
        if (ConnectionTimeOut > 0) sb.ConnectTimeout = ConnectionTimeOut;
        sb.ApplicationName = "EntityFramework";
        sb.MultipleActiveResultSets = true;
        return sb.ConnectionString;
    }

    /// <summary>
    /// Reads one setting; the section defaults to WOConfig, switching to WRConfig or GeneralConfig
    /// only for those two section names.
    /// </summary>
    public static string value(SectionName sectionName, SettingName settingName)
    {
        string sectNameVal ="WOConfig";
        string setNameVal = "";
        IniParser ini = new IniParser(path + "\\WebConfig.ini");

        if (sectionName == SectionName.WebReportConfig)
            sectNameVal = "WRConfig";

        if(sectionName == SectionName.GeneralConfig)
            sectNameVal = "GeneralConfig";

        if (settingName == SettingName.CrmUrl)
            setNameVal = "CrmUrl";
        else if (settingName == SettingName.DBVersion)
            setNameVal = "DBVersion";
        else if (settingName == SettingName.AppVersion)
            setNameVal = "AppVersion";
        else if (settingName == SettingName.Maintenance)
            setNameVal = "Maintenance";
        else if (settingName == SettingName.MaintenanceContent)
            setNameVal = "MaintenanceContent";
        else if (settingName == SettingName.MaintenanceTitle)
            setNameVal = "MaintenanceTitle";
        else if (settingName == SettingName.MaintenanceFooter)
            setNameVal = "MaintenanceFooter";
        else if (settingName == SettingName.WriteLogDataCollection)
            setNameVal = "WriteLogDataCollection";
        else if (settingName == SettingName.DataSyncMaxRows)
            setNameVal = "DataSyncMaxRows";

        var str = ini.GetSetting(sectNameVal, setNameVal);
        // A missing or empty CrmUrl falls back to the default URL.
        if(settingName == SettingName.CrmUrl && (str == null || str.Equals("")))
            str = "http://www.crm-portal.example";       
        // Example: a missing, blank or 0 value becomes 2000, while 500 stays 500; any other text,
        // numeric or not, is returned as read.
        if (settingName == SettingName.DataSyncMaxRows)
        {
            str = ((str == null || str.ToString().Trim().Equals("")) ? "0" : str).Equals("0") ? "2000" : str;
        }
        // For settings other than CrmUrl and DataSyncMaxRows, whatever GetSetting returned, null
        // included, goes back to the caller unchanged.
        return str;
    }
}
