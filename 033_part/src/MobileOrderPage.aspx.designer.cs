//------------------------------------------------------------------------------
// The controls of MobileOrderPage.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class MobileOrderPage {
    protected global::System.Web.UI.WebControls.HiddenField hfWODonotAllowOrderQtyGreaterThanTotalStock;
    protected global::System.Web.UI.WebControls.HiddenField hfWODonotAllowZeroStock;
    protected global::System.Web.UI.WebControls.Label lblcreditdayexceedmessage;
    protected global::System.Web.UI.WebControls.Label lblcustomername;
}
