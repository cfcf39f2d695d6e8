//------------------------------------------------------------------------------
// The controls of testexcel.aspx that its code uses (declared in its markup).
//------------------------------------------------------------------------------

public partial class testexcel {
    protected global::System.Web.UI.WebControls.HiddenField GetProdID;
    protected global::System.Web.UI.WebControls.HiddenField GetQty;
    protected global::System.Web.UI.WebControls.Button btnNo;
    protected global::System.Web.UI.WebControls.Button btnPlaceOrder;
    protected global::System.Web.UI.WebControls.Button btnUpdateMapping;
    protected global::System.Web.UI.WebControls.DropDownList ddlProdCode;
    protected global::System.Web.UI.WebControls.DropDownList ddlProdName;
    protected global::System.Web.UI.WebControls.DropDownList ddlQty;
    protected global::System.Web.UI.WebControls.Panel dvMappingControls;
    protected global::System.Web.UI.WebControls.FileUpload fuUploadExcel;
    protected global::System.Web.UI.WebControls.GridView gvDetails;
    protected global::System.Web.UI.WebControls.Label lblFilename;
    protected global::System.Web.UI.WebControls.Label lblHeader;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::AjaxControlToolkit.ModalPopupExtender mpe;
    protected global::AjaxControlToolkit.ModalPopupExtender mpeProdDuplicateAlert;
}
