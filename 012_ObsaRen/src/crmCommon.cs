/*
 * Registers and licenses this installation against a remote CRM web service, fetches lookup lists
 * (verticals, areas, cities, districts, states, countries), sends SMS messages and logs in, then
 * writes the returned activation data into the local registration_master and company_master
 * tables. Every remote call builds its base address with getCRM_Url and sends the request through
 * WebAPIRequest, which returns the whole response body as text. CRMDataContract then turns that
 * text into response objects, and an Error flag on them becomes an exception. saveLicenseKeyData
 * compares an activation response field by field with row 1 of both tables, collects UPDATE
 * fragments only for changed or always-written columns, commits them, calls
 * saveBranchMasterDetails and, during setup, resets year-dependent tables using
 * TransactionFinancialYear. The nested CRMLicense class wraps registration and license lookup and
 * returns LicenseProperties results.
 */
using System;
using Calleria.Tools.Common;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using Calleria.Activation;
using GarreDor.Common;
using GarreDor.Utilities;
public static class crmCommon
{
 
    /// <summary>
    /// Column list for registration_master that ends at the table name, so callers can append a
    /// where clause directly; saveLicenseKeyData appends " where rm_id=1" and reads only that row.
    /// </summary>
    private static readonly string SelectQuery_Registration_Master = "select rm_id, rm_name, " +
                                                                        " rm_street, rm_address, rm_city," +
                                                                        " rm_pincode, rm_mobileno, rm_regdate, rm_regtype," +
                                                                        " rm_regstatus, rm_langid, rm_langcolumn, rm_langcode," +
                                                                        " rm_email, rm_state, rm_business_type, rm_dateformat," +
                                                                        " rm_orderno, rm_version, rm_lastlogindate, rm_CurrentKuralId," +
                                                                        " rm_vertical_id, rm_edition, rm_customerid, rm_area, rm_installtype," +
                                                                        " rm_editionname, rm_ownername, rm_phone, rm_district, rm_country, rm_hashvalue," +
                                                                        " rm_asaexpairy, rm_secureid, rm_created_date," +
                                                                        " rm_client, rm_data from registration_master";

    /// <summary>
    /// Column list for company_master, used the same way with " where cmp_id=1"; the blank line
    /// inside the concatenation adds nothing to the SQL text.
    /// </summary>
    private static readonly string SelectQuery_CompanyMaster = "select cmp_id, cmp_name, " +
                                                            "cmp_street, cmp_address, cmp_place, cmp_city, cmp_state, cmp_pincode, cmp_mobileno, " +
                                                            " cmp_email, cmp_OfficePhone1, cmp_shortname," +

