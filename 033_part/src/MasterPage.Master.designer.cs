//------------------------------------------------------------------------------
// The controls of MasterPage.Master that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class MasterPage {
    protected global::System.Web.UI.WebControls.Label labPhonenumber;
    protected global::System.Web.UI.WebControls.Label lblCmpyName;
    protected global::System.Web.UI.WebControls.Label lblPincode;
    protected global::System.Web.UI.WebControls.Label lblStreet;
}
