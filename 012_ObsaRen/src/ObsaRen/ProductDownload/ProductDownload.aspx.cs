/*
 * Backs a product-download page with static page methods called from script. Several methods fetch
 * product, manufacturer and master data from a CRM service whose host is read from the install
 * settings. They return the raw response text. One method runs a stored procedure and
 * hand-serializes the resulting table to JSON. The rest manage staging JSON files named
 * type_filename.json under the application's ProductDownload folder, resolved through
 * GetJsonFilePath: SaveJsonFile prepends objects to them, CheckExisitingJsonFile and ReadJsonFile
 * inspect them, EmptySaveJsonFile blanks them and DeleteJsonFile removes them. Failures are mostly
 * logged to the ProductDownload log and a default value is returned instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Calleria.Tools.Common;
using System.Web.Hosting;
using System.Web.Services;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net;

namespace ObsaRen.ProductDownload
{    
    public class ProductDownload : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {         
        }

        /// <summary>
        /// Sends the fixed body "abc" with the GET verb to a fixed report endpoint and returns the
        /// response text. Any exception is swallowed and an empty string is returned.
        /// </summary>
        [WebMethod]
        public static string TestURL()
        {
            string _data = String.Empty;
            try
            {
                WebClient client = new WebClient();
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Encoding = System.Text.Encoding.UTF8;
                // SecurityProtocol is a static ServicePointManager setting, so forcing TLS 1.2
                // here applies to every later outbound connection in the process, not only this
                // client.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                string url = "https://reports.example/BCWService.svc/sendcollectionreportmail/";
                _data = client.UploadString(url, "GET", "abc");
                client.Dispose();
            }
            catch (Exception ex)
            {
            }
            return _data;
        }

        /// <summary>
        /// Reads the vertical id from registration_master and requests the product types for it
        /// from the CRM service. Only WebException is caught, so a failing query or a null scalar
        /// result reaches the caller as an exception.
        /// </summary>
        [WebMethod]
        public static string VProductType()
        {
            string _data = string.Empty;
            try
            {
                string pusint_Query = "select rm_vertical_id from registration_master with(nolock)";
                object verticalid = SQLCMD.executeScalar(pusint_Query, SQLConnection.getServerConnection(500, ""), 500);

                WebClient client = new WebClient();
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Encoding = System.Text.Encoding.UTF8;

                // The CrmUrl setting holds only the host part; the scheme is prepended and the
                // vertical id becomes the last path segment. For example, id 3 makes the path end
                // in /VProductType/3.
                string url = "http://" + SetupConfigIni.read("CrmUrl", "InstallSettings") + "/crmService.svc/VProductType/" + verticalid.ToString();
                
                _data = client.DownloadString(url);
                client.Dispose();
            }
            catch (WebException ex)
            {
                Log log = new Log();

                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return _data;
        }

        /// <summary>
        /// Posts the caller's JSON string unchanged to the CRM VProductMFRMaster operation and
        /// returns the response body. On a WebException the message is logged and an empty string
        /// is returned.
        /// </summary>
        [WebMethod]
        public static string VProductMFRMaster(string objdata)
        {
            string _data = "";
            try
            {
                WebClient client = new WebClient();
                client.Headers[HttpRequestHeader.ContentType] = "application/json";

                client.Encoding = System.Text.Encoding.UTF8;

                string url = "http://" + SetupConfigIni.read("CrmUrl", "InstallSettings") + "/crmService.svc/VProductMFRMaster";
                _data = client.UploadString(url, "POST", objdata);
                client.Dispose();
            }
            catch (WebException ex)
            {
                Log log = new Log();

                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return _data;
        }

        /// <summary>
        /// Same pattern as VProductMFRMaster, but posts to the VProductAllInfoData operation.
        /// </summary>
        [WebMethod]
        public static string VProductAndCategoryMasterList(string objdata)        {
            string _data = "";
            try
            {
                WebClient client = new WebClient();
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Encoding = System.Text.Encoding.UTF8;

                string url = "http://" + SetupConfigIni.read("CrmUrl", "InstallSettings") + "/crmService.svc/VProductAllInfoData";
                _data = client.UploadString(url, "POST", objdata);
                client.Dispose();
            }
            catch (WebException ex)
            {
                Log log = new Log();

                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return _data;
        }

        /// <summary>
        /// Runs usp_Web_DefaProdImpTool_master_table_lov for the lovid and cmpid in headerdata and
        /// returns the rows as a JSON array string. A result with no rows yields an empty string
        /// rather than [].
        /// </summary>
        [WebMethod]
        public static string Get_MasterTable_LovDetails(string headerdata)
        {
            string _data = "";
            try
            {
                // The payload arrives as a one-element JSON array; stripping every bracket leaves
                // a bare object, and brackets inside values are stripped too.
                string headerjson = headerdata.Replace("[", "").Replace("]", "");
                string lovid = JObject.Parse(headerjson)["lovid"].ToString();
                string cmpid = JObject.Parse(headerjson)["cmpid"].ToString();

                // Both values are spliced into the SQL text as quoted literals, with each single
                // quote doubled so the value stays one literal. For example, it's becomes 'it''s'.
                string pusint_Query = "exec usp_Web_DefaProdImpTool_master_table_lov '" + lovid.Replace("'", "''") + "','" + cmpid.Replace("'", "''") + "'";
                DataTable pus_Qry_dt = SQLDT.dataTable(pusint_Query, SQLConnection.getServerConnection(500, ""), 500);
                _data = DatatableToJsonValues(pus_Qry_dt);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return _data;
        }

        /// <summary>
        /// Builds JSON by string concatenation: one object per row, with column names as keys. An
        /// empty table yields an empty string, and after an exception the partly built text is
        /// returned.
        /// </summary>
        public static string DatatableToJsonValues(DataTable dt)
        {
            string retValue = string.Empty;
            try
            {
                if (dt.Rows.Count > 0)
                {
                    retValue += @"[";
                    foreach (DataRow dr in dt.Rows)
                    {
                        retValue += @"{";
                        foreach (DataColumn dc in dt.Columns)
                        {
                            retValue += "\"" + dc.ColumnName.ToString() + "\"";
                            retValue += ":";
                            // DBNull in a non-string column is written as the JSON literal null.
                            // In a string column it falls through to the string branch and, since
                            // DBNull converts to an empty string, becomes "".
                            if (dr[dc.ColumnName] == DBNull.Value && typeof(string) != dc.DataType)
                            {
                                retValue += "null";
                            }
                            else if ((typeof(int) == dc.DataType) || (typeof(Int64) == dc.DataType) || (typeof(decimal) == dc.DataType))
                            {
                                retValue += dr[dc.ColumnName].ToString();
                            }
                            else if (typeof(string) == dc.DataType)
                            {
                                // Instead of escaping, backslashes become forward slashes and
                                // double quotes are dropped. A value C:\x "y" is written as "C:/x
                                // y".
                                string q1 = @"\";
                                string q2 = @"/";
                                string q3 = "\"";
                                string q4 = "";
                                retValue += "\"" + dr[dc.ColumnName].ToString().Replace(q1, q2).Replace(q3, q4) + "\"";
                            }
                            else
                            {
                                // Every other type, such as dates or booleans, is quoted with the
                                // same character substitutions as strings.
                                retValue += "\"" + dr[dc.ColumnName].ToString().Replace(@"\", @"/").Replace("\"", "") + "\"";
                            }
                            retValue += ",";
                        }
                        // Drops the comma after the last field before closing the object; the
                        // matching trim after the row loop drops the comma after the last object.
                        // A row with id 5 and name ab gives [{"id":5,"name":"ab"}].
                        retValue = retValue.TrimEnd(',');
                        retValue += @"},";
                    }
                    retValue = retValue.TrimEnd(',');
                    retValue += "]";
                }
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return retValue;
        }

        /// <summary>
        /// Resolves newFile inside the ProductDownload folder under path and throws
        /// ArgumentException unless the result lies beneath that folder. The check is
        /// case-insensitive. Path.GetFullPath collapses .. segments, so
        /// Pharmacy_..\..\web.config.json resolves above the folder and is rejected, while
        /// Pharmacy_list.json passes.
        /// </summary>
        private static string GetJsonFilePath(string path, string newFile)
        {
            string baseDir = Path.GetFullPath(path + "\\ProductDownload\\");
            string fullPath = Path.GetFullPath(baseDir + newFile);
            // The length test rejects a name that resolves to the folder itself.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || fullPath.Length == baseDir.Length)
            {
                throw new ArgumentException("Invalid file name.");
            }
            return fullPath;
        }

        /// <summary>
        /// Merges headerdata, a comma-separated run of JSON objects, into the staging file named by
        /// the type and filename fields of type. Returns false only when an exception was caught
        /// and logged.
        /// </summary>
        [WebMethod]
        public static bool SaveJsonFile(string headerdata, string type)
        {
            bool retJsoinFile = true;
            try
            {
                string typejson = type.Replace("[", "").Replace("]", "");
                string mtype = JObject.Parse(typejson)["type"].ToString();
                string filename = JObject.Parse(typejson)["filename"].ToString();
                string newFile = mtype + "_" + filename + ".json";
                string path = HostingEnvironment.ApplicationPhysicalPath;
                string getPath = GetJsonFilePath(path, newFile);

                if (!File.Exists(getPath))
                {
                    using (FileStream fs = File.Create(getPath))
                    {

                        // A new file gets the objects wrapped in a single array, after one
                        // trailing comma is removed.
                        byte[] title = new System.Text.UTF8Encoding(true).GetBytes("[" + headerdata.TrimEnd(',') + "]");
                        fs.Write(title, 0, title.Length);
                    }
                }
                else
                {
                    // For an existing file, the new objects go before the stored text, every
                    // bracket in the combined text is stripped, and one pair is re-added. So
                    // stored [{"a":1}] plus {"b":2} becomes [{"b":2},{"a":1}]. A file holding only
                    // whitespace, as EmptySaveJsonFile leaves it, is overwritten with just the new
                    // data.
                    string exisitingvalues = File.ReadAllText(getPath).Trim();
                    if (exisitingvalues != "")
                    {
                        headerdata = headerdata + "," + File.ReadAllText(getPath).Trim();
                    }
                    StreamWriter file = new StreamWriter(getPath);
                    string jData = "[" + headerdata.Replace("[", "").Replace("]", "").Trim() + "]";
                    file.WriteLine(jData.Trim());
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
                retJsoinFile = false;
            }
            return retJsoinFile;
        }

        /// <summary>
        /// Reports whether the staging file for the given type and filename exists. A rejected name
        /// or malformed JSON is logged and reported as false.
        /// </summary>
        [WebMethod]
        public static bool CheckExisitingJsonFile(string headerdata)
        {
            bool retVal = false;
            try
            {
                string headerjson = headerdata.Replace("[", "").Replace("]", "");
                string type = JObject.Parse(headerjson)["type"].ToString();
                string filename = JObject.Parse(headerjson)["filename"].ToString();
                string newFile = type + "_" + filename + ".json";
                string path = HostingEnvironment.ApplicationPhysicalPath;
                string getPath = GetJsonFilePath(path, newFile);
                if (File.Exists(getPath))
                {
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the stored file text as it is on disk. A missing file or a rejected name gives
        /// an empty string.
        /// </summary>
        [WebMethod]
        public static string ReadJsonFile(string headerdata)
        {
            string retJsoinFile = String.Empty;
            try
            {
                string headerjson = headerdata.Replace("[", "").Replace("]", "");
                string type = JObject.Parse(headerjson)["type"].ToString();
                string filename = JObject.Parse(headerjson)["filename"].ToString();
                string newFile = type + "_" + filename + ".json";
                string path = HostingEnvironment.ApplicationPhysicalPath;
                string getPath = GetJsonFilePath(path, newFile);
                if (File.Exists(getPath))
                {
                    retJsoinFile = File.ReadAllText(getPath);
                }
                retJsoinFile.Replace("[", "").Replace("]", "");
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return retJsoinFile;
        }

        /// <summary>
        /// Blanks an existing staging file by overwriting it with only a line terminator. A missing
        /// file is not created, and the method still returns true.
        /// </summary>
        [WebMethod]
        public static bool EmptySaveJsonFile(string headerdata, string type)
        {
            bool retJsoinFile = true;
            try
            {
                string typejson = type.Replace("[", "").Replace("]", "");
                string mtype = JObject.Parse(typejson)["type"].ToString();
                string filename = JObject.Parse(typejson)["filename"].ToString();
                string newFile = mtype + "_" + filename + ".json";
                string path = HostingEnvironment.ApplicationPhysicalPath;
                string getPath = GetJsonFilePath(path, newFile);

                if (File.Exists(getPath))
                {
                    StreamWriter file = new StreamWriter(getPath);
                    string jData = "";
                    file.WriteLine(jData.Trim());
                    file.Close();
                }
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
                retJsoinFile = false;
            }
            return retJsoinFile;
        }

        /// <summary>
        /// Deletes the staging file. Returns true only when the file existed and was removed.
        /// </summary>
        [WebMethod]
        public static bool DeleteJsonFile(string headerdata)
        {
            bool retBoolean = false;
            try
            {
                string headerjson = headerdata.Replace("[", "").Replace("]", "");
                string type = JObject.Parse(headerjson)["type"].ToString();
                string filename = JObject.Parse(headerjson)["filename"].ToString();
                string newFile = type + "_" + filename + ".json";
                string path = HostingEnvironment.ApplicationPhysicalPath;
                string getPath = GetJsonFilePath(path, newFile);
                if (File.Exists(getPath))
                {
                    File.Delete(getPath);
                    retBoolean = true;
                }
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return retBoolean;
        }

        /// <summary>
        /// Reads the fixed Pharmacy_ProductDownload.json file from the ProductDownload folder and
        /// deserializes it as a table. The fixed name builds the path directly, without
        /// GetJsonFilePath. If deserialization yields null, the empty table is returned.
        /// </summary>
        [WebMethod]
        public static DataTable JSONToDataTable(string headerdata)
        {
            DataTable retTable = new DataTable();
            try
            {
                string retJsoinFile = "";
                string path = HostingEnvironment.ApplicationPhysicalPath;
                string filename = "Pharmacy_ProductDownload";
                string getPath = path + "\\ProductDownload\\" + filename + ".json";
                if (File.Exists(getPath))
                {
                    retJsoinFile = File.ReadAllText(getPath);
                }
                retTable = (DataTable)JsonConvert.DeserializeObject(retJsoinFile, (typeof(DataTable))) ?? retTable;
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return retTable;
        }

        /// <summary>
        /// Passes the three JSON payloads to CalleriaProductImport.DataSaveToCalleria and returns
        /// its result string. If an exception is thrown, its message is returned in the same string
        /// instead.
        /// </summary>
        [WebMethod]
        public static string ProductSave(string productjsondata, string drugjsondata, string hsnjsondata)
        {
            string retVal = string.Empty;
            try
            {
                CalleriaProductImport vProductImport = new CalleriaProductImport();
                retVal = vProductImport.DataSaveToCalleria(productjsondata, drugjsondata, hsnjsondata);
            }
            catch (Exception ex)
            {
                retVal = ex.Message;
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ProductDownload, ex.Message); ;
            }
            return retVal;
        }

    }

    public class Foot
    {
        public Dictionary<string, object> HSNDetails { get; set; }
        public Dictionary<string, object> ProductDetails { get; set; }
    }

}
