//------------------------------------------------------------------------------
// The controls of unsaved.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class unsaved {
    protected global::System.Web.UI.WebControls.TextBox CustomerName;
    protected global::System.Web.UI.WebControls.Panel Formtxt;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton3;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.WebControls.Label SetCustomerName;
    protected global::System.Web.UI.WebControls.Button btnShowCustInfo;
    protected global::System.Web.UI.WebControls.Label lblAddress;
    protected global::System.Web.UI.WebControls.Label lblArea;
    protected global::System.Web.UI.WebControls.Label lblBillCount;
    protected global::System.Web.UI.WebControls.Label lblBillCount1;
    protected global::System.Web.UI.WebControls.Label lblBillCountText;
    protected global::System.Web.UI.WebControls.Label lblErrorMsg;
    protected global::System.Web.UI.WebControls.Label lblMobile;
    protected global::System.Web.UI.WebControls.Label lblOSAmt;
    protected global::System.Web.UI.WebControls.Label lblOSAmtText;
    protected global::System.Web.UI.WebControls.Label lblOutStandingAmt;
    protected global::System.Web.UI.WebControls.Label lblPincode;
    protected global::System.Web.UI.WebControls.Label lblPlace;
    protected global::System.Web.UI.WebControls.Label lblSalesMan;
    protected global::System.Web.UI.WebControls.Label lblTotalQty;
    protected global::System.Web.UI.WebControls.TextBox txtCustomerCode;
}
