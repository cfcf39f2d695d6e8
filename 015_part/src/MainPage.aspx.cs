/*
 * Builds the shared page frame for a signed-in user. Page_Load first honours a maintenance switch,
 * rebuilds the session from a protected cookie when needed, and sends anyone without a user type
 * to login. It then sets the user's display name, shows the menu items allowed for that user type
 * and fills the company header from the configured default company. LoginName, converrtint and
 * Menu_Loading serve that load. LinkLogout_Click ends the session and overwrites both cookies.
 */
using AjaxControlToolkit;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;

public partial class MainPage : System.Web.UI.Page
{
    /// <summary>
    /// One data context per page instance, used only for the configuration and company lookups in
    /// Page_Load.
    /// </summary>
    dbDataContext db = new dbDataContext();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (WebConfigINI.value(WebConfigINI.SectionName.application, WebConfigINI.SettingName.maintenance).Equals("1"))
            {
                Response.Redirect("Maintenance.aspx");
            }            

            if (Session["uType"] == null)
            {
                  HttpCookie cookieUserId = Request.Cookies[cookiesNameSetting.SessionValue];
                  // Only a non-empty value that is not the literal "null" is unprotected; anything
                  // else leaves the session empty so the redirect below applies.
                  if (cookieUserId != null && cookieUserId.Value != "" && !string.IsNullOrEmpty(cookieUserId.Value) && cookieUserId.Value != "null")
                  {
                      string sessionValue = cookiesNameSetting.UnprotectSessionValue(cookieUserId.Value.ToString());
                      if (sessionValue != null)
                      {
                          // The value holds user id, user type and active flag joined by '~'. If
                          // it has fewer than three parts, indexing throws and the outer catch
                          // logs it.
                          string[] cookieValSession = sessionValue.Split('~');
                
                          Session["UserID"] = cookieValSession[0];
                          Session["uType"] = cookieValSession[1];
                          Session["isactive"] = cookieValSession[2];                       
                      }
                }
            }

            // Session keys are matched case-insensitively, so this reads the value restored above.
            if (Session["UType"] == null)
            {
                Response.Redirect("login.aspx");
                return;
            }

            if (Session["UType"].ToString() == "C")
            {
                lblrepname.Text = LoginName("C", Session["UserID"].ToString());
                lblmobilerepname.Text = lblrepname.Text;
                Menu_Loading("'B','C'");
                // LoginName returns "Name(id)", so taking the text before the first '(' leaves
                // just the name for the mobile label.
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
                    // An expiry one minute in the past, together with no-store, keeps browsers
                    // from showing a cached copy after logout.
                    Response.Cache.SetExpires(DateTime.UtcNow.AddMinutes(-1));
                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.Cache.SetNoStore();
                }
                catch (Exception) {  }
                if (WebCommon.validateSessionLoginDateTime(Session["logindatetime"]) == false)
                {
                    Response.Redirect("login.aspx");
                    return;
                }
                
