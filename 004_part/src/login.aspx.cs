/*
 * Handles two sign-in paths on one page: a user or customer login checked against QryGetWebUser,
 * then company access, licence and representative checks, ending in a protected session cookie and
 * a redirect to MainPage.aspx; and an admin-panel login (Admin or CRM, chosen by hfheading) that
 * fills session values and redirects to admindefault.aspx. On the first GET only, Page_Load runs
 * the maintenance check, which may redirect to ConfigDBSettings.aspx or swap loginscreen for
 * maintenancescreen, and then fills company labels and version text and decides whether the
 * promotion and manufacturer sections show. LoginValidation writes the session keys that
 * setCookieForSessionValue later reads back, so the cookie can only be built after a successful
 * credential lookup.
 */
#region NameSpaces
using System;
using GarreDor.Utilities;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
#endregion

public partial class login : System.Web.UI.Page
{
    dbDataContext db = new dbDataContext();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request; button postbacks go straight to their click
        // handlers and keep the labels from view state.
        if (!IsPostBack)
        {
            try
            {
                // It can redirect to ConfigDBSettings.aspx or throw when the config check reports
                // an error; a throw lands in the catch below and skips all label and promotion
                // setup.
                MaintenanceScreenCheckonLogin(); // should be first always
                cookiesNameSetting.setCookieTag(); //this is to sent webconfig customized cookie name from firstpageload to support user customized cookie

                // CompanyInfo supplies both the text and the visibility of each label, and each
                // pair is copied as is.
                CompanyInfo objCmpInfo = WebCommon.CompanyName_Info(true);
                lblCmpyName.Visible = objCmpInfo.lblCmpyName_Visible;
                lblCmpyName.Text = objCmpInfo.lblCmpyName;
                lblCmpyNameCenter.Text = objCmpInfo.lblCmpyNameCenter;
                lblStreet.Visible = objCmpInfo.lblStreet_Visible;
                lblStreet.Text = objCmpInfo.lblStreet;
                lblPincode.Visible = objCmpInfo.lblPincode_Visible;
                lblPincode.Text = objCmpInfo.lblPincode;
                labPhonenumber.Visible = objCmpInfo.labPhonenumber_Visible;
                labPhonenumber.Text = objCmpInfo.labPhonenumber;

                lblVersion.Text = About.Version.ToString();
                lblReleaseDate.Text = About.ReleaseDate.ToString();
                // Runs last, so a failure here leaves the company and version labels already
                // filled.
                PromotionCheck();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and the page renders with whatever was set before
                // the failure.
                Log.writeLog(ex);
            }


        }
    }

    /// <summary>
    /// Falls back to 1 on any parse failure, including null input, whose ToString call throws
    /// inside the try; for example "12" gives 12, while "abc" or "" gives 1.
    /// </summary>
    private int converrtint(string value)
    {
        int number = 1;
        try
        {
            number = int.Parse(value.ToString());
        }
        catch
        {
            number = 1;
        }

        return number;


    }

    private void MFRLOAD()
    {
        string queryText = "exec usp_mfr_list 1,0,0,1";
        DataTable DtContent = QueryExecuteObject.dataTable(queryText);
        TextInfo tx = new CultureInfo("en-US", false).TextInfo;

        // The Where/Select chain runs only for its side effect: ToList forces it, so each row
        // whose mfr_name is not "0" has its name rewritten in place in DtContent, while "0" rows
        // stay in the table unchanged. Lowering first matters because ToTitleCase leaves all-caps
        // words alone: "ACME TOOLS" becomes "acme tools" and then "Acme Tools".
        DtContent.AsEnumerable()
       .Where(row => row.Field<string>("mfr_name") != "0")// Invalid Data check
       .Select(b =>
       {
           b["mfr_name"] = tx.ToTitleCase(b["mfr_name"].ToString().ToLower());
           return b;
       }).ToList();


        gvmfr.DataSource = DtContent;
        gvmfr.DataBind();
        // With no rows bound, the grid has no header row to move into a thead section, so the
        // header setup is skipped.
        if (DtContent.Rows.Count > 0)
        {
            gvmfr.UseAccessibleHeader = true;
            gvmfr.HeaderRow.TableSection = TableRowSection.TableHeader;
        }




    }

    /// <summary>
    /// Resets both borders to grey, marks each empty box red and collects one message per empty
    /// box, returning false only when a message was added. Whitespace-only input passes, since it
    /// has a non-zero length. An exception is logged and the method still returns true.
    /// </summary>
    private bool LoginControlValidate()
    {
        try
        {
            StringBuilder Msg = new StringBuilder();
            txtadminpanelusername.BorderColor = txtadminpanelpassword.BorderColor = System.Drawing.ColorTranslator.FromHtml("#555");

            if (txtadminpanelusername.Text.Length == 0 || txtadminpanelusername.Text == "")
            {
                txtadminpanelusername.BorderColor = System.Drawing.Color.Red;
                Msg.AppendLine("Username Is Empty");
            }
            if (txtadminpanelpassword.Text.Length == 0 || txtadminpanelpassword.Text == "")
            {
                txtadminpanelpassword.BorderColor = System.Drawing.Color.Red;
                Msg.AppendLine("Password Is Empty");
            }
            if (Msg.Length > 0)
            {
                lbladminpanelerror.Visible = true;
                lbladminpanelerror.Text = Msg.ToString();
                return false;
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return true;
    }


    /// <summary>
    /// Checks admin-panel credentials by heading. "CRM" goes through WebCommon.crmLogin, "Admin"
    /// queries weborder_users with the encrypted password, and any other heading matches neither
    /// branch, so islogin stays false. Every path except a password mismatch then runs the licence
    /// lookup and, on failure, the shared error block.
    /// </summary>
    private bool LoginCredentialCheck(string lbadminheading)
    {
        string username = string.Empty;
        bool islogin = false;
        string username_text = string.Empty;
        username = txtadminpanelusername.Text.Trim().Replace("'", "");
        username_text = txtadminpanelpassword.Text.Trim();
        if (lbadminheading == "CRM")
        {
            long userids = 0;
            // A non-numeric username leaves userids at 0, which is then sent as both the customer
            // id and the login id.
            long.TryParse(txtadminpanelusername.Text, out userids);
            CRMDataContract.objCRMLogin objCRMLogin = new CRMDataContract.objCRMLogin();
            objCRMLogin.CRMCategoryID = 4;// 4 - adminpanel (refer crm_cust_login table for details)
            objCRMLogin.LoginTypeId = 17;
            objCRMLogin.FromCustomerId = userids;
            objCRMLogin.Password = txtadminpanelpassword.Text;
            objCRMLogin.LoginId = userids;
            objCRMLogin.SystemIP = "";
            objCRMLogin.SystemName = "";
            objCRMLogin = WebCommon.crmLogin(ref objCRMLogin);
            // The CRM path succeeds only when crmLogin reports no error; the session user id is
            // stored as a long here but as a string on the Admin path.
            if (objCRMLogin.Error == false)
            {
                Session["adminpaneluserid"] = userids;
                Session["logintype"] = "CRM";
                islogin = true;
            }

        }
        else if (lbadminheading == "Admin")
        {
            // Quotes are removed before encryption, so the stored value must have been produced
            // from the same stripped text for the comparison below to match.
            string pwd = CryptoGraphy.EncryptText(txtadminpanelpassword.Text.Trim().Replace("'", ""));
            username = txtadminpanelusername.Text.Trim().Replace("'", "");
            string queryText = "Select * from weborder_users Where wa_user='" + username + "' and wa_password='" + pwd.Replace("'", "''") + "' and wa_active=1";



            DataTable dt = QueryExecuteObject.dataTable(queryText);




            // Columns 1 and 2 are read by position, so the column order of weborder_users decides
            // which values are compared with the username and the encrypted password.
            if (dt.Rows.Count > 0)
            {
                if (!dt.Rows[0][1].ToString().ToLower().Equals(username.ToLower()))
                {
                    lbladminpanelerror.Visible = true;
                    lbladminpanelerror.Text = "Invalid Username";
                    txtadminpanelusername.Focus();
                    islogin = false;

                }
                // A mismatch returns at once, before the licence lookup and the shared failure
                // block, so only "Invalid Password" is left on the page.
                if (!dt.Rows[0][2].ToString().Equals(pwd))
                {
                    lbladminpanelerror.Visible = true;
                    lbladminpanelerror.Text = "Invalid Password";
                    txtadminpanelpassword.Focus();
                    return false;

                }
                if (!dt.Rows[0][2].ToString().Equals(pwd) && !dt.Rows[0][1].ToString().ToLower().Equals(username.ToLower()))
                {
                    lbladminpanelerror.Visible = true;
                    lbladminpanelerror.Text = "Invalid Login";
                    txtadminpanelpassword.Focus();
                    islogin = false;

                }
                Session["adminpaneluserid"] = dt.Rows[0]["wa_id"].ToString();
                Session["logintype"] = "Login";
                islogin = true;

            }
        }

        // The licence lookup runs on every attempt that reaches here, success or failure, and
        // always refreshes WOSkewCode in session.
        LicenseInfo.LicensePropertiest LicCheck = LicenseInfo.GetRegistrationData(LicenseInfo.LicenseCheckFor.weborder);
        if (LicCheck.ExceptionMessage != null)
        {
            Log.writeLog(LicCheck.ExceptionMessage);
        }
        Session["WOSkewCode"] = LicCheck.SessionWoSkewCode;
        // Restores the heading from hfheading and refills the password box through its value
        // attribute, with select-on-focus, so the user can retype over it.
        if (!islogin)
        {
            lbladminpanelerror.Visible = true;
            lbladminheading.Text = hfheading.Value + " Login";
            lbladminpanelerror.Text = "Invalid Login";
            txtadminpanelpassword.Focus();
            txtadminpanelpassword.Attributes.Add("value", username_text);
            lbladminpassword.Attributes.Add("class", "active");
            lbladminusernmae.Attributes.Add("class", "active");
            txtadminpanelpassword.Attributes.Add("onfocus", "this.select();");
            islogin = false;
        }
        return islogin;

    }

    /// <summary>
    /// Validation runs first; an empty hfheading skips the credential check entirely and shows no
    /// message.
    /// </summary>
    public void adminLogin(object sender, EventArgs e)
    {

        if (LoginControlValidate())
        {


            if ((hfheading.Value.Length > 0 && LoginCredentialCheck(hfheading.Value)))
            {
                // Redirect without an endResponse argument ends the response here.
                Response.Redirect("admindefault.aspx");
            }

        }
        else
        {
            lbladminheading.Text = hfheading.Value + " Login";
            // Clearing the class on both labels undoes the "active" state that a failed credential
            // check sets.
            lbladminpassword.Attributes.Add("class", "");
            lbladminusernmae.Attributes.Add("class", "");
            txtadminpanelpassword.Focus();

        }
    }






    /// <summary>
    /// Null arguments become empty strings. Only when both title and content are blank after
    /// trimming are all three texts read from the WebOrderConfig section, so a footer passed in is
    /// discarded in that case: ("", "", "") takes all three from config, while ("Down", "", null)
    /// shows "Down" with empty content and footer.
    /// </summary>
    private void MaintenanceScreenSettings(string title, string content, string footer)
    {
        try
        {
            string MaintenancTitle = "";
            if (title != null)
            {
                MaintenancTitle = title;
            }
            string MaintenanceContent = "";
            if (content != null)
            {
                MaintenanceContent = content;
            }
            string MaintenanceFooter = "";
            if (footer != null)
            {
                MaintenanceFooter = footer;
            }

            if (MaintenancTitle.Trim().Equals("") && MaintenanceContent.Trim().Equals(""))
            {
                MaintenancTitle = WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.MaintenanceTitle);
                MaintenanceContent = WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.MaintenanceContent);
                MaintenanceFooter = WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.MaintenanceFooter);
                cookiesNameSetting.setCookieTag();
            }

            lblHeading.Text = MaintenancTitle;
            lblContent.Text = MaintenanceContent;
            lblfootercontent.Text = MaintenanceFooter;


        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Decides between a normal page, a redirect to configuration and a maintenance panel. An
    /// invalid connection section with the error flag throws using content as the message; invalid
    /// with blank title and content redirects; invalid with text shows that text. The web-server
    /// setting check then runs regardless, and can overwrite those texts with the config defaults.
    /// </summary>
    private void MaintenanceScreenCheckonLogin()
    {
        string title = "";
        string content = "";
        maintenancescreen.Visible = false;
        bool error = false;
        bool isvalid = WebConfigINI.checkWebConfigINI(WebConfigINI.SectionName.WebOrderConnection, out title, out content, out error);
        if (!isvalid)
        {
            if (error)
            {
                throw (new Exception(content.ToString()));

            }
            else
            {
                if (title.Equals("") && content.Equals(""))
                {
                    //based on this values only it will open Branch Setting Screen

                    System.Web.HttpContext.Current.Response.Redirect("ConfigDBSettings.aspx");
                }
                else
                {
                    loginscreen.Visible = false;
                    maintenancescreen.Visible = true;
                    MaintenanceScreenSettings(title, content, "");

                }
            }


        }

        //waconfiguration--
        string wcheck = "select ccwsd_active from crm_customer_webserver_setting_detail with(nolock)";
        // ExecuteScalar yields null when the query returns no rows, and in that case the second
        // maintenance check is skipped.
        object wresulut = QueryExecuteObject.ExecuteScalar(wcheck);
        if (wresulut != null)
        {

            // The Maintenance setting "1" or a false ccwsd_active flag shows maintenance;
            // bool.Parse needs the text "True" or "False", which is what a bit column gives
            // through ToString.
            if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1") || !bool.Parse(wresulut.ToString()))
            {
                //1--webconfiguration deleted and null condition added 
                loginscreen.Visible = false;
                maintenancescreen.Visible = true;
                MaintenanceScreenSettings("", "", "");
                // The heading turns green only when the inactive flag caused maintenance, not when
                // the config setting alone did.
                if (!bool.Parse(wresulut.ToString())) //2-- webconfiguration isactive
                {
                    lblHeading.ForeColor = System.Drawing.Color.Green;
                }

            }


        }


    }

    /// <summary>
    /// A dropdown value of "0" selects the customer path (Utype = 'C'); any other value selects the
    /// non-customer path with Utype &lt;&gt; 'C'. Quotes are doubled before the name and password
    /// are concatenated into the query.
    /// </summary>
    private void LoginValidation()
    {
        try
        {
            string queryText = "";
            bool userLogin = ddlcustomertype.SelectedItem.Value == "0" ? false : true;
            string userName = txtusername.Text.Trim();
            string passWord = txtpassword.Text.Trim();
            string safeUserName = userName.Replace("'", "''");
            string safePassWord = passWord.Replace("'", "''");
            string fetchCodeFrom = string.Empty;
            if (userLogin)
            {
                queryText = "Select code, name, pwd, Utype, isactive, companyid from QryGetWebUser where Utype<>'C' and name='" + safeUserName + "' and pwd='" + safePassWord + "'";
                // The @code placeholder is replaced with the matched row's code before the access
                // function runs; with code 1042 on the customer path the call becomes
                // ufn_check_company_access_login_user('C',1042).
                fetchCodeFrom = "'R',@code";
            }
            else
            {
                queryText = "Select code, name, pwd, Utype, isactive, isnull(rm.rep_code,0) as rep_code, isnull(cm.cus_repcode,0) as cus_repcode, companyid from QryGetWebUser as qgwu left join customer_master as cm on cm.cus_code = qgwu.code left join rep_master as rm on rm.rep_code = cm.cus_repcode where Utype='C' and name='" + safeUserName + "' and pwd='" + safePassWord + "'";
                fetchCodeFrom = "'C',@code";
            }


            DataTable dt = QueryExecuteObject.dataTable(queryText);

            if (dt.Rows.Count > 0)
            {

                fetchCodeFrom = fetchCodeFrom.Replace("@code", dt.Rows[0]["code"].ToString());
                object result = QueryExecuteObject.ExecuteScalar("select dbo.ufn_check_company_access_login_user(" + fetchCodeFrom + ")");
                // An empty result shows mploginpopup and stops before any session key is written.
                if (result.ToString() == "")
                {
                    mploginpopup.Show();
                    return;
                }



                // These four keys are read back by setCookieForSessionValue to build the cookie,
                // so they must be set before it runs.
                Session["accesscompanyid"] = result.ToString();
                Session["UserID"] = dt.Rows[0]["code"].ToString();
                Session["uType"] = dt.Rows[0]["Utype"].ToString();
                Session["isactive"] = dt.Rows[0]["isactive"].ToString();

                // licenseValidate returns false when the licence is blocked, and it has already
                // shown the message.
                if (!licenseValidate())
                {
                    return;
                }

                // Non-customers go through the lock cookie: when no matching lock cookie exists,
                // one is written holding this user's code.
                if (userLogin)
                {
                    //validate User login locked or unlocked
                    if (!validateUserLoginLocked(dt.Rows[0]["code"].ToString()))
                    {
                        userLoginLockUnlock(Session["UserID"].ToString());
                    }

                }
                else
                {
                    //customer counter rep code validation
                    long repcode = Convert.ToInt64(dt.Rows[0]["rep_code"].ToString());
                    long cust_repcode = Convert.ToInt64(dt.Rows[0]["cus_repcode"].ToString());
                    // rep_code comes from the rep_master join and is 0 when no row matches, so a
                    // customer with cus_repcode 15 and no rep_master row gets 15 against 0 and is
                    // rejected; both codes must be non-zero and equal.
                    if (!repcode.Equals(cust_repcode) || repcode == 0 || cust_repcode == 0)
                    {
                        lberromessage.Visible = true;
                        lberromessage.Text = "In customer master mapped representative code is not found in representative master. Please inform to the " + lblCmpyName.Text;
                        return;
                    }
                }


                // Reached only on the success path; it writes the session cookie and redirects.
                setCookieForSessionValue();


            }
            else
            {

                // On no match, the typed username and password are put back into their boxes so
                // the user can correct them.
                lberromessage.Visible = true;
                lberromessage.Text = "Enter a valid username/password";
                txtusername.Text = userName;
                txtpassword.Focus();
                txtpassword.Attributes.Add("value", passWord);
                lblpassword.Attributes.Add("class", "active");
                txtpassword.Attributes.Add("onfocus", "this.select();");
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            lberromessage.Visible = true;
            // Any exception's own message is shown to the user after logging.
            lberromessage.Text = ex.Message;
        }

    }

    /// <summary>
    /// Returns true unless the licence is blocked. With no skew code, the block and exception are
    /// cleared and UpdateRMDataFromCRM runs in its own try, so its failure only gets logged. Any
    /// other exception sets WOSkewCode to "" and still returns true.
    /// </summary>
    private bool licenseValidate()
    {
        bool blocked = true;
        try
        {
            LicenseInfo.LicensePropertiest LicCheck = LicenseInfo.GetRegistrationData(LicenseInfo.LicenseCheckFor.weborder);
            if (LicCheck.NoSkewCode) //Set false to solve crash if critical valus is null
            {
                Log.writeLog(new Exception("No Skew Code"));
                LicCheck.Blocked = false;
                LicCheck.ExceptionMessage = null;
                //The below code is to update the default schemes.
                try
                {
                    WebCommon.UpdateRMDataFromCRM(true);
                }
                catch (Exception ex)
                {
                    Log.writeLog(ex);
                }

            }
            if (LicCheck.Blocked)
            {
                lberromessage.Visible = true;
                lberromessage.Text = LicCheck.DispalyMessage;
                Log.writeLog(new Exception(LicCheck.DispalyMessage));
                blocked = false;
            }
            if (LicCheck.ExceptionMessage != null)
            {
                Log.writeLog(LicCheck.ExceptionMessage);
            }
            Session["WOSkewCode"] = LicCheck.SessionWoSkewCode;


        }
        catch (Exception ex)
        {
            Session["WOSkewCode"] = "";
            Log.writeLog(ex);
        }
        return blocked;
    }

    /// <summary>
    /// Stamps logindatetime and then protects "UserID~uType~isactive~logindatetime", for example
    /// "1042~C~1~" followed by the timestamp text. A session key missing at this point makes
    /// ToString throw, so LoginValidation must have filled them all first.
    /// </summary>
    private void setCookieForSessionValue()
    {
        HttpCookie sesionDetails = new HttpCookie(cookiesNameSetting.SessionValue);
        Session["logindatetime"] = DateTime.Now.ToString();
        sesionDetails.Value = cookiesNameSetting.ProtectSessionValue(Session["UserID"].ToString() + "~" + Session["uType"].ToString() + "~" + Session["isactive"].ToString() + "~" + Session["logindatetime"].ToString()); ;
        sesionDetails.Expires = DateTime.Now.AddDays(20);
        Response.Cookies.Add(sesionDetails);
        // Passing false does not end the response, so the caller's code after this call still
        // runs.
        Response.Redirect("MainPage.aspx", false);
    }

    /// <summary>
    /// Returns true only when the lock cookie exists, is not empty or the literal "null", and
    /// equals userid exactly (case-sensitive), and then shows mpe. Errors appear as a JavaScript
    /// alert with an encoded message, and the method returns false.
    /// </summary>
    public bool validateUserLoginLocked(string userid)
    {
        bool isUserLock = false;
        try
        {
            //get cookie
            HttpCookie userlockstatus = Request.Cookies[cookiesNameSetting.userLockUnlockCookieName];
            if (userlockstatus != null && userlockstatus.Value != "" && !string.IsNullOrEmpty(userlockstatus.Value) && userlockstatus.Value != "null")
            {
                //check username locked or not
                if (userid.Equals(userlockstatus.Value.ToString()))
                {
                    mpe.Show();//username locked popup
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
        return isUserLock;
    }

    /// <summary>
    /// Writes the user code into the lock cookie with a 20-day expiry, which
    /// validateUserLoginLocked compares on later logins.
    /// </summary>
    private void userLoginLockUnlock(string userid)
    {
        try
        {
            HttpCookie userlockstatus = new HttpCookie(cookiesNameSetting.userLockUnlockCookieName);
            userlockstatus.Value = userid;
            userlockstatus.Expires = DateTime.Now.AddDays(20);
            Response.Cookies.Add(userlockstatus);
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
    }
    /// <summary>
    /// Builds the session cookie from session values that an earlier LoginValidation must have set,
    /// then redirects to MainPage.aspx.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        setCookieForSessionValue();
        Response.Redirect("MainPage.aspx");
        mpe.Hide();
    }
    /// <summary>
    /// LoginValidation catches its own errors, so this catch only sees what escapes that handler,
    /// and it only logs it.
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
            txtpassword.Text = "";
            txtusername.Text = "";
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Reads two settings by caption from wo_user_configuration. First throws when a caption row is
    /// missing, and the catch then logs it and leaves both sections at their default visibility. A
    /// promotion value of "0" hides that row and restyles rowcallstatus, and a manufacturer value
    /// of "0" hides its div; any other manufacturer value loads the grid.
    /// </summary>
    private void PromotionCheck()
    {
        try
        {
            string query = "select wuc_value,wuc_caption from wo_user_configuration where wuc_id in(30,36)";
            DataTable response = QueryExecuteObject.dataTable(query);
            object promotion = response.AsEnumerable().Where(k => k.Field<string>("wuc_caption") == "Is Promotion Shown In Login Screen").Select(s => s.Field<string>("wuc_value")).First();
            object resultmfr = response.AsEnumerable().Where(k => k.Field<string>("wuc_caption") == "Is MFR Shown In Login Screen").Select(s => s.Field<string>("wuc_value")).First();
            if (promotion.ToString().Equals("0"))
            {
                rowpromotion.Visible = false;
                rowcallstatus.Attributes.Add("style",
                                             "margin: 0px !important; text-align: right !important; margin-top: 100px !important;");

            }
            if (resultmfr.ToString().Equals("0"))
            {
                divmfrhide.Visible = false;
            }
            else
            {
                MFRLOAD();
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);

        }
    }


}
