/*
 * Holds the shared helpers of a web ordering site: it loads settings from the database, exchanges
 * data with a CRM web service and works with tables and dates. setConfigVariable copies site-wide
 * settings into static fields, which every request shares until the next call.
 * setuserconfigsettings stores per-login settings in HttpContext.Items, so it must run within each
 * request before those two properties are read. The CRM methods build the service address from the
 * configured CRM URL, POST JSON with WebClient and write the reply back to local tables. The rest
 * reads CSV or Excel files, filters DataTables, reorders date strings between day-month-year
 * layouts and runs parameterised queries into DataSets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

/// <summary>
/// A static class, so every field below is one value per application domain, not per user or per
/// request, except the two properties backed by HttpContext.Items.
/// </summary>
public static class WebCommon
{
    /// <summary>
    /// The letters give the order of the day, month and year parts in a date string.
    /// getCurrentCulture reports the server culture's order with it, and DateStringToDate uses it
    /// to reorder parts.
    /// </summary>
    public enum givenDateFormat
    {
        dmy,
        mdy,
        myd,
        ydm,
        ymd
    }

    /// <summary>
    /// Site-wide settings filled by setConfigVariable from the configuration procedure. Until that
    /// runs they keep these defaults; after it runs, every request reads the same values.
    /// </summary>
    public static int maxItemAllowed = 0;
    public static int AllowExpiryDaysSA = 0;
    public static int WODontAllowdExpiryItem = 0;
    /// <summary>
    /// Holds the raw configured text; setConfigVariable puts "1" here when the setting is missing
    /// or empty.
    /// </summary>
    public static string companyids = "";
    /// <summary>
    /// Starts at 1, and setConfigVariable puts 1 back whenever the stored value parses to 0 or
    /// fails to parse.
    /// </summary>
    public static int IntDefaultCompany = 1;
    public static int WODontShowSaleRate = 0;
    public static int WOShowalertMsg = 0;

    // each login's own settings (setuserconfigsettings) belong to the request in hand (HttpContext.Items), not to every request of the site
    public static int WOCProductEntryDescending_1 { get { return (int)(HttpContext.Current.Items["WebCommon.WOCProductEntryDescending_1"] ?? 0); } set { HttpContext.Current.Items["WebCommon.WOCProductEntryDescending_1"] = value; } }
    /// <summary>
    /// The fields whose names end in a number are filled from wo_user_configuration rows whose
    /// wuc_id equals that number.
    /// </summary>
    public static int WOCProductLOVShowStockItemOnly_14 = 0;
    public static int WOCDisplayFormatOfQtyColumnInLOV_16 = 0;
    public static int WOCShowAvailableStockColumnInOrderPage_17 = 0;
    public static int WOCLovSearchAlternateCodeProductName_18 = 0;
    public static int WOIsPrintedExcelDownload_19 = 0;
    public static int WOShowDrugNameInLov_31 = 0;
    public static string WOShowNegativeBalance_33 = "";
    public static int WODonotAllowZeroStock = 0;
    public static int WODonotAllowOrderQtyGreaterThanTotalStock = 0;
    /// <summary>
    /// Both stay true unless setConfigVariable finds web_lov_framework_detail rows for ids 4 and
    /// 13.
    /// </summary>
    public static bool WOLOVPriceStatus = true; 
    public static bool WOLOVBoxpackStatus = true; 
    /// <summary>
    /// Same per-request storage as the property above: the value lives only for the current
    /// request, so the getter returns 0 until setuserconfigsettings has set it in that request. The
    /// cast works because the setter always stores a boxed int.
    /// </summary>
    public static int WOCDirectSaveCart_42 { get { return (int)(HttpContext.Current.Items["WebCommon.WOCDirectSaveCart_42"] ?? 0); } set { HttpContext.Current.Items["WebCommon.WOCDirectSaveCart_42"] = value; } }
    /// <summary>
    /// Gets the raw text of wuc_id 43, with no parsing.
    /// </summary>
    public static string WODisplayOrderValue = string.Empty;
    public enum orderStatusLevel
    {
        none,
        success,
        failed
    }


    /// <summary>
    /// Returns true only when the stored login time falls on today's date and at most five minutes
    /// before now. Example: login at 10:00, checked at 10:04, gives 4 minutes, so true; at 10:06 it
    /// is false. A login at 23:58 checked at 00:01 is false, because the date check runs first.
    /// </summary>
    public static bool validateSessionLoginDateTime(object loginDateTime)
    {
        // A missing session value counts as not valid, and Convert is never reached.
        if (loginDateTime == null)
        {
            return false;
        }
        var loggedTime = Convert.ToDateTime(loginDateTime);
        // Compares only the calendar day, by formatting both times as year-month-day strings.
        if (!loggedTime.ToString("yyyy-MM-dd").Equals(DateTime.Now.ToString("yyyy-MM-dd")))
        {
            return false;
        }
        // A login time later than now gives a negative difference, which passes this check.
        var difference = (DateTime.Now - loggedTime).TotalMinutes;
        if (difference > 5)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs three queries in order and overwrites the static fields from each one. A setting
    /// missing from the tables keeps its current value, except for the companyids default and the
    /// two list flags, which stay as they were when no rows come back.
    /// </summary>
    public static void setConfigVariable()
    {
        DataTable dtConfigs = QueryExecuteObject.dataTable("usp_web_configuration_setting");
        foreach (DataRow drConfig in dtConfigs.Rows)
        {
            // Rows with a NULL value are skipped, so the field keeps its earlier value.
            if (!drConfig["conf_value"].Equals(DBNull.Value))
            {
                if (drConfig["conf_name"].ToString().Equals("WOdntShowRate"))
                {
                    // int.TryParse sets the out field to 0 when the text is not a whole number, so
                    // a non-numeric stored value resets the setting to 0 rather than leaving it
                    // alone.
                    int.TryParse(drConfig["conf_value"].ToString(), out WODontShowSaleRate);
                }

                if (drConfig["conf_name"].ToString().Equals("WOmaxorderline"))
                {
                    int.TryParse(drConfig["conf_value"].ToString(), out maxItemAllowed);
                }

                if (drConfig["conf_name"].ToString().Equals("AllowExpiryDaysSA"))
                {
                    int.TryParse(drConfig["conf_value"].ToString(), out AllowExpiryDaysSA);
                }

                if (drConfig["conf_name"].ToString().Equals("WODontAllowdExpiryItem"))
                {
                    int.TryParse(drConfig["conf_value"].ToString(), out WODontAllowdExpiryItem);
                }

                // A value of 0, or text that does not parse, both end as company 1.
                if (drConfig["conf_name"].ToString().Equals("WOdefaultCompany"))
                {
                    int.TryParse(drConfig["conf_value"].ToString(), out IntDefaultCompany);
                    if (IntDefaultCompany == 0)
                    {
                        IntDefaultCompany = 1;
                    }
                }
                // Kept as text; it is not split or checked here.
                if (drConfig["conf_name"].ToString().Equals("WOCompanyid"))
                {
                    companyids = drConfig["conf_value"].ToString();
                }
                if (drConfig["conf_name"].ToString().Equals("WOShowalertMsg"))
                {
                    int.TryParse(drConfig["conf_value"].ToString(), out WOShowalertMsg);
                }
                if (drConfig["conf_name"].ToString().Equals("WODonotAllowZeroStock"))
                {
                    int.TryParse(drConfig["conf_value"].ToString(), out WODonotAllowZeroStock);
                }
                if (drConfig["conf_name"].ToString().Equals("WODonotAllowOrderQtyGreaterThanTotalStock"))
                {
                    int.TryParse(drConfig["conf_value"].ToString(), out WODonotAllowOrderQtyGreaterThanTotalStock);
                }
            }
        }

        // With no WOCompanyid row, or an empty one, the default company list is "1".
        if (companyids.Equals(""))
        {
            companyids = "1";
        }

        // Only active, type 'C' settings that do not affect the detail table are read; their
        // wuc_id chooses the static field to fill.
        dtConfigs = QueryExecuteObject.dataTable("select wuc_id, wuc_value from wo_user_configuration with(nolock) where wuc_type='C' and wuc_affect_detail_table=0 and wuc_active=1");
        foreach (DataRow drConfig in dtConfigs.Rows)
        {
            if (!drConfig["wuc_value"].Equals(DBNull.Value))
            {
                int wuc_id = 0;
                // A wuc_id that does not parse becomes 0 and matches no branch.
                int.TryParse(drConfig["wuc_id"].ToString(), out wuc_id);
                if (wuc_id.Equals(14))
                {
                    int.TryParse(drConfig["wuc_value"].ToString(), out WOCProductLOVShowStockItemOnly_14);
                }
                else if (wuc_id.Equals(16))
                {
                    int.TryParse(drConfig["wuc_value"].ToString(), out WOCDisplayFormatOfQtyColumnInLOV_16);
                }
                else if (wuc_id.Equals(17))
                {
                    int.TryParse(drConfig["wuc_value"].ToString(), out WOCShowAvailableStockColumnInOrderPage_17);
                }
                else if (wuc_id.Equals(18))
                {
                    int.TryParse(drConfig["wuc_value"].ToString(), out WOCLovSearchAlternateCodeProductName_18);
                }
                else if (wuc_id.Equals(19))
                {
                    int.TryParse(drConfig["wuc_value"].ToString(), out WOIsPrintedExcelDownload_19);
                }
                else if (wuc_id.Equals(31))
                {
                    int.TryParse(drConfig["wuc_value"].ToString(), out WOShowDrugNameInLov_31);
                }
                else if (wuc_id.Equals(33))
                {
                    // Ids 33 and 43 are kept as text, unlike the other ids, which are parsed as
                    // integers.
                    WOShowNegativeBalance_33 = drConfig["wuc_value"].ToString();
                }
                else if (wuc_id.Equals(43))
                {
                    WODisplayOrderValue = drConfig["wuc_value"].ToString();
                }
            }
        }

        #region "WLFD Select Query"
      


        // Reads the active flags of list framework rows 4 and 13, which drive WOLOVPriceStatus and
        // WOLOVBoxpackStatus.
        string Query = "select wlfd_active,wlfd_Id from web_lov_framework_detail where wlfd_id in(4,13)";
        DataTable Lov = QueryExecuteObject.dataTable(Query);
        // With no rows the two flags keep their current values. If only one of the two ids is
        // present, the matching First() call throws InvalidOperationException.
        if (Lov.Rows.Count > 0)
         {
            // Field<int> and Field<bool> need the columns to come back as int and bit; any other
            // column type throws a cast exception.
            var priceactive = Lov.AsEnumerable().Where(s => s.Field<int>("wlfd_id") == 4).Select(k => k.Field<bool>("wlfd_active")).First();
            // The bool is turned into the text "True" or "False" and parsed back, so the result
            // equals the column value.
            WOLOVPriceStatus = bool.Parse(priceactive.ToString());
            var boxpackactive = Lov.AsEnumerable().Where(s => s.Field<int>("wlfd_id") == 13).Select(k => k.Field<bool>("wlfd_active")).First();
            WOLOVBoxpackStatus = bool.Parse(boxpackactive.ToString());
          }
           #endregion
    }

    /// <summary>
    /// Fills the per-request user settings for one login. Call it within each request before
    /// reading WOCProductEntryDescending_1 or WOCDirectSaveCart_42, because HttpContext.Items is
    /// empty at the start of a request.
    /// </summary>
    public static void setuserconfigsettings(int userid)
    {
        // Only this setting is reset before the loop; WOCDirectSaveCart_42 already reads 0 in a
        // new request because Items starts empty.
        WOCProductEntryDescending_1 = 0;
        // userid is an int, so the text joined into the query can only be digits and an optional
        // minus sign.
        DataTable dtUserConfigs = QueryExecuteObject.dataTable("select wucd_wuc_id, wucd_value from wo_user_configuration_detail with(nolock) where wucd_user_id=" + userid);
        foreach (DataRow drConfig in dtUserConfigs.Rows)
        {
            // NULL values are skipped; a value that is not numeric still gets through and is
            // stored as 0.
            if (!drConfig["wucd_value"].Equals(DBNull.Value))
            {
                int wuc_id = 0;
                int.TryParse(drConfig["wucd_wuc_id"].ToString(), out wuc_id);
                int value = 0;
                // Only ids 1 and 42 are used; other detail rows are read but ignored.
                int.TryParse(drConfig["wucd_value"].ToString(), out value);
                if (wuc_id.Equals(1))
                {
                    WOCProductEntryDescending_1 = value;
                }
                if (wuc_id.Equals(42))
                {
                    WOCDirectSaveCart_42 = value;
                }
            }
        }
    }


    /// <summary>
    /// Sets status to true and msgcontent to the stored message only when scheduling is enabled and
    /// now is later than the stored schedule time. If scheduling is off, or the rows are missing,
    /// both ref arguments keep the values the caller passed in.
    /// </summary>
    public static void ScheduleChecking(ref string msgcontent,ref bool status)
    {
        try
        {
            // Now is captured before the query, so the comparison uses the moment the method
            // started.
            DateTime dt1 = DateTime.Now;
           
            // Ids 37, 38 and 39 are loaded, but the rows are told apart by their caption text
            // below, so the captions must match exactly.
            string Query = "select wuc_caption,wuc_value from  wo_user_configuration where wuc_type='C' and wuc_active=1 and wuc_id in(37,38,39)";
            DataTable Lov = QueryExecuteObject.dataTable(Query);
            if (Lov.Rows.Count > 0)
            {
                // First() throws when no row has this caption; the catch below logs it and the ref
                // arguments stay unchanged.
                var statusvalue = Lov.AsEnumerable().Where(s => s.Field<string>("wuc_caption").ToString() == "Enable WebOrder Scheduling").Select(k => k.Field<string>("wuc_value")).First();
               
                // Only the exact text "1" turns scheduling on; "true" or " 1" do not.
                if (statusvalue.ToString().Equals("1"))
                {
                    var datevalue = Lov.AsEnumerable().Where(s => s.Field<string>("wuc_caption").ToString() == "Schedule Time").Select(k => k.Field<string>("wuc_value")).First();
                    var contentvalue = Lov.AsEnumerable().Where(s => s.Field<string>("wuc_caption").ToString() == "Schedule Content").Select(k => k.Field<string>("wuc_value")).First();

                    // Convert.ToDateTime uses the server culture. If it throws, neither msgcontent
                    // nor status has been written yet.
                    DateTime dt2 = Convert.ToDateTime(datevalue.ToString());
                    int result = DateTime.Compare(dt1, dt2);
                    msgcontent = contentvalue.ToString();                    

                    // DateTime.Compare returns a positive value only when dt1 is later. Example:
                    // schedule 18:00, now 18:05, so status is true; at exactly 18:00 it stays
                    // false.
                    status = result > 0 ? true : false;

                }
            }
          
          
        }
        catch (Exception ex)
        {
            // Any failure ends here after logging, so a caller cannot tell a failure from
            // scheduling being off.
            Log.writeLog(ex);
        }
        
    }

    /// <summary>
    /// Sends one order summary for the given group number to the CRM service, then marks that
    /// group's sales order headers as uploaded. It does nothing unless the session's WOSkewCode
    /// matches the code tested below.
    /// </summary>
    public static void RequestWebOrderSummaryToCRM(string soh_group_seqno)
    {
        
        // Reads the session value directly, so a session without WOSkewCode throws
        // NullReferenceException here.
        if (!HttpContext.Current.Session["WOSkewCode"].ToString().Equals("WBOEO"))
        {
            return;
        }
        // Each single quote is doubled, because the value is placed inside a quoted SQL literal. A
        // null argument becomes an empty literal once it is joined into the string.
        string safe_group_seqno = soh_group_seqno == null ? null : soh_group_seqno.Replace("'", "''");
        CRMDataContract.objWebOrderSummary oc = new CRMDataContract.objWebOrderSummary();
        // The procedure returns the summary columns that fill objWebOrderSummary; each Convert
        // call below throws if its column holds text of the wrong kind.
        DataTable dt = QueryExecuteObject.dataTable("usp_order_summary_with_json_data '" + safe_group_seqno + "'");
        foreach (DataRow dr in dt.Rows)
        {
            oc.cwos_crm_cust_code = Convert.ToInt64(dr["cwos_crm_cust_code"].ToString());
            oc.cwos_order_data = dr["cwos_order_data"].ToString();
            oc.cwos_soh_amount = Convert.ToDouble(dr["cwos_soh_amount"].ToString());
            oc.cwos_soh_billdate =Convert.ToDateTime(dr["cwos_soh_billdate"].ToString());
            oc.cwos_soh_customercode = Convert.ToInt64(dr["cwos_soh_customercode"].ToString());
            oc.cwos_soh_customer_information = dr["cwos_soh_customer_information"].ToString();
            oc.cwos_soh_group_seqno = dr["cwos_soh_group_seqno"].ToString();
            oc.cwos_soh_timestamp_value = Convert.ToInt64(dr["cwos_soh_timestamp_value"].ToString());
            oc.cwos_soh_tranyear = dr["cwos_soh_tranyear"].ToString();
            oc.cwos_soh_billno_collection = dr["cwos_soh_billno_collection"].ToString();

            // The contract object is turned into JSON; WebClient sends it as a UTF-8
            // application/json body.
            string jsoncrmdata = CRMDataContract.objWebOrderSummary_To_JSON(oc);
            System.Net.WebClient client = new System.Net.WebClient();
            client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
            client.Encoding = System.Text.Encoding.UTF8;
            string crmURL = WebConfigINI.value(WebConfigINI.SectionName.GeneralConfig, WebConfigINI.SettingName.CrmUrl);
            // For any of four fixed CRM base addresses, compared after trimming and lowercasing,
            // the service sits under an extra "/license" path. The suffix is added to the
            // untrimmed configured text.
            if (crmURL.ToLower().Trim().Equals("https://www.garredor.in") ||
                    crmURL.ToLower().Trim().Equals("https://garredor.in") ||
                    crmURL.ToLower().Trim().Equals("http://garredor.in") ||
                    crmURL.ToLower().Trim().Equals("http://www.garredor.in"))
            {
                crmURL += "/license";
            }
            crmURL += "/crmservice.svc";
            crmURL += "/SaveWebOrderSummary";
            // UploadString throws WebException on an HTTP error status or when the server cannot
            // be reached, so the update below is skipped and the flag stays unset.
            client.UploadString(crmURL, "POST", jsoncrmdata);
            client.Dispose();
            // Runs only after the POST returned, so a header is marked uploaded only after the
            // service accepted the request.
            QueryExecuteObject.ExecuteQuery("update salesorder_header set soh_data_uploaded_in_crm=1 where soh_group_seqno='" + safe_group_seqno + "'");
            // Leaves after the first row, so at most one summary is sent per call, however many
            // rows the procedure returns.
            break;
        }
    }

    /// <summary>
    /// Reports this web server's address and database connection details to the CRM. It then puts
    /// the CRM's reply into crm_customer_webserver_setting_detail, updating the row with the same
    /// CRM id or inserting a new one. It does nothing when the connection settings cannot be read
    /// or no CRM customer id is registered.
    /// </summary>
    public static void RegisterWebServerSetting()
    {
        DataTable dt = null; 
        // IsException marks connection settings that could not be read; registration stops there.
        WebConfigINI.SQLConnectionMember mem = WebConfigINI.getDatabaseConnetionMember(WebConfigINI.SectionName.WebOrderConnection);
        if (mem.IsException)
        {
            return;
        }
        string url= HttpContext.Current.Request.Url.Scheme  + "://" +HttpContext.Current.Request.Url.Host+ (HttpContext.Current.Request.Url.Port > 0 ? ":" + HttpContext.Current.Request.Url.Port : "");

        // Reads one customer id from the registration table; text that does not parse as a long
        // leaves crmid at 0, which skips the CRM call.
        object Objcrmid = QueryExecuteObject.ExecuteScalar("select rm_customerid from registration_master with(nolock)");
        long crmid = 0;
        long.TryParse(Objcrmid.ToString(), out crmid);

        // The SQL builds text such as "1,3" from the default company setting, so the list below
        // always includes company 1 as well.
        object companyid = QueryExecuteObject.ExecuteScalar("select '1,' + conf_value from configuration with(nolock) where conf_name='WOdefaultCompany'");
        // The text is placed straight inside IN( ), so it must be a comma-separated list of ids.
        DataTable dtCompany = QueryExecuteObject.dataTable("select cmp_name, cmp_street, cmp_place, cmp_city, cmp_pincode, cmp_mobileno, cmp_OfficePhone1 from company_master with(nolock) where cmp_id in(" + companyid + ")");
        string cmp_name = string.Empty;
        string cmp_street = string.Empty;
        string cmp_place = string.Empty;
        string cmp_city = string.Empty;
        string cmp_pincode = string.Empty;
        string cmp_mobileno = string.Empty;
        string cmp_OfficePhone1 = string.Empty;
        // Each row overwrites the variables, so the last row returned supplies the fallback
        // company details.
        foreach (DataRow dr in dtCompany.Rows)
        {
            cmp_name = dr["cmp_name"].ToString();
            cmp_street = dr["cmp_street"].ToString();
            cmp_place = dr["cmp_place"].ToString();
            cmp_city = dr["cmp_city"].ToString();
            cmp_pincode = dr["cmp_pincode"].ToString();
            cmp_mobileno = dr["cmp_mobileno"].ToString();
            cmp_OfficePhone1 = dr["cmp_OfficePhone1"].ToString();
        }

        // Without a registered CRM customer id nothing is sent to the CRM or written.
        if (crmid > 0)
        {
            // Loads the local copies of the settings; rows found here are compared with the reply
            // to decide between update and insert.
            DataTable dtWSD = QueryExecuteObject.dataTable("select ccwsd_ccwsh_id,ccwsd_crm_cust_code,ccwsd_crm_id, ccwsd_display_company_name, ccwsd_display_street, ccwsd_display_place, ccwsd_display_city, ccwsd_display_pincode, ccwsd_display_mobile, ccwsd_display_phone, ccwsd_display_only_in_login from crm_customer_webserver_setting_detail with(nolock)");

            // The database name, instance, port and the encrypted user id and password come from
            // the WebOrder connection settings. The host name of the current request is sent as
            // the SQL server name. The header id is fixed at 1 and the CRM id at 0.
            CRMDataContract.objWebServerSettingDetail o = new CRMDataContract.objWebServerSettingDetail()
            {
                ccwsd_active = true,
                ccwsd_ccwsh_id = 1,
                ccwsd_crm_cust_code = crmid,
                ccwsd_crm_id = 0,
                ccwsd_database_name = mem.Database,
                ccwsd_local_server = false,
                ccwsd_main_url = url,
                ccwsd_service_url = url + "/orderservice.svc",
                ccwsd_sql_instance = mem.Instance,
                ccwsd_sql_password = mem.EncryptPassword,
                ccwsd_sql_port = mem.Port,
                ccwsd_sql_server = HttpContext.Current.Request.Url.Host,
                ccwsd_sql_user = mem.EncryptUserId,
                ccwsh_name = "Weborder",
                DontReplaceCompanyDetail=true
            };

            string jsonWSD = CRMDataContract.objWebServerSettingDetail_To_JSON(o);
            System.Net.WebClient client = new System.Net.WebClient();
            client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
            client.Encoding = System.Text.Encoding.UTF8;
            string crmURL = WebConfigINI.value(WebConfigINI.SectionName.GeneralConfig, WebConfigINI.SettingName.CrmUrl);
            if (crmURL.ToLower().Trim().Equals("https://www.garredor.in") ||
                    crmURL.ToLower().Trim().Equals("https://garredor.in") ||
                    crmURL.ToLower().Trim().Equals("http://garredor.in") ||
                    crmURL.ToLower().Trim().Equals("http://www.garredor.in"))
            {
                crmURL += "/license";
            }
            crmURL += "/crmservice.svc";
            crmURL += "/SaveWebServerSettingDetail";
            // The reply is read as one JSON object of setting detail fields.
            string responce = client.UploadString(crmURL, "POST", jsonWSD);
            client.Dispose();
            // The brackets turn the single object into a one-element JSON array, which is the
            // shape the DataTable converter in jsonToDataTable expects.
            responce = "[" + responce + "]";
            dt = jsonToDataTable(responce);
            
            // Normally one row; every column read below must be in the reply, or DataRow indexing
            // throws ArgumentException.
            foreach (DataRow dr in dt.Rows)
            {
                int ccwsd_ccwsh_id = Convert.ToInt32(dr["ccwsd_ccwsh_id"].ToString());
                long ccwsd_crm_cust_code = Convert.ToInt64(dr["ccwsd_crm_cust_code"].ToString());
                long ccwsd_crm_id = Convert.ToInt64(dr["ccwsd_crm_id"].ToString());
                bool ccwsd_local_server = Convert.ToBoolean(dr["ccwsd_local_server"].ToString());

                string ccwsd_display_company_name = dr["ccwsd_display_company_name"].ToString();
                // Each display value that is blank in the reply falls back to the matching
                // company_master value read above.
                ccwsd_display_company_name = ccwsd_display_company_name.Trim().Equals("") ? cmp_name.ToString() : ccwsd_display_company_name;
                string ccwsd_display_street = dr["ccwsd_display_street"].ToString();
                ccwsd_display_street = ccwsd_display_street.Trim().Equals("") ? cmp_street.ToString() : ccwsd_display_street;
                string ccwsd_display_place = dr["ccwsd_display_place"].ToString();
                ccwsd_display_place = ccwsd_display_place.Trim().Equals("") ? cmp_place.ToString() : ccwsd_display_place;
                string ccwsd_display_city = dr["ccwsd_display_city"].ToString();
                ccwsd_display_city = ccwsd_display_city.Trim().Equals("") ? cmp_city.ToString() : ccwsd_display_city;
                string ccwsd_display_pincode = dr["ccwsd_display_pincode"].ToString();
                ccwsd_display_pincode = ccwsd_display_pincode.Trim().Equals("") ? cmp_pincode.ToString() : ccwsd_display_pincode;
                string ccwsd_display_mobile = dr["ccwsd_display_mobile"].ToString();
                ccwsd_display_mobile = ccwsd_display_mobile.Trim().Equals("") ? cmp_mobileno.ToString() : ccwsd_display_mobile;
                string ccwsd_display_phone = dr["ccwsd_display_phone"].ToString();
                ccwsd_display_phone = ccwsd_display_phone.Trim().Equals("") ? cmp_OfficePhone1.ToString() : ccwsd_display_phone;
                bool ccwsd_display_only_in_login = Convert.ToBoolean(dr["ccwsd_display_only_in_login"].ToString());
                bool ccwsd_active = Convert.ToBoolean(dr["ccwsd_active"].ToString());
                
                // A reply with a CRM id of 0 or less writes nothing locally.
                if (ccwsd_crm_id > 0)
                {
                    // DataTable.Select filters the rows loaded above by the CRM id taken from the
                    // reply.
                    DataRow[] drWSDx= dtWSD.Select("ccwsd_crm_id=" + ccwsd_crm_id);
                    long crmidx = 0;
                    // When a local row exists, its blank display fields are first filled from the
                    // company values. This changes only the in-memory row; nothing is saved until
                    // the update below.
                    if (drWSDx.Length > 0)
                    {
                        crmidx = Convert.ToInt64(drWSDx[0]["ccwsd_crm_id"].ToString());

                        string ccwsd_display_company_namex = drWSDx[0]["ccwsd_display_company_name"].ToString();
                        ccwsd_display_company_namex = ccwsd_display_company_namex.Trim().Equals("") ? cmp_name.ToString() : ccwsd_display_company_namex;
                        drWSDx[0]["ccwsd_display_company_name"] = ccwsd_display_company_namex;
                        string ccwsd_display_streetx = drWSDx[0]["ccwsd_display_street"].ToString();
                        ccwsd_display_streetx = ccwsd_display_streetx.Trim().Equals("") ? cmp_street.ToString() : ccwsd_display_streetx;
                        drWSDx[0]["ccwsd_display_street"] = ccwsd_display_streetx;
                        string ccwsd_display_placex = drWSDx[0]["ccwsd_display_place"].ToString();
                        ccwsd_display_placex = ccwsd_display_placex.Trim().Equals("") ? cmp_place.ToString() : ccwsd_display_placex;
                        drWSDx[0]["ccwsd_display_place"] = ccwsd_display_placex;
                        string ccwsd_display_cityx = drWSDx[0]["ccwsd_display_city"].ToString();
                        ccwsd_display_cityx = ccwsd_display_cityx.Trim().Equals("") ? cmp_city.ToString() : ccwsd_display_cityx;
                        drWSDx[0]["ccwsd_display_city"] = ccwsd_display_cityx;
                        string ccwsd_display_pincodex = drWSDx[0]["ccwsd_display_pincode"].ToString();
                        ccwsd_display_pincodex = ccwsd_display_pincodex.Trim().Equals("") ? cmp_pincode.ToString() : ccwsd_display_pincodex;
                        drWSDx[0]["ccwsd_display_pincode"] = ccwsd_display_pincodex;
                        string ccwsd_display_mobilex = drWSDx[0]["ccwsd_display_mobile"].ToString();
                        ccwsd_display_mobilex = ccwsd_display_mobilex.Trim().Equals("") ? cmp_mobileno.ToString() : ccwsd_display_mobilex;
                        drWSDx[0]["ccwsd_display_mobile"] = ccwsd_display_mobilex;
                        string ccwsd_display_phonex = drWSDx[0]["ccwsd_display_phone"].ToString();
                        ccwsd_display_phonex = ccwsd_display_phonex.Trim().Equals("") ? cmp_OfficePhone1.ToString() : ccwsd_display_phonex;
                        drWSDx[0]["ccwsd_display_phone"] = ccwsd_display_phonex;
                        bool ccwsd_display_only_in_loginx = Convert.ToBoolean(drWSDx[0]["ccwsd_display_only_in_login"].ToString());
                        // Builds a SET list of only the columns whose reply value differs from the
                        // local row.
                        if (crmidx > 0)
                        {
                            string sqlUpdate = "";
                            foreach (DataColumn d in dtWSD.Columns)
                            {
                                // The three key columns are left out of the SET list. The test is
                                // a substring search of the comma-separated text, so any column
                                // name found inside it is skipped as well.
                                if (!"ccwsd_ccwsh_id,ccwsd_crm_cust_code,ccwsd_crm_id".Contains(d.ColumnName.ToLower()))
                                {
                                    // Compares the raw reply text with the local text, which may
                                    // already hold a company fallback. Example: reply street "",
                                    // local street filled to "Main Rd", so they differ.
                                    if (!dr[d.ColumnName].ToString().Equals(drWSDx[0][d.ColumnName].ToString()))
                                    {
                                        // A blank reply value keeps the local value, and quotes
                                        // are doubled for the literal. In the example above the
                                        // SET gets ccwsd_display_street='Main Rd', which saves the
                                        // company fallback.
                                        sqlUpdate += (sqlUpdate.Trim().Length > 0 ? "," : "") + d.ColumnName + "='" + (dr[d.ColumnName].ToString().Trim().Equals("") ? drWSDx[0][d.ColumnName].ToString() : dr[d.ColumnName].ToString()).Replace("'", "''") + "'";
                                    }
                                }
                            }
                            // When nothing differs, no update is sent.
                            if (sqlUpdate.Trim().Length > 0)
                            {
                                // The update is keyed by the customer code from the reply, not by
                                // the CRM id used to find the row.
                                QueryExecuteObject.ExecuteQuery("update crm_customer_webserver_setting_detail set " + sqlUpdate + " where ccwsd_crm_cust_code=" + ccwsd_crm_cust_code);
                            }
                        }
                    }
                    
                    // crmidx stays 0 only when no local row carried this CRM id, which leads to an
                    // insert.
                    if (crmidx.Equals(0))
                    {
                        // The eight connection columns are stored as empty strings; only the ids,
                        // flags and display values from the reply, with company fallbacks, are
                        // written. Booleans are written as 1 or 0.
                        string sqlInsert = "insert into crm_customer_webserver_setting_detail(ccwsd_ccwsh_id, ccwsd_crm_id, ccwsd_crm_cust_code, ccwsd_local_server, ccwsd_database_name, ccwsd_sql_server, ccwsd_sql_instance, ccwsd_sql_port, ccwsd_sql_user, ccwsd_sql_password, ccwsd_main_url, ccwsd_service_url, ccwsd_active, ccwsd_display_company_name, ccwsd_display_street, ccwsd_display_place, ccwsd_display_city, ccwsd_display_pincode, ccwsd_display_mobile, ccwsd_display_phone, ccwsd_display_only_in_login) values("
                            + ccwsd_ccwsh_id + ","
                            + ccwsd_crm_id + ","
                            + ccwsd_crm_cust_code + ","
                            + (ccwsd_local_server ? 1 : 0) + ","
                            + "'','','','','','','','',"
                            + (ccwsd_active ? 1 : 0) + ","
                            + "'" + ccwsd_display_company_name.Replace("'", "''") + "'," 
                            + "'" + ccwsd_display_street.Replace("'", "''") + "'," 
                            + "'" + ccwsd_display_place.Replace("'", "''") + "'," 
                            + "'" + ccwsd_display_city.Replace("'", "''") + "'," 
                            + "'" + ccwsd_display_pincode.Replace("'", "''") + "'," 
                            + "'" + ccwsd_display_mobile.Replace("'", "''") + "'," 
                            + "'" + ccwsd_display_phone.Replace("'", "''") + "'," 
                            + (ccwsd_display_only_in_login ? 1: 0) + ")";
                        QueryExecuteObject.ExecuteQuery(sqlInsert);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fetches the license data for the registered customer from the CRM and stores it encrypted in
    /// registration_master. Without ForceSync it runs only when the stored data is more than 15
    /// minutes old.
    /// </summary>
    public static void UpdateRMDataFromCRM(bool ForceSync)
    {
        WebConfigINI.SQLConnectionMember mem = WebConfigINI.getDatabaseConnetionMember(WebConfigINI.SectionName.WebOrderConnection);
        if (mem.IsException)
        {
            return;
        }

        // Example: rm_created_date at 10:00; a non-forced call at 10:10 finds no row and does
        // nothing, while one at 10:16 goes on. ForceSync drops the age filter.
        object Objcrmid = QueryExecuteObject.ExecuteScalar("select rm_customerid from registration_master " + (ForceSync ? "" : " where datediff( minute, rm_created_date ,getdate())>15"));
        // No row gives 0, so the crmid test below skips the CRM call.
        Objcrmid = Objcrmid == null ? 0 : Objcrmid;
        long crmid = 0;
        long.TryParse(Objcrmid.ToString(), out crmid);

        if (crmid > 0)
        {
            // The request carries only the customer id and tag 2; the reply fills the same
            // contract type.
            CRMDataContract.objActivationResponce o = new CRMDataContract.objActivationResponce() { CustomerId = crmid, OTPTagID = 2 };
            string json = CRMDataContract.objActivationResponce_To_JSON(o);
            System.Net.WebClient client = new System.Net.WebClient();
            client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
            client.Encoding = System.Text.Encoding.UTF8;
            string crmURL = WebConfigINI.value(WebConfigINI.SectionName.GeneralConfig, WebConfigINI.SettingName.CrmUrl);
            if (crmURL.ToLower().Trim().Equals("https://www.garredor.in") ||
                 crmURL.ToLower().Trim().Equals("https://garredor.in") ||
                 crmURL.ToLower().Trim().Equals("http://garredor.in") ||
                 crmURL.ToLower().Trim().Equals("http://www.garredor.in"))
            {
                crmURL += "/license";
            }
            crmURL += "/crmservice.svc";
            crmURL += "/crmLicenseInfo";
            URLChecking urlc = new URLChecking(crmURL);
            string responce = client.UploadString(crmURL, "POST", json);
            client.Dispose();
            // An empty reply leaves the stored data and its date unchanged.
            if (!responce.Equals(""))
            {
                // The reply is deserialised and serialised again, so the stored text has the
                // contract's own JSON layout.
                o = CRMDataContract.json_To_objActivationResponce(responce);
                responce = CRMDataContract.objActivationResponce_To_JSON(o);
                string enResponce = CryptoEngineForLicense.Encrypt(responce);
                // Resetting rm_created_date starts a new 15-minute window, so non-forced calls in
                // that window find no row.
                QueryExecuteObject.ExecuteQuery("update registration_master set rm_data='" + enResponce + "', rm_created_date=getdate() where rm_customerid=" + crmid);
            }
        }
    }

    /// <summary>
    /// Posts the login object to the CRM and returns the CRM's reply. On success ocl is replaced by
    /// the deserialised reply, so the caller's variable points to the new object. On a WebException
    /// the caller's object is returned with Error and Message set.
    /// </summary>
    public static CRMDataContract.objCRMLogin crmLogin(ref CRMDataContract.objCRMLogin ocl)
    {
        // Serialised before the try, so a serialisation failure reaches the caller instead of
        // being turned into Error.
        string json = CRMDataContract.objCRMLogin_To_JSON(ocl);
        try
        {
            System.Net.WebClient client = new System.Net.WebClient();
            client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
            client.Encoding = System.Text.Encoding.UTF8;
            string crmURL = WebConfigINI.value(WebConfigINI.SectionName.GeneralConfig, WebConfigINI.SettingName.CrmUrl);
            if (crmURL.ToLower().Trim().Equals("https://www.garredor.in") ||
                 crmURL.ToLower().Trim().Equals("https://garredor.in") ||
                 crmURL.ToLower().Trim().Equals("http://garredor.in") ||
                 crmURL.ToLower().Trim().Equals("http://www.garredor.in"))
            {
                crmURL += "/license";
            }
            crmURL += "/crmservice.svc";
            crmURL += "/GetCRMLogin";
            string responce = client.UploadString(crmURL, "POST", json);
            client.Dispose();
            // A reply that cannot be deserialised throws an exception that is not a WebException,
            // so it reaches the caller rather than setting Error.
            ocl = CRMDataContract.json_To_objCRMLogin(responce);
        }
        catch (System.Net.WebException ex)
        {
            // Only network and HTTP status failures are caught; the exception message becomes the
            // login message.
            ocl.Error = true;
            ocl.Message = ex.Message;
        }
        return ocl;
    }

    /// <summary>
    /// Json.NET's DataTable converter expects a JSON array of objects, one row per object, and
    /// infers column types from the values. RegisterWebServerSetting wraps its single-object reply
    /// in brackets for this reason.
    /// </summary>
    public static DataTable jsonToDataTable(string jsonString)
    {
        return (DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonString, (typeof(DataTable)));
    }

    /// <summary>
    /// Maps a file extension, given without the leading dot and in any case, to a content type. For
    /// example "PDF" gives "application/pdf". Any other extension, including ".pdf" with its dot,
    /// gives an empty string.
    /// </summary>
    public static string getContentType(string FileExtension)
    {
        string ReturnContentType = "";
        // A null argument throws NullReferenceException on ToLower.
        switch (FileExtension.ToLower())
        {
            case "doc":
                ReturnContentType = "application/vnd.ms-word"; break;
            case "docx":
                ReturnContentType = "application/vnd.ms-word"; break;
            case "xls":
                ReturnContentType = "application/vnd.ms-excel"; break;
            case "xlsx":
                ReturnContentType = "application/vnd.ms-excel"; break;
            case "jpg":
                ReturnContentType = "image/jpg"; break;
            case "png":
                ReturnContentType = "image/png"; break;
            case "gif":
                ReturnContentType = "image/gif"; break;
            case "pdf":
                ReturnContentType = "application/pdf"; break;
            case "csv":
                ReturnContentType = "application/csv"; break;
        }
        return ReturnContentType;
    }

    /// <summary>
    /// Loads the first sheet of an Excel file, or a whole CSV file, into a DataTable. A path that
    /// does not exist returns an empty table with no columns. Excel files are read by SQL Server
    /// through OPENROWSET, so the path must be one the database server itself can open.
    /// </summary>
    public static DataTable getExcelData(string ExcelCSVFiles)
    {
        string exceptionMessage = "";
        DataTable ExcelCSVData = new DataTable();
        FileInfo MyFileInfo = new FileInfo(ExcelCSVFiles);
        string ExcelSqlQuery = "";
        if (MyFileInfo.Exists)
        {
            // The test is case-sensitive, so a ".CSV" file takes the Excel path.
            if (MyFileInfo.Extension.ToString().Equals(".csv"))
            {
                using (StreamReader sr = new StreamReader(ExcelCSVFiles))
                {
                    // The header line is split on every comma, without quote handling. An empty
                    // file makes ReadLine return null, and Split then throws.
                    string[] headers = sr.ReadLine().Split(',');
                    foreach (string header in headers)
                    {
                        ExcelCSVData.Columns.Add(header);
                    }
                    while (!sr.EndOfStream)
                    {
                        // Splits only on commas followed by an even number of quotes, that is,
                        // commas outside quoted text; the quotes are kept. Example: a,"b,c",d
                        // gives a, "b,c" and d.
                        string[] rows = Regex.Split(sr.ReadLine(), ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                        DataRow dr = ExcelCSVData.NewRow();
                        // Reads exactly as many fields as there are headers: extra fields are
                        // dropped, and a shorter line throws IndexOutOfRangeException.
                        for (int i = 0; i < headers.Length; i++)
                        {
                            dr[i] = rows[i];
                        }
                        ExcelCSVData.Rows.Add(dr);
                    }
                }
            }
            else
            {
                // Quotes are doubled because the path is placed inside a quoted provider string in
                // the SQL.
                string safeExcelCSVFiles = ExcelCSVFiles.Replace("'", "''");
                List<string> lstOpenRow = new List<string>();
                List<string> lstCloseRow = new List<string>();
                // These server options must be on before OPENROWSET can run an ad hoc query.
                // lstCloseRow holds the matching commands that turn them off again.
                lstOpenRow.Add("sp_configure 'Show Advanced Options', 1;" + Environment.NewLine + "RECONFIGURE;");
                lstOpenRow.Add("sp_configure 'Ad Hoc Distributed Queries', 1;" + Environment.NewLine + "RECONFIGURE;");
                lstCloseRow.Add("sp_configure 'Show Advanced Options', 0;" + Environment.NewLine + "RECONFIGURE;");
                lstCloseRow.Add("sp_configure 'Ad Hoc Distributed Queries', 0;" + Environment.NewLine + "RECONFIGURE;");

                // The first attempt uses the Jet 4.0 provider with IMEX=1. It reads a sheet named
                // Sheet1 only.
                ExcelSqlQuery = "SELECT * FROM OPENROWSET('Microsoft.Jet.OLEDB.4.0','Excel 8.0;IMEX=1;Database="+ safeExcelCSVFiles  +"', [Sheet1$]) ";
                try
                {
                    foreach (string s in lstOpenRow)
                    {
                        QueryExecuteObject.ExecuteQuery(s);
                    }
                    ExcelCSVData = QueryExecuteObject.dataTable(ExcelSqlQuery);
                }
                catch (Exception ex)
                {
                    // A null table marks that the ACE provider should be tried next; the message
                    // is kept in case that attempt fails too.
                    ExcelCSVData = null;
                    exceptionMessage = "Exception is " + ex.Message + Environment.NewLine + "For " + ExcelSqlQuery;
                }
                
                if (ExcelCSVData == null)
                {
                    // The ACE provider options are added to both lists, so the retry runs the
                    // sp_configure commands again and the cleanup also resets these options.
                    lstOpenRow.Add("dbo.sp_MSset_oledb_prop N'Microsoft.ACE.OLEDB.12.0', N'AllowInProcess', 1");
                    lstOpenRow.Add("dbo.sp_MSset_oledb_prop N'Microsoft.ACE.OLEDB.12.0', N'DynamicParameters', 1");
                    lstCloseRow.Add("dbo.sp_MSset_oledb_prop N'Microsoft.ACE.OLEDB.12.0', N'AllowInProcess', 0");
                    lstCloseRow.Add("dbo.sp_MSset_oledb_prop N'Microsoft.ACE.OLEDB.12.0', N'DynamicParameters', 0");
                    // The second attempt uses ACE 12.0 with HDR=YES, so the first row of the sheet
                    // becomes the column names.
                    ExcelSqlQuery = "SELECT * FROM OPENROWSET('Microsoft.ACE.OLEDB.12.0','EXCEL 12.0;DataBase=" + safeExcelCSVFiles  +";Extended Properties=EXCEL 12.0 Xml;HDR=YES',[Sheet1$])";
                    try
                    {
                        foreach (string s in lstOpenRow)
                        {
                            QueryExecuteObject.ExecuteQuery(s);
                        }
                        ExcelCSVData = QueryExecuteObject.dataTable(ExcelSqlQuery);
                        // Success clears the message from the first attempt, so no exception is
                        // thrown below.
                        exceptionMessage = "";
                    }
                    catch (Exception ex)
                    {
                        // When both attempts fail, the message holds both errors, each followed by
                        // the query that caused it.
                        exceptionMessage += (exceptionMessage.Trim().Length >0 ? Environment.NewLine : "") +  "Exception is " + ex.Message + Environment.NewLine + "For " + ExcelSqlQuery;
                    }
                }

                // The options are turned off after every Excel attempt, before any exception is
                // thrown; errors during this cleanup are ignored.
                try
                {
                    foreach (string s in lstCloseRow)
                    {
                        QueryExecuteObject.ExecuteQuery(s);
                    }
                }
                catch { }

                // Thrown only after cleanup, with the collected messages.
                if (exceptionMessage.Trim().Length > 0)
                {
                    throw new Exception(exceptionMessage);
                }

            }
        }
        // On the CSV path every column is a string column, because columns were added by name
        // only.
        return ExcelCSVData;
    }

    
    /// <summary>
    /// Returns the rows whose column equals the search text exactly, as a copied table. In several
    /// cases the input table itself comes back unfiltered: a placeholder or empty column name, a
    /// null table, an empty table, or an empty search on a numeric or date column. No matches give
    /// an empty table with the same columns.
    /// </summary>
    public static DataTable searchDataTable(DataTable SearchDataTable, string columnName, string SearchString)
    {
        DataTable ReturnDataTable = SearchDataTable;
        string SearchText = SearchString == string.Empty ? "" : SearchString;
        string destinationCol = columnName;
        // The placeholder text of a drop-down is removed, so choosing it leaves the name empty and
        // skips filtering.
        destinationCol = destinationCol.Replace("Please select...", "");
        // An empty column name or a null table returns the argument as it is.
        if (destinationCol.Length > 0 && SearchDataTable != null)
        {
            bool TypeConversion = true;
            DateTime dt = DateTime.Now;
            int count = SearchDataTable.Rows.Count;
            // An empty table returns the input instance.
            if (count.Equals(0))
            {
                TypeConversion = false;
            }
            else
            {
                // A blank search on a number or date column means no filter; the input instance
                // comes back.
                if (SearchText.Trim().Equals(""))
                {
                    if (SearchDataTable.Columns[destinationCol].DataType.Equals(typeof(decimal))
                        || SearchDataTable.Columns[destinationCol].DataType.Equals(typeof(int))
                        || SearchDataTable.Columns[destinationCol].DataType.Equals(typeof(long))
                        || SearchDataTable.Columns[destinationCol].DataType.Equals(typeof(double))
                        || SearchDataTable.Columns[destinationCol].DataType.Equals(typeof(DateTime))
                        )
                    {
                        TypeConversion = false;
                    }
                }

                // On a date column, search text that DateTime.TryParse rejects returns the input
                // unfiltered, because TypeConversion becomes false.
                if (SearchDataTable.Columns[destinationCol].DataType.Equals(typeof(DateTime)))
                {
                    // This overrides the earlier decision for date columns, so only parseable text
                    // filters them.
                    TypeConversion = DateTime.TryParse(SearchText, out dt);
                }
            }

            // The date rewrite below is tried for every column type, not only for date columns.
            if (TypeConversion)
            {
                try
                {
                    // Reads the text as day/month/year and reformats it as dd/MM/yyyy. Example:
                    // "5-6-2024" becomes "05/06/2024". Text that is not a date throws, and the
                    // catch leaves it unchanged.
                    DateTime datetime = DateStringToDate(SearchText, WebCommon.givenDateFormat.dmy);
                    bool ValidDate = DateTime.TryParse(datetime.ToString(), out dt);
                    if (ValidDate)
                    {
                        SearchText = datetime.ToString("dd/MM/yyyy");
                    }
                }
                catch { }

                // An empty filter selects every row. Otherwise it is an equality test with quotes
                // doubled, for example Name = 'O''Neil'.
                DataRow[] SearchedDataTable = SearchDataTable.Select(SearchText.Trim().Length.Equals(0) ? "" : destinationCol + "= '" + SearchText.Replace("'", "''") + "'");
                if (SearchedDataTable.Length > 0)
                {
                    // CopyToDataTable makes a new table, so changes to the result do not touch the
                    // input.
                    ReturnDataTable = SearchedDataTable.CopyToDataTable();
                }
                else
                {
                    // Clone copies the columns without rows, giving an empty result that keeps its
                    // schema.
                    ReturnDataTable = SearchDataTable.Clone();
                }
            }
        }
        return ReturnDataTable;
    }

    /// <summary>
    /// Works out the day, month and year order of the server culture's short date pattern. Example:
    /// "dd/MM/yyyy" gives separator "/", parts dd, MM and yyyy, first letters "dmy". "M/d/yyyy"
    /// gives mdy.
    /// </summary>
    static givenDateFormat getCurrentCulture()
    {
        string currentDateFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        string currentSeparator = "";
        int Loop;
        string SingleChar;
        // The separator is the first character that is not d, m or y in either case; a pattern
        // with no such character leaves it empty, and Convert.ToChar then throws.
        for (Loop = 0; Loop < currentDateFormat.Length; Loop++)
        {
            SingleChar = currentDateFormat.Substring(Loop, 1);
            if (!"mdy".Contains(SingleChar.ToLower()))
            {
                currentSeparator = SingleChar;
                break;
            }
        }
        string currentFormat = "";
        string[] splitByCurrentSeparator = currentDateFormat.Split(Convert.ToChar(currentSeparator));
        for (Loop = 0; Loop < splitByCurrentSeparator.Length; Loop++)
        {
            // Only the first letter of each part counts, lowercased, so "yyyy-MM-dd" gives "ymd".
            currentFormat += splitByCurrentSeparator[Loop].ToString().Substring(0, 1).ToLower();
        }

        // Any order not listed below falls back to dmy.
        WebCommon.givenDateFormat currentFormatString = WebCommon.givenDateFormat.dmy;

        if (currentFormat.Equals("dmy"))
        {
            currentFormatString = WebCommon.givenDateFormat.dmy;
        }
        else if (currentFormat.Equals("mdy"))
        {
            currentFormatString = WebCommon.givenDateFormat.mdy;
        }
        else if (currentFormat.Equals("myd"))
        {
            currentFormatString = WebCommon.givenDateFormat.myd;
        }
        else if (currentFormat.Equals("ymd"))
        {
            currentFormatString = WebCommon.givenDateFormat.ymd;
        }
        else if (currentFormat.Equals("ydm"))
        {
            currentFormatString = WebCommon.givenDateFormat.ydm;
        }
        return currentFormatString;
    }
    /// <summary>
    /// Converts a date string written in the order gdf into a DateTime under the server culture.
    /// When the orders differ, it reorders the parts to the culture's order before parsing. Any
    /// failure becomes an Exception whose message names the expected input layout.
    /// </summary>
    public static DateTime DateStringToDate(string date, WebCommon.givenDateFormat gdf)
    {
        DateTime returnDateTime;
        try
        {
            string InputDate = date;
            string InputDateSeparator = "";
            // The culture order is read on each call, so it follows the culture of the current
            // thread.
            WebCommon.givenDateFormat DateFormatInEffect = getCurrentCulture();
            int Loop;
            string SingleChar;
            // The first character that is not a digit is taken as the separator. Example:
            // "31-12-2024" gives "-". Input made only of digits leaves it empty, and the split
            // below then throws.
            for (Loop = 0; Loop < InputDate.Length; Loop++)
            {
                SingleChar = InputDate.Substring(Loop, 1);
                int a = 0;
                if (!int.TryParse(SingleChar, out a))
                {
                    InputDateSeparator = SingleChar;
                    break;
                }
            }
            // When the orders match, the text is parsed directly. If that parse fails, control
            // falls through, but no branch below handles equal orders, so changedDate stays empty
            // and Convert.ToDateTime("") throws into the catch.
            if (DateFormatInEffect == gdf)
            {
                if (DateTime.TryParse(InputDate, out returnDateTime))
                {
                    return returnDateTime;
                }
            }

            string changedDate = "";
            // At least three parts are needed for the indexes below; fewer throw
            // IndexOutOfRangeException, which the catch turns into the format message.
            string[] inputDateArray = InputDate.Split(Convert.ToChar(InputDateSeparator));
            if (DateFormatInEffect == WebCommon.givenDateFormat.dmy)
            {
                if (gdf == WebCommon.givenDateFormat.mdy)
                {
                    // Example with culture dmy and input "12/31/2024" as mdy: the parts 12, 31 and
                    // 2024 become "31/12/2024", which the culture then parses.
                    changedDate = inputDateArray[1] + InputDateSeparator + inputDateArray[0] + InputDateSeparator + inputDateArray[2];
                }
                else if (gdf == WebCommon.givenDateFormat.myd)
                {
                    changedDate = inputDateArray[2] + InputDateSeparator + inputDateArray[0] + InputDateSeparator + inputDateArray[1];
                }
                else if (gdf == WebCommon.givenDateFormat.ymd)
                {
                    changedDate = inputDateArray[2] + InputDateSeparator + inputDateArray[1] + InputDateSeparator + inputDateArray[0];
                }
                else if (gdf == WebCommon.givenDateFormat.ydm)
                {
                    changedDate = inputDateArray[1] + InputDateSeparator + inputDateArray[2] + InputDateSeparator + inputDateArray[0];
                }
            }
            else if (DateFormatInEffect == WebCommon.givenDateFormat.mdy)
            {
                if (gdf == WebCommon.givenDateFormat.dmy)
                {
                    changedDate = inputDateArray[1] + InputDateSeparator + inputDateArray[0] + InputDateSeparator + inputDateArray[2];
                }
                else if (gdf == WebCommon.givenDateFormat.myd)
                {
                    changedDate = inputDateArray[0] + InputDateSeparator + inputDateArray[2] + InputDateSeparator + inputDateArray[1];
                }
                else if (gdf == WebCommon.givenDateFormat.ymd)
                {
                    changedDate = inputDateArray[1] + InputDateSeparator + inputDateArray[2] + InputDateSeparator + inputDateArray[0];
                }
                else if (gdf == WebCommon.givenDateFormat.ydm)
                {
                    changedDate = inputDateArray[2] + InputDateSeparator + inputDateArray[1] + InputDateSeparator + inputDateArray[0];
                }
            }
            else if (DateFormatInEffect == WebCommon.givenDateFormat.myd)
            {
                if (gdf == WebCommon.givenDateFormat.dmy)
                {
                    changedDate = inputDateArray[1] + InputDateSeparator + inputDateArray[0] + InputDateSeparator + inputDateArray[2];
                }
                else if (gdf == WebCommon.givenDateFormat.mdy)
                {
                    changedDate = inputDateArray[0] + InputDateSeparator + inputDateArray[2] + InputDateSeparator + inputDateArray[1];
                }
                else if (gdf == WebCommon.givenDateFormat.ymd)
                {
                    changedDate = inputDateArray[1] + InputDateSeparator + inputDateArray[0] + InputDateSeparator + inputDateArray[2];
                }
                else if (gdf == WebCommon.givenDateFormat.ydm)
                {
                    changedDate = inputDateArray[2] + InputDateSeparator + inputDateArray[0] + InputDateSeparator + inputDateArray[1];
                }
            }
            else if (DateFormatInEffect == WebCommon.givenDateFormat.ydm)
            {
                if (gdf == WebCommon.givenDateFormat.dmy)
                {
                    changedDate = inputDateArray[2] + InputDateSeparator + inputDateArray[0] + InputDateSeparator + inputDateArray[1];
                }
                else if (gdf == WebCommon.givenDateFormat.mdy)
                {
                    changedDate = inputDateArray[2] + InputDateSeparator + inputDateArray[1] + InputDateSeparator + inputDateArray[0];
                }
                else if (gdf == WebCommon.givenDateFormat.myd)
                {
                    changedDate = inputDateArray[1] + InputDateSeparator + inputDateArray[2] + InputDateSeparator + inputDateArray[0];
                }
                else if (gdf == WebCommon.givenDateFormat.ymd)
                {
                    changedDate = inputDateArray[0] + InputDateSeparator + inputDateArray[2] + InputDateSeparator + inputDateArray[1];
                }
            }
            else if (DateFormatInEffect == WebCommon.givenDateFormat.ymd)
            {
                if (gdf == WebCommon.givenDateFormat.dmy)
                {
                    changedDate = inputDateArray[2] + InputDateSeparator + inputDateArray[1] + InputDateSeparator + inputDateArray[0];
                }
                else if (gdf == WebCommon.givenDateFormat.mdy)
                {
                    changedDate = inputDateArray[2] + InputDateSeparator + inputDateArray[0] + InputDateSeparator + inputDateArray[1];
                }
                else if (gdf == WebCommon.givenDateFormat.myd)
                {
                    changedDate = inputDateArray[1] + InputDateSeparator + inputDateArray[0] + InputDateSeparator + inputDateArray[2];
                }
                else if (gdf == WebCommon.givenDateFormat.ydm)
                {
                    changedDate = inputDateArray[0] + InputDateSeparator + inputDateArray[2] + InputDateSeparator + inputDateArray[1];
                }
            }
            // The rebuilt string keeps the input's own separator and is parsed under the current
            // culture.
            returnDateTime = Convert.ToDateTime(changedDate);
            return returnDateTime;
        }
        catch (Exception)
        {
            // Every failure, including a bad separator, missing parts or an impossible date, ends
            // here; the original exception is not kept.
            string inputDateFormat = "";
            if (gdf == WebCommon.givenDateFormat.dmy)
            {
                inputDateFormat = "dd/MM/yyyy";
            }
            else if (gdf == WebCommon.givenDateFormat.mdy)
            {
                inputDateFormat = "MM/dd/yyyy";
            }
            else if (gdf == WebCommon.givenDateFormat.myd)
            {
                inputDateFormat = "MM/yyyy/dd";
            }
            else if (gdf == WebCommon.givenDateFormat.ydm)
            {
                inputDateFormat = "yyyy/dd/MM";
            }
            else if (gdf == WebCommon.givenDateFormat.ymd)
            {
                inputDateFormat = "yyyy/MM/dd";
            }
            // Example: gdf mdy gives "Invalid Date and Format. Input date format is MM/dd/yyyy".
            throw new Exception("Invalid Date and Format." + (!inputDateFormat.Equals("") ? " Input date format is " + inputDateFormat : ""));
        }
    }
    private static SqlCommand createArgumentCommand(string Query, string[] argument)
    {
        string strQuery = Query;
        SqlCommand cmd = new SqlCommand();
        // Bind argument if necessary
        if (argument != null)
        {
            for (int i = 0; i < argument.Length; i++)
            {
                // The closing quote is part of the search text, so '@arg1' does not match inside
                // '@arg10'. An unquoted @argN in the query already refers to the parameter without
                // being replaced.
                strQuery = strQuery.Replace("'@arg" + i + "'", "@arg" + i);
                // Every value is bound as a string; a null array item throws
                // NullReferenceException on ToString.
                cmd.Parameters.AddWithValue("@arg" + i, argument[i].ToString());
            }
        }
        cmd.CommandText = strQuery;
        return cmd;
    }

    /// <summary>
    /// Runs the query with its bound arguments on the given connection string and returns every
    /// result set, one DataTable each, in a DataSet.
    /// </summary>
    public static DataSet refreshdata(string Query, string[] argument, string sqlConnectionString)
    {
        // The command is built before the connection is opened, so placeholder replacement does
        // not depend on the connection.
        DataSet ds = new DataSet();
        try
        {
            SqlCommand cmd = createArgumentCommand(Query, argument);
            //Create connection using SQLConnection static object
            SqlConnection cn = SQLConnection.open(sqlConnectionString);
            cmd.Connection = cn;
            //Create adapter to update the changes in the database from datatable
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill the table
            da.Fill(ds);
            //Close the connection we used
            SQLConnection.close(cn);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return ds;
    }

    /// <summary>
    /// Same as the overload above, but the connection string comes from the WebOrderConnection
    /// section of the configuration.
    /// </summary>
    public static DataSet refreshdata(string Query, string[] argument)
    {
        DataSet ds = new DataSet();
        try
        {
            SqlCommand cmd = createArgumentCommand(Query, argument);
            //Create connection using SQLConnection static object
            SqlConnection cn = SQLConnection.open(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
            cmd.Connection = cn;
            //Create adapter to update the changes in the database from datatable
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill the table
            da.Fill(ds);
            //Close the connection we used
            SQLConnection.close(cn);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return ds;
    }

    /// <summary>
    /// Builds the header texts and visibility flags that show the company name, address and phones.
    /// It prefers the first local webserver setting row; with no rows it falls back to the default
    /// company and the CRM id. A display value of "." hides its line.
    /// </summary>
    public static CompanyInfo CompanyName_Info(bool isLoginPage)
    {
        CompanyInfo o = new CompanyInfo();

        // Only the first row returned is used below; the query has no ORDER BY, so with several
        // rows which one comes first is up to the server.
        string strQuery = "select ccwsd_display_only_in_login,ccwsd_display_company_name,ccwsd_display_place,ccwsd_display_street,ccwsd_display_city,ccwsd_display_pincode,ccwsd_display_mobile,ccwsd_display_phone,ccwsd_crm_cust_code from crm_customer_webserver_setting_detail with(nolock)";
        DataTable dt = QueryExecuteObject.dataTable(strQuery);
        bool ccwsd_display_only_in_login = false;
        if (dt.Rows.Count > 0)
        {
            // bool.Parse accepts only "True" or "False" in any case; the bit column's text meets
            // that.
            ccwsd_display_only_in_login = bool.Parse(dt.Rows[0]["ccwsd_display_only_in_login"].ToString());
            string companyName = dt.Rows[0]["ccwsd_display_company_name"].ToString();
            string street = dt.Rows[0]["ccwsd_display_street"].ToString();
            string pincode = dt.Rows[0]["ccwsd_display_pincode"].ToString();
            string city = dt.Rows[0]["ccwsd_display_city"].ToString();
            string phone = dt.Rows[0]["ccwsd_display_phone"].ToString();
            string mobile = dt.Rows[0]["ccwsd_display_mobile"].ToString();
            string place = dt.Rows[0]["ccwsd_display_place"].ToString();
            string cust_code = dt.Rows[0]["ccwsd_crm_cust_code"].ToString();
            o.lblCmpyNameCenter = companyName.Trim();
            // On the login page the customer code is appended in yellow bold HTML. Example: "Acme"
            // and code 42 give "Acme <b><font color='yellow'>(42)</font></b>". An empty name stays
            // empty.
            o.lblCmpyName = companyName.Equals("") ? companyName : companyName.Trim() + (isLoginPage ? " <b><font color='yellow'>(" + cust_code + ")</font></b>" : "");
            o.lblStreet = street;
            // Mobile and phone are joined with " , " when both are shown; a "." value counts as
            // empty.
            o.labPhonenumber = mobile.Trim().Equals(".") ? "" : mobile;
            o.labPhonenumber = o.labPhonenumber + (o.labPhonenumber.Trim().Length > 0 ? " , " : "") + (phone.Trim().Equals(".") ? "" : phone);

            // City and place are joined with commas, with "." values left out, and the pin code is
            // added after them.
            o.lblPincode = city.Trim().Equals(".") ? "" : city.Trim();
            o.lblPincode += place.Trim().Equals(".") ? "" : (o.lblPincode.Trim().Length > 0 ? "," : "") + place.Trim();
            o.lblPincode += place.Trim().Equals(".") ? "" : (o.lblPincode.Trim().Length > 0 ? "," : "") + pincode.Trim();

            // A line is hidden only when its value is exactly "." after trimming; the phone line
            // stays visible if either number is shown.
            o.lblCmpyName_Visible = !companyName.Trim().Equals(".");
            o.lblStreet_Visible = !street.Trim().Equals(".");
            o.labPhonenumber_Visible = !phone.Trim().Equals(".") || !mobile.Trim().Equals(".");
            o.lblPincode_Visible = !(city.Trim().Equals(".") && place.Trim().Equals(".") && pincode.Trim().Equals("."));
        }

        // When a settings row exists, both this return and the one at the end give the same
        // object, since the fallback below runs only when there are no rows.
        if (!dt.Rows.Count.Equals(0) && ccwsd_display_only_in_login == false && !isLoginPage)
        {
            return o;
        }
        // Without settings rows, the details come from company_master for the default company,
        // with 0 or text that does not parse meaning company 1.
        if (dt.Rows.Count.Equals(0))
        {
            dbDataContext Db = new dbDataContext();

            // Reads the configuration through the LINQ data context; FirstOrDefault gives null
            // when the setting is missing, and TryParse turns that into 0.
            var defaultCompany = Db.configurations.Where(a => a.Conf_name == "WOdefaultCompany").Select(a => a.conf_value).FirstOrDefault();
            int cmpid = 0;
            int.TryParse(defaultCompany, out cmpid);
            cmpid = cmpid.Equals(0) ? 1 : cmpid;
            company_master Cm = Db.company_masters.Where(a => a.cmp_id == cmpid).FirstOrDefault();

            OrderService objCRMCompany = new OrderService();
            // Takes the CRM id of the first company returned by the order service, or 0 when there
            // is none.
            long customercode = objCRMCompany.GetCompanyDetails().Select(s => s.CRMID).FirstOrDefault();

            o.lblCmpyName = Cm.cmp_name;
            o.lblCmpyNameCenter = Cm.cmp_name;
            // Unlike the settings-row path, the code is appended here even when isLoginPage is
            // false.
            o.lblCmpyName = o.lblCmpyName.Equals("") ? o.lblCmpyName : o.lblCmpyName + " <b><font color='yellow'>(" + customercode.ToString() + ")</font></b>";
            o.lblStreet = Cm.cmp_street;
            o.labPhonenumber = Cm.cmp_mobileno.Trim().Equals(".") ? "" : Cm.cmp_mobileno;
            o.labPhonenumber = o.labPhonenumber + (o.labPhonenumber.Trim().Length > 0 ? " , " : "") + Cm.cmp_OfficePhone1.Trim();
            o.lblPincode = Cm.cmp_place;
            o.lblPincode = o.lblPincode + (o.lblPincode.Trim().Length > 0 ? ", " : "") + Cm.cmp_city;
            o.lblPincode = o.lblPincode + (o.lblPincode.Trim().Length > 0 ? ", " : "") + Cm.cmp_pincode;

            // In the fallback every line is shown, because "." markers apply only to the settings
            // row.
            o.lblCmpyName_Visible = true;
            o.lblStreet_Visible = true;
            o.labPhonenumber_Visible = true;
            o.lblPincode_Visible = true;
        }
        return o;
    }
}
