/*
 * Builds the signed-in shell page: it refuses entry during maintenance and restores the user from
 * a protected cookie when the session has lost it. It shows the user's name, turns on the menu
 * entries for the user type and picks which page the main frame opens first. It also shows company
 * details and arms a client-side session-expiry alert. Page_Load runs LoginName, then
 * Menu_Loading, then CompanyName_Info, all inside one try block, so an exception in any of them is
 * logged and stops the steps after it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;
using System.Web.Configuration;

public partial class MainPage : System.Web.UI.Page
{
    dbDataContext db = new dbDataContext();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The one-argument Response.Redirect ends the request by aborting the thread, so
            // nothing after it runs; the catch below still receives and logs that abort.
            if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
                Response.Redirect("Login.aspx");
            //find u_type and switch menu
            if (Session["uType"] == null)
            {
                HttpCookie SessionCookie = Request.Cookies[cookiesNameSetting.SessionValue];
                // Rebuilds the session only when the cookie holds a real value; the literal text
                // "null" counts as empty.
                if (SessionCookie != null && SessionCookie.Value != "" && !string.IsNullOrEmpty(SessionCookie.Value) && SessionCookie.Value != "null")
                {
                    string sessionValue = cookiesNameSetting.UnprotectSessionValue(SessionCookie.Value);
                    if (sessionValue != null)
                    {
                        // The unprotected value is three '~'-separated fields in the order user
                        // id, user type, active flag, e.g. "C001~C~1" sets UserID C001, uType C,
                        // isactive 1.
                        string[] cookievalues = sessionValue.Split('~');
                        Session["UserID"] = cookievalues[0];
                        Session["uType"] = cookievalues[1];
                        Session["isactive"] = cookievalues[2];
                    }
                }
            }
            // ASP.NET session keys are case-insensitive, so "UType" reads the "uType" entry set
            // above.
            if (Session["UType"] == null)
            {
                Response.Redirect("Login.aspx");
                return;
            }
            // Customers (type C) get the customer name and the B and C menu groups; every other
            // type is looked up as a rep and gets the B and E groups.
            if (Session["UType"].ToString() == "C")
            {
                lblrepname.Text = LoginName("C", Session["UserID"].ToString());
                lblmobilerepname.Text = lblrepname.Text;
                Menu_Loading("'B','C'");
                // LoginName returns "Name(id)", so the mobile label keeps only the text before the
                // first '(', e.g. "ACME(C001)" becomes "ACME".
                lblmobilerepname.Text = lblrepname.Text.Split('(').GetValue(0).ToString();
            }
            else
            {
                lblrepname.Text = LoginName("", Session["UserID"].ToString());
                lblmobilerepname.Text = lblrepname.Text.Split('(').GetValue(0).ToString();
                Menu_Loading("'B','E'");
            }
            lblVersion.Text = About.Version.ToString();
            lblReleaseDate.Text = About.ReleaseDate.ToString();
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            if (!IsPostBack)
            {
                try
                {
                    
                    Response.Cache.SetExpires(System.DateTime.UtcNow.AddMinutes(-1));

                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.Cache.SetNoStore();
                }
                catch (Exception) { }
                // The session must also hold a login time that WebCommon accepts, even when uType
                // was restored from the cookie.
                if (!WebCommon.validateSessionLoginDateTime(Session["logindatetime"]))
                {
                    Response.Redirect("login.aspx");
                    return;
                }
                Session["Reset"] = true;

                SessionStateSection section = (SessionStateSection)WebConfigurationManager.GetSection("system.web/sessionState");
                // The cast applies to TotalMinutes before the multiplications, turning minutes
                // into milliseconds for the script, e.g. a 20-minute timeout gives 1200000.
                int timeout = (int)section.Timeout.TotalMinutes * 1000 * 60;
                ClientScript.RegisterStartupScript(GetType(), "SessionAlert", "SessionExpireAlert(" + timeout + ");", true);
            }
           
            CompanyName_Info();

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    private string LoginName(string tag, string userid)
    {
        string name = string.Empty;
        // Backslashes are doubled and single quotes doubled so the id can sit inside the quoted
        // SQL literal below.
        string safeId = userid.Replace("\\", "\\\\").Replace("'", "''");
        string qur = tag == "C" ? "Select cus_name from customer_master Where cus_code='" + safeId + "'" : "select Rep_Name from rep_master Where Rep_code='" + safeId + "'";

        object dty = QueryExecuteObject.ExecuteScalar(qur);
        name = dty.ToString();

        // The id is appended in parentheses; Page_Load depends on this "(" when it trims the name
        // for the mobile label.
        return name + "(" + userid.ToString() + ")";
    }
    /// <summary>
    /// Parses an integer and returns 1 for any input that int.Parse rejects, including null or
    /// text.
    /// </summary>
    private int converrtint(string value)
    {
        int val = 1;
        try
        {
            val = int.Parse(value);
        }
        catch
        {
            val = 1;
        }
        return val;
    }

    protected void LinkLogout_Click(object sender, EventArgs e)
    {
        Session.Abandon();
        Session.Clear();

        try
        {
            // The lock/unlock cookie is sent with an empty value and an expiry 20 days ahead, so
            // it stays but is blanked.
            HttpCookie user = new HttpCookie(cookiesNameSetting.userLockUnlockCookieName);
            user.Value = null; 
              user.Expires = DateTime.Now.AddDays(20d);
                Response.Cookies.Add(user);
            HttpCookie sessionCookie = new HttpCookie(cookiesNameSetting.SessionValue);
            sessionCookie.Value = null;
            // An expiry in the past makes the browser drop the session cookie, so Page_Load cannot
            // rebuild the session from it after logout.
            sessionCookie.Expires = DateTime.Now.AddDays(-1);
            Response.Cookies.Add(sessionCookie);
        }
        catch (Exception ex) { }
        Response.Redirect("Login.aspx");

    }

    /// <summary>
    /// param is inserted as-is into an SQL IN list, so callers pass quoted values such as
    /// "'B','C'".
    /// </summary>
    private void Menu_Loading(string param)
    {
        try
        {
            string query = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table,wuc_ref_key from wo_user_configuration where wuc_value in(" + param + ") and wuc_type='UM'";

            DataTable dt = QueryExecuteObject.dataTable(query);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string MenuGroup = dr["wuc_value"].ToString();
                    string refControl = dr["wuc_ref_key"].ToString();
                    // wuc_ref_key must name a control on this page; if none matches, FindControl
                    // returns null, the Visible assignment throws, and the remaining rows are
                    // skipped after logging.
                    Control htmlnav = (HtmlGenericControl)this.FindControl(refControl);
                    htmlnav.Visible = true;
                }

                DataRow[] dr_usertypeC = dt.Select("wuc_id=4");
                DataRow[] dr_usertypeE = dt.Select("wuc_id=3");
                HtmlControl htmlnavHome = (HtmlGenericControl)this.FindControl("orderpage");
                HtmlControl htmlnavStOdr = (HtmlGenericControl)this.FindControl("stockorder");

                // Configuration row 4 is checked first and wins: with value B, C or E the
                // stock-order tab becomes active and the frame opens stockorder.aspx. Otherwise
                // row 3, unless its value is H, activates the home tab with orderpage.aspx.
                if (dr_usertypeC.Length > 0)
                {
                    string value = dr_usertypeC[0]["wuc_value"].ToString();
                    if (value == "B" || value == "C" || value == "E")
                    {
                        htmlnavHome.Attributes.Remove("Class");
                        htmlnavStOdr.Attributes.Add("Class", "active");
                        mainiframe.Attributes.Add("src", "stockorder.aspx");
                    }
                }
                else if (dr_usertypeE.Length > 0)
                {
                    string value = dr_usertypeE[0]["wuc_value"].ToString();
                    if (value != "H")
                    {
                        htmlnavHome.Attributes.Remove("Class");
                        htmlnavHome.Attributes.Add("Class", "active");
                        mainiframe.Attributes.Add("src", "orderpage.aspx");
                    }
                }

            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Copies the company details from WebCommon into both the desktop and the mobile labels; the
    /// street has only a desktop label.
    /// </summary>
    private void CompanyName_Info()
    {
        CompanyInfo cmpInfo = WebCommon.CompanyName_Info(false);
        lblCmpyName.Visible = cmpInfo.lblCmpyName_Visible;
        lblmobilecmpname.Visible = cmpInfo.lblCmpyName_Visible;
        lblCmpyName.Text = cmpInfo.lblCmpyName;
        lblmobilecmpname.Text = cmpInfo.lblCmpyName;
        lblStreet.Visible = cmpInfo.lblStreet_Visible;
        lblStreet.Text = cmpInfo.lblStreet;
        lblPincode.Visible = cmpInfo.lblPincode_Visible;
        lblmobilePincode.Visible = cmpInfo.lblPincode_Visible;
        lblPincode.Text = cmpInfo.lblPincode;
        lblmobilePincode.Text = cmpInfo.lblPincode;
        labPhonenumber.Visible = cmpInfo.labPhonenumber_Visible;
        lblmobilePhonenumber.Visible = cmpInfo.labPhonenumber_Visible;
        labPhonenumber.Text = cmpInfo.labPhonenumber;
        lblmobilePhonenumber.Text = cmpInfo.labPhonenumber;
    }
}
