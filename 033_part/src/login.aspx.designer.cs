//------------------------------------------------------------------------------
// The controls of login.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class login {
    protected global::System.Web.UI.WebControls.DropDownList ddlcustomertype;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divmfrhide;
    protected global::System.Web.UI.WebControls.GridView gvmfr;
    protected global::System.Web.UI.WebControls.HiddenField hfheading;
    protected global::System.Web.UI.WebControls.Label labPhonenumber;
    protected global::System.Web.UI.WebControls.Label lberromessage;
    protected global::System.Web.UI.WebControls.Label lblCmpyName;
    protected global::System.Web.UI.WebControls.Label lblCmpyNameCenter;
    protected global::System.Web.UI.WebControls.Label lblContent;
    protected global::System.Web.UI.WebControls.Label lblHeading;
    protected global::System.Web.UI.WebControls.Label lblPincode;
    protected global::System.Web.UI.WebControls.Label lblReleaseDate;
    protected global::System.Web.UI.WebControls.Label lblStreet;
    protected global::System.Web.UI.WebControls.Label lblVersion;
    protected global::System.Web.UI.WebControls.Label lbladminheading;
    protected global::System.Web.UI.WebControls.Label lbladminpanelerror;
    protected global::System.Web.UI.WebControls.Label lbladminpassword;
    protected global::System.Web.UI.WebControls.Label lbladminusernmae;
    protected global::System.Web.UI.WebControls.Label lblfootercontent;
    protected global::System.Web.UI.WebControls.Label lblpassword;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl loginscreen;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl maintenancescreen;
    protected global::AjaxControlToolkit.ModalPopupExtender mpe;
    protected global::AjaxControlToolkit.ModalPopupExtender mploginpopup;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl rowcallstatus;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl rowpromotion;
    protected global::System.Web.UI.WebControls.TextBox txtadminpanelpassword;
    protected global::System.Web.UI.WebControls.TextBox txtadminpanelusername;
    protected global::System.Web.UI.WebControls.TextBox txtpassword;
    protected global::System.Web.UI.WebControls.TextBox txtusername;
}
