//------------------------------------------------------------------------------
// The controls of OrderPage.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class OrderPage {
    protected global::System.Web.UI.WebControls.Label lblonaccount;
    protected global::System.Web.UI.WebControls.Label lblonaccounts;
    protected global::System.Web.UI.WebControls.Label lblordervaluetext;
    protected global::System.Web.UI.WebControls.Panel onaccountview;
}
