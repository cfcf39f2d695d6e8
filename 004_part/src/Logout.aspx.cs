/*
 * Ends a user's session once a page timer fires, after first sending visitors to the maintenance
 * page whenever the maintenance flag is set. On each tick the session is cleared and abandoned,
 * and the response is marked uncacheable so the browser cannot show a stored copy. The user lock
 * cookie is overwritten with an empty value, and the session cookie is given a past expiry so the
 * browser drops it. Control then moves to the login page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Logout : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The maintenance flag is read from configuration and compared as the exact string "1";
        // any other value lets the page load normally.
        if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
        {
            Response.Redirect("Maintenance.aspx");
        }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        Session.Clear();
        Session.Abandon();
        Response.Cache.SetExpires(DateTime.UtcNow.AddMinutes(-1));
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        Response.Cache.SetNoStore();

       try
        {
            Session.Abandon();
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Buffer = true;
            // Setting both an absolute expiry in the past and a negative relative expiry makes the
            // response count as already stale.
            Response.ExpiresAbsolute = DateTime.Now.AddDays(-1d);
            Response.Expires = -5000;
            Response.CacheControl = "no-cache";
        }
        catch (Exception exsession)
        {
            // Any error while setting headers is written into the response body, and logout still
            // goes on to the cookie step.
            Response.Write(exsession.Message);
        }

        HttpCookie user = null;
        try
        {
            user = new HttpCookie(cookiesNameSetting.userLockUnlockCookieName);
            user.Value = "";
            user.Expires = DateTime.Now.AddDays(20d);
            Response.Cookies.Add(user);
            HttpCookie sessionCookie = new HttpCookie(cookiesNameSetting.SessionValue);
            sessionCookie.Value = null;
            // A date one day in the past tells the browser to delete the cookie, so it can no
            // longer restore the session.
            sessionCookie.Expires = DateTime.Now.AddDays(-1);
            Response.Cookies.Add(sessionCookie);

        }
        catch (Exception ex) {
            Response.Write(ex.Message );
        }


        Response.Redirect("Login.aspx");
    }
}
