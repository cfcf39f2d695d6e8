/*
 * Moves print profiles between this program and a remote HTTP service whose base address is read
 * from the options table. PrintProfileUpDownLoad resolves the customer code, builds a
 * WEBPrintProfileUploadDownload, and picks upload, list or download by the process type. Upload
 * and download serialize an objPrintProfile to JSON, post it through HttpURL, deserialize the
 * reply into the same type, and turn its error flag into an exception. The profile list comes back
 * as raw JSON text, which nRowsJSONToDataTable splits by hand into a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Data.SqlClient;
using GarreDor.Common;
using System.Text.RegularExpressions;
using System.Data;
namespace Calleria.PrintDesign
{
    public class PrintProfileExportImport
    {
        /// <summary>
        /// Selects one of the three branches in PrintProfileUpDownLoad; a value outside these
        /// leaves the result null.
        /// </summary>
        public enum PrintProfileProcessType { Upload, DownloadProfileList, DownloadProfileXML }
        /// <summary>
        /// Returns a bool for Upload, a DataTable or null for DownloadProfileList, and the profile
        /// XML string for DownloadProfileXML. A null customer code is looked up in the database
        /// first.
        /// </summary>
        public static object PrintProfileUpDownLoad(PrintProfileExportImport.PrintProfileProcessType pppt,string cppl_pph_ppf_desc,long cppl_pph_profileid,string cppl_pph_profilename,string cppl_xml, object cppl_crm_cust_code)
        {
            object rValue = null;
            SqlConnection sqlConn = null;
            try
            {
                try
                {
                    WEBPrintProfileUploadDownload oClient = new WEBPrintProfileUploadDownload(GlobalVariables.SqlConnectionString);

                    if (cppl_crm_cust_code == null)
                    {
                        sqlConn = new SqlConnection(GlobalVariables.SqlConnectionString);
                        sqlConn.Open();
                        // ExecuteScalar returns the first column of the first row with no filter;
                        // if the table is empty it returns null, and Convert.ToInt64(null) later
                        // yields 0.
                        cppl_crm_cust_code = new SqlCommand("select rm_customerid  from registration_master with(nolock)", sqlConn) { CommandTimeout = 500 }.ExecuteScalar();
                        sqlConn.Close();
                        sqlConn.Dispose();
                    }

                    // Upload and download send identical objects except cppl_getxmldata, which is
                    // false here and true for the download request.
                    if (pppt == PrintProfileProcessType.Upload)
                    {
                        rValue = oClient.Upload(new objPrintProfile()
                        {
                            cppl_crm_cust_code = Convert.ToInt64(cppl_crm_cust_code),
                            cppl_iserror = false,
                            cppl_message = string.Empty,
                            cppl_pph_ppf_desc = cppl_pph_ppf_desc,
                            cppl_pph_profileid = cppl_pph_profileid,
                            cppl_pph_profilename = cppl_pph_profilename,
                            cppl_xml = cppl_xml,
                            cppl_getxmldata=false
                        });
                    }
                    else if (pppt == PrintProfileProcessType.DownloadProfileList)
                    {
                        // The list call ignores every argument, including the customer code.
                        string rString = oClient.List();
                        rValue = nRowsJSONToDataTable(rString);
                    }
                    else if (pppt == PrintProfileProcessType.DownloadProfileXML)
                    {                        
                        rValue = oClient.Download(new objPrintProfile()
                        {
                            cppl_crm_cust_code = Convert.ToInt64(cppl_crm_cust_code),
                            cppl_iserror = false,
                            cppl_message = string.Empty,
                            cppl_pph_ppf_desc = cppl_pph_ppf_desc,
                            cppl_pph_profileid = cppl_pph_profileid,
                            cppl_pph_profilename = cppl_pph_profilename,
                            cppl_xml = cppl_xml,
                            cppl_getxmldata = true
                        });
                    }
                }
                catch (Exception ex) { throw ex; }                
            }
            finally
            {
                // The normal path already closed the connection, so this only acts when an
                // exception left it open; errors while closing are swallowed.
                try { if (sqlConn != null && sqlConn.State != ConnectionState.Closed) { sqlConn.Close(); sqlConn.Dispose(); sqlConn = null; } }
                catch { }
            }
            return rValue;
        }

        /// <summary>
        /// Expects a JSON array of flat objects with scalar values. Example: [{"a":"1","b":null}]
        /// gives one column pair a,b and one row with "1" and DBNull.
        /// </summary>
        private static DataTable nRowsJSONToDataTable(string jsonString)
        {
            // An empty array yields null rather than an empty table, so callers must handle null.
            if (jsonString.Trim().Equals("[]")) { return null; }
            DataTable dt = new DataTable();
            char delim = '[';
            string[] jsonResultArray = jsonString.Split(delim);

            // Keeps the text after the first '[', drops every ']', and splits rows on the "},{"
            // boundary between objects.
            string[] rowArray = System.Text.RegularExpressions.Regex.Split(jsonResultArray[1].Replace("]", ""), "},{");
            bool firstRow = false;
            string[] arrColName;
            List<object> rowColValues;
            foreach (string row in rowArray)
            {
                string r = row.Replace("{", "");
                r = r.Replace("}", "");
                // Normalizes spacing around commas between quoted values so the split on ,\" below
                // finds every field.
                r = r.Replace("\" , \"", "\",\"");
                r = r.Replace("\" ,\"", "\",\"");
                r = r.Replace("\", \"", "\",\"");
                arrColName = System.Text.RegularExpressions.Regex.Split(r, ",\"");
                rowColValues = new List<object>();

                foreach (string c in arrColName)
                {
                    if (c.Trim().Length > 0)
                    {
                        // Splitting on ':' also cuts values that contain colons, which the block
                        // below rejoins.
                        string[] colDetails = System.Text.RegularExpressions.Regex.Split(c, ":");
                        if (colDetails.Length > 0)
                        {
                            string colName = colDetails[0].Replace("\"", "").Trim();
                            string colValue = colDetails[1].Replace("\"", "").Trim();
                            // Example: "t":"10:30" splits into "t", "10 and 30", which rejoin as
                            // 10:30; backslashes are removed only in this branch.
                            if (colDetails.Length > 2)
                            {
                                colValue = "";
                                for (int i = 1; i < colDetails.Length; i++)
                                {
                                    if (colValue.Length > 0) { colValue += ":"; }
                                    colValue += colDetails[i].Replace("\"", "").Replace("\\", "");
                                }                                
                            }
                            // Quotes are already stripped, so both null and the string "null" in
                            // any case become DBNull.
                            if (colValue.ToLower().Equals("null"))
                            {
                                rowColValues.Add(DBNull.Value);
                            }
                            else
                            {
                                rowColValues.Add(colValue);
                            }
                            // Columns come from the first row only; later rows are added by
                            // position, so every object must list its fields in the same order.
                            if (!firstRow)
                            {
                                try
                                {
                                    if (!dt.Columns.Contains(colName)) { dt.Columns.Add(colName); }
                                }
                                catch (Exception)
                                {
                                    throw new Exception(string.Format("Error Parsing Column Name : {0}", c));
                                }
                            }
                        }
                    }
                }
                firstRow = true;
                dt.Rows.Add(rowColValues.ToArray());
            }
            return dt;
        }
    }
}

/// <summary>
/// Wraps the three service calls; each construction re-reads the base URL from the options table
/// into a static field shared by all instances.
/// </summary>
public class WEBPrintProfileUploadDownload
{
    private static object url;
    public WEBPrintProfileUploadDownload(string sqlconntionstring)
    {
        if (sqlconntionstring.Trim().Length > 0)
        {
            SqlConnection sqlconn = new SqlConnection(sqlconntionstring);
            try
            {
                sqlconn.Open(); url = new SqlCommand("select optdesc from options with(nolock) where optname='APIProfileExpImpURL'", sqlconn) { CommandTimeout = 500 }.ExecuteScalar();
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                if (sqlconn != null) { sqlconn.Close(); sqlconn.Dispose(); }
            }
        }
        // With an empty connection string no lookup runs, so the URL keeps the value from an
        // earlier instance, or becomes "" if there was none.
        url = url == null ? "" : url;
    }
    /// <summary>
    /// DataContractJsonSerializer writes each DataMember under its property name, which is the key
    /// format the service reply is read back with.
    /// </summary>
    private string objPrintProfile_To_JSON(objPrintProfile opp)
    {
        DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(objPrintProfile));
        MemoryStream stream = new MemoryStream();
        ser.WriteObject(stream, opp);
        return Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
    }

    private objPrintProfile json_To_objPrintProfile(string jsonData)
    {
        DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(objPrintProfile));
        MemoryStream stream=new MemoryStream(Encoding.UTF8.GetBytes(jsonData));            
        objPrintProfile objPP = (objPrintProfile)ser.ReadObject(stream);
        stream.Close();
        return objPP;
    }

    /// <summary>
    /// Posts the profile to the export/import endpoint; a reply with cppl_iserror set throws with
    /// the server's message, so the method returns true or throws.
    /// </summary>
    public bool Upload(objPrintProfile opp)
    {
        bool rValue = false;
        try
        {
            string rString = new HttpURL().Request(url.ToString() + "/printprofilexportimport", objPrintProfile_To_JSON(opp));                
            objPrintProfile objPP = json_To_objPrintProfile(rString);
            rValue = objPP.cppl_iserror ? false : true;
            if (objPP.cppl_iserror)
            {
                throw new Exception(objPP.cppl_message);
            }
        }
        catch (Exception ex) { throw ex; }
        return rValue;
    }

    /// <summary>
    /// Posts the request with cppl_getxmldata true and returns the cppl_xml field of the reply,
    /// throwing if the reply reports an error.
    /// </summary>
    public string Download(objPrintProfile opp)
    {
        string rString = string.Empty;
        try
        {
            rString = new HttpURL().Request(url.ToString() + "/printprofilexportimport", objPrintProfile_To_JSON(opp));
            objPrintProfile objPP = json_To_objPrintProfile(rString);
            if (objPP.cppl_iserror)
            {
                throw new Exception(objPP.cppl_message);
            }
            rString = objPP.cppl_xml;
        }
        catch (Exception ex) { throw ex; }
        return rString;
    }

    /// <summary>
    /// The empty body makes HttpURL send a GET, and the raw JSON array text is returned unparsed.
    /// </summary>
    public string List()
    {
        return new HttpURL().Request(url.ToString() + "/printprofilelist", string.Empty);
    }
}
internal class HttpURL
{
    /// <summary>
    /// Sends a POST with a JSON body when postData has non-blank text, otherwise a GET. Uses
    /// HTTP/1.0 without keep-alive and infinite timeouts (-1), so a stalled service blocks the
    /// caller; a non-success status makes GetResponse throw WebException.
    /// </summary>
    public string Request(string url, string postData)
    {
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
        req.ProtocolVersion = HttpVersion.Version10;
        req.ServicePoint.ConnectionLimit = 500;
        req.Timeout = -1;
        req.ReadWriteTimeout = -1;
        req.KeepAlive = false;
        // postData must not be null because Trim is called on it; every caller here passes a
        // string.
        if (postData.Trim().Length > 0)
        {
            req.Headers.Add("UserAgent", "Pentia; MSI");
            req.ContentType = "application/json";
            req.Method = "POST";
            using (StreamWriter writer = new StreamWriter(req.GetRequestStream()))
            {
                writer.Write(postData);
                writer.Flush();
                writer.Close();
            }
        }
        String sResponse = "";

        HttpWebResponse response = (HttpWebResponse)req.GetResponse();
        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
        {
            sResponse = reader.ReadToEnd();
        }
        return sResponse;
    }
}
/// <summary>
/// Shared request and reply shape; the DataMember names are the JSON keys, and cppl_iserror with
/// cppl_message carries errors back from the service.
/// </summary>
[System.Runtime.Serialization.DataContract]
public class objPrintProfile
{
    [System.Runtime.Serialization.DataMember]
    public long cppl_crm_cust_code { get; set; }
    [System.Runtime.Serialization.DataMember]
    public long cppl_pph_profileid { get; set; }
    [System.Runtime.Serialization.DataMember]
    public string cppl_pph_ppf_desc { get; set; }
    [System.Runtime.Serialization.DataMember]
    public string cppl_pph_profilename { get; set; }
    [System.Runtime.Serialization.DataMember]
    public string cppl_xml { get; set; }
    [System.Runtime.Serialization.DataMember]
    public bool cppl_getxmldata { get; set; }
    [System.Runtime.Serialization.DataMember]
    public string cppl_message { get; set; }
    [System.Runtime.Serialization.DataMember]
    public bool cppl_iserror { get; set; }
}
