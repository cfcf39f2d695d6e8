//------------------------------------------------------------------------------
// The controls of ConfigDBSettings.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class ConfigDBSettings {
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.Label lblmessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl step2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl step3;
    protected global::System.Web.UI.WebControls.TextBox txtDatabaseName;
    protected global::System.Web.UI.WebControls.TextBox txtInstanceName;
    protected global::System.Web.UI.WebControls.TextBox txtPort;
    protected global::System.Web.UI.WebControls.TextBox txtPwd;
    protected global::System.Web.UI.WebControls.TextBox txtSQLPassword;
    protected global::System.Web.UI.WebControls.TextBox txtSQLUserId;
    protected global::System.Web.UI.WebControls.TextBox txtServerIP;
    protected global::System.Web.UI.WebControls.TextBox txtUserID;
}
