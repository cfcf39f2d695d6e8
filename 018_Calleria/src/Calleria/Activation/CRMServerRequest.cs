/*
 * Wraps every call from the activation and licensing code to the remote CRM web service. Each
 * public method builds an endpoint address by appending an operation name, and sometimes
 * backslash-separated arguments, to the base address from getCRMUrl. It then sends the request
 * through HttpRequest and turns the reply into a typed response object through CRMDataContract.
 * Most string-returning methods give back the raw reply JSON on success and an empty string on
 * failure, showing a dialog or message box unless a silent flag says otherwise. The typed methods
 * instead report failures through the Error and Message fields of the object they return. Only
 * WebException is caught anywhere, so serialization, parsing or conversion errors reach the
 * caller.
 */
using Calleria.Tools.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Data;

using Newtonsoft.Json;

namespace Calleria.Activation
{ 
    /********** CRM Server Request **********/

    public static class CRMServerRequest
    {
        /// <summary>
        /// Base host used by getCRMUrl when the install settings file has no CrmUrl entry. It is
        /// public and mutable, so a value assigned before a request changes the address of every
        /// later call.
        /// </summary>
        public static string defaultCRMUrl = "vendor.example";
        /// <summary>
        /// Shared helper instance, used here only to locate the install folder holding
        /// SetupConfig.ini.
        /// </summary>
        private static Calleria.Tools.Common.common pv_common = new Calleria.Tools.Common.common();

        #region Internal Private Methords

        /// <summary>
        /// Sends one request and returns the whole response body as text. An empty or whitespace
        /// postData gives a GET with no body, and any other value is posted as JSON. postData must
        /// not be null, because Trim is called on it. A non-success HTTP status makes GetResponse
        /// throw WebException, which is the exception every caller catches.
        /// </summary>
        private static string HttpRequest(string url, string postData)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            // Each request uses HTTP/1.0 and closes its connection afterwards (KeepAlive is
            // false), so no connection is reused between calls.
            webRequest.ProtocolVersion = HttpVersion.Version10;
            // ConnectionLimit is set on the ServicePoint for this URL, which is shared by requests
            // to the same host, not just this one request.
            webRequest.ServicePoint.ConnectionLimit = 500;
            // Both timeouts are -1, so a server that never answers blocks the calling thread
            // indefinitely, including the UI thread for the dialog-showing callers.
            webRequest.Timeout = -1; // Timeout.Infinite;
            webRequest.ReadWriteTimeout = -1; // Timeout.Infinite;
            webRequest.KeepAlive = false;

            // The method only changes from the default GET to POST when there is a body, so the
            // headers below are set for POST requests only.
            if (postData.Trim().Length > 0)
            { 
                webRequest.Headers.Add("UserAgent", "Pentia; MSI");
                webRequest.ContentType = "application/json";
                webRequest.Method = "POST";
                // The body must be fully written before GetResponse is called, since that call
                // sends the request.
                using (StreamWriter s = new StreamWriter(webRequest.GetRequestStream()))
                {
                    s.Write(postData);
                    s.Flush();
                    s.Close();
                }
            }

            string retVal = "";
            // Status codes that HttpWebRequest treats as errors throw here, before any body is
            // read.
            HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
         
            using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
            {
                retVal = sr.ReadToEnd();
                
            }
            return retVal;
        }


        #endregion


        #region Static Methords


        public static string getCRMUrl()
        {
            string xe = pv_common.getInstallPath();
            // The settings file is read on every call, so a CrmUrl edited on disk takes effect at
            // the next request without a restart.
            Calleria.Tools.Common.IniFile f = new Calleria.Tools.Common.IniFile(xe + "\\SetupConfig.ini");

            string CrmUrlString = f.Read("CrmUrl", "InstallSettings");

            // Only an exactly empty entry falls back to the default host; a whitespace-only entry
            // is used as it is.
            if (CrmUrlString.Equals(""))
                CrmUrlString = defaultCRMUrl;
                
            if (!CrmUrlString.ToLower().Contains("http://"))
            {
                CrmUrlString = "http://" + CrmUrlString;
            } 

            // A local port address and the demo licensing host take the service path directly
            // under the root. Every other host gets the extra "/license" segment.
            if (CrmUrlString.Contains("localhost:"))
            {
                CrmUrlString += "/CRMService.svc/";
            }
            else if(CrmUrlString.Contains("licensedemo.vendor.example"))
            {
                CrmUrlString += "/CRMService.svc/";
            }
            else
            {
                CrmUrlString += "/license/CRMService.svc/";
            }

            return CrmUrlString;
        }





