/*
 * Serves bill-status dashboard data through ASMX web methods that client script can call. Each
 * method takes a JSON object as a string, reads its fields, and builds SQL text from them. For the
 * dashboard methods, that text comes from a template stored in DashBoard_Query. The rows that come
 * back are mapped into the nested result classes. GetBillStatus also loads column definitions from
 * DashBoard_column and passes them, with the data, to SetTable_TH and SetTable_TD to build an HTML
 * table string; for dashboard 1001 it then calls GetCustomerDetails for summary figures. Every
 * method catches its own exceptions, logs only the message, and returns whatever it had built so
 * far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Calleria.Tools.Common;
using System.Text;
using System.Text.RegularExpressions;
using Calleria.Tools;
using System.Web.Script.Serialization;
using System.Security.Cryptography;


namespace ObsaRen.BillStatus
{
    /// <summary>
    /// ScriptService lets client script call the web methods and receive their return values
    /// serialized as JSON.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class BillStatusService : System.Web.Services.WebService
    {
        /// <summary>
        /// Accepts only strings made of digits, commas and whitespace, such as "1001" or "12, 13".
        /// Null fails the null check, and the empty string fails because the pattern needs at least
        /// one character. Callers apply it to values they concatenate unquoted into IN (...)
        /// clauses.
        /// </summary>
        private static bool IsIdList(string ids)
        {
            return ids != null && Regex.IsMatch(ids, @"^[0-9,\s]+$");
        }

        /// <summary>
        /// Returns at most one BillStatusType, holding an HTML table of the dashboard query's rows.
        /// On any failure, or when the ids fail IsIdList or a lookup finds no rows, the list comes
        /// back empty.
        /// </summary>
        [WebMethod]
        public List<BillStatusType> GetBillStatus(string headerdata)
        {
            StringBuilder appendString = new StringBuilder();
            List<BillStatusType> listob = new List<BillStatusType>();
            try
            { 
                BillStatusType SetBillstatus = new BillStatusType();
                // Removing every '[' and ']' lets the caller wrap the object in a one-element JSON
                // array. It also removes brackets inside string values and flattens any nested
                // array before parsing.
                string getheaderdata = headerdata.Replace("[", "").Replace("]", "");
                // The whole string is parsed again for each field. A missing key makes the indexer
                // return null, so ToString throws; the catch below turns that into an empty
                // result.
                string dashboardid = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["dashboardid"].ToString();
                string tranyear = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["tranyear"].ToString();
                string cmpid = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["cmpid"].ToString();
                string fromdate = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["fromdate"].ToString();
                string todate = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["todate"].ToString();
                string tablename = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["tablename"].ToString();
                string defaultcondition = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["defaultcondition"].ToString();                     
                // Both ids must pass IsIdList before they are placed into SQL text, so the
                // empty-length check only duplicates what IsIdList already rejects.
                if (dashboardid.Length > 0 && IsIdList(dashboardid) && IsIdList(cmpid))
                {
                    // Only rows with dbc_show=1 are used, sorted by DBC_Order. The same rows drive
                    // both the header and every data row, so this order fixes the column order of
                    // the table.
                    string getheadercondition = "select * from DashBoard_column where dbc_dtlid in(" + dashboardid + ") and dbc_show=1 order by DBC_Order";
                    DataTable dtheadercondition = SQLDT.dataTable(getheadercondition, SQLConnection.getServerConnection(500, ""), 500);
                    if (dtheadercondition.Rows.Count > 0)
                    {
                        
                        // When dashboardid lists several ids, only the first row returned is used
                        // as the template (Rows[0][0]), and this select gives no ordering.
                        string getrowquery = "select dbq_query from DashBoard_Query  where dbq_id in(" + dashboardid + ")";
                        DataTable dtrowquery = SQLDT.dataTable(getrowquery, SQLConnection.getServerConnection(500, ""), 500);
                        if (dtrowquery.Rows.Count > 0)
                        {
                            // Placeholders in the stored template are replaced with request
                            // values. Dates are reparsed with the current culture and rewritten as
                            // four-digit year/month/day with slashes. Single quotes in tranyear
                            // are doubled, so a' becomes a''. Backticks in defaultcondition become
                            // single quotes, so a condition sent as and x=`A` reaches the query as
                            // and x='A'. An unparsable date throws here and ends the call with an
                            // empty list.
                            Dictionary<string, string> dic1 = new Dictionary<string, string>();
                            dic1.Add("<<COMPANYCODE>>", cmpid);
                            dic1.Add("<<TRANYEAR>>", tranyear.Replace("'", "''"));
                            dic1.Add("<<FromDate>>", Convert.ToDateTime(fromdate).ToString("yyyy/MM/dd"));
                            dic1.Add("<<ToDate>>", Convert.ToDateTime(todate).ToString("yyyy/MM/dd"));
                            dic1.Add("<<DefaultCondition>>", defaultcondition.Replace("`", "'"));
                            string getqury = dtrowquery.Rows[0][0].ToString();
                            // Every occurrence of each key is replaced with ordinal,
                            // case-sensitive matching, so <<fromdate>> written in lower case would
                            // stay in the query untouched.
                            foreach (KeyValuePair<string, string> dr in dic1)
                            {
                                getqury = getqury.Replace(dr.Key, dr.Value);
                            }
                            DataTable dtgetdata = SQLDT.dataTable(getqury, SQLConnection.getServerConnection(500, ""), 500);

                            // With no data rows, no table markup is produced and tblstring ends up
                            // as the empty string.
                            if (dtgetdata.Rows.Count > 0)
                            {
                                // The client-supplied tablename becomes the table's id attribute
                                // as given.
                                appendString.AppendLine("<table style='width:100%;' class='table table-bordered' id='" + tablename + "'>");
                                appendString.AppendLine(SetTable_TH(dtheadercondition));
                                appendString.AppendLine(SetTable_TD(dtheadercondition, dtgetdata));
                                appendString.AppendLine("</table>");
                            }
                           
                            // The summary fields start as empty strings, so every dashboard other
                            // than 1001 returns them as "" rather than null.
                            SetBillstatus.tblstring = appendString.ToString();
                            SetBillstatus.executivename = "";
                            SetBillstatus.areaname = "";
                            SetBillstatus.billamount = "";
                            SetBillstatus.billcount = "";
                            SetBillstatus.routename = "";
                            SetBillstatus.customername = "";

                            // Only the exact string "1001" takes this branch; "1001,1002" or "1001
                            // " fall through. GetCustomerDetails returns a new list that holds
                            // this same SetBillstatus object, filled with summary values.
                            if (dashboardid.Equals("1001"))
                            {
                                listob = GetCustomerDetails(dtgetdata, SetBillstatus);
                            }                            
                            else
                            {
                               
                                listob.Add(SetBillstatus);
                            }
                        }
                    }
                 }          
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. listob is never assigned before the
                // failing step, so the caller gets an empty list.
                Log objLog = new Log();
                objLog.WriteErrorLog(Log.LogFileName.BillStatus, ex.Message);
            }
            return listob;
        }
        /// <summary>
        /// Emits one th per column-definition row, with its width taken from DBC_width plus "px"
        /// (120 gives width:120px;) and its text from DBC_ColumnName. If a column is missing, the
        /// catch returns whatever markup was built before the failure.
        /// </summary>
        public string SetTable_TH(DataTable dth) {
            StringBuilder appendString = new StringBuilder();
            try
            {               
                appendString.AppendLine("<thead>");
                foreach (DataRow rowth in dth.Rows)
                {
                    string colwidth = rowth["DBC_width"].ToString() + "px";

                    appendString.AppendLine("<th style='width:" + colwidth + ";'>");
                    appendString.AppendLine(rowth["DBC_ColumnName"].ToString());
                    appendString.AppendLine("</th>");

                }
                appendString.AppendLine("</thead>"); 
            }
            catch (Exception ex)
            {
                Log objLog = new Log();
                objLog.WriteErrorLog(Log.LogFileName.BillStatus, ex.Message);
            }
            return appendString.ToString();
        }
        /// <summary>
        /// Outer loop over data rows, inner loop over the same column definitions given to
        /// SetTable_TH, so the cells in each tr line up with the headers.
        /// </summary>
        public string SetTable_TD(DataTable dtc,DataTable dtr) {
            StringBuilder appendString = new StringBuilder();
            try
            {           
                appendString.AppendLine("<tbody>");               
                foreach (DataRow dtrows in dtr.Rows)
                {
                    appendString.Append("<tr>");
                    foreach (DataRow dtcond in dtc.Rows)
                    {
                        string colwidth = dtcond["DBC_width"].ToString() + "px";
                        string aligntext = dtcond["DBC_align"].ToString();
                        string sortname = dtcond["rd_column_format"].ToString();
                        string fieldname= dtcond["DBC_FieldName"].ToString();
                        string colorcode = dtcond["DBC_ColorCode"].ToString();
                        string data_args= dtcond["DBC_Condition"].ToString();
                        string color = "";
                        
                        // DBC_FieldName must name a column of the query result; otherwise the
                        // lookup throws and the catch returns the partial markup built up to that
                        // cell.
                        string columnvalue = dtrows[fieldname].ToString();
                        // Columns whose rd_column_format is "money" (any case) are reparsed and
                        // written with two decimals, so 1234.5 becomes 1234.50 and 7 becomes 7.00.
                        // An empty or non-numeric value throws and truncates the table at this
                        // cell.
                        string doubleformat = sortname.ToLower().Equals("money") ? string.Format("{0:0.00}",(Decimal)decimal.Parse(columnvalue)) : columnvalue;

                        // An empint cell gets a background only when a colour code is set and its
                        // text is not exactly "0". The test compares strings, so "0.00" or "" are
                        // still coloured. For example, colour #f00 and value 3 add
                        // background:#f00; to the style.
                        if (sortname.ToLower().Equals("empint") && colorcode!="" && columnvalue!="0")
                        {
                            color = "background:" + colorcode + ";";
                        }
                        // text-align is written only when DBC_align is non-empty. Every cell in a
                        // column carries that column's DBC_Condition in its data-args attribute.
                        string getaligntext = aligntext != "" ? "<td style='text-align:" + aligntext + ";width:" + colwidth + ";" + color + "' data-args='" + data_args + "'>" : "<td style='width:" + colwidth + ";" + color + "' data-args='" + data_args + "'>";
                        appendString.AppendLine(getaligntext);
                        appendString.AppendLine(doubleformat);
                        appendString.AppendLine("</td>");
                    }                    
                    appendString.AppendLine("</tr>");
                }
                appendString.AppendLine("</tbody>");    
            }
            catch (Exception ex)
            {
                Log objLog = new Log();
                objLog.WriteErrorLog(Log.LogFileName.BillStatus, ex.Message);
            }
            return appendString.ToString();
        }
        /// <summary>
        /// Builds summary figures from the query result. The name fields come from the first row
        /// only, billcount is the row count, and billamount is the sum of BillAmount. For three
        /// rows of 100, 250.5 and 49.5, billcount is "3" and billamount is "400.00".
        /// </summary>
        public List<BillStatusType> GetCustomerDetails(DataTable dt, BillStatusType bs) {
            List<BillStatusType> listob = new List<BillStatusType>();
            try
            {
                if (dt.Rows.Count > 0)
                {
                    string executivename = dt.Rows[0]["Executive"].ToString();
                    string routename = dt.Rows[0]["RouteName"].ToString();
                    string areaname = dt.Rows[0]["Area_Name"].ToString();
                    string billcount = dt.Rows.Count.ToString();
                    // Field<decimal> throws if BillAmount is not a decimal column or holds a null.
                    // The catch then skips the Add below, and the caller receives an empty list.
                    string billamount = dt.AsEnumerable().Select(d => d.Field<decimal>("BillAmount")).Sum().ToString();

                    bs.areaname = areaname;
                    bs.routename = routename;
                    bs.billcount = billcount;
                    // The sum goes to text and is parsed back under the same culture, then
                    // formatted with two decimals.
                    bs.billamount = string.Format("{0:0.00}", (Decimal)decimal.Parse(billamount)).ToString();
                    bs.executivename = executivename;
                    bs.customername = dt.Rows[0]["Customer"].ToString();
                }
                else
                {
                    // With no rows, every field including tblstring is blanked. GetBillStatus
                    // builds no table in that case anyway.
                    bs.tblstring = "";
                    bs.executivename = "";
                    bs.areaname = "";
                    bs.billamount = "";
                    bs.billcount = "";
                    bs.routename = "";
                    bs.customername = "";
                    
                }              
                    // The caller's object is added as it is, so the returned list holds the same
                    // instance GetBillStatus created.
                    listob.Add(bs);
                
            }
            catch (Exception ex)
            {
                Log objLog = new Log();
                objLog.WriteErrorLog(Log.LogFileName.BillStatus, ex.Message);
            }
            return listob;
        }

        [WebMethod]
        public List<BillStatusType> GetDispatchDetails(string headerdata)
        {
            StringBuilder appendString = new StringBuilder();
            List<BillStatusType> listob = new List<BillStatusType>();
            try
            {
                BillStatusType SetBillstatus = new BillStatusType();
                // Uses the same bracket stripping and per-field parsing as GetBillStatus, and also
                // reads cus_code and billno.
                string getheaderdata = headerdata.Replace("[", "").Replace("]", "");
                string dashboardid = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["dashboardid"].ToString();
                string tranyear = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["tranyear"].ToString();
                string cmpid = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["cmpid"].ToString();
                string fromdate = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["fromdate"].ToString();
                string todate = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["todate"].ToString();
                string tablename = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["tablename"].ToString();
                string defaultcondition = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["defaultcondition"].ToString();
                string custcode = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["cus_code"].ToString();
                string billno = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["billno"].ToString();

                // Each text argument has its single quotes doubled before being placed inside
                // quotes in the GetBillDispatchDetail call. Both dates are reparsed and rewritten
                // in year/month/day form.
                string qry = "exec GetBillDispatchDetail '" + cmpid.Replace("'", "''") + "','" + tranyear.Replace("'", "''") + "','" + billno.Replace("'", "''") + "','" + custcode.Replace("'", "''") + "','" + Convert.ToDateTime(fromdate).ToString("yyyy/MM/dd") + "','" + Convert.ToDateTime(todate).ToString("yyyy/MM/dd") + "'";
                DataTable dt1 = SQLDT.dataTable(qry, SQLConnection.getServerConnection(500, ""), 500);
                int count = dt1.Rows.Count;
           
            }
            catch (Exception ex)
            {
                Log objLog = new Log();
                objLog.WriteErrorLog(Log.LogFileName.BillStatus, ex.Message);
            }
            return listob;
        }
        public string ConvertDatatableAsTable(DataTable dt,string tablename) {
            StringBuilder appendString = new StringBuilder();
            try
            {               
                appendString.AppendLine("<table style='width:100%;' class='table table-bordered' id='"+tablename+"'>");
                appendString.AppendLine("<thead>");
                appendString.AppendLine("</thead>");
                appendString.AppendLine("<tbody>");
                appendString.AppendLine("</tbody>");
                appendString.AppendLine("</table>");
            }
            catch (Exception ex)
            {
                Log objLog = new Log();
                objLog.WriteErrorLog(Log.LogFileName.BillStatus, ex.Message);
            }
            return appendString.ToString();
        }

       
          /// <summary>
          /// Runs the same stored-template query as GetBillStatus, without the column table, and
          /// returns one DesktopMobileBillDetails per result row.
          /// </summary>
          [WebMethod]
        public List<DesktopMobileBillDetails> GetMobileBillDetails(string headerdata)
        {
            List<DesktopMobileBillDetails> listob = new List<DesktopMobileBillDetails>();
            try
            {
               
                string getheaderdata = headerdata.Replace("[", "").Replace("]", "");
                string dashboardid = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["dashboardid"].ToString();
                string tranyear = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["tranyear"].ToString();
                string cmpid = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["cmpid"].ToString();
                string fromdate = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["fromdate"].ToString();
                string todate = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["todate"].ToString();
                string defaultcondition = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["defaultcondition"].ToString();

                // An invalid or empty id list returns the empty list before any query runs.
                if (!IsIdList(dashboardid) || !IsIdList(cmpid))
                {
                    return listob;
                }
                string getrowquery = "select dbq_query from DashBoard_Query  where dbq_id in(" + dashboardid + ")";
                DataTable dtrowquery = SQLDT.dataTable(getrowquery, SQLConnection.getServerConnection(500, ""), 500);
                if (dtrowquery.Rows.Count > 0)
                {
                    Dictionary<string, string> dic1 = new Dictionary<string, string>();
                    dic1.Add("<<COMPANYCODE>>", cmpid);
                    dic1.Add("<<TRANYEAR>>", tranyear.Replace("'", "''"));
                    dic1.Add("<<FromDate>>", Convert.ToDateTime(fromdate).ToString("yyyy/MM/dd"));
                    dic1.Add("<<ToDate>>", Convert.ToDateTime(todate).ToString("yyyy/MM/dd"));
                    dic1.Add("<<DefaultCondition>>", defaultcondition.Replace("`", "'"));
                    // As in GetBillStatus, only the first template row is used when several ids
                    // match.
                    string getqury = dtrowquery.Rows[0][0].ToString();
                    foreach (KeyValuePair<string, string> dr in dic1)
                    {
                        getqury = getqury.Replace(dr.Key, dr.Value);
                    }
                    DataTable dtgetdata = SQLDT.dataTable(getqury, SQLConnection.getServerConnection(500,""),500);
                    if (dtgetdata.Rows.Count > 0)
                    {
                        // Objects are added one at a time. If a row lacks a column or has a
                        // non-numeric BillAmount, the catch returns the rows already converted
                        // rather than an empty list.
                        foreach (DataRow dtrows in dtgetdata.Rows)
                        {
                            DesktopMobileBillDetails dmb = new DesktopMobileBillDetails();
                            dmb.AreaName = dtrows["Area_Name"].ToString();
                            // BillAmount is normalised to two decimals, so 250.5 becomes 250.50.
                            dmb.BillAmount = string.Format("{0:0.00}", (Decimal)decimal.Parse(dtrows["BillAmount"].ToString()));
                            dmb.BillDate = dtrows["BillDate"].ToString();
                            dmb.Billingon = dtrows["Billingon"].ToString();
                            dmb.Billno = dtrows["Billno"].ToString();
                            dmb.Checking = dtrows["Checking"].ToString();
                            dmb.Customer = dtrows["Customer"].ToString();
                            dmb.Delivery = dtrows["Delivery"].ToString();
                            dmb.DeliveryMode = dtrows["DeliveryMode"].ToString();
                            dmb.Dispatched = dtrows["Dispatched"].ToString();
                            dmb.Executive = dtrows["Executive"].ToString();
                            dmb.NoOfFree = dtrows["NoofFree"].ToString();
                            dmb.NoOfItem = dtrows["noofitem"].ToString();
                            dmb.NoOfQty = dtrows["NoofQty"].ToString();
                            dmb.Packing = dtrows["Packing"].ToString();
                            dmb.Picking = dtrows["Picking"].ToString();
                            dmb.Printed = dtrows["Printed"].ToString();
                            dmb.RouteName = dtrows["RouteName"].ToString();
                            dmb.RunningProcess = dtrows["RunningProcess"].ToString();
                            listob.Add(dmb);                          
                        }
                    }
                    
                }
                
            }
            catch (Exception ex)
            {
                Log objLog = new Log();
                objLog.WriteErrorLog(Log.LogFileName.BillStatus, ex.Message);
            }
            return listob;
        }


        /// <summary>
        /// Reads only fromdate, todate and repcode, and returns one MobileGetDetails per row of
        /// usp_sales_item_picking_track. This method goes through QueryExecuteObject.dataTable
        /// instead of SQLDT with an explicit connection.
        /// </summary>
        [WebMethod]
        public List<MobileGetDetails> GetLiveBillStatus(string headerdata)
        {
          
            List<MobileGetDetails> listob = new List<MobileGetDetails>();
            try
            {
                string getheaderdata = headerdata.Replace("[", "").Replace("]", "");                
                string fromdate = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["fromdate"].ToString();
                string todate = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["todate"].ToString();

                // Dates are parsed with the current culture and passed to the procedure in
                // year/month/day form. An unparsable date ends the call with an empty list.
                DateTime f = Convert.ToDateTime(fromdate);
                string ffrom = f.ToString("yyyy/MM/dd");

                DateTime t = Convert.ToDateTime(todate);
                string tto = t.ToString("yyyy/MM/dd");
                string userno = Newtonsoft.Json.Linq.JObject.Parse(getheaderdata)["repcode"].ToString(); 
  
                // Single quotes in repcode are doubled before it goes inside the quoted procedure
                // argument.
                string qry = "exec usp_sales_item_picking_track '" + userno.Replace("'", "''") + "','" + ffrom + "','" + tto + "'";
                DataTable dt1 = QueryExecuteObject.dataTable(qry);
                if (dt1.Rows.Count > 0)
                {
                    foreach(DataRow dr in dt1.Rows){
                     
                        MobileGetDetails mbs = new MobileGetDetails();
                        mbs.siph_sh_billserial_billno = dr["siph_sh_billserial_billno"].ToString();
                        mbs.sh_billamount = string.Format("{0:0.00}", (Decimal)decimal.Parse(dr["sh_billamount"].ToString()));
                        mbs.cus_name = dr["cus_name"].ToString();
                        mbs.area_name = dr["area_name"].ToString();
                        mbs.siph_sh_seqno = dr["siph_sh_seqno"].ToString();
                        mbs.siph_sh_companyid=dr["siph_sh_companyid"].ToString();
                        mbs.siph_sh_tranyear=dr["siph_sh_tranyear"].ToString();
                        mbs.siph_bdm_id=dr["siph_bdm_id"].ToString();
                        mbs.siph_billed=dr["siph_billed"].ToString();
                        mbs.bdm_desc=dr["bdm_desc"].ToString();
                        // The three timestamps are returned as preformatted text: day/month/year
                        // with 12-hour time and an AM/PM marker, day/month/year only, and
                        // year-month-day with 24-hour time. A null in any of them makes
                        // Convert.ToDateTime throw, and the list ends at the rows built so far.
                        mbs.siph_modified_date= Convert.ToDateTime(dr["siph_modified_date"]).ToString("dd/MM/yyyy hh:mm tt");
                        mbs.detail_data=dr["detail_data"].ToString();
                        mbs.sh_billdate= Convert.ToDateTime(dr["sh_billdate"]).ToString("dd/MM/yyyy");
                        mbs.salestotalitem = dr["salestotalitem"].ToString();
                        mbs.sh_billts = Convert.ToDateTime(dr["sh_billts"]).ToString("yyyy-MM-dd HH:mm:ss");

                        listob.Add(mbs);
                    }
                }            

            }
            catch (Exception ex)
            {
                Log objLog = new Log();
                objLog.WriteErrorLog(Log.LogFileName.BillStatus, ex.Message);
            }
            return listob;
        }



        /// <summary>
        /// Result of GetBillStatus. tblstring holds the rendered HTML table. The other fields are
        /// filled only for dashboard 1001 and are otherwise "".
        /// </summary>
        public class BillStatusType { 
           public string tblstring { get; set; }
           public string billamount { get; set; }
           public string billcount { get; set; }
           public string executivename { get; set; }
           public string routename { get; set; }
           public string areaname { get; set; }
           public string customername { get; set; }
        }
        /// <summary>
        /// One bill row from the dashboard query in GetMobileBillDetails. All values are strings,
        /// and BillAmount is already formatted with two decimals.
        /// </summary>
        public class DesktopMobileBillDetails {

        
            public string DeliveryMode { get; set; }
            public string Billno { get; set; }
            public string BillDate { get; set; }
            public string Customer { get; set; }
            public string Executive { get; set; }
            public string BillAmount { get; set; }
            public string RunningProcess { get; set; }
            public string NoOfItem { get; set; }
            public string NoOfQty { get; set; }
            public string NoOfFree { get; set; }
            public string RouteName { get; set; }
            public string AreaName { get; set; }
            public string Billingon { get; set; }
            public string Printed { get; set; }
            public string Checking { get; set; }
            public string Picking { get; set; }
            public string Packing { get; set; }
            public string Dispatched { get; set; }
            public string Delivery { get; set; }
        }

        /// <summary>
        /// One row of the picking-track procedure in GetLiveBillStatus. The amount and timestamp
        /// fields hold preformatted text rather than typed values.
        /// </summary>
        public class MobileGetDetails {

            public string siph_sh_billserial_billno { get; set; }
            public string sh_billamount { get; set; }
            public string cus_name { get; set; }
            public string area_name { get; set; }
            public string siph_sh_seqno { get; set; }
            public string siph_sh_companyid { get; set; }
            public string siph_sh_tranyear { get; set; }
            public string siph_bdm_id { get; set; }

            public string siph_billed { get; set; }

            public string bdm_desc { get; set; }
            public string siph_modified_date { get; set; }
            public string detail_data { get; set; }
            public string sh_billdate { get; set; }

            public string salestotalitem { get; set; }
            public string pickingtotalitem { get; set; }
            public string sh_billts { get; set; }

        }
    }
}
