/*
 * Signs the user out. On load it diverts to Maintenance.aspx when MaintenanceMode is "1". On the
 * timer tick it clears and abandons the session, sends headers that stop the browser from caching
 * the page, blanks the lock cookie and redirects to Login.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Logout : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (WebConfigINI.value(WebConfigINI.SectionName.Connection, WebConfigINI.SettingName.MaintenanceMode).Equals("1"))
        {
            Response.Redirect("Maintenance.aspx");
        }
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        Session.Clear();
        Session.Abandon();
        // The page is marked as already expired and not storable, so the browser does not show a
        // cached copy of the signed-in page.
        Response.Cache.SetExpires(DateTime.UtcNow.AddMinutes(-1));
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        Response.Cache.SetNoStore();

        try
        {
            Session.Abandon();
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Buffer = true;
            Response.ExpiresAbsolute = System.DateTime.Now.AddDays(-1d);
            Response.Expires = -5000;
            Response.CacheControl = "no-cache";
        }
        catch (Exception ex)
        {
            // Errors are only written into the response. The cookie reset and the redirect still
            // follow.
            Response.Write(ex.Message);
        }

        try
        {
            HttpCookie userLock = new HttpCookie(cookiesNameSetting.userLockUnlockCookieName);
            // The login page treats an empty lock value as unlocked, so the next sales login from
            // this browser will not raise the modal.
            userLock.Value = "";
            userLock.Expires = DateTime.Now.AddDays(20);
            Response.Cookies.Add(userLock);
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }

        Response.Redirect("Login.aspx");
    }
}
