//------------------------------------------------------------------------------
// The controls of Copy_of_site.master that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class adminpanel {
    protected global::System.Web.UI.WebControls.Label labPhonenumber;
    protected global::System.Web.UI.WebControls.Label lblCmpyName;
    protected global::System.Web.UI.WebControls.Label lblPincode;
    protected global::System.Web.UI.WebControls.Label lblReleaseDate;
    protected global::System.Web.UI.WebControls.Label lblStreet;
    protected global::System.Web.UI.WebControls.Label lblVersion;
    protected global::System.Web.UI.WebControls.Label lblmobilePhonenumber;
    protected global::System.Web.UI.WebControls.Label lblmobilePincode;
    protected global::System.Web.UI.WebControls.Label lblmobilecmpname;
}
