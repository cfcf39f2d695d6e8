//------------------------------------------------------------------------------
// The controls of Ordersync.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class Ordersync {
    protected global::System.Web.UI.WebControls.DropDownList ddltranyear;
    protected global::System.Web.UI.WebControls.GridView gvdatasync;
}
