//------------------------------------------------------------------------------
// The controls of orderreport.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class OrderReport {
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.GridView GridView2;
    protected global::System.Web.UI.WebControls.GridView gvOrderCount;
    protected global::System.Web.UI.WebControls.GridView gvdetailsinfo;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblOrderCountHeading;
    protected global::System.Web.UI.WebControls.Label lblcustinfo;
    protected global::System.Web.UI.WebControls.Label lblorderdetails;
    protected global::System.Web.UI.WebControls.Label lbloutstanding;
    protected global::AjaxControlToolkit.ModalPopupExtender mp1;
    protected global::AjaxControlToolkit.ModalPopupExtender mperrorpopup;
    protected global::System.Web.UI.WebControls.TextBox txtfromdate;
    protected global::System.Web.UI.WebControls.TextBox txttodate;
}
