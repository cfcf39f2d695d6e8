//------------------------------------------------------------------------------
// The controls of frmscroll.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class frmscroll {
    protected global::System.Web.UI.WebControls.CheckBox chkwebscrollactive;
    protected global::System.Web.UI.WebControls.GridView gvscrollinfogrid;
    protected global::System.Web.UI.WebControls.HiddenField hfuserid;
    protected global::System.Web.UI.WebControls.Label lbldateerror;
    protected global::AjaxControlToolkit.ModalPopupExtender mpscrollinfo;
    protected global::System.Web.UI.WebControls.TextBox txtfromdate;
    protected global::System.Web.UI.WebControls.TextBox txtmessage;
    protected global::System.Web.UI.WebControls.TextBox txtorderby;
    protected global::System.Web.UI.WebControls.TextBox txttitle;
    protected global::System.Web.UI.WebControls.TextBox txttodate;
}
