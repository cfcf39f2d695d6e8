using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using GarreDor.Common;
using Calleria.Tools.Common;

// Plain stand-ins for the licence dialogs of Calleria.Activation, whose screens no folder holds: each shows its
// message and gives back what its callers read. Registration, surrender and service-pack download need the CRM
// licence server, so these dialogs only tell the user and report that nothing was activated.
namespace Calleria.Activation
{
    /// <summary>A message box window (message, title).</summary>
    public class MessageWindow : Form
    {
        public MessageWindow(string message, string title, bool topMost)
        {
            LicenceWindowLayout.Build(this, title.Equals("") ? aboutCalleria.messageBoxCompanyName : title, message, Color.Black);
            this.TopMost = topMost;
        }
    }

    /// <summary>Annual service agreement (ASA) reminder, in the colour the check picked.</summary>
    public class ASAMessageWindow : Form
    {
        public ASAMessageWindow(string message, Color messageColor)
        {
            LicenceWindowLayout.Build(this, "Annual Service Agreement", message, messageColor);
        }
    }

    /// <summary>Trial / licence expiry notice.</summary>
    public class LicenseTrailMessage : Form
    {
        public LicenseTrailMessage(string message, bool topMost, bool demoTool, bool isServer, long customerId, int crmCategoryId)
        {
            LicenceWindowLayout.Build(this, "Your ID is " + customerId, message, Color.DarkRed);
            this.TopMost = topMost;
        }
    }

    /// <summary>
    /// Product registration. Registering goes through the CRM licence server; this stand-in registers nothing,
    /// so activationStatus stays false.
    /// </summary>
    public class RegistrationMaster : Form
    {
        public bool activationStatus = false;

        public RegistrationMaster(bool isOfflineRegister, bool isReRegister)
        {
            LicenceWindowLayout.Build(this, "Registration", "This installation is not registered. Please contact the software vendor to register.", Color.Black);
        }
    }

    /// <summary>
    /// Licence surrender request (moving the licence to this system, confirmed by the CRM server); nothing is
    /// surrendered here, so activationStatus stays false.
    /// </summary>
    public class SurrenderRequestWindow : Form
    {
        public bool activationStatus = false;

        public SurrenderRequestWindow(bool isServicePack, string customerId, bool isStandbyServer, int crmCategoryId, long crmId)
        {
            LicenceWindowLayout.Build(this, "Your ID is " + customerId, "The licence is registered to another system. Please contact the software vendor to move the licence to this system.", Color.DarkRed);
        }
    }

    /// <summary>New service pack notice.</summary>
    public class DownloadServicePack : Form
    {
        public DownloadServicePack()
        {
            LicenceWindowLayout.Build(this, "Service Pack", "A newer service pack is available. Please apply the service pack.", Color.Black);
        }
    }

    /// <summary>
    /// Asks a client system for the server's name or IP and writes it to Config.ini (ServerName);
    /// CancelProcess when the user cancels.
    /// </summary>
    public class ClientToServerConnectionSetting : Form
    {
        public bool CancelProcess = true;
        TextBox txtServerName = new TextBox();

        public ClientToServerConnectionSetting(string message)
        {
            LicenceWindowLayout.Build(this, "Server Connection", message, Color.Black);
            GlobalVariables.ReadINI();
            txtServerName.Text = GlobalVariables.ServerName;
            txtServerName.Dock = DockStyle.Top;
            this.Controls.Add(txtServerName);
            Button btnCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            ((Button)this.AcceptButton).Parent.Controls.Add(btnCancel);
            this.CancelButton = btnCancel;
            ((Button)this.AcceptButton).Click += (s, e) =>
            {
                if (txtServerName.Text.Trim().Equals("")) { return; }
                ConfigIni.writeConfigIniFile(GlobalVariables.installpath, "ServerName", txtServerName.Text.Trim(), true);
                CancelProcess = false;
            };
        }
    }

    /// <summary>
    /// Sign-in of a CRM user (support staff / partner) on the CRM licence server before protected tools; the
    /// signed-in user is kept in loginUserId, loginUserName, loginUserMobileNumber, loginCRMCategoryID.
    /// </summary>
    public static class LoginCRM
    {
        public enum loginType
        {
            Setup = 1,
            Shortcut_Config,
            AdminWrongAttempts,
            System_Login_Not_Required,
            DBConversion,
            Register_Standby_Server,
            Database_Lock,
            Database_Unlock,
            AMC_Client,
            tallySetting
        }

