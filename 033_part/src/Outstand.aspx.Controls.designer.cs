//------------------------------------------------------------------------------
// The controls of Outstand.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class Outstand {
    protected global::System.Web.UI.WebControls.Button btnNo;
    protected global::System.Web.UI.WebControls.Panel custhide;
    protected global::System.Web.UI.WebControls.Panel custoutdetails;
    protected global::System.Web.UI.WebControls.Panel datehide;
    protected global::System.Web.UI.WebControls.GridView gvcompanyoutstanding;
    protected global::System.Web.UI.WebControls.GridView gvoutstandingsummary;
    protected global::System.Web.UI.WebControls.Label lblonaccount;
    protected global::System.Web.UI.WebControls.Label lblonaccountext;
    protected global::System.Web.UI.WebControls.Label lblonaccounts;
    protected global::System.Web.UI.WebControls.Panel mobileview;
    protected global::AjaxControlToolkit.ModalPopupExtender mperrorpopup;
    protected global::System.Web.UI.WebControls.Panel outstandingsearchtext;
    protected global::System.Web.UI.WebControls.PlaceHolder ph;
    protected global::System.Web.UI.WebControls.Panel totaloutstanding;
    protected global::System.Web.UI.WebControls.TextBox txtfromdate;
    protected global::System.Web.UI.WebControls.TextBox txttodate;
}
