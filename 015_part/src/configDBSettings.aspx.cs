/*
 * Runs a two-step setup of the database connection. The first step checks a user id and password
 * through WebCommon.crmLogin. On success it pre-fills the form from the WOConnection section of
 * WebConfig.ini and switches to the second step. The second step requires the session flag set by
 * that login, checks that the required fields are filled, and test-opens a connection with the
 * entered values. Only then does it write them back to the ini, with the user id and password
 * encrypted, reopen the connection from the saved section and redirect to login.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ConfigDBSettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first load sets up the view: login step (step2) shown, settings step (step3)
        // hidden. On postbacks the visibility stays as the last handler left it.
        if (!this.IsPostBack)
        {
            lblError.Text = "";
            this.step2.Visible = true;
            this.step3.Visible = false;
        }
    }
    
    /// <summary>
    /// Goes back to the login step. The ConfigDBSettingsAuthenticated session flag is left as it
    /// is.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        this.step2.Visible = true;
        this.step3.Visible = false;
        this.lblmessage.Visible = true;
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        long tmpUserID = 0;
        // If the text is not a number, TryParse leaves tmpUserID at 0. For example, "abc" sends 0
        // as both FromCustomerId and LoginId.
        long.TryParse(this.txtUserID.Text, out tmpUserID);
        
        CRMDataContract.objCRMLogin objLogin = new CRMDataContract.objCRMLogin();
        objLogin.CRMCategoryID = 4;
        objLogin.LoginTypeId = 26;
        objLogin.FromCustomerId = tmpUserID;
        objLogin.Password = this.txtPwd.Text;
        objLogin.LoginId = tmpUserID;
        objLogin.SystemIP = "";
        objLogin.SystemName = "";

        // crmLogin works on objLogin by reference, and its Error property then decides between the
        // error message and the settings step.
        WebCommon.crmLogin(ref objLogin);

        if (objLogin.Error)
        {
            this.lblError.Text = "Enter a Valid Username and Password";
        }
        else
        {
            IniParser xmlDoc = null;

            // If the ini cannot be opened, xmlDoc stays null. The fields stay blank, but the page
            // still moves to the settings step.
            try
            {
                xmlDoc = new IniParser(WebConfigINI.path + "\\WebConfig.ini");
            }
            catch { }

            if (xmlDoc != null)
            {
                // Each setting is read in its own try, so a missing key or a failed decrypt blanks
                // only that one field.
                try { this.txtServerIP.Text = xmlDoc.GetSetting("WOConnection", "Server"); }
                catch { }

                try { this.txtInstanceName.Text = xmlDoc.GetSetting("WOConnection", "Instance"); }
                catch { }

                try { this.txtPort.Text = xmlDoc.GetSetting("WOConnection", "Port"); }
                catch { }

                try { this.txtDatabaseName.Text = xmlDoc.GetSetting("WOConnection", "Database"); }
                catch { }

                // The user id and password are kept encrypted in the ini. They are decrypted here
                // for display and encrypted again by btnLoginWO_Click when saved.
                try { this.txtSQLUserId.Text = CryptoGraphy.DecryptText(xmlDoc.GetSetting("WOConnection", "UserId")); }
                catch { }

                try { this.txtSQLPassword.Text = CryptoGraphy.DecryptText(xmlDoc.GetSetting("WOConnection", "Password")); }
                catch { }
            }

            this.step2.Visible = false;
            this.step3.Visible = true;
            // btnLoginWO_Click refuses to save unless this flag is true.
            Session["ConfigDBSettingsAuthenticated"] = true;
        }

        lblmessage.Visible = false;
    }
    protected void btnLoginWO_Click(object sender, EventArgs e)
    {
        try
        {
            // The session value must be a boxed true. A missing value or a value of any other type
            // is rejected. Every check throws, so the single catch below reports it as an alert.
            if (!(Session["ConfigDBSettingsAuthenticated"] is bool && (bool)Session["ConfigDBSettingsAuthenticated"]))
            {
                throw (new Exception("Please log in first."));
            }

            // Server, database, user id and password are required. Instance and port may be empty.
            if (this.txtServerIP.Text.Trim().Equals(""))
            {
                throw (new Exception("Server IP is empty."));
            }
            if (this.txtDatabaseName.Text.Trim().Equals(""))
            {
                throw (new Exception("Database Name is empty."));
            }
            if (this.txtSQLUserId.Text.Trim().Equals(""))
            {
                throw (new Exception("User ID is empty."));
            }
            if (this.txtSQLPassword.Text.Trim().Equals(""))
            {
                throw (new Exception("Password is empty."));
            }
            // Open database.
            string connection = WebConfigINI.DatabaseConnetion(this.txtServerIP.Text, this.txtInstanceName.Text, this.txtPort.Text, this.txtDatabaseName.Text, this.txtSQLUserId.Text, this.txtSQLPassword.Text, 0);
            // The entered values are opened and closed before anything is written. If opening
            // throws, the catch is reached and the ini is left unchanged.
            System.Data.SqlClient.SqlConnection sqlCon = SQLConnection.open(connection);
            SQLConnection.close(sqlCon);

            // AddSetting only stages values. SaveSettings writes them to the file.
            IniParser xmlDoc = new IniParser(WebConfigINI.path + "\\WebConfig.ini");
            xmlDoc.AddSetting("WOConnection", "Server", this.txtServerIP.Text);
            xmlDoc.AddSetting("WOConnection", "Instance", this.txtInstanceName.Text);
            xmlDoc.AddSetting("WOConnection", "Port", this.txtPort.Text);
            xmlDoc.AddSetting("WOConnection", "Database", this.txtDatabaseName.Text);
            xmlDoc.AddSetting("WOConnection", "UserId", CryptoGraphy.EncryptText(this.txtSQLUserId.Text));
            xmlDoc.AddSetting("WOConnection", "Password", CryptoGraphy.EncryptText(this.txtSQLPassword.Text));
            xmlDoc.SaveSettings();

            // Builds the connection again from the saved Connection section and opens it, so the
            // values are tested as they were read back from the file.
            connection = WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.Connection);
            sqlCon = SQLConnection.open(connection);
            SQLConnection.close(sqlCon);

            Response.Redirect("login.aspx");
            Response.Close();

        }
        catch (Exception ex)
        {
            // The message is JavaScript-string-encoded so that quotes or line breaks in the
            // exception text stay inside the alert's string literal.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
        
    }
}