        /// <summary>
        /// Posts a registration JSON and returns the raw reply, or an empty string when
        /// registration failed. RespoceError carries the failure text for the caller.
        /// ShowMessageWindow only matters for online registration, because offline registration
        /// never shows a dialog.
        /// </summary>
        public static string crmRegister(string json, bool isOfflineRegister, bool ShowMessageWindow, out string RespoceError)
        {
            // The out parameter is cleared first, so an empty RespoceError together with a
            // non-empty return means success.
            RespoceError = "";
            try
            {
                // getCRMUrl is re-evaluated here, so the settings file is read once per call.
                string jsonText = HttpRequest(getCRMUrl() + "crmRegister", json);
       
                objActivationResponce oar = new objActivationResponce();
                oar = CRMDataContract.json_To_objActivationResponce(jsonText);
                // A reply with Error set still counts as usable when it carries a positive
                // CustomerId. Only a CustomerId of exactly 0 is treated as a failed registration.
                if (!oar.Error)
                {
                    return jsonText;
                }
                else
                {
                    if (oar.Error && oar.CustomerId > 0)
                    {
                        return jsonText;
                    }
                    else if (oar.Error && oar.CustomerId.Equals(0))
                    {
                        // Offline failures get a "crmRegister :: " prefix and no dialog. Online
                        // failures keep the bare server message and optionally show it in a
                        // MessageWindow.
                        if (isOfflineRegister)
                        {
                            RespoceError = "crmRegister :: " + oar.Message;
                        }
                        else
                        {
                            RespoceError = oar.Message;
                            if (ShowMessageWindow)
                            {
                                MessageWindow messageWindow =
                                new MessageWindow("Server Responce : " + oar.Message, "", true);
                                messageWindow.ShowDialog();
                            }
                            
                        }

                        // An empty return is the failure signal callers test for, so no partial
                        // reply is passed on.
                        return "";
                    }
                    // Reached when Error is set and CustomerId is negative; the raw reply is
                    // returned as if it had succeeded.
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {                
                // Network or HTTP-status failures use the same "crmRegister :: " prefix whether or
                // not the registration is offline, and they never show a dialog.
                RespoceError = "crmRegister :: " + we.Message;                
                return "";
            }

        }
        /// <summary>
        /// Asks the server for its current date and time and returns three named parts: "DateTime",
        /// "Date" and "Time". An empty reply gives an empty list. No exception is caught here, so a
        /// WebException reaches the caller.
        /// </summary>
        public static List<Tuple<string, string>> GetCRMServerDateTime()
        {
           
            List<Tuple<string, string>> lTup = new List<Tuple<string, string>>();
            string DateTime = HttpRequest(getCRMUrl() + "GetServerDateTime", "");
            // The reply is a JSON string, so the surrounding quotes are stripped after trimming. A
            // reply of "D T" in quotes becomes DateTime "D T", Date "D" and Time "T".
            if (DateTime.Trim().Length > 0)
            {
               
                DateTime = DateTime.Trim().Replace("\"", "");
                // The text before the first space is taken as the date, and the text after it as
                // the time.
                string Date = DateTime.Split(' ')[0];
                string Time = DateTime.Split(' ')[1];

                lTup.Add(new Tuple<string, string>("DateTime", DateTime));
                lTup.Add(new Tuple<string, string>("Date", Date));
                lTup.Add(new Tuple<string, string>("Time", Time));
            }
            
             return lTup;
        }

       

        /// <summary>
        /// Sends the activation object and returns the raw license-info reply, or an empty string
        /// on failure with errorMessage set. No dialog or message box is shown when the request
        /// object's OTPTagID equals 2.
        /// </summary>
        public static string crmLicenseInfo(objActivationResponce oar,out string errorMessage)
        {
            errorMessage = "";
            try
            {
                // The request body is the serialized oar argument. The reply is parsed into a
                // separate object, oar1, so the caller's object is not changed.
                string jsonText = HttpRequest(getCRMUrl() + "crmLicenseInfo", CRMDataContract.objActivationResponce_To_JSON(oar));

                objActivationResponce oar1 = new objActivationResponce();
                oar1 = CRMDataContract.json_To_objActivationResponce(jsonText);


                if (oar1.Error)
                {
                   
                    errorMessage = oar1.Message;
                    // The test reads OTPTagID from the request object oar, not from the reply.
                    if (!oar.OTPTagID.Equals(2))
                    {
                        MessageWindow messageWindow =
                                     new MessageWindow("Server Responce : " + oar1.Message, "", true);
                        messageWindow.ShowDialog();
                    }
                    return "";
                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                // Network failures follow the same rule: the message is always stored, but it is
                // only shown when OTPTagID is not 2.
                errorMessage = we.Message;
                if (!oar.OTPTagID.Equals(2))
                {
                    System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return "";
            }
        }


        /// <summary>
        /// Downloads the mail-credentials list, hands it to the usp_save_crm_mail_credentials_list
        /// stored procedure, and returns the table. A WebException is swallowed, so the caller then
        /// gets an empty DataTable and nothing is saved.
        /// </summary>
        public static DataTable update_crm_mail_credentials_list()
        {
            DataTable dt = new DataTable();


            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "crm_mail_credentials_list",
                    "");

                 // dt is replaced only after the request succeeds, so the empty table created
                 // above is what a network failure returns.
                 dt = Calleria.DataSync.Convertion.nRowsJSONToDataTable(jsonText);

                List<object> olist = new List<object>();
                olist.Add(dt);
                // The stored procedure receives the whole table as the single item in the
                // parameter list.
                SQLCMD.executeStoreProcedure(ref olist, "usp_save_crm_mail_credentials_list", 500);

            }
            catch (System.Net.WebException)
            {
            }

            return dt;

        }

        /// <summary>
        /// Fetches the vertical list by GET. It returns the raw JSON, or an empty string after
        /// showing the server's error in a MessageWindow. A network failure shows a message box and
        /// also returns an empty string.
        /// </summary>
        public static string getVerticalList()
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "GetVerticalList",
                    "");

                objVerticalResponce ovr = new objVerticalResponce();
                ovr = CRMDataContract.json_To_objVerticalResponce(jsonText);
                if (ovr.Error)
                {
                    MessageWindow messageWindow =
                                     new MessageWindow("Server Responce : " + ovr.Message, "", true);
                    messageWindow.ShowDialog();
                    return "";
                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Same flow as getVerticalList, with editionId appended to the address after a backslash.
        /// </summary>
        public static string getEditionList(string editionId)
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "GetEditionList\\" + editionId,
                    "");

                objEditionResponce oer = new objEditionResponce();
                oer = CRMDataContract.json_To_objEditionResponce(jsonText);
                if (oer.Error)
                {
                    MessageWindow messageWindow =
                                     new MessageWindow("Server Responce : " + oer.Message, "", true);
                    messageWindow.ShowDialog();
                    return "";
                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Same flow as getVerticalList for the category list, parsed as a category response to
        /// check its Error flag.
        /// </summary>
        public static string GetCRMCategoryList()
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "GetCRMCategoryList",
                    "");

                objCRMCategoryResponce crmcatres = new objCRMCategoryResponce();
                crmcatres = CRMDataContract.json_To_objCRMCategoryResponce(jsonText);
                if (crmcatres.Error)
                {
                    MessageWindow messageWindow =
                                     new MessageWindow("Server Responce : " + crmcatres.Message, "", true);
                    messageWindow.ShowDialog();
                    return "";
                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Same GET flow for surrendering a license, with CustomerId appended after a backslash and
        /// the reply checked as an activation response.
        /// </summary>
        public static string surrenderLicense(string CustomerId)
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "surrenderLicense\\" + CustomerId,
                    "");

                objActivationResponce oar = new objActivationResponce();
                oar = CRMDataContract.json_To_objActivationResponce(jsonText);
                if (oar.Error)
                {
                    MessageWindow messageWindow =
                                     new MessageWindow("Server Responce : " + oar.Message, "", true);
                    messageWindow.ShowDialog();
                    return "";
                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Posts the old and new secure IDs for a customer and returns the raw reply, or an empty
        /// string on failure. silentPost suppresses both the server-error dialog and the
        /// network-error message box.
        /// </summary>
        public static string crmMigrateNewSystemId(string CustomerId, string oldUUID, string newUUID, bool silentPost)
        {
            try
            {
                // Convert.ToInt64 throws FormatException or OverflowException for a non-numeric or
                // too-large CustomerId. Those are not caught, so they reach the caller before any
                // request is sent.
                objMigrateNewSystemId omns = new objMigrateNewSystemId()
                {
                    CustomerId = Convert.ToInt64(CustomerId),
                    OldSecureId = oldUUID,
                    NewSecureId = newUUID
                };
                string json = CRMDataContract.objMigrateNewSystemId_To_JSON(omns);
                string jsonText = HttpRequest(getCRMUrl() + "crmMigrateNewSystemId", json);

                objActivationResponce oar = new objActivationResponce();
                oar = CRMDataContract.json_To_objActivationResponce(jsonText);
                if (oar.Error)
                {
                    if (!silentPost)
                    {
                        MessageWindow messageWindow =
                                         new MessageWindow("Server Responce : " + oar.Message, "", true);
                        messageWindow.ShowDialog();
                    }
                    return "";
                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                if (!silentPost)
                {
                    System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return "";
            }
        }

        /// <summary>
        /// Same as crmMigrateNewSystemId for a standby server, but with no silent option: failures
        /// are always shown.
        /// </summary>
        public static string crmMigrateNewStandbyServerSystemId(string CustomerId, string oldUUID, string newUUID)
        {
            try
            {
                objMigrateNewStandbyServerSystemId omns = new objMigrateNewStandbyServerSystemId()
                {
                    CustomerId = Convert.ToInt64(CustomerId),
                    OldSecureId = oldUUID,
                    NewSecureId = newUUID
                };
                string json = CRMDataContract.objMigrateNewStandbyServerSystemId_To_JSON(omns);
                string jsonText = HttpRequest(getCRMUrl() + "crmMigrateNewStandbyServerSystemId", json);

                objActivationResponce oar = new objActivationResponce();
                oar = CRMDataContract.json_To_objActivationResponce(jsonText);
                if (oar.Error)
                {
                    MessageWindow messageWindow =
                                     new MessageWindow("Server Responce : " + oar.Message, "", true);
                    messageWindow.ShowDialog();
                    return "";
                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Posts request data and returns the raw reply, or an empty string on failure. silentPost
        /// suppresses the error dialog and message box.
        /// </summary>
        public static string crmRFCRData(string json, bool silentPost)
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "crmRFCRData", json);

                objCRM_RFCRData mCRMRFRC = new objCRM_RFCRData();
                mCRMRFRC = CRMDataContract.json_To_objCRM_RFCRData(jsonText);
                // A reply only counts as failed when Error is set and PostId is 0. An error reply
                // that carries a non-zero PostId is still returned as the result.
                if (mCRMRFRC.Error && mCRMRFRC.PostId.Equals(0))
                {
                    if (!silentPost)
                    {
                        MessageWindow messageWindow =
                                         new MessageWindow("Server Responce : " + mCRMRFRC.Message, "", true);
                        messageWindow.ShowDialog();
                    }
                    return "";
                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                if (!silentPost)
                {
                    System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return "";
            }
        }


        /// <summary>
        /// Registers a standby server with the same reply rules as crmRegister. A positive
        /// CustomerId is accepted even with Error set, and CustomerId 0 shows the message and
        /// returns an empty string.
        /// </summary>
        public static string  RegStandbyServer (string json)
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "RegStandbyServer", json);

                objActivationResponce oar = new objActivationResponce();
                oar = CRMDataContract.json_To_objActivationResponce(jsonText);
                if (!oar.Error)
                {
                    return jsonText;
                }
                else
                {
                    if (oar.Error && oar.CustomerId > 0)
                    {
                        return jsonText;
                    }
                    else if (oar.Error && oar.CustomerId.Equals(0))
                    {

                        MessageWindow messageWindow =
                                         new MessageWindow("Server Responce : " + oar.Message, "", true);
                        messageWindow.ShowDialog();

                        return "";
                    }
                    return jsonText;
                }
            }
            catch (System.Net.WebException)
            {
                // Network failures return an empty string with no message at all, unlike the other
                // dialog-showing methods.
                return "";
            }
        }

        /// <summary>
        /// Posts an installation-history record and returns the server's parsed reply. A network
        /// failure is reported through Error and Message on the returned object instead of an
        /// exception.
        /// </summary>
        public static objInstallationSystemHistory RegisterSystemToCRM(objInstallationSystemHistory oish)
        {
            // The default reply starts as an error, so only a successfully parsed server reply can
            // carry Error false.
            objInstallationSystemHistory resp = new objInstallationSystemHistory()
            {
                Error = true,
                Message = "",
                AffectedInCRM = false
            };
            try
            {
                string json = CRMDataContract.objInstallationSystemHistory_To_JSON(oish);
                string jsonText = HttpRequest(getCRMUrl() + "RegInstallationHistory", json);

                // On success the server's object replaces the default completely, so its Error,
                // Message and AffectedInCRM values are whatever the reply contains.
                resp = CRMDataContract.json_To_objInstallationSystemHistory(jsonText);
                    return resp;
            }
            catch (System.Net.WebException we)
            {
                resp.Error = true;
                resp.Message = we.Message;
                resp.AffectedInCRM = false;
                return resp;
            }
        }

        /// <summary>
        /// Asks whether a newer service pack exists for currentVersion and returns the raw reply,
        /// or an empty string on a server or network error.
        /// </summary>
        public static string getNewServicePack(string currentVersion)
        {
            try
            {
                string postData = "";
                // Dots are replaced with underscores before the version goes into the address, so
                // "1.2.3" is sent as ".../newServicePackVersion\1_2_3".
                string jsonText = HttpRequest(getCRMUrl() + "newServicePackVersion\\" + currentVersion.Replace(".", "_"),
                    postData);

                objNewVersion onv = new objNewVersion();
                onv = CRMDataContract.json_To_objNewVersion(jsonText);
                if (onv.Error)
                {
                    MessageWindow messageWindow =
                                     new MessageWindow("Server Responce : " + onv.Message, "", true);
                    messageWindow.ShowDialog();
                    return "";
                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Checks authorisation for a category and partner mobile number, both appended after
        /// backslashes. It uses the same dialog-and-empty-string failure handling as
        /// getVerticalList.
        /// </summary>
        public static string getCRMAuthorised(string CategoryID, string PartnerMobile)
        {
            try
            {

                // Neither argument is escaped, so their text goes into the address exactly as
                // given.
                string jsonText = HttpRequest(getCRMUrl() + "GetCRMAuthorised\\" + CategoryID + "\\" + PartnerMobile,
                    "");

                objCRMAuthorised ocra = new objCRMAuthorised();
                ocra = CRMDataContract.json_To_objCRMAuthorised(jsonText);
                if (ocra.Error)
                {
                    MessageWindow messageWindow =
                                     new MessageWindow("Server Responce : " + ocra.Message, "", true);
                    messageWindow.ShowDialog();
                    return "";

                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Looks up areas for a pin code. A server-reported error returns an empty string silently,
        /// while a network failure still shows a message box.
        /// </summary>
        public static string getAreaList(string pinCode)
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "GetAreaList\\" + pinCode,
                    "");

                objAreaResponce oarers = new objAreaResponce();
                oarers = CRMDataContract.json_To_objAreaResponce(jsonText);
                // No dialog is shown here, unlike the list calls above, so the caller only sees
                // the empty result.
                if (oarers.Error)
                {
                    return "";

                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Same silent-on-server-error flow as getAreaList, with pin code and area code as two
        /// backslash-separated segments.
        /// </summary>
        public static string getCityList(string Pincode, string areaCode)
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "GetCityListWithAreaCode\\" + Pincode + "\\" + areaCode,
                    "");

                objCityResponce ocitres = new objCityResponce();
                ocitres = CRMDataContract.json_To_objCityResponce(jsonText);
                if (ocitres.Error)
                {
                    return "";

                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Same flow as getCityList for the district lookup.
        /// </summary>
        public static string getDistrictList(string Pincode, string areaCode)
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "GetDistrictListWithAreaCode\\" + Pincode + "\\" + areaCode,
                    "");

                objDistrictResponce odistRes = new objDistrictResponce();
                odistRes = CRMDataContract.json_To_objDistrictResponce(jsonText);
                if (odistRes.Error)
                {
                    return "";

                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }
        /// <summary>
        /// Same flow as getCityList for the state lookup.
        /// </summary>
        public static string getStateList(string Pincode, string areaCode)
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "GetStateListWithAreaCode\\" + Pincode + "\\" + areaCode,
                    "");

                objStateResponce ostateRes = new objStateResponce();
                ostateRes = CRMDataContract.json_To_objStateResponce(jsonText);
                if (ostateRes.Error)
                {
                    return "";

                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }
        /// <summary>
        /// Same flow as getCityList for the country lookup.
        /// </summary>
        public static string getCountryList(string Pincode, string areaCode)
        {
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "GetCountryListWithAreaCode\\" + Pincode + "\\" + areaCode,
                    "");

                objCountryResponce ocountRes = new objCountryResponce();
                ocountRes = CRMDataContract.json_To_objCountryResponce(jsonText);
                if (ocountRes.Error)
                {
                    return "";

                }
                else
                {
                    return jsonText;
                }
            }
            catch (System.Net.WebException we)
            {
                System.Windows.Forms.MessageBox.Show(we.Message, "Sample Vendor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Posts login details and returns the server's parsed reply. A network failure is turned
        /// into a reply with Error true and the exception message.
        /// </summary>
        public static objCRMLogin crmLogin(objCRMLogin ocl)
        {
            // Serialization happens outside the try block, so any exception from it reaches the
            // caller before any request is made.
            string json = CRMDataContract.objCRMLogin_To_JSON(ocl);
            objCRMLogin oclres = new objCRMLogin()
            {
                Error = false,
                Message = ""
            };

            try
            {
                // On success the parsed reply replaces the default object entirely.
                string jsonText = HttpRequest(getCRMUrl() + "GetCRMLogin", json);
                oclres = CRMDataContract.json_To_objCRMLogin(jsonText);
            }
            catch (System.Net.WebException we)
            {
                oclres.Error = true;
                oclres.Message = we.Message;
            }
            return oclres;

        }
        /// <summary>
        /// Checks whether the CRM service is up. It returns an empty string when the server answers
        /// with the JSON string "Yes" (including its quotes), and otherwise returns the unexpected
        /// body or the network error message. An empty result therefore means the service is
        /// available.
        /// </summary>
        public static string CRMServerResponce()
        {
            string errorMessage = "";
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "GetCRMStatus",
                    "");

                // The comparison is exact, so a reply with extra whitespace or a different case is
                // passed back as an error text.
                if (jsonText.Equals("\"Yes\""))
                    jsonText = "";

                return jsonText;

            }
            catch (System.Net.WebException we)
            {
                errorMessage = we.Message;
            }
            return errorMessage;

        }
        /// <summary>
        /// Posts a GST number registration and returns the parsed reply. Unlike crmLogin, every
        /// exception is caught inside the try, so each failure becomes Error true with the
        /// exception's message.
        /// </summary>
        public static objGSTNumber RegisterGSTNumber(objGSTNumber ogn)
        {


            string json = CRMDataContract.objGSTNumber_To_JSON(ogn);
            objGSTNumber ognres = new objGSTNumber()
            {
                Error = false,
                Message = ""
            };

            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "RegisterGSTNumber", json);
                ognres = CRMDataContract.json_To_objGSTNumber(jsonText);
            }
            catch (System.Net.WebException we)
            {
                ognres.Error = true;
                ognres.Message = we.Message;
            }
            catch (Exception ex)
            {
                // This general catch also covers parse errors in the reply, which the other typed
                // methods let through.
                ognres.Error = true;
                ognres.Message = ex.Message;
            }
            return ognres;

        }


        /// <summary>
        /// Posts the multi-server registration and replaces the caller's object through the ref
        /// parameter. The return value is that same object.
        /// </summary>
        public static objMultiServerRegister RegisterMultiServer(ref objMultiServerRegister omsr)
        {
            try
            {
                string json = CRMDataContract.objMultiServerRegister_To_JSON(omsr);
                string jsonText = HttpRequest(getCRMUrl() + "RegisterMultiServer", json);
                // On success the caller's variable now points to the parsed reply, not to the
                // object that was sent.
                omsr = CRMDataContract.json_To_objMultiServerRegister(jsonText);
            }
            catch (System.Net.WebException we)
            {
                // On a network failure the caller's original object is kept and only its Error and
                // Message fields are overwritten.
                omsr.Error = true;
                omsr.Message = we.Message;
            }
            return omsr;
        }


        /// <summary>
        /// Fetches the client list for a customer. Only customerid is sent; crmid is never sent to
        /// the server and is only copied into the reply on failure.
        /// </summary>
        public static objMultiServerClientListResponce MultiServerClientList(long crmid, long customerid)
        {
            objMultiServerClientListResponce resp = new objMultiServerClientListResponce()
            {
                CRMID = crmid,
                CustomerID = customerid,
                Error = false,
                Message = "",
                MultiServerClientList = ""
            };
            try
            {
                string jsonText = HttpRequest(getCRMUrl() + "MultiServerClientList\\" + customerid, "");
                // A successful reply replaces the default object, so on success CRMID and
                // CustomerID are whatever the server JSON contains.
                resp = CRMDataContract.json_To_objMultiServerClientListResponce(jsonText);
                if (resp.Error)
                {
                    // When the server reports an error, the caller's IDs are restored so the
                    // failure can still be matched to its request.
                    resp.CRMID = crmid;
                    resp.CustomerID = customerid;
                }

            }
            catch (System.Net.WebException we)
            {
                resp.CRMID = crmid;
                resp.CustomerID = customerid;
                resp.Error = true;
                resp.Message = we.Message;
            }
            return resp;
        }


        /// <summary>
        /// Posts an SMS send request. The ref handling is the same as RegisterMultiServer: the
        /// reply replaces the caller's object on success, and on a network failure the original
        /// object is kept with Error and Message set.
        /// </summary>
        public static objSendSMS RequestSendSMS(ref objSendSMS ossms)
        {
            try
            {
                string json = CRMDataContract.objSendSMS_To_JSON(ossms);
                string jsonText = HttpRequest(getCRMUrl() + "SendSMS", json);
                ossms = CRMDataContract.json_To_objSendSMS(jsonText);
            }
            catch (System.Net.WebException we)
            {
                ossms.Error = true;
                ossms.Message = we.Message;
            }
            return ossms;
        }

        /// <summary>
        /// Asks the server to test whether the given address is reachable from the internet. It
        /// returns normally when the reply carries no exception. A reported exception is thrown,
        /// and request failures are not caught either.
        /// </summary>
        public static void InternetStaticIPTester(string IP)
        {
            string jsonText;
            jsonText = HttpRequest(getCRMUrl() + "InternetStaticIPTester\\"+IP, "");
           objInternetStaticIPTester aar = CRMDataContract.json_To_objInternetStaticIPTester(jsonText);

            // The Exception object comes from the deserialized reply, so what is thrown is
            // whatever the server described.
            if (aar.ExceptionMessage != null)
            {
                throw aar.ExceptionMessage;
            }
        }

        /// <summary>
        /// Fetches the web-server settings rows for a customer and maps each row to a settings
        /// object. Network and conversion failures both reach the caller.
        /// </summary>
        public static List<objWebServerSettingDetail> WebServerSettingDetail(long customerid)
        {
           
            string jsonText;
            jsonText = HttpRequest(getCRMUrl() + "WebServerSettingDetail\\" + customerid, "");
            // The reply is expected to be a JSON array of rows. Each column read below must exist
            // in the resulting table, or the row indexer throws.
            DataTable dt = Calleria.DataSync.Convertion.nRowsJSONToDataTable(jsonText);

            List<objWebServerSettingDetail> olist = new List<objWebServerSettingDetail>();
            try
            {
                objWebServerSettingDetail oobj;
                foreach (DataRow drRow in dt.Rows)
                {
                    // Convert.ToBoolean on a string only accepts "True" or "False" (any case), and
                    // Convert.ToInt64 needs a numeric string. Other text throws FormatException.
                    oobj = new objWebServerSettingDetail()
                    {
                        ccwsd_active = Convert.ToBoolean(drRow["ccwsd_active"].ToString()),
                        ccwsd_ccwsh_id = Convert.ToInt64(drRow["ccwsd_ccwsh_id"].ToString()),
                        ccwsd_crm_cust_code = Convert.ToInt64(drRow["ccwsd_crm_cust_code"].ToString()),
                        ccwsd_crm_id = Convert.ToInt64(drRow["ccwsd_crm_id"].ToString()),
                        ccwsd_database_name = drRow["ccwsd_database_name"].ToString(),
                        ccwsd_display_company_name = drRow["ccwsd_display_company_name"].ToString(),
                        ccwsd_local_server = Convert.ToBoolean(drRow["ccwsd_local_server"].ToString()),
                        ccwsd_main_url = drRow["ccwsd_main_url"].ToString(),
                        ccwsd_service_url = drRow["ccwsd_service_url"].ToString(),
                        ccwsd_sql_instance = drRow["ccwsd_sql_instance"].ToString(),
                        ccwsd_sql_password = drRow["ccwsd_sql_password"].ToString(),
                        ccwsd_sql_port = drRow["ccwsd_sql_port"].ToString(),
                        ccwsd_sql_server = drRow["ccwsd_sql_server"].ToString(),
                        ccwsd_sql_user = drRow["ccwsd_sql_user"].ToString(),
                        ccwsh_name = drRow["ccwsh_name"].ToString(),
                        ccwsd_display_city = drRow["cccwsd_display_city"].ToString(),
                        ccwsd_display_street = drRow["cccwsd_display_street"].ToString(),
                        ccwsd_display_place = drRow["cccwsd_display_place"].ToString(),
                        ccwsd_display_pincode = drRow["cccwsd_display_pincode"].ToString(),
                        ccwsd_display_phone = drRow["cccwsd_display_phone"].ToString(),
                        ccwsd_display_mobile = drRow["cccwsd_display_mobile"].ToString(),

                    };
                    olist.Add(oobj);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return olist;
        }

        /// <summary>
        /// Fetches the mobile app release versions and maps each row to an object with the same
        /// row-conversion rules as WebServerSettingDetail. Here cmom_id and cpm_code are parsed as
        /// Int32.
        /// </summary>
        public static List<objMobileAppReleaseVersion> MobileAppReleaseVersion()
        {
            string jsonText;
            jsonText = HttpRequest(getCRMUrl() + "GetMobileAppReleaseVersion", "");
            DataTable dt = Calleria.DataSync.Convertion.nRowsJSONToDataTable(jsonText);

            List<objMobileAppReleaseVersion> olist = new List<objMobileAppReleaseVersion>();
            try
            {
                objMobileAppReleaseVersion oobj;
                foreach (DataRow drRow in dt.Rows)
                {
                    // The release date is kept as the text the server sent, not parsed.
                    oobj = new objMobileAppReleaseVersion()
                    {
                        cmom_id = Convert.ToInt32(drRow["cmom_id"].ToString()),
                        cmom_name = drRow["cmom_name"].ToString(),
                        cpm_code= Convert.ToInt32(drRow["cpm_code"].ToString()),
                        cpm_name = drRow["cpm_name"].ToString(),

                        cmarv_version_code = drRow["cmarv_version_code"].ToString(),
                        cmarv_version_name = drRow["cmarv_version_name"].ToString(),
                        cmarv_release_date = drRow["cmarv_release_date"].ToString(),

                    };
                    olist.Add(oobj);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return olist;
        }

        /// <summary>
        /// Tests port forwarding in two steps. The server first tries to reach the address and port
        /// from the internet. Only if it reports an exception does the method try a direct local
        /// TCP connection. It throws only when both attempts fail.
        /// </summary>
        public static void PortForwardingTester(string IP,string PORT)
        {
            string jsonText;
            jsonText = HttpRequest(getCRMUrl() + "PortForwardingTester\\" + IP+"\\"+ PORT, "");
            // The reply carries IP and PORT back, and those returned values are what the local
            // check uses for the ping and the connect.
            objPortForwardingTester aar = CRMDataContract.json_To_objPortForwardingTester(jsonText);
            if (aar.ExceptionMessage != null)
            {
                // The server-side exception is set aside and cleared, so that a successful local
                // connection leaves nothing to throw.
                Exception exmsg1 = aar.ExceptionMessage;
                aar.ExceptionMessage = null;

                string retMerror = "";
                bool portOpened = false;
                try
                {
                    // The host name or address passed in is resolved, and the first address
                    // returned is used for the socket. An unresolvable name throws
                    // SocketException, which the catch below turns into a message.
                    System.Net.IPAddress IP_addr = System.Net.Dns.GetHostAddresses(IP)[0];
                    string pingStatus = Calleria.Tools.Common.systemAPI.PingStatus(aar.IP);
                    // PingStatus returning exactly "No reply" skips the socket attempt and builds
                    // the combined error message instead.
                    if (!pingStatus.Equals("No reply"))
                    {
                        // A successful Connect leaves retMerror empty, so the method returns
                        // normally even though the internet-side test failed.
                        System.Net.Sockets.Socket socket = new System.Net.Sockets.Socket(IP_addr.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                        socket.Connect(IP_addr, aar.PORT);
                        portOpened = socket.Connected;
                        socket.Close();
                    }
                    else
                    {
                        // This message joins the server-side error with the failed local ping.
                        retMerror = "First try in Internet ip check error is " + exmsg1.Message +
                        System.Environment.NewLine + "Second try for local network unable to ping server.";


                    }
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    // A refused or unreachable connection ends up here with the socket error text
                    // and code appended to the server-side error.
                    retMerror = "First tried for Internet ip checked the error message is \"" + exmsg1.Message + "\"." + System.Environment.NewLine +
                    "We are tried  for local network the  error message is \"" + ex.Message + "\". Socket Error code  " + ex.ErrorCode + System.Environment.NewLine + ". Please check Static IP and Port forwarding for specified server.";

                }

                // A new exception is built only when one of the failure paths set a message, and
                // it always includes the address and port that were tested.
                if (!retMerror.Trim().Equals(""))
                {
                    aar.ExceptionMessage = new Exception(retMerror + ". IP/Name : " + aar.IP + ", PORT : " + aar.PORT);
                }

                if (aar.ExceptionMessage != null)
                {
                    throw aar.ExceptionMessage;
                }
            }
        }

        #endregion
    }
}
