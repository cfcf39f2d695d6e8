/*
 * Runs a list-of-values lookup described by a JSON request and returns the resulting rows as JSON
 * text. The request's lovid selects a stored query template through the "getlovquery" procedure.
 * Placeholders in that template are filled with parameter names or the request's condition text,
 * then the query runs with company, product and filter parameters, and webcommon.DataTableToJson
 * serializes the result. Any error is logged and yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Net.Mail;
using System.Security.Cryptography;
using Calleria;
using System.Data.SqlClient;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

    public class MobileLOVCommon
    {
        /// <summary>
        /// Every square bracket is stripped from the input so that a one-element JSON array parses
        /// as a single object.
        /// </summary>
        public static string ExecuteLovQuery(string headerdata)
        {
            string jsonresult = string.Empty;
            try
            {
                string jsondata = headerdata.Replace("[", "").Replace("]", "");
                string lovid = JObject.Parse(jsondata)["lovid"].ToString();
                string companyid = JObject.Parse(jsondata)["companyid"].ToString();
                string condition = JObject.Parse(jsondata)["defaultcondition"].ToString();
                string columns = JObject.Parse(jsondata)["columns"].ToString();
                string top = JObject.Parse(jsondata)["top"].ToString();
                string filtertext = JObject.Parse(jsondata)["filtertext"].ToString();
                string filllov = JObject.Parse(jsondata)["searchbycolumns"].ToString();
                string productid = JObject.Parse(jsondata)["params"].ToString();

                // When filter text is given, the searchbycolumns fragment is appended to the
                // condition, with "filter@" renamed to "@filtertext". That parameter is sent with
                // "%" appended, so "ab" is passed as "ab%".
                if (filtertext.Length > 0)
                {
                    condition += filllov.Replace("filter@", "@filtertext");
                }
                // An empty columns value passes null to DataTableToJson in place of a column list.
                var clms = columns == "" ? null : columns.Split(',').ToList();
                // An empty lovid returns "" before any database call is made.
                if (lovid == "") return "";
                List<object> parameters = new List<object>();
                parameters.Add(lovid);
                parameters.Add("");
                DataSet ds = QueryExecuteObject.dataSet("getlovquery ", parameters);
                if (ds.Tables.Count > 0)
                {
                    // A top of "50" gives "select top 50 …", while "0" or a negative value adds no
                    // TOP. A non-numeric top throws, and the catch turns that into an empty
                    // result.
                    string sqlbind = "select " + (Int32.Parse(top) > 0 ? "top " + top : "") + " " + ds.Tables[0].Rows[0]["Query"].ToString().Trim()
                        .Replace("<<COMPANYCODE>>", "@companyid")
                        .Replace("<<defaultcondition>>", condition)
                        .Replace("<<PRODUCTCODE>>", "@productcode")
                        .Replace("<<companyid>>", "@companyid");
                    string sqlorder = " order by " + ds.Tables[0].Rows[0]["Orderby"].ToString().Trim().Replace("<<companyid>>", "@companyid");
                    string groupby = ds.Tables[0].Rows[0]["GroupByClm"].ToString();
                    string query = sqlbind + groupby + sqlorder;
                    DataTable dttable = QueryExecuteObject.dataTable(query, new SqlParameter("@companyid", companyid), new SqlParameter("@productcode", productid), new SqlParameter("@filtertext", filtertext + "%"));
                    jsonresult = webcommon.DataTableToJson(dttable, clms);
                }
            }

            catch (Exception ex)
            {

                WebLog.writeLog(ex);
            }
            return jsonresult;
        }

    }
