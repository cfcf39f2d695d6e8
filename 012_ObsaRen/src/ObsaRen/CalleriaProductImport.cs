/*
 * Moves product master data between a web API and the database. getWebProductList reads a base URL
 * from the options table and fetches it through WEBAPI.Request. DataSaveToCalleria turns three
 * JSON payloads (products, drug details and HSN details) into DataTables and hands all three to
 * one stored procedure. It reports through its return value: an empty string means the procedure
 * answered "Saved", and any other text is an error message, either from the procedure or from a
 * caught exception. WEBAPI is a small blocking HTTP helper that sends either a GET or a JSON POST
 * and returns the whole response body as text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Net;
using System.Web;
using Calleria.DataSync;
using Calleria.Tools.Common;

namespace ObsaRen
{
    public class CalleriaProductImport
    {
        public string getWebProductList(string likeLetter)
        {
            // The base URL is the optdesc of the APIProfileExpImpURL option. A trailing slash is
            // appended, and the request goes out as a GET because the post data is empty.
            object mySite = SQLCMD.executeScalar("select optdesc from options with(nolock) where optname='APIProfileExpImpURL'", SQLConnection.getServerConnection(500, ""), 500);
            string urlPath = mySite + "/";
            return new WEBAPI().Request(urlPath,string.Empty);
        }
        public string DataSaveToCalleria(string productjsondata, string drugjsondata, string hsnjsondata)
        {
            try
            {
                #region New Logic


                // Unlike the drug and HSN payloads, a null product table gets no empty fallback,
                // so reading its columns throws and the catch returns that exception's message.
                var productRows = Convertion.nRowsJSONToDataTable(productjsondata);
                String productRowsString = String.Join(",", productRows.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray());
               
                var drugRows = Convertion.nRowsJSONToDataTable(drugjsondata) ?? new DataTable();
                String drugRowsString = String.Join(",", drugRows.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray());
               
                var hsnRows = Convertion.nRowsJSONToDataTable(hsnjsondata) ?? new DataTable();
                String hsnRowsString = String.Join(",", hsnRows.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray());


                // Each query declares an empty variable of a table type and selects from it, which
                // yields an empty DataTable with that type's columns. ReadOnly is then cleared on
                // every column.
                var productTable = SQLDT.dataTable("declare @uvpmi uty_vertical_product_master_import; select * from @uvpmi", SQLConnection.getServerConnection(500, ""), 500);
                foreach (DataColumn productTableRow in productTable.Columns) { productTableRow.ReadOnly = false; }

              
                var hsnTable = SQLDT.dataTable("declare @uvphmi uty_vertical_product_hsn_master_import; select * from @uvphmi", SQLConnection.getServerConnection(500, ""), 500);
                foreach (DataColumn hsnTableRow in hsnTable.Columns) { hsnTableRow.ReadOnly = false; }
              
                var drugTable = SQLDT.dataTable("declare @uvpdmi uty_vertical_product_drug_master_import; select * from @uvpdmi", SQLConnection.getServerConnection(500, ""), 500);
                foreach (DataColumn drugTableRow in drugTable.Columns) { drugTableRow.ReadOnly = false; }
             
                // The product schema table is replaced outright by a copy of the incoming rows.
                // The drug and HSN schema tables survive only when their payloads have no rows, so
                // the procedure still receives empty tables of the right shape.
                productTable = productRows.Copy();
                // DataRowComparer.Default compares every column value, so two identical drug rows
                // collapse to one, while rows that differ in any column are all kept.
                var uniqueValues = drugRows.AsEnumerable().Distinct(DataRowComparer.Default);
                drugTable = uniqueValues.Any() ? uniqueValues.CopyToDataTable() : drugTable;
               
                uniqueValues = hsnRows.AsEnumerable().Distinct(DataRowComparer.Default);
                hsnTable = uniqueValues.Any() ? uniqueValues.CopyToDataTable() : hsnTable;
             
                
                var pList = new List<object>();
                pList.Add(productTable);
                pList.Add(drugTable);
                pList.Add(hsnTable);

                // Call Store Procedure - Save the WProduct master to VProduct master
                object resultmsg = SQLCMD.executeStoreProcedure(ref pList, "usp_save_vertical_product_master_import", SQLConnection.getServerConnection(500, ""), 500);
              
                // Only the first row's Result and ErrorMessage are read, so an empty result set
                // throws and is reported through the catch.
                var resultmsgDT = Calleria.DataSync.Convertion.jsonToDataTable(resultmsg.ToString());
                string saveresult = resultmsgDT.Rows[0]["Result"].ToString();
                string errorMessage = resultmsgDT.Rows[0]["ErrorMessage"].ToString();

                // A Result of "Saved" maps to an empty string, which means success. Any other
                // Result returns the trimmed ErrorMessage.
                string strresultmsg = saveresult.Equals("Saved") ? string.Empty : errorMessage.Trim() ;
                

                return strresultmsg;
                #endregion
            }
            catch (Exception ex)
            {

                return ex.Message;
            }
        }
    }
    public class WEBAPI
    {

        /// <summary>
        /// HTTP/1.0 with no keep-alive and timeouts of -1 (infinite), so a server that never
        /// answers blocks the caller indefinitely. Blank post data means GET, and anything else is
        /// sent as a JSON POST. A null postData throws at Trim, and error status codes surface as
        /// exceptions from GetResponse; neither is caught here.
        /// </summary>
        public string Request(string url, string postData)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ProtocolVersion = HttpVersion.Version10;
            request.ServicePoint.ConnectionLimit = 500;
            request.Timeout = -1;
            request.ReadWriteTimeout = -1;
            request.KeepAlive = false;

            if (postData.Trim().Length > 0)
            {
                request.Headers.Add("UserAgent", "Pentia; MSI");
                request.ContentType = "application/json";
                request.Method = "POST";
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(postData);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }

            string result = string.Empty;
            HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();
            using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                result = streamReader.ReadToEnd();
            }
            return result;
        }
    }
}
