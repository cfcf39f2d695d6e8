//------------------------------------------------------------------------------
// The controls of InvoiceBill.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class InvoiceBill {
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.Button btnNo;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl datehide;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divbreak;
    protected global::System.Web.UI.WebControls.GridView gvcreditdayexceed;
    protected global::System.Web.UI.WebControls.GridView gvrepbillsummary;
    protected global::System.Web.UI.WebControls.HiddenField hfgridvalue;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl infohide;
    protected global::System.Web.UI.WebControls.Label lblAddress;
    protected global::System.Web.UI.WebControls.Label lblArea;
    protected global::System.Web.UI.WebControls.Label lblBillCount;
    protected global::System.Web.UI.WebControls.Label lblBillCount1;
    protected global::System.Web.UI.WebControls.Label lblCustName;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblMobile;
    protected global::System.Web.UI.WebControls.Label lblOSAmt;
    protected global::System.Web.UI.WebControls.Label lblOutStandingAmt;
    protected global::System.Web.UI.WebControls.Label lblPincode;
    protected global::System.Web.UI.WebControls.Label lblPlace;
    protected global::System.Web.UI.WebControls.Label lblSalesMan;
    protected global::System.Web.UI.WebControls.Label lblTotalQty;
    protected global::System.Web.UI.WebControls.Label lblonaccount;
    protected global::System.Web.UI.WebControls.Label lblonaccounts;
    protected global::System.Web.UI.WebControls.Label lblpagetitle;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl mobileview;
    protected global::AjaxControlToolkit.ModalPopupExtender mperrorpopup;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl orderitem;
    protected global::System.Web.UI.WebControls.PlaceHolder ph;
    protected global::System.Web.UI.WebControls.TextBox searchText;
    protected global::System.Web.UI.WebControls.TextBox txtFrom;
    protected global::System.Web.UI.WebControls.TextBox txtTo;
}
