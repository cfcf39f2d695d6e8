/*
 * Serves an order-entry web front end with lookups and a cookie-held shopping cart. Product and
 * customer lookups query the database either through QueryExecuteObject with SQL text built by
 * string concatenation or through SqlCommand objects. They return rows as delimited strings, JSON,
 * or ready-made HTML table rows. The cart methods share one request cookie, named by
 * cookiesNameSetting, which WebPlaceOrder.getProductListFromCookies turns into a DataTable; after
 * a change, WebPlaceOrder.CookiesSave writes it back through the response cookies. Most methods
 * first call SessionValueSetting.SetSessionValue for the user and customer values, and most catch
 * exceptions, log them with Log.writeLog, and return whatever result slots were already filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Services;
using Newtonsoft.Json;
using GarreDor.Common;
using System.Web.Script.Serialization;
using System.Text;

/// <summary>
/// ScriptService lets ASP.NET AJAX client script call the WebMethod members below and exchange
/// JSON; the other two attributes set the SOAP namespace and the WS-I Basic Profile binding check.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]

public class AutoCompleteService : System.Web.Services.WebService
{
    /// <summary>
    /// LINQ to SQL context created with each service instance; here it only reads single values
    /// from the configurations table by Conf_name.
    /// </summary>
    dbDataContext db = new dbDataContext();

    public AutoCompleteService() { }

    /// <summary>
    /// Doubles every single quote so a value can sit inside a quoted T-SQL literal in the
    /// concatenated queries below, and turns null into an empty string; for example it's becomes
    /// it''s. It does not touch any other character.
    /// </summary>
    private static string SqlText(string value)
    {
        return (value ?? "").Replace("'", "''");
    }

    /// <summary>
    /// Product autocomplete: runs usp_web_product_list for the typed text and returns one
    /// φ-separated string of 16 fields per product row, in the order the procedure returns them.
    /// </summary>
    [WebMethod]
    public string[] GetAutoCompleteData(string username, string userType, string customerCode, string companyid, string mfrcode, string showstockonly)
    {
        List<string> result = new List<string>();
        long customerid = 0;
        // TryParse leaves customerid at 0 when customerCode is null or not a whole number, so bad
        // input reaches the procedure as 0 instead of throwing here.
        long.TryParse(customerCode, out customerid);
        int showstock = 0;
        int.TryParse(showstockonly, out showstock);

        // Arguments are positional: the show-stock flag, the customer id, the quoted search text,
        // then fixed literal values that this method never varies.
        string temp_qry = "usp_web_product_list " + showstock + "," + customerid + ",'" + SqlText(username) + "', 0,200,'',1,-1";

        DataTable dt = QueryExecuteObject.dataTable(temp_qry);
        foreach (DataRow dr in dt.Rows)
        {
            // Trims four-place decimals for display, e.g. 12.0000 becomes 12.00; text values such
            // as In Stock pass through unchanged.
            var cfgqty = dr["config_qty"].ToString().Replace(".0000", ".00");
            var mfrname = dr["prod_mfrshortname"].ToString();
            var temp_prod_code = dr["prod_alternatecode"].ToString().Length == 0 ? "-" : dr["prod_alternatecode"].ToString();
            // Names longer than 4 characters keep their first 3 plus "..", e.g. ABCDE becomes
            // ABC..; a 4-character name stays whole.
            var companyname = mfrname.Length > 4 ? mfrname.Substring(0, 3) + ".." : mfrname;
            // Codes longer than 8 characters keep their first 6 plus "..", e.g. ABCDEFGHI becomes
            // ABCDEF..; an empty code has already become "-".
            var prod_code = temp_prod_code.Length > 8 ? temp_prod_code.Substring(0, 6) + ".." : temp_prod_code;
            var boxpack = dr["prod_boxpack"].ToString().Length == 0 ? "-" : dr["prod_boxpack"].ToString();
            // Field order the client splits on φ: 0 product code, 1 short alternate code, 2 name,
            // 3 box pack, 4 sale rate, 5 MRP, 6 config qty, 7 short maker name, 8 offer, 9 tax, 10
            // company id, 11 expiry age, 12 company short name, 13 qty as an integer, 14 drug
            // name, 15 minimum bill qty. Rates and tax are rounded to 2 places.
            result.Add(
                string.Format(
                "{0}φ{1}φ{2}φ{3}φ{4}φ{5}φ{6}φ{7}φ{8}φ{9}φ{10}φ{11}φ{12}φ{13}φ{14}φ{15}", dr["Prod_Code"].ToString(),
                prod_code, dr["Prod_Name"].ToString(), boxpack, Math.Round(Convert.ToDecimal(dr["Prod_Recent_SalRate"].ToString()), 2).ToString(),
                Math.Round(Convert.ToDecimal(dr["Prod_Recent_MRP"]), 2).ToString(), cfgqty, companyname, dr["Offer"].ToString(), Math.Round(Convert.ToDecimal(dr["tax"].ToString()), 2), dr["prod_companyid"].ToString(), dr["prod_expiry_age"].ToString(), dr["cmp_shortname"].ToString(),Convert.ToInt32(dr["Qty"]).ToString(),dr["Prod_drugname"].ToString(),dr["prod_minbillqty"].ToString())
                );

        }
        return result.ToArray();
    }

    /// <summary>
    /// Customer autocomplete: prefix-matches the text against customer code, rep name, customer
    /// name and alternate code, and returns one pipe-separated string of seven fields per active
    /// customer.
    /// </summary>
    [WebMethod]
    public string[] GetCustomerData(string username, string custype = "", string loginid = "", string loginuseraccesscompany = "")
    {
        List<string> result = new List<string>();

        string restricted = "";
        // Only the "RC" customer type narrows the results to customers whose rep code equals
        // loginid; any other value, including the empty default, adds no rep filter.
        if (custype == "RC")
        {
            restricted = " and Cus_RepCode='" + SqlText(loginid) + "'";
        }

        // The company filter always includes 0 and adds the comma-separated loginuseraccesscompany
        // values when it is not blank, e.g. "3,5" makes the split list 0,3,5. An empty mobile
        // number is returned as O.
        string qry = "Select Cus_Code, Cus_Name,Cus_Alternatecode, case when ltrim(rtrim(Cus_Mobile))='' then 'O' else cus_mobile end as cus_mobile, Cus_outstand_amount, Cus_RepCode, Rep_name, (ltrim(rtrim(Cus_Address)) + '-' + ltrim(rtrim(Cus_Place))) as Cus_Address, cus_mfrcode, r.rep_accesscompany, r.rep_code from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode = 1 and cus_companyid in (select data from dbo.ufn_string_split('0" + (loginuseraccesscompany.Trim().Length > 0 ? "," + SqlText(loginuseraccesscompany) : "") + "',',')) and (cus_code like ('" + SqlText(username) + "%') or rep_name like ('" + SqlText(username) + "%') or cus_name like('" + SqlText(username) + "%') or Cus_Alternatecode like ('" + SqlText(username) + "%'))" + restricted;
        DataTable dt = QueryExecuteObject.dataTable(qry);
        foreach (DataRow dr in dt.Rows)
        {
            // Fields are code, name, mobile, rep name, address-place, outstanding amount and
            // alternate code; the "00.00" format pads to two integer digits, e.g. 5.5 becomes
            // 05.50.
            result.Add(string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}", dr["Cus_Code"], dr["Cus_Name"], dr["Cus_Mobile"], dr["Rep_name"], dr["Cus_Address"], Convert.ToDecimal(dr["Cus_outstand_amount"]).ToString("00.00"), dr["Cus_Alternatecode"].ToString()));
        }

        return result.ToArray();
    }

    /// <summary>
    /// Exact lookup by customer code through a parameterised query; returns code|name|outstanding
    /// for each matching row, or an empty array when none match.
    /// </summary>
    [WebMethod]
    public string[] GetCustData(string username)
    {
        List<string> CustList = new List<string>();


        using (SqlConnection conn = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection)))
        {
            // Concatenating the parameter with two empty strings leaves its value unchanged, so
            // this compares Cus_Code for equality rather than as a pattern.
            using (SqlCommand cmd = new SqlCommand("Select Cus_Code, Cus_Name, Cus_Mobile,Cus_outstand_amount,Cus_RepCode from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode " +
                                                   " where Cus_Code = ''+@SearchText+''", conn))
            {
                conn.Open();
                cmd.Parameters.AddWithValue("@SearchText", username);
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    CustList.Add(string.Format("{0}|{1}|{2}", dr["Cus_Code"], dr["Cus_Name"], dr["Cus_outstand_amount"]));
                }
                return CustList.ToArray();
            }
        }
    }

    /// <summary>
    /// Builds the customer detail panel from the getCustomerMasterData_WO procedure: one six-field
    /// pipe string per returned row, with the address block already joined by HTML line breaks.
    /// </summary>
    [WebMethod]
    public string[] GetCustomerInfo(string CusID, string RepCode)
    {
        // A null or blank RepCode becomes "0" so the Convert.ToInt32 below has a number; any other
        // non-numeric RepCode, or a non-numeric CusID, throws a FormatException that the
        // try/finally here does not catch.
        if (RepCode == null)
        {
            RepCode = "0";
        }
        if (RepCode.Trim().Equals(""))
        {
            RepCode = "0";
        }

        List<string> list = new List<string>();
        // The company id comes from the WOCompanyid configuration row; if that row is missing,
        // FirstOrDefault gives null and the parameter is built with a null value.
        string companyid = db.configurations.Where(a => a.Conf_name == "WOCompanyid").Select(a => a.conf_value).FirstOrDefault();

        using (SqlConnection conn = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection)))
        {
            try
            {
                string cus_outstand_amount = "";
                string cus_outstand_bill_count = "";
                SqlCommand cmdd = new SqlCommand("getCustomerMasterData_WO", conn);
                cmdd.CommandType = CommandType.StoredProcedure;
                cmdd.Parameters.Add(new SqlParameter("@CustId", Convert.ToInt32(CusID)));
                cmdd.Parameters.Add(new SqlParameter("@Companyid", companyid));
                cmdd.Parameters.Add(new SqlParameter("@RepCode", Convert.ToInt32(RepCode)));
                // The timestamp and top-record-count arguments are always passed as 0.
                cmdd.Parameters.Add(new SqlParameter("@custtimestamp", Convert.ToInt64("0")));
                cmdd.Parameters.Add(new SqlParameter("@getmaxtoprecordcount", Convert.ToInt64("0")));
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                using (SqlDataReader dr = cmdd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Address, place and mobile are each appended with a trailing </br> only
                        // when non-empty, so blank parts leave no empty lines.
                        string temp1 = "";
                        if (dr["cus_address"].ToString() != "")
                        {
                            temp1 = temp1 + dr["cus_address"].ToString() + "</br>";
                        }
                        if (dr["cus_place"].ToString() != "")
                        {
                            temp1 = temp1 + dr["cus_place"].ToString() + "</br>";
                        }
                        if (dr["cus_mobile"].ToString() != "")
                        {
                            temp1 = temp1 + dr["cus_mobile"].ToString() + "</br>";
                        }
                        cus_outstand_amount = dr["Cus_outstand_amount"].ToString();
                        cus_outstand_bill_count = dr["Cus_outstand_bill_count"].ToString();
                        // Fields: address block, mobile, "credit limit / credit days",
                        // "outstanding amount / bill count", rep name, and a fixed N/A; e.g. a
                        // limit of 5000 and 30 days gives "5000.00 / 30.00".
                        list.Add(string.Format("{0}|{1}|{2}|{3}|{4}|{5}",
                            temp1,
                            dr["cus_mobile"].ToString(),
                            Math.Round(Convert.ToDecimal(dr["Cus_CrLimit"]), 2).ToString() + " / " + Math.Round(Convert.ToDecimal(dr["Cus_CrDays"]), 2).ToString(),
                            Math.Round(Convert.ToDecimal(cus_outstand_amount), 2).ToString() + " / " + cus_outstand_bill_count,
                            dr["rep_name"].ToString(),
                            "N/A"));
                    }
                    if (conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                    }
                    return list.ToArray();
                }
            }
            finally
            {
                // The connection is also disposed by the enclosing using block; disposing twice
                // has no further effect.
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Returns only product names containing the keyword anywhere, using a parameterised LIKE; a
    /// null keyword becomes "" and so matches every product.
    /// </summary>
    [WebMethod]
    public string[] GetProducts(string keyword)
    {
        List<string> res = new List<string>();

        string query = "select Prod_Code, Prod_Name from Product_Master where Prod_Name LIKE '%' + @keyword + '%'";

        using (SqlConnection conn = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection)))
        {
            using (SqlCommand cmd = new SqlCommand(query, conn))
            {
                cmd.Parameters.AddWithValue("@keyword", keyword ?? "");
                conn.Open();
                SqlDataReader sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    res.Add(sdr["Prod_Name"].ToString());
                }
            }
        }

        return res.ToArray();
    }

    /// <summary>
    /// Returns the scroll message at index count among the active messages whose end date is today
    /// or later: title, message, and the total number of such messages so the client can cycle
    /// through them.
    /// </summary>
    [WebMethod]
    public string[] DynamicScrollingText(int count)
    {
        string[] result = new string[3];

        // The date is written as yyyy/MM/dd text and compared by the database against wss_to_Date.
        string temp_qry = "Select wss_title,wss_message from web_scroll_setting where wss_to_Date>='" + DateTime.Now.ToString("yyyy/MM/dd") + "' and wss_active=1";
        DataTable dt = QueryExecuteObject.dataTable(temp_qry);

        // With no active messages all three slots stay null; count must be from 0 to the row count
        // minus one, otherwise the row lookup throws and nothing here catches it.
        if (dt.Rows.Count > 0)
        {
            result[0] = dt.Rows[count]["wss_title"].ToString();
            result[1] = dt.Rows[count]["wss_message"].ToString();
            result[2] = dt.Rows.Count.ToString();
        }

        return result;
    }

    /// <summary>
    /// Renders the stock list as HTML table rows for the client to insert, returning the markup and
    /// the number of rows rendered.
    /// </summary>
    [WebMethod]
    public string[] StockListProduct(int recordcount, string filterstring, string stocktype, string status)
    {
        string[] result = new string[2];

        // The four arrays below are parallel: position i of each describes the i-th output column,
        // so they must stay the same length and order when a column is added or moved.
        string[] dtcolumnsdata = new string[] { "prod_code", "prod_name", "prod_mfrshortname", "prod_recent_mrp", "Prod_Recent_SalRate", "cmp_shortname", "qty", "PStatus" };

        string[] inlinestyle = new string[] { "style='width:8%'", "style='width:39%'", "style='width:8%'", "style='width:8%'", "style='width:8%'",
                                              "style='width:8%'","style='width:8%'","style='width:8%'"};

        string[] tdclassname = new string[] { "class='center bluecolor'", "", "class='center'", "class='right blackcolor'", "class='right blackcolor'", "class='center'",
                                              "class='right bluecolor'", ""};

        // Format codes: D rounds the value to 2 decimals, S renders 0 as In Active and anything
        // else as Active, and an empty code outputs the raw text.
        string[] format = new string[] { "", "", "", "D", "D", "", "D", "S" };

        StringBuilder sb = new StringBuilder();

        int stocktypeValue = 0;
        int.TryParse(stocktype, out stocktypeValue);
        int statusValue = 0;
        int.TryParse(status, out statusValue);
        // Non-numeric stocktype or status fall back to 0; recordcount caps how many rows the
        // procedure returns.
        string temp_qry = "exec usp_web_product_list " + stocktypeValue + ",0,'" + SqlText(filterstring) + "','1'," + recordcount + ",''," + statusValue + ",-1";
        DataTable dt = QueryExecuteObject.dataTable(temp_qry);
        DataView view = new DataView(dt);
        // ToTable with distinct set to false keeps every row and only projects it down to the
        // listed columns, in the array's order.
        DataTable product = view.ToTable("Selected", false, dtcolumnsdata);

        int rowCount = 0;
        foreach (DataRow dr in product.Rows)
        {
            rowCount++;
            sb.AppendLine("<tr>");

            // A leading serial-number cell counts rows from 1 and is not part of the parallel
            // arrays.
            sb.AppendLine("<td class='center' style='width:5%'>" + rowCount + "</td>");

            int columnScanningIndex = 0;
            foreach (string s in dtcolumnsdata)
            {
                string c = format[columnScanningIndex];
                string formattedCellData = string.Empty;

                if (c.Equals("D"))
                {
                    // decimal.Parse of a value such as 12.3456 gives 12.35 after rounding; an
                    // empty or non-numeric value throws.
                    decimal d = Math.Round(decimal.Parse(dr[s].ToString()), 2);
                    formattedCellData = d.ToString();
                }
                else if (c.Equals("S"))
                {
                    if (dr[s].ToString().Equals("0"))
                    {
                        // The status column's class is rewritten on every row, so each row gets
                        // red or green for its own value rather than the previous row's.
                        tdclassname[columnScanningIndex] = "class='center redcolor'";
                        formattedCellData = "In Active";
                    }
                    else
                    {
                        tdclassname[columnScanningIndex] = "class='center greencolor'";
                        formattedCellData = "Active";
                    }
                }
                else
                {
                    formattedCellData = dr[s].ToString();
                }

                sb.AppendLine("<td " + tdclassname[columnScanningIndex] + " " + inlinestyle[columnScanningIndex] + ">");
                sb.AppendLine(formattedCellData);
                sb.AppendLine("</td>");
                columnScanningIndex++;
            }
            sb.AppendLine("</tr>");
        }
        result[0] = sb.ToString();
        result[1] = rowCount.ToString();

        return result;
    }

    /// <summary>
    /// Normalises the cart JSON sent by the client and collapses duplicate lines for one product:
    /// returns the JSON, the line count and the total quantity, or three nulls when productcode is
    /// empty or an exception is logged.
    /// </summary>
    [WebMethod]
    public string[] CookiesSave(string productcode, string qty, string customername, string cookiesvalues)
    {
        string[] result = new string[3];
        if (productcode.Length > 0)
        {
            try
            {
                // Removing all brackets, putting a comma between adjacent objects and re-wrapping
                // gives one valid array; e.g. [{..}][{..}] becomes {..}{..}, then {..},{..}, then
                // [{..},{..}].
                cookiesvalues = cookiesvalues.Replace("[", "").Replace("]", "");
                cookiesvalues = cookiesvalues.Replace("}{", "},{");
                if (!cookiesvalues.Contains("["))
                {
                    cookiesvalues = "[" + cookiesvalues + "]";
                }
                DataTable dt = WebCommon.jsonToDataTable(cookiesvalues);
                // The filter compares column C to productcode without quotes, so productcode has
                // to be a bare value the DataTable expression parser accepts.
                DataRow[] dr = dt.Select("C=" + productcode);
                // Only when the product appears more than once are all its lines removed and one
                // line re-added with the new quantity; a qty of 0 or one that does not parse
                // leaves the product removed. A single existing line is left unchanged.
                if (dr.Length > 1)
                {
                    foreach (DataRow drr in dr)
                    {
                        dt.Rows.Remove(drr);
                        dt.AcceptChanges();
                    }
                    decimal getqty = 0;
                    decimal.TryParse(qty, out getqty);
                    if (getqty > 0)
                    {
                        DataRow dtr = dt.NewRow();
                        dtr["C"] = productcode;
                        dtr["Q"] = qty;
                        dt.Rows.Add(dtr);
                        dt.AcceptChanges();
                    }
                }
                dt.AcceptChanges();

                result[0] = JsonConvert.SerializeObject(dt);
                result[1] = dt.Rows.Count.ToString();
                // Sums Q over all lines as integers; a Q that Convert.ToInt32 cannot handle throws
                // and is logged, leaving result[2] null.
                int countvalue = dt.AsEnumerable().Sum(x => Convert.ToInt32(x["Q"]));
                result[2] = countvalue.ToString();
            }
            catch (Exception ex)
            {
                Log.writeLog(ex);
            }
        }
        return result;
    }

    /// <summary>
    /// Mobile product search: renders each matching product as clickable HTML rows and returns the
    /// markup, the total record count and the incremental count, with any quantity already in the
    /// cart shown beside each product.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public string[] MobileOrderProductSearch(string searchtext)
    {
        string[] result = new string[3];
        try
        {
            SessionValueSetting.SetSessionValue();
            StringBuilder sb = new StringBuilder();
            WebCommon.setConfigVariable();
            // The show-stock argument comes from configuration via setConfigVariable and the
            // customer argument from the session user id; the search is limited to 50 rows.
            string mom_qry = "usp_web_product_list " + WebCommon.WOCProductLOVShowStockItemOnly_14 + "," + SessionValueSetting.objuserid + ",'" + SqlText(searchtext.Trim()) + "', 0,50,'',1,-1";
            DataTable dt = QueryExecuteObject.dataTable(mom_qry);
            string max_rows = string.Empty;
            string incremental_count = string.Empty;
            System.Data.DataTable currentTable = new DataTable();
            HttpCookie aCookie = null;
            // The cookie name is filled in once when still empty, so every cart method reads and
            // writes the same cookie.
            if (cookiesNameSetting.cookieName == "")
            {
                cookiesNameSetting.setCookieTag();
            }
            aCookie = HttpContext.Current.Request.Cookies[cookiesNameSetting.cookieName];
            HttpCookie orderCookie = null;
            // The cart is decoded only when the cookie holds something other than an empty array,
            // an empty string or the text null.
            if (aCookie != null && aCookie.Value != "[]" && aCookie.Value != "" && !string.IsNullOrEmpty(aCookie.Value) && aCookie.Value != "null")
            {

                System.Data.DataTable dt1 = WebCommon.jsonToDataTable(aCookie.Value);
                List<string> productCodes = dt1.AsEnumerable().Select(r => r.Field<string>("C")).ToList();
                string productcode = string.Join(",", productCodes);
                // The cart's product codes are joined without quotes into an IN list; the cart
                // table is loaded only when at least one search result is already in the cart,
                // otherwise currentTable stays empty and every quantity shows as 0.
                DataRow[] drr = dt.Select("prod_code in(" + productcode + ")");
                if (drr.Length > 0)
                {
                    currentTable = new WebPlaceOrder().getProductListFromCookies(SessionValueSetting.objutype, SessionValueSetting.objuserid, SessionValueSetting.accesscompanyid, ref aCookie, ref orderCookie);
                }
            }


            if (dt.Rows.Count > 0)
            {
                string hidden = "border-style:hidden !important;";
                string show = "border-style:1px solid !important;border-color:#0d6efd;";
                string padding = "padding:2px !important;";
                int rowcount = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    // Each product is serialised as a one-element JSON list because the client
                    // mpshow handler takes it in that shape.
                    List<MobileProductDetails> MPdetails = new List<MobileProductDetails>();
                    var MP = new MobileProductDetails();

                    MP.Product_Code = dr["prod_code"].ToString();
                    MP.Product_Name = dr["prod_name"].ToString().Replace("'", "`");
                    MP.Quantity = (0);
                    MP.Free = "";
                    MP.Offer = dr["offer"].ToString();
                    MP.Price = Math.Round(Convert.ToDecimal(dr["Prod_Recent_SalRate"]), 2);
                    MP.MRP = Math.Round(Convert.ToDecimal(dr["Prod_Recent_MRP"]), 2);
                    MP.Total = (0);
                    MP.Tax = dr["tax"].ToString();
                    MP.CompanyID = dr["prod_companyid"].ToString();
                    MP.Stock = Math.Round(Convert.ToDecimal(dr["qty"].ToString()), 2);
                    MP.Prod_Expiry_Age = dr["prod_expiry_age"].ToString();
                    MP.Cmp_Shortname = dr["cmp_shortname"].ToString();
                    MP.Prod_Alternatecode = dr["prod_alternatecode"].ToString();
                    MP.Prod_Minbillqty = dr["prod_minbillqty"].ToString();
                    MP.Boxpack = dr["prod_pack"].ToString().Replace("'", "`");
                    MP.MFR = dr["prod_mfrshortname"].ToString();

                    MPdetails.Add(MP);
                    JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                    string serializedpl = json_serializer.Serialize(MPdetails);
                    string flag = "PE";
                    string qtyis = "0";
                    if (currentTable.Rows.Count > 0)
                    {
                        DataRow[] existsproduct = currentTable.Select("Product_Code='" + MP.Product_Code + "'");
                        // The quantity already in the cart for this product, or "0" when it is not
                        // in the cart.
                        qtyis = existsproduct.Length > 0 ? existsproduct[0]["Quantity"].ToString() : "0";
                    }
                    // Prices are hidden as 0.00 when the WOLOVPriceStatus setting is off.
                    string price = WebCommon.WOLOVPriceStatus ? MP.Price.ToString("#0.00") : "0.00";
                    var stock = dr["config_qty"].ToString().Replace(".0000", ".00");

                    if (stock.Equals("In Stock"))
                    {
                        stock = "<span style='color:green !important;'>" + stock + "</span>";
                    }
                    else if (stock.Equals("No Stock"))
                    {
                        stock = "<span style='color:red !important;'>" + stock + "</span>";
                    }
                    // With WODonotAllowZeroStock "1", only stock above 0 opens the quantity popup;
                    // with "0" every product does; any other case shows the zero-stock alert. E.g.
                    // setting "1" and stock 0 gives alertmsg('zerostock').
                    string isStockPresent = WebCommon.WODonotAllowZeroStock.ToString() == "1" && MP.Stock > 0 ? " onclick='mpshow(" + serializedpl + "," + qtyis + ",\"" + flag + "\"," + rowcount + ");'" : (WebCommon.WODonotAllowZeroStock.ToString() == "0" ? " onclick='mpshow(" + serializedpl + "," + qtyis + ",\"" + flag + "\"," + rowcount + ");'" : "onclick=alertmsg('zerostock');");
                    string expirymessage = ExpiryAlert(int.Parse(MP.Prod_Expiry_Age), MP.Product_Name);
                    // A non-empty expiry message replaces whichever click handler was chosen
                    // above, so a short-dated product always shows the expiry alert.
                    isStockPresent = expirymessage.Length > 0 ? " onclick='Expiryalert(\"" + expirymessage + "\");'" : isStockPresent;

                    // Only the first product's name row gets a hidden border; the row id equals
                    // the zero-based product index that mpshow receives.
                    sb.AppendLine("<tr id=" + rowcount + " style='" + (rowcount == 0 ? hidden : show) + "' " + isStockPresent + ">");
                    sb.AppendLine("<td style='" + padding + " color:#0d6efd !important;font-size:11pt !important;' colspan='3'>" + dr["prod_name"].ToString() + "</td>");
                    sb.AppendLine("</tr>");

                    sb.AppendLine("<tr style='" + hidden + "' " + isStockPresent + ">");
                    sb.AppendLine("<td style='" + padding + "'>MFR : " + dr["prod_mfrshortname"].ToString() + "</td>");
                    sb.AppendLine("<td style='" + padding + "'>RATE : &#8377;&nbsp;" + price + "</td>");
                    sb.AppendLine("<td style='" + padding + ";text-align:center;color:blue;'>MRP : &#8377;&nbsp;" + Convert.ToDecimal(dr["Prod_Recent_MRP"]).ToString("#0.00") + "</td>");
                    sb.AppendLine("</tr>");

                    // The in-cart quantity badge is hidden when the product is not in the cart;
                    // its span id rowidN lets the client update it after a change.
                    string display = int.Parse(qtyis) == 0 ? "display:none;" : "display:block;background-color:green;color:white;font-weight:bold;text-align:center;";

                    sb.AppendLine("<tr style='" + (isStockPresent.Contains("zerostock") ? hidden : show) + "' " + isStockPresent + ">");
                    sb.AppendLine("<td style='" + padding + "color:green;'>STOCK : " + stock + "</td>");
                    sb.AppendLine("<td style='" + padding + "color:green;'>OFFER : " + dr["Offer"].ToString() + "</td>");
                    string rowcount1 = "rowid" + rowcount;
                    sb.AppendLine("<td style='" + padding + "'><span style='" + display + "' id=" + rowcount1 + ">" + qtyis + "</span></td>");
                    sb.AppendLine("</tr>");
                    if (isStockPresent.Contains("zerostock"))
                    {
                        sb.AppendLine("<tr style='" + show + "'>");
                        sb.AppendLine("<td style='" + padding + ";color:red;font-weight:bold;' colspan='3'>Zero Stock Access Denied Ordering.</td>");
                        sb.AppendLine("</tr>");
                    }
                    rowcount = rowcount + 1;
                    // These are read from each row, so the last row's values are returned; with no
                    // rows both fall back to "0" below.
                    max_rows = dr["totalrecord"].ToString();
                    incremental_count = dr["incrementalcount"].ToString();
                }
            }
            else
            {
                sb.AppendLine("<tr >");
                sb.AppendLine("<td colspan='3' style='font-weight:bold;color:#0d6efd;font-size:14pt;text-align:Center;'>NO RECORD FOUND<td>");
                sb.AppendLine("</tr>");

            }

            result[0] = sb.ToString();
            result[1] = max_rows == "" ? "0" : max_rows;
            result[2] = incremental_count == "" ? "0" : incremental_count;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return result;
    }

    /// <summary>
    /// Adds a product to the cart or replaces its quantity, then writes the updated cart back to
    /// the response cookies. Only the first product in the posted JSON list is used.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public void MobileOrderCookiesSave(object products, int Quantity)
    {
        try
        {
            HttpCookie aCookie = null;
            SessionValueSetting.SetSessionValue();
            if (cookiesNameSetting.cookieName == "")
            {
                cookiesNameSetting.setCookieTag();
            }
            aCookie = new HttpCookie(cookiesNameSetting.cookieName);
            HttpCookie orderCookie = null;
            JavaScriptSerializer json_serializer = new JavaScriptSerializer();
            // products arrives as a JSON array of MobileProductDetails, the same shape
            // MobileOrderProductSearch embeds in each row's click handler.
            IList<MobileProductDetails> MPdetails = json_serializer.Deserialize<IList<MobileProductDetails>>(products.ToString());



            System.Data.DataTable currentTable = new DataTable();
            aCookie = HttpContext.Current.Request.Cookies[cookiesNameSetting.cookieName];
            if (aCookie != null && aCookie.Value != "" && !string.IsNullOrEmpty(aCookie.Value) && aCookie.Value != "null")
            {
                currentTable = new WebPlaceOrder().getProductListFromCookies(SessionValueSetting.objutype, SessionValueSetting.objuserid, SessionValueSetting.accesscompanyid, ref aCookie, ref orderCookie);
            }
            // An empty or unreadable cart starts over with SetInitialRow and a fresh cookie of the
            // same name; either way the table is kept in the session under CurrentTable.
            if (currentTable.Rows.Count == 0)
            {
                currentTable = new WebPlaceOrder().SetInitialRow();
                Session["CurrentTable"] = currentTable;
                aCookie = new HttpCookie(cookiesNameSetting.cookieName);
            }
            else
            {
                Session["CurrentTable"] = currentTable;
            }

            if (HttpContext.Current.Session["CurrentTable"] != null)
            {
                currentTable = (DataTable)HttpContext.Current.Session["CurrentTable"];
                DataRow[] existsproduct = currentTable.Select("Product_Code='" + MPdetails[0].Product_Code + "'");
                DataRow dr = null;
                // A new product gets Row_Number equal to the current line count plus one, e.g. 3
                // existing lines make it 4; Free is set to 0 and the minimum expiry to blank.
                if (existsproduct.Length.Equals(0))
                {
                    dr = currentTable.NewRow();
                    int rowcount = currentTable.Rows.Count == 0 ? 0 : currentTable.Rows.Count;
                    dr["Row_Number"] = (rowcount + 1).ToString();
                    dr["Product_Code"] = MPdetails[0].Product_Code;
                    dr["Product_Name"] = MPdetails[0].Product_Name.ToString().Replace("'", "`");
                    dr["Quantity"] = Quantity.ToString();
                    dr["Free"] = (0);
                    dr["Offer"] = MPdetails[0].Offer;
                    dr["Price"] = MPdetails[0].Price;
                    dr["MRP"] = MPdetails[0].MRP;
                    // The line total comes from WebPlaceOrder.TaxCalculation using quantity, price
                    // and tax rate.
                    decimal calculations = new WebPlaceOrder().TaxCalculation(Quantity, MPdetails[0].Price, Convert.ToDecimal(MPdetails[0].Tax));
                    dr["Total"] = calculations.ToString();
                    dr["Tax"] = MPdetails[0].Tax;
                    dr["CompanyID"] = MPdetails[0].CompanyID;
                    dr["Stock"] = MPdetails[0].Stock;
                    dr["prod_expiry_age"] = MPdetails[0].Prod_Expiry_Age;
                    dr["cmp_shortname"] = MPdetails[0].Cmp_Shortname;
                    dr["prod_min_expiry"] = "";
                    dr["prod_alternatecode"] = MPdetails[0].Prod_Alternatecode;
                    dr["Boxpk"] = MPdetails[0].Boxpack.ToString().Replace("'", "`");
                    dr["Prod_minbillqty"] = MPdetails[0].Prod_Minbillqty;
                    dr["MFR"] = MPdetails[0].MFR;

                    currentTable.Rows.Add(dr);
                }
                else if (existsproduct.Length > 0)
                {
                    // For a product already in the cart the quantity is replaced, not added to,
                    // and the total is recalculated from the posted price and tax.
                    existsproduct[0]["Quantity"] = Quantity.ToString();
                    decimal calculations1 = new WebPlaceOrder().TaxCalculation(Quantity, MPdetails[0].Price, Convert.ToDecimal(MPdetails[0].Tax));
                    existsproduct[0]["Total"] = calculations1.ToString();
                }
                currentTable.AcceptChanges();
                HttpContext.Current.Session["CurrentTable"] = currentTable;
                object obj = currentTable;
                object userId = SessionValueSetting.objuserid, uType = SessionValueSetting.objutype;
                // CookiesSave serialises the table into aCookie and orderCookie, both passed by
                // ref; they are then added to the response so the browser stores the new cart.
                new WebPlaceOrder().CookiesSave(ref obj, ref aCookie, ref orderCookie, ref userId, ref uType, SessionValueSetting.cuscode, SessionValueSetting.cusname, false, "WO");
                HttpContext.Current.Response.Cookies.Add(aCookie);
                HttpContext.Current.Response.Cookies.Add(orderCookie);
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Renders the cart from the cookie as HTML rows with an edit handler on the quantity and a
    /// delete icon, and returns the markup, the order total and the line count. An empty cart gives
    /// a total of 0.00 and null markup.
    /// </summary>
    [WebMethod]
    public string[] SaveOrderDetails()
    {
        string[] result = new string[3];
        try
        {
            SessionValueSetting.SetSessionValue();
            HttpCookie aCookie = null;
            if (cookiesNameSetting.cookieName == "")
            {
                cookiesNameSetting.setCookieTag();
            }
            aCookie = new HttpCookie(cookiesNameSetting.cookieName);
            aCookie = HttpContext.Current.Request.Cookies[cookiesNameSetting.cookieName];
            HttpCookie orderCookie = null;
            System.Data.DataTable currentTable = new DataTable();

            if (aCookie != null && aCookie.Value != "" && !string.IsNullOrEmpty(aCookie.Value) && aCookie.Value != "null")
            {
                currentTable = new WebPlaceOrder().getProductListFromCookies(SessionValueSetting.objutype, SessionValueSetting.objuserid, SessionValueSetting.accesscompanyid, ref aCookie, ref orderCookie);
            }
            if (currentTable.Rows.Count > 0)
            {
                string padding = "padding:2px !important;";
                StringBuilder sb = new StringBuilder();
                foreach (DataRow dr in currentTable.Rows)
                {
                    List<MobileProductDetails> MPdetails1 = new List<MobileProductDetails>();
                    var MP = new MobileProductDetails();

                    MP.Product_Code = dr["Product_Code"].ToString();
                    MP.Product_Name = dr["Product_Name"].ToString().Replace("'", "`");
                    MP.Quantity = decimal.Parse(dr["Quantity"].ToString());
                    MP.Free = "";
                    MP.Offer = dr["offer"].ToString();
                    MP.Price = Math.Round(Convert.ToDecimal(dr["Price"]), 2);
                    MP.MRP = Math.Round(Convert.ToDecimal(dr["MRP"]), 2);
                    MP.Total = decimal.Parse(dr["Total"].ToString());
                    MP.Tax = dr["tax"].ToString();
                    MP.CompanyID = dr["Companyid"].ToString();
                    MP.Stock = Math.Round(Convert.ToDecimal(dr["Stock"].ToString()), 2);
                    MP.Prod_Expiry_Age = dr["prod_expiry_age"].ToString();
                    MP.Cmp_Shortname = dr["cmp_shortname"].ToString();
                    MP.Prod_Alternatecode = dr["prod_alternatecode"].ToString();
                    MP.Prod_Minbillqty = dr["prod_minbillqty"].ToString();
                    MP.Boxpack = dr["Boxpk"].ToString().Replace("'", "`");
                    MP.ConfigQty = dr["ConfigQty"].ToString();
                    MP.MFR = dr["MFR"].ToString();

                    MPdetails1.Add(MP);
                    JavaScriptSerializer json_serializer1 = new JavaScriptSerializer();
                    string serializedpl1 = json_serializer1.Serialize(MPdetails1);
                    string stock = dr["ConfigQty"].ToString().Replace(".0000", ".00");
                    if (stock.Equals("In Stock"))
                    {
                        stock = "<span style='color:green !important;'>" + stock + "</span>";
                    }
                    else if (stock.Equals("No Stock"))
                    {
                        stock = "<span style='color:red !important;'>" + stock + "</span>";
                    }
                    string flag = "SE";
                    // Flag SE marks an edit from the cart view; unlike the search rows, no row
                    // index is passed to mpshow.
                    string isStockPresent = " onclick='mpshow(" + serializedpl1 + "," + MP.Quantity + ",\"" + flag + "\");'";

                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td style='" + padding + " color:#0d6efd !important;font-size:11pt !important;' colspan='5'>" + MP.Product_Name + "</td>");
                    sb.AppendLine("</tr>");

                    string price = WebCommon.WOLOVPriceStatus ? MP.Price.ToString("#0.00") : "0.00";
                    sb.AppendLine("<tr class='separated'>");
                    sb.AppendLine("<td style='" + padding + ";width:25%;'>MFR : " + MP.MFR + "</td>");
                    sb.AppendLine("<td style='" + padding + ";width:20%;'>&#8377;&nbsp;" + price + "</td>");
                    sb.AppendLine("<td style='" + padding + ";width:30%;color:green;'>STOCK : " + stock + "</td>");
                    sb.AppendLine("<td style='" + padding + "width:15%;text-align:center;color:white;font-weight:bold;font-size:12pt;background-color:#0d6efd;' " + isStockPresent + ">" + MP.Quantity + "</td>");
                    // The product code is written into the handler without quotes, so the client
                    // passes it back to Orderdelete as it appears here.
                    sb.AppendLine("<td style='" + padding + "width:10%;text-align:center;'><span class='fa fa-trash' style='color:red;font-weight:bold;font-size:15pt;' onclick='Orderdelete(" + MP.Product_Code + ")'></span></td>");
                    sb.AppendLine("</tr>");
                    // Reassigned each pass with the whole builder, so after the loop it holds
                    // every line.
                    result[0] = sb.ToString();

                }
                // Field<decimal> needs the Total column to hold decimal values; otherwise the cast
                // throws, the error is logged and the total and count stay null.
                result[1] = currentTable.AsEnumerable().Select(s => s.Field<decimal>("Total")).Sum().ToString();
                result[2] = currentTable.Rows.Count.ToString();
            }
            else
            {
                result[1] = "0.00";
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return result;
    }

    /// <summary>
    /// Removes one product from the cart cookie and writes the cart back. A code not in the cart
    /// makes dr[0] throw; the error is logged and the cookie stays as it was.
    /// </summary>
    [WebMethod]
    public void Orderdelete(string productcode)
    {
        try
        {
            SessionValueSetting.SetSessionValue();
            HttpCookie aCookie = null;
            if (cookiesNameSetting.cookieName == "")
            {
                cookiesNameSetting.setCookieTag();
            }
            aCookie = new HttpCookie(cookiesNameSetting.cookieName);
            HttpCookie orderCookie = null;
            aCookie = HttpContext.Current.Request.Cookies[cookiesNameSetting.cookieName];
            DataTable currentTable = new WebPlaceOrder().getProductListFromCookies(SessionValueSetting.objutype, SessionValueSetting.objuserid, SessionValueSetting.accesscompanyid, ref aCookie, ref orderCookie);
            if (currentTable.Rows.Count > 0)
            {
                DataRow[] dr = currentTable.Select("Product_Code='" + productcode + "'");
                currentTable.Rows.Remove(dr[0]);
                currentTable.AcceptChanges();
                object obj = currentTable;
                object userId = SessionValueSetting.objuserid, uType = SessionValueSetting.objutype;
                new WebPlaceOrder().CookiesSave(ref obj, ref aCookie, ref orderCookie, ref userId, ref uType, SessionValueSetting.cuscode, SessionValueSetting.cusname, false, "WO");
                HttpContext.Current.Response.Cookies.Add(aCookie);
                HttpContext.Current.Response.Cookies.Add(orderCookie);
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Returns an alert text for the client, or "" when no alert applies. maxitem warns when adding
    /// a new product would exceed WebCommon.maxItemAllowed; loginalert warns when the cart is not
    /// empty. An empty cart or any other alert type returns "".
    /// </summary>
    [WebMethod]
    public string AlertMessageInformation(string alerttype, string productcode)
    {
        string result = string.Empty;
        try
        {
            SessionValueSetting.SetSessionValue();
            System.Data.DataTable currentTable = new DataTable();
            HttpCookie aCookie = null;
            if (cookiesNameSetting.cookieName == "")
            {
                cookiesNameSetting.setCookieTag();
            }
            aCookie = new HttpCookie(cookiesNameSetting.cookieName);
            aCookie = HttpContext.Current.Request.Cookies[cookiesNameSetting.cookieName];
            HttpCookie orderCookie = null;

            if (aCookie != null && aCookie.Value != "" && !string.IsNullOrEmpty(aCookie.Value) && aCookie.Value != "null")
            {
                currentTable = new WebPlaceOrder().getProductListFromCookies(SessionValueSetting.objutype, SessionValueSetting.objuserid, SessionValueSetting.accesscompanyid, ref aCookie, ref orderCookie);
            }
            if (currentTable.Rows.Count > 0)
            {
                int count = currentTable.Rows.Count;
                if (alerttype.ToLower() == "maxitem")
                {
                    if (WebCommon.maxItemAllowed != 0)
                    {
                        if (currentTable.Rows.Count >= count)
                        {
                            // A product already in the cart does not add a line, so no limit
                            // message is returned for it.
                            DataRow[] alreadyaddedproducts = currentTable.Select("Product_Code='" + productcode + "'");
                            if (alreadyaddedproducts.Length > 0)
                            {
                                return "";
                            }
                        }
                        // E.g. with a limit of 10, a cart of 10 lines gives 11 > 10 and the
                        // message, while a cart of 9 gives 10 and no message. A limit of 0 turns
                        // the check off.
                        if (count + 1 > WebCommon.maxItemAllowed)
                        {
                            result = "Please Save. Maximum " + WebCommon.maxItemAllowed + " items allowed for each order.";
                        }
                    }
                }
                else if (alerttype.ToLower() == "loginalert")
                {
                    if (count > 0)
                    {
                        result = "Please Complete Your Order.";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return result;
    }

    /// <summary>
    /// Submits the cart held in the cookie as an order through WebPlaceOrder.Save and returns a
    /// message plus a status of success, failed or none.
    /// </summary>
    [WebMethod]
    public string[] MobileOrderSave(string remarks)
    {
        string[] result = new string[3];
        string orderstatuslevelvalue = "none";
        try
        {
            HttpCookie aCookie = null;
            SessionValueSetting.SetSessionValue();
            if (cookiesNameSetting.cookieName == "")
            {
                cookiesNameSetting.setCookieTag();
            }
            aCookie = new HttpCookie(cookiesNameSetting.cookieName);
            aCookie = HttpContext.Current.Request.Cookies[cookiesNameSetting.cookieName];


            // Save takes the connection string as an argument, and it is also stored in the shared
            // GlobalVariables first.
            GlobalVariables.ConnectionString = WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection);
            WebPlaceOrder objBizWPO = new WebPlaceOrder();
            DataTable currentTable = new DataTable();
            HttpCookie orderCookie = null;
            currentTable = new WebPlaceOrder().getProductListFromCookies(SessionValueSetting.objutype, SessionValueSetting.objuserid, SessionValueSetting.accesscompanyid, ref aCookie, ref orderCookie);
            object obj = currentTable;

            // The order status, sequence number, order number and company id come back through the
            // ref fields of pageCommonVariable, and the code below reads them after the call.
            objBizWPO.Save(SessionValueSetting.objutype, SessionValueSetting.objuserid, SessionValueSetting.cuscode, SessionValueSetting.cusname, ref obj, GlobalVariables.ConnectionString, ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, ref aCookie, remarks, "WMV");
            // The cookie is only sent back when order processing raised no exception; on failure
            // the client keeps its cart.
            if (objBizWPO.orderProcessException == null)
            {
                HttpContext.Current.Response.Cookies.Add(aCookie);
            }

            // Records the outcome in a status cookie, passing the processing exception's message,
            // or "" on success.
            objBizWPO.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, objBizWPO.orderProcessException == null ? "" : objBizWPO.orderProcessException.Message);
            if (objBizWPO.GeneralException == null)
            {
                HttpContext.Current.Response.Cookies.Add(aCookie);
            }

            // Any status other than success or failed leaves the value at none.
            if (pageCommonVariable.orderStatus == WebCommon.orderStatusLevel.success)
            {
                orderstatuslevelvalue = "success";
            }
            else
            {
                if (pageCommonVariable.orderStatus == WebCommon.orderStatusLevel.failed)
                {
                    orderstatuslevelvalue = "failed";
                }
            }
            string success = "Your Order Number is " + pageCommonVariable.OrderNo;
            string failed = objBizWPO.orderProcessException == null ? "" : objBizWPO.orderProcessException.Message;
            // E.g. order number 1024 gives "Your Order Number is 1024"; on failure it gives the
            // exception message, or "" when there is none.
            result[0] = orderstatuslevelvalue.ToLower().Equals("success") ? success : failed;
            result[1] = orderstatuslevelvalue;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return result;
    }

    /// <summary>
    /// Empties the cart by sending a cookie with the cart cookie's name and an empty value, which
    /// replaces the browser's copy; returns success, or "" if an exception is logged.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public string CookiesClear()
    {
        string result = string.Empty;
        try
        {
            SessionValueSetting.SetSessionValue();
            HttpCookie aCookie = null;
            if (cookiesNameSetting.cookieName == "")
            {
                cookiesNameSetting.setCookieTag();
            }
            aCookie = new HttpCookie(cookiesNameSetting.cookieName);
            aCookie.Value = "";
            HttpContext.Current.Response.Cookies.Add(aCookie);
            result = "success";
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return result;
    }

    /// <summary>
    /// Returns the session customer's details from usp_customer_detail as a one-element JSON list,
    /// or "" when the procedure returns no row or an exception is logged.
    /// </summary>
    [WebMethod]
    public string GetCustomerInformation()
    {
        string result = string.Empty;
        try
        {
            SessionValueSetting.SetSessionValue();
            // The customer code is appended unquoted after the procedure name.
            System.Data.DataTable dt = QueryExecuteObject.dataTable("exec usp_customer_detail " + SessionValueSetting.cuscode);
            if (dt.Rows.Count > 0)
            {
                MobileCustomerInformation MCD = new MobileCustomerInformation();
                MCD.Address = dt.Rows[0]["Cus_Street"].ToString();
                MCD.Company = dt.Rows[0]["cmp_name"].ToString();
                MCD.Area = dt.Rows[0]["Cus_Address"].ToString();
                MCD.Mobile = dt.Rows[0]["Cus_Mobile"].ToString();
                // The outstanding amount includes sale returns and is formatted with two decimals,
                // e.g. 1234.5 becomes 1234.50.
                double OSamt = Convert.ToDouble(dt.Rows[0]["totaloutstandingwithsalereturn"].ToString());
                MCD.Outstandingamount = OSamt.ToString("#0.00");
                MCD.Noofbills = dt.Rows[0]["Cus_outstand_bill_count"].ToString();
                MCD.Executive = dt.Rows[0]["rep_name"].ToString();
                MCD.Place = dt.Rows[0]["Cus_Place"].ToString();
                MCD.Pincode = dt.Rows[0]["Cus_Pin"].ToString();
                MCD.Onaccount = dt.Rows[0]["onaccountamount"].ToString();
                string isConOS = db.configurations.Where(a => a.Conf_name == "WOShowOSAmountInOrderPage").Select(x => x.conf_value).FirstOrDefault();
                // A missing or blank WOShowOSAmountInOrderPage setting counts as "1" and shows the
                // amount; "0" or any non-numeric text, which TryParse turns into 0, hides it.
                isConOS = isConOS == null ? "1" : (isConOS.Trim().Equals("") ? "1" : isConOS.Trim());
                int isConOSHide = 0;
                int.TryParse(isConOS, out isConOSHide);
                MCD.visible = isConOSHide == 1 ? true : false;

                List<MobileCustomerInformation> customerdetails = new List<MobileCustomerInformation>();
                customerdetails.Add(MCD);

                JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                result = json_serializer.Serialize(customerdetails);
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return result;
    }

    /// <summary>
    /// Returns the text that WebCommon.ScheduleChecking reports when its error flag is set;
    /// otherwise "", so the client may go ahead with the save.
    /// </summary>
    [WebMethod]
    public string ScheduleForSave()
    {
        string result = string.Empty;
        try
        {
            string schedule_information = string.Empty;
            bool error_check = false;
            WebCommon.ScheduleChecking(ref schedule_information, ref error_check);
            if (error_check)
            {
                result = schedule_information;
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return result;
    }

    /// <summary>
    /// When the Maintenance setting is "1", returns the configured title and content joined by "~"
    /// for the client to split; otherwise "".
    /// </summary>
    [WebMethod]
    public string MaintenanceService()
    {
        string result = string.Empty;
        try
        {
            if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
            {
                string title = string.Empty;
                string content = string.Empty;

                if (title.Trim().Equals("") && content.Trim().Equals(""))
                {
                    title = WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.MaintenanceTitle);
                    content = WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.MaintenanceContent);
                    result = title + "~" + content;
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return result;
    }

    /// <summary>
    /// Helper used by MobileOrderProductSearch; without a WebMethod attribute it is not exposed as
    /// a service operation. It returns a message when a product expires too soon to be ordered, or
    /// "".
    /// </summary>
    public string ExpiryAlert(int expdays, string productname)
    {
        string productexpiryalert = string.Empty;
        try
        {
            // The check applies only when the allowed expiry days are positive and
            // WODontAllowdExpiryItem equals 1; e.g. with 90 allowed days, a product expiring in 60
            // days gets the message, while one expiring in 120 does not.
            if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
            {
                if (expdays <= WebCommon.AllowExpiryDaysSA)
                {
                    productexpiryalert = productname + " expiry with in " + expdays + " days. Item allow only more than " + WebCommon.AllowExpiryDaysSA + " days.";
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return productexpiryalert;
    }
}
