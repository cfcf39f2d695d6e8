/*
 * Holds the current user's identity values (user id, type, company id, customer code and name,
 * access-denied flag and message) as static properties stored in HttpContext.Items, so each
 * request sees only its own copy. SetSessionValue must run early in a request to fill them, either
 * from the sealed session cookie or from session state. GetCookiesDatatable then passes the filled
 * type, user id and company id to WebPlaceOrder to read the customer's product list cookie.
 */
using System;
using System.Data;
using System.Web;


/// <summary>
/// Summary description for SessionValueSetting
/// </summary>
public static class SessionValueSetting
{
    
    public static object objuserid { get { return Get("objuserid"); } set { Set("objuserid", value); } }
    public static object objutype { get { return Get("objutype"); } set { Set("objutype", value); } }
    public static object accesscompanyid { get { return Get("accesscompanyid"); } set { Set("accesscompanyid", value); } }
    public static string cuscode { get { return (string)Get("cuscode"); } set { Set("cuscode", value); } }
    public static string cusname { get { return (string)Get("cusname"); } set { Set("cusname", value); } }
    public static string accessdenied { get { return (string)Get("accessdenied"); } set { Set("accessdenied", value); } }
    public static string accessdeniedmessage { get { return (string)Get("accessdeniedmessage"); } set { Set("accessdeniedmessage", value); } }

    // The values belong to the request in hand (HttpContext.Items), not to every request of the site
    private static object Get(string name)
    {
        // The "SessionValueSetting." prefix keeps these keys apart from other Items entries, and a
        // property never set in this request reads as null.
        return HttpContext.Current.Items["SessionValueSetting." + name];
    }

    private static void Set(string name, object value)
    {
        HttpContext.Current.Items["SessionValueSetting." + name] = value;
    }
    public static void SetSessionValue()
    {
        var cookies = HttpContext.Current.Request.Cookies[cookiesNameSetting.SessionValue];
        if (cookies != null)
        {
            if (cookies.Value != "" && !string.IsNullOrEmpty(cookies.Value) && cookies.Value != "null")
            {
                // A cookie that cannot be unsealed gives null, which leaves every property unset
                // and does not fall back to session state.
                string sessionValue = cookiesNameSetting.UnprotectSessionValue(cookies.Value);
                if (sessionValue != null)
                {
                    // For example, "42~A~x~7~Name~0~msg" gives user id and customer code "42",
                    // type "A", company "7", name "Name", denied "0" and message "msg"; fewer than
                    // seven fields throws here.
                    var userDetail = sessionValue.Split('~');
                    objuserid = userDetail[0].ToString();
                    objutype = userDetail[1];
                    accesscompanyid = userDetail[3];
                    cuscode = userDetail[0].ToString();
                    cusname = userDetail[4];
                    accessdenied = userDetail[5];
                    accessdeniedmessage = userDetail[6];
                }
            }
        }
        else
        {
            // Session state is read only when the cookie is absent, not when its value is empty or
            // "null".
            objuserid = System.Web.HttpContext.Current.Session["UserID"];
            objutype = System.Web.HttpContext.Current.Session["utype"];
            accesscompanyid = System.Web.HttpContext.Current.Session["accesscompanyid"];
            cuscode = System.Web.HttpContext.Current.Session["UserID"].ToString();
            cusname = System.Web.HttpContext.Current.Session["mcusname"].ToString();
            accessdenied = System.Web.HttpContext.Current.Session["accessdenied"].ToString();
            accessdeniedmessage = System.Web.HttpContext.Current.Session["accessdeniedmessage"].ToString();
            
        }

    }

    public static DataTable GetCookiesDatatable()
    {
        DataTable dt = new DataTable();
        try
        {
            HttpCookie getCookies = null;
            getCookies = HttpContext.Current.Request.Cookies[cookiesNameSetting.cookieName];
            // A cookie already set on the response in this request wins over the browser's copy,
            // so changes made earlier in the request are seen.
            if (getCookies == null || Array.IndexOf(HttpContext.Current.Response.Cookies.AllKeys, cookiesNameSetting.cookieName) >= 0)
                getCookies = HttpContext.Current.Response.Cookies[cookiesNameSetting.cookieName];

            HttpCookie cookieCompanyName = null;
            WebPlaceOrder objplaceorder = new WebPlaceOrder();
            dt = objplaceorder.getProductListFromCookies(objutype, objuserid, accesscompanyid, ref getCookies, ref cookieCompanyName);
        }
        catch (Exception ex)
        {
            // On failure the error is logged and the empty table is returned.
            Log.writeLog(ex);
        }
        return dt;
    }
}
