/*
 * Reads per-API settings from the api_3Party_* tables and uses them to move data between the local
 * SQL database and external HTTP endpoints or JSON files. GetMethodSync gets data from sample
 * text, from an inbound file, or from a GET request whose URL is built from path-segment and
 * argument settings, and then hands it to ThirdPartyAPIResponceDataSave. PostMethodSync selects
 * rows and splits them into pages. It shapes each page into JSON, either flat or nested by group
 * tag through getFieldCollectionWithGroupTag, and then posts it or writes it to outbound files.
 * Both methods can call reRegister first to fetch values that replace configured URL arguments,
 * and both record checkpoints on an optional status row through Log_3rdPartyStatusEntry and the
 * shared static log. The getSelectQuery_ methods return bare select statements, and callers append
 * their own where and order by clauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.IO;
using Calleria.Tools.Common;
using Calleria.DataSync;

namespace Calleria.DataSync
{
    /// <summary>
    /// Holds the static query builders and field helpers together with the instance GET and POST
    /// workers. The instance methods use no instance fields, so a fresh instance is created
    /// wherever one is needed, as reRegister does.
    /// </summary>
    class ThirdPartyAPISync
    {
        /// <summary>
        /// Shared by every static and instance method here, so all API runs write through this one
        /// Log object.
        /// </summary>
        static Log log = new Log();

        /// <summary>
        /// Writes one block to the information log for a status row: API name, process caption, the
        /// Status flag, the last false and true change times, and the changesin marker. The row
        /// must carry all eight columns read below, or the indexer throws. Callers first set
        /// Status, the matching time column and changesin, and call AcceptChanges, so each
        /// checkpoint in GetMethodSync and PostMethodSync leaves exactly one block.
        /// </summary>
        public static void Log_3rdPartyStatusEntry(ref DataRow dr)
        {
            string a3s_id = dr["a3s_id"].ToString();
            string a3sph_id = dr["a3sph_id"].ToString();
            string a3s_name = dr["a3s_name"].ToString();
            string a3sph_caption = dr["a3sph_caption"].ToString();
            string Status = dr["Status"].ToString();
            string FDateTime = dr["falsedatetime"].ToString();
            string TDateTime = dr["truedatetime"].ToString();
            string ChangesIn = dr["changesin"].ToString();

            // The entry is named after the caption plus "_ProcessEntry". Its header time uses the
            // same day-month-year pattern with milliseconds that the callers store in
            // falsedatetime and truedatetime.
            log.Write3rdPartyAPISyncInformationLog(a3s_name, a3sph_caption + "_ProcessEntry", "Log Write " + DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff") + Environment.NewLine + "API Name : " + a3s_name + Environment.NewLine + "Process Name : " + a3sph_caption + Environment.NewLine + "Status : " + Status + Environment.NewLine +
            "False Changes Time " + FDateTime + Environment.NewLine + "True Changes Time " + TDateTime + Environment.NewLine + "Changes In : " + ChangesIn + Environment.NewLine + "*****************************************************", true, false);
        }

        /// <summary>
        /// Each getSelectQuery_ method returns a select with no where clause, so callers can append
        /// " where ..." and " order by ..." directly. The column list fixes which fields the
        /// DataRow indexers elsewhere can read.
        /// </summary>
        public static string getSelectQuery_interval_setting()
        {
            string sqlcmd = "select a3is_id, a3is_request_interval" +
                            " from api_3Party_interval_setting";
            return sqlcmd;
        }

        /// <summary>
        /// Each head row describes one request. a3sph_id identifies it within an API
        /// (a3sph_a3s_id), and a3sph_process_type='Register' marks the row that reRegister uses.
        /// </summary>
        public static string getSelectQuery_properties_head()
        {
            string sqlcmd = "select a3sph_caption, " +
            "a3sph_a3s_id, a3sph_id, a3sph_url, a3sph_process_type, " +
            "a3sph_content_type, a3sph_description, " +
            "a3sph_visible_in_ui_screen, a3sph_every_request_reregister, " +
            "a3sph_success_response_data, a3sph_source_viewname, a3sph_source_where_condition, a3sph_source_timestamp_fieldname, " +
            "a3sph_last_timestamp_value, a3sph_save_process, " +
            "a3sph_save_responce_data_unique_keyname, a3sph_request_rowbyrow, a3sph_periodically_full_process, a3sph_periodically_url, " +
            "a3sph_getdata_after_tag_name, a3sph_request_with_post_data, a3sph_active, a3sph_unique_fieldname, a3sph_bsp_unique_fieldvalue, " +
            "a3sph_whole_data_tag_name, a3sph_save_process_name from api_3Party_setting_properties_head";

            return sqlcmd;
        }

        public static string getSelectQuery_Request_with_post_data_setting()
        {
            string sqlcmd = "select a3rwpd_id, a3rwpd_a3s_id, a3rwpd_a3sph_id, a3rwpd_caption, a3rwpd_keyname, a3rwpd_keyvalue from api_3Party_request_with_post_data";

            return sqlcmd;
        }

        /// <summary>
        /// a3uas_reregister_keyname names a column in the register response. When it is set, the
        /// first-row value of that column replaces a3uas_argument_value in the argument loops of
        /// GetMethodSync and PostMethodSync.
        /// </summary>
        public static string getSelectQuery_url_argument_setting()
        {
            string sqlcmd = "select a3uas_caption, a3uas_argument_name, a3uas_argument_value, a3uas_reregister_keyname, a3uas_readonly, a3uas_active, a3uas_id, a3uas_a3s_id, a3uas_a3sph_id" +
                            " from api_3Party_url_argument_setting";
            return sqlcmd;
        }

        /// <summary>
        /// a3uwvs_value is either a literal path segment or, when a3uwvs_value_is_query is set, a
        /// scalar query run at request time. a3uwvs_order fixes the order of the segments.
        /// </summary>
        public static string getSelectQuery_url_with_value_setting()
        {
            string sqlcmd = "select a3uwvs_caption, a3uwvs_value, a3uwvs_value_is_query, a3uwvs_order, a3uwvs_active, a3uwvs_id, a3uwvs_a3s_id, a3uwvs_a3sph_id" +
                            " from api_3Party_url_with_value_setting";
            return sqlcmd;
        }


        /// <summary>
        /// These rows are fixed key/value pairs added to requests, either as SQL constants or as
        /// JSON members, by getRequestDataWithCustomValue.
        /// </summary>
        public static string getSelectQuery_request_data_with_field_mapping()
        {
            string sqlcmd = "select a3rdwfm_caption, a3rdwfm_keyname, a3rdwfm_value, a3rdwfm_active, a3rdwfm_id, a3rdwfm_a3s_id, a3rdwfm_a3sph_id" +
                            " from api_3Party_request_data_with_field_mapping";
            return sqlcmd;
        }

        /// <summary>
        /// a3spl_group_tag and a3spl_group_order drive the nested JSON layout built by
        /// getFieldCollectionWithGroupTag.
        /// </summary>
        public static string getSelectQuery_properties_list()
        {

            string sqlcmd = "select a3spl_a3s_id, a3spl_a3sph_id, a3spl_id, a3spl_caption, a3spl_keyname, a3spl_source_fieldname_inview, a3spl_value, a3spl_default_or_sqlcmd, a3spl_readonly, a3spl_group_tag, a3spl_group_order from api_3Party_setting_properties_list";

            return sqlcmd;
        }


        /// <summary>
        /// Field list used when saving responses. Like the others, it is returned without a where
        /// clause.
        /// </summary>
        public static string getSelectQuery_save_process_field_list()
        {
            string sqlcmd = "select a3spfl_id, a3spfl_a3s_id, a3spfl_a3sph_id, a3spfl_field_name, a3spfl_data_type, a3spfl_get_queryresult_value, a3spfl_responce_data_details_group_tag, a3spfl_responce_data_keyname, a3spfl_ifvalue_isempty_defaultvalue, a3spfl_group_tag_order, a3spfl_save_process_tag, a3spfl_createdate from api_3Party_save_process_field_list";
            return sqlcmd;
        }


        public static string getSelectQuery_Periodically_Setting()
        {
            string sqlcmd = "select a3ps_id, a3ps_a3s_id, a3ps_process_type, a3ps_process_schedule, a3ps_active, a3ps_createdate from api_3Party_periodically_setting";

            return sqlcmd;
        }

        public static string getSelectQuery_Periodically_process_datetime()
        {
            string sqlcmd = "select a3ppd_id, a3ppd_a3s_id, a3ppd_a3sph_id, a3ppd_last_process_date from api_3Party_periodically_process_datetime";

            return sqlcmd;
        }


        /// <summary>
        /// a3urhs_join_value is a prefix that is placed, with one space, before a3urhs_value when a
        /// request header is built.
        /// </summary>
        public static string getSelectQuery_url_request_header_setting()
        {
            string sqlcmd = "select a3urhs_id, a3urhs_a3s_id, a3urhs_a3sph_id, a3urhs_key, a3urhs_join_value, a3urhs_value, a3urhs_readonly, a3urhs_active from api_3Party_url_request_header_setting";

            return sqlcmd;
        }

        /// <summary>
        /// Builds the column list of a select for one request. Each properties-list row, in
        /// a3spl_id order, becomes "&lt;expr&gt; as &lt;keyname&gt;". expr is
        /// a3spl_default_or_sqlcmd when that is non-empty, and the view field name otherwise. For
        /// example, rows (CustNo, empty, cust) and (empty, getdate(), ts) give "CustNo as cust,
        /// getdate() as ts". Active custom values follow as quoted constants, so the result can be
        /// placed after "select" and the constants repeat on every row.
        /// </summary>
        public static string getFieldCollection(int apiId, int apiPropertiesHeadId)
        {
            string strResult = "";
            DataTable dt = SQLDT.dataTable(getSelectQuery_properties_list() + " where a3spl_a3s_id=" + apiId + " and a3spl_a3sph_id=" + apiPropertiesHeadId + " order by a3spl_id", SQLConnection.getServerConnection(500), 500);
            foreach (DataRow dr in dt.Rows)
            {
                string keynameinview = dr["a3spl_source_fieldname_inview"].ToString();
                string keyname = dr["a3spl_keyname"].ToString();
                string keynameconvt = dr["a3spl_default_or_sqlcmd"].ToString();
                string keynamevalue = dr["a3spl_value"].ToString();

                // A separator is added only when something is already present, so the list never
                // starts with a comma.
                if (strResult.Length > 0) { strResult += ", "; }

                if (keynameconvt.Length > 0)
                { strResult = strResult + keynameconvt + " as " + keyname; }
                else { strResult = strResult + keynameinview + " as " + keyname; }
            }

            //Request With Custom Value
            string RequestDataWithCustomValue = getRequestDataWithCustomValue(apiId, apiPropertiesHeadId, false);
            // With no active custom values the list is returned as built. With no property rows it
            // holds only the constants.
            if (!RequestDataWithCustomValue.Equals(""))
            {
                if (strResult.Length > 0) { strResult += ", "; }
                strResult += RequestDataWithCustomValue;
            }

            return strResult;
        }


        /// <summary>
        /// Turns the active field-mapping rows for one request into a comma-separated list in one
        /// of two forms. With returnJsonString it gives JSON members: key cur and value USD give
        /// "cur":"USD". Otherwise it gives SQL constants, 'USD' as cur, with single quotes doubled,
        /// so O'Neil becomes 'O''Neil'. No rows give an empty string, and row order is whatever the
        /// query returns.
        /// </summary>
        public static string getRequestDataWithCustomValue(int apiId, int apiPropertiesHeadId, bool returnJsonString)
        {
            string strResult = "";
            DataTable dt = SQLDT.dataTable(getSelectQuery_request_data_with_field_mapping() + " where a3rdwfm_active=1 and a3rdwfm_a3s_id=" + apiId + " and a3rdwfm_a3sph_id=" + apiPropertiesHeadId, SQLConnection.getServerConnection(500), 500);
            foreach (DataRow dr in dt.Rows)
            {
                string keyname = dr["a3rdwfm_keyname"].ToString();
                string keyvalue = dr["a3rdwfm_value"].ToString();

                if (returnJsonString)
                {
                    if (strResult.Length > 0) { strResult += ", "; }
                    strResult = strResult + "" + "\"" + keyname + "\":\"" + keyvalue + "\"";
                }
                else
                {
                    if (strResult.Length > 0) { strResult += ", "; }
                    strResult = strResult + "'" + keyvalue.Replace("'", "''") + "' as " + keyname;
                }
            }
            return strResult;
        }


        //Return Format For Data
        //[{
        //  "group_tag":"a3spl_group_tag",
        //  "columns":"BSPID,BSPName"
        //},{
        //  "group_tag":"items",
        //  "columns":"item_number,sales_rate,sales_account,purchase_rate,purchase_account"
        //}]
        public static DataTable getFieldCollectionWithGroupTag(int apiId, int apiPropertiesHeadId)
        {
            // Returns one row per distinct trimmed group tag with its order, sorted by
            // a3spl_group_order, plus a columns field listing that group's key names.
            // PostMethodSync treats the first row, the one with the lowest order, as the heading
            // group and nests rows with a non-empty tag as arrays.
            DataTable distinctGroupTabDT = SQLDT.dataTable("select RTRIM(LTRIM(a3spl_group_tag)) as a3spl_group_tag, a3spl_group_order from api_3Party_setting_properties_list where a3spl_a3s_id=" + apiId + " and a3spl_a3sph_id=" + apiPropertiesHeadId + " group by a3spl_group_order, a3spl_group_tag order by a3spl_group_order", SQLConnection.getServerConnection(500), 500);
            // The added column starts as an empty string on each row, so a group with no fields
            // still reads as "".
            distinctGroupTabDT.Columns.Add("columns", typeof(string)).DefaultValue = "";
            // A single group means no nesting, so the table is emptied. PostMethodSync takes an
            // empty result as the signal to build flat JSON, and zero rows are returned unchanged.
            if (distinctGroupTabDT.Rows.Count.Equals(1))
            {
                distinctGroupTabDT.Rows.Clear();
            }
            else if (distinctGroupTabDT.Rows.Count > 1)
            {
                // Grouping is by order and tag, so two orders that share an empty tag produce two
                // empty-tag rows. The count below rejects that case, because only one untagged
                // heading group is allowed.
                string strResultHeading = "";
                //Group Tag Count
                object groupTagCount = distinctGroupTabDT.Compute("count(a3spl_group_tag)", "a3spl_group_tag=''");
                //For Normal Check
                if (Convert.ToInt32(groupTagCount) > 1)
                {
                    throw new Exception("In api3Party_setting_properties_list  table configure Group Order Number Different But Tag is same value");
                }

                //For Group Tag Column
                foreach (DataRow dr in distinctGroupTabDT.Rows)
                {
                    string strResult = "";
                    // Key names for this group are collected in a3spl_id order and joined by
                    // commas without spaces. This is the form later passed to
                    // getSelectedColumnFromDataTable.
                    DataTable dtFieldCollection = SQLDT.dataTable(getSelectQuery_properties_list() + " where a3spl_a3s_id=" + apiId + " and a3spl_a3sph_id=" + apiPropertiesHeadId + " and a3spl_group_tag='" + dr["a3spl_group_tag"].ToString().Replace("'", "''") + "' order by a3spl_id", SQLConnection.getServerConnection(500), 500);
                    foreach (DataRow drGroupTagFields in dtFieldCollection.Rows)
                    {
                        string keyname = drGroupTagFields["a3spl_keyname"].ToString().Trim();
                        if (strResult.Length > 0) { strResult += ","; }
                        strResult += keyname;
                    }

                    //For Heading Column
                    if (strResultHeading.Equals(""))
                    {
                        // strResultHeading is not changed in this loop, so this branch runs for
                        // every group and each group's list ends with the active custom-value key
                        // names. For example, group columns "BSPID,BSPName" with a mapping key cur
                        // become "BSPID,BSPName,cur".
                        DataTable dtHeadingFieldCollection = SQLDT.dataTable(getSelectQuery_request_data_with_field_mapping() + " where a3rdwfm_active=1 and a3rdwfm_a3s_id=" + apiId + " and a3rdwfm_a3sph_id=" + apiPropertiesHeadId, SQLConnection.getServerConnection(500), 500);
                        foreach (DataRow drGroupTagFields in dtHeadingFieldCollection.Rows)
                        {
                            string keyname = drGroupTagFields["a3rdwfm_keyname"].ToString().Trim();
                            if (strResult.Length > 0) { strResult += ","; }
                            strResult += keyname;
                        }
                    }

                    dr["columns"] = strResult;
                }
            }
            return distinctGroupTabDT;
        }


        /// <summary>
        /// Runs the API's Register request and returns its JSON response as a table, whose first
        /// row callers read for argument values. If several Register heads exist, the last one read
        /// wins. With none, a3sph_id stays 0, the argument list stays empty, and the request body
        /// is "". Returns null when the content type is neither json nor xml or the response is
        /// empty, and callers turn null into an empty table with ??. Any failure is logged with the
        /// URL, arguments and response, and then rethrown.
        /// </summary>
        private static DataTable reRegister(int apiId, string apiName, string removeSpecialChrectorInGeneraterData)
        {

            int a3sph_id = 0;
            string a3sph_url = "";
            string argument = "";
            string a3sph_caption = "";
            string a3sph_content_type = "";
            string returnContentForRequest = "";

            try
            {

                //Re register
                DataTable dtPostHeadFetchData = SQLDT.dataTable(getSelectQuery_properties_head() + " where a3sph_process_type='Register' and a3sph_a3s_id=" + apiId, SQLConnection.getServerConnection(500), 500);
                foreach (DataRow drPostHead in dtPostHeadFetchData.Rows)
                {
                    a3sph_id = Convert.ToInt32(drPostHead["a3sph_id"].ToString());
                    a3sph_url = drPostHead["a3sph_url"].ToString();
                    a3sph_caption = drPostHead["a3sph_caption"].ToString();
                    a3sph_content_type = drPostHead["a3sph_content_type"].ToString();
                }


                //Argument Set
                DataTable dtPostPropertyListFetchData = SQLDT.dataTable(getSelectQuery_properties_list() + " where a3spl_a3s_id=" + apiId + " and a3spl_a3sph_id=" + a3sph_id, SQLConnection.getServerConnection(500), 500);
                // The register query string is built from every property row as keyname=value
                // joined by &, for example user=a&key=b. The values come straight from
                // a3spl_value, not from any view.
                foreach (DataRow drPostHead in dtPostPropertyListFetchData.Rows)
                {
                    string a3spl_keyname = drPostHead["a3spl_keyname"].ToString();
                    string a3spl_value = drPostHead["a3spl_value"].ToString();

                    if (argument.Length > 0) { argument += "&"; }
                    argument = argument + a3spl_keyname + "=" + a3spl_value;
                }

                // A new instance is created because getContentForRequestWithPostData is an
                // instance method and this method is static.
                string returnRequestValue = new ThirdPartyAPISync().getContentForRequestWithPostData(apiId, a3sph_id, removeSpecialChrectorInGeneraterData);

                // The content type is compared case-insensitively after trimming, so " JSON "
                // matches.
                if (a3sph_content_type.ToLower().Trim().Equals("json"))
                {
                    returnContentForRequest = WebRequestProcess.RequestGet(WebRequestProcess.contentType.Json, a3sph_url, argument, returnRequestValue, null);
                }
                else if (a3sph_content_type.ToLower().Trim().Equals("xml"))
                {
                    returnContentForRequest = WebRequestProcess.RequestGet(WebRequestProcess.contentType.XML, a3sph_url, argument, returnRequestValue, null);
                }
                if (returnContentForRequest.Length > 0)
                {
                    DataTable dt = Convertion.jsonToDataTable(returnContentForRequest);
                    return dt;
                }
                return null;
            }
            catch (Exception texp)
            {
                log.Write3rdPartyAPISyncLog(apiName, "Reregister Process(reRegister)", texp, "URL :: " + a3sph_url + Environment.NewLine + "Argument :: " + argument + Environment.NewLine + "Return Data :: " + returnContentForRequest);
                throw texp;
            }
        }


        /// <summary>
        /// Runs one inbound request and returns the response text or a message. The data comes from
        /// sampleData when isSampleData is set, otherwise from an inbound file when isFileSave is
        /// set, otherwise from a GET built from header, path-segment and argument settings. After
        /// optional data-contract unwrapping, it goes to ThirdPartyAPIResponceDataSave when
        /// saveProcess is set. drSE, when given, is marked true on entry and false at each exit,
        /// each time with a changesin marker and a log block. Errors are logged and reach the
        /// caller only when manulProcess is set.
        /// </summary>
        public string GetMethodSync(string contentType, ref DataRow drSE, int apiId, int apiPropertiesHeadId, string apiName, string removeSpecialLettersCollections, string requestName, bool isFileSave, string inboundPath, string url, bool executeRegisterProcess, bool saveProcess, string SaveResponceDataUniqueKeyName, string getDataAfterTagName, string SaveProcessName, bool isdatacontract, bool manulProcess, bool isSampleData, string sampleData)
        {
            string returnRequestValue = "";
            string argument = "";

            if (drSE != null)
            {
                drSE["Status"] = true;
                drSE["truedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                drSE["changesin"] = "After [public string GetMethodSync(]";
                drSE.AcceptChanges();
                ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
            }


            try
            {
                // An empty save process name stops the run before any query or request, returning
                // a message instead of throwing.
                if (SaveProcessName.Trim().Equals(""))
                {
                    if (drSE != null)
                    {
                        drSE["Status"] = false;
                        drSE["falsedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                        drSE["changesin"] = "After [if (SaveProcessName.Trim().Equals(''))]";
                        drSE.AcceptChanges();
                        ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
                    }
                    returnRequestValue = "Empty name for \"save process name\" unable to continue. Please update save process name in api_3Party_setting_properties_head.";
                    return returnRequestValue;
                }

                // Headers are read in a3urhs_order. A non-empty join value is put before the value
                // with one space, so join "Bearer" and value "abc" give "Bearer abc"; otherwise
                // the value is used alone. The list is passed to the request this method makes.
                List<Tuple<string, string>> headerCollections = new List<Tuple<string, string>>();
                string requestHeaderSQLCmd = getSelectQuery_url_request_header_setting() + " where a3urhs_a3s_id=" + apiId + " and a3urhs_a3sph_id=" + apiPropertiesHeadId + " order by a3urhs_order";
                DataTable requestHeaderDT = SQLDT.dataTable(requestHeaderSQLCmd, SQLConnection.getServerConnection(500), 500);
                foreach (DataRow dr in requestHeaderDT.Rows)
                {
                    string a3urhs_key = dr["a3urhs_key"].ToString();
                    string a3urhs_join_value = dr["a3urhs_join_value"].ToString();
                    string a3urhs_value = dr["a3urhs_value"].ToString();
                    a3urhs_value = (a3urhs_join_value.Trim().Length > 0) ? (a3urhs_join_value + " " + a3urhs_value) : a3urhs_value;
                    headerCollections.Add(new Tuple<string, string>(a3urhs_key, a3urhs_value));
                }

                string returnArgument = "";
                // Sample mode skips both the file and the network. Blank or whitespace-only sample
                // text ends the run with a message.
                if (isSampleData)
                {
                    returnRequestValue = sampleData;
                    if (returnRequestValue.Trim().Equals(""))
                    {
                        if (drSE != null)
                        {
                            drSE["Status"] = false;
                            drSE["falsedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                            drSE["changesin"] = "After [if (returnRequestValue.Trim().Equals(''))]";
                            drSE.AcceptChanges();
                            ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
                        }
                        returnRequestValue = requestName + " Empty data. Unable to continue.";
                        return returnRequestValue;
                    }
                }
                else if (isFileSave)
                {
                    // The inbound file is matched by name containment, so any file whose name
                    // contains "<url>.json" counts. For url orders, "1_0_orders.json" matches.
                    string fileName = url + ".json";
                    string filePath = inboundPath + "\\" + fileName;
                    string FileDumpPath = inboundPath + "\\inbounddump";
                    // The dump folder is created first, so the copy below never meets a missing
                    // folder.
                    if (!Directory.Exists(FileDumpPath))
                    {
                        Directory.CreateDirectory(FileDumpPath);
                    }

                    DirectoryInfo inboundDir = new DirectoryInfo(inboundPath);
                    // Files are taken oldest first by creation time, and the loop stops at the
                    // first match, so each run consumes at most one file.
                    var inboundDirFiles = inboundDir.GetFiles().OrderBy(p => p.CreationTime).ToArray();
                    foreach (FileInfo fileNames in inboundDirFiles)
                    {
                        if (fileNames.Name.Contains(fileName))
                        {
                            returnRequestValue = File.ReadAllText(fileNames.FullName);
                            // The archive copy's prefix is day, month, year, hour, minute, second
                            // and millisecond joined without separators or padding, then an
                            // underscore and the original name. The copy overwrites an existing
                            // target, and the original is then deleted so it is not read again.
                            var dateName = DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString() + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + DateTime.Now.Millisecond.ToString() + "_" + fileNames.Name;
                            File.Copy(fileNames.FullName, FileDumpPath + "\\" + dateName, true);
                            fileNames.Delete();
                            break;
                        }
                    }

                    // No matching file leaves the value empty, which is reported as a message
                    // rather than an error.
                    if (returnRequestValue.Equals(""))
                    {
                        if (drSE != null)
                        {
                            drSE["Status"] = false;
                            drSE["falsedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                            drSE["changesin"] = "After [if (returnRequestValue.Equals(''))]";
                            drSE.AcceptChanges();
                            ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
                        }
                        returnRequestValue = requestName + " inbound data file not found. Unable to continue.";
                        return returnRequestValue;
                    }
                }
                else
                {
                    // Active path segments are read in a3uwvs_order. Each is a literal or, when
                    // a3uwvs_value_is_query is true, the scalar result of running it as a query.
                    // They are joined with "/" and appended, so url orders with segments v1 and a
                    // query returning 42 becomes orders/v1/42. Convert.ToBoolean on the text needs
                    // it to read True or False.
                    string url_with_valueSt = "select a3uwvs_value, a3uwvs_value_is_query from api_3Party_url_with_value_setting where a3uwvs_active=1 and a3uwvs_a3s_id=" + apiId + " and a3uwvs_a3sph_id=" + apiPropertiesHeadId + " order by a3uwvs_order";
                    DataTable url_with_valueDT = SQLDT.dataTable(url_with_valueSt, SQLConnection.getServerConnection(500), 500);
                    foreach (DataRow drUWV in url_with_valueDT.Rows)
                    {
                        bool a3uwvs_value_is_query = Convert.ToBoolean(drUWV["a3uwvs_value_is_query"].ToString());
                        object a3uwvs_value = drUWV["a3uwvs_value"].ToString().Trim();
                        if (a3uwvs_value_is_query)
                        {
                            a3uwvs_value = SQLCMD.executeScalar(a3uwvs_value.ToString(), SQLConnection.getServerConnection(500), 500);
                        }

                        if (returnArgument.Length > 0) { returnArgument += "/"; }
                        returnArgument += a3uwvs_value;
                    }

                    if (returnArgument.Length > 0) { url += "/" + returnArgument; }

                    DataTable dtRegister = new DataTable();
                    if (executeRegisterProcess)
                    {
                        // Register runs only when requested. A null result becomes an empty table,
                        // so the argument loop below falls back to the configured values.
                        dtRegister = reRegister(apiId, apiName, removeSpecialLettersCollections) ?? new DataTable();
                    }

                    //argument
                    DataTable dtpropertyList = SQLDT.dataTable("select a3uas_argument_name, a3uas_argument_value, a3uas_reregister_keyname from api_3Party_url_argument_setting where a3uas_active=1 and a3uas_a3s_id=" + apiId + " and a3uas_a3sph_id=" + apiPropertiesHeadId, SQLConnection.getServerConnection(500), 500);
                    // Each active argument becomes name=value, joined by &. When the row names a
                    // register key and the register table has rows, the value is that column of
                    // the first register row; otherwise the configured value is used. For example,
                    // token with key access_token and page=1 give token=<register value>&page=1.
                    // The register table must contain the named column.
                    foreach (DataRow dr in dtpropertyList.Rows)
                    {
                        string a3uas_reregister_keyname = dr["a3uas_reregister_keyname"].ToString().Trim();

                        if (argument.Length > 0) { argument += "&"; }

                        if ((a3uas_reregister_keyname.Length > 0) && (dtRegister.Rows.Count > 0))
                        { argument = argument + dr["a3uas_argument_name"].ToString().Trim() + "=" + dtRegister.Rows[0][a3uas_reregister_keyname].ToString(); }
                        else
                        { argument = argument + dr["a3uas_argument_name"].ToString().Trim() + "=" + dr["a3uas_argument_value"].ToString().Trim(); }
                    }


                    //Request Content
                    string returnContentForRequest = getContentForRequestWithPostData(apiId, apiPropertiesHeadId, removeSpecialLettersCollections);
                    //GET Request
                    if (contentType.ToLower().Trim().Equals("json"))
                    {
                        // The body comes from the request-with-post-data settings and is empty
                        // unless that head is flagged for it with a json content type. A request
                        // is made only for json or xml, compared case-insensitively after
                        // trimming. Any other value leaves the response empty, and the run
                        // continues with it.
                        returnRequestValue = WebRequestProcess.RequestGet(WebRequestProcess.contentType.Json, url, argument, returnContentForRequest, headerCollections);
                    }
                    else if (contentType.ToLower().Trim().Equals("xml"))
                    {
                        returnRequestValue = WebRequestProcess.RequestGet(WebRequestProcess.contentType.XML, url, argument, returnContentForRequest, headerCollections);
                    }
                }

                // With a data contract, the payload is a string inside a wrapper. The response is
                // parsed to a table and the first row's getDataAfterTagName column replaces it, so
                // the response must parse to at least one row that holds that column.
                if (isdatacontract)
                {
                    DataTable dtTempTable = Convertion.jsonToDataTable(returnRequestValue);
                    returnRequestValue = dtTempTable.Rows[0][getDataAfterTagName].ToString();
                }


                //Save Attachment Process
                //**************************************
                if (saveProcess)
                {
                    // The save object does its work in its constructor, so it is created and
                    // discarded. It receives the final response text.
                    new ThirdPartyAPIResponceDataSave(apiId, apiName, apiPropertiesHeadId, requestName, returnRequestValue, saveProcess, SaveResponceDataUniqueKeyName,
                        getDataAfterTagName, SaveProcessName);
                }
                //**************************************
                if (drSE != null)
                {
                    // The end-of-run checkpoint is written only after a successful save or after
                    // the save step is skipped.
                    drSE["Status"] = false;
                    drSE["falsedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                    drSE["changesin"] = "After [new ThirdPartyAPIResponceDataSave(]";
                    drSE.AcceptChanges();
                    ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
                }
            }
            catch (Exception texp)
            {
                // Status logging is wrapped so that a failure there cannot hide the original
                // exception.
                try
                {
                    if (drSE != null)
                    {
                        drSE["Status"] = false;
                        drSE["falsedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                        drSE["changesin"] = "After [Exception texp = exp;]";
                        drSE.AcceptChanges();
                        ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
                    }
                }
                catch { }
                // An empty JSON array is reworded before logging so the log explains it.
                if (returnRequestValue.Equals("[]")) { returnRequestValue = "[] means no records."; }
                // The log text joins the URL, the manulProcess flag written directly before the
                // argument string, and the response collected so far. For example, arguments
                // page=1 in a manual run appear as "Truepage=1".
                string realTimeErrorMsg = "URL :: " + url + Environment.NewLine + "Argument :: " + manulProcess.ToString() + argument + "Responce Value ::" + Environment.NewLine + returnRequestValue;
                log.Write3rdPartyAPISyncLog(apiName, requestName, ExceptionTrace.Trace(texp), realTimeErrorMsg);
                // Only manual runs rethrow, with the message and the log text combined. Other runs
                // swallow the error and return the value collected so far, which may be a raw
                // response or still empty.
                if (manulProcess)
                {
                    throw new Exception(texp.Message.ToString() + Environment.NewLine + realTimeErrorMsg);
                }
            }
            return returnRequestValue;
        }

        /// <summary>
        /// Builds a request body from post-data rows, but only for heads flagged
        /// a3sph_request_with_post_data=1, which the join enforces. Each row becomes 'value' as
        /// key, with quotes doubled. The combined select runs on the server and gives one row. For
        /// a json head, that row is converted and every '[' and ']' removed, so [{"user":"a"}]
        /// becomes {"user":"a"}. A zero or negative id, no rows, or a non-json type gives an empty
        /// string.
        /// </summary>
        public string getContentForRequestWithPostData(int apiId, int apiPropertiesHeadId, string removeSpecialChrectorInGeneraterData)
        {
            string strColumnSelect = "";
            string returnRequestValue = "";
            string a3sph_content_type = "";
            //Fetch PostValue
            if ((apiId > 0) && (apiPropertiesHeadId > 0))
            {
                DataTable dtpropertyList = SQLDT.dataTable("select a3rwpd_id, a3rwpd_a3s_id, a3rwpd_a3sph_id, a3rwpd_caption, a3rwpd_keyname, a3rwpd_keyvalue, a3sph_content_type from api_3Party_request_with_post_data as a3prwpd inner join api_3Party_setting_properties_head as a3psph on a3psph.a3sph_request_with_post_data=1 and a3psph.a3sph_a3s_id=a3prwpd.a3rwpd_a3s_id and a3psph.a3sph_id=a3prwpd.a3rwpd_a3sph_id  where a3rwpd_a3s_id=" + apiId + " and a3rwpd_a3sph_id=" + apiPropertiesHeadId, SQLConnection.getServerConnection(500), 500);

                foreach (DataRow dr in dtpropertyList.Rows)
                {
                    // The content type comes from the joined head row and is the same on every
                    // row, so the last value read is used.
                    a3sph_content_type = dr["a3sph_content_type"].ToString();
                    string a3spl_keyname = dr["a3rwpd_keyname"].ToString();
                    string a3spl_value = dr["a3rwpd_keyvalue"].ToString();
                    if (strColumnSelect.Length > 0) { strColumnSelect += ", "; }
                    strColumnSelect += "'" + a3spl_value.Replace("'", "''") + "' as " + a3spl_keyname;
                }

                if (strColumnSelect.Length > 0)
                {
                    // Running the constants as a select lets the server produce a one-row table
                    // for the JSON converter.
                    DataTable returnRequestDT = SQLDT.dataTable("select " + strColumnSelect, SQLConnection.getServerConnection(500), 500);

                    if (a3sph_content_type.ToLower().Equals("json"))
                    {
                        returnRequestValue = Convertion.DataTableToJsonWithJsonNet(returnRequestDT, removeSpecialChrectorInGeneraterData);
                        returnRequestValue = returnRequestValue.Replace("[", "");
                        returnRequestValue = returnRequestValue.Replace("]", "");
                    }
                }
            }
            return returnRequestValue;
        }

        /// <summary>
        /// Runs one outbound request. It selects rows, splits them into pages of
        /// maximum_RecordCount, and shapes each page into one or more JSON entries. Each entry is
        /// then returned as sample text, written to an outbound file, or posted and checked for the
        /// success values. After each non-sample page, the head's a3sph_last_timestamp_value is set
        /// to the page's highest timestampvalue, and periodic runs also record the process date.
        /// drSE, the progress bar and the response box may each be null.
        /// </summary>
        public string PostMethodSync(ref DataRow drSE, int apiId, int apiPropertiesHeadId, string apiName, string requestName, bool isFileSave, string outboundPath, string url, string selectCommand, string RequestDataWithCustomValue,
            bool isdatacontract, string removeSpecialLettersCollections, int maximum_RecordCount, bool isPeriodicallyProcess, bool executeRegisterProcess, string successValue, char successvalueseparator,
            bool RequestRowbyRow, string wholeDdataTagName, ProgressBar progressBar, RichTextBox responceTextBox, bool isSampleData, string selectCommandExecuteType, string SQLStoredProcedureExecuteScript)
        {
            string returnRequestValue = "";
            string jsonData = "";
            string fullUrl = "";
            string returnArgument = "";

            if (drSE != null)
            {
                drSE["Status"] = true;
                drSE["truedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                drSE["changesin"] = "After [public string PostMethodSync(]";
                drSE.AcceptChanges();
                ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
            }


            try
            {
                // Headers are built the same way as in GetMethodSync and are sent with every post.
                List<Tuple<string, string>> headerCollections = new List<Tuple<string, string>>();
                string requestHeaderSQLCmd = getSelectQuery_url_request_header_setting() + " where a3urhs_a3s_id=" + apiId + " and a3urhs_a3sph_id=" + apiPropertiesHeadId + " order by a3urhs_order";
                DataTable requestHeaderDT = SQLDT.dataTable(requestHeaderSQLCmd, SQLConnection.getServerConnection(500), 500);
                foreach (DataRow dr in requestHeaderDT.Rows)
                {
                    string a3urhs_key = dr["a3urhs_key"].ToString();
                    string a3urhs_join_value = dr["a3urhs_join_value"].ToString();
                    string a3urhs_value = dr["a3urhs_value"].ToString();
                    a3urhs_value = (a3urhs_join_value.Trim().Length > 0) ? (a3urhs_join_value + " " + a3urhs_value) : a3urhs_value;
                    headerCollections.Add(new Tuple<string, string>(a3urhs_key, a3urhs_value));
                }



                if (isFileSave)
                {
                    // In file mode, an existing <url>.json in the outbound folder stops the run,
                    // so output not yet taken away is never overwritten. The status row is marked
                    // before the throw, and the catch below marks it again.
                    if (File.Exists(outboundPath + "\\" + url + ".json"))
                    {
                        if (drSE != null)
                        {
                            drSE["Status"] = false;
                            drSE["falsedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                            drSE["changesin"] = "After [if (isFileSave)]";
                            drSE.AcceptChanges();
                            ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
                        }
                        returnRequestValue = "File found " + outboundPath + "\\" + url + ".json unable to continue.";
                        throw new Exception(returnRequestValue);
                    }
                }
                else
                {
                    // Outside file mode, the URL gets the same slash-joined path segments as in
                    // GetMethodSync. In file mode, url stays a bare name and becomes part of the
                    // file names.
                    string url_with_valueSt = "select a3uwvs_value, a3uwvs_value_is_query from api_3Party_url_with_value_setting where a3uwvs_active=1 and a3uwvs_a3s_id=" + apiId + " and a3uwvs_a3sph_id=" + apiPropertiesHeadId + " order by a3uwvs_order";
                    DataTable url_with_valueDT = SQLDT.dataTable(url_with_valueSt, SQLConnection.getServerConnection(500), 500);
                    foreach (DataRow drUWV in url_with_valueDT.Rows)
                    {
                        bool a3uwvs_value_is_query = Convert.ToBoolean(drUWV["a3uwvs_value_is_query"].ToString());
                        object a3uwvs_value = drUWV["a3uwvs_value"].ToString().Trim();
                        if (a3uwvs_value_is_query)
                        {
                            a3uwvs_value = SQLCMD.executeScalar(a3uwvs_value.ToString(), SQLConnection.getServerConnection(500), 500);
                        }

                        if (returnArgument.Length > 0) { returnArgument += "/"; }
                        returnArgument += a3uwvs_value;
                    }

                    if (returnArgument.Length > 0) { url += "/" + returnArgument; }
                }

                DataTable dtPost = null;
                // Type P runs a stored-procedure script and then reshapes its result using
                // selectCommand. Any other type runs selectCommand as the column list of a plain
                // select.
                if (selectCommandExecuteType.ToUpper().Equals("P"))
                {
                    //Store Procedure Return Table Structure
                    dtPost = SQLDT.dataTable(SQLStoredProcedureExecuteScript, SQLConnection.getServerConnection(0), 0);
                    // Columns are made writable and nullable so that the renaming, merging and
                    // copying below are not blocked by constraints from the procedure's schema.
                    foreach (DataColumn dc in dtPost.Columns)
                    {
                        dc.ReadOnly = false;
                        dc.AllowDBNull = true;
                    }

                    //SP Return Table Own Structure
                    string[] columnCount = selectCommand.Split(',');
                    // selectCommand is read as comma-separated items of the form "expr as name",
                    // for example "CustNo as cust, 'A' as kind". An item whose expr is a returned
                    // column renames that column, unless the new name already exists. Any other
                    // item is run alone as a one-row select, and its value is added as a new
                    // column. Each item must contain " as " with its spaces.
                    foreach (string columns in columnCount)
                    {
                        string[] splitChar = columns.Replace(" as ", "~").Split('~');
                        string col0 = splitChar[0].Trim();
                        string col1 = splitChar[1].Trim();

                        if (dtPost.Columns.Contains(col0))
                        {
                            if (!dtPost.Columns.Contains(col1))
                            {
                                dtPost.Columns[col0].ColumnName = col1;
                            }
                        }
                        else
                        {
                            DataTable dts = SQLDT.dataTable("select " + columns, SQLConnection.getServerConnection(0), 0);
                            dts.Columns[0].AllowDBNull = true;
                            dts.Columns[0].ReadOnly = false;
                            // The single value is set as the new column's default before the
                            // merge.
                            dts.Columns[0].DefaultValue = dts.Rows[0][0].ToString();
                            dtPost.Merge(dts);
                            dtPost.Rows[dtPost.Rows.Count - 1].Delete();//This table return normal result have one row with null.
                            dtPost.AcceptChanges();//This table return normal result have one row with null.
                        }
                    }
                }
                else
                {
                    string strMaximumRecordCount = "";
                    if (isFileSave == true)
                    {
                        // A TOP limit is added only in file mode. Posting fetches all rows and
                        // relies on paging instead.
                        strMaximumRecordCount = (maximum_RecordCount > 0) ? " top " + maximum_RecordCount : "";
                    }
                    dtPost = SQLDT.dataTable("select " + strMaximumRecordCount + selectCommand, SQLConnection.getServerConnection(0), 0);
                }
                // Fetched once before paging. An empty result means flat JSON; otherwise its first
                // row is the heading group.
                DataTable distinctGroupTabDTbackup = getFieldCollectionWithGroupTag(apiId, apiPropertiesHeadId);
                if (dtPost.Rows.Count > 0)
                {
                    // A page size of zero means one page that holds every row.
                    if (maximum_RecordCount.Equals(0))
                    {
                        maximum_RecordCount = dtPost.Rows.Count;
                    }

                    int remainder;
                    // The page count is the row count divided by the page size, rounded up. For
                    // example, 25 rows at 10 per page give quotient 2 and remainder 5, so 3 pages.
                    int QuotientCount = Math.DivRem(dtPost.Rows.Count, maximum_RecordCount, out remainder);
                    if (remainder > 0)
                    {
                        QuotientCount += 1;
                    }

                    // The total page count is logged first, and the progress bar is sized to it.
                    log.Write3rdPartyAPISyncInformationLog(apiName, requestName, "Started " + requestName + " Total Page " + QuotientCount, false, false);
                    if (progressBar != null)
                    {
                        progressBar.Maximum = QuotientCount;
                        progressBar.Value = 0;
                    }
                    for (int i = 0; i < QuotientCount; i++)
                    {
                        if (i.Equals(QuotientCount))
                        {
                            maximum_RecordCount = remainder;
                        }

                        // Each page skips i*size rows and takes up to size. With 25 rows and size
                        // 10, the pages hold rows 1–10, 11–20 and 21–25, because Take returns
                        // fewer rows on the last page.
                        DataTable dtPostPage = dtPost.Rows.OfType<DataRow>().Skip(i * maximum_RecordCount).Take(maximum_RecordCount).CopyToDataTable();
                        // The select must produce a non-null numeric timestampvalue column. Its
                        // page maximum is kept for the update after the page, and the column is
                        // then dropped so it is not sent.
                        Int64 MaxTimeStampValue = Convert.ToInt64(dtPostPage.Compute("max(timestampvalue)", string.Empty));
                        dtPostPage.Columns.Remove("timestampvalue");

                        //Start For
                        List<string> JSONdataCollection = new List<string>();

                        //For Group Tag
                        bool getRequestWithCustomValueCommaDispStatus = false;
                        // Grouped layout: one JSON object per heading row of the page, with each
                        // tagged group's matching rows nested as arrays.
                        if (distinctGroupTabDTbackup.Rows.Count > 0)
                        {
                            DataRow HeadingRow = distinctGroupTabDTbackup.Rows[0];
                            string hRTag = HeadingRow["a3spl_group_tag"].ToString();
                            // headRowTable holds only the heading group's columns from the page,
                            // with no filter. restFulldtbackup keeps only groups with a non-empty
                            // tag, so an untagged heading is not nested into itself.
                            DataTable headRowTable = Convertion.getSelectedColumnFromDataTable(dtPostPage, HeadingRow["columns"].ToString(), "");
                            DataTable restFulldtbackup = distinctGroupTabDTbackup.Select("a3spl_group_tag<>''").CopyToDataTable();
                            string headJSONData = "";
                            //For Each Heading Row
                            foreach (DataRow dr in headRowTable.Rows)
                            {
                                // The filter matches page rows whose heading columns equal this
                                // heading row, for example BSPID='7' and BSPName='O''Neil', with
                                // quotes doubled. Each group array therefore holds only that
                                // heading's detail rows.
                                string headCaptionWhereCondition = "";
                                foreach (DataColumn dc in headRowTable.Columns)
                                {
                                    if (headCaptionWhereCondition.Length > 0) { headCaptionWhereCondition += " and "; }
                                    headCaptionWhereCondition += dc.ColumnName + "='" + dr[dc.ColumnName].ToString().Replace("'", "''") + "'";
                                }

                                //Create Heading JSON
                                headJSONData = Convertion.DataRowToJsonWithJsonNet(dr, removeSpecialLettersCollections);
                                //Generate Content For Group Order Tag
                                string generateAllGroupRowvalue = "";
                                //Group Order Tag
                                foreach (DataRow drGroupTag in restFulldtbackup.Rows)
                                {
                                    string GroupTag = drGroupTag["a3spl_group_tag"].ToString();
                                    DataTable temCom = Convertion.getSelectedColumnFromDataTable(dtPostPage, drGroupTag["columns"].ToString(), headCaptionWhereCondition);
                                    if (generateAllGroupRowvalue.Length > 0) { generateAllGroupRowvalue += ","; }
                                    // Each tagged group becomes "tag":<array of its columns for
                                    // the matching rows>, and the groups are joined by commas.
                                    generateAllGroupRowvalue += "\"" + GroupTag + "\":" + Convertion.DataTableToJsonWithJsonNet(temCom, removeSpecialLettersCollections);
                                }
                                //Concat Heading Row JSON and Group Order Row JSON
                                string finalJSONStringTemp = "";
                                // The heading JSON's "}]" is replaced by a comma and the group
                                // members, and "}]" is added back, which puts the groups inside
                                // the heading object. For example, [{"BSPID":"7"}] with items
                                // gives [{"BSPID":"7","items":[...]}]. This needs the heading JSON
                                // to contain "}]".
                                finalJSONStringTemp = headJSONData.Replace("}]", "," + generateAllGroupRowvalue) + "}]";

                                //Concat Group Tag JSON and Normal JSON
                                if (!hRTag.Trim().Equals(""))
                                {
                                    // A tagged heading becomes the member "tag":[...], with the
                                    // custom values placed in front of it. The flag then stops the
                                    // wrapping code below from adding them a second time.
                                    finalJSONStringTemp = "\"" + hRTag + "\":" + finalJSONStringTemp;
                                    if (!RequestDataWithCustomValue.Trim().Equals(""))
                                    {
                                        getRequestWithCustomValueCommaDispStatus = true;
                                        finalJSONStringTemp = RequestDataWithCustomValue + "," + finalJSONStringTemp;
                                    }
                                }
                                //Concat Data Contract
                                finalJSONStringTemp = "{" + finalJSONStringTemp + "}";

                                //Add Json With Group Order Tag
                                JSONdataCollection.Add(finalJSONStringTemp);
                            }
                        }
                        else
                        {
                            // Flat layout: one JSON entry per row when RequestRowbyRow is set,
                            // otherwise one array for the whole page.
                            if (RequestRowbyRow)
                            {
                                foreach (DataRow dr in dtPostPage.Rows)
                                {
                                    jsonData = Convertion.DataRowToJsonWithJsonNet(dr, removeSpecialLettersCollections);
                                    JSONdataCollection.Add(jsonData);
                                }
                            }
                            else
                            {
                                jsonData = Convertion.DataTableToJsonWithJsonNet(dtPostPage, removeSpecialLettersCollections);
                                JSONdataCollection.Add(jsonData);
                            }
                        }

                        // Each JSON entry of the page is handled by one of three modes, checked in
                        // order: sample, file, then post.
                        for (int jc = 0; jc < JSONdataCollection.Count; jc++)
                        {
                            if (isSampleData)
                            {
                                // Sample mode wraps the first entry under wholeDdataTagName when
                                // one is given and then leaves the loop, so only one entry is
                                // returned.
                                returnRequestValue = JSONdataCollection[jc].ToString();
                                if (!wholeDdataTagName.Trim().Equals(""))
                                {
                                    // Inside this branch the flag is false, so the ternary always
                                    // adds the custom values. For example, custom "cur":"USD", tag
                                    // data and entry [..] give {"cur":"USD","data":[..]}.
                                    if ((!getRequestWithCustomValueCommaDispStatus) && (!RequestDataWithCustomValue.Trim().Equals("")))
                                    {
                                        returnRequestValue = "{" + (getRequestWithCustomValueCommaDispStatus ? "" : (RequestDataWithCustomValue + ",")) + "\"" + wholeDdataTagName + "\":" + returnRequestValue + "}";
                                    }
                                    else
                                    {
                                        returnRequestValue = "{\"" + wholeDdataTagName + "\":" + returnRequestValue + "}";
                                    }
                                }
                                break;
                            }
                            else if (isFileSave)
                            {
                                // Spaces are removed before the length check, so an entry made
                                // only of spaces counts as empty and stops the run.
                                string FileDataCheck = JSONdataCollection[jc].ToString().Trim().Replace(" ", "");
                                if (FileDataCheck.Trim().Length.Equals(0))
                                {
                                    throw new Exception("Empty JSON String");
                                }
                                // The entry is logged once as built here and again after wrapping.
                                log.Write3rdPartyPostData(apiName, requestName, JSONdataCollection[jc].ToString());
                                string jsonStrTemp = JSONdataCollection[jc].ToString();
                                if (!wholeDdataTagName.Trim().Equals(""))
                                {
                                    if ((!getRequestWithCustomValueCommaDispStatus) && (!RequestDataWithCustomValue.Trim().Equals("")))
                                    {
                                        jsonStrTemp = "{" + (getRequestWithCustomValueCommaDispStatus ? "" : (RequestDataWithCustomValue + ",")) + "\"" + wholeDdataTagName + "\":" + jsonStrTemp + "}";
                                    }
                                    else
                                    {
                                        jsonStrTemp = "{\"" + wholeDdataTagName + "\":" + jsonStrTemp + "}";
                                    }
                                }
                                log.Write3rdPartyPostData(apiName, requestName, jsonStrTemp);
                                // The first entry is saved as <url>.json, each later page or entry
                                // (row by row, grouped) as <page>_<entry>_<url>.json, so none
                                // overwrites another.
                                string saveFile = outboundPath + "\\" + ((i + jc) > 0 ? i + "_" + jc + "_" : "") + url + ".json";
                                // File.WriteAllText replaces any file with the same name. The page
                                // and entry prefix keeps the names distinct within a run.
                                File.WriteAllText(saveFile, jsonStrTemp);
                                returnRequestValue = "Data saved in " + saveFile;
                            }
                            else
                            {
                                //Re register
                                DataTable dtRegister = new DataTable();
                                // The register and argument queries run again for every entry, so
                                // each post uses the register values current at that moment.
                                if (executeRegisterProcess)
                                {
                                    dtRegister = reRegister(apiId, apiName, removeSpecialLettersCollections) ?? new DataTable();
                                }
                                string returnUrlArgument = "";
                                //Argument Check
                                string argumentSt = "select a3uas_argument_name, a3uas_argument_value, a3uas_reregister_keyname from api_3Party_url_argument_setting where a3uas_active=1 and a3uas_a3s_id=" + apiId + " and a3uas_a3sph_id=" + apiPropertiesHeadId;
                                DataTable argumentDT = SQLDT.dataTable(argumentSt, SQLConnection.getServerConnection(500), 500);
                                foreach (DataRow dr in argumentDT.Rows)
                                {
                                    string a3uas_reregister_keyname = dr["a3uas_reregister_keyname"].ToString().Trim();

                                    if (returnUrlArgument.Length > 0) { returnUrlArgument += "&"; }
                                    if ((a3uas_reregister_keyname.Length > 0) && (dtRegister.Rows.Count > 0))
                                    { returnUrlArgument = returnUrlArgument + dr["a3uas_argument_name"].ToString().Trim() + "=" + dtRegister.Rows[0][a3uas_reregister_keyname].ToString(); }
                                    else
                                    { returnUrlArgument = returnUrlArgument + dr["a3uas_argument_name"].ToString().Trim() + "=" + dr["a3uas_argument_value"].ToString().Trim(); }

                                }
                                // Arguments are joined onto the URL after "?" here, whereas
                                // GetMethodSync passes them to RequestGet separately.
                                fullUrl = url;
                                if (returnUrlArgument.Length > 0) { fullUrl = fullUrl + "?" + returnUrlArgument; }

                                jsonData = JSONdataCollection[jc].ToString();
                                if (!wholeDdataTagName.Trim().Equals(""))
                                {
                                    if (isdatacontract)
                                    {
                                        // Data-contract mode sends the JSON as a string value.
                                        // Backslashes, quotes and slashes are escaped in this
                                        // order, each step acting on the previous result. For
                                        // example, {"a":"b/c"} becomes {\"a\":\"b\/c\"} and then
                                        // sits in quotes after the tag.
                                        jsonData = jsonData.Replace("\\\\", "\\/");
                                        jsonData = jsonData.Replace("\\\"", "\\\\\"");
                                        jsonData = jsonData.Replace(@"/", @"\/");
                                        jsonData = jsonData.Replace("\"", "\\\"");

                                        if ((!getRequestWithCustomValueCommaDispStatus) && (!RequestDataWithCustomValue.Trim().Equals("")))
                                        {
                                            jsonData = "{" + (getRequestWithCustomValueCommaDispStatus ? "" : (RequestDataWithCustomValue + ",")) + "\"" + wholeDdataTagName + "\":\"" + jsonData + "\"}";
                                        }
                                        else
                                        {
                                            jsonData = "{\"" + wholeDdataTagName + "\":\"" + jsonData + "\"}";
                                        }
                                    }
                                    else
                                    {
                                        if ((!getRequestWithCustomValueCommaDispStatus) && (!RequestDataWithCustomValue.Trim().Equals("")))
                                        {
                                            jsonData = "{" + (getRequestWithCustomValueCommaDispStatus ? "" : (RequestDataWithCustomValue + ",")) + "\"" + wholeDdataTagName + "\":" + jsonData + "}";
                                        }
                                        else
                                        {
                                            jsonData = "{\"" + wholeDdataTagName + "\":" + jsonData + "}";
                                        }
                                    }
                                }

                                //Log jsonData
                                log.Write3rdPartyPostData(apiName, requestName, jsonData);
                                //POST method
                                returnRequestValue = WebRequestProcess.RequestPost(WebRequestProcess.contentType.Json, fullUrl, jsonData, headerCollections);

                                int valueExits = 0;
                                // Success means every piece of successValue, split on
                                // successvalueseparator, appears in the trimmed response;
                                // "ok|true" with '|' needs both. An empty successValue gives one
                                // empty piece, which every response contains. A failure throws
                                // with the response, which ends the run before later pages and
                                // their timestamp updates.
                                string[] eachValue = successValue.Split(successvalueseparator);
                                foreach (string eV in eachValue)
                                {
                                    if (returnRequestValue.Trim().Contains(eV))
                                    {
                                        valueExits++;
                                    }
                                }
                                if (!valueExits.Equals(eachValue.Length))
                                {
                                    throw new Exception(" Responce Data : " + returnRequestValue);
                                }
                                else
                                {
                                    returnRequestValue = " Responce Data : " + returnRequestValue;
                                }
                            }

                            //Log process Completed Status
                            log.Write3rdPartyAPISyncInformationLog(apiName, requestName, " Page No " + (i + 1) + ", Record Count " + dtPostPage.Rows.Count.ToString() + " Responce Data : " + returnRequestValue, true, false);
                            if (responceTextBox != null)
                            {
                                // The text box is overwritten rather than appended, so it shows
                                // only the latest entry. Errors while refreshing it are ignored.
                                responceTextBox.Text = "Page No " + (i + 1) + "/" + QuotientCount + returnRequestValue + Environment.NewLine;

                                try
                                {
                                    responceTextBox.Refresh();
                                    responceTextBox.SelectionStart = responceTextBox.Text.Length;
                                    responceTextBox.ScrollToCaret();
                                }
                                catch { }
                            }

                            if (progressBar != null)
                            {
                                // The bar's maximum is the page count, but the bar advances once
                                // per entry. This check stops it at the maximum when a page yields
                                // several entries.
                                if ((progressBar.Value + 1) > progressBar.Maximum) { }
                                else { progressBar.Value += 1; }
                            }
                        }//End For

                        // In sample mode, the first page with a non-empty result ends paging; an
                        // empty result lets the next page try.
                        if ((isSampleData) && (returnRequestValue.Trim().Length > 0))
                        {
                            break;
                        }

                        // The timestamp is saved after every completed page rather than at the
                        // end, so a failure on a later page keeps the progress up to the last page
                        // sent. Sample runs save nothing.
                        if (!isSampleData)
                        {
                            //Time Stamp Update
                            SQLCMD.executeNonQuery("update api_3Party_setting_properties_head set a3sph_last_timestamp_value=" + MaxTimeStampValue + " where a3sph_a3s_id=" + apiId + " and a3sph_id=" + apiPropertiesHeadId, SQLConnection.getServerConnection(500), 50);

                            //Periodically last process datetime update
                            if (isPeriodicallyProcess)
                            {
                                // The last-process row is updated if it exists and inserted
                                // otherwise, in both cases with the server's getdate().
                                DataTable dtPPD = SQLDT.dataTable(getSelectQuery_Periodically_process_datetime() + " where a3ppd_a3s_id=" + apiId + " and a3ppd_a3sph_id=" + apiPropertiesHeadId, SQLConnection.getServerConnection(500), 500);
                                if (dtPPD.Rows.Count > 0)
                                {
                                    SQLCMD.executeNonQuery("update api_3Party_periodically_process_datetime set a3ppd_last_process_date=getdate() where a3ppd_a3s_id=" + apiId + " and a3ppd_a3sph_id=" + apiPropertiesHeadId, SQLConnection.getServerConnection(500), 50);
                                }
                                else
                                {
                                    SQLCMD.executeNonQuery("insert into api_3Party_periodically_process_datetime (a3ppd_a3s_id, a3ppd_a3sph_id, a3ppd_last_process_date) values(" + apiId + "," + apiPropertiesHeadId + ", getdate())", SQLConnection.getServerConnection(500), 50);
                                }
                            }
                        }
                    }
                    //End For
                    log.Write3rdPartyAPISyncInformationLog(apiName, requestName, "Completed " + requestName + " Total Page " + QuotientCount, false, true);
                }




                // Also reached when the select returns no rows. In that case nothing is sent and
                // the return value stays empty.
                if (drSE != null)
                {
                    drSE["Status"] = false;
                    drSE["falsedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                    drSE["changesin"] = "After [if (dtPost.Rows.Count > 0)]";
                    drSE.AcceptChanges();
                    ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
                }
            }
            catch (Exception texp)
            {
                try
                {
                    if (drSE != null)
                    {
                        drSE["Status"] = false;
                        drSE["falsedatetime"] = DateTime.Now.ToString(@"dd-MM-yyyy HH:mm:ss.fff");
                        drSE["changesin"] = "After [Exception texp = exp;]";
                        drSE.AcceptChanges();
                        ThirdPartyAPISync.Log_3rdPartyStatusEntry(ref drSE);
                    }
                }
                catch { }
                // The log includes the last JSON built, if any, to show what was being sent when
                // the error occurred.
                if (jsonData.Equals(""))
                {
                    log.Write3rdPartyAPISyncLog(apiName, requestName, texp, "URL :: " + fullUrl);
                }
                else { log.Write3rdPartyAPISyncLog(apiName, requestName, texp, "URL :: " + fullUrl + Environment.NewLine + "Json Data :: " + jsonData); }

                // Only calls that pass a response box see the exception. Other calls return the
                // last value set, which may be empty.
                if (responceTextBox != null) { throw texp; }
            }
            return returnRequestValue;
        }
    }
}
