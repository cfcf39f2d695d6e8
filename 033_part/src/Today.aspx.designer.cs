//------------------------------------------------------------------------------
// The controls of Today.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class Today {
    protected global::System.Web.UI.WebControls.Panel CustForm;
    protected global::System.Web.UI.WebControls.TextBox CustomerName;
    protected global::System.Web.UI.WebControls.Panel Formctrl;
    protected global::System.Web.UI.WebControls.Panel Formtxt;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.GridView GridView2;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton3;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.Panel Panel2;
    protected global::System.Web.UI.WebControls.Label SetCustomerName;
    protected global::System.Web.UI.WebControls.Button btnCompare;
    protected global::System.Web.UI.WebControls.Button btnShowCustInfo;
    protected global::System.Web.UI.WebControls.Button btnViewData;
    protected global::System.Web.UI.WebControls.Button btndetailReorder;
    protected global::System.Web.UI.WebControls.Panel custinfohide;
    protected global::System.Web.UI.WebControls.Label lbCmpe;
    protected global::System.Web.UI.WebControls.Label lblAddress;
    protected global::System.Web.UI.WebControls.Label lblAmtValue;
    protected global::System.Web.UI.WebControls.Label lblArea;
    protected global::System.Web.UI.WebControls.Label lblBillCount;
    protected global::System.Web.UI.WebControls.Label lblBillCount1;
    protected global::System.Web.UI.WebControls.Label lblBillCountText;
    protected global::System.Web.UI.WebControls.Label lblBillno;
    protected global::System.Web.UI.WebControls.Label lblCompValue;
    protected global::System.Web.UI.WebControls.Label lblCustName;
    protected global::System.Web.UI.WebControls.Label lblErrorMsg;
    protected global::System.Web.UI.WebControls.Label lblMobile;
    protected global::System.Web.UI.WebControls.Label lblOSAmt;
    protected global::System.Web.UI.WebControls.Label lblOSAmtText;
    protected global::System.Web.UI.WebControls.Label lblOutStandingAmt;
    protected global::System.Web.UI.WebControls.Label lblPincode;
    protected global::System.Web.UI.WebControls.Label lblPlace;
    protected global::System.Web.UI.WebControls.Label lblSalesMan;
    protected global::System.Web.UI.WebControls.Label lblTotalQty;
    protected global::System.Web.UI.WebControls.Label lblgv2Heading;
    protected global::System.Web.UI.WebControls.Label lblonaccount;
    protected global::System.Web.UI.WebControls.Label lblonaccountext;
    protected global::System.Web.UI.WebControls.Label lblonaccounts;
    protected global::System.Web.UI.WebControls.Panel mobileheading;
    protected global::System.Web.UI.WebControls.Panel mobileview;
    protected global::AjaxControlToolkit.ModalPopupExtender mp1;
    protected global::System.Web.UI.WebControls.Button reorderbtn;
    protected global::System.Web.UI.WebControls.TextBox searchText;
    protected global::System.Web.UI.WebControls.TextBox txtCustomerCode;
    protected global::System.Web.UI.WebControls.TextBox txtFrom;
    protected global::System.Web.UI.WebControls.TextBox txtTo;
}
