//------------------------------------------------------------------------------
// The controls of Maintenance.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class Maintenance {
    protected global::System.Web.UI.WebControls.Label labPhonenumber;
    protected global::System.Web.UI.WebControls.Label lblCmpyName;
    protected global::System.Web.UI.WebControls.Label lblContent;
    protected global::System.Web.UI.WebControls.Label lblHeading;
    protected global::System.Web.UI.WebControls.Label lblPincode;
    protected global::System.Web.UI.WebControls.Label lblStreet;
}
