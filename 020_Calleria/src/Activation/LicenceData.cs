using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GarreDor.Common;
using Calleria.Tools.Common;

// The licence data helpers of Calleria.Activation that no folder holds: members the suite calls, worked out from
// their callers. The licence itself is what the CRM licence server sent, kept encrypted in registration_master.rm_data.
namespace Calleria.Activation
{
    /// <summary>
    /// The select lists of the licence-related tables (the columns the licence checks read).
    /// </summary>
    public static class LicenseRelatedTableFieldsCollection
    {
        public static string getSelectRegistrationMaster(SqlConnection sqlConnection)
        {
            return "select * from registration_master";
        }

        public static string getSelectCompanyMaster(SqlConnection sqlConnection)
        {
            return "select * from company_master";
        }
    }

    /// <summary>
    /// The server's SQL connection settings (Config.ini, through GlobalVariables) and a query helper on them.
    /// </summary>
    public static class LicenceSQL
    {
        public static string Server { get { GlobalVariables.ReadINI(); return GlobalVariables.ServerName; } }
        public static string Instance { get { GlobalVariables.ReadINI(); return GlobalVariables.SqlInstanceName; } }
        public static string Port { get { GlobalVariables.ReadINI(); return GlobalVariables.SqlPort; } }
        public static string UserID { get { GlobalVariables.ReadINI(); return GlobalVariables.SqlUserId; } }
        public static string Password { get { GlobalVariables.ReadINI(); return GlobalVariables.SqlPassword; } }

        static SqlConnection connection;

        /// <summary>Runs a query on the server database; keepConnectionOpen keeps the connection for the next call.</summary>
        public static DataTable getDataTable(string query, bool keepConnectionOpen)
        {
            if (connection == null || connection.State != ConnectionState.Open)
            {
                connection = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
            }
            DataTable dt = new DataTable();
            using (SqlCommand cmd = new SqlCommand(query, connection))
            {
                dt.Load(cmd.ExecuteReader());
            }
            if (!keepConnectionOpen)
            {
                closeConnection();
            }
            return dt;
        }

        /// <summary>Closes a connection the caller opened for a licence query.</summary>
        public static void closeConnection(SqlConnection sqlConnection)
        {
            SQLConnection.Close(sqlConnection);
        }

        public static void closeConnection()
        {
            if (connection != null)
            {
                SQLConnection.Close(connection);
                connection = null;
            }
        }
    }

    /// <summary>
    /// The licence kept in registration_master: rm_data decrypted and read as the CRM activation reply.
    /// </summary>
    public static class RegistrationLicenseData
    {
        public static objActivationResponce getData(string sqlConnectionString = "")
        {
            if (sqlConnectionString.Equals(""))
            {
                sqlConnectionString = SQLConnection.getServerConnection(500, "");
            }
            DataTable dt = new DataTable();
            SqlConnection tconn = SQLConnection.Open(sqlConnectionString);
            try
            {
                using (SqlCommand cmd = new SqlCommand(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)", tconn))
                {
                    dt.Load(cmd.ExecuteReader());
                }
            }
            finally
            {
                SQLConnection.Close(tconn);
            }
            if (dt.Rows.Count == 0 || dt.Rows[0]["rm_data"].ToString().Trim().Equals(""))
            {
                return new objActivationResponce() { Error = true, Message = "Registration details not found." };
            }
            return CRMDataContract.json_To_objActivationResponce(CryptoEngineForLicense.Decrypt(dt.Rows[0]["rm_data"].ToString()));
        }
    }

