/*
 * Code-behind for a page whose static web methods manage an expiry-return draft and save it.
 * AddCart stores the posted JSON in cookies_data under the customer id with screen tag 'WE'.
 * GetCookiesData reads that JSON back into product rows, and ClearCookiesData deletes it.
 * ExpirySave sends the rows to a stored procedure as a DataTable. SQL is built by concatenation:
 * text is passed through SqlText, and ids are checked with IsNumericId before being inlined
 * unquoted. Errors are logged and turned into messages or empty results instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Linq;

using System.Web;
using System.Web.Services;
using System.Web.UI;

using Newtonsoft.Json;

public partial class ExpiryManagement : System.Web.UI.Page

{
    protected void Page_Load(object sender, EventArgs e)

    {

    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted T-SQL literal, e.g. O'Neil
    /// becomes O''Neil; null becomes an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? string.Empty : value.Replace("'", "''");
    }

    /// <summary>
    /// Returns true only when the value parses as a 64-bit integer, so null, empty, "12a" or an
    /// overlong number give false; surrounding spaces and a leading sign are accepted, e.g. " -5".
    /// </summary>
    private static bool IsNumericId(string value)
    {
        long id;
        return long.TryParse(value, out id);
    }

    #region Webmethod
    [WebMethod]
    public static string GetLovColumns(string sessionutype)
    {
        string lovColumns = string.Empty;
        try
        {
            DataTable dtLovColumns = QueryExecuteObject.dataTable("exec usp_get_lov_setting_json_format 1,'" + SqlText(sessionutype) + "'");
            // Reads only the first cell of the first row; if the procedure returns no rows, the
            // index throws, the catch logs it, and an empty string is returned.
            string lovClmn = dtLovColumns.Rows[0][0].ToString();
            lovColumns = lovClmn;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

        return lovColumns;
    }


    [WebMethod]
    public static List<ExceptionMessage> AddCart(string headerdata)
    {
        List<ExceptionMessage> Errmsg = new List<ExceptionMessage>();

        ExceptionMessage errorms = new ExceptionMessage();
        errorms.successmessage = "";
        errorms.errormessage = "";

        try
        {
            string customerid = string.Empty;
            string customername = string.Empty;
            string utype = string.Empty;
            string screenTxt = string.Empty;

            dynamic json = JsonConvert.DeserializeObject(headerdata);
            // Only the first array element supplies the header fields, because the loop breaks
            // after one pass; an empty array leaves customerid empty, which then fails the numeric
            // check.
            foreach (dynamic data in json)
            {
                customerid = data.weh_custcode;
                customername = data.customername;
                utype = data.utype;
                screenTxt = data.screentag;
                break;
            }

            string logscreen = "";
            if (utype.ToString() != "C")
            {
                logscreen = customerid + "~" + customername;
            }
            else
            {
                logscreen = customerid + "~" + customername;
            }

            if (!IsNumericId(customerid))
            {
                throw new FormatException("Invalid customer id.");
            }

            // The whole posted JSON is stored, with quotes doubled and every φ replaced by ~;
            // customerid is inlined unquoted because it was validated just above.
            string strQry = "exec usp_save_cookies_data " + customerid + ",'" + logscreen.Replace("'", "''") + "','" + headerdata.Replace("'", "''").Replace("φ", "~") + "','" + SqlText(screenTxt) + "'";

            QueryExecuteObject.ExecuteQuery(strQry);
         
            errorms.successmessage = "Add To Cart Successfully....!";
          

        }
        catch (Exception ex)
        {

            // The exception text goes back to the caller, and the returned list always holds
            // exactly one message object, whether the call succeeded or failed.
            errorms.errormessage = ex.Message;
            Log.writeLog(ex);
        }

        Errmsg.Add(errorms);

        return Errmsg;

    }

   

    [WebMethod]
    public static List<ExceptionMessage> ExpirySave(string headerdata)
    {
        List<ExceptionMessage> Errmsg = new List<ExceptionMessage>();

        ExceptionMessage errorms = new ExceptionMessage();
        errorms.successmessage = "";
        errorms.errormessage = "";

        try
        {
            DataTable jsondataTable = WebCommon.jsonToDataTable(headerdata);

            System.Collections.Generic.List<object> _param = new System.Collections.Generic.List<object>();

            // DataTable.Columns.Remove throws ArgumentException when a column is absent, so the
            // posted JSON must contain all three of these fields.
            jsondataTable.Columns.Remove("screentag");
            jsondataTable.Columns.Remove("customername");
            jsondataTable.Columns.Remove("utype");
            _param.Add(jsondataTable);

            object result = QueryExecuteObject.StoreProcedure("usp_save_weborder_expiry_detail", _param);

            errorms.successmessage = result.ToString() + "   Saved SuccessFully...!";


        }
        catch (Exception ex)
        {
            errorms.errormessage = ex.Message;
            Log.writeLog(ex);
        }

        Errmsg.Add(errorms);

        return Errmsg;

    }

    [WebMethod]
    public static List<MobileProductDetails> GetCookiesData(string customerid)
    {
        List<MobileProductDetails> objlist = new List<MobileProductDetails>();
        try
        {
            // A non-numeric id returns an empty list without querying.
            if (!IsNumericId(customerid))
            {
                return objlist;
            }

            string strQry = "select * from cookies_data where cd_loginid=" + customerid + " and cd_screen_tag='WE'";
            DataTable dt = QueryExecuteObject.dataTable(strQry);

            if (dt.Rows.Count > 0)
            {
                // Only the first matching row is used; its cd_detail_value holds the JSON stored
                // by AddCart.
                string cookiedetails = dt.Rows[0]["cd_detail_value"].ToString();
                DataTable jsondataTable = WebCommon.jsonToDataTable(cookiedetails);
                MobileProductDetails mp;
                foreach (DataRow dr in jsondataTable.Rows)
                {

                    mp = new MobileProductDetails();
                    mp.Product_Code = dr["wemd_product_code"].ToString();
                    // int.Parse and decimal.Parse use the current culture and throw on blank or
                    // non-numeric text; the catch then returns only the rows added before the
                    // failing one.
                    mp.Row_Number = int.Parse(dr["wemd_rowno"].ToString());
                    mp.Quantity =decimal.Parse(dr["wemd_qty"].ToString());
                    mp.Prod_Expiry_Age = dr["wemd_expiry"].ToString();
                    mp.MRP =decimal.Parse( dr["wemd_mrp"].ToString());
                    mp.CompanyID = dr["weh_companyid"].ToString();
                    // The batch number is carried in Boxpack and the reason in MFR.
                    mp.Boxpack = dr["wemd_batchno"].ToString();
                    mp.MFR = dr["wemd_reason"].ToString();


                    objlist.Add(mp);
                }
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }


        return objlist;
    }

    [WebMethod]
    public static string ClearCookiesData(string customerid)
    {
        string result = string.Empty;

        try
        {
            // An invalid id or a failed delete both return an empty string; "Success" is set only
            // after the delete runs.
            if (!IsNumericId(customerid))
            {
                return result;
            }

            string strQry = "Delete from cookies_data where cd_loginid=" + customerid + " and cd_screen_tag='WE'";
           QueryExecuteObject.ExecuteQuery(strQry);
            result = "Success";

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }


        return result;
    }
    #endregion
}
