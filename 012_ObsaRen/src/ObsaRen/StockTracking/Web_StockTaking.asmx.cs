/*
 * Serves the web methods behind a stock-taking screen: product and batch lookups, the user's
 * stock-taking header state, saving counted quantities, closing or clearing a session, and report
 * and filter lists. Every method takes a JSON object in the headerdata string, strips square
 * brackets and reads fields by name. It then builds a SQL command text by concatenation through
 * SqlText and SqlNumber and maps the returned rows into the all-string classes declared at the
 * end, with numbers and dates already formatted. Errors raised inside each try block go to the
 * stock-taking error log, and the caller gets whatever was gathered so far: a partial or empty
 * list, or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Data;
using System.Globalization;

using Calleria.Tools.Common;

namespace ObsaRen.StockTracking {
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class Stocktaking : System.Web.Services.WebService {
        /// <summary>
        /// One ASPCommon per service instance; in this class only SaveOrder uses it, to hand the
        /// save payload on.
        /// </summary>
        ASPCommon cls = new ASPCommon();

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each apostrophe, so
        /// O'Neil becomes O''Neil; null becomes an empty string rather than throwing.
        /// </summary>
        private static string SqlText(string value) {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts only text that parses as a 64-bit integer and re-emits it in invariant form, so
        /// "42" or " -7 " come out as 42 and -7. Text such as "4.5", "abc" or an empty string
        /// throws FormatException, and values beyond the long range throw OverflowException; both
        /// are logged by the calling method's catch.
        /// </summary>
        private static string SqlNumber(string value) {
            return long.Parse(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        [WebMethod]
        public List<ProductParameters> GetProductList(string headerdata) {

            // Removing every bracket lets a one-element JSON array such as [{...}] be parsed as a
            // single object by JObject.Parse.
            string StrRequest = headerdata.Replace("[", "").Replace("]", "");
            // These reads run before the try block, so malformed JSON, or a missing key (whose
            // null token then fails on ToString), throws out of the web method instead of being
            // logged. The same holds in GetBatchList and GetStockStatus.
            string searchtext = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["searchtext"].ToString();
            string companyid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["companyid"].ToString();
            string mfrid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["mfrid"].ToString();
            string rackid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["rackid"].ToString();
            string pcatid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["pcatid"].ToString();

            List<ProductParameters> pdtparameters = new List<ProductParameters>();

            try {

                // Argument order for the procedure is search text, company id as a bare number,
                // then category, manufacturer and rack ids as quoted text.
                string query = "usp_web_stock_taking_product_list '" + SqlText(searchtext) + "'," + SqlNumber(companyid) + ",'" + SqlText(pcatid) + "','" + SqlText(mfrid) + "','" + SqlText(rackid) + "'";

                DataTable dt = Calleria.Tools.Common.SQLDT.dataTable(query, Calleria.Tools.Common.SQLConnection.getServerConnection(), 500);
                if (dt.Rows.Count > 0) {
                    ProductParameters parameters;
                    foreach (DataRow dr in dt.Rows) {
                        parameters = new ProductParameters();
                        // The display name is the product name and its pack joined by a single
                        // space.
                        parameters.prod_name = dr["prod_name"].ToString() + " " + dr["prod_pack"].ToString();
                        parameters.prod_code = dr["prod_code"].ToString();
                        parameters.prod_mfrshortname = dr["prod_mfrshortname"].ToString();
                        parameters.prod_cmpshortname = dr["prod_cmpshortname"].ToString();
                        parameters.prod_showingcount = dr["topcount"].ToString();
                        // The count goes through decimal and a grouping pattern, so 1234567 prints
                        // with group separators from the current culture, and a count of 0 prints
                        // as an empty string because the pattern has only # digits.
                        parameters.prod_productcount = Convert.ToDecimal(dr["prod_count"]).ToString("#,##,###");

                        pdtparameters.Add(parameters);
                    }
                }
            }
            catch (Exception ex) {
                new Log().WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
            }
            return pdtparameters;
        }

        [WebMethod]
        public List<BatchParameters> GetBatchList(string headerdata) {
            string StrRequest = headerdata.Replace("[", "").Replace("]", "");
            string productcode = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["productcode"].ToString();

            string batchid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["batchid"].ToString();

            string userid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["userid"].ToString();
            List<BatchParameters> bchparameters = new List<BatchParameters>();

            try {
                // An empty user id is sent as 0 instead of going through SqlNumber, which would
                // throw on empty text.
                string query = "usp_web_stock_taking_batch_list '" + SqlText(productcode) + "','" + SqlText(batchid) + "'," + (userid == "" ? "0" : SqlNumber(userid));
                DataTable dt = Calleria.Tools.Common.SQLDT.dataTable(query, Calleria.Tools.Common.SQLConnection.getServerConnection(), 500);

                if (dt.Rows.Count > 0) {
                    BatchParameters parameters;
                    foreach (DataRow dr in dt.Rows) {
                        parameters = new BatchParameters();
                        parameters.bat_batchno = dr["bat_batchno"].ToString();
                        parameters.bat_expiry = dr["bat_expiry"].ToString();
                        // "#.00" always keeps two decimals but drops a zero integer part: 5 gives
                        // 5.00, 0.5 gives .50 and 0 gives .00.
                        parameters.bat_mrp = Convert.ToDecimal(dr["bat_mrp"]).ToString("#.00");
                        parameters.bat_salesrate = Convert.ToDecimal(dr["bat_salerate"]).ToString("#.00");
                        parameters.bat_godown_name = dr["bat_godown_name"].ToString();
                        parameters.bat_batchid = dr["bat_batchid"].ToString();
                        // A quantity already counted for this batch is shown with two decimals;
                        // zero or negative shows as blank. A null taking_qty converts from an
                        // empty string and throws, which ends the loop and returns only the rows
                        // added before it.
                        parameters.taking_qty = (Convert.ToDecimal(dr["taking_qty"].ToString()) > 0 ? Convert.ToDecimal(dr["taking_qty"]).ToString("#.00") : "");
                        bchparameters.Add(parameters);
                    }
                }
            }
            catch (Exception ex) {
                new Log().WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
            }
            return bchparameters;
        }
        [WebMethod]
        public List<Stockstatus> GetStockStatus(string headerdata) {
            string StrRequest = headerdata.Replace("[", "").Replace("]", "");
            string userid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["userid"].ToString();
            string cmpid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["cmpid"].ToString();
            string tag = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["tag"].ToString();

            List<Stockstatus> objStockStatus = new List<Stockstatus>();
            try {
                string query = "select * from web_stock_taking_header where wsth_userid=" + SqlNumber(userid) + " and wsth_companyid=" + SqlNumber(cmpid);
                // With tag "s" in any case, only headers whose status is 'O' are returned; any
                // other tag returns all headers of this user and company.
                query = tag.ToLower().Equals("s") ? query + " and wsth_status='O'" : query;
                DataTable dt = Calleria.Tools.Common.SQLDT.dataTable(query, Calleria.Tools.Common.SQLConnection.getServerConnection(), 500);
                if (dt.Rows.Count > 0) {
                    Stockstatus objstock;
                    foreach (DataRow dr in dt.Rows) {
                        objstock = new Stockstatus();
                        objstock.transid = dr["wsth_id"].ToString();
                        objstock.date = Convert.ToDateTime(dr["wsth_date"]).ToString("dd-MM-yyyy");
                        objstock.transtatus = dr["wsth_status"].ToString();
                        objStockStatus.Add(objstock);
                    }
                }
                else {
                    // With no header found, a single placeholder is returned: transaction id 0,
                    // today's date and status OPEN, so the client always receives one entry to
                    // start from.
                    Stockstatus objstock = new Stockstatus();
                    objstock.transid = "0";
                    objstock.date = DateTime.Now.ToString("dd-MM-yyyy");
                    objstock.transtatus = "OPEN";
                    objStockStatus.Add(objstock);
                }
            }
            catch (Exception ex) {
                new Log().WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
            }
            return objStockStatus;
        }

        [WebMethod]
        public List<SaveInfo> SaveOrder(string headerdata) {
            List<SaveInfo> _orderinfo = new List<SaveInfo>();
            try {
                // The bracket-stripped JSON goes whole to SaveStockTaking, and its result is
                // returned as text. If that call throws or returns null, the list comes back empty
                // rather than holding a SaveInfo.
                object output = cls.SaveStockTaking(headerdata.Replace("[", "").Replace("]", ""));
                SaveInfo savemsg = new SaveInfo();
                savemsg.stroutput = output.ToString();
                // errormessage is always empty here; failures are reported only through the log.
                savemsg.errormessage = "";
                _orderinfo.Add(savemsg);
            }
            catch (Exception ex) {
                new Log().WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
            }
            return _orderinfo;
        }

        [WebMethod]
        public bool StatusClose(string headerdata) {

            bool output = false;
            try {
                string StrRequest = headerdata.Replace("[", "").Replace("]", "");
                string cmpid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["companyid"].ToString();
                string userid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["userid"].ToString();

                // Marks every header of this user and company as 'CL', not just one transaction.
                // The update runs through the same dataTable helper used for queries, and true is
                // returned once it completes without an exception.
                string query = "update web_stock_taking_header set wsth_status='CL' where wsth_userid=" + SqlNumber(userid) + " and wsth_companyid=" + SqlNumber(cmpid);
                Calleria.Tools.Common.SQLDT.dataTable(query, Calleria.Tools.Common.SQLConnection.getServerConnection(), 500);
                output = true;
            }
            catch (Exception ex) {
                new Log().WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
            }
            return output;
        }
        [WebMethod]
        public bool ClearTransaction(string headerdata) {
            bool output = false;

            try {
                string StrRequest = headerdata.Replace("[", "").Replace("]", "");
                string cmpid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["companyid"].ToString();
                string userid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["userid"].ToString();
                string tid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["transid"].ToString();

                // Details must go first: their delete only matches rows whose header still exists
                // and belongs to this user and company. If the header were deleted first, the
                // subquery would find nothing and the detail rows would remain.
                string query1 = "delete from  web_stock_taking_detail where  wstd_wsth_id=" + SqlNumber(tid) + " and wstd_wsth_id in (select wsth_id from web_stock_taking_header where wsth_userid=" + SqlNumber(userid) + " and wsth_companyid=" + SqlNumber(cmpid) + ")";
                Calleria.Tools.Common.SQLDT.dataTable(query1, Calleria.Tools.Common.SQLConnection.getServerConnection(), 500);

                // The header is removed only when id, user and company all match, so a transaction
                // id belonging to another user deletes nothing.
                string query = " delete from web_stock_taking_header where wsth_userid=" + SqlNumber(userid) + " and wsth_companyid=" + SqlNumber(cmpid) + " and wsth_id=" + SqlNumber(tid);
                Calleria.Tools.Common.SQLDT.dataTable(query, Calleria.Tools.Common.SQLConnection.getServerConnection(), 500);
                output = true;
            }
            catch (Exception ex) {
                new Log().WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
            }
            return output;
        }

        [WebMethod]
        public List<ReportHeader> GetReportHeader(string headerdata) {
            List<ReportHeader> objReportheader = new List<ReportHeader>();
            try {
                string StrRequest = headerdata.Replace("[", "").Replace("]", "");
                string userid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["userid"].ToString();


                // The same procedure feeds both reports. Here the first argument is 0 and the user
                // id is second, and the rows read carry header, user name, company name and
                // total-row columns.
                string query = "exec usp_web_stock_taking_data 0," + SqlNumber(userid);


                DataTable dt = Calleria.Tools.Common.SQLDT.dataTable(query, Calleria.Tools.Common.SQLConnection.getServerConnection(), 500);
                if (dt.Rows.Count > 0) {
                    ReportHeader objHeader;
                    foreach (DataRow dr in dt.Rows) {
                        objHeader = new ReportHeader();
                        objHeader.wsth_id = dr["wsth_id"].ToString();
                        objHeader.wsth_date = Convert.ToDateTime(dr["wsth_date"]).ToString("dd-MM-yyyy");
                        objHeader.wsth_status = dr["wsth_status"].ToString();
                        objHeader.wsth_uname = dr["um_name"].ToString();
                        objHeader.wsth_companyname = dr["cmp_name"].ToString();
                        objHeader.totalrows = dr["totalrows"].ToString();
                        objReportheader.Add(objHeader);
                    }
                }
            }
            catch (Exception ex) {
                new Log().WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
            }
            return objReportheader;
        }

        [WebMethod]
        public List<ReportDetail> GetReportDetails(string headerdata) {
            List<ReportDetail> objReportDetail = new List<ReportDetail>();

            try {
                string StrRequest = headerdata.Replace("[", "").Replace("]", "");
                string tid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["transid"].ToString();


                // For details the transaction id is first and the second argument is 0, and each
                // row is one counted batch.
                string query = "exec usp_web_stock_taking_data " + SqlNumber(tid) + ",0";


                DataTable dt = Calleria.Tools.Common.SQLDT.dataTable(query, Calleria.Tools.Common.SQLConnection.getServerConnection(), 500);
                if (dt.Rows.Count > 0) {
                    ReportDetail objDetail;
                    foreach (DataRow dr in dt.Rows) {
                        objDetail = new ReportDetail();
                        objDetail.prod_name = dr["prod_name"].ToString();
                        objDetail.bat_batchno = dr["bat_batchno"].ToString();
                        // Expiry is reduced to a two-digit month and a two-digit year; a null
                        // expiry makes Convert.ToDateTime return its minimum value instead of
                        // throwing.
                        objDetail.bat_expiry = Convert.ToDateTime(dr["bat_expiry"]).ToString("MM-yy");
                        objDetail.bat_mrp = Convert.ToDecimal(dr["bat_mrp"]).ToString("#.00");
                        objDetail.godown_name = dr["godown_name"].ToString();
                        objDetail.bat_salrate = Convert.ToDecimal(dr["bat_salerate"]).ToString("#.00");
                        objDetail.bat_qty = Convert.ToDecimal(dr["wstd_qty"]).ToString("#.00");
                        objReportDetail.Add(objDetail);
                    }
                }
            }
            catch (Exception ex) {
                new Log().WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
            }
            return objReportDetail;
        }

        [WebMethod]
        public List<FilterDetails> GetFilterRecords(string headerdata) {

            List<FilterDetails> objfilter = new List<FilterDetails>();

            try {
                string StrRequest = headerdata.Replace("[", "").Replace("]", "");
                string cmpid = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["cmpid"].ToString();
                string type = Newtonsoft.Json.Linq.JObject.Parse(StrRequest)["type"].ToString();


                // All three lookups use fixed company filters (1, or 0 and 1) and active flags
                // rather than anything read from the request.
                string qrymfr = "select  Mfr_Code,Mfr_Name from Mfr_Master where Mfr_CompanyID=1 and Mfr_ActiveMode=1 order by Mfr_Name";
                string qryrack = "select rack_id,Rack_Name from Rack_Master where Rack_Companyid in(0,1) and Rack_Active=1 order by Rack_Name";
                string qryitemcat = "select pcat_code,pcat_name from Prod_Category where PCat_CompanyID in(0,1) order by pcat_name";

                // "mfr" selects manufacturers and "rack" selects racks, both matched
                // case-insensitively; any other type, including an empty one, falls through to
                // product categories.
                string query = (type.ToLower().Equals("mfr") ? qrymfr : type.ToLower().Equals("rack") ? qryrack : qryitemcat);

                DataTable dt = Calleria.Tools.Common.SQLDT.dataTable(query, Calleria.Tools.Common.SQLConnection.getServerConnection(), 500);

                if (dt.Rows.Count > 0) {
                    FilterDetails objdetails;
                    foreach (DataRow dr in dt.Rows) {
                        objdetails = new FilterDetails();
                        // Columns are read by position, so each lookup query must list its id
                        // column first and its name column second.
                        objdetails.FilterId = dr[0].ToString();
                        objdetails.FilterName = dr[1].ToString();
                        objfilter.Add(objdetails);
                    }
                }
            }
            catch (Exception ex) {
                new Log().WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
            }
            return objfilter;
        }
    }

    /// <summary>
    /// One product row for the picker; every value is already text, with name and pack joined and
    /// the count preformatted.
    /// </summary>
    public class ProductParameters {
        public string prod_name { get; set; }
        public string prod_code { get; set; }
        public string prod_mfrshortname { get; set; }
        public string prod_cmpshortname { get; set; }

        public string prod_showingcount { get; set; }
        public string prod_productcount { get; set; }
    }

    /// <summary>
    /// One batch of a product, with prices to two decimals and taking_qty blank when nothing
    /// positive has been counted yet.
    /// </summary>
    public class BatchParameters {
        public string bat_batchno { get; set; }
        public string bat_expiry { get; set; }
        public string bat_mrp { get; set; }
        public string bat_salesrate { get; set; }
        public string bat_godown_name { get; set; }
        public string bat_batchid { get; set; }

        public string taking_qty { get; set; }
    }

    /// <summary>
    /// One stock-taking header as seen by the client: id, date as day-month-year and raw status
    /// text, or the OPEN placeholder with id 0.
    /// </summary>
    public class Stockstatus {
        public string transid { get; set; }
        public string date { get; set; }
        public string transtatus { get; set; }
    }

    /// <summary>
    /// Result of SaveOrder; stroutput holds the text of whatever SaveStockTaking returned.
    /// </summary>
    public class SaveInfo {
        public string stroutput { get; set; }
        public string errormessage { get; set; }
    }

    /// <summary>
    /// One header line of the report; totalrows is passed through from the procedure's result as
    /// text.
    /// </summary>
    public class ReportHeader {
        public string wsth_id { get; set; }
        public string wsth_date { get; set; }
        public string wsth_status { get; set; }
        public string wsth_uname { get; set; }
        public string wsth_companyname { get; set; }

        public string totalrows { get; set; }
    }

    /// <summary>
    /// One counted batch in a report, with expiry as month-year and money and quantity fields to
    /// two decimals.
    /// </summary>
    public class ReportDetail {

        public string prod_name { get; set; }
        public string bat_batchno { get; set; }
        public string bat_mrp { get; set; }
        public string bat_expiry { get; set; }
        public string godown_name { get; set; }
        public string bat_salrate { get; set; }
        public string bat_qty { get; set; }
    }

    /// <summary>
    /// Generic id-and-name pair shared by the manufacturer, rack and category lookups.
    /// </summary>
    public class FilterDetails {
        public string FilterId { get; set; }
        public string FilterName { get; set; }
    }
}
