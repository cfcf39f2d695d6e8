<%@ Page Language="C#" AutoEventWireup="true" Inherits="OrderPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<h3>Place order</h3>
<asp:Label ID="lblError" runat="server" CssClass="error" /> <asp:Label ID="lblErrorMsg" runat="server" CssClass="error" />
<p>Customer <asp:TextBox ID="Customer" runat="server" onkeyup="customerSearch(this,'custlist','txtCustomerCode','Customer','',''); " autocomplete="off" />
  <select id="custlist" size="1"></select>
  code <asp:TextBox ID="txtCustomerCode" runat="server" Width="60" />
  <asp:Button ID="btnViewData" runat="server" Text="Load customer" OnClick="btnViewData_Click" />
  <asp:LinkButton ID="btnShowCustInfo" runat="server" Text="Customer info" />
  <asp:Label ID="lblCustomerName" runat="server" /></p>
<div id="customerosinfo" runat="server">
  <asp:Label ID="lblOSAmtText" runat="server" Text="Outstanding:" /> <asp:Label ID="lblOutStandingAmt" runat="server" />
  <asp:Label ID="lblBillCountText" runat="server" Text="Bills:" /> <asp:Label ID="lblBillCount" runat="server" />
  <asp:Panel ID="onaccountview" runat="server">On account: <asp:Label ID="lblonaccount" runat="server" /></asp:Panel>
</div>
<p>Product <asp:TextBox ID="Product" runat="server" autocomplete="off" onkeyup="productSearch(this,'prodlist','txtProductCode','Product','txtCustomerCode');" />
  <select id="prodlist" size="1"></select>
  <asp:TextBox ID="txtProductCode" runat="server" style="display:none" />
  Qty <asp:TextBox ID="txtQuantity" runat="server" Width="50" />
  <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /></p>
<asp:GridView ID="gvProducts" runat="server" AutoGenerateColumns="false" OnDataBound="gvProducts_DataBound" OnRowDeleting="gvProducts_RowDeleting">
  <Columns>
    <asp:TemplateField HeaderText="#"><ItemTemplate><asp:Label ID="lblRowNo" runat="server" Text='<%# Eval("Row_Number") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Product"><ItemTemplate><asp:Label ID="lblProductCode" runat="server" Text='<%# Eval("Product_Code") %>' /> <asp:Label ID="lblProductName" runat="server" Text='<%# Eval("Product_Name") %>' /><asp:Label ID="lblExpage" runat="server" Text='<%# Eval("prod_expiry_age").ToString() == "" ? "0" : Eval("prod_expiry_age") %>' style="display:none" /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="Boxpk" HeaderText="Box" />
    <asp:TemplateField HeaderText="Stock"><ItemTemplate><asp:Label ID="lblstockstatus" runat="server" Text='<%# Eval("Stock") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Qty"><ItemTemplate><asp:TextBox ID="txtquantity" runat="server" Width="50" Text='<%# Eval("Quantity") %>' AutoPostBack="true" OnTextChanged="txtQuantity_TextChanged" /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="Free" HeaderText="Free" />
    <asp:BoundField DataField="Offer" HeaderText="Offer" />
    <asp:BoundField DataField="Price" HeaderText="Rate" DataFormatString="{0:0.00}" />
    <asp:BoundField DataField="MRP" HeaderText="MRP" DataFormatString="{0:0.00}" />
    <asp:BoundField DataField="Total" HeaderText="Value" DataFormatString="{0:0.00}" />
    <asp:TemplateField><ItemTemplate><span onclick='Orderdelete(<%# Eval("Product_Code") %>)' style="cursor:pointer;color:#c00">x</span></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<p>Items <asp:Label ID="IblTotalItem" runat="server" /> Qty <asp:Label ID="IblTotalQty" runat="server" />
  <asp:Label ID="lblordervaluetext" runat="server" Text="Order value" /> <asp:Label ID="lblOrderValue" runat="server" /></p>
<asp:Button ID="btnPlaceOrder" runat="server" Text="Place order" OnClick="btnPlaceOrder_Click" />
<asp:Button ID="btnDelete" runat="server" Text="Delete all" OnClick="DeleteRecord" />
<asp:Button ID="btnExpDelete" runat="server" Text="Delete expiry items" OnClick="DeleteExpRecord" />
<asp:Button ID="btncart" runat="server" Text="Save cart" OnClick="addcart_click" />
<asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="Refresh_Click" />
<div>
  Address <asp:Label ID="lblAddress" runat="server" /> <asp:Label ID="lblArea" runat="server" /> <asp:Label ID="lblPlace" runat="server" /> <asp:Label ID="lblPincode" runat="server" />
  Mobile <asp:Label ID="lblMobile" runat="server" /> Rep <asp:Label ID="lblSalesMan" runat="server" /> Company <asp:Label ID="lblcompany" runat="server" />
  <asp:Label ID="lblCompanyID" runat="server" style="display:none" />
  <asp:Label ID="lblOSAmt" runat="server" /> <asp:Label ID="lblBillCount1" runat="server" /> <asp:Label ID="lblonaccounts" runat="server" /> <asp:Label ID="lblTotalQty" runat="server" />
