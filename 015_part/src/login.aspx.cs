/*
 * Runs a login page with customer and sales-executive tabs and a separate admin panel form. On
 * first load it checks the connection settings for maintenance or missing configuration, then
 * fills the header labels from the default company. Each sign-in button calls loginValidate, which
 * queries a user view, copies the matched row into Session and calls setCookieForSessionValue to
 * write a cookie and move to MainPage.aspx. The handler then restyles the tabs for the clicked
 * side. For sales users, a second cookie holding the user code can trigger a popup, and its OK
 * button completes the sign-in.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Drawing;
public partial class login : System.Web.UI.Page
{
    #region "Declaration"
    /// <summary>
    /// array for error message highlight
    /// </summary>
    string[] _style = new string[] { "tab active", "tab" };
    /// <summary>
    /// array for visibility for sales and customer tab
    /// </summary>
    string[] _display = new string[] { "display:block;", "display:none;" };
    #endregion

    #region "Control Events"
    /// <summary>
    /// Function for page load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Setup runs only on the first request; sign-in postbacks skip the configuration check
            // and the header queries.
            if (!IsPostBack)
            {
                // The customer tab starts active, which is the same state btnCustSign_Click
                // restores.
                tabcustomer.Attributes.Add("class", "tab active");
                tabsales.Attributes.Add("class", "tab");

                string MaintenanceTitle = "";
                string MaintenanceContent = "";
                bool MaintenanceMode = false;
                
                // Resets this shared WebCommon value to 0 whenever the login page is freshly
                // loaded.
                WebCommon.WOProductEntryDescending = 0;

                // A false result is sorted by the ref values it fills. Maintenance mode throws, so
                // the catch shows MaintenanceContent in lblErrorpoint. Otherwise an empty title
                // goes to the database settings page, and a non-empty title goes to the
                // maintenance page with both texts.
                if (WebConfigINI.checkWebConfigINI(WebConfigINI.SectionName.Connection, ref MaintenanceTitle, ref MaintenanceContent, ref MaintenanceMode) == false)
                {
                    if (MaintenanceMode == true)
                    {
                        throw new Exception(MaintenanceContent);
                    }
                    else
                    {
                        if (MaintenanceTitle.Equals(""))
                        {
                            Response.Redirect("ConfigDBSettings.aspx");
                        }
                        else
                        {
                            Response.Redirect("Maintenance.aspx?MaintenanceTitle=" + MaintenanceTitle + "&MaintenanceContent=" + MaintenanceContent);
                        }
                    }
                }
                else
                {
                    // Even when the check passes, a MaintenanceMode setting of "1" still sends the
                    // user to Maintenance.aspx, with no title or content.
                    if (WebConfigINI.value(WebConfigINI.SectionName.Connection, WebConfigINI.SettingName.MaintenanceMode).Equals("1"))
                    {
                        Response.Redirect("Maintenance.aspx");
                    }
                }

                dbDataContext db = new dbDataContext();
                cookiesNameSetting.setCookieTag();
                // FirstOrDefault yields null when no WOdefaultCompany row exists; converrtint
                // turns that into company 1.
                var cmpData = db.configurations.Where(a => a.Conf_name == "WOdefaultCompany").Select(a => a.conf_value).FirstOrDefault();
                int cmpid = converrtint(cmpData);
                var tmpCmp = db.company_masters.Where(a => a.cmp_id == cmpid).FirstOrDefault();
                if (tmpCmp != null)
                {
                    lblCmpyName.Text = tmpCmp.cmp_name;
                    lblCmpyNameCenter.Text = tmpCmp.cmp_name;
                    lblStreet.Text = tmpCmp.cmp_street;
                    // Joins place, city and pincode with " , ", so places "Town", "City" and
                    // "600001" show as "Town , City , 600001".
                    lblPincode.Text = tmpCmp.cmp_place + " , " + tmpCmp.cmp_city + " , " + tmpCmp.cmp_pincode;
                    labPhonenumber.Text = "Ph:" + tmpCmp.cmp_mobileno + " , " + tmpCmp.cmp_OfficePhone1;
                }
                else
                {
                    // With no matching company row, the address labels are blanked instead of left
                    // at their markup values.
                    lblCmpyName.Text = "";
                    lblStreet.Text = "";
                    lblPincode.Text = "";
                    labPhonenumber.Text = "";
                }
                lblVersion.Text = About.Version.ToString();
                lblReleaseDate.Text = About.ReleaseDate.ToString();

            }
        }
        catch (Exception ex)
        {
             // Any failure during setup is logged and shown in the customer-tab error label,
             // because that tab is visible on first load.
             Log.writeLog(ex);
            lblErrorpoint.Text = ex.Message;
        }
    }

    /// <summary>
    /// Parses a configuration value as a company id, using 1 as the fallback whenever int.Parse
    /// throws. For example, "12" gives 12, while null, "", "abc" or "99999999999" (overflow) all
    /// give 1.
    /// </summary>
    private int converrtint(string value)
    {
        int tmpCmp = 1;
        try
        {
            tmpCmp = int.Parse(value);
        }
        catch
        {
            tmpCmp = 1;
        }
        return tmpCmp;
    }
    /// <summary>
    /// Function for cookies for session values 
    /// </summary>
    private void setCookieForSessionValue()
    {
        // The caller must already have set Session UserID, uType and isactive, since ToString is
        // called on each; loginValidate sets them before calling, and btnOk_Click relies on them
        // surviving from that earlier postback.
        HttpCookie sessionValue = new HttpCookie(cookiesNameSetting.SessionValue);
        Session["logindatetime"] = DateTime.Now.ToString();
        // The four values are joined with "~" before protection. For example, code 15, type "E"
        // and active "True" give "15~E~True~" followed by the login time string.
        sessionValue.Value = cookiesNameSetting.ProtectSessionValue(Session["UserID"].ToString() + "~" + Session["uType"].ToString() + "~" + Session["isactive"].ToString() + "~" + Session["logindatetime"].ToString());
        // The session cookie lasts 20 days from sign-in.
        sessionValue.Expires = DateTime.Now.AddDays(20);
        Response.Cookies.Add(sessionValue);
        // Passing false keeps the request running, so the button handler's tabstyle and divstyle
        // calls still execute after this returns.
        Response.Redirect("MainPage.aspx", false);
    }

    /// <summary>
    /// Function to escape a value placed in a quoted sql text
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private string sqlText(string value)
    {
        // Doubles every single quote so the text stays inside its quoted SQL literal; for example,
        // O'Neil becomes O''Neil, and null becomes an empty string.
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Function for login validate 
    /// </summary>
    /// <param name="isSalesClick"></param>
    private void loginValidate(bool isSalesClick)
    {
        try
        {
            // The sales branch accepts any user type except 'C', while the customer branch below
            // accepts only 'C'.
            if (isSalesClick == true)
            {
                string queryText = "Select code, name, pwd, Utype, isactive, companyid from QryGetWebUser where Utype<>'C' and name='" + sqlText(txtUsernameS.Text) + "' and pwd='" + sqlText(txtPasswordS.Text) + "'";
                DataTable dt = QueryExecuteObject.dataTable(queryText);

                // When several rows match, only the first is used.
                if (dt.Rows.Count > 0)
                {
                    // Session is filled before the lock check, so that if the popup appears,
                    // btnOk_Click can still build the cookie from these values.
                    Session["accesscompanyid"] = dt.Rows[0]["companyid"].ToString();
                    Session["UserID"] = dt.Rows[0]["code"].ToString();
                    Session["uType"] = dt.Rows[0]["Utype"].ToString();
                    Session["isactive"] = dt.Rows[0]["isactive"].ToString();
 
                   
                    // If the lock cookie already holds this code, validateUserLoginLocked shows
                    // the popup and sign-in waits for btnOk_Click. Otherwise the code is stored in
                    // the lock cookie and sign-in completes at once.
                    if(!validateUserLoginLocked( dt.Rows[0]["code"].ToString()))
                    {
                        userLoginLockUnlock(Session["UserID"].ToString());
                         setCookieForSessionValue();
                    }
                }
                else
                {
                    // On failure, the customer-tab fields are cleared and focus moves to the sales
                    // password box.
                    lblError.Text = "Enter a valid username/password (Executive)";
                    lblErrorpoint.Text = "";
                    txtUsername.Text = "";
                    txtPassword.Text = "";
                    txtPasswordS.Focus();
                }
            }
            else
            {
                // The left joins bring in the customer's rep code and the matching rep_master row;
                // isnull turns a missing value into 0 on either side.
                string queryText = "Select code, name, pwd, Utype, isactive, isnull(rm.rep_code,0) as rep_code, isnull(cm.cus_repcode,0) as cus_repcode, companyid from QryGetWebUser as qgwu left join customer_master as cm on cm.cus_code = qgwu.code left join rep_master as rm on rm.rep_code = cm.cus_repcode where Utype='C' and name='" + sqlText(txtUsername.Text) + "' and pwd='" + sqlText(txtPassword.Text) + "'";
                DataTable dt=QueryExecuteObject.dataTable(queryText);

                if (dt.Rows.Count > 0)
                {
                    long dbcheckrepcode = Convert.ToInt64(dt.Rows[0]["rep_code"].ToString());
                    long cus_repcode = Convert.ToInt64(dt.Rows[0]["cus_repcode"].ToString());
                    // The two codes match when the rep exists, or when the customer has no rep at
                    // all (0 and 0). For example, cus_repcode 5 with no rep_master row 5 gives 0
                    // against 5, which produces the message below.
                    if (dbcheckrepcode.Equals(cus_repcode))
                    {
                        Session["accesscompanyid"] = dt.Rows[0]["companyid"].ToString();
                        Session["UserID"] = dt.Rows[0]["code"].ToString();
                        Session["uType"] = dt.Rows[0]["Utype"].ToString();
                        Session["isactive"] = dt.Rows[0]["isactive"].ToString();
                        setCookieForSessionValue();
                    }
                    else
                    {
                        lblErrorpoint.Text = "In customer master mapped representative code is not found in representative master. Please inform to the " + lblCmpyName.Text;
                    }
                }
                else
                {
                    lblErrorpoint.Text = "Enter a valid username/password (Customer).";
                    lblError.Text = "";
                    txtUsernameS.Text = "";
                    txtPasswordS.Text = "";
                    txtPassword.Focus();
                }
            }
        }
        catch (Exception ex)
        {
             Log.writeLog(ex);
             // Both labels get the message because the failure may come from either tab.
             lblError.Text = ex.Message; lblErrorpoint.Text = ex.Message;  
        }

    }

    /// <summary>
    /// Function for error message higlight and visibliity for sales and customer tab
    /// </summary>
    /// <param name="style1"></param>
    /// <param name="style2"></param>
    private void tabstyle(string style1, string style2)
    {
        // Sets the class of the two tab headers; callers pass _style entries to pick which tab
        // looks active.
        tabcustomer.Attributes.Add("Class", style1);
        tabsales.Attributes.Add("Class", style2);
    }
    
    /// <summary>
    /// Function for visibliity for sales and customer tab
    /// </summary>
    /// <param name="style1"></param>
    /// <param name="style2"></param>
    private void divstyle(string style1, string style2)
    {
        // Sets the inline style of the two panels; callers pass _display entries to show one panel
        // and hide the other.
        Customer.Attributes.Add("style", style1);
        Salesman.Attributes.Add("style", style2);
    }

    /// <summary>
    /// Click event for customer login button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnCustSign_Click(object sender, EventArgs e)
    {
        // Validation runs before restyling; because setCookieForSessionValue redirects without
        // ending the response, the styling below still runs on success.
        loginValidate(false);
        tabstyle(_style[0], _style[1]);
        divstyle(_display[0], _display[1]);
    }

    /// <summary>
    /// Click event for sales login button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void btnSales_Click(object sender, EventArgs e)
    {
      
        loginValidate(true);
        // The arguments are swapped relative to the customer handler, so the sales tab is active
        // and its panel visible after the postback.
        tabstyle(_style[1], _style[0]);
        divstyle(_display[1], _display[0]);

    }
    #endregion

    /// <summary>
    /// Stores the user code in the lock cookie for 20 days, so a later sales sign-in with the same
    /// code in this browser raises the popup. Any error is shown as a client alert.
    /// </summary>
    private void userLoginLockUnlock(string userid)
    {
        try
        {
            HttpCookie userLock = new HttpCookie(cookiesNameSetting.userLockUnlockCookieName);
            userLock.Value = userid;
            userLock.Expires = DateTime.Now.AddDays(20);
            Response.Cookies.Add(userLock);
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + Ex.Message + "')", true);
        }

    }


    /// <summary>
    /// Blanks the lock cookie's value and sends it back; the cookie must be present in the request,
    /// because the indexer returns null when it is absent.
    /// </summary>
    protected void DeleteModelRecord(object sender, EventArgs e)
    {
        HttpCookie userLock = Request.Cookies[cookiesNameSetting.userLockUnlockCookieName];
        userLock.Value = null;
        userLock.Expires = DateTime.Now.AddDays(20);
        Response.Cookies.Add(userLock);
    }
    /// <summary>
    /// Returns true only when the lock cookie holds exactly this user code, showing the popup
    /// before returning. A missing or empty cookie, or the text "null", counts as unlocked.
    /// </summary>
    public bool validateUserLoginLocked(string userid)
    {
        bool result = false;

        try
        {
            HttpCookie userLock = Request.Cookies[cookiesNameSetting.userLockUnlockCookieName];
            // The literal "null" check covers a value left as that text by an earlier clearing.
            if (userLock !=null && userLock.Value != "" && !string.IsNullOrEmpty(userLock.Value) && userLock.Value!="null")
            {
                if(userid.Equals(userLock.Value.ToString()))
                {
                    mpe.Show();
                    return true;

                }
               
             }
        }
        catch (Exception Ex)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + Ex.Message + "')", true);
        }
        return result;

    }
    
    protected void btnOk_Click(object sender, EventArgs e)
    {
        // Completes the sign-in that the popup paused, using the Session values loginValidate
        // stored.
        setCookieForSessionValue();
        Response.Redirect("MainPage.aspx");
        mpe.Hide();
    }

    /// <summary>
    /// Function to check login signin page  controls Validation For admin Panel Login Signin page.
    /// </summary>
    /// <returns></returns>
    private bool LoginControlValidate()
    {
        try
        {
            // Gathers one line per empty field, so both messages appear together when both fields
            // are blank.
            StringBuilder showErrorMessageinLoginPage = new StringBuilder();
            //Assign border Color
            txtadminpanelusername.BorderColor = txtadminpanelpassword.BorderColor = ColorTranslator.FromHtml("#555");

            if (txtadminpanelusername.Text.Length == 0 || txtadminpanelusername.Text == "")
            {
                //Mark username textbox with red color
                txtadminpanelusername.BorderColor = Color.Red;
                showErrorMessageinLoginPage.AppendLine("Username Is Empty");
            }
            if (txtadminpanelpassword.Text.Length == 0 || txtadminpanelpassword.Text == "")
            {
                //Mark password textbox with red color
                txtadminpanelpassword.BorderColor = Color.Red;
                showErrorMessageinLoginPage.AppendLine("Password Is Empty");
            }
            // Any collected message makes the form invalid; the label is made visible because it
            // starts hidden.
            if (showErrorMessageinLoginPage.Length > 0)
            {
                lbladminpanelerror.Visible = true; //Show error messages
                lbladminpanelerror.Text = showErrorMessageinLoginPage.ToString();
                return false;
            }
            else
            {
                return true;
            }

        }
        catch (Exception ex)
        {
             Log.writeLog(ex);
            
        }
        // Reached only after an exception, and it returns true, so adminLogin still goes on to the
        // credential check.
        return true;
    }

    /// <summary>
    /// Function to check Login credentials Database check for all users
    /// </summary>
    /// <returns></returns>
    private bool LoginCredentialCheck()
    {
        // The password is trimmed and stripped of quotes, then encrypted and compared with the
        // stored wa_password. The username is only trimmed and stripped of quotes, not encrypted.
        string PasswordEncrypted = CryptoGraphy.EncryptText(txtadminpanelpassword.Text.Trim().Replace("'", ""));
        string UsernameEncrypted = txtadminpanelusername.Text.Trim().Replace("'", "");

        string queryText = "Select * from weborder_users Where wa_user='" + UsernameEncrypted +
                             "' and wa_password='" + PasswordEncrypted + "'"; //prepare login query.

        // Columns 1 and 2 of the first row are then read by position and compared with the
        // username (ignoring case) and the encrypted password.
        DataTable dt = QueryExecuteObject.dataTable(queryText);
        if (dt.Rows.Count > 0)
        {
            //If username and password is valid then 1st check username is correct
            if (!dt.Rows[0][1].ToString().ToLower().Equals(UsernameEncrypted.ToLower()))
            {
                lbladminpanelerror.Visible = true;
                lbladminpanelerror.Text = "Invalid Username"; //Show error message if username is invalid
                txtadminpanelusername.Focus();
                return false;
            }
            else if (!dt.Rows[0][2].ToString().Equals(PasswordEncrypted))
            {
                lbladminpanelerror.Visible = true;
                lbladminpanelerror.Text = "Invalid Password"; ////Show error message if password is invalid
                txtadminpanelpassword.Focus();
                return false;
            }
            else if (!dt.Rows[0][2].ToString().Equals(PasswordEncrypted) &&
                    !dt.Rows[0][1].ToString().ToLower().Equals(UsernameEncrypted.ToLower()))
            {
                lbladminpanelerror.Visible = true;
                lbladminpanelerror.Text = "Invalid Login";//Show error message if login invalied
                txtadminpanelusername.Focus();
                return false;
            }
            else
            {
                return true;//return true id username and password is right
            }
        }
        else
        {
            // No matching row gives a generic message rather than saying which field was wrong.
            lbladminpanelerror.Visible = true;
            lbladminpanelerror.Text = "Invalid Login";//Show error message if login invalied
            txtadminpanelusername.Focus();
            return false;
        }

    }

    /// <summary>
    /// Function to check Login credentials and redirect to admin page.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>

    public void adminLogin(object sender, EventArgs e)
    {
        // The fields are checked first, and only a passing form reaches the database query and the
        // redirect to the admin page.
        if (LoginControlValidate())
        {
            if (LoginCredentialCheck())
            {
                Response.Redirect("admindefault.aspx");
            }
        }
        else
        {
            txtadminpanelusername.Focus();
        }
    }

}
