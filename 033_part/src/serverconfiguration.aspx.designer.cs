//------------------------------------------------------------------------------
// The controls of serverconfiguration.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class serverconfiguration {
    protected global::System.Web.UI.WebControls.CheckBox chkAcInAc;
    protected global::System.Web.UI.WebControls.TextBox txtContentDtl;
    protected global::System.Web.UI.WebControls.TextBox txtContentFooter;
    protected global::System.Web.UI.WebControls.TextBox txtContentHead;
}