</div>
<asp:Panel ID="saveimagepanel" runat="server" CssClass="popup" style="display:none">
  <asp:Label ID="lblsaveinformation" runat="server" Font-Bold="true" /><br /><asp:Label ID="lblsaveinfomessage" runat="server" /><br />
  <asp:Button ID="btnsavemessageclose" runat="server" Text="OK" />
</asp:Panel>
<asp:Button ID="btnsavemessageinfo" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="mpsaveimageinfo" runat="server" TargetControlID="btnsavemessageinfo" PopupControlID="saveimagepanel" OkControlID="btnsavemessageclose" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="popup" style="display:none">
  <asp:Label ID="lblHeader" runat="server" Font-Bold="true" /><br /><asp:Label ID="lblMessage" runat="server" /><br />
  <asp:Button ID="btnNo" runat="server" Text="OK" />
</asp:Panel>
<asp:Button ID="btnerrorpopup" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="mperrorpopup" runat="server" TargetControlID="btnerrorpopup" PopupControlID="pnlPopup" OkControlID="btnNo" BackgroundCssClass="modalBackground" />
<asp:Panel ID="msgpanel" runat="server" CssClass="popup" style="display:none">
  <asp:Label ID="lblinfomessage" runat="server" /> <asp:Label ID="lblmsgcontent" runat="server" Text="Delete all items of this order?" /><br />
  <asp:Button ID="btnclear" runat="server" Text="Yes, delete" OnClick="DeleteModelRecord" /> <asp:Button ID="btnmsgclose" runat="server" Text="No" />
</asp:Panel>
<asp:Button ID="btnmsgdelete" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="msgpopup" runat="server" TargetControlID="btnmsgdelete" PopupControlID="msgpanel" CancelControlID="btnmsgclose" BackgroundCssClass="modalBackground" />
<script type="text/javascript">
// a customer orders for himself: his name and code come from the shell page (MainPage shows "name(code)")
(function () {
    var c = byId('Customer'), info = byId('customerosinfo'), who = window.parent && window.parent.document.getElementById('lblrepname');
    if (c && info && who && c.value === '') {
        var t = who.textContent, i = t.lastIndexOf('(');
        c.value = t.substring(0, i); byId('txtCustomerCode').value = t.substring(i + 1, t.length - 1);
    }
})();
</script>

