<%@ Page Language="C#" AutoEventWireup="true" Inherits="Stockorder" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Web Order</title><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<h3>Stock order</h3>
<p>Customer <asp:TextBox ID="txtcustomername" runat="server" /> <asp:HiddenField ID="hfcustid" runat="server" /> <asp:HiddenField ID="hfcustomercode" runat="server" />
  <asp:Label ID="lblCustomerInfoMessage" runat="server" CssClass="error" /></p>
<div>Company <asp:Label ID="lblcompany" runat="server" /> <asp:Label ID="lblCompanyID" runat="server" style="display:none" />
  Address <asp:Label ID="lblAddress" runat="server" /> <asp:Label ID="lblArea" runat="server" /> <asp:Label ID="lblPlace" runat="server" /> <asp:Label ID="lblPincode" runat="server" />
  Mobile <asp:Label ID="lblMobile" runat="server" /> Rep <asp:Label ID="lblSalesMan" runat="server" />
  Outstanding <asp:Label ID="lblOSAmt" runat="server" /> Bills <asp:Label ID="lblbillcount" runat="server" /> <asp:Label ID="lblTotalQty" runat="server" /></div>
<asp:GridView ID="gvstockorder" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="Product_Code" HeaderText="Code" />
    <asp:BoundField DataField="Product_Name" HeaderText="Product" />
    <asp:BoundField DataField="prod_pack" HeaderText="Pack" />
    <asp:BoundField DataField="prod_mfrshortname" HeaderText="Mfr" />
    <asp:BoundField DataField="prod_min_expiry" HeaderText="Expiry" />
    <asp:BoundField DataField="prod_alternatecode" HeaderText="Alt. code" />
    <asp:BoundField DataField="MRP" HeaderText="MRP" DataFormatString="{0:0.00}" />
    <asp:BoundField DataField="Stock" HeaderText="Stock" DataFormatString="{0:0}" />
    <asp:BoundField DataField="Price" HeaderText="Rate" DataFormatString="{0:0.00}" />
    <asp:TemplateField HeaderText="Qty"><ItemTemplate><asp:TextBox ID="txtqty" runat="server" Width="50" Text='<%# Eval("Quantity") %>' onchange='<%# "stockQty(this," + Eval("Product_Code") + "," + Eval("Price") + ")" %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Value"><ItemTemplate><asp:Label ID="txttotal" runat="server" Text='<%# Eval("Total") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkdelete" runat="server" Text="x" CommandArgument='<%# Eval("Product_Code") %>' OnClick="btndelete_click" /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<p>Items <asp:Label ID="lbltotalitems" runat="server" /> Qty <asp:Label ID="lblquantity" runat="server" /> Value <asp:Label ID="lblamount" runat="server" /></p>
<asp:Button ID="btncart" runat="server" Text="Save cart" OnClick="cart_click" />
<asp:Button ID="btnview" runat="server" Text="View order" OnClick="view_click" />
<asp:Button ID="btnsave" runat="server" Text="Place order" OnClick="btnsave_click" />
<asp:Button ID="btndelete" runat="server" Text="Clear" OnClick="clear_click" />
<asp:HiddenField ID="hfsavecheck" runat="server" Value="0" />
<asp:Label ID="lblError" runat="server" CssClass="error" /> <asp:Label ID="lblPassErr" runat="server" CssClass="error" />
<asp:Panel ID="saveimagepanel" runat="server" CssClass="popup" style="display:none">
  <asp:Label ID="lblsaveinfomessage" runat="server" /><br /><asp:Button ID="btnsavemessageclose" runat="server" Text="OK" />
</asp:Panel>
<asp:Button ID="btnsavemessageinfo" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="mpsaveimageinfo" runat="server" TargetControlID="btnsavemessageinfo" PopupControlID="saveimagepanel" OkControlID="btnsavemessageclose" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="popup" style="display:none">
  <asp:Label ID="lblMessage" runat="server" /><br /><asp:Button ID="btnNo" runat="server" Text="OK" />
</asp:Panel>
<asp:Button ID="btnerrorpopup" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="mperrorpopup" runat="server" TargetControlID="btnerrorpopup" PopupControlID="pnlPopup" OkControlID="btnNo" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlorder" runat="server" CssClass="popup" style="display:none">
  <asp:GridView ID="gvvieworderitems" runat="server" AutoGenerateColumns="true" /><asp:Button ID="btnmpclose" runat="server" Text="Close" />
</asp:Panel>
<asp:Button ID="btnorderdisplay" runat="server" style="display:none" />
<ajaxToolkit:ModalPopupExtender ID="mporderdisplay" runat="server" TargetControlID="btnorderdisplay" PopupControlID="pnlorder" OkControlID="btnmpclose" BackgroundCssClass="modalBackground" />
<script type="text/javascript">
// the stock order's cart is the site cookie ([{"C":code,"Q":qty},...]); AutoCompleteService.CookiesSave keeps one row a product
var cartCookie = '<%= cookiesNameSetting.cookieName %>';
function readCookie(name) { var m = document.cookie.match(new RegExp('(?:^|; )' + name + '=([^;]*)')); return m ? m[1] : ''; }
function stockQty(box, code, rate) {
    var cart = readCookie(cartCookie);
    var rows = cart && cart !== 'null' ? cart.replace(/^\[|\]$/g, '') : '';
    rows = (rows ? rows + ',' : '') + JSON.stringify({ C: String(code), Q: box.value || '0' });
    callService('AutoCompleteService.asmx/CookiesSave', { productcode: String(code), qty: box.value || '0', customername: byId('txtcustomername').value, cookiesvalues: '[' + rows + ']' }, function (r) {
        if (r && r[0]) document.cookie = cartCookie + '=' + r[0] + '; path=/';
        var total = box.parentNode.nextSibling; while (total && total.nodeType !== 1) total = total.nextSibling;
        if (total) total.innerText = ((parseFloat(box.value) || 0) * rate).toFixed(2);
    });
}
</script>

<div style="display:none">
<asp:HiddenField ID="hfWODonotAllowOrderQtyGreaterThanTotalStock" runat="server" />
<asp:HiddenField ID="hfshowdrugname" runat="server" />
<asp:Button ID="getcustdetails" runat="server" Text="getcustdetails" OnClick="getcustdetails_click" />
</div>

</form>
</body>
</html>
