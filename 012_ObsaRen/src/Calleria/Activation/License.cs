/*
 * Refreshes licence information on a server host when the internet is reachable. It reads the
 * first registration_master row and decodes its stored activation payload. It then attaches node
 * data, the version and the last-login date, and sends the result through
 * CRMServerRequest.crmLicenseInfo. A reply without an error is stored through
 * licenseKeyFile.saveLicenseKeyData. If the edition or vertical in that reply differs from the
 * stored one, the dbo.setverticalconfig procedure is run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using System.Linq;

using Calleria.Tools.Common;
using Calleria.DataSync;

namespace Calleria.Activation
{
    public static class License
    {
        /// <summary>
        /// Returns the raw server reply, "Offline registered." for offline licences, or an empty
        /// string. It is empty when isServer is false, the internet check fails,
        /// registration_master has no rows, or the licence is neither offline nor completed with a
        /// positive CustomerId.
        /// </summary>
        public static string Update(bool isServer, string sqlconnection)
        {
            string responsemsg = "";
            if (isServer && InternetCommon.IsInternetAvailable())
            {                
                LicenseVerification.CheckSystemIDWithMigrateNewSystemId();
                SqlConnection con = new SqlConnection(sqlconnection);
                SqlCommand cmd = new SqlCommand();
                DataTable dttable = new DataTable();
                con.Open();
                cmd.CommandType = CommandType.Text;
                // The table hint is appended to whatever SELECT text getSelectRegistrationMaster
                // builds, so that text must end where a table hint is allowed.
                cmd.CommandText = LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(con) + " with(nolock)";
                cmd.Connection = con;
                // The connection is closed right after loading, so the checks below work on the
                // rows already copied into the DataTable.
                dttable.Load(cmd.ExecuteReader());
                cmd.Dispose();
                con.Close();
                if (dttable.Rows.Count > 0)
                {
                    string registrationStatus = dttable.Rows[0]["rm_regstatus"].ToString();
                    string registrationData = dttable.Rows[0]["rm_data"].ToString();
                    string currentversion = dttable.Rows[0]["rm_version"].ToString();
                    // The "hh" pattern is a 12-hour clock with no AM/PM marker, so 13:05:09
                    // becomes "01:05:09". A value that does not parse as a date throws out of
                    // Update, because this step lies outside the try block.
                    string swmLastLoginDate = Convert.ToDateTime(dttable.Rows[0]["rm_lastlogindate"].ToString()).ToString("yyyy-MM-dd hh:mm:ss");
                    DataTable nodemasterdt = new DataTable();
                    
                    // This default is kept when rm_data is blank: only the version and date are
                    // set, and the checks below see the object's default flag values.
                    objActivationResponce objlicenseresult = new objActivationResponce() { Error = false, Message = "" };
                        if (registrationData.Trim().Length > 0)
                        {
                            // Only a non-blank rm_data is decoded, and only then is node_master
                            // read into NodeMasterJson.
                            registrationData = CryptoEngineForLicense.Decrypt(registrationData);
                            objlicenseresult = CRMDataContract.json_To_objActivationResponce(registrationData);
                            nodemasterdt = LicenceSQL.getDataTable("select * from node_master", false);
                            objlicenseresult.NodeMasterJson = Convertion.DataTableToJsonWithJsonNet(nodemasterdt, new List<string>() { "[,(", "],)" });
                        }
                        objlicenseresult.CurrentVersion = currentversion;
                        objlicenseresult.UserLastAccessDate = swmLastLoginDate;

                            // Offline licences stop here, and no server call is made.
                            if (objlicenseresult.OfflineRegistered)
                            {
                                responsemsg = "Offline registered.";
                            }
                            else if (registrationStatus.Equals("Completed") && objlicenseresult.CustomerId > 0)
                            {

                                string activateProductDetails = objlicenseresult.ActivateProductDetails;
                                var objactivateProductDetails = CRMDataContract.json_To_objActivateProductDetails(activateProductDetails);
                                // Nothing is sent when the product details do not deserialize into
                                // a non-null ActivateProductDetails.
                                if (objactivateProductDetails.ActivateProductDetails != null)
                                {
                                    try
                                    {
                                        objlicenseresult.OTPTagID = 2;
                                        string error = "";
                                        responsemsg = CRMServerRequest.crmLicenseInfo(objlicenseresult, out error);
                                         
                                        // responsemsg is assigned before this check, so after a
                                        // reported error the exception is logged and the method
                                        // still returns whatever text crmLicenseInfo gave back.
                                        if (error.Trim().Length > 0)
                                        {
                                            throw new Exception(error);
                                        }
                                        if (!responsemsg.Equals(""))
                                        {
                                            objActivationResponce objTempResponse = CRMDataContract.json_To_objActivationResponce(responsemsg);
                                            if (!objTempResponse.Error)
                                            {
                                                
                                                // The reply is saved before the edition and vertical
                                                // comparison, so it is stored even if the procedure
                                                // call below fails.
                                                licenseKeyFile.saveLicenseKeyData(responsemsg, true, true, false,"");
                                                bool UpdateActivateProductDetails = false;
                                                // The reply is compared with the values decoded from
                                                // rm_data before the call. Either difference sets
                                                // the flag, and the procedure runs at most once.
                                                if (!objTempResponse.EditionID.Equals(objlicenseresult.EditionID))
                                                {
                                                    UpdateActivateProductDetails = true;
                                                }
                                                if (!objTempResponse.VerticalID.Equals(objlicenseresult.VerticalID))
                                                {
                                                    UpdateActivateProductDetails = true;
                                                }
                                                if (UpdateActivateProductDetails)
                                                {
                                                    // A fresh connection is opened because the first one
                                                    // was closed after the read. The procedure is called
                                                    // without parameters.
                                                    con = new SqlConnection(sqlconnection);
                                                    cmd = new SqlCommand("dbo.setverticalconfig", con);
                                                    con.Open();
                                                    cmd.CommandType = CommandType.StoredProcedure;
                                                    cmd.Connection = con;
                                                    cmd.ExecuteNonQuery();
                                                    cmd.Dispose();
                                                    con.Close();
                                                }

                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures in the server call, the save or the procedure
                                        // are logged and swallowed. Failures earlier, in the read,
                                        // decryption or parsing, propagate to the caller.
                                        new Calleria.Tools.Common.Log().WriteServerIISErrorLog("LicenseUpdate", ex);
                                    }
                                }
                            }
                    
                }
            }
            return responsemsg;
        }
    }
}
