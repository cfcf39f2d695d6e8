using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;

/// <summary>
/// Summary description for cookiesNameSetting
/// </summary>
public static class cookiesNameSetting
{
    public static string cookieName = "";
    public static string savedRecordsCookieName = "";
    public static string placedOrderStatusCookieName = "";
    public static string userLockUnlockCookieName = "";
    public static string custoInfoCookieName = "";
    public static readonly string SessionValue = "SessionValue";


    /// <summary>
    /// To get Cookie (local storage) Name of customer 
    /// </summary>
    public static void setCookieTag()
    {
        DataTable tblregister = QueryExecuteObject.dataTable("select rm_customerid from registration_master");
        if (tblregister != null && tblregister.Rows.Count > 0)
        {
            cookieName = "DORREZO" + tblregister.Rows[0]["rm_customerid"].ToString();
        }

        if (cookieName.Equals(""))
        {
            cookieName = "DORREZO0000";
        }

        savedRecordsCookieName = cookieName + "_SavedRecords";
        placedOrderStatusCookieName = cookieName + "_PlaceOrderSatus";
        userLockUnlockCookieName = cookieName + "_LockUnlock";
        custoInfoCookieName = cookieName + "_CustInfo";
    }

    /// <summary>
    /// The session cookie's value, sealed with the site's machine key so that the client can neither read nor change it
    /// </summary>
    public static string ProtectSessionValue(string value)
    {
        return HttpServerUtility.UrlTokenEncode(MachineKey.Protect(Encoding.UTF8.GetBytes(value), SessionValue));
    }

    /// <summary>
    /// The value that ProtectSessionValue sealed; null when the cookie was not written by this site or was changed
    /// </summary>
    public static string UnprotectSessionValue(string value)
    {
        try
        {
            byte[] data = MachineKey.Unprotect(HttpServerUtility.UrlTokenDecode(value), SessionValue);
            return data == null ? null : Encoding.UTF8.GetString(data);
        }
        catch (Exception)
        {
            return null;
        }
    }


}