                Session["Reset"] = true;
                SessionStateSection section = (SessionStateSection)System.Web.Configuration.WebConfigurationManager.GetSection("system.web/sessionState");
                // The cast applies to TotalMinutes, so fractional minutes are truncated before
                // converting to milliseconds; 20 minutes gives 1,200,000.
                int timeout = (int)section.Timeout.TotalMinutes * 1000 * 60;
                // Passes that millisecond timeout to a client-side SessionExpireAlert function.
                ClientScript.RegisterStartupScript(this.GetType(), "SessionAlert", "SessionExpireAlert(" + timeout + ");", true);
            }

            var cmpidTxt = from a in db.configurations where a.Conf_name == "WOdefaultCompany" select a.conf_value;
            string cmpid = cmpidTxt.FirstOrDefault();
            // A missing or non-numeric setting falls back to company 1.
            int cmpidNew = converrtint(cmpid);
            company_master cm = db.company_masters.Where(a => a.cmp_id == cmpidNew).FirstOrDefault();
            if (cm != null)
            {
                lblCmpyName.Text = cm.cmp_name;
                lblmobilecmpname.Text = lblCmpyName.Text;
                lblStreet.Text = cm.cmp_street;
                lblPincode.Text = string.Concat(cm.cmp_place, " , ", cm.cmp_city, " , ", cm.cmp_pincode,"");
                labPhonenumber.Text = "Ph:"+ cm.cmp_mobileno + " , " + cm.cmp_OfficePhone1;
                lblmobilePhonenumber.Text = labPhonenumber.Text;
                lblmobilePincode.Text = lblPincode.Text;
            }
            else
            {
                // With no matching company, both the desktop and mobile header labels are blanked.
                lblCmpyName.Text = "";
                lblStreet.Text = "";
                lblPincode.Text ="";  
                labPhonenumber.Text = "";
                lblmobilePincode.Text = "";
                lblmobilecmpname.Text = "";
                lblmobilePhonenumber.Text= "";
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    private string LoginName(string tag,string userid)
    {
        string loginName = string.Empty;
        // Doubling single quotes lets the id sit inside a quoted SQL literal, as in O'Neil
        // becoming O''Neil.
        string safeUserId = userid.Replace("'", "''");
        // Tag "C" looks the name up among customers; any other tag uses the rep table.
        string qry = (tag=="C")?"Select cus_name from customer_master Where cus_code='" + safeUserId + "'": "select Rep_Name from rep_master Where Rep_code='" + safeUserId + "'";
        var  sLoginName = QueryExecuteObject.ExecuteScalar(qry);
        loginName =  sLoginName.ToString();
        return loginName + '(' +userid.ToString() + ')';
    }

    private int converrtint(string value)
    {
        // int.Parse throws on null or non-numeric text, and the catch turns that into 1, so "7"
        // gives 7 and "abc" gives 1.
        int valInt = 1;
        try 
        {
            valInt = int.Parse(value);
        }
        catch 
        {
            valInt = 1;
        }
        return valInt;
    }

    protected void LinkLogout_Click(object sender, EventArgs e)
    {
        // Abandon ends the session once the request finishes; Clear empties its values for the
        // rest of this request.
        Session.Abandon(); 
        Session.Clear();
        try
        {
            HttpCookie cookieUserId = new HttpCookie(cookiesNameSetting.userLockUnlockCookieName);
            cookieUserId.Value = null;
            cookieUserId.Expires = DateTime.Now.AddDays(20);
            Response.Cookies.Add(cookieUserId);
            HttpCookie cookieSession = new HttpCookie(cookiesNameSetting.SessionValue);
            cookieSession.Value = null;
            // A past expiry makes the browser delete the session cookie, so Page_Load cannot
            // rebuild the session from it.
            cookieSession.Expires = DateTime.Now.AddDays(-1);
            Response.Cookies.Add(cookieSession);
        }
        catch (Exception) { }
        Response.Redirect("Login.aspx");   
    }

    private void Menu_Loading(string param)
    {
        try
        {
            // param is a ready-made list of quoted codes such as 'B','C', inserted straight into
            // the IN clause.
            string qry = "select wuc_id,wuc_caption,wuc_value,wuc_control_type,wuc_control_script,wuc_affect_detail_table,wuc_ref_key from wo_user_configuration where wuc_value in(" + param + ") and wuc_type='UM'";
            DataTable dt = QueryExecuteObject.dataTable(qry);
            if (dt.Rows.Count > 0)
            {               
                  foreach (DataRow dr in dt.Rows)
                {
                    var refkey =dr["wuc_ref_key"].ToString();
                     // wuc_ref_key must name a control on this page. If the lookup returns null or
                     // a control of another type, an exception is thrown and the catch logs it,
                     // and the remaining rows are not processed.
                     HtmlControl list = (HtmlGenericControl)FindControl(refkey);
                    list.Visible = true;
                }
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

   
}