<div style="display:none">
<asp:Label ID="lblPassErr" runat="server" />
<asp:Label ID="IblDelete" runat="server" />
<asp:Button ID="btn_save" runat="server" Text="btn_save" />
<asp:Label ID="Label2" runat="server" />
<asp:Button ID="Button1" runat="server" Text="Button1" />
<asp:HiddenField ID="hflovcolumns" runat="server" />
<asp:HiddenField ID="hfshowdrugnameinlov" runat="server" />
<asp:Label ID="lblCustomerInfoMessage" runat="server" />
<asp:HiddenField ID="hfcustid" runat="server" />
<asp:ImageButton ID="btnAccessDenied" runat="server" AlternateText="btnAccessDenied" />
<asp:Button ID="btnDummy" runat="server" Text="btnDummy" />
<asp:HiddenField ID="hfWODonotAllowZeroStock" runat="server" />
<asp:HiddenField ID="hfWODonotAllowOrderQtyGreaterThanTotalStock" runat="server" />
<asp:HiddenField ID="hfWODisplayFormatOfQtyColumninLOV" runat="server" />
<asp:HiddenField ID="hfWOProductLOVShowStockItemOnly" runat="server" />
<asp:Label ID="lblQuantity" runat="server" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="hfkeydown" runat="server" />
<asp:HiddenField ID="hfFocusid" runat="server" />
<asp:HiddenField ID="hfqtyfocusid" runat="server" />
<asp:HiddenField ID="hfprodminqtyvalidation" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Label ID="Label5" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:LinkButton ID="btncompstatus" runat="server" Text="btncompstatus" />
<asp:Label ID="Label6" runat="server" />
<asp:Label ID="lblstockorder1" runat="server" />
<asp:Label ID="lblstockorder" runat="server" />
<asp:UpdatePanel ID="up3" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<div id="lnkclose" runat="server"></div>
<asp:Label ID="Label3" runat="server" />
<asp:Label ID="Label14" runat="server" />
<asp:Label ID="Label16" runat="server" />
<asp:Label ID="Label18" runat="server" />
<asp:Label ID="Label20" runat="server" />
<asp:Label ID="Label22" runat="server" />
<asp:Label ID="Label24" runat="server" />
<asp:Label ID="lbloutstandingamount" runat="server" />
<table><tr id="osview" runat="server"><td></td></tr></table>
<asp:Label ID="lblbillnos" runat="server" />
<table><tr id="billnoview" runat="server"><td></td></tr></table>
<asp:Label ID="Label11" runat="server" />
<asp:UpdatePanel ID="upinfo" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Panel ID="pnlCustDetails" runat="server"></asp:Panel>
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="lblPopUpMessages" runat="server" />
<asp:Button ID="btnCloseCustomerInfo" runat="server" Text="btnCloseCustomerInfo" />
<asp:Panel ID="pnlCustomerInfoMessage" runat="server"></asp:Panel>
<asp:LinkButton ID="lnkCheckProduct" runat="server" Text="lnkCheckProduct" />
<asp:Label ID="lblWarning" runat="server" />
<asp:Button ID="btnCloseproductexists" runat="server" Text="btnCloseproductexists" />
<asp:Button ID="btnAddExistsProd" runat="server" Text="btnAddExistsProd" OnClick="btnAddExistsProd_Click"/>
<asp:Panel ID="pnlProductCheck" runat="server"></asp:Panel>
<asp:UpdatePanel ID="uperror" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Label ID="lblstockmsg" runat="server" />
<asp:Button ID="btncompanywise" runat="server" Text="btncompanywise" />
<asp:GridView ID="gvcompnaywisebillsummary" runat="server" AutoGenerateColumns="true" ><Columns><asp:TemplateField><ItemTemplate><asp:Label ID="lblExpage" runat="server" /><asp:Label ID="lblFree" runat="server" /><asp:Label ID="lblProductCode" runat="server" /><asp:Label ID="lblRowNo" runat="server" /><asp:Label ID="lblstockstatus" runat="server" /><asp:TextBox ID="txtFree" runat="server" /><asp:TextBox ID="txtquantity" runat="server" /></ItemTemplate></asp:TemplateField><asp:TemplateField /><asp:TemplateField /><asp:TemplateField /></Columns></asp:GridView>
<asp:Button ID="btnclose" runat="server" Text="btnclose" />
<asp:UpdatePanel ID="UpdatePanel3" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Panel ID="Panel1" runat="server"></asp:Panel>
<asp:UpdatePanel ID="upmsg" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel4" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Button ID="btnschedule" runat="server" Text="btnschedule" />
<asp:Label ID="lblschedulemessage" runat="server" />
<asp:Panel ID="pnlschedule" runat="server"></asp:Panel>
<asp:Button ID="btnprodmin" runat="server" Text="btnprodmin" />
<asp:Label ID="Label7" runat="server" />
<asp:Label ID="lblcontent" runat="server" />
<asp:Button ID="btnmpclose" runat="server" Text="btnmpclose" />
<asp:UpdatePanel ID="upprod" runat="server" UpdateMode="Conditional"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:Panel ID="pnlprodminqty" runat="server"></asp:Panel>
<asp:Button ID="btn_DeleteModelExpRecord" runat="server" Text="DeleteModelExpRecord" OnClick="DeleteModelExpRecord" />
<asp:Button ID="onfocus" runat="server" Text="onfocus" OnClick="onfocus_click" />
<asp:Button ID="Company" runat="server" Text="Company" OnClick="Company_click" />
</div>
<asp:Button ID="mp2_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mp2_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mp2_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mp2" runat="server" TargetControlID="mp2_target" PopupControlID="mp2_panel" BackgroundCssClass="modalBackground" />
<asp:Button ID="mpCustomerIno_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpCustomerIno_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpCustomerIno_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpCustomerIno" runat="server" TargetControlID="mpCustomerIno_target" PopupControlID="mpCustomerIno_panel" BackgroundCssClass="modalBackground" />
<asp:Button ID="mpCheckProduct_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpCheckProduct_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpCheckProduct_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpCheckProduct" runat="server" TargetControlID="mpCheckProduct_target" PopupControlID="mpCheckProduct_panel" BackgroundCssClass="modalBackground" />
<asp:Button ID="mpcompany_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpcompany_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpcompany_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpcompany" runat="server" TargetControlID="mpcompany_target" PopupControlID="mpcompany_panel" BackgroundCssClass="modalBackground" />
<asp:Button ID="mpschedule_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpschedule_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpschedule_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpschedule" runat="server" TargetControlID="mpschedule_target" PopupControlID="mpschedule_panel" BackgroundCssClass="modalBackground" />
<asp:Button ID="mpprodminqty_target" runat="server" Text="" style="display:none" />
<asp:Panel ID="mpprodminqty_panel" runat="server" CssClass="popup" style="display:none"><asp:Label ID="mpprodminqty_text" runat="server" /> <input type="button" value="OK" onclick="this.parentNode.style.display='none';document.querySelectorAll('.modalBackground').forEach(function(b){b.style.display='none'});" /></asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpprodminqty" runat="server" TargetControlID="mpprodminqty_target" PopupControlID="mpprodminqty_panel" BackgroundCssClass="modalBackground" />
</form>
</body>
</html>
