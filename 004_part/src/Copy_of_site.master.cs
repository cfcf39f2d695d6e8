/*
 * Master page for the admin panel that, on the first request, fills the header with the default
 * company's details and version info, then shows or hides menu items from stored per-user
 * settings. Page_Load first sends requests with no admin user id in session to the login page,
 * then runs FormLoad and AdminPanel_MenuSettings in that order, only when the request is not a
 * postback. Menu items are found by ID through FindControl, so every wuc_ref_key value read from
 * the database must match a control ID on this master. Failures are written to the log and do not
 * reach the user.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class adminpanel : System.Web.UI.MasterPage
{
    dbDataContext db = new dbDataContext();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["adminpaneluserid"] == null)
        {
            try
            {
                Response.Redirect("login.aspx");
            }
            catch (Exception ex)
            {
                Log.writeLog(ex);
            }
        }

        // Runs only on the initial GET, not on postbacks.
        if (!IsPostBack)
        {
        
            FormLoad();
            AdminPanel_MenuSettings();
        }
    }

    

    private void CompanyName_Loading()
    {
        // Version and release date come from the About class on every first load, even when the
        // company lookup below fails.
        lblVersion.Text = About.Version.ToString();
        lblReleaseDate.Text = About.ReleaseDate.ToString();
         
        string configvalue;
        try
        {
            // The configuration value WOdefaultCompany holds the company id as text; int.Parse
            // throws on a null or non-numeric value, and the catch then leaves every company label
            // unchanged.
            configvalue = db.configurations.Where(a => a.Conf_name == "WOdefaultCompany").Select(a => a.conf_value).FirstOrDefault();
            int cmpid = int.Parse(configvalue);
            company_master cmpmaster = db.company_masters.Where(a => a.cmp_id == cmpid).FirstOrDefault();
            if (cmpmaster != null)
            {
                lblCmpyName.Text = cmpmaster.cmp_name;
                lblmobilecmpname.Text = lblCmpyName.Text;
                lblStreet.Text = cmpmaster.cmp_street;
                // For example, place "A", city "B" and pincode "123" give "A , B , 123"; the
                // mobile labels below copy these desktop values.
                lblPincode.Text = cmpmaster.cmp_place + " , " + cmpmaster.cmp_city + " , " + cmpmaster.cmp_pincode;
                labPhonenumber.Text = "Ph:" + cmpmaster.cmp_mobileno + " , " + cmpmaster.cmp_OfficePhone1;

                lblmobilePhonenumber.Text = labPhonenumber.Text;
                lblmobilePincode.Text = lblPincode.Text;

            }
            else
            {
                // No company with that id clears all seven header labels.
                lblCmpyName.Text = "";
                lblStreet.Text = "";
                lblPincode.Text = "";
                labPhonenumber.Text = "";
                lblmobilePincode.Text="";
                lblmobilecmpname.Text = "";
                lblmobilePhonenumber.Text = "";
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }

    # region functions
    private void FormLoad()
    { 
       CompanyName_Loading();
    }
    #endregion

    /// <summary>
    /// Sets the Visible flag of each menu item from the user's 'AM' settings rows, one row per
    /// control.
    /// </summary>
    private void AdminPanel_MenuSettings()
    {
        try
        {
            if (Session["adminpaneluserid"] != null)
            {
                int userid = int.Parse(Session["adminpaneluserid"].ToString());
                string logintype = Session["logintype"].ToString();
                string selectSql = "select wuc.wuc_id,isnull(wucd.wucd_value,0) as wuc_value,wuc_ref_key" +
                                      " from wo_user_configuration_detail wucd inner join wo_user_configuration wuc on" +
                                      " wucd.wucd_wuc_id=wuc.wuc_id where wucd.wucd_type='AM' and" +
                                      " wucd.wucd_user_id=" + userid;
                string defaultSelectSql = "select wuc_id,isnull(wuc_value,0) as wuc_value,wuc_ref_key from wo_user_configuration where wuc_type='AM'";
                // User id 1 reads the default settings table, while other users read their own
                // detail rows; a CRM login always uses the defaults.
                string sql = userid == 1 ? defaultSelectSql : selectSql;
                if (logintype.Equals("CRM"))
                {
                    sql = defaultSelectSql;
                }
                System.Data.DataTable adminpanelSettingsDT = QueryExecuteObject.dataTable(sql);

                // isnull in both queries turns a missing value into 0, so such an item is hidden
                // for ordinary users.
                if (adminpanelSettingsDT.Rows.Count > 0)
                {
                    string wuc_value, wuc_ref_key;
                    System.Web.UI.HtmlControls.HtmlControl astr;
                    foreach (System.Data.DataRow dr in adminpanelSettingsDT.Rows)
                    {
                        wuc_value = dr["wuc_value"].ToString();
                        wuc_ref_key = dr["wuc_ref_key"].ToString();
                        astr = (System.Web.UI.HtmlControls.HtmlGenericControl)this.FindControl(wuc_ref_key);
                        // User 1 and CRM logins see every listed item whatever its stored value.
                        if (userid == 1 || logintype.Equals("CRM"))
                        {
                            astr.Visible = true;
                        }
                        else
                        {
                            // Only the value "0" hides an item; any other value shows it.
                            astr.Visible = wuc_value == "0" ? false : true;
                        }
                    }
                }

                // For other users with a skew code in session, the admin data sync item is shown
                // only when that code equals "WBOEO", overriding whatever the loop set for it.
                if (Session["WOSkewCode"] != null && logintype != "CRM" && userid != 1)
                {
                    System.Web.UI.HtmlControls.HtmlControl astrdatasync = (System.Web.UI.HtmlControls.HtmlGenericControl)this.FindControl("admindatasync");
                    astrdatasync.Visible = Session["WOSkewCode"].ToString().Equals("WBOEO") ? true : false;
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }

    /// <summary>
    /// Sends the user to LogOut.aspx.
    /// </summary>
    public void Logout_click(object sender, EventArgs e)
    {
        Response.Redirect("LogOut.aspx");
    }
}