                                                            " cmp_gstno, cmp_panno, cmp_statecode," +
                                                            " cmp_type, cmp_outlet_registered_id, cmp_activemode, cmp_business_type" +
                                                            " from company_master";
    public static string getCRM_Url()
    {
        string serviceURL = WebAboutCRMSetting.Setting().CrmUrl;
        serviceURL = serviceURL == null ? "" : serviceURL;
        serviceURL = serviceURL.Trim().Equals("") ? "http://license-portal.example" : serviceURL;
        if (serviceURL.ToLower().Equals("http://license-portal.example"))
        {
            serviceURL = serviceURL + "/license";
        }
        serviceURL = serviceURL + "/crmservice.svc/";
        return serviceURL;
    }

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal, for example
    /// O'Neil becomes O''Neil; null is returned as null, which string concatenation then treats as
    /// empty text.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Sends one HTTP request and returns the full response body as a string, whatever the content
    /// type. urlArgumentValue and postData must not be null because both are trimmed; callers with
    /// nothing to send pass "". HTTP error statuses surface as WebException from GetResponse, which
    /// is what the callers' catch blocks handle.
    /// </summary>
    public static string WebAPIRequest(contentType conType, string url, string urlArgumentValue, RequestMethod requestMethod, string postData, List<Tuple<string, string>> RequestHeaders)
    {
        // A blank argument leaves the URL unchanged; newlines are stripped from the argument only
        // when it is appended.
        if (urlArgumentValue.Trim().Length > 0)
        {
            // Service (.svc) URLs take the argument as a path segment, and every other URL takes
            // it as query-string text.
            if (url.Trim().ToLower().Contains(".svc"))
            {
                // When the URL already ends with a slash, the argument is appended as it is, for
                // example ".../GetCityList/" plus "600001" gives ".../GetCityList/600001".
                if (url.Trim().Substring(url.Trim().Length - 1, 1).Equals("/"))
                { url = url + urlArgumentValue.Replace("\n", ""); }

                else
                {
                    // Otherwise a slash is inserted only when the argument does not start with
                    // one, so ".../GetAreaList" plus "600001" gives ".../GetAreaList/600001",
                    // while ".../GetLicenseDetails" plus "/42/2" gives
                    // ".../GetLicenseDetails/42/2".
                    url = url + (!urlArgumentValue.Trim().Substring(0, 1).Equals("/") ? "/" : "") + urlArgumentValue.Replace("\n", "");
                }
            }
            else if (url.Trim().Contains("?"))
                url = url + urlArgumentValue.Replace("\n", "");
            else
                url = url + "?" + urlArgumentValue.Replace("\n", "");
        }

        HttpWebRequest web_request = (HttpWebRequest)WebRequest.Create(url);

        // The request uses HTTP/1.0 with keep-alive off, so each call opens its own connection;
        // the connection limit applies to the service point shared by requests to the same host.
        web_request.ProtocolVersion = HttpVersion.Version10;
        web_request.ServicePoint.ConnectionLimit = 500;
        // A value of -1 equals Timeout.Infinite for both the overall and the read/write timeout,
        // so the call waits with no time limit.
        web_request.Timeout = -1;
        web_request.ReadWriteTimeout = -1;
        web_request.KeepAlive = false;
        // Records whether the caller supplied a Content-Type header, compared case-insensitively,
        // so the JSON default below does not replace it.
        bool isContentTypeAdded = false;
        if (RequestHeaders != null)
        {
            foreach (Tuple<string, string> RequestHeader in RequestHeaders)
            {
                if (RequestHeader.Item1.Trim().ToLower().Equals("Content-type".ToLower()))
                {
                    isContentTypeAdded = true;
                }
                web_request.Headers.Add(RequestHeader.Item1, RequestHeader.Item2);
            }
        }
        if (!isContentTypeAdded)
        {
            // Only the Json type sets a content type here; XML and TextPlain requests carry none
            // unless the caller adds one.
            if (conType == contentType.Json)
            {
                web_request.ContentType = "application/json";
                web_request.MediaType = "application/json";
            }
        }
        // For XML payloads, apostrophes and ampersands in postData are replaced with entity text
        // before the body is written.
        if (conType == contentType.XML)
        {
            postData = postData.Replace("'", "&apos;");
            postData = postData.Replace("&", "&amp;");
        }
        // Any value other than Post sends GET.
        web_request.Method = requestMethod.Equals(RequestMethod.Post) ? "POST" : "GET";
        // A body is written only for non-blank postData. Every GET caller here passes "", which
        // matters because HttpWebRequest does not allow a request body with GET.
        if (postData.Trim().Length > 0)
        {
            // Disposing the writer closes the request stream, and this must happen before
            // GetResponse so the full body is sent.
            using (StreamWriter swJSONPayload = new StreamWriter(web_request.GetRequestStream()))
            {
                swJSONPayload.Write(postData);
                swJSONPayload.Flush();
                swJSONPayload.Close();
            }
        }
        string json_Response = "";
        // The response and its reader are disposed as the method returns, so the returned string
        // is the only thing that outlives the call.
        using (HttpWebResponse response = (HttpWebResponse)web_request.GetResponse())
        {
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                json_Response = sr.ReadToEnd();
            }

            return json_Response;
        }

    }


    /// <summary>
    /// Posts an objSendSMS payload to the SendSMS operation and reads the same type back. A
    /// response with Error set is turned into an exception carrying the server's Message; otherwise
    /// the response OTP field is returned through otp.
    /// </summary>
    public static void CRMSMSSendRequest(string MobileNumber, string SMSContent, bool isOTP, out string otp)
    {
        // otp is assigned first because an out parameter needs a value on every normal return
        // path; when the method throws, the caller receives no OTP.
        otp = "";
        try
        {
            // The request always carries a blank OTP; the value handed to the caller comes only
            // from the deserialized response.
            objSendSMS obj = new objSendSMS
            {
                Error = false,
                Message = "",
                isOTP = isOTP,
                mobilenumber = MobileNumber,
                OTP = "",
                smsmessage = SMSContent
            };
            string json = CRMDataContract.objSendSMS_To_JSON(obj);
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "SendSMS", "", RequestMethod.Post, json, null);
            obj = CRMDataContract.json_To_objSendSMS(json_Respose);
            if (obj.Error)
            {
                throw new Exception(obj.Message);
            }
            otp = obj.OTP;
        }
        catch (Exception ex)
        {
            // Every failure is rethrown, including the exception built from the server message and
            // any WebException from WebAPIRequest.
            throw ex;
        }
    }

    /// <summary>
    /// Posts the login object to GetCRMLogin and replaces ocl with the deserialized response, so
    /// the ref argument and the return value refer to the same object. A WebException is not
    /// rethrown: it sets Error and Message on whatever ocl holds at that point, and callers must
    /// check Error. Other exceptions, such as a deserialization failure, still propagate.
    /// </summary>
    public static objCRMLogin crmLogin(ref objCRMLogin ocl)
    {
        string postData = CRMDataContract.objCRMLogin_To_JSON(ocl);
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetCRMLogin", "", RequestMethod.Post, postData, null);
            ocl = CRMDataContract.json_To_objCRMLogin(json_Respose);
        }
        catch (WebException ex)
        {
            ocl.Error = true;
            ocl.Message = ex.Message;
        }
        return ocl;
    }

    /// <summary>
    /// Fetches the vertical list with a GET and no argument. The response's VerticalList field is
    /// JSON text that webcommon.nRowsJSONToDataTable turns into a table. A service error becomes an
    /// exception and a WebException is rethrown as it is, so a normal return always comes from the
    /// conversion call.
    /// </summary>
    public static DataTable getCRMVertical_Data()
    {
        DataTable dtVetical = null;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetVerticalList", "", RequestMethod.Get, "", null);
            objVerticalResponce ovp = CRMDataContract.json_To_objVerticalResponce(json_Respose);
            if (ovp.Error)
            {
                throw new Exception(ovp.Message);
            }
            else
            {

                dtVetical = webcommon.nRowsJSONToDataTable(ovp.VerticalList);
            }

        }
        catch (WebException ex)
        {
            throw ex;
        }
        return dtVetical;
    }
    /// <summary>
    /// Same request as getCRMVertical_Data but returns the VerticalList JSON text unconverted; a
    /// service error still throws.
    /// </summary>
    public static string getCRMVertical_JsonData()
    {
        string jsonData = string.Empty;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetVerticalList", "", RequestMethod.Get, "", null);
            objVerticalResponce ovp = CRMDataContract.json_To_objVerticalResponce(json_Respose);
            if (ovp.Error)
                throw new Exception(ovp.Message);
            else
                jsonData = ovp.VerticalList;

        }
        catch (WebException ex)
        {
            throw ex;
        }
        return jsonData;
    }
    /// <summary>
    /// The pin code becomes a path segment, so "GetAreaList" plus "600001" requests
    /// ".../GetAreaList/600001"; the AreaList JSON is converted to a table, and errors throw as in
    /// the vertical lookup.
    /// </summary>
    public static DataTable getCRMArea_Data(string pinCode)
    {
        DataTable dt = null;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetAreaList", pinCode, RequestMethod.Get, "", null);
            objAreaResponce ovp = CRMDataContract.json_To_objAreaResponce(json_Respose);
            if (ovp.Error)
            {
                throw new Exception(ovp.Message);
            }
            else
            {
                dt = webcommon.nRowsJSONToDataTable(ovp.AreaList);
            }

        }
        catch (WebException ex)
        {
            throw ex;
        }
        return dt;
    }
    /// <summary>
    /// JSON-text counterpart of getCRMArea_Data; AreaList is returned as it is, and only when the
    /// service reports no error.
    /// </summary>
    public static string getCRMArea_JsonData(string pinCode)
    {
        string jsonData = string.Empty;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetAreaList", pinCode, RequestMethod.Get, "", null);
            objAreaResponce ovp = CRMDataContract.json_To_objAreaResponce(json_Respose);
            if (ovp.Error)
                throw new Exception(ovp.Message);
            jsonData = ovp.AreaList;

        }
        catch (WebException ex)
        {
            throw ex;
        }
        return jsonData;
    }
    /// <summary>
    /// The operation name already ends with a slash, so the pin code is appended without another
    /// one; an empty pin code leaves the URL ending at "GetCityList/". The CityList JSON is
    /// converted to a table.
    /// </summary>
    public static DataTable getCRMCity_Data(string Pincode)
    {
        DataTable dt = null;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetCityList/", Pincode, RequestMethod.Get, "", null);
            objCityResponce ocr = CRMDataContract.json_To_objCityResponce(json_Respose);
            if (ocr.Error)
            {
                throw new Exception(ocr.Message);
            }
            else
            {
                dt = webcommon.nRowsJSONToDataTable(ocr.CityList);
            }

        }
        catch (WebException ex)
        {
            throw ex;
        }
        return dt;
    }
    /// <summary>
    /// JSON-text counterpart of getCRMCity_Data, built from the same URL.
    /// </summary>
    public static string getCRMCity_JsonData(string Pincode)
    {
        string jsonData = string.Empty;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetCityList/", Pincode, RequestMethod.Get, "", null);
            objCityResponce ocr = CRMDataContract.json_To_objCityResponce(json_Respose);
            if (ocr.Error)
                throw new Exception(ocr.Message);
            else
                jsonData = ocr.CityList;

        }
        catch (WebException ex)
        {
            throw ex;
        }
        return jsonData;
    }

    /// <summary>
    /// District lookup by pin code, built like the city lookup; the DistrictList JSON is converted
    /// to a table.
    /// </summary>
    public static DataTable getCRMDistrict_Data(string Pincode)
    {
        DataTable dt = null;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetDistrictList/", Pincode, RequestMethod.Get, "", null);
            objDistrictResponce odr = CRMDataContract.json_To_objDistrictResponce(json_Respose);
            if (odr.Error)
            {
                throw new Exception(odr.Message);
            }
            else
            {
                dt = webcommon.nRowsJSONToDataTable(odr.DistrictList);
            }
        }
        catch (WebException ex)
        {
            throw ex;
        }
        return dt;
    }
    /// <summary>
    /// JSON-text counterpart of getCRMDistrict_Data.
    /// </summary>
    public static string getCRMDistrict_JsonData(string Pincode)
    {
        string jsonData = string.Empty;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetDistrictList/", Pincode, RequestMethod.Get, "", null);
            objDistrictResponce odr = CRMDataContract.json_To_objDistrictResponce(json_Respose);
            if (odr.Error)
                throw new Exception(odr.Message);
            jsonData = odr.DistrictList;
        }
        catch (WebException ex)
        {
            throw ex;
        }
        return jsonData;
    }

    /// <summary>
    /// State lookup by pin code; the StateList JSON is converted to a table, and errors throw as in
    /// the other lookups.
    /// </summary>
    public static DataTable getCRMState_Data(string Pincode)
    {
        DataTable dt = null;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetStateList/", Pincode, RequestMethod.Get, "", null);
            objStateResponce osr = CRMDataContract.json_To_objStateResponce(json_Respose);
            if (osr.Error)
            {
                throw new Exception(osr.Message);
            }
            else
            {
                dt = webcommon.nRowsJSONToDataTable(osr.StateList);
            }
        }
        catch (WebException ex)
        {
            throw ex;
        }
        return dt;
    }
    /// <summary>
    /// JSON-text counterpart of getCRMState_Data.
    /// </summary>
    public static string getCRMState_JsonData(string Pincode)
    {
        string jsonData = string.Empty;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetStateList/", Pincode, RequestMethod.Get, "", null);
            objStateResponce osr = CRMDataContract.json_To_objStateResponce(json_Respose);
            if (osr.Error)
                throw new Exception(osr.Message);
            jsonData = osr.StateList;
        }
        catch (WebException ex)
        {
            throw ex;
        }
        return jsonData;
    }

    /// <summary>
    /// Country lookup by pin code; the CountryList JSON is converted to a table.
    /// </summary>
    public static DataTable getCRMCountry_Data(string Pincode)
    {
        DataTable dt = null;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetCountryList/", Pincode, RequestMethod.Get, "", null);
            objCountryResponce odr = CRMDataContract.json_To_objCountryResponce(json_Respose);
            if (odr.Error)
            {
                throw new Exception(odr.Message);
            }
            else
            {
                dt = webcommon.nRowsJSONToDataTable(odr.CountryList);
            }

        }
        catch (WebException ex)
        {
            throw ex;
        }
        return dt;
    }
    /// <summary>
    /// JSON-text counterpart of getCRMCountry_Data.
    /// </summary>
    public static string getCRMCountry_JsonData(string Pincode)
    {
        string jsonData = string.Empty;
        try
        {
            string json_Respose = WebAPIRequest(contentType.Json, getCRM_Url() + "GetCountryList/", Pincode, RequestMethod.Get, "", null);
            objCountryResponce odr = CRMDataContract.json_To_objCountryResponce(json_Respose);
            if (odr.Error)
                throw new Exception(odr.Message);
            jsonData = odr.CountryList;

        }
        catch (WebException ex)
        {
            throw ex;
        }
        return jsonData;
    }

    /// <summary>
    /// Reads back the activation data that saveLicenseKeyData stores encrypted in rm_data. Only the
    /// first row of registration_master is read, so an empty table throws. A NULL or empty rm_data
    /// converts to "", and in that case the default object with CustomerId 0 and Error false is
    /// returned without any decryption.
    /// </summary>
    public static objActivationResponce Registration_Master_Data()
    {
        objActivationResponce oActivationResponce = new objActivationResponce()
        {
            CustomerId = 0,
            Error = false,
            Message = ""
        };

        DataTable dt = QueryExecuteObject.dataTable("select * from registration_master");
        string data = dt.Rows[0]["rm_data"].ToString();

        if (data.Length > 0)
        {
            // The text is decrypted with CryptoEngineForLicense, the same engine
            // saveLicenseKeyData uses to encrypt it, and the decrypted JSON then replaces the
            // default object.
            data = CryptoEngineForLicense.Decrypt(data);
            oActivationResponce = CRMDataContract.json_To_objActivationResponce(data);

        }
        return oActivationResponce;
    }
    /// <summary>
    /// Applies an activation response (JSON text) to the local database. Row 1 of
    /// registration_master and company_master must exist, or Rows[0] throws. Changes are collected
    /// as SQL fragments and committed before the branch procedure runs; the setup steps run only
    /// when SetupProcess is true.
    /// </summary>
    public static void saveLicenseKeyData(string jsonData, bool SetupProcess)
    {
        string branchColumns = "";
        string companyColumns = "";
        SqlConnection objsql = null;

        try
        {
            // Supplies the connection string builder used for the vstplconfig scalar query below.
            WebConfigINI.DatabaseConnetionProperties conn = new WebConfigINI.DatabaseConnetionProperties();
            objActivationResponce oActivationResponce = CRMDataContract.json_To_objActivationResponce(jsonData);
            // A zero customer id is rejected before any table is read or changed.
            if (oActivationResponce.CustomerId.Equals(0))
                throw new Exception("Server responce CRM Customer id zero.");

            DataTable dtReg = QueryExecuteObject.dataTable(SelectQuery_Registration_Master + " where rm_id=1");

            // The columns are made writable so the in-memory rows can track new values. These
            // tables are never saved back; only the collected UPDATE text reaches the database,
            // but later steps read the updated values from the rows.
            foreach (DataColumn dc in dtReg.Columns)
            {
                dc.ReadOnly = false;
            }
            DataTable dtCom = QueryExecuteObject.dataTable(SelectQuery_CompanyMaster + " where cmp_id=1 order by cmp_id");
            foreach (DataColumn dc in dtCom.Columns)
            {
                dc.ReadOnly = false;
            }


            // Pattern used for most fields: compare the stored text with the response value, and
            // on a difference update the in-memory row and append "column='value'". The comma is
            // added only when the list is not empty, so a first change gives "rm_installtype='X'"
            // and a second appends ",rm_regdate='...'".
            if (!dtReg.Rows[0]["rm_installtype"].ToString().Equals(oActivationResponce.InstallType))
            {
                dtReg.Rows[0]["rm_installtype"] = oActivationResponce.InstallType;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_installtype='" + SqlText(oActivationResponce.InstallType) + "'";
            }
            // The install date is stored encrypted, so the freshly encrypted text is compared with
            // the stored text; the column is updated whenever the two texts differ.
            string InstallDate = CryptoGraphy.EncryptText(oActivationResponce.InstallDate);

            if (!dtReg.Rows[0]["rm_regdate"].ToString().Equals(InstallDate))
            {
                dtReg.Rows[0]["rm_regdate"] = InstallDate;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_regdate='" + InstallDate + "'";
            }
            // Registration status is forced to Completed whenever it holds anything else.
            if (!dtReg.Rows[0]["rm_regstatus"].ToString().Equals("Completed"))
            {
                dtReg.Rows[0]["rm_regstatus"] = "Completed";
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_regstatus='" + "Completed" + "'";
            }
            // rm_customerid must hold an Int64 value; NULL or empty text makes Convert.ToInt64
            // throw FormatException, and the whole save aborts before anything is committed.
            long CrmCustomerId = Convert.ToInt64(dtReg.Rows[0]["rm_customerid"].ToString());
            if (!CrmCustomerId.Equals(oActivationResponce.CustomerId))
            {
                dtReg.Rows[0]["rm_customerid"] = oActivationResponce.CustomerId;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_customerid='" + oActivationResponce.CustomerId + "'";
            }
            // License and company name are written on every call, with no comparison, each as
            // encrypted text; rm_name therefore holds the encrypted name while cmp_name below
            // holds the plain name.
            string License = CryptoGraphy.EncryptText(oActivationResponce.License);
            dtReg.Rows[0]["rm_regtype"] = License;
            branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_regtype='" + License + "'";

            string CompanyName = CryptoGraphy.EncryptText(oActivationResponce.CompanyName);
            dtReg.Rows[0]["rm_name"] = CompanyName;
            branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_name='" + CompanyName + "'";

            // The plain company name is compared and stored here; the short-name step further down
            // reads this updated value.
            if (!dtCom.Rows[0]["cmp_name"].ToString().Equals(oActivationResponce.CompanyName))
            {
                dtCom.Rows[0]["cmp_name"] = oActivationResponce.CompanyName;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_name='" + SqlText(oActivationResponce.CompanyName) + "'";
            }

            if (!dtReg.Rows[0]["rm_ownername"].ToString().Equals(oActivationResponce.OwnerName))
            {
                dtReg.Rows[0]["rm_ownername"] = oActivationResponce.OwnerName;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_ownername='" + SqlText(oActivationResponce.OwnerName) + "'";
            }

            if (!dtReg.Rows[0]["rm_street"].ToString().Equals(oActivationResponce.Street))
            {
                dtReg.Rows[0]["rm_street"] = oActivationResponce.Street;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_street='" + SqlText(oActivationResponce.Street) + "'";
            }
            if (!dtCom.Rows[0]["cmp_street"].ToString().Equals(oActivationResponce.Street))
            {
                dtCom.Rows[0]["cmp_street"] = oActivationResponce.Street;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_street='" + SqlText(oActivationResponce.Street) + "'";
            }
            if (!dtReg.Rows[0]["rm_address"].ToString().Equals(oActivationResponce.Address))
            {
                dtReg.Rows[0]["rm_address"] = oActivationResponce.Address;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_address='" + SqlText(oActivationResponce.Address) + "'";
            }
            if (!dtCom.Rows[0]["cmp_address"].ToString().Equals(oActivationResponce.Address))
            {
                dtCom.Rows[0]["cmp_address"] = oActivationResponce.Address;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_address='" + SqlText(oActivationResponce.Address) + "'";
            }

            if (!dtReg.Rows[0]["rm_area"].ToString().Equals(oActivationResponce.Area))
            {
                dtReg.Rows[0]["rm_area"] = oActivationResponce.Area;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_area='" + SqlText(oActivationResponce.Area) + "'";
            }
            if (!dtCom.Rows[0]["cmp_place"].ToString().Equals(oActivationResponce.Area))
            {
                dtCom.Rows[0]["cmp_place"] = oActivationResponce.Area;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_place='" + SqlText(oActivationResponce.Area) + "'";
            }

            if (!dtReg.Rows[0]["rm_pincode"].ToString().Equals(oActivationResponce.Pincode))
            {
                dtReg.Rows[0]["rm_pincode"] = oActivationResponce.Pincode;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_pincode='" + SqlText(oActivationResponce.Pincode) + "'";
            }
            if (!dtCom.Rows[0]["cmp_pincode"].ToString().Equals(oActivationResponce.Pincode))
            {
                dtCom.Rows[0]["cmp_pincode"] = oActivationResponce.Pincode;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_pincode='" + SqlText(oActivationResponce.Pincode) + "'";
            }
            if (!dtReg.Rows[0]["rm_city"].ToString().Equals(oActivationResponce.City))
            {
                dtReg.Rows[0]["rm_city"] = oActivationResponce.City;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_city='" + SqlText(oActivationResponce.City) + "'";
            }
            if (!dtCom.Rows[0]["cmp_city"].ToString().Equals(oActivationResponce.City))
            {
                dtCom.Rows[0]["cmp_city"] = oActivationResponce.City;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_city='" + SqlText(oActivationResponce.City) + "'";
            }
            if (!dtReg.Rows[0]["rm_mobileno"].ToString().Equals(oActivationResponce.Mobile))
            {
                dtReg.Rows[0]["rm_mobileno"] = oActivationResponce.Mobile;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_mobileno='" + SqlText(oActivationResponce.Mobile) + "'";
            }
            if (!dtCom.Rows[0]["cmp_mobileno"].ToString().Equals(oActivationResponce.Mobile))
            {
                dtCom.Rows[0]["cmp_mobileno"] = oActivationResponce.Mobile;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_mobileno='" + SqlText(oActivationResponce.Mobile) + "'";
            }
            if (!dtReg.Rows[0]["rm_email"].ToString().Equals(oActivationResponce.Email))
            {
                dtReg.Rows[0]["rm_email"] = oActivationResponce.Email;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_email='" + SqlText(oActivationResponce.Email) + "'";
            }
            // Email is compared case-insensitively and stored lowercased in company_master, while
            // registration_master keeps the case exactly as the response gives it.
            if (!dtCom.Rows[0]["cmp_email"].ToString().ToLower().Equals(oActivationResponce.Email.ToLower()))
            {
                dtCom.Rows[0]["cmp_email"] = oActivationResponce.Email.ToLower();
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_email='" + SqlText(oActivationResponce.Email.ToLower()) + "'";
            }

            if (!dtReg.Rows[0]["rm_state"].ToString().Equals(oActivationResponce.State))
            {
                dtReg.Rows[0]["rm_state"] = oActivationResponce.State;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_state='" + SqlText(oActivationResponce.State) + "'";
            }
            if (!dtCom.Rows[0]["cmp_state"].ToString().Equals(oActivationResponce.State))
            {
                dtCom.Rows[0]["cmp_state"] = oActivationResponce.State;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_state='" + SqlText(oActivationResponce.State) + "'";
            }

            if (!dtReg.Rows[0]["rm_phone"].ToString().Equals(oActivationResponce.Phone))
            {
                dtReg.Rows[0]["rm_phone"] = oActivationResponce.Phone;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_phone='" + SqlText(oActivationResponce.Phone) + "'";
            }
            if (!dtCom.Rows[0]["cmp_OfficePhone1"].ToString().Equals(oActivationResponce.Phone))
            {
                dtCom.Rows[0]["cmp_OfficePhone1"] = oActivationResponce.Phone;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_OfficePhone1='" + SqlText(oActivationResponce.Phone) + "'";
            }

            if (!dtReg.Rows[0]["rm_business_type"].ToString().Equals(oActivationResponce.Vertical))
            {
                dtReg.Rows[0]["rm_business_type"] = oActivationResponce.Vertical;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_business_type='" + SqlText(oActivationResponce.Vertical) + "'";
            }
            // rm_vertical_id must parse as Int32 or the save aborts; the new id is written as a
            // quoted literal.
            if (!Convert.ToInt32(dtReg.Rows[0]["rm_vertical_id"].ToString()).Equals(oActivationResponce.VerticalID))
            {
                dtReg.Rows[0]["rm_vertical_id"] = oActivationResponce.VerticalID;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_vertical_id='" + oActivationResponce.VerticalID + "'";
            }
            if (!dtCom.Rows[0]["cmp_business_type"].ToString().Equals(oActivationResponce.Vertical))
            {
                dtCom.Rows[0]["cmp_business_type"] = oActivationResponce.Vertical;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_business_type='" + SqlText(oActivationResponce.Vertical) + "'";
            }

            if (!dtReg.Rows[0]["rm_district"].ToString().Equals(oActivationResponce.District))
            {
                dtReg.Rows[0]["rm_district"] = oActivationResponce.District;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_district='" + SqlText(oActivationResponce.District) + "'";
            }
            if (!dtReg.Rows[0]["rm_country"].ToString().Equals(oActivationResponce.Country))
            {
                dtReg.Rows[0]["rm_country"] = oActivationResponce.Country;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_country='" + SqlText(oActivationResponce.Country) + "'";
            }

            if (!dtReg.Rows[0]["rm_hashvalue"].ToString().Equals(oActivationResponce.HashValue))
            {
                dtReg.Rows[0]["rm_hashvalue"] = oActivationResponce.HashValue;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_hashvalue='" + SqlText(oActivationResponce.HashValue) + "'";
            }

            // The ASA expiry is stored encrypted, compared the same way as the install date.
            string ASAExpairy = CryptoGraphy.EncryptText(oActivationResponce.ASAExpairy);

            if (!dtReg.Rows[0]["rm_asaexpairy"].ToString().Equals(ASAExpairy))
            {
                dtReg.Rows[0]["rm_asaexpairy"] = ASAExpairy;
                branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_asaexpairy='" + ASAExpairy + "'";
            }

            // Created date and client count are always written. Together with the license, name
            // and rm_data columns this means branchColumns is never empty, so the
            // registration_master update always runs.
            dtReg.Rows[0]["rm_created_date"] = oActivationResponce.CRMDate;
            branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_created_date='" + SqlText(oActivationResponce.CRMDate) + "'";
            dtReg.Rows[0]["rm_client"] = oActivationResponce.Client;
            branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_client='" + oActivationResponce.Client + "'";
            // GST and PAN are updated only when webcommon.isValidGSTNo accepts the number. The PAN
            // is taken as the ten characters starting at index 2 of the GST number, and Substring
            // throws if the number is shorter than 12 characters.
            if (webcommon.isValidGSTNo(oActivationResponce.GSTNumber))
            {
                if (!dtCom.Rows[0]["cmp_gstno"].ToString().Equals(oActivationResponce.GSTNumber))
                {
                    dtCom.Rows[0]["cmp_gstno"] = oActivationResponce.GSTNumber;
                    companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_gstno='" + SqlText(oActivationResponce.GSTNumber) + "'";
                }
                var pan = oActivationResponce.GSTNumber.Substring(2, 10);
                if (!dtCom.Rows[0]["cmp_panno"].ToString().Equals(pan))
                {
                    dtCom.Rows[0]["cmp_panno"] = pan;
                    companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_panno='" + SqlText(pan) + "'";
                }
            }
            // A short name is generated only when the stored one is blank. It is built from
            // cmp_name, which by this point already holds the new company name if that changed
            // above.
            if (dtCom.Rows[0]["cmp_shortname"].ToString().Trim().Length.Equals(0))
            {
                var short_code = webcommon.getRandomString(3, dtCom.Rows[0]["cmp_name"].ToString());
                dtCom.Rows[0]["cmp_shortname"] = short_code;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_shortname='" + SqlText(short_code) + "'";
            }

            // ServerType 1, 2 and 3 map to HQ, OS and HO; any other value gives an empty string,
            // which then overwrites cmp_type whenever the stored value differs.
            string cmp_type = "";
            if (oActivationResponce.ServerType.Equals(1))
            {
                cmp_type = "HQ";
            }
            else if (oActivationResponce.ServerType.Equals(2))
            {
                cmp_type = "OS";
            }
            else if (oActivationResponce.ServerType.Equals(3))
            {
                cmp_type = "HO";
            }
            if (!dtCom.Rows[0]["cmp_type"].ToString().Equals(cmp_type))
            {
                dtCom.Rows[0]["cmp_type"] = cmp_type;
                companyColumns = companyColumns + (!companyColumns.Trim().Equals("") ? "," : "") + "cmp_type='" + cmp_type + "'";
            }

            // The whole response is serialized again, encrypted and stored in rm_data, which is
            // what Registration_Master_Data decrypts. Single quotes in the encrypted text are
            // doubled inline.
            jsonData = CRMDataContract.objActivationResponce_To_JSON(oActivationResponce);
            string encjsonData = CryptoEngineForLicense.Encrypt(jsonData);
            dtReg.Rows[0]["rm_data"] = encjsonData;
            branchColumns = branchColumns + (!branchColumns.Trim().Equals("") ? "," : "") + "rm_data='" + encjsonData.Replace("'", "''") + "'";
            // The registration_master update has no where clause and applies to every row of the
            // table; the company_master update is limited to cmp_id=1.
            List<string> Transact = new List<string>();
            if (branchColumns.Trim().Length > 0)
                Transact.Add("update registration_master set " + branchColumns);
            if (companyColumns.Trim().Length > 0)
                Transact.Add("update company_master set " + companyColumns + " where cmp_id=1");

            // For an HQ server, config row id=2 in vstplconfig is set to 1 in the same batch
            // unless it already holds 1. A missing row or a non-numeric value is treated as 0.
            if (oActivationResponce.ServerType.Equals(1))
            {
                var res = QueryExecuteObject.ExecuteScalar("select value from vstplconfig where id=2", conn.sqlConnectionStringBuilder);
                res = (res == null) ? "0" : res;
                int value = 0;
                int.TryParse(res.ToString(), out value);
                if (!value.Equals(1))
                {
                    Transact.Add("update vstplconfig set value=1 where id=2");
                }
            }
            // The collected statements run through QueryExecuteObject.BeginCommit before the
            // branch procedure, so the procedure runs against the updated rows.
            QueryExecuteObject.BeginCommit(Transact);
            // Positional arguments for saveBranchMasterDetails. Their order must match the
            // procedure's parameters as the trailing comments list them, so adding or removing one
            // entry shifts every later argument; the city and first pincode slots get empty text,
            // and the pincode goes into the later slot.
            List<object> input = new List<object>();
            input.Add(1);//@nBranchId nvarchar(30) = '0',
            input.Add("BR1");//@bm_code nvarchar(30) = '0',
            input.Add(oActivationResponce.CompanyName);// @bm_name nvarchar(60) = '0',
            input.Add(oActivationResponce.Street);//@bm_street nvarchar(120) = '',
            input.Add(oActivationResponce.Address);//@bm_address nvarchar(120) = '',
            input.Add(oActivationResponce.Area);//  @bm_place nvarchar(60) = '',
            input.Add("");//@bm_city nvarchar(30) = '',
            input.Add("");//@bm_pincode nvarchar(30) = '',
            input.Add(oActivationResponce.State);//@bm_state nvarchar(20) = '',
            input.Add(oActivationResponce.Country);//@bm_country nvarchar(20) = '',
            input.Add(oActivationResponce.Pincode);//@bm_pincode nvarchar(30) = '',
            input.Add(oActivationResponce.Mobile);//@bm_phno nvarchar(30) = '',
            input.Add(oActivationResponce.Email);//@bm_email nvarchar(60) = '',
            input.Add(oActivationResponce.Phone);//@bm_phone nvarchar(30) = '',
            input.Add(oActivationResponce.Phone);//@bm_contactno nvarchar(30) = '',
            input.Add("");//@bm_address2 nvarchar(120)=NULL,
            input.Add("");//@bm_website nvarchar(30) = '',
            input.Add(DateTime.Now.ToString("yyyy-MM-dd"));//@bm_fromdate nvarchar(12) = '',
            input.Add(0);//@nMapChequeID int = 0,
            input.Add("");//@sEmailIds_To nvarchar(max) = '',
            input.Add("");//@sEmailIds_CC nvarchar(max) = '',
            input.Add("");//@sEmailIds_BCC nvarchar(max) = '',
            input.Add("");//@sEmailIds_ReplyedTo nvarchar(max) = '',
            input.Add("");//@bm_emailpassword nvarchar(max) = '',
            input.Add("");//@bm_SMTPServer nvarchar(max) = '',
            input.Add("");//@bm_emailsignature nvarchar(max) = '',
            input.Add("");//@bm_ccme nvarchar(max) = '',
            input.Add("");//@bm_quotation_terms nvarchar(max) = '',
            input.Add("");//@bm_order_terms nvarchar(max) = '',
            input.Add(0);//@bm_default_itemid int = 0,
            input.Add(0);//@bm_default_acgroupid int = 0,
            input.Add(0);//@bm_default_brokerid int = 0,
            input.Add(0);// @cmp_default_expence_ledid nvarchar(30) = '0',
            input.Add(0); // @cmp_default_income_ledid nvarchar(30) = '0',
            input.Add(0);// @bm_default_branchid int = 0,
            input.Add(oActivationResponce.GSTNumber);// @bm_GSTNo nvarchar(30) = '',
            // The state code comes from the first two GST characters when they parse as a number,
            // for example "33..." gives 33, and is 0 otherwise. This step runs even when
            // isValidGSTNo rejected the number, and a null GSTNumber throws at Trim.
            int stateCode = 0;
            if (oActivationResponce.GSTNumber.Trim().Length > 2)
            {
                string st = oActivationResponce.GSTNumber.Substring(0, 2);
                int.TryParse(st, out stateCode);
            }
            input.Add(stateCode);// @bm_state_code int = 0,
            input.Add(0);//@bm_default_supp_area_id int = 0,
            input.Add("");   //,@bm_tanno  nvarchar(30)=null
            input.Add(1);  //,@nfy_id nvarchar(30)=null

            // The procedure gets branch id 1 and code "BR1" from the first two arguments, with the
            // company details from the response.
            QueryExecuteObject.Procedures("saveBranchMasterDetails", input, false);

            // Setup-only steps: these reset the admin user's password to a fixed encrypted value
            // and set the current financial year across the sequence, financial-year and voucher
            // tables, then record the edition and vertical ids.
            if (SetupProcess)
            {
                // Each TransactionFinancialYear call recomputes the year from DateTime.Today.
                string FinancialYear = crmCommon.TransactionFinancialYear().CurrentFinancialYear;
                string FinancialStartDate = crmCommon.TransactionFinancialYear().CurrentFinancialStartDate;
                string FinancialEndtDate = crmCommon.TransactionFinancialYear().CurrentFinancialEndtDate;
                Transact.Clear();
                Transact.Add("update user_master set um_password='" + CryptoGraphy.EncryptText("admin") + "' where um_name='admin'");
                Transact.Add("update seq_master set seq_tranyear='" + FinancialYear + "'");
                Transact.Add("update financialyear_details set fyd_startdate='" + FinancialStartDate + "'" +
                        ",fyd_enddate ='" + FinancialEndtDate + "',fyd_tranyear='" + FinancialYear + "'");
                Transact.Add("update voucher_seq_mast set vch_tranyear='" + FinancialYear + "'");
                // Edition and vertical ids are written as unquoted numbers, and the statement has
                // no where clause.
                Transact.Add("update registration_master set rm_edition=" + oActivationResponce.EditionID + ", " +
                    "rm_vertical_id=" + oActivationResponce.VerticalID + "");
                Transact.Add("update voucher_seq_mast set vch_tranyear='" + FinancialYear + "'");
                QueryExecuteObject.BeginCommit(Transact);
                // Both configuration procedures run without parameters, after the year and edition
                // batch is committed.
                QueryExecuteObject.Procedures("SetIntitalConfig", null, false);
                QueryExecuteObject.Procedures("SetVerticalConfig", null, false);
                Transact.Clear();
                // For an HQ server the sync settings get the HQ URL with a trailing slash;
                // HQServerURL must not be null here because it is trimmed.
                if (oActivationResponce.ServerType.Equals(1))
                {
                    Transact.Add("update hq_outlet_datasync_setting set hods_base_url='" + SqlText(oActivationResponce.HQServerURL.Trim()) + "/', " +
                     "hods_created_date=getdate(), " +
                     "hods_modified_date=getdate()");
                }

                // The install state is written to the INI file, encrypted, only after this last
                // batch commits, so a failure in any earlier setup step leaves the INI file
                // unmarked.
                Transact.Add("update registration_master set rm_regstatus='" + "Completed" + "'");
                QueryExecuteObject.BeginCommit(Transact);
                string installState = CryptoGraphy.EncryptText("Completed");
                WebConfigINI.WriteWebConfigInI("Connection", "InstallProcess", ref installState);
            }
        }
        catch (Exception ex)
        {
            // Statements committed by earlier BeginCommit calls are not undone here; the exception
            // is rethrown after the close call.
            WEBSQLConnection.close(objsql);
            throw ex;
        }
    }
    /// <summary>
    /// Computes previous, current and next April-to-March financial years from today's date. In
    /// January to March of year Y the current year is (Y-1)_Y, running from (Y-1)-04-01 to Y-03-31;
    /// from April of Y it becomes Y_(Y+1). The previous and next years are one year either side,
    /// and the dates are yyyy-MM-dd text.
    /// </summary>
    public static FinancialYearProperties TransactionFinancialYear()
    {
        FinancialYearProperties proper = new FinancialYearProperties();
        //get currentyear
        proper.CurrentFirstHalfYear = DateTime.Today.Year - ((DateTime.Today.Month < 4) ? 1 : 0);
        proper.CurrentSecondHalfYear = DateTime.Today.Year + ((DateTime.Today.Month < 4) ? 0 : 1);
        //get previous year
        proper.PreviouseFirstHalfYear = proper.CurrentFirstHalfYear - 1;
        proper.PreviouseSecondHalfYear = proper.CurrentFirstHalfYear;

        //get NextYear
        proper.NextFirstHalfYear = proper.CurrentSecondHalfYear;
        proper.NextSecondHalfYear = proper.CurrentSecondHalfYear + 1;

        proper.PreviouseFinancialYear = proper.PreviouseFirstHalfYear + "_" + proper.PreviouseSecondHalfYear;
        proper.PreviouseFinancialStartDate = proper.PreviouseFirstHalfYear + "-04-01";
        proper.PreviouseFinancialEndtDate = proper.PreviouseSecondHalfYear + "-03-31";

        proper.CurrentFinancialYear = proper.CurrentFirstHalfYear + "_" + proper.CurrentSecondHalfYear;
        proper.CurrentFinancialStartDate = proper.CurrentFirstHalfYear + "-04-01";
        proper.CurrentFinancialEndtDate = proper.CurrentSecondHalfYear + "-03-31";

        proper.NextFinancialYear = proper.NextFirstHalfYear + "_" + proper.NextSecondHalfYear;
        proper.NextFinancialStartDate = proper.NextFirstHalfYear + "-04-01";
        proper.NextFinancialEndtDate = proper.NextSecondHalfYear + "-03-31";
        return proper;

    }

    /// <summary>
    /// Plain holder for the values TransactionFinancialYear fills in: each year label is
    /// "first_second", and each start and end date is yyyy-MM-dd text.
    /// </summary>
    public class FinancialYearProperties
    {
        public int PreviouseFirstHalfYear;
        public int PreviouseSecondHalfYear;
        public string PreviouseFinancialYear;
        public string PreviouseFinancialStartDate;
        public string PreviouseFinancialEndtDate;


        public int CurrentFirstHalfYear;
        public int CurrentSecondHalfYear;
        public string CurrentFinancialYear;
        public string CurrentFinancialStartDate;
        public string CurrentFinancialEndtDate;

        public int NextFirstHalfYear;
        public int NextSecondHalfYear;
        public string NextFinancialYear;
        public string NextFinancialStartDate;
        public string NextFinancialEndtDate;

    }

    /// <summary>
    /// Downloads a URL into a file and returns the number of bytes written. File.Create creates or
    /// overwrites SaveLocation. The loop copies 1024-byte chunks until Read returns 0, and the
    /// final zero-length Write adds nothing. The finally block closes the response and both streams
    /// on every path; after a failure, any partly written file stays on disk.
    /// </summary>
    public static int DownloadFile(string DownloadURLFileName, string SaveLocation)
    {
        int totalSize = 0;
        Stream stream = null;
        Stream output = null;
        var webResponse = default(WebResponse);
        try
        {
            WebRequest webRequest = WebRequest.Create(DownloadURLFileName);
            if (webRequest != null)
            {
                webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    stream = webResponse.GetResponseStream();
                    output = File.Create(SaveLocation);
                    byte[] buffer = new byte[1024];
                    int bytesRead;
                    do
                    {
                        bytesRead = stream.Read(buffer, 0, buffer.Length);
                        output.Write(buffer, 0, bytesRead);

                        totalSize += bytesRead;
                    } while (bytesRead > 0);
                }
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (webResponse != null)
            {
                webResponse.Close();
            }
            if (stream != null)
            {
                stream.Close();
            }
            if (output != null)
            {
                output.Close();
            }
        }
        return totalSize;
    }

    public class CRMLicense
    {
        /// <summary>
        /// Fetches the about-us data for one customer and web application from
        /// GetWebAppAboutUs/{customer}/{application}. A customer id that is not a positive number
        /// and an application id of 0 or less each throw before any request is made. When the
        /// response carries an ExceptionMessage, that exception object is thrown as it is;
        /// otherwise the customer id comes from cwaad_crm_cust_code.
        /// </summary>
        public static LicenseProperties getWebApplicationAboutUs(string CrmCustomerId, int WebAppliactionId)
        {
            LicenseProperties lp = new LicenseProperties();
            try
            {
                long crmcustomerid = 0;
                long.TryParse(CrmCustomerId, out crmcustomerid);
                if (crmcustomerid > 0)
                {
                    if (WebAppliactionId > 0)
                    {
                        string psygetlicense_jsondata = WebAPIRequest(
                        contentType.Json,
                        getCRM_Url() + "GetWebAppAboutUs",
                        "/" + crmcustomerid + "/" + WebAppliactionId,
                        RequestMethod.Get,
                        "",
                        null);

                        lp.OBJWebAppAboutUs = CRMDataContract.json_To_objWebAppAboutUs(psygetlicense_jsondata);
                        if (lp.OBJWebAppAboutUs.ExceptionMessage != null)
                        {
                            throw lp.OBJWebAppAboutUs.ExceptionMessage;
                        }
                        lp.CustomerId = lp.OBJWebAppAboutUs.cwaad_crm_cust_code;

                    }
                    else
                    {
                        throw new Exception("Web Application ID Zero.");
                    }
                }
                else
                {
                    throw new Exception("Customer ID Zero.");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lp;
        }
        /// <summary>
        /// Fetches license details from GetLicenseDetails. The parsed number only gates the call;
        /// the path uses the original CrmCustomerId string followed by "/2". A service error
        /// becomes an exception. The raw JSON and the parsed response are both kept.
        /// </summary>
        public static LicenseProperties getLicense(string CrmCustomerId)
        {
            LicenseProperties lp = new LicenseProperties();
            try
            {
                long crmcustomerid = 0;
                long.TryParse(CrmCustomerId, out crmcustomerid);
                if (crmcustomerid > 0)
                {
                    string psygetlicense_jsondata = WebAPIRequest(
                    contentType.Json,
                    getCRM_Url() + "GetLicenseDetails",
                    "/" + CrmCustomerId + "/2",
                    RequestMethod.Get,
                    "",
                    null);

                    objActivationResponce oActivationResponce = CRMDataContract.json_To_objActivationResponce(psygetlicense_jsondata);
                    if (oActivationResponce.Error)
                    {
                        throw new Exception(oActivationResponce.Message);
                    }
                    lp.CustomerId = oActivationResponce.CustomerId;
                    lp.RegistrationResponceJsonData = psygetlicense_jsondata;
                    lp.OBJActivationResponce = oActivationResponce;
                }
                else
                {
                    throw new Exception("Customer ID Zero.");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lp;
        }
        /// <summary>
        /// Registers a new installation with fixed trial defaults and returns the service's answer.
        /// The install date is today and the ASA expiry one year later, both as yyyy-MM-dd, and
        /// AddYears moves a leap-day date to the 28th of February. The raw response JSON is kept in
        /// RegistrationResponceJsonData, which is the same activation-response JSON that
        /// saveLicenseKeyData parses.
        /// </summary>
        public static LicenseProperties Register(
       string InstallType,
       int VerticalId, string Vertical, string CompanyName, string OwnerName,
       string GSTNumber, string Mobile, string Phone, string Email, string ContactNumbers,
       string Street, string Address, string Pincode, int AreaId, string Area,
      int CityId, string City, int DistrictId, string District, int StateId, string State,
      int CountryId, string Country,
      int ServerType,
      string InstalledbyMobile, string ApplicationVersion, string HQServerURL, int HQServerURLPort, int HQCompanyId)
        {
            LicenseProperties lp = new LicenseProperties();
            try
            {
                string PartnerMobile = "";
                int NoOfComputer = 0;
                int EditionId = 2; //standard
                string Edition = "Standard";
                int CRMCategoryId = 1;   //user
                string LicenseType = "Trial";
                // Fixes the financial year for the request from today's date through
                // TransactionFinancialYear.
                string FinancialYear = crmCommon.TransactionFinancialYear().CurrentFinancialYear;
                DateTime now = DateTime.Today;
                string PresentDate = now.Date.ToString("yyyy-MM-dd");
                now = DateTime.Today.AddYears(1);
                string ExpairyDate = now.ToString("yyyy-MM-dd");
                // The secure id is the CRMHash of company name, mobile and email concatenated,
                // followed by "~" and the value from NewVersionSystemID.get().
                string securecode = CompanyName + Mobile + Email;
                securecode = CRMHash.hashValue(securecode) + "~" + Calleria.Activation.NewVersionSystemID.get();
                // Skew code combines the edition and vertical ids, so vertical 5 gives "E2V5".
                string skewcode = "E" + EditionId + "V" + VerticalId;
                int InstalledbyCRMCategoryId = 4;
                objActivationDetails oAD = new objActivationDetails
                {
                    CRMId = 0,
                    CustomerId = 0,
                    License = LicenseType,           //Trial OR Standard OR Premium
                    InstallType = InstallType,
                    Edition = Edition, //0=Trial, 1=Standard, 2=Premium,3=Cloud,4=EX      //Trial OR Standard OR Premium
                    EditionID = EditionId, //0=Trial, 1=Standard, 2=Premium,3=Cloud,4=EX
                    Vertical = Vertical,
                    VerticalID = VerticalId,
                    CompanyName = CompanyName, // Company Name
                    OwnerName = OwnerName,
                    Mobile = Mobile, // Mobile Number
                    Phone = Phone,
                    Email = Email,
                    Street = Street,
                    Address = Address,
                    Area = Area,
                    AreaId = AreaId,
                    CityId = CityId,
                    City = City,
                    District = District,
                    DistrictId = DistrictId,
                    State = State,
                    StateId = StateId,
                    Country = Country,
                    CountryId = CountryId,
                    Pincode = Pincode,
                    FinancialYear = FinancialYear, //2019_2020
                    SecureId = securecode,
                    InstallDate = PresentDate,//2019-01-01
                    ASAExpairy = ExpairyDate, //2019-01-01
                    Client = NoOfComputer, //noofcomputer
                    SkewCode = skewcode,
                    Version = ApplicationVersion,
                    PartnerMobile = PartnerMobile,  //entry partner moblie
                    InstalledbyMobile = InstalledbyMobile,
                    CRMCategoryID = CRMCategoryId,  //user
                    InstalledbyCRMCategoryID = InstalledbyCRMCategoryId,  //partner
                    GSTNumber = GSTNumber,
                    ServerType = ServerType,
                    HQServerURL = HQServerURL,
                    HQServerURLPort = HQServerURLPort,
                    HQCompanyId = HQCompanyId,
                    HQParentCustomerId = 0
                };
                string requestjson = CRMDataContract.objActivationDetails_To_JSON(oAD);
                string psyregister_responcejsondata = WebAPIRequest(
                contentType.Json,
                getCRM_Url() + "crmRegister",
                "",
                RequestMethod.Post,
                requestjson,
                null);
                // A response with Error set becomes an exception carrying the server message, so a
                // returned LicenseProperties always holds a response without that flag.
                objActivationResponce oActivationResponce = CRMDataContract.json_To_objActivationResponce(psyregister_responcejsondata);
                if (oActivationResponce.Error)
                {
                    throw new Exception(oActivationResponce.Message);
                }
                lp.CustomerId = oActivationResponce.CustomerId;
                lp.RegistrationResponceJsonData = psyregister_responcejsondata;
                lp.OBJActivationResponce = oActivationResponce;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lp;
        }
        /// <summary>
        /// Result holder for the CRMLicense methods. Register and getLicense fill CustomerId,
        /// OBJActivationResponce and RegistrationResponceJsonData; getWebApplicationAboutUs fills
        /// CustomerId and OBJWebAppAboutUs. Fields a method does not set keep their defaults, which
        /// is "" for the JSON text.
        /// </summary>
        public class LicenseProperties
        {
            public long CustomerId;
            public objActivationResponce OBJActivationResponce;
            public objWebAppAboutUs OBJWebAppAboutUs;
            public string RegistrationResponceJsonData = "";
        }

    }
    /// <summary>
    /// WebAPIRequest checks only for Post, so Get and any other value both send GET.
    /// </summary>
    public enum RequestMethod
    {
        Post = 1,
        Get = 2
    }
    /// <summary>
    /// In WebAPIRequest, Json sets the JSON content type when the caller gave none, XML changes
    /// only how the payload is escaped, and TextPlain has no effect.
    /// </summary>
    public enum contentType
    {
        Json = 0,
        XML = 1,
        TextPlain = 2
    }

}
