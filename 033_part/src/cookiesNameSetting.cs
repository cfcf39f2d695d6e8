/*
 * Builds the cookie names from the first customer id in registration_master, with only
 * SessionValue fixed. setCookieTag must run before any name is read, since all the other names
 * start empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;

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

        // With id 42, the base name is the fixed prefix plus 42, and saved records use that plus
        // _SavedRecords. The 0000 fallback applies only while no name has been set, because an
        // empty id still yields the bare prefix.
        if (cookieName.Equals(""))
        {
            cookieName = "DORREZO0000";
        }

        savedRecordsCookieName = cookieName + "_SavedRecords";
        placedOrderStatusCookieName = cookieName + "_PlaceOrderSatus";
        userLockUnlockCookieName = cookieName + "_LockUnlock";
        custoInfoCookieName = cookieName + "_CustInfo";
    }


}