        public static long loginUserId = 0;
        public static string loginUserName = "";
        public static string loginUserMobileNumber = "";
        public static int loginCRMCategoryID = 0;

        /// <summary>Shows the CRM sign-in (CRMLogin); true when the CRM server accepts the user.</summary>
        public static bool LoginScreen(loginType type, string crmCategoryId, bool showCancel)
        {
            using (CRMLogin form = new CRMLogin(type, crmCategoryId, showCancel))
            {
                form.ShowDialog();
                if (form.loginAccept)
                {
                    loginUserId = form.loginUserId;
                    loginUserName = form.loginUserName;
                    loginUserMobileNumber = form.loginUserMobileNumber;
                    loginCRMCategoryID = form.loginCRMCategoryID;
                }
                return form.loginAccept;
            }
        }

        /// <summary>
        /// Sign-in with the SQL Server login of this installation (when the CRM server cannot be reached).
        /// </summary>
        public static bool LocalLoginScreen()
        {
            using (CRMLogin form = new CRMLogin("Local Login", true))
            {
                while (form.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        GlobalVariables.ReadINI();
                        System.Data.SqlClient.SqlConnection con = SQLConnection.Open(GlobalVariables.ServerName, GlobalVariables.SqlDatabaseName, form.UserName, form.Password);
                        SQLConnection.Close(con);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The CRM sign-in window: login name and password checked by the CRM licence server (GetCRMLogin) for the
    /// login type and CRM category asked ("1" customer, "4" vendor support); loginAccept when accepted.
    /// </summary>
    public class CRMLogin : Form
    {
        public bool loginAccept = false;
        public long loginUserId = 0;
        public string loginUserName = "";
        public string loginUserMobileNumber = "";
        public int loginCRMCategoryID = 0;

        TextBox txtUser = new TextBox() { Dock = DockStyle.Top };
        TextBox txtPassword = new TextBox() { Dock = DockStyle.Top, UseSystemPasswordChar = true };
        internal string UserName { get { return txtUser.Text.Trim(); } }
        internal string Password { get { return txtPassword.Text; } }

        public CRMLogin(LoginCRM.loginType type, string crmCategoryId, bool showCancel) : this("CRM Login", showCancel)
        {
            // OK closes the window only once the CRM server accepts: a refused login keeps it open for another try
            // (under Mono a button's DialogResult closes the dialog as soon as the button is clicked).
            ((Button)this.AcceptButton).DialogResult = DialogResult.None;
            ((Button)this.AcceptButton).Click += (s, e) =>
            {
                objCRMLogin ocl = new objCRMLogin()
                {
                    LoginTypeId = (int)type,
                    LoginName = UserName,
                    Password = Password,
                    SystemName = Environment.MachineName,
                    SystemIP = localIP(),
                    CRMCategoryID = Convert.ToInt32(crmCategoryId)
                };
                objCRMLogin res = CRMServerRequest.crmLogin(ocl);
                if (res.Error)
                {
                    MessageBox.Show(res.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.DialogResult = DialogResult.None;
                    return;
                }
                loginAccept = true;
                loginUserId = res.LoginId;
                loginUserName = res.LoginName;
                loginUserMobileNumber = res.MobileNumber;
                loginCRMCategoryID = res.CRMCategoryID;
                this.DialogResult = DialogResult.OK;
            };
        }

        internal CRMLogin(string title, bool showCancel)
        {
            LicenceWindowLayout.Build(this, title, "Login name and password", Color.Black);
            this.Controls.Add(txtPassword);
            this.Controls.Add(txtUser);
            txtUser.BringToFront();
            txtPassword.BringToFront();
            if (showCancel)
            {
                Button btnCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                ((Button)this.AcceptButton).Parent.Controls.Add(btnCancel);
                this.CancelButton = btnCancel;
            }
        }

        static string localIP()
        {
            foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) { return ip.ToString(); }
            }
            return "";
        }
    }

    /// <summary>The one layout of these dialogs: message, OK button.</summary>
    static class LicenceWindowLayout
    {
        public static void Build(Form form, string title, string message, Color messageColor)
        {
            form.Text = title;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.ClientSize = new Size(420, 170);
            Label lbl = new Label() { Text = message, ForeColor = messageColor, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 32 };
            Button btnOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            buttons.Controls.Add(btnOK);
            form.Controls.Add(lbl);
            form.Controls.Add(buttons);
            form.AcceptButton = btnOK;
        }
    }
}
