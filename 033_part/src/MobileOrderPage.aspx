<%@ Page Language="C#" AutoEventWireup="true" Inherits="MobileOrderPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Mobile Order</title><meta name="viewport" content="width=device-width, initial-scale=1" /><link rel="stylesheet" href="site.css" /><script src="site.js"></script></head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hfWODonotAllowZeroStock" runat="server" />
<asp:HiddenField ID="hfWODonotAllowOrderQtyGreaterThanTotalStock" runat="server" />
<h3><asp:Label ID="lblcustomername" runat="server" /></h3>
<asp:Label ID="lblcreditdayexceedmessage" runat="server" CssClass="error" />
<p><input type="text" id="search" placeholder="Search product" onkeyup="if (this.value.length > 1) mobileSearch(this.value);" />
   Items <span id="itemcount">0</span></p>
<table id="products"></table>
<div id="qtybox" class="popup" style="display:none">
  <div id="qtyname"></div>
  Qty <input type="number" id="qty" min="0" />
  <input type="button" value="Add" onclick="mobileAdd();" /> <input type="button" value="Cancel" onclick="byId('qtybox').style.display='none';" />
</div>
<p>Remarks <input type="text" id="remarks" />
  <input type="button" value="Place order" onclick="mobileSave();" /> <input type="button" value="Clear cart" onclick="callService('AutoCompleteService.asmx/CookiesClear', {}, function () { byId('itemcount').innerText = '0'; });" /></p>
<div id="result"></div>
<script type="text/javascript">
// the app's web view: product search, quantity, cart (the site cookie) and order save, all through AutoCompleteService.asmx
var picked = null;
function mobileSearch(text) {
    callService('AutoCompleteService.asmx/MobileOrderProductSearch', { searchtext: text }, function (r) { byId('products').innerHTML = r ? r[0] : ''; });
}
function mpshow(product, qty, flag, row) {
    picked = product;
    byId('qtyname').innerText = product[0].Product_Name;
    byId('qty').value = qty || '';
    byId('qtybox').style.display = 'block';
}
function mobileAdd() {
    callService('AutoCompleteService.asmx/MobileOrderCookiesSave', { products: JSON.stringify(picked), Quantity: parseInt(byId('qty').value || '0', 10) }, function () {
        byId('qtybox').style.display = 'none';
        byId('itemcount').innerText = String(parseInt(byId('itemcount').innerText, 10) + 1);
    });
}
function mobileSave() {
    callService('AutoCompleteService.asmx/MobileOrderSave', { remarks: byId('remarks').value }, function (r) { byId('result').innerText = r ? r[0] : ''; });
}
</script>
</form>
</body>
</html>
