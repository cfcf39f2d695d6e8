/*
 * Serves an item-picking tablet client as a script-callable web service. Most methods take one
 * JSON string, strip its square brackets, read named fields, run SQL built through SqlString
 * (quoted text) or SqlNumber (parsed numbers), and map each result row onto a transfer object.
 * Several screens get their SQL from the menu: GetProcedureName resolves a screen id to stored
 * procedure text, which GetBillDetails and GetTrayDetails fill placeholders in and
 * GetReportRackList and GetDeviceDetails run as-is. Most methods log failures and return an empty
 * list or string. Prescription images live in per-bill folders under path, named by the third
 * φ-separated part of GetPrescriptionBillList values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script;
using System.Web.Script.Serialization;
using System.Web.Hosting;
using Calleria.Tools.Common;
namespace ObsaRen.ItemPicking
{
    /// <summary>
    /// Itempicking API
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class Itempicking : System.Web.Services.WebService
    {
        /// <summary>
        /// Used by TrayAssign, SavePickerItems, SaveTempRackIDS and SavePrinterSettings, which hand
        /// it the bracket-stripped JSON and relay whatever it returns.
        /// </summary>
        private ASPCommon cls = new ASPCommon();
        /// <summary>
        /// Root for prescription image folders. CreateFolder, SavePrescriptionImage and LoadImage
        /// append a backslash and a bill folder name to it. DeleteExistingImage has its own
        /// parameter named path, which is a different value.
        /// </summary>
        string path = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "\\Prescription";
        /// <summary>
        /// Prepares text for a single-quoted SQL literal by doubling each apostrophe, so O'Neil
        /// becomes O''Neil. Callers add the surrounding quotes themselves. Null becomes the empty
        /// string, which gives '' in the query.
        /// </summary>
        private static string SqlString(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        /// <summary>
        /// Re-renders a number in invariant form, so only digits, a sign and a decimal point reach
        /// the SQL text. NumberStyles.Number accepts surrounding blanks, a sign and thousands
        /// separators, so " 1,250.50 " becomes 1250.50. Decimal keeps its scale, so 12.50 stays
        /// 12.50. Null, empty or non-numeric input throws FormatException before the statement
        /// containing it is sent, and the calling web method catches and logs it.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (value == null || !decimal.TryParse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("Invalid numeric value.");
            }
            return number.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Accepts a bill folder name only when it is non-empty, is not . or .., and contains
        /// neither a character from Path.GetInvalidFileNameChars nor a backslash. The name
        /// therefore stays one segment directly under path. A null name throws at the Length check.
        /// </summary>
        private static bool IsSafeFolderName(string name)
        {
            return name.Length > 0 && name != "." && name != ".." && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.IndexOf('\\') < 0;
        }
        /// <summary>
        /// Returns the menu entries that usp_sales_item_picking_menu yields for the device id, one
        /// item per row. Each row's web URL gets the request's userid and deviceid put in place of
        /// its placeholders.
        /// </summary>
        [WebMethod]
        public List<ItemPickingMenu> GetItemPickingMenu(string headerdata)
        {
            List<ItemPickingMenu> list = new List<ItemPickingMenu>();
            try
            {
                // Removes every [ and ] anywhere in the text, not only the outer pair, so
                // [{"deviceid":"T1"}] parses as a single object; a bracket inside a value is
                // dropped too. Each field below re-parses the same string. A missing key gives
                // null, and the ToString call then throws into the catch.
                string data = headerdata.Replace("[", "").Replace("]", "");
                string screenid = JObject.Parse(data)["screenid"].ToString();
                string deviceid = JObject.Parse(data)["deviceid"].ToString();
                string userid = JObject.Parse(data)["userid"].ToString();
                string query = "exec usp_sales_item_picking_menu '" + SqlString(deviceid) + "'";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    ItemPickingMenu objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new ItemPickingMenu();
                        // int.Parse throws on a blank or non-integer value. The catch then returns
                        // the rows already added, so the menu can come back cut short rather than
                        // empty.
                        objlist.bdm_id = int.Parse(dr["bdm_id"].ToString());
                        objlist.bdm_processorder = int.Parse(dr["bdm_processorder"].ToString());
                        objlist.bdm_execute_usp_name = dr["bdm_execute_usp_name"].ToString();
                        objlist.bdm_desc = dr["bdm_desc"].ToString();
                        objlist.bdm_allow_edit = dr["bdm_allow_edit"].ToString();
                        objlist.bdm_active = int.Parse(dr["bdm_active"].ToString());
                        objlist.bdm_web_icon_script = dr["bdm_web_icon_script"].ToString();
                        // Plain text substitution with the values as received: a stored URL ending
                        // in ?u=@userid&d=@mtr_id becomes ?u=7&d=T1 for userid 7 and deviceid T1.
                        objlist.bdm_web_url = dr["bdm_web_url"].ToString().Replace("@userid", userid).Replace("@mtr_id", deviceid);
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Resolves one screen's procedure text. It reruns the menu procedure for the device and
        /// takes bdm_execute_usp_name from the first row whose bdm_id equals screenid; screenid 11
        /// gives the filter bdm_id=11. It returns an empty string when nothing matches or on any
        /// error. Callers pass their whole headerdata, so screenid and deviceid are parsed again
        /// here.
        /// </summary>
        [WebMethod]
        public string GetProcedureName(string headerdata)
        {
            string procedurename = string.Empty;
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string screenid = JObject.Parse(data)["screenid"].ToString();
                string deviceid = JObject.Parse(data)["deviceid"].ToString();
                string query = "exec usp_sales_item_picking_menu '" + SqlString(deviceid) + "'";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    DataRow[] list = dt.Select("bdm_id=" + screenid + "");
                    if (list.Length > 0)
                    {
                        procedurename = list[0]["bdm_execute_usp_name"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return procedurename;
        }
        /// <summary>
        /// Lists bills for a screen whose procedure text comes from the menu. An optional in-memory
        /// filter narrows the rows before they are mapped to BillDetails.
        /// </summary>
        [WebMethod]
        public List<BillDetails> GetBillDetails(string headerdata)
        {
            List<BillDetails> list = new List<BillDetails>();
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string screenid = JObject.Parse(data)["screenid"].ToString();
                string deviceid = JObject.Parse(data)["deviceid"].ToString();
                string userid = JObject.Parse(data)["userid"].ToString();
                string filterid = JObject.Parse(data)["filterid"].ToString();
                string filtervalues = JObject.Parse(data)["filtervalues"].ToString();
                string isascending = JObject.Parse(data)["isascending"].ToString();
                string spname = GetProcedureName(headerdata);
                // The stored text carries #QS_deviceid and #QS_isascending, each replaced by a
                // quoted, escaped value. usp_bills #QS_deviceid,#QS_isascending with T1 and 1
                // becomes usp_bills 'T1','1', and the next line prefixes exec.
                string query = spname.Replace("#QS_deviceid", "'" + SqlString(deviceid) + "'").Replace("#QS_isascending", "'" + SqlString(isascending) + "'").ToString();

                string cmd = "exec " + query;
                DataTable dt = SQLDT.dataTable(cmd, SQLConnection.getServerConnection(500, ""), 500);
                // The filter applies only when both fields differ from "0". filtervalues names the
                // column and filterid holds its comma list, so cus_id and 4,9 give the expression
                // cus_id in(4,9).
                if (filtervalues != "0" && filterid != "0")
                {
                    string query1 = filtervalues + " in(" + filterid + ")";
                    // CopyToDataTable throws InvalidOperationException when no row matches. That
                    // lands in the catch, so an empty filter result reaches the client as an empty
                    // list rather than an error.
                    DataTable dtresult = dt.Select(query1).CopyToDataTable();
                    dt = new DataTable();
                    dt = dtresult;
                }
                if (dt.Rows.Count > 0)
                {
                    BillDetails objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new BillDetails();
                        objlist.sh_billno = dr["sh_billno"].ToString();
                        // Convert.ToDateTime cannot convert a DBNull date. A null bill date
                        // therefore ends the loop in the catch, and only the bills mapped so far
                        // are returned.
                        objlist.sh_billdate = Convert.ToDateTime(dr["sh_billdate"]).ToString("dd-MM-yyyy");
                        objlist.itemcount = dr["itemcount"].ToString();
                        objlist.cus_name = dr["cus_name"].ToString();
                        // An empty address shows as -. An address over 35 characters shows its
                        // first 35 followed by ..., so a 40-character address yields 38
                        // characters. Any other address is kept whole.
                        objlist.cus_address = dr["cus_address"].ToString() == "" ? "-" : dr["cus_address"].ToString().Length > 35 ? dr["cus_address"].ToString().Substring(0, 35) + "..." : dr["cus_address"].ToString();
                        objlist.sh_companyid = dr["sh_companyid"].ToString();
                        objlist.sh_seqno = dr["sh_seqno"].ToString();
                        objlist.sh_tranyear = dr["sh_tranyear"].ToString();
                        objlist.sh_deliverymode = dr["sh_deliverymode"].ToString();
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Passes the stripped JSON to cls.SaveTrayAssign and wraps the returned object in a
        /// one-item list; the blank messages set first are replaced by that object. There is no
        /// try/catch here, so an exception from the JSON handling or from SaveTrayAssign reaches
        /// the client as a service fault instead of an errormessage.
        /// </summary>
        [WebMethod]
        public List<ErrorMessage> TrayAssign(string headerdata)
        {
            ErrorMessage objmsg = new ErrorMessage();
            List<ErrorMessage> objjmsglist = new List<ErrorMessage>();
            objmsg.errormessage = "";
            objmsg.successmessage = "";
            string scrid = string.Empty;
            string data = headerdata.Replace("[", "").Replace("]", "");
            objmsg = cls.SaveTrayAssign(data);
            objjmsglist.Add(objmsg);
            return objjmsglist;
        }
        /// <summary>
        /// Returns every active row of the discrepancy status table, copying the psids_ columns as
        /// text into the sids_ properties of DiscrepancyStatus. It takes no input and runs a fixed
        /// query.
        /// </summary>
        [WebMethod]
        public List<DiscrepancyStatus> GetDiscrepancyStatus()
        {
            List<DiscrepancyStatus> list = new List<DiscrepancyStatus>();
            try
            {
                string query = "select * from picking_sales_item_discrepancy_status where psids_active=1";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    DiscrepancyStatus objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new DiscrepancyStatus();
                        objlist.sids_active = dr["psids_active"].ToString();
                        objlist.sids_allow_batch_qty = dr["psids_allow_batch_qty"].ToString();
                        objlist.sids_allow_batch_selection = dr["psids_allow_batch_selection"].ToString();
                        objlist.sids_id = dr["psids_id"].ToString();
                        objlist.sids_name = dr["psids_name"].ToString();
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Lists trays using the menu procedure text, filling only #QS_deviceid; any other
        /// placeholder stays in the text. The siph_ tray columns are mapped onto the shared
        /// BillDetails shape, reusing its sh_ properties for the bill keys.
        /// </summary>
        [WebMethod]
        public List<BillDetails> GetTrayDetails(string headerdata)
        {
            List<BillDetails> list = new List<BillDetails>();
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string screenid = JObject.Parse(data)["screenid"].ToString();
                string deviceid = JObject.Parse(data)["deviceid"].ToString();
                string spname = GetProcedureName(headerdata);
                string query = spname.Replace("#QS_deviceid", "'" + SqlString(deviceid) + "'");
                string cmd = "exec " + query;
                DataTable dt = SQLDT.dataTable(cmd, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    BillDetails objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new BillDetails();
                        objlist.sh_companyid = dr["siph_sh_companyid"].ToString();
                        objlist.sh_tranyear = dr["siph_sh_tranyear"].ToString();
                        // A barcode longer than 22 characters is cut to its first 20, while
                        // lengths of 21 or 22 pass unchanged. A 25-character barcode shows 20
                        // characters, and a 22-character one shows all 22.
                        objlist.siph_barcode = dr["siph_barcode"].ToString().Length > 22 ? dr["siph_barcode"].ToString().Substring(0, 20) : dr["siph_barcode"].ToString();
                        objlist.sh_seqno = dr["siph_sh_seqno"].ToString();
                        objlist.sh_billno = dr["siph_sh_billserial_billno"].ToString();
                        objlist.itemcount = dr["siph_itemcount"].ToString();
                        objlist.sh_deliverymode = dr["siph_sh_deliverymode"].ToString();
                        objlist.siph_discrepancy_count = dr["siph_discrepancy_count"].ToString();
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Lists the line items of one bill. The arguments to usp_picking_sales_item_list are, in
        /// order, device, seqno, company, tranyear and screen. seqno and companyid must be numeric
        /// or SqlNumber throws before the query is sent, while the other three go in as quoted
        /// text.
        /// </summary>
        [WebMethod]
        public List<BillDetails> GetProductDetails(string headerdata)
        {
            List<BillDetails> list = new List<BillDetails>();
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string screenid = JObject.Parse(data)["screenid"].ToString();
                string deviceid = JObject.Parse(data)["deviceid"].ToString();
                string seqno = JObject.Parse(data)["seqno"].ToString();
                string companyid = JObject.Parse(data)["companyid"].ToString();
                string tranyear = JObject.Parse(data)["tranyear"].ToString();
                string query = "exec usp_picking_sales_item_list  '" + SqlString(deviceid) + "'," + SqlNumber(seqno) + "," + SqlNumber(companyid) + ",'" + SqlString(tranyear) + "','" + SqlString(screenid) + "'";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    BillDetails objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new BillDetails();
                        objlist.sh_companyid = dr["sd_companyid"].ToString();
                        objlist.sh_tranyear = dr["sd_tranyear"].ToString();
                        objlist.sh_seqno = dr["sd_seqno"].ToString();
                        objlist.sd_bat_batchno = dr["sd_bat_batchno"].ToString();
                        // Expiry prints as MM/yy. Money and quantities use "#.00", which drops a
                        // zero integer part, so 0.5 shows .50 and 0 shows .00.
                        objlist.sd_bat_expiry = Convert.ToDateTime(dr["sd_bat_expiry"]).ToString("MM/yy");
                        objlist.sd_bat_mrp = Convert.ToDecimal(dr["sd_bat_mrp"]).ToString("#.00");
                        objlist.sd_batchid = dr["sd_batchid"].ToString();
                        objlist.sd_product_code = dr["sd_product_code"].ToString();
                        objlist.sd_totalqty = Convert.ToDecimal(dr["sd_totalqty"].ToString()).ToString("#.00");
                        objlist.sd_batchid = dr["sd_batchid"].ToString();
                        objlist.sd_product_name = dr["sd_product_name"].ToString();
                        objlist.sd_rack_name = dr["sd_rack_name"].ToString();
                        objlist.sd_rack_id = dr["sd_rack_id"].ToString();
                        objlist.sd_sno = dr["sd_sno"].ToString();
                        // A missing status is reported as 0, because DBNull prints as an empty
                        // string.
                        objlist.psids_id = dr["psids_id"].ToString() == "" ? "0" : dr["psids_id"].ToString();
                        objlist.psids_name = dr["psids_name"].ToString();
                        objlist.sd_modified_qty = Convert.ToDecimal(dr["sipd_modified_qty"]).ToString("#.00");
                        // "#" rounds to a whole number and prints nothing for zero, so 37.6 gives
                        // STK : 38 and 0 gives STK : with no digits.
                        objlist.sd_bat_totalstock = "STK : " + Convert.ToDecimal(dr["sd_bat_totalstock"]).ToString("#");
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Hands the stripped JSON to cls.SavePickerItems and returns its result text as
        /// successmessage. Any exception, including a null result failing at ToString, is logged.
        /// Its message becomes errormessage, and successmessage stays empty.
        /// </summary>
        [WebMethod]
        public List<ErrorMessage> SavePickerItems(string headerdata)
        {
            List<ErrorMessage> objjmsglist = new List<ErrorMessage>();
            string scrid = string.Empty;
            ErrorMessage objmsg = new ErrorMessage();
            objmsg.errormessage = "";
            objmsg.successmessage = "";
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                object output = cls.SavePickerItems(data);
                objmsg.successmessage = output.ToString();
            }
            catch (Exception ex)
            {
                objmsg.errormessage = ex.Message;
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            objjmsglist.Add(objmsg);
            return objjmsglist;
        }
        /// <summary>
        /// Runs usp_refresh_sales_item_picking_detail for the bill identified by seqno, companyid
        /// and tranyear. The returned table is discarded, and errors are only logged, so the client
        /// receives no result either way.
        /// </summary>
        [WebMethod]
        public void RefreshCheckerItems(string headerdata)
        {
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string seqno = JObject.Parse(data)["seqno"].ToString();
                string companyid = JObject.Parse(data)["companyid"].ToString();
                string tranyear = JObject.Parse(data)["tranyear"].ToString();
                string query = "usp_refresh_sales_item_picking_detail " + SqlNumber(seqno) + "," + SqlNumber(companyid) + ",'" + SqlString(tranyear) + "'";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
        }
        /// <summary>
        /// Reads the device id from the mtr_id key, not deviceid as most methods here do. It
        /// returns the racks from ServerIIS.RackListWithDeviceMappedStatus, called with "0" and
        /// that id. On any error it returns an empty list.
        /// </summary>
        [WebMethod]
        public List<objRackList> GetRackList(string headerdata)
        {
            List<objRackList> bind = new List<objRackList>();
            try
            {
                ServerIIS serv = new ServerIIS();
                string data = headerdata.Replace("[", "").Replace("]", "");
                string deviceid = JObject.Parse(data)["mtr_id"].ToString();
                bind = serv.RackListWithDeviceMappedStatus("0", deviceid);
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return bind;
        }
        /// <summary>
        /// Returns active filter settings, each linking a filter procedure in pdsfs_usp_name to a
        /// menu screen through pdsfs_bdm_id. The pdsfs_usp_name values listed here are the only
        /// procedures GetFilterValue will run.
        /// </summary>
        [WebMethod]
        public List<Pickingscreenfiltersetting> GetScreenFilterSettings()
        {
            List<Pickingscreenfiltersetting> list = new List<Pickingscreenfiltersetting>();
            try
            {
                string query = "select * from picking_device_screen_filter_setting where pdsfs_active=1";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    Pickingscreenfiltersetting objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new Pickingscreenfiltersetting();
                        // bool.Parse accepts only True or False text, in any case, which is how a
                        // bool read from a bit column prints. A value such as 1 throws and ends
                        // the list at this row.
                        objlist.pdsfs_active = bool.Parse(dr["pdsfs_active"].ToString());
                        objlist.pdsfs_usp_name = dr["pdsfs_usp_name"].ToString();
                        objlist.pdsfs_name = dr["pdsfs_name"].ToString();
                        objlist.pdsfs_id = dr["pdsfs_id"].ToString();
                        objlist.pdsfs_bdm_id = dr["pdsfs_bdm_id"].ToString();
                        objlist.pdsfs_dest_search_field_name = dr["pdsfs_dest_search_field_name"].ToString();
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Runs the filter procedure named by the client, but only when that name exactly matches
        /// an active pdsfs_usp_name; the stored text is what runs. Rows map to id and idvalue. An
        /// empty result yields one item with message NO RECORD FOUND and unset ids, whereas an
        /// unknown name or any error yields an empty list.
        /// </summary>
        [WebMethod]
        public List<PickingFilterValue> GetFilterValue(string headerdata)
        {
            List<PickingFilterValue> list = new List<PickingFilterValue>();
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string deviceid = JObject.Parse(data)["mtr_id"].ToString();
                string scriptname = JObject.Parse(data)["procedurename"].ToString();
                string settingquery = "select pdsfs_usp_name from picking_device_screen_filter_setting where pdsfs_active=1";
                DataTable dtsetting = SQLDT.dataTable(settingquery, SQLConnection.getServerConnection(500, ""), 500);
                string configuredscript = null;
                // The comparison is ordinal and case-sensitive, so usp_A and usp_a count as
                // different names; the first match ends the scan.
                foreach (DataRow drsetting in dtsetting.Rows)
                {
                    if (string.Equals(drsetting["pdsfs_usp_name"].ToString(), scriptname, StringComparison.Ordinal))
                    {
                        configuredscript = drsetting["pdsfs_usp_name"].ToString();
                        break;
                    }
                }
                if (configuredscript == null)
                {
                    throw new ArgumentException("Unknown filter procedure.");
                }
                // usp_filter @mtr_id with device T1 becomes usp_filter 'T1'. A stored text without
                // @mtr_id runs unchanged.
                string query1 = configuredscript.Replace("@mtr_id", ("'" + SqlString(deviceid) + "'"));
                DataTable dt = SQLDT.dataTable(query1, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    PickingFilterValue objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new PickingFilterValue();
                        objlist.id = dr["id"].ToString();
                        objlist.idvalue = dr["idvalue"].ToString();
                        objlist.message = "";
                        list.Add(objlist);
                    }
                }
                else
                {
                    PickingFilterValue objlist = new PickingFilterValue();
                    objlist.message = "NO RECORD FOUND";
                    list.Add(objlist);
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Same wrapper as SavePickerItems, but delegates to cls.SaveTempRackIDs. Its result text
        /// becomes successmessage, and any exception becomes errormessage.
        /// </summary>
        [WebMethod]
        public List<ErrorMessage> SaveTempRackIDS(string headerdata)
        {
            List<ErrorMessage> objjmsglist = new List<ErrorMessage>();
            string scrid = string.Empty;
            ErrorMessage objmsg = new ErrorMessage();
            objmsg.errormessage = "";
            objmsg.successmessage = "";
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                object output = cls.SaveTempRackIDs(data);
                objmsg.successmessage = output.ToString();
            }
            catch (Exception ex)
            {
                objmsg.errormessage = ex.Message;
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            objjmsglist.Add(objmsg);
            return objjmsglist;
        }
        /// <summary>
        /// Lists stock for the device from usp_picking_stock_list. Its formats differ from
        /// GetProductDetails: quantity uses "#0" (0 prints 0, 4.6 prints 5), MRP uses "#0.00" (0.5
        /// prints 0.50), and expiry is MM-yy with a dash.
        /// </summary>
        [WebMethod]
        public List<BillDetails> GetStockList(string headerdata)
        {
            List<BillDetails> list = new List<BillDetails>();
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string deviceid = JObject.Parse(data)["deviceid"].ToString();
                string screenid = JObject.Parse(data)["screenid"].ToString();
                string query = "exec usp_picking_stock_list '" + SqlString(deviceid) + "'";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    BillDetails objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new BillDetails();
                        objlist.sd_product_name = dr["prod_name"].ToString();
                        objlist.sd_totalqty = Convert.ToDecimal(dr["bat_qty"]).ToString("#0");
                        objlist.sd_bat_expiry = Convert.ToDateTime(dr["bat_expiry"]).ToString("MM-yy");
                        objlist.sd_bat_mrp = Convert.ToDecimal(dr["bat_mrp"]).ToString("#0.00");
                        objlist.sd_bat_batchno = dr["bat_batchno"].ToString();
                        objlist.sd_rack_name = dr["rack_name"].ToString();
                        objlist.godown_name = dr["godown_name"].ToString();
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Returns only the rows for the two configuration names in the fixed query, limited to
        /// company 0 and role 1, with one item per matching row.
        /// </summary>
        [WebMethod]
        public List<ConfigurationList> GetConfiguartionList()
        {
            List<ConfigurationList> list = new List<ConfigurationList>();
            try
            {
                string query = "select * from configuration where conf_name in('TrayAssInputNumOnly','BillDistributionStartFrm') and conf_company_id=0 and conf_role_id=1;";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    ConfigurationList objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new ConfigurationList();
                        objlist.conf_company_id = dr["conf_company_id"].ToString();
                        objlist.conf_name = dr["conf_name"].ToString();
                        objlist.conf_role_id = dr["conf_role_id"].ToString();
                        objlist.conf_value = dr["conf_value"].ToString();
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Runs the menu procedure text exactly as stored, with no placeholder replacement, and
        /// maps the rack rows. device_name is filled from mtr_id only when screenid is 90003. For
        /// every other screen it is empty, and mtr_id is never read.
        /// </summary>
        [WebMethod]
        public List<ReportRackList> GetReportRackList(string headerdata)
        {
            List<ReportRackList> list = new List<ReportRackList>();
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string screenid = JObject.Parse(data)["screenid"].ToString();
                string spname = GetProcedureName(headerdata);
                DataTable dt = SQLDT.dataTable(spname, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    ReportRackList objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new ReportRackList();
                        objlist.device_mapped = dr["device_mapped"].ToString();
                        objlist.prod_mapped = dr["prod_mapped"].ToString();
                        objlist.rack_id = dr["rack_id"].ToString();
                        objlist.rack_name = dr["rack_name"].ToString();
                        objlist.rack_order = dr["rack_order"].ToString();
                        objlist.rack_parentrackid = dr["rack_parentrackid"].ToString();
                        objlist.device_name = (screenid == "90003" ? dr["mtr_id"].ToString() : "");
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Chooses the page a device opens after login. It needs a register row matching both
        /// mtr_id and company; with none, it returns an empty string and changes nothing. With a
        /// match, it records the login user and picks the page from mtr_rackids.
        /// </summary>
        [WebMethod]
        public string GetLoginURL(string headerdata)
        {
            string url = string.Empty;
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string deviceid = JObject.Parse(data)["deviceid"].ToString();
                string cmpid = JObject.Parse(data)["cmpid"].ToString();
                string userid = JObject.Parse(data)["userid"].ToString();
                string query = "select mtr_rackids from mobile_tablet_register where mtr_id='" + SqlString(deviceid) + "' and mtr_companyid=" + SqlNumber(cmpid);
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    // The update filters only on the device id, not on company. A non-numeric
                    // userid makes SqlNumber throw here, after the select but before the update,
                    // so the register stays unchanged and the URL stays empty.
                    string updatequery = "update mobile_tablet_register set mtr_login_user_id=" + SqlNumber(userid) + " where mtr_id='" + SqlString(deviceid) + "'";
                    DataTable dtupdate = SQLDT.dataTable(updatequery, SQLConnection.getServerConnection(500, ""), 500);

                    string racklist = dt.Rows[0]["mtr_rackids"].ToString();
                    if (racklist != "")
                    {
                        // Stored racks send the device straight to screen 11 without rack
                        // selection; no racks send it to home.aspx. The device id is appended as
                        // received, and userid is always 0 in either URL.
                        url = "ItemPicking/itempicking.aspx?userid=0&screenid=11&deviceid=" + deviceid + "&showrackselection=0";
                    }
                    else
                    {
                        url = "ItemPicking/home.aspx?userid=0&deviceid=" + deviceid + "";
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return url;
        }
        /// <summary>
        /// Updates a device's company and show-login flag. Both statements are built before
        /// anything runs, so a non-numeric cmpid throws in SqlNumber and neither is sent. showlogin
        /// is stored as quoted text, and GetSettings later reads it back with bool.Parse.
        /// </summary>
        [WebMethod]
        public List<ErrorMessage> Savesettings(string headerdata)
        {
            List<ErrorMessage> objjmsglist = new List<ErrorMessage>();
            ErrorMessage objmsg = new ErrorMessage();
            objmsg.errormessage = "";
            objmsg.successmessage = "";
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string deviceid = JObject.Parse(data)["deviceid"].ToString();
                string cmpid = JObject.Parse(data)["cmpid"].ToString();
                string showlogin = JObject.Parse(data)["showlogin"].ToString();
                string deviceidquery = "update mobile_tablet_register set mtr_companyid=" + SqlNumber(cmpid) + " where mtr_id='" + SqlString(deviceid) + "'";
                string showloginquery = "update mobile_tablet_register set mtr_show_login='" + SqlString(showlogin) + "' where mtr_id='" + SqlString(deviceid) + "'";
                // Both updates are passed in one call as a single list, with the company update
                // first.
                SQLCMD.executeQueryBeginCommit((new List<string> { deviceidquery, showloginquery }), SQLConnection.getServerConnection(500, ""), 500);
                objmsg.successmessage = "Record Updated SuccessFully,Please Reopen The App..!";
            }
            catch (Exception ex)
            {
                objmsg.errormessage = ex.Message;
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            objjmsglist.Add(objmsg);
            return objjmsglist;
        }
        /// <summary>
        /// Returns the stored settings for the device, one item per register row with that id.
        /// mtr_show_login must read as True or False and mtr_companyid as an integer. Otherwise the
        /// parse throws, and only the items mapped so far are returned.
        /// </summary>
        [WebMethod]
        public List<objRegisterDevice> GetSettings(string headerdata)
        {
            List<objRegisterDevice> list = new List<objRegisterDevice>();
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string deviceid = JObject.Parse(data)["deviceid"].ToString();
                string query = "select * from mobile_tablet_register where mtr_id='" + SqlString(deviceid) + "'";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    objRegisterDevice objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new objRegisterDevice();
                        objlist.ShowLogin = bool.Parse(dr["mtr_show_login"].ToString());
                        objlist.CompanyID = int.Parse(dr["mtr_companyid"].ToString());
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Runs the menu procedure text for the requested screen unchanged. Each row becomes a
        /// PrinterList holding the device's company, id, name, company name and printer system
        /// name.
        /// </summary>
        [WebMethod]
        public List<PrinterList> GetDeviceDetails(string headerdata)
        {
            List<PrinterList> list = new List<PrinterList>();
            try
            {
                string spname = GetProcedureName(headerdata);
                DataTable dt = SQLDT.dataTable(spname, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    PrinterList objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new PrinterList();
                        objlist.mtr_companyid = dr["mtr_companyid"].ToString();
                        objlist.mtr_id = dr["mtr_id"].ToString();
                        objlist.mtr_name = dr["mtr_name"].ToString();
                        objlist.cmp_name = dr["cmp_name"].ToString();
                        objlist.mtr_printer_system_name = dr["mtr_printer_system_name"].ToString();
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Lists the system names from usp_get_preprint_mapped_system_name. It reuses PrinterList
        /// with only mtr_name filled.
        /// </summary>
        [WebMethod]
        public List<PrinterList> GetPrinterName()
        {
            List<PrinterList> list = new List<PrinterList>();
            try
            {
                string query = "exec usp_get_preprint_mapped_system_name";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    PrinterList objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new PrinterList();
                        objlist.mtr_name = dr["systemname"].ToString();
                        list.Add(objlist);
                    }
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Delegates to cls.SavePrinterSettings. A fixed success text is set only when the
        /// lower-cased result equals the literal compared below. Any other result leaves both
        /// messages empty, and a null result throws at ToString and comes back as errormessage.
        /// </summary>
        [WebMethod]
        public List<ErrorMessage> SavePrinterSettings(string headerdata)
        {
            List<ErrorMessage> objjmsglist = new List<ErrorMessage>();
            ErrorMessage objmsg = new ErrorMessage();
            objmsg.errormessage = "";
            objmsg.successmessage = "";
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                object output = cls.SavePrinterSettings(data);
                if (output.ToString().ToLower() == "sucess")
                {
                    objmsg.successmessage = "PrinterSettings Configured SuccessFully..!";
                }
            }
            catch (Exception ex)
            {
                objmsg.errormessage = ex.Message;
                (new Log()).WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            objjmsglist.Add(objmsg);
            return objjmsglist;
        }
        /// <summary>
        /// Feeds a bill search. It runs usp_prescription_billno_list with the term and returns a
        /// JSON string of label/value pairs built with JavaScriptSerializer. It returns an empty
        /// string, not [], when nothing matches or on error, and errors go to the
        /// PrescriptionUpload log.
        /// </summary>
        [WebMethod]
        public string GetPrescriptionBillList(string searchterm)
        {
            string getList = string.Empty;
            List<Counteruserlist> list = new List<Counteruserlist>();
            try
            {
                // Single quotes are removed rather than doubled, so O'Neil searches as ONeil.
                string query = "usp_prescription_billno_list '" + searchterm.Trim().Replace("'", "").ToString() + "'";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    Counteruserlist objlist;
                    foreach (DataRow dr in dt.Rows)
                    {
                        objlist = new Counteruserlist();
                        // Packs six fields joined by φ: company name, transaction year, folder
                        // name, customer name, mobile and bill amount. The client sends this
                        // string back as Foldername, and SavePrescriptionImage and LoadImage use
                        // part 2, the folder name. An amount of 0 prints as .00.
                        objlist.value = dr["companyname"].ToString() + "φ" + dr["sh_Tranyear"].ToString() + "φ" + dr["foldername"].ToString() + "φ" + dr["cus_name"].ToString() + "φ" + dr["cus_mobile"].ToString() + "φ" + Convert.ToDecimal(dr["sh_billamount"]).ToString("#.00");
                        objlist.label = dr["billnumber"].ToString();
                        list.Add(objlist);
                    }
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    getList = js.Serialize(list);
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.PrescriptionUpload, ex.Message);
            }
            return getList;
        }
        /// <summary>
        /// Saves prescription images. Unlike the other methods, headerdata is parsed as a whole
        /// JSON array, and each item holds a data-URL Base64String and a φ-joined Foldername. The
        /// counter runs across the whole array, so folder B12 with two items gets B12_1.png and
        /// B12_2.png. The first failure stops the loop, files already written stay, and the
        /// exception text is returned.
        /// </summary>
        [WebMethod]
        public List<ErrorMessage> SavePrescriptionImage(string headerdata)
        {
            List<ErrorMessage> objjmsglist = new List<ErrorMessage>();
            ErrorMessage objmsg = new ErrorMessage();
            objmsg.errormessage = "";
            objmsg.successmessage = "";
            try
            {
                JArray array = JArray.Parse(headerdata);
                int counter = 1;
                foreach (JObject item in array)
                {
                    string Base64String = item["Base64String"].ToString();
                    string Foldername = item["Foldername"].ToString();
                    string[] op = Foldername.Split('φ');
                    // Fewer than three φ parts throws IndexOutOfRangeException, and a rejected
                    // name throws ArgumentException. Both become the errormessage.
                    if (!IsSafeFolderName(op[2].Trim()))
                    {
                        throw new ArgumentException("Invalid folder name.");
                    }
                    // CreateFolder logs and swallows its own errors. A folder that could not be
                    // made therefore only surfaces when the write below fails.
                    CreateFolder(op[2].Trim());
                    string location = path + "\\" + op[2].Trim() + "\\";
                    // Element 1 after splitting on commas is the payload that follows
                    // data:image/png;base64,. Text with no comma throws IndexOutOfRangeException.
                    string[] splitting = Base64String.Split(',');
                    // Removes any earlier image with the same number in this folder, so a
                    // re-upload replaces image N.
                    DeleteExistingImage(location + op[2].Trim() + "_" + counter + ".png");
                    BaseStringConvertToImage(splitting[1], op[2].Trim() + "_" + counter + ".png", location);
                    counter = counter + 1;
                }
                objmsg.successmessage = "Image Upload SuccessFully..!";
            }
            catch (Exception ex)
            {
                objmsg.errormessage = ex.Message.ToString();
                (new Log()).WriteErrorLog(Log.LogFileName.PrescriptionUpload, ex.Message);
            }
            objjmsglist.Add(objmsg);
            return objjmsglist;
        }
        /// <summary>
        /// Returns every file in the bill's folder as a PNG data URL, in the order
        /// Directory.GetFiles gives. A folder name that fails the check returns an empty list. A
        /// folder that does not exist makes GetFiles throw, which is logged and also gives an empty
        /// list.
        /// </summary>
        [WebMethod]
        public List<ImageClass> LoadImage(string headerdata)
        {
            List<ImageClass> list = new List<ImageClass>();
            try
            {
                string data = headerdata.Replace("[", "").Replace("]", "");
                string Foldername = JObject.Parse(data)["Foldername"].ToString();
                string[] op = Foldername.Split('φ');
                if (op[2].Trim().Length > 0 && IsSafeFolderName(op[2].Trim()))
                {
                    var path1 = path + "\\" + op[2].Trim();
                    string[] filePaths = System.IO.Directory.GetFiles(path1); ;
                    if (filePaths.Count() > 0)
                    {
                        /// Convert the file to base64 string;
                        foreach (var item in filePaths)
                        {
                            // FileInfo() function get the filepath;
                            FileInfo f = new FileInfo(item);
                            // Get the full name of the file;
                            var fullName = System.IO.Path.GetFileName(f.FullName);
                            ImageClass objlist = new ImageClass();
                            // Call the ImageToBaseString function
                            objlist.Base64String = ImageToBaseString(path1 + "\\" + fullName);
                            // Echoes the entire original request text, not only the folder name,
                            // on every item.
                            objlist.Foldername = headerdata;
                            list.Add(objlist);
                        }


                    }
                }

            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.PrescriptionUpload, ex.Message);
            }
            return list;
        }
        /// <summary>
        /// Makes sure path and path\foldername exist, creating each one that is absent. Errors are
        /// logged, not rethrown, so callers learn of a failure only when they later use the folder.
        /// </summary>
        public void CreateFolder(string foldername)
        {
            try
            {
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                if (!System.IO.Directory.Exists(path + "\\" + foldername))
                {
                    System.IO.Directory.CreateDirectory(path + "\\" + foldername);
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.PrescriptionUpload, ex.Message);
            }
        }
        /// <summary>
        /// Reads the whole file into memory and returns it as a data URL whose type is always
        /// image/png, whatever the file holds. On any error it logs and returns null, so a
        /// LoadImage item can carry a null Base64String.
        /// </summary>
        public static string ImageToBaseString(string imagePath)
        {
            try
            {
                ///Declare bytes to store the file;
                byte[] imageArray;
                FileStream objfilestream = new FileStream(imagePath, FileMode.Open, FileAccess.Read); //Read the file as a stream
                imageArray = new byte[objfilestream.Length];
                objfilestream.Read(imageArray, 0, Convert.ToInt32(objfilestream.Length));
                objfilestream.Close();
                string strbaseString = Convert.ToBase64String(imageArray, 0, imageArray.Length);
                return "data:image/png;base64," + strbaseString;
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.PrescriptionUpload, ex.Message);
            }
            return null;
        }
        /// <summary>
        /// Decodes the base64 text and writes the bytes to productimagepath + FileName. The
        /// directory argument must therefore end with a backslash, as SavePrescriptionImage's
        /// location does. FileMode.Create replaces an existing file. Unlike the other helpers, it
        /// rethrows after logging, so invalid base64 (FormatException) reaches
        /// SavePrescriptionImage's errormessage.
        /// </summary>
        public static void BaseStringConvertToImage(string imageData, string FileName, string productimagepath)
        {
            try
            {
                //Converting Base64String to Bytes  
                FileStream fs = new FileStream(productimagepath + FileName, System.IO.FileMode.Create);
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    byte[] data = Convert.FromBase64String(imageData.Trim());
                    bw.Write(data);
                    bw.Close();
                }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.PrescriptionUpload, ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Deletes the file if it exists. Errors are logged and ignored, so the caller goes on to
        /// write regardless.
        /// </summary>
        public static void DeleteExistingImage(string path)
        {
            try
            {
                if (System.IO.File.Exists(path)) { System.IO.File.Delete(path); }
            }
            catch (Exception ex)
            {
                (new Log()).WriteErrorLog(Log.LogFileName.PrescriptionUpload, ex.Message);
            }
        }
        /// <summary>
        /// Item shape returned by LoadImage: one data URL per file, plus the request text echoed in
        /// Foldername.
        /// </summary>
        public class ImageClass
        {
            public string Base64String { set; get; }
            public string Foldername { set; get; }
        }
    }
}
