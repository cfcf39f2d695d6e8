/*
 * Lets a user sign in with a numeric ID and password, then shows the stored database connection
 * settings from WebConfig.ini for editing. btnLogin_Click checks the credentials, fills the text
 * boxes, swaps the step2 panel for step3 and sets a session flag. btnLoginWO_Click requires that
 * flag, tests the entered values by opening a connection, writes them back with the user ID and
 * password encrypted, and redirects to the login page.
 */
using System;
using GarreDor.Common;
using GarreDor.Utilities;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Diagnostics.Eventing.Reader;
using System.Data.Sql;
using System.Data.SqlClient;
using static CRMDataContract;

public partial class ConfigDBSettings : System.Web.UI.Page
{
    /// <summary>
    /// Resets the page only on the first request, so postbacks keep whichever panel the last
    /// handler left visible.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            lblError.Text = "";
            step2.Visible = true;
            step3.Visible = false;
        }
    }

    /// <summary>
    /// Shows the login panel again but leaves the session flag as it is.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        step2.Visible = true;
        step3.Visible = false;
        lblmessage.Visible = true;
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        long userid = 0;
        // A non-numeric ID leaves userid at 0, and that 0 is still sent as both the customer and
        // login ID.
        long.TryParse(txtUserID.Text, out userid);
        objCRMLogin obj = new objCRMLogin();
        obj.CRMCategoryID = 4;
        obj.LoginTypeId = 26;
        obj.FromCustomerId = userid;
        obj.Password = txtPwd.Text;
        obj.LoginId = userid;
        obj.SystemIP = "";
        obj.SystemName = "";

        // The call reports failure through obj.Error on the object passed by ref.
        WebCommon.crmLogin(ref obj);

        if (obj.Error)
        {
            lblError.Text = "Enter a Valid Username and Password";
        }
        else
        {
            IniParser Settings = null;
            try
            {
                // If the parser can't be built, Settings stays null, so the text boxes keep their
                // current text and the page still moves to step3.
                Settings = new IniParser(WebConfigINI.path + "\\WebConfig.ini");
            }
            catch { }
            if (Settings != null)
            {
                try
                {
                    // Each key is read in its own try, so one missing or unreadable value does not
                    // stop the others from loading.
                    txtServerIP.Text = Settings.GetSetting("WOConnection", "Server");
                }
                catch { }

                try
                {
                    txtInstanceName.Text = Settings.GetSetting("WOConnection", "Instance");
                }
                catch { }

                try
                {
                    txtPort.Text = Settings.GetSetting("WOConnection", "Port");
                }
                catch { }

                try
                {
                    txtDatabaseName.Text = Settings.GetSetting("WOConnection", "Database");
                }
                catch { }

                try
                {
                    // The user ID and password are stored encrypted and are decrypted here,
                    // matching the EncryptText calls used when saving.
                    txtSQLUserId.Text = CryptoGraphy.DecryptText(Settings.GetSetting("WOConnection", "UserId"));
                }
                catch { }

                try
                {
                    txtSQLPassword.Text = CryptoGraphy.DecryptText(Settings.GetSetting("WOConnection", "Password"));
                }
                catch { }
            }
            step2.Visible = false;
            step3.Visible = true;
            // btnLoginWO_Click checks this flag, and it is set only after a successful login.
            Session["ConfigDBSettingsAuthenticated"] = true;
        }
        lblmessage.Visible = false;
    }

    protected void btnLoginWO_Click(object sender, EventArgs e)
    {
        try
        {
            // A missing flag or one that is not a true bool counts as not logged in.
            if (!(Session["ConfigDBSettingsAuthenticated"] is bool && (bool)Session["ConfigDBSettingsAuthenticated"]))
            {
                throw new Exception("Please log in first.");
            }

            // Only these four fields are required; instance and port may be blank. Each message
            // thrown here becomes the alert text in the catch.
            if (txtServerIP.Text.Trim().Equals(""))
            {
                throw new Exception("Server IP is empty.");
            }

            if (txtDatabaseName.Text.Trim().Equals(""))
            {
                throw new Exception("Database Name is empty.");
            }

            if (txtSQLUserId.Text.Trim().Equals(""))
            {
                throw new Exception("User ID is empty.");
            }

            if (txtSQLPassword.Text.Trim().Equals(""))
            {
                throw new Exception("Password is empty.");
            }

            // Opening a test connection before saving means values that fail to connect throw and
            // are never written to the file.
            String constr = WebConfigINI.DatabaseConnetion(txtServerIP.Text, txtInstanceName.Text, txtPort.Text, txtDatabaseName.Text, txtSQLUserId.Text, txtSQLPassword.Text, 0);
            SqlConnection objConnection = SQLConnection.open(constr);
            SQLConnection.close(objConnection);

            IniParser Settings = new IniParser(WebConfigINI.path + "\\WebConfig.ini");
            Settings.AddSetting("WOConnection", "Server", txtServerIP.Text);
            Settings.AddSetting("WOConnection", "Instance", txtInstanceName.Text);
            Settings.AddSetting("WOConnection", "Port", txtPort.Text);
            Settings.AddSetting("WOConnection", "Database", txtDatabaseName.Text);
            Settings.AddSetting("WOConnection", "UserId", CryptoGraphy.EncryptText(txtSQLUserId.Text));
            Settings.AddSetting("WOConnection", "Password", CryptoGraphy.EncryptText(txtSQLPassword.Text));
            Settings.SaveSettings();

            // Opens a second connection built from the named section instead of the text boxes.
            constr = WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection);
            objConnection = SQLConnection.open(constr);
            SQLConnection.close(objConnection);
            Response.Redirect("login.aspx");
            Response.Close();
        }
        catch (Exception Ex)
        {
            // The message is escaped so quotes or line breaks in it cannot end the JavaScript
            // string early.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(Ex.Message) + "')", true);
        }
    }
}
