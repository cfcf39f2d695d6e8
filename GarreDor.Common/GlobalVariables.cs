using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Resources;
using GarreDor.Utilities;

namespace GarreDor.Common
{
    /// <summary>
    /// Settings shared by every program of the suite: the SQL Server connection read from the
    /// install folder's Config.ini, the install paths, and the logged-in company, year and user.
    /// </summary>
    public static partial class GlobalVariables
    {
        /// <summary>
        /// Programs that run from their own folder (a sub-application) instead of the primary
        /// installation named by the registry InstallPath value.
        /// </summary>
        public enum SubApplicationPropertiesName
        {
            None,
            Calleria_Server,
            Calleria_HQ,
            MVertical,
            BackupService,
            ApplyInsertFile,
            RTMD20071275F,
            HelpCoreDesktopApplication,
            HelpCoreWebClient
        }

        /// <summary>
        /// The file in the install folder that holds the SQL Server connection, and its section.
        /// SqlUserId and SqlPassword are stored encrypted with CryptoGraphy.
        /// </summary>
        public const string ConfigIniFileName = "Config.ini";
        public const string ConfigIniSection = "Config";

        public static SubApplicationPropertiesName SubApplicationName = SubApplicationPropertiesName.None;
        public static string SubApplicationInstallationPath = "";

        public static string installpath = "";
        public static string PrimaryInstallationPath = "";

        public static bool IsServer;
        public static string ServerName = "";
        public static string SqlInstanceName = "";
        public static string SqlPort = "";
        public static string SqlUserId = "";
        public static string SqlPassword = "";
        public static string SqlDatabaseName = "";
        public static string SqlVersion = "";
        public static string SQLServerDataSource = "";
        public static string SqlConnectionString = "";
        public static string archiveDatabaseName = "";

        /// <summary>
        /// The connection a web application sets from its own WebConfig.ini. DatabaseUtil uses it
        /// when it is set, else SqlConnectionString.
        /// </summary>
        public static string ConnectionString = "";

        public static int companyCode;
        public static string TranYear = "";
        public static string LastTranYear = "";
        public static string MulticompanyCodes = "";
        public static bool BlnmultiCompany;
        public static bool BlnSinlgeInMultiCmpy;
        public static string CompanyName = "";
        public static string CompanyShtName = "";
        public static string CompanyType = "";
        public static int VerticalId;
        public static int UserId;
        public static string userName = "";
        public static int roleId;
        public static int UserGodownID;

        public static string DateFormat = "dd/MM/yyyy";
        public static char DateSeperator = '/';
        public static string GetDecimal = "0.00";
        public static string DecimalFormat = "{0:0.00}";

        public static string LastPrinter = "";
        public static string LastPrintPaper = "";
        public static string LastPrintertype = "";

        /// <summary>Localized captions; a caption it does not hold comes back null.</summary>
        public static ResourceManager Provider;

        /// <summary>Voucher type codes of the bills an adjustment may pick.</summary>
        public static Dictionary<int, string> DORREZOVouchertype = new Dictionary<int, string>();

        /// <summary>
        /// Finds the install folder and reads its Config.ini: server, instance, port, database,
        /// SQL version, server/client flag and the (encrypted) SQL login, then builds
        /// SQLServerDataSource and SqlConnectionString from them.
        /// </summary>
        public static void ReadINI()
        {
            PrimaryInstallationPath = new RegistryClass().Read("InstallPath");
            if (string.IsNullOrEmpty(PrimaryInstallationPath))
            {
                // No installation recorded in the registry: the programs' own folder is the
                // install folder.
                PrimaryInstallationPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            }

            if (SubApplicationName != SubApplicationPropertiesName.None && !string.IsNullOrEmpty(SubApplicationInstallationPath))
            {
                installpath = SubApplicationInstallationPath;
            }
            else
            {
                installpath = PrimaryInstallationPath;
            }

            IniParser ini = new IniParser(Path.Combine(installpath, ConfigIniFileName));
            ServerName = ReadSetting(ini, "ServerName");
            SqlInstanceName = ReadSetting(ini, "Instance");
            SqlPort = ReadSetting(ini, "SqlPort");
            SqlDatabaseName = ReadSetting(ini, "SqlDatabaseName");
            SqlVersion = ReadSetting(ini, "SqlVersion");
            IsServer = ReadSetting(ini, "IsServer").Equals("1");

            string userId = ReadSetting(ini, "SqlUserId");
            string password = ReadSetting(ini, "SqlPassword");
            SqlUserId = userId.Equals("") ? "" : CryptoGraphy.DecryptText(userId);
            SqlPassword = password.Equals("") ? "" : CryptoGraphy.DecryptText(password);

            // With a port the client connects straight to it; only a named instance without a
            // port needs the SQL Browser to find it.
            if (!SqlPort.Trim().Equals("") && !SqlPort.Trim().Equals("0"))
            {
                SQLServerDataSource = ServerName + "," + SqlPort.Trim();
            }
            else if (!SqlInstanceName.Trim().Equals(""))
            {
                SQLServerDataSource = ServerName + "\\" + SqlInstanceName.Trim();
            }
            else
            {
                SQLServerDataSource = ServerName;
            }

            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder();
            scsb.DataSource = SQLServerDataSource;
            scsb.InitialCatalog = SqlDatabaseName;
            scsb.UserID = SqlUserId;
            scsb.Password = SqlPassword;
            scsb.PersistSecurityInfo = true;
            SqlConnectionString = scsb.ConnectionString;
        }

        private static string ReadSetting(IniParser ini, string key)
        {
            string value = ini.GetSetting(ConfigIniSection, key);
            return value == null ? "" : value.Trim();
        }

        /// <summary>
        /// A setting of the configuration table for the current company, "" when it has none.
        /// </summary>
        public static string GetConfiguration(string configName)
        {
            List<KeyValuePair> parameters = new List<KeyValuePair>();
            parameters.Add(new KeyValuePair("@confname", configName));
            parameters.Add(new KeyValuePair("@companyid", companyCode));
            object value = new DatabaseUtil().GetParamValue("select conf_value from configuration where conf_name=@confname and conf_role_id=1 and conf_company_id=@companyid", parameters, "");
            return value.ToString();
        }

        /// <summary>The company_master row of the given company, or null.</summary>
        public static DataRow GetCompanyInfo(int companyId)
        {
            List<KeyValuePair> parameters = new List<KeyValuePair>();
            parameters.Add(new KeyValuePair("@companyid", companyId));
            DataTable dt = new DatabaseUtil().ExecuteParamQuery("select * from company_master where cmp_id=@companyid", parameters);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>The company_master row of the logged-in company, or null.</summary>
        public static DataRow GetCurrentCompanyInfo()
        {
            return GetCompanyInfo(companyCode);
        }
    }
}
