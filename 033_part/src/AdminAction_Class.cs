/*
 * Reads the stored, encrypted registration record and turns it into license flags for either a
 * web-order or a smart-order check, and streams DataTables to the browser as .xls or .csv
 * downloads. GetRegistrationData loops only to refresh the record from CRM when its product
 * details are empty, and it reports failures through ExceptionMessage instead of throwing. Both
 * exports pass their data through ExportDT, which keeps only the columns configured for a screen
 * in web_order_file_download_columns, typed and captioned from that table. They then write
 * straight to the current HttpResponse and end it. CheckMobileView reads the mview query value
 * from the current request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlTypes;
using System.Data;
using System.Data.SqlClient;
using System.Web.Services;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Linq;
using System.Xml;
using System.IO;

public static class LicenseInfo
{
    #region -------product registration information------
    [DataContract]
    public class LicensePropertiest
    {
        /// <summary>
        /// Trimmed, upper-cased ActiveWebOrderSkewCode from the record, or empty when that value is
        /// null.
        /// </summary>
        [DataMember(Name = "SessionWoSkewCode")]
        public string SessionWoSkewCode { get; set; }
        [DataMember(Name = "WebOrderActivated")]
        public bool WebOrderActivated { get; set; }
        [DataMember(Name = "WebOrderAllowTrail")]
        public bool WebOrderAllowTrail { get; set; }
        [DataMember(Name = "SmartOrderActivated")]
        public bool SmartOrderActivated { get; set; }
        [DataMember(Name = "SmartOrderAllowTrail")]
        public bool SmartOrderAllowTrail { get; set; }
        [DataMember(Name = "WebOrderLicenseQty")]
        public int WebOrderLicenseQty { get; set; }
        [DataMember(Name = "SmartOrderLicenseQty")]
        public int SmartOrderLicenseQty { get; set; }
        [DataMember(Name = "ObjectActivationResponce")]
        public CRMDataContract.objActivationResponce ObjectActivationResponce { get; set; }
        /// <summary>
        /// Holds a new exception whose message carries the caught exception's message and stack
        /// trace text; it stays null when nothing failed.
        /// </summary>
        [DataMember(Name = "ExceptionMessage")]
        public Exception ExceptionMessage { get; set; }
        /// <summary>
        /// DispalyMessage and Blocked are set only by the category-1 web-order rules in
        /// GetRegistrationData.
        /// </summary>
        [DataMember(Name = "DispalyMessage")]
        public string DispalyMessage { get; set; }
        [DataMember(Name = "Blocked")]
        public bool Blocked { get; set; }
        /// <summary>
        /// True when product details were read but none of them matched a skew code this check
        /// looks at; it stays false when no record is stored.
        /// </summary>
        [DataMember(Name = "NoSkewCode")]
        public bool NoSkewCode { get; set; }
    }
    public enum LicenseCheckFor { weborder = 0, smartorder = 1 }
    /// <summary>
    /// The lcf value chooses which skew codes are read. Failures inside the body are caught and
    /// returned in ExceptionMessage rather than thrown.
    /// </summary>
    public static LicensePropertiest GetRegistrationData(LicenseCheckFor lcf)
    {
        int retryCount = 0;
        LicensePropertiest ret;
        while (true)
        {
            // Rebuilt on every pass, so a retry starts from the defaults: nothing activated,
            // quantities zero and trials allowed.
            ret = new LicensePropertiest() { ExceptionMessage = null, DispalyMessage = "", Blocked = false, SmartOrderActivated = false, WebOrderActivated = false, WebOrderLicenseQty = 0, SmartOrderLicenseQty = 0, SessionWoSkewCode = "", ObjectActivationResponce = null, SmartOrderAllowTrail = true, WebOrderAllowTrail = true };
            try
            {
                var objActivationResponce = new CRMDataContract.objActivationResponce();
                var cmdResult = QueryExecuteObject.ExecuteScalar("select rm_data from registration_master with(nolock)");
                // A missing row or a null column becomes "". An empty record skips all parsing, so
                // the defaults are returned with Blocked false and no exception.
                cmdResult = cmdResult == null ? "" : cmdResult;
                if (cmdResult.ToString().Length > 0)
                {
                    var resultJson = CryptoEngineForLicense.Decrypt(cmdResult.ToString());
                    objActivationResponce = CRMDataContract.json_To_objActivationResponce(resultJson);
                    objActivationResponce.ActivateProductDetails = objActivationResponce.ActivateProductDetails == null ? "" : objActivationResponce.ActivateProductDetails;
                    // Empty product details trigger a CRM refresh and another pass. retryCount
                    // reaches 5 on the fifth refresh, so five refreshes happen before the thrown
                    // exception lands in the catch and the loop ends.
                    if (objActivationResponce.ActivateProductDetails.Trim().Length.Equals(0))
                    {
                        WebCommon.UpdateRMDataFromCRM(true);
                        retryCount++;
                        if (retryCount > 4) { throw new Exception("Get CRM license data have tried more than 3 times. Unable to get the data."); }
                        continue;
                    }
                    ret.ObjectActivationResponce = objActivationResponce;
                    ret.SessionWoSkewCode = (objActivationResponce.ActiveWebOrderSkewCode == null) ? "" : objActivationResponce.ActiveWebOrderSkewCode.Trim().ToUpper();
                    var activateProductDetailssrc = CRMDataContract.json_To_objActivateProductDetails(objActivationResponce.ActivateProductDetails);
                    ret.NoSkewCode = true;
                    // Entries are applied in list order, so a later matching entry overwrites the
                    // fields set by an earlier one.
                    for (int i = 0; i < activateProductDetailssrc.ActivateProductDetails.Count; i++)
                    {
                        if (lcf == LicenseCheckFor.weborder)
                        {
                            if (activateProductDetailssrc.ActivateProductDetails[i].SkewCode.Equals("WBO"))
                            {
                                ret.NoSkewCode = false;
                                ret.WebOrderActivated = activateProductDetailssrc.ActivateProductDetails[i].ActiveStatus;
                                ret.WebOrderAllowTrail = activateProductDetailssrc.ActivateProductDetails[i].AllowTrialPeriod;
                                ret.WebOrderLicenseQty = activateProductDetailssrc.ActivateProductDetails[i].Qty;
                            }
                            else if (activateProductDetailssrc.ActivateProductDetails[i].SkewCode.Equals("WBOUU") ||
                                activateProductDetailssrc.ActivateProductDetails[i].SkewCode.Equals("WBOEO"))
                            {
                                // These codes set the quantity to int.MaxValue, so the "not
                                // purchased" test below can never block them.
                                ret.NoSkewCode = false;
                                ret.WebOrderActivated = activateProductDetailssrc.ActivateProductDetails[i].ActiveStatus;
                                ret.WebOrderAllowTrail = activateProductDetailssrc.ActivateProductDetails[i].AllowTrialPeriod;
                                ret.WebOrderLicenseQty = int.MaxValue;
                            }
                            else if (activateProductDetailssrc.ActivateProductDetails[i].SkewCode.Equals("SMO"))
                            {
                                // In a web-order check, an SMO entry marks a code as found but
                                // clears WebOrderActivated and the smart-order trial and quantity
                                // fields.
                                ret.NoSkewCode = false;
                                ret.WebOrderActivated = false;
                                ret.SmartOrderAllowTrail = false;
                                ret.SmartOrderLicenseQty = 0;
                            }
                        }
                        // This is a separate if, not an else. For smart-order checks only SMO
                        // entries count: their ActiveStatus goes into WebOrderActivated, while
                        // trial and quantity go into the smart-order fields.
                        if (lcf == LicenseCheckFor.smartorder && activateProductDetailssrc.ActivateProductDetails[i].SkewCode.Equals("SMO"))
                        {
                            ret.NoSkewCode = false;
                            ret.WebOrderActivated = activateProductDetailssrc.ActivateProductDetails[i].ActiveStatus;
                            ret.SmartOrderAllowTrail = activateProductDetailssrc.ActivateProductDetails[i].AllowTrialPeriod;
                            ret.SmartOrderLicenseQty = activateProductDetailssrc.ActivateProductDetails[i].Qty;
                        }
                    }
                    // Blocking applies only to CRM category 1 in web-order checks, and the first
                    // failing test sets the message. Example: with WebOrderActivated true, License
                    // "Trial" and a WBO entry whose AllowTrialPeriod is false, the result is
                    // "Addon trial period not allowed." even when Qty is 10.
                    if (objActivationResponce.CRMCategoryID.Equals(1) && lcf == LicenseCheckFor.weborder)
                    {
                        if (!ret.WebOrderActivated) { ret.DispalyMessage = "Web order not activated."; ret.Blocked = true; }
                        else if (objActivationResponce.License.ToLower().Equals("trial") && !ret.WebOrderAllowTrail) { ret.DispalyMessage = "Addon trial period not allowed."; ret.Blocked = true; }
                        else if (ret.WebOrderLicenseQty < 1) { ret.DispalyMessage = "Web order not purchased"; ret.Blocked = true; }
                    }
                }
            }
            catch (Exception exception)
            {
                // Every failure, including the retry limit, ends here. ret keeps whatever fields
                // were set before the throw.
                ret.ExceptionMessage = new Exception("LicenseInfo.GetRegistrationData:" + Environment.NewLine + exception.Message + Environment.NewLine + exception.StackTrace.ToString());
            }
            // Reached after a successful pass or a caught exception; only the continue above runs
            // the loop again.
            break;
        }
        return ret;
    }
    #endregion 
}
public static class ExportToExcel
{
    /// <summary>
    /// Builds a download from _Dt for the Invoice or Orderreport screen. A type of "excel" writes
    /// .xls and "csv" writes .csv; any other type gets the .csv extension but writes nothing.
    /// Exceptions, including those from an empty _Dt, are logged rather than thrown.
    /// </summary>
    public static void ExcelandCsv(DataTable _Dt, string type, int screenid)
    {
        try
        {
            DataSet _finalds = new DataSet();
            string _FileName = string.Empty;
            DataTable _Dterrorlog = new DataTable();
            string ext = type == "excel" ? ".xls" : ".csv";
            if (screenid == ScreenID.Invoice)//SalesDetails
            {
                // For invoices the rows come from the XML in the first row's sid_xml column, and
                // only the first table of that XML is exported.
                _finalds = LoadXml(_Dt.Rows[0]["sid_xml"].ToString());
                // Slashes are removed from the bill number and date, so bill number A/12 gives a
                // name starting INVA12-.
                _FileName = "INV" + _Dt.Rows[0]["sid_billno"].ToString().Replace("/", "") + "-" + _Dt.Rows[0]["sid_billdate"].ToString().Replace("/", "") + ext;
                _Dterrorlog = _finalds.Tables[0];
            }
            else if (screenid == ScreenID.Orderreport)//OutstandingDetails
            {
                _Dterrorlog = _Dt;
                // Uses the current date instead of a stored bill date; the dd/MM/yyyy pattern with
                // its slashes stripped gives ddMMyyyy.
                _FileName = "INV" + _Dt.Rows[0]["sod_billno"].ToString().Replace("/", "") + "-" + DateTime.Now.ToString("dd/MM/yyyy").Replace("/", "") + ext;
            }

            if (type.Equals("excel"))
            {
                DataTable table = ExportDT(_Dterrorlog, screenid);
                var book = new ExcelLibrary.SpreadSheet.Workbook();
                // The sheet is named after the file without its ".xls" extension.
                var worksheet = new ExcelLibrary.SpreadSheet.Worksheet(_FileName.Replace(".xls", ""));

                for (int m = 0; m < table.Columns.Count; m++)
                {
                    // Row 0 holds the captions from the screen configuration. Data starts in row
                    // 1, and DBNull becomes an empty string.
                    worksheet.Cells[0, m] = new ExcelLibrary.SpreadSheet.Cell(table.Columns[m].Caption);
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        var value = DBNull.Value.Equals(table.Rows[i][m]) ? string.Empty : table.Rows[i][m];
                        worksheet.Cells[i + 1, m] = new ExcelLibrary.SpreadSheet.Cell(value);
                    }
                }

                book.Worksheets.Add(worksheet);

                // With fewer than 7 data rows, a second sheet named sheet1 is added, holding 100
                // cells of spaces in its first column.
                if (table.Rows.Count < 7)
                {
                    var worksheetdummy = new ExcelLibrary.SpreadSheet.Worksheet("sheet1");
                    for (int i = 0; i < 100; i++)
                    {
                        worksheetdummy.Cells[i, 0] = new ExcelLibrary.SpreadSheet.Cell("                 ");
                    }
                    book.Worksheets.Add(worksheetdummy);
                }

                HttpContext.Current.Response.Clear();
                HttpContext.Current.Response.Buffer = true;
                HttpContext.Current.Response.Charset = "";
                HttpContext.Current.Response.ContentType = "application/vnd.ms-excel";
                HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=" + _FileName);
                using (var memory = new System.IO.MemoryStream())
                {
                    // The whole workbook is saved to memory first, then copied to the buffered
                    // response before End sends it.
                    book.Save(memory);
                    memory.WriteTo(HttpContext.Current.Response.OutputStream);
                    try
                    {
                        HttpContext.Current.Response.End();
                    }
                    catch (Exception) { ;}
                }
                return;
            }

            if (type.Equals("csv"))
            {
                DataTable table = ExportDT(_Dterrorlog, screenid);
                string appCSVFormat = "";

                // Captions and values are joined with ","; a value holding a comma, a quote or a line
                // break is quoted.
                for (int index = 0; index < table.Columns.Count; index++)
                {
                    if (appCSVFormat.Length > 0)
                        appCSVFormat += ",";
                    appCSVFormat += table.Columns[index].Caption;
                }
                // Rows are written in table order. Header captions are not passed through
                // CsvField, so only the values get quoting.
                foreach (DataRow row in table.Rows)
                {
                    if (appCSVFormat.Length > 0)
                        appCSVFormat += Environment.NewLine;
                    appCSVFormat += string.Join(",", row.ItemArray.Select(CsvField));
                }

                HttpContext.Current.Response.Clear();
                HttpContext.Current.Response.Buffer = true;
                HttpContext.Current.Response.Charset = "";
                HttpContext.Current.Response.ContentType = "application/text";
                HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=" + _FileName);
                HttpContext.Current.Response.Output.Write(appCSVFormat);
                HttpContext.Current.Response.Flush();
                try
                {
                    HttpContext.Current.Response.End();
                }
                catch (Exception) { ;}
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// A null or DBNull value gives an empty field. Example: the value He said "hi", x contains a
    /// comma and quotes, so its quotes are doubled and the whole field is wrapped in quotes.
    /// </summary>
    private static string CsvField(object value)
    {
        string s = Convert.ToString(value);
        return s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
    }

    /// <summary>
    /// Parses an XML string into a DataSet; ReadXml takes the tables and columns from the schema in
    /// the XML or infers them from its content.
    /// </summary>
    public static DataSet LoadXml(string xml)
    {
        StringReader stringReader = new StringReader(xml);
        XmlTextReader xmlReader = new XmlTextReader(stringReader);
        System.Data.DataSet dataSet = new DataSet();
        dataSet.ReadXml(xmlReader);
        return dataSet;
    }

    /// <summary>
    /// Result columns come from the rows of web_order_file_download_columns for screenid where
    /// wofdc_visible is 1, in the order the query returns them. The field name becomes the column
    /// name, the caption becomes the column caption, and wofdc_data_type is prefixed with "System."
    /// to look up the .NET type.
    /// </summary>
    public static DataTable ExportDT(DataTable dtrow, int screenid)
    {
        DataTable table = new DataTable();
        string s = "select wofdc_caption,wofdc_field_name,wofdc_data_type from web_order_file_download_columns where wofdc_screen_id=" + screenid + " and wofdc_visible=1";
        var dt = QueryExecuteObject.dataTable(s);
        var dv = new DataView(dtrow);
        var arr = new List<string>();
        foreach (DataRow row in dt.Rows)
        {
            DataColumn column = new DataColumn(row["wofdc_field_name"].ToString());
            column.DataType = System.Type.GetType("System." + row["wofdc_data_type"].ToString());
            column.Caption = row["wofdc_caption"].ToString();
            table.Columns.Add(column);
            arr.Add(row["wofdc_field_name"].ToString());
        }
        // ToTable with these names keeps only the configured columns, in the configured order, and
        // keeps every row because distinct is false. A configured name missing from dtrow makes it
        // throw.
        dtrow = dv.ToTable("Selected", false, arr.ToArray());
        foreach (DataRow row in dtrow.Rows)
        {
            // ImportRow copies values by column name into the typed columns.
            table.ImportRow(row);
        }

        return table;
    }

    /// <summary>
    /// Names the file OS followed by the current yyyyMMdd date and .xls. It logs exceptions instead
    /// of throwing them.
    /// </summary>
    public static void DownloadExcel(DataTable dt)
    {
        try
        {
            string filename1 = "OS" + System.DateTime.Now.ToString("yyyyMMdd");
            string _filename = filename1;

            var book = new ExcelLibrary.SpreadSheet.Workbook();
            var worksheet = new ExcelLibrary.SpreadSheet.Worksheet(_filename);
            DataTable table = new DataTable();
            // Uses the Outstanding screen's column setup whatever the source of the table. Headers
            // use the captions, as in ExcelandCsv.
            table = ExportDT(dt, ScreenID.Outstanding);
            for (int j = 0; j < table.Columns.Count; j++)
            {
                worksheet.Cells[0, j] = new ExcelLibrary.SpreadSheet.Cell(table.Columns[j].Caption);
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    var value = DBNull.Value.Equals(table.Rows[i][j]) ? string.Empty : table.Rows[i][j];
                    worksheet.Cells[i + 1, j] = new ExcelLibrary.SpreadSheet.Cell(value);
                }
            }
            book.Worksheets.Add(worksheet);
            // Tests the source table's row count; ExportDT keeps every row, so this matches the
            // exported count.
            if (dt.Rows.Count < 7)
            {
                var worksheetdummy = new ExcelLibrary.SpreadSheet.Worksheet("sheet1");
                for (int i = 0; i < 100; i++)
                {
                    worksheetdummy.Cells[i, 0] = new ExcelLibrary.SpreadSheet.Cell("                 ");
                }
                book.Worksheets.Add(worksheetdummy);
            }
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Buffer = true;
            HttpContext.Current.Response.Charset = "";
            HttpContext.Current.Response.ContentType = "application/vnd.ms-excel";
            HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=" + _filename + ".xls");
            using (var memory = new System.IO.MemoryStream())
            {
                book.Save(memory);
                memory.WriteTo(HttpContext.Current.Response.OutputStream);
                try
                {
                    // If End throws, the catch calls End once more; an exception from that call
                    // goes to the outer catch and is logged.
                    HttpContext.Current.Response.End();
                }
                catch (Exception) { HttpContext.Current.Response.End(); }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
}

public static class CommonMobileView
{
    /// <summary>
    /// Returns true only when the query string has an mview key whose value is "1". Any other
    /// value, a missing key or an exception gives false.
    /// </summary>
    public static bool CheckMobileView(HttpRequest request)
    {
        bool MobileView = false;
        try
        {
            string mv = string.Empty;
            // Key presence is tested on request, but the value is read from
            // HttpContext.Current.Request.
            mv = request.QueryString.AllKeys.Contains("mview") ? HttpContext.Current.Request.QueryString["mview"].ToString() : "0";
            return MobileView = mv.Equals("1") ? true : false;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return MobileView;
    }
}
