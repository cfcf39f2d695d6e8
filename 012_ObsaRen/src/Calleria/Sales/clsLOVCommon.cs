/*
 * Builds HTML fragments for list-of-values pickers and report grids from metadata stored in the
 * database. GetLov loads a picker definition through getlovquery and assembles its SQL from a row
 * limit, a company list, a typed-prefix condition and sealed substitutions. It runs that SQL and
 * renders header cells, body rows and a footer descriptor into one LovReturnValues.
 * ProtectQueryReplace seals substitution text on the server, and UnprotectQueryReplace opens it
 * again inside GetLov when the page sends it back. clsReportCommon renders report grids from
 * getReportProperty and passes JSON header fields to reorder procedures. Most methods catch every
 * exception, log it through WebLog, and return whatever they had built, often an empty list or
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace Calleria.Sales
{
    /// <summary>
    /// Request options for GetLov. GetLov reads filtertext.Length and calls headervisible.Equals,
    /// so a null in either throws inside its try and yields an empty list.
    /// </summary>
    public class LovParameters
    {
        /// <summary>
        /// Passed as the first parameter of getlovquery to choose the picker definition.
        /// </summary>
        public string lhid
        {
            set;
            get;
        }
        /// <summary>
        /// Typed prefix for the like condition. When it is empty the query gets "top 100" and no
        /// prefix match.
        /// </summary>
        public string filtertext
        {
            set;
            get;
        }
        /// <summary>
        /// When empty, GetLov uses the first visible "D" column by order. Otherwise the value must
        /// pass GetLov's character check before it is put into the SQL.
        /// </summary>
        public string paramfiltercolumn
        {
            set;
            get;
        }
        /// <summary>
        /// Adds a checkbox column to the header and rows, but only when the definition also has a
        /// uniqueclm.
        /// </summary>
        public bool multicheckbox
        {
            set;
            get;
        }
        /// <summary>
        /// Only the exact string "0" makes GetLov build header cells; any other value leaves
        /// lovhead empty.
        /// </summary>
        public string headervisible
        {
            set;
            get;
        }
        /// <summary>
        /// A "name~value" pair. Part 0 becomes lovdisplayname and part 1 is the fallback
        /// lovdisplayvalue. A non-empty value without a tilde throws inside GetLov, which then
        /// returns an empty list.
        /// </summary>
        public string lovfilter
        {
            set;
            get;
        }
        /// <summary>
        /// Text produced by ProtectQueryReplace. GetLov opens it and splits it into
        /// placeholder/query pairs.
        /// </summary>
        public string lovqueryreplace
        {
            set;
            get;
        }
        /// <summary>
        /// Comma-separated integers. Each part is trimmed and parsed, so a non-numeric part makes
        /// GetLov log a FormatException and return an empty list.
        /// </summary>
        public string cmpid
        {
            set;
            get;
        }
    }
    
    public class clsLOVCommon
    {       
        /// <summary>
        /// A field's query-replace text (wmfd_lov_filter) as its control carries it to the page: sealed with the site's
        /// machine key, so that GetLov runs only the text this site wrote
        /// </summary>
        public static string ProtectQueryReplace(string value)
        {
            // An empty value stays empty, so GetLov's != "" check skips unsealing. Anything else
            // is UTF-8 encoded, protected under the purpose "lovqueryreplace", and URL-token
            // encoded so it can travel in a URL or form field. The purpose string must match the
            // one in UnprotectQueryReplace.
            return value == "" ? "" : System.Web.HttpServerUtility.UrlTokenEncode(System.Web.Security.MachineKey.Protect(Encoding.UTF8.GetBytes(value), "lovqueryreplace"));
        }

        /// <summary>
        /// The text that ProtectQueryReplace sealed; throws when the page sends one the site did not write
        /// </summary>
        public static string UnprotectQueryReplace(string value)
        {
            // Runs the steps of ProtectQueryReplace in reverse with the same purpose string.
            // Inside GetLov, a throw here is caught and logged, so a tampered value gives the
            // caller an empty list.
            return Encoding.UTF8.GetString(System.Web.Security.MachineKey.Unprotect(System.Web.HttpServerUtility.UrlTokenDecode(value), "lovqueryreplace"));
        }


        /// <summary>
        /// Returns a list with at most one item. The list is empty when the definition has no rows
        /// or when any step throws, because the catch only logs the error.
        /// </summary>
        public static List<LovReturnValues> GetLov(LovParameters lovParameters)
        {
            List<LovReturnValues> lovvalues = new List<LovReturnValues>();
            try
            {
                List<object> paramlist = new List<object>();
                paramlist.Add(lovParameters.lhid);
                paramlist.Add("");
                // The procedure must return two tables. Table 0 is one definition row (LOVTitle,
                // uniqueclm, Query, GroupByClm, OrderBy) and table 1 holds the column metadata
                // rows used for the header, body and footer.
                DataSet ds = QueryExecuteObject.dataSet("getlovquery ", paramlist);
                StringBuilder strng = new StringBuilder();
                StringBuilder strnghead = new StringBuilder();
                StringBuilder dvfooter = new StringBuilder();
                string footerdata = string.Empty;
                dynamic strLovTitle = string.Empty;
                dynamic strfiltercolumn = string.Empty;
                dynamic lovdisplayvalue = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    DataTable dtColumnDetails = ds.Tables[1];
                    string strquery = string.Empty;
                    // With no caller column, this picks the lowest rd_column_order among rows with
                    // ColumnVisible 1 and position "D". For rows (order 2, "name") and (order 1,
                    // "code") it picks "code". ColumnVisible must be a smallint for Field<Int16>.
                    // If no row qualifies, First() throws and the picker comes back empty.
                    string footeropt = (lovParameters.paramfiltercolumn == "") ? dtColumnDetails.AsEnumerable().Where(s => s.Field<Int16>("ColumnVisible") == 1 && s.Field<string>("rd_column_position") == "D").OrderBy(k => k.Field<int>("rd_column_order")).Select(k => k.Field<string>("rd_column_name")).First() : lovParameters.paramfiltercolumn;                  
                    HQCompanyName.GetCompanyIDS();
                    // Only a caller-supplied column is checked. It may hold only letters, digits,
                    // underscore, dot and square brackets, so "p.[prod_name]" passes and "name
                    // desc" fails on the space. A column taken from metadata is not checked.
                    if (lovParameters.paramfiltercolumn != "" && !System.Text.RegularExpressions.Regex.IsMatch(footeropt, @"^[A-Za-z0-9_.\[\]]+$"))
                    {
                        throw new ArgumentException("Invalid filter column");
                    }
                    strfiltercolumn = footeropt;
                    strLovTitle = dt.Rows[0]["LOVTitle"].ToString();
                    lovdisplayvalue = dt.Rows[0]["uniqueclm"].ToString();
                    // The stored Query holds everything after the select keyword. For example,
                    // "code, name from product" with an empty filter becomes "Select top 100 code,
                    // name from product".
                    strquery = (lovParameters.filtertext == "") ? "Select top 100 " : "Select  ";
                    strquery += dt.Rows[0]["Query"].ToString();
                    if (lovParameters.cmpid != "")
                    {
                        // The whole query is lowercased from here on, string literals in the
                        // stored Query included. The placeholder becomes "0," plus the parsed ids,
                        // so a cmpid of " 3, 5" gives "0,3,5".
                        strquery = strquery.ToLower().Replace("<<companycode>>", "0," + string.Join(",", lovParameters.cmpid.Split(',').Select(s => int.Parse(s.Trim()))));
                    }


                    // Adds the prefix condition in one of three ways. It fills the placeholder
                    // when one is present, appends a where clause when "where" appears nowhere in
                    // the text, and otherwise appends an and clause.
                    if (strquery.ToLower().Contains("<<defaultcondition>>"))
                    {
                        // The replacement is inserted after lowercasing, so it keeps its case. A
                        // filtertext of "O'Neil " on column name becomes " and name like
                        // 'O''Neil%' ", trimmed and with the quote doubled.
                        strquery = strquery.ToLower().Replace("<<defaultcondition>>", ((lovParameters.filtertext.Length > 0) ? " and " + footeropt + " like '" + lovParameters.filtertext.Trim().Replace("'", "''") + "%' " : ""));
                    }
                    else if (!(strquery.ToLower().Contains("where")))
                    {
                        strquery += ((lovParameters.filtertext.Length > 0) ? " where " + footeropt + " like '" + lovParameters.filtertext.Trim().Replace("'", "''") + "%' " : " ");
                    }
                    else
                    {
                        // This branch runs even when filtertext is empty. It then adds like '%',
                        // which only drops rows where the column is null.
                        strquery += " and " + footeropt + " like '" + lovParameters.filtertext.Trim().Replace("'", "''") + "%' ";
                    }
                    // Each '~' item is "placeholderφquery". The query runs with backticks turned
                    // into single quotes, and the first cell of its first row replaces every
                    // lowercased copy of the placeholder. For "<<sup>>φselect id from s where
                    // c=`x`", a result of 42 puts 42 wherever <<sup>> appears. A missing φ or an
                    // empty result throws, and the picker comes back empty.
                    if (lovParameters.lovqueryreplace != "")
                    {
                        string[] strnewquery = UnprotectQueryReplace(lovParameters.lovqueryreplace).Split('~');
                        foreach (var item in strnewquery)
                        {
                            string[] newquery = item.Split('φ');
                            DataTable quertyresult = QueryExecuteObject.dataTable(newquery[1].Replace("`", "'"));
                            strquery = strquery.ToLower().Replace(newquery[0].ToLower(), quertyresult.Rows[0][0].ToString());
                        }
                    }
                    // GroupByClm is appended exactly as stored, with no keyword or space added, so
                    // the stored text must carry its own. OrderBy gets " Order By " only when it
                    // is non-empty.
                    strquery += dt.Rows[0]["GroupByClm"].ToString();
                    strquery = (dt.Rows[0]["OrderBy"].ToString() == "") ? strquery : strquery + " Order By " + dt.Rows[0]["OrderBy"].ToString();
                    DataTable result = QueryExecuteObject.dataTable(strquery);
                    if (dt.Rows.Count > 0)
                    {
                        // k numbers the header cells in sequence. With the checkbox shown and
                        // three metadata rows, "#" gets id 0, the checkbox 1, and the columns 2 to
                        // 4.
                        int k = 0;
                        if (lovParameters.headervisible.Equals("0"))
                        {
                            strnghead.AppendLine("<th style='width:7px;box-sizing:unset;' id=" + k + ">#</th>");
                            k++;
                            // The body uses this same condition, so header and row cells stay
                            // aligned.
                            if ((lovParameters.multicheckbox) && (lovdisplayvalue != ""))
                            {
                                strnghead.AppendLine("<th style='width:15px;box-sizing:unset;' id=" + k + ">");
                                strnghead.AppendLine("<input type='checkbox' class='checkboxsettings' style='width:15px;' id='chkheader' >");
                                strnghead.AppendLine("</th>");
                                k++;
                            }
                            // Every metadata row gets a header cell, hidden ones included (with
                            // display:none), so header positions match body cells. Each cell holds
                            // a text input whose id is the column name, followed by the caption.
                            foreach (DataRow dr in dtColumnDetails.Rows)
                            {
                                bool showheader = (dr["ShowHeader"].ToString() == "0" ? false : true);
                                string display = !showheader ? "display: none;" : "";
                                strnghead.AppendLine("<th style='width:" + dr["rd_column_width"].ToString() + "px;box-sizing:unset;" + display + "' id=" + k + ">");
                                string columnname = dr["rd_column_name"].ToString();
                                strnghead.AppendLine("<input type='text' id=" + dr["rd_column_name"].ToString() + " style='border-radius:0px;line-height:0.5 !important;font-size:12px !important;' autocomplete='off' class='form-control lovcolinput'>");

                                strnghead.AppendLine(dr["rd_column_caption"].ToString());

                                strnghead.AppendLine("</th>");
                                k++;
                            }
                        }

                        //Adding body
                        int indexnum = 0;
                        // count is the 1-based number shown in the first cell. indexnum is 0-based
                        // and sets the row tabindex and the checkbox id, so the third row gets
                        // "chkdetail2".
                        int count = 1;
                        foreach (DataRow der in result.Rows)
                        {
                            strng.AppendLine("<tr tabindex=" + indexnum + ">");
                            strng.AppendLine("<td style='width:7px;box-sizing:unset;'>" + count + "</td>");
                            count++;
                            if ((lovParameters.multicheckbox) && (lovdisplayvalue != ""))
                            {
                                strng.AppendLine("<td style='width:15px;box-sizing:unset;'>");
                                strng.AppendLine("<input type='checkbox' style='width:15px;' class='checkboxsettings' id='chkdetail" + indexnum + "'>");
                                strng.AppendLine("</td>");
                            }
                            // Loops over all metadata rows, not only visible ones, so each
                            // rd_column_name must exist in the result. A missing column throws,
                            // and the picker comes back empty.
                            foreach (DataRow dr in dtColumnDetails.Rows)
                            {
                                bool showheader = (dr["ShowHeader"].ToString() == "0" ? false : true);

                                string display = "text-align:" + dr["rd_column_align"].ToString().ToLower();
                                display += !showheader ? ";display: none;" : ";";
                                strng.AppendLine("<td style='" + display + "width:" + dr["rd_column_width"].ToString() + "px;box-sizing:unset;'>");
                                string fieldname = dr["rd_column_name"].ToString();
                                // Decimal-typed columns are shown with two places, so 12.5 becomes
                                // "12.50". A null there converts to "" and fails to parse, which
                                // also empties the picker.
                                string djh = (dr["rd_column_type"].ToString().ToLower() == "decimal") ? String.Format("{0:0.00}", Convert.ToDecimal(der[fieldname].ToString())) : der[fieldname].ToString();
                                strng.AppendLine(System.Net.WebUtility.HtmlEncode(djh));
                                strng.AppendLine("</td>");
                            }
                            strng.AppendLine("</tr>");
                            indexnum++;
                        }

                        DataRow[] foundRows;
                        foundRows = dtColumnDetails.Select("rd_column_position = 'F' and columnvisible = 1", "rd_column_order");
                        if (foundRows.Length > 0)
                        {
                            foreach (DataRow n in foundRows)
                            {
                                footerdata += n["rd_column_name"].ToString() + "φ" + n["rd_column_caption"].ToString() + "φ" + n["rd_column_align"].ToString() + "φ" + n["rd_column_width"].ToString() + ",";
                            }
                        }
                    }
                    // Starts as two empty strings, so both output fields are "" when lovfilter is
                    // empty.
                    List<string> base36 = new List<string>() { "", "" };
                    if (lovParameters.lovfilter != "")
                    {
                        string[] lovfilter = lovParameters.lovfilter.Split('~');
                        base36[0] = lovfilter[0];
                        base36[1] = lovfilter[1];
                    }

                    LovReturnValues objlov = new LovReturnValues();
                    objlov.lovhead = strnghead.ToString();
                    objlov.lovbody = strng.ToString();
                    objlov.lovtitle = strLovTitle.ToString();
                    objlov.lovfooter = footerdata.TrimEnd(',');
                    objlov.lovfiltercolumn = strfiltercolumn;
                    // The definition's uniqueclm wins, and the second part of lovfilter is used
                    // only when that is empty.
                    objlov.lovdisplayvalue = (lovdisplayvalue == "") ? base36[1].ToString() : lovdisplayvalue;
                    objlov.lovdisplayname = base36[0].ToString();
                    lovvalues.Add(objlov);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than thrown. An invalid column, bad metadata, failed
                // unsealing or a SQL error all reach callers only as an empty list.
                WebLog.writeLog(ex);
            }
            return lovvalues;
        }
    }
    /// <summary>
    /// Output of GetLov. lovhead holds bare th cells with no row wrapper, lovbody holds tr rows,
    /// and lovfooter holds the φ/comma-separated footer descriptor.
    /// </summary>
    public class LovReturnValues
    {
        public string lovhead
        {
            set;
            get;
        }
        public string lovbody
        {
            set;
            get;
        }
        public string lovtitle
        {
            set;
            get;
        }
        public string lovfooter
        {
            set;
            get;
        }
        public string lovfiltercolumn
        {
            set;
            get;
        }
        public string lovdisplayvalue
        {
            set;
            get;
        }
        public string lovdisplayname
        {
            set;
            get;
        }
    }
    /// <summary>
    /// Header and body HTML for one report grid. GetReportDetails puts the header inside a tr, and
    /// the outlet-wise reorder method does the same.
    /// </summary>
    public class ReportReturnValues
    {
        public string reportheader
        {
            set;
            get;
        }
        public string reportbody
        {
            set;
            get;
        }
    }
    
    public static class GetUniqueColumn
    {
        /// <summary>
        /// Matches lhid case-insensitively to a fixed set of column names, with the name column
        /// listed first. An unknown lhid gives an empty list. A null lhid throws, which is logged,
        /// and also gives an empty list.
        /// </summary>
        public static List<string> GetColumn(string lhid)
        {
            List<string> clm = new List<string>();
            try
            {
                if (lhid.ToLower() == "prodcat")
                {
                    clm.Add("pcat_name");
                    clm.Add("pcat_code");
                }
                else if (lhid.ToLower() == "suppliermaster")
                {
                    clm.Add("Sup_Name");
                }
                else if (lhid.ToLower() == "product")
                {
                    clm.Add("prod_name");
                }
                else if (lhid.ToLower() == "companymaster")
                {
                    clm.Add("cmp_name");
                    clm.Add("cmp_id");
                }
                else if (lhid.ToLower() == "statemaster")
                {
                    clm.Add("sm_name");
                    clm.Add("sm_id");
                }
                else if (lhid.ToLower() == "supplierhead")
                {
                    clm.Add("Sup_Name");
                }

            }
            catch (Exception exp)
            {
                WebLog.writeLog(exp);
            }
            return clm;
        }

    }
    public static class HQCompanyName
    {
        /// <summary>
        /// Passes a column name and a from-clause fragment for active companies to the procedure,
        /// then returns the first cell of the first row. The result is an empty string when there
        /// are no rows or when the call throws.
        /// </summary>
        public static string GetCompanyIDS()
        {
            string companyids = string.Empty;
            try
            {
                string mis = "usp_get_field_value_collection_with_comma_view";
                List<object> paramlist = new List<object>();
                paramlist.Add("cmp_id");
                paramlist.Add(" from company_master where cmp_activemode=1");
                DataTable dt = QueryExecuteObject.dataTable(mis, paramlist);
                if (dt.Rows.Count > 0)
                {
                    companyids = dt.Rows[0][0].ToString();
                }

            }
            catch (Exception exp)
            {
                WebLog.writeLog(exp);
            }
            return companyids;
        }
        public static string GetTranYear(int cmpid)
        {
            string tranyear = string.Empty;
            try
            {
                // cmpid is an int, so only digits reach the SQL text. The query reads the row
                // marked as default for that company.
                string qry = "select fyd_tranyear from FinancialYear_details where fyd_isdefault=1 and fyd_CompanyID=" + cmpid;
                object obj = QueryExecuteObject.ExecuteScalar(qry);
                // If the call yields null, as when no default row exists, ToString throws and the
                // catch returns an empty string.
                tranyear = obj.ToString();
            }
            catch (Exception exp)
            {
                WebLog.writeLog(exp);
            }
            return tranyear;
        }
        public static string GetDateFormat()
        {
            string dateformat = string.Empty;
            try
            {
                // Reads rm_dateformat from the first row returned. A failure or a null result
                // gives an empty string through the catch.
                string getformat = "select rm_dateformat from registration_master";
                object obj = QueryExecuteObject.ExecuteScalar(getformat);
                dateformat = obj.ToString();
            }
            catch (Exception exp)
            {
                WebLog.writeLog(exp);
            }
            return dateformat;
        }
        public static string GetCompanyName(int cmpid)
        {
            // Starts as string.Empty, so a thrown query also returns "". A null result is turned
            // into "" on return, and only active companies match.
            object cmpname = string.Empty;
            try
            {
                string companyname = "select cmp_name from company_master where cmp_id in(" + cmpid + ") and cmp_ActiveMode=1";
                cmpname = QueryExecuteObject.ExecuteScalar(companyname);
            }
            catch (Exception exp)
            {
                WebLog.writeLog(exp);
            }
            return cmpname == null ? string.Empty : cmpname.ToString();
        }
    }
    /// <summary>
    /// get the ReportProperty for the  report
    /// ReportColumnProperty
    /// </summary>
    public class clsReportCommon
    {

        /// <summary>
        /// Calls getReportProperty with rhid, roleid and the fixed value 1, then uses table 1 as
        /// column metadata. When headervisible is true, the single returned item has empty header
        /// and body. When there are no metadata rows or an error occurs, the list is empty.
        /// </summary>
        public static List<ReportReturnValues> GetReportDetails(string rhid, string roleid, string companyid,string reportparameters, bool headervisible, System.Data.DataTable paramdt)
        {
            List<ReportReturnValues> reportvalues = new List<ReportReturnValues>();
            try
            {
                List<object> paramlist = new List<object>();
                StringBuilder strnghead = new StringBuilder();
                StringBuilder strng = new StringBuilder();
                paramlist.Add(rhid);
                paramlist.Add(roleid);
                paramlist.Add(1);
                DataSet ds = QueryExecuteObject.dataSet("getReportProperty ", paramlist);
                // The procedure must return at least two tables, because table 1 is read directly.
                if (ds.Tables[1].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[1];
                    
                    if (!headervisible)
                    {
                        strnghead.AppendLine("<tr>");
                        foreach (DataRow dr in dt.Rows)
                        {
                            
                            // Hidden columns are still emitted with display:none, so header and
                            // body cells line up by position.
                            string display = (dr["column_isvisible"].ToString() == "0" ? "display:none" : "");
                            string fieldname = dr["rd_field_name"].ToString();
                            strnghead.AppendLine("<th style='width:" + dr["rd_column_width"] + "px;" + display + "' id=" + fieldname + ">");
                            strnghead.AppendLine(dr["rd_column_caption"].ToString());
                            strnghead.AppendLine("</th>");
                        }
                        strnghead.AppendLine("</tr>");


                        // Adding Body
                        if (paramdt.Rows.Count > 0)
                        {
                            int indexnum = 0;
                            foreach (DataRow dr in paramdt.Rows)
                            {
                                strng.AppendLine("<tr tabindex=" + indexnum + ">");
                                foreach (DataRow dr1 in dt.Rows)
                                {
                                    // Visible cells get text-align from metadata, while hidden
                                    // cells carry only display:none.
                                    string display = (dr1["column_isvisible"].ToString() == "0" ? "display:none" : "text-align:" + dr1["rd_column_align"].ToString() + ";");
                                    string fieldname = dr1["rd_field_name"].ToString();
                                    string columnformat = dr1["rd_column_format"].ToString().ToLower();
                                    string fieldvalues = ReportColumnFormat(dr[fieldname].ToString(), columnformat);
                                    
                                    // The reorderqty column becomes an editable input prefilled
                                    // with the formatted value. Its classes include reportcolinput
                                    // and the field name, so page script can find it.
                                    if (fieldname.ToLower().Equals("reorderqty"))
                                    {
                                        strng.AppendLine("<td style='width:" + dr1["rd_column_width"] + "px;" + display + "' id=" + fieldname + ">");
                                        strng.AppendLine("<input type='text'  style='border-radius:0px;line-height:0.5 !important;" + display + "' autocomplete='off' class='form-control reportcolinput " + fieldname + "' value=" + fieldvalues + ">");
                                    }
                                    else
                                    {
                                        strng.AppendLine("<td style='width:" + dr1["rd_column_width"] + "px;" + display + "' id=" + fieldname + ">");
                                        strng.AppendLine(fieldvalues);
                                    }
                                    strng.AppendLine("</td>");
                                }
                                indexnum++;
                                strng.AppendLine("</tr>");
                            }
                        }
                    }
                    ReportReturnValues objlov = new ReportReturnValues();
                    objlov.reportheader = strnghead.ToString();
                    objlov.reportbody = strng.ToString();
                    reportvalues.Add(objlov);
                }
            }
            catch (Exception exp)
            {
                WebLog.writeLog(exp);
            }
            return reportvalues;
        }
        public static DataTable GetReorderProcessDataTable(string headerdata)
        {            
            System.Data.DataTable dt = new DataTable();
            try
            {                
                // Removes every square bracket so that a one-element array like [{...}] parses as
                // an object. A bracket inside a value is removed as well.
                var jcmc = headerdata.Replace("[", "").Replace("]", "");                
                List<object> paramacc = new List<object>();
                // The JSON is parsed again for each key. A missing key returns null, its ToString
                // throws, and the method returns an empty DataTable.
                string fromdate_d = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["Fromdate"]).ToString();
                // The date is parsed with the current culture and passed on as text in yyyy-MM-dd
                // form.
                dynamic fromdate = Convert.ToDateTime(fromdate_d).ToString("yyyy-MM-dd");
                string todate_d = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["Todate"]).ToString();
                dynamic todate = Convert.ToDateTime(todate_d).ToString("yyyy-MM-dd");
                string suppliercode = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["Suppliercode"]).ToString();
                string odtdays = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["OrderDays"]).ToString();
                string catecode = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["CateCode"]).ToString();
                string zerostk = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["ZeroStk"]).ToString();
                string orderby = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["Orderby"]).ToString();
                string minstock = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["MinStk"]).ToString();               
                string fillMinQty = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["FillOrderQty"]).ToString();
                string othersupstk = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["ShowOther"]).ToString();
                string loadMinSupQty = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["loadMinSupplier"]).ToString();
                string showPurchase = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["ShowPurchase"]).ToString();
                string valueinstrip = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["ValueinStrip"]).ToString();
                string addStkIn = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["AddStkIn"]).ToString();
                string addStkOut = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["AddStkOut"]).ToString();
                dynamic argcmpid = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["companyid"]).ToString();
                // An empty companyid falls back to every id string returned by GetCompanyIDS.
                dynamic cmpid = argcmpid == "" ? HQCompanyName.GetCompanyIDS() : argcmpid;
                // GetReOrder takes 18 positional values, so this order must match the procedure's
                // parameters. It differs from the reading order: minstock comes before odtdays,
                // and fixed "0" and "1" values sit at positions 11 and 18.
                paramacc.Add(fromdate);
                paramacc.Add(todate);
                paramacc.Add(suppliercode);
                paramacc.Add(minstock);
                paramacc.Add(odtdays);
                paramacc.Add(fillMinQty);
                paramacc.Add(zerostk);
                paramacc.Add(cmpid.ToString());
                paramacc.Add(othersupstk);
                paramacc.Add(orderby);
                paramacc.Add("0");
                paramacc.Add(loadMinSupQty);
                paramacc.Add(showPurchase);
                paramacc.Add(valueinstrip);
                paramacc.Add(addStkIn);
                paramacc.Add(addStkOut);
                paramacc.Add(catecode);
                paramacc.Add("1");
                dt = QueryExecuteObject.dataTable("GetReOrder", paramacc);
            }
            catch (Exception exp)
            {
                WebLog.writeLog(exp);
            }
            return dt;
        }
        /// <summary>
        /// Uses the same JSON handling as GetReorderProcessDataTable and calls
        /// GetReOrderOutletDetails with 12 positional values, ending with a fixed "1". Headers come
        /// from the result's own column names. With zero rows it still returns one item with empty
        /// strings, while an exception leaves the list empty.
        /// </summary>
        public static List<ReportReturnValues> ReportReorder_ProductDetails_OutletWise(string headerdata)
        {            
            List<ReportReturnValues> reportvalues = new List<ReportReturnValues>();
            StringBuilder strnghead = new StringBuilder();
            StringBuilder strng = new StringBuilder();
            try
            {
                var jcmc = headerdata.Replace("[", "").Replace("]", "");
                List<object> paramacc = new List<object>();
                string prodcode = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["Productcode"]).ToString();
                string fromdate_d = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["Fromdate"]).ToString();
                dynamic fromdate = Convert.ToDateTime(fromdate_d).ToString("yyyy-MM-dd");
                string todate_d = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["Todate"]).ToString();
                dynamic todate = Convert.ToDateTime(todate_d).ToString("yyyy-MM-dd");
                string odtdays = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["OrderDays"]).ToString();
                string minstock = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["MinStk"]).ToString();               
                string fillMinQty = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["FillOrderQty"]).ToString();
                string othersupstk = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["ShowOther"]).ToString();
                string valueinstrip = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["ValueinStrip"]).ToString();
                string addStkIn = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["AddStkIn"]).ToString();
                string addStkOut = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["AddStkOut"]).ToString();
                dynamic argcmpid = ((Newtonsoft.Json.Linq.JValue)Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jcmc)["companyid"]).ToString();
                dynamic cmpid = argcmpid == "" ? HQCompanyName.GetCompanyIDS() : argcmpid;
                paramacc.Add(prodcode);
                paramacc.Add(fromdate);
                paramacc.Add(todate);
                paramacc.Add(minstock);
                paramacc.Add(odtdays);
                paramacc.Add(fillMinQty);
                paramacc.Add(cmpid.ToString());
                paramacc.Add(othersupstk);                
                paramacc.Add(valueinstrip);
                paramacc.Add(addStkIn);
                paramacc.Add(addStkOut);                
                paramacc.Add("1");
                DataTable dt = QueryExecuteObject.dataTable("GetReOrderOutletDetails", paramacc);
                if (dt.Rows.Count > 0)
                {
                    strnghead.AppendLine("<tr>");
                    foreach (DataColumn dr in dt.Columns)
                    {
                        strnghead.AppendLine("<th>");
                        strnghead.AppendLine(dr.ColumnName);                           
                        strnghead.AppendLine("</th>");
                    }
                    strnghead.AppendLine("</tr>");

                    // Adding Body                     
                    foreach (DataRow dr in dt.Rows)
                    {
                        strng.AppendLine("<tr>");
                        foreach (DataColumn dr1 in dt.Columns)
                        {
                            string strStylealign = string.Empty;
                            dynamic fieldvalues = string.Empty;
                            // Only decimal and int columns are formatted and right-aligned, so an
                            // int 7 is shown as "7.00". Other numeric types, such as double, are
                            // written as they are. A null in a formatted column fails to parse and
                            // empties the result.
                            if (dr1.DataType == typeof(decimal) || dr1.DataType == typeof(int))
                            {
                                fieldvalues = String.Format("{0:0.00}", Convert.ToDecimal(dr[dr1.ColumnName].ToString()));
                                strStylealign = "style='text-align:right;'";
                            }
                            else
                            {
                                fieldvalues = dr[dr1.ColumnName].ToString();
                            }                            
                            strng.AppendLine("<td  " + strStylealign + ">");                            
                            strng.AppendLine(fieldvalues);                            
                            strng.AppendLine("</td>");
                        }                       
                        strng.AppendLine("</tr>");                        
                    }
                }
                ReportReturnValues objlov = new ReportReturnValues();
                objlov.reportheader = strnghead.ToString();
                objlov.reportbody = strng.ToString();                
                reportvalues.Add(objlov);
            }
            catch (Exception exp)
            {
                WebLog.writeLog(exp);
            }
            return reportvalues;
        }
        /// <summary>
        /// "numeric" gives two places, so "3.456" becomes "3.46". "int" rounds through decimal with
        /// ties to even, so 2.5 gives "2" and 3.5 gives "4". Any other format returns the text
        /// unchanged. Text that is not numeric under either format is logged and becomes an empty
        /// string, so the cell shows blank.
        /// </summary>
        public static string ReportColumnFormat(string fieldvalues, string columnformat)
        {
            string fieldvalue = string.Empty;
            try
            {
                if (columnformat =="numeric")
                {
                    fieldvalue = String.Format("{0:0.00}", Convert.ToDecimal(fieldvalues));
                }
                else if(columnformat == "int")
                {
                    decimal displayvalues = Convert.ToDecimal(fieldvalues);
                    fieldvalue= Convert.ToInt32(displayvalues).ToString();
                }
                else
                {
                    fieldvalue = fieldvalues;
                }                
            }
            catch (Exception exp)
            {
                WebLog.writeLog(exp);
            }
            return fieldvalue;
        }
        
    }
}
