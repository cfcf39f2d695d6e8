/*
 * Builds machine identity strings from WMI hardware data and the registry MachineGuid in several
 * formats, and uses them for license and node registration with a remote CRM service backed by SQL
 * Server. The private readers in systemID feed the public composers, and
 * getSystemIdVersionCollection gathers every variant that succeeds. License.Update reads the
 * registration master row, decrypts the stored license JSON, sends it to the CRM server, saves the
 * answer and reruns the vertical configuration when edition or vertical changed. clientSystem
 * holds one static SQL connection between logIn and logOut, and clientSystemRegister pushes
 * unregistered node_master rows to the CRM and writes their flag back.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
 
using System.Management;
using System.Security.Cryptography;
using System.Windows.Forms;

using System.Data.SqlClient;
using Microsoft.Win32;

using GarreDor.Common;

using Calleria.Tools.Common;
using Calleria.DataSync;

namespace Calleria.Activation
{
    /// <summary>
    /// Each public composer rethrows a helper failure as a new Exception whose message names the
    /// helpers it called, followed by the LicenseExceptionTrace text.
    /// </summary>
    public static class systemID
    {
        /// <summary>
        /// Returns the UUID of the first Win32_ComputerSystemProduct instance. It returns "Isnull"
        /// when the class cannot be created, when enumeration fails, when there are no instances or
        /// when the property is null.
        /// </summary>
        static String UUID()
        {
            String getUserID = "Isnull";
            try
            {
                ManagementClass managClass = null;

                // A construction failure is swallowed and leaves managClass null, so the method
                // falls through to the placeholder instead of throwing.
                try { managClass = new ManagementClass("Win32_ComputerSystemProduct"); }
                catch { }

                if (managClass != null)
                {
                    ManagementObjectCollection oCollection = null;
                    try { oCollection = managClass.GetInstances(); }
                    catch { }

                    if (oCollection != null)
                    {
                        foreach (ManagementObject getID in oCollection)
                        {
                            // The value is reset for each instance, but the break below means only
                            // the first instance is ever read.
                            getUserID = "Isnull";
                            if (getID.Properties["UUID"].Value != null)
                                getUserID = getID.Properties["UUID"].Value.ToString();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex) { throw ex; }
            return getUserID;
        }

        /// <summary>
        /// Joins the ProcessorID of every Win32_processor instance with "~" in enumeration order. A
        /// CPU without an ID contributes "Isnull", so two CPUs with IDs A and B give "A~B". No
        /// instances give an empty string, and WMI errors propagate to the caller.
        /// </summary>
        static string getProcessorIDs()
        {
            string processorIDs = "";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select ProcessorID From Win32_processor");
                ManagementObjectCollection cpuCollection = searcher.Get();
                foreach (ManagementObject processorID in cpuCollection)
                {
                    string individualProcessorID = "Isnull";

                    if (processorID["ProcessorID"] != null)
                    {
                        individualProcessorID = processorID["ProcessorID"].ToString();
                    }
                    // The separator is added only once something has already been appended, so the
                    // result never starts with "~".
                    if (processorIDs.Length > 0)
                    {
                        processorIDs = processorIDs + "~";
                    }
                    processorIDs = processorIDs + individualProcessorID;
                }
            }
            catch (Exception ex)
            { throw ex; }
            return processorIDs; 
        }

        /// <summary>
        /// Formats the uppercased manufacturer, name and serial number of Win32_BIOS as
        /// "{MANUFACTURER-NAME-SERIAL}". Each null property becomes "Isnull". The loop overwrites
        /// the values, so the last instance wins. With no instances the fields stay empty and the
        /// result is "{--}".
        /// </summary>
        static string getWin32BIOS()
        {
            string Win32BIOS = "";
            try
            {
                string manufacturer = string.Empty;
                string name = string.Empty;
                string serialnumber = string.Empty;
                ManagementClass managClass = new ManagementClass("Win32_BIOS");
                ManagementObjectCollection oCollection = managClass.GetInstances();
                foreach (ManagementObject getID in oCollection)
                {
                    manufacturer = "Isnull";
                    if (getID.Properties["Manufacturer"].Value != null)
                        manufacturer = getID.Properties["Manufacturer"].Value.ToString().ToUpper();

                    name = "Isnull";
                    if (getID.Properties["Name"].Value != null)
                        name = getID.Properties["Name"].Value.ToString().ToUpper();

                    serialnumber = "Isnull";
                    if (getID.Properties["SerialNumber"].Value != null)
                        serialnumber = getID.Properties["SerialNumber"].Value.ToString().ToUpper();
                }
                // The string is assembled after the loop, so only the values from the last
                // iteration reach it.
                Win32BIOS = "{" + manufacturer + "-" + name + "-" + serialnumber + "}";
            }
            catch (Exception ex)
            { throw ex; }
            return Win32BIOS; 
        }

        /// <summary>
        /// Builds "NAME-VENDOR-{VERSION}-{UUID}-IDENTIFYINGNUMBER" from the first
        /// Win32_ComputerSystemProduct instance, all uppercased, with "Isnull" for any missing
        /// property. It returns an empty string when WMI reports zero instances.
        /// </summary>
        static string systemIdentifyingNumber()
        {
            string newID = "";

            string UUID = "Isnull";
            string systemIdentifyingNumberID = "Isnull";
            string systemName = "Isnull";
            string systemVendor = "Isnull";
            string systemVersion = "Isnull";

            try
            {
                ManagementClass managClass = null;
                try { managClass = new ManagementClass("Win32_ComputerSystemProduct"); }
                catch (Exception)
                {
                    // When the class cannot be created, newID keeps the all-placeholder form
                    // "Isnull-Isnull-{Isnull}-{Isnull}-Isnull". managClass stays null, so this
                    // string is what gets returned.
                    newID = systemName + "-" + systemVendor + "-{" + systemVersion + "}-{" + UUID + "}-" + systemIdentifyingNumberID;
                }

                if (managClass != null)
                {
                    ManagementObjectCollection oCollection = null;
                    try { oCollection = managClass.GetInstances(); }
                    catch (Exception) {
                        // Enumeration failure likewise leaves the placeholder form in newID, and
                        // the null collection skips straight to the return.
                        newID = systemName + "-" + systemVendor + "-{" + systemVersion + "}-{" + UUID + "}-" + systemIdentifyingNumberID;
                    }

                    if (oCollection != null)
                    {
                        // Zero instances yield an empty string rather than the placeholder form,
                        // so a composer wrapping it produces an empty segment such as "[{}]".
                        if (oCollection.Count.Equals(0))
                        { return ""; }

                        foreach (ManagementObject getID in oCollection)
                        {
                            if (getID.Properties["UUID"].Value != null)
                                UUID = getID.Properties["UUID"].Value.ToString().ToUpper();
                            if (getID.Properties["IdentifyingNumber"].Value != null)
                                systemIdentifyingNumberID = getID.Properties["IdentifyingNumber"].Value.ToString().ToUpper();
                            if (getID.Properties["Name"].Value != null)
                                systemName = getID.Properties["Name"].Value.ToString().ToUpper();
                            if (getID.Properties["Vendor"].Value != null)
                                systemVendor = getID.Properties["Vendor"].Value.ToString().ToUpper();
                            if (getID.Properties["Version"].Value != null)
                                systemVersion = getID.Properties["Version"].Value.ToString().ToUpper();
                            break;
                        }

                        // The vendor text is removed from the version and trimmed, so vendor "ABC"
                        // with version "ABC 1.0" gives "{1.0}". When both are missing, "Isnull" is
                        // removed from "Isnull" and the segment becomes "{}". A blank version also
                        // gives "{}".
                        newID = systemName + "-" + systemVendor + "-{" + (systemVersion.Trim().Equals("")?"":(systemVersion.Replace(systemVendor, "").Trim())) + "}-{" + UUID + "}-" + systemIdentifyingNumberID;
                    }
                }
            }
            catch (Exception ex)
            { throw ex; }
            return newID;
        }

        /// <summary>
        /// Create SecureID by the subject
        /// </summary>
        /// <returns>Return "Name-Vendor-{Version}-{UUID}-IdentifyingNumber"</returns>
        public static string newSystemID()
        {
            // Returns the same string as systemIdentifyingNumber and only rewraps its failures
            // with the "(systemIdentifyingNumber) " prefix and trace.
            try
            { return systemIdentifyingNumber(); }
            catch (Exception ex)
            { throw new Exception("(systemIdentifyingNumber) " + Calleria.Activation.systemID.LicenseExceptionTrace.Trace(ex)); }
        }

        /// <summary>
        /// Get Current machine id.
        /// </summary>
        /// <returns>Machine GUID from the registry, or "Null" when it is missing</returns>
        public static string getMachineGUID()
        {
            // The key is opened in the 64-bit registry view, so a 32-bit process on a 64-bit
            // Windows reads the same MachineGuid as a 64-bit one. A missing subkey or value leaves
            // "Null", while registry exceptions propagate.
            string subkey = @"SOFTWARE\Microsoft\Cryptography";
            string keyName = "MachineGuid";
            string machineGuid = "Null";

            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                RegistryKey sk1 = rk.OpenSubKey(subkey);

                if (sk1 != null)
                {
                    object value = sk1.GetValue(keyName);
                    if (value != null)
                    { machineGuid = value.ToString(); }
                }
            }
            catch (Exception ex) { throw ex; }

            return machineGuid;
        }



        /// <summary>
        /// Create SecureID by the subject
        /// </summary>
        /// <returns>Return "Name-Vendor-{Version}-{UUID}-IdentifyingNumber-ProcessorIDs"</returns>
        /// Version 1.
        public static string getSystemIDVersion1()
        {
            // Appends the "~"-joined processor IDs after a dash. When the product string is empty,
            // the result starts with "-".
            try
            { return systemIdentifyingNumber() + "-" + getProcessorIDs();}
            catch (Exception ex)
            { throw new Exception("(systemIdentifyingNumber & getProcessorIDs) " + Calleria.Activation.systemID.LicenseExceptionTrace.Trace(ex)); }
        }
        /// <summary>
        /// Create SecureID by the subject
        /// </summary>
        /// <returns>Return "[{SystemProduct}][{ProcessorIDs}][{BIOS}]"</returns>
        /// Version 2.
        public static string getSystemIDVersion2()
        {
            // Wraps the product and processor parts in "[{...}]", but the BIOS part only in
            // "[...]" because getWin32BIOS already supplies its braces, e.g.
            // "[{N-V-{1.0}-{U}-I}][{A~B}][{M-N-S}]".
            try
            { return "[{" + systemIdentifyingNumber() + "}][{" + getProcessorIDs() + "}][" + getWin32BIOS() + "]"; }
            catch (Exception ex)
            { throw new Exception("(systemIdentifyingNumber + getProcessorIDs  + getWin32BIOS) " + Calleria.Activation.systemID.LicenseExceptionTrace.Trace(ex)); }
        }
        /// <summary>
        /// Create SecureID by the subject
        /// </summary>
        /// <returns>Return "[{SystemProduct}][{ProcessorIDs}][{BIOS}][{Machine ID}]"</returns>
        /// Version 3.
        public static string getSystemIDVersion3()
        {
            // Extends the version 2 layout with the registry MachineGuid, or "Null", as a fourth
            // "[{...}]" segment.
            try
            { return "[{" + systemIdentifyingNumber() + "}][{" + getProcessorIDs() + "}][" + getWin32BIOS() + "][{" + systemID.getMachineGUID() + "}]"; }
            catch (Exception ex)
            { throw new Exception("(systemIdentifyingNumber + getProcessorIDs  + getWin32BIOS + getMachineGUID) " + Calleria.Activation.systemID.LicenseExceptionTrace.Trace(ex)); }
        }
        /// <summary>
        /// Create SecureID by the subject
        /// </summary>
        /// <returns>Return "[{Machine ID}]"</returns>
        /// Version 4.
        public static string getSystemIDVersion4()
        {
            // Uses only the MachineGuid, bracketed as "[{guid}]", or "[{Null}]" when the value is
            // absent.
            try
            { return "[{" + systemID.getMachineGUID() + "}]"; }
            catch (Exception ex)
            { throw new Exception("getMachineGUID " + Calleria.Activation.systemID.LicenseExceptionTrace.Trace(ex)); }
        }

        /// <summary>
        /// Create SecureID by the subject
        /// </summary>
        /// <returns>Return "Machine ID"</returns>
        public static string getSystemIDVersion5()
        {
            // Returns the bare MachineGuid, or "Null" when it is absent; NewVersionSystemID.get
            // delegates here.
            try
            { return systemID.getMachineGUID(); }
            catch (Exception ex)
            { throw new Exception("getMachineGUID " + Calleria.Activation.systemID.LicenseExceptionTrace.Trace(ex)); }
        }
        /// <summary>
        /// Create SecureID by the subject
        /// </summary>
        /// <returns>Return "md5(~ALMIGHTY~{UUID}~SECUREGEN~)"</returns>
        public static string customUUID()
        {
            // Wraps the WMI UUID between fixed marker strings and hashes the result through
            // CRMHash, giving 32 uppercase hex characters. A missing UUID hashes the fixed
            // placeholder text.
            try
            { 
                string secureID = UUID();
                return CRMHash.hashValue(("~ALMIGHTY~" + secureID + "~SECUREGEN~")); }
            catch (Exception ex)
            { throw new Exception("(UUID) " + Calleria.Activation.systemID.LicenseExceptionTrace.Trace(ex)); }
        }

        /// <summary>
        /// Calls the generators in a fixed order and adds only those that return. A failing
        /// generator is skipped, so the list can hold fewer than seven entries and positions shift,
        /// which means an index does not identify a format.
        /// </summary>
        public static List<string> getSystemIdVersionCollection()
        {
            List<string> collection = new List<string>();
            string defaulException = "";
            try { collection.Add(customUUID()); } catch (Exception ex) { defaulException = ex.Message; }
            try { collection.Add(newSystemID()); } catch (Exception ex) { defaulException = ex.Message; }
            try { collection.Add(getSystemIDVersion1()); } catch (Exception ex) { defaulException = ex.Message; }
            try { collection.Add(getSystemIDVersion2()); } catch (Exception ex) { defaulException = ex.Message; }
            try { collection.Add(getSystemIDVersion3()); } catch (Exception ex) { defaulException = ex.Message; }
            try { collection.Add(getSystemIDVersion4()); } catch (Exception ex) { defaulException = ex.Message; }
            try { collection.Add(getSystemIDVersion5()); } catch (Exception ex) { defaulException = ex.Message; }
            
            return collection;
        }

        /// <summary>
        /// Formats an exception's message, source and stack trace for the rethrown messages above,
        /// and returns an empty string for null.
        /// </summary>
        private static class LicenseExceptionTrace
        {
            public static string Trace(Exception exp)
            {
                if (exp == null) { return ""; }

                return string.Format(ExceptionFormatString, exp.Message, Environment.NewLine, exp.Source, exp.StackTrace);
            }
            
            /// <summary>
            /// Placeholder {1} is reused, so a newline follows each of the three parts.
            /// </summary>
            private static readonly string ExceptionFormatString = "Exception message: {0}{1}Exception Source: {2}{1}Exception StackTrace: {3}{1}";
        }
    }

    /// <summary>
    /// Delegates to getSystemIDVersion5, so it yields the raw MachineGuid or "Null".
    /// </summary>
    public static class NewVersionSystemID
    {
        public static string get()
        { return systemID.getSystemIDVersion5(); }
    }

    public static class CRMHash
    {

        /// <summary>
        /// The input is encoded as ASCII before hashing, so any non-ASCII character becomes "?" and
        /// different inputs can hash alike.
        /// </summary>
        public static string hashValue(string sSourceData)
        {
            byte[] tmpSource;
            byte[] tmpHash;

            tmpSource = System.Text.ASCIIEncoding.ASCII.GetBytes(sSourceData);
            tmpHash = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(tmpSource);

            return ByteArrayToString(tmpHash);
        }

        /// <summary>
        /// Turns each byte into two uppercase hex digits, so 0x0A becomes "0A" and a 16-byte MD5
        /// digest becomes 32 characters. The builder's initial capacity is only a hint and grows as
        /// needed.
        /// </summary>
        static string ByteArrayToString(byte[] arrInput)
        {
            int i;
            System.Text.StringBuilder sOutput = new System.Text.StringBuilder(arrInput.Length);
            for (i = 0; i < arrInput.Length; i++)
            {
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();
        }
    }

    public static class License
    {
        /// <summary>
        /// Acts only when isServer is true and the internet is reachable, and otherwise returns an
        /// empty string. It returns the raw CRM response, "Offline registered.", or an empty string
        /// when no request was made.
        /// </summary>
        public static string Update(bool isServer, string sqlconnection)
        {
            string ret = "";
            SqlConnection updateInfoConnection = null;
            if (isServer)
            {
                if (Calleria.Tools.Common.InternetCommon.IsInternetAvailable())
                {
                    // The system ID check runs before the registration master row is read.
                    LicenseVerification.CheckSystemIDWithMigrateNewSystemId();

                    updateInfoConnection = new SqlConnection(sqlconnection);
                    SqlCommand dbCom1 = new SqlCommand();
                    DataTable tblApp = new DataTable();
                    updateInfoConnection.Open();
                    dbCom1.CommandType = CommandType.Text;
                    // The nolock table hint is appended to the end of the helper's statement, so
                    // it requires that statement to end with the table reference. The read does
                    // not wait on locks.
                    dbCom1.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(updateInfoConnection) + " with(nolock)";
                    dbCom1.Connection = updateInfoConnection;
                    tblApp.Load(dbCom1.ExecuteReader());
                    dbCom1.Dispose(); updateInfoConnection.Close();

                    // Only the first row of the registration master is used.
                    if (tblApp.Rows.Count > 0)
                    {
                        string registrationStatus = tblApp.Rows[0]["rm_regstatus"].ToString();
                        string dataString = tblApp.Rows[0]["rm_data"].ToString();
                        string version = tblApp.Rows[0]["rm_version"].ToString();
                        // A null or unparsable last-login value throws here, outside the try
                        // below, and the exception reaches the caller. "hh" is the 12-hour clock,
                        // so 14:05:09 formats as 02:05:09.
                        string PresentUpdateInfoDateTime = Convert.ToDateTime(tblApp.Rows[0]["rm_lastlogindate"].ToString()).ToString("yyyy-MM-dd hh:mm:ss");
                        
                        // This default object is what gets sent onward when rm_data is empty.
                        objActivationResponce objInputLicense = new objActivationResponce()
                        {
                            Error = false,
                            Message = ""
                        };

                        if (dataString.Trim().Length > 0)
                        {
                            // The stored license is decrypted and parsed, then enriched with the
                            // whole node_master table serialized to JSON. The list passed to the
                            // converter holds the replacement pairs it uses.
                            dataString = Calleria.Tools.Common.CryptoEngineForLicense.Decrypt(dataString);
                            objInputLicense = CRMDataContract.json_To_objActivationResponce(dataString);

                            DataTable dtNode = LicenceSQL.getDataTable("select * from node_master", false);
                            objInputLicense.NodeMasterJson = Calleria.DataSync.Convertion.DataTableToJsonWithJsonNet(dtNode, new List<string>() { "[,(", "],)" });
                        }

                        objInputLicense.CurrentVersion = version;
                        objInputLicense.UserLastAccessDate = PresentUpdateInfoDateTime;
                        
                        // An offline-registered license returns immediately, without contacting
                        // the CRM.
                        if (objInputLicense.OfflineRegistered)
                        {
                            ret = "Offline registered.";
                        }
                        else
                        {
                            // The CRM request is made only when the status is exactly "Completed"
                            // (case-sensitive) and the license carries a positive CustomerId.
                            if ((registrationStatus.Equals("Completed")) && (objInputLicense.CustomerId > 0))
                            {
                                string jsonActivateProductDetails = objInputLicense.ActivateProductDetails;
                                lstActivateProductDetails objActivateProductDetails = CRMDataContract.json_To_objActivateProductDetails(jsonActivateProductDetails);

                                if (objActivateProductDetails.ActivateProductDetails != null)
                                {
                                    try
                                    {
                                        objInputLicense.OTPTagID = 2;

                                        string licenseErrorMessage = "";
                                        // A non-empty error message is thrown and caught by the
                                        // handler below. The value already assigned to ret is
                                        // still returned by Update.
                                        ret = CRMServerRequest.crmLicenseInfo(objInputLicense, out licenseErrorMessage);
                                        if (licenseErrorMessage.Trim().Length > 0)
                                        { throw new Exception(licenseErrorMessage); }

                                        if (!ret.Equals(""))
                                        {
                                            // The response is parsed again, and the license key
                                            // file is saved only if the response's Error flag is
                                            // false.
                                            objActivationResponce objInputLicenseStatus = CRMDataContract.json_To_objActivationResponce(ret);
                                            if (!objInputLicenseStatus.Error)
                                            {
                                                licenseKeyFile.saveLicenseKeyData(ret, true, true, false, "");

                                                bool isVerticalChange = false;
                                                // A change in either EditionID or VerticalID between
                                                // the stored and the returned license triggers the
                                                // parameterless dbo.setverticalconfig procedure on a
                                                // fresh connection.
                                                if (!objInputLicenseStatus.EditionID.Equals(objInputLicense.EditionID)) { isVerticalChange = true; }
                                                if (!objInputLicenseStatus.VerticalID.Equals(objInputLicense.VerticalID)) { isVerticalChange = true; }

                                                if (isVerticalChange)
                                                {
                                                    updateInfoConnection = new SqlConnection(sqlconnection);
                                                    SqlCommand dbCom = new SqlCommand("dbo.setverticalconfig", updateInfoConnection);
                                                    updateInfoConnection.Open();
                                                    dbCom.CommandType = CommandType.StoredProcedure;
                                                    dbCom.Connection = updateInfoConnection;
                                                    dbCom.ExecuteNonQuery();
                                                    dbCom.Dispose(); updateInfoConnection.Close();
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures in the CRM exchange are logged and swallowed.
                                        // Failures earlier in the method, such as the database
                                        // read or decryption, propagate to the caller.
                                        new Log().WriteServerIISErrorLog("LicenseUpdate", ex);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }
    }

    /// <summary>
    /// The static connection is shared by logIn and logOut. logOut before any logIn dereferences
    /// the null field and throws.
    /// </summary>
    public static class clientSystem
    {
        static SqlConnection sqlClientCon = null;

        public static void logIn()
        {
            // The INI file is read first because every builder field below comes from
            // GlobalVariables.
            GlobalVariables.ReadINI();
            SqlConnectionStringBuilder sqlBuilder = new SqlConnectionStringBuilder();
            sqlBuilder.DataSource = GlobalVariables.SQLServerDataSource;
            sqlBuilder.UserID = GlobalVariables.SqlUserId;
            sqlBuilder.Password = GlobalVariables.SqlPassword;
            sqlBuilder.PersistSecurityInfo = true;
            sqlBuilder.InitialCatalog = GlobalVariables.SqlDatabaseName;
            if (GlobalVariables.IsServer)
            {
                // The prefix becomes the host name SQL Server reports for this session, so server
                // and client sessions can be told apart.
                sqlBuilder.WorkstationID = "VSTS-" + Environment.MachineName;
            }
            else
            {
                // A client is validated before connecting and throws when the configured server
                // name or IP is this machine.
                clientSystem.validateServerNameIPvsClientNameIP(GlobalVariables.ServerName);

                sqlBuilder.WorkstationID = "VSTC-" + Environment.MachineName;
            }
            sqlBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();
            sqlClientCon = new SqlConnection(sqlBuilder.ConnectionString);
            sqlClientCon.Open();
            // Clearing the builder does not affect the connection, which already holds its own
            // connection string.
            sqlBuilder.Clear();
        }
        
        /// <summary>
        /// Compares the configured server, case-insensitively and with or without a trailing
        /// backslash, to this machine's name, so "PC1\" matches a machine named pc1. A name match
        /// throws before the IP lookup. Otherwise the value is compared to the primary IP, and a
        /// match there throws as well.
        /// </summary>
        public static void validateServerNameIPvsClientNameIP(string serverNameIP)
        {
            bool ControlMate = false;
            if (serverNameIP.ToLower().Equals(Environment.MachineName.ToLower())) { ControlMate = true; }
            else if (serverNameIP.ToLower().Equals(Environment.MachineName.ToLower() + @"\")) { ControlMate = true; }
            if (ControlMate) { throw new Exception("Server Name and Client Name is same. Please change client system name then try again."); }
            common objCommon = new common();
            string srverNameIP = objCommon.getCurrentSystemPraimaryIP().ToString();
            if (serverNameIP.Equals(srverNameIP.ToString())) { ControlMate = true; }
            else if (serverNameIP.ToLower().Equals(srverNameIP.ToString() + @"\")) { ControlMate = true; }
            if (ControlMate) { throw new Exception("Server IP and Client IP is same. Please change client system IP then try again."); }
        }
        
        public static void logOut()
        {
            // The field is nulled after disposal, so the next logIn starts from a new connection
            // object.
            sqlClientCon.Close();
            sqlClientCon.Dispose();
            sqlClientCon = null;
        }
    }

    public static class clientSystemRegister
    {
        /// <summary>
        /// Builds the connection the same way as logIn but with the plain machine name as
        /// workstation and without the server/client check. It registers every node_master row that
        /// has a secure ID and nm_crm_register = 0 with the CRM. Any exception is logged under this
        /// method's name and not rethrown.
        /// </summary>
        public static void updateCRM()
        {
            try
            {
                GlobalVariables.ReadINI();
                SqlConnectionStringBuilder sqlBuilder = new SqlConnectionStringBuilder();
                sqlBuilder.DataSource = GlobalVariables.SQLServerDataSource;
                sqlBuilder.UserID = GlobalVariables.SqlUserId;
                sqlBuilder.Password = GlobalVariables.SqlPassword;
                sqlBuilder.PersistSecurityInfo = true;
                sqlBuilder.InitialCatalog = GlobalVariables.SqlDatabaseName;
                sqlBuilder.WorkstationID = Environment.MachineName;
                sqlBuilder.ApplicationName = SQLConnection.getConnectionApplicationName();

                SqlConnection updateInfoConnection = new SqlConnection(sqlBuilder.ConnectionString);
                updateInfoConnection.Open();
                // The current license supplies the CRMId and CustomerId sent with every node.
                objActivationResponce objInputLicense = RegistrationLicenseData.getData("");
                // changeDate is nm_modifieddate when at least one day boundary lies between
                // creation and modification, and nm_createddate otherwise. Created at 23:00 and
                // modified at 01:00 the next day counts as 1, so the modified date is used.
                SqlCommand dbCom1 = new SqlCommand(@"select nm_name, nm_system_name, nm_secureid, nm_old_secureid, nm_createddate, nm_modifieddate, case when datediff(day,nm_createddate,nm_modifieddate)>0 then nm_modifieddate else nm_createddate end changeDate,
                        nm_installedby_code, nm_crm_register from node_master 
                        where isnull(nm_secureid,'')<>'' and nm_crm_register=0", updateInfoConnection);
                dbCom1.CommandType = CommandType.Text;
                DataTable tblApp = new DataTable();
                tblApp.Load(dbCom1.ExecuteReader());
                updateInfoConnection.Close();

                if (tblApp.Rows.Count > 0)
                {
                    foreach (DataRow dr in tblApp.Rows)
                    {
                        objInstallationSystemHistory objInstNodeInfo = new objInstallationSystemHistory()
                        {
                            CRMId = objInputLicense.CRMId,
                            CustomerId = objInputLicense.CustomerId,
                            SecureId = dr["nm_secureid"].ToString(),
                            OldSecureId = dr["nm_old_secureid"].ToString(),
                            NodeName = dr["nm_name"].ToString(),
                            SystemName = dr["nm_system_name"].ToString(),
                            Error = false,
                            Message = "",
                            AffectedInCRM = false,
                            InstalledbyID = Convert.ToInt64((dr["nm_installedby_code"].ToString())),
                            CreatedDate = Convert.ToDateTime((dr["changeDate"].ToString())).ToString("yyyy-MM-dd HH:mm:ss"),
                            IsSurrenderProcess = false
                        };
                        objInstallationSystemHistory objInstNodeInfoResponce = CRMServerRequest.RegisterSystemToCRM(objInstNodeInfo);
                        // The flag is set only in the in-memory table, and only for nodes the CRM
                        // reports as affected.
                        if (objInstNodeInfoResponce.AffectedInCRM) { dr["nm_crm_register"] = true; }
                    }

                    updateInfoConnection = new SqlConnection(sqlBuilder.ConnectionString);
                    updateInfoConnection.Open();
                    // The command builder derives its update statement from this same select, so
                    // the statement must stay compatible with the columns of the loaded table.
                    SqlDataAdapter dbCom1Obj1 = new SqlDataAdapter(@"select nm_name, nm_system_name, nm_secureid, nm_old_secureid, nm_createddate, nm_modifieddate, case when datediff(day,nm_createddate,nm_modifieddate)>0 then nm_modifieddate else nm_createddate end changeDate,
                            nm_installedby_code, nm_crm_register from node_master where isnull(nm_secureid,'')<>'' and nm_crm_register=0", updateInfoConnection);
                    using (SqlCommandBuilder cb = new SqlCommandBuilder(dbCom1Obj1))
                    {
                        // Fill adds freshly read rows as unchanged, and Update then writes back
                        // only modified rows, which are the ones flagged above.
                        dbCom1Obj1.Fill(tblApp);
                        dbCom1Obj1.Update(tblApp);
                        updateInfoConnection.Close();
                    }

                }
                // The builder is cleared only on success. On failure the catch below logs the
                // exception under this method's name.
                sqlBuilder.Clear();
            }
            catch (Exception ex) { new Log().WriteLicenseErrorLog("clientSystemRegister.updateCRM", ex); }
        }
    }
}
