/*
 * Serves the main page for a signed-in user. It sends the visitor to Login.aspx during maintenance
 * or when no user type can be found, after first trying to rebuild the session from the protected
 * cookie that login.aspx writes. The user type then picks the name query and the configuration
 * values whose menu sections are shown, and the first matching menu entry decides which page loads
 * in mainiframe. On the first request it also checks the stored login time, turns off browser
 * caching and starts the client-side session-expiry alert, and on every request it fills the
 * desktop and mobile company labels. Logout clears the session and both cookies.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Net.Sockets;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Text;
using System.Web.UI.HtmlControls;

public partial class MainPage : System.Web.UI.Page
{
    dbDataContext db = new dbDataContext();
    /// <summary>
    /// Any exception in the steps below is logged and the rest of the load is skipped, so the page
    /// renders with whatever labels were filled so far.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A maintenance flag of "1" sends every request back to Login.aspx, where
            // MaintenanceScreenCheckonLogin decides what to show.
            if (WebConfigINI.value(WebConfigINI.SectionName.Maintenance, WebConfigINI.SettingName.maintenance).Equals("1"))
            {
                Response.Redirect("Login.aspx");
            }
            // When the server session is new or has expired, the user is rebuilt from the session
            // cookie so a returning browser need not sign in again.
            if (Session["uType"] == null)
            {
                HttpCookie sessionCookie = Request.Cookies[cookiesNameSetting.SessionValue];
                // Empty text and the literal "null" both count as no cookie; logout writes a null
                // value.
                if (sessionCookie != null && sessionCookie.Value != "" && !string.IsNullOrEmpty(sessionCookie.Value) && sessionCookie.Value != "null")
                {
                    // A null result means the cookie could not be read back, and it is then
                    // treated as absent.
                    string sessionValue = UnprotectSessionValue(sessionCookie.Value.ToString());
                    if (sessionValue != null)
                    {
                        // The cookie text is "UserID~uType~isactive~logindatetime", so "42~C~1~"
                        // followed by the time gives UserID 42, uType C and isactive 1; only the
                        // first three fields are copied, so Session["logindatetime"] is not set on
                        // this path.
                        string[] sessionCookies = sessionValue.Split('~');
                        Session["UserID"] = sessionCookies[0];
                        Session["uType"] = sessionCookies[1];
                        Session["isactive"] = sessionCookies[2];
                    }
                }
            }

            // Still no user type means neither the session nor a readable cookie identified the
            // user.
            if (Session["uType"] == null)
            {
                Response.Redirect("Login.aspx");
                return;
            }

            // Session keys are matched without regard to case, so "UType" reads the "uType" entry.
            // Customers (C) get their name from customer_master and the menu values B and C; every
            // other type is looked up in rep_master and gets B and E.
            if (Session["UType"].ToString() == "C" )
            {
                lblrepname.Text = LoginName("C", Session["UserID"].ToString());
                lblmobilerepname.Text = lblrepname.Text;
                Menu_Loading(("'B','C'"));
                // The mobile label keeps only the part before "(": "N(42)" becomes "N".
                lblmobilerepname.Text = lblrepname.Text.Split('(').GetValue(0).ToString();
            }
            else 
            {
                lblrepname.Text = LoginName("", Session["UserID"].ToString());
                lblmobilerepname.Text = lblrepname.Text.Split('(').GetValue(0).ToString(); ;
                Menu_Loading("'B','E'");
            }

            lblVersion.Text = About.Version.ToString();
            lblReleaseDate.Text = About.ReleaseDate.ToString();
            
            // Caching is turned off on every request; the first request also sets an expiry in the
            // past and no-store, ignoring any error from those calls.
            Response.Cache.SetCacheability(HttpCacheability.NoCache);

            if (!IsPostBack)
            {
                try
                {
                    Response.Cache.SetExpires(DateTime.UtcNow.AddMinutes(-1));
                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.Cache.SetNoStore();
                }
                catch (Exception) { }
                
                // The login time check runs only on the first request of the page, not on its
                // postbacks.
                if (!WebCommon.validateSessionLoginDateTime(Session["logindatetime"]))
                {
                    Response.Redirect("login.aspx");
                    return;
                }

                Session["Reset"] = true;
                SessionStateSection section = (SessionStateSection)WebConfigurationManager.GetSection("system.web/sessionState");
                // The cast applies to TotalMinutes before the multiplication, so whole minutes are
                // used: a 20 minute timeout gives 20 * 1000 * 60 = 1,200,000 ms.
                int timeout = (int)section.Timeout.TotalMinutes * 1000 * 60; // as we have to pass timeout in mili seconds
                // The startup script is emitted at the end of the form and passes that figure to
                // the client function SessionExpireAlert.
                ClientScript.RegisterStartupScript(this.GetType(), "SessionAlert", "SessionExpireAlert(" + timeout + ");", true);
            }

            CompanyName_Info();
            
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Reverses the encoding in login.aspx's setCookieForSessionValue: URL-token decode,
    /// MachineKey.Unprotect with the same purpose string, then UTF-8. A cookie that was altered,
    /// was protected under another purpose or key, or is not valid token text throws, and the catch
    /// turns that into null.
    /// </summary>
    private static string UnprotectSessionValue(string value)
    {
        try
        {
            byte[] data = MachineKey.Unprotect(HttpServerUtility.UrlTokenDecode(value), cookiesNameSetting.SessionValue);
            return data == null ? null : Encoding.UTF8.GetString(data);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Builds "name(userid)" for the header: userid "42" with name N gives "N(42)". The id is
    /// parsed to a number before it goes into the query, so a non-numeric id becomes 0; tag "C"
    /// reads customer_master and any other tag reads rep_master. With no matching row the scalar is
    /// null, ToString throws, and Page_Load logs it.
    /// </summary>
    private string LoginName(string tag,string userid)
    {
        string strRepName = string.Empty; 
        long code;
        long.TryParse(userid, out code);
        string SQL = tag=="C" ? "Select cus_name from customer_master Where cus_code=" + code :
            "select Rep_Name from rep_master Where Rep_code=" + code;
        Object obj = QueryExecuteObject.ExecuteScalar(SQL);
        strRepName = obj.ToString();
        return strRepName + "(" + userid.ToString() + ")";
    }
    /// <summary>
    /// Parses an int and falls back to 1 on any failure: "7" gives 7, while "abc", null or
    /// "99999999999" give 1.
    /// </summary>
    private int converrtint(string value)
    {
        int id = 1;
        try
        {
            id = int.Parse(value);
        }
        catch { id = 1; }

        return id;
    }
    /// <summary>
    /// Abandons the session and overwrites both cookies. The lock cookie keeps a 20 day expiry but
    /// has no value, which validateUserLoginLocked in login.aspx reads as not locked. The session
    /// cookie gets a past expiry so the browser drops it and Page_Load cannot rebuild the session.
    /// Errors here are ignored so the redirect still happens.
    /// </summary>
    protected void LinkLogout_Click(object sender, EventArgs e)
    {
        Session.Abandon();
        Session.Clear();

        try
        {
            HttpCookie userLockCookie = new HttpCookie(cookiesNameSetting.userLockUnlockCookieName);
            userLockCookie.Value = null;
            userLockCookie.Expires = DateTime.Now.AddDays(20);
            Response.Cookies.Add(userLockCookie);
            HttpCookie sessionCookie = new HttpCookie(cookiesNameSetting.SessionValue);
            sessionCookie.Value = null;
            sessionCookie.Expires = DateTime.Now.AddDays(-1);
            Response.Cookies.Add(sessionCookie);

        }
        catch (Exception)
        {
        }
        Response.Redirect("Login.aspx");
    }
    /// <summary>
    /// Shows the menu sections named by wo_user_configuration rows of type UM whose wuc_value is in
    /// param, a quoted comma list such as 'B','C' placed straight into the IN clause.
    /// </summary>
    private void Menu_Loading(string param)
    {
        try
        {
            string QL1 = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table,wuc_ref_key from wo_user_configuration where wuc_value in(" + param + ") and wuc_type='UM'";
            DataTable DT = QueryExecuteObject.dataTable(QL1);
            if (DT.Rows.Count > 0)
            {
                foreach (DataRow dr in DT.Rows)
                {

                    string s = dr["wuc_value"].ToString();
                    string myTable = dr["wuc_ref_key"].ToString();
                    // wuc_ref_key is the ID of an element on this page. If no element has that ID
                    // the cast result is null, and the exception is logged while the remaining
                    // rows and the tab choice are skipped.
                    HtmlGenericControl myDiv = ((HtmlGenericControl)FindControl(myTable));
                    myDiv.Visible = true;


                }

                // Rows with wuc_id 4 and 3 pick the start tab. A returned row 4 makes stockorder
                // active and loads stockorder.aspx in the frame; otherwise row 3 makes orderpage
                // active and loads orderpage.aspx. With neither row the frame source is not set
                // here.
                DataRow[] drorder = DT.Select("wuc_id=4");
                DataRow[] drdsr = DT.Select("wuc_id=3");
                HtmlControl myDiv1 = ((HtmlGenericControl)FindControl("orderpage")), myDiv2 = ((HtmlGenericControl)FindControl("stockorder"));

                if (drorder.Length > 0)
                {
                    string a = (drorder[0]["wuc_value"].ToString());
                    // The query returns only the values Page_Load passes (B with C or E), so a
                    // returned row 4 always passes this test.
                    if (a == "B" || a == "C" || a=="E")
                    {
                        myDiv1.Attributes.Remove("Class");
                        myDiv2.Attributes.Add("Class", "active");

                        mainiframe.Attributes.Add("src", "stockorder.aspx");
                    }
                }
                else if (drdsr.Length > 0)
                {
                    string a = (drdsr[0]["wuc_value"].ToString());

                    // Likewise no row with value H can be returned, so a returned row 3 always
                    // passes.
                    if (a != "H")
                    {
                        myDiv1.Attributes.Remove("Class");
                        myDiv1.Attributes.Add("Class", "active");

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
    /// Copies the company details from WebCommon.CompanyName_Info(false) into the desktop labels
    /// and their mobile copies; the street has no mobile label.
    /// </summary>
    private void CompanyName_Info()
    {
        CompanyInfo objCompanyInfo = WebCommon.CompanyName_Info(false);        
            lblCmpyName.Visible = objCompanyInfo.lblCmpyName_Visible;
            lblmobilecmpname.Visible= objCompanyInfo.lblCmpyName_Visible;
            lblCmpyName.Text = objCompanyInfo.lblCmpyName;
            lblmobilecmpname.Text = objCompanyInfo.lblCmpyName;
            lblStreet.Visible = objCompanyInfo.lblStreet_Visible;
            lblStreet.Text = objCompanyInfo.lblStreet;
            lblPincode.Visible = objCompanyInfo.lblPincode_Visible;
            lblmobilePincode.Visible = objCompanyInfo.lblPincode_Visible;
            lblPincode.Text = objCompanyInfo.lblPincode;
            lblmobilePincode.Text = objCompanyInfo.lblPincode;
            labPhonenumber.Visible = objCompanyInfo.labPhonenumber_Visible;
            lblmobilePhonenumber.Visible = objCompanyInfo.labPhonenumber_Visible;
            labPhonenumber.Text = objCompanyInfo.labPhonenumber;
            lblmobilePhonenumber.Text = objCompanyInfo.labPhonenumber;
    }
}
