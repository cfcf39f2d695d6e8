//------------------------------------------------------------------------------
// The controls of frmadminuser.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class frmadminuser {
    protected global::System.Web.UI.WebControls.CheckBox chkwebuseractive;
    protected global::System.Web.UI.WebControls.GridView gvuserinfogrid;
    protected global::System.Web.UI.WebControls.HiddenField hfuserid;
    protected global::AjaxControlToolkit.ModalPopupExtender mpuserinfo;
    protected global::System.Web.UI.WebControls.TextBox txtwebusername;
    protected global::System.Web.UI.WebControls.TextBox txtwebuserpassword;
}
