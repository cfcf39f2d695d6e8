//------------------------------------------------------------------------------
// The controls of Stockorder.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class Stockorder {
    protected global::System.Web.UI.WebControls.Button btnNo;
    protected global::System.Web.UI.WebControls.Button btncart;
    protected global::System.Web.UI.WebControls.Button btndelete;
    protected global::System.Web.UI.WebControls.Button btnmpclose;
    protected global::System.Web.UI.WebControls.Button btnsave;
    protected global::System.Web.UI.WebControls.Button btnsavemessageclose;
    protected global::System.Web.UI.WebControls.Button btnview;
    protected global::System.Web.UI.WebControls.GridView gvstockorder;
    protected global::System.Web.UI.WebControls.GridView gvvieworderitems;
    protected global::System.Web.UI.WebControls.HiddenField hfWODonotAllowOrderQtyGreaterThanTotalStock;
    protected global::System.Web.UI.WebControls.HiddenField hfcustid;
    protected global::System.Web.UI.WebControls.HiddenField hfcustomercode;
    protected global::System.Web.UI.WebControls.HiddenField hfsavecheck;
    protected global::System.Web.UI.WebControls.HiddenField hfshowdrugname;
    protected global::System.Web.UI.WebControls.Label lblAddress;
    protected global::System.Web.UI.WebControls.Label lblArea;
    protected global::System.Web.UI.WebControls.Label lblCompanyID;
    protected global::System.Web.UI.WebControls.Label lblCustomerInfoMessage;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblMobile;
    protected global::System.Web.UI.WebControls.Label lblOSAmt;
    protected global::System.Web.UI.WebControls.Label lblPassErr;
    protected global::System.Web.UI.WebControls.Label lblPincode;
    protected global::System.Web.UI.WebControls.Label lblPlace;
    protected global::System.Web.UI.WebControls.Label lblSalesMan;
    protected global::System.Web.UI.WebControls.Label lblTotalQty;
    protected global::System.Web.UI.WebControls.Label lblamount;
    protected global::System.Web.UI.WebControls.Label lblbillcount;
    protected global::System.Web.UI.WebControls.Label lblcompany;
    protected global::System.Web.UI.WebControls.Label lblquantity;
    protected global::System.Web.UI.WebControls.Label lblsaveinfomessage;
    protected global::System.Web.UI.WebControls.Label lbltotalitems;
    protected global::AjaxControlToolkit.ModalPopupExtender mperrorpopup;
    protected global::AjaxControlToolkit.ModalPopupExtender mporderdisplay;
    protected global::AjaxControlToolkit.ModalPopupExtender mpsaveimageinfo;
    protected global::System.Web.UI.WebControls.TextBox txtcustomername;
}
