//------------------------------------------------------------------------------
// The controls of frmadminmobilesyncsettings.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class frmadminmobilesyncsettings {
    protected global::System.Web.UI.WebControls.PlaceHolder ph;
}
