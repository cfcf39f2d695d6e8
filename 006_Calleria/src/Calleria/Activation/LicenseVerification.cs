/*
 * Decides whether the application, its add-ons and third-party products may run, using license
 * data kept encrypted in the first row of registration_master and refreshed from the CRM server.
 * Many methods reread that row, decrypt rm_data with CryptoEngineForLicense, turn the JSON into an
 * objActivationResponce and compare its fields with this machine's system ids, the add-on lists,
 * dates and hash values. LicenseCheck is the start-up entry: it checks install files, registry and
 * database state, then runs the system id, checksum, trial, ASA and client-count checks in that
 * order, writes corrected columns back and finishes with best-effort maintenance steps. The system
 * id helpers return true or throw, and their callers catch the exception to get a boolean, while
 * the start-up checks report through modal windows and return false. Shared state is two static
 * helpers plus GlobalVariables, which many methods refresh with ReadINI before reading connection
 * or server settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Linq;
using GarreDor.Common;
using Calleria.Tools.Common;
using Calleria.DataSync;
using System.IO;
using GarreDor.Utilities;
using System.Windows.Forms;
using System.Threading;

namespace Calleria.Activation
{
    /// <summary>
    /// License and other verification
    /// </summary>
    public static class LicenseVerification
    {
        #region Global Variables
        /// <summary>
        /// Shared helper used only for getInstallPath, which writeSetupConfigIni and LicenseCheck
        /// both call to find the folder that must hold SetupConfig.ini and Config.ini. It is
        /// created once with the class and shared by every caller.
        /// </summary>
        static common pv_common = new common();
        /// <summary>
        /// Shared logger for failures that are swallowed rather than shown, such as the online part
        /// of updateCRMLinceseData and the maintenance steps near the end of LicenseCheck. Some
        /// branches create their own Log instance instead of using this one.
        /// </summary>
        static Log pvlog = new Log();
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit between single quotes in the hand-built
        /// SQL text below; for example ab'c becomes ab''c. A null value becomes an empty string, so
        /// the resulting literal is just two quotes.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Loads the stored license through RegistrationLicenseData.getData with the given
        /// connection string and maps its ServerType through the integer overload below, so the
        /// result is one of HQ, OS, HO or the empty string.
        /// </summary>
        public static string getLicenseServerType(string sqlConnection)
        {
            objActivationResponce oar = RegistrationLicenseData.getData(sqlConnection);
            return getLicenseServerType(oar.ServerType);
        }

        /// <summary>
        /// Get license server type from ServerType Variable in License Response. 
        /// If Server Type 1 then retrun Head Quater office(HQ). 
        /// If Server Type 2 then retrun OS office(OS). 
        /// If Server Type 3 then retrun common office(HO).
        /// Otherwise retrun empty.
        /// </summary>
        /// <param name="ServerType"></param>
        /// <returns></returns>
        public static string getLicenseServerType(int ServerType)
        {
            // Only the values 1, 2 and 3 have codes. Zero, a negative number or anything above 3
            // falls through to the empty string, so an empty result is how a caller can tell that
            // the type is unknown.
            if (ServerType.Equals(1))
            {
                return "HQ";
            }
            else if (ServerType.Equals(2))
            {
                return "OS";
            }
            else if (ServerType.Equals(3))
            {
                return "HO";
            }
            else
            {
                return "";
            }
        }

        #region Check Server and Client License Related Informations
        /// <summary>
        /// Check Respective Multiserver Client SysytemId in CRM. If Different then throw a exception.
        /// </summary>
        /// <param name="SqlConnectionString">Server System Sql sConnection string</param>
        public static void checkMserverCRMRegisteredLicenseData(string SqlConnectionString)
        {
            // Set once any entry in the multi-server client list carries the secure id of this
            // machine; it decides between a normal return and the mismatch exception at the end.
            bool matchFound = false;
            // Only row 0 of registration_master is read. On an empty table Rows[0] throws, and the
            // exception goes to the caller; LicenseCheck shows its message in a window and stops
            // start-up.
            DataTable dtRegistration = SQLDT.dataTable("select rm_data, rm_customerid from registration_master", SqlConnectionString, 500);
            long customerId = Convert.ToInt64(dtRegistration.Rows[0]["rm_customerid"].ToString());
            string jsonData = dtRegistration.Rows[0]["rm_data"].ToString();
            // rm_data holds the license JSON encrypted; it must be decrypted before
            // CRMDataContract can turn it into an objActivationResponce.
            jsonData = CryptoEngineForLicense.Decrypt(jsonData);
            objActivationResponce oar_serverSavedInfo = CRMDataContract.json_To_objActivationResponce(jsonData);

            // A null list counts as empty. When the saved license has no multi-server client list,
            // the current license is fetched from CRM by customer id without saving it, and that
            // copy replaces the local one for the checks below.
            string MultiServerClientDetails = oar_serverSavedInfo.MultiServerClientDetails ?? "";
            if (MultiServerClientDetails.Equals(""))
            {
                // An Error response is thrown inside this try and caught by the catch below, so it
                // is wrapped a second time; the caller always receives one exception whose message
                // starts with the CRM-check text.
                try
                {
                    objActivationResponce oarLic = getObjLinceseData(oar_serverSavedInfo.CustomerId, false);
                    if (!oarLic.Error)
                        oar_serverSavedInfo = oarLic;
                    else
                        throw new Exception("Multi server client registration license data checking from CRM server message is " + oarLic.Message);
                }
                catch (Exception ex)
                {
                    throw new Exception("Multi server client registration license data checking from CRM server exception is " + ex.Message);
                }
            }
            // Read again after the possible CRM refresh. If CRM has no list either, the
            // registration is treated as missing and an exception is thrown.
            MultiServerClientDetails = oar_serverSavedInfo.MultiServerClientDetails ?? "";
            if (MultiServerClientDetails.Equals(""))
            {
                throw new Exception("Multi Server Client Registration Information Not Found In CRM.");
            }
            else
            {
                // Parses the JSON list and compares each entry's SecureId with
                // NewVersionSystemID.get(), not with the id collection that
                // CheckPrimaryServerSystemID walks. The first equal entry ends the loop.
                objMultiServerClientList objMultiServerClientList = CRMDataContract.json_To_objMultiServerClientList(MultiServerClientDetails);
                List<objMultiSeverClientProperties> multiServerClientList = objMultiServerClientList.MultiServerClientList;
                foreach (objMultiSeverClientProperties msProperty in multiServerClientList)
                {
                    if (msProperty.SecureId.Equals(NewVersionSystemID.get()))
                    {
                        matchFound = true;
                        break;
                    }
                }
                // The method returns normally only after a match; every other outcome leaves
                // through an exception, which is how callers learn the result.
                if (!matchFound)
                {
                    throw new Exception("Multi Server Client Registration Information Not Match In CRM.");
                }
            }

        }

        /// <summary>
        /// Update CRM License Data in Registration Master Table
        /// </summary>
        /// <param name="SqlConnectionString">Server System Sql sConnection string</param>
        public static void updateCRMLinceseData(string SqlConnectionString)
        {
            // Every failure, including an empty table or a decrypt error, is swallowed by the
            // outer catch, so this refresh never stops its caller. Failures in the online part are
            // written to the license error log first.
            try
            {
                DataTable dtRegistration = SQLDT.dataTable("select rm_data, rm_customerid from registration_master", SqlConnectionString, 500);
                long customerId = Convert.ToInt64(dtRegistration.Rows[0]["rm_customerid"].ToString());
                string jsonData = dtRegistration.Rows[0]["rm_data"].ToString();
                jsonData = CryptoEngineForLicense.Decrypt(jsonData);
                objActivationResponce oar_serverSavedInfo = CRMDataContract.json_To_objActivationResponce(jsonData);
                /* Start CRM Auto Signup 2015-12-24*/
                if (customerId > 1)
                {
                    /*Check Internet Availability*/
                    if (InternetCommon.IsInternetAvailable())
                    {
                        // Reached only when the stored customer id is above 1 and an internet
                        // connection is reported; otherwise the method ends having changed
                        // nothing.
                        try
                        {
                            // An offline registration is first pushed to CRM through
                            // offlineCRMRegister. The rm_data of the returned table replaces the
                            // in-memory license, so the test below sees whether the registration
                            // is now online; failures in the push are ignored.
                            if (oar_serverSavedInfo.OfflineRegistered)
                            {
                                try
                                {
                                    /*Check Offline Register Data has converted to online mode or not. Registered count increased in server or not*/
                                    DataTable dtRegData = offlineCRMRegister.RegisterForOfflineToCRM(oar_serverSavedInfo);
                                    jsonData = dtRegData.Rows[0]["rm_data"].ToString();
                                    string decryptJsonData = CryptoEngineForLicense.Decrypt(jsonData);
                                    oar_serverSavedInfo = CRMDataContract.json_To_objActivationResponce(decryptJsonData);
                                }
                                catch { }
                            }
                            /*if offline registered then stop updateCRMLinceseData method*/
                            if (oar_serverSavedInfo.OfflineRegistered)
                                return;

                            /*Check License Update from CRM Server*/
                            string url = "";
                            // When the license is still marked offline after that attempt, the
                            // method has already returned. Otherwise the latest license for this
                            // customer id is requested with OTPTagID 2; an empty reply or an Error
                            // reply leaves the stored license unchanged.
                            string jsonData_nw = CRMServerRequest.crmLicenseInfo(new objActivationResponce() { CustomerId = customerId, OTPTagID = 2 }, out url);
                            objActivationResponce oar_updatedData;

                            if (!jsonData_nw.Equals(""))
                            {
                                oar_updatedData = CRMDataContract.json_To_objActivationResponce(jsonData_nw);
                                // On success a few locally held fields overwrite the CRM values
                                // before saving: SwitchToEdition and DemoTool always, and the
                                // vertical and edition fields only when CRMCategoryID is above 1,
                                // so for those categories the local edition survives a refresh.
                                if (!oar_updatedData.Error)
                                {
                                    /*Switch to Edution Special Action Related Update */
                                    oar_updatedData.SwitchToEdition = oar_serverSavedInfo.SwitchToEdition;
                                    oar_updatedData.DemoTool = oar_serverSavedInfo.DemoTool;
                                    if (oar_updatedData.CRMCategoryID > 1)
                                    {
                                        oar_updatedData.Vertical = oar_serverSavedInfo.Vertical;
                                        oar_updatedData.VerticalID = oar_serverSavedInfo.VerticalID;
                                        oar_updatedData.Edition = oar_serverSavedInfo.Edition;
                                        oar_updatedData.EditionID = oar_serverSavedInfo.EditionID;
                                    }
                                    /*License Update to server's registration master*/
                                    string jsonDataofUpdatedData = CRMDataContract.objActivationResponce_To_JSON(oar_updatedData);
                                    // Persists the merged JSON through licenseKeyFile. The same
                                    // flag set (false, true, false) is used when getObjLinceseData
                                    // and ASALicenseValidate save a refreshed license.
                                    licenseKeyFile.saveLicenseKeyData(jsonDataofUpdatedData, false, true, false, "");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            pvlog.WriteLicenseErrorLog("updateCRMLinceseData", ex);
                        }
                    }
                }
                /* End CRM Auto Signup 2015-12-24*/
            }
            catch { }
        }
        /*End Check Server and Client License Related Informations */

        #region SystemID Check Functions
        /// <summary>
        /// Check SystemID compare CRMServerSystemId.
        /// </summary>
        /// <param name="CRMServerSystemId">Server System Id get from CRM</param>
        /// <returns></returns>
        public static bool CheckPrimaryServerSystemID(string CRMServerSystemId)
        {
            // Compares the CRM secure id with every id that systemID.getSystemIdVersionCollection
            // returns for this machine and stops at the first exact, case-sensitive match. A match
            // returns true; no match never returns false but throws, so callers that need a
            // boolean wrap the call, as CheckSystemID and LicenseCheck do. A null argument throws
            // NullReferenceException as soon as the collection has an entry.
            try
            {
                bool idMatch = false;

                /*Get All System Id in This System, includs all versions of system id*/
                List<string> sysIdColl = systemID.getSystemIdVersionCollection();
                foreach (string sysId in sysIdColl)
                {
                    idMatch = CRMServerSystemId.Equals(sysId);
                    if (idMatch)
                        break;
                }

                if (idMatch)
                    return idMatch;
                else
                    throw new Exception("SYSTEM ID mismatch in CRM");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Check SystemID compare StandbyServerDetails.
        /// </summary>
        /// <param name="StandbyServerDetails">All Standby Server details as JSON.</param>
        /// <param name="StandbyServerViewMode">Is this system config as standby view system</param>
        /// <param name="MatchedSystemId">Get Current Machine systemid if match.</param>
        /// <returns></returns>
        public static bool CheckStandbyServerSystemID(string StandbyServerDetails, out bool StandbyServerViewMode, out string MatchedSystemId)
        {
            try
            {
                // Both out values are set before anything else, so they hold defined values on
                // every exit, including the early false return.
                StandbyServerViewMode = false;
                MatchedSystemId = "";
                string lsc_status = "";
                // Each LicenseCheckAddon call rereads registration_master and may contact CRM when
                // the product list is empty, so this check costs two database reads before any id
                // is compared.
                int testStandby_status = LicenseCheckAddon(LicenseVerification.AddonProduct.StandbyServer, out lsc_status);

                string svc_status = "";
                int testStandbyView_Status = LicenseCheckAddon(LicenseVerification.AddonProduct.StandbyServerView, out svc_status);
                // The standby list is consulted only when at least one of the StandbyServer and
                // StandbyServerView add-on checks gives a nonzero value; when both give 0 the
                // method returns false without throwing, which is the only false return.
                if ((testStandby_status + testStandbyView_Status).Equals(0))
                    return false;


                // Null details count as empty. Empty details skip the loops and reach the mismatch
                // exception at the end.
                string stndbycrmdetail = StandbyServerDetails ?? "";
                bool idMatch = false;

                if (stndbycrmdetail.Length > 0)
                {
                    /* System Id From This Machine*/
                    List<string> sysIdColl = systemID.getSystemIdVersionCollection();

                    if (stndbycrmdetail.Length > 0)
                    {
                        // Entries are visited in order and StandbyServerViewMode is overwritten
                        // with each visited entry's flag. After a match it holds the matching
                        // entry's flag; without one it holds the last entry's flag. Because out
                        // arguments write straight into the caller's variable, these values stay
                        // visible to a caller that catches the mismatch exception, as LicenseCheck
                        // does.
                        lstStandbyServerDetails lstStandbySrvrDetail = CRMDataContract.json_To_objStandbyServerDetails(stndbycrmdetail);
                        if (lstStandbySrvrDetail.StandbyServerDetails != null)
                        {
                            for (int i = 0; i < lstStandbySrvrDetail.StandbyServerDetails.Count; i++)
                            {
                                long CustomerId = lstStandbySrvrDetail.StandbyServerDetails[i].CustomerId;
                                string crmSecureId = lstStandbySrvrDetail.StandbyServerDetails[i].SecureId;
                                StandbyServerViewMode = lstStandbySrvrDetail.StandbyServerDetails[i].StandbyServerViewMode;

                                foreach (string sysId in sysIdColl)
                                {
                                    // Each entry's SecureId is tested against all local id
                                    // variants. MatchedSystemId records the CRM value that
                                    // matched; CheckStandbyServerSystemIDMigrateNewSystemId
                                    // compares it with NewVersionSystemID.get().
                                    idMatch = crmSecureId.Equals(sysId);
                                    if (idMatch)
                                    {
                                        MatchedSystemId = crmSecureId;
                                        break;
                                    }
                                }

                                // The inner break leaves only the foreach over local ids; this
                                // second test stops the loop over standby entries as well.
                                if (idMatch)
                                    break;
                            }
                        }
                    }
                }

                // True on a match; otherwise an exception, so callers never see false from this
                // point.
                if (idMatch)
                    return idMatch;
                else
                    throw new Exception("SYSTEM ID mismatch in CRM");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Check SystemID compare StandbyServerDetails. This Method Valid for Database not a server. 
        /// Database is server added by client. This Time Server system can map as standby server.
        /// This Method use for check wheater that server database mapped machine settings.
        /// </summary>
        /// <param name="StandbyServerDetails">All Standby Server details as JSON.</param>
        /// <param name="dbPropertiesSecureId">Secure Id of the server the database belongs to.</param>
        /// <returns></returns>
        public static bool ClientSystemCheckStandbyServerSystemID(string StandbyServerDetails, string dbPropertiesSecureId)
        {
            try
            {
                // Same add-on gate as CheckStandbyServerSystemID: when both the StandbyServer and
                // StandbyServerView checks give 0, the method returns false without looking at the
                // list.
                string lsc_status = "";
                int testStandby_status = LicenseCheckAddon(LicenseVerification.AddonProduct.StandbyServer, out lsc_status);

                string svc_status = "";
                int testStandbyView_Status = LicenseCheckAddon(LicenseVerification.AddonProduct.StandbyServerView, out svc_status);

                if ((testStandby_status + testStandbyView_Status).Equals(0))
                    return false;

                string stndbycrmdetail = StandbyServerDetails ?? "";
                bool idMatch = false;

                if (stndbycrmdetail.Length > 0)
                {
                    if (stndbycrmdetail.Length > 0)
                    {
                        lstStandbyServerDetails lstStandbySrvrDetail = CRMDataContract.json_To_objStandbyServerDetails(stndbycrmdetail);
                        if (lstStandbySrvrDetail.StandbyServerDetails != null)
                        {
                            for (int i = 0; i < lstStandbySrvrDetail.StandbyServerDetails.Count; i++)
                            {
                                long CustomerId = lstStandbySrvrDetail.StandbyServerDetails[i].CustomerId;
                                string crmSecureId = lstStandbySrvrDetail.StandbyServerDetails[i].SecureId;
                                bool StandbyServerViewMode = lstStandbySrvrDetail.StandbyServerDetails[i].StandbyServerViewMode;

                                // Instead of this machine's ids, the secure id passed in for the
                                // database is compared with each standby entry. A match on an
                                // entry flagged for view mode throws at once with the client
                                // view-mode message; a match on any other entry sets the result
                                // and stops the loop.
                                if (dbPropertiesSecureId.Equals(crmSecureId))
                                {
                                    if (StandbyServerViewMode)
                                    {
                                        throw new Exception("Client not support for Standby Server for View Mode.");
                                    }
                                    idMatch = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // True on a non-view match, otherwise the mismatch exception; LicenseCheck catches
                // it and treats it as no match.
                if (idMatch)
                    return idMatch;
                else
                    throw new Exception("SYSTEM ID mismatch in CRM");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Check SystemID with StandbyServerDetails compare CRMServerSystemId.
        /// </summary>
        /// <param name="CRMServerSystemId">Server System Id get from CRM</param>
        /// <param name="StandbyServerDetails">All Standby Server details as JSON.</param>
        /// <returns></returns>
        public static bool CheckSystemID(string CRMServerSystemId, string StandbyServerDetails)
        {
            try
            {
                string stndbycrmdetail = StandbyServerDetails ?? "";
                bool idMatch = false;

                /*Check Us System is Primary*/
                try
                {
                    // The primary check throws on a mismatch; swallowing it leaves idMatch false
                    // so the standby check runs next.
                    idMatch = CheckPrimaryServerSystemID(CRMServerSystemId);
                }
                catch { }

                /*When This System Not a Primary then check this system as standby*/
                try
                {
                    // The standby check runs only when the primary check failed. Its out values
                    // are discarded, and both its exception and its false return (no standby
                    // add-on) leave idMatch false.
                    if (!idMatch)
                    {
                        bool StandbyServerViewMode_ = false;
                        string MatchedSystemId = "";
                        /*check standby for config the server*/
                        idMatch = CheckStandbyServerSystemID(stndbycrmdetail, out StandbyServerViewMode_, out MatchedSystemId);
                    }
                }
                catch { }

                // Either branch matching gives true; otherwise a fresh mismatch exception replaces
                // whatever the inner checks threw.
                if (idMatch)
                    return idMatch;
                else
                    throw new Exception("SYSTEM ID mismatch in CRM");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///  Get License Resposce from Customer Database Registration Master. Convert it to objActivationResponce. Verify that Secure Id and This Machine System Id.
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public static bool CheckSystemIDWithJsonData(string jsonData)
        {
            try
            {
                // Takes JSON that is already decrypted, unlike the methods that read
                // registration_master themselves. Only SecureId is compared with this machine's id
                // variants, with the same true-or-throw result as CheckPrimaryServerSystemID.
                objActivationResponce oar_serverSavedInfo = CRMDataContract.json_To_objActivationResponce(jsonData);
                bool idMatch = false;

                /*Get All System Id in This System, includs all versions of system id*/
                List<string> sysIdColl = systemID.getSystemIdVersionCollection();

                foreach (string sysId in sysIdColl)
                {
                    idMatch = oar_serverSavedInfo.SecureId.Equals(sysId);
                    if (idMatch)
                        break;
                }

                if (idMatch)
                    return idMatch;
                else
                    throw new Exception("SYSTEM ID mismatch in CRM");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Check System Id between older version and Migrate New System Id Version throw it exception. This Method Use For Server Only
        /// </summary>
        /// <returns></returns>
        public static bool CheckSystemIDWithMigrateNewSystemId()
        {
            // Returns false without any query when the INI says this is not a server. On a server
            // a demo license returns true at once, an offline registration is checked only as
            // primary, and an online one tries standby then primary and may then ask CRM to move
            // the license to NewVersionSystemID.get().
            bool idMatch = false;
            // ReadINI refreshes GlobalVariables before IsServer is read and before the connection
            // string is built from them.
            GlobalVariables.ReadINI();
            if (GlobalVariables.IsServer)
            {
                // The select text comes from LicenseRelatedTableFieldsCollection with a nolock
                // hint appended, so SQL Server reads the row without shared locks and may return
                // uncommitted data.
                SqlConnection tconn = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
                SqlCommand cmd = new SqlCommand();
                DataTable dt = new DataTable();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)";
                cmd.Connection = tconn;
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                SQLConnection.Close(tconn);
                // An empty registration_master leaves idMatch false.
                if (dt.Rows.Count > 0)
                {
                    string jsonData = CryptoEngineForLicense.Decrypt(dt.Rows[0]["rm_data"].ToString());
                    objActivationResponce oar_ServerMaster = CRMDataContract.json_To_objActivationResponce(jsonData);
                    if (oar_ServerMaster.DemoTool)
                        return true;

                    // An offline registration is checked only against this machine's primary ids;
                    // this call is not wrapped, so its mismatch exception reaches the caller.
                    if (oar_ServerMaster.OfflineRegistered)
                    {
                        idMatch = CheckPrimaryServerSystemID(oar_ServerMaster.SecureId);
                    }
                    else
                    {
                        try
                        {
                            bool StandbyServerViewMode_ = false;
                            string MatchedSystemId_ = "";
                            // For online registrations the standby check is tried first; any
                            // exception it throws, including its mismatch exception, counts as no
                            // match.
                            idMatch = CheckStandbyServerSystemID(oar_ServerMaster.StandbyServerDetails, out StandbyServerViewMode_, out MatchedSystemId_);
                        }
                        catch { idMatch = false; }
                        if (!idMatch)
                        {
                            /*check orginal systemId */
                            try
                            {
                                // Falls back to the primary check when no standby entry matched; a
                                // thrown mismatch again counts as false.
                                idMatch = CheckPrimaryServerSystemID(oar_ServerMaster.SecureId);
                            }
                            catch { idMatch = false; }
                            /*New Checking */
                            string MigrateNewSecuredId = NewVersionSystemID.get();
                            // Migration runs only when this machine matched as primary and the
                            // stored SecureId differs from NewVersionSystemID.get(). For example a
                            // stored id that equals another entry of the id collection matches
                            // above and then triggers the CRM request; a stored id equal to the
                            // new value skips it.
                            if (idMatch && !MigrateNewSecuredId.Equals(oar_ServerMaster.SecureId))
                            {
                                if (InternetCommon.IsInternetAvailable())
                                {
                                    // Asks CRM to replace the stored SecureId with the new value
                                    // for this customer. A null, empty or Error reply leaves the
                                    // stored license as it is, and idMatch stays true from the
                                    // check above.
                                    string jsonData_responce = CRMServerRequest.crmMigrateNewSystemId(oar_ServerMaster.CustomerId.ToString(), oar_ServerMaster.SecureId, MigrateNewSecuredId, true);
                                    if (jsonData_responce != null)
                                    {
                                        if (jsonData_responce.Length > 0)
                                        {
                                            objActivationResponce oar_Migrate = CRMDataContract.json_To_objActivationResponce(jsonData_responce);
                                            if (!oar_Migrate.Error)
                                            {
                                                // A successful reply is saved first;
                                                // registration_master is then read again and the
                                                // primary check is redone against the saved
                                                // SecureId, so the returned value reflects the
                                                // stored data after migration.
                                                licenseKeyFile.saveLicenseKeyData(jsonData_responce, true, true, false, "");
                                                tconn = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
                                                cmd = new SqlCommand();
                                                dt = new DataTable();
                                                cmd.CommandType = CommandType.Text;
                                                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)";
                                                cmd.Connection = tconn;
                                                dt.Load(cmd.ExecuteReader());
                                                cmd.Dispose();
                                                SQLConnection.Close(tconn);
                                                if (dt.Rows.Count > 0)
                                                {
                                                    jsonData = CryptoEngineForLicense.Decrypt(dt.Rows[0]["rm_data"].ToString());
                                                    oar_ServerMaster = CRMDataContract.json_To_objActivationResponce(jsonData);

                                                    try
                                                    {
                                                        idMatch = CheckPrimaryServerSystemID(oar_ServerMaster.SecureId);
                                                    }
                                                    catch { idMatch = false; }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return idMatch;
        }

        /// <summary>
        /// Check System Id between older version and Migrate New System Id Version throw it exception. This Method Use For Standby Server Only
        /// </summary>
        /// <returns></returns>
        public static bool CheckStandbyServerSystemIDMigrateNewSystemId()
        {
            // Counterpart of the primary migration method with the order reversed: the primary
            // check first, the standby check only when it fails, and migration only after a
            // standby match. Offline registrations skip all checks and return false; demo licenses
            // return true.
            bool idMatch = false;
            GlobalVariables.ReadINI();
            if (GlobalVariables.IsServer)
            {
                SqlConnection tconn = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
                SqlCommand cmd = new SqlCommand();
                DataTable dt = new DataTable();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)";
                cmd.Connection = tconn;
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                SQLConnection.Close(tconn);
                if (dt.Rows.Count > 0)
                {
                    string jsonData = CryptoEngineForLicense.Decrypt(dt.Rows[0]["rm_data"].ToString());
                    objActivationResponce oar_ServerMaster = CRMDataContract.json_To_objActivationResponce(jsonData);
                    if (oar_ServerMaster.DemoTool)
                        return true;

                    if (!oar_ServerMaster.OfflineRegistered)
                    {

                        try
                        {
                            idMatch = CheckPrimaryServerSystemID(oar_ServerMaster.SecureId);
                        }
                        catch { idMatch = false; }
                        if (!idMatch)
                        {
                            bool StandbyServerViewMode_ = false;
                            string MatchedSystemId_ = "";
                            try
                            {
                                // MatchedSystemId_ receives the CRM secure id of the standby entry
                                // that matched and stays empty when none did.
                                idMatch = CheckStandbyServerSystemID(oar_ServerMaster.StandbyServerDetails, out StandbyServerViewMode_, out  MatchedSystemId_);
                            }
                            catch { idMatch = false; }
                            /*New Checking */
                            string MigrateNewSecuredId = NewVersionSystemID.get();
                            // Migration is requested when the standby match was made on an id
                            // other than NewVersionSystemID.get(); the request sends the license's
                            // primary SecureId together with the new id.
                            if (idMatch && !MigrateNewSecuredId.Equals(MatchedSystemId_))
                            {
                                if (InternetCommon.IsInternetAvailable())
                                {
                                    string jsonData_responce = CRMServerRequest.crmMigrateNewStandbyServerSystemId(oar_ServerMaster.CustomerId.ToString(), oar_ServerMaster.SecureId, MigrateNewSecuredId);
                                    if (jsonData_responce != null)
                                    {
                                        if (jsonData_responce.Length > 0)
                                        {
                                            objActivationResponce oar_Migrate = CRMDataContract.json_To_objActivationResponce(jsonData_responce);
                                            if (!oar_Migrate.Error)
                                            {
                                                // The reply is saved, the row reread and the result
                                                // taken from the primary check on the reread
                                                // SecureId, with a thrown mismatch counted as false.
                                                licenseKeyFile.saveLicenseKeyData(jsonData_responce, true, true, false, "");
                                                tconn = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
                                                cmd = new SqlCommand();
                                                dt = new DataTable();
                                                cmd.CommandType = CommandType.Text;
                                                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)";
                                                cmd.Connection = tconn;
                                                dt.Load(cmd.ExecuteReader());
                                                cmd.Dispose();
                                                SQLConnection.Close(tconn);
                                                if (dt.Rows.Count > 0)
                                                {
                                                    jsonData = CryptoEngineForLicense.Decrypt(dt.Rows[0]["rm_data"].ToString());
                                                    oar_ServerMaster = CRMDataContract.json_To_objActivationResponce(jsonData);

                                                    try
                                                    {
                                                        idMatch = CheckPrimaryServerSystemID(oar_ServerMaster.SecureId);
                                                    }
                                                    catch { idMatch = false; }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return idMatch;
        }
        #endregion

        /// <summary>
        /// This Method use from Database/SettingsMaintain/ClientSettings for Auto Detect Additional Client and Create Registry for client settings.
        /// </summary>
        /// <returns></returns>
        public static int clientConnectionCount()
        {
            // Counts distinct other client machines connected to the application database, using
            // sp_who2, which returns one row per SQL Server session with its host name and
            // database name.
            int hostCount = 0;
            GlobalVariables.ReadINI();
            SqlConnection tConn = new SqlConnection(SQLConnection.getServerConnection(500, ""));

            SqlCommand tCmd = new SqlCommand();
            DataTable tDt = new DataTable();

            // The connection is opened and closed around a single read; the rows are filtered in
            // memory afterwards.
            tConn.Open();
            tCmd.CommandType = CommandType.StoredProcedure;
            tCmd.CommandText = "sp_who2";
            tCmd.Connection = tConn;
            tDt.Load(tCmd.ExecuteReader());
            tCmd.Dispose();
            tConn.Close();

            /*get Host has Calleria Only*/
            DataRow[] drs = tDt.Select("hostname like 'VSTC-%' and hostname <> 'VSTC-" + Environment.MachineName + "' and dbname='calleria'");
            // DataTable.Select keeps hosts that start with VSTC-, are not this machine's own VSTC-
            // name and are connected to the database named in the filter. Several sessions from
            // one host give several rows, so the count is reduced below to distinct host names;
            // for example sessions from VSTC-A, VSTC-A and VSTC-B give 3 rows and a result of 2.
            hostCount = drs.Length;

            if (hostCount > 0)
            {
                DataTable dt = new DataTable();
                // CopyToDataTable throws on an empty sequence, which is why it runs only after at
                // least one row matched.
                dt = drs.CopyToDataTable();

                // Groups the rows by hostname and keeps one row per group; only the number of
                // groups is used.
                var uniqueRecords = (from r in dt.AsEnumerable()
                                     group r by new
                                     {
                                         hostname = r["hostname"],
                                     } into g
                                     select g.OrderBy(r => r["hostname"]).First()).ToList();

                hostCount = uniqueRecords.Count;
            }

            return hostCount;
        }

        /// <summary>
        /// Checking Service Pack Running or not. When secound database query running or other service pack msi running in client system.
        /// </summary>
        /// <returns></returns>
        public static bool ServicePackRunningInServer()
        {
            // Builds its own connection to the master catalog from the INI credentials, with this
            // machine's name as workstation id and a connect timeout of 50000 seconds, instead of
            // using getServerConnection.
            GlobalVariables.ReadINI();
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
            sb.DataSource = GlobalVariables.SQLServerDataSource;
            sb.UserID = GlobalVariables.SqlUserId;
            sb.Password = GlobalVariables.SqlPassword;
            sb.InitialCatalog = "master";
            sb.ConnectTimeout = 50000;
            sb.WorkstationID = Environment.MachineName;
            sb.ApplicationName = SQLConnection.getConnectionApplicationName();

            SqlConnection tConn = new SqlConnection(sb.ConnectionString);

            SqlCommand tCmd = new SqlCommand();
            DataTable tDt = new DataTable();

            tConn.Open();
            tCmd.CommandType = CommandType.StoredProcedure;
            tCmd.CommandText = "sp_who2";
            tCmd.Connection = tConn;
            tDt.Load(tCmd.ExecuteReader());
            tCmd.Dispose();
            tConn.Close();

            /*get service pack host only*/
            DataRow[] drs = tDt.Select("hostname = 'VSTSSP' and dbname='master'");
            // True when any sp_who2 session comes from host VSTSSP on master; LicenseCheck on a
            // client refuses to start while this holds.
            if (drs.Length > 0)
            {
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// License Addons Enum Structure
        /// </summary>
        public enum AddonProduct
        {
            /// <summary>
            /// Values 1 to 9 are the distinct add-ons. LicenseCheckAddon compares with Equals,
            /// which for values of the same enum type compares their numbers.
            /// </summary>
            webOrder = 1,
            smartOrder = 2,
            Alert = 3,
            TallyAdapter = 4,
            StandbyServer = 5,
            StandbyServerView = 6,
            StandbyServerClient = 7,
            BiznsNow = 8,
            Useraccesscontrol = 9,
            // names the newer callers use for the same add-ons
            WebOrderPackage = webOrder,
            /// <summary>
            /// These aliases share the number of an earlier member, so passing one behaves exactly
            /// like passing the original in every branch; ToString on such a value may print either
            /// name.
            /// </summary>
            MobileSalesOrderPackage = smartOrder,
            TallyImportExport = TallyAdapter,
            Standby_Server = StandbyServer,
            Standby_Server_View_Mode = StandbyServerView,
            Standby_Server_Client = StandbyServerClient
        }

        /// <summary>
        /// ASA license validation result
        /// </summary>
        public struct ASAInformation
        {
            /// <summary>
            /// Filled by ASALicenseValidate: Expiry marks a deactivated or expired ASA, ExpiryDays
            /// and RemainderDays hold day counts, ApplicationLocked marks an expiry beyond the
            /// allowed days, DispalyMessage holds the warning if any and otherwise the exception
            /// text, and TemprollyApproval marks a temporary extension.
            /// </summary>
            public bool Expiry;
            public double ExpiryDays;
            public double RemainderDays;
            public string WarningMessage;
            public string ExceptionMessage;
            public bool ApplicationLocked;
            public string DispalyMessage;
            public bool TemprollyApproval;
        }

        #region Lincense Check and Validate Functions
        /// <summary>
        /// Checking Product Licensed or Not
        /// </summary>
        /// <param name="addonProduct">Addon Product Name</param>
        /// <param name="information">Out param exception message</param>
        /// <returns>Addon quantity</returns>
        public static int LicenseCheckAddon(LicenseVerification.AddonProduct addonProduct, out string information)
        {
            // Returns a quantity, not a flag, and callers test it for 0 or sum it. The information
            // text is set for every refusal and also in some cases where a nonzero value is
            // returned, so callers that need a strict answer check information as well.
            int returnValue = 0;
            string ProductSkewCode = "";
            information = "";

            // Maps the add-on to the skew code searched for in the activated product list. Web
            // order is handled separately in the loop and also accepts two more codes.
            if (addonProduct.Equals(LicenseVerification.AddonProduct.webOrder))
            {
                ProductSkewCode = "WBO";
            }
            else if (addonProduct.Equals(LicenseVerification.AddonProduct.smartOrder))
            {
                ProductSkewCode = "SMO";
            }
            else if (addonProduct.Equals(LicenseVerification.AddonProduct.Alert))
            {
                ProductSkewCode = "ALT";
            }
            else if (addonProduct.Equals(LicenseVerification.AddonProduct.TallyAdapter))
            {
                ProductSkewCode = "VTA";
            }
            else if (addonProduct.Equals(LicenseVerification.AddonProduct.StandbyServer))
            {
                ProductSkewCode = "SBS";
            }
            else if (addonProduct.Equals(LicenseVerification.AddonProduct.StandbyServerView))
            {
                ProductSkewCode = "SBSV";
            }
            else if (addonProduct.Equals(LicenseVerification.AddonProduct.StandbyServerClient))
            {
                ProductSkewCode = "SBSC";
            }
            else if (addonProduct.Equals(LicenseVerification.AddonProduct.BiznsNow))
            {
                ProductSkewCode = "BIZ";
            }

            try
            {
                objActivationResponce oar = new objActivationResponce();
                oar.Error = false;
                oar.Message = "";

                // Reads registration_master afresh on every call, so a caller that checks two
                // add-ons makes two reads.
                GlobalVariables.ReadINI();
                SqlConnection tconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                SqlCommand cmd = new SqlCommand();
                DataTable dt = new DataTable();
                tconn.Open();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)";
                cmd.Connection = tconn;
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                tconn.Close();

                // An empty registration_master returns 0 with the message asking to run from the
                // server.
                if (dt.Rows.Count.Equals(0))
                {
                    information = "Registration detail not available in database. Please run the software from server system.";
                    return returnValue;
                }

                string rm_regstatus = dt.Rows[0]["rm_regstatus"].ToString(); ;
                int rm_customerid = Convert.ToInt32(dt.Rows[0]["rm_customerid"].ToString());
                string rm_data = dt.Rows[0]["rm_data"].ToString();
                try
                {
                    // A decrypt failure is reported as empty license information and returns 0.
                    rm_data = CryptoEngineForLicense.Decrypt(rm_data);
                }
                catch (Exception ex)
                {
                    information = "License information empty.";
                    return returnValue;
                }
                oar = CRMDataContract.json_To_objActivationResponce(rm_data);

                // Passes when the customer id is nonzero, whatever the status, or when the status
                // is Completed, the id is 0 and the license is offline-registered. Every other
                // combination returns 0 with the server-side message.
                if ((!rm_regstatus.Equals("Completed")) && rm_customerid.Equals(0))
                {
                    information = "Registration detail not available in database. Please run the software from server system.";
                    return returnValue;
                }
                else if (rm_regstatus.Equals("Completed") && rm_customerid.Equals(0) && (!oar.OfflineRegistered))
                {
                    /*When offline registered yes so continue*/
                    information = "Registration detail not available in database. Please run the software from server system.";
                    return returnValue;
                }

                // Demo licenses and categories above 1 get a base value of 1, but the method does
                // not return here; the product list below can still replace it with a quantity or
                // the trial value.
                if (oar.DemoTool || oar.CRMCategoryID > 1)
                {
                    information = "";
                    returnValue = 1;
                }

                // With no product JSON at all the method returns at once, keeping 1 for demo or
                // higher categories and 0 otherwise, with an explanatory message.
                if (oar.ActivateProductDetails == null)
                {
                    information = "Addon Product detail not found.";
                    return returnValue;
                }

                #region Check Addon Product Activated or Not
                string jsonData = oar.ActivateProductDetails;
                // When the product JSON gives a null list and the machine is online, the whole
                // license is fetched again from CRM and used in memory only for this call; it is
                // not saved. A non-blank url out value is thrown into the empty catch, so the list
                // stays null.
                lstActivateProductDetails lstactivateProductDetails = CRMDataContract.json_To_objActivateProductDetails(jsonData);
                string url;
                if (lstactivateProductDetails.ActivateProductDetails == null)
                {
                    if (InternetCommon.IsInternetAvailable())
                    {
                        try
                        {
                            oar.OTPTagID = 2;
                            url = "";
                            string jsonData_Response = CRMServerRequest.crmLicenseInfo(oar, out url);
                            if (url.Trim().Length > 0)
                            {
                                throw new Exception(url);
                            }
                            else
                            {
                                if (!jsonData_Response.Equals(""))
                                {
                                    oar = CRMDataContract.json_To_objActivationResponce(jsonData_Response);
                                    jsonData = oar.ActivateProductDetails;
                                    lstactivateProductDetails = CRMDataContract.json_To_objActivateProductDetails(jsonData);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                bool addonAvailable = false;
                bool AllowTrialPeriod = true;
                // If the list is still null here, reading Count throws and the outer catch returns
                // the current value with the exception text as information.
                for (int pdIndex = 0; pdIndex < lstactivateProductDetails.ActivateProductDetails.Count; pdIndex++)
                {
                    int useridCount = 0;
                    if (addonProduct.Equals(LicenseVerification.AddonProduct.webOrder))
                    {
                        // For web order, a WBO entry takes its Qty, while WBOUU or WBOEO set
                        // useridCount so the return value becomes 2147483 whatever the entry's
                        // Qty. The first matching entry wins because of the break.
                        if (lstactivateProductDetails.ActivateProductDetails[pdIndex].SkewCode.Equals("WBO"))
                            addonAvailable = true;
                        else if (lstactivateProductDetails.ActivateProductDetails[pdIndex].SkewCode.Equals("WBOUU"))
                        {
                            addonAvailable = true;
                            useridCount = 2147483;
                        }
                        else if (lstactivateProductDetails.ActivateProductDetails[pdIndex].SkewCode.Equals("WBOEO"))
                        {
                            addonAvailable = true;
                            useridCount = 2147483;
                        }
                    }
                    else if (lstactivateProductDetails.ActivateProductDetails[pdIndex].SkewCode.Equals(ProductSkewCode))
                    {
                        addonAvailable = true;
                    }

                    if (addonAvailable)
                    {
                        // AllowTrialPeriod comes from the matched entry; with no match it keeps
                        // its default of true, which decides the trial branch below.
                        AllowTrialPeriod = lstactivateProductDetails.ActivateProductDetails[pdIndex].AllowTrialPeriod;
                        // For example an SBS entry with Qty 2 gives 2 for StandbyServer; a WBOUU
                        // entry gives 2147483.
                        returnValue = useridCount > 0 ? useridCount : lstactivateProductDetails.ActivateProductDetails[pdIndex].Qty;
                        break;
                    }
                }
                // Not finding the add-on sets information but keeps the earlier value, so a demo
                // or category above 1 license returns 1 together with this message.
                if (!addonAvailable)
                {
                    information = "Addon product not activated.";
                }
                // The license type is compared case-insensitively. On a trial license an entry
                // that forbids trial keeps its Qty and, for category 1, adds the not-allowed text;
                // in every other case, including no matching entry, the value becomes 5, so a
                // caller testing only the number sees the add-on as available.
                if (oar.License.ToLower().Equals("trial"))
                {
                    if (!AllowTrialPeriod && addonAvailable)
                    {
                        /*if customer occuring trial version we no need allow customer to customize and use*/
                        if (oar.CRMCategoryID.Equals(1))
                        {
                            information = "Addon trial period not allowed.";
                        }
                    }
                    else
                    {
                        returnValue = 5;
                    }

                }

                #endregion
                return returnValue;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a null product list, ends here with the exception
                // text and the value reached so far.
                information = ex.Message;
                return returnValue;
            }
        }

        /// <summary>
        /// Checking 3rd Party Product Licensed or Not OD Skew Code 
        /// </summary>
        /// <param name="dorrezoSkewCode">3rd party skew code</param>
        /// <param name="information">Out param exception message</param>
        /// <returns>return true or false</returns>
        public static bool LicenseCheck3rdParty(string dorrezoSkewCode, out string information)
        {
            // Returns a flag instead of a quantity. A blank skew code fails before any database
            // access; a null one throws inside the try and is reported through information.
            information = "";
            try
            {
                if (dorrezoSkewCode.Trim().Length.Equals(0))
                {
                    information = "Skew code is empty";
                    return false;
                }

                GlobalVariables.ReadINI();
                SqlConnection tconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                SqlCommand cmd = new SqlCommand();
                DataTable dt = new DataTable();
                tconn.Open();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)";
                cmd.Connection = tconn;
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                tconn.Close();

                if (dt.Rows.Count.Equals(0))
                {
                    information = "Registration detail not available in database. Please run the software from server system.";
                    return false;
                }
                string rm_regstatus = dt.Rows[0]["rm_regstatus"].ToString();
                int rm_customerid = Convert.ToInt32(dt.Rows[0]["rm_customerid"].ToString());

                // Unlike LicenseCheckAddon, a customer id of 0 fails for both status cases and
                // offline registration is not considered; a Completed row with id 0 returns false.
                if ((!rm_regstatus.Equals("Completed")) && rm_customerid.Equals(0))
                {
                    information = "Registration detail not available in database. Please run the software from server system.";
                    return false;
                }
                else if (rm_regstatus.Equals("Completed") && rm_customerid.Equals(0))
                {
                    information = "Registration detail not available in database. Please run the software from server system.";
                    return false;
                }
                // Decryption is not guarded separately here; a failure reaches the outer catch and
                // returns false with its message.
                string rm_data = CryptoEngineForLicense.Decrypt(dt.Rows[0]["rm_data"].ToString());
                objActivationResponce oar = CRMDataContract.json_To_objActivationResponce(rm_data);
                // Demo licenses and categories above 1 pass without any list lookup.
                if (oar.DemoTool || oar.CRMCategoryID > 1)
                {
                    information = "";
                    return true;
                }

                string jsonData = oar.Activate3rdPartyDetails;
                if (oar.Activate3rdPartyDetails == null)
                {
                    information = "3rd party license activation detail not found.";
                    return false;
                }

                lstActivate3rdPartyDetails lstactivate3rdPartyDetails = CRMDataContract.json_To_objActivate3rdPartyDetails(jsonData);
                if (lstactivate3rdPartyDetails.Activate3rdPartyDetails == null)
                {
                    information = "3rd party license activation detail not found.";
                    return false;
                }

                bool addonAvailable = false;
                // Exact, case-sensitive comparison with each third-party entry's SkewCode; the
                // first match ends the search.
                for (int pdIndex = 0; pdIndex < lstactivate3rdPartyDetails.Activate3rdPartyDetails.Count; pdIndex++)
                {
                    if (lstactivate3rdPartyDetails.Activate3rdPartyDetails[pdIndex].SkewCode.Equals(dorrezoSkewCode))
                    {
                        addonAvailable = true;
                        break;
                    }
                }

                if (!addonAvailable)
                {
                    information = "3rd party license not activated.";
                }


                return addonAvailable;
            }
            catch (Exception ex)
            {
                information = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Creates SetupConfig.ini in the install folder with default settings when it does not
        /// exist, or fills in blank keys when it does.
        /// </summary>
        public static void writeSetupConfigIni()
        {
            // All errors are swallowed, so LicenseCheck checks afterwards that the file exists
            // rather than relying on this method.
            try
            {
                GlobalVariables.ReadINI();
                string installpath = pv_common.getInstallPath(); /* Get InstallPath from Registry.*/
                // A new file is written only when registration_master has a row whose status is
                // Completed; otherwise nothing is created and the start-up check right after
                // reports the file as missing.
                if (!File.Exists(installpath + "\\SetupConfig.ini"))
                {
                    SqlConnection tconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                    SqlCommand cmd = new SqlCommand();
                    DataTable dt = new DataTable();
                    tconn.Open();
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)";
                    cmd.Connection = tconn;
                    dt.Load(cmd.ExecuteReader());
                    cmd.Dispose();
                    tconn.Close();

                    if (dt.Rows.Count > 0)
                    {
                        string rm_regstatus = dt.Rows[0]["rm_regstatus"].ToString();
                        if (rm_regstatus.Equals("Completed"))
                        {
                            IniFile pviniSetupCurrentDBSMONull = new IniFile(installpath + "\\SetupConfig.ini");
                            // InstallType follows GlobalVariables.IsServer as loaded by ReadINI;
                            // LicenseCheck later accepts only SERVER or CLIENT here after trimming
                            // and upper-casing.
                            if (GlobalVariables.IsServer)
                                pviniSetupCurrentDBSMONull.Write("InstallType", "Server", "InstallSettings");
                            else
                                pviniSetupCurrentDBSMONull.Write("InstallType", "Client", "InstallSettings");
                            pviniSetupCurrentDBSMONull.Write("InstallPath", installpath, "InstallSettings");
                            pviniSetupCurrentDBSMONull.Write("CrmUrl", CRMServerRequest.defaultCRMUrl, "InstallSettings");
                            // These port, URL and interval defaults are fixed literals in the
                            // InstallSettings section and are repeated in the fill-in branch
                            // below, so changing a default means changing both places.
                            pviniSetupCurrentDBSMONull.Write("WebAppPort", "8283", "InstallSettings");
                            pviniSetupCurrentDBSMONull.Write("WebHostServer", "0", "InstallSettings");
                            pviniSetupCurrentDBSMONull.Write("ServerIISPort", "9293", "InstallSettings");
                            pviniSetupCurrentDBSMONull.Write("ServerWebReport", "7273", "InstallSettings");
                            pviniSetupCurrentDBSMONull.Write("BiznsNowPort", "9294", "InstallSettings");
                            pviniSetupCurrentDBSMONull.Write("BiznsNowURL", "localhost", "InstallSettings");
                            pviniSetupCurrentDBSMONull.Write("ServerIISBGStopped", "0", "InstallSettings");
                            pviniSetupCurrentDBSMONull.Write("ServerIISBGinterval", "10000", "InstallSettings");
                        }
                    }
                }
                else if (File.Exists(installpath + "\\SetupConfig.ini"))
                {
                    // An existing file is patched key by key: a key is written only when Read
                    // returns an empty string, so values already set are kept, and InstallType,
                    // InstallPath and Version are never written in this branch.
                    IniFile pviniSetupCurrentDB54 = new IniFile(installpath + "\\SetupConfig.ini");
                    if (pviniSetupCurrentDB54.Read("CrmUrl", "InstallSettings").Equals(""))
                        pviniSetupCurrentDB54.Write("CrmUrl", CRMServerRequest.defaultCRMUrl, "InstallSettings");
                    if (pviniSetupCurrentDB54.Read("WebAppPort", "InstallSettings").Equals(""))
                        pviniSetupCurrentDB54.Write("WebAppPort", "8283", "InstallSettings");
                    if (pviniSetupCurrentDB54.Read("WebHostServer", "InstallSettings").Equals(""))
                        pviniSetupCurrentDB54.Write("WebHostServer", "0", "InstallSettings");
                    if (pviniSetupCurrentDB54.Read("ServerIISPort", "InstallSettings").Equals(""))
                        pviniSetupCurrentDB54.Write("ServerIISPort", "9293", "InstallSettings");
                    if (pviniSetupCurrentDB54.Read("ServerWebReport", "InstallSettings").Equals(""))
                        pviniSetupCurrentDB54.Write("ServerWebReport", "7273", "InstallSettings");
                    if (pviniSetupCurrentDB54.Read("BiznsNowPort", "InstallSettings").Equals(""))
                        pviniSetupCurrentDB54.Write("BiznsNowPort", "9294", "InstallSettings");
                    if (pviniSetupCurrentDB54.Read("BiznsNowURL", "InstallSettings").Equals(""))
                        pviniSetupCurrentDB54.Write("BiznsNowURL", "localhost", "InstallSettings");
                    if (pviniSetupCurrentDB54.Read("ServerIISBGStopped", "InstallSettings").Equals(""))
                        pviniSetupCurrentDB54.Write("ServerIISBGStopped", "0", "InstallSettings");
                    if (pviniSetupCurrentDB54.Read("ServerIISBGinterval", "InstallSettings").Equals(""))
                        pviniSetupCurrentDB54.Write("ServerIISBGinterval", "10000", "InstallSettings");
                }
            }
            catch { }
        }

        /// <summary>
        /// Version collection comparison between database, exe, exe file version.
        /// </summary>
        /// <param name="dbVerison"></param>
        /// <param name="exeVersion"></param>
        /// <param name="isServer"></param>
        /// <returns></returns>
        public static bool versionCheck(string dbVerison, string exeVersion, bool isServer)
        {
            #region Get Version
            // Compares three versions parsed as decimals: the database and executable versions
            // passed in and the Version key of SetupConfig.ini. Returns true only when no mismatch
            // is found and the hot service pack check passes; every false path has first shown a
            // dialog or started the service pack runner.
            decimal dbVersion = 0;
            decimal exeversion = 0;
            decimal fileversion = 0;

            string exeFileVersion = SetupConfigIni.read("Version", "InstallSettings");

            // TryParse uses the current culture and leaves 0 for text it cannot read, so a blank
            // or unreadable version compares as 0.
            Decimal.TryParse(dbVerison, out dbVersion);
            Decimal.TryParse(exeVersion, out exeversion);
            Decimal.TryParse(exeFileVersion, out fileversion);
            #endregion

            string versionMismatch = "";
            bool applyServicePack = false;
            #region Version Comparison

            /* 
            Version Check For Server 
            Check Database Version and Exe version
             */
            if (string.IsNullOrEmpty(dbVerison) || (!dbVersion.Equals(exeversion)))
            {
                // An empty database version string counts as a mismatch. This text stays set for
                // the client rules below when database and executable differ, which is what sends
                // the exe-older case into the automatic service pack branch.
                versionMismatch = "Database Version : " + dbVersion + Environment.NewLine + "EXE Version : " + exeversion + Environment.NewLine + "Database and EXE Version Mismatch. Please apply the service pack then try again or Contact Software Vendor";
            }

            // On a server any difference between database and executable version opens the
            // download dialog and returns false before the client rules run; for example database
            // 5.2 with executable 5.3 shows the dialog.
            if (isServer && (string.IsNullOrEmpty(dbVerison) || (!dbVersion.Equals(exeversion))))
            {
                DownloadServicePack dsp = new DownloadServicePack();
                dsp.ShowDialog();
                return false;
            }

            /*
             Version Check For Client 
             Check Database, Exe version and Setup Config Version
              */
            if (dbVersion < exeversion)
            {
                // Client rules in order: a database older than the executable only shows the
                // apply-on-server text; an executable older than the database asks for an
                // automatic service pack; otherwise the SetupConfig version must equal both. For
                // example database 5.3 with executable 5.2 sets applyServicePack and keeps the
                // earlier text.
                versionMismatch = "Database Version : " + dbVersion + Environment.NewLine + "EXE Version : " + exeversion + Environment.NewLine + "Database and EXE Version Mismatch. Please apply the service pack in server then try again or Contact Software Vendor";
            }
            else if (exeversion < dbVersion)
            {
                applyServicePack = true;
            }
            else if (dbVersion != fileversion)
            {
                versionMismatch = "Database Version : " + dbVersion + Environment.NewLine + "SetupConfig File Version : " + fileversion + Environment.NewLine + "Database and SetupConfig File Version Mismatch. Service pack not applied properly. Please apply service pack then try again or Contact Software Vendor";
                applyServicePack = true;
            }
            else if (fileversion != exeversion)
            {
                versionMismatch = "Exe Version : " + exeversion + Environment.NewLine + "SetupConfig File Version : " + fileversion + Environment.NewLine + "Database and SetupConfig File Version Mismatch. Service pack not applied properly. Please apply service pack then try again or Contact Software Vendor";
                applyServicePack = true;
            }
            #endregion

            #region Auto Apply Service Pack When Version Mismatch
            // Any mismatch text ends the check. A client that needs a service pack starts the
            // runner with autosp and both raw version strings; anything else, including a server
            // whose SetupConfig version differs, shows the text in a modal window.
            if (!versionMismatch.Equals(""))
            {
                if (!isServer && applyServicePack)
                {
                    RunApplyDownloadServicePack.Start(GlobalVariables.installpath, "autosp " + dbVerison + " " + exeVersion);
                    return false;
                }
                else
                {
                    MessageWindow mw_versioMisMatch = new MessageWindow(versionMismatch, "", true);
                    mw_versioMisMatch.ShowDialog();
                    return false;
                }
            }
            #endregion

            #region Client Hot Service Pack Check
            // Hot service pack rule: once any row marks a server as applied, a client must have
            // its own applied row under NewVersionSystemID.get(); without it the runner starts
            // with hotsp and false is returned. Servers skip this test.
            DataTable dt_client_havehspchecking = SQLDT.dataTable("select * from hot_service_pack_applied_system", SQLConnection.getServerConnection(500, ""), 500);
            DataRow[] drs_server_havehspchecking = dt_client_havehspchecking.Select("hspas_isserver=1");
            if (drs_server_havehspchecking.Length > 0 && !isServer)
            {
                drs_server_havehspchecking = dt_client_havehspchecking.Select("hspas_applied=1 and hspas_isserver=0 and hspas_systemid='" + NewVersionSystemID.get() + "'");
                if (drs_server_havehspchecking.Length.Equals(0))
                {
                    RunApplyDownloadServicePack.Start(GlobalVariables.installpath, "hotsp " + dbVerison + " " + exeVersion);
                    return false;
                }
            }
            #endregion
            return true;
        }
        #region ASA License Validate
        /// <summary>
        /// Computes the ASA state of the stored license and may save a temporary approval back to
        /// registration_master. Remaining days come from the SQL function dbo.ufn_asa_validation on
        /// the ASA expiry and sync dates; a negative value means expired and opens the approval
        /// logic. Exceptions never leave the method: they become ExceptionMessage, prefixed with
        /// the stage counter.
        /// </summary>
        public static ASAInformation ASALicenseValidate(bool CheckASAExtendedApproval, bool showMessageWindow)
        {
            // The result starts with approval off and empty messages, so every return, including
            // the one after the catch, carries defined values.
            ASAInformation lifeTime = new ASAInformation();
            lifeTime.TemprollyApproval = false;
            lifeTime.WarningMessage = "";
            lifeTime.ExceptionMessage = "";
            lifeTime.Expiry = false;
            // The counter named line is raised just before each stage, so the value in an
            // exception message names the stage that failed: 1 is loading the license, 2 the first
            // ufn_asa_validation call.
            int line = 0;
            try
            {
                // Sets a dd/MM/yyyy short date pattern on a clone of the thread's culture and
                // installs it on the current thread; it stays in force after the method returns,
                // so later parsing and formatting on this thread follow it.
                CultureInfo ci = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
                ci.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy"; // set your short datum pattern
                System.Threading.Thread.CurrentThread.CurrentCulture = ci;

                line++;
                objActivationResponce oar = RegistrationLicenseData.getData("");

                line++;
                // The dates go into the SQL text as literals with quotes doubled. The scalar is
                // converted through its text, so a null or empty result throws and is reported
                // with stage 2.
                object total = SQLCMD.executeScalar("select dbo.ufn_asa_validation('" + SqlEscape(oar.ASAExpairy) + "','" + SqlEscape(oar.SyncDate) + "')", SQLConnection.getServerConnection(500, ""), 500);
                int RemainDays = Convert.ToInt32(total.ToString());

                line++;
                int asaExpiryAllowMaxDays = 0;
                string AsaExpiryAllowMaxDays = "0";
                try
                {
                    // AsaExpiryAllowMaxDays decrypts to tilde-separated parts, customer id first
                    // and day count second; the count is used only when the first part equals this
                    // license's customer id. Any failure leaves the text 0.
                    string decryptString = CryptoEngineForLicense.Decrypt(oar.AsaExpiryAllowMaxDays);

                    string[] asaArray = decryptString.Split(new char[] { '~' });
                    if (asaArray[0].ToString().Equals(oar.CustomerId.ToString()))
                    {
                        AsaExpiryAllowMaxDays = asaArray[1].ToString();
                    }
                }
                catch { }

                int.TryParse(AsaExpiryAllowMaxDays, out asaExpiryAllowMaxDays);
                // Zero, whether from a missing, foreign or unreadable value, becomes 90, the
                // number of days past expiry allowed before the application is locked below.
                asaExpiryAllowMaxDays = asaExpiryAllowMaxDays.Equals(0) ? 90 : asaExpiryAllowMaxDays;
                bool converted = false;
                string converterdString = ""; ;
                object converterdTotal = 0;
                int ConvertedRemainDays = 0;
                string decryptAllowServicepackASAExpiryString = "";
                string customeNextAllowExpiry = "";

                /*Temprolly Approval*/
                if (RemainDays < 0)
                {
                    // Only an expired ASA computes ConvertedRemainDays, the days left under
                    // AllowServicepackASAExpiry; otherwise it stays 0 and none of the approval
                    // branches apply, since they all require RemainDays below 0.
                    line++;
                    // A missing, blank or malformed AllowServicepackASAExpiry is replaced by this
                    // fixed encrypted default and marked converted, so the default is saved with
                    // the license later in this method.
                    string defaultAllowServicepackASAExpiry = "e6EVgn80od+U90e4oNq/IQ==";
                    if (oar.AllowServicepackASAExpiry == null)
                    {
                        converted = true;
                        oar.AllowServicepackASAExpiry = defaultAllowServicepackASAExpiry;
                    }
                    line++;
                    if (oar.AllowServicepackASAExpiry.Trim().Length.Equals(0))
                    {
                        converted = true;
                        oar.AllowServicepackASAExpiry = defaultAllowServicepackASAExpiry;
                    }
                    line++;
                    decryptAllowServicepackASAExpiryString = CryptoEngineForLicense.Decrypt(oar.AllowServicepackASAExpiry);
                    // The decrypted value must split into exactly two tilde parts; the second part
                    // is the extended date, reformatted as yyyy-MM-dd before it goes to the SQL
                    // function.
                    if (!decryptAllowServicepackASAExpiryString.Split(new char[] { '~' }).Length.Equals(2))
                    {
                        converted = true;
                        oar.AllowServicepackASAExpiry = defaultAllowServicepackASAExpiry;
                        decryptAllowServicepackASAExpiryString = CryptoEngineForLicense.Decrypt(oar.AllowServicepackASAExpiry);
                    }
                    line++;
                    string[] details = decryptAllowServicepackASAExpiryString.Split(new char[] { '~' });
                    customeNextAllowExpiry = details[1].ToString();
                    // Convert.ToDateTime parses with the current thread culture, which this method
                    // has just modified.
                    converterdString = System.Convert.ToDateTime(customeNextAllowExpiry).ToString("yyyy-MM-dd");
                    line++;
                    converterdTotal = SQLCMD.executeScalar("select dbo.ufn_asa_validation('" + converterdString + "','" + SqlEscape(oar.SyncDate) + "')", SQLConnection.getServerConnection(500, ""), 500);
                    ConvertedRemainDays = Convert.ToInt32(converterdTotal.ToString());
                }
                // Approval is considered only for category 1. An extended date with 0 or more days
                // left grants TemprollyApproval; without CheckASAExtendedApproval it also marks
                // the license converted so it is saved. When the extended date has also passed and
                // CheckASAExtendedApproval is set, the license is fetched from CRM, saved by that
                // call, and the date recomputed.
                if (RemainDays < 0 && oar.CRMCategoryID.Equals(1))
                {
                    if (ConvertedRemainDays >= 0 && (!CheckASAExtendedApproval))
                    {
                        converted = true;
                        lifeTime.TemprollyApproval = true;
                    }
                    else if (ConvertedRemainDays >= 0 && CheckASAExtendedApproval)
                    {
                        lifeTime.TemprollyApproval = true;
                    }
                    else if (ConvertedRemainDays < 0 && CheckASAExtendedApproval)
                    {
                        /*Get Registration Information*/
                        oar = getObjLinceseData(oar.CustomerId, true);
                        // The CRM fetch replaces oar completely; on an Error reply, including no
                        // internet, oar is the error object from getObjLinceseData and every check
                        // and message below reads that object.
                        if (!oar.Error)
                        {
                            if (oar.AllowServicepackASAExpiry == null)
                            {
                                oar.AllowServicepackASAExpiry = "e6EVgn80od+U90e4oNq/IQ==";
                            }
                            if (oar.AllowServicepackASAExpiry.Trim().Length.Equals(0))
                            {
                                oar.AllowServicepackASAExpiry = "e6EVgn80od+U90e4oNq/IQ==";
                            }
                            decryptAllowServicepackASAExpiryString = CryptoEngineForLicense.Decrypt(oar.AllowServicepackASAExpiry);
                            string[] details = decryptAllowServicepackASAExpiryString.Split(new char[] { '~' });
                            // On this path the first part must also equal the customer id, and
                            // only a count strictly above 0 grants approval, so a result of
                            // exactly 0 gives no approval here.
                            if (details.Length.Equals(2))
                            {
                                if (details[0].Trim().Equals(oar.CustomerId.ToString()))
                                {
                                    customeNextAllowExpiry = details[1].ToString();
                                    converterdString = System.Convert.ToDateTime(customeNextAllowExpiry).ToString("yyyy-MM-dd");
                                    converterdTotal = SQLCMD.executeScalar("select dbo.ufn_asa_validation('" + converterdString + "','" + SqlEscape(oar.SyncDate) + "')", SQLConnection.getServerConnection(500, ""), 500);
                                    ConvertedRemainDays = Convert.ToInt32(converterdTotal.ToString());
                                    line++;
                                    if (ConvertedRemainDays > 0)
                                    {
                                        converted = true;
                                        lifeTime.TemprollyApproval = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // A converted license is serialised and saved through licenseKeyFile, separately
                // from the save getObjLinceseData makes on the CRM path.
                if (converted)
                {
                    /*Save Converted Value in Server*/
                    string jsonData = CRMDataContract.objActivationResponce_To_JSON(oar);
                    licenseKeyFile.saveLicenseKeyData(jsonData, false, true, false, "");
                }

                // The colour passed to ASAMessageWindow grades severity: brown for deactivated,
                // plum for expired with approval, red for locked, orange-red for expired within
                // the allowed days, orange for nearing expiry, pale goldenrod when no branch
                // applies.
                Color showmsgforcolor = Color.PaleGoldenrod;

                /* Check License Activation*/
                if (!oar.Active)
                {
                    showmsgforcolor = Color.Brown;
                    // A deactivated license takes precedence over every date state; it sets Expiry
                    // and ExceptionMessage but not ApplicationLocked.
                    lifeTime.Expiry = true;
                    lifeTime.ExceptionMessage = "Dear " + oar.CompanyName + "[" + oar.CustomerId + "]" + Environment.NewLine + " Your license is deactivated.";
                }
                else if (RemainDays < 0)
                {
                    /*ASA Expired*/
                    showmsgforcolor = Color.Plum;
                    lifeTime.Expiry = true;
                    // ExpiryDays is the number of days past expiry as a positive value; for
                    // example RemainDays -3 gives 3 and the text 3 days.
                    lifeTime.ExpiryDays = Math.Abs(RemainDays);
                    string ConvertedDateMessage = Math.Abs(RemainDays).ToString() + (Math.Abs(RemainDays) < 2 ? " day" : " days");
                    lifeTime.WarningMessage = "Dear Customer " + Environment.NewLine + oar.CompanyName + "[" + oar.CustomerId + "]" + Environment.NewLine + "ASA expired " + ConvertedDateMessage + " completed.";
                    if (lifeTime.TemprollyApproval)
                    {
                        lifeTime.WarningMessage = lifeTime.WarningMessage + " Approval for " + Math.Abs(ConvertedRemainDays) + (Math.Abs(ConvertedRemainDays) < 2 ? " day" : " days") + " only software opening. After " + Math.Abs(ConvertedRemainDays) + (Math.Abs(ConvertedRemainDays) < 2 ? " day" : " days") + " software aborts. Please renewal.";
                    }
                    else
                    {
                        // Without approval, more days past expiry than asaExpiryAllowMaxDays locks
                        // the application: the text moves to ExceptionMessage, WarningMessage is
                        // cleared and ApplicationLocked is set. At or within the limit, for
                        // example 30 days past a limit of 90, only the warning about service packs
                        // and add-ons remains.
                        if (asaExpiryAllowMaxDays < Math.Abs(RemainDays))
                        {
                            showmsgforcolor = Color.Red;
                            lifeTime.WarningMessage = lifeTime.WarningMessage + " Software aborted. Please renewal.";
                            lifeTime.ExceptionMessage = lifeTime.WarningMessage;
                            lifeTime.WarningMessage = "";
                            lifeTime.ApplicationLocked = true;
                        }
                        else
                        {
                            showmsgforcolor = Color.OrangeRed;
                            lifeTime.WarningMessage = lifeTime.WarningMessage + " Service pack and Addon product aborted. Please renewal.";
                        }
                    }

                }
                else if (RemainDays < 6)
                {
                    /*ASA Expiry Remainder*/
                    showmsgforcolor = Color.Orange;
                    // The reminder covers 0 to 5 remaining days; 6 or more produce no message, and
                    // Expiry stays false in this branch.
                    lifeTime.RemainderDays = Math.Abs(RemainDays);
                    lifeTime.WarningMessage = "Dear Customer " + Environment.NewLine + oar.CompanyName + "[" + oar.CustomerId + "]" + Environment.NewLine + Math.Abs(RemainDays) + (Math.Abs(RemainDays) < 2 ? " day" : " days") + " more ASA expiry. After expiry service pack, Multi Server and Addon product not working. Please renewal ASA with in " + Math.Abs(RemainDays) + (Math.Abs(RemainDays) < 2 ? " day" : " days") + ".";
                }
                // The display text prefers the warning; for a locked license the warning was
                // cleared, so the exception text is shown.
                lifeTime.DispalyMessage = (!lifeTime.WarningMessage.Trim().Equals("")) ? lifeTime.WarningMessage : lifeTime.ExceptionMessage;
                /*Window Open When Condition Equalize*/
                if (showMessageWindow && (!lifeTime.DispalyMessage.Trim().Equals("")))
                {
                    // The dialog is modal, so the method returns only after it is closed; callers
                    // that must not block pass showMessageWindow as false, as
                    // BiznsNowLicenseValidate does.
                    ASAMessageWindow asamsgWidow = new ASAMessageWindow(lifeTime.DispalyMessage, showmsgforcolor);
                    asamsgWidow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Expiry and ApplicationLocked keep whatever was set before the failure, so
                // callers should read them together with ExceptionMessage.
                lifeTime.ExceptionMessage = "Line Code : " + line + ", Exception : " + ExceptionTrace.Trace(ex);
                lifeTime.DispalyMessage = lifeTime.ExceptionMessage;
            }
            return lifeTime;
        }
        #endregion
        /// <summary>
        /// Throws instead of returning a result. Any information text from the BiznsNow add-on
        /// check becomes an exception, even when a nonzero quantity was returned with it, as for a
        /// trial license.
        /// </summary>
        public static void BiznsNowLicenseValidate(bool withASALicenseCheck)
        {
            string information = "";

            int LicenseEnabled = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.BiznsNow, out information);
            if (information.Trim().Length > 0)
            {
                throw new Exception(information);
            }
            if (withASALicenseCheck)
            {
                // With the ASA check requested, validation runs without extended approval and
                // without a window. Only a non-empty ExceptionMessage, meaning deactivated, locked
                // or failed, throws, and the thrown text is DispalyMessage; an expiry still within
                // the allowed days passes.
                LicenseVerification.ASAInformation asaInformation = LicenseVerification.ASALicenseValidate(false, false);
                if (asaInformation.ExceptionMessage.Trim().Length > 0)
                {
                    throw new Exception(asaInformation.DispalyMessage);
                }
            }
        }

        /// <summary>
        /// Compare GSTNumber from CRM and Local Database. If Different local database GST No Update to CRM
        /// </summary>
        /// <param name="crmID">Support Center CRM ID</param>
        /// <param name="customerID">Customer ID</param>
        /// <param name="crmGSTNo">Support Center CRM GST No</param>
        /// <param name="localGSTNo">Local Database GST No</param>
        /// <returns></returns>
        public static string GSTNumberValidate(long crmID, long customerID, string crmGSTNo, string localGSTNo)
        {
            // Null and empty inputs become the text 0 on both sides so the comparisons below treat
            // a missing number uniformly.
            crmGSTNo = crmGSTNo ?? "0";
            crmGSTNo = (crmGSTNo == string.Empty ? "0" : crmGSTNo);
            crmGSTNo = (crmGSTNo.Equals("") ? "0" : crmGSTNo);

            localGSTNo = localGSTNo ?? "0";
            localGSTNo = (localGSTNo == string.Empty ? "0" : localGSTNo);
            localGSTNo = (localGSTNo.Equals("") ? "0" : localGSTNo);

            // Returns the CRM number unless the local number is pushed to CRM successfully. Equal
            // inputs, a CRM number other than 0, or a local number shorter than 15 characters all
            // return the CRM value, or 0 when it was missing.
            string retuenGSTNo = crmGSTNo;

            if (localGSTNo != crmGSTNo)
            {
                if (crmGSTNo.Equals("0") && !localGSTNo.Equals("0"))
                {
                    if (localGSTNo.Length < 15)
                        return retuenGSTNo;
                    /*GST No Validate With State*/
                    DataRow drGstIdBaseState = GSTVsState.getGSTIdBaseStateCountryDetail(localGSTNo);
                    if (drGstIdBaseState != null)
                    {
                        int stateId = Convert.ToInt32(drGstIdBaseState["sm_id"].ToString());
                        int gstId = Convert.ToInt32(drGstIdBaseState["sm_GSTID"].ToString());
                        string stateName = drGstIdBaseState["sm_name"].ToString();
                        string stateShortName = drGstIdBaseState["sm_shtName"].ToString();
                        string stateType = drGstIdBaseState["sm_type"].ToString();
                        string countryName = drGstIdBaseState["cm_name"].ToString();
                        if (stateId > 0)
                        {
                            objGSTNumber oargstNo = new objGSTNumber();
                            oargstNo.CRMId = crmID;
                            oargstNo.CustomerId = customerID;
                            oargstNo.GSTNumber = localGSTNo;
                            oargstNo.StateName = stateName;
                            oargstNo.StateShortName = stateShortName;
                            oargstNo.StateGSTId = gstId;
                            oargstNo.StateType = stateType;
                            oargstNo.CountryName = countryName;
                            oargstNo.Error = false;
                            oargstNo.Message = "";
                            // The reply's number is returned only when there is no error and
                            // AffectedInCRM is set; otherwise the CRM value stands.
                            objGSTNumber objResponceGSTNumber = CRMServerRequest.RegisterGSTNumber(oargstNo);
                            if ((!objResponceGSTNumber.Error) && objResponceGSTNumber.AffectedInCRM)
                            {
                                retuenGSTNo = objResponceGSTNumber.GSTNumber;
                            }
                        }
                    }
                }
            }
            return retuenGSTNo;
        }

        /// <summary>
        /// Start-up gate that returns true only when every check passes. Order matters: files,
        /// registry and database state first, then registration status with possible registration
        /// dialogs, then system id, database lock, checksum, trial, ASA and client count, and only
        /// then are corrected columns written back and maintenance steps run.
        /// </summary>
        public static bool LicenseCheck()
        {
            // Any exception not handled inside is logged, shown in a message box and turned into
            // false, so the caller never sees a throw.
            try
            {
                #region Folder Control, Setupconfig.ini And Version Check
                /*
                 Check setupconfig.ini file avaible or not. If not avaible write default value.
                  */
                writeSetupConfigIni();

                /*
                 SetupConfig.ini File Check. If not avaible in current folder. It's must to need presence.
                 */
                string installpath = pv_common.getInstallPath(); /* Get InstallPath from Registry.*/
                // writeSetupConfigIni has just had its chance to create the file, so a missing
                // file here means it was not written, for example because registration is not yet
                // Completed.
                if (!File.Exists(installpath + "\\SetupConfig.ini"))
                {
                    MessageWindow mw = new MessageWindow("SetupConfig.ini file not available in " + installpath + Environment.NewLine + "Please Contact Software Vendor", "", true);
                    mw.ShowDialog();
                    return false;
                }

                bool installTypeCorrect = false;
                IniFile pviniSetupCurrentDB = new IniFile(installpath + "\\SetupConfig.ini");
                // Only SERVER and CLIENT are accepted after trimming and upper-casing. installtype
                // keeps that form and drives the later server-or-client branches, separately from
                // GlobalVariables.IsServer, which drives others.
                string installtype = pviniSetupCurrentDB.Read("InstallType", "InstallSettings").ToString().Trim().ToUpper();
                if (installtype.Equals("SERVER"))
                {
                    installTypeCorrect = true;
                }
                else if (installtype.Equals("CLIENT"))
                {
                    installTypeCorrect = true;
                }

                if (!installTypeCorrect)
                {
                    MessageWindow mw = new MessageWindow("Installation type wrong in SetupConfig.ini" + Environment.NewLine + "Please Contact Software Vendor", "Path not match", true);
                    mw.ShowDialog();
                    return false;
                }
                // The install path check is case-insensitive and applies only to the desktop
                // sub-application.
                if (GlobalVariables.SubApplicationName.Equals(GlobalVariables.SubApplicationPropertiesName.HelpCoreDesktopApplication))
                {
                    string Api_insystallpath = pviniSetupCurrentDB.Read("InstallPath", "InstallSettings").ToString().Trim();
                    if (!installpath.ToLower().Equals(Api_insystallpath.ToLower()))
                    {
                        MessageWindow mw = new MessageWindow("Registry path compared to \"InstallPath\" value in setupConfig.ini does not match. Please contact the software vendor support centre.", "Path not match", true);
                        mw.ShowDialog();
                        return false;
                    }
                }
                GarreDor.Utilities.RegistryClass rc = new GarreDor.Utilities.RegistryClass();
                // An empty or Started InstallProcess value means setup is not finished: a server
                // opens RegistrationMaster and a client the connection settings dialog. Cancelling
                // either ends start-up.
                string installProcess = rc.Read("InstallProcess");

                if (string.IsNullOrEmpty(installProcess) || installProcess.Equals("Started"))
                {
                    if (installtype.Equals("SERVER"))
                    {
                        RegistrationMaster rmw = new RegistrationMaster(false, false);
                        rmw.ShowDialog();
                        if (!rmw.activationStatus)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        ClientToServerConnectionSetting cscr = new ClientToServerConnectionSetting("Enter/Select the Server IP/Name. If server system IP is dynamic please change static or use system name.");
                        cscr.ShowDialog();
                        if (cscr.CancelProcess)
                        {
                            return false;
                        }
                    }

                    // The key is read again after the dialog; if it is still empty or Started,
                    // start-up stops.
                    installProcess = rc.Read("InstallProcess");
                    if (string.IsNullOrEmpty(installProcess) || installProcess.Equals("Started"))
                    {
                        MessageWindow mw = new MessageWindow("Installation registry not completed" + Environment.NewLine + "Please Contact Software Vendor", "", true);
                        mw.ShowDialog();
                        return false;
                    }
                }

                /*
                 Config.ini File Check. If not avaible in current folder. It's must to need presence.
                 */
                if (!File.Exists(installpath + "\\Config.ini"))
                {
                    MessageWindow mw = new MessageWindow("Config.ini file not available in " + installpath + Environment.NewLine + "Please Contact Software Vendor", "", true);
                    mw.ShowDialog();
                    return false;
                }

                // ReadINI refreshes GlobalVariables after the Config.ini check; the connection
                // string and the IsServer flag used below come from there.
                GlobalVariables.ReadINI();

                if (!GlobalVariables.IsServer)
                {
                    try
                    {
                        // For clients a trial open and close tests the server connection. Only the
                        // exact SQL Server error 26 text reopens the connection dialog; any other
                        // connection error is ignored here and surfaces at the first query, which
                        // ends in the outer catch.
                        SqlConnection objlcht_sqlconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                        objlcht_sqlconn.Open();
                        objlcht_sqlconn.Close();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Equals("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible. Verify that the instance name is correct and that SQL Server is configured to allow remote connections. (provider: SQL Network Interfaces, error: 26 - Error Locating Server/Instance Specified)") && !GlobalVariables.IsServer)
                        {
                            ClientToServerConnectionSetting cscr = new ClientToServerConnectionSetting("Server could not connect. Please verify the IP Address. In Server system IP address is dynamic please configure static IP or Use System Name.");
                            cscr.ShowDialog();
                            if (cscr.CancelProcess)
                            {
                                return false;
                            }
                        }
                    }
                }

                // A non-empty result from checkDBLock for the DBMaintainOpen name blocks start-up.
                if (!SQLDB.checkDBLock(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, "DBMaintainOpen").Equals(""))
                {
                    MessageWindow vmw = new MessageWindow("Database Maintain Process Going On.", "", true);
                    vmw.ShowDialog();
                    return false;
                }


                if (!GlobalVariables.IsServer)
                {
                    // Clients wait while a service pack session is connected to the server's
                    // master database.
                    if (ServicePackRunningInServer())
                    {
                        MessageWindow vmw = new MessageWindow("Service Pack Running in Server System. Please try again later.", "", true);
                        vmw.ShowDialog();
                        return false;
                    }
                }

                // A missing SPRS option becomes 0. Equals(1) compares the boxed scalar with a
                // boxed int, so the block applies only when the column comes back as an int with
                // value 1.
                object sprscf = SQLCMD.executeScalar("select optid from options where optname='SPRS'", SQLConnection.getServerConnection(500, ""), 500);
                sprscf = sprscf == null ? (object)0 : sprscf;
                if (sprscf.Equals(1))
                {
                    MessageWindow vmw = new MessageWindow("The software is unable to open. The revert backup was not restored properly in the service pack.", "", true);
                    vmw.ShowDialog();
                    return false;
                }
                #endregion

                // The offline flag comes from the row read here and changes later decisions:
                // standby checks are skipped, customer id 0 is accepted, and an id mismatch
                // reopens registration instead of the surrender window.
                bool dbHasOfflineRegistered = false;
                installProcess = CryptoGraphy.DecryptText(installProcess);

                /* 
                Connecting to Database and check License data. 
                If database not available create newly and launch registationmaster.
                If registration start and not okey so again launch registrationmaster. If okey registration can continue.
                */
                GlobalVariables.ReadINI();

                SqlConnection tconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                SqlCommand cmd = new SqlCommand();
                DataTable dt = new DataTable();
                tconn.Open();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)";
                cmd.Connection = tconn;
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                tconn.Close();

                // No registration row at all: a server opens RegistrationMaster, a client is
                // refused.
                if (dt.Rows.Count.Equals(0))
                {
                    if (installtype.Equals("SERVER"))
                    {
                        RegistrationMaster rmw = new RegistrationMaster(false, false);
                        rmw.ShowDialog();
                        if (!rmw.activationStatus)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        MessageWindow mw = new MessageWindow("Registration detail not available in database. Please run the software from server system.", "", true);
                        mw.ShowDialog();
                        return false;
                    }
                }
                else
                {
                    string rm_regstatus = dt.Rows[0]["rm_regstatus"].ToString();
                    long rm_customerid = Convert.ToInt64(dt.Rows[0]["rm_customerid"].ToString());
                    string rm_data_json_enc = dt.Rows[0]["rm_data"].ToString();
                    objActivationResponce oar_rmdata = new objActivationResponce();
                    oar_rmdata.Error = false;
                    oar_rmdata.Message = "";
                    oar_rmdata.OfflineRegistered = false;
                    // Blank rm_data keeps a default license object that is not marked offline.
                    if (rm_data_json_enc.Trim().Length > 0)
                    {
                        rm_data_json_enc = CryptoEngineForLicense.Decrypt(rm_data_json_enc);
                        oar_rmdata = CRMDataContract.json_To_objActivationResponce(rm_data_json_enc);
                        dbHasOfflineRegistered = oar_rmdata.OfflineRegistered;
                    }
                    // Status cases in order: Pending; not Completed with customer id 0; Completed,
                    // id 0 and offline; Completed, id 0 and online. Any row with a nonzero id and
                    // a status other than Pending passes untouched.
                    if (rm_regstatus.Equals("Pending"))
                    {
                        if (installtype.Equals("SERVER"))
                        {
                            MessageWindow mw = new MessageWindow("Registration status is pending. Software unable to open.", "", true);
                            mw.ShowDialog();

                            // On a server the pending message is followed by RegistrationMaster,
                            // opened with false when no customer id exists and with true
                            // otherwise.
                            if (rm_customerid.Equals(0L))
                            {
                                RegistrationMaster rmw = new RegistrationMaster(false, false);
                                rmw.ShowDialog();
                                if (!rmw.activationStatus)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                RegistrationMaster rmw = new RegistrationMaster(true, false);
                                rmw.ShowDialog();
                                if (!rmw.activationStatus)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            MessageWindow mw = new MessageWindow("Registration incomplete. Please run the software from server system.", "", true);
                            mw.ShowDialog();
                            return false;
                        }
                    }
                    else if ((!rm_regstatus.Equals("Completed")) && rm_customerid.Equals(0L))
                    {
                        if (installtype.Equals("SERVER"))
                        {
                            RegistrationMaster rmw = new RegistrationMaster(false, false);
                            rmw.ShowDialog();
                            if (!rmw.activationStatus)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            MessageWindow mw = new MessageWindow("Registration detail not available in database. Please run the software from server system.", "", true);
                            mw.ShowDialog();
                            return false;
                        }
                    }
                    else if (rm_regstatus.Equals("Completed") && rm_customerid.Equals(0L) && dbHasOfflineRegistered)
                    {
                        try
                        {
                            if (installtype.Equals("SERVER"))
                            {

                                // For an offline Completed row on a server, SecureId is set to
                                // NewVersionSystemID.get() before the registration is pushed to
                                // CRM. Failures are ignored, and the row is read again just below
                                // in any case.
                                oar_rmdata.SecureId = NewVersionSystemID.get();
                            }

                            DataTable dtRegData = offlineCRMRegister.RegisterForOfflineToCRM(oar_rmdata);
                            dt = dtRegData;
                        }
                        catch { }
                    }
                    else if (rm_regstatus.Equals("Completed") && rm_customerid.Equals(0L) && (!dbHasOfflineRegistered))
                    {
                        if (installtype.Equals("SERVER"))
                        {
                            RegistrationMaster rmw = new RegistrationMaster(true, false);
                            rmw.ShowDialog();
                            if (!rmw.activationStatus)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            MessageWindow mw = new MessageWindow("Registration detail not available in database. Please run the software from server system.", "", true);
                            mw.ShowDialog();
                            return false;
                        }
                    }
                }

                // Rereads registration_master after any dialog or offline push above, so later
                // checks see the updated row.
                tconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                cmd = new SqlCommand();
                dt = new DataTable();
                tconn.Open();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn) + " with(nolock)";
                cmd.Connection = tconn;
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                tconn.Close();

                tconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                cmd = new SqlCommand();
                DataTable dtcm = new DataTable();
                tconn.Open();
                cmd.CommandType = CommandType.Text;
                // Only active companies, ordered by cmp_id, are read; the first one is the company
                // whose name may be corrected below.
                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectCompanyMaster(tconn) + " with(nolock) where cmp_activemode=1  order by cmp_id";
                cmd.Connection = tconn;
                dtcm.Load(cmd.ExecuteReader());
                cmd.Dispose();
                tconn.Close();

                // CopyToDataTable throws when no company is active, which ends in the outer catch.
                DataTable dtcm_singlerow = (from r in dtcm.AsEnumerable() select r).Take(1).CopyToDataTable();


                if (dt.Rows.Count > 0 && dtcm_singlerow.Rows.Count > 0)
                {
                    string rm_regstatus = dt.Rows[0]["rm_regstatus"].ToString();
                    long rm_customerid = Convert.ToInt64(dt.Rows[0]["rm_customerid"].ToString());
                    // Only a Completed row with a positive customer id, or with id 0 when the
                    // earlier read found it offline-registered, goes further; otherwise the
                    // customer id zero message is shown.
                    if (rm_regstatus.Equals("Completed") && (rm_customerid > 0L || dbHasOfflineRegistered))
                    {
                        int db_cmp_id = Convert.ToInt32(dtcm_singlerow.Rows[0]["cmp_id"].ToString());
                        string db_cmp_name = dtcm_singlerow.Rows[0]["cmp_name"].ToString();
                        // Several columns are stored encrypted with CryptoGraphy and decrypted
                        // here so they can be compared with license fields; the same columns are
                        // encrypted again when rewritten below.
                        string db_rm_name = CryptoGraphy.DecryptText(dt.Rows[0]["rm_name"].ToString());
                        string db_rm_street = dt.Rows[0]["rm_street"].ToString();
                        string db_rm_address = dt.Rows[0]["rm_address"].ToString();
                        string db_rm_city = dt.Rows[0]["rm_city"].ToString();
                        string db_rm_area = dt.Rows[0]["rm_area"].ToString();
                        string db_rm_pincode = dt.Rows[0]["rm_pincode"].ToString();
                        string db_rm_mobileno = dt.Rows[0]["rm_mobileno"].ToString();
                        string db_rm_regdate = CryptoGraphy.DecryptText(dt.Rows[0]["rm_regdate"].ToString());
                        string db_rm_regtype = CryptoGraphy.DecryptText(dt.Rows[0]["rm_regtype"].ToString());
                        string db_rm_email = dt.Rows[0]["rm_email"].ToString();
                        string db_rm_state = dt.Rows[0]["rm_state"].ToString();
                        string db_rm_business_type = dt.Rows[0]["rm_business_type"].ToString();
                        int db_rm_vertical_id = Convert.ToInt32(dt.Rows[0]["rm_vertical_id"].ToString());
                        int db_rm_edition = Convert.ToInt32(dt.Rows[0]["rm_edition"].ToString());
                        string db_rm_installtype = dt.Rows[0]["rm_installtype"].ToString();
                        string db_rm_editionname = dt.Rows[0]["rm_editionname"].ToString();
                        string db_rm_ownername = dt.Rows[0]["rm_ownername"].ToString();
                        string db_rm_phone = dt.Rows[0]["rm_phone"].ToString();
                        string db_rm_district = dt.Rows[0]["rm_district"].ToString();
                        string db_rm_country = dt.Rows[0]["rm_country"].ToString();
                        string db_rm_hashvalue = dt.Rows[0]["rm_hashvalue"].ToString();
                        string db_rm_asaexpairy = CryptoGraphy.DecryptText(dt.Rows[0]["rm_asaexpairy"].ToString());
                        string db_rm_secureid = dt.Rows[0]["rm_secureid"].ToString();
                        string db_rm_created_date = dt.Rows[0]["rm_created_date"].ToString();
                        int db_rm_client = Convert.ToInt32(dt.Rows[0]["rm_client"].ToString());

                        // The stored install type must read SERVER even when this machine is a
                        // client; any other value stops start-up.
                        if (!db_rm_installtype.Equals("SERVER"))
                        {
                            MessageWindow mw = new MessageWindow("Invalid server system.", "", true);
                            mw.ShowDialog();
                            return false;
                        }

                        #region RM Datamember Verfy Checksum
                        // Concatenates thirteen registration fields in a fixed order with no
                        // separators and hashes them with CRMHash. The license fields below use
                        // the same order, and both hashes must equal rm_hashvalue, so changing one
                        // list without the other makes every start-up fail.
                        string collection_from_table = db_rm_name.ToString();
                        collection_from_table += db_rm_ownername.ToString();
                        collection_from_table += db_rm_mobileno.ToString();
                        collection_from_table += db_rm_phone.ToString();
                        collection_from_table += db_rm_email.ToString();
                        collection_from_table += db_rm_street.ToString();
                        collection_from_table += db_rm_address.ToString();
                        collection_from_table += db_rm_area.ToString();
                        collection_from_table += db_rm_city.ToString();
                        collection_from_table += db_rm_district.ToString();
                        collection_from_table += db_rm_state.ToString();
                        collection_from_table += db_rm_country.ToString();
                        collection_from_table += db_rm_pincode.ToString();
                        string RM_Table_ColumnsValue_HASH_Value = CRMHash.hashValue(collection_from_table);
                        #endregion

                        #region Response Json Convert to OBJ
                        #region Get OAR Data from JSON Encrypt Field DataMember
                        string rm_data_json_enc_1 = dt.Rows[0]["rm_data"].ToString();
                        try
                        {
                            // rm_data is appended to vstrmdata.dorrezo only when it differs from the
                            // whole file content. Once the file holds more than one line, every
                            // later run appends again. Failures here are ignored.
                            string installJsonStoreFilePath = GlobalVariables.installpath + "\\vstrmdata.dorrezo";
                            string instalJsonDataReadFromFile = "";
                            if (File.Exists(installJsonStoreFilePath))
                            {
                                StreamReader read_file = File.OpenText(installJsonStoreFilePath);
                                instalJsonDataReadFromFile = read_file.ReadToEnd();
                                read_file.Close();
                                read_file.Dispose();
                            }
                            if (!instalJsonDataReadFromFile.Equals(rm_data_json_enc_1))
                            {
                                StreamWriter wbjsonfilelog = new StreamWriter(installJsonStoreFilePath, true);
                                wbjsonfilelog.WriteLine(rm_data_json_enc_1);
                                wbjsonfilelog.Close();
                                wbjsonfilelog.Dispose();
                            }
                        }
                        catch { }
                        #endregion

                        // Every remaining check reads this license, decrypted from the reread row,
                        // not the earlier oar_rmdata.
                        rm_data_json_enc_1 = CryptoEngineForLicense.Decrypt(rm_data_json_enc_1);
                        objActivationResponce oar = CRMDataContract.json_To_objActivationResponce(rm_data_json_enc_1);
                        #endregion

                        #region Check Server SystemId and Standby Server SystemID
                        bool idMatch = false;
                        try
                        {
                            // Primary id match; the swallowed exception means false is a mismatch.
                            idMatch = CheckPrimaryServerSystemID(oar.SecureId);
                        }
                        catch { }

                        bool idMatch_1 = false;
                        bool idMatch_2 = false;
                        bool StandbyServerViewMode = false;
                        string StandByMatchedSystemId = "";
                        int ServerCount_1 = 0;
                        try
                        {
                            if (!dbHasOfflineRegistered)
                            {
                                // Standby matching is skipped for offline registrations. Because
                                // out arguments write directly into these locals,
                                // StandbyServerViewMode can hold the last entry's flag even when
                                // the call throws, and the test below reads it.
                                idMatch_1 = CheckStandbyServerSystemID(oar.StandbyServerDetails, out StandbyServerViewMode, out StandByMatchedSystemId);
                            }
                        }
                        catch { }
                        // A database marked secondary while view mode is set is refused on a
                        // server that matches as primary, and on a client whose license SecureId
                        // equals CurrentServerSecureId.
                        if (StandbyServerViewMode && oar.DatabaseIsSecondaryServer && (!dbHasOfflineRegistered))
                        {
                            if (GlobalVariables.IsServer && idMatch)
                            {
                                MessageWindow mw = new MessageWindow("Aborted, you have standby server database restored. This is not authorised database for primary server.", "Your ID is " + oar.CustomerId, true);
                                mw.ShowDialog();
                                return false;
                            }
                            else if (!GlobalVariables.IsServer && oar.SecureId.Equals(oar.CurrentServerSecureId))
                            {
                                MessageWindow mw = new MessageWindow("Aborted, Client system not support for standby server view mode database.", "Your ID is " + oar.CustomerId, true);
                                mw.ShowDialog();
                                return false;
                            }
                        }

                        if ((StandbyServerViewMode && (idMatch_1 != false)) && (!dbHasOfflineRegistered))
                        {
                            // The secondary flag is set only on the in-memory license; this method
                            // does not save the license object.
                            oar.DatabaseIsSecondaryServer = true;
                        }
                        #endregion

                        #region Database Lock Message Show
                        /*If Customer Database locked not allow to open*/
                        if (oar.DatabaseLock)
                        {
                            // A locked database stops start-up with the stored message, or a
                            // default text when blank; databaseLockUnlock sets these fields.
                            string databaseLockMessage = oar.DatabaseLockMessage ?? "";
                            databaseLockMessage = databaseLockMessage.Trim();
                            if (databaseLockMessage.Equals(""))
                            {
                                databaseLockMessage = "Database locked";
                            }
                            MessageWindow mw = new MessageWindow(databaseLockMessage, "Your ID is " + oar.CustomerId, true);
                            mw.ShowDialog();
                            return false;
                        }
                        #endregion

                        #region OAR Datamember Verfy Checksum                        
                        // Same thirteen fields in the same order, taken from the license; a null
                        // field throws on ToString and ends in the outer catch.
                        string collection_from_oar = oar.CompanyName.ToString();
                        collection_from_oar += oar.OwnerName.ToString();
                        collection_from_oar += oar.Mobile.ToString();
                        collection_from_oar += oar.Phone.ToString();
                        collection_from_oar += oar.Email.ToString();
                        collection_from_oar += oar.Street.ToString();
                        collection_from_oar += oar.Address.ToString();
                        collection_from_oar += oar.Area.ToString();
                        collection_from_oar += oar.City.ToString();
                        collection_from_oar += oar.District.ToString();
                        collection_from_oar += oar.State.ToString();
                        collection_from_oar += oar.Country.ToString();
                        collection_from_oar += oar.Pincode.ToString();
                        string oar_CompanyInfoCollection_HASH_Value = CRMHash.hashValue(collection_from_oar);
                        #endregion

                        string current_date = DateTime.Now.ToString("yyyy/MM/dd");
                        if (!dbHasOfflineRegistered)
                        {
                            current_date = DateTime.Parse(oar.SyncDate).ToString("yyyy/MM/dd");
                        }
                        // A null CurrentServerSecureId counts as empty; on a client an empty value
                        // skips the database-match check below.
                        string CurrentServerSecureId = oar.CurrentServerSecureId ?? "";
                        string db_macth_notmatch_msg = "";

                        if (GlobalVariables.IsServer)
                        {
                            #region Verify DataBase Path With SystemVariableInstallationPath
                            // The database file check applies to servers whose WebHostServer
                            // setting is not 1 and to category 1 licenses. It expects the
                            // configured database to have file id 1 and file id 2 under the
                            // install Database folder; any other count stops start-up, while a
                            // query failure is only logged.
                            string webHostServerConfig = SetupConfigIni.read("WebHostServer", "InstallSettings");
                            if (!webHostServerConfig.Equals("1"))
                            {
                                #region Is Web Server Setting
                                if (oar.CRMCategoryID.Equals(1))
                                {
                                    int fileCount = 0;
                                    string dbmdf = string.Empty;
                                    string dbldf = string.Empty;
                                    string _databasePath = GlobalVariables.PrimaryInstallationPath + @"\Database";
                                    try
                                    {
                                        DataTable dtDBFilePath = SQLDT.dataTable(@"select f.physical_name, f.file_id from sys.master_files f inner join sys.databases d on d.database_id = f.database_id and d.name='" + SqlEscape(GlobalVariables.SqlDatabaseName) + "' where f.physical_name  like('" + SqlEscape(_databasePath) + @"%') order by f.file_id", SQLConnection.getServerConnection(500, ""), 500);
                                        foreach (DataRow dbInstalledPath in dtDBFilePath.Rows)
                                        {
                                            if (dbInstalledPath["file_id"].ToString().Equals("1"))
                                            {
                                                fileCount++;
                                                dbmdf = dbInstalledPath["physical_name"].ToString();
                                            }
                                            else if (dbInstalledPath["file_id"].ToString().Equals("2"))
                                            {
                                                fileCount++;
                                                dbldf = dbInstalledPath["physical_name"].ToString();
                                            }
                                        }
                                        if (!fileCount.Equals(2))
                                        {
                                            Log pvlogd = new Log();
                                            pvlogd.WriteErrorLog(Log.LogFileName.LicenseInfoCheck, "System database MDF \"" + dbmdf + "\"" + Environment.NewLine + "LDF \"" + dbldf + "\"" + Environment.NewLine + "Installation \"" + _databasePath + "\". All are path is not matched.");
                                            MessageWindow mw = new MessageWindow("The installation path compared with the database path is mismatched. Please contact the software vendor support centre.", "Path not match", true);
                                            mw.ShowDialog();
                                            return false;
                                        }
                                        else
                                        {
                                            Log pvlogd = new Log();
                                            pvlogd.WriteErrorLog(Log.LogFileName.LicenseInfoCheck, "System database MDF \"" + dbmdf + "\"" + Environment.NewLine + "LDF \"" + dbldf + "\"" + Environment.NewLine + "Installation \"" + _databasePath + "\". All are path is matched.");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log pvlogd = new Log();
                                        pvlogd.WriteErrorLog(Log.LogFileName.LicenseInfoCheck, "System database MDF \"" + dbmdf + "\"" + Environment.NewLine + "LDF \"" + dbldf + "\"" + Environment.NewLine + "Installation path \"" + _databasePath + "\". Exception message is " + ex.Message);
                                    }
                                }
                                #endregion
                            }
                            #endregion

                            #region Current Server SecureId Match
                            // This compares CurrentServerSecureId with the value it was copied
                            // from, so it differs only when the license field was null; then
                            // NewVersionSystemID.get() is filled in, in memory only.
                            if (!CurrentServerSecureId.Equals(oar.CurrentServerSecureId))
                            {
                                CurrentServerSecureId = NewVersionSystemID.get();
                                oar.CurrentServerSecureId = CurrentServerSecureId;
                            }
                            #endregion

                            #region Server System Id Not Matched
                            // A server that does not match as primary retries the standby check,
                            // logging its exception. With neither match, an offline registration
                            // reopens RegistrationMaster and an online one opens the surrender
                            // request window; only a successful activation continues.
                            if (!idMatch)
                            {
                                if (!dbHasOfflineRegistered)
                                {
                                    try
                                    {
                                        idMatch_1 = CheckStandbyServerSystemID(oar.StandbyServerDetails, out StandbyServerViewMode, out StandByMatchedSystemId);
                                    }
                                    catch (Exception ex)
                                    {
                                        pvlog.WriteErrorLog(Log.LogFileName.LicenseCheckAndValidate, ex.ToString());
                                    }
                                }
                                if (!idMatch_1)
                                {
                                    if (dbHasOfflineRegistered)
                                    {
                                        RegistrationMaster rmw = new RegistrationMaster(true, false);
                                        rmw.ShowDialog();
                                        if (!rmw.activationStatus)
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        SurrenderRequestWindow vspsr = new SurrenderRequestWindow(false, oar.CustomerId.ToString(), false, oar.CRMCategoryID, 0L);
                                        vspsr.ShowDialog();
                                        if (!vspsr.activationStatus)
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            #region Client System Forced to Restart Application
                            // On a client, when the license SecureId differs from
                            // CurrentServerSecureId, CurrentServerSecureId must match a standby
                            // entry that is not in view mode, and the StandbyServerClient add-on
                            // check must return no information text.
                            if (!CurrentServerSecureId.Equals(""))
                            {
                                if (!oar.SecureId.Equals(CurrentServerSecureId))
                                {
                                    /* Check wheater database restored in standby server or not*/
                                    try
                                    {
                                        idMatch_2 = ClientSystemCheckStandbyServerSystemID(oar.StandbyServerDetails, CurrentServerSecureId);
                                    }
                                    catch { }
                                    if (!idMatch_2)
                                    {
                                        db_macth_notmatch_msg = "Not a valid License." + Environment.NewLine + "Database mismatch.";
                                        MessageWindow mw = new MessageWindow(db_macth_notmatch_msg, "Your ID is " + oar.CustomerId, true);
                                        mw.ShowDialog();
                                        return false;
                                    }
                                    else
                                    {
                                        string lscstandby_status = "";
                                        ServerCount_1 = LicenseCheckAddon(LicenseVerification.AddonProduct.StandbyServerClient, out lscstandby_status);
                                        if (!lscstandby_status.Trim().Equals(""))
                                        {
                                            MessageWindow mw = new MessageWindow(lscstandby_status, "Your ID is " + oar.CustomerId, true);
                                            mw.ShowDialog();
                                            return false;
                                        }
                                    }
                                }
                            }

                            #endregion
                        }

                        // Collects the stored hash, both computed hashes and both raw
                        // concatenations; the text is put on the clipboard only while the mismatch
                        // window is open and cleared afterwards.
                        string VerifyChecksumStatus = "rm_hashvalue [From Registration Master Column]=" + db_rm_hashvalue + ";" + "RM_Table_ColumnsValue_HASH_Value [Collection of Registration Master Columns Hash Value]=" + RM_Table_ColumnsValue_HASH_Value + ";" + "oar_CompanyInfoCollection_HASH_Value [Collection of OAR Datamember Hash Value]=" + oar_CompanyInfoCollection_HASH_Value + ";" + "RM_Table_ColumnsValue [Collection of Registration Master Columns Orginal Value]=" + collection_from_table + ";" + "oar_CompanyInfoCollection [Colletion of OAR Datamember Orginal Value]=" + collection_from_oar;
                        // All three values must agree; any differing pair gives the same mismatch
                        // message.
                        if (!db_rm_hashvalue.Equals(RM_Table_ColumnsValue_HASH_Value))
                        {
                            db_macth_notmatch_msg = "Not a valid License." + Environment.NewLine + "Registration Information mismatch.";
                        }
                        else if (!db_rm_hashvalue.Equals(oar_CompanyInfoCollection_HASH_Value))
                        {
                            db_macth_notmatch_msg = "Not a valid License." + Environment.NewLine + "Registration Information mismatch.";
                        }
                        else if (!oar_CompanyInfoCollection_HASH_Value.Equals(RM_Table_ColumnsValue_HASH_Value))
                        {
                            db_macth_notmatch_msg = "Not a valid License." + Environment.NewLine + "Registration Information mismatch.";
                        }

                        if (!db_macth_notmatch_msg.Equals(""))
                        {
                            Clipboard.SetText(VerifyChecksumStatus);
                            MessageWindow mw = new MessageWindow(db_macth_notmatch_msg, "Your ID is " + oar.CustomerId, true);
                            mw.ShowDialog();
                            Clipboard.Clear();
                            return false;
                        }

                        /* 
                         * Save CRM Basic Info Correction 
                         * No problem if error in update CRM ID and SecureId in registration master*/
                        if (!rm_customerid.Equals(oar.CustomerId))
                        {
                            // From here the license is the source of truth: a differing customer
                            // id, secure id, edition, vertical, client count, license type,
                            // install date or ASA expiry is written into the in-memory row, and
                            // GetChanges below decides whether anything is sent back.
                            dt.Rows[0]["rm_customerid"] = oar.CustomerId;
                        }

                        if (!db_rm_secureid.Equals(oar.SecureId))
                        {
                            dt.Rows[0]["rm_secureid"] = oar.SecureId;
                        }

                        /* Edition Update in DB from OAR*/
                        bool editionUpdate = false;
                        // The edition is copied only for category 1 and only when SwitchToEdition
                        // is off; the vertical only for category 1. Either change later runs
                        // dbo.setverticalconfig.
                        if (!oar.SwitchToEdition)
                        {
                            if (!db_rm_edition.Equals(oar.EditionID))
                            {
                                if (oar.CRMCategoryID.Equals(1))
                                {
                                    dt.Rows[0]["rm_edition"] = oar.EditionID;
                                    editionUpdate = true;
                                }
                            }
                        }
                        /* Business Type Update in DB from OAR*/
                        bool businessTypeUpdate = false;
                        if (!db_rm_vertical_id.Equals(oar.VerticalID))
                        {
                            if (oar.CRMCategoryID.Equals(1))
                            {
                                dt.Rows[0]["rm_vertical_id"] = oar.VerticalID;
                                businessTypeUpdate = true;
                            }
                        }

                        /* Multiser Count Update in DB from OAR*/
                        if (!db_rm_client.Equals(oar.Client))
                        {
                            // The local count is updated too, so the client-count check below uses
                            // the licensed number.
                            dt.Rows[0]["rm_client"] = oar.Client;
                            db_rm_client = oar.Client;
                        }

                        /* If Acadamic Change Edition only*/
                        if (!db_rm_name.Equals(db_cmp_name))
                        {
                            if (oar.CRMCategoryID.Equals(1))
                            {
                                // For category 1 the first active company's name is replaced by
                                // the decrypted registration name when they differ; the company
                                // master adapter below saves it.
                                dtcm_singlerow.Rows[0]["cmp_name"] = db_rm_name;
                            }
                        }

                        /* License Type Update in DB from OAR*/
                        if (!db_rm_regtype.Equals(oar.License))
                        {
                            // License type and install date are stored encrypted; their local
                            // copies are updated so the trial test below uses the license values.
                            dt.Rows[0]["rm_regtype"] = CryptoGraphy.EncryptText(oar.License);
                            db_rm_regtype = oar.License;
                        }

                        /* Install Date Update in DB from OAR*/
                        if (!db_rm_regdate.Equals(oar.InstallDate))
                        {
                            dt.Rows[0]["rm_regdate"] = CryptoGraphy.EncryptText(oar.InstallDate);
                            db_rm_regdate = oar.InstallDate;
                        }

                        /* Trial License Validate*/
                        if (db_rm_regtype.Equals("Trial"))
                        {
                            // A license type of exactly Trial must pass trailDateValidate, which
                            // shows its own window before returning false.
                            if (!trailDateValidate(oar, false))
                            {
                                return false;
                            }
                        }

                        /* ASA Expairy Update in DB from OAR*/
                        if (!db_rm_asaexpairy.Equals(oar.ASAExpairy))
                        {
                            // The ASA expiry is stored encrypted like the other date fields.
                            dt.Rows[0]["rm_asaexpairy"] = CryptoGraphy.EncryptText(oar.ASAExpairy);
                            db_rm_asaexpairy = oar.ASAExpairy;
                        }

                        /* ASA Expairy Validate*/
                        ASAInformation asaInformation = ASALicenseValidate(false, true);
                        // ASALicenseValidate reads the license again itself and shows its own
                        // window. A locked application stops here; an expired ASA stops only a
                        // standby-matched machine or the web client sub-application, while others
                        // continue with the warning.
                        if (asaInformation.ApplicationLocked)
                        {
                            return false;
                        }
                        if (asaInformation.Expiry)
                        {
                            if ((idMatch_1 != false) || (idMatch_2 != false))
                            {
                                return false;
                            }
                            if (GlobalVariables.SubApplicationName.Equals(GlobalVariables.SubApplicationPropertiesName.HelpCoreWebClient))
                            {
                                return false;
                            }
                        }

                        /* Client Connection Additional Connection Check If Calleria MServer */
                        if (GlobalVariables.SubApplicationName.Equals(GlobalVariables.SubApplicationPropertiesName.HelpCoreWebClient))
                        {
                            // The web client sub-application must also appear in the CRM
                            // multi-server client list; that method's exception text is shown as
                            // is.
                            try
                            {
                                checkMserverCRMRegisteredLicenseData(SQLConnection.getServerConnection(500, ""));
                            }
                            catch (Exception ex)
                            {
                                MessageWindow mw = new MessageWindow(ex.Message, "Your ID is " + oar.CustomerId, true);
                                mw.ShowDialog();
                                return false;
                            }
                        }
                        // A deactivated license stops start-up here even after the ASA window has
                        // reported it.
                        if (!oar.Active)
                        {
                            MessageWindow mw = new MessageWindow("License deactivated.", "Your ID is " + oar.CustomerId, true);
                            mw.ShowDialog();
                            return false;
                        }

                        // Client count check for licensed, non-trial clients only. ServerType 1
                        // adds one to the purchased count. ASAClientCount, when present and not
                        // negative, replaces the count for other server types and only changes the
                        // message for ServerType 1.
                        if ((!GlobalVariables.IsServer) && db_rm_regtype.Equals("License"))
                        {
                            if (oar.ServerType.Equals(1))
                                db_rm_client = db_rm_client + 1;

                            // A count below 1 after that adjustment means no additional client is
                            // licensed.
                            if (db_rm_client < 1)
                            {
                                /* Additional Client not available*/
                                db_macth_notmatch_msg = "Additional Client not activated.";
                            }
                            else
                            {
                                // Counts distinct other hosts connected to the database, excluding
                                // this machine.
                                int totalClientCount = clientConnectionCount();
                                int offlineClientAllowedCount = -1;
                                if (oar.ASAClientCount != null)
                                {
                                    offlineClientAllowedCount = Convert.ToInt32(oar.ASAClientCount);
                                    if (offlineClientAllowedCount > -1)
                                    {
                                        /*ASA Include with Server Count and total client count. When ASA only main system only allow so minimum client count====> ASA client + 1*/
                                        if (oar.ServerType.Equals(1))
                                            offlineClientAllowedCount = offlineClientAllowedCount + 1;
                                        else
                                            db_rm_client = offlineClientAllowedCount;
                                    }
                                }
                                else
                                {
                                    if (oar.ServerType.Equals(1))
                                        offlineClientAllowedCount = 1;
                                }
                                // Start-up is refused when the allowed count is not greater than
                                // the connected count; for example 3 purchased clients with
                                // ServerType 1 give 4, and 4 other connected hosts fail because 4
                                // is not greater than 4.
                                if (!(db_rm_client > totalClientCount))
                                {
                                    if (offlineClientAllowedCount > -1)
                                    {
                                        db_macth_notmatch_msg = "Maximum client system allowed " + offlineClientAllowedCount + "." + Environment.NewLine + "Purchased client system is " + db_rm_client + "." + Environment.NewLine + "ASA client system renewed " + offlineClientAllowedCount + ". Close other client system and try again.";
                                    }
                                    else
                                    {
                                        db_macth_notmatch_msg = "Maximum client system allowed " + db_rm_client + ". Close other client system and try again.";
                                    }
                                }
                            }

                            // Demo licenses skip the refusal even when a message was built.
                            if ((!db_macth_notmatch_msg.Equals("")) && (!oar.DemoTool))
                            {
                                /* Activation Mismatch*/
                                MessageWindow mw = new MessageWindow(db_macth_notmatch_msg, "Your ID is " + oar.CustomerId, true);
                                mw.ShowDialog();
                                return false;
                            }
                        }

                        // GetChanges returns null when no column was changed above, so nothing is
                        // written. Otherwise a SqlCommandBuilder derives the update commands from
                        // the same select text; an update error is shown in a message box and
                        // start-up continues.
                        DataTable dtchange = dt.GetChanges();
                        if (dtchange != null)
                        {
                            tconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                            tconn.Open();
                            SqlDataAdapter myadapter = new SqlDataAdapter(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(tconn), tconn);
                            using (SqlCommandBuilder bld = new SqlCommandBuilder(myadapter))
                            {
                                try
                                {
                                    myadapter.Fill(dtchange);
                                    myadapter.Update(dtchange);
                                    tconn.Close();
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }

                        // Same write-back for the company name change, using the company master
                        // select.
                        dtchange = dtcm_singlerow.GetChanges();
                        if (dtchange != null)
                        {
                            tconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                            tconn.Open();
                            SqlDataAdapter myadapter = new SqlDataAdapter(LicenseRelatedTableFieldsCollection.getSelectCompanyMaster(tconn), tconn);
                            using (SqlCommandBuilder bld = new SqlCommandBuilder(myadapter))
                            {
                                try
                                {
                                    myadapter.Fill(dtchange);
                                    myadapter.Update(dtchange);
                                    tconn.Close();
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message, "SQL Connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                        }

                        // After an edition or vertical change dbo.setverticalconfig runs once,
                        // with no parameters.
                        if (businessTypeUpdate || editionUpdate)
                        {
                            tconn = new SqlConnection(SQLConnection.getServerConnection(500, ""));
                            tconn.Open();
                            SqlCommand cmd54 = new SqlCommand("dbo.setverticalconfig", tconn);
                            cmd54.CommandType = CommandType.StoredProcedure;
                            cmd54.Connection = tconn;
                            cmd54.ExecuteNonQuery();
                            cmd54.Dispose();
                            tconn.Close();
                        }

                        #region Third Party Sql Access
                        // Builds a batch that empties api_3Party_sql_access_list and inserts one
                        // row per ThirdPartySQLAccessID entry whose a3sal_data is not blank. With
                        // no entries or a parse failure the batch still holds the truncate, so the
                        // table is emptied when the batch runs below.
                        List<string> qry_Collection_AccessKeyList = new List<string>();
                        qry_Collection_AccessKeyList.Add("truncate table api_3Party_sql_access_list");
                        try
                        {
                            if (oar.ThirdPartySQLAccessID != null)
                            {
                                DataTable dt_AccessKeyList = Convertion.nRowsJSONToDataTable(oar.ThirdPartySQLAccessID);
                                if (dt_AccessKeyList.Columns.Count > 0)
                                {
                                    foreach (DataRow dr_AccessKeyList in dt_AccessKeyList.Rows)
                                    {
                                        if (dr_AccessKeyList["a3sal_data"].ToString().Trim().Length > 0)
                                        {
                                            qry_Collection_AccessKeyList.Add("insert into api_3Party_sql_access_list(a3sal_access_key,a3sal_data) values('" + SqlEscape(dr_AccessKeyList["a3sal_access_key"].ToString()) + "','" + SqlEscape(dr_AccessKeyList["a3sal_data"].ToString()) + "')");
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                        #endregion


                        // Servers rewrite the Connection section of WebConfig.ini on every
                        // successful start with the current connection settings; credentials are
                        // encrypted with CryptoGraphyForDBSetting and InstallProcess gets a fixed
                        // encrypted literal.
                        GlobalVariables.ReadINI();
                        if (GlobalVariables.IsServer)
                        {
                            #region MobileAPI WebConfig.ini Save
                            try
                            {
                                IniFile inifileMobileAPI = new IniFile(GlobalVariables.installpath + "\\WebConfig.ini");
                                inifileMobileAPI.Write("GeneralConfig", SetupConfigIni.read("CrmUrl", "InstallSettings"), "Connection");
                                inifileMobileAPI.Write("Server", GlobalVariables.ServerName, "Connection");
                                inifileMobileAPI.Write("Instance", GlobalVariables.SqlInstanceName, "Connection");
                                inifileMobileAPI.Write("Port", GlobalVariables.SqlPort, "Connection");
                                inifileMobileAPI.Write("Database", GlobalVariables.SqlDatabaseName, "Connection");
                                inifileMobileAPI.Write("SAUserId", CryptoGraphyForDBSetting.EncryptText(GlobalVariables.SqlUserId), "Connection");
                                inifileMobileAPI.Write("SAPassword", CryptoGraphyForDBSetting.EncryptText(GlobalVariables.SqlPassword), "Connection");
                                inifileMobileAPI.Write("UserId", CryptoGraphyForDBSetting.EncryptText(GlobalVariables.SqlUserId), "Connection");
                                inifileMobileAPI.Write("Password", CryptoGraphyForDBSetting.EncryptText(GlobalVariables.SqlPassword), "Connection");
                                inifileMobileAPI.Write("ConnectionTimeOut", "50000", "Connection");
                                inifileMobileAPI.Write("CustomerID", "0", "Connection");
                                inifileMobileAPI.Write("DatabaseCreated", "Yes", "Connection");
                                inifileMobileAPI.Write("InstallProcess", "Q0s/pTpN2sdXKSq8C9oI3g==", "Connection");
                            }
                            catch (Exception ex)
                            {
                                pvlog.WriteErrorLog(Log.LogFileName.LicenseCheckAndValidate, ex.ToString());
                            }
                            #endregion
                        }

                        try
                        {
                            // Config.ini's SqlVersion is rewritten only when the stored and live
                            // versions are both positive and differ; an unreadable stored value
                            // leaves 0 and skips the write.
                            int inifileSqlVersion = 0;
                            Int32.TryParse(GlobalVariables.SqlVersion, out inifileSqlVersion);

                            int sqlVersion = (SQLDB.Version(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword));

                            if (sqlVersion > 0 && inifileSqlVersion > 0)
                            {
                                if (!sqlVersion.Equals(inifileSqlVersion))
                                {
                                    /* Save Sql Version in Config.ini */
                                    ConfigIni.writeConfigIniFile(GlobalVariables.installpath, "SqlVersion", sqlVersion.ToString(), false);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            pvlog.WriteErrorLog(Log.LogFileName.LicenseCheckAndValidate, ex.ToString());
                        }

                        try
                        {
                            // Runs the getDailyKural stored procedure and ignores its output;
                            // failures are only logged.
                            List<Object> storeOut = new List<Object>();
                            SQLCMD.executeStoreProcedure(ref storeOut, "getDailyKural", 500);
                        }
                        catch (Exception ex)
                        {
                            pvlog.WriteErrorLog(Log.LogFileName.LicenseCheckAndValidate, ex.ToString());
                        }

                        /*Update Last Login Time*/
                        try
                        {
                            // Stamps rm_lastlogindate with the server's time; errors are ignored.
                            SQLCMD.executeQueryBeginCommit(new List<string>() { "update registration_master set rm_lastlogindate=getdate() " }, SQLConnection.getServerConnection(500, ""), 500);
                        }
                        catch (Exception ex)
                        {
                        }


                        #region Register Client To Server Common Database
                        // Clients register in node_master under NewVersionSystemID.get(), named
                        // Cl- plus the machine name, on the first start; later starts only refresh
                        // rm_last_login_date. The whole if-else is sent as one batch.
                        if (!GlobalVariables.IsServer)
                        {
                            try
                            {
                                StringBuilder qy = new StringBuilder();
                                qy.AppendLine("if not exists(select * from node_master where nm_secureid='" + SqlEscape(NewVersionSystemID.get()) + "')");
                                qy.AppendLine("begin");
                                string qryClientSystemRegister = SQLDB.getInsertQueryNodeRegister(false, "Cl-" + Environment.MachineName, Environment.MachineName, NewVersionSystemID.get(), 0);
                                qy.AppendLine(qryClientSystemRegister);
                                qy.AppendLine("end");
                                qy.AppendLine("else");
                                qy.AppendLine("begin");
                                qy.AppendLine("update node_master set rm_last_login_date=getdate() where nm_secureid='" + SqlEscape(NewVersionSystemID.get()) + "'");
                                qy.AppendLine("end");
                                SQLCMD.executeNonQuery(qy.ToString(), SQLConnection.getServerConnection(500, ""), 50);
                            }
                            catch (Exception ex) { pvlog.WriteErrorLog(Log.LogFileName.LicenseCheckAndValidate, ex.ToString()); }
                        }
                        #endregion

                        /* Third Party SQL Access Check*/
                        try
                        {
                            if (qry_Collection_AccessKeyList.Count > 0)
                            {
                                // The list always holds at least the truncate, so this batch runs
                                // on every successful start.
                                SQLCMD.executeQueryBeginCommit(qry_Collection_AccessKeyList, SQLConnection.getServerConnection(500, ""), 500);
                            }
                        }
                        catch (Exception ex)
                        {
                            pvlog.WriteErrorLog(Log.LogFileName.LicenseCheckAndValidate, ex.ToString());
                        }

                        /*Start shortcut process as administrator.*/
                        if (GlobalVariables.SubApplicationName.Equals(GlobalVariables.SubApplicationPropertiesName.HelpCoreDesktopApplication))
                        {
                            // The desktop sub-application starts the shortcut helper from the Bin
                            // folder as administrator before returning true.
                            systemAPI.excuteRunProcessAsAdministrator(installpath + "\\Bin\\Calleria.Shortcut.exe", "", true);
                        }
                        return true;
                    }
                    else
                    {
                        MessageWindow mw = new MessageWindow("Customer ID Zero. Software could not open.", "", true);
                        mw.ShowDialog();
                        return false;
                    }
                }
                else
                {
                    MessageWindow mw = new MessageWindow("Registration details not found. Software could not open.", "", true);
                    mw.ShowDialog();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Failures not handled above, such as a failed query or an unreadable column, end
                // here: logged, shown and false.
                pvlog.WriteErrorLog(Log.LogFileName.LicenseCheckAndValidate, ex.ToString());
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Decides whether a trial license is still inside its allowance, optionally showing the
        /// result; true means days remain.
        /// </summary>
        public static bool trailDateValidate(objActivationResponce oar, bool HideMessageWindow)
        {
            // A null license is loaded through RegistrationLicenseData; the object is then changed
            // in place, so a caller's object can come back with TrialExpiryDate cleared.
            if (oar == null)
            {
                oar = RegistrationLicenseData.getData("");
            }
            int trialAllowMaxDays = 0;
            string TrialAllowMaxdays = "0";
            try
            {
                // TrialAllowMaxDays uses the same customer-id and day-count format as the ASA
                // allowance; a missing, foreign or zero value falls back to
                // registrationCRM.default_crm_trial_allow_max_days.
                string decryptString = CryptoEngineForLicense.Decrypt(oar.TrialAllowMaxDays);

                string[] asaArray = decryptString.Split(new char[] { '~' });
                if (asaArray[0].ToString().Equals(oar.CustomerId.ToString()))
                {
                    TrialAllowMaxdays = asaArray[1].ToString();
                }
            }
            catch { }
            int.TryParse(TrialAllowMaxdays, out trialAllowMaxDays);
            trialAllowMaxDays = trialAllowMaxDays.Equals(0) ? registrationCRM.default_crm_trial_allow_max_days : trialAllowMaxDays;

            oar.TrialExpiryDate = oar.TrialExpiryDate ?? "";
            // An expiry equal to the install date counts as unset, so the expiry becomes the
            // install date plus the allowed days; with 30 allowed days it is 30 days after
            // install.
            if (oar.InstallDate.Equals(oar.TrialExpiryDate))
            {
                oar.TrialExpiryDate = "";
            }

            DateTime isteledate = DateTime.Parse(oar.InstallDate);
            DateTime expairdate = oar.TrialExpiryDate.Equals("") ? isteledate.AddDays(trialAllowMaxDays) : DateTime.Parse(oar.TrialExpiryDate);

            // Same thread culture change as in ASALicenseValidate, left in force after return.
            CultureInfo ci = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            ci.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy"; // set your short datum pattern
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;

            DateTime currentdate = DateTime.Today;
            DateTime lastsynctime = DateTime.Today;
            // The sync date is formatted and parsed back to drop its time part; without one, today
            // is used.
            if (oar.SyncDate != null) { lastsynctime = DateTime.Parse(DateTime.Parse(oar.SyncDate).ToString("dd/MM/yyyy")); }

            // A system date before the install date fails, except for category 4.
            if (currentdate < isteledate && (!oar.CRMCategoryID.Equals(4)))
            {
                if (!HideMessageWindow)
                {
                    MessageWindow mw = new MessageWindow("System date lessthan installation date. Please change the system date " + isteledate.ToString("dd/MM/yyyy") + " after try again.", "Your ID is " + oar.CustomerId, true);
                    mw.ShowDialog();
                }
                return false;
            }
            else
            {
                // A system date earlier than the last sync is replaced by the sync date, so days
                // are counted from the later of the two.
                if (currentdate < lastsynctime)
                {
                    currentdate = lastsynctime;
                }

                // Days left are the expiry minus that effective date.
                int totaldays = Convert.ToInt32((expairdate - currentdate).TotalDays.ToString());

                // For categories above 1, an expiry already passed by more than the allowance is
                // reset to the allowance minus one day from the effective date; with 30 allowed
                // days and -40 days left, the new expiry is 29 days ahead and 29 days are left.
                if (oar.CRMCategoryID > 1 && Math.Abs(totaldays) > trialAllowMaxDays)
                {
                    if (totaldays < 0)
                    {
                        expairdate = currentdate.AddDays(trialAllowMaxDays - 1).Date;
                        totaldays = Convert.ToInt32((expairdate - currentdate).TotalDays.ToString());
                    }
                    expairdate = expairdate.AddDays((totaldays / trialAllowMaxDays) * trialAllowMaxDays);
                    totaldays = Convert.ToInt32((expairdate - currentdate).TotalDays.ToString());
                }
                // For category 1 any passed expiry becomes allowance plus one, which always leads
                // to the expiry branch below.
                if (oar.CRMCategoryID.Equals(1) && totaldays < 0)
                {
                    totaldays = trialAllowMaxDays + 1;
                }
                // More days left than the allowance is treated as expiry as well; otherwise the
                // remaining count is shown and true returned. Both windows are skipped when
                // HideMessageWindow is set.
                if (totaldays > trialAllowMaxDays)
                {
                    if (!HideMessageWindow)
                    {
                        LicenseTrailMessage oarmw = new LicenseTrailMessage("License expiry", true, oar.DemoTool, GlobalVariables.IsServer, oar.CustomerId, oar.CRMCategoryID);
                        oarmw.ShowDialog();
                    }
                    return false;
                }
                else
                {
                    string dayOrdays = " days";
                    if (totaldays.Equals(1)) { dayOrdays = " day"; }
                    if (!HideMessageWindow)
                    {
                        LicenseTrailMessage oarmw = new LicenseTrailMessage("You have " + totaldays.ToString() + dayOrdays + " more to expire your trial version.", true, oar.DemoTool, GlobalVariables.IsServer, oar.CustomerId, oar.CRMCategoryID);
                        oarmw.ShowDialog();
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Getting License data from CRM server using customer id
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="DataAffectInRegistrationMasterAndCustomerMasterTable"></param>
        /// <returns></returns>
        public static objActivationResponce getObjLinceseData(long customerId, bool DataAffectInRegistrationMasterAndCustomerMasterTable)
        {
            // Starts from an error result saying internet is required, which is returned as is
            // when offline. Online, the license is requested with OTPTagID 2; an empty reply or
            // any exception yields an Error object with a message, and only a parsed reply without
            // Error and with the save flag set is written through licenseKeyFile.
            objActivationResponce oar = new objActivationResponce();
            oar.Error = true;
            oar.Message = "Internet mandatory.";
            if (InternetCommon.IsInternetAvailable())
            {
                /* From CRM */
                try
                {
                    string url = "";
                    string jsonData = CRMServerRequest.crmLicenseInfo(new objActivationResponce() { CustomerId = customerId, OTPTagID = 2 }, out url);
                    if (!jsonData.Equals(""))
                    {
                        oar = CRMDataContract.json_To_objActivationResponce(jsonData);
                        if ((!oar.Error) && DataAffectInRegistrationMasterAndCustomerMasterTable)
                        {
                            licenseKeyFile.saveLicenseKeyData(jsonData, false, true, false, "");
                        }
                    }
                    else
                    {
                        oar = new objActivationResponce();
                        oar.Error = true;
                        oar.Message = "Customer Information Not Found In CRM";
                    }
                }
                catch (Exception ex)
                {
                    oar = new objActivationResponce();
                    oar.Error = true;
                    oar.Message = ex.Message;
                }
            }
            return oar;
        }

        /// <summary>
        /// Sets or clears DatabaseLock and its message inside the encrypted license JSON of the
        /// first registration_master row and writes the row back; LicenseCheck refuses to start
        /// while the lock is set. Returns true on success, otherwise rethrows.
        /// </summary>
        public static bool databaseLockUnlock(bool lockDB, string lockMessage)
        {
            SqlConnection conn = null;
            try
            {
                GlobalVariables.ReadINI();

                string tconnstr = SQLConnection.getServerConnection(500, "");
                conn = new SqlConnection(tconnstr);
                SqlCommand cmd = new SqlCommand();
                DataTable dt = new DataTable();
                conn.Open();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(conn) + " with(nolock)";
                cmd.Connection = conn;
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                conn.Close();
                // Only row 0 is used; an empty table throws here and the catch rethrows it.
                object returnJsonString = dt.Rows[0]["rm_data"];
                if (returnJsonString.ToString().Length > 0)
                {
                    string jsonData = CryptoEngineForLicense.Decrypt(returnJsonString.ToString());
                    objActivationResponce oar = CRMDataContract.json_To_objActivationResponce(jsonData);
                    oar.DatabaseLock = lockDB;
                    oar.DatabaseLockMessage = lockMessage;
                    string oarJson = CRMDataContract.objActivationResponce_To_JSON(oar);
                    // Assigning the re-encrypted JSON marks the row modified, so GetChanges
                    // returns it and the adapter writes that row.
                    dt.Rows[0]["rm_data"] = CryptoEngineForLicense.Encrypt(oarJson);
                    DataTable dtchange = dt.GetChanges();
                    if (dtchange != null)
                    {
                        conn = new SqlConnection(tconnstr);
                        conn.Open();
                        SqlDataAdapter myadapter = new SqlDataAdapter(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(conn), conn);
                        using (new SqlCommandBuilder(myadapter))
                        {
                            myadapter.Fill(dtchange);
                            myadapter.Update(dtchange);
                            conn.Close();
                        }
                    }
                    return true;
                }
                else
                {
                    // Blank rm_data is reported as missing license information through the catch
                    // below.
                    throw new Exception("License information not found.");
                }
            }
            catch (Exception ex)
            {
                // Closes the connection object held at the time of the failure before rethrowing
                // to the caller.
                SQLConnection.Close(conn);
                throw ex;
            }
        }
    }
}