    /// <summary>
    /// Keeps a licence reply of the CRM licence server in registration_master (rm_data, encrypted as the readers
    /// expect). The registration's other columns and its hash are the CRM registration's and are not rewritten here.
    /// </summary>
    public static class licenseKeyFile
    {
        /// <param name="jsonData">objActivationResponce JSON as the CRM server sent it</param>
        /// <param name="updateNodeMaster">also mark this system's node_master row as registered in CRM</param>
        /// <param name="showMessage">tell the user when saving fails</param>
        /// <param name="useConnection">save through sqlConnectionString instead of the server connection</param>
        public static void saveLicenseKeyData(string jsonData, bool updateNodeMaster, bool showMessage, bool useConnection, string sqlConnectionString)
        {
            try
            {
                objActivationResponce oar = CRMDataContract.json_To_objActivationResponce(jsonData);
                string connection = useConnection ? sqlConnectionString : SQLConnection.getServerConnection(500, "");
                SqlConnection tconn = SQLConnection.Open(connection);
                try
                {
                    using (SqlCommand cmd = new SqlCommand("update registration_master set rm_data=@rm_data where rm_customerid=@rm_customerid", tconn))
                    {
                        cmd.Parameters.AddWithValue("@rm_data", CryptoEngineForLicense.Encrypt(jsonData));
                        cmd.Parameters.AddWithValue("@rm_customerid", oar.CustomerId);
                        cmd.ExecuteNonQuery();
                    }
                    if (updateNodeMaster)
                    {
                        using (SqlCommand cmd = new SqlCommand("update node_master set nm_crm_register=1 where nm_secureid=@nm_secureid", tconn))
                        {
                            cmd.Parameters.AddWithValue("@nm_secureid", NewVersionSystemID.get());
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                finally
                {
                    SQLConnection.Close(tconn);
                }
            }
            catch (Exception ex)
            {
                new Log().WriteLicenseErrorLog("saveLicenseKeyData", ex);
                if (showMessage)
                {
                    MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }

    /// <summary>
    /// An offline registration sent again to the CRM server (to turn it online); returns registration_master.
    /// </summary>
    public static class offlineCRMRegister
    {
        public static DataTable RegisterForOfflineToCRM(objActivationResponce oar)
        {
            string error;
            string jsonText = CRMServerRequest.crmRegister(CRMDataContract.objActivationResponce_To_JSON(oar), true, false, out error);
            if (error.Equals("") && !string.IsNullOrEmpty(jsonText) && !CRMDataContract.json_To_objActivationResponce(jsonText).Error)
            {
                licenseKeyFile.saveLicenseKeyData(jsonText, false, false, false, "");
            }
            return LicenceSQL.getDataTable(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(null), false);
        }
    }

    /// <summary>
    /// The state (and its country) a GST number belongs to: its first two digits are the state's GST code.
    /// </summary>
    public static class GSTVsState
    {
        public static DataRow getGSTIdBaseStateCountryDetail(string gstNumber)
        {
            int gstId;
            if (gstNumber == null || gstNumber.Length < 2 || !int.TryParse(gstNumber.Substring(0, 2), out gstId))
            {
                return null;
            }
            DataTable dt = new DataTable();
            SqlConnection tconn = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
            try
            {
                using (SqlCommand cmd = new SqlCommand("select s.sm_id, s.sm_GSTID, s.sm_name, s.sm_shtName, s.sm_type, c.cm_name from state_master s left join country_master c on c.cm_id=s.sm_cm_id where s.sm_GSTID=@gstid", tconn))
                {
                    cmd.Parameters.AddWithValue("@gstid", gstId);
                    dt.Load(cmd.ExecuteReader());
                }
            }
            finally
            {
                SQLConnection.Close(tconn);
            }
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }
    }

    /// <summary>
    /// Config.ini of an install folder (section [Config], the file GlobalVariables.ReadINI reads).
    /// </summary>
    public static class ConfigIni
    {
        public static void writeConfigIniFile(string installPath, string key, string value, bool showMessage = true)
        {
            try
            {
                new IniFile(installPath + "\\" + GlobalVariables.ConfigIniFileName).Write(key, value, GlobalVariables.ConfigIniSection);
            }
            catch (Exception ex)
            {
                if (!showMessage) { throw; }
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static string ConfigIniFileKeyValue(string installPath, string key)
        {
            return new IniFile(installPath + "\\" + GlobalVariables.ConfigIniFileName).Read(key, GlobalVariables.ConfigIniSection);
        }
    }

    /// <summary>
    /// While a service pack or a database restore runs, kills every second the other SQL Server sessions (all but
    /// the workstation ids in excludeWorkstationID, a quoted SQL list like 'VSTSP','host'), until stopKillSPID.
    /// process is the System.Threading.Timer callback.
    /// </summary>
    public static class KillSPID
    {
        public static string excludeWorkstationID = "";
        public static bool stopKillSPID = false;

        public static void process(object state)
        {
            if (stopKillSPID) { return; }
            try
            {
                GlobalVariables.ReadINI();
                SQLDB.KillAllSPID(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, excludeWorkstationID);
            }
            catch (Exception ex)
            {
                new Log().WriteErrorLog(ex);
            }
        }
    }

    public static class registrationCRM
    {
        /// <summary>Trial days when the CRM licence gives none for the customer.</summary>
        public static int default_crm_trial_allow_max_days = 30;
    }

    /// <summary>
    /// Starts the apply-downloaded-service-pack program (Bin\Calleria.ApplyDownloadServicePack.exe) with its run
    /// arguments ("autosp|hotsp dbVersion exeVersion"), elevated, without waiting.
    /// </summary>
    public static class RunApplyDownloadServicePack
    {
        public static void Start(string installPath, string arguments)
        {
            systemAPI.excuteRunProcessAsAdministrator(installPath + @"\Bin\Calleria.ApplyDownloadServicePack.exe", arguments, true);
        }
    }
}
