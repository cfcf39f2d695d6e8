/*
 * Runs the sign-in page. On the first request it chooses between the login form, the maintenance
 * screen and a redirect to ConfigDBSettings.aspx, then fills the company labels and the
 * manufacturer grid. Users sign in through login_click, which looks them up in QryGetWebUser,
 * fills the session, handles the per-browser lock cookie and the license check, and writes the
 * protected session cookie that MainPage reads before redirecting there. Administrators use
 * adminLogin, which checks either a CRM account or a weborder_users row and redirects to
 * admindefault.aspx. The session keys UserID, uType, isactive and logindatetime set here are the
 * ones MainPage relies on.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Drawing;
using System.Web.Security;

public partial class login : System.Web.UI.Page
{
    dbDataContext db = new dbDataContext();
    /// <summary>
    /// All setup runs only on the first request; postbacks are handled by the button events. The
    /// maintenance check goes first because it may redirect or swap the form for the maintenance
    /// screen, and any exception it throws skips the rest of the setup and is only logged.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                MaintenanceScreenCheckonLogin();
                cookiesNameSetting.setCookieTag();
                CompanyInfo objCompanyInfo = WebCommon.CompanyName_Info(true);
                lblCmpyName.Visible = objCompanyInfo.lblCmpyName_Visible;
                lblCmpyName.Text = objCompanyInfo.lblCmpyName;
                lblCmpyNameCenter.Text = objCompanyInfo.lblCmpyNameCenter;
                lblStreet.Visible = objCompanyInfo.lblStreet_Visible;
                lblStreet.Text = objCompanyInfo.lblStreet;
                lblPincode.Visible = objCompanyInfo.lblPincode_Visible;
                lblPincode.Text = objCompanyInfo.lblPincode;
                labPhonenumber.Visible = objCompanyInfo.labPhonenumber_Visible;
                labPhonenumber.Text = objCompanyInfo.labPhonenumber;
                lblVersion.Text = About.Version.ToString();
                lblReleaseDate.Text = About.ReleaseDate.ToString();
                MFRLOAD();
            }
            catch (Exception ex)
            {
                Log.writeLog(ex);
            }
        }

    }
    /// <summary>
    /// Parses an int and falls back to 1 on any failure: "7" gives 7, while "abc", null or an
    /// overflowing number give 1.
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
    /// Fills gvmfr from usp_mfr_list with fixed arguments and hides divmfrhide when the procedure
    /// returns no rows.
    /// </summary>
    private void MFRLOAD()
    {
        string QL = "exec usp_mfr_list 1,0,0,1";
        DataTable dt = QueryExecuteObject.dataTable(QL);
        System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US", false);
        System.Globalization.TextInfo textInfo = cultureInfo.TextInfo;
        (from row in dt.AsEnumerable() where row.Field<string>("mfr_name") != "0" select ((Func<DataRow, object>)(b => { return b["mfr_name"] = textInfo.ToTitleCase(b["mfr_name"].ToString().ToLower()); }))(row)).ToList();
        divmfrhide.Visible = true;
        gvmfr.DataSource = dt;
        gvmfr.DataBind();
        // The header row is moved into a thead section only when rows exist, since an empty grid
        // has no header row to change.
        if (dt.Rows.Count > 0)
        {
            gvmfr.UseAccessibleHeader = true;
            gvmfr.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
        else
        {
            divmfrhide.Visible = false;
        }
    }
    /// <summary>
    /// Checks that both admin fields hold text. It first resets their borders to #555, then marks
    /// each empty one red and adds a line to lbladminpanelerror. It returns false only when a field
    /// is empty; whitespace counts as text, and an exception is logged and treated as valid.
    /// </summary>
    private bool LoginControlValidate()
    {
        bool validate;
        StringBuilder sbErrorMsg;
        try
        {
            sbErrorMsg = new StringBuilder();
            txtadminpanelusername.BorderColor = txtadminpanelpassword.BorderColor = ColorTranslator.FromHtml("#555");
            if (txtadminpanelusername.Text.Length == 0 || txtadminpanelusername.Text == "")
            {
                txtadminpanelusername.BorderColor = Color.Red;
                sbErrorMsg.AppendLine("Username Is Empty");
            }
            if (txtadminpanelpassword.Text.Length == 0 || txtadminpanelpassword.Text == "")
            {
                txtadminpanelpassword.BorderColor = Color.Red;
                sbErrorMsg.AppendLine("Password Is Empty");
            }
            if (sbErrorMsg.Length > 0)
            {
                lbladminpanelerror.Visible = true;
                lbladminpanelerror.Text = sbErrorMsg.ToString();
                validate = false;
                return validate;
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return true;
    }
    /// <summary>
    /// Checks admin credentials for the heading chosen on the client, "CRM" or "Admin"; any other
    /// heading leaves the result false. Whatever the result, the license data is read and its skew
    /// code stored in the session, and a failure refills the form with an error.
    /// </summary>
    private bool LoginCredentialCheck(string lbadminheading)
    {
        string username = string.Empty;
        bool blnUserValidated = false;
        string password = string.Empty;
        username = txtadminpanelusername.Text.Trim().Replace("'", "");
        password = txtadminpanelpassword.Text.Trim();
        if (lbadminheading == "CRM")
        {
            // For CRM the user name must be a customer number; text that is not a number becomes
            // 0. It is sent as both the customer id and the login id with fixed category 4 and
            // login type 17, and the session entries are written before the result is known.
            long lngusername = 0;
            long.TryParse(txtadminpanelusername.Text, out lngusername);
            CRMDataContract.objCRMLogin crmParam = new CRMDataContract.objCRMLogin();
            crmParam.CRMCategoryID = 4;
            crmParam.LoginTypeId = 17;
            crmParam.FromCustomerId = lngusername;
            crmParam.Password = txtadminpanelpassword.Text;
            crmParam.LoginId = lngusername;
            crmParam.SystemIP = "";
            crmParam.SystemName = "";
            crmParam = WebCommon.crmLogin(ref crmParam);
            Session["adminpaneluserid"] = lngusername;
            Session["logintype"] = "CRM";
            if (!crmParam.Error)
            {
                blnUserValidated = true;
            }
        }
        else if (lbadminheading == "Admin")
        {
            // The password is trimmed, stripped of quotes and encrypted with
            // CryptoGraphy.EncryptText before it goes into the query, so the table is matched on
            // the encrypted form; the user name is stripped of quotes the same way.
            string password1 = CryptoGraphy.EncryptText(txtadminpanelpassword.Text.Trim().Replace("'", ""));
            username = txtadminpanelusername.Text.Trim().Replace("'", "");
            string QL = "Select * from weborder_users Where wa_user='" + username + "' and wa_password='" + password1 + "' and wa_active=1";
            DataTable dt = QueryExecuteObject.dataTable(QL);
            if (dt.Rows.Count > 0)
            {
                // The first row's column 1 is compared with the user name ignoring case, and
                // column 2 is compared exactly with the encrypted password; a password mismatch
                // returns false at once.
                if (!dt.Rows[0][1].ToString().ToLower().Equals(username.ToLower()))
                {
                    lbladminpanelerror.Visible = true;
                    lbladminpanelerror.Text = "Invalid Username";
                    txtadminpanelusername.Focus();
                    blnUserValidated = false;
                }
                if (!dt.Rows[0][2].ToString().Equals(password1))
                {
                    lbladminpanelerror.Visible = true;
                    lbladminpanelerror.Text = "Invalid Password";
                    txtadminpanelpassword.Focus();
                    return false;
                }
                if (!(dt.Rows[0][2].ToString().Equals(password1)) && !(dt.Rows[0][1].ToString().ToLower().Equals(username.ToLower())))
                {
                    lbladminpanelerror.Visible = true;
                    lbladminpanelerror.Text = "Invalid Login";
                    txtadminpanelpassword.Focus();
                    blnUserValidated = false;
                }
                // A matching row makes its wa_id the admin panel user.
                Session["adminpaneluserid"] = dt.Rows[0]["wa_id"].ToString();
                Session["logintype"] = "Login";
                blnUserValidated = true;
            }
        }
        // License data is read on every attempt, successful or not.
        LicenseInfo.LicensePropertiest objLicensePropertiest = LicenseInfo.GetRegistrationData(LicenseInfo.LicenseCheckFor.Application);
        if (objLicensePropertiest.ExceptionMessage != null)
        {
            Log.writeLog(objLicensePropertiest.ExceptionMessage);
        }
        Session["WOSkewCode"] = objLicensePropertiest.SessionWoSkewCode;
        // On failure the password is written back as the input's value attribute and selected on
        // focus so the user can retry, and the heading is rebuilt from hfheading.
        if (!blnUserValidated)
        {
            lbladminpanelerror.Visible = true;
            lbladminheading.Text = hfheading.Value + " Login";
            lbladminpanelerror.Text = "Invalid Login";
            txtadminpanelpassword.Focus();
            txtadminpanelpassword.Attributes.Add("value", password);
            lbladminpassword.Attributes.Add("class", "active");
            lbladminusernmae.Attributes.Add("class", "active");
            txtadminpanelpassword.Attributes.Add("onfocus", "this.select();");
            blnUserValidated = false;
        }
        
        return blnUserValidated;
    }
    /// <summary>
    /// Runs the field check, then the credential check for the heading in hfheading, and redirects
    /// to admindefault.aspx only when both pass; an empty heading does nothing. When a field is
    /// empty, the heading is restored and the active class on both labels is cleared.
    /// </summary>
    public void adminLogin(object sender, EventArgs e)
    {
        if (LoginControlValidate())
        {
            if (hfheading.Value.Length > 0)
            {
                if (LoginCredentialCheck(hfheading.Value))
                {
                    Response.Redirect("admindefault.aspx");
                }
            }
        }
        else
        {
            lbladminheading.Text = hfheading.Value + " Login";
            lbladminpassword.Attributes.Add("class", "");
            lbladminusernmae.Attributes.Add("class", "");
            txtadminpanelpassword.Focus();
        }
    }
    /// <summary>
    /// Fills the maintenance labels, treating null arguments as empty. When both title and content
    /// are blank, all three texts, footer included, come from the MaintenancePage section of the
    /// settings; the call with ("", "", "") from MaintenanceScreenCheckonLogin always takes this
    /// path.
    /// </summary>
    private void MaintenanceScreenSettings(string title, string content, string footer)
    {
        try
        {
            string ltitle = "";
            if (title != null)
            {
                ltitle = title;
            }
            string lcontent = "";
            if (content != null)
            {
                lcontent = content;
            }
            string lfooter = "";
            if (footer != null)
            {
                lfooter = footer;
            }
            if (ltitle.Trim().Equals("") && lcontent.Trim().Equals(""))
            {
                ltitle = WebConfigINI.value(WebConfigINI.SectionName.MaintenancePage, WebConfigINI.SettingName.title);
                lcontent = WebConfigINI.value(WebConfigINI.SectionName.MaintenancePage, WebConfigINI.SettingName.content);
                lfooter = WebConfigINI.value(WebConfigINI.SectionName.MaintenancePage, WebConfigINI.SettingName.footer);
                cookiesNameSetting.setCookieTag();
            }
            lblHeading.Text = ltitle;
            lblContent.Text = lcontent;
            lblfootercontent.Text = lfooter;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Decides which screen the login page shows. checkWebConfigINI reports through its ref
    /// arguments. When it fails, a set log flag throws the message to Page_Load, an empty title and
    /// message redirect to ConfigDBSettings.aspx, and any message shows the maintenance screen with
    /// that text and ends the check.
    /// </summary>
    private void MaintenanceScreenCheckonLogin()
    {
        string messagetitle = "";
        string message = "";
        maintenancescreen.Visible = false;
        bool log = false;
        bool status = WebConfigINI.checkWebConfigINI(WebConfigINI.SectionName.MaintenancePage, ref messagetitle, ref message, ref log);
        if (status == false)
        {
            if (log) { throw new Exception(message); }
            if (messagetitle.Equals("") && message.Equals(""))
            {
                Response.Redirect("ConfigDBSettings.aspx");
            }
            else
            {
                loginscreen.Visible = false;
                maintenancescreen.Visible = true;
                MaintenanceScreenSettings(messagetitle, message, "");
                return;
            }
        }
        // The web server row's ccwsd_active is read, and no row leaves the login form showing. The
        // maintenance screen appears when the maintenance flag is "1" or the row is inactive, and
        // its heading turns green only in the inactive case. Convert.ToBoolean accepts only the
        // text True or False in any case, so other text throws and Page_Load logs it.
        string WebServerSettings = "select ccwsd_active from crm_customer_webserver_setting_detail with(nolock)";
        object OWebServerSettings = QueryExecuteObject.ExecuteScalar(WebServerSettings);
        if (OWebServerSettings != null)
        {
            if (WebConfigINI.value(WebConfigINI.SectionName.Maintenance, WebConfigINI.SettingName.maintenance).Equals("1")
                || !Convert.ToBoolean(OWebServerSettings.ToString()))
            {
                loginscreen.Visible = false;
                maintenancescreen.Visible = true;
                MaintenanceScreenSettings("", "", "");
                if (!Convert.ToBoolean(OWebServerSettings.ToString()))
                {
                    lblHeading.ForeColor = System.Drawing.Color.Green;
                }
            }
        }
    }

    /// <summary>
    /// Signs in a user from txtusername and txtpassword. The dropdown value "0" selects a customer
    /// login (Utype C), and any other value selects a non-customer login.
    /// </summary>
    private void LoginValidation()
    {
        try
        {
            string SQLQuery = "";
            bool userType = ddlcustomertype.SelectedItem.Value == "0" ? false : true;
            string username = txtusername.Text.Trim();
            string password = txtpassword.Text.Trim();
            // Single quotes are doubled before the values go into the query text, so a'b becomes
            // a''b.
            string sqlUsername = username.Replace("'", "''");
            string sqlPassword = password.Replace("'", "''");

            if (userType)
            {
                SQLQuery = "Select code, name, pwd, Utype, isactive, companyid from QryGetWebUser where Utype<>'C' and name='" + sqlUsername + "' and pwd='" + sqlPassword + "'";
            }
            else
            {
                // The customer query also returns the rep code the customer points to and the
                // matching rep_master code, each 0 when missing.
                SQLQuery = "Select code, name, pwd, Utype, isactive, isnull(rm.rep_code,0) as rep_code, isnull(cm.cus_repcode,0) as cus_repcode, companyid from QryGetWebUser as qgwu left join customer_master as cm on cm.cus_code = qgwu.code left join rep_master as rm on rm.rep_code = cm.cus_repcode where Utype='C' and name='" + sqlUsername + "' and pwd='" + sqlPassword + "'";
            }

            DataTable oDTable = QueryExecuteObject.dataTable(SQLQuery);
            if (oDTable.Rows.Count > 0)
            {
                // The first matching row fills the session keys that MainPage and
                // setCookieForSessionValue read.
                Session["accesscompanyid"] = oDTable.Rows[0]["companyid"].ToString();
                Session["UserID"] = oDTable.Rows[0]["code"].ToString();
                Session["uType"] = oDTable.Rows[0]["Utype"].ToString();
                Session["isactive"] = oDTable.Rows[0]["isactive"].ToString();

                if (userType)
                {
                    // For non-customers, a lock cookie already holding this user id shows the mpe
                    // popup; otherwise the lock cookie is written now with the user id.
                    if (!validateUserLoginLocked(oDTable.Rows[0]["code"].ToString()))
                    {
                        userLoginLockUnlock(Session["UserID"].ToString());
                    }
                }
                else
                {
                    // A customer whose rep code has no rep_master row gets a warning, but the
                    // login continues: cus_repcode 15 with no match gives rep_code 0, and 0
                    // differs from 15.
                    Int64 masterRep = Convert.ToInt64(oDTable.Rows[0]["rep_code"].ToString());
                    Int64 customerRep = Convert.ToInt64(oDTable.Rows[0]["cus_repcode"].ToString());
                    if (!masterRep.Equals(customerRep))
                    {
                        lberromessage.Visible = true;
                        lberromessage.Text = "In customer master mapped representative code is not found in representative master. Please inform to the " + lblCmpyName.Text;
                    }
                }

                LicenseInfo.LicensePropertiest objLicensePropertiest = LicenseInfo.GetRegistrationData(LicenseInfo.LicenseCheckFor.Application);
                // With no skew code, the CRM data is refreshed and the block and error are
                // cleared, so the login goes on.
                if (objLicensePropertiest.NoSkewCode)
                {
                    Log.writeLog(new Exception("No Skew Code"));
                    WebCommon.UpdateRMDataFromCRM(true);
                    objLicensePropertiest.Blocked = false;
                    objLicensePropertiest.ExceptionMessage = null;
                }
                // A blocked license shows its message and stops here: no session cookie is written
                // and there is no redirect, though the session keys above stay set.
                if (objLicensePropertiest.Blocked)
                {
                    lberromessage.Visible = true;
                    lberromessage.Text = objLicensePropertiest.DispalyMessage;
                    Log.writeLog(new Exception(objLicensePropertiest.DispalyMessage));
                }
                else
                {
                    if (objLicensePropertiest.ExceptionMessage != null)
                    {
                        Log.writeLog(objLicensePropertiest.ExceptionMessage);
                    }
                    // Otherwise the skew code is stored and the session cookie written, which also
                    // starts the redirect to MainPage.aspx.
                    Session["WOSkewCode"] = objLicensePropertiest.SessionWoSkewCode;
                    setCookieForSessionValue();
                }
            }
            else
            {
                // With no matching row, the user name is kept and the password refilled through
                // its value attribute, selected on focus, for another try.
                lberromessage.Visible = true;
                lberromessage.Text = "Enter a valid username/password";
                txtusername.Text = username;
                txtpassword.Focus();
                txtpassword.Attributes.Add("value", password);
                lblpassword.Attributes.Add("class", "active");
                txtpassword.Attributes.Add("onfocus", "this.select();");
            }
        }
        catch (Exception ex)
        {
            // Any error is logged and its message shown on the page.
            Log.writeLog(ex);
            lberromessage.Visible = true;
            lberromessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// Records the login time and stores "UserID~uType~isactive~logindatetime" in the session
    /// cookie, for example "42~C~1~" followed by the time text. The bytes are protected with
    /// MachineKey under the purpose cookiesNameSetting.SessionValue and URL-token encoded, and
    /// MainPage's UnprotectSessionValue must use the same purpose or it gets null. The three
    /// session keys must already be set, or ToString throws.
    /// </summary>
    private void setCookieForSessionValue()
    {
        HttpCookie sessionCookie = new HttpCookie(cookiesNameSetting.SessionValue);
        Session["logindatetime"] = (DateTime.Now).ToString();
        string sessionValue = Session["UserID"].ToString() + "~" + Session["uType"].ToString() + "~" + Session["isactive"].ToString() + "~" + Session["logindatetime"].ToString();
        sessionCookie.Value = HttpServerUtility.UrlTokenEncode(MachineKey.Protect(Encoding.UTF8.GetBytes(sessionValue), cookiesNameSetting.SessionValue));
        // The cookie lives 20 days, so MainPage can rebuild an expired session from it until
        // logout removes it.
        sessionCookie.Expires = DateTime.Now.AddDays(20);
        Response.Cookies.Add(sessionCookie);
        // Passing false does not end the response, so the caller's remaining code still runs after
        // this method.
        Response.Redirect("MainPage.aspx", false);
    }

    /// <summary>
    /// Returns true only when the lock cookie exists, is not empty or "null", and equals the user
    /// id exactly, and in that case it also shows the mpe popup. An error is shown as a browser
    /// alert and the result is false.
    /// </summary>
    public bool validateUserLoginLocked(string userid)
    {
        bool validated = false;
        try
        {

            HttpCookie userLockCookie = Request.Cookies[cookiesNameSetting.userLockUnlockCookieName];
            if (userLockCookie != null && userLockCookie.Value != "" && !string.IsNullOrEmpty(userLockCookie.Value) && userLockCookie.Value != "null"
                && userid.Equals(userLockCookie.Value.ToString()))
            {
                mpe.Show();
                return true;
            }
        }
        catch (Exception error)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + error.Message + "')", true);
        }
        return validated;
    }

    /// <summary>
    /// Writes the lock cookie with the user id for 20 days; validateUserLoginLocked compares later
    /// logins with it, and MainPage's logout blanks it.
    /// </summary>
    private void userLoginLockUnlock(string userid)
    {
        try
        {
            HttpCookie userLockCookie = new HttpCookie(cookiesNameSetting.userLockUnlockCookieName);
            userLockCookie.Value = userid;
            userLockCookie.Expires = DateTime.Now.AddDays(20);
            Response.Cookies.Add(userLockCookie);
        }
        catch (Exception error)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + error.Message + "')", true);
        }
    }

    /// <summary>
    /// Builds the session cookie from the session keys LoginValidation set on the earlier postback,
    /// then redirects to MainPage.aspx.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        setCookieForSessionValue();
        Response.Redirect("MainPage.aspx");
        mpe.Hide();
    }

    /// <summary>
    /// LoginValidation handles its own errors, so this catch only logs what escapes it.
    /// </summary>
    public void login_click(object sender, EventArgs e)
    {
        try
        {
            LoginValidation();
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    public void clear_click(object sender, EventArgs e)
    {
        try
        {
            txtpassword.Text = ""; txtusername.Text = "";
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Reads configuration entry 30. A value of "0" hides the promotion row and pulls the call
    /// status row up with an inline margin, and a missing entry makes ToString throw, which is
    /// logged.
    /// </summary>
    private void PromotionCheck()
    {
        try
        {
            string SQL = "select wuc_value from wo_user_configuration where wuc_id in(30)";
            Object OSQL = QueryExecuteObject.ExecuteScalar(SQL);
            if (OSQL.ToString().Equals("0"))
            {
                rowpromotion.Visible = false;
                rowcallstatus.Attributes.Add("style", "margin: 0px !important; text-align: right !important; margin-top: 100px !important;");
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
}
